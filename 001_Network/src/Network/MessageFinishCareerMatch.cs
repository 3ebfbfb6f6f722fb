/*
 * Reports a finished career league match and reads the league state that follows it. The public
 * constructor fixes the Api value and MessageKind and hands everything to a protected constructor,
 * which a subclass can call with its own kind. That constructor passes the shared match figures to
 * MatchResultMessage, keeps the league and opponent ids, and calls SetMatchInfo with the annual,
 * master-version, formation and experience data. AddContent appends the three ids to the request
 * dictionary, and ReadContent fills the six response fields.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// キャリアの試合結果を送る. POST "save_career_match"
	/// </summary>
	public class MessageFinishCareerMatch : MatchResultMessage
	{
		private int m_leagueId;
		private int m_opponentType;
		private int m_opponentId;

		// 試合後のリーグ(キャリアマッチ放棄の応答と同じ)
		public UserCareerLeagueResult mUserCareerLeagueResult;
		public List<LeagueRanking> mLeagueRankings;
		public OtherUser mNextMatchUser;
		public List<ResultCareerAward> mResultLeagueAwards;
		public List<ResultCareerAward> mResultAreaAwards;
		/// <summary>
		/// Filled from appear_raid, the last key read, so it is set only when every earlier read
		/// succeeded.
		/// </summary>
		public UserCareerRaidResult mAppearRaid;

		public MessageFinishCareerMatch(Handler callback, string transaction_key, int league_id, int opponent_type, int opponent_id,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			List<Experience> experiences, AnualTeamTacticalExperience anual_info, Dictionary<string, int> check_master_versions, AnualFormationData formation_data)
			: this(Api.aJSON_SCM, MessageKind.FinishCareerMatch, callback, transaction_key, league_id, opponent_type, opponent_id,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers, experiences, anual_info, check_master_versions, formation_data)
		{
		}

		/// <summary>
		/// This constructor is protected so that subclasses such as MessageFinishCareerMatchServer
		/// can reuse the whole setup with a different Api value and MessageKind.
		/// </summary>
		protected MessageFinishCareerMatch(Api api, MessageKind kind, Handler callback, string transaction_key, int league_id, int opponent_type, int opponent_id,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			List<Experience> experiences, AnualTeamTacticalExperience anual_info, Dictionary<string, int> check_master_versions, AnualFormationData formation_data)
			: base(api, kind, callback, transaction_key,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers)
		{
			m_leagueId = league_id;
			m_opponentType = opponent_type;
			m_opponentId = opponent_id;
			// The fourth SetMatchInfo slot, which the cup server variant fills with
			// formation_data_int, is null here, and no rented helpers are passed.
			SetMatchInfo(anual_info, check_master_versions, formation_data, null, experiences);
		}

		protected override void AddContent(IDictionary data)
		{
			data.Add("league_id", m_leagueId);
			data.Add("opponent_type", m_opponentType);
			data.Add("opponent_id", m_opponentId);
		}

		protected override bool ReadContent(IDictionary data)
		{
			// Reads run in order and stop at the first false. A missing league_rankings, for
			// example, leaves the next match user, both award lists and mAppearRaid unread, and
			// false is returned.
			return ReadObject(data, "user_career_league_result", out mUserCareerLeagueResult)
				&& ReadList(data, "league_rankings", out mLeagueRankings)
				&& ReadObject(data, "next_match_user", out mNextMatchUser)
				&& ReadList(data, "result_league_awards", out mResultLeagueAwards)
				&& ReadList(data, "result_area_awards", out mResultAreaAwards)
				&& ReadObject(data, "appear_raid", out mAppearRaid);
		}
	}
}
