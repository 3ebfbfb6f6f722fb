/*
 * Holds per-device settings and progress as public fields that SaveDataManager serializes to JSON
 * as one object. InitialSetup sets first-launch defaults for a new object. CheckMemberInstance
 * fills in null nested objects and collections, both for a new object and after loading JSON
 * written before a field existed. Value-type fields missing from old JSON keep their type defaults
 * (0 or false), not the InitialSetup values.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 端末に保存するユーザーの設定と進行状況
/// SaveDataManager が PlayerPrefs に JSON で保存する。
/// </summary>
[Serializable]
public class SaveData
{
	/// <summary>未成年の確認状態</summary>
	[Serializable]
	public class YoungProtect
	{
		public int mBirthYear;
		public int mBirthMonth;
		public int mAge;
		public bool mIsAdault;
		public bool mHasAgeConfirm;
		public bool mHasParentConfirm;

		/// <summary>
		/// Age is taken as given, not computed from year and month. Adulthood is age 20 or more: 19
		/// gives false and 20 gives true. The age-confirmed flag is always set, and the parent flag
		/// is left alone.
		/// </summary>
		public void SetBirth(int year, int month, int age)
		{
			mBirthYear = year;
			mBirthMonth = month;
			mAge = age;
			mIsAdault = age >= 20;
			mHasAgeConfirm = true;
		}

		/// <summary>
		/// Can clear the parent confirmation as well as set it.
		/// </summary>
		public void SetParentAgree(bool agree)
		{
			mHasParentConfirm = agree;
		}
	}

	/// <summary>エリア毎の新しく追加されたリーグ</summary>
	[Serializable]
	public class CareerNewLeague
	{
		public int m_AreaId;
		/// <summary>
		/// CheckMemberInstance does not create this array, so an entry can hold null here.
		/// </summary>
		public int[] m_LeagueIds;
	}

	public bool first_boot_saved;
	public bool first_packboot_saved;
	public int region_id;
	public int division_id;
	public int nationality_id;
	public int m_HometownId;
	public DataBase.Language m_LanguageID;
	public DataBase.Language m_OldLanguageID;
	public bool m_ChangeLanguage;
	public CommonParam.RESOLUTION m_Resolution;
	public int m_FrameRate;
	public bool m_EnableBgm;
	public bool m_SeEnable;
	public bool m_MakeUserData;

	public TutorialData.EventData m_TutorialEventData;
	public YoungProtect mYoungProtect;
	public string m_WebViewUrls;

	public int career_select_type;
	public int career_select_normal_area;
	public int career_select_event_area;
	public List<CareerNewLeague> m_CareerNewLeagueList;
	/// <summary>
	/// Newtonsoft writes the int keys as JSON property-name strings and parses them back to int
	/// when loading.
	/// </summary>
	public Dictionary<int, bool> m_CareerClearList;

	public int m_EntryCupType;
	public int m_EntryTargetScheduleValue;
	public int m_CupLastPhaseId;
	public bool m_IsLostEntryCup;
	public bool m_LoginCupNotice;
	public int m_Cup_main_deck_num;
	public int m_Regulation_cup_main_deck_num;
	public int m_Challenge_cup_main_deck_num;
	public int m_Regist_deck_num_cup_schedule_id;

	public PlayerSort.SettingData m_PlayerSortSettingPlayerList;
	public PlayerSort.SettingData m_PlayerSortSettingFormation;
	public PlayerSort.SettingData m_PlayerSortSettingSellList;
	public PlayerSort.SettingData m_PlayerSortSettingTrade;
	public PlayerSort.SettingData m_PlayerSortSettingRental;
	public bool m_DispFormationExplain;
	public bool m_ScoutUseTicket;
	public int m_RarePlayerScoutNum;
	public int m_SentMaxTeamPower;

	public string m_AbroadLastVisited;
	public List<DateTime> m_AbroadEndList;
	public string m_DailTrainingLastVisited;
	public string m_DailyTrainingLastPlayed;
	public string m_CareerLastPlayed;
	public string m_EventAreaLastPlayed;
	public string m_ArenaLastPlayed;
	public string m_UnionLastPlayed;
	/// <summary>
	/// Holds default(DateTime) until something assigns it, because neither InitialSetup nor
	/// CheckMemberInstance sets it.
	/// </summary>
	public DateTime m_MedalTradeLastOpenedUtcTime;
	public DateTime m_ExchangeTicketLastOpenedUtcTime;
	/// <summary>
	/// When loaded from JSON, the array keeps its saved length; a length of 5 is only used when the
	/// field is null.
	/// </summary>
	public string[] m_SecretaryNaviLastViewed;
	public bool m_IsCampaignSecretary;
	public bool m_CampaignAssetUpdate;
	public List<int> m_DisplayedCampaignIds;
	public int[] m_FooterMenu;
	public string m_FiredGuildName;

	public int m_LocalNotificationFlag;
	public int m_LocalNotificationStartHour;
	public int m_LocalNotificationStartMinute;
	public int m_LocalNotificationEndHour;
	public int m_LocalNotificationEndMinute;

	public bool m_AlreadyReviewed;
	public bool m_RejectedReview;
	public int m_ReviewVersion;
	public bool m_SelectedSupport;
	public bool m_IsExternalAchievementLogin;

	public Dictionary<string, int> m_MasterVersions;
	public int m_EncVersionAll;
	/// <summary>
	/// Parallel to m_AssetBundleVersions: the id at index i owns the version at index i.
	/// UpdateBundleVersion keeps both lists the same length.
	/// </summary>
	public List<int> m_AssetBundleIds;
	public List<int> m_AssetBundleVersions;

	/// <summary>初回起動時の値</summary>
	public SaveData InitialSetup()
	{
		// The current and previous language start out equal.
		m_LanguageID = DataBase.Language.Kind;
		m_OldLanguageID = DataBase.Language.Kind;
		m_Resolution = CommonParam.RESOLUTION.NORMAL_SPEC;
		m_FrameRate = 30;
		m_EnableBgm = true;
		m_SeEnable = true;
		// Returning this allows new SaveData().InitialSetup() in a single expression, as
		// SaveDataManager.Awake does.
		CheckMemberInstance();
		return this;
	}

	/// <summary>古いセーブデータに無いメンバーを作る</summary>
	public void CheckMemberInstance()
	{
		// Each line only replaces null and never an existing value, so calling this again on
		// loaded data keeps everything that was saved.
		if (m_TutorialEventData == null) m_TutorialEventData = new TutorialData.EventData();
		if (mYoungProtect == null) mYoungProtect = new YoungProtect();
		if (m_CareerNewLeagueList == null) m_CareerNewLeagueList = new List<CareerNewLeague>();
		if (m_CareerClearList == null) m_CareerClearList = new Dictionary<int, bool>();
		if (m_PlayerSortSettingPlayerList == null) m_PlayerSortSettingPlayerList = new PlayerSort.SettingData();
		if (m_PlayerSortSettingFormation == null) m_PlayerSortSettingFormation = new PlayerSort.SettingData();
		if (m_PlayerSortSettingSellList == null) m_PlayerSortSettingSellList = new PlayerSort.SettingData();
		if (m_PlayerSortSettingTrade == null) m_PlayerSortSettingTrade = new PlayerSort.SettingData();
		if (m_PlayerSortSettingRental == null) m_PlayerSortSettingRental = new PlayerSort.SettingData();
		if (m_AbroadEndList == null) m_AbroadEndList = new List<DateTime>();
		if (m_SecretaryNaviLastViewed == null) m_SecretaryNaviLastViewed = new string[5];
		if (m_DisplayedCampaignIds == null) m_DisplayedCampaignIds = new List<int>();
		if (m_FooterMenu == null) m_FooterMenu = new int[5];
		if (m_MasterVersions == null) m_MasterVersions = new Dictionary<string, int>();
		if (m_AssetBundleIds == null) m_AssetBundleIds = new List<int>();
		if (m_AssetBundleVersions == null) m_AssetBundleVersions = new List<int>();
	}
}
