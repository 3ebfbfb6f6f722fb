/*
 * Receives items from the user box, given a list of box receive ids and an optional receive type,
 * and parses footballers, teams, per-item receive results and an absorb result from the reply.
 * SendContent adds only the arguments that are not null. CallbackNetworkContent reads the four
 * parts in order, and each one is required. A failure at any step returns false, while fields from
 * earlier steps stay assigned.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{

/// <summary>
/// ユーザー選手受取メッセージ
/// </summary>
public class MessageReceiveUserBoxItem : MessageBase
{
    // 引数で渡されたデータ
    private List<int> m_boxReceiveIds;
    /// <summary>
    /// Nullable: a value such as 2 is sent as receive_type 2, while null leaves the key out.
    /// </summary>
    private int? m_receiveType = null;				// 受け取るタイプ
    public List<OwnedFootballerData> mUserFootballers { get; private set; }
    public List<TeamData> mUserTeams { get; private set; }					// チーム情報
    public List<ReceiveItemResult> mReceiveItemResults = null;	// 選手BOXの受取情報
    /// <summary>
    /// Filled from absorb_result as the final step of parsing.
    /// </summary>
    public AbsorbResult mAbsordResult = null;					// 吸収した選手

    public MessageReceiveUserBoxItem(ResponseCallback callback,List<int> id ,int? receiveType)
		: base(MessageType.USER_RECEIVE_USER_BOX_FOOTBALLER, callback)
	{
        // The list reference is kept, not copied, so changes the caller makes before sending
        // appear in box_receive_ids.
        m_boxReceiveIds = id;
        m_receiveType = receiveType;
	}

    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = CreateEventUrl(HostAddress);
        data = CreateData();
        // NULL GUARD
        if(data != null)
        {
            if (m_boxReceiveIds != null)
            {
                data.Add("box_receive_ids", m_boxReceiveIds);
            }
            if (m_receiveType != null)
            {
                data.Add("receive_type", (int)m_receiveType);
            }
        }
        return true;
    }

    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        do
        {
            if (!success)
            {
                break;
            }

            List<object> user_footballers;
            // Footballers here come as a plain list from user_footballers, not through
            // TryGetUserFootballers.
            if (!MessageBase.TryGetValue(data, "user_footballers", out user_footballers))
            {
                break;
            }

            if (user_footballers != null)
            {
                mUserFootballers = new List<OwnedFootballerData>();
                for (int i = 0; i < user_footballers.Count; ++i)
                {
                    IDictionary data_user_footballers = user_footballers[i] as IDictionary;
                    OwnedFootballerData data_user_footballers2;
                    if (!JsonHelper.FromJson(data_user_footballers, out data_user_footballers2))
                    {
                        return false;
                    }
                    mUserFootballers.Add(data_user_footballers2);
                }
            }

            List<object> user_teams;
            // Required: a null value leaves mUserTeams null, while a missing key returns false
            // with mUserFootballers already set.
            if (!MessageBase.TryGetValue(data, "user_teams", out user_teams))
            {
                break;
            }

            if (user_teams != null)
            {
                mUserTeams = new List<TeamData>();
                for (int i = 0; i < user_teams.Count; ++i)
                {
                    IDictionary data_user_teams = user_teams[i] as IDictionary;
                    TeamData data_user_teams2;
                    if (!JsonHelper.FromJson(data_user_teams, out data_user_teams2))
                    {
                        return false;
                    }
                    mUserTeams.Add(data_user_teams2);
                }
            }

            List<object> receive_item_results;
            // Each receive_item_results element becomes a ReceiveItemResult, and one failed
            // conversion returns false at once.
            if (!MessageBase.TryGetValue(data, "receive_item_results", out receive_item_results))
            {
                break;
            }

            if (receive_item_results != null)
            {
                mReceiveItemResults = new List<ReceiveItemResult>();
                for (int i = 0; i < receive_item_results.Count; ++i)
                {
                    IDictionary data_receive_item_results = receive_item_results[i] as IDictionary;
                    ReceiveItemResult data_receive_item_results2;
                    if (!JsonHelper.FromJson(data_receive_item_results, out data_receive_item_results2))
                    {
                        return false;
                    }
                    mReceiveItemResults.Add(data_receive_item_results2);
                }
            }

            // The absorb_result object is read last and must convert for success; on failure the
            // list fields above are already filled.
            if (!JsonHelper.FromJson<AbsorbResult>(data, out mAbsordResult, "absorb_result"))
            {
                break;
            }

            // OK 終了
            return true;

        } while (false);
        return false;
    }
}
}  // namespace Network
