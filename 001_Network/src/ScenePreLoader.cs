/*
 * A lazily created singleton whose coroutine asks SceneChanger to load a scene, then yields each
 * frame until the scene is no longer loading.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 次に使うシーンを非アクティブのまま先読みする
/// </summary>
public class ScenePreLoader
{
    private static ScenePreLoader m_instance = null;

    public static ScenePreLoader Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ScenePreLoader();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// シーンを先読みし、ロードが終わるまで待つ。ロード済み・ロード中なら何もしない
    /// </summary>
    public IEnumerator ScenePreLoad(SceneChanger.SceneName name)
    {
        SceneChanger changer = SceneChanger.Instance;
        // Ends at once if the scene is already loaded or loading, or if SceneLoad returns false.
        if (changer.IsLoaded(name) || changer.IsLoading(name) || !changer.SceneLoad(name))
        {
            yield break;
        }
        while (changer.IsLoading(name))
        {
            yield return null;
        }
    }
}
