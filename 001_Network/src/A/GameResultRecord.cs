/*
 * Holds the result of one match: scores, the chance objects for each half, goal times and scorers,
 * member names, ranks and energies, ratings and the stats for each team. InitializeResult
 * allocates fresh arrays sized by TheGame.CHANCE_TIMES, MAX_GOALS and MEMBER_NUM.
 * ApplyServerResult then overwrites them with server data once per half, loading into the
 * FinishPattern objects already placed in the chance arrays, and ApplyTeams links those chances to
 * both teams. The many properties are aliases over the same few fields, and the three result enums
 * convert into each other by cast.
 */
using System;
using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// 試合結果. TheGame が前半・後半のチャンスから書き、カットシーン・リザルト・スタッツ画面が読む.
	/// 同じ値をいくつかの名前で読む呼び出し元があるので、別名はすべて同じフィールドを指す.
	/// </summary>
	[Serializable]
	public class GameResultRecord
	{
		/// <summary>
		/// These three enums must keep the same member order, because WinOrLoseResult and
		/// m_GameResult convert m_Result by casting its number: Win 0, Lose 1, Draw 2, Invalid 3.
		/// </summary>
		public enum ResultType { Win, Lose, Draw, Invalid }
		public enum WinOrLose { WIN, LOSE, DRAW, INVALID }
		public enum GameResult { Victory, Defeat, Draw, Invalid }

		/// <summary>
		/// チームごとのスタッツ.
		/// </summary>
		[Serializable]
		public class TeamStats
		{
			public int mScore;
			public int mFormation;
			public List<Rating> mRatings;
			public int[] mScoreres;
			public int[] mScoredTime;
			public int mPossession;
			public int mSkillCount;
			public int mShootCount;
			public int mSetPlayCount;

			// スキルを使った選手(メンバーID)のうち、このチームの選手の数を足す
			public void AddSkillCount(List<int> use_skill, int use_skill_intercept, Team team)
			{
				// Copies the list so the caller's use_skill is not changed; use_skill must not be
				// null, since copying a null list throws.
				List<int> users = new List<int>(use_skill);
				// The intercepting member is added only when it is non-zero and not already
				// listed, so it is not counted twice, while repeats already inside use_skill are
				// each counted. Example: use_skill [3, 5] with intercept 5 gives users [3, 5]; if
				// the team has member 3 but not 5, mSkillCount rises by 1.
				if (use_skill_intercept != 0 && !users.Contains(use_skill_intercept))
				{
					users.Add(use_skill_intercept);
				}
				foreach (int member_id in users)
				{
					if (team != null && team.SearchPlayerData(member_id) != null)
					{
						mSkillCount++;
					}
				}
			}
		}

		// 1試合で入りうる得点の数(1チャンス1点)
		public static readonly int MAX_GOALS = TheGame.CHANCE_TIMES * 2;
		// キーパー、フィールドプレイヤー10人、控え7人
		public static readonly int MEMBER_NUM = 1 + 10 + 7;

		public int m_HomeScore;
		public int m_AwayScore;
		// カットシーンで表示中の得点
		public int m_HomeScoreInTheGame;
		public int m_AwayScoreInTheGame;
		/// <summary>
		/// Stays Invalid until FinalizeResult or ApplyServerResult sets it from the scores.
		/// </summary>
		public ResultType m_Result = ResultType.Invalid;
		public string m_OpponentTeamName;

		/// <summary>
		/// Each half gets CHANCE_TIMES slots that start null; InitializeResult does not create
		/// FinishPattern objects, so server data loads only into slots that other code has filled.
		/// </summary>
		public FinishPattern[] m_FirstHalfChances;
		public FinishPattern[] m_SecondHalfChances;

		// 得点時間と得点者(メンバーID)、得点順
		public int[] m_HomeScoredTime;
		public int[] m_AwayScoredTime;
		public int[] m_HomeTeamFinishPatterns;
		public int[] m_AwayTeamFinishPatterns;
		public List<long> m_HomeScoreFootballers;
		public List<long> m_AwayScoreFootballers;
		public List<long> m_AwayOwnedFootballerIDs;

		public string[] m_HomeTeamMemberNames;
		public float[] m_HomeTeamMemberRanks;
		public string[] m_AwayTeamMemberNames;
		public float[] m_AwayTeamMemberRanks;
		public float[] m_HomeTeamEnergiesInFirstHalf;
		public float[] m_HomeTeamEnergiesInTheGame;
		public float[] m_AwayTeamEnergiesInFirstHalf;
		public float[] m_AwayTeamEnergiesInTheGame;

		// チーム評価と監督評定
		public float m_PlayerEvaluation;
		public float mEvaluatedPoint;
		public List<Rating> m_PlayerEvaluations;
		public List<Rating> m_OpponentEvaluations;
		public TeamStats m_HomeTeamStatus;
		public TeamStats m_AwayTeamStatus;

		public int opponent_emblem_id;
		public int opponent_tactics_id;
		public int league_result_id;
		public int raid_match_result_id;
		public GetItem cup_info;
		public List<GetItem> raid_info_array;
		// 立っているとカットシーンは結果を読まずに試合を終える
		public bool dys;

		/// <summary>
		/// Allocates every array and list as soon as the record exists.
		/// </summary>
		public GameResultRecord()
		{
			InitializeResult();
		}

		#region 別名
		/// <summary>
		/// Each property in this region reads and writes a field above directly, so setting one
		/// alias changes every other alias of that field; array properties return the live arrays,
		/// not copies.
		/// </summary>
		public int HomeScore { get { return m_HomeScore; } set { m_HomeScore = value; } }
		public int AwayScore { get { return m_AwayScore; } set { m_AwayScore = value; } }
		// アリーナの昇格戦の勝敗(勝った数、負けた数)は試合の得点
		public int win_set_num { get { return m_HomeScore; } set { m_HomeScore = value; } }
		public int lose_set_num { get { return m_AwayScore; } set { m_AwayScore = value; } }
		public int HomeScoreInTheGame { get { return m_HomeScoreInTheGame; } set { m_HomeScoreInTheGame = value; } }
		public int AwayScoreInTheGame { get { return m_AwayScoreInTheGame; } set { m_AwayScoreInTheGame = value; } }
		public FinishPattern[] FirstHalfChances { get { return m_FirstHalfChances; } }
		public FinishPattern[] SecondHalfChances { get { return m_SecondHalfChances; } }
		public int[] HomeScoredTime { get { return m_HomeScoredTime; } }
		public int[] AwayScoredTime { get { return m_AwayScoredTime; } }
		public int[] HomeTeamFinishPatterns { get { return m_HomeTeamFinishPatterns; } }
		public int[] AwayTeamFinishPatterns { get { return m_AwayTeamFinishPatterns; } }
		public int LeagueResultId { get { return league_result_id; } set { league_result_id = value; } }
		public int RaidMatchResultId { get { return raid_match_result_id; } set { raid_match_result_id = value; } }
		public float EvaluatedPoint { get { return mEvaluatedPoint; } }
		public WinOrLose WinOrLoseResult { get { return (WinOrLose)m_Result; } }
		public string OpponentTeamName { get { return m_OpponentTeamName; } }
		public string[] HomeTeamMemberNames { get { return m_HomeTeamMemberNames; } }
		public float[] HomeTeamMemberRanks { get { return m_HomeTeamMemberRanks; } }
		public string[] AwayTeamMemberNames { get { return m_AwayTeamMemberNames; } }
		public float[] AwayTeamMemberRanks { get { return m_AwayTeamMemberRanks; } }

		public int mPlayerTeamScore { get { return m_HomeScore; } set { m_HomeScore = value; } }
		public int mOpposingTeamScore { get { return m_AwayScore; } set { m_AwayScore = value; } }
		public int[] mPlayerTeamGoalTimes { get { return m_HomeScoredTime; } }
		public int[] mOpposingTeamGoalTimes { get { return m_AwayScoredTime; } }
		public int[] mPlayerTeamScorerIDs { get { return m_HomeTeamFinishPatterns; } }
		public int[] mOpposingTeamScorerIDs { get { return m_AwayTeamFinishPatterns; } }
		public List<long> mPlayerTeamScorerFootballerIDs { get { return m_HomeScoreFootballers; } }
		public List<long> mOpposingTeamScorerFootballerIDs { get { return m_AwayScoreFootballers; } }
		public TeamStats PlayerTeamResult { get { return m_HomeTeamStatus; } }
		public TeamStats OpposingTeamResult { get { return m_AwayTeamStatus; } }

		public GameResult m_GameResult { get { return (GameResult)m_Result; } }
		// アリーナのポイント獲得ダイアログに渡す勝敗
		public ArenaMatchResult.ResultType is_arena_promotion
		{
			// Invalid, or any value not listed, maps to None.
			get
			{
				switch (m_Result)
				{
					case ResultType.Win: return ArenaMatchResult.ResultType.WIN;
					case ResultType.Draw: return ArenaMatchResult.ResultType.DRAW;
					case ResultType.Lose: return ArenaMatchResult.ResultType.LOSE;
					default: return ArenaMatchResult.ResultType.None;
				}
			}
		}
		public int mTotalGoals { get { return m_HomeScore; } }
		public int mOpponentGoals { get { return m_AwayScore; } }
		public int[] mGoalShooter { get { return m_HomeTeamFinishPatterns; } }
		public FinishPattern[] mGoalLog { get { return m_SecondHalfChances; } }
		#endregion

		/// <summary>
		/// 試合開始時: 結果を空にする.
		/// </summary>
		public void InitializeResult()
		{
			// Fields not reset here, such as m_OpponentTeamName, the ids, cup_info,
			// raid_info_array, dys and m_AwayOwnedFootballerIDs, keep their values across a reset.
			m_HomeScore = 0;
			m_AwayScore = 0;
			m_HomeScoreInTheGame = 0;
			m_AwayScoreInTheGame = 0;
			m_Result = ResultType.Invalid;
			// Each call replaces the arrays with new ones, so references taken earlier still point
			// at the old data.
			m_FirstHalfChances = new FinishPattern[TheGame.CHANCE_TIMES];
			m_SecondHalfChances = new FinishPattern[TheGame.CHANCE_TIMES];
			m_HomeScoredTime = new int[MAX_GOALS];
			m_AwayScoredTime = new int[MAX_GOALS];
			m_HomeTeamFinishPatterns = new int[MAX_GOALS];
			m_AwayTeamFinishPatterns = new int[MAX_GOALS];
			m_HomeScoreFootballers = new List<long>();
			m_AwayScoreFootballers = new List<long>();
			m_HomeTeamMemberNames = new string[MEMBER_NUM];
			m_HomeTeamMemberRanks = new float[MEMBER_NUM];
			m_AwayTeamMemberNames = new string[MEMBER_NUM];
			m_AwayTeamMemberRanks = new float[MEMBER_NUM];
			m_HomeTeamEnergiesInFirstHalf = new float[MEMBER_NUM];
			m_HomeTeamEnergiesInTheGame = new float[MEMBER_NUM];
			m_AwayTeamEnergiesInFirstHalf = new float[MEMBER_NUM];
			m_AwayTeamEnergiesInTheGame = new float[MEMBER_NUM];
			m_PlayerEvaluation = 0.0f;
			mEvaluatedPoint = 0.0f;
			m_PlayerEvaluations = new List<Rating>();
			m_OpponentEvaluations = new List<Rating>();
			m_HomeTeamStatus = new TeamStats();
			m_AwayTeamStatus = new TeamStats();
		}

		public void Init()
		{
			InitializeResult();
		}

		public void Destroy()
		{
			InitializeResult();
		}

		/// <summary>
		/// Compares only the current scores. Equal scores, including 0 to 0, give Draw, so this
		/// never returns Invalid.
		/// </summary>
		public ResultType GetReult()
		{
			if (m_HomeScore > m_AwayScore)
			{
				return ResultType.Win;
			}
			if (m_HomeScore < m_AwayScore)
			{
				return ResultType.Lose;
			}
			return ResultType.Draw;
		}

		/// <summary>
		/// 試合終了時: 最終の勝敗を決める.
		/// </summary>
		public void FinalizeResult()
		{
			m_Result = GetReult();
		}

		/// <summary>
		/// サーバが計算した前半(後半)の結果を書き込む.
		/// </summary>
		public void ApplyServerResult(bool is_2nd_half, GameResultData data)
		{
			// Scores are replaced, not added, so the totals the server sends after each half are
			// taken as they are.
			m_HomeScore = data.player_team_score;
			m_AwayScore = data.opposing_team_score;
			FinishPattern[] chances = is_2nd_half ? m_SecondHalfChances : m_FirstHalfChances;
			List<FinishPatternData> results = is_2nd_half ? data.secondhalf_results : data.firsthalf_results;
			// Loads up to the shorter of the two lengths: with 5 slots and 7 results only the
			// first 5 are loaded, and a null results list loads nothing.
			for (int i = 0; results != null && i < results.Count && i < chances.Length; i++)
			{
				// Empty slots are skipped, so a result whose slot has no FinishPattern is dropped.
				if (chances[i] != null)
				{
					chances[i].LoadFinishPatternData(results[i]);
				}
			}
			// copy overwrites the start of each array and leaves later elements as they were: a
			// server list of 2 goal times into a 10-slot array changes slots 0 and 1 only.
			copy(data.player_team_scored_time, m_HomeScoredTime);
			copy(data.opposing_team_scored_time, m_AwayScoredTime);
			copy(data.player_team_scored_player, m_HomeTeamFinishPatterns);
			copy(data.opposing_team_scored_player, m_AwayTeamFinishPatterns);
			copy(data.player_team_first_half_energys, m_HomeTeamEnergiesInFirstHalf);
			copy(data.opposing_team_first_half_energys, m_AwayTeamEnergiesInFirstHalf);
			copy(data.player_team_second_half_energys, m_HomeTeamEnergiesInTheGame);
			copy(data.opposing_team_second_half_energys, m_AwayTeamEnergiesInTheGame);
			// Scorer lists are copied into new lists, while the rating lists and stats below are
			// stored as the server objects themselves; a null field in data keeps the previous
			// value.
			if (data.player_teams_scoreres_list != null)
			{
				m_HomeScoreFootballers = new List<long>(data.player_teams_scoreres_list);
			}
			if (data.opposing_teams_scoreres_list != null)
			{
				m_AwayScoreFootballers = new List<long>(data.opposing_teams_scoreres_list);
			}
			if (data.user_rating_list != null)
			{
				m_PlayerEvaluations = data.user_rating_list;
			}
			if (data.opposing_rating_list != null)
			{
				m_OpponentEvaluations = data.opposing_rating_list;
			}
			if (data.player_stats != null)
			{
				m_HomeTeamStatus = data.player_stats;
			}
			if (data.opposing_stats != null)
			{
				m_AwayTeamStatus = data.opposing_stats;
			}
			mEvaluatedPoint = data.player_evaluating_direction;
			// The result is recomputed on every call, so after the first half it reflects the
			// half-time score and after the second the final one.
			m_Result = GetReult();
		}

		/// <summary>
		/// サーバの結果を読んだチャンスに両チームをつなぐ.
		/// </summary>
		public void ApplyTeams(Team player_team, Team opposing_team)
		{
			// Walks both halves in turn and skips null slots, so the teams reach only chances
			// already placed in the arrays.
			foreach (FinishPattern[] chances in new FinishPattern[][] { m_FirstHalfChances, m_SecondHalfChances })
			{
				foreach (FinishPattern chance in chances)
				{
					if (chance != null)
					{
						chance.m_PlayerTeam = player_team;
						chance.m_OpposingTeam = opposing_team;
					}
				}
			}
		}

		/// <summary>
		/// 前半(後半)のチャンスのうち、プレイヤーチーム(相手チーム)の攻撃の数.
		/// </summary>
		public int GetChanceCount(bool is_2nd_half, bool is_player_team)
		{
			int count = 0;
			// Counts non-null chances whose offence side matches. With 5 chances of which 3 are
			// player attacks, (false, true) gives 3 and (false, false) gives 2.
			foreach (FinishPattern chance in is_2nd_half ? m_SecondHalfChances : m_FirstHalfChances)
			{
				if (chance != null && chance.m_IsPlayerTeamOffence == is_player_team)
				{
					count++;
				}
			}
			return count;
		}

		public void ResetRaidInfo()
		{
			// Readers see null afterwards, not an empty list.
			raid_info_array = null;
		}

		// ギルドカップの獲得アイテムは表示したら消す
		public void setGuildCupAfter()
		{
			cup_info = null;
		}

		/// <summary>
		/// Copies element by element up to the shorter length; a null source copies nothing, but
		/// the target array must exist.
		/// </summary>
		private static void copy<T>(List<T> from, T[] to)
		{
			for (int i = 0; from != null && i < from.Count && i < to.Length; i++)
			{
				to[i] = from[i];
			}
		}
	}
}
