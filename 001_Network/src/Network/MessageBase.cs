using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// The base of the game's messages. The request and reply helpers stand here under each name
	/// the messages call them by.
	/// </summary>
	public abstract class MessageBase : NetworkMessage
	{
		public delegate bool ResponseCallback(MessageBase message);

		public delegate bool CallbackDelegate(MessageBase message);

		public delegate bool CallbackErrorDialog(MessageBase message, StatusCode statusCode);

		public delegate bool EventDelegate(MessageBase message);

		public delegate bool CallbackDelegateOnErrorDialog(MessageBase message, StatusCode statusCode);

		public static class MessageCallback
		{
			public delegate bool Callback(MessageBase message);

			public delegate bool CallbackError(MessageBase message, StatusCode statusCode);
		}

		// The answer's state under the name the teacher and friend screens read it by.
		public bool m_Result { get { return IsSuccess(); } }

		// The endpoint under the message-type names the bonus point screen compares it with.
		public static class TYPE
		{
			public const Api AssignBonusPoint = Api.aJSON_ABP;
		}

		public Api GetMessageType() { return api; }

		protected MessageBase(Api api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base(api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}

		protected MessageBase(Command command, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base((Api)command, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}
	}
}
