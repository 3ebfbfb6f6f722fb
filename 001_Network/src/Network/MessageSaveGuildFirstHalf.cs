/*
 * Sends the first-half result of a guild cup match. The public constructor fixes the endpoint and
 * kind, then chains to the protected one. That constructor stores the cup day and passes the
 * score, formation, possession, skill, shoot, set-play and rating figures on to
 * MatchResultMessage. AddContent later adds the guild-specific keys to the request dictionary it
 * is handed. Subclasses reuse the protected constructor with their own endpoint and kind.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ギルドカップの試合開始(前半の結果を送る). POST "start_guild_cup_match"
	/// </summary>
	public class MessageSaveGuildFirstHalf : MatchResultMessage
	{
		private int m_guildCupDay;
		/// <summary>
		/// Nullable so the key is optional. It only gets a value in the public constructor, so a
		/// message built only through the protected constructor never sends deck_num.
		/// </summary>
		private int? m_deckNum;

		public MessageSaveGuildFirstHalf(Handler callback, int guild_cup_day, string transaction_key,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			AnualTeamTacticalExperience anual_info, Dictionary<string, int> check_master_versions, AnualFormationData formation_data, List<int> helper_user_ids, int deck_num)
			: this(Api.start_guild_cup_match, MessageKind.SaveGuildFirstHalf, callback, guild_cup_day, transaction_key,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers)
		{
			m_deckNum = deck_num;
			// Runs after both chained constructors have finished, so the score fields are already
			// set when the match info is attached.
			SetMatchInfo(anual_info, check_master_versions, formation_data, null, null, null, helper_user_ids);
		}

		protected MessageSaveGuildFirstHalf(Api api, MessageKind kind, Handler callback, int guild_cup_day, string transaction_key,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers)
			: base(api, kind, callback, transaction_key,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers)
		{
			m_guildCupDay = guild_cup_day;
		}

		protected override void AddContent(IDictionary data)
		{
			data.Add("guild_cup_day", m_guildCupDay);
			// For example, a subclass that enters through the protected constructor sends only
			// guild_cup_day here.
			if (m_deckNum.HasValue)
			{
				data.Add("deck_num", m_deckNum.Value);
			}
		}
	}
}
