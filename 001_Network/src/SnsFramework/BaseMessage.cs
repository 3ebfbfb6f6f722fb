using System;
using System.Collections;
using System.Collections.Generic;

using Network;

namespace SnsFramework
{
	/// <summary>
	/// Network.MessageBase for the messages that name their endpoint by MessageTypes; the request helpers
	/// under the names these messages use.
	/// </summary>
	public abstract class BaseMessage : MessageBase
	{
		protected BaseMessage(Api api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base(api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}
	}
}
