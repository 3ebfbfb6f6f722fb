/*
 * Reports a guild cup match for one guild cup day and reads the items, weekly point awards, points
 * gained and both guild cup results from the reply. The public constructor chains to a protected
 * one that subclasses reuse and then calls SetMatchInfo itself, since the protected constructor
 * only passes the shared figures to MatchResultMessage and stores the day. AddContent sends
 * guild_cup_day, and ReadContent fills five fields, three of which are also exposed under
 * mGuildCup names.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ギルドカップの試合結果を送る. 試合放棄のときも使う.
	/// 応答で獲得アイテム、週間累計ポイント報酬、獲得ポイント、ギルドカップの結果を受け取る.
	/// POST "save_guild_cup_match"
	/// </summary>
	public class MessageFinishGuildMatch : MatchResultMessage
	{
		/// <summary>
		/// Sent as guild_cup_day, and set once in the constructor.
		/// </summary>
		private int m_guildCupDay;

		// レスポンス
		public List<GetItem> mGetItems;
		public List<WeekTotalPointAward> mWeekTotalPointAwards;
		public ResultGetPoint mResultGetPoint;
		public UserGuildCupResult mCurrentUserGuildCupResult;
		public GuildCupResult mCurrentGuildCupResult;

		// 試合結果画面(MatchSceneData)へ渡す名前
		public List<GetItem> mGuildCupGetItems { get { return mGetItems; } }
		public List<WeekTotalPointAward> mGuildCupWeekTotalPointAwards { get { return mWeekTotalPointAwards; } }
		public ResultGetPoint mGuildCupResultGetPoint { get { return mResultGetPoint; } }

		public MessageFinishGuildMatch(Handler callback, string transaction_key, int guild_cup_day,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers,
			List<RentedHelper> rented_helpers, List<Experience> experiences, AnualTeamTacticalExperience anual_info, Dictionary<string, int> check_master_versions, AnualFormationData formation_data)
			: this(Api.save_guild_cup_match, MessageKind.FinishGuildMatch, callback, transaction_key, guild_cup_day,
				user_score, opponent_score, user_scorer_footballers, opponent_scorer_footballers,
				user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play,
				user_rating_footballers, opponent_rating_footballers)
		{
			// This body runs after the protected constructor's body. Rented helpers are passed,
			// and the fourth slot is null.
			SetMatchInfo(anual_info, check_master_versions, formation_data, null, experiences, rented_helpers);
		}

		/// <summary>
		/// This constructor does not call SetMatchInfo, so each public constructor that chains here
		/// must make that call, as MessageFinishGuildMatchServer does.
		/// </summary>
		protected MessageFinishGuildMatch(Api api, MessageKind kind, Handler callback, string transaction_key, int guild_cup_day,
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
		}

		protected override bool ReadContent(IDictionary data)
		{
			// Reads go in order and stop at the first false. A failed result_get_point read, for
			// example, leaves both cup results unread and returns false.
			return ReadList(data, "get_items", out mGetItems)
				&& ReadList(data, "week_total_point_awards", out mWeekTotalPointAwards)
				&& ReadObject(data, "result_get_point", out mResultGetPoint)
				&& ReadObject(data, "current_user_guild_cup_result", out mCurrentUserGuildCupResult)
				&& ReadObject(data, "current_guild_cup_result", out mCurrentGuildCupResult);
		}
	}
}
