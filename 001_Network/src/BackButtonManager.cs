/*
 * Keeps a list of GameObjects that may answer the Android back key and lets only the topmost
 * active one act, at most once per frame. Screens and dialogs register with AddList and call
 * BackButtonProc every frame. BackButtonProc asks IsBackKey, records the frame, then runs the
 * given callback or the common menu's return. Destroyed objects are pruned whenever the top object
 * or the active count is computed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Android戻るボタン管理
/// 登録されたオブジェクトのうち、一番上（最後に登録されたアクティブなもの）だけが戻るボタンを処理する
/// </summary>
public class BackButtonManager
{
    /// <summary>
    /// 戻るボタンが押された時の処理
    /// </summary>
    public delegate void Callback();

    private static BackButtonManager s_instance = null;

    /// <summary>
    /// 登録されたオブジェクト（後ろほど上）
    /// </summary>
    private List<GameObject> m_list = new List<GameObject>();

    /// <summary>
    /// 戻るボタンを処理したフレーム（１回の押下で１つだけ処理する）
    /// </summary>
    private int m_procFrame = -1;

    /// <summary>
    /// シーンを登録するか（SceneChangerが同じシーンへの遷移で１回だけ落とす）
    /// </summary>
    public bool mIsAddBackButton = true;

    public static BackButtonManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new BackButtonManager();
            }
            return s_instance;
        }
    }

    public static BackButtonManager GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// 登録
    /// </summary>
    /// <param name="obj">登録するオブジェクト</param>
    /// <param name="is_check_double">trueなら既に登録済みのオブジェクトは重ねて登録しない</param>
    public void AddList(GameObject obj, bool is_check_double = true)
    {
        if (obj == null)
        {
            return;
        }
        // With is_check_double false the same object can appear twice; DeleteList then removes
        // every copy.
        if (is_check_double && m_list.Contains(obj))
        {
            return;
        }
        m_list.Add(obj);
    }

    /// <summary>
    /// 登録解除
    /// </summary>
    public void DeleteList(GameObject obj)
    {
        // Also drops entries whose objects were destroyed, which Unity's == treats as null.
        m_list.RemoveAll(o => o == null || o == obj);
    }

    /// <summary>
    /// 登録されているか
    /// </summary>
    public bool IsRegisterObject(GameObject obj)
    {
        return obj != null && m_list.Contains(obj);
    }

    /// <summary>
    /// アクティブな登録オブジェクトの数
    /// </summary>
    public int GetActiveObjectCount()
    {
        // Pruning first keeps the loop from reading a destroyed object.
        m_list.RemoveAll(o => o == null);
        int count = 0;
        foreach (GameObject obj in m_list)
        {
            if (obj.activeInHierarchy)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// このフレームで戻るボタンが押され、objが一番上か、その下にあるか（シーンの部品はシーンの登録で受ける）
    /// </summary>
    public bool IsBackKey(GameObject obj)
    {
        // Escape is how Unity reports the Android back key. Once one handler has run this frame,
        // every later caller in the same frame gets false.
        if (m_procFrame == Time.frameCount || !Input.GetKeyDown(KeyCode.Escape))
        {
            return false;
        }
        GameObject top = getTopObject();
        // IsChildOf is true for the object itself and for anything under it. So a button inside
        // the top dialog passes, while the scene underneath does not.
        return obj != null && top != null && obj.transform.IsChildOf(top.transform);
    }

    /// <summary>
    /// 戻るボタン処理（毎フレーム呼ぶ）
    /// objが一番上の時だけcallbackを呼ぶ。callbackが無ければ共通メニューの戻るボタンと同じ処理
    /// </summary>
    public void BackButtonProc(GameObject obj, Callback callback = null)
    {
        if (!IsBackKey(obj))
        {
            return;
        }
        // The frame is recorded before the callback, so any other BackButtonProc call later in
        // this frame returns false even if the callback changes the top object.
        m_procFrame = Time.frameCount;

        // Without a callback, the common menu's return is pressed instead. If there is no common
        // menu, the press is still consumed because the frame is already recorded.
        if (callback != null)
        {
            callback();
        }
        else if (MenuCommon.IsInstance)
        {
            MenuCommon.Instance.OnButtonClickReturn();
        }
    }

    /// <summary>
    /// 一番上のアクティブな登録オブジェクト
    /// </summary>
    private GameObject getTopObject()
    {
        m_list.RemoveAll(o => o == null);
        // Walks from the end, so the most recently registered active object wins. Inactive
        // entries, such as a hidden dialog, are skipped but kept in the list.
        for (int i = m_list.Count - 1; i >= 0; i--)
        {
            if (m_list[i].activeInHierarchy)
            {
                return m_list[i];
            }
        }
        return null;
    }
}
