/*
 * Drives the guild cup user screen through a per-frame state machine. Update runs one proc_ method
 * per STATE, and each method steps through INIT, MAIN and TERM phases, while button handlers only
 * record the requested next state. Entering IDLE calls Init, which reads the guild, cup result,
 * member and user results cached on eGuildEvent.mMessanger and fills the labels, daily score rows,
 * next-award hint and countdown. HELPER and DISPATCHER hand control to the RentalPlayer scene and
 * return to IDLE once it goes inactive. RESET sends a rematch request, then shows a success or
 * failure dialog whose Ok answer, stored through the static callback, returns to IDLE. Each return
 * to IDLE re-runs Init, so every visit rebuilds the screen from the messenger's current data.
 */
using UnityEngine;
using System;

namespace GuildCup
{
    public class GuildUser : MonoBehaviour
    {
        public GuildEventScene eGuildEvent;
        public Camera eMainCamera;
        public Camera eFrontCamera;

        public UnityEngine.UI.RawImage eEmblemImage;
        public UnityEngine.UI.RawImage eNationalityImage;
        public UnityEngine.UI.Text eGuildNameText;
        public UnityEngine.UI.Text eClubNameText;
        public UnityEngine.UI.Text eChatNameText;
        public UnityEngine.UI.Text eUserNumText;
        public UnityEngine.UI.Text eRankingText;
        public UnityEngine.UI.Text ePointText;

        public UnityEngine.UI.Text eBestScoreText;
        public UnityEngine.UI.Text eRankScoreText;
        public UnityEngine.UI.Text eTotalScoreText;
        public UnityEngine.UI.Text eScoreTitleText;
        public UnityEngine.UI.Text[] eScoreText;

        public UnityEngine.UI.Button eBtnReset;
        public UnityEngine.UI.Image eBtnResetDisable;
        public UnityEngine.UI.Text eNextAwardText;
        public UnityEngine.UI.Text eNeedPointText;
        public UnityEngine.UI.Button eBtnAward;

        public UnityEngine.UI.Image eTimePanelImage;
        public UnityEngine.UI.Text eTimePanelText;

        public UnityEngine.UI.Button eBtnLobby;
        public UnityEngine.UI.Button eBtnHelp;
        public UnityEngine.UI.Button eBtnDispatch;

        public UnityEngine.UI.Image eTicketPanelImage;
        public UnityEngine.UI.Text eTicketNumText;
        public UnityEngine.UI.Button eBtnGetReady;

        public UnityEngine.UI.Text eLeftTitleText;
        public UnityEngine.UI.Text eRightTitleText;
        public UnityEngine.UI.Text eBestText;
        public UnityEngine.UI.Text eBestColonText;
        public UnityEngine.UI.Text eRankText;
        public UnityEngine.UI.Text eRankColon;
        public UnityEngine.UI.Text eTotalText;
        public UnityEngine.UI.Text eTotalCoron;
        public UnityEngine.UI.Text eBtnResetText;
        public UnityEngine.UI.Text eBtnAwardText;
        public UnityEngine.UI.Text eBtnLobbyText;
        public UnityEngine.UI.Text eBtnHelpText;
        public UnityEngine.UI.Text eBtnDispatchText;
        public UnityEngine.UI.Text eTicketText;
        public UnityEngine.UI.Text eBtnGetReadyText;

        /// <summary>
        /// Click handlers and proc_ methods store the requested state in m_next_state; Update moves
        /// m_now_state to it only after the current state has passed through TERM.
        /// </summary>
        STATE m_now_state = STATE.IDLE;
        STATE m_next_state = STATE.IDLE;
        /// <summary>
        /// Phase within m_now_state; it is reset to INIT whenever m_now_state changes, so the next
        /// proc_ call runs that state's setup once.
        /// </summary>
        INTERNAL_STATE m_internal_state = INTERNAL_STATE.INIT;

        /// <summary>
        /// Created and started in Init only when a schedule exists; while non-null, Update
        /// recomputes the countdown from it every frame.
        /// </summary>
        StopWatchTimer m_timer;
        /// <summary>
        /// Time left at the moment Init started m_timer, as returned by GetLimitTime.
        /// </summary>
        TimeSpan m_limit_time = new TimeSpan(0);
        /// <summary>
        /// Static so the static CallBackDialogCommon can write it; set to -1 before each dialog so
        /// the MAIN phase waits until the dialog reports a result.
        /// </summary>
        static int m_dialog_result;

