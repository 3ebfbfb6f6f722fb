/*
 * Shows the current SaveDataManager.Data as indented JSON in a drag-scrollable panel to the right
 * of the ShowSaveData canvas. Each OnGUI pass re-serializes the data, breaks it into lines, clamps
 * the scroll offset and draws only the lines in view. getScroll turns mouse drags inside the panel
 * into velocity in m_accelerator. Update adds that velocity to the scroll position and halves it
 * every frame, giving a short glide after release.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class DebugShowSaveDataScene : MonoBehaviour
{
    private GUIStyle m_style;
    private float m_scale;
    private Canvas m_canvas;

    private Vector2 m_scrollPos;    // スクロール下寸法
    private Vector3 m_touchPos;     // タッチ位置
    /// <summary>
    /// Accumulated drag delta in GUI pixels, spent by Update: a 20-pixel drag scrolls 20, then 10,
    /// then 5 and so on, about 40 pixels in total.
    /// </summary>
    private Vector3 m_accelerator;  // タッチの移動方向

    private void Start()
    {
        m_scale = Screen.width / 640f;
        if (m_scale < 1)
        {
            m_scale = 1;
        }

        m_style = new GUIStyle();
        m_style.fontSize = (int)(10 * m_scale);
        m_style.normal.textColor = Color.white;

        m_scrollPos = Vector2.zero;
        m_touchPos = Vector3.zero;
        m_accelerator = Vector3.zero;
    }

    private void Update()
    {
        m_scrollPos.x += m_accelerator.x;
        m_scrollPos.y += m_accelerator.y;

        m_accelerator *= 0.5f;
    }

    private void OnGUI()
    {
        if (this.gameObject.activeSelf && SaveDataManager.Data != null)
        {
            if (m_canvas == null)
            {
                m_canvas = GameObject.Find("ShowSaveData/Canvas").GetComponent<Canvas>();
            }

            Rect baseRect = m_canvas.pixelRect;
            // The panel starts 30 pixels right of half the canvas's xMax, is half the screen width
            // less 50 wide, and is 160 scaled pixels tall.
            Rect clientRect = new Rect(baseRect.xMax / 2 + 30, 0, Screen.width / 2f - 50, 160 * m_scale);

            string saveData = "SaveData\n";
            saveData += UnityEngine.JsonUtility.ToJson(SaveDataManager.Data, true);
            saveData += "\n\n";
            int count = 0;
            int chMax = 0;
            bool bRaw = false;
            List<string> text = new List<string>();
            string buf = string.Empty;
            // Breaks after every newline and after commas outside square brackets, so a JSON array
            // stays on one line; count tracks characters since the last break to find the widest
            // line.
            foreach (char ch in saveData) {
                count++;
                buf += ch;
                if (ch == '\n' || ch == ',') {
                    if (chMax < count) {
                        chMax = count;
                    }
                    if (ch == '\n' || bRaw == false) {
                        text.Add(buf);
                        buf = string.Empty;
                        count = 0;
                    }
                } else if (ch == '[' || ch == ']') {
                    bRaw = !bRaw;
                }
            }

            Rect innerRect = clientRect;

            // Width is estimated at half the font size per character, plus 5 spare characters: a
            // 40-character line at font 10 gives 225 pixels.
            chMax += 5;
            innerRect.width = chMax * m_style.fontSize/2f;
            innerRect.height = text.Count * m_style.fontSize + m_style.fontSize / 2f;

            getScroll(clientRect);

            if ( m_scrollPos.y<0 ) {
                m_scrollPos.y = 0;
            } else if( innerRect.height - clientRect.height + m_style.fontSize < m_scrollPos.y ){
                m_scrollPos.y = innerRect.height - clientRect.height + m_style.fontSize;
            }

            int up = (int)(m_scrollPos.y / m_style.fontSize);               // 上の空白行数
            int low = (int)((m_scrollPos.y + clientRect.height - m_style.fontSize) / m_style.fontSize);

            m_scrollPos = GUI.BeginScrollView(clientRect, m_scrollPos, innerRect);

            innerRect.y = m_scrollPos.y;    // スクロールした距離分ずらして表示
            GUI.Box(innerRect, string.Empty);
 
            while (up < low)
            {
                if( up < text.Count ) {
                    GUI.Label(innerRect, text[up]);
                }
                up++;
                innerRect.y += m_style.fontSize;
            }
            GUI.EndScrollView();
        }
    }

    /// <summary>
    /// スクロールを取得する
    /// </summary>
    /// <param name="_rect">スクロールの可能領域</param>
    private void getScroll(Rect _rect)
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;
            // Input measures y from the bottom and GUI rects measure it from the top, so y is
            // flipped before the hit test.
            mousePos.y = Screen.height - mousePos.y;

            if (_rect.x < mousePos.x && mousePos.x < _rect.x + _rect.width && _rect.y < mousePos.y && mousePos.y < _rect.y + _rect.height)
            {
                m_touchPos = mousePos;
            }
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 mousePos = Input.mousePosition;
            mousePos.y = Screen.height - mousePos.y;

            if (_rect.x < mousePos.x && mousePos.x < _rect.x + _rect.width && _rect.y < mousePos.y && mousePos.y < _rect.y + _rect.height)
            {
                // Previous minus current position: dragging upward yields a positive y, which
                // raises the scroll offset and moves the content up.
                m_accelerator += m_touchPos - mousePos;
                m_touchPos = mousePos;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            m_touchPos = Vector3.zero;
        }
    }
}
