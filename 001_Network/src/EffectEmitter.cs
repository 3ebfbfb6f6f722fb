/*
 * Counts elapsed time every frame and destroys its GameObject once it reaches duration. Extend
 * resets the count and sets a new lifetime.
 */
using UnityEngine;

/// <summary>
/// エフェクトの残りライフを管理するスクリプト
/// </summary>
public class EffectEmitter : MonoBehaviour
{
    //! ライフを更新する
    public void Extend(float new_duration)
    {
        t = 0f;
        duration = new_duration;

    }

    public float duration;   //<! ライフ
    private float t;        //<! 経過時間

    void Update()
    {
        t += Time.deltaTime;
        if (t >= duration)
        {
            GameObject.Destroy(gameObject);
        }
    }
}
