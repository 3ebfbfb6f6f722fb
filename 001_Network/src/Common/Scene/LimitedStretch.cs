/*
 * Keeps a RectTransform's width and height inside ranges set in the inspector by rewriting its
 * sizeDelta each LateUpdate. Range is a plain min/max pair, and nothing checks that min is below
 * max. Awake caches the RectTransform, and LateUpdate reads it together with its parent. Each of
 * the four bounds can be switched off by its flag. An axis is written only when an enabled bound
 * is crossed, so a size already in range is left alone.
 */
using System;
using UnityEngine;

namespace Common.Scene
{
    /// <summary>
    /// 範囲
    /// </summary>
    [Serializable]
    public struct Range
    {
        /// <summary>
        /// 下限値
        /// </summary>
        [TooltipAttribute("下限値")]
        [SerializeField]
        private float m_Min;

        [TooltipAttribute("上限値")]
        [SerializeField]
        private float m_Max;

        public float Max
        {
            get { return m_Max; }
            set { m_Max = value; }
        }

        public float Min
        {
            get { return m_Min; }
            set { m_Min = value; }
        }
    }

    /// <summary>
    /// 範囲により制限されて引き伸ばす
    /// </summary>
    public class LimitedStretch : MonoBehaviour
    {
        /// <summary>
        /// 横幅の範囲
        /// </summary>
        [HeaderAttribute("■範囲設定")]
        [TooltipAttribute("横幅の範囲")]
        [SerializeField]
        private Range m_WidthRange;

        /// <summary>
        /// 高さの範囲
        /// </summary>
        [TooltipAttribute("高さの範囲")]
        [SerializeField]
        private Range m_HeightRange;

        /// <summary>
        /// Set in Awake; LateUpdate uses it without a null check.
        /// </summary>
        private RectTransform m_SelfRectTransform;

        /// <summary>
        /// 横幅の下限を使用するかのフラグ
        /// </summary>
        [HeaderAttribute("■使用設定")]
        [TooltipAttribute("横幅の下限使用フラグ")]
        [SerializeField]
        private bool m_IsWidthUnderLimit = true;

        /// <summary>
        /// 横幅の上限を使用するかのフラグ
        /// </summary>
        [TooltipAttribute("横幅の上限使用フラグ")]
        [SerializeField]
        private bool m_IsWidthOverLimit = true;

        /// <summary>
        /// 高さの下限を使用するかのフラグ
        /// </summary>
        [TooltipAttribute("高さの下限使用フラグ")]
        [SerializeField]
        private bool m_IsHeightUnderLimit = true;

        /// <summary>
        /// 高さの上限を使用するかのフラグ
        /// </summary>
        [TooltipAttribute("高さの上限使用フラグ")]
        [SerializeField]
        private bool m_IsHeightOverLimit = true;

        /// <summary>
        /// Changes take effect on the next LateUpdate; turning off both flags of an axis leaves
        /// that axis unconstrained.
        /// </summary>
        public bool IsWidthUnderLimit
        {
            get { return m_IsWidthUnderLimit; }
            set { m_IsWidthUnderLimit = value; }
        }

        public bool IsWidthOverLimit
        {
            get { return m_IsWidthOverLimit; }
            set { m_IsWidthOverLimit = value; }
        }

        public bool IsHeightUnderLimit
        {
            get { return m_IsHeightUnderLimit; }
            set { m_IsHeightUnderLimit = value; }
        }

        public bool IsHeightOverLimit
        {
            get { return m_IsHeightOverLimit; }
            set { m_IsHeightOverLimit = value; }
        }

        public Range WidthRange
        {
            get { return m_WidthRange; }
            set { m_WidthRange = value; }
        }

        public Range HeightRange
        {
            get { return m_HeightRange; }
            set { m_HeightRange = value; }
        }

        private void Awake()
        {
            m_SelfRectTransform = GetComponent<RectTransform>();
        }

        private void LateUpdate()
        {
            // The parent's size supplies the anchored part of the size, which is subtracted below.
            RectTransform parentRect = m_SelfRectTransform.parent as RectTransform;
            // Holds the target size; only the components whose update flag ends up true are read.
            Vector2 limitedRectSize = new Vector2();

            bool isUpdateWidth = false;
            if (m_IsWidthUnderLimit)
            {
                if (m_SelfRectTransform.rect.width < m_WidthRange.Min)
                {
                    limitedRectSize.x = m_WidthRange.Min;
                    isUpdateWidth = true;
                }
            }

            // This is checked after the lower bound, so if min is set above max and the width lies
            // between them (min 300, max 200, width 250), the upper bound wins and the target
            // becomes 200.
            if (m_IsWidthOverLimit)
            {
                if (m_SelfRectTransform.rect.width > m_WidthRange.Max)
                {
                    limitedRectSize.x = m_WidthRange.Max;
                    isUpdateWidth = true;
                }
            }

            bool isUpdateHeight = false;
            if (m_IsHeightUnderLimit)
            {
                if (m_SelfRectTransform.rect.height < m_HeightRange.Min)
                {
                    limitedRectSize.y = m_HeightRange.Min;
                    isUpdateHeight = true;
                }
            }

            if (m_IsHeightOverLimit)
            {
                if (m_SelfRectTransform.rect.height > m_HeightRange.Max)
                {
                    limitedRectSize.y = m_HeightRange.Max;
                    isUpdateHeight = true;
                }
            }

            if (isUpdateWidth || isUpdateHeight)
            {
                // Starting from the current sizeDelta keeps the axis that is not being limited
                // unchanged.
                Vector2 ofsetMax = m_SelfRectTransform.sizeDelta;
                if (isUpdateWidth)
                {
                    // With anchors, the rect width is the parent width times the anchor span plus
                    // sizeDelta, so sizeDelta is the target minus that anchored part: a 1000-wide
                    // parent with anchors 0.1 to 0.9 gives 800, and a 600 target gives -200.
                    ofsetMax.x = limitedRectSize.x - (parentRect.rect.width * (m_SelfRectTransform.anchorMax.x - m_SelfRectTransform.anchorMin.x));
                }
                if (isUpdateHeight)
                {
                    ofsetMax.y = limitedRectSize.y - (parentRect.rect.height * (m_SelfRectTransform.anchorMax.y - m_SelfRectTransform.anchorMin.y));
                }
                // Once this is applied, the rect matches the limit, so on the next frame no bound
                // fires and sizeDelta is not rewritten.
                m_SelfRectTransform.sizeDelta = ofsetMax;
            }
        }
    }
}
