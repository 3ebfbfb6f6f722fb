/*
 * Fetches the arena ranking list and parses its arena_ranking object into m_ArenaRankingData.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アリーナ順位リスト取得メッセージ
	/// </summary>
	public class MessageGetArenaRanking : MessageBase
	{
		public ArenaRankingData m_ArenaRankingData;

		public MessageGetArenaRanking(CallbackDelegate callback, CallbackErrorDialog callbackErrorDialog)
			: base(Api.get_arena_ranking, callback, callbackErrorDialog)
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
			// The && skips parsing when the request failed. When parsing runs, its out argument
			// writes the field directly, whatever it returns.
			return success && JsonHelper.TryJsonToObject(out m_ArenaRankingData, data, "arena_ranking");
		}
	}
}
