using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// A.ap (Network.MessageBase) for the messages that name their endpoint by CommandDefine; the request helpers
	/// under the names these messages use.
	/// </summary>
	public abstract class EntryMessageBase : A.ap
	{
		protected EntryMessageBase(Api api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base(api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}
	}
}
