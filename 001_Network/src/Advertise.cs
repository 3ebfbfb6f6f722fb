/*
 * Plays the advert scenes on the top screen one after another. Load stops any playback and
 * requests every distinct, valid scene for the user's division in seq order. Is1stLoaded reports
 * when the first scene is ready, Start activates it, and Update moves on when the current scene
 * reports IsEnd. m_index is the playing position, -1 when idle, and Stop deactivates the current
 * scene and resets it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// トップ画面の広告デモ。ディビジョンの広告デモデータ(advertise_demos)の
/// demo_scene_name のシーンを seq 順に読み込み、1 つずつ再生して最後で終わる
/// </summary>
public class Advertise
{
    private List<SceneChanger.SceneName> m_sceneList = new List<SceneChanger.SceneName>();

    /// <summary>再生中のシーン番号 (m_sceneList の添字)。再生していなければ -1</summary>
    private int m_index = -1;

    /// <summary>再生するシーンがない時はローディング画像を出したままにする</summary>
    public bool ForceActivateLoadingImage { get; private set; }

    /// <summary>
    /// 広告シーンの読み込み開始
    /// </summary>
    public void Load()
    {
        Stop();
        m_sceneList.Clear();

        // Master data is loaded only when empty, so repeated Load calls reuse it.
        if (AdvertiseDemoDataManager.Count == 0)
        {
            AdvertiseDemoDataManager.Instance.Load();
        }
        UserData user = GameStateManager.mUserData.mValue;
        // Without user data, division 0 is used.
        int division_id = (user != null) ? user.division_id : 0;
        foreach (AdvertiseDemoData data in AdvertiseDemoDataManager.Instance.GetDataList(division_id).OrderBy(d => d.seq))
        {
            SceneChanger.SceneName name = SceneChanger.Instance.SceneNameIndexOf(data.demo_scene_name);
            // Unknown scene names and repeats are skipped, so each scene plays once, at its first
            // seq position.
            if (name != SceneChanger.SceneName.INVALID && !m_sceneList.Contains(name))
            {
                m_sceneList.Add(name);
                SceneChanger.Instance.SceneLoad(name);
            }
        }
        ForceActivateLoadingImage = (m_sceneList.Count == 0);
    }

    /// <summary>
    /// 最初のシーンが読み込まれたか
    /// </summary>
    public bool Is1stLoaded()
    {
        // An empty list counts as loaded, so a caller waiting on this can go on.
        return m_sceneList.Count == 0 || SceneChanger.Instance.IsLoaded(m_sceneList[0]);
    }

    /// <summary>
    /// 再生開始
    /// </summary>
    public void Start()
    {
        if (m_sceneList.Count > 0)
        {
            play(0);
        }
    }

    /// <summary>
    /// 再生中のシーンが終わったら次のシーンへ。最後のシーンが終わったら再生終了
    /// </summary>
    public void Update()
    {
        if (m_index < 0)
        {
            return;
        }
        // A missing scene, or one without AdvertiseBase, is treated as ended and skipped.
        AdvertiseBase scene = getScene(m_index);
        if (scene != null && !scene.IsEnd)
        {
            return;
        }
        // next is taken before Stop, which resets m_index to -1.
        int next = m_index + 1;
        Stop();
        // If the next scene is not loaded yet, playback ends instead of waiting. With 3 scenes,
        // the end of scene 2 gives next 3, which is not below 3, so playback stops.
        if (next < m_sceneList.Count && SceneChanger.Instance.IsLoaded(m_sceneList[next]))
        {
            play(next);
        }
    }

    /// <summary>
    /// 再生停止
    /// </summary>
    public void Stop()
    {
        if (m_index >= 0)
        {
            SceneChanger.Instance.SceneSetActive(m_sceneList[m_index], false);
        }
        m_index = -1;
    }

    /// <summary>
    /// プレイヤーの影のアルファ。広告シーンの再生中は 1
    /// </summary>
    public float GetSnapShotAlpha()
    {
        return (m_index >= 0) ? 1f : 0f;
    }

    private void play(int index)
    {
        m_index = index;
        SceneChanger.Instance.SceneSetActive(m_sceneList[index], true);
    }

    private AdvertiseBase getScene(int index)
    {
        GameObject scene = SceneChanger.Instance.GetScene(m_sceneList[index]);
        return (scene != null) ? scene.GetComponent<AdvertiseBase>() : null;
    }
}
