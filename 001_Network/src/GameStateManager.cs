/*
 * Holds the player's session state in one persistent Unity singleton and a set of static fields:
 * user, team, owned-footballer, formation and item data in GameStateParam holders, flags read by
 * screens, and clocks. StartGame(UserData, ...) fills the holders from a login response, attaches
 * setup callbacks, restarts the stopwatches and copies tutorial and locale data into
 * SaveDataManager. The parameterless StartGame then picks the first scene from the tutorial status
 * and sets the running flag, while ExitGame stops the timers and empties every holder. While
 * running, Update advances a frame clock, raises an error dialog if that clock goes backwards, and
 * regenerates match points once per second through HealCost and AddCost. The class also builds
 * 256x256 uniform pixel atlases from part textures, converts event times between time-zone types,
 * and resolves which deck number each mode uses.
 */
using UnityEngine;
using System;
using DataBase;
using System.Collections.Generic;

using TutorialData;
using static TutorialData.Define;


public partial class GameStateManager : MonoBehaviour
{
	/// <summary>
	/// Resources path of the prefab that GetInstance instantiates when no instance exists. The
	/// prefab must carry this component so that its Awake stores m_instance.
	/// </summary>
	private static readonly string 	MANAGER_PREFAB		= "Common/Game/GameStateManager";		// Resources上でのプレハブの位置
	public static readonly Sound.BGM DEFAULT_BGM_PLAY	= Sound.BGM.ID_000;
	/// <summary>
	/// Format template with three slots, filled in order with region, language and division by
	/// getNewsUrlDummy.
	/// </summary>
	private static readonly string	NEWS_URL_DUMMY		= "https://" + CommonDefine.URL_PREFIX + "dev1-webview.game.example/news_view/campaign?region_id={0}&language_id={1}&division_id={2}";

	public string eClubLevelUp;
	public static int CHANGE_USER_TERMINAL_ERROR_ADD_HOURS;
	/// <summary>
	/// Set in Awake by the first instance only. OnDestroy clears it only when it still points at
	/// the object being destroyed.
	/// </summary>
	private static GameStateManager m_instance = null;
	/// <summary>
	/// Server time parsed in UpdateServerTime. GetCurrentTime adds the local time elapsed since
	/// m_setLocalTime to this value.
	/// </summary>
	private static DateTime m_baseServerTime = new DateTime();
	/// <summary>
	/// Local DateTime.Now captured at the same moment as m_baseServerTime, so the two always change
	/// together.
	/// </summary>
	private static DateTime m_setLocalTime = new DateTime();

	/// <summary>
	/// 日付を跨ぐ定義時間[時]
	/// </summary>
	public static readonly int LOGIN_HOUR = 4; 

	//-------------------------------
	//	拡張ユーザーデータ
	//-------------------------------
	public static GameStateParam<UserData>									mUserData					= new GameStateParam<UserData>();
	/// <summary>
	/// Private team list. UpdateTeamData replaces it and marks every team in it as the user's;
	/// GetTeamData and SearchTeamData scan it.
	/// </summary>
	private static GameStateParam<List<TeamData>>							mTeamData					= new GameStateParam<List<TeamData>>();
	public static GameStateParam<Dictionary<long, OwnedFootballerData>>		mOwnedFootballerData		= new GameStateParam<Dictionary<long, OwnedFootballerData>>();
	public static GameStateParam<List<int>>									mFomationData				= new GameStateParam<List<int>>();
	public static ItemStackParam											mItemStack					= new ItemStackParam();
	/// <summary>
	/// Left edge, in pixels, of each body part inside the 256x256 atlas, indexed in BodyTex order
	/// (PANTS, SHIRT, SOCKS, SHOES, GLOVE).
	/// </summary>
	public readonly static int[ ]	TEX_POS_X					= new int[]{0,0,128,128,192};
	/// <summary>
	/// Top edge of each part measured from the top of the atlas; AtlasBodyTex converts it to
	/// bottom-up rows. For example, SHIRT (index 1) starts at x 0, y 128.
	/// </summary>
	public readonly static int[ ]	TEX_POS_Y					= new int[]{0,128,0,64,64};
	/// <summary>
	/// Filled by SetRegionGroup with the group ids of the user's region, in master order; null when
	/// the region has no groups.
	/// </summary>
	public static int[] mUserRegionGroup		= null;
	/// <summary>
	/// Upper bound in whole days used by IsInLimitTime; a partly elapsed day counts as a full day.
	/// </summary>
	public static readonly int	LIMITED_TIME_OFFER_DAY	= 90;
	//-------------------------------------------
	// 所属しているリージョングループのIDリスト
	//-------------------------------------------

	// 進行フラグ
	private static bool m_execute = false;

	// RadarChart用変数
	public static List<int> mInBoxFootballerIDList  = new List<int>();
	public static int mInBoxRare5LegendNum  = 0;
	public static int mInBoxRare6LegendNum  = 0;
	public static int mInBoxRare7LegendNum  = 0;

	// 再戦のスイッチ
	public static bool mIsReMatch = false;
	// クラブ情報のスイッチ
	public static bool mIsClubInformation = false;

	// キャリアかカップかギルドか 条件分岐に使用
	public enum GameMode
	{
		/// <summary>
		/// None is -1, so Top is 0 and each following mode counts up from there.
		/// </summary>
		None=-1,
		Top,
		Career,
		Cup,
		Guild,
		FriendlyMatch,
		Opening,
		Arena,
		ClubInformation,
	};
	public static GameMode mGameMode=GameMode.None;

	public enum CareerMatchType
	{
		Official,
		Friend,
		Raid,
	}

	public enum FriendlyMatchType
	{
		Friend,
		Free,
		COM,
	}

	public enum ArenaMatchType
	{
		None,
		League,
		Promotion,
		Ranking,
		Practice,
	}

	public enum BodyTex
	{
		PANTS,
		SHIRT,
		SOCKS,
		SHOES,
		GLOVE,
		/// <summary>
		/// Count of the five parts above. It sizes the texture array in AtlasBodyTex(int[]) and
		/// must match the length of TEX_POS_X and TEX_POS_Y.
		/// </summary>
		NUM,
	}

	private enum CostType
	{
		/// <summary>
		/// Obsolete with error set, so any use fails to compile. The member stays declared, so
		/// Match keeps the value 1 that GetOneHealSec uses as its default argument.
		/// </summary>
		[Obsolete("Deprecated. Don't use this.", true)]
		Training,
		Match,
		Kind,
	}

	public enum TimeZoneType
	{
		UTC,
		NATIONAL,
		PHASE_4,
		CONTINENT,
		/// <summary>
		/// Alias with the same value as NATIONAL, so every switch case on NATIONAL also handles JP.
		/// </summary>
		JP = NATIONAL,
	}

	public static CareerMatchType	mIsCareerMatchType;
	public static FriendlyMatchType	mIsFriendlyMatchType;
	public static ArenaMatchType	mArenaMatchType;
	public static int				DAILYTRAINING_HURDLE_MAX;

	// カップ グレード
	public static CupGrade mCupGrade=CupGrade.NINO;			// 初期値=ニーニョ
	
	/// <summary>
	/// フォーメーションの前後半フラグ
	/// </summary>
	public static bool mFormationEditIs2ndHalf	= false;
	public  static int					mDailyTrainingGameId			= 0;					// 今回プレイするデイリートレーニングのゲームID
	public  static string				mDailyTrainingTransactionKey	= string.Empty;			// トランザクションキー
	public  static int					mDailyTrainingTotalPoint		= 0;					// 今回プレイしたデイリートレーニングの獲得ポイント
	public  static int					mDailyTrainingMaxPoint			= 0;					// 今回プレイしたデイリートレーニングの最大ポイント
	public  static bool[ ]			    mDailyTrainingClearFlag			= new bool[7];			// 各ミッションがクリアされたフラグ
	public  static List<UserAbroad>		mUserAbroads					= null;					// 遠征詳細情報ストック用
	public  static int					mUserItemStock					= 0;					// 現在のユーザーが所有しているアイテム総数

	/// <summary>
	/// 現在開催中のカップの情報
	/// </summary>
	public  static CupData mCurrentCupData					= new CupData();

	public static int mTierRate = 120;
	public static int mOthersButtonIndex = 0;
	public static int mGachaJumpScheduleId = 0;
	public static int mGachaScrollScheduleId = 0;
	public static ItemShopDialog.DrawType mShopDrawType = ItemShopDialog.DrawType.INVALID;
	public static int mShopItemId = 0;

	private static List<CurrentCup> m_entryCups;
	public static UserData mTutorialUserDataPrev;
	public static bool m_CanTouchSecretaryWindow;

	/// <summary>
	/// The setters of these five properties are empty, so the values come only from the readonly
	/// flags declared near the end of the class.
	/// </summary>
	public static bool DisableRematch { get { return disableRematchFlag; } private set { } }
	public static bool DisableInvite { get { return disableInviteFlag; } private set { } }
	public static bool DisableUnion { get { return disableUnionFlag; } private set { } }
	public static bool DisableOthers { get { return disableOthersFlag; } private set { } }
	public static bool DisableDivision { get { return disableDivisionFlag; } private set { } }

	/// <summary>
	/// Last field guild item set accepted by UpdateGuildUniform. It is null before the first call
	/// and after ClearGuildUniform.
	/// </summary>
	public FieldGuildUniformItems mFieldGuildUniform
	{
		get
		{
			return m_field_guild_uniform;
		}
	}

	/// <summary>
	/// 自分のユーザID
	/// </summary>
	public static int UserId { get { return m_userId; } private set { m_userId = value; } }

	/// <summary>
	/// 最新のクライアントバージョン
	/// </summary>
	public static int NewClientVersion { get { return m_newClientVersion; } set { m_newClientVersion = value; } }

	/// <summary>
	/// 対応する最も古いクライアントバージョン
	/// </summary>
	public static int LowestClientVersion { get { return m_lowestClientVersion; } set { m_lowestClientVersion = value; } }
	/// <summary>
	/// 新バージョンをゲットできるロケーション
	/// </summary>
	public static string UpdateLocation { get { return m_updateLocation; } set { m_updateLocation = value; } }

	/// <summary>
	/// dbbuild時のuserbadgeの取得状態格納
	/// </summary>
	public static UserBadges   mUserBadge = null;

	/// <summary>
	/// When true and the network is logged in, GetCurrentTime derives the time from the last server
	/// time instead of the device clock.
	/// </summary>
	public static bool IsServerBasedTime { get { return m_isServerBasedTime; } set { m_isServerBasedTime = value; } }

	public static bool ExtraFlagA { get { return m_extraFlagA; } set { m_extraFlagA = value; } }

	public static bool ExtraFlagB { get { return m_extraFlagB; } set { m_extraFlagB = value; } }

	/// <summary>
	/// [仕様変更対応]QA用擬似時刻フラグ
	/// devビルドが前提
	/// </summary>
	public static bool IsFakeTime { get { return m_fakeTimeFlag; } set { m_fakeTimeFlag = value; } }

