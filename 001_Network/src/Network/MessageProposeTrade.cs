/*
 * Sends a trade offer to another user and parses the resulting trade and footballer data. The
 * constructor stores up to three footballer ids and two optional lists. SendContent writes only
 * the ones that are set, so an empty slot is absent from the request rather than sent as null. On
 * reply, the trade object is read from the trade key and then the user footballers are read; both
 * are required for success.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// トレード申請メッセージ
/// </summary>
public class MessageProposeTrade : MessageBase
{
	// 引数で渡されたデータ
    private int m_toUserId;								// ユーザID
    /// <summary>
    /// Each slot is optional: ids 10, null and 30, for example, send only user_footballer_id1 and
    /// user_footballer_id3.
    /// </summary>
    private int? m_userFootballerId1 = null;			// サッカー選手1
    private int? m_userFootballerId2 = null;			// サッカー選手2
    private int? m_userFootballerId3 = null;			// サッカー選手3
	private List<UserTradeItem> m_userTradeItemList = null;
	private List<UserBoxTradeFootballer> m_userBoxTradeFootballerList = null;

    // 返ってきたデータを入れるリスト
    public Trade mTrade = null;
	/// <summary>
	/// Keyed by long, and filled in one step by TryGetUserFootballers rather than by a loop in this
	/// class.
	/// </summary>
	public Dictionary<long, OwnedFootballerData> mUserFootballers = null;


	/// <summary>
	/// トレード申請を送る
	/// </summary>
	public MessageProposeTrade(ResponseCallback callback, int toUserId, int? userFootballerId1, int? userFootballerId2, int? userFootballerId3, List<UserTradeItem> userTradeItemList, List<UserBoxTradeFootballer> userBoxTradeFootballerList)
        : base(MessageType.TRADE_PROPOSE_TRADE, callback)
    {
        m_toUserId = toUserId;
        m_userFootballerId1 = userFootballerId1;
        m_userFootballerId2 = userFootballerId2;
        m_userFootballerId3 = userFootballerId3;
        m_userTradeItemList = userTradeItemList;
        m_userBoxTradeFootballerList = userBoxTradeFootballerList;
	}


	/// <summary>
    /// 送信データセット.
    /// </summary>
    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = CreateEventUrl(HostAddress);
        data = CreateData();
        // NULL GUARD
        if(data != null)
        {
	        data.Add("to_user_id", m_toUserId);

	        if (m_userFootballerId1 != null)
	        {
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
	            // Both lists are converted with ToDataList before sending, and a null list is
	            // skipped.
	            data.Add("user_trade_item_list", ToDataList(m_userTradeItemList));
	        }
	        if (m_userBoxTradeFootballerList != null)
	        {
	            data.Add("user_box_trade_footballer_list", ToDataList(m_userBoxTradeFootballerList));
	        }
        }
        return true;
    }

    /// <summary>
    /// 返信データ検査.
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        do
        {
            if (!success)
            {
                break;
            }

            // The trade key must convert into a Trade for success. On failure, parsing stops
            // before the footballers are read.
            if (!JsonHelper.FromJson<Trade>(data, out mTrade, "trade"))
            {
                break;
            }

            if (!MessageBase.TryGetUserFootballers(data, out mUserFootballers))
            {
                break;
            }
            return true;

        } while (false);
        return false;
    }
}

}  // namespace Network
