/*
 * Fills one row of a guild cup ranking list with a member's rank, emblem, nationality, club and
 * chat names, and best and total points, and opens that club's profile when its button is pressed.
 * OnEnable writes the fixed localized labels, and Init writes the member's values. Init also keeps
 * the member's user, which ClickProfile later hands to the club information screen, so Init must
 * run before the button is used. Null numbers are shown as 0, and the row is reset to z 0 and
 * scale 1 before it is filled.
 */
using UnityEngine ;
using System;
using UnityEngine.UI;

namespace GuildCup
{
    public class ClubRankPanel : MonoBehaviour
	{
        // UI.
        public UnityEngine.UI.Text eRankText;                   ///< 順位.
		public RawImage eEmblemImage;								///< エンブレム.
		public RawImage eNationalityImage;							///< 国籍.
		public Text eClubNameText;									///< クラブ名.
		public Text eChatNameText;									///< チャット名.
		public Button eBtnProfile;                                  ///< プロフィールボタン.
		public UnityEngine.UI.Text eBestPtsNumText;					///< ベストpts.

        public UnityEngine.UI.Text eTotalPtsNumText;				///< 累計pts.

        public UnityEngine.UI.Text eBtnProfileText;                 ///< プロフィールボタンのテキスト.
        public UnityEngine.UI.Text eBestText;                       ///< ベストのテキスト.
        public UnityEngine.UI.Text eBestPtsText;                    ///< ベストPTSのテキスト.
        public UnityEngine.UI.Text eDaysText;                       ///< days のテキスト.

        public UnityEngine.UI.Text eTotalText;                      ///< 累計のテキスト.
        public UnityEngine.UI.Text eTotalPtsText;                   ///< 累計PTSのテキスト.

		/// <summary>
		/// User of the last member passed to Init that had a non-null user. It stays null, or keeps
		/// the earlier user, when member or member.user is null, and it is what ClickProfile passes
		/// to the club information screen.
		/// </summary>
		private OtherUser m_other_user;

        //-----------------------------------------------.
		private void OnApplicationQuit()
		{
			UnityEngine.Object.Destroy(this);
		}

        //--------------------------------------------------------------------.
        /// @brief 有効化時に実行される.
        ///
        /// @return None.
        //--------------------------------------------------------------------.
        private void OnEnable()
        {
            // ユーザテキストを適用.
            localize();
        }

		// Update.
		private void Update()
		{
		}

		//--------------------------------------------------------------------.
		/// @brief プロフィールボタン押下.
		///
		/// @return None.
		//--------------------------------------------------------------------.
		public void ClickProfile()
		{
			ClubInformation.CreateInstance(); // クラブ情報画面を生成.

			// CreateInstance is followed by an IsInstance check, so if no instance exists the
			// screen is skipped, but the decide sound below still plays.
			if(ClubInformation.IsInstance)
			{
				ClubInformation.Instance.SetActive(true);
				// Receives null if Init never got a member with a user.
				ClubInformation.Instance.SetOtherClubInfo(m_other_user);
			}
			Sound.PlayDecideSE();
		}

		//--------------------------------------------------------------------.
		/// @brief 初期化.
		///
		/// @param[in] member : ユーザデータ.
		///
		/// @return None.
		//--------------------------------------------------------------------.
		public void Init( GuildCupMember member )
		{
			// 表示が遅くなると順番が変わる?.
			RectTransform t = gameObject.GetComponent<RectTransform>();
			// A missing RectTransform skips the reset, and the data is still filled in.
			if(t != null)
			{
			    t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 0 ); // 座標をリセット.
				t.localScale    = new Vector3(1,1,1);                                    // スケールをリセット.
			}
			
			if(member != null)
			{
				// A null rank shows as "0"; for example, null gives "0" and 3 gives "3".
				int lank = (member.in_guild_ranking == null) ? 0 : (int)member.in_guild_ranking;
				this.eRankText.text       = lank.ToString();// 順位 crew の中での順位.
				
				// Without a user, the emblem, nationality and both names keep whatever they showed
				// before, and m_other_user is not replaced.
				if(member.user != null)
				{
					m_other_user = member.user;
					GameCommonManager.SetEmblemItemImage     (this.eEmblemImage.gameObject     , member.user.emblem_item_id);    // エンブレム.
					GameCommonManager.SetNationalityImage    (this.eNationalityImage.gameObject, member.user.nationality_id);    // 国籍.
					this.eClubNameText.text   = member.user.club_name;                                                            // クラブ名.
					// The short club name fills the {0} slot of the localized chat-name format.
					this.eChatNameText.text   = string.Format(TextDataManager.Change("MSG_COMMON_T_CHATNAME"),member.user.short_club_name); // チャット名.
                }
				
				// クラブのプロフィール画面を開くボタン.
				this.eBtnProfile.gameObject.SetActive(true);
				
				// user のポイント.
				int pts       = (member.week_max_point   == null) ? 0 : (int)member.week_max_point;   // ベストpts.
				int pts_start = (member.week_max_get_day == null) ? 0 : (int)member.week_max_get_day; // ベスト取得日.
				// The best points and the day they were reached fill {0} and {1} of the localized
				// format. For example, week_max_point 1200 and week_max_get_day 3 pass "1200" and
				// "3", and each null becomes "0".
				this.eBestPtsNumText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE4"),pts.ToString(),pts_start.ToString()); 

				this.eDaysText.text = TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE4");

				int pts_total = (member.total_max_get_point == null) ? 0 : (int)member.total_max_get_point;
				// The total is shown as a bare number, with null shown as "0".
				this.eTotalPtsNumText.text = string.Format("{0}",pts_total.ToString());
			}
		}

        //------------------------------------------------------------.
        /// @brief ユーザテキストを適用.
        ///
        /// @return None.
        //------------------------------------------------------------.
        void localize()
        {
            // Only static labels are set here, so calling this again after Init does not disturb
            // the member values.
            this.eBtnProfileText.text   = TextDataManager.Change("MSG_COMMON_B_PROFILE");                                   // プロフィールボタンのテキスト.
            this.eBestText.text         = TextDataManager.Change("MSG_GUILDCUP_T_BEST");                                    // ベストのテキスト.
            this.eBestPtsText.text      = TextDataManager.Change("MSG_COMMON_T_POINT");                                     // ベストPTSのテキスト.
            this.eDaysText.text         = TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE4");            // 日付のテキスト.
            this.eTotalText.text        = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT5");                             // 累計のテキスト.
            this.eTotalPtsText.text     = TextDataManager.Change("MSG_COMMON_T_POINT");                                     // 累計PTSのテキスト.
        }
    } // class ClubRankPanel
} // namespace GuildCup
