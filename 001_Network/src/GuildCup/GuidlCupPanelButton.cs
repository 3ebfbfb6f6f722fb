/*
 * Fills a guild cup menu button and runs its click action. Init stores the callback, then chooses
 * a filler by menu and side. On the top menu, the left button shows the current cup and the right
 * one lists up to two past cups; on the history menu, each side shows the past cup at its own
 * index. Schedule ids come from the scene's messenger, and each filler reads names and dates
 * through GuildCupSchedulesDataManager, sets the title, period and two schedule lines, toggles the
 * disable and badge images, and then shows or hides the button.
 */
using UnityEngine ;
using System.Collections.Generic ;
using UnityEngine.UI ;

namespace GuildCup
{
    public class GuidlCupPanelButton : MonoBehaviour
    {
        /// <summary>
        /// Source of the current and past schedule ids, and must be assigned before Init.
        /// </summary>
        public GuildEventScene eGuildEvent;                     ///< ギルドイベントシーン.
        public RawImage eRawImage ;                             ///< rawIamge.
        public Text eTitleText ;                                ///< タイトル.
        public Text ePeriodText ;                               ///< 開催期間テキスト.
        public Text eScheduleText1 ;                            ///< 日程テキスト1.
        public Text eScheduleText2 ;                            ///< 日程テキスト2.
        public Image eDisableImage;                             ///< 会議時等のサムネイル.
        /// <summary>
        /// May be left unassigned; every filler checks it for null before use.
        /// </summary>
        public Image eBadgeImage;                               ///< 開催中等アイコン.
        /// <summary>
        /// Read only when eBadgeImage is present, and checked for null itself.
        /// </summary>
        public Text eBadgeText;                                 ///< 開催中等テキスト.

        /// <summary>
        /// Null means a click only plays the cancel sound.
        /// </summary>
        private Callback m_click_callback;

        public delegate void Callback();

        /// <summary>
        /// On the history menu, these values double as indexes into the past schedule list: LEFT 0
        /// reads the first id and RIGHT 1 the second.
        /// </summary>
        public enum SIDE
        {
            LEFT = 0, //< 左ボタン.
            RIGHT = 1, //< 右ボタン.
        }

        /// <summary>
        /// Selects which set of fillers Init uses; the top menu further splits by side.
        /// </summary>
        public enum MENU
        {
            TOP = 0, //< トップページ.
            HISTORY = 1, //< 過去履歴ページ.
        }

        //-----------------------------------------------.
		private void OnApplicationQuit()
		{
			UnityEngine.Object.Destroy(this);
		}

        //--------------------------------------------------------------------.
        /// @brief クリックイベント.
        ///
        /// @return None.
        //--------------------------------------------------------------------.
        public void OnClick() 
        {
            if (this.m_click_callback != null)
            {
                this.m_click_callback();
            }
            else
            {
                Sound.PlayCancelSE();
            }
        }

        //--------------------------------------------------------------------.
        /// @brief 初期化.
        ///
        /// @param menu     : 呼び出し元のメニュー状態.
        /// @param side     : 左右どちらのボタンか.
        /// @param callback : コールバック.
        ///
        /// @return None.
        //--------------------------------------------------------------------.
        public void Init(MENU menu, SIDE side, Callback callback = null)
        {
            // Overwritten on every call, so calling Init without a callback clears an earlier one.
            this.m_click_callback = callback;

            switch (menu)
            {
                case MENU.TOP:
                    {
                        switch (side)
                        {
                            case SIDE.LEFT:
                                {
                                    // A missing current id becomes 0, which init treats like null
                                    // and shows the closed state.
                                    int guild_cup_schedule_id = this.eGuildEvent.mMessanger.mCurrentGuildCupScheduleId != null ? (int)this.eGuildEvent.mMessanger.mCurrentGuildCupScheduleId : 0;
                                    this.init(guild_cup_schedule_id);
                                    break;
                                }
                            case SIDE.RIGHT:
                                {
                                    // The whole past id list is passed on, and the filler uses at
                                    // most its first two entries.
                                    this.init_histories(this.eGuildEvent.mMessanger.mPastGuildCupScheduleIds);
                                    break;
                                }
                        }
                        break;
                    }
                case MENU.HISTORY:
                    {
                        // For example, with ids [12, 8], LEFT shows 12 and RIGHT shows 8. With
                        // only [12], RIGHT gets null and is hidden. A null list hides both
                        // buttons.
                        if (this.eGuildEvent.mMessanger.mPastGuildCupScheduleIds != null && (int)side < this.eGuildEvent.mMessanger.mPastGuildCupScheduleIds.Count)
                        {
                            this.init_history(this.eGuildEvent.mMessanger.mPastGuildCupScheduleIds[(int)side]);
                        }
                        else
                        {
                            this.init_history(null);
                        }
                        break;
                    }
            }
        }

