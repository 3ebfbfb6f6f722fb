/*
 * Shows another union's cup details as an overlay. Init stores a return callback, titles the
 * screen from the cup schedule held by the shared data manager's messenger, spawns a fresh
 * situation view under the canvas, and registers with the back button stack. Each frame, Update
 * sends the back key to BackToScene while no dialog is open, and OnEnable points the menu's return
 * button there too. BackToScene unregisters and hands control back through the callback, so the
 * caller decides what happens to this screen. Destroying the component also destroys the situation
 * view it spawned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnionCup
{
    public class OtherUnionInfo : MonoBehaviour
    {
        private enum NetworkState
        {
            NONE = 0,
            GET_CLUB_INFO = 1,

            ERROR,
        }

        public Text eGuildCupTitleText;

        private NetworkState m_state = NetworkState.NONE;
        private UnionCupDataManager m_manager = null;
        /// <summary>
        /// Fetches the manager singleton lazily. It stays null until an instance exists, so every
        /// use checks for null and the fetch is retried on the next access.
        /// </summary>
        private UnionCupDataManager m_Manager
        {
            get
            {
                // まだゲット出来ていない場合はここで取得しにいく
                if (m_manager == null)
                {
                    if (UnionCupDataManager.HasInstance())
                    {
                        m_manager = UnionCupDataManager.GetInstance();
                    }
                }
                return m_manager;
            }
        }

        /// <summary>
        /// Yields null whenever the manager is not available yet, so callers must check before use.
        /// </summary>
        private Messanger m_Messanger
        {
            get
            {
                Messanger messanger = null;

                if (m_Manager != null)
                {
                    messanger = m_Manager.mMessanger;
                }

                return messanger;
            }
        }

        public GameObject eCanvasObj = null;

        public GameObject eUnionCupSituationPrefab = null;

        private UnionCupSituation m_unionCupSituation = null;

        /// <summary>
        /// Run by BackToScene. From a ranking panel, this is the panel's handler, which shows the
        /// list again and destroys this object.
        /// </summary>
        public UnionCupDataManager.CallBackSceneChange m_callback = null;

        private void OnApplicationQuit()
        {
            Destroy(this);
            return;
        }
        /// <summary>
        /// The situation view is created by Init as a separate object under the canvas, so it is
        /// destroyed explicitly here along with the cached manager reference.
        /// </summary>
        protected virtual void OnDestroy()
        {
            m_manager = null;

            if (m_unionCupSituation != null)
            {
                Destroy(m_unionCupSituation.gameObject);
                m_unionCupSituation = null;
            }
            return;
        }
        void OnEnable()
        {
            // Each time this screen is enabled, the shared menu's return button is taken over. The
            // ranking panel hands it back to its own screen after this one closes.
            MenuCommon.Instance.SetOnButtonClickReturnCallback(BackToScene);
            return;
        }
        void Awake()
        {
            return;
        }

        void Update()
        {
            if (!DialogManager.mInstance.IsExistDialogAll)
            {
                // Checked every frame but skipped while any dialog exists, so the back key does
                // not act on this screen under an open dialog.
                BackButtonManager.Instance.BackButtonProc(this.gameObject, new BackButtonManager.Callback(BackToScene));
            }

            updateMessage();
            return;
        }

        private void updateMessage()
        {
            if (null == m_Manager)
            {
                return;
            }

            // 通信中は待つ
            if (m_Messanger.IsConnect())
            {
                return;
            }

            return;
        }

        public void Init(
            Guild _guild,
            UnionCupDataManager.CallBackSceneChange _callback)
        {
            m_callback = _callback;

            MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);

            // schedule_id stays 0 when the manager, messenger or result is missing, and that 0 is
            // still passed to the situation view below.
            int schedule_id = 0;
            GuildCupSchedulesData schedule = null;
            if (m_Manager != null)
            {
                Messanger messanger = m_Messanger;
                if(messanger != null)
                {
                    GuildCupResult guild_cup_result = messanger.mGuildCupResult;
                    if(guild_cup_result != null)
                    {
                        schedule_id = messanger.mRankingGuildCupScheduleId;

                        schedule = GuildCupSchedulesDataManager.Get(schedule_id);
                        if(schedule != null)
                        {
                            int day = messanger.GetGuildCupDay(schedule_id);
                            // When day is greater than 0, for example 3, the localized text is
                            // formatted with the schedule name and "3". Otherwise the title is
                            // just the schedule name.
                            if (day > 0)
                            {
                                eGuildCupTitleText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE2"), schedule.name, day.ToString());
                            }
                            else
                            {
                                eGuildCupTitleText.text = schedule.name;
                            }
                        }
                    }
                }
            }

            // A repeated Init replaces the previous situation view instead of stacking a second
            // one.
            if (m_unionCupSituation != null)
            {
                Destroy(m_unionCupSituation.gameObject);
                m_unionCupSituation = null;
            }

            GameObject obj = Instantiate(eUnionCupSituationPrefab);
            if (obj != null)
            {
                // Passing false keeps the prefab's local position and scale relative to the canvas
                // instead of its world placement.
                obj.transform.SetParent(eCanvasObj.transform, false);
                m_unionCupSituation = obj.GetComponent<UnionCupSituation>();
                if (m_unionCupSituation != null)
                {
                    m_unionCupSituation.gameObject.SetActive(true);

                    // The situation view is only initialised when the manager exists, so it stays
                    // blank otherwise.
                    if (m_Manager != null)
                    {
                        GuildCupResult guild_cup_result = m_Messanger.mGuildCupResult;

                        m_unionCupSituation.Init(
                                _guild,
                                schedule_id,
                                guild_cup_result);
                    }
                }
            }

            // This registration is removed again by DeleteList in BackToScene.
            BackButtonManager.Instance.AddList(gameObject, false);
            return;
        }

        public void BackToScene()
        {

            // Unregisters before the callback runs, because the callback may destroy this object.
            BackButtonManager.Instance.DeleteList(gameObject);

            if (m_callback != null)
            {
                m_callback.Invoke();
            }
            return;
        }
    }
}
