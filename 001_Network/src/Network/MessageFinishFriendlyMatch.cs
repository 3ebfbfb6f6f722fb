/*
 * Reports a friendly match against another user. The public constructor picks the Api value and
 * MessageKind and chains to a protected constructor that subclasses reuse. That constructor passes
 * the shared match figures to MatchResultMessage, stores the opponent's user id and calls
 * SetMatchInfo with only formation data and experiences. AddContent sends the opponent id, and
 * because ReadContent is not overridden, no response fields are declared here.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// フレンドマッチの結果を送る. 応答で経験値を反映した選手(mUserFootballers)を受け取る.
	/// POST "save_friend_match"
	/// </summary>
	public class MessageFinishFriendlyMatch : MatchResultMessage
	{
		/// <summary>
		/// Sent under the key opponent_user_id, not battle_user_id.
		/// </summary>
		private int m_battleUserId;

		public MessageFinishFriendlyMatch(Handler callback, string transaction_key, int battle_user_id,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			List<Experience> experiences, AnualFormationData formation_data)
			: this(Api.aJSON_SFC, MessageKind.FinishFriendlyMatch, callback, transaction_key, battle_user_id,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers, experiences, formation_data)
		{
		}

		protected MessageFinishFriendlyMatch(Api api, MessageKind kind, Handler callback, string transaction_key, int battle_user_id,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			List<Experience> experiences, AnualFormationData formation_data)
			: base(api, kind, callback, transaction_key,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers)
		{
			m_battleUserId = battle_user_id;
			// Unlike the career, raid, cup and guild messages, no annual tactical info and no
			// master versions are passed. Both of those slots are null, as is the fourth, and no
			// rented helpers are given.
			SetMatchInfo(null, null, formation_data, null, experiences);
		}

		protected override void AddContent(IDictionary data)
		{
			// This is the only mode-specific request field; everything else comes from the base
			// class.
			data.Add("opponent_user_id", m_battleUserId);
		}
	}
}