        //--------------------------------------------------------------------.
        /// @brief 初期化.
        ///
        /// @param schedule_id : スケジュールID.
        ///
        /// @return None.
        //--------------------------------------------------------------------.
        private void init(int? schedule_id)
        {
            // Null and 0 both mean there is no current cup. The button then shows the closed
            // title, the next-cup wait line, the disable image and a closed badge, but stays
            // active and clickable.
            if (schedule_id == null || (schedule_id == 0 && schedule_id != null)) 
            {
                // 開催終了文言を挿入する、今日より前の.
                this.eTitleText.text = TextDataManager.Change("MSG_GUILDCUP_B_GUILDCUPCLOSE2");
                this.ePeriodText.text = TextDataManager.Change("MSG_COMMON_B_GUILDCUPTIME2");
                this.eScheduleText1.text = TextDataManager.Change("MSG_GUILDCUP_B_NEXTWAIT");
                this.eScheduleText2.text = string.Empty;
                this.eDisableImage.gameObject.SetActive(true);
                if (this.eBadgeImage != null)
                {
                    this.eBadgeImage.gameObject.SetActive(true);
                    if (this.eBadgeText != null)
                    {
                        this.eBadgeText.text = TextDataManager.Change("MSG_GUILDCUP_B_GUILDCUPCLOSE");
                    }
                }
                this.gameObject.SetActive(true);
            }
            else
            {
                // If the schedule is not found, the texts keep their previous content while the
                // images and badge still switch to the open state.
                GuildCupSchedulesData schedule = GuildCupSchedulesDataManager.Get((int)schedule_id);
                if (schedule != null)
                {
                    this.eTitleText.text = string.Format(TextDataManager.Change("MSG_COMMON_B_GUILDCUPOPEN2"), schedule.name);
                    this.ePeriodText.text = TextDataManager.Change("MSG_COMMON_B_GUILDCUPTIME2");
                    // The start of day 1 and the end of day 7 are parsed from strings with
                    // DateTime.Parse, converted by GetTimeZoneTypeTime with type 1, and formatted
                    // with the shared date-time pattern. A string DateTime.Parse cannot read
                    // throws FormatException.
                    this.eScheduleText1.text = GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(schedule.day_1_start_at)).ToString(GameCommonManager.GetYMDHMS());
                    this.eScheduleText2.text = GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(schedule.day_7_end_at)).ToString(GameCommonManager.GetYMDHMS());
                   
                }
                this.eDisableImage.gameObject.SetActive(false);
                if (this.eBadgeImage != null)
                {
                    this.eBadgeImage.gameObject.SetActive(true);
                    if (this.eBadgeText != null)
                    {
                        this.eBadgeText.text = TextDataManager.Change("MSG_COMMON_B_GUILDCUPOPEN");
                    }
                }

