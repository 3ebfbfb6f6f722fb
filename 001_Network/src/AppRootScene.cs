/// <summary>
/// アプリルートシーン 
/// </summary>
using UnityEngine;
using DataBase;

/// <summary>
/// AppRootScene.
/// </summary>
public class AppRootScene : MonoBehaviour
{
    /// <summary>
    /// Start-up state machine. It stays IDLE until the permission callback sets INITIALIZE. After
    /// that, Update moves one step per frame through SCENE_LOAD to SCENE_TRANSITION.
    /// </summary>
    private enum STATE
    {
        IDLE,
        INITIALIZE,
        SCENE_LOAD,
        SCENE_TRANSITION
    }

    STATE m_state = STATE.IDLE;

    //遷移先シーン
    static SceneChanger.SceneName m_nextScene;

    void Awake()
    {
        //デバッグの初期設定呼びだし
        Debug.SetUp();

        PushNotification.ResetPushBadge();

        // 不正チェック
        if( Application.genuineCheckAvailable && ! Application.genuine )
        {
        }

        // ゲームのフレームレートの初期化
        GameCommonManager.SetFrameRateScene( SceneChanger.SceneName.APP_ROOT );

        // サウンド設定の初期化（オプションで保存した BGM・SE のオン・オフ）
        Sound.mEnableBgm = SaveDataManager.Data.m_EnableBgm;
        // The sound flags are read from SaveDataManager.Data, so save data must already be
        // readable at this point in Awake.
        Sound.mEnableSe = SaveDataManager.Data.m_SeEnable;

        // 遷移クラスの初期化
        SceneChanger sceneChanger = SceneChanger.Instance;
        sceneChanger.Initialize();

        // フェーダークラスの初期化
        Fader fader = Fader.Instance;
        fader.IsFade();

        // マルチタッチ無効
        UnityEngine.Input.multiTouchEnabled = false;

        // ソーシャルネットワークプラグイン実行
        SocialNetwork.CreateInstance() ;

        // トラッキングサービスの初期化
        TrackingServices.TrackingManager.sInstance.Init();

        m_state = STATE.IDLE;

        string country = string.Empty;

        using (AndroidJavaObject pluginProject = new AndroidJavaObject("jp.co.miladex.bellevo.pluginproject.PluginProject"))
        {
            country = pluginProject.Call<string>("GetLocaleDefaultCountry");
        }
    }

    void logDataPaths()
    {
    }

    void Start()
    {
        logDataPaths();
        // Control passes to PermissionCheck here. The callback ignores both the all_granted and
        // dont_ask_again results and moves to INITIALIZE in every case, so the title scene loads
        // even when permissions are refused.
        PermissionCheck.Instance.RequirePermissions(
            PermissionCheck.PermissionsRequiredOnLaunch,
            (all_granted, dont_ask_again) => {
                m_state = STATE.INITIALIZE;
                logDataPaths();
            }
       );
    }

    void OnApplicationQuit()
    {
        Destroy( this );
    }
    void Update()
    {
        // シーンチェンジャー取得
        SceneChanger sceneChanger = SceneChanger.Instance;

        switch( m_state )
        {
        case STATE.IDLE:
            break;
        case STATE.INITIALIZE:
            {
                m_state = STATE.SCENE_LOAD;
            }
            break;
        case STATE.SCENE_LOAD:
            {
                // If no SceneChanger instance is available, the state stays SCENE_LOAD and the
                // load is tried again on the next frame.
                if( sceneChanger != null )
                {
                    sceneChanger.SceneLoad( SceneChanger.SceneName.TITLE );
                    m_state = STATE.SCENE_TRANSITION;
                }
            }
            break;
        case STATE.SCENE_TRANSITION:
            {
                // Polls each frame until the title scene reports loaded, and only then starts the
                // switch to it.
                if( sceneChanger != null && sceneChanger.IsLoaded( SceneChanger.SceneName.TITLE ) )
                {
                    // シーン遷移
                    sceneChanger.SceneChange( SceneChanger.SceneName.TITLE, false , 0.0f , 0.25f , true);

                    // Destroying the whole root object after the switch starts means this sequence
                    // runs once per launch.
                    Destroy( this.gameObject );
                }
            }
            break;
        default:
            break;
        }
    }
}