	/// <summary>
	/// [仕様変更対応]ログインボーナスが未受取かフラグ
	/// </summary>
	public static bool IsUnreceivedLoginBonus { get { return m_unreceivedLoginBonus; } set { m_unreceivedLoginBonus = value; } }

	/// <summary>
	/// まだPhotonに所属(デッキサインアップ)してない場合はfalse
	/// </summary>
	public static bool IsDeckSignUp { get { return m_isDeckSignUp; } set { m_isDeckSignUp = value; } }

	/// <summary>
	/// 試合中に所属エリアの基準時刻が変わった場合trueでエリア開始時間取得APIを投げダイアログを表示するフラグ
	/// </summary>
	public static bool IsStartGame { get { return m_isStartGame; } set { m_isStartGame = value; } }

	/// <summary>
	/// コンパルソリーのメッセージ
	/// </summary>
	public static string CompulsoryNotice { get { return m_compulsoryNotice; } set { m_compulsoryNotice = value; } }

	/// <summary>
	/// チュートリアルのステータス
	/// </summary>
	public static int TutorialStatus{ get{ return mUserData.mValue.v260_tutorial_status; } }
					
	/// <summary>
	/// Title scene object. When it is set, GotoTitle and ChangeRegion reset it directly; when it is
	/// not, they only leave flags on this instance.
	/// </summary>
	public GameObject mTitleScene;

	// 待機フラグ
	public bool mIsBackToTitle = false;

	/// <summary>
	/// キャッシュの削除
	/// </summary>
	public bool m_IsCashDelete = false;

	public enum FriendSceneEntryType { NORMAL, NEWS_FRIEND_PROPOSE, NEWS_FRIEND_ACCEPT };
	public static FriendSceneEntryType s_FriendSceneEntryType = FriendSceneEntryType.NORMAL;

	public bool mIsChangeRegion = false;

	public bool mIsMaintenance = false;

	// タイマー
	private static System.Diagnostics.Stopwatch m_updateTimer = new System.Diagnostics.Stopwatch();

	// プレイ時間データ更新用
	private static StopWatchTimer m_updateDataTimer = new StopWatchTimer();
	/// <summary>
	/// Elapsed time of m_updateDataTimer at the last UpdateFrameTime. It is the single clock that
	/// all match-point recovery math reads.
	/// </summary>
	private static TimeSpan m_nowTime = new TimeSpan(0);
	/// <summary>
	/// Value of m_nowTime from the previous frame, kept only to detect the clock going backwards.
	/// </summary>
	private static TimeSpan m_prevTime = new TimeSpan(0);
	/// <summary>
	/// Latched by UpdateFrameTime. Only StartGame clears it; while it is set, Update keeps opening
	/// the error dialog whenever none is modal.
	/// </summary>
	private static bool m_timeError = false;
	/// <summary>
	/// Time at which the seconds component last changed. Update compares the Seconds field (0-59),
	/// not the total seconds.
	/// </summary>
	private static TimeSpan m_lastSecCheckTime = new TimeSpan(0);
	/// <summary>
	/// When true, HealCost applies whole recovery cycles. Update clears it at the end of each
	/// frame, so recovery is applied at most once per second boundary.
	/// </summary>
	private static bool m_secUpdateFlag = false;
	/// <summary>
	/// Seconds needed to recover one match point, read from a game constant in UserDataSetup.
	/// </summary>
	private static int m_recoveryTimeCostMatch = 0;
	/// <summary>
	/// Virtual start of the current recovery cycle on the m_nowTime clock. HealCost advances it by
	/// whole cycles, so any partial progress carries over.
	/// </summary>
	private static TimeSpan m_startTimeCostMatch = new TimeSpan(0);

	//----------------------
	// ユニフォーム用データ
	//----------------------
	private Color32[] m_fieldBodyTextures = new Color32[256*256];
	/// <summary>
	/// Atlas for the goalkeeper uniform, rebuilt alongside the field atlas by UpdateUserUniform.
	/// </summary>
	private Color32[] m_keeperBodyTextures = new Color32[256*256];

	//---------------
	// ギルドユニフォーム
	//---------------
	private Color32[] m_guildFieldBodyTextures = new Color32[256*256];
	/// <summary>
	/// Guild atlases, rebuilt by UpdateGuildUniform only when the guild item ids change.
	/// </summary>
	private Color32[] m_guildKeeperBodyTextures = new Color32[256*256];

	/// <summary>
	/// Public toggle that none of the members here read or write.
	/// </summary>
	public static bool m_advertiseModeTimerEnable = false;

	/// <summary>
	/// 自分のID(receiver id)の代わりに、商品購入時に使う値
	/// </summary>
	public static string mWebsocketJwt = string.Empty;

	/// <summary>
	/// Android broadcast receiver, held between the register and unregister branches of
	/// registerPromoCodeRedemptionReceiver.
	/// </summary>
	private AndroidJavaObject redemptionReceiver;

	public static bool IsExecute {
		get {
			return m_execute;
		}
	}

	private static int m_newClientVersion;
	private static int m_lowestClientVersion;
	private static string m_updateLocation;
	private static bool m_isServerBasedTime;
	private static bool m_extraFlagA;
	private static bool m_extraFlagB;
	private static bool m_fakeTimeFlag;
	private static bool m_isDeckSignUp;
	private static bool m_isStartGame;
	private static string m_compulsoryNotice;

	/// <summary>
	/// Same as GetInstance, so reading it may instantiate the manager prefab.
	/// </summary>
	public static GameStateManager Instance {
		get {
			return GetInstance();
		}
	}

	/// <summary>
	/// Checks the field directly without creating an instance. Data helpers below use it so that
	/// they return defaults before setup instead of instantiating.
	/// </summary>
	public static bool IsExistInstance {
		get {
			return (m_instance != null);
		}
	}

	/// <summary>
	/// Unity runs Awake inside Instantiate, and Awake stores m_instance, so the return below
	/// already sees the new object.
	/// </summary>
	public static GameStateManager GetInstance() {
		if (m_instance == null) {
			UnityEngine.Object prefab = Resources.Load(MANAGER_PREFAB);
			Instantiate(prefab);
		}
		return m_instance;
	}

	/// <summary>
	/// Destroys the component held in m_instance when the application quits.
	/// </summary>
	public void OnApplicationQuit() {
		if (m_instance != null) {
			Destroy(m_instance);
		}
	}

	/// <summary>
	/// A second copy destroys its own GameObject and leaves the first one in place. The first copy
	/// survives scene loads and runs ExitGame(true), which is forced because m_execute is still
	/// false at that point.
	/// </summary>
	public void Awake() {
		if (m_instance != null) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		m_instance = this;
		CommonObject.Instance.Attach(gameObject);
		SetLoadingCircleActive(false);
		ExitGame(true);
	}

	/// <summary>
	/// Clears the static reference only for the registered instance, so destroying a rejected
	/// duplicate leaves the singleton intact.
	/// </summary>
	public void OnDestroy() {
		if (m_instance == this) {
			m_instance = null;
		}
	}

	/// <summary>
	/// When is_pause is true, unregisters and drops any held receiver. Otherwise it creates a new
	/// receiver and registers it with an intent filter for purchase-update broadcasts. The using
	/// block disposes the activity wrapper after either branch.
	/// </summary>
	private void registerPromoCodeRedemptionReceiver(bool is_pause) {
		using (AndroidJavaObject activity = NativeUtility.GetUnityActivity()) {
			if (is_pause) {
				if (redemptionReceiver != null) {
					activity.Call("unregisterReceiver", redemptionReceiver);
					redemptionReceiver = null;
				}
			} else {
				redemptionReceiver = new AndroidJavaObject("jp.co.miladex.bellevo.inappbilling.PromoCodeRedemptionReceiver");
				AndroidJavaObject filter = new AndroidJavaObject("android.content.IntentFilter", "com.android.vending.billing.PURCHASES_UPDATED");
				if (redemptionReceiver != null && filter != null) {
					activity.Call<AndroidJavaObject>("registerReceiver", redemptionReceiver, filter);
				}
			}
		}
	}

	/// <summary>
	/// On pause, schedules local notifications from the current user data. On resume, cancels them
	/// and resets the push badge.
	/// </summary>
	public void OnApplicationPause(bool bPause) {
		if (bPause) {
			LocalNotificationRegist(mUserData.mValue);
		} else {
			LocalNotificationCancel(mUserData.mValue);
			PushNotification.ResetPushBadge();
		}
	}

	public static void SetUserId(int id) {
		UserId = id;
	}

	public static string GetDeviceOS() {
		return SystemInfo.operatingSystem;
	}

	/// <summary>
	/// Unpacks a start-data bundle into the detailed overload; a null bundle does nothing.
	/// </summary>
	public static void StartGame(StartGameInfo start_data) {
		if (start_data == null) {
			return;
		}
		
		StartGame(start_data.mUserData, start_data.mTeamDataList, start_data.mOwnedFootballers, start_data.mFormations, start_data.mLoginBonusAll, start_data.mUserBadges, start_data.mEntryCups);
	}
	
