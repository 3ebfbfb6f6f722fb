/*
 * Draws the current flick's trail from Flick's point list with a LineRenderer for eRenderTime
 * seconds after a flick begins, fading the line's start alpha toward e_AlphaEnd. Start waits for
 * the canvas layout and hands its size to Flick so trail points and pickup tests share canvas
 * units. LateUpdate then starts the timer once per flick and rebuilds the vertices each frame,
 * centred on the canvas and stretched vertically to the screen's proportions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace FreeKick
{

    public class FlickLocus : MonoBehaviour
    {

        public LineRenderer     eLineRenderer;
        public Flick            eFlick;

        /// <summary>
        /// Seconds the trail stays visible after a flick begins.
        /// </summary>
        public float            eRenderTime     = 0.50f;
        public float            e_AlphaEnd;
        public Color            e_FlickColorStart       = Color.yellow;
        public Color            e_FlickColorEnd         = Color.red;
        public float            e_AlphaStart    = 0.5f;
        public RectTransform    e_CanvasRect;

        private float           m_delta_time;
        private float           m_render_time;
        private bool            m_enabled;
        private List<Vector3>   m_locus;
        /// <summary>
        /// Blend between the start and end flick colours; it only changes through SetProgress.
        /// </summary>
        private float           m_progress;


        IEnumerator Start()
        {
            m_render_time   = 0.0f;
            m_locus         = null;
            m_enabled       = false;

            // Flick側のIsPickupCircleからの判定のためにCanvasの補正を行う
            while (e_CanvasRect.sizeDelta == Vector2.zero) yield return null;
            // Reached once layout has given the canvas a non-zero size; z is 0 to match what
            // FitCanvasSize produces.
            Vector3 tmp = new Vector3(e_CanvasRect.sizeDelta.x, e_CanvasRect.sizeDelta.y, 0.0f);
            eFlick.SetCanvasSize(tmp);
        }


        void LateUpdate()
        {
            m_delta_time = Time.deltaTime;

            // Counts down by frame time and clamps at zero.
            if (m_render_time > 0.0f) {
                m_render_time -= m_delta_time;
            }
            else {
                m_render_time = 0.0f;
            }
            

            if (eFlick != null) {
                // bool m_flickの有無で判定
                if (eFlick.IsFlicking()) {
                    // Flickから座標保持リストを取得(取得直後はlist.Count == 0)
                    m_locus = eFlick.GetLocus();
                    // 初フリック時はリストに要素が無いので除外
                    if (m_locus != null && m_locus.Count > 0) {
                        // エフェクトは二重起動しない
                        if (!m_enabled && !eFlick.IsLocusLock()) m_render_time = eRenderTime;
                        // m_enabled stays true for the rest of the flick, so the timer starts once
                        // per flick; a locked trail keeps it from starting.
                        m_enabled = true;
                    }
                }else {
                    // Re-arms the timer start for the next flick.
                    m_enabled = false;
                }
            }


            if (eLineRenderer != null) {
                // 軌跡を書く座標を座標リストから呼び出して代入し、座標から2次元変換＆画面サイズによる調整 
                if (m_locus != null && m_render_time > 0) {

                    // With a 1080x1920 base on a 1080x2160 screen, aspect is 1 / 0.889, about
                    // 1.125, so y offsets are stretched by that factor; on a screen with the
                    // base's proportions it is 1.
                    Vector2 rate = getScreenSize();
                    // Screenの横幅と縦幅が違うとき補正をかける
                    float   aspect = eFlick.e_CanvasBaseSize.x / rate.x / (eFlick.e_CanvasBaseSize.y / rate.y);
                    // Subtracting half the canvas size puts the canvas centre at the origin.
                    float   base_x = eFlick.e_CanvasBaseSize.x * 0.5f;
                    float   base_y = eFlick.e_CanvasBaseSize.y * 0.5f;

                    eLineRenderer.SetVertexCount(m_locus.Count);
                    for (int i = 0; i < m_locus.Count; i++) {
                        float   x = m_locus[i].x - base_x;
                        float   y = (m_locus[i].y - base_y) * aspect;

                        Vector3 vertex = new Vector3(x, y, m_locus[i].z);
                        eLineRenderer.SetPosition(i, vertex);
                    }
                }else {
                    // Dropping the reference makes the next flick fetch the list again.
                    m_locus = null;
                    // SetVertexCount(0)することでポリゴンを隠す
                    eLineRenderer.SetVertexCount(0);
                }

                // 軌跡の色と透明度を設定する
                Color c = Color.Lerp(e_FlickColorStart, e_FlickColorEnd, m_progress);
                // Alpha runs from e_AlphaStart when the timer starts toward e_AlphaEnd as it runs
                // out; the line's far end always uses e_AlphaEnd.
                float a = Mathf.Lerp(e_AlphaStart, e_AlphaEnd, getRenderProgress());
                Color c1 = new Color(c.r, c.g, c.b, a);
                Color c2 = new Color(c.r, c.g, c.b, e_AlphaEnd);
                eLineRenderer.SetColors(c1, c2);
            }
        }


        /// <summary>
        /// Stops the timer; because m_enabled is cleared, a flick still latched with an unlocked
        /// trail starts it again on the next LateUpdate.
        /// </summary>
        public void Reset()
        {
            m_render_time = 0.0f;
            m_locus       = null;
            m_enabled     = false;
        }


        public void SetProgress(float progress)
        {
            m_progress = progress;
        }


        /// <summary>
        /// True while the trail is being drawn.
        /// </summary>
        public bool IsLocus()
        {
            return (m_render_time > 0.0f);
        }


        // ライン描画の透明度を割り出す内部処理
        private float getRenderProgress()
        {
            float   progress = 0.0f;
            
            // ライン描写処理の進行度を計算する。
            if (m_render_time > 0.0f) {
                if (eRenderTime > 0.0f) {
                    // e.g. eRenderTime 0.5 with 0.2 s left gives 0.6.
                    progress = (eRenderTime - m_render_time) / eRenderTime;
                }else {
                    progress = 0.0f;
                }
            }else {
                // Once the timer has run out, the alpha sits at e_AlphaEnd.
                progress = 1.0f;
            }

            return progress;
        }


        // ScreenのサイズをまとめたVector2で帰す内部処理
        private Vector2 getScreenSize()
        {
            return new Vector2(Screen.width, Screen.height);
        }

    }

}
