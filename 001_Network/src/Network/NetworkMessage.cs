using System;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// A message as the menus see it: Callback is called with the answer, ErrorCallback decides on
	/// a refusal whether the game's error dialog is shown (false) or not (true).
	/// </summary>
	public abstract class NetworkMessage : ResponseMessage
	{
		// Every message the menus send is a MessageBase, so a method taking any of its bases fits.
		public delegate bool Callback(MessageBase message);

		public delegate bool ErrorCallback(MessageBase message, StatusCode statusCode);

		protected NetworkMessage(Api api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base(api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}
	}
}
