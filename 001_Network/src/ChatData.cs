/*
 * Shared chat state reached through the singleton instance. It holds the chat server credentials,
 * the rooms split into friend and union lists by room type, the joined room, and the member lists
 * from the game server. The lookups join these lists: GetRoom searches friend rooms and then union
 * rooms by rid. GetUser searches friends and then union members by user id as text. The unread
 * flags scan the room lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// チャットのデータ（チャットサーバのルーム、入室中のルーム、友だちとユニオンのメンバー）
/// </summary>
public class ChatData
{
    // =========================================================================
    // var

    public static ChatData Instance
    {
        get { return Singleton<ChatData>.Instance; }
    }

    // チャットサーバのアカウント
    public string m_UserId;
    public string m_Password;
    public string m_GroupRoomId;

    // チャットサーバのルーム（個人と団体）
    public List<ChatRoomData> m_FriendRoomData = new List<ChatRoomData>();
    public List<ChatRoomData> m_UnionRoomData = new List<ChatRoomData>();

    // 入室中のルーム
    public string m_JoinRoomId = string.Empty;
    public ChatRoomData m_JoinRoomData;
    // 自動再接続用のルームID、強制入室するルームID
    public string m_LastJoinRoomId = string.Empty;
    public string m_ForceJoinRoomId = string.Empty;

    // ゲームサーバから取得したメンバー
    public List<OtherUser> m_FriendList = new List<OtherUser>();
    public List<GuildMember> m_UnionMemberList = new List<GuildMember>();

    // 未読のあるルームがあるか
    public bool IsNewArrival
    {
        // True when any union or friend room has an Unread count above zero; empty lists give
        // false.
        get { return IsNewArrivalGuild || m_FriendRoomData.Exists(x => x.Unread > 0); }
    }

    // 団体ルームに未読があるか
    public bool IsNewArrivalGuild
    {
        get { return m_UnionRoomData.Exists(x => x.Unread > 0); }
    }

    // =========================================================================
    // function

    public void AddRoom(ChatRoomData data)
    {
        if (data.TargetType == ChatRoomData.RoomType.Group)
        {
            m_UnionRoomData.Add(data);
        }
        else
        {
            m_FriendRoomData.Add(data);
        }
    }

    public ChatRoomData GetRoom(string rid)
    {
        var room = m_FriendRoomData.Find(x => x.Rid == rid);
        // Friend rooms are searched first, so if a rid appears in both lists the friend room is
        // returned.
        return room ?? m_UnionRoomData.Find(x => x.Rid == rid);
    }

    public ChatRoomData GetCurrentRoom()
    {
        return m_JoinRoomData;
    }

    // uid の友だちかユニオンメンバー（いなければ null）
    public OtherUser GetUser(string uid)
    {
        var user = m_FriendList.Find(x => x.user_id.ToString() == uid);
        if (user == null)
        {
            // Members without other_user are skipped; ids are compared as strings, so uid must be
            // the plain decimal form of the user id.
            var member = m_UnionMemberList.Find(x => x.other_user != null && x.other_user.user_id.ToString() == uid);
            user = (member != null) ? member.other_user : null;
        }
        return user;
    }

    // 友だち全員の個人ルームがチャットサーバにあるか
    public bool CheckFriendMemberCompatible()
    {
        // Each friend's friend_chat_room_no must match a room rid; an empty friend list gives
        // true.
        return m_FriendList.TrueForAll(x => GetRoom(x.friend_chat_room_no) != null);
    }

    // UNIX時間（秒）を端末の時刻にする
    public static DateTime GetLocalTime(long unixTime)
    {
        // The seconds are read as UTC and converted to the device's time zone.
        return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
    }
}
