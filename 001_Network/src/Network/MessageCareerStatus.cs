/*
 * Sends a league id to ask for the career status, and on success reads the reply's league_id into
 * a nullable int through GetData.
 */
using System.Collections;

namespace Network
{
	/// <summary>
	/// キャリアの状況. 試合放棄の後、次のリーグを調べる.
	/// POST "get_career_stats"
	/// </summary>
	public class MessageCareerStatus : ResponseMessage
	{
		private int m_leagueId;

		// レスポンス
		public int? mLeagueId;

		public MessageCareerStatus(Handler callback, int league_id)
			: base(Api.aJSON_GCS, callback)
		{
			mMessageKind = MessageKind.CareerStatus;
			m_leagueId = league_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			if (data == null)
			{
				return false;
			}
			data.Add("league_id", m_leagueId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				// A failed request returns before the read, so mLeagueId keeps its earlier value.
				return false;
			}
			return GetData(data, "league_id", out mLeagueId);
		}
	}
}
