/*
 * Lazily creates one root GameObject that survives scene loads, and shared managers are parented
 * under it so they persist with it.
 */
using UnityEngine;

/// <summary>
/// 共通オブジェクト
/// シーンをまたいで残るマネージャ類（SceneChanger、Fader、Sound、DialogManager...）を一つの親にまとめる
/// </summary>
public class CommonObject : MonoBehaviour
{
    private static CommonObject s_instance = null;

    /// <summary>
    /// インスタンス（初回アクセスで生成し、シーン遷移で破棄しない）
    /// </summary>
    public static CommonObject Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject obj = new GameObject("CommonObject");
                s_instance = obj.AddComponent<CommonObject>();
                DontDestroyOnLoad(obj);
            }
            return s_instance;
        }
    }

    /// <summary>
    /// 共通オブジェクトの子にする
    /// </summary>
    public void Attach(GameObject obj)
    {
        // worldPositionStays false keeps the child's local transform values as they are instead of
        // recomputing them to hold its world position.
        obj.transform.SetParent(transform, false);
    }

    void OnDestroy()
    {
        // Clears the static only when this object is the registered instance, so the next Instance
        // access builds a new root.
        if (s_instance == this)
        {
            s_instance = null;
        }
    }
}
