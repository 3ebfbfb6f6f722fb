/*
 * Base class for opening demo scenes. It applies the scene's ambient light on init, runs a small
 * fade state machine in Update, and turns the skip button into either an animation change or a
 * scene change through AnimatorTimelineEditorEvent. OnClickSkip sets State.FadeOut, after which
 * Update fades out, swaps to the queued animation and fades back in to Idle. PlayerModelLoad
 * spawns each player's model under its placeholder and hands the Animators to the timeline event
 * by matching index.
 */
using UnityEngine;
using DataTable;

//------------------------------------------------------------

/// <summary>
/// オープニングデモシーンのベースとなるクラス
/// </summary>
public class OpeningDemoSceneBase : SceneBase {

    //スタジアム
    public static readonly int m_StadiumId = 5;

    //アセットバンドル名たち
    protected static string OPENING_DEMO01_BUNDLE_NAME = "prefab_demo_opening_01";
    protected static string OPENING_ANIM_BUNDLE_NAME = "anim_demo_opening";
    protected static string CHAMPIONSHIP_ANIM_BUNDLE_NAME = "anim_demo_championship";
	protected static string STADIUM5_BUNDLE_NAME = "model_stadium5";

	//メダルアタッチ用化
	protected static string PREFAB_MEDAL = "MedalWinning_B";
	protected static string PREFAB_TROPHY01 = "Trophy01_B";

    /// <summary>
    /// SceneChange has no exit in this class; once it is set, Update ignores it and OnClickSkip
    /// returns early.
    /// </summary>
    protected enum State
    {
        Idle,
        FadeOut,
        FadeOutWait,
        FadeOutEnd,
        FadeIn,
        SceneChange,

        Num
    }

	public AmbientLightManager.AmbientLightSetting e_AmbientLightSetting = null;
	protected State m_state = State.Idle;
	public AnimatorTimelineEditorEvent e_AnimatorTimelineEditorEvent = null;

	public OpeningDemoPlayer[] e_Players = null;
	public OpeningDemoPlayer e_Captain = null;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void init()
	{
		base.init();
		AmbientLightManager.mInstance.SetAmbientLightSetting(e_AmbientLightSetting);
	}

	/// <summary>
	/// 更新
	/// </summary>
	public virtual void Update(){
		// Each frame advances at most one step. FadeOut and FadeIn only start a 0.25 second fade,
		// and only FadeOutWait polls Fader until the fade finishes.
		switch(m_state){
		case State.Idle:
			break;
		case State.FadeOut:
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
			m_state = State.FadeOutWait;
			break;
		case State.FadeOutWait:
			if(Fader.Instance.IsFade() == false){
				m_state = State.FadeOutEnd;
			}
			break;
		case State.FadeOutEnd:
			// The switch happens while the screen is faded out, and the queued animation is
			// cleared so it is not applied again.
			e_AnimatorTimelineEditorEvent.ChangeAnim( e_AnimatorTimelineEditorEvent.NextAnim() );
			e_AnimatorTimelineEditorEvent.ResetNextAnim();
			m_state = State.FadeIn;
			break;
		case State.FadeIn:
            Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			m_state = State.Idle;
			break;
        case State.SceneChange:
            break;
		}
	}

	/// <summary>
	/// スキップが押された
	/// </summary>
	public virtual void OnClickSkip()
	{
		// Skip is ignored during a fade and after a scene change has started.
		if(m_state != State.Idle){
			return;
		}

        // Outside the first opening demo scene, skipping also stops sound effects and marks the
        // demo as skipped in GameStateManager.
        if (SceneChanger.Instance.GetNowScene() != SceneChanger.SceneName.OPENING_DEMO_01)
        {
            // SE再生していたら強制停止
            Sound.StopSe();

            GameStateManager.GetInstance().SetDemoSkip();
        }


        // Animation waits take priority over scene waits; if ChangeScene returns false, the state
        // stays Idle so skip can be pressed again.
        if (e_AnimatorTimelineEditorEvent.IsWaitInputAnim()){
            m_state = State.FadeOut;
			Sound.PlayDecideSE();
        }else if (e_AnimatorTimelineEditorEvent.IsWaitInputScene()){
            if (e_AnimatorTimelineEditorEvent.ChangeScene(e_AnimatorTimelineEditorEvent.NextScene()) == true)
            {
                e_AnimatorTimelineEditorEvent.ResetNextScene();
                m_state = State.SceneChange;
				Sound.PlayDecideSE();
                //シーンチェンジ
            }
        }
	}

