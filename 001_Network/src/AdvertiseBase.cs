using UnityEngine;

/// <summary>
/// 広告デモシーンの基底。Awake でシーンを登録して非アクティブにし、
/// アクティブになってから e_PlayTime 秒で再生終了 (IsEnd) になる
/// </summary>
public class AdvertiseBase : SceneBase
{
    /// <summary>再生時間(秒)</summary>
    public float e_PlayTime = 5f;

    /// <summary>広告シーン番号 (派生クラスが Awake の前に設定する)</summary>
    protected SceneChanger.SceneName m_sceneName;

    private float m_playTime;

    /// <summary>再生が終わったか</summary>
    public bool IsEnd
    {
        get { return m_playTime >= e_PlayTime; }
    }

    public virtual void Awake()
    {
        SceneChanger.Instance.SetSceneObject(m_sceneName, this);
        ActivateScene(false);
    }

    protected virtual void OnEnable()
    {
        m_playTime = 0f;
    }

    protected virtual void Update()
    {
        m_playTime += Time.deltaTime;
    }
}
