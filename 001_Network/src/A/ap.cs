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

		public delegate bool ar(ap message, StatusCode statusCode);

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

		// The current server.
		protected static string lbn { get { return A.ServerSettings.BaseUrl; } }

		// This message's endpoint on the given server.
		protected string btu(string host) { return GetURL(host); }

		protected List<object> bug<T>(List<T> list) { return ToDataList(list); }

		protected List<object> buh<T>(List<T> list) { return ToDataList(list); }

		public static bool bub(IDictionary data, out List<OwnedFootballerData> footballers) { return readArrayData(data, out footballers); }

		protected IDictionary btv() { return GetHeaderData(); }

		public static bool btw<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
	}
}
