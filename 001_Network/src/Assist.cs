/*
 * Drives an assisting player that runs along an iTween path with a centering animation and, after
 * a fixed countdown, tells the scene to start the ball. Each enable starts a coroutine that waits
 * for the path, snaps to its first point and restores the rotation captured in Start. Init dresses
 * the avatar and may swap the animator controller from a local asset bundle. StartAssist launches
 * the run once, Update counts down and calls eScene.StartBall a single time, ResetAssist returns
 * to the start pose so the sequence can run again, and Exit releases the avatar and stops
 * tweening.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PlayerAvatar;

[RequireComponent(typeof(AnimatorSetting))]
[RequireComponent(typeof(Animator))]
public class Assist : MonoBehaviour {

    // ボール移動時間
    public static float BALL_START_TIME;

    public JustMeetScene eScene;
    public MotionController eMotion = new MotionController();
    public string eAnimationName;
    string m_centering_trigger = "Centering";

	private Animator m_animator;				// アニメーター
    bool m_start = false;                       // スタートフラグ
    bool m_end = false;                         // 終了フラグ
    /// <summary>
    /// Seconds left before the ball starts; reset to 1.04 by Init, StartAssist and ResetAssist.
    /// </summary>
    float m_time;                               // スタート時間
    Vector3 m_basePos;                          // 基準ポジション
    Vector3 m_baseRotation;                     // 基準回転値
    bool m_initRotation = false;                // 基準回転値取得フラグ

    void Awake() {
        // アニメーター取得
		m_animator = gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// Start runs after the first OnEnable, whose coroutine pass runs immediately with
    /// m_initRotation still false, so the rotation is only restored on later enables and resets.
    /// </summary>
    void Start() {
        // 回転値取得フラグ
        if (!m_initRotation) {
            m_baseRotation = gameObject.transform.eulerAngles;
            m_initRotation = true;
        }
    }

    void OnEnable() {
        StartCoroutine(InitPath());
    }

    public void Init(int _id, UniformAvatarInfomation _uniform = null, bool _use_own_team = true) {
        m_time = 1.04f;

        AdvertisePlayerSetting setting = gameObject.GetComponent<AdvertisePlayerSetting>();
        // With the own team, _id selects the position index and the user's field uniform is
        // applied at slot 0; otherwise _id and _uniform go straight to SetPlayer.
        if (_use_own_team) {
            setting.e_PositionIndex = _id;
            setting.SetPlayer(0, GameStateManager.mUserData.mValue.field_uniform, true);
        } else {
            setting.SetPlayer(_id, _uniform, true);
        }

        // Removing the Rigidbody leaves the avatar moved only by iTween and the animator.
        var ctrl = gameObject.transform.GetComponentInChildren<PlayerAvatar.AvatarController>();
        if (ctrl != null) {
            var rigidbody = ctrl.GetComponent<Rigidbody>();
            if (rigidbody != null) {
                Destroy(rigidbody);
            }
        }

        // The controller is swapped only when both the bundle path and eAnimationName are set;
        // Rebind makes the animator rebuild its bindings for the new controller.
        if (!string.IsNullOrEmpty(JustMeetDefine.ASSET_BUNDLE_PATH) && !string.IsNullOrEmpty(eAnimationName)) {
            AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(JustMeetDefine.ASSET_BUNDLE_PATH);
            if (bundle != null) {
                RuntimeAnimatorController anim = bundle.LoadAsset(eAnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
                if (anim != null && m_animator != null) {
                    m_animator.runtimeAnimatorController = anim;
                    m_animator.Rebind();
                }
            }
        }
    }

    IEnumerator InitPath() {
        // Polls once per frame until the named path exists, then places the object at the path's
        // first point and ends.
        while (true) {
            Vector3[] dummy;
            dummy = iTweenPath.GetPath(eMotion.ePathName);
            if (dummy != null) {
                m_basePos = dummy[0];
                gameObject.transform.position = m_basePos;

                // 回転をリセット
                if (m_initRotation) {
                    gameObject.transform.eulerAngles = m_baseRotation;
                }

                yield return true;
                break;
            }

            dummy = iTweenPath.GetPath(eMotion.ePathName);
            yield return false;
        }
    }

    public void Exit() {
        AdvertisePlayerSetting setting = this.gameObject.GetComponent<AdvertisePlayerSetting>();
        setting.ReleasePlayer();

        iTween itw = this.gameObject.GetComponent<iTween>();
        if (itw) {
    		iTween.Stop(this.gameObject);
        }
    }

    void Update() {
        if (m_start && !m_end) {
            m_time -= Time.deltaTime;
            // For example, at 60 frames per second the 1.04 s countdown runs out after about 63
            // frames; m_end then stops further calls until ResetAssist.
            if (m_time <= 0.0f) {
                eScene.StartBall();
                m_end = true;
            }
        }
    }

    public void StartAssist() {
        // Ignored while a run is active; orienttopath turns the player along the path, and
        // ignoretimescale false lets Time.timeScale slow the run.
        if (m_start == false) {
            
            // アニメーション再生
            m_animator.SetTrigger(m_centering_trigger);

            // アシスト開始
            iTween.MoveTo(gameObject, iTween.Hash(
                "path", iTweenPath.GetPath(eMotion.ePathName), 
                "time", eMotion.eMotionTime, 
                "easetype", eMotion.eEaseType, 
                "movetopath", true, 
                "orienttopath", true,
                "ignoretimescale", false
            ));

            m_time = 1.04f;
            m_start = true;
        }
    }

    public void ResetAssist() {
        m_time = 1.04f;
        m_start = false;
        m_end = false;
        this.gameObject.transform.position = m_basePos;

        // 回転をリセット
        if (m_initRotation) {
            this.gameObject.transform.eulerAngles = m_baseRotation;
        }
    }

}
