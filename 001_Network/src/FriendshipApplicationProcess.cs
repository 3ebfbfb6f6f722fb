/*
 * Sends friendship requests one at a time through a single shared slot. Each Start method wraps
 * the user id in its own message type and passes it to start, which refuses while the previous
 * message is still sending. After the response, callers read the result with the matching
 * GetResult method, which returns null if the last message was of another type.
 */
using Network;

/// <summary>
/// フレンド申請の通信（申請・受諾・拒否・取り下げ・解除）。一度に一つだけ送り、
/// 応答が来たら結果のメッセージを GetResult～ で取り出す。
/// </summary>
public static class FriendshipApplicationProcess
{
	// 送信中または最後に送ったメッセージ
	private static MessageBase s_message;

	// 通信中か
	public static bool IsBusy()
	{
		return s_message != null && s_message.state == Message.State.SENDING;
	}

	// 申請
	public static bool StartPropose( OtherUser other_user )
	{
		// Returns false for a null user without building a message. Otherwise it returns the
		// result of start.
		return other_user != null && start( new MessageProposeFriendships( onResponse, other_user.user_id ) );
	}

	// 申請を受ける
	public static bool StartAccept( OtherUser other_user )
	{
		return other_user != null && start( new MessageAcceptFriendshipProposals( onResponse, other_user.user_id ) );
	}

	// 申請を断る
	public static bool StartDecline( OtherUser other_user )
	{
		return other_user != null && start( new MessageDeclineFriendshipProposals( onResponse, other_user.user_id ) );
	}

	// 申請を取り下げる
	public static bool StartWithdraw( OtherUser other_user )
	{
		return other_user != null && start( new MessageWithdrawFriendshipProposals( onResponse, other_user.user_id ) );
	}

	// フレンドを解除する
	public static bool StartCancel( OtherUser other_user )
	{
		return other_user != null && start( new MessageCancelFriendships( onResponse, other_user.user_id ) );
	}

	public static MessageProposeFriendships GetResultPropose() { return s_message as MessageProposeFriendships; }
	public static MessageAcceptFriendshipProposals GetResultAccept() { return s_message as MessageAcceptFriendshipProposals; }
	public static MessageDeclineFriendshipProposals GetResultDecline() { return s_message as MessageDeclineFriendshipProposals; }
	public static MessageWithdrawFriendshipProposals GetResultWithdraw() { return s_message as MessageWithdrawFriendshipProposals; }
	public static MessageCancelFriendships GetResultCancel() { return s_message as MessageCancelFriendships; }

	private static bool start( MessageBase message )
	{
		if( IsBusy() )
		{
			return false;
		}
		// s_message is replaced before Send, so IsBusy and the GetResult methods follow the newest
		// message.
		s_message = message;
		message.Send();
		return true;
	}

	private static bool onResponse( MessageBase message )
	{
		// The callback only passes on the message's success flag; callers read the details later
		// through s_message.
		return message.IsSuccess();
	}
}
