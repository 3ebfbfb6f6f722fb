/*
 * Reports a cup match result, optionally tied to a schedule value and a phase, and reads back the
 * updated cup result and campaign items. The public constructor chains to a protected one that
 * subclasses reuse and then calls SetMatchInfo itself, because the protected constructor only
 * passes the shared figures to MatchResultMessage and stores the three cup fields. AddContent
 * writes cup_type and whichever optional targets are set.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// カップ戦の試合結果を送る. 試合放棄のときも使う. 応答でカップ戦の結果とキャンペーンアイテムを受け取る.
	/// POST "save_cup_match"
	/// </summary>
	public class MessageFinishCupMatch : MatchResultMessage
	{
		private int m_cupType;
		/// <summary>
		/// These fields are nullable: null means the key is left out of the request, while 0 is
		/// still sent.
		/// </summary>
		private int? m_targetScheduleValue;
		private int? m_targetPhaseId;

		// レスポンス
		public CupResult mCurrentCupResult;
		public List<GetCampaignItem> mGetCampaignItems;

		public MessageFinishCupMatch(Handler callback, string transaction_key, int cup_type, int? target_schedule_value, int? target_phase_id,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			List<RentedHelper> rented_helpers, List<Experience> experiences, AnualTeamTacticalExperience anual_info, Dictionary<string, int> check_master_versions, AnualFormationData formation_data)
			: this(Api.aJSON_SCC, MessageKind.FinishCupMatch, callback, transaction_key, cup_type, target_schedule_value, target_phase_id,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers)
		{
			// This body runs after the protected constructor's body. Rented helpers are passed
			// here, and the fourth SetMatchInfo slot is null.
			SetMatchInfo(anual_info, check_master_versions, formation_data, null, experiences, rented_helpers);
		}

		/// <summary>
		/// Unlike the career and raid versions, this constructor does not call SetMatchInfo. Every
		/// public constructor that chains to it must therefore make that call, as
		/// MessageFinishCupMatchServer does with its extra formation data.
		/// </summary>
		protected MessageFinishCupMatch(Api api, MessageKind kind, Handler callback, string transaction_key, int cup_type, int? target_schedule_value, int? target_phase_id,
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
			m_cupType = cup_type;
			m_targetScheduleValue = target_schedule_value;
			m_targetPhaseId = target_phase_id;
		}

		protected override void AddContent(IDictionary data)
		{
			data.Add("cup_type", m_cupType);
			// Example: a target_schedule_value of 5 and a null target_phase_id give only cup_type
			// and target_schedule_value = 5.
			if (m_targetScheduleValue.HasValue)
			{
				data.Add("target_schedule_value", m_targetScheduleValue.Value);
			}
			if (m_targetPhaseId.HasValue)
			{
				data.Add("target_phase_id", m_targetPhaseId.Value);
			}
		}

		protected override bool ReadContent(IDictionary data)
		{
			// If current_cup_result fails to read, the campaign items are not read and false is
			// returned.
			return ReadObject(data, "current_cup_result", out mCurrentCupResult)
				&& ReadList(data, "get_campaign_items", out mGetCampaignItems);
		}
	}
}
