/*
 * Shows a guild cup matchup between the user's team and the current opponent, with a
 * level-difference bonus, a countdown, and buttons to accept the match or spend guild points for
 * another opponent. A state machine in Update drives it. Each STATE has a proc method that steps
 * through the INTERNAL_STATE phases INIT, MAIN and TERM, and a requested state change only takes
 * effect after the current proc has run once with TERM. IDLE calls Init to fill both panels.
 * CHANGE sends the opponent-change request and reads its status code. CHANGE_NOTICE shows the
 * guild points before and after in a dialog, then returns to IDLE, which refills the screen.
 * Dialog results come back through the static callback.
 */
namespace GuildCup
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class GuildMatching : MonoBehaviour
    {
        public GuildEventScene eGuildEvent;
        public Camera eMainCamera;
        public Camera eFrontCamera;
        public GuildMatchingPanel eLeftPanel;
        public GuildMatchingPanel eRightPanel;
        public Image eBonusPanel;
        public Text eBonusText;
        public Image eMessagePanel;
        public Text eTimeLimitText;
        public Button eBtnChange;
        public Image eBtnChangeCostImage;
        public Button eBtnOk;
        public Text eLeftTitleText;
        public Text eRightTitleText;
        public Text eMessageText;
        public Text eBtnChangeText;
        public Text eBtnChangeCostText;
        public Text eBtnOkText;
        /// <summary>
        /// The state being run; Update moves it to m_next_state after the current state's TERM
        /// phase.
        /// </summary>
        private GuildMatching.STATE m_now_state;
        /// <summary>
        /// The requested state. ClickChange and the proc methods set it.
        /// </summary>
        private GuildMatching.STATE m_next_state;
        /// <summary>
        /// The state left last. proc_idle reads it to fade back in after the notice.
        /// </summary>
        private GuildMatching.STATE m_prev_state;
        /// <summary>
        /// The phase within m_now_state; it restarts at INIT on every state switch.
        /// </summary>
        private GuildMatching.INTERNAL_STATE m_internal_state;
        private StopWatchTimer m_timer;
        private TimeSpan m_limit_time = new TimeSpan(0L);
        /// <summary>
        /// Guild points saved just before the change request, shown in the notice as the "before"
        /// value.
        /// </summary>
        private int m_before_guild_point;
        /// <summary>
        /// Static, so the static dialog callback can write it. Set to -1 while the notice waits,
        /// and proc_change_notice treats 0 as closed.
        /// </summary>
        private static int m_dialog_result;

        public static void CallBackDialogCommon(Dialog _dialog, int _result)
        {
            m_dialog_result = _result;
        }

        /// <summary>
        /// Only records the request; Update acts on it once the idle phase reaches MAIN.
        /// </summary>
        public void ClickChange()
        {
            this.m_next_state = STATE.CHANGE;
            Sound.PlayDecideSE();
        }

        public void ClickOk()
        {
            this.eGuildEvent.GoToMatch();
            Sound.PlayDecideSE();
        }

        public GuildMatching() { }

        /// <summary>
        /// Builds the roster from team 1 in order: field players, then the goalkeeper, then
        /// substitutes. Zero keys and lookups that return null are skipped. Without team data it
        /// returns before touching any widget.
        /// </summary>
        public void Init()
        {
            UserData user = GameStateManager.mUserData.mValue;
            TeamData teamData = GameStateManager.GetTeamData(1);
            if (teamData == null)
            {
                return;
            }
            OwnedFootballerData footballer;
            long key = 0L;
            List<OwnedFootballerData> footballerDatas = new List<OwnedFootballerData>();
            for (int i = 0; i < teamData.fieldPlayers.Length; i++)
            {
                key = teamData.fieldPlayers[i];
                if (key != 0L)
                {
                    footballer = GameStateManager.mOwnedFootballerData.mValue[key];
                    if (footballer != null)
                    {
                        footballerDatas.Add(footballer);
                    }
                }
            }
            key = teamData.goalKeeper;
            if (key != 0L)
            {
                footballer = GameStateManager.mOwnedFootballerData.mValue[key];
                if (footballer != null)
                {
                    footballerDatas.Add(footballer);
                }
            }
            for (int j = 0; j < teamData.subPlayers.Length; j++)
            {
                key = teamData.subPlayers[j];
                if (key != 0L)
                {
                    footballer = GameStateManager.mOwnedFootballerData.mValue[key];
                    if (footballer != null)
                    {
                        footballerDatas.Add(footballer);
                    }
                }
            }
            // Schedule id 0 is used when the messenger holds no current schedule.
            int scheduleId = (this.eGuildEvent.mMessanger.mCurrentGuildCupScheduleId != null) ? this.eGuildEvent.mMessanger.mCurrentGuildCupScheduleId.Value : 0;
            int? guildRanking = null;
            int? todayPoint = null;
            int? weekMaxPoint = null;
            int? weekTotalPoint = null;
            if (this.eGuildEvent.mMessanger.mCurrentGuildCupResult != null)
            {
                guildRanking = this.eGuildEvent.mMessanger.mCurrentGuildCupResult.guild_ranking;
            }
            if (this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult != null)
            {
                // Today's points come from the day field that matches the cup day; for day 3 that
                // is day_3_total_point. A null field gives 0, and a day outside 1 to 7 leaves
                // todayPoint null.
                switch (this.eGuildEvent.mMessanger.GetGuildCupDay(scheduleId))
                {
                    case 1:
                        todayPoint = this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_1_total_point.GetValueOrDefault();
                        break;

                    case 2:
                        todayPoint = this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_2_total_point.GetValueOrDefault();
                        break;

                    case 3:
                        todayPoint = this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_3_total_point.GetValueOrDefault();
                        break;

                    case 4:
                        todayPoint = this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_4_total_point.GetValueOrDefault();
                        break;

                    case 5:
                        todayPoint = this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_5_total_point.GetValueOrDefault();
                        break;

                    case 6:
                        todayPoint = this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_6_total_point.GetValueOrDefault();
                        break;

                    case 7:
                        todayPoint = this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_7_total_point.GetValueOrDefault();
                        break;
                }
                weekMaxPoint = this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.week_max_point;
                weekTotalPoint = this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.week_total_point;
            }
            // The left panel shows the user's own side; the right panel shows the opponent data
            // held by the messenger.
            this.eLeftPanel.Init(user, teamData, footballerDatas.ToArray(), guildRanking, todayPoint, weekMaxPoint, weekTotalPoint);
            this.eRightPanel.Init(this.eGuildEvent.mMessanger.mOpponent, this.eGuildEvent.mMessanger.mOpponentGuildRanking, this.eGuildEvent.mMessanger.mOpponentTodayPoint, this.eGuildEvent.mMessanger.mOpponentWeekMaxPoint, this.eGuildEvent.mMessanger.mOpponentWeekTotalPoint);
            this.level_difference_bonus(user, this.eGuildEvent.mMessanger.mOpponent);
            this.eMessagePanel.gameObject.SetActive(true);
            this.eGuildEvent.mMessanger.GetGuildCupDay(scheduleId);
            GuildCupSchedulesData schedule = GuildCupSchedulesDataManager.Get(scheduleId);
            // The countdown timer is started only when the schedule exists; otherwise the time
            // text is hidden.
            if (schedule != null)
            {
                this.eTimeLimitText.gameObject.SetActive(true);
                this.m_limit_time = this.eGuildEvent.mMessanger.GetLimitTime(scheduleId, false);
                this.m_timer = new StopWatchTimer();
                this.m_timer.Start();
                // Under a day the remnant format gets hours, minutes and seconds; from one day on the
                // day countdown format gets only the day count.
                this.eTimeLimitText.text = (this.m_limit_time.Days <= 0) ? string.Format(TextDataManager.Change("MSG_COMMON_T_REMNANT"), this.m_limit_time.Hours, this.m_limit_time.Minutes, this.m_limit_time.Seconds) : string.Format(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN2"), this.m_limit_time.Days);
            }
            else
            {
                this.eTimeLimitText.gameObject.SetActive(false);
            }
            // The change button appears only if the user's guild points cover the change cost;
            // with a cost of 100, 150 points show it and 80 hide it.
            if ((user != null) && (user.guild_point >= GameConstantDataManager.Get("GUILD_CUP_CHANGE_COST").intValue))
            {
                this.eBtnChange.gameObject.SetActive(true);
            }
            else
            {
                this.eBtnChange.gameObject.SetActive(false);
            }
            int intValue = GameConstantDataManager.Get("GUILD_CUP_CHANGE_COST").intValue;
            this.eBtnChangeCostText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_B_ENEMYCHANGE2"), intValue.ToString(), user.guild_point.ToString());
            this.eBtnOk.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the bonus panel, then shows it only when the opponent's user level is above the
        /// user's. The bonus is the level gap, capped at the max constant, divided by the unit and
        /// rounded up by counting steps. Example: gap 12, unit 5, max 20 steps 12, 7, 2 and gives
        /// 3; gap 25 is capped to 20 and gives 4. The step loop ends only with a positive unit.
        /// </summary>
        private void level_difference_bonus(UserData user, Opponent opponent)
        {
            this.eBonusPanel.gameObject.SetActive(false);
            if (((user != null) && (opponent != null)) && ((opponent.other_user != null) && (user.level < opponent.other_user.level)))
            {
                this.eBonusPanel.gameObject.SetActive(true);
                int levelDiff = opponent.other_user.level - user.level;
                int unit = GameConstantDataManager.Get("GUILD_CUP_MATCH_LEVEL_DIFF_UNIT").intValue;
                int max = GameConstantDataManager.Get("GUILD_CUP_MATCH_LEVEL_DIFF_MAX").intValue;
                if (levelDiff >= max)
                {
                    levelDiff = max;
                }
                int bonus = 0;
                while (levelDiff > 0)
                {
                    levelDiff -= unit;
                    bonus++;
                }
                this.eBonusText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_LEVELBONUS"), bonus.ToString());
            }
        }

        private void localize()
        {
            this.eMessageText.text = TextDataManager.Change("MSG_GUILDCUP_T_ENEMYGUID");
            this.eBtnChangeText.text = TextDataManager.Change("MSG_GUILDCUP_B_ENEMYCHANGE");
            this.eBtnOkText.text = TextDataManager.Change("MSG_GUILDCUP_B_ENEMYFIX");
        }

        private void OnApplicationQuit()
        {
            UnityEngine.Object.Destroy(this);
        }

        private void OnEnable()
        {
            // Resetting to IDLE with phase INIT makes the first eligible Update run proc_idle's
            // INIT, which calls Init and fills the screen.
            this.m_now_state = STATE.IDLE;
            this.m_next_state = STATE.IDLE;
            this.m_prev_state = STATE.IDLE;
            this.m_internal_state = INTERNAL_STATE.INIT;
            this.eMainCamera.gameObject.SetActive(true);
            this.eFrontCamera.gameObject.SetActive(false);
            this.localize();
        }

        /// <summary>
        /// INIT saves the current points and sends the change request. Update then waits while the
        /// messenger is connecting. In MAIN, status 0 leads to the notice and any other status goes
        /// back to IDLE, which rebuilds the screen.
        /// </summary>
        private void proc_change()
        {
            switch (this.m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    this.m_before_guild_point = GameStateManager.mUserData.mValue.guild_point;
                    this.eGuildEvent.mMessanger.ChangeGuildCupMatchOpponent();
                    this.m_internal_state = INTERNAL_STATE.MAIN;
                    break;

                case INTERNAL_STATE.MAIN:
                    if (this.eGuildEvent.mMessanger.mStatusCode == 0)
                    {
                        this.m_next_state = STATE.CHANGE_NOTICE;
                    }
                    else
                    {
                        this.m_next_state = STATE.IDLE;
                    }
                    break;

                case INTERNAL_STATE.TERM:
                    break;
            }
        }

        /// <summary>
        /// INIT clears the stored result and opens an OK dialog with the points before and after
        /// the change. MAIN waits for result 0 before asking for IDLE, and TERM starts a 0.25 s
        /// fade-out.
        /// </summary>
        private void proc_change_notice()
        {
            switch (this.m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    m_dialog_result = -1;
                    DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPKICKOFFBEFORE1"), this.m_before_guild_point.ToString(), GameStateManager.mUserData.mValue.guild_point.ToString()), BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon), true, null, false);
                    this.m_internal_state = INTERNAL_STATE.MAIN;
                    break;

                case INTERNAL_STATE.MAIN:
                    if (m_dialog_result == 0)
                    {
                        this.m_next_state = STATE.IDLE;
                    }
                    break;

                case INTERNAL_STATE.TERM:
                    Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
                    break;
            }
        }

        private void proc_idle()
        {
            switch (this.m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    // The fade-in pairs with the fade-out that the notice's TERM phase started.
                    // Update is paused during that fade, so this runs only after it ends.
                    if (this.m_prev_state == STATE.CHANGE_NOTICE)
                    {
                        Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
                    }
                    this.Init();
                    this.m_internal_state = INTERNAL_STATE.MAIN;
                    break;

                case INTERNAL_STATE.MAIN:
                    break;

                case INTERNAL_STATE.TERM:
                    break;
            }
        }

        private void Update()
        {
            // All state work and the countdown pause while a fade runs or the messenger is
            // connecting.
            if (!Fader.Instance.IsFade() && !this.eGuildEvent.mMessanger.IsConnect())
            {
                // A pending change turns MAIN into TERM before the proc runs, so the old state
                // gets exactly one TERM call; a change asked for during INIT waits until MAIN.
                if ((this.m_now_state != this.m_next_state) && (this.m_internal_state == INTERNAL_STATE.MAIN))
                {
                    this.m_internal_state = INTERNAL_STATE.TERM;
                }
                switch (this.m_now_state)
                {
                    case STATE.IDLE:
                        this.proc_idle();
                        break;

                    case STATE.CHANGE:
                        this.proc_change();
                        break;

                    case STATE.CHANGE_NOTICE:
                        this.proc_change_notice();
                        break;
                }
                // Example after ClickChange: frame 1 runs idle's TERM and switches to CHANGE;
                // frame 2 sends the request; after the connection ends, frame 3 sees status 0 and
                // asks for CHANGE_NOTICE; frame 4 runs TERM and switches again.
                if ((this.m_now_state != this.m_next_state) && (this.m_internal_state == INTERNAL_STATE.TERM))
                {
                    this.m_prev_state = this.m_now_state;
                    this.m_now_state = this.m_next_state;
                    this.m_internal_state = INTERNAL_STATE.INIT;
                }
                // The remaining time is clamped at zero, and it freezes during fades and requests
                // because of the gate above.
                if (this.m_timer != null)
                {
                    TimeSpan span = this.m_limit_time - this.m_timer.GetElapsed();
                    if (span.TotalSeconds < 0.0)
                    {
                        span = new TimeSpan(0L);
                    }
                    this.eTimeLimitText.text = (span.Days <= 0) ? string.Format(TextDataManager.Change("MSG_COMMON_T_REMNANT"), span.Hours, span.Minutes, span.Seconds) : string.Format(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN2"), span.Days);
                }
            }
        }

        /// <summary>
        /// The phases each state passes through; NUM is not used as a phase.
        /// </summary>
        private enum INTERNAL_STATE
        {
            INIT,
            MAIN,
            TERM,
            NUM
        }

        private enum STATE
        {
            IDLE,
            CHANGE,
            CHANGE_NOTICE,
            NUM
        }
    }
}
