/*
 * Completes a raid match from the result screen by posting the transaction key and raid league ID
 * to the HOST_NAME host. The reply is read into the result IDs, the next league and raid league,
 * the career and raid area states, new footballers and teams. As in the career version, the fields
 * carry the result screen's names, and the trailing comments give their reply keys.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 結果画面の「次へ」でレイドの試合を完了する.
	/// 応答で次のリーグとレイド、キャリアとレイドのエリア、新しい選手とチームを受け取る.
	/// 応答の値は結果画面(ResultWindowManager)の読む名前で持つ.
	/// </summary>
	public class MessageUseCompleteRaidMatch : A.ap
	{
		private string m_transactionKey;
		private int m_raidLeagueId;

		// レスポンス
		public int mLeagueResultId;
		public int mRaidMatchResultId;
		public int? mVictoryFlag;							// next_league_id
		public int? mLeagueProgress;						// next_raid_league_id
		public List<UserCareerArea> mMatchUnlockArea;		// career_status
		public List<UserCareerArea> raid_area;				// raid_status
		public List<OwnedFootballerData> new_owned_footballers;
		public List<TeamData> mLeagueTeamId;				// user_teams

		public MessageUseCompleteRaidMatch(A.ap.Callback callback, string transaction_key, int raid_league_id)
			: base(MessageType.MESSAGE_COMPLETE_RAID_MATCH, callback)
		{
			m_transactionKey = transaction_key;
			m_raidLeagueId = raid_league_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL(HOST_NAME);
			data = GetHeaderData();
			// Both keys are added only when header data was built.
			if (data != null)
			{
				data.Add("transaction_key", m_transactionKey);
				data.Add("raid_league_id", m_raidLeagueId);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// The two plain IDs come first. Any failed read ends the chain and fails the message,
			// leaving the fields after it unset.
			return GetData(data, "league_result_id", out mLeagueResultId)
				&& GetData(data, "raid_match_result_id", out mRaidMatchResultId)
				&& GetData(data, "next_league_id", out mVictoryFlag)
				&& GetData(data, "next_raid_league_id", out mLeagueProgress)
				&& MatchResultMessage.ReadList(data, "career_status", out mMatchUnlockArea)
				&& MatchResultMessage.ReadList(data, "raid_status", out raid_area)
				&& MatchResultMessage.ReadList(data, "new_owned_footballers", out new_owned_footballers)
				&& MatchResultMessage.ReadList(data, "user_teams", out mLeagueTeamId);
		}
	}
}
