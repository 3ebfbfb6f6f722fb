/*
 * Sets CanvasScaler.matchWidthOrHeight once from the screen and reference aspects. For example, a
 * 1080×1920 reference (0.5625) on a 1125×2436 screen (about 0.46) gets 0, which matches width, and
 * an exactly equal aspect gets 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ApplicationExtensionMethods
{
    /// <summary>
    /// CanvasScaler の拡張
    /// </summary>
    public static class CanvasScalerExtensions
    {
        /// <summary>
        /// 画面が基準解像度より横長なら高さ、縦長なら幅に合わせて拡縮する
        /// </summary>
        public static void SetUpCanvasScale(this CanvasScaler scaler)
        {
            float reference_aspect = scaler.referenceResolution.x / scaler.referenceResolution.y;
            float screen_aspect = (float)Screen.width / Screen.height;
            scaler.matchWidthOrHeight = (screen_aspect >= reference_aspect) ? 1f : 0f;
        }
    }
}
