/*
 * Fetches the match setup for a friendly match against one opponent id, sent as opponent_id, and
 * stores the parsed opponent in mOpponent.
 */
using System.Collections;

namespace Network
{
	public class MessageGetFriendMatchOpponent : Message
	{
		private int m_opponentId;

		public Opponent mOpponent;

		/// <summary>
		/// Unlike the other messages, the opponent id comes before the callback.
		/// </summary>
		public MessageGetFriendMatchOpponent(int opponentId, MessageCallback callback)
			: base(ApiType.GetFriendMatchOpponent, callback, null)
		{
			m_opponentId = opponentId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			if (data != null)
			{
				data.Add("opponent_id", m_opponentId);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out mOpponent, "opponent"))
			{
				return false;
			}
			return true;
		}
	}
}