        /// <summary>
        /// Destroys this component when the application quits.
        /// </summary>
        void OnApplicationQuit()
        {
            Destroy(this);
        }

        /// <summary>
        /// Puts the state machine back to IDLE/INIT each time the object is enabled, so the next
        /// unblocked Update calls Init and rebuilds the screen; also shows the main camera, hides
        /// the front camera and sets the fixed labels.
        /// </summary>
        void OnEnable()
        {
            m_now_state = STATE.IDLE;
            m_next_state = STATE.IDLE;
            m_internal_state = INTERNAL_STATE.INIT;

            eMainCamera.gameObject.SetActive(true);
            eFrontCamera.gameObject.SetActive(false);

            localize();
        }

        void Update()
        {
            // Nothing advances while a fade runs or the messenger reports a connection in
            // progress, so network results are only read in frames where IsConnect is false.
            if (Fader.Instance.IsFade() || eGuildEvent.mMessanger.IsConnect())
            {
                return;
            }

            // A pending request moves a state that has reached MAIN into TERM, so the proc_ call
            // below runs that state's TERM case for one frame before the switch.
            if (m_now_state != m_next_state)
            {
                if (m_internal_state == INTERNAL_STATE.MAIN)
                {
                    m_internal_state = INTERNAL_STATE.TERM;
                }
            }

            switch (m_now_state)
            {
                case STATE.IDLE: proc_idle(); break;
                case STATE.HELPER: proc_helper(); break;
                case STATE.DISPATCHER: proc_dispatcher(); break;
                case STATE.RESET: proc_reset(); break;
                case STATE.RESET_SUCCESS: proc_reset_success(); break;
                case STATE.RESET_FAILURE: proc_reset_failure(); break;
            }

            // The switch happens only after TERM has run; a request made while still in INIT waits
            // a frame, because INIT moves to MAIN first. Example: proc_helper requests IDLE in
            // MAIN; next frame TERM is set, the empty TERM case runs, m_now_state becomes IDLE
            // with INIT, and the frame after that proc_idle calls Init.
            if (m_now_state != m_next_state)
            {
                if (m_internal_state == INTERNAL_STATE.TERM)
                {
                    m_now_state = m_next_state;
                    m_internal_state = INTERNAL_STATE.INIT;
                }
            }

            // Time left is m_limit_time minus the stopwatch's elapsed time, clamped at zero. With
            // at least one full day left only the day count goes to MSG_COMMON_T_COUNTDOWN2;
            // otherwise hours, minutes and seconds go to MSG_COMMON_T_COUNTDOWN3. Example: a limit
            // of 1 day 2 hours after 3 hours elapsed leaves 23:00:00, so the hour form is used.
            if (m_timer != null)
            {
                TimeSpan left_time = m_limit_time - m_timer.GetElapsed();
                if (left_time.TotalSeconds < 0)
                {
                    left_time = new TimeSpan(0);
                }
                eTimePanelText.text = ((left_time.Days > 0) ? string.Format(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN2"), left_time.Days) : string.Format(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN3"), left_time.Hours, left_time.Minutes, left_time.Seconds));
            }

        }

