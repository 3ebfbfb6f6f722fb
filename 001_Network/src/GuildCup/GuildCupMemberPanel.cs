/*
 * Fills one row of a guild cup member list with its rank number, nationality flag, club and chat
 * names, and total points, after resetting the row to z 0 and scale 1. Each value is written only
 * when the member data has it, so any missing part keeps the text the row already showed.
 */
using UnityEngine ;
using System;
using UnityEngine.UI;

namespace GuildCup
{
    public class GuildCupMemberPanel : MonoBehaviour
	{
        public UnityEngine.UI.Text eMemberNumText;          // 番号.
        public RawImage eNationalityImage;                  // 国籍.
        public Text eClubNameText;                          // クラブ名.
        public Text eChatNameText;                          // チャット名.
        public Text ePtsText;                               // pts.

        //-----------------------------------------------.
		private void OnApplicationQuit()
		{
			UnityEngine.Object.Destroy(this);
		}

        //--------------------------------------------------------------------.
        /// @brief 初期化.
        ///
        /// @param member : ユーザデータ.
        ///
        /// @return None.
        //--------------------------------------------------------------------.
        public void Init(GuildCupMember member)
        {
            // 表示が遅くなると順番が変わる.
            RectTransform t = this.gameObject.GetComponent<RectTransform>();
            if (t != null)
            {
                t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 0); // 座標をリセット.
                t.localScale = new Vector3(1, 1, 1);       // スケールをリセット.
            }

            if (member != null)
            {
				// Unlike ClubRankPanel, a null rank leaves the old text instead of showing 0.
				if (member.in_guild_ranking != null)
				{
					this.eMemberNumText.text = member.in_guild_ranking.ToString();                                                                // 番号.
				}

				// Without a user, the flag and both names are left unchanged.
				if(member.user != null)
				{
					GameCommonManager.SetNationalityImage    (this.eNationalityImage.gameObject, member.user.nationality_id);    // 国籍.
					this.eClubNameText.text   = member.user.club_name;                                                     // クラブ名.
					this.eChatNameText.text   = string.Format(TextDataManager.Change("MSG_COMMON_T_CHATNAME"),member.user.short_club_name); // チャット名.
				}

                if (member.total_max_get_point != null)
                {
                    int pts = (member.total_max_get_point == null) ? 0 : (int)member.total_max_get_point;
                    // The total points fill the {0} slot of the localized points format; for
                    // example, 3400 gives the format with "3400".
                    this.ePtsText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_GUILDCUPPOINT"), pts.ToString());    // pts.
                }
            }
        }
    } // class GuildCupMemberPanel
} // namespace GuildCup
