/*
 * Builds the gacha play request and parses its reply. The constructor stores the caller's
 * arguments. SendContent copies them into the request dictionary when the payload is built.
 * CallbackNetworkContent later fills the public m-prefixed fields from the response. The reply is
 * read key by key in a fixed order: gacha results, transaction key, retry end time, retry count,
 * user gachas, tickets, teams and then footballers. A missing key stops parsing and returns false,
 * but fields set before that point keep their values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
/// <summary>
/// ガチャ結果を取得するメッセージ.
/// </summary>
public class MessagePlayGacha : MessageBase
{
    /// <summary>
    /// Sent only when not null, so passing null leaves transaction_key out of the request.
    /// </summary>
    private string m_transactionKey = null;
    private int m_gachaScheduleId;
    private int m_step;
    /// <summary>
    /// Nullable: null leaves use_priority_ticket out of the request, while a value such as 3 is
    /// sent as the plain int 3.
    /// </summary>
    private int? m_userPriorityTicket;
    private List<MasterVersion> m_masterVersions;
    private List<int> m_campaignScheduleIds;
    /// <summary>
    /// Held as 1 or 0 rather than as a bool; the constructor maps true to 1 and false to 0.
    /// </summary>
    private int m_isDayFree;
    /// <summary>
    /// The reply fields from here on stay null (mRetryNum stays 0) until CallbackNetworkContent
    /// assigns them. A null array in the reply leaves the matching list null rather than empty.
    /// </summary>
    public List<GachaResult> mGachaResults = null;
    public string mTransactionKey = null;
    public string mRetryEndTime = null;
    public int mRetryNum;
    public List<UserGacha> mUserGachas = null;
    public List<UserTicket> mUserTickets = null;
    public List<TeamData> mUserTeams = null;
    public List<OwnedFootballerData> mUserFootballers = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MessagePlayGacha(MessageBase.ResponseCallback callback, string transaction_key, int gacha_schedule_id, int step, int? user_priority_ticket, List<MasterVersion> master_versions, List<int> campaign_schedule_ids, bool is_day_free)
        : base(MessageType.GACHA_PLAY, callback)
    {
        m_transactionKey = transaction_key;
        m_gachaScheduleId = gacha_schedule_id;
        m_step = step;
        m_userPriorityTicket = user_priority_ticket;
        m_masterVersions = master_versions;
        m_campaignScheduleIds = campaign_schedule_ids;
        m_isDayFree = is_day_free ? 1 : 0;
    }

    /// <summary>
    /// 送信データセット.
    /// </summary>
    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = CreateEventUrl(HostAddress);
        // When CreateData yields null, the break below skips every Add, and the method still
        // returns true with only the url set.
        data = CreateData();
        // NULL GUARD
        do
        {
            if (data == null)
            {
                break;
            }

            if (m_transactionKey != null)
            {
                data.Add("transaction_key", m_transactionKey);
            }
            data.Add("gacha_schedule_id", m_gachaScheduleId);
            data.Add("step", m_step);
            if (m_userPriorityTicket != null)
            {
                // The nullable is unwrapped so the dictionary holds an int; the key sent is
                // use_priority_ticket.
                data.Add("use_priority_ticket", (int)m_userPriorityTicket);
            }
            // Master versions go through ToDataList, while campaign schedule ids are added as the
            // list itself.
            data.Add("master_versions", ToDataList(m_masterVersions));
            data.Add("campaign_schedule_ids", m_campaignScheduleIds);
            data.Add("is_day_free", m_isDayFree);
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
            // A failed transport result skips all parsing and returns false.
            if (!success)
            {
                break;
            }

            List<object> gacha_results;
            if (!MessageBase.TryGetValue(data, "gacha_results", out gacha_results))
            {
                break;
            }

            // The gacha_results key must exist, but a null value leaves mGachaResults unassigned,
            // and an empty array gives an empty list.
            if (gacha_results != null)
            {
                mGachaResults = new List<GachaResult>();
                for (int i = 0; i < gacha_results.Count; ++i)
                {
                    IDictionary data_gacha_results = gacha_results[i] as IDictionary;
                    GachaResult data_gacha_results2;
                    if (!JsonHelper.FromJson(data_gacha_results, out data_gacha_results2))
                    {
                        // An element that fails to convert ends the method with false at once,
                        // leaving mGachaResults holding only the elements before it.
                        return false;
                    }
                    mGachaResults.Add(data_gacha_results2);
                }
            }

            // These scalar keys are required: a missing one ends parsing with false even though
            // mGachaResults may already be filled.
            if (!MessageBase.TryGetValue(data, "transaction_key", out mTransactionKey))
            {
                break;
            }
            if (!MessageBase.TryGetValue(data, "retry_end_time", out mRetryEndTime))
            {
                break;
            }
            if (!MessageBase.TryGetValue(data, "retry_num", out mRetryNum))
            {
                break;
            }
            // The same local list variable is reused for each array key that follows.
            gacha_results = null;
            if (!MessageBase.TryGetValue(data, "user_gachas", out gacha_results))
            {
                break;
            }
            if (gacha_results != null)
            {
                mUserGachas = new List<UserGacha>();
                for (int i = 0; i < gacha_results.Count; ++i)
                {
                    IDictionary data_user_gachas = gacha_results[i] as IDictionary;
                    UserGacha data_user_gachas2;
                    if (!JsonHelper.FromJson(data_user_gachas, out data_user_gachas2))
                    {
                        return false;
                    }
                    mUserGachas.Add(data_user_gachas2);
                }
            }
            gacha_results = null;
            if (!MessageBase.TryGetValue(data, "user_tickets", out gacha_results))
            {
                break;
            }
            if (gacha_results != null)
            {
                mUserTickets = new List<UserTicket>();
                for (int i = 0; i < gacha_results.Count; ++i)
                {
                    IDictionary data_user_tickets = gacha_results[i] as IDictionary;
                    UserTicket data_user_tickets2;
                    if (!JsonHelper.FromJson(data_user_tickets, out data_user_tickets2))
                    {
                        return false;
                    }
                    mUserTickets.Add(data_user_tickets2);
                }
            }
            gacha_results = null;
            if (!MessageBase.TryGetValue(data, "user_teams", out gacha_results))
            {
                break;
            }
            if (gacha_results != null)
            {
                mUserTeams = new List<TeamData>();
                for (int i = 0; i < gacha_results.Count; ++i)
                {
                    IDictionary data_user_teams = gacha_results[i] as IDictionary;
                    TeamData data_user_teams2;
                    if (!JsonHelper.FromJson(data_user_teams, out data_user_teams2))
                    {
                        return false;
                    }
                    mUserTeams.Add(data_user_teams2);
                }
            }

            // On failure the field is reset to null, so callers do not see whatever the helper
            // left in its out parameter.
            if (!MessageBase.TryGetUserFootballers(data, out mUserFootballers))
            {
            	mUserFootballers = null;
                break;
            }

            return true;
        } while (false);
        return false;
    }
}
}