	/// <summary>
	/// Requires non-null user data. The order of the steps matters: the timers are started and the
	/// frame time sampled before the setup callbacks are attached, and footballers and the user get
	/// AfterSetup before they are stored in the holders that other managers read.
	/// </summary>
	public static void StartGame(UserData user_data, List<TeamData> team_data_list, 
		Dictionary<long, OwnedFootballerData> own_footballer, List<int> formation_list,LoginBonusAll login_bonus_all, UserBadges user_badge, List<EntryCup> entry_cups = null){
		if (user_data == null) {
			return;
		}
		GetInstance();
		// Returns early only while a game is already running and the opening has not ended. A
		// running game after the opening is set up again.
		if(!TitleScene.IsOpeningEnd && m_execute) {
			return;
		}
		mGameMode = GameMode.None;
		UserId = user_data.user_id;
		
		// Keeps the login bonus only when the scene does not already hold one.
		// StartGameGetCallbackNextFinish hands it to the scene later and then drops it.
		if (LoginBonusScene.mLoginBonusAll == null) {
			m_bonusDataAll = login_bonus_all;
		}
		mUserBadge				= user_badge;

		SetEntryCupData(entry_cups);

		// Setting the flag to true lets the first HealCost pass apply recovery immediately.
		// UpdateFrameTime samples the restarted stopwatch so that m_lastSecCheckTime starts from
		// the fresh clock.
		m_secUpdateFlag = true;
		m_updateTimer.Reset();
		m_updateTimer.Start();
		m_updateDataTimer.Reset();
		m_updateDataTimer.Start();
		m_prevTime = new TimeSpan(0);
		m_timeError = false;
		UpdateFrameTime();
		m_lastSecCheckTime = m_nowTime;

		// Each holder's callback list is reset before the handler is added, so repeated starts
		// attach the handler once.
		mUserData.ResetOnSetup();
		mUserData.mOnSetup += UserDataSetup;
		mOwnedFootballerData.ResetOnSetup();
		mOwnedFootballerData.mOnSetup += OwnedFootballerDataSetup;

		StartGameEtc();

		// アプリを初めて起動した時のみフラグを立てる
		if( !SaveDataManager.Data.m_MakeUserData ) 
		{
			SaveDataManager.Data.m_MakeUserData = true;
			
			SaveDataManager.Save( );
		}

		// Footballers get AfterSetup before the dictionary is stored below.
		if (own_footballer != null)
		{
			foreach(OwnedFootballerData footballer in own_footballer.Values)
			{
				footballer.AfterSetup();
			}
		}
		// ログイン時に読んだユーザーデータもマスター準備後にセットアップする
		user_data.AfterSetup();
		mUserData.InitialData(user_data); // 各管理クラスのStartが動く前に初期化
		mTeamData.InitialData(team_data_list);
		mOwnedFootballerData.UpdateData(own_footballer);
		mFomationData.UpdateData(formation_list);

		// Reads the region from the user data stored just above, so this call must stay after
		// InitialData.
		SetRegionGroup(mUserData.mValue.region_id);

		// チュートリアルマスターデータ取得
		if( DataBase.ManagerBase<TutorialsDataManager, TutorialsData>.Count == 0 ) 
		{
			DataBase.ManagerBase<TutorialsDataManager, TutorialsData>.Instance.Load( -1 );
		}


		// ユーザ毎に管理する保存データ(現在はTutorialEventData)から必要な情報へリンクさせる
		SaveDataManager.Data.m_TutorialEventData.ReceiveUserSaveData( mUserData.mValue.tutorial_status );
		// 最初に開始されるイベントフラグデータをセットする
		SaveDataManager.Data.m_TutorialEventData.ReceiveFirstFlagData( mUserData.mValue.game_status );

		// 完了フラグを満たしていたら進行中データのリセットを行う
		int stateComp = EventFlagExtensions.ToID( TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_COMPLETE );
		// Once the tutorial status reaches the completion id, the tutorial manager's in-progress
		// data is reset, but only if that manager already exists.
		if( mUserData.mValue.tutorial_status >= stateComp )
		{
				if(DataBase.ManagerBase<TutorialsDataManager, TutorialsData>.IsExistInstance)
				{
						DataBase.ManagerBase<TutorialsDataManager, TutorialsData>.Instance.Reset();
				}
		}

		// ローカルデータとサーバデータが異なっていればローカルに保存する
		int singuState = EventFlagExtensions.ToID( TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_SIGN_UP );
		// Only after sign-up does the server copy win. Any difference in language, nationality,
		// hometown, region or division rewrites all five fields and saves once. Nationality is
		// compared only when the server sends one; when it is absent, 0 is stored.
		if( TutorialStatus >= singuState )
		{
			bool isDiff =  SaveDataManager.Data.m_LanguageID 	!= (DataBase.Language)mUserData.mValue.language_id ||
						( mUserData.mValue.nationality_id.HasValue && SaveDataManager.Data.nationality_id != mUserData.mValue.nationality_id.Value ) ||
						   SaveDataManager.Data.m_HometownId 	!= mUserData.mValue.hometown_id	||
						   SaveDataManager.Data.region_id 		!= mUserData.mValue.region_id 	||
						   SaveDataManager.Data.division_id 	!= mUserData.mValue.division_id;

			if( isDiff ) 
			{
				SaveDataManager.Data.m_LanguageID 	= (DataBase.Language)mUserData.mValue.language_id;
				SaveDataManager.Data.nationality_id = mUserData.mValue.nationality_id.HasValue? mUserData.mValue.nationality_id.Value : 0;
				SaveDataManager.Data.m_HometownId 	= mUserData.mValue.hometown_id;
				SaveDataManager.Data.region_id 		= mUserData.mValue.region_id;
				SaveDataManager.Data.division_id 	= mUserData.mValue.division_id;
				SaveDataManager.Save( );
			}
		}

		//-----------------------------------------------
		// ログインカップのフラグをリセットする
		//-----------------------------------------------
		if( login_bonus_all != null && login_bonus_all.IsTodayFirstPlay( ) )
		{
			SaveDataManager.Data.m_LoginCupNotice = false;
			SaveDataManager.Save( );
		}

		// Creates the notification manager and cancels pending notifications, but only on the
		// first start; later starts keep the existing manager.
		LocalNotificationInitialize(user_data);

		// m_instance is non-null here because GetInstance ran at the top of this method.
		m_instance.UpdateUserUniform();
		m_CanTouchSecretaryWindow = true;
	}

	/// <summary>
	/// Fills the same four holders as StartGame from a sign-up response, without timers, save data
	/// or scene changes.
	/// </summary>
	public static void InitializeUserDataOnSignUp(Network.MessageSignUp msg) {
		mUserData.InitialData(msg.mUserData);
		mTeamData.InitialData(msg.mUserTeams);
		mOwnedFootballerData.UpdateData(msg.mUserFootballers);
		mFomationData.UpdateData(msg.mUserFormations);
	}

	// スレッドセーフではありません. 必ずUnityのメインスレッドで呼び出して下さい.
	public static void StartGame() {
		// The comment above requires the Unity main thread, since this call changes scenes and
		// plays sound.
		StartGameGetCallbackNextFinish();
	}
	
	private static void StartGameEtc(){
		IsUnreceivedLoginBonus = false;
		IsStartGame = false;
	}

	/// <summary>
	/// 最新のユーザデータをシーン遷移後にセットするか
	/// </summary>
	private static bool m_isInitialLogin = false;
	
