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
		public delegate bool Callback(NetworkMessage message);

		public delegate bool ErrorCallback(NetworkMessage message, StatusCode statusCode);

		protected NetworkMessage(Api api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base(api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}
	}
}
