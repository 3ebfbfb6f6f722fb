/*
 * Fills a guild cup summary screen for one guild and its cup result. It shows the schedule's title
 * and period, a countdown, the join-award threshold, the guild's identity, rank and points, and
 * one panel per ranked member in a scrolling grid. Init does all of the filling and picks which
 * schedule to show: a past one chosen by index, or the messenger's current one. The four Click
 * methods only forward to the owning event scene. Update redraws the countdown each frame from the
 * limit time and the stopwatch that Init started, so the countdown only runs once Init has found
 * schedule data.
 */
namespace GuildCup
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class GuildMain : MonoBehaviour
    {
        public GuildEventScene eGuildEvent;
        public Camera eMainCamera;
        public Camera eFrontCamera;
        public Text eGuildCupTitleText;
        public Text eGuildCupPeriodText;
        public Button eBtnCupInfo;
        public Image eTimePanelImage;
        public Text eTimePanelText;
        public Text eScoreText;
        public Image eClearTelopImage;
        public RawImage eEmblemImage;
        public RawImage eNationalityImage;
        public Text eGuildNameText;
        public Text eClubNameText;
        public Text eChatNameText;
        public Text eUserNumText;
        public Text eRankingText;
        public Text ePointText;
        public ScrollRect eScrollRect;
        public GridLayoutGroup eLayout;
        public Scrollbar eScrollbar;
        public Button eBtnLobby;
        public Button eBtnRanking;
        public Button eBtnGetReady;
        public GameObject eMemberPanel;
        public Text eBorderText;
        public Text eParticipantsText;
        public Text eBtnCupInfoText;
        public Text eBtnLobbyText;
        public Text eBtnRankingText;
        public Text eBtnGetReadyText;
        /// <summary>
        /// Member panels created by Init. clear destroys them and drops the list, so a second Init
        /// does not stack new panels on top of old ones under the grid.
        /// </summary>
        private List<GuildCupMemberPanel> m_panels;
        /// <summary>
        /// Stays null until Init finds schedule data; Update skips the countdown while it is null.
        /// </summary>
        private StopWatchTimer m_timer;
        /// <summary>
        /// Time left when Init ran; Update subtracts the stopwatch's elapsed time from it.
        /// </summary>
        private TimeSpan m_limit_time = new TimeSpan(0L);

        public void Clear()
        {
            this.clear();
        }

        /// <summary>
        /// Destroys each panel's GameObject, then nulls its slot and finally the list; does nothing
        /// when no list exists.
        /// </summary>
        private void clear()
        {
            if (this.m_panels != null)
            {
                for (int i = 0; i < this.m_panels.Count; i++)
                {
                    if (this.m_panels[i] != null)
                    {
                        UnityEngine.Object.Destroy(this.m_panels[i].gameObject);
                        this.m_panels[i] = null;
                    }
                }
                this.m_panels = null;
            }
        }

        public void ClickCupInfo()
        {
            this.eGuildEvent.ClickCupInfo();
        }

        public void ClickGetReady()
        {
            this.eGuildEvent.ClickGetReady();
        }

        public void ClickLobby()
        {
            this.eGuildEvent.ClickLobby();
        }

        public void ClickRanking()
        {
            this.eGuildEvent.ClickRanking();
        }

        public GuildMain() { }

        /// <summary>
        /// Both guild and result are needed; without them only placeholder rank and point texts are
        /// written. search hides the navigation buttons, and history shows the past schedule at
        /// index history_no and also hides the cup info button and time panel.
        /// </summary>
        public void Init(Guild guild, GuildCupResult result, bool search = false, bool history = false, int history_no = 0)
        {
            this.m_limit_time = new TimeSpan(0L);
            if ((guild != null) && (result != null))
            {
                int currentGuildCupScheduleId = 0;
                // An out-of-range history_no, or a missing past list, falls back to the current
                // schedule; a missing current id gives 0.
                if (history && ((this.eGuildEvent.mMessanger.mPastGuildCupScheduleIds != null) && (history_no < this.eGuildEvent.mMessanger.mPastGuildCupScheduleIds.Count)))
                {
                    currentGuildCupScheduleId = this.eGuildEvent.mMessanger.mPastGuildCupScheduleIds[history_no];
                }
                else
                {
                    currentGuildCupScheduleId = (this.eGuildEvent.mMessanger.mCurrentGuildCupScheduleId != null) ? this.eGuildEvent.mMessanger.mCurrentGuildCupScheduleId.Value : 0;
                }
                this.eGuildEvent.mMessanger.GetGuildCupDay(currentGuildCupScheduleId);
                GuildCupSchedulesData data = GuildCupSchedulesDataManager.Get(currentGuildCupScheduleId);
                if (data != null)
                {
                    int day = this.eGuildEvent.mMessanger.GetGuildCupDay(currentGuildCupScheduleId);
                    // When the day is 0 the title is the bare schedule name; otherwise the title
                    // format also gets the day number.
                    if (day != 0)
                    {
                        this.eGuildCupTitleText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_TELOPDEFAULT01"), data.name, day.ToString());
                    }
                    else
                    {
                        this.eGuildCupTitleText.text = data.name;
                    }
                    // Parses the start of day 1 and the end of day 7, converts both with the JP
                    // time zone type and prints them as year/month/day.
                    this.eGuildCupPeriodText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_GUILDCUPTIME"), GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.JP, DateTime.Parse(data.day_1_start_at)).ToString("yyyy/MM/dd"), GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.JP, DateTime.Parse(data.day_7_end_at)).ToString("yyyy/MM/dd"));
                    this.eBtnCupInfo.gameObject.SetActive(!history);
                    this.eTimePanelImage.gameObject.SetActive(!history);
                    // The initial countdown text uses the same rule as Update, so the panel is
                    // filled before the first frame runs.
                    this.m_limit_time = this.eGuildEvent.mMessanger.GetLimitTime(currentGuildCupScheduleId, false);
                    this.m_timer = new StopWatchTimer();
                    this.m_timer.Start();
                    // Example: a limit of 1 day 3 h passes only the day count 1 to COUNTDOWN2; a
                    // limit of 5 h 20 min 7 s passes 5, 20 and 7 to COUNTDOWN3.
                    this.eTimePanelText.text = (this.m_limit_time.Days <= 0) ? string.Format(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN3"), this.m_limit_time.Hours, this.m_limit_time.Minutes, this.m_limit_time.Seconds) : string.Format(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN2"), this.m_limit_time.Days);
                    this.eScoreText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_GUILDCUPPOINT"), data.condition_join_award.ToString());
                    // Shows the clear telop once the guild total reaches the join-award threshold;
                    // with a threshold of 1000, 1200 points show it and 900 do not. A null total
                    // hides it.
                    this.eClearTelopImage.gameObject.SetActive((result.total_guild_get_point != null) && (result.total_guild_get_point.Value >= data.condition_join_award));
                }
                else
                {
                    // Without schedule data, the schedule-dependent widgets are hidden or blanked.
                    this.eBtnCupInfo.gameObject.SetActive(false);
                    this.eTimePanelImage.gameObject.SetActive(false);
                    this.eScoreText.text = string.Empty;
                    this.eClearTelopImage.gameObject.SetActive(false);
                }
                GuildItemsData itemData = GuildItemsDataManager.Get(guild.guild_emblem_guild_item_id);
                if (itemData != null)
                {
                    this.eEmblemImage.texture = itemData.LoadImage();
                }
                UserData user = GameStateManager.mUserData.mValue;
                if (user != null)
                {
                    // The nationality flag comes from the signed-in user's data, not from the
                    // guild or the result.
                    GameCommonManager.SetNationalityImage(this.eNationalityImage.gameObject, user.nationality_id.Value);
                }
                this.eGuildNameText.text = guild.guild_name;
                this.eClubNameText.text = result.master_club_name;
                this.eChatNameText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_CHATNAME"), result.master_short_club_name);
                // Null counts, rankings and points are shown as 0.
                int participants = (result.participants != null) ? result.participants.Value : 0;
                this.eParticipantsText.text = TextDataManager.Change("MSG_COMMON_T_GUILDMEMBERENTERNUM");
                this.eUserNumText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_PARTICIPATION2"), participants.ToString(), guild.guild_member_count.ToString());
                int ranking = (result.guild_ranking != null) ? result.guild_ranking.Value : 0;
                // Appends the suffix that GetRankEndString returns for this number.
                this.eRankingText.text = ranking.ToString() + GameCommonManager.GetRankEndString(ranking);
                int point = (result.total_guild_get_point != null) ? result.total_guild_get_point.Value : 0;
                this.ePointText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_GUILDCUPPOINT"), point.ToString());
                // Removes panels from any earlier Init before new ones are built.
                this.clear();
                if ((result.guild_cup_members != null) && (result.guild_cup_members != null))
                {
                    this.m_panels = new List<GuildCupMemberPanel>();
                    for (int i = 0; i < result.guild_cup_members.Count; i++)
                    {
                        if (result.guild_cup_members[i] != null)
                        {
                            // Only members with a non-null in_guild_ranking get a panel; the rest
                            // are skipped.
                            if (result.guild_cup_members[i].in_guild_ranking != null)
                            {
                                GameObject panelObject = UnityEngine.Object.Instantiate<GameObject>(this.eMemberPanel);
                                if (panelObject != null)
                                {
                                    // Resetting the local scale after reparenting keeps the clone
                                    // at its prefab size inside the grid.
                                    panelObject.transform.SetParent(this.eLayout.transform);
                                    panelObject.GetComponent<RectTransform>().localScale = Vector3.one;
                                    panelObject.gameObject.SetActive(true);
                                    GuildCupMemberPanel component = panelObject.GetComponent<GuildCupMemberPanel>();
                                    if (component != null)
                                    {
                                        component.Init(result.guild_cup_members[i]);
                                        this.m_panels.Add(component);
                                    }
                                }
                            }
                        }
                    }
                    float height = 0f;
                    RectTransform layoutTransform = this.eLayout.GetComponent<RectTransform>();
                    RectTransform scrollTransform = this.eScrollRect.GetComponent<RectTransform>();
                    if ((layoutTransform != null) && (scrollTransform != null))
                    {
                        // The row count is the panel count divided by the columns, rounded up by
                        // integer arithmetic. Example: 7 panels, constraintCount 3 and cellSize.y
                        // 100 give (7 + 2) / 3 = 3 rows and a height of 300. The cell height is
                        // truncated to an int, and spacing is not counted.
                        height = ((int) this.eLayout.cellSize.y) * ((this.m_panels.Count + (this.eLayout.constraintCount - 1)) / this.eLayout.constraintCount);
                        layoutTransform.sizeDelta = new Vector2(layoutTransform.sizeDelta.x, height);
                        // Moves the content down by half its new height.
                        layoutTransform.localPosition = new Vector3(layoutTransform.localPosition.x, -(height / 2f), layoutTransform.localPosition.z);
                        this.eScrollRect.vertical = true;
                        // Content shorter than the viewport is stretched to the viewport height,
                        // vertical scrolling is turned off, and the content is recentred at y 0.
                        if (height < scrollTransform.sizeDelta.y)
                        {
                            height = scrollTransform.sizeDelta.y;
                            this.eScrollRect.vertical = false;
                            layoutTransform.sizeDelta = new Vector2(layoutTransform.sizeDelta.x, height);
                            layoutTransform.localPosition = new Vector3(layoutTransform.localPosition.x, 0f, layoutTransform.localPosition.z);
                        }
                    }
                    // The scrollbar shows only when the content is taller than the viewport; after
                    // the stretch above, the two heights are equal, so it stays hidden.
                    this.eScrollbar.gameObject.SetActive(this.eScrollRect.GetComponent<RectTransform>().sizeDelta.y < height);
                }
            }
            else
            {
                this.eRankingText.text = TextDataManager.Change("---");
                this.ePointText.text = TextDataManager.Change("---pts");
            }
            // The navigation buttons are shown only for a live, non-search view, in both branches
            // above.
            this.eBtnLobby.gameObject.SetActive(!history && !search);
            this.eBtnRanking.gameObject.SetActive(!history && !search);
            this.eBtnGetReady.gameObject.SetActive(!history && !search);
        }

        /// <summary>
        /// Writes the fixed captions; OnEnable calls it on each activation.
        /// </summary>
        private void localize()
        {
            this.eBorderText.text = TextDataManager.Change("MSG_COMMON_T_PARTICIPATIONAWARD");
            this.eBtnCupInfoText.text = TextDataManager.Change("MSG_GUILDCUP_B_GUILDCUPPROFILE");
            this.eBtnLobbyText.text = TextDataManager.Change("MSG_COMMON_B_GUILDLOBBY");
            this.eBtnRankingText.text = TextDataManager.Change("MSG_GUILDCUP_B_ORDERDETAILS");
            this.eBtnGetReadyText.text = TextDataManager.Change("MSG_GUILDCUP_B_ENTER");
        }

        private void OnApplicationQuit()
        {
            UnityEngine.Object.Destroy(this);
        }

        /// <summary>
        /// Turns on the main camera and turns off the front camera before relabelling.
        /// </summary>
        private void OnEnable()
        {
            this.eMainCamera.gameObject.SetActive(true);
            this.eFrontCamera.gameObject.SetActive(false);
            this.localize();
        }

        /// <summary>
        /// Walks the schedule list in order and returns the id of the first entry that is within
        /// its day 1 to day 7 window or whose out span is positive; returns 0 when none matches or
        /// there is no list.
        /// </summary>
        private int searchCurrentGuildCupScheduleId()
        {
            List<GuildCupSchedulesData> list = GuildCupSchedulesDataManager.MakeList();
            if (list != null)
            {
                TimeSpan span;
                for (int i = 0; i < list.Count; i++)
                {
                    GuildCupSchedulesData data = list[i];
                    if (data != null)
                    {
                        if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_1_start_at, data.day_7_end_at, out span))
                        {
                            return data.id;
                        }
                        if (span.TotalSeconds > 0.0)
                        {
                            return data.id;
                        }
                    }
                }
            }
            return 0;
        }

        private void Update()
        {
            if (this.m_timer != null)
            {
                // The remaining time is clamped to zero, so the display stops at zero instead of
                // showing negative parts.
                TimeSpan span = this.m_limit_time - this.m_timer.GetElapsed();
                if (span.TotalSeconds < 0.0)
                {
                    span = new TimeSpan(0L);
                }
                this.eTimePanelText.text = (span.Days <= 0) ? string.Format(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN3"), span.Hours, span.Minutes, span.Seconds) : string.Format(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN2"), span.Days);
            }
        }
    }
}
