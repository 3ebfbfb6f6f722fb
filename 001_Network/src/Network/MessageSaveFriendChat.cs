/*
 * Sends a friend chat room number and a user id under MessageType.SAVE_FRIEND_CHAT. The reply
 * carries nothing this class reads, so the callback only reports whether the request succeeded.
 */
using A;
using Network;
using System.Collections;

namespace Network
{
    public class MessageSaveFriendChat : ap
    {
        string m_friendChatRoomNo;
        int m_userId;

        public MessageSaveFriendChat(Callback _callback, string friendChatRoomNo, int userId)
            : base(MessageType.SAVE_FRIEND_CHAT, _callback)
        {
            m_friendChatRoomNo = friendChatRoomNo;
            m_userId = userId;
        }

        protected override bool SendContent(ref string _url , ref IDictionary _data)
        {
            _url = BuildUrl(ApiPath);
            _data = GetBasicContentData();

            if (_data != null)
            {
                // The room number is added as given, with no null check, unlike the optional
                // fields in the other save messages.
                _data.Add("friend_chat_room_no", m_friendChatRoomNo);
                _data.Add("user_id", m_userId);
            }

            return true;
        }

        /// <summary>
        /// Only the success flag decides the result; the reply dictionary is never read.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            return true;
        }
    }
}
