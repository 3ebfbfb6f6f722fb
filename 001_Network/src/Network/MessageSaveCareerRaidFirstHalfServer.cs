/*
 * Sends the same raid first-half request as MessageSaveCareerRaidFirstHalf, but through
 * Api.aJSON_SRB and tagged MessageKind.SaveCareerRaidFirstHalfServer.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レイドの試合開始(試合をサーバーで計算する). POST "start_career_raid_match_server"
	/// </summary>
	public class MessageSaveCareerRaidFirstHalfServer : MessageSaveCareerRaidFirstHalf
	{
		/// <summary>
		/// Forwards every argument unchanged through the protected base constructor and declares no
		/// fields of its own. The optional raid_league_id and deck_num keys and the reading of win,
		/// loss and draw experience come from the inherited AddContent and ReadContent.
		/// </summary>
		public MessageSaveCareerRaidFirstHalfServer(Handler callback, string transaction_key, int? raid_league_id, int? deck_num,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			AnualTeamTacticalExperience anual_info, Dictionary<string, int> check_master_versions, AnualFormationData formation_data)
			: base(Api.aJSON_SRB, MessageKind.SaveCareerRaidFirstHalfServer, callback, transaction_key, raid_league_id, deck_num,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers, anual_info, check_master_versions, formation_data)
		{
		}
	}
}
