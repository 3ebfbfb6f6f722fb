/*
 * Draws an immediate-mode nationality picker over the debug window and stores the choice in
 * DebugMenu. ClickNationalityOpenButton shows NationalityCanvas and hides SettingWindow. While
 * this object is active, OnGUI paints a translucent backdrop, a Close button and a selection grid
 * on each GUI event. Close writes the grid index through DebugMenu.SetDebugNationNo, swaps the
 * windows back and refreshes the setting label from DebugMenu.GetDebugNationNo.
 */
using UnityEngine;

public class DebugNationalityButton : MonoBehaviour
{
    /// <summary>
    /// Enum order matches the NATIONALITY_NAME_TBL indices; Max is the entry count and the upper
    /// bound GetNationalityName checks.
    /// </summary>
    private enum NationalityName
    {
        Jpn,
        Usa,
        Chn,
        Max,
    }

    private static readonly string[] NATIONALITY_NAME_TBL = {"日本", "アメリカ", "中国" };

    private static float buttonSizeBaseW = 70f;
    private static float buttonSizeBaseH = 30f;
    private static float textSizeBaseW = 200;
    private static float textSizeBaseH = 60;
    int selectGrid = 0;
    Texture2D bgTexture;
    float scale = 1f;
    private GUIStyle labelStyle = new GUIStyle();

    void Start()
    {
        // Fills a 16x16 texture with one translucent green; Apply uploads the SetPixel changes,
        // which the rendered texture would not show otherwise.
        bgTexture = new Texture2D(16, 16);
        Color color = new Color(0, 0.5f, 0, 0.8f);
        for (int y = 0; y < bgTexture.height; y++) {
            for (int x = 0; x < bgTexture.width; x++) {
                bgTexture.SetPixel(x, y, color);
            }
        }
        bgTexture.Apply();
        GUIStyleState state = new GUIStyleState();
        state.textColor = Color.white;
        labelStyle.normal = state;
    }

    public static string GetNationalityName(int no)
    {
        // Casting an int to the enum never fails, so the range check is what guards the array: 1
        // gives the second name, while -1 or 3 gives an empty string.
        NationalityName nationalityName = (NationalityName)no;
        if (nationalityName < NationalityName.Max &&
            nationalityName >= 0)
        {
            return NATIONALITY_NAME_TBL[(int)nationalityName];
        }
        else
        {
            return string.Empty;
        }
    }

    void OnGUI()
    {
        // Scales from a 640-pixel reference width: 1280 gives 2, and 480 is clamped to 1 so
        // controls never shrink below their base size.
        scale = (float)Screen.width / 640f;
        if (scale < 1)
        {
            scale = 1;
        }
        float buttonSizeW = buttonSizeBaseW * scale;
        float buttonSizeH = buttonSizeBaseH * scale;

        labelStyle.fontSize = (int)(12 * scale);

        if (this.gameObject.activeSelf)
        {
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            GUIStyle style = new GUIStyle();
            style.normal.background = bgTexture;
            GUI.BeginGroup(rect, style);
            GUI.EndGroup();
            if (GUI.Button(new Rect(Screen.width - buttonSizeW, 0, buttonSizeW, buttonSizeH), "Close"))
            {
                ClickNationalityCloseButton();
            }

            GUI.Label(new Rect(10f, 10f, 150f, 20f), "国籍一覧", labelStyle);
            Matrix4x4 oldGuiMatrix = GUI.matrix;

            // The grid rect is in reference units, so the matrix is scaled for it alone and
            // restored right after; the Close button stays in screen pixels.
            GUI.matrix = Matrix4x4.Scale(new Vector3(scale, scale, 1f));
            selectGrid = GUI.SelectionGrid(new Rect(40f, 30f, 200f, 60f), selectGrid, NATIONALITY_NAME_TBL, 2, "Toggle");
            GUI.matrix = oldGuiMatrix;
            Event.current.Use();
        }

    }

    public void ClickNationalityOpenButton()
    {
        // GameObject.Find returns only active objects, so DebugMenu/DebugWindow must be active;
        // Transform.Find also reaches the inactive canvas child.
        GameObject baseCanvas = GameObject.Find("DebugMenu/DebugWindow");
        GameObject canvasObj = baseCanvas.transform.Find("NationalityCanvas").gameObject;
        canvasObj.SetActive(true);
        GameObject mainWindow = baseCanvas.transform.Find("SettingWindow").gameObject;
        mainWindow.SetActive(false);
    }

    public void ClickNationalityCloseButton()
    {
        GameObject baseCanvas = GameObject.Find("DebugMenu/DebugWindow");
        GameObject canvasObj = baseCanvas.transform.Find("NationalityCanvas").gameObject;
        DebugMenu.SetDebugNationNo(selectGrid);
        canvasObj.SetActive(false);
        GameObject mainWindow = baseCanvas.transform.Find("SettingWindow").gameObject;
        mainWindow.SetActive(true);
        GameObject debugObj = mainWindow.transform.Find("Nationality/SelectNationality/Text").gameObject;
        var debugCompo = debugObj.GetComponent<UnityEngine.UI.Text>();
        debugCompo.text = GetNationalityName(DebugMenu.GetDebugNationNo());
    }

}
