using System;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace A
{
	/// <summary>
	/// Network.MessageBase under its obfuscated name; its callback types and status under the names
	/// these messages use.
	/// </summary>
	public abstract class ap : MessageBase
	{
		public delegate bool Callback(ap message);

		public delegate bool ErrorCallback(ap message, StatusCode statusCode);

		// The callers of these messages take them as ap.
		public new delegate bool CallbackDelegate(ap message);

		// The item messages' callers read the status under this name.
		public new StatusCode m_Result { get { return statusCode; } }

		protected ap(ao api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base((Api)api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}

		protected ap(Api api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base(api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}
	}
}
