/*
 * Shows a whole-number rate as text with a percent sign, so 75 becomes "75%".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 撃破成功度の数字表示 (パーセント)
/// </summary>
public class DegreesOfSuccess : MonoBehaviour
{
    public Text eNumber;

    public void UpdateTheNumber(int rate)
    {
        eNumber.text = rate.ToString() + "%";
    }
}
