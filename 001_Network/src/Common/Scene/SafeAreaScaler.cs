/*
 * Turns the safe area's share of the whole screen into a clamped scale vector for derived
 * components. All instances share one static SafeAreaFitter lookup, which SafeAreaRect and
 * SafeAreaScale read. BaseScale runs getBaseScale, which applies the chosen axis mode, clamps the
 * result to the inspector limits and can map the limit range onto 0 to 1. Awake swaps any inverted
 * pair of limits, so a derived class that overrides Awake must call the base to keep each min at
 * or below its max.
 */
using UnityEngine;

namespace Common.Scene
{
    /// <summary>
    /// SafeAreaの大きさからスケールを算出する基底クラス
    /// </summary>
    public abstract class SafeAreaScaler : MonoBehaviour
    {
        public enum UseScale
        {
            Axis = 0,   // 各軸の値をそのまま使う
            Norm,       // XYの長さを使う
            X,          // Xの値を使う
            Y,          // Yの値を使う
            Z,          // Zの値を使う
        }

        [TooltipAttribute("スケールとして使用する値の種類")]
        [SerializeField]
        protected UseScale m_UseScale;

        [TooltipAttribute("下限〜上限を0〜1として扱う")]
        [SerializeField]
        protected bool m_IsLimitMapping;

        [TooltipAttribute("スケールが取りうる値の上限")]
        [SerializeField]
        protected Vector3 m_ScaleLimitMax = Vector3.one;

        [TooltipAttribute("スケールが取りうる値の下限")]
        [SerializeField]
        protected Vector3 m_ScaleLimitMin = Vector3.zero;

        /// <summary>
        /// Because this is static, one scene search serves every instance. While no fitter is
        /// found, each access searches again, and a destroyed fitter compares equal to null, so it
        /// is searched for anew.
        /// </summary>
        private static SafeAreaFitter m_SafeAreaFitter = null;

        protected SafeAreaFitter SafeAreaFitter
        {
            get
            {
                if (m_SafeAreaFitter == null)
                {
                    m_SafeAreaFitter = FindObjectOfType<SafeAreaFitter>();
                }
                return m_SafeAreaFitter;
            }
        }

        protected Rect SafeAreaRect
        {
            get
            {
                if (SafeAreaFitter == null)
                {
                    return default(Rect);
                }
                return SafeAreaFitter.SafeArea;
            }
        }

        /// <summary>
        /// Without a fitter the scale is (1,1,1). Otherwise each axis is the safe-area size over
        /// the whole screen and z stays 1, e.g. a 1000x1800 safe area on a 1000x2000 screen gives
        /// (1, 0.9, 1).
        /// </summary>
        protected Vector3 SafeAreaScale
        {
            get
            {
                if (SafeAreaFitter == null)
                {
                    return Vector3.one;
                }
                return new Vector3(
                    SafeAreaRect.width / global::SafeAreaFitter.WholeScreen.width,
                    SafeAreaRect.height / global::SafeAreaFitter.WholeScreen.height,
                    1f);
            }
        }

        protected Vector3 BaseScale
        {
            get { return getBaseScale(); }
        }

        protected RectTransform RectTransform
        {
            get { return transform as RectTransform; }
        }

        private Vector3 getBaseScale()
        {
            // Axis mode matches no case below and uses this vector unchanged.
            Vector3 scale = SafeAreaScale;

            // 使用する値の選択
            switch (m_UseScale)
            {
                // Norm puts the length of the XY part on all three axes: (1, 0.9) gives about
                // 1.345, which the default max of 1 then clamps to 1.
                case UseScale.Norm:
                    scale.x = scale.y = scale.z = ((Vector2)scale).magnitude;
                    break;

                case UseScale.X:
                    scale.y = scale.z = scale.x;
                    break;

                case UseScale.Y:
                    scale.x = scale.z = scale.y;
                    break;

                // SafeAreaScale always returns z as 1, so Z mode yields (1,1,1) before clamping.
                case UseScale.Z:
                    scale.x = scale.y = scale.z;
                    break;
            }

            // 下限で制限
            scale.x = scale.x < m_ScaleLimitMin.x ? m_ScaleLimitMin.x : scale.x;
            // The lower bound is applied before the upper one; once Awake has ordered each pair,
            // the two clamps cannot conflict.
            scale.y = scale.y < m_ScaleLimitMin.y ? m_ScaleLimitMin.y : scale.y;
            scale.z = scale.z < m_ScaleLimitMin.z ? m_ScaleLimitMin.z : scale.z;

            // 上限で制限
            scale.x = scale.x > m_ScaleLimitMax.x ? m_ScaleLimitMax.x : scale.x;
            scale.y = scale.y > m_ScaleLimitMax.y ? m_ScaleLimitMax.y : scale.y;
            scale.z = scale.z > m_ScaleLimitMax.z ? m_ScaleLimitMax.z : scale.z;

            // 下限〜上限を0〜1に変換
            if (m_IsLimitMapping)
            {
                // Maps the clamped value linearly: with min 0.5 and max 1, a scale of 0.9 becomes
                // (0.9 - 0.5) / 0.5 = 0.8.
                Vector3 range = m_ScaleLimitMax - m_ScaleLimitMin;
                scale.x = (scale.x - m_ScaleLimitMin.x) / range.x;
                scale.y = (scale.y - m_ScaleLimitMin.y) / range.y;
                scale.z = (scale.z - m_ScaleLimitMin.z) / range.z;
            }

            return scale;
        }

        protected virtual void Awake()
        {
            // 上限と下限が逆転している場合は入れ替える
            if (m_ScaleLimitMax.x < m_ScaleLimitMin.x)
            {
                float tmp = m_ScaleLimitMax.x;
                m_ScaleLimitMax.x = m_ScaleLimitMin.x;
                m_ScaleLimitMin.x = tmp;
            }

            if (m_ScaleLimitMax.y < m_ScaleLimitMin.y)
            {
                float tmp = m_ScaleLimitMax.y;
                m_ScaleLimitMax.y = m_ScaleLimitMin.y;
                m_ScaleLimitMin.y = tmp;
            }

            if (m_ScaleLimitMax.z < m_ScaleLimitMin.z)
            {
                float tmp = m_ScaleLimitMax.z;
                m_ScaleLimitMax.z = m_ScaleLimitMin.z;
                m_ScaleLimitMin.z = tmp;
            }
        }
    }
}
