/*
 * Asks the server for a new guild cup opponent on the given day. On success it reads the opponent
 * and five of its ranking and point figures from the reply. The transaction key is optional and
 * sent only when one is given.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ギルドカップの対戦相手を変えるメッセージ
	/// </summary>
	public class MessageChangeGuildCupMatchOpponent : MessageBase
	{
		private int m_day;
		private string m_transactionKey;

		public Opponent mOpponent;
		public int? mOpponentGuildRanking;
		public int? mOpponentWeekMaxPoint;
		public int? mOpponentTodayPoint;
		public int? mOpponentWeekMaxGetDay;
		public int? mOpponentWeekTotalPoint;

		public MessageChangeGuildCupMatchOpponent(ResponseCallback callback, int day, string transaction_key = null)
			: base(Api.aJSON_CCO, callback)
		{
			m_day = day;
			// Defaults to null, which keeps transaction_key out of the request.
			m_transactionKey = transaction_key;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			data.Add("day", m_day);
			if (m_transactionKey != null)
			{
				data.Add("transaction_key", m_transactionKey);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// The opponent is read first, and the reads stop at the first failure, so any later
			// figures keep their old values.
			return success
				&& JsonHelper.TryJsonToObject(out mOpponent, data, "opponent")
				&& GetData(data, "opponent_guild_ranking", out mOpponentGuildRanking)
				&& GetData(data, "opponent_week_max_point", out mOpponentWeekMaxPoint)
				&& GetData(data, "opponent_today_point", out mOpponentTodayPoint)
				&& GetData(data, "opponent_week_max_get_day", out mOpponentWeekMaxGetDay)
				&& GetData(data, "opponent_week_total_point", out mOpponentWeekTotalPoint);
		}
	}
}
