/*
 * Sends accept_trade for one trade id together with whatever footballers and items are offered.
 * Each optional key is added only when its value is present. Afterwards it reads back the trade
 * and the caller's owned footballers, which are keyed by long id.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// トレード返信・決定メッセージ (accept_trade)。
/// 返信では送る選手・アイテムを付け、決定ではどれも null で送る
/// </summary>
public class MessageAcceptTrade : MessageBase
{
	private int m_tradeId;
	/// <summary>
	/// Up to three footballers, each sent under its own numbered key; a null id leaves that key out
	/// of the request.
	/// </summary>
	private int? m_userFootballerId1 = null;
	private int? m_userFootballerId2 = null;
	private int? m_userFootballerId3 = null;
	private List<UserTradeItem> m_userTradeItemList = null;
	private List<UserBoxTradeFootballer> m_userBoxTradeFootballerList = null;

	public Trade mTrade = null;
	public Dictionary<long, OwnedFootballerData> mUserFootballers = null;

	public MessageAcceptTrade(ResponseCallback callback, int tradeId, int? userFootballerId1, int? userFootballerId2, int? userFootballerId3, List<UserTradeItem> userTradeItemList, List<UserBoxTradeFootballer> userBoxTradeFootballerList)
		: base(Api.accept_trade, callback)
	{
		m_tradeId = tradeId;
		m_userFootballerId1 = userFootballerId1;
		m_userFootballerId2 = userFootballerId2;
		m_userFootballerId3 = userFootballerId3;
		m_userTradeItemList = userTradeItemList;
		m_userBoxTradeFootballerList = userBoxTradeFootballerList;
	}

	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = GetURL();
		data = GetHeaderData();
		data.Add("trade_id", m_tradeId);
		if (m_userFootballerId1 != null)
		{
			// The cast unwraps the nullable, so the request holds a plain int value.
			data.Add("user_footballer_id1", (int)m_userFootballerId1);
		}
		if (m_userFootballerId2 != null)
		{
			data.Add("user_footballer_id2", (int)m_userFootballerId2);
		}
		if (m_userFootballerId3 != null)
		{
			data.Add("user_footballer_id3", (int)m_userFootballerId3);
		}
		if (m_userTradeItemList != null)
		{
			// An empty list is still sent; only null leaves the key out.
			data.Add("user_trade_item_list", ToDataList(m_userTradeItemList));
		}
		if (m_userBoxTradeFootballerList != null)
		{
			data.Add("user_box_trade_footballer_list", ToDataList(m_userBoxTradeFootballerList));
		}
		return true;
	}

	protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
	{
		// The trade is read before the footballers, and a failure there skips the footballer read,
		// leaving mUserFootballers at its earlier value.
		return success
			&& JsonHelper.FromJson<Trade>(data, out mTrade, "trade")
			&& GetDataOwnedFootballers(data, out mUserFootballers);
	}
}

}  // namespace Network
