/*
 * Shows one SNS friend-count reward. SetSnsAwardItemData stores the award, writes the required
 * friend count and shows or hides the received mark. SetCanvasFriend only keeps a reference to the
 * owning canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FriendList
{
    /// <summary>
    /// SNSフレンド数の報酬アイテム一つ分の表示
    /// </summary>
    public class SnsAwardImageWindow : MonoBehaviour
    {
        public Text e_TextFriendCount;      // 必要なフレンド数
        public GameObject e_ObjGetIcon;     // 受取済みマーク

        private CanvasFriend m_canvasFriend;
        private AwardItem m_awardItem;

        public void SetCanvasFriend(CanvasFriend canvas)
        {
            m_canvasFriend = canvas;
        }

        public void SetSnsAwardItemData(AwardItem award_item, int sns_friend_count, bool is_get)
        {
            m_awardItem = award_item;
            // Each UI reference is null-checked, so a prefab without one of these elements still
            // accepts the data.
            if (e_TextFriendCount != null) e_TextFriendCount.text = sns_friend_count.ToString();
            if (e_ObjGetIcon != null) e_ObjGetIcon.SetActive(is_get);
        }
    }
}
