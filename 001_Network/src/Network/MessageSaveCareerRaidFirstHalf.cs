/*
 * Sends the first-half result of a raid match with an optional raid league id and deck number, and
 * reads back the experience awarded for a win, a loss and a draw. The public constructor fixes
 * Api.aJSON_SRA and MessageKind.SaveCareerRaidFirstHalf and forwards to the protected constructor.
 * MessageSaveCareerRaidFirstHalfServer reuses that protected constructor with its own API and
 * kind. It stores the ids and hands the remaining match details to SetMatchInfo.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レイドの試合開始(前半の結果を送る). 勝ち・負け・引き分けの経験値を受け取る. POST "start_career_raid_match"
	/// </summary>
	public class MessageSaveCareerRaidFirstHalf : MatchResultMessage
	{
		/// <summary>
		/// Raid league id and deck number are optional; null keeps the matching key out of the
		/// request.
		/// </summary>
		private int? m_raidLeagueId;
		private int? m_deckNum;
		
		// レスポンス
		public int mAwardWinExp;
		public int mAwardLoseExp;
		public int mAwardDrawExp;

		public MessageSaveCareerRaidFirstHalf(Handler callback, string transaction_key, int? raid_league_id, int? deck_num,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			AnualTeamTacticalExperience anual_info, Dictionary<string, int> check_master_versions, AnualFormationData formation_data)
			: this(Api.aJSON_SRA, MessageKind.SaveCareerRaidFirstHalf, callback, transaction_key, raid_league_id, deck_num,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers, anual_info, check_master_versions, formation_data)
		{
		}

		protected MessageSaveCareerRaidFirstHalf(Api api, MessageKind kind, Handler callback, string transaction_key, int? raid_league_id, int? deck_num,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			AnualTeamTacticalExperience anual_info, Dictionary<string, int> check_master_versions, AnualFormationData formation_data)
			: base(api, kind, callback, transaction_key,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers)
		{
			m_raidLeagueId = raid_league_id;
			m_deckNum = deck_num;
			SetMatchInfo(anual_info, check_master_versions, formation_data);
		}

		/// <summary>
		/// Keys are added only for present values. raid_league_id 5 with deck_num 2 adds both,
		/// while two nulls add nothing here.
		/// </summary>
		protected override void AddContent(IDictionary data)
		{
			if (m_raidLeagueId.HasValue)
			{
				data.Add("raid_league_id", m_raidLeagueId.Value);
			}
			if (m_deckNum.HasValue)
			{
				data.Add("deck_num", m_deckNum.Value);
			}
		}

		/// <summary>
		/// Reads the three experience values in order and stops at the first missing one. A failure
		/// after award_win_exp leaves that field updated and the other two unchanged.
		/// </summary>
		protected override bool ReadContent(IDictionary data)
		{
			return GetData(data, "award_win_exp", out mAwardWinExp)
				&& GetData(data, "award_lose_exp", out mAwardLoseExp)
				&& GetData(data, "award_draw_exp", out mAwardDrawExp);
		}
	}
}
