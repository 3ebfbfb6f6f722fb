/*
 * Lazily created singleton that owns at most one help window. mInstance builds the host object and
 * attaches it to CommonObject. Open loads and instantiates the prefab, registers it with
 * BackButtonManager and lets HelpCategoryManager open the item. Update routes the back button to
 * Close, which unregisters and destroys the window.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ヘルプ画面（Scene/Help/prefab/HelpWindow）を開いて、指定のヘルプ項目を表示する
/// 戻るボタンで閉じる
/// </summary>
public class HelpWindowManager : MonoBehaviour
{
    private static readonly string WINDOW_PREFAB_NAME = "HelpWindow";

    private static HelpWindowManager s_instance = null;

    private GameObject m_window = null;

    public static HelpWindowManager mInstance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject obj = new GameObject("HelpWindowManager");
                s_instance = obj.AddComponent<HelpWindowManager>();
                CommonObject.Instance.Attach(obj);
            }
            return s_instance;
        }
    }

    public IEnumerator Open(HelpDefine.HelpID help_id)
    {
        return Open((int)help_id);
    }

    /// <summary>
    /// ヘルプ画面を開き、help_idの項目まで開く（0は一覧のみ）。既に開いていれば何もしない
    /// </summary>
    public IEnumerator Open(int help_id)
    {
        // A second Open while a window exists returns at once. A missing prefab also ends quietly,
        // with nothing opened.
        if (m_window != null)
        {
            yield break;
        }
        GameObject prefab = Resources.Load(HelpDefine.PREFAB_PATH + WINDOW_PREFAB_NAME) as GameObject;
        if (prefab == null)
        {
            yield break;
        }
        m_window = Instantiate(prefab);
        BackButtonManager.Instance.AddList(m_window);

        HelpCategoryManager category_manager = m_window.GetComponentInChildren<HelpCategoryManager>(true);
        if (category_manager != null)
        {
            // Open is a coroutine, so callers must run it with StartCoroutine. It does not finish
            // until the category has been opened.
            yield return StartCoroutine(category_manager.Open(help_id));
        }
    }

    /// <summary>
    /// ヘルプ画面を閉じる
    /// </summary>
    public void Close()
    {
        if (m_window == null)
        {
            return;
        }
        Sound.PlayCancelSE();
        // Unregistering before Destroy keeps BackButtonManager from holding the destroyed window.
        // Clearing m_window lets Open work again.
        BackButtonManager.Instance.DeleteList(m_window);
        Destroy(m_window);
        m_window = null;
    }

    void Update()
    {
        if (m_window != null)
        {
            BackButtonManager.Instance.BackButtonProc(m_window, Close);
        }
    }
}
