/*
 * Runs the guild cup ranking screen as a two-level state machine driven from Update. The outer
 * state picks the view (idle, loading, guild list, club list, personal score), and the inner phase
 * runs INIT once on entry, MAIN every frame and TERM once on exit. Click handlers and the loading
 * step only set the next state; Update later turns MAIN into TERM, lets the handler clean up, then
 * switches. OnEnable must run first: it hides the panels and queues the loading state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuildCup
{
    public class GuildCupRanking : MonoBehaviour
    {
        /// <summary>
        /// Phase within the current screen state; every proc_ method switches on it, and only
        /// OnEnable, Update and the INIT branches change it.
        /// </summary>
        enum INTERNAL_STATE
        {
            INIT,
            MAIN,
            TERM,
            NUM
        }

        enum STATE
        {
            IDLE,
            INIT,
            GUILD_RANKING,
            CLUB_RANKING,
            PERSONAL,
            NUM,
        }

        public GuildEventScene eGuildEvent;     // ギルド親シーン.

        public Camera eMainCamera;              // 通常カメラ.
        public Camera eFrontCamera;             // 最前面カメラ.

        public RankingListGuild eRankingListGuild;  // ギルド順位.
        public RankingListClub eRankingListClub;    // クラブ順位.
        public PersonalScore ePersonalScore;        // 記録.

        public ToggleGroup eToggleGroup;    // ボタンの切り替え.
        public Toggle eGuildToggle;         // ギルド順位ボタン.
        public Toggle eClubToggle;          // クラブ順位ボタン.
        public Toggle ePersonalToggle;      // マイリザルトボタン.

        // テキスト.
        public Text eTitleText;            // 標題テキスト.
        public Text eTelopText;            // テロップテキスト.
        public Text eBtnGuildText;         // ギルド順位ボタンテキスト.
        public Text eBtnClubText;          // クラブ順位ボタンテキスト.
        public Text eBtnPersonalText;      // マイリザルトボタンテキスト.

        /// <summary>
        /// m_next_state is written by the click handlers and proc_init, and takes effect only
        /// through Update.
        /// </summary>
        STATE m_now_state;      // 現在のステート.
        STATE m_next_state;     // 次のステート.
        INTERNAL_STATE m_internal_state;    //  内部ステート.

        /// <summary>
        /// アプリケーション終了.
        /// </summary>
        void OnApplicationQuit()
        {
            Destroy(this);
        }

        /// <summary>
        /// 初期化前処理.
        /// </summary>
        void OnEnable()
        {
            // カメラ初期化.
            eMainCamera.gameObject.SetActive(true);
            eFrontCamera.gameObject.SetActive(false);

            // 内部系.
            m_now_state = STATE.IDLE;
            m_next_state = STATE.IDLE;
            m_internal_state = INTERNAL_STATE.INIT;

            // パネル初期化.
            if (eRankingListGuild != null)
                eRankingListGuild.gameObject.SetActive(false);
            if (eRankingListClub != null)
                eRankingListClub.gameObject.SetActive(false);
            if (ePersonalScore != null)
                ePersonalScore.gameObject.SetActive(false);

            // ギルド順位.
            eGuildToggle.isOn = true;
            eClubToggle.isOn = false;
            ePersonalToggle.isOn = false;

            // 初期化.
            m_next_state = STATE.INIT;
        }

        // Update is called once per frame
        void Update()
        {
            // フェード中かネットワーク通信中は何もしない.
            if (Fader.Instance.IsFade() || eGuildEvent.mMessanger.IsConnect())
                return;

            // 内部状態を遷移させる.
            if (m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.MAIN)
                m_internal_state = INTERNAL_STATE.TERM;

            // それぞれの処理.
            switch (m_now_state)
            {
                case STATE.IDLE: proc_idle(); break;
                case STATE.INIT: proc_init(); break;
                case STATE.GUILD_RANKING: proc_guild_ranking(); break;
                case STATE.CLUB_RANKING: proc_club_ranking(); break;
                case STATE.PERSONAL: proc_personal(); break;
            }

            // ステートを遷移.
            if (m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.TERM)
            {
                m_now_state = m_next_state;
                m_internal_state = INTERNAL_STATE.INIT;
            }
        }

        /// <summary>
        /// ギルドランキングボタン.
        /// </summary>
        public void ClickGuildRank()
        {
            // Only records the target; if it equals the current state, Update sees no change and
            // the shown list is not reset.
            m_next_state = STATE.GUILD_RANKING;
            Sound.PlayDecideSE();
        }

        /// <summary>
        /// クラブランキングボタン.
        /// </summary>
        public void ClickClubRank()
        {
            m_next_state = STATE.CLUB_RANKING;
            Sound.PlayDecideSE();
        }

        /// <summary>
        /// 個人ランキングボタン.
        /// </summary>
        public void ClickPersonal()
        {
            m_next_state = STATE.PERSONAL;
            Sound.PlayDecideSE();
        }

        /// <summary>
        /// Idle only promotes INIT to MAIN; that step is what lets Update reach TERM and leave for
        /// the queued state.
        /// </summary>
        private void proc_idle()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    m_internal_state = INTERNAL_STATE.MAIN;
                    break;

                case INTERNAL_STATE.MAIN:
                    break;

                case INTERNAL_STATE.TERM:
                    break;
            }
        }

        private void proc_init()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    // Requests rankings for the current schedule, sending 0 when the id is null;
                    // the reply is awaited in MAIN.
                    eGuildEvent.mMessanger.GetGuildCupRanks(eGuildEvent.mMessanger.mCurrentGuildCupScheduleId ?? 0);
                    m_internal_state = INTERNAL_STATE.MAIN;
                    break;
                case INTERNAL_STATE.MAIN:
                    // Until the status code reads SUCCESS no next state is set, so the screen
                    // stays in loading.
                    if (eGuildEvent.mMessanger.mStatusCode == ServerDataDefine.STATUS_CODE.SUCCESS)
                        m_next_state = STATE.GUILD_RANKING;
                    break;
                case INTERNAL_STATE.TERM:
                    break;
            }
        }

        private void proc_guild_ranking()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    eRankingListGuild.gameObject.SetActive(true);
                    m_internal_state = INTERNAL_STATE.MAIN;
                    break;
                case INTERNAL_STATE.MAIN:
                    break;
                // On exit the list is hidden and Clear is called on it; the club view does the
                // same.
                case INTERNAL_STATE.TERM:
                    eRankingListGuild.gameObject.SetActive(false);
                    eRankingListGuild.Clear();
                    break;
            }
        }

        private void proc_club_ranking()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    eRankingListClub.gameObject.SetActive(true);
                    m_internal_state = INTERNAL_STATE.MAIN;
                    break;
                case INTERNAL_STATE.MAIN:
                    break;
                case INTERNAL_STATE.TERM:
                    eRankingListClub.gameObject.SetActive(false);
                    eRankingListClub.Clear();
                    break;
            }
        }

        private void proc_personal()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    ePersonalScore.gameObject.SetActive(true);
                    m_internal_state = INTERNAL_STATE.MAIN;
                    break;
                case INTERNAL_STATE.MAIN:
                    break;
                case INTERNAL_STATE.TERM:
                    // The personal panel is only hidden on exit; no Clear call is made.
                    ePersonalScore.gameObject.SetActive(false);
                    break;
            }
        }


        /// <summary>
        /// ローカライズ.
        /// </summary>
        private void localize()
        {
            // 標題.
            eTitleText.text = TextDataManager.Change("MSG_GUILDCUP_B_ORDERDETAILS");
            // A null schedule id falls back to 0 both for the day lookup and the schedule data
            // row.
            int scheduleId = eGuildEvent.mMessanger.mCurrentGuildCupScheduleId ?? 0;
            eGuildEvent.mMessanger.GetGuildCupDay(scheduleId);

            GuildCupSchedulesData scheduleData = DataBase.ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.Get(scheduleId);
            // When no schedule row matches, the telop text is left as it was.
            if (scheduleData != null)
            {
                eTelopText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_TELOPDEFAULT01"), scheduleData.name, eGuildEvent.mMessanger.GetGuildCupDay(scheduleId));
            }

            // ギルド / クラブ / 個人.
            eBtnGuildText.text = TextDataManager.Change("MSG_GUILDCUP_B_GUILDRANKING");
            eBtnClubText.text = TextDataManager.Change("MSG_GUILDCUP_B_GUILDMEMBERRANKING");
            eBtnPersonalText.text = TextDataManager.Change("MSG_GUILDCUP_B_PERSONALRESULT");
        }
    }
}
