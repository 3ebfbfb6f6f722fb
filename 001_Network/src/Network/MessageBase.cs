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

		public delegate bool CallbackDelegateOnErrorDialog(MessageBase message, StatusCode statusCode);

		public static class MessageCallback
		{
			public delegate bool Callback(MessageBase message);

			public delegate bool CallbackError(MessageBase message, StatusCode statusCode);
		}

		/// <summary>
		/// The endpoints under their own endpoint names, as some messages name them.
		/// </summary>
		public enum Command
		{
			get_master_packs = Api.get_master_packs,
			get_play_gachas = Api.get_play_gachas,
			get_possibility_cup = Api.aJSON_GPC,
			get_shop_histories = Api.get_shop_histories,
			get_social_friend_ships = Api.get_social_friendships,
			get_teacher_candidates = Api.get_teacher_candidates,
			get_teacher_disciples = Api.get_teacher_disciples,
			get_trade = Api.get_trade,
			get_url_redirect = Api.aJSON_URI,
			get_data_versions = Api.aJSON_MAV,
		}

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
