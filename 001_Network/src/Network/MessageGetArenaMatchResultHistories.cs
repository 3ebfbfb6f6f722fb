/*
 * Fetches the arena match history list, sending only the header data, and wraps it in
 * ArenaMatchResultHistories.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アリーナ対戦履歴取得メッセージ
	/// </summary>
	public class MessageGetArenaMatchResultHistories : MessageBase
	{
		public ArenaMatchResultHistories mMatchResultHistories;

		public MessageGetArenaMatchResultHistories(CallbackDelegate callback, CallbackErrorDialog callbackErrorDialog)
			: base(Api.get_arena_match_result_histories, callback, callbackErrorDialog)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			var histories = new ArenaMatchResultHistories();
			// GetData writes into the local object, so mMatchResultHistories is replaced only when
			// the key was read. On failure the field keeps its previous value.
			if (!GetData(data, "arena_match_result_histories", out histories.histories)) return false;
			mMatchResultHistories = histories;
			return true;
		}
	}
}
