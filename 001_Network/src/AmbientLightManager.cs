/*
 * Keeps one shared instance, reached through mInstance or GetInstance, that writes ambient colour
 * and intensity into Unity's RenderSettings. SetDefault sets the stadium ID to 0 and applies white
 * at intensity 1.
 */
using UnityEngine;

/// <summary>
/// 環境光の設定（スタジアム、カットシーン、フォーメーションで切り替え、終了時に戻す）
/// </summary>
public class AmbientLightManager
{
    /// <summary>
    /// 環境光の色と強さ
    /// </summary>
    [System.Serializable]
    public class AmbientLightSetting
    {
        public Color Color = Color.white;
        public float ambientIntensity = 1.0f;
    }

    /// <summary>
    /// Created once when the type initialises, so both accessors return this same object.
    /// </summary>
    private static AmbientLightManager s_instance = new AmbientLightManager();

    public static AmbientLightManager mInstance
    {
        get { return s_instance; }
    }

    public static AmbientLightManager GetInstance()
    {
        return s_instance;
    }

    /// <summary>
    /// 環境光を合わせているスタジアム（0はデフォルト）
    /// </summary>
    public int mStadiumID;

    private static readonly AmbientLightSetting DEFAULT_SETTING = new AmbientLightSetting();

    /// <summary>
    /// Only records the ID; the lighting itself changes through SetAmbientLightSetting.
    /// </summary>
    public void SetAmbientLightFromStadiumID(int _stadiumId)
    {
        mStadiumID = _stadiumId;
    }

    /// <summary>
    /// 環境光を設定する（nullなら何もしない）
    /// </summary>
    public void SetAmbientLightSetting(AmbientLightSetting setting)
    {
        if (setting == null)
        {
            return;
        }
        RenderSettings.ambientLight = setting.Color;
        RenderSettings.ambientIntensity = setting.ambientIntensity;
    }

    public void SetDefault()
    {
        mStadiumID = 0;
        SetAmbientLightSetting(DEFAULT_SETTING);
    }
}
