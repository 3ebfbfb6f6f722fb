/*
 * Cancels the trade with the given id. On success it reads the caller's owned footballers from the
 * reply into a dictionary keyed by long id.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// トレード取り消しメッセージ (cancel_trade)
/// </summary>
public class MessageCancelTrade : MessageBase
{
	private int m_tradeId;

	public Dictionary<long, OwnedFootballerData> mUserFootballers = null;

	public MessageCancelTrade(ResponseCallback callback, int tradeId)
		: base(Api.cancel_trade, callback)
	{
		m_tradeId = tradeId;
	}

	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = GetURL();
		data = GetHeaderData();
		data.Add("trade_id", m_tradeId);
		return true;
	}

	protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
	{
		// When the request fails the footballers are not read, and the field keeps null or its
		// earlier value.
		return success && GetDataOwnedFootballers(data, out mUserFootballers);
	}
}

}  // namespace Network
