/*
 * Runs the arena scout screen. It shows the ticket cost and held count, a badge, and up to ten
 * award entries, and lets the player draw once or several times after a confirmation dialog. A
 * draw request goes to the arena messenger. On success the state becomes RUN_SHOW, the scout
 * director scenes load and the screen fades out. Update then drives a small state machine: it
 * polls until the director is set up, hides the scout UI while the show plays, and after the
 * director's callback redraws the screen from the draw result and opens the award dialog. A
 * schedule mismatch re-reads the gacha info and redraws behind a fade, and an expired arena
 * returns to the league scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Network;
using System;

namespace Arena
{
    public class ArenaScoutScene : SceneBaseInMenuCommon
    {
        #region member and constant
        /// <summary>
        /// The info currently on screen. The ticket checks and dialog numbers read from it, and
        /// initUI, refreshAwards and the SHOW_RESULT step replace it.
        /// </summary>
        ArenaGachaInfoData m_gachaInfoData;
        [SerializeField]
        private Text e_costText;
        /// <summary>
        /// Not serialized. init fills it from the first ten children of e_awardContent.
        /// </summary>
        private ArenaScoutAwardPanel[] e_awardPanels;
        [SerializeField]
        private RawImage e_ticketIcon;
        [SerializeField]
        private Transform e_awardContent;
        public RawImage eButtonScout;
        public Text eBadgeText;
        public static int PANEL_NUM = 10;

        /// <summary>
        /// Cached director found in PlayRunShow. ScoutDirectorCallback clears it so the next draw
        /// looks it up and initialises it again.
        /// </summary>
        ScoutDirectorController m_director;

        /// <summary>
        /// INIT is the idle state, where Update only handles the back button. The other states are
        /// each entered by one callback and left by one Update step.
        /// </summary>
        private enum State {
            INIT = 1,
            RUN_SHOW,
            RUN_SHOW_WAITING,
            SHOW_RESULT,
            REFRESH_FADING,
        }
        State m_currStep = State.INIT;
        [SerializeField]
        private GameObject e_scoutUI;
        #endregion // member and constant

        #region mono func
        void Awake() {

            // Registers this object with SceneChanger under ARENA_SCOUT, then switches the scene
            // off until the changer brings it up.
            SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.ARENA_SCOUT, this);
            ActivateScene(false, false);
        }
        #endregion // mono func

        #region override func
        override protected void init()
        {
            base.init();

            MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
            // The common menu's return button uses the same guarded check as OnClickButtonBack,
            // but plays no sound.
            MenuCommon.Instance.SetOnButtonClickReturnCallback(() =>
            {
                clickReturn();
            });

            // インスタンス生成

            e_awardPanels = new ArenaScoutAwardPanel[10];
            // e_awardContent needs at least ten children in panel order, since GetChild throws on
            // a missing index. Panel i is child i.
            for (int i = 0; i < 10; i++)
            {
                e_awardPanels[i] = e_awardContent.GetChild(i).GetComponent<ArenaScoutAwardPanel>();
            }
            if (eButtonScout != null)
            {
                Texture _button_Texture = GachaSchedulesData.LoadLanguageTexture(GachaSchedulesData.LANGUAGE_BUTTON_SCOUT);
                // If no localized texture is found, the button keeps the texture it already has.
                if (_button_Texture != null)
                {
                    eButtonScout.texture = _button_Texture;
                }
                _button_Texture = null;
            }
            // The messenger's gacha info must already be loaded when the scene initialises,
            // because initUI reads it without a null check.
            initUI(ArenaDataManager.Instance.mMessenger.mGachaInfoData);
            m_currStep = State.INIT;
        }
        void initUI(ArenaGachaInfoData gachaInfo)
        {
            // 保持
            m_gachaInfoData = gachaInfo;
            if (gachaInfo.mBadgeCount > 0)
            {
                // Counts above 99 use the "over" text with 99, so 150 shows as the 99 form. A
                // count of 5 uses the normal text with 5. A count of 0 hides the badge's parent
                // object.
                if (gachaInfo.mBadgeCount > 99)
                {
                    eBadgeText.text = String.Format(TextDataManager.Change("MSG_ARENA_T_BADGE_SCOUT_OVER"), 99);
                }
                else {
                    eBadgeText.text = String.Format(TextDataManager.Change("MSG_ARENA_T_BADGE_SCOUT"), gachaInfo.mBadgeCount);
                }
               eBadgeText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                eBadgeText.transform.parent.gameObject.SetActive(false);
            }

            e_costText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_SCOUT_TICKET_COST_HOLD"), gachaInfo.mTicketCost.ToString(), gachaInfo.mTicketHoldCount);
            // icon と費用
            var icon = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(gachaInfo.mTicketId);
            // The ticket id has to exist in the item data, since the result of Get is used without
            // a null check.
            e_ticketIcon.texture = icon.LoadIcon();

            // アイテム一覧
            int max_panel = e_awardPanels.Count();
            for (int i = 0; i < max_panel; i++)
            {
                // With 6 awards, panels 0 to 5 get entries and panels 6 to 9 get null. Awards past
                // the tenth are not shown.
                if (i < gachaInfo.mGachaAwardList.Count)
                {
                    e_awardPanels[i].SetParam(gachaInfo.mGachaAwardList[i], i);
                }
                else {
                    e_awardPanels[i].SetParam(null, i);
                }
            }
        }
        #endregion

        #region UI CALLBACK
        public void OnClickButtonBack()
        {
            // The decide sound plays only when leaving actually started.
            bool return_ok = clickReturn();
            if (return_ok)
            {
                Sound.PlayDecideSE();
            }
        }
        // 戻る
        bool clickReturn()
        {
            // Leaving is refused while any dialog is open or a scene change is running.
            if (DialogManager.mInstance.IsExistDialogAll || SceneChanger.Instance.IsSceneChanging)
            {
                return false;
            }

            ArenaUtility.SceneChangeArenaLeague();
            return true;
        }
        // ガチャを引く
        public void OnClickGacha()
        {
            Sound.PlayDecideSE();
            // The sound plays even when the press is ignored. The connection check stops a second
            // request from going out while one is still pending.
            if (DialogManager.mInstance.IsExistDialogAll || SceneChanger.Instance.IsSceneChanging || ArenaDataManager.Instance.mMessenger.IsConnect())
            {
                return;
            }
            // 所持数は足りていますか
            var hold_count = m_gachaInfoData.mTicketHoldCount - m_gachaInfoData.mTicketCost;
            // 足りない
            if (hold_count < 0)
            {
                // チケットなし
                DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_ARENA_T_SCOUT_TICKET_NOT_ENOUGH"),
                    BaseDialog.ButtonType.Ok,
                    (dialog, result) => { return; },
                    true,
                    null,
                    false,
                    TextAnchor.UpperCenter);
                return;
            }

            // 複数引けるのでダイアログを出す
            var multi = (m_gachaInfoData.mQuantity > 1);
            // チケット名取得
            var ticketItem = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(m_gachaInfoData.mTicketId);
            // If the ticket is unknown to the item data, the press silently does nothing.
            if (ticketItem == null)
            {
                return;
            }
            // The earlier holding check covers one draw's cost only. With 5 held and a cost of 3
            // it passes even when mQuantity is 10, and the multiple dialog then shows the totals
            // for both choices.
            if (!multi)
            {
                // 一回だけ
                GachaOnce(ticketItem);
            }
            else {
                GachaMultiple(ticketItem);
            }
        }

        /// <summary>
        /// Passes the choice straight to PlayGacha, where true requests the multiple draw.
        /// </summary>
        public void OnMultipleClickOK(bool multi)
        {
            if (multi)
            {
                PlayGacha(true);
            }
            else {
                PlayGacha(false);
            }
        }


        public void GachaMultiple(ItemData ticketItem)
        {
            // スカウトの名前はダイアログに3回使われます
            string myGachaTicketName = string.Empty;
            // Only a non-zero is_my_gacha_ticket adds the extra line built from the ticket name.
            // Otherwise an empty string fills those format slots.
            if (ticketItem.is_my_gacha_ticket != 0)
            {
                myGachaTicketName = String.Format(TextDataManager.Change("MSG_GACHA_D_CHECK31"), ticketItem.name);
            }
            // The argument order must match the text's placeholders 0 to 11. Example: with 35
            // held, a cost of 3 and a quantity of 10, the single figures are 3 and 32 after, and
            // the multiple figures are 30 and 5 after.
            var dialogText = String.Format(TextDataManager.Change("MSG_ARENA_T_SCOUT_MULTIPLE_PLAY_DIALOG_CONTENT"),
            ticketItem.name, // チケット名
            ticketItem.name, // チケット名
            m_gachaInfoData.mTicketCost, // 消費数
            m_gachaInfoData.mTicketHoldCount, // 所持数
            m_gachaInfoData.mTicketHoldCount - m_gachaInfoData.mTicketCost, // 消費後所持数
            m_gachaInfoData.mQuantity, // 回数
            ticketItem.name, // チケット名
            m_gachaInfoData.mTicketCost * m_gachaInfoData.mQuantity, // 消費数＊回数
            m_gachaInfoData.mTicketHoldCount, // 所持数
            m_gachaInfoData.mTicketHoldCount - m_gachaInfoData.mTicketCost * m_gachaInfoData.mQuantity, // 複数引いた後の数
            myGachaTicketName, // マイガチャ対応
            myGachaTicketName); // マイガチャ対応

            // 10回引くダイアログです
            DialogManager.GetInstance().CallArenaScoutMultiplePlayDialog(dialogText, m_gachaInfoData.mQuantity, (d, res) =>
            {
                // Result 0 draws once and result 1 draws mQuantity times. Any other result, such
                // as closing the dialog, does nothing.
                if (res == 0) {
                    PlayGacha(false);
                }
                else if(res == 1)
                {
                    PlayGacha(true);
                }
            });
        }

        public void GachaOnce(ItemData ticketItem)
        {
            // スカウトの名前はダイアログに2回使われます
            var hold_count = m_gachaInfoData.mTicketHoldCount - m_gachaInfoData.mTicketCost;
            string myGachaTicketName = string.Empty;
            if (ticketItem.is_my_gacha_ticket != 0)
            {
                myGachaTicketName = String.Format(TextDataManager.Change("MSG_GACHA_D_CHECK31"), ticketItem.name);
            }
            // タイトルはすべてのスカウトで統一
            // 消費数、所持後に数値を入れる
            int cost = m_gachaInfoData.mTicketCost;
            int holdcount = hold_count;
            // holdcount is the count left after one draw. With 10 held and a cost of 3, the dialog
            // shows 3 spent, 10 held and 7 left.
            DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GACHA_D_CHECK18"), ticketItem.name, TextDataManager.Change("MSG_ARENA_T_ARENA_SCOUT_NAME"), cost, m_gachaInfoData.mTicketHoldCount, holdcount, myGachaTicketName),
                BaseDialog.ButtonType.YesNoClose,
                (dialog, result) => {
                    // Only result 1 (Yes) draws. No and Close just dismiss the dialog.
                    if (result != 1)
                    {
                        return;
                    }
                    PlayGacha(false);
                },
                true,
                null,
                false,
                TextAnchor.UpperCenter);
        }


        public void PlayGacha(bool isMulti)
        {
            // Sends the messenger's current schedule id and 1 for a multiple draw or 0 for a
            // single one.
            ArenaDataManager.Instance.mMessenger.PlayArenaGacha(ArenaDataManager.Instance.mMessenger.m_arenaScoutScheduleId, isMulti ? 1 : 0, (msg) =>
            {
                if (!msg.isSucceeded())
                {
                    return;
                }
                // 演出ステップへ
                m_currStep = State.RUN_SHOW;
                // Loads both the controller and part A director scenes. PlayRunShow polls the
                // controller scene each frame until it is ready.
                SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
                SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.SCOUT_DIRECTOR_A);
                // The fade-out covers the switch to the director's show.
                startFadeOut();
            }, (msg)=> {
                switch (msg.statusCode)
                {
                    // Stores the server's current schedule id taken from mPlayGachaData, then
                    // reloads the list for it. Status codes other than these two get no handling
                    // here.
                    case StatusCode.ARENA_GACHA_SCHEDULE_ID_NOT_MATCH:
                        // モデルに入っているスケジュールIDと違う場合、最新のものを保存し、一覧側のスケジュールを更新、+NEW表示を消す
                        ArenaDataManager.Instance.mMessenger.m_arenaScoutScheduleId = ArenaDataManager.Instance.mMessenger.mPlayGachaData.mGachaScheduleId;
                        refreshAwards();
                        break;
                    case StatusCode.ARENA_GACHA_EXPIRED:
                        // アリーナ終了してる
                        ArenaUtility.SceneChangeArenaLeague();
                        break;
                }
            });
        }

        /// <summary>
        /// Marks the schedule (kind 3) as read, then fetches its gacha info inside that callback,
        /// so the fetch follows the save reply; msg0 is not inspected. The success path and the
        /// mismatch error path both keep non-null data and start a fade-out. The REFRESH_FADING
        /// step then redraws once the screen is dark.
        /// </summary>
        void refreshAwards()
        {
            // 確認を保存
            ArenaDataManager.Instance.mMessenger.SaveArenaInfoAlreadyRead(3, ArenaDataManager.Instance.mMessenger.m_arenaScoutScheduleId, (msg0) =>
            {
                // 現在の内容を見る
                ArenaDataManager.Instance.mMessenger.GetArenaGachaInfo(ArenaDataManager.Instance.mMessenger.m_arenaScoutScheduleId, (msg) =>
                {
                    if (msg.isSucceeded())
                    {
                        if (ArenaDataManager.Instance.mMessenger.mGachaInfoData != null)
                        {
                            this.m_gachaInfoData = ArenaDataManager.Instance.mMessenger.mGachaInfoData;
                            startFadeOut();
                            m_currStep = State.REFRESH_FADING;
                        }
                    }
                },(msg) => {
                    switch (msg.statusCode)
                    {
                        case StatusCode.ARENA_GACHA_SCHEDULE_ID_NOT_MATCH:
                            if (ArenaDataManager.Instance.mMessenger.mGachaInfoData != null)
                            {
                                this.m_gachaInfoData = ArenaDataManager.Instance.mMessenger.mGachaInfoData;
                                startFadeOut();
                                m_currStep = State.REFRESH_FADING;
                            }
                            break;
                    }
                });
            });
        }


        #endregion // UI CALLBACK

        #region UI FUNC
        void startFadeOut()
        {
            // Both fades last a quarter second. REFRESH_FADING waits on Fader.IsFade before it
            // redraws.
            Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
        }
        void startFadeIn()
        {
            Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
        }

        /// <summary>
        /// Called every frame in RUN_SHOW until the director scene is loaded, its controller is
        /// found and its set-up has ended. Each early return means try again next frame.
        /// </summary>
        public void PlayRunShow()
        {
            // CALLで演出に飛ぶ
            if (!SceneChanger.Instance.IsLoaded(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER))
            {
                return;
            }
            // Once the controller scene is loaded it is switched on, so its object can be fetched
            // below.
            if (!SceneChanger.Instance.IsActive(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER))
            {
                SceneChanger.Instance.SceneSetActive(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER, true);
            }


            // With a cached director, the step waits each frame until the director's set-up
            // reports that it has ended.
            if (m_director != null)
            {
                if (!m_director.IsInitEnd())
                {
                    return;
                }
            }
            else {
                GameObject scene = SceneChanger.Instance.GetScene(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
                if (scene != null)
                {
                    m_director = scene.GetComponent<ScoutDirectorController>();
                    // Init is called only when there are results to show. It receives
                    // ScoutDirectorCallback for the end of the show, and the play data's effect
                    // type is cast to the part A effect enum.
                    if (m_director != null &&
                    ArenaDataManager.Instance.mMessenger != null &&
                    ArenaDataManager.Instance.mMessenger.mPlayGachaData != null &&
                        ArenaDataManager.Instance.mMessenger.mPlayGachaData.mGachaResults.Count > 0)
                    {
                        var playData = ArenaDataManager.Instance.mMessenger.mPlayGachaData;
                        var results = playData.mGachaResults;
                        m_director.Init(results, ScoutDirectorCallback, ScoutDirectorController.Part.A);
                        var effect = playData.mEffectType;
                        m_director.setArenaPartAEffect((ScoutDirectorPartAScene.Effect)effect);
                    }
                    // Returns after the lookup, so IsInitEnd is first checked on a later frame.
                    return;
                }
            }

            // アリーナ用のメニューに戻し忘れないように
            MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);
            // The menu stays hidden during the show. ScoutDirectorCallback sets it back to
            // OTHER_NOFOOTER.
            m_currStep = State.RUN_SHOW_WAITING;
        }

        public void ScoutDirectorCallback()
        {
            // The director calls this when the show ends. Switching its scene off and dropping the
            // cache lets the next draw start from a fresh lookup.
            SceneChanger.Instance.SceneSetActive(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER, false);
            this.m_director = null;

            // Brings back the scout UI that RUN_SHOW_WAITING hid.
            e_scoutUI.SetActive(true);

            m_currStep = State.SHOW_RESULT;
            startFadeIn();

            MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
        }

        /// <summary>
        /// Reached from Update in SHOW_RESULT. An empty result list goes straight back to INIT with
        /// no dialog.
        /// </summary>
        public void ShowResult()
        {
            // 報酬受取ダイアログ
            if (ArenaDataManager.Instance.mMessenger.mPlayGachaData.mGachaResults.Count <= 0)
            {
                m_currStep = State.INIT;
                return;
            }

            List<AwardPanel.ITEM_PARAM> listItems = new List<AwardPanel.ITEM_PARAM>();

            // Each result's target type, target value and count is copied into one award dialog
            // entry.
            foreach (var result in ArenaDataManager.Instance.mMessenger.mPlayGachaData.mGachaResults)
            {
                var item = new AwardPanel.ITEM_PARAM();
                item.target_type = result.target_type;
                item.target_value = result.target_value;
                item.cnt = result.cnt;
                listItems.Add(item);
            }


            DialogManager.mInstance.CallAwardDialog(TextDataManager.Change("MSG_ARENA_T_SCOUT_RESULT_DROPAWARD_01"), TextDataManager.Change("MSG_ARENA_T_SCOUT_RESULT_DROPAWARD_02"), listItems.ToArray(),
                (dialog, result) => {return; },null
                );
            // Setting INIT right after opening the dialog means the SHOW_RESULT step runs for a
            // single frame.
            m_currStep = State.INIT;
        }
        #endregion // UI FUNC

        void Update()
        {
            // The back button is handled in every state except while the director's show is being
            // set up or playing.
            if (m_currStep != State.RUN_SHOW &&
                m_currStep != State.RUN_SHOW_WAITING)
            {
                BackButtonManager.Instance.BackButtonProc(gameObject, OnClickButtonBack);
            }

            switch (m_currStep)
            {
                case State.INIT:
                    break;
                case State.RUN_SHOW:
                    PlayRunShow();
                    break;
                case State.RUN_SHOW_WAITING:
                    // The activeSelf check means the UI is switched off once, not every frame of
                    // the show.
                    if (e_scoutUI.activeSelf)
                    {
                        e_scoutUI.SetActive(false);
                    }
                    break;
                case State.SHOW_RESULT:
                    // The play data is passed as the info to redraw, so cost, held count, badge
                    // and awards show the state after the draw.
                    initUI(ArenaDataManager.Instance.mMessenger.mPlayGachaData);
                    ShowResult();
                    break;

                case State.REFRESH_FADING:
                    // Waits until the fade-out started in refreshAwards has finished before it
                    // redraws.
                    if (!Fader.Instance.IsFade())
                    {
                        // Redraws from the refreshed info that refreshAwards stored, then fades
                        // back in and returns to idle.
                        initUI(ArenaDataManager.Instance.mMessenger.mGachaInfoData);
                        this.startFadeIn();
                        m_currStep = State.INIT;
                    }
                    break;
            }
        }
    }
}
