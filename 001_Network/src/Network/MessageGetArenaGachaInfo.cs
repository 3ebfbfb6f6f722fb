/*
 * Requests the arena scout schedule named by gacha_id and builds an ArenaGachaInfoData from the
 * reply, including its list of ArenaGachaResult entries. Every value goes into a local object that
 * is published to mGachaInfo only after every key has been read. A failure therefore leaves the
 * previous value in place.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アリーナスカウト（ガチャ）情報取得メッセージ
	/// </summary>
	public class MessageGetArenaGachaInfo : MessageBase
	{
		private int m_gachaId;

		public ArenaGachaInfoData mGachaInfo;

		public MessageGetArenaGachaInfo(CallbackDelegate callback, CallbackErrorDialog callbackErrorDialog, int gacha_id)
			: base(Api.get_arena_gacha_info, callback, callbackErrorDialog)
		{
			m_gachaId = gacha_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			data.Add("arena_gacha_schedule_id", m_gachaId);
			return true;
		}

		/// <summary>
		/// A schedule id mismatch still carries the current schedule's info and is read like
		/// success; the caller checks statusCode.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// A failed request still reaches the parsing below when its status is the
			// schedule-mismatch code. Any other failure returns before parsing.
			if (!success && statusCode != StatusCode.ARENA_GACHA_SCHEDULE_ID_NOT_MATCH)
			{
				return false;
			}
			var info = new ArenaGachaInfoData();
			if (!GetData(data, "arena_gacha_schedule_id", out info.mGachaScheduleId)) return false;
			if (!GetData(data, "ticket_id", out info.mTicketId)) return false;
			if (!GetData(data, "ticket_cost", out info.mTicketCost)) return false;
			if (!GetData(data, "ticket_hold_count", out info.mTicketHoldCount)) return false;
			if (!GetData(data, "quantity", out info.mQuantity)) return false;
			if (!GetData(data, "new_flag", out info.mNewFlag)) return false;
			if (!GetData(data, "badge_count", out info.mBadgeCount)) return false;
			List<object> awards;
			if (!GetData(data, "arena_gacha_results", out awards)) return false;
			// The award list is always created, so callers get an empty list rather than null when
			// arena_gacha_results is null.
			info.mGachaAwardList = new List<ArenaGachaResult>();
			if (awards != null)
			{
				foreach (object award in awards)
				{
					ArenaGachaResult work;
					// An element that is not a dictionary reaches FromJson as null through the as
					// cast.
					if (!JsonHelper.FromJson(award as IDictionary, out work)) return false;
					info.mGachaAwardList.Add(work);
				}
			}
			mGachaInfo = info;
			return true;
		}
	}
}
