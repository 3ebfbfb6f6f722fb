/*
 * Holds the client-side career mode state as a lazily created singleton component: per-type
 * selections, the open area and league lists from the server, standings, raid challenge data and
 * the current opponent. Server replies enter through the Set...Response and SetOpen...AreaData
 * methods, which turn wire records into PanelData entries and flag newly unlocked ones with isAdd.
 * GotoCareerScene starts a chain in which callbackMessage handles the area-stats reply, may
 * request league stats for the current league, and finally switches scene. Many lookups index the
 * per-type arrays with mSelectTypeNo, so it must stay within the Type range. Evaluation, drop and
 * raid-drop strings are read as rows of '1' flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Network;
using DataBase;

/// <summary>
/// キャリアモードのデータを管理するクラス.
/// </summary>
public class CareerDataManager : MonoBehaviour
{
	#region 定数
	/// <summary>
	/// 当クラスのインスタンスのオブジェクト名.
	/// </summary>
	private static readonly string THIS_OBJECT_NAME = "CareerDataManager";

	/// <summary>
	/// 初期ユニフォームIDのオフセット.
	/// </summary>
	private static int INIT_UNIFORM_OFFSET = 0;

	#region 足
	/// <summary>
	/// アセットバンドルに設定されているパス名.
	/// </summary>
	public static readonly string ASSET_BUNDLE_PATH = "animator_careerraid";
	/// <summary>
	/// 自チームのランキングNO.
	/// </summary>
	private static readonly int MY_RANKING_NO = 0;
	/// <summary>
	/// クリア先頭の文字.
	/// </summary>
	private static readonly char CLEAR_CHAR_FLG = '1';
	#endregion

	#region ドロップ
	/// <summary>
	/// ドロップ文字の最大数.
	/// </summary>
	private static readonly int MAX_DROP_NUM = 5;

	/// <summary>
	/// ドロップのフラグ文字.
	/// </summary>
	private static readonly char DROP_FLG = '1';
	#endregion

	#region キャンペーン
	/// <summary>
	/// キャンペーン種別数.
	/// </summary>
	private static readonly int CAMPAIGN_TYPE_NUM = 13;

	/// <summary>
	/// キャンペーンの文字列.
	/// </summary>
	private static readonly string[] CAMPAIGN_TYPE_STR = new string[]
	{
		"CAMPAIGN_TYPE_CAREER_CLUB_MONEY",				// 0
		"CAMPAIGN_TYPE_CAREER_GUILD_POINT_UP",			// 1
		"CAMPAIGN_TYPE_CAREER_FOOTBALLER_DROP",			// 2
		"CAMPAIGN_TYPE_CAREER_COACH_DROP",				// 3
		"CAMPAIGN_TYPE_CAREER_SKILL_BALL_DROP",			// 4
		"CAMPAIGN_TYPE_CAREER_RANK_UP_COACH_DROP",		// 5
		"CAMPAIGN_TYPE_CAREER_MEDAL_DROP",				// 6
		"CAMPAIGN_TYPE_CAREER_EXP_TICKET_DROP",			// 7
		"CAMPAIGN_TYPE_CAREER_ADVENT_RAID_RATE",		// 8
		"CAMPAIGN_TYPE_CAREER_ADVENT_RARE_RAID_RATE",	// 9
		"CAMPAIGN_TYPE_CAREER_FOOTBALLER_EXP_UP",		// 10
		"CAMPAIGN_TYPE_CAREER_DROP_UP",					// 11
		"CAMPAIGN_TYPE_CAREER_TELOP"					// 12
	};

	/// <summary>
	/// Campaign ids read from game constants, one per entry of CAMPAIGN_TYPE_STR at the same index.
	/// They are filled only when GetInstance first creates the instance, so they stay zero until
	/// then.
	/// </summary>
	public static readonly int[] CAMPAIGN_NO = new int[CAMPAIGN_TYPE_NUM];
	#endregion

	/// <summary>
	/// キャリアの種別.
	/// </summary>
	public enum Type : int
	{
		/// <summary>
		/// The numeric values double as indices into mSelectAreaNo and mSelectLeagueNo, and
		/// GetSubMode casts mSelectTypeNo back to this enum.
		/// </summary>
		INVALID = 0,
		NORMAL = 1,
		EVENT = 2,
		/// <summary>
		/// MAX sizes the per-type arrays to three slots, indexed 0 to 2, so INVALID also owns a
		/// slot.
		/// </summary>
		MAX = 3,
	}
	#endregion

	#region メンバ変数
	/// <summary>
	/// シングルトン用.
	/// </summary>
	private static CareerDataManager s_instance = null;

	/// <summary>
	/// キャリア情報のレスポンス.
	/// </summary>
	public CareerStatusResponse mCareerStatusResponse = new CareerStatusResponse();

	/// <summary>
	/// 難易度情報.
	/// </summary>
	public List<PanelData> mDifficultyDataList = new List<PanelData>();

	/// <summary>
	/// 選択しているエリアのNO
	/// </summary>
	public int[] mSelectAreaNo = new int[(int)Type.MAX];

	/// <summary>
	/// 選択しているリーグのNO
	/// </summary>
	public int[] mSelectLeagueNo = new int[(int)Type.MAX];

	/// <summary>
	/// 選択しているリーグのパラメータ.
	/// </summary>
	public AreaObject.AreaParam mSelectLeague = new AreaObject.AreaParam();

	/// <summary>
	/// 対戦相手の名称.
	/// </summary>
	public string mTeamName = string.Empty;
	/// <summary>
	/// 対戦相手のタイプ.
	/// </summary>
	public UserNPC_Flag mOpponentType = UserNPC_Flag.NPC;

	/// <summary>
	/// ドロップアイテムの配布アイテム.
	/// </summary>
	public List<AwardItem> mDropAwardItemList = new List<AwardItem>();

	// エリアデータ.
	public class PanelData
	{
		//リーグとエリアの共通部分
		public int id = 0;
		/// <summary>
		/// Bit mask built by GetClearParam from evaluations, with the last character of the string
		/// as bit 0.
		/// </summary>
		public int clear = 0;
		public int career_mode_id = 0;
		public string name = string.Empty;
		public string text = string.Empty;
		public string evaluations = string.Empty;
		/// <summary>
		/// One character per drop slot, where '1' flags the slot; SetUpdatePanelData rewrites it as
		/// exactly MAX_DROP_NUM digits.
		/// </summary>
		public string league_drops = string.Empty;
		public string panel_image = null;
		public int panel_image_assetbundle_no = 0;
		public string background_image = string.Empty;
		public int background_assetbundle_no = 0;
		public string awards = string.Empty;
		/// <summary>
		/// Set only when an entry first appears in an update after the list already held entries;
		/// IsAddArea reports it for areas.
		/// </summary>
		public bool isAdd = false;
	}

	public class Area
	{
		public int id = 0;
		public int clear = 0;
		public string area_evaluations;
		public string bgName;
		public bool isAdd = false;
	}

	/// <summary>
	/// Snapshot of the career status reply. The two open-area lists start null, are created by the
	/// first SetOpen...AreaData call, and after that are only merged into, never shrunk.
	/// </summary>
	public class CareerStatusResponse
	{
		/// <summary>
		/// Area the server reports as in progress for each type; GotoCareerScene prefers these over
		/// the saved selection when the type matches.
		/// </summary>
		public int? mCurrentNormalAreaId = null;
		public int? mCurrentEventAreaId = null;
		public List<PanelData> mOpenNormalAreas = null;
		public List<PanelData> mOpenEventAreas = null;
		/// <summary>
		/// Non-null while a raid challenge exists; IsLeagueRaid and the raid getters key off it,
		/// and SetOpponentDataRaid reads its raid_level.
		/// </summary>
		public UserCareerRaidResult mChallengeRaid = null;
	}

	// リーグデータ.
	public class League
	{
		public int id = 0;
		public int clear = 0;
		public string league_evaluations;
		public string league_drops;
		public string bgName;
		public bool isAdd = false;
	}

	/// <summary>
	/// Result of the last area-stats reply, filled by callbackMessage.
	/// </summary>
	public AreaStatusResponse mAreaStatusResponse = new AreaStatusResponse();

	public class AreaStatusResponse
	{
		private int? currentLeagueID;
		/// <summary>
		/// Setting the league id also records which career type it belongs to, by reading
		/// mSelectTypeNo from the singleton at that moment; setting null clears that record.
		/// Assigning it therefore goes through Instance, which creates the manager if none exists
		/// yet.
		/// </summary>
		public int? current_league_id
		{
			get { return currentLeagueID; }
			set {
				currentLeagueID = value;
				if (!value.HasValue)
				{
					CurrentLeagueCategory = null;
				}
				else
				{
					CurrentLeagueCategory = CareerDataManager.Instance.mSelectTypeNo;
				}
			}
		}

		public int? CurrentLeagueCategory { get; private set; }

		/// <summary>
		/// Accumulates leagues across replies: callbackMessage removes and re-appends each entry it
		/// updates, so updated leagues move to the end of the list.
		/// </summary>
		public List<PanelData> leagues;
	}
    /// <summary>
    /// Serialized award definition; is_clear and condition_string are excluded from serialization
    /// and filled on the client.
    /// </summary>
    [JsonSerializable]
	public class AreaAward
	{
		public int area_evaluation_type = 0;
		public List<AwardItem> area_award_items = null; 
		[JsonNonSerialized]
		public bool is_clear = false;
		[JsonNonSerialized]
		public string condition_string;
	}

    /// <summary>
    /// リーグ達成基準クラス
    /// </summary>
    [JsonSerializable]
    public class LeagueAwards
    {
        /// <summary>ID</summary>
        public int league_evaluation_type = 0;
        /// <summary>条件種別</summary>
        public int condition_type = 0;
        /// <summary>条件値</summary>
        public int condition_value = 0;
        /// <summary>報酬リスト</summary>
        public List<AwardItem> league_award_items = null;
        /// <summary>クリアしているか</summary>
        [JsonNonSerialized]
        public bool is_clear = false;
        /// <summary>条件文字列</summary>
        [JsonNonSerialized]
        public string condition_string;
    }
	/// <summary>
	/// リーグ達成報酬のリスト.
	/// </summary>
	public List<LeagueAwards> mLeagueAwardList = new List<LeagueAwards>();

	/// <summary>
	/// ドロップ報酬アイテム
	/// </summary>
	[JsonSerializable]
	public class DropAwardItems
	{
		public int id = 0;
		public int target_type = 0;
		public int target_value = 0;
		public int cnt = 0;
		public int weight = 0;
	}	

	#region カレンダー
	public object mLeagueSchedules = null;
	#endregion

	/// <summary>
	/// Set to true whenever a successful league-stats reply is handled in callbackMessage.
	/// </summary>
	public bool mIsLeagueClear = false;

	public bool mIsEventLeagueTimeUp = false;

    /// <summary>
    /// 進行中のキャリアへ登録しているリーグID.
    /// 進行中キャリアへ登録している場合にのみ参照可能.
    /// </summary>
    public int? EntriedNormalLeagueId { get; set; }

    /// <summary>
    /// 進行中のクエストへ登録しているリーグID.
    /// 進行中イベントへ登録している場合にのみ参照可能.
    /// </summary>
    public int? EntriedEventLeagueId { get; set; }

	public int mLeagueStepNum = 0;
	public int mLeagueStepMax = 0;
	public int mRank = 0;
	public int mPoint = 0;
	public int mGoalDiff = 0;
	public int mWin = 0;
	public int mLose = 0;
	public int mDraw = 0;
	public UserCareerLeagueResult mUserCareerLeagueResult = null;
	public List<LeagueRanking> mLeagueRanking = null;
	public OtherUser mNextMatchUser = null;
	public List<ResultCareerAward> mResultLeagueAwards = null;
	public List<ResultCareerAward> mResultAreaAwards = null;
	public OpponentData mOpponentData = null;
	public int mEmblemNo = 0;
	public object[] mAppearRaid = null;
	public object mResultBonusItems = null;
	public string mTransactionKey = string.Empty;
	public NpcClubData mNpcOpponent = null;
	/// <summary>
	/// Raid opponent strength set by SetRaidClubStatus; GetNpcClubStatus returns it only while a
	/// raid challenge is active.
	/// </summary>
	private OfficialGameNpcClubId m_raidClubStatus = null;
	public bool mIsResultRanking = false;
	/// <summary>
	/// Current career type as an int; it indexes mSelectAreaNo and mSelectLeagueNo, so it must be 0
	/// to 2.
	/// </summary>
	public int mSelectTypeNo = 0;
    public string mLeagueBgName = string.Empty;
    /// <summary>NPCステータス補正値のシード</summary>
    public int m_NpcParamCorrectionSeed = 0;
	/// <summary>挑戦するのに必要なマッチポイント</summary>
    public int m_MatchPointCost = 0;

    #endregion

	#region 基本操作関数
	/// <summary>
	/// パラメータの読み込み.
	/// </summary>
	public void ParamLoad()
	{
		// Only the type and the two area selections are restored; league selections stay at zero
		// until a reply sets them.
		mSelectTypeNo = SaveDataManager.Data.career_select_type;
		mSelectAreaNo[(int)Type.NORMAL] = SaveDataManager.Data.career_select_normal_area;
		mSelectAreaNo[(int)Type.EVENT] = SaveDataManager.Data.career_select_event_area;
	}

	/// <summary>
	/// リーグで期間が存在しているかの判定.
	/// </summary>
	/// <returns>もし期間が存在している場合はtrue.</returns>
	public bool IsExistLeagueLimitTime()
	{
		bool result = false;
		// Looks up the master record of the area selected for the current type.
		CareerAreasData data = CareerAreasDataManager.Get(GetAreaId());
		if(data != null)
		{
			if (data.end_at != null)
			{
				// A time limit counts only for area_type 2 with a non-null end_at; every other
				// area reports none.
				if(data.area_type == 2)
				{
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// リーグの期間が存在していれば、終了までの残り時間を返す.
	/// </summary>
	/// <returns>期間内ならtrue.</returns>
	public bool GetLeagueLimitTime(out TimeSpan remaining)
	{
		// remaining stays a zero span whenever the method returns false because no limit exists.
		remaining = new TimeSpan();
		if (!IsExistLeagueLimitTime())
		{
			return false;
		}
		CareerAreasData data = CareerAreasDataManager.Get(GetAreaId());
		// data is non-null here because IsExistLeagueLimitTime just found it with the same id.
		return GameStateManager.IsWithinTheTime(data.time_zone_type, null, data.end_at, out remaining);
	}

	/// <summary>
	/// 練習試合の数を返す.
	/// </summary>
	/// <returns>練習試合の数.</returns>
	private int getFrientdGameNum()
	{
		int result = 0;
		// Returns 0 when the league master has no record, which makes the divisor 1 in the
		// official-match checks below.
		CareerLeaguesData data = CareerLeaguesDataManager.Get(GetLeagueId());
		if (data != null)
		{
			result = data.friendly_game_num;
		}
		return result;
	}

	/// <summary>
	/// 公式試合かどうかを返す.
	/// </summary>
	/// <returns>もし公式試合の場合はtrue.</returns>
	public bool IsCareerLeagueOfficalGame()
	{
		bool result = false;
		if(mUserCareerLeagueResult != null)
		{
			int game_num = getFrientdGameNum();
			// Matches come in cycles of game_num + 1, and a count that is a multiple of the cycle
			// is official. With game_num 2, play_now_league 3 gives 3 % 3 = 0 (official) and 4
			// gives 1 (not). With no friendlies the divisor is 1 and every match is official.
			int total = mUserCareerLeagueResult.play_now_league % (game_num + 1);
			if(total == 0)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// 直前の試合が公式試合かどうかを返す.
	/// </summary>
	/// <returns>もし公式試合の場合はtrue.</returns>
	public bool IsPrevCareerLeagueOfficalGame()
	{
		bool result = false;
		if(mUserCareerLeagueResult != null)
		{
			int game_num = getFrientdGameNum();
			// Same test one match back. With game_num 2, play_now_league 4 gives 3 % 3 = 0. At
			// play_now_league 0 the dividend is -1 and C# % keeps the sign, so the result is false
			// unless the divisor is 1. Without a result object the previous match counts as
			// official.
			int total = (mUserCareerLeagueResult.play_now_league - 1) % (game_num + 1);
			if(total == 0)
			{
				result = true;
			}
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// リーグで公式試合数を返す.
	/// </summary>
	/// <returns>試合数.</returns>
	public int GetCareerLeagueOfficalGameNum()
	{
		int result = 1;
		if(mUserCareerLeagueResult != null)
		{
			int game_num = getFrientdGameNum();
			// Counts completed cycles plus one: with game_num 2 and play_now_league 3 this is 3 /
			// 3 + 1 = 2. Integer division truncates, so counts 0 to 2 all give 1.
			result = mUserCareerLeagueResult.play_now_league / (game_num + 1) + 1;
		}
		return result;
	}
	/// <summary>
	/// リーグで公式試合数最大数を返す.
	/// </summary>
	/// <returns>試合数.</returns>
	public int GetCareerLeagueOfficalGameNumMax()
	{
		int result = 1;
		CareerLeaguesData data = CareerLeaguesDataManager.Get(GetLeagueId());
		if(data != null)
		{
			// home_and_away adds legs: official_game_num 5 with home_and_away 1 gives 5 * 2 = 10,
			// and with 0 gives 5. Falls back to 1 without master data.
			result = data.official_game_num * (data.home_and_away + 1);
		}
		return result;
	}

	/// <summary>
	/// 自チームのランキングデータを返す.
	/// </summary>
	/// <returns>ランキングデータ(無い場合はnull).</returns>
	public LeagueRanking GetMyRankingData()
	{
		LeagueRanking result = null;
		if(mLeagueRanking != null && mLeagueRanking.Count > 0)
		{
			// Index 0 is the player's own row; SetLeagueRanking writes the club name into the same
			// position.
			result = mLeagueRanking[MY_RANKING_NO];
		}
		return result;
	}

	/// <summary>
	/// 自チームのポイントを返す.
	/// </summary>
	/// <returns>自チームのポイント(無い場合は0).</returns>
	public int GetMyPoint()
	{
		int result = 0;
		if(mUserCareerLeagueResult != null)
		{
			// While a league result object is held its field wins even when null, giving 0 without
			// consulting the ranking list; the ranking row is used only when no result object
			// exists. The other GetMy methods follow the same precedence.
			if(mUserCareerLeagueResult.point != null)
			{
				result = (int)mUserCareerLeagueResult.point;
			}
		}
		else if(mLeagueRanking != null && mLeagueRanking.Count > 0)
		{
			LeagueRanking data = GetMyRankingData();
			result = data.point;
		}
		return result;
	}

	/// <summary>
	/// 自チームの得失点を返す.
	/// </summary>
	/// <returns>自チームの得失点(無い場合は0).</returns>
	public int GetMyGoalDiff()
	{
		int result = 0;
		if(mUserCareerLeagueResult != null)
		{
			if(mUserCareerLeagueResult.goal_diff != null)
			{
				result = (int)mUserCareerLeagueResult.goal_diff;
			}
		}
		else if(mLeagueRanking != null && mLeagueRanking.Count > 0)
		{
			LeagueRanking data = GetMyRankingData();
			result = data.goal_diff;
		}
		return result;
	}

	/// <summary>
	/// 自チームのランキングを返す.
	/// </summary>
	/// <returns>自チームのランキング(無い場合は0).</returns>
	public int GetMyRanking()
	{
		int result = 0;
		if(mUserCareerLeagueResult != null)
		{
			if(mUserCareerLeagueResult.ranking != null)
			{
				result = (int)mUserCareerLeagueResult.ranking;
			}
		}
		else if(mLeagueRanking != null && mLeagueRanking.Count > 0)
		{
			LeagueRanking data = GetMyRankingData();
			result = data.ranking;
		}
		return result;
	}

	/// <summary>
	/// 自チームの勝数を返す.
	/// </summary>
	/// <returns>自チームの勝数(無い場合は0).</returns>
	public int GetMyWin()
	{
		int result = 0;
		if(mUserCareerLeagueResult != null)
		{
			if(mUserCareerLeagueResult.win != null)
			{
				result = (int)mUserCareerLeagueResult.win;
			}
		}
		else if(mLeagueRanking != null && mLeagueRanking.Count > 0)
		{
			LeagueRanking data = GetMyRankingData();
			result = data.win;
		}
		return result;
	}

	/// <summary>
	/// 自チームの負数を返す.
	/// </summary>
	/// <returns>自チームの負数(無い場合は0).</returns>
	public int GetMyLose()
	{
		int result = 0;
		if(mUserCareerLeagueResult != null)
		{
			if(mUserCareerLeagueResult.lose != null)
			{
				result = (int)mUserCareerLeagueResult.lose;
			}
		}
		else if(mLeagueRanking != null && mLeagueRanking.Count > 0)
		{
			LeagueRanking data = GetMyRankingData();
			result = data.lose;
		}
		return result;
	}

	/// <summary>
	/// 自チームの引き分けを返す.
	/// </summary>
	/// <returns>自チームの引き分け(無い場合は0).</returns>
	public int GetMyDraw()
	{
		int result = 0;
		if(mUserCareerLeagueResult != null)
		{
			if(mUserCareerLeagueResult.draw != null)
			{
				result = (int)mUserCareerLeagueResult.draw;
			}
		}
		else if(mLeagueRanking != null && mLeagueRanking.Count > 0)
		{
			LeagueRanking data = GetMyRankingData();
			result = data.draw;
		}
		return result;
	}

	/// <summary>
	/// リーグランキングの登録.
	/// </summary>
	/// <param name="league_rankings">登録するランキングリスト(自分は最初).</param>
	public void SetLeagueRanking(List<LeagueRanking> league_rankings)
	{
		// クラブ名はサーバーから送られてくるものは固定されているのでこちらで代入する.
		league_rankings[MY_RANKING_NO].club_name = GameStateManager.mUserData.mValue.club_name;
		
		// league_rankings must be non-null with at least one row, since index 0 is written first;
		// the list is kept by reference and its first row is changed in place.
		mLeagueRanking = league_rankings;
	}

	/// <summary>
	/// 選択しているチームのパラメータを登録.
	/// </summary>
	/// <param name="user">チームのパラメータ.</param>
	/// <param name="user_team">プレイヤーのパラメータ.</param>
	/// <param name="user_footballer">サッカー選手のパラメータリスト.</param>
	public void SetOpponentData(OtherUser user, TeamData user_team, List<OwnedFootballerData> user_footballers, string transaction_key, int npc_seed)
	{
		// A null user leaves every field, including the transaction key and seed, unchanged.
		if(user == null)
		{
			return;
		}

		mTransactionKey = transaction_key;
        m_NpcParamCorrectionSeed = npc_seed;

		int friend_count = 0;
		if(user.friend_count == null)
		{
			// When the opponent sends no friend count, the maximum for its club level is used, or
			// 0 if that level has no master record.
			ClubLevelData club_level = ClubLevelDataManager.Get(user.level);
			if(club_level != null)
			{
				friend_count = club_level.friend_cnt_max;
			}
		}
		else
		{
			friend_count = (int)user.friend_count;
		}
		UserData data = new UserData();
		data.user_id = user.user_id;
		data.division_id = user.division_id;
		data.emblem_item_id = user.emblem_item_id;
		data.club_name = user.club_name;
		data.short_club_name = user.short_club_name;
		data.level = user.level;
		data.nationality_id = user.nationality_id;
		data.hometown_id = user.hometown_id;
		data.club_phrase_id = user.club_phrase_id;
		data.nickname_id = user.nickname_id;
		data.friend_count = friend_count;
		data.friend_inviting_count = user.friend_inviting_count;
		data.friend_invited_count = user.friend_invited_count;
		data.tutorial_status = user.tutorial_status;

		data.field_uniform_items.shirt_item_id = user.field_uniform_items.shirt_item_id;
		data.field_uniform_items.pants_item_id = user.field_uniform_items.pants_item_id;
		data.field_uniform_items.socks_item_id = user.field_uniform_items.socks_item_id;
		data.field_uniform_items.shoes_item_id = user.field_uniform_items.shoes_item_id;
		data.field_uniform_items.gloves_item_id = user.field_uniform_items.gloves_item_id;
		data.keeper_uniform_items.shirt_item_id = user.keeper_uniform_items.shirt_item_id;
		data.keeper_uniform_items.pants_item_id = user.keeper_uniform_items.pants_item_id;
		data.keeper_uniform_items.socks_item_id = user.keeper_uniform_items.socks_item_id;
		data.keeper_uniform_items.shoes_item_id = user.keeper_uniform_items.shoes_item_id;
		data.keeper_uniform_items.gloves_item_id = user.keeper_uniform_items.gloves_item_id;
		// Uniform ids that are not avatar items are replaced before AfterSetup runs, so AfterSetup
		// only sees checked ids.
		data = checkUniform(data);
		data.AfterSetup();
		Dictionary<long,OwnedFootballerData> footballers = null;
		if (user_footballers != null && user_footballers.Count > 0)
		{
			// ToDictionary throws on duplicate footballer ids; receiving footballers is what marks
			// the opponent as a user rather than an NPC.
			footballers = user_footballers.ToDictionary( ownedFootballerData => ownedFootballerData.id );
			mOpponentType = UserNPC_Flag.User;
		}
		else
		{
			// Without footballers the squad is built from the team's slot ids, and the dictionary
			// is null if user_team is null.
			footballers = SetNpcFootballerData(user_team, user.user_id);
			mOpponentType = UserNPC_Flag.NPC;
		}

		OpponentData opponent_data = new OpponentData(data, user_team, footballers);
		mOpponentData = opponent_data;
		// The stored key is checked only after mOpponentData has been replaced.
		API.GetInstance().CheckTransaction(mTransactionKey);
	}
	public void SetOpponentDataRaid(TeamData user_team, int raid_id, string transaction_key, int npc_seed)
	{
		// Missing raid master data makes the whole call a no-op, leaving the previous opponent in
		// place.
		CareerRaidsData raid_data = CareerRaidsDataManager.Get(raid_id);
		if(raid_data != null)
		{
			OtherUser data = new OtherUser();
			data.field_uniform_items = new FieldUniformItems();
			data.keeper_uniform_items = new KeeperUniformItems();
			// The raid id is used as the opponent's user id, which GetNpcClubStatus later compares
			// with npc_club_id values.
			data.user_id = raid_id;
			data.division_id = 0;
			data.emblem_item_id = raid_data.emblem_item_id;
			data.club_name = raid_data.club_name;
			data.short_club_name = raid_data.short_club_name;
			// Reads mChallengeRaid without a check, so a raid challenge must already be stored
			// before this is called.
			data.level = mCareerStatusResponse.mChallengeRaid.raid_level;
			data.nationality_id = raid_data.nationality_id;
			data.hometown_id = raid_data.hometown_id;
			data.nickname_id = raid_data.nickname_id;
			
			data.field_uniform_items.shirt_item_id = raid_data.field_uniform.shirt_id;
			data.field_uniform_items.pants_item_id = raid_data.field_uniform.pants_id;
			data.field_uniform_items.socks_item_id = raid_data.field_uniform.socks_id;
			data.field_uniform_items.shoes_item_id = raid_data.field_uniform.shoes_id;
			data.field_uniform_items.gloves_item_id = raid_data.field_uniform.gloves_id;
			data.keeper_uniform_items.shirt_item_id = raid_data.keeper_uniform.shirt_id;
			data.keeper_uniform_items.pants_item_id = raid_data.keeper_uniform.pants_id;
			data.keeper_uniform_items.socks_item_id = raid_data.keeper_uniform.socks_id;
			data.keeper_uniform_items.shoes_item_id = raid_data.keeper_uniform.shoes_id;
			data.keeper_uniform_items.gloves_item_id = raid_data.keeper_uniform.gloves_id;
			data.friend_count = 0;
			data.friend_inviting_count = 0;
			data.friend_invited_count = 0;
			data.tutorial_status = 0;

			mEmblemNo = raid_data.emblem_item_id;

			// Passing null footballers sends SetOpponentData down the NPC path, building the squad
			// from user_team.
			SetOpponentData(data, user_team, null, transaction_key, npc_seed);
		}
	}

	/// <summary>
	/// インスタンス.
	/// </summary>
	public static CareerDataManager Instance
	{
		get { return GetInstance(); }
	}

	/// <summary>
	/// インスタンスの取得.
	/// </summary>
	public static CareerDataManager GetInstance()
	{
		if(s_instance == null)
		{
			// AddComponent runs Awake on the new active object, and Awake assigns s_instance, so
			// the method returns the new component.
			GameObject obj = new GameObject();
			obj.AddComponent<CareerDataManager>();
			obj.name = THIS_OBJECT_NAME;
			CommonObject.Instance.Attach(obj);

			// Area and league master data and the campaign ids are loaded only on first creation,
			// not on later calls.
			CareerAreasDataManager.Instance.Load(-1);
			CareerLeaguesDataManager.Instance.Load(-1);

			// キャンペーンの文字列からキャンペーンのIDを作成する.
			for(int i=0; i<CAMPAIGN_TYPE_NUM; i++)
			{
				GameConstantData data = GameConstantDataManager.Get(CAMPAIGN_TYPE_STR[i]);
				// Each campaign constant must exist, since its intValue is read directly from the
				// lookup result.
				CAMPAIGN_NO[i] = data.intValue;
			}
		}
		return s_instance;
	}
	private void Awake()
	{
		// Registers this component as the singleton; a later component overwrites the earlier
		// reference.
		s_instance = this;
	}
	private void OnDestroy()
	{
		// Only the registered instance clears the reference, so destroying another copy leaves the
		// singleton intact.
		if(s_instance == this)
		{
			s_instance = null;
		}
	}

	/// <summary>
	/// Linear search by id through the leagues of the last area reply, returning null when absent;
	/// the leagues list must already exist, as it is iterated directly.
	/// </summary>
	public PanelData GetResponseLeagueData(int id)
	{
		PanelData result = null;
		foreach (PanelData data in mAreaStatusResponse.leagues)
		{
			if (data.id == id)
			{
				result = data;
				break;
			}
		}
		return result;
	}

	public void SetUpdatePanelData (GetItem result_drop_items)
	{
		// Does nothing without a dropped item.
		if (result_drop_items == null)
		{
			return;
		}

		int[] new_league_drops = new int[(int)MAX_DROP_NUM];
		PanelData select_league_data = null;
		int league_id = 0;
		// The league comes from the server's current league when positive, otherwise from the
		// selection for the current type.
		if (mAreaStatusResponse.current_league_id.HasValue)
		{
			if (mAreaStatusResponse.current_league_id.Value > 0)
			{
				league_id = mAreaStatusResponse.current_league_id.Value;
			}
		}
		if (league_id == 0)
		{
			league_id = mSelectLeagueNo[mSelectTypeNo];
		}

		// No break, so with duplicate ids the last matching entry is the one updated.
		foreach (PanelData data in mAreaStatusResponse.leagues)
		{
			if (data.id == league_id)
			{
				select_league_data = data;
			}
		}
		if (select_league_data != null)
		{
			//取得してきているドロップフラグを作成する.
			for (int i = 0; i < MAX_DROP_NUM; i++)
			{
				new_league_drops[i] = 0;
			}
			if (select_league_data.league_drops != null && select_league_data.league_drops.Length > 0)
			{
				// Only the first MAX_DROP_NUM characters are read; Convert.ToInt32 on a char
				// yields its code, so this compares characters.
				for (int i = 0; select_league_data.league_drops.Length > i && i < MAX_DROP_NUM; i++)
				{
					if (Convert.ToInt32(select_league_data.league_drops[i]) == Convert.ToInt32(DROP_FLG))
					{
						new_league_drops[i] = 1;
					}
				}
			}
						
			if (mDropAwardItemList != null)
			{
				// The position of a matching entry in mDropAwardItemList picks the slot, so list
				// order and drop-string positions must correspond. A match needs the same target
				// type, target value and count.
				for (int dai = 0; dai < mDropAwardItemList.Count; dai++)
				{
					AwardItem dai_data = mDropAwardItemList[dai];
					if (dai_data != null)
					{
						if (dai_data.target_type == result_drop_items.target_type
						    && dai_data.target_value == result_drop_items.target_value
						    && dai_data.cnt == result_drop_items.cnt)
						{
							if (new_league_drops[dai] == 0)
							{
								new_league_drops[dai] = 1;
							}
						}
					}
				}
			}
			
			string league_drops = string.Empty;
			for (int i = 0; i < MAX_DROP_NUM; i++)
			{
				// Example: stored drops "10" and a drop matching list entry 2 give flags 1,0,1,0,0
				// and the string "10100"; shorter stored strings are padded with zeros.
				league_drops += new_league_drops[i].ToString();
			}
			select_league_data.league_drops = league_drops;
		}
	}

	public PanelData GetSelectLeagueData(bool is_ignore_current_league_id = false)
	{
		PanelData result = null;

		int id = 0;
		if(mAreaStatusResponse.current_league_id.HasValue)
		{
			if(mAreaStatusResponse.current_league_id.Value > 0)
			{
				id = mAreaStatusResponse.current_league_id.Value;
			}
		}
		// is_ignore_current_league_id forces the stored selection even when the server reports a
		// current league.
		if(id == 0 || is_ignore_current_league_id)
		{
			id = mSelectLeagueNo[mSelectTypeNo];
		}
		// First match wins; null when no league with that id is in the list.
		foreach(PanelData data in mAreaStatusResponse.leagues)
		{
			if(data.id == id)
			{
				result = data;
				break;
			}
		}

		return result;
	}
	public CareerAreasData GetSelectArea()
	{
		//条件に該当したクエストデータを抽出.
		CareerAreasData[] list = CareerAreasDataManager.MakeListAll();
		// Scans every area record; null when the selected id has none.
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].id == mSelectAreaNo[mSelectTypeNo])
			{
				return list[i];
			}
		}
		return null;
	}
	public String GetAreaName()
	{
		//条件に該当したクエストデータを抽出.
		CareerAreasData[] list = CareerAreasDataManager.MakeListAll();
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].id == mSelectAreaNo[mSelectTypeNo])
			{
				return list[i].name;
			}
		}
		return null;
	}
	public string GetLeagueName()
	{
		//条件に該当したクエストデータを抽出.
		CareerLeaguesData[] list = CareerLeaguesDataManager.MakeList (mSelectAreaNo [mSelectTypeNo]);
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].id == mSelectLeagueNo[mSelectTypeNo])
			{
				return list[i].name;
			}
		}
		return null;
	}

	public bool IsLeagueRaid ()
	{
		bool is_league_raid = false;
		if (mCareerStatusResponse != null && mCareerStatusResponse.mChallengeRaid!= null)
		{
			is_league_raid = true;
		}
		return is_league_raid;
	}
	public int GetLeagueRaidId()
	{
		// Without a challenge the id defaults to 1, while the level below defaults to 0 and the
		// end time to an empty string.
		int raid_id = 1;
		if(mCareerStatusResponse != null && mCareerStatusResponse.mChallengeRaid != null)
		{
			raid_id = mCareerStatusResponse.mChallengeRaid.career_raid_id;
		}
		return raid_id;
	}
	public int GetCareerRaidLevel()
	{
		int raid_level = 0;
		if(mCareerStatusResponse != null && mCareerStatusResponse.mChallengeRaid != null)
		{
			raid_level = mCareerStatusResponse.mChallengeRaid.raid_level;
		}
		return raid_level;
	}
	public string GetCareerRaidEndAt()
	{
		string raid_stay_time_ = string.Empty;
		if(mCareerStatusResponse != null && mCareerStatusResponse.mChallengeRaid != null)
		{
			raid_stay_time_ = mCareerStatusResponse.mChallengeRaid.raid_stay_time;
		}
		return raid_stay_time_;
	}

	public Type GetSubMode()
	{
		// No range check: any int stored in mSelectTypeNo is cast as is.
		return (Type)mSelectTypeNo;
	}
	public int GetAreaId()
	{
		return mSelectAreaNo[mSelectTypeNo];
	}
	public int GetLeagueId()
	{
		return mSelectLeagueNo[mSelectTypeNo];
	}
	#endregion

    public bool IsAddArea()
    {
        bool is_add_result = false;
        // Only NORMAL and EVENT have lists; any other type reports false.
        if(mSelectTypeNo == (int)Type.NORMAL)
        {
            if (mCareerStatusResponse.mOpenNormalAreas != null)
            {
                for (int i = 0; i < mCareerStatusResponse.mOpenNormalAreas.Count; i++)
                {
                    if(mCareerStatusResponse.mOpenNormalAreas[i].isAdd)
                    {
                        is_add_result = true;
                        break;
                    }
                }
            }
        }
        else if (mSelectTypeNo == (int)Type.EVENT)
        {
            if (mCareerStatusResponse.mOpenEventAreas != null)
            {
                for (int i = 0; i < mCareerStatusResponse.mOpenEventAreas.Count; i++)
                {
                    if(mCareerStatusResponse.mOpenEventAreas[i].isAdd)
                    {
                        is_add_result = true;
                        break;
                    }
                }
            }
        }
        return is_add_result;
    }

    /// <summary>
    /// Merges the given areas into the normal open list and records clear info for every entry, old
    /// or new.
    /// </summary>
    public void SetOpenNormalAreaData(List<PanelData> data_list)
    {
        if (data_list == null)
        {
            return;
        }
        // Captured once before the loop: when the list was empty no entry of this call is flagged
        // new, since all areas arrive together on a first load.
        bool areas_data_isEmpty = false;
        if (mCareerStatusResponse.mOpenNormalAreas == null)
        {
            mCareerStatusResponse.mOpenNormalAreas = new List<PanelData>();
        }
        if (mCareerStatusResponse.mOpenNormalAreas.Count <= 0)
        {
            areas_data_isEmpty = true;
        }

        for (int i = 0; i < data_list.Count; i++)
        {
            PanelData data_response = data_list[i];
            bool add_data = true;
            // Known ids only get their clear value refreshed; the rest of the stored entry is
            // kept.
            for (int j = 0; j < mCareerStatusResponse.mOpenNormalAreas.Count; j++)
            {
                if (mCareerStatusResponse.mOpenNormalAreas[j].id == data_response.id)
                {
                    mCareerStatusResponse.mOpenNormalAreas[j].clear = data_response.clear;
                    add_data = false;
                }
            }
            if (add_data == true)
            {
                // The object from data_list itself is stored, so later changes to it show up in
                // the open list.
                mCareerStatusResponse.mOpenNormalAreas.Add(data_response);

                bool is_empty_add = false;
                // is_empty_add suppresses the new flag when the master unlock list is empty, or
                // when the first predecessor from a different career mode has a career_mode_id of
                // 0 or less. A predecessor from another mode with a positive id stops the scan and
                // keeps the flag; a null unlock list or missing master record also keeps it.
                CareerAreasData cad = CareerAreasDataManager.Get(data_response.id);
                if (cad != null)
                {
                    if (cad.unlock_area_list != null)
                    {
                        if (cad.unlock_area_list.Count == 0)
                        {
                            is_empty_add = true;
                        }
                        else
                        {
                            for (int j = 0; j < cad.unlock_area_list.Count; j++)
                            {
                                UnlockAreaEvaluations custom = cad.unlock_area_list[j];
                                CareerAreasData pre_cad = CareerAreasDataManager.Get(custom.career_area_id);
                                if(cad.career_mode_id != pre_cad.career_mode_id)
                                {
                                    if(pre_cad.career_mode_id > 0)
                                    {
                                        break;
                                    }
                                    is_empty_add = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Each flagged area becomes the selection and is saved, so when several new areas
                // arrive the last one stays selected.
                if (!areas_data_isEmpty && !is_empty_add)
                {
                    data_response.isAdd = true;
                    CareerDataManager.Instance.mSelectAreaNo[(int)Type.NORMAL] = data_response.id;
                    SaveDataManager.Data.career_select_normal_area = data_response.id;
                    SaveDataManager.Save();
                }
            }

            //クリアの設置
            SaveDataManager.mInstance.SetCareerClearInfo(data_response.id, ((data_response.clear > 0)? true : false), false);
        }
    }

    public void SetOpenEventAreaData(List<PanelData> data_list)
    {
        if (data_list == null)
        {
            return;
        }
        bool areas_data_isEmpty = false;
        if (mCareerStatusResponse.mOpenEventAreas == null)
        {
            mCareerStatusResponse.mOpenEventAreas = new List<PanelData>();
        }
        if (mCareerStatusResponse.mOpenEventAreas.Count <= 0)
        {
            areas_data_isEmpty = true;
        }
        for (int i = 0; i < data_list.Count; i++)
        {
            PanelData data_response = data_list[i];
            bool add_data = true;
            for (int j = 0; j < mCareerStatusResponse.mOpenEventAreas.Count; j++)
            {
                if (mCareerStatusResponse.mOpenEventAreas[j].id == data_response.id)
                {
                    mCareerStatusResponse.mOpenEventAreas[j].clear = data_response.clear;
                    add_data = false;
                }
            }
            if (add_data == true)
            {
                mCareerStatusResponse.mOpenEventAreas.Add(data_response);
                // Unlike the normal list, event areas are flagged without consulting unlock data.
                if (!areas_data_isEmpty)
                {
                    data_response.isAdd = true;
                    CareerDataManager.Instance.mSelectAreaNo[(int)Type.EVENT] = data_response.id;
                    SaveDataManager.Data.career_select_event_area = data_response.id;
                    SaveDataManager.Save();
                }
            }
            
            //クリアの設置
            SaveDataManager.mInstance.SetCareerClearInfo(data_response.id, ((data_response.clear > 0)? true : false), false);
        }
    }
    
    public void SetIsPlayStatus()
    {
        // Marks the selected area through SetCareerClearInfo with the flag pair false, true, then
        // saves; nothing happens when no area is selected.
        CareerAreasData data = GetSelectArea();
        if (data != null)
        {
            SaveDataManager.mInstance.SetCareerClearInfo(data.id, false, true);
            SaveDataManager.Save();
        }
    }

    /// <summary>
    /// Converts the wire area records into PanelData, deriving clear from each evaluation string,
    /// before merging them.
    /// </summary>
    public void SetCareerStatusResonse(int? current_normal_area_id, int? current_event_area_id, List<UserCareerArea> open_normal_areas, List<UserCareerArea> open_event_areas, UserCareerRaidResult challenge_raid)
    {
		mCareerStatusResponse.mCurrentNormalAreaId = current_normal_area_id;
		mCareerStatusResponse.mCurrentEventAreaId = current_event_area_id;

        // A null list leaves the stored areas untouched; a non-null one is merged, never replacing
        // the list.
        if (open_normal_areas != null)
        {
            List<PanelData> normal_areas = new List<PanelData>();
            for (int i = 0; i < open_normal_areas.Count; i++)
            {
                PanelData p_data = new PanelData();
                p_data.id = open_normal_areas[i].career_area_id;
                p_data.evaluations = open_normal_areas[i].area_evaluations;
                // Example: evaluations "101" gives clear 5.
                p_data.clear = CareerDataManager.GetClearParam(p_data.evaluations);
                normal_areas.Add(p_data);
            }
            SetOpenNormalAreaData(normal_areas);
        }
        if (open_event_areas != null)
        {
            List<PanelData> event_areas = new List<PanelData>();
            for (int i = 0; i < open_event_areas.Count; i++)
            {
                PanelData p_data = new PanelData();
                p_data.id = open_event_areas[i].career_area_id;
                p_data.evaluations = open_event_areas[i].area_evaluations;
                p_data.clear = CareerDataManager.GetClearParam(p_data.evaluations);
                event_areas.Add(p_data);
            }
            SetOpenEventAreaData(event_areas);
        }
		// The challenge is replaced even by null, but m_MatchPointCost keeps its previous value in
		// that case.
		mCareerStatusResponse.mChallengeRaid = challenge_raid;
		if (mCareerStatusResponse.mChallengeRaid != null)
		{
			m_MatchPointCost = mCareerStatusResponse.mChallengeRaid.match_point_cost;
		}
    }
	/// <summary>
	/// Stores a save-match reply; the appearing raid replaces mChallengeRaid, so a null clears the
	/// active challenge.
	/// </summary>
	public void SetSaveCareerMatchResponse (
		UserCareerLeagueResult user_career_league_result,
		List<LeagueRanking> league_rankings,
		OtherUser next_match_user,
		List<ResultCareerAward> result_league_awards,
		List<ResultCareerAward> result_area_awards,
		UserCareerRaidResult appear_raid)
	{
		this.mUserCareerLeagueResult = user_career_league_result;				// キャリアリーグ結果.
		// Throws if league_rankings is null or empty, after mUserCareerLeagueResult is stored but
		// before the remaining fields are.
		SetLeagueRanking(league_rankings);	// リーグランキング.
        this.mNextMatchUser = next_match_user;					// 次回対戦相手.
		this.mResultLeagueAwards = result_league_awards;			// リーグ達成報酬.
		this.mResultAreaAwards = result_area_awards;				// エリア達成報酬.
        mCareerStatusResponse.mChallengeRaid = appear_raid;				// 出現レイド
		if (mCareerStatusResponse.mChallengeRaid != null)
		{
			m_MatchPointCost = mCareerStatusResponse.mChallengeRaid.match_point_cost;
		}
	}

	private static OwnedFootballerData getOwndFootballerData(long id, int user_id, OwnedFootballerType type, int footballer_id)
	{
		OwnedFootballerData ret = null;

		// Each NPC footballer starts at level 1 with its five skill ids copied from its common
		// data after SetupOtherTeam(0).
		ret = new OwnedFootballerData(id, user_id, type, footballer_id);
		ret.level = 1;
		ret.SetupOtherTeam(0);
		ret.skill_id1 = ret.commonData.skill_id1;
		ret.skill_id2 = ret.commonData.skill_id2;
		ret.skill_id3 = ret.commonData.skill_id3;
		ret.setplay_skill_id = ret.commonData.setplay_skill_id;
		ret.passive_skill_id = ret.commonData.passive_skill_id;

		return ret;
	}

	public static Dictionary<long, OwnedFootballerData> SetNpcFootballerData(TeamData user_team, int user_id)
	{
		if(user_team == null)
		{
			return null;
		}
		// Eleven slots, ten field and one keeper; each slot id serves as both key and footballer
		// id, and Dictionary.Add throws if two slots share an id.
		Dictionary<long,OwnedFootballerData> footballerData = new Dictionary<long,OwnedFootballerData>();
		OwnedFootballerData tmp;
		tmp = getOwndFootballerData((long)user_team.user_footballer_id1, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id1);
		footballerData.Add(tmp.id, tmp);
		tmp = getOwndFootballerData((long)user_team.user_footballer_id2, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id2);
		footballerData.Add(tmp.id, tmp);
		tmp = getOwndFootballerData((long)user_team.user_footballer_id3, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id3);
		footballerData.Add(tmp.id, tmp);
		tmp = getOwndFootballerData((long)user_team.user_footballer_id4, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id4);
		footballerData.Add(tmp.id, tmp);
		tmp = getOwndFootballerData((long)user_team.user_footballer_id5, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id5);
		footballerData.Add(tmp.id, tmp);
		tmp = getOwndFootballerData((long)user_team.user_footballer_id6, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id6);
		footballerData.Add(tmp.id, tmp);
		tmp = getOwndFootballerData((long)user_team.user_footballer_id7, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id7);
		footballerData.Add(tmp.id, tmp);
		tmp = getOwndFootballerData((long)user_team.user_footballer_id8, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id8);
		footballerData.Add(tmp.id, tmp);
		tmp = getOwndFootballerData((long)user_team.user_footballer_id9, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id9);
		footballerData.Add(tmp.id, tmp);
		tmp = getOwndFootballerData((long)user_team.user_footballer_id10, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id10);
		footballerData.Add(tmp.id, tmp);
		tmp = getOwndFootballerData((long)user_team.user_footballer_id_keeper, user_id, OwnedFootballerType.Npc, (int)user_team.user_footballer_id_keeper);
		footballerData.Add(tmp.id, tmp);
		return footballerData;
	}

	public void GotoCareerScene()
	{
		SceneChanger changer = SceneChanger.Instance;
		// Requesting area stats needs a known area: a server-reported current area for either
		// type, or a nonzero saved selection.
		if (mCareerStatusResponse.mCurrentNormalAreaId != null || 
		    mCareerStatusResponse.mCurrentEventAreaId != null || 
		    GetAreaId() != 0)
		{
			int area_id = 0;
			// The server's current area is used only when it belongs to the type already selected;
			// otherwise the saved selection for that type is kept.
			if(mCareerStatusResponse.mCurrentNormalAreaId != null && mSelectTypeNo == (int)CareerDataManager.Type.NORMAL)
			{
				area_id = (int)mCareerStatusResponse.mCurrentNormalAreaId;
				mSelectTypeNo = (int)CareerDataManager.Type.NORMAL;
				mSelectAreaNo[mSelectTypeNo] = area_id;
			}
			else if(mCareerStatusResponse.mCurrentEventAreaId != null && mSelectTypeNo == (int)CareerDataManager.Type.EVENT)
			{
				area_id = (int)mCareerStatusResponse.mCurrentEventAreaId;
				mSelectTypeNo = (int)CareerDataManager.Type.EVENT;
				mSelectAreaNo[mSelectTypeNo] = area_id;
			}
			else
			{
				area_id = GetAreaId();
			}

			if (0 != area_id)
			{
				// The reply goes to callbackMessage, which decides which scene to open.
				new Network.MessageGetAreaStats(callbackMessage, area_id).Send();
			}
			else
			{
				changer.SceneChange(SceneChanger.SceneName.CAREER, true);
			}
		}
		else
		{
			changer.SceneChange(SceneChanger.SceneName.CAREER, true);
		}
	}

	public static bool IsNoFlag(string value, int no)
	{
		if (value == null)
		{
			return false;
		}
		// Out-of-range positions read as not set. Example: IsNoFlag("0110", 1) is true and
		// IsNoFlag("0110", 4) is false.
		if (value.Length <= no)
		{
			return false;
		}

		bool result = false;
		if (value[no] == CLEAR_CHAR_FLG)
		{
			result = true;
		}
		return result;
	}

	public static int GetClearParam(string evaluations)
	{
		if (evaluations == null)
		{
			return 0;
		}
		int res = 0;
		int bit = 0;
		// Reads right to left, so the last character is bit 0 and position i maps to bit
		// Length-1-i, the opposite direction from IsNoFlag indexing. Example: "101" gives 4|1 = 5,
		// and "011" gives 3.
		for (int i = evaluations.Length - 1; i >= 0; i--)
		{
			if (evaluations[i] == CLEAR_CHAR_FLG)
			{
				//必ずクリアして上がってくるので負数にやる処理無し.
				res |= (1 << bit);
			}
			bit++;
		}
		return res;
	}

	private bool callbackMessage(Network.Message message)
	{
		bool is_handled = false;
		SceneChanger changer = SceneChanger.Instance;

		// Type-pattern switch: only the two stats replies are handled, and only when successful;
		// anything else returns false.
		switch (message)
		{
			case Network.MessageGetAreaStats response:
				if (response.isSuccess)
				{
					// 解放されているリーグがあれば
					if (response.m_LeaguesStatus != null)
					{
						// Becomes true when the stored list already holds at least one of the
						// returned league ids, so the reply refreshes leagues seen before; only
						// then are brand-new leagues flagged isAdd.
						bool is_add_area = false;
						// リーグリストを初めて入れる時
						if (mAreaStatusResponse.leagues == null)
						{
							mAreaStatusResponse.leagues = new List<PanelData>();
						}
						foreach (PanelData item in mAreaStatusResponse.leagues)
						{
							for (int j = 0; j < response.m_LeaguesStatus.Count; j++)
							{
								if (response.m_LeaguesStatus[j].career_league_id == item.id)
								{
									is_add_area = true;
									break;
								}
							}
							if (is_add_area)
							{
								break;
							}
						}
						if (mAreaStatusResponse.leagues.Count <= 0)
						{
							is_add_area = false;
						}
						//現在解放されているリーグ
						for (int j = 0; j < response.m_LeaguesStatus.Count; j++)
						{
							bool is_add = true;
							PanelData new_data = null;
							// An existing entry is taken out and re-added after updating, so it is
							// not duplicated and moves to the end; the removal inside the foreach
							// is followed at once by break.
							foreach (PanelData item in mAreaStatusResponse.leagues)
							{
								if (item.id == response.m_LeaguesStatus[j].career_league_id)
								{
									//追加済み、更新がかかっているので一旦削除
									new_data = item;
									mAreaStatusResponse.leagues.Remove(item);
									is_add = false;
									break;
								}
							}
							if(new_data == null)
							{
								new_data = new PanelData();
							}
							new_data.id = response.m_LeaguesStatus[j].career_league_id;
							new_data.clear = 0;
							new_data.evaluations = response.m_LeaguesStatus[j].league_evaluations;
							new_data.league_drops = response.m_LeaguesStatus[j].league_drops;
							new_data.clear = GetClearParam(new_data.evaluations);
							if(is_add_area && is_add)
							{
								new_data.isAdd = true;
							}
							else
							{
								new_data.isAdd = false;
							}
							// Display fields come from league master data; without a record they
							// keep earlier values or defaults.
							CareerLeaguesData clda = CareerLeaguesDataManager.Get(new_data.id);
							if(clda != null)
							{
								new_data.name = clda.name;
								new_data.panel_image = clda.panel_image;
								new_data.background_image = clda.background_image;
								new_data.awards = clda.league_awards;
							}
							mAreaStatusResponse.leagues.Add(new_data);
						}
					}
					if (response.m_CurrentLeagueID != null)
					{
						int league_id = (int)response.m_CurrentLeagueID;
						// A nonzero current league skips league selection: the id goes through the
						// setter, which records the category, and league stats are requested with
						// the same callback.
						if (0 != league_id)// リーグを選択する行程を飛ばす際には次のAPIを飛ばす.
						{
							mAreaStatusResponse.current_league_id = league_id;
							mSelectLeagueNo[mSelectTypeNo] = league_id;
							new Network.MessageGetLeagueStats(callbackMessage, league_id).Send();
						}
						else
						{
							changer.SceneChange(SceneChanger.SceneName.CAREER, true);
						}
					}
					else
					{
						changer.SceneChange(SceneChanger.SceneName.CAREER, true);
					}
					is_handled = true;
				}
				break;
			case Network.MessageGetLeagueStats response3:
				if (response3.isSuccess)
				{
					mUserCareerLeagueResult = response3.mUserCareerLeagueResult;
					Instance.SetLeagueRanking(response3.mLeagueRankings);
					mNextMatchUser = response3.mNextMatchUser;
					// current_league_id.Value relies on the area-stats branch having set it before
					// this request was sent.
					PanelData selectod = GetResponseLeagueData(mAreaStatusResponse.current_league_id.Value);
					if (selectod != null)
					{
						AreaObject.AreaParam param = new AreaObject.AreaParam();

						param.mId = selectod.id;
						param.mMode = 0;
						param.mName = selectod.name;
						param.mPanelImage = selectod.panel_image;
						param.mAssetbundleNo = selectod.panel_image_assetbundle_no;
						param.mAwardItems = selectod.awards;
						param.mEntryAwardItems = null;
						param.mIsArea = false;
						param.mClear = selectod.clear;
						param.mPanelType = AreaObject.PanelType.LEAGUE;

						mSelectLeague = param;
					}
					Instance.mIsLeagueClear = true;

					// A known next opponent leads to the blank career scene; otherwise the ranking
					// scene opens.
					if (mNextMatchUser != null)
					{
						SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER_BLANK, true);
					}
					else
					{
						SceneChanger.Instance.SceneChange(SceneChanger.SceneName.LEAGUE_RANKING, true);
					}
					is_handled = true;
				}
				break;
		}

		return is_handled;
	}
	/// <summary>
	/// Creates the holder lazily and overwrites its strength fields on each call.
	/// </summary>
	public void SetRaidClubStatus(int club_power, int skill1_level, int skill2_level, int skill3_level, int setplay_skill_level)
	{
		if(m_raidClubStatus == null)
		{
			m_raidClubStatus = new OfficialGameNpcClubId();
		}
		m_raidClubStatus.club_power = club_power;
		m_raidClubStatus.skill1_level = skill1_level;
		m_raidClubStatus.skill2_level = skill2_level;
		m_raidClubStatus.skill3_level = skill3_level;
		m_raidClubStatus.setplay_skill_level = setplay_skill_level;
	}

	public OfficialGameNpcClubId GetNpcClubStatus()
	{
		OfficialGameNpcClubId result = null;
		// During a raid the stored raid status is returned; if SetRaidClubStatus was never called
		// it is null and falls to the default below.
		if(IsLeagueRaid())
		{
			result = m_raidClubStatus;
		}
		else
		{
			int league_id = GetLeagueId();
			CareerLeaguesData data = CareerLeaguesDataManager.Get(league_id);
			if(data != null)
			{
				// Outside a raid, the league's NPC list is searched for the current opponent's
				// user id.
				foreach(OfficialGameNpcClubId npc_data in data.official_game_npc_club_id_data)
				{
					if(npc_data.npc_club_id == mOpponentData.user.user_id)
					{
						result = npc_data;
						break;
					}
				}
			}
		}
		// Default record: club_power -1, level 1 and all skill levels 0, using the opponent's id
		// when an opponent is set and 0 otherwise.
		if(result == null)
		{
			result = new OfficialGameNpcClubId();
			if(mOpponentData != null)
			{
				result.npc_club_id = mOpponentData.user.user_id;
			}
			else
			{
				result.npc_club_id = 0;
			}
			result.club_power = -1;
			result.club_level = 1;
			result.skill1_level = 0;
			result.skill2_level = 0;
			result.skill3_level = 0;
			result.setplay_skill_level = 0;
		}
		return result;
	}

	#region アバターの確認。返却不可対策
	/// <summary>
	/// アバターの妥当性.
	/// </summary>
	/// <param name="user_data">返り値から成形したもの.</param>
	/// <returns>妥当でない場合は第一引数に代入している.</returns>
	private UserData checkUniform(UserData user_data)
	{
		ItemData item;
		item = ItemDataManager.Get(user_data.field_uniform_items.shirt_item_id);
		// Each of the ten slots is kept only if it names an AVATAR item; otherwise shirts, pants
		// and socks fall back to their initial constant plus 1, and shoes and gloves to the
		// constant itself.
		if (item == null || item.category != ItemCategoryId.AVATAR)
		{
			user_data.field_uniform_items.shirt_item_id = GameConstantDataManager.Get("INIT_FIELD_SHIRT_ITEM_ID").intValue + 1;
		}
		item = ItemDataManager.Get(user_data.field_uniform_items.pants_item_id);
		if (item == null || item.category != ItemCategoryId.AVATAR)
		{
			user_data.field_uniform_items.pants_item_id = GameConstantDataManager.Get("INIT_FIELD_PANTS_ITEM_ID").intValue + 1;
		}
		item = ItemDataManager.Get(user_data.field_uniform_items.socks_item_id);
		if (item == null || item.category != ItemCategoryId.AVATAR)
		{
			user_data.field_uniform_items.socks_item_id = GameConstantDataManager.Get("INIT_FIELD_SOCKS_ITEM_ID").intValue + 1;
		}
		item = ItemDataManager.Get(user_data.field_uniform_items.shoes_item_id);
		if (item == null || item.category != ItemCategoryId.AVATAR)
		{
			user_data.field_uniform_items.shoes_item_id = GameConstantDataManager.Get("INIT_FIELD_SHOES_ITEM_ID").intValue;
		}
		item = ItemDataManager.Get(user_data.field_uniform_items.gloves_item_id);
		if (item == null || item.category != ItemCategoryId.AVATAR)
		{
			user_data.field_uniform_items.gloves_item_id = GameConstantDataManager.Get("INIT_FIELD_GLOVES_ITEM_ID").intValue;
		}
		item = ItemDataManager.Get(user_data.keeper_uniform_items.shirt_item_id);
		if (item == null || item.category != ItemCategoryId.AVATAR)
		{
			user_data.keeper_uniform_items.shirt_item_id = GameConstantDataManager.Get("INIT_KEEPER_SHIRT_ITEM_ID").intValue + 1;
		}
		item = ItemDataManager.Get(user_data.keeper_uniform_items.pants_item_id);
		if (item == null || item.category != ItemCategoryId.AVATAR)
		{
			user_data.keeper_uniform_items.pants_item_id = GameConstantDataManager.Get("INIT_KEEPER_PANTS_ITEM_ID").intValue + 1;
		}
		item = ItemDataManager.Get(user_data.keeper_uniform_items.socks_item_id);
		if (item == null || item.category != ItemCategoryId.AVATAR)
		{
			user_data.keeper_uniform_items.socks_item_id = GameConstantDataManager.Get("INIT_KEEPER_SOCKS_ITEM_ID").intValue + 1;
		}
		item = ItemDataManager.Get(user_data.keeper_uniform_items.shoes_item_id);
		if (item == null || item.category != ItemCategoryId.AVATAR)
		{
			user_data.keeper_uniform_items.shoes_item_id = GameConstantDataManager.Get("INIT_KEEPER_SHOES_ITEM_ID").intValue;
		}
		item = ItemDataManager.Get(user_data.keeper_uniform_items.gloves_item_id);
		if (item == null || item.category != ItemCategoryId.AVATAR)
		{
			user_data.keeper_uniform_items.gloves_item_id = GameConstantDataManager.Get("INIT_KEEPER_GLOVES_ITEM_ID").intValue;
		}
		// The same object is modified and returned.
		return user_data;
	}
	#endregion

	public bool IsRaidDropItem(int no)
	{
		bool is_drop = false;
		if (mCareerStatusResponse == null)
		{
			return is_drop;
		}
		if (mCareerStatusResponse.mChallengeRaid == null)
		{
			return is_drop;
		}
		if(mCareerStatusResponse.mChallengeRaid.raid_drops == null)
		{
			return is_drop;
		}
		// Any position beyond the string reads as no drop.
		if(mCareerStatusResponse.mChallengeRaid.raid_drops.Length == 0 || mCareerStatusResponse.mChallengeRaid.raid_drops.Length <= no)
		{
			return is_drop;
		}
		// Compares character codes, so only '1' at that position counts as dropped.
		if(Convert.ToInt32(mCareerStatusResponse.mChallengeRaid.raid_drops[no]) == Convert.ToInt32(DROP_FLG))
		{
			is_drop = true;
		}
		return is_drop;
	}
}