                this.gameObject.SetActive(true);
            }
        } // init()

        //--------------------------------------------------------------------.
        /// @brief 初期化(スケジュール.)
        ///
        /// @param schedule_ids : スケジュールID.
        ///
        /// @return None.
        //--------------------------------------------------------------------.
        private void init_histories(List<int> schedule_ids)
        {
            // With no past ids, the button shows the old-cups title, the disable image and no
            // badge, and still stays active.
            if (schedule_ids == null || schedule_ids.Count <= 0)
            {
                // 開催終了文言を挿入する、今日より前の.
                this.eTitleText.text = TextDataManager.Change("MSG_GUILDCUP_B_OLD");
                this.ePeriodText.text = TextDataManager.Change("MSG_GUILDCUP_B_OLD5");
                this.eScheduleText1.text = string.Empty;
                this.eScheduleText2.text = string.Empty;
                this.eDisableImage.gameObject.SetActive(true);
                if (this.eBadgeImage != null)
                {
                    this.eBadgeImage.gameObject.SetActive(false);
                }
                this.gameObject.SetActive(true);
            }
            else
            {
                // Only the first two ids are used, one per schedule line, and later ids are
                // ignored. Each line is emptied before its lookup, so an unknown id leaves its
                // line blank rather than stale.
                GuildCupSchedulesData schedule = null;

                // 開催終了文言を挿入する、今日より前の.
                this.eTitleText.text = TextDataManager.Change("MSG_GUILDCUP_B_OLD");
                this.ePeriodText.text = TextDataManager.Change("MSG_GUILDCUP_B_OLD2");
                this.eScheduleText1.text = string.Empty;

                if (0 < schedule_ids.Count) 
                {
                    schedule = GuildCupSchedulesDataManager.Get(schedule_ids[0]);
                    if (schedule != null)
                    {
                        this.eScheduleText1.text = string.Format(TextDataManager.Change("MSG_COMMON_B_GUILDCUPOPEN2"), schedule.name);
                    }
                }
     
                this.eScheduleText2.text = string.Empty;
                if (1 < schedule_ids.Count)
                {
                    schedule = GuildCupSchedulesDataManager.Get(schedule_ids[1]);
                    if (schedule != null)
                    {
                        this.eScheduleText2.text = string.Format(TextDataManager.Change("MSG_COMMON_B_GUILDCUPOPEN2"), schedule.name);
                    }
                }
                this.eDisableImage.gameObject.SetActive(false);
                if (this.eBadgeImage != null)
                {
                    this.eBadgeImage.gameObject.SetActive(false);
                }

                this.gameObject.SetActive(true);
            }
        } // init_histories()

        //--------------------------------------------------------------------.
        /// @brief 初期化(スケジュール.)
        ///
        /// @param schedule_id : スケジュールID.
        ///
        /// @return None.
        //--------------------------------------------------------------------.
        private void init_history(int? schedule_id)
        {
            // Here null or 0 hides the button entirely, unlike the top-menu init, which shows a
            // closed state instead.
            if (schedule_id == null || (schedule_id == 0 && schedule_id != null))
            {
                this.gameObject.SetActive(false);
            }
            else 
            {
                // An unknown id leaves the previous texts in place but still shows the button.
                GuildCupSchedulesData schedule = GuildCupSchedulesDataManager.Get((int)schedule_id);
                if (schedule != null)
                {
                    this.eTitleText.text = string.Format(TextDataManager.Change("MSG_COMMON_B_GUILDCUPOPEN2"),schedule.name);
                    this.ePeriodText.text = TextDataManager.Change("MSG_COMMON_B_GUILDCUPTIME2");
                    this.eScheduleText1.text = GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(schedule.day_1_start_at)).ToString(GameCommonManager.GetYMDHMS());
                    this.eScheduleText2.text = GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(schedule.day_7_end_at)).ToString(GameCommonManager.GetYMDHMS());
                }
                this.eDisableImage.gameObject.SetActive(false);
                if (this.eBadgeImage != null)
                {
                    // Past cups never show a badge.
                    this.eBadgeImage.gameObject.SetActive(false);
                }

                this.gameObject.SetActive(true);
            }
        }


        //--------------------------------------------------------------------.
        /// @brief パネル画像を得る.
        ///
        /// @param panel_image : パネル画像ファイル名.
        ///
        /// @return Texture2D.
        //--------------------------------------------------------------------.
        private Texture2D get_panel_image(string panel_image)
        {
            Texture2D texture2d = null;

			if (AssetBundleLoader.mInstance && AssetBundleLoader.mInstance.IsExistFile("guild_event"))
			{
				AssetBundle asset_bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal("guild_event");
				if (asset_bundle != null)
				{
					texture2d = asset_bundle.LoadAsset(panel_image, typeof(Texture2D)) as Texture2D;
				}
                asset_bundle = null;
			}

            return texture2d;
        }
    } // class GuidlCupPanelButton
}  // namespace GuildCup
