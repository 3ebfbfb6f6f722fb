/*
 * Cancels a cup entry: the constructor keeps the cup type and schedule value, SendContent sends
 * them with the base's request data, and CallbackNetworkContent reads the "user_teams" list into
 * mUserTeams once the call succeeds.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Cancels the entry to a cup; the answer holds the user's teams with their deck flags.
	/// </summary>
	public class MessageCancelCupEntry : MessageBase
	{
		private int m_cupType;
		private int m_scheduleValue;

		public List<TeamData> mUserTeams;

		public MessageCancelCupEntry(CallbackDelegate callback, int cupType, int scheduleValue)
			: base(Api.aJSON_CCE, callback)
		{
			m_cupType = cupType;
			m_scheduleValue = scheduleValue;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			data.Add("cup_type", m_cupType);
			data.Add("target_schedule_value", m_scheduleValue);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// A failed call returns false before any reply data is read, so mUserTeams is left
			// unset.
			if (!success)
			{
				return false;
			}
			return JsonList.Read(data, "user_teams", out mUserTeams);
		}
	}
}
