/*
 * Sends a request that carries only the header data, to delete the arena opponent records; the
 * reply body is not read, so the outcome is just the success flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アリーナの対戦相手レコードを削除するメッセージ
	/// </summary>
	public class MessageDeleteArenaOpponents : MessageBase
	{
		public MessageDeleteArenaOpponents(CallbackDelegate callback)
			: base(Api.delete_arena_match_opponents, callback)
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
			return success;
		}
	}
}
