/*
 * Requests the opponent for a career match in one league. On success it keeps the opponent user,
 * the user's own team and footballers, a transaction key and a seed on public fields. SendContent
 * adds league_id to the default request data. CallbackNetworkContent then reads the reply in a
 * fixed order and stops at the first field that fails to read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetCareerMatchOpponent : Message
	{
		private int m_leagueId;

		public OtherUser mOtherUser;

		public TeamData mUserTeam;

		public List<OwnedFootballerData> mUserFootballers;

		public string mTransactionKey;

		public int mParamCorrectionSeed;

		public MessageGetCareerMatchOpponent(MessageCallback callback, int league_id)
			: base(ApiType.GetCareerMatchOpponent, callback, null)
		{
			m_leagueId = league_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			if (data != null)
			{
				data.Add("league_id", m_leagueId);
			}
			return true;
		}

		/// <summary>
		/// Returns false on a failed request or on the first unreadable field, and fields read
		/// before that point keep their new values.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!readBasicData(data, "transaction_key", out mTransactionKey))
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out mOtherUser, "other_user"))
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out mUserTeam, "user_team"))
			{
				return false;
			}
			if (!readArrayData(data, out mUserFootballers))
			{
				return false;
			}
			if (!readBasicData(data, "param_correction_seed", out mParamCorrectionSeed))
			{
				return false;
			}
			return true;
		}
	}
}
