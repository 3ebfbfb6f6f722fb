/*
 * Previews mask textures with a target color on one renderer. Each TestEarthData entry names a
 * texture and a color; OnGUI lists the entries as buttons, and clicking one stores its index and
 * writes its texture and color into the material's _MaskTex and _TargetColor properties. Start
 * applies the entry at m_currentIndex, which is 0 at first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TestEarthTool : MonoBehaviour
{
    #region Public Member Variables

    // テクスチャごとの設定データリスト
    public List<TestEarthData> m_DataList;
    // SpriteRenderer
    public Renderer m_Renderer;

    public Texture[] m_Textures;

    #endregion

    #region Private Member Variables

    // 表示しているデータ番号
    private int m_currentIndex;
    // スクロールビューの Position
    private Vector2 m_scrollPosition;

    #endregion

	void Start() 
	{
        // m_DataList must not be empty, since the first entry is shown at start.
        TestEarthData currentData = m_DataList[m_currentIndex];

        updateView(currentData);
	}

    void updateView(TestEarthData data)
    {
        // Renderer.material gives this renderer its own material instance, so the change affects
        // only this renderer.
        Material mat = m_Renderer.material;
        // m_TexNum is 1-based: a value of 1 selects m_Textures[0].
        mat.SetTexture("_MaskTex", m_Textures[data.m_TexNum-1]);
        mat.SetColor("_TargetColor", data.m_Color);
    }

    void OnGUI()
    {
        GUI.Label(new Rect(Screen.width * 0.6f, Screen.height * 0.4f, Screen.width * 0.2f, 30.0f), m_DataList[m_currentIndex].m_Name);

        GUILayout.BeginArea(new Rect(
            Screen.width * 0.6f,
            Screen.height / 2,
            Screen.width * 0.3f,
            Screen.height / 2));
        m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUI.skin.box);

        for (int i = 0; i < m_DataList.Count; i++)
        {
            TestEarthData data = m_DataList[i];

            if (GUILayout.Button(data.m_Name))
            {
                m_currentIndex = i;

                updateView(data);
            }
        }

        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    #region Nested Types

    [Serializable]
    public class TestEarthData
    {
        // 色の名前
        public string m_Name;
        // 表示する色
        public Color m_Color;
        // 表示するテクスチャ番号
        public int m_TexNum;
    }

    #endregion
}
