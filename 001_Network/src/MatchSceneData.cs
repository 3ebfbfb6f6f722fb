/*
 * Holds match data that several scenes share through a lazily created instance: player and
 * opponent profile and result blocks, opponent references, updated user data, owned footballers,
 * and reward lists from campaign, guild cup and arena play. GetInstance builds the object on its
 * first call and returns that same object afterwards. The constructor is public, so other
 * instances can still be made apart from the shared one. The two Reset methods null the guild cup
 * and arena reward lists so that older rewards are not read again.
 */
using System.Collections.Generic;

public class MatchSceneData
{
	/// <summary>
	/// Stays null until the first GetInstance call creates it.
	/// </summary>
	private static MatchSceneData m_Instance = null;

	[System.Serializable]
	public class MatchUserData
	{
		public string m_TeamName;
		public string m_NickName;
		public int m_NickNameId;
		public string m_UnionName;

		public int m_Lv;
		public int m_Div;
		public int m_EmblemId;
		public int m_NationalityId;
	}

	[System.Serializable]
	public class MatchResult
	{
		public int m_LeagueStepNum;
		public int m_LeagueStepMax;

		public int m_Rank;
		public int m_Point;
		public int m_AdvantagePoint;

		public int m_Win;
		public int m_Lose;
		public int m_Draw;

		/// <summary>
		/// Each nullable server field falls back to 0, so a result with no ranking gives m_Rank 0.
		/// The league step fields are always zeroed here and are not read from the result.
		/// </summary>
		public void SetMatchResult(UserCareerLeagueResult result)
		{
			m_LeagueStepNum = 0;
			m_LeagueStepMax = 0;
			m_Point = result.point ?? 0;
			// The advantage point is filled from the goal difference.
			m_AdvantagePoint = result.goal_diff ?? 0;
			m_Rank = result.ranking ?? 0;
			m_Win = result.win ?? 0;
			m_Lose = result.lose ?? 0;
			m_Draw = result.draw ?? 0;
		}
	}

	public class MatchData
	{
		public MatchUserData m_UserData = new MatchUserData();
		public MatchResult m_Result = new MatchResult();
	}

	public OpponentData m_FriendlyMatchOpponentData;
	public MatchData m_PlayerMatchData = new MatchData();
	public MatchData m_OpponentMatchData = new MatchData();
	public OtherUser m_OpponentOtherUser = null;
	public UserData mNewUserData = null;
	public Dictionary<long, OwnedFootballerData> mUser_footballers = null;

	public List<UserItemStack> mUserItemStack = new List<UserItemStack>();
	public List<GetCampaignItem> mGetCampaignItems = null;
	public List<GetItem> mGuildCupGetItems = null;
	public List<WeekTotalPointAward> mGuildCupWeekTotalPointAwards = null;
	public ResultGetPoint mGuildCupResultGetPoint = null;

	public List<AwardItem> mArenaResultPlayAward = null;

	public int mGetArenaLeaguePoint;
	public int mArenaStreakCount;
	public bool mSurrender;

	public bool mStatusTutorialFlg;

	public void ResetGuildCupGetItems()
	{
		mGuildCupGetItems = null;
	}

	public void ResetArenaResultPlayAward()
	{
		mArenaResultPlayAward = null;
	}

	public static MatchSceneData GetInstance()
	{
		if( m_Instance == null )
		{
			m_Instance = new MatchSceneData();
		}
		return m_Instance;
	}

	public MatchSceneData()
	{

	}
}
