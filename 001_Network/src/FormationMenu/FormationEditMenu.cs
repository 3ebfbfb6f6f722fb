/*
 * Runs the formation edit screen: Init sets up the loading screen and the edit type, then either
 * asks the server for the user's teams (InitTeamData) or waits for a team that is already being
 * set up (InitTeamInfo), and both routes end by filling the field, bench and reserve panels.
 * SetFormation moves the eleven panels and counts their move callbacks in OnMoveEnded, which turns
 * dragging back on and releases the global button lock. Most state is shared through
 * TeamManager.mInstance, mainly mNowShowing, mPlayerTeam, mOpposingTeam and mEditTeam, and through
 * the static DragAndDrop flags. Leaving the screen goes through BackToScene, saveTeam or the
 * half-time give-up path, which pick mSuspendNextScene, tear down the match with DestroyGameInfo
 * and then set mNext.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PlayerAvatar;

using A;

namespace FormationMenu
{

/// <summary>
/// Screen controller built on Base. The screen is left by assigning a STATE to mNext. Many flows
/// take ButtonExclusiveControl's Global layer lock on entry, and each path that keeps the screen
/// open has to unlock it again.
/// </summary>
public class FormationEditMenu : Base
{
	/// <summary>
	/// Working copy of the reserve sort and filter settings. Init fills it from save data, and
	/// ClickSortBtn writes it back only when a sort is confirmed.
	/// </summary>
	public PlayerSort.SettingData	mSortSetting;
	/// <summary>
	/// awake looks up FieldPlayerManager in this object and BenchManager in eBenchList.
	/// InitBenchPanel only fills bench slots while eBenchList is active.
	/// </summary>
	public GameObject				eFieldList;
	public GameObject				eBenchList;
	/// <summary>
	/// Init is called on it in InitTeamInfo, it gets m_reserve in InitReservePanel, and its window
	/// is torn down in OnDisable.
	/// </summary>
	public DragPanel				eDragObj;
	public GameObject				eFormationGroup;
	/// <summary>
	/// Can be null until createReserveList instantiates the prefab. After that it refers to the
	/// same object as m_ReserveList, which also stops createReserveList from running a second time.
	/// </summary>
	public GameObject				eReserveList;
	public DeckSwitchBtn 			eDeckSwitchBtn;
	public GameObject				eDeckTypeTitle;
	public UnityEngine.UI.Text		eDeckTypeTitleText;
	public GameObject				eSubstitutionPanel;
	public UnityEngine.UI.Text		eSubstitutionText;
    /// <summary>
    /// Update polls eStartBtn.mIsCompletedEntry on every frame. SetDeckInfo is called again
    /// whenever the current deck changes.
    /// </summary>
    public TacticalManager			eTacticalList;
	/// <summary>
	/// When this is not assigned in the scene, Init takes it from MenuCommon's front formation
	/// TeamStatus. It is used only if that lookup succeeds.
	/// </summary>
	public FrontBoardManager		m_frontboard;
	public GameObject				eAwayTeamChangeBtn;
	public GameObject				eHomeTeamChangeBtn;
	public GameObject				eChangeStatusBtn;
	public GameObject				eChangeCostBtn;
	public SubMenuWindow			eSubMenu;
	public SelectRoleWindow			e_SelectRoleWindow;
	public FormartionBtn			e_FormartionBtn;
	public LockButton				e_ReserveSubMenuBtn;				// リザーブメンバー一覧のサブメニューボタン
	public ClubHousePanel			e_ClubHousePanel;					// クラブハウスパネル
	private FieldPlayerManager		m_field;						// フィールドメンバー管理クラス
	private BenchManager			m_bench;						// ベンチメンバー管理クラス
	private ReserveManager			m_reserve;						// リザーブメンバー管理クラス
	private int						m_moveCompleted;				// ポジションチェンジ終了カウント
	private TheGame					m_game;							// TheGameクラス
	private bool					m_isHalf;						// ハーフタイムでクラスを作ったか
	/// <summary>
	/// Set once per Init by SetEditType. It controls the club house button, the deck switch button,
	/// the team change buttons and which exit path BackToScene takes.
	/// </summary>
	private Type					m_type;							// どこから来たかのあれ
	private bool					m_isActiveClubHouse   = false;	// クラブハウスボタンの活性非活性
	private GameObject				m_ReserveList     = null;		// リザーブメンバー一覧
	/// <summary>
	/// Read only by the FormationListSubMenuBtn setter, which copies it onto each newly assigned
	/// button.
	/// </summary>
	private bool					m_currentSubMenuBtnLocked;
	/// <summary>
	/// Set by DeckChange and SetFormation and cleared by OnMoveEnded. While it is true,
	/// OnClickChangeOpposeBtn ignores clicks, so the shown team cannot switch in the middle of an
	/// animation.
	/// </summary>
	private bool					m_isPanelMove;					// パネル移動中
	private LockButton				m_formationListSubMenuBtn;		// フォーメーション一覧のサブメニュー
	/// <summary>
	/// Because it is static, a value written here outlives this instance. UpdateScene and the
	/// BackToSceneIn* methods assign it just before setting mNext.
	/// </summary>
	public static SceneChanger.SceneName mSuspendNextScene = SceneChanger.SceneName.TOP;	// フォーメーション中に移動する先のシーン
	/// <summary>
	/// Created on first use by OnClickTacticsSkillViewBtn. OnDisable destroys it and sets the field
	/// back to null.
	/// </summary>
	public TacticsSkillWindow		eTacticsSkillWindow;
	/// <summary>
	/// Update keeps this effect in step with mNowShowing.IsVerifiedEditTacticsSkillList: it is
	/// shown while the flag is false and hidden once the flag is true.
	/// </summary>
	public GameObject				eTacticsSkillButtonEffectObj;
	/// <summary>
	/// The setter only acts when the reference actually changes. A non-null new button gets mLocked
	/// copied from m_currentSubMenuBtnLocked, and assigning null just clears the reference.
	/// </summary>
	public LockButton FormationListSubMenuBtn {
		get {
			return this.m_formationListSubMenuBtn;
		}
		set {
			if (this.m_formationListSubMenuBtn != value)
			{
				this.m_formationListSubMenuBtn = value;
				if (this.m_formationListSubMenuBtn != null)
				{
					this.m_formationListSubMenuBtn.mLocked = this.m_currentSubMenuBtnLocked;
				}
			}
		}
	}
	/// <summary>
	/// Resolves only the field and bench managers here. The reserve manager is resolved later, when
	/// createReserveList builds the reserve list on demand.
	/// </summary>
	public override void awake()
	{
		base.awake();
		m_field = Utility.FindComponent<FieldPlayerManager>(eFieldList);
		m_bench = Utility.FindComponent<BenchManager>(eBenchList);
		if (m_field)
		{
			m_field.gameObject.SetActive(true);
		}
		if (m_bench)
		{
			m_bench.gameObject.SetActive(true);
		}
	}

	void Start()
	{
	}
	/// <summary>
	/// Order matters here. m_game is looked up before SetEditType because the edit type depends on
	/// whether a match exists, and rendering stays off until InitTeamInfo or ReloadPanel turns it
	/// back on.
	/// </summary>
	public override void Init()
	{
		// プログレスバーを非表示
		// ロードの表示を切り替え
		NowLoadingImage.Instance.SetProgressActive(false);
		NowLoadingImage.Instance.SetTipsActive(true);
		NowLoadingImage.Instance.SetTipsType(2);
		NowLoadingImage.Instance.Enable();

		// Player rendering and avatar generation are switched off while the panels are built.
		// InitTeamInfo, ReloadPanel and Exit switch them back on.
		RenderPlayer.mInstance.RenderEnable = false;
		AvatarGenerator.Instance.GenerateEnable = false;

		// フロントボーダーマネージャを検索
		if(m_frontboard == null)
		{
			TeamStatus frontboard = MenuCommon.Instance.eFrontFormation;
			if(frontboard != null) {
				m_frontboard = frontboard.gameObject.GetComponent<FrontBoardManager>();
			}
		}

		// Copies the saved settings into mSortSetting, so sorting on this screen works on a
		// separate object until ClickSortBtn copies it back and saves.
		SaveDataManager.Data.m_PlayerSortSettingFormation.Copy(out mSortSetting);

		// Returns null outside a match, so a null m_game is the test used throughout this class
		// for "not in a match".
		m_game = FindObjectOfType(typeof(TheGame)) as TheGame;

		// 対戦相手が居なければ生成する
		StartCoroutine(TeamManager.mInstance.InitOpposingTeam(m_game));

		// ハーフタイムか
		m_isHalf = (m_game != null && true) && m_game.m_Is2ndHalf && true;

		// フォーメーションの2ndHalf状態をグローバル変数に保存する
		GameStateManager.mFormationEditIs2ndHalf = m_isHalf;
		
		// 編成画面種別設定
		SetEditType(m_isHalf);

		// チーム切り替えボタンの設定
		bool setup_change_btn = (m_type != Type.Survey) && (m_game != null && true);
		// The team change buttons are only offered when a match exists and the screen is not a
		// Survey. The false argument shows the away button and hides the home button.
		SetTeamChangeBtn(setup_change_btn, false);

		// 交代枠のパネル表示位置を移動完了位置に
		eSubstitutionPanel.SetActive(false);

		// 交代枠パネル更新
		UpdateSubstitutionPanel(m_isHalf);

		// ステータスコストボタンの切り替え
		SetChangeViewBtn(true);

		// パネル移動中	
		m_isPanelMove	= false;

		// デッキの選択
		var is_cup_reMatch = GameStateManager.mIsReMatch;
		// Combines the two flags. For example, mIsReMatch true with mIsCupReMatch false gives
		// true, while mIsReMatch true with mIsCupReMatch true gives false, so a cup rematch
		// follows the normal route below.
		if (GameStateManager.mIsCupReMatch)
		{ is_cup_reMatch = false; }
		// Outside Arena mode, an arena main or sub deck left as the current deck is swapped back
		// to the MAIN deck before anything is shown.
		if (GameStateManager.mGameMode != GameStateManager.GameMode.Arena)
		{
			EditTeamData edit = TeamManager.mInstance.mEditTeam;
			if(edit != null && edit.m_CurrentTeamData.IsArenaMainOrSubDeck())
			{
				edit.ChangeCurrentDeck(EditTeamData.SelectType.MAIN);
			}
		}

		// At half time or in a non-cup rematch, the team is already loaded. The shown team is the
		// opposing team when mOtherClubInfo is set and the player team otherwise, and the same
		// flag becomes InitTeamInfo's _update_list, which chooses between rebuilding the list and
		// resetting stamina.
		if(m_isHalf || is_cup_reMatch)
		{
			TeamManager mgr = TeamManager.mInstance;
			if(TeamManager.mOtherClubInfo)
			{
				mgr.mNowShowing = mgr.mOpposingTeam;
			}
			else
			{
				mgr.mNowShowing = mgr.mPlayerTeam;
			}
			StartCoroutine(InitTeamInfo(TeamManager.mOtherClubInfo));
		}
		else if (TeamManager.mOtherClubInfo) 
		{
			TeamManager mgr = TeamManager.mInstance;
			mgr.mNowShowing = mgr.mOpposingTeam;
			StartCoroutine(InitTeamInfo(TeamManager.mOtherClubInfo));
		}
		else
		{
			// InitTeamData only sends the request. The club house panel is initialised straight
			// away, before the response arrives.
			InitTeamData();
			e_ClubHousePanel.Init();
		}

		// Registers this object with the back button manager. Exit removes it with DeleteList.
		BackButtonManager.Instance.AddList(gameObject);
		MenuCommon.Instance.SetOnButtonClickReturnCallback(BackToScene);

		// 初期デッキ選択ボタンをロック
		eSubMenu.LockInitDeckButton(true);

		// The effect starts hidden and the flag starts as verified. Update only shows the effect
		// again if mNowShowing's flag later turns false.
		if(eTacticsSkillButtonEffectObj != null)
		{
			TeamManager.mInstance.mNowShowing.IsVerifiedEditTacticsSkillList = true;
			eTacticsSkillButtonEffectObj.SetActive(false);
		}
	}

	/// <summary>
	/// Tears down objects this screen created at runtime: the drag window, the lazily made tactics
	/// skill window and the instantiated reserve list.
	/// </summary>
	void OnDisable()
	{
		if(eDragObj)
		{
			eDragObj.OnDestroyWindow();
		}
		if (eTacticsSkillWindow != null)
		{
			GameObject.Destroy(eTacticsSkillWindow.gameObject);
			eTacticsSkillWindow = null;
		}
		UnityEngine.Object.Destroy(m_ReserveList);
	}
	//-------------------------------------------------------
	// リザーブメンバー一覧を作成
	//-------------------------------------------------------
	private void createReserveList()
	{
		// 既に生成している or シーン上にある(Prefabに入っているか)のなら生成をスキップする
		if(eReserveList == null && m_ReserveList == null)
		{
			// Resources path of the reserve list prefab. It is only used when no clone is found
			// under the formation canvas.
			string path_holder = "Scene/Formation/Reserve/ReserveList";

			GameObject work = Resources.Load(path_holder) as GameObject;

			// 生成済みのレザーブ一覧があればそれを使う
			GameObject existing = GameObject.Find("Formation/FormationMenu/Canvas/ReserveList(Clone)");

			// A ReserveList(Clone) already under the canvas is reused, so this path does not add a
			// second copy when m_ReserveList has lost its reference but the object still exists.
			if(existing != null)
			{
				m_ReserveList = existing;
			}
			else
			{
				GameObject parent = GameObject.Find("Formation/FormationMenu/Canvas");
				// Instantiated under the canvas transform. The local scale is then forced to 1 so
				// that the parent's scale does not change the list's size.
				m_ReserveList = UnityEngine.Object.Instantiate(work, Vector3.zero, Quaternion.identity, parent.transform) as GameObject;

				if(m_ReserveList != null)
				{
					m_ReserveList.transform.localScale = new Vector3(1, 1, 1);
				}
			}

			// From here on eReserveList is non-null, so the guard at the top of createReserveList
			// skips all of this on later calls.
			eReserveList = m_ReserveList;

			if(eReserveList != null)
			{
				// The buttons are found by their full hierarchy path under ReserveList(Clone), so
				// the path depends on the instance keeping the default clone name. The three
				// listeners are added once per creation.
				GameObject submenubtn                       = GameObject.Find("Formation/FormationMenu/Canvas/ReserveList(Clone)/Reserve_Group/Window/Menu_Btn");
				e_ReserveSubMenuBtn                         = submenubtn.gameObject.GetComponent<LockButton>();
				UnityEngine.UI.Button submenuBtnComponent   = submenubtn.gameObject.GetComponent<UnityEngine.UI.Button>();
				submenuBtnComponent.onClick.AddListener(() => { OnClickSubMenu();});

				GameObject sortBtn                          = GameObject.Find("Formation/FormationMenu/Canvas/ReserveList(Clone)/Reserve_Group/Window/Sort_Btn");
				UnityEngine.UI.Button sortbtnComponent      = sortBtn.gameObject.GetComponent<UnityEngine.UI.Button>();
				sortbtnComponent.onClick.AddListener(() => { OnClickSortBtn();});

				GameObject reserveBtn                       = GameObject.Find("Formation/FormationMenu/Canvas/ReserveList(Clone)/Reserve_Group/Window/Reserve_Btn");
				UnityEngine.UI.Button reservebtnComponent   = reserveBtn.gameObject.GetComponent<UnityEngine.UI.Button>();
				reservebtnComponent.onClick.AddListener(() => { OnClickStartMemberBtn();});
			}

			
			if(eReserveList)
			{
				m_reserve = Utility.FindComponent<ReserveManager>(eReserveList);
			}

			if(m_reserve)
			{
				// Moves the list to the origin twice: once as a local position and once as the
				// RectTransform's anchored position. It also applies the current filtering state.
				RectTransform r         = m_reserve.transform as RectTransform;
				m_reserve.gameObject.SetActive(true);
				m_reserve.transform.localPosition   = Vector3.zero;
				m_reserve.UpdateSortFiltering(mSortSetting.IsFiltering());
				r.anchoredPosition      = Vector2.zero;
			}
			
			// チームIDよりリザーブ選手の取得
			TeamManager mgr         = TeamManager.mInstance;
			Team showing            = mgr.mNowShowing;
			// Fills the list from whichever team is mNowShowing at this moment. Switching teams
			// later does not refill it here.
			StartCoroutine(InitReservePanel(showing));
		}
	}
	//-------------------------------------------------------
	// チーム情報を初期化
	//-------------------------------------------------------
	private void InitTeamData()
	{
		// Only Guild mode sends a deck type, read from the DECK_TYPE_GUILD_CUP constant. In every
		// other mode the request gets null in that argument.
		int? guildCupDeckType = null;
		if(GameStateManager.mGameMode == GameStateManager.GameMode.Guild) {
			guildCupDeckType = (int)GameConstantDataManager.Get("DECK_TYPE_GUILD_CUP").intValue;
		}

		// チーム情報を受け取る
		new Network.MessageGetUserTeam((message) => {
			if(message.is_success)
			{
				Network.MessageGetUserTeam msg = (Network.MessageGetUserTeam)message;
				// Footballers, formation ids and team data in GameStateManager are all refreshed
				// before any ChangeCurrentDeck call, so the deck switch below sees the server's
				// current data.
				GameStateManager.OwnedFootballerDataReSetup(msg.mUserFootballers);
				GameStateManager.mFomationData.UpdateData(msg.mFormationIds);
				GameStateManager.UpdateTeamData(msg.mUserTeams);

				EditTeamData edit_team = TeamManager.mInstance.mEditTeam;
				// The deck is picked by mode. Arena uses ARENA and Guild uses UNION_CUP. In other
				// modes the edit team is reloaded and the deck is then chosen from the match type,
				// or from the cup entry state when there is no match.
				if(GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
				{
					edit_team.ChangeCurrentDeck(EditTeamData.SelectType.ARENA);
				}
				else if( GameStateManager.mGameMode == GameStateManager.GameMode.Guild )
				{
					edit_team.ChangeCurrentDeck(EditTeamData.SelectType.UNION_CUP);
				}
				else
				{
					edit_team.Reload();

					if(m_game != null)
					{
						// Career matches, raid matches and any unlisted match type share the MAIN
						// case through default. Only the two representation game types look up a
						// cup deck.
						switch(m_game.m_MatchType)
						{
							case TheGame.MatchType.CareerMatch:
							case TheGame.MatchType.CareerRaidMatch:
							default:
								edit_team.ChangeCurrentDeck(EditTeamData.SelectType.MAIN);
								break;
							case TheGame.MatchType.RepresentationGame:
							case TheGame.MatchType.RegulationRepresentationGame:
								int represent_num = 0;
								switch(GameStateManager.mCurrentCupData.CupType)
								{
									case CupType.REGULATION:
										// The entry cup is looked up from the cup list by the
										// current cup type. A missing cup or a null
										// target_schedule_value falls back to 0 before the deck
										// number is requested.
										CurrentCup regulation_cup_data = GameStateManager.mCurrentCupData.CupList.GetEntryCup((int)GameStateManager.mCurrentCupData.CupType);
										int regulation_target_schedule_value = 0;
										if(regulation_cup_data != null && regulation_cup_data.target_schedule_value != null)
										{
											regulation_target_schedule_value = (int)regulation_cup_data.target_schedule_value;
										}
										represent_num = GameStateManager.GetRegulationCupDeckNum(regulation_target_schedule_value);
										break;
									case CupType.CHALLENGE:		// チャレンジカップ
										represent_num = GameStateManager.GetChallengeCupDeckNum();
										break;
									case CupType.SCHEDULE:		// 公式戦カップ
										CurrentCup   cup_data               = GameStateManager.mCurrentCupData.CupList.GetEntryCup((int)GameStateManager.mCurrentCupData.CupType);
										int target_schedule_value       = 0;
										if(cup_data != null && cup_data.target_schedule_value != null)
										{
											target_schedule_value  = (int)cup_data.target_schedule_value;
										}
										represent_num   = GameStateManager.GetCupDeckNum(target_schedule_value);
										break;
									default:
										represent_num   = 0;
										break;
								}
								// A deck number of 0 means no cup deck was found. For example, if
								// GetChallengeCupDeckNum returns 3, deck 3 is selected, and if it
								// returns 0, the MAIN deck is used.
								if(represent_num != 0)
								{
									edit_team.ChangeCurrentDeck(represent_num);
								}
								else
								{
									edit_team.ChangeCurrentDeck(EditTeamData.SelectType.MAIN);
								}
								break;
						}
					}
					else if(m_type == Type.Entry)
					{
						switch(GameStateManager.mCurrentCupData.CupType)
						{
							case CupType.SCHEDULE:
								edit_team.ChangeCurrentDeck(EditTeamData.SelectType.CUP_ENTRY);
								break;
							case CupType.REGULATION:
								edit_team.ChangeCurrentDeck(EditTeamData.SelectType.REGULATION_ENTRY);
								break;
						}
					}

					// The lock is only recomputed on this non-Arena, non-Guild path. Arena and
					// Guild keep the lock that Init set to true.
					eSubMenu.LockInitDeckButton(checkDeckLock());
				}

				// Runs on whichever deck ended up current, after every branch above.
				edit_team.m_CurrentTeamData.AfterSetup();

				edit_team.mEntryCupType			= msg.mCupType;
				edit_team.mEntryScheduleValue	= msg.mTargetScheduleValue;

				// 必要に応じてプレイヤーのチームを作る
				TeamManager mgr = TeamManager.mInstance;
				// The player team is loaded again and InitTeamInfo(true) is started. InitTeamInfo
				// yields frame by frame until mNowShowing reports TeamSetUp.
				if(mgr.mPlayerTeam != null && mgr.mPlayerTeam.TeamSetUp == false)
				{
					StopCoroutine(TeamManager.mInstance.LoadPlayerTeam());
				}
				StartCoroutine(mgr.LoadPlayerTeam());
				StartCoroutine(InitTeamInfo(true));
				return true;
			}
			else
			{
				// ロード終了状態にする
				NowLoadingImage.Instance.Disable(true);

				// In all failure cases the loading screen is closed. Only these three status codes
				// also clear the cup entry flag and tear down the match; every other failure
				// leaves the screen as it is.
				switch (message.status_code)
				{
					case Network.StatusCode.UNKNOWN_ERROR:
					case Network.StatusCode.USER_NOT_FOUND:
					case Network.StatusCode.USER_CLUB_NOT_FOUND:
						GameStateManager.mIsCupEntryEdit = false;
						DestroyGameInfo();
						return false;
				}
			}
			return false;
		}, null, guildCupDeckType, null).run();
	}

	//-------------------------------------------------------
	//-------------------------------------------------------
	public override void Exit()
	{
		// Runs the teardown in order: the render request, then the panel positions, then team
		// cleanup that depends on whether another club was being viewed and on the match state,
		// then the sub windows, tutorial and back button.
		RenderPlayer.mInstance.RemoveRequest(RenderPlayer.RequestTag.Formation);

		// パネルの位置を初期位置に戻す
		m_field.ResetPanel();
		m_bench.ResetPanel();

		// When another club was being viewed, the flag is cleared and the opposing team is
		// destroyed. In that case the player team's uniform numbers are left untouched.
		if (TeamManager.mOtherClubInfo)
		{
			TeamManager.mOtherClubInfo = false;
			TeamManager.mInstance.DestroyOpposingTeam();
		}
		else
		{
			// There are three cases. With no match, the half-time flag is reset and the uniform
			// numbers are updated. In a first-half match, the numbers are updated and the career
			// play status is set. In the second half, only the flag is reset.
			Team player_team = TeamManager.GetInstance().mPlayerTeam;
			if(player_team != null) { 
				// 試合中ではない場合
				if(m_game == null)
				{
					// 予備選手欄のフォーメーションのハウツー設定を戻す
					GameStateManager.mFormationEditIs2ndHalf = false;

					// 背番号を切り替える
					StartCoroutine(player_team.UpdateFieldAndSubUniformNumber());
				}
				else
				{
					// ハーフタイムコマンドではない場合
					if (m_game.m_Is2ndHalf == false)
					{
						// 背番号を切り替える
						StartCoroutine(player_team.UpdateFieldAndSubUniformNumber());

						// セットアップ
						CareerDataManager.GetInstance().SetIsPlayStatus();
					}
					else
					{
						// 予備選手欄のフォーメーションのハウツー設定を戻す
						GameStateManager.mFormationEditIs2ndHalf = false;
					}
				}
			}
		}

		// The timestamp is only written when every condition in setEventAreaLastPlayed holds.
		setEventAreaLastPlayed();

		if(eSubMenu != null) { eSubMenu.Exit(); }
		if(e_ClubHousePanel != null) { e_ClubHousePanel.finalize(); }
		if(e_SelectRoleWindow != null) { e_SelectRoleWindow.Exit(); }

		// Ends the tutorial button and mask that this screen started.
		TutorialManager.GetInstance().EndButton();	// 自身が始めたボタン表示終了
		TutorialManager.GetInstance().EndMask();	// 自身が始めたマスク表示終了

		MenuCommon.Instance.SetBackButtonEnable(true, false);
		BackButtonManager.Instance.DeleteList(gameObject);

		// 画面を抜けたら非表示にする
		if(m_bench != null)
		{
			// The bench is hidden when the screen closes. Init does not reactivate it, because
			// awake already activated it.
			m_bench.SetInactive();
		}

		// レンダーチェックを戻す
		RenderPlayer.mInstance.RenderEnable = true;
		// Undoes the rendering switch-off made in Init.
		AvatarGenerator.Instance.GenerateEnable = true;
	}
	//-------------------------------------------------------
	// 試合終了時間記録
	//-------------------------------------------------------
	private void setEventAreaLastPlayed()
	{
		// Records the time only for a CareerMatch with mSelectTypeNo equal to 2. Any other state
		// returns before save data is touched.
		if(m_game == null) {
			return;
		}

		if(m_game.m_MatchType != TheGame.MatchType.CareerMatch) {
			return;
		}

		CareerDataManager manager = CareerDataManager.Instance;
		if(manager.mSelectTypeNo != 2) {
			return;
		}

		// Stores the current time as a string and saves at once.
		SaveDataManager.Data.m_EventAreaLastPlayed = GameStateManager.GetCurrentTime().ToString();
		SaveDataManager.Save();
	}
	//-------------------------------------------------------
	// 情報の設定しなおし
	//-------------------------------------------------------
	IEnumerator InitTeamInfo(bool _update_list)
	{
		// _update_list true waits for the shown team's setup, positions it and builds the panels
		// with animation. False skips that and, outside half time, resets stamina and in-game
		// parameters. Both paths then reload the panels and the view settings.
		TeamManager mgr = TeamManager.mInstance;
		if(_update_list)
		{
			// Checks once per frame until TeamSetUp becomes true.
			while (!mgr.mNowShowing.TeamSetUp)
			{
				yield return null;
			}
			mgr.mNowShowing.SetupPosition();
			yield return StartCoroutine(InitPanelData(true));
		}
		else
		{
			// ハーフタイム中はリソースを開放しない（逆にリソースを作る必要があるのでなにもしない）

			if (!m_isHalf)
			{
				// Waits until the player scripts exist before resetting them, because the reset
				// works on those scripts.
				Team Player = mgr.mPlayerTeam;
				if (Player != null)
				{
					while (!Player.IsExistPlayerScript())
					{
						yield return null;
					}
					Player.ResetPlayersStamina();
					Player.ResetPlayersParamInGame();
				}

				// The opposing team's stamina is kept during either kind of rematch, so a rematch
				// entered from the opponent list keeps the opponent's current values.
				Team Opponent = mgr.mOpposingTeam;
				if (Opponent != null)
				{
					// 再戦と杯の再戦の場合は対戦チーム一覧から呼ばれる時もあるのでスタミナを回復させない
					if ((GameStateManager.mIsCupReMatch == false) && (GameStateManager.mIsReMatch == false))
					{
						while (!Opponent.IsExistPlayerScript())
						{
							yield return null;
						}
						Opponent.ResetPlayersStamina();
						Opponent.ResetPlayersParamInGame();
					}
				}
			}
		}
		// ReloadPanel is started without waiting for it, so PlayerPanel.ResetView, the drag panel
		// Init and InitViewSetting run while the panels are still loading.
		StartCoroutine(ReloadPanel());
		PlayerPanel.ResetView();
		if(eDragObj)
		{
			eDragObj.Init();
		}
		InitViewSetting();

		if(m_frontboard != null)
		{
			m_frontboard.SetBoard();
		}

		// Turns rendering back on after the work above. ReloadPanel does the same when it
		// finishes.
		RenderPlayer.mInstance.RenderEnable = true;
		AvatarGenerator.Instance.GenerateEnable = true;
	}
	//-------------------------------------------------------
	// 編集の種類を設定する
	//-------------------------------------------------------
	private void SetEditType(bool _half)
	{
		// Applies the rules in priority order: half time gives Score, then a non-cup rematch, then
		// a cup entry edit, then another club's info, then the match type, and finally Edit. For
		// example, half time during a rematch gives Score. A match type that is not listed leaves
		// m_type unchanged.
		if( _half )
        {
			m_type = Type.Score;
		}
        else if( GameStateManager.mIsCupReMatch == false && GameStateManager.mIsReMatch )
        {
			m_type = Type.Rematch;
		}
		// cup,editが被ったら、杯の編集を優先する
		else if( GameStateManager.mGameMode == GameStateManager.GameMode.Cup && GameStateManager.mIsCupEntryEdit )
		{
			m_type = Type.Entry;
		}
        else if( TeamManager.mOtherClubInfo )
        {
			m_type = Type.Survey;
		}
		else if(m_game != null)
        {
			switch(m_game.m_MatchType)
            {
				case TheGame.MatchType.FriendlyMatch:
				case TheGame.MatchType.CareerMatch:
				case TheGame.MatchType.CareerRaidMatch:
				case TheGame.MatchType.GuildMatch:
				case TheGame.MatchType.ArenaMatch:
					m_type = Type.Select;
					break;
				case TheGame.MatchType.RepresentationGame:
				case TheGame.MatchType.RegulationRepresentationGame:
					m_type = Type.Briefing;
					break;
			}
		}
        else
        {
			m_type = Type.Edit;
		}

		// The club house availability is derived from the type as soon as the type is fixed.
		SetClubHouseActive(m_type);
	}
	//-------------------------------------------------------
	// チームの変更に伴うレイアウトの変更
	//-------------------------------------------------------
	private void changeTeamLayout(Team _next_team)
	{
		// Switches the UI between the player's team and the opponent. It updates mNowShowing and
		// re-applies roles from the source that matches the team, then refreshes positions and the
		// deck switch button.
		TeamManager mgr = TeamManager.mInstance;
		if(_next_team == mgr.mPlayerTeam)
		{
			// For the player team, the tactical window returns to its own-team mode and roles are
			// re-applied from the current edit deck.
			eTacticalList.ChangeEnemyWindow(false);
			
			// ベンチ表示ON
			m_bench.SetDisp(true);
			
			//自チームが選択状態ならフォーメーション選択グループを表示
			eFormationGroup.SetActive(true);

			//切り替えボタンの設定
			SetTeamChangeBtn(true, false);

			// 表示チームを切り替える
			mgr.mNowShowing = mgr.mPlayerTeam;

			// 次に表示するチームの先発とベンチの名前を上書きする
			_next_team.SetupRole(mgr.mEditTeam.m_CurrentTeamData);
		}
		else if(_next_team == mgr.mOpposingTeam)
		{
			// 自チームのステータスデータを更新
			mgr.mPlayerTeam.UpdateTeamData();
			
			// The player's team data is updated before the view switches to the opponent. The
			// opponent view hides the bench, the formation group and the reserve list, and it
			// offers the button that returns to the home team.
			eTacticalList.ChangeEnemyWindow(true);
			
			// ベンチ表示OFF
			m_bench.SetDisp(false);
			
			//敵チームが選択状態ならフォーメーション選択グループを非表示
			eFormationGroup.SetActive(false);
			if(eReserveList) { eReserveList.SetActive(false); }

			//敵チームが選択状態ならチーム切り替えボタンを返ることが出来るタイプへ変更する
			SetTeamChangeBtn(true, true);

			// 表示チームを切り替える
			mgr.mNowShowing = mgr.mOpposingTeam;
			// 次に表示するチームの先発とベンチの名前を上書きする
			if(_next_team.mUserOrNPC == UserNPC_Flag.User)
			{
				// A user opponent takes its roles from user_team. An NPC prefers mNpcTeamSource,
				// then mTeamSource.user_team, and otherwise gets -1 for all six arguments.
				_next_team.SetupRole(_next_team.mTeamSource.user_team);
			}
			else if(_next_team.mUserOrNPC == UserNPC_Flag.NPC)
			{
				if(_next_team.mNpcTeamSource != null)
				{
					_next_team.SetupRole(_next_team.mNpcTeamSource);
				}
				else if(_next_team.mTeamSource != null)
				{
					_next_team.SetupRole(_next_team.mTeamSource.user_team);
				}
				else
				{
					_next_team.SetupRole(-1, -1, -1, -1, -1, -1);
				}

			}
		}

		// Runs after either branch, on whichever team is now shown. SetDeckChange then hides the
		// deck button when that team is the opponent.
		mgr.mNowShowing.SetupPosition();
		SetDeckChange(m_type);
	}
	//-------------------------------------------------------
	// 編成画面の表示設定
	//-------------------------------------------------------
	private void InitViewSetting()
	{
		// 戦術のウィンドウセットアップ
		eTacticalList.Init(m_game, m_type);

		// changeTeamLayout runs first. The settings below then override its button and bench state
		// according to the edit type.
		TeamManager mgr = TeamManager.mInstance;
		Team showing = mgr.mNowShowing;

		changeTeamLayout(showing);
		
		if(m_type == Type.Survey)
		{
			// A Survey has no match context, so the stamina headers, team change buttons and
			// substitution panel are all hidden.
			m_field.SetHeaderStaminaEnable(false);
			m_bench.SetHeaderStaminaEnable(false);

			SetTeamChangeBtn(false, false);
			
			//試合非依存の編成画面では表示を削除しておく
			eSubstitutionPanel.SetActive(false);
		}
		else
		{
			// ベンチメンバーを表示する
			m_bench.SetDisp(true);
			
			//試合非依存の編成画面でなければ、フォーメーション選択グループを表示する
			if(eReserveList != null) { eReserveList.SetActive(false); }
			eFormationGroup.SetActive(true);

			// True only in a match. The same value enables the team change buttons, both stamina
			// headers and the substitution panel.
			bool setup_change_btn = (m_game != null && true);

			// 試合ではない時は相手に切り替えない
			SetTeamChangeBtn(setup_change_btn, false);

			// スタミナバー表示設定
			m_field.SetHeaderStaminaEnable(setup_change_btn);
			m_bench.SetHeaderStaminaEnable(setup_change_btn);

			eSubstitutionPanel.SetActive(setup_change_btn);
		}

		if(m_frontboard != null)
		{
			// The front board picks its score display from the edit type.
			m_frontboard.ShowScore(m_type);
		}

		SetDeckChange(m_type);
	}
	//-------------------------------------------------------
	// パネル更新
	//-------------------------------------------------------
	IEnumerator ReloadPanel()
	{
		// Reloads the player team parameters and hides all players. It then fills the field panels
		// without animation and the bench panels, in that order, and finally returns to the
		// tactics view and closes the loading screen.
		TeamManager mgr     = TeamManager.mInstance;
		Team showing        = mgr.mNowShowing;

		// チームのパラメータを読み込みなおす
		mgr.ReloadPlayerTeamParameter();

		// フォーメーション
		yield return StartCoroutine(CutScene.HideAllPlayers());

		// _anim is false here, so SetFormation positions the panels without animating them.
		yield return StartCoroutine(InitFieldPanel(showing, false));
		yield return StartCoroutine(InitBenchPanel(showing));
		
		// フォーメーション選択ボタンがアクティブならプレイヤー選択画面から戻っているので
		// フォーメーションへ移動する
		clickStartMemberBtn();
		
		// ロード終了状態にする
		NowLoadingImage.Instance.Disable(true);

		RenderPlayer.mInstance.RenderEnable = true;
		AvatarGenerator.Instance.GenerateEnable = true;
	}
	//-------------------------------------------------------
	// パネル初期化
	//-------------------------------------------------------
	public IEnumerator InitPanelData(bool _anim = true)
	{
		// Re-reads mNowShowing every frame until it is non-null, then waits for TeamSetUp, before
		// any panel is filled.
		TeamManager mgr     = TeamManager.mInstance;
		Team showing        = mgr.mNowShowing;
		while (showing == null)
		{
			yield return null;
			showing = mgr.mNowShowing;
		}
		
		// パネル計算準備
		while (!showing.TeamSetUp)
		{
			yield return null;
		}

		// ローディング中は非表示
		yield return StartCoroutine(CutScene.HideAllPlayers());
		
		// フォーメーション
		yield return StartCoroutine(InitFieldPanel(showing, _anim));
		// 交代枠メンバー
		yield return StartCoroutine(InitBenchPanel(showing));
		
		// Refreshes the tactics from the original deck data, then unloads unused assets. The
		// loading screen is only closed when _anim is true.
		eTacticalList.SetDeckInfo(TeamManager.mInstance.mEditTeam.m_OriginTeamData);
		
		// 必要ない物は開放を実行
		Resources.UnloadUnusedAssets();
		
		if(_anim)
		{
			// ロード終了状態にする
			NowLoadingImage.Instance.Disable(true);
		}
	}
	//-------------------------------------------------------
	// フィールドパネル初期化
	//-------------------------------------------------------
	IEnumerator InitFieldPanel(Team team, bool _anim)
	{
		// The goalkeeper uses index -1 in the field manager. Each SetPlayer call is wrapped in a
		// Formation render request tag.
		if(team.mGoalKeeper != null)
		{
			GoalKeeper goalKeeper = team.mGoalKeeper.GetComponent<GoalKeeper>();
			
			RenderPlayer.mInstance.BeginRequestTag(RenderPlayer.RequestTag.Formation);
			
			m_field.SetPlayer(goalKeeper, -1);
			
			RenderPlayer.mInstance.EndRequestTag();
		}
		
		// Walks the ten field player slots and skips empty ones. Each player is only put on a
		// panel after its IsPositioningEnd becomes true.
		for(int i =0; i < 10; ++i)
		{
			if(team.mFieldPlayers[i] == null)
			{
				continue;
			}
			
			FieldPlayer fieldPlayer = team.mFieldPlayers[i].GetComponent<FieldPlayer>();
			
			while(!fieldPlayer.IsPositioningEnd)
			{
				yield return null;
			}
			
			// パネル情報を更新
			RenderPlayer.mInstance.BeginRequestTag(RenderPlayer.RequestTag.Formation);
			
			m_field.SetPlayer(fieldPlayer, i);
			
			RenderPlayer.mInstance.EndRequestTag();
		}
		
		// スタットを更新する
		m_field.UpdateParam(m_game, team);
		// ポジションを更新する
		SetFormation(team.SelectedFormationIndex, _anim);
	}
	//-------------------------------------------------------
	// 交代枠パネル初期化
	//-------------------------------------------------------
	IEnumerator InitBenchPanel(Team team)
	{
		// Fills the seven bench slots only while eBenchList is active. The GameObject's tag
		// decides how a slot is filled. An unrecognised tag hides the slot, and an empty slot gets
		// its panel objects switched off.
		if (eBenchList.activeSelf)
		{
			for(int i = 0;i < 7;++i)
			{
				GameObject player = team.mSubPlayers[i];
				
				m_bench.SetDisp(i, true);
				
				if(player)
				{
					// Stamina is set up only in a match.
					bool setup_stamina = (m_game != null && true);
					m_bench.SetPanelObjectActive(i, true, setup_stamina);
					
					if(player.tag == "Field Player")
					{
						Player fplayer = player.GetComponent<Player>();
						// パネル情報を更新
						RenderPlayer.mInstance.BeginRequestTag(RenderPlayer.RequestTag.Formation);
						m_bench.SetPlayer(fplayer, i);
						RenderPlayer.mInstance.EndRequestTag();
					}
					else if(player.tag == "Goal Keeper")
					{
						Player gplayer = player.GetComponent<Player>();
						// パネル情報を更新
						RenderPlayer.mInstance.BeginRequestTag(RenderPlayer.RequestTag.Formation);
						m_bench.SetPlayer(gplayer, i);
						RenderPlayer.mInstance.EndRequestTag();
					}
					else
					{
						//多分このパスには無いが、規格外だった
						m_bench.SetDisp(i, false);
					}
				}
				else
				{
					m_bench.SetPanelObjectActive(i, false, false);
				}
			}
		}
		// The coroutine never yields, so it finishes in the same frame it starts.
		yield break;
	}
	//-------------------------------------------------------
	// 予備選手パネル初期化
	//-------------------------------------------------------
	IEnumerator InitReservePanel(Team team)
	{
		// The count 18 is shown first. Once the list is built, it is replaced by the value from
		// getFilterCount.
		m_reserve.SetMemberNum(18, mSortSetting.IsFiltering());
		if(team.mReserves == null)
		{
			// If the team has no reserves, the list is hidden and not filled.
			eReserveList.SetActive(false);
		}
		else
		{
			m_reserve.ResetList();
			List<GameObject> listp = GetSortList();
			// A single render tag spans the whole loop. Only objects tagged Field Player or Goal
			// Keeper are added to the list.
			RenderPlayer.mInstance.BeginRequestTag(RenderPlayer.RequestTag.Formation);
			for(int i = 0; i < listp.Count; ++i){
				GameObject      player = listp[i];
				if(player)
				{
					if(player.tag == "Field Player" || player.tag == "Goal Keeper")
					{
						Player      pl = player.GetComponent<Player>();
						m_reserve.SetPlayer(pl);
					}
				}
			}
			m_reserve.CheckEmpty();
			RenderPlayer.mInstance.EndRequestTag();
			// The member count is computed from the sorted list, for example 10 + 7 bench + 1 + 20
			// listed gives 38.
			int count = getFilterCount(listp);
			m_reserve.SetMemberNum(count, mSortSetting.IsFiltering());
			// Gives the drag panel the reserve manager so that drags can reach reserve entries.
			if(eDragObj != null ) {
				eDragObj.eReserveManager = m_reserve;
			}
		}
		yield break;
	}
	//-------------------------------------------------------
	// プレイヤーデッキチェンジ
	//-------------------------------------------------------
	public void DeckChange(int deck_num)
	{
		// m_isPanelMove stays true until OnMoveEnded, which blocks team switching. The deck, the
		// tactics and the deck lock are updated here, and ChangeTeamData then rebuilds the panels.
		m_isPanelMove = true;

		// 編成画面で使用するデッキを選択
		EditTeamData edit_team = TeamManager.mInstance.mEditTeam;
		edit_team.ChangeCurrentDeck(deck_num);
		eTacticalList.SetDeckInfo(edit_team.m_OriginTeamData);

		// 初期デッキ選択ボタンのロック制御
		eSubMenu.LockInitDeckButton(checkDeckLock());

		StartCoroutine(ChangeTeamData());
	}
	//-------------------------------------------------------
	// デッキ切替ボタンのロックをチェックする
	//-------------------------------------------------------
	private bool checkDeckLock()
	{
		// 編成に使うチーム
		EditTeamData edit_team		= TeamManager.mInstance.mEditTeam;
		// Returns true at the first rule that matches: Guild mode, the arena main deck, the
		// current main deck, a deck entered in a cup, or a second half in progress. Otherwise it
		// returns false. For example, editing deck 2 while the cup entry deck's deck_num is 2
		// gives true.
		int edit_deck_no			= edit_team.GetCurrentEditDeckNum();

		// GuildMainDeck選択 : ロック
		if( GameStateManager.mGameMode == GameStateManager.GameMode.Guild )
		{
			return true;
		}

		// ArenaMain選択 : ロック
		if(edit_team.m_OriginTeamData.IsArenaMainDeck())
		{
			return true;
		}

		// Main選択 : ロック
		if(edit_deck_no == GameStateManager.GetCurrentMainDeckNum())
		{
			return true;
		}

		// 杯エントリー状態確認
		if(edit_team.mEntryCupType != 0)
		{
			// The entry check only runs when mEntryCupType is non-zero. Both cup deck types are
			// looked up, and a missing deck is skipped.
			int[] entry_types = {GameConstantDataManager.Get("DECK_TYPE_CUP").intValue, GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue};
			foreach(int deck_id in entry_types)
			{
				TeamData entry_deck = GameStateManager.SearchTeamData(deck_id);
				if(entry_deck != null)
				{
					if(entry_deck.deck_num == edit_deck_no)
					{
						return true;
					}
				}
			}
		}

		// 試合中のデッキ確認
		TheGame game = FindObjectOfType<TheGame>();
		// Finds TheGame again here instead of using m_game, so the result reflects whether a match
		// object exists at the time of the call.
		if(game != null) {
			if(game.m_Is2ndHalf) {
				return true;
			}
		}

		return false;
	}
	//-------------------------------------------------------
	// 強制的に終了状態をセットする
	//-------------------------------------------------------
	public void ForceEnd(STATE _state)
	{
		// Accepts only states between INIT and GIVEUPEND in enum order. Any other value leaves
		// mNext unchanged.
		if(STATE.INIT <= _state && _state <= STATE.GIVEUPEND)
		{
			mNext = _state;
		}
	}
	//-------------------------------------------------------
	// チーム構成を更新
	//-------------------------------------------------------
	IEnumerator ChangeTeamData()
	{
		// Clicking stays off while the team is switched and its panels are rebuilt. SetFormation
		// inside InitFieldPanel also turns dragging off until OnMoveEnded.
		DragAndDrop.mClickable = false;
		
		ResetPanelPosition();

		TeamManager.mInstance.SwitchPlayerTeam();
		e_SelectRoleWindow.SetPlayers();

		// Yielding a plain value makes the coroutine wait one frame, so SwitchPlayerTeam's result
		// is in place before the team is read.
		yield return false;

		TeamManager mgr = TeamManager.mInstance;
		TeamManager.mInstance.mNowShowing = TeamManager.mInstance.mPlayerTeam;

		Team showing = mgr.mNowShowing;
		// The shown team is forced to the player team, and its roles are redefined from the
		// selected formation before it is positioned.
		showing.DefineTheRole(showing.SelectedFormationIndex);

		showing.SetupPosition();
		yield return StartCoroutine(InitFieldPanel(showing, true));
		yield return StartCoroutine(InitBenchPanel(showing));

		if(m_reserve != null)
		{
			// When the reserve list exists, it is re-sorted against the new deck and its count is
			// refreshed.
			List<GameObject> listp		= GetSortList();
			m_reserve.SetSortList(listp.ToArray());
			m_reserve.SetMemberNum(getFilterCount(listp), mSortSetting.IsFiltering());
		}

		// 戦術の切り替え
		eTacticalList.SetDeckInfo(TeamManager.mInstance.mEditTeam.m_OriginTeamData);

		DragAndDrop.mClickable = true;
	}
	//-------------------------------------------------------
	// パネル表示のリセット
	//-------------------------------------------------------
	private void ResetPanelPosition()
	{
		TeamManager mgr         = TeamManager.mInstance;
		// The field panels are reset for either the opponent layout or the player layout,
		// depending on the team currently shown.
		bool is_opponent        = (mgr.mNowShowing == mgr.mOpposingTeam && true);
		m_field.ResetPanelPosition(is_opponent);
	}
	//-------------------------------------------------------
	// クラブハウスボタンを有効にするかどうか
	//-------------------------------------------------------
	private void SetClubHouseActive(Type _type)
	{
		// Club house access is off for Rematch, Score and Briefing screens and on for every other
		// type. OnClickSubMenu passes the result to the sub menu.
		switch (_type)
		{
			case Type.Rematch:
			case Type.Score:
			case Type.Briefing:

				// ノンアクティブ
				m_isActiveClubHouse = false;
				break;
			default:
				// アクティブ
				m_isActiveClubHouse = true;
				break;
		}
	}
	//-------------------------------------------------------
	// デッキ切り替えの設定
	//-------------------------------------------------------
	private void SetDeckChange(Type _type)
	{
		// No action if the button is not assigned. When the opponent is shown, the button is
		// always hidden.
		if(eDeckSwitchBtn == null) { return; }

		TeamManager mgr         = TeamManager.mInstance;
		Team showing            = mgr.mNowShowing;

		if(showing == mgr.mOpposingTeam) {
			// 対戦チーム表示状態なので、初期デッキ切り替えは常時ノンアクティブ
			eDeckSwitchBtn.gameObject.SetActive(false);
			return;
		}

		switch (_type)
		{
			case Type.Rematch:
			case Type.Score:
			case Type.Survey:
				eDeckSwitchBtn.gameObject.SetActive(false);
				break;
			default:
				// True when the player team has no friend players set. That value and the current
				// edit deck number are passed to the button's Init.
				bool settingFriendPlayerNum  = (TeamManager.mInstance.mPlayerTeam.GetSettingFriendPlayerNum() == 0 && true);
				eDeckSwitchBtn.Init(TeamManager.mInstance.mEditTeam.GetCurrentEditDeckNum(), settingFriendPlayerNum);

				eDeckSwitchBtn.gameObject.SetActive(true);
				break;
		}
	}
	//-------------------------------------------------------
	// フォーメーションを決定
	//-------------------------------------------------------
	public void ChangeFormation(int _index, bool _anim = false)
	{
		// Accepts indexes 0 to 31 that are marked selectable on the player team. The stored
		// formation ID is one-based, so index 4 is stored as 5.
		if(!(0 <= _index && _index < 32))
		{
			return;
		}

		Team showing        = TeamManager.mInstance.mPlayerTeam;

		if(!showing.mSelectableFormatons[_index])
		{
			return;
		}

		// Editing is only switched on here, when the chosen index differs from the current one. It
		// is never switched back off here.
		if(!TeamManager.mInstance.mEditTeam.m_IsEditing)
		{
			TeamManager.mInstance.mEditTeam.m_IsEditing = (showing.SelectedFormationIndex != _index);
		}
		showing.mFormationID	= _index + 1;
		showing.DefineTheRole(_index);
		showing.SetupPosition();

		SetFormation(_index, _anim);
	}
	//-------------------------------------------------------
	// フォーメーションを現在のフォーメーションIDを元に各選手に座標を反映した表示
	// まだポジション表示にはならない
	//-------------------------------------------------------
	public void SetFormation(int _index, bool _anim)
	{
		// Ignores indexes outside 0 to 31. Panel moves, dragging and clicking stay locked until
		// OnMoveEnded has counted all callbacks.
		if(!(0 <= _index && _index < 32))
		{
			return;
		}

		m_isPanelMove = true;
		DragAndDrop.mDraggable = false;
		DragAndDrop.mClickable = false;

		Formation formation = Formation.mInstance;
		if(formation.mFormations[_index] != null)
		{
			// Starts at -1 because SetPos is called eleven times, for i from -1 to 9. After the
			// eleventh OnMoveEnded the count reaches 10.
			m_moveCompleted 	= -1;			// ポジションチェンジ終了カウント

			// ゴールキーパ込みで対応する
			for(int i = -1; i < 10; i++) {

				Vector2 move;
				// Index -1 is the goalkeeper, which always gets the zero vector. Field players
				// take their offsets from the formation table.
				if(i >= 0)
				{
					move = formation.mFormations[_index][i];
				}
				else
				{
					move = new Vector2(0f, 0f);
				}

				// Each move reports back through OnMoveEnded. The moves are skipped when the
				// formation entry is null.
				m_field.SetPos(move, OnMoveEnded, _anim, i);
			}
		}

		// Field effects are applied only to the player's team. Passive skills are applied to
		// whichever team is shown, and OnMoveEnded applies them again.
		Team team = TeamManager.mInstance.mNowShowing;
		if( team == TeamManager.mInstance.mPlayerTeam ) 
		{
			TeamManager.ApplyFieldEffect( m_game, team );
		}		
		TeamManager.mInstance.ApplyPassiveSkill( m_game, team );
	}
	//-------------------------------------------------------
	// フォーメーションコールバック
	//-------------------------------------------------------
	public void OnMoveEnded()
	{
		// With the count starting at -1, eleven callbacks take it to 10. For example, after ten
		// callbacks it is 9 and nothing is unlocked. The final step resets it to -1 for the next
		// formation.
		m_moveCompleted++;

		//ポジションチェンジ終了カウントが10になったとき
		if(m_moveCompleted == 10)
		{
			m_moveCompleted = -1;

			Team team = TeamManager.mInstance.mNowShowing;

			// Dragging is only allowed while the player's own team is shown. Clicking is turned
			// back on either way.
			if(team == TeamManager.mInstance.mPlayerTeam)
			{
				DragAndDrop.mDraggable = true;
			}
			else
			{
				DragAndDrop.mDraggable = false;
			}

			DragAndDrop.mClickable = true;

			TeamManager.mInstance.ApplyPassiveSkill( m_game, team );
			team.UpdateTheTotal();
			m_field.UpdateParam( m_game, team );
			// Bench and reserve parameters are refreshed only for the player's team in a match
			// with a field effect group id above zero.
			if( team == TeamManager.mInstance.mPlayerTeam && m_game != null && TeamManager.GetFieldEffectGroupId() > 0 )
			{
				if(m_bench != null)
				{
					m_bench.UpdateParam();
				}

				if(m_reserve != null)
				{
					m_reserve.UpdateParam();
				}
			}

			// Ends the panel move and releases the global lock, including a lock taken by
			// OnClickChangeOpposeBtn before it started this animation.
			m_isPanelMove = false;
			ButtonExclusiveControl.GetInstance().Unlock( ButtonExclusiveControl.Layer.Global );
		}
	}
	//-------------------------------------------------------
	// 更新
	//-------------------------------------------------------
	public void Update()
	{
		// Back button handling is skipped while any dialog is open.
		if(!DialogManager.mInstance.IsExistDialogAll)
		{
			BackButtonManager.Instance.BackButtonProc(gameObject);
		}

		// 対戦相手登録完了後通常画面に戻る処理
		if (eTacticalList.eStartBtn.mIsCompletedEntry)
		{
			// The flag is cleared before the return is triggered, so one completed entry causes
			// only one return.
			eTacticalList.eStartBtn.mIsCompletedEntry = false;
			MenuCommon.Instance.OnButtonClickReturn();
		}

		if(eTacticsSkillButtonEffectObj != null) {

			// Changes the effect's active state only when it disagrees with the shown team's
			// verified flag.
			if(eTacticsSkillButtonEffectObj.activeSelf == false &&
				TeamManager.mInstance.mNowShowing.IsVerifiedEditTacticsSkillList == false) {
				eTacticsSkillButtonEffectObj.SetActive(true);
			}
			else if(eTacticsSkillButtonEffectObj.activeSelf == true &&
				TeamManager.mInstance.mNowShowing.IsVerifiedEditTacticsSkillList == true) {
				eTacticsSkillButtonEffectObj.SetActive(false);
			}
		}
	}
	//-------------------------------------------------------
	// シーンアップデート
	//-------------------------------------------------------
	public void UpdateScene(bool _back, SceneChanger.SceneName _next = SceneChanger.SceneName.INVALID)
	{
		// _back true locks buttons, tears down the match, clears the cup entry flag and picks the
		// next scene: _next when given, otherwise a scene chosen from the game mode. Modes that
		// are not listed keep the previous mSuspendNextScene.
		if(_back)
		{
			ButtonExclusiveControl.GetInstance().Lock(ButtonExclusiveControl.Layer.Global);
			DestroyGameInfo();
			GameStateManager.mIsCupEntryEdit = false;
			if(_next != SceneChanger.SceneName.INVALID)
			{
				mSuspendNextScene = _next;
			}
			else
			{
				switch(GameStateManager.mGameMode)
				{
				case GameStateManager.GameMode.Career:
					mSuspendNextScene = SceneChanger.SceneName.CAREER;
					break;
				case GameStateManager.GameMode.Cup:
					mSuspendNextScene = SceneChanger.SceneName.CUP;
					break;
				case GameStateManager.GameMode.FriendlyMatch:
					mSuspendNextScene = SceneChanger.SceneName.TOP;
					break;
				case GameStateManager.GameMode.Guild:
					mSuspendNextScene = SceneChanger.SceneName.TOP;
					break;
				}
			}
			mNext = STATE.GIVEUPEND;
		}
		else
		{
			// _back false only releases the global lock.
			ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
		}
	}
	//-------------------------------------------------------
	// 強制的にシーンを移動する
	//-------------------------------------------------------
	public void BackToScene()
	{
		// Does nothing if the global lock is already held. Every path below either ends the screen
		// or unlocks.
		if (!ButtonExclusiveControl.GetInstance().Lock( ButtonExclusiveControl.Layer.Global ))
		{
			return; 
		}

		if(m_game != null)
		{
			// ハーフタイムロードなら
			if(m_game.m_Is2ndHalf)
			{
				// The dialog text depends on the match type. The opposing team name is only
				// inserted for CareerRaidMatch.
				string text     = string.Empty;
				string enemy    = TeamManager.GetInstance().mOpposingTeam.mTeamName;
				switch(m_game.m_MatchType)
				{
				case TheGame.MatchType.CareerMatch:
					text        = TextDataManager.Change("MSG_FORMATION_D_EXIT_MATCH_01");
					break;
				case TheGame.MatchType.CareerRaidMatch:
					text        = Utility.Format(TextDataManager.Change("MSG_FORMATION_D_EXIT_MATCH_02"), enemy);
					break;
				case TheGame.MatchType.GuildMatch:
					text        = TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPRESULT1");
					break;
				case TheGame.MatchType.ArenaMatch:
					text        = TextDataManager.Change("MSG_FORMATION_D_EXIT_ARENA_MATCH_01");
					break;
				default:
					text        = TextDataManager.Change("MSG_FORMATION_D_EXIT_MATCH_03");
					break;
				}

				DialogManager.mInstance.CallAppliDialogBase(text, BaseDialog.ButtonType.YesNoClose, delegate (Dialog dialog, int result)
				{
					if(result == 1)
					{
						// Result 1 gives up the match. In the server callback, the listed
						// transaction and raid status codes tear down game info and stop there,
						// and every other code continues to BackToSceneInHalfTime.
						bool progress = m_game.GiveUp(delegate(Network.ResponseMessage message)
						{
							TeamManager.mInstance.DestroyOpposingTeam();
							if(message != null) {
								switch(message.status_code) {
									case Network.StatusCode.TRANSACTION_NOT_FOUND:
									case Network.StatusCode.TRANSACTION_ALREADY_COMMITTED:
									case Network.StatusCode.INVALID_TRANSACTION_STATE:
									case Network.StatusCode.CAREER_RAID_EXPIRED:
									case Network.StatusCode.CAREER_RAID_STAY_TIME_OVER:
										DestroyGameInfo();
										return false;
									case Network.StatusCode.CAREER_EVENT_AREA_EXPIRED:
										break;
									default:
										break;
								}
							}

							BackToSceneInHalfTime();
							return true;
						});
						// When GiveUp reports false, the same cleanup as the callback is done
						// immediately.
						if(!progress)
						{
							TeamManager.mInstance.DestroyOpposingTeam();
							BackToSceneInHalfTime();
						}
					}
					else
					{
						ButtonExclusiveControl.GetInstance().Unlock( ButtonExclusiveControl.Layer.Global );
					}
				}, true);


				return;
			}

			// In a rematch, confirming destroys the opponent and the match, clears the rematch
			// flag and ends with GAMESTOPEND.
			if(m_type == Type.Rematch)
			{
				//再戦設定のキャンセル処理
				string text     = TextDataManager.Change("MSG_FORMATION_D_EXIT_REMATCH_01");
				
				DialogManager.mInstance.CallAppliDialogBase(text, BaseDialog.ButtonType.YesNo, delegate (Dialog dialog, int result)
				{
					if(result == 1)
					{
						TeamManager.mInstance.DestroyOpposingTeam();
						DestroyGameInfo();
						GameStateManager.mIsReMatch = false;
						mNext = STATE.GAMESTOPEND;
					}
					else
					{
						ButtonExclusiveControl.GetInstance().Unlock( ButtonExclusiveControl.Layer.Global );
					}
				}, true);
			}
			else if (TeamManager.mInstance.mEditTeam.m_IsEditing)
			{
				Team player_team    = TeamManager.mInstance.mPlayerTeam;

				// With no friend players the save dialog is offered. With friend players, the
				// edits are dropped and the screen simply ends.
				if(player_team.GetSettingFriendPlayerNum() == 0) {
					// 保持プレイヤー無なので通常通りの終了処理
					saveTeam();
				}
				else {
					// 保持プレイヤー在なので終了時処理を削除
					TeamManager.mInstance.DestroyOpposingTeam();
					DestroyGameInfo();
					mNext = STATE.END;
				}
			}
			else
			{
				TeamManager.mInstance.DestroyOpposingTeam();
				DestroyGameInfo();
				mNext = STATE.END;
			}
		}
		else if(m_type == Type.Entry)
		{
			// Outside a match on an Entry screen, a missing cup entry triggers a dialog. Result 1
			// tries the entry, result 2 asks whether to leave without entering, and any other
			// result unlocks.
			if(EditTeamData.IsEntryFlag() == false)
			{
				var str = TextDataManager.Change("MSG_FORMATION_D_MATCH_ENTRY_03");

				DialogManager.mInstance.CallAppliDialogBase(str, BaseDialog.ButtonType.YesNoClose, delegate (Dialog dialog, int result)
				{
					if(result == 1)
					{
						// 登録完了後通常画面に戻る処理
						bool start_ok = eTacticalList.eStartBtn.EntryAction(delegate(bool _result)
						{
							if(_result)
							{
								mNext = STATE.END;
								GameStateManager.mIsCupEntryEdit = false;
							}
							else
							{
								ButtonExclusiveControl.GetInstance().Unlock( ButtonExclusiveControl.Layer.Global );
							}
						});

						// If EntryAction could not start, its callback will not release the lock,
						// so it is released here.
						if(!start_ok)
						{
							ButtonExclusiveControl.GetInstance().Unlock( ButtonExclusiveControl.Layer.Global );
						}
					}
					else if(result == 2)
					{
						str = TextDataManager.Change("MSG_FORMATION_D_MATCH_ENTRY_04");

						DialogManager.mInstance.CallAppliDialogBase(str, BaseDialog.ButtonType.YesNoClose, delegate (Dialog dialog2, int result2)
						{
							if(result2 == 1)
							{
								mNext = STATE.END;
								GameStateManager.mIsCupEntryEdit = false;
							}
							else
							{
								ButtonExclusiveControl.GetInstance().Unlock( ButtonExclusiveControl.Layer.Global );
							}
						}, true);
					}
					else
					{
						ButtonExclusiveControl.GetInstance().Unlock( ButtonExclusiveControl.Layer.Global );
					}
				}, true);

				return;
			}

			// Already entered, so the screen ends straight away.
			GameStateManager.mIsCupEntryEdit = false;
			mNext = STATE.END;
		}
		else if (m_type != Type.Survey && TeamManager.mInstance.mEditTeam.m_IsEditing)
		{
			// A Survey never saves, even if the edit flag is set.
			saveTeam();
		}
		else
		{
			mNext = STATE.END;
		}
	}
	/// <summary>
	/// These three methods forward to the field manager for the team currently shown.
	/// </summary>
	public void UpdatePlayerBoost()
	{
		m_field.UpdateBoost(m_game, TeamManager.mInstance.mNowShowing);
	}
	public void UpdatePlayerParam()
	{
		m_field.UpdateParam(m_game, TeamManager.mInstance.mNowShowing);
	}
	public void UpdateBonusParam()
	{
		m_field.UpdateBonusParam();
	}

	/// <summary>
	///  交代枠の表示を更新する
	///  メンバー交代したあととか
	/// </summary>
	/// <param name="_active">対象</param>
	public void UpdateSubstitutionPanel(bool _active)
	{
		// The substitution count is only computed when _active is true, and the limit comes from
		// SUBSTITUTION_NUM_MAX. For example, a count of 4 with a limit of 3 is shown wrapped in
		// red color markup.
		Team _team = TeamManager.mInstance.mPlayerTeam;
		int _count = 0;
		
		if(_active) {
			_count = _team.GetFirstHalfPlayerFromSubPlayersNum();	// 交代枠の参入人数を数える
		}

		int _limit = 0;
		_limit = GameConstantDataManager.Get("SUBSTITUTION_NUM_MAX").intValue;

		if(eSubstitutionText != null) {
			string str = _count.ToString();						// 交代枠の参入人数

			// 文字色更新
			eSubstitutionText.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

			if(_active == false) {
				// When inactive, the text is drawn in half-alpha grey and the count stays 0.
				eSubstitutionText.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			}
			else if(_count > _limit) {
				// 文字色赤くする
				str = "<color=red>" + _count.ToString() + "</color>";
			}

			eSubstitutionText.text = Utility.Format(TextDataManager.Change("MSG_FORMATION_T_SUBSTITUTION"), str, _limit.ToString());
		}
	}
	//-------------------------------------------------------
	// チームデータを更新して終了する
	//-------------------------------------------------------
	private void saveTeam()
	{
		// Result 1 checks the regulation and then saves. Result 2 asks for a second confirmation
		// and then discards. Any other result releases the lock.
		string str = "MSG_FORMATION_D_DECKCHECK_01";

		DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(str), BaseDialog.ButtonType.YesNoClose, delegate(Dialog dialog, int result)
		{
			if(result == 1)
			{
				bool regulation_check = false;
				int  regulation_deck_num = -1;
				StartButton start_btn = eTacticalList.eStartBtn;
				// A failed regulation check keeps the screen open and releases the lock.
				if(!start_btn.CheckRegulationBeforeSaveTeam(out regulation_check, out regulation_deck_num))
				{
					ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
					return;
				}
				start_btn.SaveTeam(regulation_check, regulation_deck_num, delegate(bool _result)
				{
					if(_result)
					{
						GameStateManager.mIsCupEntryEdit = false;
						TeamManager.mInstance.DestroyOpposingTeam();
						DestroyGameInfo();
						mNext = STATE.END;
					}
					else
					{
						ButtonExclusiveControl.GetInstance().Unlock( ButtonExclusiveControl.Layer.Global );
					}
				}, true);
			}
			else if(result == 2)
			{
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_FORMATION_D_DECKCHECK_02"), BaseDialog.ButtonType.YesNoClose, delegate(Dialog dialog2, int result2)
				{
					if(result2 == 1)
					{
						// The edit data is reset before DestroyGameInfo, whose
						// IsEqualsOriginalTeamData check decides whether the default player team
						// is reloaded.
						TeamManager.mInstance.mEditTeam.Reset();
						TeamManager.mInstance.DestroyOpposingTeam();
						DestroyGameInfo();
						mNext = STATE.END;
					}
					else
					{
						ButtonExclusiveControl.GetInstance().Unlock( ButtonExclusiveControl.Layer.Global );
					}
				}, true);
			}
			else
			{
				ButtonExclusiveControl.GetInstance().Unlock( ButtonExclusiveControl.Layer.Global );
			}
		}, true);
	}
	//-------------------------------------------------------
	//-------------------------------------------------------
	private void SetTeamChangeBtn(bool _disp, bool _opponent)
	{
		// With _disp false both buttons are hidden. Otherwise exactly one is shown: away for the
		// player view and home for the opponent view.
		if(!_disp)
		{
			eAwayTeamChangeBtn.SetActive(false);
			eHomeTeamChangeBtn.SetActive(false);
		}
		else
		{
			eAwayTeamChangeBtn.SetActive(!_opponent);
			eHomeTeamChangeBtn.SetActive(_opponent);
		}
	}
	//-------------------------------------------------------
	//-------------------------------------------------------
	private void SetChangeViewBtn(bool _cost)
	{
		// Always shows exactly one of the two view buttons.
		eChangeStatusBtn.SetActive(!_cost);
		eChangeCostBtn.SetActive(_cost);
	}
	//-------------------------------------------------------
	// リザーブメンバー入れ替え
	//-------------------------------------------------------
	public void ChangeReserveListMember(Player _pre, Player _next)
	{
		// Acts only when one player has a position ID of 17 or more. That player's slot in the
		// reserve list is replaced by the other player. For example, pre 3 and next 20 puts pre
		// into next's slot. When both are 17 or more, pre counts as the reserve player.
		if(_pre == null || _next == null) { return; }

		bool reserve               = false;
		bool is_change_pre         = false;
		if(_pre.mPositionID >= 17)
		{
			reserve                = true;
		}
		else if(_next.mPositionID >= 17)
		{
			reserve                = true;
			is_change_pre          = true;
		}

		if(!reserve) { return; }

		Player changeMaster        = (is_change_pre) ? _next : _pre;
		Player changeSlave         = (is_change_pre) ? _pre : _next;

		// A player not found in the reserve list leaves the list unchanged.
		int index       = m_reserve.GetPlayerIndex(changeMaster);
		if(index < 0) { return; }

		m_reserve.ChangePlayer(index, changeSlave);
	}
	//-------------------------------------------------------
	// ベンチメンバー追加
	//-------------------------------------------------------
	public void AddBenchListMember(Player _add)
	{
		if(_add == null) { return; }

		// Only a player with a position ID of 17 or more that is also present in the reserve list
		// is added. For example, with 3 bench players the new one goes to slot 3, and then it is
		// moved out of the reserve list.
		bool reserve               = false;
		if(_add.mPositionID >= 17)
		{
			reserve                = true;
		}

		if(!reserve) { return; }

		int index       = m_reserve.GetPlayerIndex(_add);
		if(index < 0) { return; }

		int now                    = m_bench.GetBenchNum();
		bool setup_stamina         = (m_game != null && true);
		
		m_bench.SetPanelObjectActive(now, true, setup_stamina);
		RenderPlayer.mInstance.BeginRequestTag(RenderPlayer.RequestTag.Formation);
		m_bench.SetPlayer(_add, now);
		RenderPlayer.mInstance.EndRequestTag();

		m_reserve.MovePlayer(_add);
	}
	//-------------------------------------------------------
	// ハーフタイム時の終了処理
	//-------------------------------------------------------
	private bool BackToSceneInHalfTime()
	{
		// Chooses the destination from the match type. mNext is set to GIVEUPEND in every case.
		// The result is false when there is no match, when it is not the second half, or when the
		// match type is not listed.
		bool result = false;
		if(m_game != null) {
			if(m_game.m_Is2ndHalf == true) {
				switch(m_game.m_MatchType)
				{
				case TheGame.MatchType.CareerMatch:
				case TheGame.MatchType.CareerRaidMatch:
					result = BackToSceneInCareer();
					break;
				case TheGame.MatchType.RepresentationGame:	
				case TheGame.MatchType.RegulationRepresentationGame:
					result = BackToSceneInCup();
					break;
				case TheGame.MatchType.GuildMatch:
					result = BackToSceneInUnion();
					break;
				case TheGame.MatchType.ArenaMatch:
					result = BackToSceneInArena();
					break;
				case TheGame.MatchType.FriendlyMatch:
					result = BackToSceneInFrendly();
					break;
				}
			}
		}
		mNext = STATE.GIVEUPEND;
		return result;
	}
	//-------------------------------------------------------
	// キャリアへ戻る処理
	//-------------------------------------------------------
	private bool BackToSceneInCareer()
	{
		// After a career league official game, no next opponent leads to the league ranking scene
		// and an existing opponent marks the league as cleared. In every other case the
		// destination is CAREER.
		CareerDataManager manager = CareerDataManager.Instance;
		if(manager.IsPrevCareerLeagueOfficalGame()) {
			// リーグ結果発表に進む
			if(manager.mNextMatchUser == null) {
				CareerDataManager.Instance.mIsResultRanking = true;
				mSuspendNextScene = SceneChanger.SceneName.LEAGUE_RANKING;
			}
			else {
				CareerDataManager.Instance.mIsLeagueClear = true;
				mSuspendNextScene = SceneChanger.SceneName.CAREER;
			}
		}
        else {
			mSuspendNextScene = SceneChanger.SceneName.CAREER;
		}

		DestroyGameInfo();
		return true;
	}
	//-------------------------------------------------------
	// 杯に戻る処理
	//-------------------------------------------------------
	private bool BackToSceneInCup()
	{
		if(GameStateManager.mCurrentCupData.GetCupStatus() == 0)
		{
			mSuspendNextScene = SceneChanger.SceneName.CUP;
		}
		else
		{
			mSuspendNextScene = SceneChanger.SceneName.CUP;
		}
		// Game info is torn down after the cup destination is set.
		DestroyGameInfo();
		return true;
	}
	//-------------------------------------------------------
	// ユニオンカップに戻る処理
	//-------------------------------------------------------
	private bool BackToSceneInUnion()
	{
		// Starts from the union cup user menu. Day 0 of the current schedule leads to UNION and an
		// interval day leads to the top menu. A null schedule id is treated as 0.
		SceneChanger.SceneName destination      = SceneChanger.SceneName.UNION_CUP_USER_MENU;
		UnionCupDataManager guildCupDataManager = UnionCupDataManager.GetInstance();
		UnionCup.Messanger messanger            = null;

		if((messanger = guildCupDataManager.mMessanger) != null)
		{
			int currentScheduleId               = (messanger.mCurrentGuildCupScheduleId != null) ?  (int)messanger.mCurrentGuildCupScheduleId : 0;
			if(messanger.GetGuildCupDay(currentScheduleId) == 0)
			{
				destination                     = SceneChanger.SceneName.UNION;
			}
			else if(messanger.GetGuildCupInterval(currentScheduleId))
			{
				destination                     = SceneChanger.SceneName.UNION_CUP_TOP_MENU;
			}
		}

		mSuspendNextScene                           = destination;
		UnionCupDataManager.mFinishMatch            = true;

		// The guild uniform flag is cleared here first, so the same check inside DestroyGameInfo
		// finds it false and does not update the uniform a second time.
		if(TeamManager.mInstance.mPlayerTeam.mIsUseGuildUniform == true) {
			GameStateManager.mMyClub.ClearGuildUniform();
			TeamManager.mInstance.mPlayerTeam.mIsUseGuildUniform = false;
			StartCoroutine(TeamManager.mInstance.UpdateTeamUniform());
		}

		DestroyGameInfo();
		return true;
	}
	//-------------------------------------------------------
	// アリーナに戻る処理
	//-------------------------------------------------------
	private bool BackToSceneInArena()
	{
		// Arena and friendly give-ups go to fixed scenes.
		mSuspendNextScene = SceneChanger.SceneName.ARENA_LEAGUE;
		DestroyGameInfo();
		return true;
	}
	//-------------------------------------------------------
	// フレンド戦に戻る処理
	//-------------------------------------------------------
	private bool BackToSceneInFrendly()
	{
		mSuspendNextScene = SceneChanger.SceneName.TOP;
		DestroyGameInfo();
		return true;
	}
	//-------------------------------------------------------
	// 試合破棄
	//-------------------------------------------------------
	private void DestroyGameInfo()
	{
		// Motion is only destroyed when finish pattern objects were destroyed. Setting m_game to
		// null afterwards makes every later "in match" check fail.
		if(TheGame.DestroyFinishPatternObjects())
		{
			TheGame.DestroyMotion();
		}

		if(m_game != null)
		{
			if(m_game.m_GameResult != null)
			{
				m_game.m_GameResult.Destroy();
			}
			Destroy(m_game.gameObject);
			m_game = null;
		}

		Team Player         = TeamManager.mInstance.mPlayerTeam;
		EditTeamData edit   = TeamManager.mInstance.mEditTeam;
		// The default player team is reloaded when the edit deck differs from its original or when
		// friend players are set.
		if (!edit.IsEqualsOriginalTeamData() || Player.GetSettingFriendPlayerNum() != 0)
		{
			TeamManager.mInstance.LoadDefaultPlayerTeam();
		}

		StadiumManager.DestroyStadium();

		if(TeamManager.mInstance.mPlayerTeam.mIsUseGuildUniform == true) {
			GameStateManager.mMyClub.ClearGuildUniform();
			TeamManager.mInstance.mPlayerTeam.mIsUseGuildUniform = false;
			StartCoroutine(TeamManager.mInstance.UpdateTeamUniform());
		}
	}
	//-------------------------------------------------------
	// 編集サブメニュー表示ボタンがクリックされた時の呼び出し
	//-------------------------------------------------------
	public void OnClickSubMenu()
	{
		Sound.PlayDecideSE();

		if(eDragObj != null)
		{
			eDragObj.SetClubHouseMode(false);
		}
		// The club house callback ends this screen with CLUBHOUSEEND. The button is enabled
		// according to m_isActiveClubHouse.
		eSubMenu.Init(m_isActiveClubHouse, m_type, onClickClubHouseBtn);
	}
	//-------------------------------------------------------
	// ポジション選択ボタンがクリックされた時の呼び出し
	//-------------------------------------------------------
	public void OnClickSelectRoleBtn()
	{
		Sound.PlayDecideSE();

		if(eDragObj != null)
		{
			eDragObj.SetClubHouseMode(false);
		}
		e_SelectRoleWindow.Init();
	}
	//-------------------------------------------------------
	// クラブハウスへのコールバック
	//-------------------------------------------------------
	void onClickClubHouseBtn()
	{
		mNext = STATE.CLUBHOUSEEND;
	}
	//-------------------------------------------------------
	// 送り込みクラブハウス起動ボタンがクリックされた時の呼び出し
	//-------------------------------------------------------
	public void OnClickSendClubHouseBtn()
	{
		// Builds the reserve list if needed, shows it, hides the tactics, closes the sub windows
		// and puts dragging into club house mode.
		Sound.PlayDecideSE();

		createReserveList();
		if(eReserveList != null) { eReserveList.SetActive(true); }

		if(eTacticalList != null)
		{
			eTacticalList.SetDisp(false);
		}
		if(eSubMenu != null)
		{
			eSubMenu.Exit();
		}
		if(eDragObj != null)
		{
			eDragObj.SetClubHouseMode(true);
		}
		if(e_SelectRoleWindow != null)
		{
			e_SelectRoleWindow.Exit();
		}

	}
	//-------------------------------------------------------
	// 送り込みクラブハウスキャンセルボタンがクリックされた時の呼び出し
	//-------------------------------------------------------
	public void OnClickCancelSendClubHouseBtn()
	{
		// Hides the reserve list and reopens the sub menu. The tactics stay hidden.
		Sound.PlayCancelSE();
		
		if(eReserveList != null) { eReserveList.SetActive(false); }

		if(eTacticalList != null)
		{
			eTacticalList.SetDisp(false);
		}
		if(eSubMenu != null)
		{
			eSubMenu.Init(m_isActiveClubHouse, m_type, onClickClubHouseBtn);
		}
		if(eDragObj != null)
		{
			eDragObj.SetClubHouseMode(false);
		}
	}
	//-------------------------------------------------------
	// ステータスコストチェンジボタンがクリックされた時の呼び出し
	//-------------------------------------------------------
	public void OnClickChangeStatusBtn()
	{
		Sound.PlayDecideSE();

		// NextView advances the panel view. The Type and Status views switch the view buttons, and
		// any other view leaves them as they are.
		PlayerPanel.View next   = PlayerPanel.NextView();
		if(next == PlayerPanel.View.Type)
		{
			SetChangeViewBtn(false);
		}
		else if(next == PlayerPanel.View.Status)
		{
			SetChangeViewBtn(true);
		}
	}
	//-------------------------------------------------------
	// 相手選手一覧ボタンがクリックされた時の呼び出し
	//-------------------------------------------------------
	public void OnClickChangeOpposeBtn()
	{
		// The sound plays even when the click is ignored. The panel move check comes before the
		// lock, so no lock is taken during an animation.
		Sound.PlayDecideSE();

		// パネル移動中は動かない
		if(m_isPanelMove)
		{
			return;
		}

		if (!ButtonExclusiveControl.GetInstance().Lock( ButtonExclusiveControl.Layer.Global ))
		{
			return; 
		}

		if(eReserveList != null) { eReserveList.SetActive(false); }

		if(eTacticalList != null)
		{
			eTacticalList.SetDisp(false);
		}
		if(eSubMenu != null)
		{
			eSubMenu.Exit();
		}
		if(eDragObj != null)
		{
			eDragObj.SetClubHouseMode(false);
		}
		if(e_SelectRoleWindow != null)
		{
			e_SelectRoleWindow.Exit();
		}

		// フォーメーション一覧を強制的に閉じる
		if(e_FormartionBtn != null && e_FormartionBtn.eList != null) {
			e_FormartionBtn.eList.QuitFormationList();		// フォーメーション一覧を閉じる(エフェクト付き)
		}

		// Toggles between the player and opposing teams. ResetPanelPosition then uses the new
		// mNowShowing, and InitFieldPanel's SetFormation ends in OnMoveEnded, which releases the
		// lock taken above.
		TeamManager mgr         = TeamManager.mInstance;
		Team showing            = mgr.mNowShowing;
		if(showing == mgr.mPlayerTeam)
		{
			changeTeamLayout(mgr.mOpposingTeam);
		}
		else
		{
			changeTeamLayout(mgr.mPlayerTeam);
		}

		ResetPanelPosition();
		StartCoroutine(InitFieldPanel(mgr.mNowShowing, true));
	}

	//-------------------------------------------------------
	// 戦術ボタンがクリックされた時の呼び出し
	//-------------------------------------------------------
	public void OnClickStartMemberBtn()
	{
		Sound.PlayDecideSE();

		clickStartMemberBtn();
	}

	//-------------------------------------------------------
	//-------------------------------------------------------
	private void clickStartMemberBtn()
	{
		// Returns to the tactics view: the reserve list and sub windows close, dragging leaves
		// club house mode, and the role text on the field is shown.
		if(eReserveList != null) { eReserveList.SetActive(false); }

		if(eTacticalList != null)
		{
			eTacticalList.SetDisp(true);
		}
		if(eSubMenu != null)
		{
			eSubMenu.Exit();
		}
		if(eDragObj != null)
		{
			eDragObj.SetClubHouseMode(false);
		}
		if(e_SelectRoleWindow != null)
		{
			e_SelectRoleWindow.Exit();
		}

		//ポジション要素を可視化
		if(m_field != null)
		{
			m_field.SetShowRoleText(true);
		}
	}
	//-------------------------------------------------------
	// リザーブメンバー一覧ボタンがクリックされた時の呼び出し
	//-------------------------------------------------------
	public void OnClickReserveBtn()
	{
		Sound.PlayDecideSE();

		// The list is built even at half time, but it is only shown outside half time.
		createReserveList();

		if(!m_isHalf)
		{
			if(eReserveList != null) { eReserveList.SetActive(true); }

			if(eTacticalList != null)
			{
				eTacticalList.SetDisp(false);
			}
		}

		return;
	}
	//-------------------------------------------------------
	// ソートボタンがクリックされた時の呼び出し
	//-------------------------------------------------------
	public void OnClickSortBtn()
	{
		StartCoroutine(ClickSortBtn());
	}
	//-------------------------------------------------------
	//-------------------------------------------------------
	IEnumerator ClickSortBtn()
	{
		// Turns on the loading circle and yields one frame before creating the sort manager.
		GameStateManager gsm = GameStateManager.GetInstance();

		// ローディングエフェクトON
		gsm.SetLoadingCircle(true, true);

         yield return 0;

		PlayerSort.SortManager mgr    = PlayerSort.SortManager.InstantiateSort();
		mgr.Init(mSortSetting
			, delegate(PlayerSort.SettingData _data)
			{
				// A null result leaves the settings unchanged. A non-null result is copied into
				// mSortSetting, saved, and used to re-sort, recount and scroll the reserve list
				// back to its start.
				if(_data != null)
				{
					// ソート保存
					mSortSetting.CopyFrom(_data);
					SaveDataManager.Data.m_PlayerSortSettingFormation.CopyFrom(mSortSetting);
					SaveDataManager.Save();

					// ソートリストに組み込む
					List<GameObject> listp		= GetSortList();
					m_reserve.SetSortList(listp.ToArray());
					m_reserve.SetMemberNum(getFilterCount(listp), mSortSetting.IsFiltering());
					m_reserve.ResetScrollPosition();
					m_reserve.UpdateSortFiltering(mSortSetting.IsFiltering());
				}
				// The sort manager object is destroyed whether or not settings came back.
				Destroy(mgr.gameObject);
			});

		yield return 0;
	}
	//-------------------------------------------------------
	// リザーブメンバーを返す
	//-------------------------------------------------------
	private List<GameObject> GetSortList()
	{
		// Builds the reserve order from TeamManager using the current sort settings.
		List<GameObject> listp          = TeamManager.mInstance.Sort(mSortSetting, true);
		return listp;
	}
	//-------------------------------------------------------
	//-------------------------------------------------------
	private int getFilterCount(List<GameObject> _list)
	{
		// Returns 10 + bench count + 1 + list length. For example, a bench of 5 and 12 listed
		// gives 28, and a null list gives 16.
		int bench_num                   = m_bench.GetBenchNum();
		int count                       = 10 + bench_num + 1;
		if(_list != null)
		{
			count                       += _list.Count;
		}
		return count;
	}
	//-------------------------------------------------------
	// 戦術スキルのボタンが押されたら呼ばれるコールバック
	//-------------------------------------------------------
	public void OnClickTacticsSkillViewBtn()
	{
		Sound.PlayDecideSE();

		// Creates the window on first use. Marking the list as verified makes Update hide the
		// button effect on the next frame.
		if(eTacticsSkillWindow == null) {
			eTacticsSkillWindow = TacticsSkillWindow.CreateWindow();
		}

		eTacticsSkillWindow.Open(TeamManager.mInstance.mNowShowing);

		// 戦術スキルボタン選択時、未チェック戦術スキルチップセットをチェック済みに更新する
		TeamManager.mInstance.mNowShowing.IsVerifiedEditTacticsSkillList = true;
	}
}
}
