/*
 * Sends a user id for the disciple request and, on success, collects the award_items array from
 * the reply into mAwardItems. The constructor stores the target id, SendContent writes it under
 * user_id, and CallbackNetworkContent converts each array element in order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// フレンド紹介制度の弟子入り申請メッセージ
/// </summary>
public class MessageProposeDisciples : MessageBase
{
    // 引数で渡されたデータ
    private int m_userId;   // 弟子入り申請を送る先のユーザID

    // 返ってきたデータを入れるリスト
    public List<AwardItem> mAwardItems = null;	// 通知情報(ミッション)

    public MessageProposeDisciples(ResponseCallback callback,int userId)
        : base(MessageType.DEVELOPMENT_PROPOSE_DISCIPLES, callback)
    {
        m_userId = userId;
    }


    /// <summary>
    /// 送信データセット.
    /// </summary>
    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = CreateEventUrl(HostAddress);
        data = CreateData();
        // NULL GUARD
        do
        {
            if (data == null)
            {
                break;
            }
            // This is the only field the message adds to the request dictionary, and it is skipped
            // when CreateData returned null.
            data.Add("user_id", m_userId);

        } while (false);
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

            List<object> award_items; // お知らせ情報(ミッション)
            // The award_items key must exist or the reply is rejected; a null value is still
            // accepted and leaves mAwardItems null.
            if (!MessageBase.TryGetValue(data, "award_items", out award_items))
            {
                break;
            }
            if (award_items != null)
            {
                mAwardItems = new List<AwardItem>();
                for (int i = 0; i < award_items.Count; ++i)
                {
                    IDictionary awI_item = award_items[i] as IDictionary;
                    AwardItem data_award_items;
                    if (!JsonHelper.FromJson(awI_item, out data_award_items))
                    {
                        // One element that cannot be converted fails the whole reply, with
                        // mAwardItems holding only the earlier items.
                        return false;
                    }
                    mAwardItems.Add(data_award_items);
                }
            }

            // OK 終了
            return true;

        } while (false);
        return false;
    }

}

}  // namespace Network