	/// <summary>
	/// プレイヤーモデル/アニメーションロード.
	/// </summary>
	/// <param name="model_bundle_name">モデルアセットバンドル名</param>
	/// <param name="anim_bundle_name">アニメーションアセットバンドル名</param>
	/// <param name="isEnableMedal">Medal_Bをアタッチするかどうかのフラグ</param>
	/// <param name="isEnableTrophy">trophy01_Bをアタッチするかどうかのフラグ</param>
	public void PlayerModelLoad(string model_bundle_name, string anim_bundle_name, bool isEnableMedal = false, bool isEnableTrophy = false)
	{
		// With no players nothing loads, and the captain's trophy step is skipped too.
		if(e_Players == null || e_Players.Length <= 0){
			return;
		}
		if(model_bundle_name != null && model_bundle_name.Length > 0){
			AssetBundle model_bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(model_bundle_name);
			if(model_bundle != null){
				foreach(OpeningDemoPlayer prefab in e_Players){
					if(prefab.e_ModelPrefabName == null || prefab.e_ModelPrefabName.Length <= 0){
						continue;
					}
					GameObject loadPrefab = model_bundle.LoadAsset(prefab.e_ModelPrefabName, typeof(GameObject)) as GameObject;
					if(loadPrefab != null){
						// Spawned at the placeholder's position and rotation, then parented to it
						// and kept in e_Object for the trophy and animation steps.
						GameObject retObj = Instantiate(loadPrefab.gameObject, prefab.transform.position, prefab.transform.rotation) as GameObject;
						if(retObj != null){
							prefab.e_Object = retObj;
							retObj.gameObject.transform.SetParent(prefab.gameObject.transform);
							//メダルの表示/非表示指定
							Transform medalObj2 = retObj.transform.FindChild("root/Upperbody/chest/medal");
							if (medalObj2 != null)
							{
								medalObj2.gameObject.SetActive(isEnableMedal);
							}
						}
					}
				}
			}
		}

		// The captain's trophy is set only when its model was spawned above.
		if (e_Captain != null && e_Captain.e_Object != null)
		{
			Transform trophyObj = e_Captain.e_Object.transform.FindChild("root/Upperbody/chest/R_shoulder/R_uparm/R_forearm/R_hand/trophy01");
			if (trophyObj != null)
			{
				trophyObj.gameObject.SetActive(isEnableTrophy);
			}
		} 

		// Runs after model loading, because only players with an e_Object get an Animator; index i
		// of e_Players is reused for e_Motion, so slot i belongs to e_Players[i].
		if(anim_bundle_name != null && anim_bundle_name.Length > 0){
			AssetBundle anim_bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(anim_bundle_name);
			if(anim_bundle != null){
				for(int i=0; i<e_Players.Length; ++i){
					if(e_Players[i].e_Object == null){
						continue;
					}
					Animator anim = e_Players[i].e_Object.GetComponent<Animator>();
					if(anim != null){
						// Registered even when no animation name is set, in which case the model
						// keeps its existing controller.
						e_AnimatorTimelineEditorEvent.e_Motion[i] = anim;
						if(e_Players[i].e_AnimationName != null && e_Players[i].e_AnimationName.Length > 0){
							anim.runtimeAnimatorController = anim_bundle.LoadAsset(e_Players[i].e_AnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
						}
					}
				}
			}
		}
	}
};

//EOF
