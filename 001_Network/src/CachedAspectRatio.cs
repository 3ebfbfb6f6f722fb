/*
 * Remembers the width-to-height ratio of the last rectangle passed to Get and reports through
 * IsExpired whether a new rectangle differs from it. Until Get has run once, IsExpired is always
 * true. Zero height counts as ratio 0 in both methods. Equal ratios compare exactly, so 200×100
 * followed by 400×200 (both 2) counts as unchanged.
 */
using UnityEngine;

/// <summary>
/// 矩形のアスペクト比(幅/高さ)を覚えておき、変わったかどうかを返す
/// </summary>
public class CachedAspectRatio
{
    private bool m_hasValue = false;
    private float m_aspectRatio = 0f;

    /// <summary>
    /// アスペクト比を求めて覚える
    /// </summary>
    public float Get(Rect rectangle)
    {
        m_aspectRatio = (rectangle.height != 0f) ? rectangle.width / rectangle.height : 0f;
        m_hasValue = true;
        return m_aspectRatio;
    }

    /// <summary>
    /// 覚えたアスペクト比と違うか (まだ一度も求めていなければ true)
    /// </summary>
    public bool IsExpired(Rect rectangle)
    {
        float aspect_ratio = (rectangle.height != 0f) ? rectangle.width / rectangle.height : 0f;
        return !m_hasValue || aspect_ratio != m_aspectRatio;
    }
}
