/*
 * Sets up one footballer model for an entire-training result clip. Init picks the footballer and
 * position index from the player team. It builds a uniform from the user's saved items, using the
 * opponent kit where needed, and passes both to AdvertisePlayerSetting. It then puts the model on
 * the "Field Player" layer, may swap in an animator controller from an asset bundle, and records a
 * child object that scenes hand to PlaneShadow. GetShadowObject returns null and SetAnimationStart
 * does nothing until Init has run. Exit releases the player and stops any iTween.
 */
using UnityEngine;
using PlayerAvatar;

public class EntireTrainingPlayer : MonoBehaviour{

	public string e_AnimationName;
	private Animator m_animator;
	private GameObject m_shadowModelObject;

	/// <summary>
	/// State names that SetAnimationStart compares with layer 0's current state; a state not listed
	/// here is never rewound.
	/// </summary>
	private readonly string[] ANIMATION_NAME = {
		"Kick",
		"CrossShotLeft_EntireTraining",
		"Sliding",
		"Saved",
		"Start"
	};



	//--------------------------------------------------------------
	//キャラクター設定
	//--------------------------------------------------------------
	public void Init(int footballer_id,int position_id, bool is_keeper, bool is_opponent){
		//選手のデータを差し替え
		AdvertisePlayerSetting ap = gameObject.GetComponent<AdvertisePlayerSetting>();

		//ポジションID設定
		int position = -1;

		Team playerTeam = TeamManager.mInstance.mPlayerTeam;
		if(playerTeam != null){
			// Footballer ID 0 means "use whoever holds position_id in the player team", or the
			// goalkeeper; an out-of-range index falls back to slot 0, so index 9 with five field
			// players uses slot 0.
			if(footballer_id == 0){
				GameObject g = null;
				if(!is_keeper){
					if(playerTeam.mFieldPlayers.Length <= position_id){
						position_id = 0;
					}
					g = playerTeam.mFieldPlayers[position_id].gameObject;
				}
				else{
					g = playerTeam.mGoalKeeper.gameObject;
				}
				if(g != null){
					Player pl = g.GetComponent<Player>();
					if(pl != null){
						// Only opponents take over that player's ID; a non-opponent keeps ID 0 and
						// borrows only the position index.
						if(is_opponent){
							footballer_id = pl.mID;
						}
						position = pl.mPositionID;
					}
				}
			}
			else{
				// For a real ID, only field players are searched, not the goalkeeper; when none
				// matches, a dummy index comes from the footballer's master data.
				for(int j = 0; j < playerTeam.mFieldPlayers.Length; j++){
					GameObject g = playerTeam.mFieldPlayers[j].gameObject;
					Player pl = g.GetComponent<Player>();
					if(pl.mID == footballer_id){
						position = pl.mPositionID;
						break;
					}
				}

				if(position == -1){
					CommonFootballerData data = PcFootballerDataManager.Get(footballer_id);
					position = Team.GetDummyIndexInTeam(data.position_id);
				}
			}
			
		}
		// Index 0 is the fallback when there is no player team or nothing matched.
		if(position == -1){
			position = 0;
		}

		UniformAvatarInfomation ui = new UniformAvatarInfomation();

		GameStateManager.mUserData.mValue.field_uniform_items.SetupUniform(ref ui);
		if(is_keeper){
			// Keeper items are applied over the field items, and a keeper's position index is
			// always 1.
			GameStateManager.mUserData.mValue.keeper_uniform_items.SetupUniform(ref ui);
			position = 1;
		}

		if(is_opponent && !is_keeper){
			// When the user's own shirt already equals the tactical opponent shirt, the opponent
			// wears the away kit instead, so the two sides differ; socks always take the tactical
			// opponent value.
			bool isAway = ui.shirt_id == GameConstantDataManager.Get("TACTICAL_OPPONENT_UNIFORM_FP_TEXTURE_SHIRT").intValue;

			int shirt_id = (isAway ? GameConstantDataManager.Get("AWAY_UNIFORM1_FP_TEXTURE_SHIRT").intValue : GameConstantDataManager.Get("TACTICAL_OPPONENT_UNIFORM_FP_TEXTURE_SHIRT").intValue);
			int pants_id = (isAway ? GameConstantDataManager.Get("AWAY_UNIFORM1_FP_TEXTURE_PANTS").intValue : GameConstantDataManager.Get("TACTICAL_OPPONENT_UNIFORM_FP_TEXTURE_PANTS").intValue);

			ui.shirt_id = shirt_id;
			ui.pants_id = pants_id;
			ui.socks_id = GameConstantDataManager.Get("TACTICAL_OPPONENT_UNIFORM_FP_TEXTURE_SOCKS").intValue;
		}

		ap.e_PositionIndex = position;

		ap.SetPlayer(footballer_id, ui, !is_keeper);

		SetLayerNameChildren(gameObject, "Field Player");

		//キャラクターアニメーション
		if(m_animator == null){
			m_animator = gameObject.GetComponent<Animator>();
		}
		// The controller is replaced only when both the bundle path and e_AnimationName are set
		// and the asset loads; otherwise the prefab's controller stays. Rebind re-initialises the
		// Animator for the new controller.
		if (!System.String.IsNullOrEmpty(EntireTraining.ASSET_BUNDLE_PATH) && !System.String.IsNullOrEmpty(e_AnimationName))
		{
			AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(EntireTraining.ASSET_BUNDLE_PATH);
			if(assetBundle != null)
			{
				RuntimeAnimatorController animator = assetBundle.LoadAsset(e_AnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
				if (animator != null && m_animator != null)
				{
					m_animator.runtimeAnimatorController = animator;
					m_animator.Rebind();
				}
			}
		}

		// The search includes inactive children. With no AvatarObject, the first child of the
		// first child is used, and GetChild throws if either level has no children.
		AvatarObject oAvatarObj = GetComponentInChildren<AvatarObject>(true);
		if(oAvatarObj != null)
		{
			m_shadowModelObject = oAvatarObj.gameObject;
		}
		else
		{
			GameObject dummy = gameObject.transform.GetChild(0).gameObject;
			if(dummy != null)
			{
				m_shadowModelObject = dummy.transform.GetChild(0).gameObject;
			}
		}
	}

	/// <summary>
	/// Sets the layer on g and then recurses into every descendant, depth first.
	/// </summary>
	public static void SetLayerNameChildren(GameObject g, string layerName){

		g.layer = LayerMask.NameToLayer(layerName);

		foreach(Transform t in g.transform){
			SetLayerNameChildren(t.gameObject,layerName);
		}
	}

	public void Exit(){
		gameObject.GetComponent<AdvertisePlayerSetting>().ReleasePlayer();
		iTween it_tween = gameObject.GetComponent<iTween>();
		// Stop is called only when an iTween component is present on this object.
		if(it_tween){
			iTween.Stop(gameObject);
		}
	}
	//--------------------------------------------------------------
	//再生開始位置にする
	//--------------------------------------------------------------
	public void SetAnimationStart()
	{
		if(m_animator != null)
		{
			var info = m_animator.GetCurrentAnimatorStateInfo(0);
			foreach (var animationName in ANIMATION_NAME)
			{
				if (info.IsName(animationName))
				{
					// アニメーションを時間0で再生設定	// 音を鳴らさないようにモード切替
					AnimationPlayer.PlayAtStart(m_animator, animationName, true);
					break;
				}
			}
		}
	}

	public GameObject GetShadowObject()
	{
		return m_shadowModelObject;
	}
}