	/// <summary>
	/// Chooses the first scene from the tutorial status. Status below the sign-up id or below the
	/// club-customized id goes to initial registration and sets m_isInitialLogin. Status below the
	/// gacha id goes to scout. Otherwise the login bonus scene is used when it has contents and
	/// m_isInitialLogin is false; in every other case the top scene is used.
	/// </summary>
	static void StartGameGetCallbackNextFinish()
	{
		// チュートリアル中は以前AssetBundleを読み込んでる場合に開放しちゃう
		AssetBundleLoader.UnLoadCurrentAssetBundle();
		int singupState = EventFlagExtensions.ToID( TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_SIGN_UP );
		int ClubCustomizedState = EventFlagExtensions.ToID( TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_CLUB_CUSTOMIZED );	
		bool isInitialLoginA = TutorialStatus < singupState;
		bool isInitialLoginB = TutorialStatus < ClubCustomizedState;
		// Here m_isInitialLogin is set to true, and that blocks the login bonus branch on a later
		// call. For example, after registration, a later call with status past gacha and bonus
		// contents present goes to TOP and clears the flag.
		if( isInitialLoginA || isInitialLoginB )
		{
			m_isInitialLogin = true;
			Sound.Play(Sound.BGM.ID_004, true);
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.INITIAL_REGISTRATION, true);
			// チュートリアル中はバンドルのダウンロードを行う
			AsyncAssetBundleDownload.mInstance.DLStart( AsyncAssetBundleDownload.TUTORIAL_DOWNLOAD_PROGRESS.COMPLETE, null );	
		}
		else if( TutorialStatus < EventFlagExtensions.ToID( TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_PLAY_GACHA ) )
		{
			m_isInitialLogin = false;
			// 契約直後はログインボーナスを経由しない
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.SCOUT, true);
		}
		// ログイン制限カップデータを格納して、ログインボーナスシーン内でメッセージを表示するかどうかの判定に使用する
		else if( !m_isInitialLogin && LoginBonusScene.IsContents( ) )
		{
			m_isInitialLogin = false;
			Sound.Play(DEFAULT_BGM_PLAY, true);
			// Hands over the bonus kept by StartGame only when one exists; an existing scene value
			// is never replaced with null.
			if (m_bonusDataAll != null) {
				LoginBonusScene.mLoginBonusAll = m_bonusDataAll;
			}
			LoginBonusScene.mEntryCups = m_entryCups;
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.LOGIN_BONUS, true);
		}
		else
		{
			m_isInitialLogin = false;
			Sound.Play(DEFAULT_BGM_PLAY, true);
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TOP, true);
		}
		// The held bonus is used once and dropped. m_execute then turns on Update's per-frame
		// work.
		m_bonusDataAll = null;
		m_execute = true;
	}
	
	/// <summary>
	/// Without force, returns when no game is running. It clears handlers before data, stops both
	/// timers and closes windows, dialogs and any tutorial overlay before ending the network
	/// session.
	/// </summary>
	public static void ExitGame(bool force = false) {
		GetInstance();
		if (!m_execute && !force) {
			return;
		}
		m_execute = false;
		m_updateTimer.Stop();
		m_updateDataTimer.Stop();
		GameStateParamManager.ClearFinish();

		mUserData.ResetOnSetup ();
		mOwnedFootballerData.ResetOnSetup ();
		mUserData.ClearData();
		mTeamData.ClearData();
		mOwnedFootballerData.ClearData();
		mFomationData.ClearData();
		mItemStack.ClearData();
		Sound.StopBgm();

		// プロフィールウィンドウが存在していたら消す
		ProfileWindow.DeleteProfileWindow();
		PlayerEditWindow.DeletePlayerEditWindow();
		AllocateWindow.DeleteAllocateWindow();

		DialogManager.mInstance.DestroyAppliDialog();

		// チュートリアルが表示されていたら強制終了させる
		if(TutorialManager.IsExistInstance)
		{
			TutorialManager.GetInstance().EndButton();
			TutorialManager.GetInstance().EndMask();
		}

		NetworkManager.Instance.ClearSession();

		UserId = 0;
		CompulsoryNotice = null;
	}
	
	/// <summary>
	/// Tears down match objects: finish-pattern objects (and motion if any were destroyed), any
	/// TheGame object, the team manager and the stadium.
	/// </summary>
	public static void ExitGameEtc() {
		if (TheGame.DestroyFinishPatternObjects()) {
			TheGame.DestroyMotion();
		}
		TheGame comp = FindObjectOfType(typeof(TheGame)) as TheGame;
		if(comp != null) {
			Destroy(comp.gameObject);
		}
		TeamManager.DestroyManager();
		StadiumManager.DestroyStadium();
	}

	/// <summary>
	/// ユーザーが現在所属しているリージョングループの情報を取得しておく
	/// </summary>
	/// <param name="region_id">Region identifier.</param>
	public static void SetRegionGroup(int region_id)
	{
		// Reset first, so a region without groups ends as null instead of keeping the previous
		// region's ids.
		mUserRegionGroup = null;

		RegionGroupData[] array = RegionGroupDataManager.GetFromRegionId(region_id);
		if(array != null && array.Length > 0)
		{
			mUserRegionGroup = new int[array.Length];
			int index = 0;
			foreach(var data in array)
			{
				mUserRegionGroup[index] = data.region_group;
				++ index;
			}
		}
	}

	/// <summary>
	/// ログインボーナスの情報を保持しておく
	/// </summary>
	/// <param name="login_bonus_all">Login bonus all.</param>
	public static void HoldLoginBonus(LoginBonusAll login_bonus_all) {
		// Always overwrites the scene's bonus, even with null. A first play today also clears the
		// login cup notice and marks the bonus as unreceived.
		LoginBonusScene.mLoginBonusAll = login_bonus_all;
		if (login_bonus_all != null) {
			if(login_bonus_all.IsTodayFirstPlay()){
				SaveDataManager.Data.m_LoginCupNotice = false;
				SaveDataManager.Save();
				IsUnreceivedLoginBonus = true;
			}
		}
		
	}

	private static bool m_unreceivedLoginBonus= false;

	// タイトルへ戻る
	public static void GotoTitle(bool isDelete=false,bool isMaintenance = false) {
		// ExitGame is not forced, so if no game is running nothing is cleared, but the scene
		// change below still happens.
		ExitGame();

		if (SceneChanger.Instance.GetNowScene()!=SceneChanger.SceneName.TITLE) {
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.RETURN_TO_TITLE, true);
		}

		// Cache deletion is flagged on the instance after ExitGame. The career manager's
		// GameObject is destroyed in either case.
		Instance.m_IsCashDelete = isDelete;

		Destroy(CareerDataManager.Instance.gameObject);

		if(Instance.mTitleScene)
		{
			var titlescene=Instance.mTitleScene.GetComponent<TitleScene>();
				// When maintenance is requested, the title scene resets to its MAINTENANCE state;
				// otherwise it resets to the start check. Without a title scene, the same choice
				// is left in mIsMaintenance and mIsBackToTitle.
				TitleScene.State state = isMaintenance == true ? TitleScene.State.MAINTENANCE : TitleScene.State.MAIN_START_CHECK;
			titlescene.ResetState(state, isDelete);
		}
		else
		{
				Instance.mIsMaintenance = isMaintenance;
			Instance.mIsBackToTitle=true;
		}
	}
	
	// リージョンを変更してタイトルへ戻る
	public static void ChangeRegion() {
		// Same exit path as GotoTitle, but the title scene resets to LOADING with deletion set.
		// Without a title scene, only mIsChangeRegion is set.
		ExitGame();
		
		if (SceneChanger.Instance.GetNowScene()!=SceneChanger.SceneName.TITLE) {
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.RETURN_TO_TITLE, true);
		}
		
		if(Instance.mTitleScene) {
			TitleScene titlescene = Instance.mTitleScene.GetComponent<TitleScene>();
			titlescene.ResetState(TitleScene.State.LOADING, true);
		} else {
			Instance.mIsChangeRegion = true;
		}
	}
	

	/// <summary>
	/// ユーザーデータセット時に呼ばれるイベント.
	/// </summary>
	/// <param name="userData">User data.</param>
	private static void UserDataSetup(UserData userData) {
		m_recoveryTimeCostMatch = GameConstantDataManager.Get("RECOVERY_TIME_MATCH_POINT").intValue;
		UserId = userData.user_id;

		CalcCostLastTime(m_recoveryTimeCostMatch,
			userData.match_point_max,
			userData.match_point,
			userData.seconds_to_recover_match_point,
			ref m_startTimeCostMatch);
		UserDataAddCostMatch(0);
	}
	
	/// <summary>
	/// Updates owned footballers only when the dictionary is non-null and a team list is already
	/// stored, which is why the comment requires UpdateTeamData to run first.
	/// </summary>
	public static void OwnedFootballerDataReSetup(Dictionary<long, OwnedFootballerData> footballerData) {
		// このメソッドは、UpdateTeamDataの後に呼ばれなければいけない
		if(footballerData != null && mTeamData.mValue != null){
			mOwnedFootballerData.UpdateData(footballerData);
		}
	}

	/// <summary>
	/// Setup callback for owned footballers. Non-null data reruns team setup on the stored list.
	/// </summary>
	private static void OwnedFootballerDataSetup(Dictionary<long, OwnedFootballerData> footballerData) {
		if(footballerData != null){
			UpdateTeamData();
		}
	}

	/// <summary>
	/// 消費耐久力を変化させる
	/// ・処理成功の確定時に呼び出すこと
	/// </summary>
	public static bool UserDataAddCostMatch(int add, bool test = false) {
		if (!IsExistInstance) {
			return false;
		}
		UserData user_data = mUserData.mValue;
		return AddCost(test, add, m_recoveryTimeCostMatch,
			user_data.match_point_max,
			ref user_data.match_point,
			ref user_data.seconds_to_recover_match_point,
			ref m_startTimeCostMatch);
	}

	//-----------------------------------------------------
	// セットされているOwnedFootballerDataを探す
	//-----------------------------------------------------
	public static OwnedFootballerData SearchOwnedFootballerData(OwnedFootballerType _type, long playerId, Dictionary<long, OwnedFootballerData> owned_footballers = null)
	{
		// 格納されていなければ入ってこない
		if(!IsExistInstance) return null;

		if(owned_footballers == null)
		{
			owned_footballers = mOwnedFootballerData.mValue;
		}

		// データが存在しなければ入ってこない
		if(owned_footballers == null) return null;

		//--------------------------------
		// ここから探す
		//--------------------------------
		foreach (OwnedFootballerData own_footballer in owned_footballers.Values)
		{
			// タイプで判断する
			if(_type != own_footballer.footballer_type)
			{
				continue;
			}

			if(playerId != own_footballer.footballer_id)
			{
				continue;
			}

			// ここまで残っていたらＯＫ
			return own_footballer;
		}

		return null;
	}

	//-----------------------------------------------------
	// セットされているOwnedFootballerDataを上書きする
	//-----------------------------------------------------
	public static OwnedFootballerData OverwriteOwnedFootballerData(OwnedFootballerData _data)
	{
		// 格納されていなければ入ってこない
		if(!IsExistInstance) return null;

		// データが存在しなければ入ってこない
		if(mOwnedFootballerData.mValue == null) return null;
		if(_data == null) return null;

		// 上書き
		if(mOwnedFootballerData.mValue.ContainsKey(_data.id))
		{
			OwnedFootballerData added_data = mOwnedFootballerData.mValue[_data.id];
			if(added_data.footballer_id == _data.footballer_id)
			{
				mOwnedFootballerData.mValue[_data.id] = _data;

				return _data;
			}
		}
		return null;
	}

	/// <summary>
	/// ItemStack.cntをインクリメントする. 無かった場合は追加する.
	/// </summary>
	public static void IncItemStack(int itemId, int count = 1) {
		if (!IsExistInstance) {
			return;
		}
		Dictionary<int, ItemStack> dict = mItemStack.mValue;
		if (!dict.ContainsKey(itemId)) {
			if (count > 0) {
				dict.Add(itemId, new ItemStack(itemId, count));
			}
		} else {
			ItemStack p = dict[itemId];
			if ((p.cnt += count) <= 0) {
				dict.Remove(itemId);
			}
		}
	}

	/// <summary>
	/// ItemStack.cntをデクリメントする.
	/// </summary>
	public static void DecItemStack(int itemId, int count = 1) {
		if (!IsExistInstance) {
			return;
		}
		// Delegates with a negated count, so removal at zero follows IncItemStack.
		IncItemStack(itemId, -count);
	}
	
	/// <summary>
	/// 所持チェック
	/// </summary>
	///  <param name="itemId">searchするitemID</param>
	/// 0ならコンポーネント自体が取得できない 0以上なら所持個数が返ってくる
	public static int HaveItemStack(int itemId) {
		if (!IsExistInstance) {
			return 0;
		}
		Dictionary<int, ItemStack> dict = mItemStack.mValue;
		if (dict == null) {
			return 0;
		}
		if (!dict.ContainsKey(itemId)) {
			return 0;
		}
		return dict [itemId].cnt;
	}

	/// <summary>
	/// 所持アイテムの中から指定カテゴリだけリストで返す
	/// </summary>
	public static List<ItemStack> GetHaveCategoryItemStack(ItemCategoryId category_id)
	{
		List<ItemStack> list = null;

		Dictionary<int, ItemStack> dict = mItemStack.mValue;
		if (dict != null) {
			var item_list = new List<ItemStack>(dict.Values);
			foreach (var item in item_list) {
				if (item.category == (int)category_id) {
					if (list == null) {
						list = new List<ItemStack>();
					}
					list.Add(item);
				}
			}
		}

		return list;
	}

	/// <summary>
	/// 所持アイテムの中から指定カテゴリだけリストで返す
	/// </summary>
	public static List<ItemStack> GetHaveCategoryItemStack(int category_id)
	{
		List<ItemStack> list = null;

		Dictionary<int, ItemStack> dict = mItemStack.mValue;
		if (dict != null) {
			var item_list = new List<ItemStack>(dict.Values);
			foreach (var item in item_list) {
				if (item.category == category_id) {
					if (list == null) {
						list = new List<ItemStack>();
					}
					list.Add(item);
				}
			}
		}

		return list;
	}

	/// <summary>
	/// Looks up the text by the equipped assistant's message types. When no assistant is equipped
	/// (-1), the data is missing or the text is empty, it falls back to fixed type keys.
	/// </summary>
	public static string GetAssistantMessage(string _text_key)
	{
		string message = null;

		// アシスタント（秘書システム）のマスターデータを参照してメッセージのタイプを取得する
		int asstId = AssistantImage.GetAssistantId();
		if( asstId != -1 ) {

			AssistantData assistantData = AssistantDataManager.GetFromItemId(asstId);

			// メッセージのタイプに合わせてテキストを取得する
			if( assistantData != null ) {

				message = AssistantTextsDataManager.GetMessage( _text_key, assistantData.message_type, assistantData.message_base_type );
			}
		}
		
		if( string.IsNullOrEmpty( message ) ) {
			
			message = AssistantTextsDataManager.GetMessage( _text_key, "MSG_TYPE1", "MSG_BASE_FEMALE" );
		}		

        return message;
    }

	//------------------
	// 子供も含めてアクティブ状態を設定
	//------------------
	public static void DeactivateChildren(GameObject g, bool a) {
		g.SetActive(a);
		foreach(Transform ch in g.transform) {
			DeactivateChildren(ch.gameObject, a);
		}
	}

	public static string GetDeviceModel() {
		return SystemInfo.deviceModel;
	}

	/// <summary>
	/// Resets eight master-data managers through their instances.
	/// </summary>
	public void ResetMasterData() {
		// マスタデータのリセットを行う
		DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Instance.Reset();
		DataBase.ManagerBase<IapShopItemDataManager, IapShopItemData>.Instance.Reset();
		DataBase.ManagerBase<TipsDataManager, TipsData>.Instance.Reset();
		DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Instance.Reset();
		DataBase.ManagerBase<HelpMenuDataManager, HelpMenuData>.Instance.Reset();
		DataBase.ManagerBase<CupPraiseTextsDataManager, CupPraiseTextsData>.Instance.Reset();
		DataBase.ManagerBase<CupAwardDataManager, CupAwardData>.Instance.Reset();
		DataBase.ManagerBase<UseAgreementDataManager, UseAgreementData>.Instance.Reset();
	}

	/// <summary>
	/// Uses the given user or the stored one. Pass 0 builds the field-player atlas and pass 1 the
	/// goalkeeper atlas, each from five part textures in BodyTex order.
	/// </summary>
	public void UpdateUserUniform(UserData _user = null) {
		// ユーザデータ
		UserData user_data = _user;

		// 指定がなければ外部データから参照する
		if (user_data == null) {
			user_data = GameStateManager.mUserData.mValue;
		}

		for(int i = 0; i < 2; i++) {

			// 各部位のテクスチャ
			Texture[] tex_array = new Texture[5];



			UniformItemSet uniform_item;
			// フィールドプレーヤー用と、キーパー用があるので、それぞれ生成する
			if(i == 0) {
				uniform_item = user_data.field_uniform_items;
			}
			else {
				uniform_item = user_data.keeper_uniform_items;
			}

			// アイテムから、テクスチャを取得
			tex_array[(int)GameStateManager.BodyTex.PANTS] = LoadBodyTexture(uniform_item.pants_item_id);
			tex_array[(int)GameStateManager.BodyTex.SHIRT] = LoadBodyTexture(uniform_item.shirt_item_id);
			tex_array[(int)GameStateManager.BodyTex.SOCKS] = LoadBodyTexture(uniform_item.socks_item_id);
			tex_array[(int)GameStateManager.BodyTex.SHOES] = LoadBodyTexture(uniform_item.shoes_item_id);
			tex_array[(int)GameStateManager.BodyTex.GLOVE] = LoadBodyTexture(uniform_item.gloves_item_id);
			
			// テクスチャパーツ毎のサイズに変換して格納して返す
			if(i == 0) {
				m_fieldBodyTextures = AtlasBodyTex(tex_array);
			}
			else {
				m_keeperBodyTextures = AtlasBodyTex(tex_array);
			}
		}
	}

	/// <summary>
	/// Part ids below zero leave that slot empty, and empty slots are skipped when composing.
	/// partsId needs at least NUM entries.
	/// </summary>
	public static Color32[] AtlasBodyTex(int[] partsId, Color32[] baseImage = null) {
		Texture[] tex_array = new Texture[(int)GameStateManager.BodyTex.NUM];
		for (int i = 0;i < (int)GameStateManager.BodyTex.NUM; i++) {
			if(partsId[i] >= 0) {
				tex_array[i] = LoadBodyTexture(partsId[i]);
			}
		}
		return AtlasBodyTex(tex_array, baseImage);
	}

	// テクスチャパーツ毎のサイズに変換して格納して返す
	public static Color32[] AtlasBodyTex(Texture[] tex, Color32[] baseImage = null) {
		Color32[] body_tex_data = new Color32[256*256];

		if (baseImage != null) {
			Array.Copy(baseImage, body_tex_data, body_tex_data.Length);
		}

		if (tex == null) {
			return body_tex_data;
		}

		for(int i=0; i<tex.Length; ++i) {
			if(tex[i] != null) {
				Texture2D part_tex		= tex[i] as Texture2D;
				int tex_pos_y	= TEX_POS_Y[i];
				int tex_pos_x	= TEX_POS_X[i];

				// このままだと上下逆になるので調整
				tex_pos_y = 256 - part_tex.height - tex_pos_y;
				Color32[] part_image = part_tex.GetPixels32();
				int part_pos = 0;
				// Each part is copied one row at a time. After each row, the index skips the rest
				// of the 256-pixel line to reach the same column on the next row.
				int src_pos = 256 * tex_pos_y + tex_pos_x;

				// テクスチャの横幅だけパーツ構成用のデータを作る
				for(int j=0; j<part_tex.height; ++j) {
					for(int g=0; g<part_tex.width; ++g) {
						body_tex_data[src_pos] = part_image[part_pos];
						++part_pos;
						++src_pos;
					}
					src_pos += (256 - part_tex.width);
				}
			}
		}

		return body_tex_data;
	}
	
	//-------------------------------------
	// アイテムＩＤからボディテクスチャを取得
	//-------------------------------------
	private static Texture LoadBodyTexture(int itemID)
	{
		ItemData footballerItemData = null;

		// キャッシュから参照する
		footballerItemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get( itemID );

		if (footballerItemData != null)
		{
			return footballerItemData.LoadTexture();
		}

		return null;
	}

	//--------------------------------------
	// ユニフォームのテクスチャを取得（フィールドプレーヤー用）
	//--------------------------------------
	public Color32[] GetFeildPlayerBodyTexture(bool guild_uniform = false)
	{
		if (guild_uniform)
		{
			return GetGuildFeildPlayerBodyTexture ();
		}

		return m_fieldBodyTextures;
	}
	
	//--------------------------------------
	// ユニフォームのテクスチャを取得（キーパー用）
	//--------------------------------------
	public Color32[] GetGoalKeeperBodyTexture(bool guild_uniform = false)
	{
		if (guild_uniform)
		{
			return GetGuildGoalKeeperBodyTexture ();
		}

		return m_keeperBodyTextures;
	}

	private FieldGuildUniformItems m_field_guild_uniform;
	private KeeperGuildUniformItems m_keeper_guild_uniform;

	/// <summary>
	/// Regenerates only when nothing is cached or any of the five guild ids differs. Shoes and
	/// gloves are still taken from the user's own field items.
	/// </summary>
	public void UpdateGuildUniform(FieldGuildUniformItems field_guild_uniform)
	{
		if (field_guild_uniform != null)
		{
			if (m_field_guild_uniform == null
				|| m_field_guild_uniform.pants_guild_item_id != field_guild_uniform.pants_guild_item_id
				|| m_field_guild_uniform.shirt_guild_item_id != field_guild_uniform.shirt_guild_item_id
				|| m_field_guild_uniform.socks_guild_item_id != field_guild_uniform.socks_guild_item_id
				|| m_field_guild_uniform.shoes_guild_item_id != field_guild_uniform.shoes_guild_item_id
				|| m_field_guild_uniform.gloves_guild_item_id != field_guild_uniform.gloves_guild_item_id)
			{
				UserData user_data = GameStateManager.mUserData.mValue;
				UniformItemSet uniform_item = user_data.field_uniform_items;

				m_guildFieldBodyTextures = GenerateGuildUniform (uniform_item, field_guild_uniform);

				m_field_guild_uniform = field_guild_uniform;
			}
		}
	}

	/// <summary>
	/// Goalkeeper version of the method above, using the user's keeper items for shoes and gloves.
	/// </summary>
	public void UpdateGuildUniform(KeeperGuildUniformItems keeper_guild_uniform)
	{
		if (keeper_guild_uniform != null)
		{
			if (m_keeper_guild_uniform == null
				|| m_keeper_guild_uniform.pants_guild_item_id != keeper_guild_uniform.pants_guild_item_id
				|| m_keeper_guild_uniform.shirt_guild_item_id != keeper_guild_uniform.shirt_guild_item_id
				|| m_keeper_guild_uniform.socks_guild_item_id != keeper_guild_uniform.socks_guild_item_id
				|| m_keeper_guild_uniform.shoes_guild_item_id != keeper_guild_uniform.shoes_guild_item_id
				|| m_keeper_guild_uniform.gloves_guild_item_id != keeper_guild_uniform.gloves_guild_item_id)
			{
				UserData user_data = GameStateManager.mUserData.mValue;
				UniformItemSet uniform_item = user_data.keeper_uniform_items;

				m_guildKeeperBodyTextures = GenerateGuildUniform (uniform_item, keeper_guild_uniform);

				m_keeper_guild_uniform = keeper_guild_uniform;
			}
		}
	}

	/// <summary>
	/// Drops only the cached id sets, so the next UpdateGuildUniform regenerates. The guild atlases
	/// themselves are kept.
	/// </summary>
	public void ClearGuildUniform()
	{
		m_field_guild_uniform = null;
		m_keeper_guild_uniform = null;
	}

	/// <summary>
	/// Pants, shirt and socks come from guild items, and shoes and gloves from the user's items, in
	/// BodyTex slot order. Returns null when either argument is null.
	/// </summary>
	public Color32[] GenerateGuildUniform(UniformItemSet item, FieldGuildUniformItems field_guild_uniform)
	{
		if (field_guild_uniform != null && item != null) {
			// 各部位のテクスチャ
			Texture[] tex_array = new Texture[5];
			
			// アイテムから、テクスチャを取得
			tex_array [0] = LoadGuildBodyTexture (field_guild_uniform.pants_guild_item_id);
			tex_array [1] = LoadGuildBodyTexture (field_guild_uniform.shirt_guild_item_id);
			tex_array [2] = LoadGuildBodyTexture (field_guild_uniform.socks_guild_item_id);
			tex_array [3] = LoadBodyTexture (item.shoes_item_id);
			tex_array [4] = LoadBodyTexture (item.gloves_item_id);
			
			// テクスチャパーツ毎のサイズに変換して格納して返す
			return AtlasBodyTex (tex_array);
		}
		return null;
	}

	public Color32[] GenerateGuildUniform(UniformItemSet item, KeeperGuildUniformItems keeper_guild_uniform)
	{
		if (keeper_guild_uniform != null && item != null){
			// 各部位のテクスチャ
			Texture[] tex_array = new Texture[5];
			
			// アイテムから、テクスチャを取得
			tex_array [0] = LoadGuildBodyTexture (keeper_guild_uniform.pants_guild_item_id);
			tex_array [1] = LoadGuildBodyTexture (keeper_guild_uniform.shirt_guild_item_id);
			tex_array [2] = LoadGuildBodyTexture (keeper_guild_uniform.socks_guild_item_id);
			tex_array [3] = LoadBodyTexture (item.shoes_item_id);
			tex_array [4] = LoadBodyTexture (item.gloves_item_id);
			
			// テクスチャパーツ毎のサイズに変換して格納して返す
			return AtlasBodyTex (tex_array);
		}
		return null;
	}

	//-------------------------------------
	// ギルドアイテムＩＤからボディテクスチャを取得
	//-------------------------------------
	private Texture LoadGuildBodyTexture(int guild_item_id)
	{
		GuildItemsData footballerItemData = null;
		
		// キャッシュから参照する
		footballerItemData = GuildItemsDataManager.Get( guild_item_id );
		
		if (footballerItemData != null)
		{
			return footballerItemData.LoadTexture();
		}
		
		return null;
	}

	//--------------------------------------
	// ギルドユニフォームのテクスチャを取得（フィールドプレーヤー用）
	//--------------------------------------
	public Color32[] GetGuildFeildPlayerBodyTexture()
	{
		return m_guildFieldBodyTextures;
	}
	
	//--------------------------------------
	// ギルドユニフォームのテクスチャを取得（キーパー用）
	//--------------------------------------
	public Color32[] GetGuildGoalKeeperBodyTexture()
	{
		return m_guildKeeperBodyTextures;
	}

	/// <summary>
	/// ニュースURLのダミー文字列でURLを生成して返す
	/// </summary>
	/// <returns>The news URL.</returns>
	public static string getNewsUrlDummy()
	{
		string url = StringUtility.Format( NEWS_URL_DUMMY, "1", "1", "1" );
		return url;
	}

	//ギリギリタップでセリフが戻る
	private static readonly bool disableRematchFlag = true;
	private static readonly bool disableInviteFlag = false;
	private static readonly bool disableUnionFlag = false;
	private static readonly bool disableOthersFlag = false;
	//[3部]所属エリア切り替えメッセージ表示について
	private static readonly bool disableDivisionFlag = true;

	/// <summary>
	/// 1回復までの残り秒数
	/// 1:試合
	/// </summary>
	/// <returns>The one heal sec.</returns>
	/// <param name="type">Type.</param>
	public static int GetOneHealSec(int type = (int)CostType.Match) {
		int oneHealTime = 0;
		UserData userData = mUserData.mValue;
		switch ((CostType)type) {
		case CostType.Match:
			oneHealTime = userData.seconds_to_recover_match_point % m_recoveryTimeCostMatch;
			break;
		}
		return oneHealTime;
	}

	/// <summary>
	/// A null argument keeps the current list and only reruns SetIsUser and AfterSetup on each
	/// non-null team.
	/// </summary>
	public static void UpdateTeamData(List<TeamData> new_team_list = null) {
		if (new_team_list != null) {
			mTeamData.UpdateData(new_team_list);
		}
		if (mTeamData.mValue != null) {
			foreach (TeamData team in mTeamData.mValue) {
				if (team != null) {
					team.SetIsUser(true);
					team.AfterSetup();
				}
			}
		}

	}

	/// <summary>
	/// Returns the first team with the given deck number, or null.
	/// </summary>
	public static TeamData GetTeamData(int deck_num) {
		TeamData team_data = null;
		if (mTeamData.mValue != null) {
			foreach (TeamData team in mTeamData.mValue) {
				if(team != null && team.deck_num == deck_num) {
					team_data = team;
					break;
				}
			}
		}
		return team_data;
	}

	/// <summary>
	/// 現在の適応デッキタイプからデータを取得
	/// </summary>
	/// <returns>The team data.</returns>
	public static TeamData SearchTeamData(int deck_type) {
		TeamData team_data = null;
		if (mTeamData.mValue != null) {
			foreach (TeamData team in mTeamData.mValue) {
				if(team != null && team.CheckDeckType(deck_type)) {
					team_data = team;
					break;
				}
			}
		}
		return team_data;
	}

	/// <summary>
	/// Deck 1 is used when no team has the main deck type.
	/// </summary>
	public static int GetCurrentMainDeckNum() {
		int deckNum = 1;
		TeamData team = SearchTeamData(GameConstantDataManager.Get("DECK_TYPE_MAIN").intValue);
		if (team != null) {
			deckNum = team.deck_num;
		}
		return deckNum;
	}

	/// <summary>
	/// Deck 101 is used when no team has the spare-1 type.
	/// </summary>
	public static int GetCurrentArenaMainDeckNum() {
		int deckNum = 101;
		TeamData team = SearchTeamData(GameConstantDataManager.Get("DECK_TYPE_SPARE_1").intValue);
		if (team != null) {
			deckNum = team.deck_num;
		}
		return deckNum;
	}

	/// <summary>
	/// Uses the guild-cup deck when one exists, otherwise the main deck number.
	/// </summary>
	public static int GetCurrentUnionMainDeckNum() {
		int deckNum = GetCurrentMainDeckNum();
		TeamData team = SearchTeamData(GameConstantDataManager.Get("DECK_TYPE_GUILD_CUP").intValue);
		if (team != null) {
			deckNum = team.deck_num;
		}
		return deckNum;
	}

	/// <summary>
	/// その時点のメインデッキ番号を返す
	/// </summary>
	/// <returns>The challenge cup main deck number.</returns>
	public static int GetChallengeCupDeckNum() {
		//発見時のメインデッキ番号
		int deck_num = SaveDataManager.Data.m_Challenge_cup_main_deck_num;
		if (GetTeamData(deck_num) != null) {
			return deck_num;
		}
		//リーグ中にデッキを変更した場合は、通常のメインデッキを利用
		return GetCurrentMainDeckNum();
	}

    /// <summary>
    /// CPカップ終了時のクラスに持たせるデッキの位置を返す
    /// </summary>
    public static int GetCupDeckNum(int schedule_id)
    {
		if(schedule_id == SaveDataManager.Data.m_Regist_deck_num_cup_schedule_id) {
			//発見時のメインデッキ番号
			int deckNum = SaveDataManager.Data.m_Cup_main_deck_num;
			if (GetTeamData(deckNum) != null) {
				return deckNum;
			}
		}

        TeamData team = SearchTeamData(GameConstantDataManager.Get("DECK_TYPE_CUP").intValue);
        if (team != null) {
            return team.deck_num;
        }

        return GetCurrentMainDeckNum();
    }

	/// <summary>
	/// レギュレーションカップ終了時のクラスに持たせるデッキの位置を返す
	/// </summary>
	public static int GetRegulationCupDeckNum(int schedule_id)
	{
		if(schedule_id == SaveDataManager.Data.m_Regist_deck_num_cup_schedule_id) {
			//発見時のメインデッキ番号
			int deckNum = SaveDataManager.Data.m_Regulation_cup_main_deck_num;
			if (GetTeamData(deckNum) != null) {
				return deckNum;
			}
		}
		
		TeamData team = SearchTeamData(GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue);
		if (team != null) {
			return team.deck_num;
		}
		
		return GetCurrentMainDeckNum();
	}

	//メインデッキ変更制御フラグ更新
	public static void UpdateUserDeckFlag(List<TeamData> data_list) {
		if (mTeamData.mValue == null || data_list == null || data_list.Count == 0)
			return;

		int count = mTeamData.mValue.Count;

		for (int i = 0, end = data_list.Count; i < end; ++i) {
			TeamData update_team = data_list[i];
			for (int j = 0; j < count; j++) {
				if (mTeamData.mValue[j].deck_num == update_team.deck_num) {
					mTeamData.mValue[j].SetDeckFlag(update_team);
					break;
				}
			}
		}
	}

	#region ローカル通知

	/// <summary>
	/// ローカル通知マネージャー
	/// </summary>
	public static LocalNotificationManager localNotificationManager = null;
	/// <summary>
	/// ローカル通知初期化
	/// </summary>
	private static void LocalNotificationInitialize(UserData userData)
	{
		if(userData == null)
		{
			return;
		}

		if(localNotificationManager != null)
		{
			// マネージャーが作成済みの場合、何もしない
			return;
		}

		//ローカル通知マネージャーの取得
		localNotificationManager = new LocalNotificationManager();
		// ユーザーの各項目の回復完了時間を通知するプッシュ通知をキャンセル
		localNotificationManager.cancelAll(userData);
	}
	/// <summary>
	/// ローカル通知キャンセル
	/// </summary>
	public static void LocalNotificationCancel(UserData userData){
		if(userData == null)
		{
			return;
		}

		if(localNotificationManager == null)
		{
			// マネージャー作成
			localNotificationManager = new LocalNotificationManager();
		}

		if(localNotificationManager != null)
		{
			// ユーザーの各項目の回復完了時間を通知するプッシュ通知をキャンセル
			localNotificationManager.cancelAll(userData);
		}
	}
	/// <summary>
	/// ローカル通知登録
	/// </summary>
	public static void LocalNotificationRegist(UserData userData)
	{
		if(userData == null)
		{
			return;
		}
		if(localNotificationManager == null)
		{
			// マネージャー作成
			localNotificationManager = new LocalNotificationManager();
		}
		
		if(localNotificationManager != null)
		{
			// ユーザーの各項目の回復完了時間を通知するプッシュ通知をセット
			localNotificationManager.registAll(userData);
		}
	}
	#endregion

	/// <summary>
	/// Stores the possibility data and replaces the entry list with the message's current cups.
	/// </summary>
	public static void SetCurrentCupData(Network.MessageGetPossibilityCup msg)
	{
		mCurrentCupData.mPossibilityCup.Set(msg);
		SetEntryCupData(msg.mCurrentCups);
	}

	public static List<CurrentCup> GetEntryCupData()
	{
		return m_entryCups;
	}

	public static void SetEntryCupData( List<CurrentCup> _current_cups )
	{
		m_entryCups = _current_cups;
	}

	/// <summary>
	/// Converts each entry and marks it as coming from the login API. Null clears the list instead
	/// of leaving old data.
	/// </summary>
	public static void SetEntryCupData( List<EntryCup> _entry_cups)
	{
		if (_entry_cups != null) {
			m_entryCups = new List<CurrentCup>();
			foreach(var cup in _entry_cups){
				var current = cup.ConvertCurrentCup();
				current.is_login_api = true;
				m_entryCups.Add(current);
			}
		} else {
			m_entryCups = null;
		}

	}

	/// <summary>
	/// True when game points are at or above the configured maximum.
	/// </summary>
	public static bool IsMoneyMax()
	{
		if( mUserData.mValue.game_point >= GameConstantDataManager.Get("MAX_GAME_POINT").intValue )
			return true;

		return false;
	}

	public static bool IsMedalMax()
	{
		if( mUserData.mValue.medal >= GameConstantDataManager.Get("MAX_MEDAL").intValue)
			return true;

		return false;
	}

	/// <summary>
	/// True when adding money would exceed the maximum. The sum is computed as long, so large
	/// amounts do not wrap around.
	/// </summary>
	public static bool IsOverMoney(long money)
	{
		int current = mUserData.mValue.game_point;
		
		if( current + money > GameConstantDataManager.Get("MAX_GAME_POINT").intValue )
			return true;
		
		return false;
	}

	public static bool IsOverMedal(long medal)
	{
		int current = mUserData.mValue.medal;
		
		if( current + medal > GameConstantDataManager.Get("MAX_MEDAL").intValue)
			return true;

		return false;
	}

	private bool m_shouldActivateLoadingCircle;

	/// <summary>
	/// Records the requested state when is_save_activate is true, but shows nothing while the
	/// now-loading image is enabled. UpdateLoadingCircleState later applies the recorded state.
	/// </summary>
	public void SetLoadingCircle(bool is_active, bool is_save_activate = true)
	{
		if (is_save_activate){
			m_shouldActivateLoadingCircle = is_active;
		}

		if (is_active){
			if (NowLoadingImage.Instance.IsEnable()){
				is_active = false;
			}
		}

		SetLoadingCircleActive(is_active);
	}

	public void SetLoadingCircleActive(bool flg)
	{
		LoadingCircle loading_circle = LoadingCircle.Instance;
		if (loading_circle != null){
			loading_circle.gameObject.SetActive(flg);
		}
	}

	/// <summary>
	/// ローディングアイコンが現在表示されているか
	/// </summary>
	public bool IsActiveLoadingCircle()
	{
		LoadingCircle loading_circle = LoadingCircle.Instance;
		if (loading_circle != null) {
			return loading_circle.gameObject.activeSelf;
		}
		return false;
	}

	public void SetProgressActive(bool flg)
	{
		LoadingCircle loading_circle = LoadingCircle.Instance;
		if (loading_circle != null){
			loading_circle.SetProgressActive(flg);
		}
	}
	
	public void SetProgress(int percent)
	{
		LoadingCircle loading_circle = LoadingCircle.Instance;
		if (loading_circle != null){
			loading_circle.SetProgress(percent);
		}
	}

	/// <summary>
	/// Applies the state last saved by SetLoadingCircle; it does nothing if no circle exists.
	/// </summary>
	public void UpdateLoadingCircleState()
	{
		LoadingCircle loading_circle = LoadingCircle.Instance;
		if (loading_circle != null){
			loading_circle.gameObject.SetActive(m_shouldActivateLoadingCircle);
		}
	}

	/// <summary>
	/// Clears the three cup award badges when badge data exists.
	/// </summary>
	public void ClearCupResultNaviFlg()
	{
		if( GameStateManager.mUserBadge != null )
		{
			GameStateManager.mUserBadge.is_cup_award = 0;
			GameStateManager.mUserBadge.is_regulation_cup_award = 0;
			GameStateManager.mUserBadge.is_challenge_cup_award = 0;
		}
	}

	private static bool m_isTutorialSkipScout = false;

	public void SetSkipTutorialScout(bool is_skip)
	{
		m_isTutorialSkipScout = is_skip;
	}

	public bool GetSkipTutorialScout()
	{
		return m_isTutorialSkipScout;
	}
	
	//------------------------------------------------
	// 初心者キャンペーンの対象か
	//------------------------------------------------
	public static bool IsBeginnerCampaignTarget()
	{
		// このレベルを越えていたら、対象外
		if( mUserData.mValue.level > GameConstantDataManager.GetConstantData("ROOKIE_LIMIT_CLUB_LEVEL").intValue )
			return false;

		return true;
	}

	/// <summary>
	/// 各時刻を元に残り時間を計算し、範囲外だったらfalseを返し、範囲内だったらtrueを返す
	/// </summary>
	/// <param name="time_zone_type">Time zone type.</param>
	/// <param name="start_at">Start_at. サーバーから受け取った値をそのまま入れる。nullで範囲判定を無視</param>
	/// <param name="end_at">End_at. サーバーから受け取った値をそのまま入れる</param>
	public static bool IsWithinTheTime(int time_zone_type, string start_at, string end_at)
	{
		if(end_at == null || start_at == end_at)
		{
			return false;
		}
		TimeSpan remaining = new TimeSpan();
		return IsWithinTheTime( time_zone_type, start_at, end_at, out remaining );
	}

	/// <summary>
	/// 終了時刻までの残り時間を求め、現在時刻が開始時刻から終了時刻の前までならtrueを返す
	/// 各時刻はtime_zone_typeの時間としてUTCに直して比べる
	/// </summary>
	/// <param name="start_at">開始時刻。nullで開始側の判定を無視</param>
	/// <param name="end_at">終了時刻。nullで終了側の判定を無視</param>
	/// <param name="remaining">終了時刻までの残り時間（終了時刻が無ければ0）</param>
	public static bool IsWithinTheTime(int time_zone_type, string start_at, string end_at, out TimeSpan remaining)
	{
		remaining = new TimeSpan();
		DateTime now = GetCurrentTime();
		if (!string.IsNullOrEmpty(start_at) && now < ConvertTimeToUTCZero(time_zone_type, DateTime.Parse(start_at)))
		{
			return false;
		}
		if (string.IsNullOrEmpty(end_at))
		{
			return true;
		}
		remaining = ConvertTimeToUTCZero(time_zone_type, DateTime.Parse(end_at)) - now;
		return remaining > TimeSpan.Zero;
	}

	/// <summary>
	/// UTC falls to the default branch of ConvertTimeToUTCZero, so end_at is compared unchanged.
	/// </summary>
	public static bool IsBeforeTimeUtc( string end_at)
	{
		return IsBeforeTime( (int)TimeZoneType.UTC, end_at );
	}

	public static bool IsBeforeTime(int time_zone_type,string end_at)
	{	
		TimeSpan remaining = new TimeSpan();
		return IsWithinTheTime( time_zone_type, null, end_at, out remaining );
	}

	/// <summary>
	/// 端末時計が前回ログイン時間より前か、前回ログイン日ではないか
	/// </summary>
	/// <returns><c>true</c> if this instance is other login day the specified date_str; otherwise, <c>false</c>.</returns>
	/// <param name="date_str">Date string.</param>
	public static bool IsOtherLoginDay(string date_str)
	{
		if(date_str == null || date_str.Length <= 0)
		{
			return true;
		}
		
		DateTime now = GetCurrentTime();
		DateTime login_date;
		
		if( DateTime.TryParse(date_str, out login_date))
		{
            var span = now - login_date;
			if( span.TotalSeconds > 0 )
			{
				if( span.TotalDays > 1)
				{
					return true;
				}
				else
				{
					var loginDate = GetTimeZoneTypeTime((int)TimeZoneType.NATIONAL, login_date);
					var nowDate = GetTimeZoneTypeTime((int)TimeZoneType.NATIONAL, now);

					if (loginDate.Hour < LOGIN_HOUR)
					{
						if (nowDate.Hour >= LOGIN_HOUR)
						{
							return true;
						}
					}
					else
					{
						if (loginDate.Day != nowDate.Day && nowDate.Hour >= LOGIN_HOUR){
							return true;
						}
					}

				}
			}

		}
		
		return false;
	}

	/// <summary>
	/// 現在時刻を取得する(サーバー時刻基準の場合はサーバー時刻から算出)
	/// </summary>
	public static DateTime GetCurrentTime()
	{
		if(!NetworkManager.Instance.IsLoggedIn || !GameStateManager.IsServerBasedTime)
		{
			return DateTime.UtcNow;
		}

		TimeSpan time_span = DateTime.Now - m_setLocalTime;
		DateTime current_time = m_baseServerTime.AddMilliseconds(time_span.TotalMilliseconds);

		return current_time;
	}

	/// <summary>
	/// 時刻更新
	/// </summary>
	/// <param name="_time">サーバーから受け取った時刻文字列</param>
	public static void UpdateServerTime(string _time)
	{
		if(!string.IsNullOrEmpty(_time))
		{
			m_baseServerTime = DateTime.Parse(_time);
			m_setLocalTime = DateTime.Now;
		}
	}

	//------------------------------------------------
	// 時間タイプ別の時間をUTCに変換
	//------------------------------------------------
	public static DateTime ConvertTimeToUTCZero(int time_zone_type, DateTime target_time)
	{
		DateTime date_time = new DateTime();

		switch((TimeZoneType)time_zone_type)
		{
			case TimeZoneType.NATIONAL: // 国別時間
			{
				int time_correction = 0;
				if( !getRegionTimeCorrection(ref time_correction) )
				{
					return TimeZoneInfo.ConvertTimeToUtc(target_time);
				}

				time_correction *= -1;
				date_time = target_time.AddMinutes(time_correction);
			}
			break;

			case TimeZoneType.PHASE_4:       // 大陸別時間
			case TimeZoneType.CONTINENT:     // 大陸別時間
			{
				int time_correction = 0;
				if( !getPhaseTimeCorrection(ref time_correction, time_zone_type) )
				{
					return TimeZoneInfo.ConvertTimeToUtc(target_time);
				}

				time_correction *= -1;
				date_time = target_time.AddMinutes(time_correction);
			}
			break;

			default:
				date_time = target_time;
			break;
		}

		return date_time;
	}


	/// <summary>
	/// リージョンの時間補正値を取得する
	/// </summary>
	/// <returns><c>true</c>取得した<c>false</c>取得失敗</returns>
	/// <param name="time_correction">Time correction.補正時間(分)</param>
	private static bool getRegionTimeCorrection(ref int time_correction)
	{
		if( DataBase.ManagerBase<RegionDataManager, RegionData>.Count == 0 ) {
			
			if( !DataBase.ManagerBase<RegionDataManager, RegionData>.Instance.Load( -1 ) )
				return false;
		}

		RegionData[] master = RegionDataManager.MakeList( );
		foreach( RegionData data in master )
		{
			if(data.id == SaveDataManager.Data.region_id)
			{
				time_correction = data.time_correction;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 大陸フェーズの時間補正値を取得する
	/// </summary>
	/// <returns><c>true</c>取得した<c>false</c>取得失敗</returns>
	/// <param name="time_correction">Time correction.補正時間(分)</param>
	private static bool getPhaseTimeCorrection(ref int time_correction, int time_zone_type)
	{		
		UserData user_data = mUserData.mValue;
		int hometown_id = 0;
		if( user_data != null ){
			hometown_id = user_data.hometown_id;
		}
		
		int phase = (time_zone_type == (int)GameStateManager.TimeZoneType.PHASE_4) ? 4 : 5;
		bool result = false;
		
		if(hometown_id != 0){
			
			if( DataBase.ManagerBase<PhaseGroupsDataManager, PhaseGroupsData>.Count == 0 ) {
				DataBase.ManagerBase<PhaseGroupsDataManager, PhaseGroupsData>.Instance.Load( -1 );
			}
			
			// ホームタウンからphase参照
			int phase_id = PhaseGroupsDataManager.GetPhaseId(phase, hometown_id);
			if(phase_id != -1 ){
				
				if( DataBase.ManagerBase<PhasesDataManager, PhasesData>.Count == 0 ) {
					DataBase.ManagerBase<PhasesDataManager, PhasesData>.Instance.Load( -1 );
				}
				
				PhasesData[] master = PhasesDataManager.MakeList();
				foreach(PhasesData cont_data in master){
					if(cont_data.id == phase_id){
						time_correction = cont_data.time_correction;
						result = true;
						break;
					}
				}
			}
		}
		
		return result;
	}

	//------------------------------------------------
	// 時間タイプ別に時間取得
	//------------------------------------------------
	public static DateTime GetTimeZoneTypeTime(int time_zone_type)
	{
		return GetTimeZoneTypeTime(time_zone_type, GetCurrentTime());
	}

	/// <summary>
	/// Inverse of ConvertTimeToUTCZero: adds the correction minutes. When the lookup fails, it
	/// returns the time unchanged instead of converting it.
	/// </summary>
	public static DateTime GetTimeZoneTypeTime(int time_zone_type, DateTime targetTime)
	{
		DateTime date_time = new DateTime();

		switch((TimeZoneType)time_zone_type)
		{
			case TimeZoneType.UTC:		// UTC
				date_time = targetTime;
			break;

			case TimeZoneType.NATIONAL: // 国別時間
			{
				int time_correction = 0;
				if( !getRegionTimeCorrection(ref time_correction) )
				{
					return targetTime;
				}

				date_time = targetTime.AddMinutes(time_correction);
			}
			break;

			case TimeZoneType.PHASE_4:       // 大陸別時間
			case TimeZoneType.CONTINENT:     // 大陸別時間
			{
				int time_correction = 0;
				if( !getPhaseTimeCorrection(ref time_correction, time_zone_type) )
				{
					return targetTime;
				}

				date_time = targetTime.AddMinutes(time_correction);
			}
			break;

			default:
				date_time = targetTime;
			break;
		}

		return date_time;
	}

	// キャンペーンの時間判定
	public static bool IsLimitedTimeOffer(DateTime end_at)
	{
		var remaining = end_at - DateTime.Now;
		var result = IsInLimitTime(remaining);
		return result;
	}

	/// <summary>
	/// IsBeforeTime同様日をまたぐ１秒でも日数が影響する
	/// 00:00:00ぴったりの場合、日をまたがない
	/// </summary>
	/// <returns><c>true</c>, if in limit time was ised, <c>false</c> otherwise.</returns>
	/// <param name="remaining">Remaining.</param>
	public static bool IsInLimitTime(TimeSpan remaining)
	{
		int day = remaining.Days;

		if (remaining.Hours== 0 && remaining.Minutes == 0 && remaining.Seconds == 0){
			if(day <=  LIMITED_TIME_OFFER_DAY){
				return true;
			}
		}else{
			day += 1;
			if(day <=  LIMITED_TIME_OFFER_DAY){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// If the stopwatch reading has gone back by more than TIME_ERROR_TIME since the previous call,
	/// the error is latched. The check stops once the error is set.
	/// </summary>
	private static void UpdateFrameTime()
	{
		m_nowTime = m_updateDataTimer.GetElapsed();

		// エラーチェック
		if (!m_timeError)
		{
			TimeSpan backTime = m_prevTime - m_nowTime;
			if (backTime > CommonDefine.TIME_ERROR_TIME)
			{
				m_timeError = true;
			}
		}

		m_prevTime = m_nowTime;
	}
	/// <summary>
	/// Applies recovery to the stored user's match points using the shared clock fields.
	/// </summary>
	private static void UpdateHealCost() {
		UserData user_data = mUserData.mValue;
		HealCost(m_recoveryTimeCostMatch,
			user_data.match_point_max,
			ref user_data.match_point,
			ref user_data.seconds_to_recover_match_point,
			ref m_startTimeCostMatch);
	}
	
	/// <param name="pntsec">回復量(point/秒)</param>
	/// <param name="max">最大値</param>
	/// <param name="now">現在値</param>
	/// <param name="full">完全回復時間</param>
	private static void HealCost(int pntsec, int max, ref int now, ref int full, ref TimeSpan startTime) {
		int heal = max - now;
		if (heal <= 0) {
			return;
		}
		
		TimeSpan elapsed = m_nowTime - startTime;
		int healTimes = (int)elapsed.TotalSeconds / pntsec;
		healTimes = Math.Max(healTimes, 0);
		
		if (m_secUpdateFlag) {
			startTime = startTime + new TimeSpan(0, 0, healTimes * pntsec);
			AddCost(false, healTimes, pntsec, max, ref now, ref full, ref startTime);
		}
	}
	
	/// <summary>
	/// Refuses a result below zero and clamps above max. A full result sets full to 0. Leaving full
	/// starts a new cycle from m_nowTime. Otherwise seconds-to-full is the remaining points times
	/// pntsec minus the time since the cycle start: max 10, now 7, 300 s and 50 s elapsed give 850.
	/// </summary>
	private static bool AddCost(bool test, int add, int pntsec,	int max, ref int now, ref int full, ref TimeSpan startTime) {
		int nextNow = now + add;
		if (nextNow > max) {
			nextNow = max;
		} else if (nextNow < 0) {
			return false;
		}
		if (test) {
			return true;
		}
		now = nextNow;
		
		if (now >= max) {
			full = 0;
			return true;
		}
		if (full == 0) {
			startTime = m_nowTime;
		}
		full = (max - now) * pntsec - (int)(m_nowTime - startTime).TotalSeconds;
		return true;
	}

	// 保存された経過時間から終端時間を生成する
	private static void CalcCostLastTime(int pntsec, int max, int now, int full, ref TimeSpan startTime) {
		int heal = max - now;
		int time = full -  heal * pntsec;
		startTime = m_nowTime + new TimeSpan(0, 0, time);
	}

	/// <summary>
	/// Runs only during a game. The order is: sample the clock, raise the per-second flag on a
	/// seconds change, show the clock error dialog (which returns to the title on OK) whenever no
	/// modal dialog is open, apply recovery, then clear the flag.
	/// </summary>
	public void Update() { 
		if (!m_execute) {
			return;
		}
		
		UpdateFrameTime();

		// 更新タイミング
		if (!m_secUpdateFlag) {
			m_secUpdateFlag = (m_lastSecCheckTime.Seconds != m_nowTime.Seconds);
			if (m_secUpdateFlag) {
				m_lastSecCheckTime = m_nowTime;
			}
		}
		
		// タイムエラー
		if (m_timeError) {
			DialogManager dlgMgr = DialogManager.mInstance;
			if (!dlgMgr.IsModal) {

				string message = StringUtility.Format( TextDataManager.Change("MSG_ERROR_D_NOT_TIME_MATCHES"), Network.StatusCode.FRAME_TIME_BACK_ERROR );
				dlgMgr.CallAppliDialogError(message,
					BaseDialog.ButtonType.Ok, true, delegate(Dialog dialog, int result) {
						GotoTitle();
					}, Network.StatusCode.FRAME_TIME_BACK_ERROR, true, null);
			}
		}
		
		UpdateHealCost(); 

		m_secUpdateFlag = false;
	}

	private static int m_userId;

	/// <summary>
	/// Login bonus held by StartGame until StartGameGetCallbackNextFinish hands it to the login
	/// bonus scene.
	/// </summary>
	private static LoginBonusAll m_bonusDataAll;

	// 試合の状態
	public static bool mIsMatchStarted = false;
	public static bool mIsContinueMatch = false;
	public static bool NoNeedCheckStatus = false;
	/// <summary>
	/// Read live from the formation tutorial on each access.
	/// </summary>
	public static bool mIsTutorial { get { return FormationTutorial.IsTutorialMatch(); } }
	// 所持アイテム(ギルドユニフォーム)は、このマネージャーのものを別名で読む
	public static GameStateManager mPossessionItems { get { return GetInstance(); } }

	// オープニングデモ: スキップ、サイン色紙の完成、サインアップするユーザーデータ
	private bool m_isDemoSkip = false;
	private bool m_isDemoSign = false;
	private UserData m_demoUserData = null;
	public bool GetDemoSkip() { return m_isDemoSkip; }
	public void SetDemoSkip() { m_isDemoSkip = true; }
	public bool GetDemoSign() { return m_isDemoSign; }
	public void SetDemoSign() { m_isDemoSign = true; }
	public void SetDemoUserData(UserData data) { m_demoUserData = data; }
	public void RegisterDemoUserData()
	{
		// Sends a sign-up with the user data stored by SetDemoUserData; the response goes to
		// callbackDemoSignUp.
		new Network.MessageSignUp(callbackDemoSignUp, m_demoUserData).Send();
	}
	/// <summary>
	/// Returns false when the message is incomplete or invalid. Otherwise it fills the data holders
	/// from the response.
	/// </summary>
	private bool callbackDemoSignUp(Network.Message message)
	{
		Network.MessageSignUp sign_up = message as Network.MessageSignUp;
		if (message.state != Network.Message.State.COMPLETE || sign_up.isValid == false)
		{
			return false;
		}
		InitializeUserDataOnSignUp(sign_up);
		return true;
	}

	// 画面側（トップ・その他・試合開始・ヘッダー）が読む状態
	public static GameStateManager mGuild { get { return GetInstance(); } }
	public static GameStateManager mBodyTextureManager { get { return GetInstance(); } }
	// 試合開始の通信中
	public static bool IsStartMatchNetwork = false;
	// コミュニティ（フレンド）は制限なく開いている
	public static bool mIsCommunityOpened = true;
	// 区分選択を SNS 欄の位置に出す新しい表示（既定は使わない）
	public static bool isNewDivisionCommunicationPermission = false;
	// 選べる区分が一つしかなければ区分選択は出さない
	public static bool isAdjustDivision { get { return DivisionDataManager.Count <= 1; } }
	/// <summary>
	/// True only while the scene changer reports the title scene.
	/// </summary>
	public static bool isTitle { get { return SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.TITLE; } }
	// キャリアのレイドに挑戦中（キャリアのマネージャーがまだ無ければ挑戦していない）
	public static bool IsInEventRaid
	{
		// Searches the scene for the career manager on every read; true only when a raid challenge
		// is present in its status response.
		get
		{
			CareerDataManager career = FindObjectOfType<CareerDataManager>();
			return career != null && career.mCareerStatusResponse != null && career.mCareerStatusResponse.mChallengeRaid != null;
		}
	}
	/// <summary>
	/// Enum overload that forwards to the int version using the current time.
	/// </summary>
	public static DateTime GetTimeZoneTypeTime(TimeZoneType time_zone_type) { return GetTimeZoneTypeTime((int)time_zone_type); }
	// メニュー・ミニゲームが読む状態
	public static GameStateManager mMyClub { get { return GetInstance(); } }
	public static GameStateManager mLocalAssetsVarsion { get { return GetInstance(); } }
	/// <summary>
	/// Alias of UserId, which is 0 after ExitGame.
	/// </summary>
	public static int CurrentUserId { get { return UserId; } }
	public static bool DISABLE_UNION_FLG { get { return DisableUnion; } }
	// カップのエントリー編成中・カップの再戦
	public static bool mIsCupEntryEdit = false;
	public static bool mIsCupReMatch = false;
	public static bool IsExistTeacherData = false;
	public static bool lbg = false;
	/// <summary>
	/// Both nested classes expose JP under the name JAPAN, which equals NATIONAL.
	/// </summary>
	public static class TIME_ZONE_TYPE { public const TimeZoneType JAPAN = TimeZoneType.JP; }
	public static class TimeSoneTypeDefine { public const TimeZoneType JAPAN = TimeZoneType.JP; }
	/// <summary>
	/// Enum overload that forwards to the int version with an explicit time.
	/// </summary>
	public static DateTime GetTimeZoneTypeTime(TimeZoneType time_zone_type, DateTime targetTime) { return GetTimeZoneTypeTime((int)time_zone_type, targetTime); }
	// クラブ情報・フレンド欄の表示モード（既定はどれも通常表示）
	public static bool IsExtraMode = false;
	public static bool mIsIndividual = false;
	public static bool mIsPublicFriendly = false;
	public static bool mIsFaith = false;
	public static bool mIsHideGuildInfo = false;
}
