/*
 * Sends a SaveUseAgreement request carrying only the base header data, and treats any successful
 * reply as done without reading its content.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveUseAgreement : A.ap
	{
		public MessageSaveUseAgreement(A.ap.Callback callback) : base(A.ao.SaveUseAgreement, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL(HOST_NAME);
			data = GetHeaderData();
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
