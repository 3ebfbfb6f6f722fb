/*
 * Parses one chat log entry from a JSON token into read-only fields. It classifies the payload's
 * event string and keeps the payload data for typed reading later. PayloadData converts that data
 * into a user-text or system-text payload on request. TimeStampText formats the millisecond
 * timestamp in local time. IsUnread starts as true only for entries that arrived asynchronously,
 * and callers may change it.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// One chat log entry as the chat server sends it (new:message, and each entry of get:messages):
/// rid, uid, timestamp (milliseconds) and the sender's payload {"event", "data"}.
/// </summary>
public class ChatLogData
{
    // =========================================================================
    // Enum

    public enum EventType
    {
        UserText,       // 自分のテキスト
        OtherText,      // 他人のテキスト
        SystemText,     // システムメッセージ
        UserStamp,      // スタンプ
    }

    // ユーザーテキストの中身
    public class UserTextPayload
    {
        public string Text;
        public int Eid;
        public string ClubName;
        public string ChatName;
    }

    // システムテキストの中身
    public class SystemTextPayload
    {
        public string Text;
        /// <summary>
        /// Defaults to white. ToSystemTextPayload only sets Text, so parsed system text stays white
        /// unless a caller changes Color.
        /// </summary>
        public Color Color = Color.white;
    }

    // 送信データ（"data"）
    public class PayloadData
    {
        private readonly JToken m_data;

        public PayloadData(JToken data)
        {
            m_data = data;
        }

        public UserTextPayload ToUserTextPayload()
        {
            // A missing text or name becomes null, and a missing or null eid becomes 0 instead of
            // throwing.
            return new UserTextPayload
            {
                Text = (string)m_data["text"],
                Eid = (int?)m_data["eid"] ?? 0,
                ClubName = (string)m_data["club_name"],
                ChatName = (string)m_data["chat_name"],
            };
        }

        public SystemTextPayload ToSystemTextPayload()
        {
            return new SystemTextPayload { Text = (string)m_data["text"] };
        }
    }

    // =========================================================================
    // var

    public string Rid { get; private set; }
    public string Uid { get; private set; }
    public long TimeStamp { get; private set; }
    public EventType Event { get; private set; }
    public PayloadData Payload { get; private set; }
    public bool IsUnread { get; set; }

    public string TimeStampText
    {
        get
        {
            // The division truncates to whole seconds, so 1500 ms and 1999 ms both show as second
            // 1.
            var dt = ChatData.GetLocalTime(TimeStamp / 1000);
            return dt.ToString(GameCommonManager.GetYMDHMS());
        }
    }

    // =========================================================================
    // function

    // 欠けた項目や未知のイベントは例外（呼び出し側でフォーマットエラーとする）
    public ChatLogData(JToken token, bool isAsync)
    {
        Rid = token["rid"].ToString();
        Uid = token["uid"].ToString();
        TimeStamp = token["timestamp"].ToObject<long>();
        var payload = token["payload"];
        var eventStr = payload["event"].ToString();
        switch (eventStr)
        {
            case "text":
                // A text event is the user's own only when uid equals the logged-in user id as a
                // string; any other sender gives OtherText.
                Event = (Uid == GameStateManager.mUserData.mValue.user_id.ToString()) ? EventType.UserText : EventType.OtherText;
                break;
            case "system":
                Event = EventType.SystemText;
                break;
            case "stamp":
                Event = EventType.UserStamp;
                break;
            default:
                throw new System.Exception("[" + eventStr + "] event is unsupported.");
        }
        // The data is wrapped without checks, so a missing data field fails only when a
        // To...Payload method reads it.
        Payload = new PayloadData(payload["data"]);
        // 非同期で届いたものは未読
        IsUnread = isAsync;
    }
}