        /// <summary>
        /// Fills the whole screen from data cached on eGuildEvent.mMessanger and GameStateManager;
        /// a missing result falls back to zeros so the label is still written. Called from
        /// proc_idle's INIT phase, so it runs on enable and after each return to IDLE.
        /// </summary>
        public void Init()
        {
            // A missing current schedule id becomes 0, which is then used for the schedule lookup,
            // the day number and the limit time.
            int schedule_id = eGuildEvent.mMessanger.mCurrentGuildCupScheduleId.HasValue ? eGuildEvent.mMessanger.mCurrentGuildCupScheduleId.Value : 0;
            eGuildEvent.mMessanger.GetGuildCupDay(schedule_id);

            GuildCupSchedulesData schedule = GuildCupSchedulesDataManager.Get(schedule_id);
            
            UserData user = GameStateManager.mUserData.mValue;
            Guild guild = eGuildEvent.mMessanger.mGuild;
            // Guild header fields and the nationality image are only written when a guild is
            // cached; otherwise they keep their previous contents.
            if (guild != null)
            {
                GuildItemsData emblem = GuildItemsDataManager.Get(guild.guild_emblem_guild_item_id);
                if (emblem != null)
                {
                    eEmblemImage.texture = emblem.LoadImage();
                }
                if (user != null)
                {
                    GameCommonManager.SetNationalityImage(eNationalityImage.gameObject, user.nationality_id.Value);
                }
                eGuildNameText.text = guild.guild_name;
                eClubNameText.text = guild.master_club_name;
                eChatNameText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_CHATNAME"), guild.master_short_club_name);
            }
            // Participants are shown against the guild's member count, and the ranking gets its
            // suffix from GetRankEndString.
            GuildCupResult result = eGuildEvent.mMessanger.mCurrentGuildCupResult;
            if (result != null)
            {
                int participants = result.participants.HasValue ? result.participants.Value : 0;
                eUserNumText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_PARTICIPATION2"), participants.ToString(), (guild != null ? guild.guild_member_count : 0).ToString());
                int ranking = result.guild_ranking.HasValue ? result.guild_ranking.Value : 0;
                eRankingText.text = ranking.ToString() + GameCommonManager.GetRankEndString(ranking);
                int point = result.total_guild_get_point.HasValue ? result.total_guild_get_point.Value : 0;
                ePointText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_GUILDCUPPOINT"), point.ToString());
            }
            else
            {
                int participants = 0;
                eUserNumText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_PARTICIPATION2"), participants.ToString(), (guild != null ? guild.guild_member_count : 0).ToString());
                int ranking = 0;
                eRankingText.text = ranking.ToString() + GameCommonManager.GetRankEndString(ranking);
                int point = 0;
                ePointText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_GUILDCUPPOINT"), point.ToString());
            }
            // The user's rank inside the guild; 0 when no member record is cached.
            GuildCupMember members = eGuildEvent.mMessanger.mMineGuildCupMember;
            if (members != null)
            {
                int ranking = members.in_guild_ranking.HasValue ? members.in_guild_ranking.Value : 0;
                eRankScoreText.text = ranking.ToString() + GameCommonManager.GetRankEndString(ranking);
            }
            else
            {
                int ranking = 0;
                eRankScoreText.text = ranking.ToString() + GameCommonManager.GetRankEndString(ranking);
            }
            // The reset-disabled cover is shown by default; scoretext_set hides it only when the
            // day's tenth game point exists.
            eBtnResetDisable.gameObject.SetActive(true);
            UserGuildCupResult mGuildCupResult = eGuildEvent.mMessanger.mCurrentUserGuildCupResult;
            if (mGuildCupResult != null)
            {
                int week_max_point = mGuildCupResult.week_max_point.HasValue ? mGuildCupResult.week_max_point.Value : 0;
                int week_max_get_day = mGuildCupResult.week_max_get_day.HasValue ? mGuildCupResult.week_max_get_day.Value : 0;
                eBestScoreText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE5"), week_max_point.ToString(), week_max_get_day.ToString());

                int point = 0;
                // The current day number selects which day's points feed the total and the score
                // rows; a value outside _1 to _7 matches no case and leaves those labels as they
                // were.
                int day = eGuildEvent.mMessanger.GetGuildCupDay(schedule_id);
                switch ((GuildCupSchedulesData.DAY)day)
                {
                    case GuildCupSchedulesData.DAY._1:
                        // The daily total comes from GetTotalDailyGetPoint over that day's
                        // per-game points, while scoretext_set also receives the day's separate
                        // total_point value for the title.
                        point = eGuildEvent.mMessanger.GetTotalDailyGetPoint(mGuildCupResult.day_1_get_points);
                        eTotalScoreText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), point.ToString());
                        scoretext_set(mGuildCupResult.day_1_get_points, mGuildCupResult.day_1_total_point);
                        break;
                    case GuildCupSchedulesData.DAY._2:
                        point = eGuildEvent.mMessanger.GetTotalDailyGetPoint(mGuildCupResult.day_2_get_points);
                        eTotalScoreText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), point.ToString());
                        scoretext_set(mGuildCupResult.day_2_get_points, mGuildCupResult.day_2_total_point);
                        break;
                    case GuildCupSchedulesData.DAY._3:
                        point = eGuildEvent.mMessanger.GetTotalDailyGetPoint(mGuildCupResult.day_3_get_points);
                        eTotalScoreText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), point.ToString());
                        scoretext_set(mGuildCupResult.day_3_get_points, mGuildCupResult.day_3_total_point);
                        break;
                    case GuildCupSchedulesData.DAY._4:
                        point = eGuildEvent.mMessanger.GetTotalDailyGetPoint(mGuildCupResult.day_4_get_points);
                        eTotalScoreText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), point.ToString());
                        scoretext_set(mGuildCupResult.day_4_get_points, mGuildCupResult.day_4_total_point);
                        break;
                    case GuildCupSchedulesData.DAY._5:
                        point = eGuildEvent.mMessanger.GetTotalDailyGetPoint(mGuildCupResult.day_5_get_points);
                        eTotalScoreText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), point.ToString());
                        scoretext_set(mGuildCupResult.day_5_get_points, mGuildCupResult.day_5_total_point);
                        break;
                    case GuildCupSchedulesData.DAY._6:
                        point = eGuildEvent.mMessanger.GetTotalDailyGetPoint(mGuildCupResult.day_6_get_points);
                        eTotalScoreText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), point.ToString());
                        scoretext_set(mGuildCupResult.day_6_get_points, mGuildCupResult.day_6_total_point);
                        break;
                    case GuildCupSchedulesData.DAY._7:
                        point = eGuildEvent.mMessanger.GetTotalDailyGetPoint(mGuildCupResult.day_7_get_points);
                        eTotalScoreText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), point.ToString());
                        scoretext_set(mGuildCupResult.day_7_get_points, mGuildCupResult.day_7_total_point);
                        break;
                }

            }
            else
            {
                // Without a user result every score label shows 0 and the rows show the
                // placeholder text.
                int week_max_point = 0;
                int week_max_get_day = 0;
                eBestScoreText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE5"), week_max_point.ToString(), week_max_get_day.ToString());

                int point = 0;
                eTotalScoreText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), point.ToString());
                scoretext_set(null, null);
            }
            // The award button and hint texts are cleared first, so they stay hidden and empty
            // when no next award exists.
            eBtnAward.gameObject.SetActive(false);
            eNextAwardText.text = string.Empty;
            eNeedPointText.text = string.Empty;
            // A missing weekly total is passed as null, which makes get_next_award return the
            // first non-null listed award.
            GuildWeekTotalPointItemData nextData = get_next_award(schedule, mGuildCupResult != null ? mGuildCupResult.week_total_point : null);
            if (nextData != null)
            {
                eBtnAward.gameObject.SetActive(true);
                // Each target type looks up its own data for the name; an unknown type or a failed
                // lookup leaves eNextAwardText empty while the button is still shown.
                switch ((TARGET_TYPE)nextData.target_type)
                {
                    case TARGET_TYPE.FOOTBALLER:
                        {
                            // A footballer award builds a temporary OwnedFootballerData from
                            // target_value, sets it up with cnt, then shows its name and level.
                            OwnedFootballerData data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, nextData.target_value);
                            data.SetupMyTeam(nextData.cnt);
                            if (data != null)
                            {
                                eNextAwardText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_NEXTTOTALPOINT"), data.commonData.name, data.level.ToString());
                            }
                        }
                        break;
                    case TARGET_TYPE.ITEM:
                        {
                            ItemData item = ItemDataManager.Get(nextData.target_value);
                            if (item != null)
                            {
                                // Items show the item name with cnt as the quantity.
                                eNextAwardText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_NEXTTOTALPOINT"), item.name, nextData.cnt.ToString());
                            }
                        }
                        break;
                    case TARGET_TYPE.STATUS_FOOTBALLER:
                        {
                            // Here target_value is a MaxFootballerData id; the displayed
                            // footballer comes from its pc_footballer_id.
                            MaxFootballerData max_footballer = MaxFootballerDataManager.Get(nextData.target_value);
                            if (max_footballer != null)
                            {
                                OwnedFootballerData data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, max_footballer.pc_footballer_id);
                                data.SetupMaxFootballer(max_footballer);
                                if (data != null)
                                {
                                    eNextAwardText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_NEXTTOTALPOINT"), data.commonData.name, data.level.ToString());
                                }
                            }
                        }
                        break;
                }

                // Points still needed are the threshold minus the current weekly total, or minus 0
                // if that is absent. Example: a threshold of 600 with 350 earned shows 250.
                int point = nextData.week_total_point - (mGuildCupResult != null && mGuildCupResult.week_total_point.HasValue ? mGuildCupResult.week_total_point.Value : 0);
                eNeedPointText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_NEXTTOTALPOINT2"), point.ToString());
            }
            // The countdown only runs when the schedule exists: a fresh stopwatch starts here, and
            // the text is set once now so it is filled before the next Update.
            if( schedule != null )
            {
                eTimePanelImage.gameObject.SetActive(true);
                m_limit_time = eGuildEvent.mMessanger.GetLimitTime(schedule_id, false);
                m_timer = new StopWatchTimer();
                m_timer.Start();
                eTimePanelText.text = ((m_limit_time.Days > 0) ? string.Format(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN2"), m_limit_time.Days) : string.Format(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN3"), m_limit_time.Hours, m_limit_time.Minutes, m_limit_time.Seconds));
            }
            else
            {
                eTimePanelImage.gameObject.SetActive(false);
            }

            if (user != null)
            {
                // Ticket count is the user's guild_point shown against the MAX_GUILD_POINT
                // constant.
                eTicketNumText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TICKETNUM2"), user.guild_point.ToString(), GameConstantDataManager.Get("MAX_GUILD_POINT").intValue);
            }
        }

        /// <summary>
        /// Click handlers only record m_next_state; Update carries out the change once the current
        /// state reaches TERM.
        /// </summary>
        public void ClickReset()
        {
            m_next_state = STATE.RESET;
            Sound.PlayDecideSE();
        }

        /// <summary>
        /// Award, lobby and next-game clicks are forwarded to the owning GuildEventScene without
        /// touching this state machine.
        /// </summary>
        public void ClickAward()
        {
            eGuildEvent.ClickAward();
        }

        public void ClickLobby()
        {
            eGuildEvent.ClickLobby();
        }

        /// <summary>
        /// Starts loading the RentalPlayer scene before the state change, so proc_helper's INIT can
        /// wait for IsLoaded.
        /// </summary>
        public void ClickHelper()
        {
            RentalPlayer.SceneLoad();
            m_next_state = STATE.HELPER;

            Sound.PlayDecideSE();
        }

        /// <summary>
        /// Same flow as ClickHelper, but proc_dispatcher opens the GUILD window.
        /// </summary>
        public void ClickDispatcher()
        {
            RentalPlayer.SceneLoad();
            m_next_state = STATE.DISPATCHER;

            Sound.PlayDecideSE();
        }

        public void ClickNextGame()
        {
            eGuildEvent.ClickNextGame();
        }

        /// <summary>
        /// IDLE's only work is calling Init on entry; MAIN then waits for a click to request a new
        /// state.
        /// </summary>
        void proc_idle()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        Init();
                        m_internal_state = INTERNAL_STATE.MAIN;
                    }
                    break;
                case INTERNAL_STATE.MAIN:
                    {
                    }
                    break;
                case INTERNAL_STATE.TERM:
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// INIT polls each frame until the RentalPlayer scene has loaded, then activates and
        /// initialises it with the HELPER window unless it is already active. MAIN watches for the
        /// scene to become inactive and then requests IDLE, which re-runs Init.
        /// </summary>
        void proc_helper()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        if (RentalPlayer.IsLoaded() == false)
                        {
                            // This break leaves the switch with m_internal_state still INIT, so
                            // the check repeats next frame.
                            break;
                        }
                        if (RentalPlayer.IsActive() == false)
                        {
                            RentalPlayer.SceneSetActive(true);
                            RentalPlayer.GetScene().Init(RentalPlayer.WINDOW.HELPER, true);
                        }
                        m_internal_state = INTERNAL_STATE.MAIN;
                    }
                    break;
                case INTERNAL_STATE.MAIN:
                    {
                        if (RentalPlayer.IsActive() == false)
                        {
                            m_next_state = STATE.IDLE;
                        }
                    }
                    break;
                case INTERNAL_STATE.TERM:
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// Mirrors proc_helper, but opens RentalPlayer.WINDOW.GUILD.
        /// </summary>
        void proc_dispatcher()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        if (RentalPlayer.IsLoaded() == false)
                        {
                            break;
                        }
                        if (RentalPlayer.IsActive() == false)
                        {
                            RentalPlayer.SceneSetActive(true);
                            RentalPlayer.GetScene().Init(RentalPlayer.WINDOW.GUILD, true);
                        }
                        m_internal_state = INTERNAL_STATE.MAIN;
                    }
                    break;
                case INTERNAL_STATE.MAIN:
                    {
                        if (RentalPlayer.IsActive() == false)
                        {
                            m_next_state = STATE.IDLE;
                        }
                    }
                    break;
                case INTERNAL_STATE.TERM:
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// INIT sends the rematch request once; MAIN then reads mStatusCode, which Update only
        /// allows in a frame where the messenger is not connecting.
        /// </summary>
        void proc_reset()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        eGuildEvent.mMessanger.UseRematchGuildCup();
                        m_internal_state = INTERNAL_STATE.MAIN;
                    }
                    break;
                case INTERNAL_STATE.MAIN:
                    {
                        // Any code other than SUCCESS moves to RESET_FAILURE, which shows the failure dialog.
                        if (eGuildEvent.mMessanger.mStatusCode == global::Network.StatusCode.SUCCESS)
                        {
                            m_next_state = STATE.RESET_SUCCESS;
                        }
                        else
                        {
                            m_next_state = STATE.RESET_FAILURE;
                        }
                    }
                    break;
                case INTERNAL_STATE.TERM:
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows an Ok dialog and waits; only a result equal to BaseDialog.Result.Ok returns to
        /// IDLE, which re-runs Init and refreshes the scores.
        /// </summary>
        void proc_reset_success()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        m_dialog_result = -1;
                        DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN2"), "???", "???"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true, null, false);
                        m_internal_state = INTERNAL_STATE.MAIN;
                    }
                    break;
                case INTERNAL_STATE.MAIN:
                    {
                        if (m_dialog_result == (int)BaseDialog.Result.Ok)
                        {
                            m_next_state = STATE.IDLE;
                        }
                    }
                    break;
                case INTERNAL_STATE.TERM:
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// Same waiting pattern as proc_reset_success, with the failure message.
        /// </summary>
        void proc_reset_failure()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        m_dialog_result = -1;
                        DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN4"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true, null, false);
                        m_internal_state = INTERNAL_STATE.MAIN;
                    }
                    break;
                case INTERNAL_STATE.MAIN:
                    {
                        if (m_dialog_result == (int)BaseDialog.Result.Ok)
                        {
                            m_next_state = STATE.IDLE;
                        }
                    }
                    break;
                case INTERNAL_STATE.TERM:
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the title and score rows for one day. Every row and the title first get the
        /// MSG_COMMON_T_GAMEPOINT4 placeholder. When points exist, the title gets total (0 if null)
        /// and rows 0 to 9 each show their game's point or the placeholder. Because rows are
        /// indexed up to 9 when points is non-null, eScoreText needs at least ten entries.
        /// </summary>
        void scoretext_set(DailyGetPoint points, int? total)
        {
            eScoreTitleText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TODAYPOINT"), TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4"));
            for (int i = 0; i < eScoreText.Length; i++)
            {
                eScoreText[i].text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            }

            if (points != null)
            {
                int total_point = 0;
                if (total != null)
                {
                    total_point = total.Value;
                }
                eScoreTitleText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TODAYPOINT"), total_point.ToString());
                // total_point is reused as a scratch value but only printed when that game's point
                // is non-null, so each row shows its own game's value. Example: 1st = 120 and 2nd
                // null gives "120" in the first row, then the placeholder in the second.
                if (points.get_point_1st != null)
                {
                    total_point = points.get_point_1st.Value;
                }
                eScoreText[0].text = (points.get_point_1st != null) ? total_point.ToString() : TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                if (points.get_point_2nd != null)
                {
                    total_point = points.get_point_2nd.Value;
                }
                eScoreText[1].text = (points.get_point_2nd != null) ? total_point.ToString() : TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                if (points.get_point_3rd != null)
                {
                    total_point = points.get_point_3rd.Value;
                }
                eScoreText[2].text = (points.get_point_3rd != null) ? total_point.ToString() : TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                if (points.get_point_4th != null)
                {
                    total_point = points.get_point_4th.Value;
                }
                eScoreText[3].text = (points.get_point_4th != null) ? total_point.ToString() : TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                if (points.get_point_5th != null)
                {
                    total_point = points.get_point_5th.Value;
                }
                eScoreText[4].text = (points.get_point_5th != null) ? total_point.ToString() : TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                if (points.get_point_6th != null)
                {
                    total_point = points.get_point_6th.Value;
                }
                eScoreText[5].text = (points.get_point_6th != null) ? total_point.ToString() : TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                if (points.get_point_7th != null)
                {
                    total_point = points.get_point_7th.Value;
                }
                eScoreText[6].text = (points.get_point_7th != null) ? total_point.ToString() : TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                if (points.get_point_8th != null)
                {
                    total_point = points.get_point_8th.Value;
                }
                eScoreText[7].text = (points.get_point_8th != null) ? total_point.ToString() : TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                if (points.get_point_9th != null)
                {
                    total_point = points.get_point_9th.Value;
                }
                eScoreText[8].text = (points.get_point_9th != null) ? total_point.ToString() : TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                if (points.get_point_10th != null)
                {
                    total_point = points.get_point_10th.Value;
                }
                eScoreText[9].text = (points.get_point_10th != null) ? total_point.ToString() : TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                // Reset is enabled only once the tenth game's point is recorded.
                if (points.get_point_10th != null)
                {
                    eBtnResetDisable.gameObject.SetActive(false);
                }
            }
            else
            {
                int total_point = 0;
                eScoreTitleText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_TODAYPOINT"), total_point.ToString());
            }
        }

        /// <summary>
        /// Returns the first non-null award, in list order, whose week_total_point threshold is
        /// above the current weekly total; a null total matches the first non-null entry. Returns
        /// null when the schedule or list is missing or every threshold is reached. Example:
        /// thresholds 100, 300, 600 with 350 earned return the 600 entry. The result follows list
        /// order, not the smallest threshold.
        /// </summary>
        GuildWeekTotalPointItemData get_next_award(GuildCupSchedulesData schedule , int? week_total_point)
        {
            if (schedule != null)
            {
                if (schedule.mWeekTotalPointAwardItems != null)
                {
                    if (schedule.mWeekTotalPointAwardItems.Count > 0)
                    {
                        for (int i = 0; i < schedule.mWeekTotalPointAwardItems.Count; i++)
                        {
                            if (schedule.mWeekTotalPointAwardItems[i] != null)
                            {
                                if (week_total_point == null || week_total_point.Value < schedule.mWeekTotalPointAwardItems[i].week_total_point)
                                {
                                    return schedule.mWeekTotalPointAwardItems[i];
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the fixed labels from localized text keys; called from OnEnable before Init fills
        /// in the values.
        /// </summary>
        void localize()
        {
            eBestText.text = TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE2");
            eBestColonText.text = TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE2");
            eRankText.text = TextDataManager.Change("MSG_GUILDCUP_T_GUILDMEMBERRANK3");
            eRankColon.text = TextDataManager.Change("MSG_GUILDCUP_T_GUILDMEMBERRANK3");
            eTotalText.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT");
            eTotalCoron.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT");
            eBtnResetText.text = TextDataManager.Change("MSG_GUILDCUP_B_RESET");
            eBtnAwardText.text = TextDataManager.Change("MSG_COMMON_B_REWARDLIST");
            eBtnLobbyText.text = TextDataManager.Change("MSG_COMMON_B_GUILDLOBBY");
            eBtnHelpText.text = TextDataManager.Change("MSG_COMMON_B_UNIONPLAYER");
            eBtnDispatchText.text = TextDataManager.Change("MSG_COMMON_B_DISPATCHPLAYERSETTING");
            eTicketText.text = TextDataManager.Change("MSG_GUILDCUP_T_TICKETNUM");
            eBtnGetReadyText.text = TextDataManager.Change("MSG_COMMON_B_NEXTGAME");
        }

        /// <summary>
        /// Static dialog callback passed to DialogManager; it stores the button result for the
        /// waiting proc_ MAIN phase. Because it is static, the stored result is shared by all
        /// instances.
        /// </summary>
        public static void CallBackDialogCommon(Dialog _dialog, int _result)
        {
            m_dialog_result = _result;
        }

        /// <summary>
        /// Screen modes, each dispatched by Update to its own proc_ method.
        /// </summary>
        enum STATE
        {
            IDLE,
            HELPER,
            DISPATCHER,
            RESET,
            RESET_SUCCESS,
            RESET_FAILURE,

            NUM
        }

        /// <summary>
        /// Phases within a STATE: INIT runs setup once, MAIN repeats each frame until a new state
        /// is requested, and TERM runs for one frame before the switch.
        /// </summary>
        enum INTERNAL_STATE
        {
            INIT,
            MAIN,
            TERM,

            NUM
        }
    }
}
