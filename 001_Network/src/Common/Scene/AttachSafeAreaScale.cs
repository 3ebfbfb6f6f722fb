/*
 * Scales this object by the safe-area scale that SafeAreaScaler computes, either replacing the
 * current local scale or multiplying it. Each LateUpdate compares the local scale with the value
 * this component last wrote. Only when the scale was changed elsewhere does it take that as the
 * new starting scale and rewrite it, so a multiplied scale is applied once per outside change
 * rather than compounding every frame.
 */
using System;
using UnityEngine;

namespace Common.Scene
{
    /// <summary>
    /// UIのスケールをSafeAreaに合わせ、大きさを変化する
    /// </summary>
    public class AttachSafeAreaScale : SafeAreaScaler
    {
        public enum Mode
        {
            ReplaceScale = 0,   // 置き換える
            MultScale,          // 乗算する
        }

        [TooltipAttribute("動作モード")]
        [SerializeField]
        private Mode m_Mode;

        private Vector3 m_OriginalScale = Vector3.one;
        /// <summary>
        /// The value this component last wrote to localScale; a mismatch means something else
        /// changed the scale.
        /// </summary>
        private Vector3 m_LastSettedScale = Vector3.zero;

        /// <summary>
        /// ReplaceScale discards the input; MultScale multiplies each axis, e.g. (2,2,1) times a
        /// BaseScale of (0.9,0.9,0.9) gives (1.8,1.8,0.9).
        /// </summary>
        private Vector3 calcScale(Vector3 scale)
        {
            // スケール編集
            switch (m_Mode)
            {
                case Mode.ReplaceScale:
                    scale = base.BaseScale;
                    break;

                case Mode.MultScale:
                    scale.x *= base.BaseScale.x;
                    scale.y *= base.BaseScale.y;
                    scale.z *= base.BaseScale.z;
                    break;
            }

            return scale;
        }

        /// <summary>
        /// Because m_LastSettedScale starts at zero, the first frame recomputes unless the scale is
        /// zero; without a SafeAreaFitter nothing is written and the check repeats next frame.
        /// </summary>
        private void LateUpdate()
        {
            // 更新がない場合は、再計算しない
            if( m_LastSettedScale.Equals( transform.localScale ) == false )
            {
                // SafeAreaの取得(iPhoneXではセットされるが、通常では切り抜かないので、それをチェックする必要がある)
                if( SafeAreaFitter != null )
                {
                    // 編集しようとする人が編集するかもしれないので局所化
                    m_OriginalScale = transform.localScale;

                    // スケール算出
                    m_LastSettedScale = calcScale(m_OriginalScale);

                    // スケール設定
                    transform.localScale = m_LastSettedScale;
                }
            }
        }
    }
}
