/*
 * A cup result variant that uses its own Api value, aJSON_CSC, and
 * MessageKind.FinishCupMatchServer, and takes one extra argument, formation_data_int. Sending and
 * reading stay those of MessageFinishCupMatch.
 */
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// カップ戦の試合結果を送る(後半をサーバーで計算する). POST "save_cup_match_server"
	/// </summary>
	public class MessageFinishCupMatchServer : MessageFinishCupMatch
	{
		public MessageFinishCupMatchServer(Handler callback, string transaction_key, int cup_type, int? target_schedule_value, int? target_phase_id,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			List<RentedHelper> rented_helpers, List<Experience> experiences, AnualTeamTacticalExperience anual_info, Dictionary<string, int> check_master_versions, AnualFormationData formation_data, AnualFormationData formation_data_int)
			: base(Api.aJSON_CSC, MessageKind.FinishCupMatchServer, callback, transaction_key, cup_type, target_schedule_value, target_phase_id,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers)
		{
			// The protected base constructor does not call SetMatchInfo, so this body is where
			// this class supplies the match info. It is also the one caller shown that fills the
			// fourth slot with formation_data_int instead of null.
			SetMatchInfo(anual_info, check_master_versions, formation_data, formation_data_int, experiences, rented_helpers);
		}
	}
}
