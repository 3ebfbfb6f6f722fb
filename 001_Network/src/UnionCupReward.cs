/*
 * Shows the result of a finished club cup, the championship scene for a top-three finish, and the
 * awards that follow. OnEnable starts CupInit, which reads the shared result from
 * UnionCupDataManager's messenger. If the player's own guild is the ranked guild and placed first
 * to third, guild uniforms are applied and the championship controller scene runs first. Otherwise
 * the last-rank panel runs at once. In both paths Update drives a top-level STATE plus a sub-state
 * per phase. Button presses then step through a comment and each guild, individual and join award,
 * and the last step leaves for the cup scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using System.Collections.Generic;
using System.Linq;

public class UnionCupReward : SceneBaseInMenuCommon
{
	/// <summary>
	/// Top-level phase polled by Update. Values from INIT up to WAIT_FADE_OUT double as row indexes
	/// into OBJ_FLG_TBL, and STATE_MAX sizes that table.
	/// </summary>
	private enum STATE
	{
		INVALID = -1,
		INIT,
		LAST_RANK_RESULT,
		CHAMPIONSHIP,
		WAIT_SLIDE_OUT,
		WAIT_FADE_OUT,
		STATE_MAX
	};
	/// <summary>
	/// Starts INVALID, so Update dispatches nothing until OnEnable runs initialize.
	/// </summary>
	private STATE m_nowState = STATE.INVALID;
	/// <summary>
	/// Pending state that StartFadeIn applies once a fade ends. CupInit resets it to INVALID.
	/// </summary>
	private STATE m_nextState = STATE.STATE_MAX;

	/// <summary>
	/// Visibility of each OBJ object per STATE: rows follow STATE order from INIT to WAIT_FADE_OUT,
	/// columns follow OBJ. Only LAST_RANK_RESULT shows the last-rank panel, and every row hides the
	/// confetti object.
	/// </summary>
	private static readonly bool[,] OBJ_FLG_TBL = new bool[(int)STATE.STATE_MAX, (int)OBJ.OBJ_MAX]{
		{false, false},
		{true, false},
		{false, false},
		{false, false},
		{false, false},
	};

	/// <summary>
	/// Indexes into e_cupObjAll and the columns of OBJ_FLG_TBL, so the order must match the objects
	/// assigned in the inspector.
	/// </summary>
	private enum OBJ
	{
		OBJ_LAST_RANK = 0,
		OBJ_KAMIFUBUKI,
		OBJ_MAX
	};
	//--------------------------------------------------------------------------------------------
	// UnityEditorからセットするデータ

	[System.Serializable]
	public class CupObj
	{
		public GameObject baseObj;
	};

	/// <summary>
	/// One entry per OBJ value. SetStateAndObj and the confetti methods index it directly, so every
	/// slot must be filled in the inspector.
	/// </summary>
	public CupObj[] e_cupObjAll = new CupObj[(int)OBJ.OBJ_MAX];

	[System.Serializable]
	public class LastResultAnimObj
	{
		public GameObject obj;
		public Animator anim;
		/// <summary>
		/// Its m_IsFinish flag is cleared when the slide-in starts and polled until set, to leave
		/// SLIDE_IN.
		/// </summary>
		public AnimationControler animCtrl;
	};

	/// <summary>
	/// The last-rank panel; its child paths such as Rank, InGrade and Secretary_Window are looked
	/// up by name throughout.
	/// </summary>
	public LastResultAnimObj e_lastResultAnimObj = new LastResultAnimObj();
	


	public UnityEngine.UI.Text			eTitleText;
	public UnityEngine.UI.Text			eCupNameText;
	public UnityEngine.UI.Text			eUnionNameText;
	public UnityEngine.GameObject		eUnionNameObj;
	public UnityEngine.UI.RawImage		eImageFrame;
	public UnityEngine.UI.RawImage		eItemImage;
	public UnityEngine.UI.Text			eItemImageText;
	public UnityEngine.UI.Text			eItemNumText;
	/// <summary>
	/// eRankNumText and eOtherRankText are filled only for ranks outside one to three; ranks one to
	/// three use images instead.
	/// </summary>
	public UnityEngine.UI.Text			eRankNumText;
	public UnityEngine.UI.Text			eOtherRankText;
	public UnityEngine.GameObject		eImageRankObj;
	public UnityEngine.UI.Text			eInUnionRankNumText;
	public UnityEngine.UI.Text			eInUnionOtherRankText;
	public UnityEngine.GameObject		eSecretaryWindowObj;
	public UnityEngine.GameObject		eSecretaryTextFrameObj;

	//--------------------------------------------------------------------------------------------

	private enum LAST_RANK_STATE
	{
		START = 0,
		SLIDE_IN,
		WAIT,
		COMMENT,
		GET,
		MAX
	};
	/// <summary>
	/// MAX means idle; SetLastRank arms it to START, and button presses advance WAIT to COMMENT to
	/// GET.
	/// </summary>
	private LAST_RANK_STATE m_lastRankState = LAST_RANK_STATE.MAX;
	/// <summary>
	/// Position in the combined award sequence: guild awards first, then individual awards, then
	/// join awards.
	/// </summary>
	private int m_lastRankAwardCount;
	private static readonly string LAST_RANK_IN_ANIM_NAME	= "LastRank1";

	private enum CHAMPIONSHIP_STATE
	{
		START = 0,
		WAIT,
		END1,
		END2,
		MAX
	};
	/// <summary>
	/// MAX means idle; SetStateAndObj(CHAMPIONSHIP) arms it to START, and ChampionshipEndCallback
	/// moves it to END1.
	/// </summary>
	private CHAMPIONSHIP_STATE m_championshipState = CHAMPIONSHIP_STATE.MAX;
	private ChampionshipController m_championship_ctrl;

	/// <summary>
	/// Local asset bundle holding the PhaseResultRank textures used for ranks one to three.
	/// </summary>
	private static readonly string CUP_ASSET_RESULT_NAME = "language_cup";

	//---------------------------------------------------------------------------------------------
	// Awake
	//---------------------------------------------------------------------------------------------
	public void Awake()
	{
		// Registers this component with SceneChanger under UNION_CUP_REWARD before the scene is
		// deactivated.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.UNION_CUP_REWARD, this);
		ActivateScene(false);

	}

	private void initialize()
	{
		// CupInit does not yield until its last line, so its branch choice and state change take
		// effect during this call.
		m_nowState = STATE.INIT;
		StartCoroutine(CupInit());
	}
	/// <summary>
	/// Runs on every enable, so each activation re-reads the cup result and restarts the flow.
	/// </summary>
	public void OnEnable()
	{
		initialize();
	}

	//---------------------------------------------------------------------------------------------
	// Update
	//---------------------------------------------------------------------------------------------
	public void Update()
	{
		// INIT waits for setUnionUniform to switch the state; the remaining states either have no
		// per-frame work or none is written here.
		switch (m_nowState)
		{
			case STATE.INIT:
				//特に何もしない
				break;
			case STATE.LAST_RANK_RESULT:
				UpdateLastRankResult();
				break;
			case STATE.CHAMPIONSHIP:
				UpdateChampionship();
				break;
			// Once the fader is idle, StartFadeIn applies m_nextState and fades back in.
			case STATE.WAIT_FADE_OUT:
				if (Fader.Instance.IsFade() == false)
				{
					StartFadeIn();
				}
				break;
		}
		// Runs every frame regardless of state, with this scene's root object.
		BackButtonManager.Instance.BackButtonProc(this.gameObject);
	}

	//---------------------------------------------------------------------------------------------
	// CupInit
	//---------------------------------------------------------------------------------------------
	private IEnumerator CupInit()
	{
		// Needs mFinishedGuildCupResult to be filled in before the scene is enabled; mGuild may be
		// null.
		UnionCup.Messanger messanger = UnionCupDataManager.GetInstance().mMessanger;
		FinishedGuildCupResult finishedGuildCupResult = messanger.mFinishedGuildCupResult;

		//結果を取得出来た

		Guild guild = messanger.mGuild;

		var guildRanking = finishedGuildCupResult.guild_ranking;

		bool isUnionOpponent = (null != guild) ? true : false;
		// True when the player has no guild or the ranked guild is a different one. The
		// short-circuit keeps guild from being dereferenced when null.
		bool isOtherUnion = !isUnionOpponent || guild.guild_id != finishedGuildCupResult.ranking_guild_id;

		// Example: the player's guild with guild_ranking 2 takes the championship path; the same
		// rank with no guild, or a different ranked guild, goes straight to the last-rank panel.
		if ((guildRanking <= 3) && !isOtherUnion)
		{
			//１，２，３位ならクラブに変更してから進める
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);

			//制服切り替え
			GameStateManager.Instance.UpdateGuildUniform(guild.field_guild_uniform_items);
			// The field uniforms and then the keeper uniforms are both passed to GameStateManager
			// before the team uniform is rebuilt.
			GameStateManager.Instance.UpdateGuildUniform(guild.keeper_guild_uniform_items);

			// Moves to CHAMPIONSHIP only after the team is set up and its uniform has been
			// updated.
			StartCoroutine(setUnionUniform());
		}
		else
		{
			// SetLastRank arms m_lastRankState before the state switch, so the next Update can
			// begin the slide-in.
			SetLastRank();
			SetStateAndObj(STATE.LAST_RANK_RESULT);
		}

		// Hides the InGrade section in both paths. Base and Text are checked for null, but InGrade
		// itself is expected to exist.
		var obj = e_lastResultAnimObj.obj.transform.Find("InGrade");
		obj.gameObject.SetActive(false);
		var objBase = e_lastResultAnimObj.obj.transform.Find("InGrade/Base");
		if (null != objBase)
		{
			objBase.gameObject.SetActive(false);
		}

		var objText = e_lastResultAnimObj.obj.transform.Find("InGrade/SafeWidth/Text");
		if(null != objText)
		{
			objText.gameObject.SetActive(false);
		}

		// Clears the STATE_MAX start value so no pending transition is left over.
		m_nextState = STATE.INVALID;

		yield return true;
	}

	/// <summary>
	/// Nothing advances when BackButtonManager has no instance.
	/// </summary>
	private void UpdateLastRankResult()
	{
		BackButtonManager backButtonManager = BackButtonManager.Instance;
		if (backButtonManager != null)
		{
			switch (m_lastRankState)
			{
				// Waits for any running fade to finish so the slide-in is visible, then shows the
				// panel, starts the animation and registers the panel for back-button handling.
				case LAST_RANK_STATE.START:
					if (Fader.Instance.IsFade() == false)
					{
						//最後順位のスライドイン
						m_lastRankState = LAST_RANK_STATE.SLIDE_IN;
						this.e_lastResultAnimObj.obj.SetActive(true);
						this.e_lastResultAnimObj.anim.Play(LAST_RANK_IN_ANIM_NAME);
						// Cleared before polling so a finish flag left from an earlier run cannot
						// skip SLIDE_IN.
						this.e_lastResultAnimObj.animCtrl.m_IsFinish = false;
						backButtonManager.AddList(this.e_lastResultAnimObj.obj);

						var rank = UnionCupDataManager.GetInstance().mMessanger.mFinishedGuildCupResult.guild_ranking;
						// The same rank that chose the confetti colour. Example: rank 3 plays
						// bronze, and rank 4 plays none.
						if (rank <= 3)
						{
							StartCoroutine(PlayKamifubuki(rank));
						}

						Sound.Play(Sound.JINGLE.ID_002);
						Sound.Play(Sound.BGM.ID_006, true);
					}
					break;
				// animCtrl sets m_IsFinish when the slide-in animation completes; input is ignored
				// until then.
				case LAST_RANK_STATE.SLIDE_IN:
					//アニメーションが終了したら場面を進める
					if (this.e_lastResultAnimObj.animCtrl.m_IsFinish == true)
					{
						m_lastRankState = LAST_RANK_STATE.WAIT;
					}
					break;
				// In these three sub-states a back-button press on the panel acts like a tap and
				// calls ClickLastResultButton.
				case LAST_RANK_STATE.WAIT:
				case LAST_RANK_STATE.COMMENT:
				case LAST_RANK_STATE.GET:
					backButtonManager.BackButtonProc(this.e_lastResultAnimObj.obj, ClickLastResultButton);
					break;
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	// UpdateChampionship
	//---------------------------------------------------------------------------------------------
	private void UpdateChampionship()
	{
		// No progress is made in a frame where SceneChanger has no instance.
		SceneChanger sceneChanger = SceneChanger.Instance;
		if (sceneChanger != null)
		{
			switch (m_championshipState)
			{
				// Takes several frames: wait for the scene to load, activate it, find and Init the
				// controller, then wait for IsInitEnd before moving to WAIT.
				case CHAMPIONSHIP_STATE.START:
					if (sceneChanger.IsLoaded(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER) == false)
					{
						//用意できていないので待つ
						break;
					}
					if (sceneChanger.IsActive(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER) == false)
					{
						sceneChanger.SceneSetActive(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER, true);
					}
					// On the frame after Init, the controller is cached; only when it reports its
					// init is done does control fall through to WAIT.
					if (m_championship_ctrl != null)
					{
						if (m_championship_ctrl.IsInitEnd() == false)
						{
							break;
						}
					}
					else
					{
						// If the scene object or component is missing, the state stays START and
						// the lookup is retried next frame.
						GameObject go = sceneChanger.GetScene(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER);
						if (go != null)
						{
							m_championship_ctrl = go.GetComponent<ChampionshipController>();
							if (m_championship_ctrl != null)
							{
								int leagueType = 0;
								string cupName = string.Empty;
								int rank = 1;

								//カップ名
								leagueType = 4;//クラブカップ
								// The cup name comes from the schedule sheet by schedule ID and
								// stays empty if there is no row.
								int leagueID = UnionCupDataManager.GetInstance().mMessanger.mFinishedGuildCupResult.guild_cup_schedule_id;
								GuildCupSchedulesData sheetData = GuildCupSchedulesDataManager.Get(leagueID);
								if (sheetData != null)
								{
									cupName = sheetData.name;
								}
								//順位
								rank = UnionCupDataManager.GetInstance().mMessanger.mFinishedGuildCupResult.guild_ranking;
								//パート分け
								ChampionshipController.PART part = ChampionshipController.PART.A;
								// Only first place uses PART.A; ranks 2 and 3 use PART.B.
								if (rank != 1)
								{
									part = ChampionshipController.PART.B;
								}

								Guild guildData = UnionCupDataManager.GetInstance().mMessanger.mGuild;

								// Passes ChampionshipEndCallback, which later moves this machine
								// to END1. Uniforms are null when the player has no guild.
								m_championship_ctrl.Init(
									ChampionshipEndCallback,
									rank,
									part,
									leagueType,
									cupName,
									(guildData != null)?(guildData.field_guild_uniform_items):null,
									(guildData != null) ? (guildData.keeper_guild_uniform_items) : null
									);
							}
						}
						// Always ends the frame after an Init attempt, so WAIT is reached only on
						// a later frame through the cached-controller branch.
						break;
					}
					// Idle from here until the controller invokes ChampionshipEndCallback.
					m_championshipState = UnionCupReward.CHAMPIONSHIP_STATE.WAIT;
					break;
				case CHAMPIONSHIP_STATE.WAIT:
					break;
				//コールバックはオーケーだけど戻る時はコールバックしないからEND2を作る
				case CHAMPIONSHIP_STATE.END1:
					// Tears down the championship scene, restores the menu type for whichever
					// scene opened the cup menu, and prepares the last-rank panel; the uniform and
					// fade-in wait one more frame in END2.
					m_championshipState = UnionCupReward.CHAMPIONSHIP_STATE.END2;
					sceneChanger.SceneSetActive(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER, false);
					sceneChanger.DeleteScene(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER);
					m_championship_ctrl = null;
					//メニューを切り替える
					if (UnionCupDataManager.mUnionCupTopMenuFromScene == SceneChanger.SceneName.TOP)
					{
						MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.TOP);
					}
					if (UnionCupDataManager.mUnionCupTopMenuFromScene == SceneChanger.SceneName.UNION)
					{
						MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);//フッターは出てないはず・・・
					}

					// Sets m_lastRankState to START while the top state is still CHAMPIONSHIP; the
					// panel only plays after setClubUniform switches to LAST_RANK_RESULT.
					SetLastRank();
					break;
				// Returns to MAX so END2 runs only once, then fades in while setClubUniform
				// switches to the last-rank state.
				case CHAMPIONSHIP_STATE.END2:
					m_championshipState = UnionCupReward.CHAMPIONSHIP_STATE.MAX;

					StartCoroutine(setClubUniform());

					//暗幕フェードイン
					Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
					break;
			}
		}
	}
	/// <summary>
	/// Given to ChampionshipController.Init; it only sets the sub-state, and the teardown happens
	/// in the next Update.
	/// </summary>
	private void ChampionshipEndCallback()
	{
		m_championshipState = CHAMPIONSHIP_STATE.END1;
	}

	//---------------------------------------------------------------------------------------------
	// SetLastRank
	//---------------------------------------------------------------------------------------------
	private void SetLastRank()
	{
		// Puts the panel back at the anchor origin before its contents are refilled for the
		// slide-in.
		RectTransform sub = e_lastResultAnimObj.obj.GetComponent<RectTransform>();
		sub.anchoredPosition3D = new Vector3(0, 0, 0);

		UnionCup.Messanger messanger = UnionCupDataManager.GetInstance().mMessanger;
		FinishedGuildCupResult finishedGuildCupResult = messanger.mFinishedGuildCupResult;

		//タイトル
		Guild guild = messanger.mGuild;

		bool isUnionOpponent = (null != guild) ? true : false;
		bool isOtherUnion = isUnionOpponent && guild.guild_id != finishedGuildCupResult.ranking_guild_id;
		// The guild name is shown only when the player has a guild and it is the ranked guild;
		// this is the same test that selects the championship path in CupInit.
		bool isShowGuild = isUnionOpponent && !isOtherUnion || false;

		if (null != eUnionNameObj)
		{
			eUnionNameObj.SetActive(isShowGuild);
		}

		if ((null != eUnionNameText) && isShowGuild)
		{
			eUnionNameText.text =  TextDataManager.Change("MSG_GUILDCUP_T_GUILDNAME").Fmt(guild.guild_name);
		}

		eTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_RESULT_TITLE").Fmt();

		//クラブカップ名
		GuildCupSchedulesData checkData = GuildCupSchedulesDataManager.Get(messanger.mFinishedGuildCupResult.guild_cup_schedule_id);
		// Stays empty when the schedule row is missing, so the telop format gets an empty cup
		// name.
		string cupName = string.Empty;
		if (checkData != null)
		{
			cupName = checkData.name; 
		}

		eCupNameText.text = TextDataManager.Change("MSG_COMMON_T_TELOPDEFAULT01").Fmt(cupName);

		//結果(ランキング)
		int rank = messanger.mFinishedGuildCupResult.guild_ranking;
		// Ranks 1 to 3 show rank images; any other value, including 0 or negatives, is shown as a
		// number plus a suffix from GetRankEndString.
		switch (rank)
		{
			case 1:
			case 2:
			case 3:
				SetLastRankRanking123(rank);
				break;
			default:
				{
					eRankNumText.gameObject.SetActive(true);
					eRankNumText.text = TextDataManager.Change("MSG_GUILDCUP_T_RANK04").Fmt(rank);
					eOtherRankText.gameObject.SetActive(true);
					eOtherRankText.text = GameCommonManager.GetRankEndString(rank);
				}
				break;
		}

		//次のカップへの進出
		bool isRankup = false;

		GameObject goRankInNextStage = this.e_lastResultAnimObj.obj.transform.Find("NextStageBase/TelopNext").gameObject;
		if (isRankup)
		{
			goRankInNextStage.GetComponent<RawImage>().texture = Resources.Load("Scene/Cup/Sprite/TelopNextStage") as Texture;
			goRankInNextStage.SetActive(true);
		}

		//(ユニオン内)ランキング
		int inRank = messanger.mFinishedGuildCupResult.in_guild_ranking;
		// Joins the member-rank label, the formatted in-guild rank and its suffix into one line of
		// text.
		eInUnionRankNumText.text = TextDataManager.Change("MSG_GUILDCUP_T_GUILDMEMBERRANK").Fmt() + TextDataManager.Change("MSG_GUILDCUP_T_RANK04").Fmt(inRank) + GameCommonManager.GetRankEndString(inRank);
		eInUnionRankNumText.gameObject.SetActive(true);

		//アイテム取得
		eSecretaryWindowObj.SetActive(false);
		// Hides the secretary window and its item parts; LastResultSetComment and
		// lastResultSetAwardGet show them again on taps.
		eSecretaryTextFrameObj.SetActive(false);
		this.e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ItemText").gameObject.SetActive(false);
		this.e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ButtonDown").gameObject.SetActive(false);
		this.e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ItemFrame").gameObject.SetActive(false);

		//演出開始！
		m_lastRankState = LAST_RANK_STATE.START;
	}

	/// <summary>
	/// Ignores ranks outside 1 to 3; SetLastRank calls it only for those.
	/// </summary>
	private void SetLastRankRanking123(int rank)
	{
		if ((rank >= 1) && (rank <= 3))
		{
			// Texture names are zero-based. Example: rank 2 gives index 1 and loads
			// PhaseResultRank1.
			int index = rank - 1;
			GameObject goParent = this.e_lastResultAnimObj.obj.transform.Find("Rank").gameObject;
			GameObject goImage = goParent.transform.Find("ImageRank").gameObject;
			GameObject goEffect0 = goParent.transform.Find("ScaleEffect0").gameObject;
			GameObject goEffect1 = goParent.transform.Find("ScaleEffect1").gameObject;
			goParent.transform.Find("Effect0").gameObject.SetActive(true);
			goParent.transform.Find("Effect1").gameObject.SetActive(true);
			goParent.transform.Find("SlideEffect").gameObject.SetActive(true);
			goParent.transform.Find("SlideEffect2").gameObject.SetActive(true);

			// If the bundle cannot be loaded, the effect objects stay active but the rank image
			// and scale effects are not set or shown.
			AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(CUP_ASSET_RESULT_NAME);
			if (assetBundle != null)
			{
				// The same rank texture is loaded three times: once for the main image and once
				// for each scale effect.
				goImage.GetComponent<RawImage>().texture = assetBundle.LoadAsset("PhaseResultRank" + index, typeof(Texture2D)) as Texture2D;
				goImage.SetActive(true);
				goEffect0.GetComponent<RawImage>().texture = assetBundle.LoadAsset("PhaseResultRank" + index, typeof(Texture2D)) as Texture2D;
				goEffect0.SetActive(true);
				goEffect1.GetComponent<RawImage>().texture = assetBundle.LoadAsset("PhaseResultRank" + index, typeof(Texture2D)) as Texture2D;
				goEffect1.SetActive(true);
			}
		}
	}

	//---------------------------------------------------------------------------------------------
	// SetSpStateAndObj
	//---------------------------------------------------------------------------------------------
	private void SetStateAndObj(STATE new_state)
	{
		//ステート変更
		m_nowState = new_state;

		// Only INIT, LAST_RANK_RESULT and CHAMPIONSHIP have table rows applied here; the wait
		// states leave the objects as they are.
		if(m_nowState < STATE.WAIT_SLIDE_OUT)
		{
			for (int idx = 0; idx < (int)OBJ.OBJ_MAX; idx++)
			{
				// Empty slots are skipped, and SetActive is called only when the active state
				// actually changes.
				if ((e_cupObjAll[idx].baseObj != null) && (e_cupObjAll[idx].baseObj.activeSelf != OBJ_FLG_TBL[(int)new_state, idx]))
				{
					e_cupObjAll[idx].baseObj.SetActive(OBJ_FLG_TBL[(int)new_state, idx]);
				}
			}
		}

		MenuCommon menuCommon = MenuCommon.Instance;
		if (menuCommon != null)
		{
			switch (m_nowState)
			{
				case STATE.INIT:
					//無し

					break;
				case STATE.LAST_RANK_RESULT:
					//メニュー閉じないので何もしない
					break;
				// Starts loading the championship scene and arms its sub-state, which
				// UpdateChampionship then advances.
				case STATE.CHAMPIONSHIP:
					//選手入場！
					SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER);
					m_championshipState = CHAMPIONSHIP_STATE.START;

					// Clears the menu's return-button callback for the championship phase.
					menuCommon.SetOnButtonClickReturnCallback(null);

					break;
			}
		}
	}

	//---------------------------------------------------------------------------------------------
	// ClickLastResultButton
	//---------------------------------------------------------------------------------------------
	public void ClickLastResultButton()
	{
		// Taps during START and SLIDE_IN are ignored, so the animation cannot be skipped.
		switch(m_lastRankState)
		{
			case LAST_RANK_STATE.START:
				break;
			case LAST_RANK_STATE.SLIDE_IN:
				break;
			case LAST_RANK_STATE.WAIT:
				//メッセージフレーム出して
				LastResultSetComment();
				Sound.PlayDecideSE();
				break;
			case LAST_RANK_STATE.COMMENT:
				// The first award tap restarts the combined award index at zero.
				m_lastRankAwardCount = 0;
				//賞品入手処理へ
				lastResultSetAwardGet();
				Sound.PlayDecideSE();
				break;
			case LAST_RANK_STATE.GET:
				// Each later tap moves to the next award; lastResultSetAwardGet begins the
				// fade-out once the index passes the last list.
				m_lastRankAwardCount++;
				lastResultSetAwardGet();
				Sound.PlayDecideSE();
				break;
		}
	}
	//---------------------------------------------------------------------------------------------
	// StartFadeIn
	//---------------------------------------------------------------------------------------------
	private void StartFadeIn()
	{
		//フェード開始
		SetStateAndObj(m_nextState);
		// Cleared after use so a later fade cannot apply the same state again.
		m_nextState = STATE.INVALID;
		Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
	}
	//---------------------------------------------------------------------------------------------
	// SetAwardImage
	//---------------------------------------------------------------------------------------------
	private void SetAwardImage(GameObject obj, AwardImage.ITEM_PARAM param, RenderPlayer.CameraType type = RenderPlayer.CameraType.ICON, string motion = "StatusStandC", RenderPlayer.ResolutionSize size = RenderPlayer.ResolutionSize.SIZE_256 )
	{
		//子Objectを削除
		foreach (Transform child in obj.transform)
		{
			// Unity defers Destroy to the end of the frame, so the enumeration is not disturbed
			// and old previews vanish before the new one renders.
			GameObject.Destroy(child.gameObject);
		}

		//setParamすれば表示されるようにした
		AwardImage awardImage = obj.GetComponent<AwardImage>();
		// SetParam is called last because the comment above says setting the param is what makes
		// the image display.
		awardImage.SetCameraType(type);
		awardImage.SetRenderMotion(motion);
		awardImage.SetRenderTextureSize(size);
		awardImage.SetParam(param);

	}
	// サーバから取得した画像、名前の表示
	private void SetLastRankAward(AwardImage.ITEM_PARAM param)
	{
		// Fills the shared item frame with a footballer or an item; if there is no master data for
		// the substituted ID, the frame is hidden and the text is blanked.
		this.eImageFrame.gameObject.SetActive(true);
		this.eItemImageText.gameObject.SetActive(true);

		if (AwardImage.IsFootballer(param))
		{
			// The ID is replaced through the substitute table before lookup, and param keeps the
			// substituted ID for the rendered image.
			param.target_value = SubstituteFootballerDataManager.Substitute(param.target_value);
			
			//選手情報
			CommonFootballerData checkData = PcFootballerDataManager.Get(param.target_value);
			if( checkData == null )
			{
				this.eImageFrame.gameObject.SetActive(false);
				this.eItemImageText.GetComponent<Text>().text = string.Empty;
			}
			else
			{
				SetAwardImage(eItemImage.gameObject, param, RenderPlayer.CameraType.ICON, "StatusStandC", RenderPlayer.ResolutionSize.SIZE_256);

				// Footballer awards hide the count text, while item awards show param.cnt.
				this.eItemNumText.gameObject.SetActive(false);

				PcFootballerSpecialtiesData checkSpecData = PcFootballerSpecialtiesDataManager.Get(checkData.other_pc_footballers_specialty_id);
				
				// The specialty variant of the message is used only when the specialty row exists
				// and has a name.
				if ((checkSpecData != null) && !string.IsNullOrEmpty(checkSpecData.name))
				{
					eItemImageText.text = GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDPLAYER_SP").Fmt(checkSpecData.name,checkData.name,checkData.playing_year);
				}
				else
				{
					eItemImageText.text = GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDPLAYER").Fmt(checkData.name,checkData.playing_year);
				}
			}
		}
		else
		{
			// Items use their own substitute table; the count is shown both on the badge and in
			// the message.
			param.target_value = SubstituteItemDataManager.Substitute(param.target_value);
			
			ItemData checkData = ItemDataManager.Get(param.target_value);
			if( checkData == null )
			{
				this.eImageFrame.gameObject.SetActive(false);
				this.eItemImageText.text = string.Empty;
			}
			else
			{
				SetAwardImage(eItemImage.gameObject, param, RenderPlayer.CameraType.ICON, "StatusStandC", RenderPlayer.ResolutionSize.SIZE_256);
				this.eItemNumText.gameObject.SetActive(true);
				GameCommonManager.SetItemNumText(eItemNumText.gameObject, param.cnt);
				
				string str = checkData.name;
				eItemImageText.text = GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDITEM").Fmt(str, param.cnt);
			}
		}
	}

	//---------------------------------------------------------------------------------------------
	// GetResultComment
	//---------------------------------------------------------------------------------------------
	private string GetResultComment()
	{
		//コメントの取得
		int rank = UnionCupDataManager.GetInstance().mMessanger.mFinishedGuildCupResult.guild_ranking;
		// Returns empty when there is no praise text for this rank, which makes
		// LastResultSetComment skip straight to the awards.
		GuildCupPraiseTextsData checkData = GuildCupPraiseTextsDataManager.GetRankData(rank);
		string resultComment = string.Empty;
		if (checkData != null)
		{
			//あれば結果コメントを上書き
			resultComment = GameStateManager.GetAssistantMessage(checkData.text_key).Fmt();
			// Uses the cup-name text already formatted by SetLastRank, so that method must run
			// first. Example: rank 2 replaces $ranking with "2" plus its suffix.
			resultComment = resultComment.Replace("$cup_name", this.eCupNameText.text);
			resultComment = resultComment.Replace("$ranking", rank.ToString() + (GameCommonManager.GetRankEndString(rank)));
		}
		return resultComment;
	}

	//---------------------------------------------------------------------------------------------
	// GetRankStr
	//---------------------------------------------------------------------------------------------
	public static string GetRankStr(int rank)
	{
		// Rank 0 becomes the joined GAMEPOINT4 and RANK04_UNIT texts; any other value goes to
		// GameCommonManager.GetRankString.
		string str = "" + rank;
		if (rank == 0) { str = "" + TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4") + TextDataManager.Change("MSG_COMMON_T_RANK04_UNIT"); }
		else { str = GameCommonManager.GetRankString(rank); }
		return str;
	}

	//---------------------------------------------------------------------------------------------
	//! @brief
	//紙吹雪！
	//---------------------------------------------------------------------------------------------
	private IEnumerator PlayKamifubuki(int ranking)
	{
		//オブジェクト有効化
		GameObject obj = e_cupObjAll[(int)OBJ.OBJ_KAMIFUBUKI].baseObj;
		// Activated first, because the LAST_RANK_RESULT row of OBJ_FLG_TBL turns it off when that
		// state is entered.
		obj.SetActive(true);

		ParticleSystem gold = obj.transform.Find("Gold").gameObject.GetComponent<ParticleSystem>();
		ParticleSystem silver = obj.transform.Find("Silver").gameObject.GetComponent<ParticleSystem>();
		ParticleSystem bronze = obj.transform.Find("Bronze").gameObject.gameObject.GetComponent<ParticleSystem>();

		// Ranks 0 and 1 both use gold. Any other rank leaves the object active without starting a
		// colour.
		switch (ranking)
		{
			//１位
			case 0:
			case 1:
				silver.Stop();
				bronze.Stop();
				// The chosen colour is cleared, and after a one-second delay it plays from empty
				// while the other two are already stopped.
				gold.Clear();

				yield return new WaitForSeconds(1.0f);

				gold.Play();
				break;

			//２位
			case 2:
				gold.Stop();
				bronze.Stop();
				silver.Clear();

				yield return new WaitForSeconds(1.0f);

				silver.Play();
				break;


			//3位
			case 3:
				gold.Stop();
				silver.Stop();
				bronze.Clear();

				yield return new WaitForSeconds(1.0f);

				bronze.Play();
				break;
		}
	}

	private void StopKamifubuki()
	{
		// Deactivates the confetti root and stops all three particle systems.
		GameObject obj = e_cupObjAll[(int)OBJ.OBJ_KAMIFUBUKI].baseObj;
		obj.SetActive(false);

		ParticleSystem gold = obj.transform.Find("Gold").gameObject.GetComponent<ParticleSystem>();
		ParticleSystem silver = obj.transform.Find("Silver").gameObject.GetComponent<ParticleSystem>();
		ParticleSystem bronze = obj.transform.Find("Bronze").gameObject.gameObject.GetComponent<ParticleSystem>();

		gold.Stop();
		silver.Stop();
		bronze.Stop();
	}

	private void LastResultSetComment()
	{
		// Shows the secretary window with the praise text and hides the item text; the next tap
		// moves to the awards.
		m_lastRankState = LAST_RANK_STATE.COMMENT;
		eSecretaryWindowObj.SetActive(true);
		eSecretaryTextFrameObj.SetActive(true);

		GameObject commentObj = this.e_lastResultAnimObj.obj.transform.Find("Secretary_Window/Text").gameObject;
		commentObj.SetActive(true);
		GameObject itemText = this.e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ItemText").gameObject;
		itemText.SetActive(false);

		//コメントの取得
		string resultComment = GetResultComment();
		if (!string.IsNullOrEmpty(resultComment))
		{
			//あればコメントを更新
			commentObj.GetComponent<Text>().text = resultComment;
		}
		else
		{
			// When there is no praise text, awards are shown on this same tap and the state
			// becomes GET.
			lastResultSetAwardGet();
		}
	}

	private void lastResultSetAwardGet()
	{
		// Indexes one sequence built from three lists. Example: with 2 guild, 3 individual and 1
		// join award, counts 0 to 1 show guild awards, 2 to 4 show individual awards 0 to 2, 5
		// shows join award 0, and 6 starts the fade-out.
		m_lastRankState = LAST_RANK_STATE.GET;
		eSecretaryWindowObj.SetActive(true);

		List<AwardGuildItem> guildList = UnionCupDataManager.GetInstance().mMessanger.mFinishedGuildCupResult.guild_award_items;

		// A missing guild list counts as zero guild awards, so individual awards start at index 0.
		if ((guildList != null) && (guildList.Count > m_lastRankAwardCount))
		{
			//ここですでに送られてきたユニオンだけ終わらす
			setGuildAward(guildList[m_lastRankAwardCount]);

		}
		else
		{
			//次を呼ぶ

			AwardItem indList = null;

			// Offset that moves the index past the guild awards into the personal lists.
			int guildCount = (guildList == null) ? 0 : (guildList.Count);

			//そのあとで個人

			List<AwardItem> indivList = UnionCupDataManager.GetInstance().mMessanger.mFinishedGuildCupResult.individual_award_items;
			//もう、次の参加賞が紛れるチャンスはないので、ここで取る
			List<AwardItem> joinList = UnionCupDataManager.GetInstance().mMessanger.mFinishedGuildCupResult.join_award_items;

			// With both lists present, join awards follow the individual ones. If only one list
			// exists, it is indexed directly from the offset.
			if ((indivList != null) && (joinList != null))
			{
				//共におくられてきたか

				if (m_lastRankAwardCount - guildCount < indivList.Count)
				{
					// Example: guildCount 2 with count 3 selects indivList[1].
					indList = indivList[m_lastRankAwardCount - guildCount];
				}
				else if (m_lastRankAwardCount - guildCount - indivList.Count < joinList.Count)
				{
					// Example: guildCount 2, 3 individual awards and count 5 selects joinList[0].
					indList = joinList[m_lastRankAwardCount - guildCount - indivList.Count];
				}
			}
			else if (indivList != null)
			{
				//個人データあった場合

				if (indivList.Count > (m_lastRankAwardCount - guildCount))
				{

					// Used when join awards are absent.
					indList = indivList[m_lastRankAwardCount - guildCount];
				}

			}
			else if (joinList != null)
			{
				// Used when individual awards are absent; join awards then start right after the
				// guild awards.
				if (joinList.Count > (m_lastRankAwardCount - guildCount))
				{
					indList = joinList[m_lastRankAwardCount - guildCount];
				}
			}

			// A null result means every list is used up, which ends the screen.
			if (indList != null)
			{
				AwardImage.ITEM_PARAM param = new AwardImage.ITEM_PARAM(indList);
				SetLastRankAward(param);
			}
			else
			{
				// Resets the uniform and leaves for the cup scene; the state stays GET, so further
				// taps call this method again.
				StartCoroutine(LastResultSetFadeOut());
			}

		}

		//コメントを非表示
		GameObject commentObj = this.e_lastResultAnimObj.obj.transform.Find("Secretary_Window/Text").gameObject;
		// The praise text is hidden on every award step, including the last one that starts the
		// fade-out.
		commentObj.SetActive(false);
	}

	private void setGuildAward(AwardGuildItem award)
	{
		// When the guild item has no master row, nothing is updated and the previous display stays
		// on screen.
		GuildItemsData gData = GuildItemsDataManager.Get(award.guild_item_id);
		if (gData != null)
		{
			this.eImageFrame.gameObject.SetActive(true);
			this.eItemImage.texture = gData.LoadImage();
			// The image component is disabled when LoadImage gives no texture, so no empty image
			// is drawn.
			this.eItemImage.enabled = null != this.eItemImage.texture;

			this.eItemImageText.gameObject.SetActive(true);
			eItemImageText.text = GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDITEM").Fmt( gData.name, award.cnt.ToString());
		}

	}

	//---------------------------------------------------------------------------------------------
	//! @param next_state		次の状態
	//! @param next_comment		次のコメント
	//! @brief
	//LastResultSetNextComment
	//---------------------------------------------------------------------------------------------
	private void LastResultSetNextComment(LAST_RANK_STATE next_state, string next_comment)
	{
		// Sets the given sub-state and swaps the secretary window from item display back to plain
		// comment text.
		m_lastRankState = next_state;
		GameObject itemFrame = this.e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ItemFrame").gameObject;
		itemFrame.SetActive(false);
		GameObject itemText = this.e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ItemText").gameObject;
		itemText.SetActive(false);
		GameObject commentObj = this.e_lastResultAnimObj.obj.transform.Find("Secretary_Window/Text").gameObject;
		commentObj.SetActive(true);
		commentObj.GetComponent<Text>().text = next_comment;
	}

	private IEnumerator LastResultSetFadeOut()
	{
		// Turns off the guild uniform and waits for the team uniform to update before leaving the
		// scene.
		TeamManager.FindPlayerTeam.mIsUseGuildUniform = false;
		yield return StartCoroutine(TeamManager.GetInstance().UpdateTeamUniform());

		// Hands control to UnionCupDataManager to move from the result to the cup scene.
		UnionCupDataManager.GetInstance().GoToUnionCupSceneFromResult();

		yield return true;
	}

	private IEnumerator setUnionUniform()
	{
		//ユニオン制服に戻す

		TeamManager.FindPlayerTeam.mIsUseGuildUniform = true;

		// Checks once per frame until the player team reports setup is finished, because the
		// uniform update needs the team in place.
		while (!TeamManager.mInstance.mPlayerTeam.TeamSetUp)
		{
			//チームがセットアップされてなければ待つ
			yield return 0;
		}

		yield return StartCoroutine(TeamManager.GetInstance().UpdateTeamUniform());

		// Entering CHAMPIONSHIP here starts loading the championship scene and arms its state
		// machine.
		SetStateAndObj(STATE.CHAMPIONSHIP);
	}

	private IEnumerator setClubUniform()
	{
		//ユニオン制服に戻す

		TeamManager.FindPlayerTeam.mIsUseGuildUniform = true;
		// Keeps the guild-uniform flag set and waits for the update to finish before the last-rank
		// state resumes.
		yield return StartCoroutine(TeamManager.GetInstance().UpdateTeamUniform());

		// m_lastRankState was already armed in END1, so the START sub-state waits for the END2
		// fade-in and then plays the slide-in.
		SetStateAndObj(STATE.LAST_RANK_RESULT);
	}
}
