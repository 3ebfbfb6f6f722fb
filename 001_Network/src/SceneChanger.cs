/*
 * Drives all scene transitions for the game through one persistent singleton that loads Unity
 * scenes additively by build index and tracks each one in a SceneObject slot. The SceneName enum,
 * the SCENE_NAME_TBL strings and the build indices are used interchangeably, so their order must
 * match. A transition runs in stages: SceneChange starts sceneLoadChange, which fades out,
 * deactivates every active scene and waits for the target to load, then hands over to
 * sceneChangeProc, which activates the target, records history and decides whether the outgoing
 * scene is deleted or kept. A scene counts as loaded only after its SceneBase registers itself
 * through SetSceneObject. The m_isSceneChanging flag makes transitions run strictly one at a time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SceneChanger : MonoBehaviour
{
	/// <summary>
	/// Each value is both the index into m_sceneObject and SCENE_NAME_TBL and the build index
	/// passed to SceneManager, so inserting or reordering a member shifts every later scene.
	/// </summary>
	public enum SceneName : int
	{
		/// <summary>
		/// Returned by SceneNameIndexOf and PrevSceneName when nothing matches; being -1, it must
		/// never be used to index the tables.
		/// </summary>
		INVALID = -1,

		APP_ROOT = 0,
		TITLE = 1,
		TOP = 2,
		CUP = 3,
		FRIENDLY_MATCH = 4,
		DAILY_TRAINING = 5,
		COACHING = 6,
		STUDY_ABROAD = 7,
		FORMATION = 8,
		STOCKYARD = 9,
		PLAYER_SELL_LIST = 10,
		PLAYER_LIST = 11,
		SCOUT = 12,
		ITEM_SHOP = 13,
		MEDAL_TRADE = 14,

		FRIEND = 15,
		INVITE = 16,
		TRADE = 17,

		OTHERS = 18,

		JUST_MEET = 19,
		FREE_KICK = 20,
		HARD_CHASER = 21,

		CAREER = 22,
		LEAGUE_SITUATION = 23,

		// リーグレイド
		CAREER_RAID = 24,
		LEAGUE_RESULT = 25,
		LEAGUE_RANKING = 26,

		ADVERTISE01 = 27,
		ADVERTISE02 = 28,
		ADVERTISE03 = 29,
		ADVERTISE04 = 30,
		ADVERTISE05 = 31,
		ADVERTISE06 = 32,
		ADVERTISE07 = 33,

		MATCH = 34,

		/// <summary>
		/// From here the values are implicit, so CTOC_THROUGH is 36 and each following member is
		/// one more than the previous.
		/// </summary>
		CTOC_COUNTER = 35,
		CTOC_THROUGH,
		CTOC_DRIBBLE,
		CTOC_MIDDLE,
		CTOC_POSTPLAY,

		LTOC_CROSS,
		LTOC_CROSS_BACKPASS,
		LTOC_EARLYCROSS,
		LTOL_SHORTPASS,
		CTOL_ONETWO,
		CTOL_POSTPLAY,
		LTOC_CUTINDRIBBLE,
		LTOC_CUTINSHOT,
		LTOL_SIDEBACKATTACK,

		R_CORNERKICK,
		R_SHORTCORNER,

		LTOR_FARSIDE_VOLLEY,
		LTOC_GROUNDER_CROSS,
		LTOC_VOLLEY,
		LTOL_ONETWOTHREE,
		CTOL_TWOTOP_COUNTER,
		LTOC_TIKITAKA,
		LTOC_DECOY,
		RTOC_FOUR_PLAYERS_COUNTER,
		LTOR_SIDE_CHANGE_ATTACK,

		L_FREEKICK,
		SHORTRANGE_FREEKICK,
		PENALTYKICK,
		L_INDIRECT_FREEKICK,
		FOUL,
		FOULNEARPENALTYAREA,

		RESULT_DRAW,
		RESULT_LOSE,
		RESULT_WIN,

		// パフォーマンス
		PERFORMANCE_COLLECTBALL,
		PERFORMANCE_HEAD_SLIDING,
		PERFORMANCE_KNEE_SLIDING,
		PERFORMANCE_OVERLAP,
		PERFORMANCE_VICTORY_POSE,

		USER_BOX,
		ITEM,
		RENTAL_PLAYER,

		INITIAL_REGISTRATION,

		CHAMPIONSHIP_CONTROLLER,
		CHAMPIONSHIP_00,
		CHAMPIONSHIP_01,

		LOGIN_BONUS,

		SCOUT_DIRECTOR_CONTROLLER,
		SCOUT_DIRECTOR_A,
		SCOUT_DIRECTOR_B_01_01,
		SCOUT_DIRECTOR_B_01_02,
		SCOUT_DIRECTOR_B_01_03,
		SCOUT_DIRECTOR_B_01_04,
		SCOUT_DIRECTOR_B_02_01,
		SCOUT_DIRECTOR_C_01_01,
		SCOUT_DIRECTOR_C_02_01,
		SCOUT_DIRECTOR_2D, // 8/24 シナリオ演出暫定対応

		ADVERTISE_2D,

		RETURN_TO_TITLE,

		// ギルド
		UNION, // ギルド
		UNION_CUP_TOP_MENU, // ギルドカップトップメニュー
		UNION_CUP_USER_MENU, // ギルドカップユーザーメニュー
		UNION_CUP_REWARD, // ギルドカップ報酬受け取り

		EXCHANGE_TICKETS, // チケット交換所

		//アリーナ
		ARENA_LEAGUE,			// アリーナリーグ
		ARENA_OPPONENT_LIST,	// 対戦相手リスト
		ARENA_RANKING,			// ランキング
		ARENA_REWARD,			// 報酬
		ARENA_SCOUT,			// スカウト
		ARENA_MATCH_HISTORY,	// 対戦履歴

		CAREER_BLANK,	// 白くしたい時に使用

		// オープニングデモ
		OPENING_DEMO_00,
		OPENING_DEMO_01,
		OPENING_DEMO_02A,
		OPENING_DEMO_02B,
		OPENING_DEMO_03,
		OPENING_DEMO_04,
		OPENING_DEMO_05,

		// ギルド（旧）
		GUILD,
		GUILD_EVENT,

		_TERM,	// SCENE_NAME_MAX定数の代替え

		// 起動シーン（AppRoot）とタイトル側の範囲の終わり（Title）の別名
		GAME_BOOTSTRAP = APP_ROOT,
		SANDBOX = TITLE,
	}
	/// <summary>
	/// Size of m_sceneObject and the loop bound over all scenes; it equals the number of members
	/// before _TERM.
	/// </summary>
	private static readonly int SCENE_NAME_MAX = (int)SceneName._TERM;
	/// <summary>
	/// Indexed by the enum value, so entry n is the scene string for SceneName n; for example index
	/// 2 is "Top", which SceneNameIndexOf maps back to TOP.
	/// </summary>
	private static readonly string[] SCENE_NAME_TBL =
	{
		"AppRoot",
		"Title",
		"Top",
		"Cup",
		"FriendlyMatch",
		"DailyTraining",
		"Coaching",
		"StudyAbroad",
		"Formation",
		"Stockyard",
		"PlayerSellList",
		"PlayerList",
		"Scout",
		"ItemShop",
		"MedalTrade",
		"Friend",
		"Invite",
		"Trade",
		"Others",
		"JustMeet",
		"FreeKick",
		"HardChaser",
		"Career",
		"LeagueSituation",
		// リーグレイド
		"CareerRaid",
		"LeagueResult",
		"LeagueRanking",
		"AdvertiseScene01",
		"AdvertiseScene02",
		"AdvertiseScene03",
		"AdvertiseScene04",
		"AdvertiseScene05",
		"AdvertiseScene06",
		"AdvertiseScene07",
		"Match",
		"CtoC_Counter",
		"CtoC_Through",
		"CtoC_Dribble",
		"CtoC_Middle",
		"CtoC_PostPlay",
		"LtoC_Cross",
		"LtoC_Cross_backpass",
		"LtoC_EarlyCross",
		"LtoL_ShortPass",
		"CtoL_OneTwo",
		"CtoL_PostPlay",
		"LtoC_CutInDribble",
		"LtoC_CutInShot",
		"LtoL_SideBackAttack",
		"R_CornerKick",
		"R_ShortCorner",
		"LtoR_FarSideVolley",
		"LtoC_GrounderCross",
		"LtoC_Volley",
		"LtoL_OneTwoThree",
		"CtoL_TwoTopCounter",
		"LtoC_TikiTaka",
		"LtoC_Decoy",
		"RtoC_FourPlayersCounter",
		"LtoR_SideChangeAttack",
		"L_FreeKick",
		"ShortRange_FreeKick",
		"PenaltyKick",
		"L_IndirectFreeKick",
		"Foul",
		"FoulNearPenaltyArea",
		"Result_Draw",
		"Result_Lose",
		"Result_Win",
		// パフォーマンス
		"PerformanceCollectBalls",
		"PerformanceHeadSliding",
		"PerformanceKneeSliding",
		"PerformanceOverlap",
		"PerformanceVictoryPose",
		"UserBox",
		"Item",
		"FriendRental",
		"InitialRegistration",
		"ChampionshipController",
		"Championship_00",
		"Championship_01",
		"LoginBonus",
		"ScoutDirectorController",
		"ScoutDirectorPartA",
		"ScoutDirectorPartB_01_01",
		"ScoutDirectorPartB_01_02",
		"ScoutDirectorPartB_01_03",
		"ScoutDirectorPartB_01_04",
		"ScoutDirectorPartB_02_01",
		"ScoutDirectorPartC_01_01",
		"ScoutDirectorPartC_02_01",
		"ScoutDirector2D",
		"Advertise2DScene",
		"ReturnToTitle",
		"Guild",
		"GuildCupTopMenu",
		"GuildCupUserMenu",
		"GuildCupReward",
		"ExchangeTickets",
		"ArenaLeague",
		"ArenaOpponentList",
		"ArenaRanking",
		"ArenaReward",
		"ArenaScout",
		"ArenaMatchHistory",
		"CareerBlank",
		"OpeningDemo00",
		"OpeningDemo01",
		"OpeningDemo02A",
		"OpeningDemo02B",
		"OpeningDemo03",
		"OpeningDemo04",
		"OpeningDemo05",
		"GuildScene",
		"GuildEvent",
	};

	/// シーン用のテーブル
	private SceneObject[] m_sceneObject = new SceneObject[SCENE_NAME_MAX];

	/// シーン情報
	private class SceneObject
	{
		/// <summary>
		/// Starts every slot in the unloaded state by going through Reset.
		/// </summary>
		public SceneObject()
		{
			Reset();
		}
		/// <summary>
		/// Set by loadLevelProcess and read by LoadingProgress; it stays null until a load has
		/// started.
		/// </summary>
		public AsyncOperation Async		{ get; set; }	// ロード用
		public bool IsLoading			{ get; set; }	// ロード中はtrue
		public bool IsLoadingCancel		{ get; set; }	// ロード中がキャンセルされたか
		public SceneBase SceneBase		{ get; set; }
		public bool IsLoaded			{ get; set; }

		/// <summary>
		/// Returns the slot to its unloaded state; DeleteScene calls it after destroying the scene
		/// so a later SceneLoad can start afresh.
		/// </summary>
		public void Reset()
		{
			Async = null;
			IsLoading = false;
			SceneBase = null;
			IsLoaded = false;
			IsLoadingCancel = false;
		}

		/// <summary>
		/// True only while a load is running and Unity reports at least LOAD_END_PROGRESS; before
		/// the load starts, or once IsLoading has been cleared, it is false.
		/// </summary>
		public bool IsLoadSceneEnd()
		{
			if (!IsLoading)
			{
				return false;
			}

			if (Async != null)
			{
				if( Async.progress >= LOAD_END_PROGRESS )
				{
					return true;
				}
			}
			return false;
		}
	}

	// Asyncの「Loading」と「Loaded」はこのprogress値で区別される。
	// (progressが0.9でLoading、1.0でLoaded)
	// Loadedになるまではシーン遷移（アクティベート）してはいけない。
	private static readonly float LOAD_END_PROGRESS = 0.9f;

	/// <summary>
	/// Capacity of m_keepSceneList; adding a fifth kept scene deletes the oldest one.
	/// </summary>
	private static readonly int KEEP_SCENE_LIST_NUM = 4;

	//削除してはいけないシーン名
	public readonly SceneName[] m_NotDeleteSceneNameTBL =
	{
		SceneName.TOP,
		SceneName.TITLE,
		SceneName.FORMATION,
		SceneName.CTOC_COUNTER,
		SceneName.CTOC_THROUGH,
		SceneName.CTOC_DRIBBLE,
		SceneName.CTOC_MIDDLE,
		SceneName.CTOC_POSTPLAY,
		SceneName.LTOC_CROSS,
		SceneName.LTOC_CROSS_BACKPASS,
		SceneName.LTOC_EARLYCROSS,
		SceneName.LTOL_SHORTPASS,
		SceneName.CTOL_ONETWO,
		SceneName.CTOL_POSTPLAY,
		SceneName.LTOC_CUTINDRIBBLE,
		SceneName.LTOC_CUTINSHOT,
		SceneName.LTOL_SIDEBACKATTACK,
		SceneName.R_CORNERKICK,
		SceneName.R_SHORTCORNER,
		SceneName.LTOR_FARSIDE_VOLLEY,
		SceneName.LTOC_GROUNDER_CROSS,
		SceneName.LTOC_VOLLEY,
		SceneName.LTOL_ONETWOTHREE,
		SceneName.CTOL_TWOTOP_COUNTER,
		SceneName.LTOC_TIKITAKA,
		SceneName.LTOC_DECOY,
		SceneName.RTOC_FOUR_PLAYERS_COUNTER,
		SceneName.LTOR_SIDE_CHANGE_ATTACK,
		SceneName.L_FREEKICK,
		SceneName.SHORTRANGE_FREEKICK,
		SceneName.PENALTYKICK,
		SceneName.L_INDIRECT_FREEKICK,
		SceneName.FOUL,
		SceneName.FOULNEARPENALTYAREA,
		SceneName.RESULT_DRAW,
		SceneName.RESULT_LOSE,
		SceneName.RESULT_WIN,
		SceneName.PERFORMANCE_COLLECTBALL,
		SceneName.PERFORMANCE_HEAD_SLIDING,
		SceneName.PERFORMANCE_KNEE_SLIDING,
		SceneName.PERFORMANCE_OVERLAP,
		SceneName.PERFORMANCE_VICTORY_POSE,
		SceneName.SCOUT_DIRECTOR_CONTROLLER,
		SceneName.SCOUT_DIRECTOR_A,
		SceneName.SCOUT_DIRECTOR_B_01_01,
		SceneName.SCOUT_DIRECTOR_B_01_02,
		SceneName.SCOUT_DIRECTOR_B_01_03,
		SceneName.SCOUT_DIRECTOR_B_01_04,
		SceneName.SCOUT_DIRECTOR_B_02_01,
		SceneName.SCOUT_DIRECTOR_C_01_01,
		SceneName.SCOUT_DIRECTOR_C_02_01,
		SceneName.SCOUT_DIRECTOR_2D,

	};
	//キープするシーンのリスト
	private List<SceneName> m_keepSceneList = new List<SceneName>();

	//削除してもいいシーン
	public readonly SceneName[] DeletePermitScene =
	{
		SceneName.RETURN_TO_TITLE,
		SceneName.FRIENDLY_MATCH,
		SceneName.DAILY_TRAINING,
		SceneName.COACHING,
		SceneName.STUDY_ABROAD,
		SceneName.STOCKYARD,
		SceneName.PLAYER_SELL_LIST,
		SceneName.PLAYER_LIST,
		SceneName.ITEM_SHOP,
		SceneName.MEDAL_TRADE,
		SceneName.UNION,
		SceneName.UNION_CUP_TOP_MENU,
		SceneName.UNION_CUP_USER_MENU,
		SceneName.UNION_CUP_REWARD,
		SceneName.FRIEND,
		SceneName.INVITE,
		SceneName.TRADE,
		SceneName.OTHERS,
		SceneName.EXCHANGE_TICKETS,
		SceneName.JUST_MEET,
		SceneName.FREE_KICK,
		SceneName.HARD_CHASER,
		SceneName.CAREER,
		SceneName.LEAGUE_SITUATION,
		SceneName.CAREER_RAID,
		SceneName.LEAGUE_RESULT,
		SceneName.LEAGUE_RANKING,
		SceneName.USER_BOX,
		SceneName.ITEM,
		SceneName.RENTAL_PLAYER,
		SceneName.INITIAL_REGISTRATION,
		SceneName.CHAMPIONSHIP_CONTROLLER,
		SceneName.CHAMPIONSHIP_00,
		SceneName.CHAMPIONSHIP_01,
		SceneName.LOGIN_BONUS,
		SceneName.ARENA_LEAGUE,
		SceneName.ARENA_OPPONENT_LIST,
		SceneName.ARENA_RANKING,
		SceneName.ARENA_REWARD,
		SceneName.ARENA_SCOUT,
		SceneName.ARENA_MATCH_HISTORY,
		SceneName.CAREER_BLANK,
	};

	//削除したら禁止のシーン
	public readonly SceneName[] DeleteForbidScene =
	{
		SceneName.SCOUT,
		SceneName.MATCH,
		SceneName.CUP,
	};

	//削除したら許可する次のシーン
	public readonly SceneName[] DeletePermitNextScene =
	{
		SceneName.SCOUT,
		SceneName.CUP,
		SceneName.TOP,
		SceneName.TITLE,
	};

	/// <summary>
	/// Holds the outgoing scene until sceneChangeProc overwrites it, so IsDeleteScene and the
	/// history both see the previous scene.
	/// </summary>
	SceneName m_nowScene;               // 現在のシーン


	/// 遷移シーン保持用
	private bool m_isSceneChanging;
	/// <summary>
	/// Capacity of the back-history; once ten entries exist the oldest is dropped before a new one
	/// is appended.
	/// </summary>
	private static readonly int PREV_SCENE_LIST_NUM = 10;

	/// <summary>
	/// Back-history of scenes left through SceneChange with is_prev_set; the last element is the
	/// most recent.
	/// </summary>
	private List<SceneName> m_prevSceneList = new List<SceneName>(PREV_SCENE_LIST_NUM);



	/// <summary>
	/// SceneReset starts here, so APP_ROOT and TITLE are never deleted by it.
	/// </summary>
	readonly SceneName REMOVE_SCENE_START = SceneName.TOP;

	/// <summary>
	/// シーン削除処理
	/// </summary>
	public void SceneReset()
	{
		//TOPシーンから削除する
		for (SceneName i = REMOVE_SCENE_START; i < SceneName._TERM; i++)
		{
			// GetScene returns null when no SceneBase is registered, so only scenes that finished
			// registering are deleted here.
			if (GetScene(i))
			{
				DeleteScene(i);
			}
		}

		// シーンチェンジ初期化
		Initialize();
	}


	/// <summary>
	/// キープシーンリスト初期化処理
	/// </summary>
	public void KeepSceneInit()
	{
		m_keepSceneList.Clear();
	}

	/// <summary>
	/// キープするシーンを登録する
	/// </summary>
	/// <param name="_scenename">キープするシーン名</param>
	public void KeepSceneCheck(SceneName _scenename)
	{
		//削除してはいけないシーンだった場合
		foreach(SceneName noDeleteScenename in m_NotDeleteSceneNameTBL) {
			// Scenes in this table are never added to the keep list and therefore never evicted by
			// it.
			if ( noDeleteScenename == _scenename ) {
				return;
			}
		}

		//同じキーシーンを検索
		int hitNum = 0;
		// Searches for an existing entry so a repeated scene moves to the end instead of appearing
		// twice, giving least-recently-used order.
		foreach (SceneName keepSceneItem in m_keepSceneList)
		{

			//ヒットしたら要素の最後ずらす
			if (keepSceneItem == _scenename)
			{
				//要素を一番最後に持っていく
				m_keepSceneList.RemoveAt(hitNum);
				// The break leaves the loop right after RemoveAt; continuing the enumeration over
				// the changed list would throw.
				break;
			}

			hitNum++;
		}

		// リストが上限になったら、先頭から削除
		if (m_keepSceneList.Count >= KEEP_SCENE_LIST_NUM)
		{
			// Evicts the oldest entry; for example with [A,B,C,D] and a new E, A is deleted and
			// the list becomes [B,C,D,E], while re-adding B to [A,B,C,D] gives [A,C,D,B] with
			// nothing deleted.
			SceneName delScene = m_keepSceneList[0];
			DeleteScene(delScene);
			m_keepSceneList.RemoveAt(0);
		}

		// The scene always ends up last, as the most recently used.
		m_keepSceneList.Add(_scenename);

		return;
	}

	/// <summary>
	/// キープするシーンリストをすべてクリアする
	/// </summary>
	public void KeepSceneClear()
	{
		// Deletes the kept scenes oldest first until the list is empty.
		while( m_keepSceneList.Count != 0 )
		{
			// 先頭から削除
			SceneName delScene = m_keepSceneList[0];
			DeleteScene( delScene );
			m_keepSceneList.RemoveAt(0);
		}
	}

	//ポジションをリセットするシーンのテーブル
	public readonly SceneName[] m_ResetPositionSceneNameTBL =
	{
		SceneName.TOP,
		SceneName.CUP,
		SceneName.FRIENDLY_MATCH,
		SceneName.DAILY_TRAINING,
		SceneName.COACHING,
		SceneName.STUDY_ABROAD,
		SceneName.FORMATION,
		SceneName.STOCKYARD,
		SceneName.PLAYER_SELL_LIST,
		SceneName.PLAYER_LIST,
		SceneName.SCOUT,
		SceneName.ITEM_SHOP,
		SceneName.MEDAL_TRADE,
		SceneName.FRIEND,
		SceneName.INVITE,
		SceneName.TRADE,
		SceneName.OTHERS,
		SceneName.CAREER,
		SceneName.LEAGUE_SITUATION,
		SceneName.CAREER_RAID,
		SceneName.LEAGUE_RESULT,
		SceneName.LEAGUE_RANKING,
		SceneName.USER_BOX,
		SceneName.ITEM,
		SceneName.RENTAL_PLAYER,
		SceneName.LOGIN_BONUS,
		SceneName.ADVERTISE_2D,
		SceneName.RETURN_TO_TITLE,
		SceneName.UNION,
		SceneName.UNION_CUP_TOP_MENU,
		SceneName.UNION_CUP_USER_MENU,
		SceneName.UNION_CUP_REWARD,
		SceneName.ARENA_LEAGUE,
		SceneName.ARENA_OPPONENT_LIST,
		SceneName.ARENA_RANKING,
		SceneName.ARENA_REWARD,
		SceneName.ARENA_SCOUT,
		SceneName.ARENA_MATCH_HISTORY,
	};

	/// <summary>
	/// プレイヤーオブジェクトリセット
	/// </summary>
	public void ResetPositionPlayerObject()
	{
		// Only the current scene is checked, so this must run after m_nowScene has been updated,
		// as sceneChangeProc does.
		foreach(SceneName sceneName in m_ResetPositionSceneNameTBL ) {
			if ( sceneName == m_nowScene ) {
				TeamManager.mInstance.ReadyForNormalScene();
				break;
			}
		}
	}


	/// <summary>
	/// インスタンス
	/// </summary>
	public static SceneChanger Instance
	{
		get
		{
			// Created lazily on first access; AddComponent runs Awake at once, so the scene slots
			// are filled before the instance is returned.
			if (s_instance == null)
			{
				s_instanceObject = new GameObject("SceneChangerObject");
				s_instance = s_instanceObject.AddComponent<SceneChanger>();
				CommonObject.Instance.Attach(s_instanceObject);
				// Keeps the holder object alive when a scene is loaded non-additively, so the
				// slots and history persist.
				DontDestroyOnLoad(s_instanceObject);
			}
			return s_instance;
		}
	}

	// 画面描画関連修正 ---------->

	public static bool IsInstance
	{
		get
		{
			return s_instance != null;
		}
	}

	// 画面描画関連修正 <----------

	/// <summary>
	/// シーンチェンジ初期化
	/// </summary>
	public void Initialize()
	{
		// Clears the back-history and keep list without deleting the scenes in them; SceneReset
		// deletes those before calling this.
		m_prevSceneList.Clear();

		// キープシーン初期化
		KeepSceneInit();

		// The active scene's build index is cast straight to SceneName, relying on the enum
		// matching the build order.
		m_nowScene = (SceneName)SceneManager.GetActiveScene().buildIndex;
	}

	private static SceneChanger s_instance = null;
	private static GameObject s_instanceObject = null;


	void Awake()
	{
		m_nowScene = (SceneName)SceneManager.GetActiveScene().buildIndex;

		// Every slot gets an object, so later lookups by a valid enum value never find null.
		for (int i = 0; i < SCENE_NAME_MAX; i++)
		{
			m_sceneObject[i] = new SceneObject();
		}
	}

	void Start()
	{

	}

	/// <summary>
	/// Sceneの文字列からシーン名へ変換する
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public SceneName SceneNameIndexOf(string name)
	{
		// Linear, exact and case-sensitive match against SCENE_NAME_TBL; a string not in the table
		// yields INVALID.
		for (int i = 0; i < SCENE_NAME_MAX; i++)
		{
			if( SCENE_NAME_TBL[i] == name )
			{
				return (SceneName)i;
			}
		}
		return SceneName.INVALID;
	}

	/// <summary>
	/// シーンをロード開始（非アクティブ状態で）
	/// </summary>
	/// <param name="name">シーン名</param>
	/// <returns>ロードを開始したか</returns>
	public bool SceneLoad(SceneName name)
	{
		// Rejects INVALID, APP_ROOT and anything at or beyond _TERM, so the root scene is never
		// loaded additively here.
		if (name >= SceneName._TERM || name <= SceneName.APP_ROOT)
		{
			return false;
		}
		SceneObject sceneObject = m_sceneObject[(int)name];

		if( sceneObject == null ) {
			return false;
		}
		if( sceneObject.IsLoading ) 
		{
			// 既にロード中
			return false;
		}
		if( sceneObject.IsLoaded )
		{
			// 既にロード済
			return false;
		}
		// シーン存在の確認
		if (sceneObject.SceneBase)
		{
			// A SceneBase already registered means the scene exists, so the slot is marked loaded
			// without starting another load.
			sceneObject.IsLoading = false;
			sceneObject.IsLoaded = true;

			// 既に存在
			return false;
		}

		// IsLoading is set before the coroutine starts, so a second call in the same frame is
		// rejected.
		sceneObject.IsLoading = true;
		StartCoroutine(loadLevelProcess(name));
		return true;
	}
	/// <summary>
	/// Loads one scene additively, then waits until its SceneBase registers or the load is
	/// cancelled, and only then marks the slot loaded.
	/// </summary>
	private System.Collections.IEnumerator loadLevelProcess(SceneName name)
	{
		SceneObject sceneObject = m_sceneObject[(int)name];
		sceneObject.Async = SceneManager.LoadSceneAsync((int)name, LoadSceneMode.Additive);
		// Activation is held back so Unity stops at progress 0.9; it is released on the first
		// frame that reaches LOAD_END_PROGRESS so isDone can become true.
		sceneObject.Async.allowSceneActivation = false;

		while (!sceneObject.Async.isDone )
		{
			if (sceneObject.Async.progress >= LOAD_END_PROGRESS)
			{
				sceneObject.Async.allowSceneActivation = true;
			}

			yield return null;
		}

		// シーンオブジェクトが登録されるか、キャンセルされるまで待つ
		while( sceneObject.SceneBase == null && !sceneObject.IsLoadingCancel ) {
			yield return null;
		}

		// Loaded is set even on cancel, so waiters such as sceneLoadChange stop waiting.
		sceneObject.IsLoading = false;
		sceneObject.IsLoaded = true;
		// A cancel requested during loading is applied only here, after the scene finished,
		// through DeleteScene.
		if( sceneObject.IsLoadingCancel) {
			// 処理中にキャンセルされたら、シーンを削除しておく
			DeleteScene(name);
		}
		yield return sceneObject.Async;
	}

	//  シーンアクティブ設定
	//  シーンのロードは済んでいる
	public void SceneSetActive(SceneName name, bool active)
	{
		SceneObject sceneObject = m_sceneObject[ (int)name];
		// Does nothing for a scene that has not finished loading.
		if (sceneObject.IsLoaded)
		{
			sceneObject.SceneBase.ActivateScene(active, false);
		}
	}

	/// <summary>
	/// シーン遷移
	/// </summary>
	/// <param name="name">シーン名</param>
	/// <param name="is_prev_set">前のシーンへの遷移用の引数か</param>
	/// <param name="fade_out_time">フェードアウト設定</param>
	/// <param name="fade_in_time">フェードイン設定</param>
	/// <returns>遷移が開始できたか</returns>
	public bool SceneChange(SceneName name, bool is_prev_set, float fade_out_time, float fade_in_time, bool _is_fade = true)
	{
		// While a transition is running, further requests are refused rather than queued.
		if (m_isSceneChanging)
		{
			// 遷移中
			return false;
		}

		// The frame rate is applied before the checks below, so it changes even when the request
		// is then refused.
		GameCommonManager.SetFrameRateScene(name);

		// When the database check has failed, only TITLE and RETURN_TO_TITLE are accepted.
		if (DataBaseCheck.IsFailed())
		{
			switch (name)
			{
				case SceneName.TITLE:
				case SceneName.RETURN_TO_TITLE:
					break;
				default:
					return false;	//成功させない
			}
		}

		// Cleared only at the end of sceneChangeProc.
		m_isSceneChanging = true;
		StartCoroutine(sceneLoadChange(name, is_prev_set, fade_out_time, fade_in_time, _is_fade));
		return true;
	}
	/// <summary>
	/// Uses 0.25 second fades in both directions with fading on.
	/// </summary>
	public bool SceneChange(SceneName name, bool is_prev_set = true)
	{

		return SceneChange(name, is_prev_set, 0.25f, 0.25f, true);
	}

	public bool IsSceneChanging
	{
		get { return m_isSceneChanging; }
	}

	/// <summary>
	/// Runs the loading and fade-out half of a transition; the target's load proceeds during the
	/// fade.
	/// </summary>
	private System.Collections.IEnumerator sceneLoadChange(SceneName name, bool is_prev_set, float fade_out_time, float fade_in_time, bool _is_fade = true)
	{
		SceneObject sceneObject = m_sceneObject[(int)name];

		// Brings the flags in line when the scene is already registered, so SceneLoad below is
		// skipped.
		if (sceneObject.SceneBase) {
			sceneObject.IsLoading = false;
			sceneObject.IsLoaded = true;
		}

		if (!sceneObject.IsLoaded && !sceneObject.IsLoading) {
			SceneLoad(name);
		}

		if( _is_fade )
		{
			// With _is_fade false no fade is started and the wait below ends as soon as the Fader
			// reports no fade.
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, fade_out_time, false);
		}

		// フェードアウト終了待ち
		while( Fader.Instance.IsFade() ) {
			yield return null;
		}

		// Every active registered scene is deactivated, including the target if it was active;
		// sceneChangeProc activates it again.
		for( int i = 0; i < SCENE_NAME_MAX; i++ ) {
			if( m_sceneObject[i].SceneBase != null && m_sceneObject[i].SceneBase.IsActiveScene() ) {
				m_sceneObject[i].SceneBase.ActivateScene(false, true);
			}
		}

		// ロード終了待ち
		while( !sceneObject.IsLoaded ) {
			yield return null;
		}
		// Runs as a separate coroutine; this one ends here.
		StartCoroutine(sceneChangeProc(name, is_prev_set, fade_in_time, _is_fade));

	}

	/// <summary>
	/// Finishes the transition: activates the target, updates history and current scene, deletes or
	/// keeps the outgoing scene, and fades in.
	/// </summary>
	private System.Collections.IEnumerator sceneChangeProc(SceneName name, bool is_prev_set, float fade_in_time, bool _is_fade = true)
	{
		BackButtonManager mBackButtonManager = BackButtonManager.Instance;

		// Re-entering the current scene while back-button objects are active clears
		// mIsAddBackButton.
		if (name == m_nowScene &&
		    mBackButtonManager.GetActiveObjectCount() > 0)      // アクティブオブジェクトが存在する
		{
			mBackButtonManager.mIsAddBackButton = false;
		}


		SceneObject sceneObject = m_sceneObject[(int)name];
		// SceneBase is non-null here because sceneLoadChange waited for IsLoaded, which
		// loadLevelProcess sets after registration.
		sceneObject.SceneBase.ActivateScene(true, true);

		//初期化待ちがあるシーンかどうか
		while (!sceneObject.SceneBase.InitWaitProc())
		{
			yield return null;
		}

		// 遷移前のシーン保存
		if (is_prev_set && m_nowScene != name)
		{
			// Only a real change with is_prev_set records the outgoing scene; at ten entries the
			// oldest is removed first.
			if (m_prevSceneList.Count >= PREV_SCENE_LIST_NUM)
			{
				// リストが上限ならば、一番古いシーンを削除
				m_prevSceneList.RemoveAt(0);
			}

			m_prevSceneList.Add(m_nowScene);
		}

		// タワーバトルのときだけゲマトロに有効化反映させないようにする
		bool is_tower_battle = (SceneName.MATCH == name);
		// Only a change to MATCH removes the body button of TopScene, and only when that instance
		// exists.
		if( is_tower_battle && TopScene.Instance != null ) {
			TopScene.Instance.RemoveBodyButton();
		}

		// [NEWTOPバグ][スカウト][青い影残り]に対する修正
		// 削除してもいいならシーン削除
		bool is_delete = IsDeleteScene(name, m_nowScene);
		// Example: leaving SCOUT for CAREER deletes SCOUT, because SCOUT is in DeleteForbidScene
		// and CAREER is in DeletePermitScene.
		if (is_delete)
		{
			DeleteScene(m_nowScene);
			m_nowScene = name;
		}
		else
		{
			// シーン削除してはいけないなら削除しない
			m_nowScene = name;
			// Here the new scene, not the outgoing one, enters the keep list, which may evict the
			// oldest kept scene.
			KeepSceneCheck(m_nowScene);
		}
		//シーン切り替わった時にポジションの位置いじるかどうかをはんてい
		ResetPositionPlayerObject();

		bool hideFadeEffectFlag = true;
		// A change to CUP skips the fade-in and its wait, so the transition ends immediately.
		if (name == SceneName.CUP)
		{
			hideFadeEffectFlag = false;
		}

		// 遷移終了直前にガベージコレクトしておく
		Resources.UnloadUnusedAssets();
		// Runs after the old scene may have been deleted, so its assets can be released.
		System.GC.Collect();

		if (hideFadeEffectFlag)//カップ遷移除く
		{
			if (_is_fade)
			{
				Fader.Instance.FadeStart(Fader.Type.FADE_IN, fade_in_time, false);
			}

			// フェードイン終了待ち
			while (Fader.Instance.IsFade())
			{
				yield return null;
			}
		}

		// 遷移終了
		m_isSceneChanging = false;
	}

	/// <summary>
	/// 基本は削除しない
	/// 前のシーンに戻る遷移 ※完成はしているが、利用はしないように
	/// </summary>
	/// <param name="is_prev_set"></param>
	public void GotoPrevScene(bool is_prev_set = true)
	{
		// With no history there is nothing to return to and no transition starts.
		if (m_prevSceneList.Count == 0)
		{
			return;
		}
		// Takes the most recent entry; it is removed below only if SceneChange accepted the
		// request.
		SceneName prev_name = m_prevSceneList[m_prevSceneList.Count - 1];
		// 遷移に成功したら前のシーン記録を削除する(不整合を治す)
		bool is_success = SceneChange(prev_name, is_prev_set);
		if( is_success ) {
			m_prevSceneList.RemoveAt(m_prevSceneList.Count - 1);
		}
	}

	/// <summary>
	/// プロパティ
	/// </summary>
	public SceneName PrevSceneName
	{
		get
		{
			// INVALID signals an empty history.
			if (m_prevSceneList.Count == 0)
			{
				return SceneName.INVALID;
			}
			return m_prevSceneList[m_prevSceneList.Count - 1];
		}
	}


	/// <summary>
	/// シーン識別文字列取得
	/// </summary>
	/// <returns></returns>
	public string GetSceneString(SceneName name)
	{
		// No range check; INVALID (-1) or _TERM and above index outside the table and throw.
		return SCENE_NAME_TBL[(int)name];
	}

	/// <summary>
	/// ロード中か
	/// </summary>
	/// <returns>ロード中はtrue</returns>
	public bool IsLoading(SceneName name)
	{
		return m_sceneObject[(int)name].IsLoading;
	}

	/// <summary>
	/// ロード処理をキャンセルされたか
	/// </summary>
	public bool IsLoadingCancel(SceneName name)
	{
		return m_sceneObject[(int)name].IsLoadingCancel;
	}

	/// <summary>
	/// ロード中にキャンセル
	/// </summary>
	/// <return>ロード中にキャンセルできたか</return>
	public bool LoadingCancel(SceneName name)
	{
		// Only a running load can be cancelled; loadLevelProcess deletes the scene after it
		// finishes.
		if (m_sceneObject[(int)name].IsLoading)
		{
			m_sceneObject[(int)name].IsLoadingCancel = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// ロード進捗状態を取得
	/// </summary>
	/// <return>ロード進捗パーセント（％表示）</return>
	public float LoadingProgress(SceneName name)
	{
		SceneObject sceneObject = m_sceneObject[(int)name];
		if (sceneObject.Async == null)
		{
			return 0.0f;
		}
		// Scales Unity's 0–1 progress to percent, so 0.45 returns 45; it stays near 90 until
		// activation is released.
		return sceneObject.Async.progress * 100.0f;
	}

	/// <summary>
	/// ロード済か
	/// </summary>
	public bool IsLoaded(SceneName name)
	{
		return m_sceneObject[(int)name].IsLoaded;
	}

	/// <summary>
	/// シーンがアクティブか
	/// </summary>
	public bool IsActive(SceneName name)
	{
		SceneObject sceneObject = m_sceneObject[(int)name];

		// An unregistered scene counts as inactive.
		if (sceneObject.SceneBase == null)
		{
			return false;
		}

		return sceneObject.SceneBase.IsActiveScene();
	}

	/// <summary>
	/// シーンオブジェクト設定
	/// </summary>
	/// <param name="name"></param>
	/// <param name="scene"></param>
	public void SetSceneObject(SceneName name, SceneBase scene)
	{
		// A second, different SceneBase for the same slot is reported through Debug.BreakOrThrow;
		// when execution continues, the registered one is kept and the incoming one destroyed.
		if (m_sceneObject[(int)name].SceneBase && m_sceneObject[(int)name].SceneBase != scene)
		{
			Debug.BreakOrThrow("SetSceneObject different SceneBase");
			scene.DestroyScene();
			return;
		}
		// Registration is what ends the wait in loadLevelProcess and makes SceneLoad and
		// sceneLoadChange treat the scene as loaded.
		m_sceneObject[(int)name].SceneBase = scene;

		// ロード中にキャンセルされたシーンの処理
		if( m_sceneObject[(int)name].IsLoadingCancel )
		{
			// DeleteScene()直後に作られたので非アクティブにしておく
			m_sceneObject[(int)name].SceneBase.SetActive( false );
		}
	}

	/// <summary>
	/// シーンを削除する
	/// </summary>
	/// <param name="name"></param>
	public bool DeleteScene(SceneName name)
	{
		// Returns true only when a registered SceneBase was destroyed; a scene still loading
		// without a SceneBase is left alone and false is returned.
		int sceneA = (int)name;
		if (m_sceneObject[sceneA].SceneBase)
		{
			// The advertise scene is destroyed without being deactivated first, and its Unity
			// scene is not unloaded here.
			if (name == SceneName.ADVERTISE_2D)
			{
				// NOTE:
				// 何故か広告がアクティブだと削除できない。
				// 縦持ちの時は動いてるので横持ち固有の問題か？
				Advertise2DScene adScene = m_sceneObject[sceneA].SceneBase as Advertise2DScene;
				if (adScene != null)
				{
					adScene.DestroyScene();
					m_sceneObject[sceneA].Reset();

					return true;
				}
			}
			else
			{
				// アクティブな状態を経由すると落ちることがあるため非アクティブにする
				if (m_sceneObject[sceneA].SceneBase.IsActiveScene())
				{
					// Deactivated before destruction.
					m_sceneObject[sceneA].SceneBase.SetActive(false);
				}

				if (m_sceneObject[sceneA].SceneBase)
				{
					m_sceneObject[sceneA].SceneBase.DestroyScene();
				}

				// The slot is reset before unloading, so IsLoaded and IsLoading read false
				// afterwards.
				m_sceneObject[sceneA].Reset();

				// Unloading is by build index and only when Unity still has that scene.
				Scene scene = UnityEngine.SceneManagement.SceneManager.GetSceneByBuildIndex(sceneA);
				if (scene.IsValid())
				{
					UnityEngine.SceneManagement.SceneManager.UnloadScene(sceneA);
				}

				return true;
			}
		}
		return false;
	}



	/// <summary>
	/// シーンを取得
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public GameObject GetScene(SceneName name)
	{
		// Null when the scene has not registered or was deleted.
		if (m_sceneObject[(int)name].SceneBase)
		{
			return m_sceneObject[(int)name].SceneBase.gameObject;
		}
		return null;
	}

	/// <summary>
	/// 現在のシーンを取得
	/// </summary>
	/// <returns></returns>
	public SceneName GetNowScene()
	{
		return m_nowScene;
	}

	/// <summary>
	/// 削除していいシーンか
	/// </summary>
	/// <param name="_nextScene">次のシーン</param>
	/// <param name="_nowScene">現在のシーン</param>
	/// <returns>true:削除してok</returns>
	public bool IsDeleteScene(SceneName _nextScene, SceneName _nowScene)
	{
		//シーンが存在しない場合、無効
		if (_nextScene == SceneName.INVALID || _nowScene == SceneName.INVALID)
		{
			// Decision order: invalid or identical scenes, then the club-information special
			// cases, then the permit list, then forbidden scenes with allowed destinations, then
			// the title rule.
			return false;
		}

		//シーンが同じ場合、無効
		if (_nextScene == _nowScene)
		{
			return false;
		}

		//契約会場所特化
		if (GameStateManager.mIsClubInformation)
		{
			// With mIsClubInformation set, leaving STOCKYARD always deletes it, and otherwise
			// going to FORMATION never deletes.
			if (_nowScene == SceneName.STOCKYARD) {
				return true;
			}
			if (_nextScene == SceneName.FORMATION) {
				return false;
			}
		}

		//現在地点が削除してもいいシーンに載っていたらtrue
		foreach (SceneName deleteScene in DeletePermitScene)
		{
			// Any scene in DeletePermitScene is deleted whatever the destination.
			if (_nowScene == deleteScene)
			{
				return true;
			}
		}

		//削除禁止のシーンか
		foreach (SceneName forbidScene in DeleteForbidScene)
		{
			//今のシーンが禁止リストにあり
			if (_nowScene == forbidScene)
			{
				// A forbidden scene such as MATCH is deleted only when heading to SCOUT, CUP, TOP,
				// TITLE or a scene in DeletePermitScene.
				foreach (SceneName nextgoScene in DeletePermitNextScene)
				{
					//飛ぶシーンが許可リストに在ったら削除してよし
					if (_nextScene == nextgoScene)
					{
						return true;
					}
				}

				//削除してもいいシーンに飛ぶ場合
				foreach (SceneName nextgoScene in DeletePermitScene)
				{
					if (_nextScene == nextgoScene)
					{
						return true;
					}
				}
			}
		}

		//タイトルからログインボーナス、TOP、スカウトにいくのは削除してよし
		if(m_nowScene == SceneName.TITLE)
		{
			// This reads the field m_nowScene rather than the parameter; from sceneChangeProc both
			// still hold the outgoing scene, so TITLE to TOP returns true.
			if( _nextScene == SceneName.LOGIN_BONUS ||
				_nextScene == SceneName.TOP ||
				_nextScene == SceneName.SCOUT)
			{
				return true;
			}
		}

		//それ以外でfalse
		return false;
	}
}
