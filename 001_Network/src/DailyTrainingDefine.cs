
//普通の日替わりとかの部分
public class DailyTrainingDefine
{
	/// <summary>
	/// Five training games; NUM (5) equals the length of each of the five-entry string arrays
	/// below.
	/// </summary>
	public enum GameType : int 
	{ 
		JUST_MEET = 0,		// ジャストミート
		SHORT_PASS,			// ショートパス
		HARD_CHASER,		// ハードチェイサー
		FREE_KICK,			// フリーキック
		LONG_FEED,			// ロングフィード
		NUM,
	}

	// 日替わりで使うキャンペーン
	public enum MyCampaignType : int 
	{ 
		/// <summary>
		/// Each value is a position in m_campaign_list, and DailyAwardList casts the loop index to
		/// this type, so both must keep the same order.
		/// </summary>
		SAME_TRAINING = 0,	// 同種トレーニングボーナス
		COACH_INCREASE,		// 監督アドアップ
		COACH_RANKUP,		// 監督ランクアップ
		SCORE_UP,			// スコア上昇値UP
		ROOKIE_SCORE_UP,	// スコア上昇値UP・新人
		SCORE_HURDLE,		// スコア上昇値
		TIE_UP_HURDLE,		// 勲章獲得数
	}
	/// <summary>
	/// Eight keys for seven enum members: the last key has no MyCampaignType value and is skipped
	/// by DailyAwardList's switch. Each key names a game constant whose intValue is a campaign
	/// schedule id, and a missing schedule simply leaves that campaign out.
	/// </summary>
	public static readonly string[] m_campaign_list = new string[8]
	{
		// 日替わりで使うキャンペーン
		"CAMPAIGN_TYPE_DAILY_SAME_TRAINING",	// 同種トレーニングボーナス
		"CAMPAIGN_TYPE_DAILY_COACH_INCREASE",	// 監督アドアップ
		"CAMPAIGN_TYPE_DAILY_COACH_RANKUP",		// 監督ランクアップ
		"CAMPAIGN_TYPE_DAILY_SCORE_UP",			// スコア上昇値UP
		"CAMPAIGN_TYPE_DAILY_ROOKIE_SCORE_UP",	// プレステージ(新人)
		"CAMPAIGN_TYPE_DAILY_HIGH_SCORE_HURDLE",// プレステージ(高神ミッション)
		"CAMPAIGN_TYPE_DAILY_TIE_UP_HURDLE",	// プレステージ(勲章)
		"CAMPAIGN_TYPE_DAILY_TELOP",			// テロップ
	};

	// ゲーム用にトレーニング毎のフラグを
	public static readonly string[] m_DailyGameList = new string[5]
	{
		"DAILY_TRAINING_TYPE_JUST_MEET",
		"DAILY_TRAINING_TYPE_SHORT_PASS",
		"DAILY_TRAINING_TYPE_HARD_CHASER",
		"DAILY_TRAINING_TYPE_FREE_KICK",
		"DAILY_TRAINING_TYPE_LONG_FEED"
	};
	// ポップアップに表示するコメント
	public static readonly string[] m_comment_list = new string[5]
	{
		 "MSG_DAILY_T_INFORMATION01",
		 "MSG_DAILY_T_INFORMATION02",
		 "MSG_DAILY_T_INFORMATION03",
		 "MSG_DAILY_T_INFORMATION04",
		 "MSG_DAILY_T_INFORMATION05",
	};
	//タイトルメッセージ
	public static readonly string[] m_GameTitleList = new string[5]
	{
		"MSG_DAILY_T_GAMETITLE01",
		"MSG_DAILY_T_GAMETITLE02",
		"MSG_DAILY_T_GAMETITLE03",
		"MSG_DAILY_T_GAMETITLE04",
		"MSG_DAILY_T_GAMETITLE05",
	};

	// トレーニングボタン{0:D2}はNo,{1:D2}はボタンの種類
	public static readonly string MESSAGE_ID_BASE_OPERATION = "MSG_DAILY_T_OPERATION{0:D2}_{1:D2}";

	// 画像ファイル{0:D2}にNo　ジャストミート＝1、ロング＝5
	public static readonly string RESOURCE_PATH_BASE_GAME_PIC = "Scene/DailyTraining/Sprite/TrPic{0:D2}";
}
