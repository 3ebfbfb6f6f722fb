/*
 * Holds one chat room's state as parsed from a server JSON token: room id, unread count, target
 * kind and id, a timestamp and an in-memory list of message logs. The constructor fills the fields
 * from the token and starts with an empty log list. AddLog appends messages and moves the
 * timestamp forward. ClearLog, UpdateRoom and ClearLogUnread reset counters or flags as later
 * events arrive.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

public class ChatRoomData
{
    // =========================================================================
    // Enum

    public enum RoomType
    {
        Group,
        Direct,
    }

    // =========================================================================
    // var

    // -------------------------------------------------------------------------
    // public

    public string Rid
    {
        get;
        private set;
    }

    public int Unread
    {
        get;
        private set;
    }

    public RoomType TargetType
    {
        get;
        private set;
    }

    public int TargetId
    {
        get;
        private set;
    }

    public long TimeStamp
    {
        get;
        private set;
    }

    public string TimeStampText
    {
        get
        {
            // TimeStamp is divided by 1000 before the conversion, so it is treated as
            // milliseconds. For example, 1500000000123 becomes 1500000000 seconds.
            var dt = ChatData.GetLocalTime(TimeStamp / 1000);
            return dt.ToString(GameCommonManager.GetYMDHMS());
        }
    }

    public List<ChatLogData> LogDatas
    {
        get;
        private set;
    }

    public ChatLogData LastLogData
    {
        get
        {
            // Returns null for an empty list; otherwise it returns the entry that AddLog appended
            // most recently.
            return (LogDatas.Count == 0) ? null : LogDatas[LogDatas.Count - 1];
        }
    }

    // =========================================================================
    // function

    public ChatRoomData(JToken token)
    {
        // JSONから値を取得
        Rid = token["rid"].ToString();
        // Each key is read without a null check, so the token is expected to carry rid, unread,
        // timestamp and a target object with id and type.
        Unread = token["unread"].ToObject<int>();
        TimeStamp = token["timestamp"].ToObject<long>();

        var target = token["target"];
        TargetId = target["id"].ToObject<int>();
        var typeStr = target["type"].ToString();
        // Only the exact lowercase strings group and direct are accepted. Any other value aborts
        // construction with an exception, so no room object is built for an unknown target.
        if (typeStr == "group")
        {
            TargetType = RoomType.Group;
        }
        else if (typeStr == "direct")
        {
            TargetType = RoomType.Direct;
        }
        else
        {
            throw (new System.Exception("[" + typeStr + "] target type is unsuported."));
        }

        // 生成時に初期化
        LogDatas = new List<ChatLogData>();
    }

    public void AddLog(ChatLogData logData, bool isAddUnread = false)
    {
        // The room timestamp always takes the added log's timestamp, even if that log is older
        // than the current value.
        TimeStamp = logData.TimeStamp;
        LogDatas.Add(logData);

        if (isAddUnread)
        {
            Unread++;
        }
    }

    public void ClearLog()
    {
        // Empties the logs and zeroes the counter together. ClearLogUnread, by contrast, leaves
        // both in place.
        Unread = 0;
        LogDatas.Clear();
    }

    public void UpdateRoom(long timestamp, int unread = 0)
    {
        // unread defaults to 0, so a call that passes only a timestamp marks the room as fully
        // read.
        Unread = unread;
        TimeStamp = timestamp;
    }

    public void ClearLogUnread()
    {
        // Only the per-message flags change; the room's Unread counter is left as it is.
        LogDatas.ForEach(x => x.IsUnread = false);
    }
}
