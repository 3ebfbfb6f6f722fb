/*
 * Asks the server to retire from the league given by league_id: the constructor stores the id and
 * SendContent posts it. The reply body is never read, so only the success flag decides the result.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// リタイアリーグAPI
	public class MessageRetireLeague : MessageBase
	{
		private int m_leagueId;

		public MessageRetireLeague	(
										Callback callback,
										int league_id

									) : base(API.RETIRE_LEAGUE, callback)							
		{
			m_leagueId = league_id;
		}

		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = GetUrl(m_domain);
			data = GetPostData();
			if(data != null)
			{
				data.Add("league_id", m_leagueId);
			}

			return true;
		}

		protected override bool CallbackNetworkContent (bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			return true;
		}
	}
}
