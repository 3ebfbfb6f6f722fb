/*
 * Sends the SaveUserContentStatus request with one content status value, and checks nothing in the
 * reply beyond the success flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveUserContentStatus : A.ap
	{
		int m_contentStatus;
		
		public MessageSaveUserContentStatus(int content_status, A.ap.Callback callback) : base(A.ao.SaveUserContentStatus, callback)
		{
			m_contentStatus = content_status;
		}
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL(HOST_NAME);
			data = GetHeaderData();
			if (null != data)
			{
				// Sent as a string: for example, 3 becomes "3", unlike the integer fields the
				// other messages add as numbers.
				data.Add("content_status", m_contentStatus.ToString());
			}
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			return true;
		}
	}
}
