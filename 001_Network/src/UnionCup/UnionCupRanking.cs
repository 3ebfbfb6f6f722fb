/*
 * Runs the union ranking screen. Start sets the header texts and builds the list through
 * RankingListUnion, passing this transform as the parent. Panels use that parent to hide this
 * screen while another union's details are open. Init, called by whoever opens the screen, stores
 * the return callback, takes over the menu and back buttons, and writes the telop from the current
 * ranking schedule. OnClickBackButton releases list textures, runs the callback, unregisters and
 * hides the screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnionCup
{
    public class UnionCupRanking : MonoBehaviour
    {
        public RankingListUnion eRankingListUnion = null;

        public Text eTitleText      = null;
        public Text eTelopText      = null;
        public Text eWindowTitleText = null;
        public Text eWindowUnionNameText = null;
        public Text eWindowScoreText = null;

        private UnionCupDataManager.CallBackSceneChange m_callback = null;

        //パネルの再作成
        public void RegeneratePanels()
        {
            eRankingListUnion.Clear();
            // Panels receive this transform so they can deactivate this screen and place the
            // other-union screen beside it under the same parent.
            eRankingListUnion.CreateRankingPanels(transform);
        }

        public void Start()
        {
            localize();
            eRankingListUnion.CreateRankingPanels(transform);
        }

        public void Init(
            UnionCupDataManager.CallBackSceneChange _callback,
            bool is_history = false)
        {
            m_callback = _callback;
            MenuCommon.Instance.SetOnButtonClickReturnCallback(OnClickBackButton);

            // 戻るボタン設置
            BackButtonManager.Instance.AddList(this.gameObject, false);

            // The schedule comes from the messenger's current ranking schedule, not from a
            // parameter.
            int schedule_id = UnionCupDataManager.GetInstance().mMessanger.mRankingGuildCupScheduleId;
            int day = UnionCupDataManager.GetInstance().mMessanger.GetGuildCupDay(schedule_id);


            GuildCupSchedulesData schedule = GuildCupSchedulesDataManager.Get(schedule_id);
            // The telop is left as it was when no schedule matches the id.
            if (schedule != null)
            {
                // History mode shows the schedule name in the default telop text. Otherwise the
                // text also shows the cup day.
                if (is_history)
                {
                    eTelopText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_TELOPDEFAULT01"), schedule.name);
                }
                else
                {
                    eTelopText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE2"), schedule.name, UnionCupDataManager.GetInstance().mMessanger.GetGuildCupDay(schedule_id));

                }
            }

            return;
        }

        public void finalize()
		{
            this.eRankingListUnion.finalize();
            return;
        }
        private void Update()
        {
            if (!DialogManager.mInstance.IsExistDialogAll)
            {
                BackButtonManager.Instance.BackButtonProc(this.gameObject);
            }
        }

        public void OnClickBackButton()
        {
            // List textures are unloaded before control goes back to the caller.
            eRankingListUnion.ReleaseRawImageTexture();
            if (m_callback != null)
            {
                m_callback.Invoke();
            }

            BackButtonManager.Instance.DeleteList(this.gameObject);
            // The screen is only deactivated, not destroyed, and RegeneratePanels can rebuild its
            // list later.
            this.gameObject.SetActive(false);
        }
        private void localize()
        {
            eTitleText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_GUILDRANKING_TITLE"));
            eWindowTitleText.text       = string.Format(TextDataManager.Change("MSG_COMMON_T_RANK"));
            eWindowUnionNameText.text   = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_GUILDRANK_TITLE_UNIONNAME"));
            eWindowScoreText.text       = string.Format(TextDataManager.Change("MSG_COMMON_T_POINT"));
        }
    }
}
