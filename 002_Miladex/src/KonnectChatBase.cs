/*
 * Declares the calls a platform chat module must provide: account setup and connection, creating
 * rooms and inviting to them, reading and sending messages, pending messages and unread counts.
 * Only the two room-creation calls and GetUnreadCount return a value, and every other call returns
 * void. Each platform supplies its own implementation of these calls.
 */
using System;

/// <summary>
/// Konnect チャットモジュールの呼び出し口（プラットフォームごとに実装する）
/// </summary>
public interface KonnectChatBase
{
	void Initialize();
	void SetAccount( string uid, string pass );
	void Connect();
	void Disconnect();
	string Create11PrivateRoom( string otherUserId, string world );
	string CreateGroupPrivateRoom( string otherUserId, string world );
	void Invite( string roomId, string inviteUserId );
	void LeaveFromRoomWithId();
	void GetAllRooms();
	void RoomWithRoomId();
	void GetMembersInRoom();
	void ReadMsgsInRoom();
	void ClearUnreadCountForRoom( string roomId );
	void AlreadyHasLatestMsgs();
	void GetLatestMsgs( string roomId );
	void OfflineGetMsgs();
	void SendText( string roomId, string msg, string clubName, string chatName, Boolean isSystemMsg, Boolean isLeaveMsg );
	void LogOut();
	void ResendPendingMsg();
	void GetPendingMsgs();
	void DeletePendingMsg();
	int GetUnreadCount( string roomId );
	void GetRoomsInfo( string roomId );
	void GetRoomsInfoAll( string roomId );
}
