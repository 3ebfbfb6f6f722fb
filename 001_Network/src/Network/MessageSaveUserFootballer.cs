/*
 * Sends the SaveUserFootballer request for one footballer id, with optional name, uniform number
 * and protect changes. It reads the updated footballer list back through TryGetUserFootballers,
 * and mUserFootballers is the only field filled from the reply.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	//	会員選手を更新
	public class MessageSaveUserFootballer : A.ap
	{
		long m_userFootballerId;
		string m_otherUserFootballerName;
		/// <summary>
		/// Nullable so that only the fields being changed are sent; the footballer id itself is
		/// always sent.
		/// </summary>
		int? m_otherUniformNumber;
		int? m_otherProtect;
		public List<OwnedFootballerData> mUserFootballers;
		
		public MessageSaveUserFootballer(
			A.ap.Callback callback,
			long _user_footballer_id,
			string _other_user_footballer_name,
			int? _other_uniform_number,
			int? _other_protect)
			: base(A.ao.SaveUserFootballer, callback)
		{
			m_userFootballerId = _user_footballer_id;
			m_otherUserFootballerName = _other_user_footballer_name;
			m_otherUniformNumber = _other_uniform_number;
			m_otherProtect = _other_protect;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL(HOST_NAME);
			data = GetHeaderData();
			if (null != data)
			{
				data.Add("user_footballer_id", m_userFootballerId);
				if (null != m_otherUserFootballerName)
					data.Add("other_user_footballer_name", m_otherUserFootballerName);
				if (m_otherUniformNumber.HasValue)
					data.Add("other_uniform_number", m_otherUniformNumber.Value);
				if (m_otherProtect.HasValue)
					data.Add("other_protect", m_otherProtect.Value);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			{
				// Parsed into a local first, so mUserFootballers changes only when
				// TryGetUserFootballers succeeds and keeps its previous value on failure.
				List<OwnedFootballerData> value;
				if (!A.ap.TryGetUserFootballers(data, out value))
				{
					return false;
				}
				mUserFootballers = value;
			}
			return true;
		}
	}
}
