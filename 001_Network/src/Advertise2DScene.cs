/*
 * The static flag is cleared in Awake and OnDestroy and set in Start, so it reads true from this
 * scene's Start until it is destroyed.
 */
using UnityEngine;

/// <summary>
/// 2D広告シーン
/// Topの広告デモの裏で読み込まれ、準備ができたらm_IsAdvertise2DSetupEndを立てる
/// </summary>
public class Advertise2DScene : SceneBase
{
    /// <summary>
    /// 2D広告の準備が終わったか
    /// </summary>
    public static bool m_IsAdvertise2DSetupEnd = false;

    void Awake()
    {
        m_IsAdvertise2DSetupEnd = false;
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.ADVERTISE_2D, this);
        ActivateScene(false, false);
    }

    void Start()
    {
        m_IsAdvertise2DSetupEnd = true;
    }

    void OnDestroy()
    {
        m_IsAdvertise2DSetupEnd = false;
    }
}
