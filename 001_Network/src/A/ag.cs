using System;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace A
{
	/// <summary>
	/// Network.MessageBase under its other obfuscated name; its helpers under the names these
	/// messages call them by.
	/// </summary>
	public abstract class ag : MessageBase
	{
		public delegate bool Callback(ag message);

		protected ag(af api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base((Api)api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}

		// This message's endpoint.
		public af Endpoint { get { return (af)api; } }

		public static string GetApiUrl(af api) { return NetworkManager.GetInstance().GetApiUrl(UrlAttribute.GetUrl((Api)api)); }

		public static IDictionary HeaderData() { return HeaderData(null); }
	}
}
