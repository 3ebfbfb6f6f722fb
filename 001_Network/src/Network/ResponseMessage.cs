using System;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// A message as the match code sees it: its Handler is called with the answer, its
	/// FailureCallback decides on a refusal whether the game's error dialog is shown (false) or
	/// not (true).
	/// </summary>
	public abstract class ResponseMessage : Message
	{
		public delegate bool Handler(ResponseMessage message);

		public delegate bool FailureCallback(ResponseMessage message, StatusCode statusCode);

		// Which of the match's messages this is; the match code switches on it.
		public MessageKind mMessageKind;

		// The answer's status, under the name the match code reads.
		public StatusCode mApiStatusCode { get { return statusCode; } }

		protected ResponseMessage(Api api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
			: base(api, callback, errorDialogCallback, version_list, is_no_retry, option)
		{
		}
	}
}
