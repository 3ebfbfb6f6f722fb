/*
 * Gives up a raid match by sending the transaction key, raid league id, give-up kind and both
 * scores. The reply supplies the opponent's footballer ids, user data, the next league and raid
 * league ids, and the career and raid area status lists. The message is tagged
 * MessageKind.GiveUpCareerRaidMatch, and each response value is written straight into its public
 * field.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レイドの試合放棄. その時点のスコアで試合を記録する.
	/// 応答で対戦相手の選手、ユーザー、次のリーグとキャリア・レイドの状況を受け取る.
	/// POST "save_dummy_raid_match"
	/// </summary>
	public class MessageGiveUpCareerRaidMatch : ResponseMessage
	{
		private string m_transactionKey;
		private int m_raidLeagueId;
		private int m_giveUpKind;
		private int m_userScore;
		private int m_opponentScore;

		// レスポンス
		public List<long> mOpponentOwnedFootballerIDs;
		public UserData mUserData;
		public int? mNextLeagueId;
		public int? mNextRaidLeagueId;
		public List<UserCareerArea> mCareerStatus;
		public List<UserCareerArea> mRaidStatus;

		public MessageGiveUpCareerRaidMatch(Handler callback, string transaction_key, int raid_league_id, int give_up_kind, int user_score, int opponent_score)
			: base(Api.aJSON_SRC, callback)
		{
			mMessageKind = MessageKind.GiveUpCareerRaidMatch;
			m_transactionKey = transaction_key;
			m_raidLeagueId = raid_league_id;
			m_giveUpKind = give_up_kind;
			m_userScore = user_score;
			m_opponentScore = opponent_score;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			// Returns false before adding any key when no header dictionary is available.
			if (data == null)
			{
				return false;
			}
			data.Add("transaction_key", m_transactionKey);
			data.Add("raid_league_id", m_raidLeagueId);
			data.Add("give_up_kind", m_giveUpKind);
			data.Add("user_score", m_userScore);
			data.Add("opponent_score", m_opponentScore);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// Reads run left to right and stop at the first false. next_league_id and
			// next_raid_league_id go through GetData into the nullable fields, while the rest use
			// the MatchResultMessage readers.
			return MatchResultMessage.ReadLongList(data, "opponent_owned_footballer_ids", out mOpponentOwnedFootballerIDs)
				&& MatchResultMessage.ReadObject(data, "user_data", out mUserData)
				&& GetData(data, "next_league_id", out mNextLeagueId)
				&& GetData(data, "next_raid_league_id", out mNextRaidLeagueId)
				&& MatchResultMessage.ReadList(data, "career_status", out mCareerStatus)
				&& MatchResultMessage.ReadList(data, "raid_status", out mRaidStatus);
		}
	}
}
