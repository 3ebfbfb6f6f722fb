/*
 * Displays one SNS friend row. SetSnsUserData keeps the SNS friend and the other-user record, then
 * writes the club name and short club name to the two labels. DestroyTexture frees any texture
 * this row holds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FriendList
{
    /// <summary>
    /// SNSフレンド一人分の表示
    /// </summary>
    public class SnsFriendImageWindow : MonoBehaviour
    {
        public Text e_TextClubName;         // クラブ名
        public Text e_TextChatName;         // チャット名

        private CanvasFriend m_canvasFriend;
        private SnsFriend m_snsFriend;
        private OtherUser m_otherUser;
        private Texture2D m_texture;

        public void SetCanvasFriend(CanvasFriend canvas)
        {
            m_canvasFriend = canvas;
        }

        public void SetSnsUserData(SnsFriend sns_friend, OtherUser other_user)
        {
            m_snsFriend = sns_friend;
            m_otherUser = other_user;
            // sns_friend is read without a null check, so callers must pass a real friend entry.
            if (e_TextClubName != null) e_TextClubName.text = sns_friend.club_name;
            if (e_TextChatName != null) e_TextChatName.text = sns_friend.short_club_name;
        }

        public void DestroyTexture()
        {
            if (m_texture != null)
            {
                // A Texture2D must be freed with Destroy because garbage collection does not
                // reclaim it. Clearing the field makes a second call do nothing.
                Destroy(m_texture);
                m_texture = null;
            }
        }
    }
}
