/*
 * Shows a uniform number on either the in-use text object or the not-in-use text object, and hides
 * the other one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背番号制御
/// 使用、未使用を分ける
/// </summary>
public class PlayerEditUniformNumber : MonoBehaviour
{
    public GameObject eUsedUniformNumber;           // 背番号使用中
    public GameObject eNotUsedUniformNumber;        // 背番号未使用

    /// <summary>
    /// Init only ever calls SetActive(false), so a reused instance keeps any object it hid earlier;
    /// each target needs a Text component.
    /// </summary>
    public void Init( int _number , bool _used_uniform_number )
    {
        if( eUsedUniformNumber != null )
        {
            if (_used_uniform_number == true)
            {
                eUsedUniformNumber.GetComponent<Text>().text = _number.ToString();
            }
            else
            {
                eUsedUniformNumber.SetActive(false);
            }
        }

        if( eNotUsedUniformNumber != null )
        {
            if (_used_uniform_number == true)
            {
                eNotUsedUniformNumber.SetActive(false);
            }
            else
            {
                eNotUsedUniformNumber.GetComponent<Text>().text = _number.ToString();
            }
        }
    }
}
