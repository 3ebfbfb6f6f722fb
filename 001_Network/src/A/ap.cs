using System;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace A
{
	/// <summary>
	/// Network.MessageBase under its obfuscated name; its helpers under the names these messages
	/// call them by.
	/// </summary>
	public abstract class ap : MessageBase
	{
		public delegate bool aq(ap message);

		protected ap(ao api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base((Api)api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}

		protected ap(Api api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base(api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}

		// This message's endpoint.
		protected ao lbn { get { return (ao)api; } }

		protected string btu(ao api) { return BuildUrl(UrlAttribute.GetUrl((Api)api)); }

		protected IDictionary btv() { return GetHeaderData(); }

		public static bool btw<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
	}
}
