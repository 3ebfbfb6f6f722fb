/*
 * Drives the scout result screen: each enable or Refresh runs generate(), which clears the
 * previous result, reads the latest draw and the user's gacha entry from the scene's Messanger,
 * and chooses the player or item button set. It then picks one of three button layouts (retry,
 * multi-step, plain), fills the count badge, the eleven-draw list, the labels and the daily-free
 * notice. For a footballer result it builds a hidden avatar and queues a render whose callback,
 * setTexture, fills eImageFootballer; Update shows that image only while it has a texture. Click
 * handlers first check eScoutScene.IsScoutResult() and then forward to ScoutScene, some of them
 * changing the avatar's face and queuing a new render. SetActive(false) and clear() destroy the
 * avatars and blank the texts. BadgeUpdate, ClickDataButton and the face changes depend on fields
 * that generate sets, so they only work once generate has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scout
{
    /// <summary>
    /// 結果画面
    /// </summary>
    public class ScoutResult : ScoutBase
    {
        /// <summary>
        /// Must be assigned, since generate and UpdateDayFree dereference it without a check. It
        /// supplies the Messanger, the gacha id and the result-state guard used by every click
        /// handler.
        /// </summary>
        public ScoutScene eScoutScene;

        /// <summary>
        /// Status, player info, item and item info follow SetActive in both directions and are
        /// refreshed by Refresh. Box, addition and eleven below are only hidden by
        /// SetActive(false); their buttons or generate open them.
        /// </summary>
        public ScoutResultStatus eScoutResultStatus;
        public ScoutResultInfo eScoutResultPlayerInfo;
        public ScoutResultItem eScoutResultItem;
        public ScoutResultInfo eScoutResultItemInfo;
        public ScoutResultBox eScoutResultBox;
        public ScoutResultAddition eScoutResultAddition;
        public ScoutResultEleven eScoutResultEleven;

        /// <summary>
        /// Both layers are switched on in OnEnable and nothing in this class switches them off.
        /// </summary>
        public Canvas eLayer4;
        public Canvas eLayer5;

        /// <summary>
        /// Holds the rendered footballer picture. Update enables it only while its texture is
        /// non-null, so clearing the texture also hides it.
        /// </summary>
        public RawImage eImageFootballer;

        public Text eTitleText;

        /// <summary>
        /// generate shows exactly one of ePlayerGet and eItemGet and uses them without null checks,
        /// so both must be assigned.
        /// </summary>
        public GameObject ePlayerGet;
        /// <summary>
        /// The two button sets share one layout; m_resultButton points at whichever one generate
        /// chose for the current result.
        /// </summary>
        public ResultButton eResultButtonPlayer;
        public GameObject eItemGet;
        public ResultButton eResultButtonItem;

        /// <summary>
        /// Both notices are used without null checks in generate and BadgeUpdate, so they must be
        /// assigned.
        /// </summary>
        public GameObject eNoticeLimit;
        public GameObject eNoticeRetry;

        /// <summary>
        /// Counts down to either the retry end time or the current step's end time, depending on
        /// the mode generate picks.
        /// </summary>
        public RemainingTime eRemainingTime;

        public Text eTextRetry;

        public GameObject eMaskObject;

        /// <summary>
        /// Shown only while a daily-free index is non-zero and its time text is non-empty.
        /// </summary>
        public GameObject eObjectDayFree;
        public Text eTextDayFree;

        /// <summary>
        /// Loaded by generate only when the last result and the user gacha entry both exist, and
        /// reset to null by clear. BadgeUpdate does nothing while either one is null.
        /// </summary>
        private GachaSchedulesData m_schedule = null;
        private GachaStepsData m_step = null;

        /// <summary>
        /// Serializable so that each button set can be wired in the inspector; every member is
        /// null-checked before use.
        /// </summary>
        [Serializable]
        public class ResultButton
        {
            /// <summary>
            /// buttonScout is a RawImage whose texture is a language texture loaded in OnEnable and
            /// cleared on deactivation. The badge and text show the remaining draw count.
            /// </summary>
            public RawImage buttonScout;
            public GameObject badgeNumScout;
            public Text textNumScout;

            public Button buttonOK;
            public Text textButtonOK;
            public Button buttonRelease;
            public Text textButtonRelease;

            /// <summary>
            /// Also a RawImage with a language texture, handled the same way as buttonScout.
            /// </summary>
            public RawImage buttonRetry;

            public Button buttonBox;

            public Button buttonList;
            public Text textButtonList;
            public Button buttonQuit;
            public Text textButtonQuit;
        }
        /// <summary>
        /// clear does not reset this, so when a result is neither a footballer nor an item it keeps
        /// the set chosen by an earlier generate.
        /// </summary>
        private ResultButton m_resultButton = null;

        /// <summary>
        /// Footballer built from the last result. clear drops its data references and then the
        /// field itself.
        /// </summary>
        private OwnedFootballerData m_resultPlayer = null;
        /// <summary>
        /// Passed to ProfileWindow.Init; nothing here changes it.
        /// </summary>
        private ProfileWindow.Type m_profileType = ProfileWindow.Type.SCOUT_RESULT;
        /// <summary>
        /// Avatar for the profile window. ClickDataButton creates it on first use, and it is
        /// destroyed when the window closes, when a new footballer result is generated, or in
        /// clear.
        /// </summary>
        private PlayerAvatar.AvatarController m_resultAvatar = null;

        /// <summary>
        /// Hidden avatar that is rendered into eImageFootballer. createTexture creates it, clear
        /// destroys it, and face changes render it again.
        /// </summary>
        PlayerAvatar.AvatarController m_avatar = null;

        /// <summary>
        /// Switched off in Awake and switched on by generate for a footballer result; no other code
        /// here changes it.
        /// </summary>
        SNSPostTrigger mPostTrigger = null;

        /// <summary>
        /// Cached daily-free state. UpdateDayFree compares new values with these and redraws only
        /// when something differs.
        /// </summary>
        bool m_isDayFree = false;
        int m_dayFreeIndex = 0;
        string m_dayFreeTimeTex = null;

        void Awake()
        {
            // Passing true also finds the trigger on inactive children.
            mPostTrigger = GetComponentInChildren<SNSPostTrigger>(true);
            if (mPostTrigger != null)
            {
                mPostTrigger.IsActive = false;
            }
        }

        // Use this for initialization
        void Start()
        {
            // Keeps the image hidden until the first render delivers a texture.
            if (eImageFootballer != null)
            {
                eImageFootballer.enabled = false;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Polls every frame, so visibility follows the texture: a null texture from clear
            // hides the image, and a texture from setTexture shows it.
            if (eImageFootballer != null)
            {
                if (eImageFootballer.texture != null)
                {
                    eImageFootballer.enabled = true;
                }
                else
                {
                    eImageFootballer.enabled = false;
                }
            }
        }

        void OnEnable()
        {
            // Reactivates both layers before generate fills the screen.
            if (eLayer4 != null)
            {
                eLayer4.gameObject.SetActive(true);
            }
            if (eLayer5 != null)
            {
                eLayer5.gameObject.SetActive(true);
            }

            // SetActive(false) blanks the scout and retry button textures, so after generate they
            // are loaded again below on every enable.
            generate();

            // One texture goes to both button sets. If loading returns null, the buttons keep
            // whatever texture they had.
            Texture texture = GachaSchedulesData.LoadLanguageTexture(GachaSchedulesData.LANGUAGE_BUTTON_AGAIN);
            if (texture != null)
            {
                if (eResultButtonPlayer != null && eResultButtonPlayer.buttonScout != null)
                {
                    eResultButtonPlayer.buttonScout.texture = texture;
                }
                if (eResultButtonItem != null && eResultButtonItem.buttonScout != null)
                {
                    eResultButtonItem.buttonScout.texture = texture;
                }
            }
            texture = null;

            texture = GachaSchedulesData.LoadLanguageTexture(GachaSchedulesData.LANGUAGE_BUTTON_RETRY);
            if (texture != null)
            {
                if (eResultButtonPlayer != null && eResultButtonPlayer.buttonRetry != null)
                {
                    eResultButtonPlayer.buttonRetry.texture = texture;
                }
                if (eResultButtonItem != null && eResultButtonItem.buttonRetry != null)
                {
                    eResultButtonItem.buttonRetry.texture = texture;
                }
            }
            texture = null;

            // Any mask left on from an earlier interaction is hidden whenever the screen opens.
            if (eMaskObject != null)
            {
                eMaskObject.SetActive(false);
            }
        }

        /// <summary>
        /// The base call runs first, then the four result panels follow the new state.
        /// </summary>
        public override void SetActive(bool active)
        {
            base.SetActive(active);

            if (eScoutResultStatus != null)
            {
                eScoutResultStatus.SetActive(active);
            }

            if (eScoutResultPlayerInfo != null)
            {
                eScoutResultPlayerInfo.SetActive(active);
            }

            if (eScoutResultItem != null)
            {
                eScoutResultItem.SetActive(active);
            }

            if (eScoutResultItemInfo != null)
            {
                eScoutResultItemInfo.SetActive(active);
            }


            // Tearing down happens only on hide. The sub-panels, avatars and every label and
            // texture are cleared so nothing stale shows when the screen opens again; generate
            // refills the labels and OnEnable refills the textures.
            if (!active)
            {
                if (eScoutResultBox != null)
                {
                    eScoutResultBox.SetActive(active);
                }

                if (eScoutResultAddition != null)
                {
                    eScoutResultAddition.SetActive(active);
                }

                if (eScoutResultEleven != null)
                {
                    eScoutResultEleven.SetActive(active);
                }

                // Destroys both avatars and drops the footballer data before the button contents
                // are blanked.
                clear();



                if (eResultButtonPlayer != null)
                {
                    if (eResultButtonPlayer.buttonScout != null)
                    {
                        eResultButtonPlayer.buttonScout.texture = null;
                    }
                    if (eResultButtonPlayer.textNumScout != null)
                    {
                        eResultButtonPlayer.textNumScout.text = string.Empty;
                    }

                    if (eResultButtonPlayer.textButtonOK != null)
                    {
                        eResultButtonPlayer.textButtonOK.text = string.Empty;
                    }
                    if (eResultButtonPlayer.textButtonRelease != null)
                    {
                        eResultButtonPlayer.textButtonRelease.text = string.Empty;
                    }

                    if (eResultButtonPlayer.buttonRetry != null)
                    {
                        eResultButtonPlayer.buttonRetry.texture = null;
                    }

                    if (eResultButtonPlayer.textButtonList != null)
                    {
                        eResultButtonPlayer.textButtonList.text = string.Empty;
                    }
                    if (eResultButtonPlayer.textButtonQuit != null)
                    {
                        eResultButtonPlayer.textButtonQuit.text = string.Empty;
                    }
                }

                if (eResultButtonItem != null)
                {
                    if (eResultButtonItem.buttonScout != null)
                    {
                        eResultButtonItem.buttonScout.texture = null;
                    }
                    if (eResultButtonItem.textNumScout != null)
                    {
                        eResultButtonItem.textNumScout.text = string.Empty;
                    }

                    if (eResultButtonItem.textButtonOK != null)
                    {
                        eResultButtonItem.textButtonOK.text = string.Empty;
                    }
                    if (eResultButtonItem.textButtonRelease != null)
                    {
                        eResultButtonItem.textButtonRelease.text = string.Empty;
                    }

                    if (eResultButtonItem.buttonRetry != null)
                    {
                        eResultButtonItem.buttonRetry.texture = null;
                    }

                    if (eResultButtonItem.textButtonList != null)
                    {
                        eResultButtonItem.textButtonList.text = string.Empty;
                    }
                    if (eResultButtonItem.textButtonQuit != null)
                    {
                        eResultButtonItem.textButtonQuit.text = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// リスキャンボタンを押した時
        /// </summary>
        public void ClickScoutButton()
        {
            // Ignores the click unless the scene is currently in its result state; every click
            // handler below starts with the same guard.
            if (!eScoutScene.IsScoutResult())
            {
                return;
            }

            // Starts another draw through the scene and then plays the decide sound.
            eScoutScene.GachaStart(true);

            Sound.PlayDecideSE();
        }

        /// <summary>
        /// 決定ボタンを押した時
        /// </summary>
        public void ClickOkButton()
        {
            if (!eScoutScene.IsScoutResult())
            {
                return;
            }

            // Changes the face and queues a new render before forwarding. For an item result there
            // is no avatar, so only the forwarding happens.
            setFaceLookScoutResultPlayer(PlayerAvatar.AvatarDefine.FaceLookType.SMILE);

            eScoutScene.ClickOkButton(true);
        }

        /// <summary>
        /// 解雇ボタンを押した時
        /// </summary>
        public void ClickReleaseButton()
        {
            if (!eScoutScene.IsScoutResult())
            {
                return;
            }

            // The sad face is set before the release is forwarded, so the re-render is already
            // queued.
            setFaceLookScoutResultPlayer(PlayerAvatar.AvatarDefine.FaceLookType.SAD);

            eScoutScene.ClickReleaseButton();
        }

        /// <summary>
        /// もう一度ボタンを押した時
        /// </summary>
        public void ClickRetryButton()
        {
            if (!eScoutScene.IsScoutResult())
            {
                return;
            }

            // Same sad face as release, then the retry is forwarded to the scene.
            setFaceLookScoutResultPlayer(PlayerAvatar.AvatarDefine.FaceLookType.SAD);

            eScoutScene.ClickRetryButton();
        }

        /// <summary>
        /// 終了ボタンを押した時
        /// </summary>
        public void ClickQuitButton()
        {
            if (!eScoutScene.IsScoutResult())
            {
                return;
            }

            // Smile face, then the quit is forwarded to the scene.
            setFaceLookScoutResultPlayer(PlayerAvatar.AvatarDefine.FaceLookType.SMILE);

            eScoutScene.ClickQuitButton();
        }

        /// <summary>
        /// データボタンを押した時
        /// </summary>
        public void ClickDataButton()
        {
            if (!eScoutScene.IsScoutResult())
            {
                return;
            }

            // The profile avatar is created once per result and reused on later clicks until
            // clearProfileWindowResource destroys it.
            if (m_resultPlayer != null && m_resultAvatar == null)
            {
                m_resultAvatar = m_resultPlayer.CreateAvatar(transform, null, true, 117);
            }

            if (m_resultAvatar != null)
            {
                // The profile window needs a Player component on the avatar; without one nothing
                // opens, but the sound still plays.
                Player player = m_resultAvatar.gameObject.GetComponent<Player>();
                if (player != null)
                {
                    ProfileWindow profile_window = ProfileWindow.InstantiateProfileWindow();
                    if (profile_window != null)
                    {
                        // On close the window is deleted and the profile avatar destroyed, so the
                        // next click builds a fresh one.
                        profile_window.Init(player, new ProfileWindow.PlayerCallback(
                        (_player) =>
                        {
                            ProfileWindow.DeleteProfileWindow(profile_window);
                            clearProfileWindowResource();
                        }
                        ), m_profileType);
                    }
                }
            }

            // Plays even when no footballer or window was available.
            Sound.PlayDecideSE();
        }

        /// <summary>
        /// ボックスボタンを押した時
        /// </summary>
        public void ClickBoxButton()
        {
            if (!eScoutScene.IsScoutResult())
            {
                return;
            }

            // Opens the box panel; generate and SetActive(false) close it again.
            if (eScoutResultBox != null)
            {
                eScoutResultBox.SetActive(true);
            }

            Sound.PlayDecideSE();
        }

        /// <summary>
        /// リストボタンを押した時
        /// </summary>
        public void ClickListButton()
        {
            if (!eScoutScene.IsScoutResult())
            {
                return;
            }

            // Opens the eleven list; IsOpenList reports its state.
            if (eScoutResultEleven != null)
            {
                eScoutResultEleven.SetActive(true);
            }

            Sound.PlayDecideSE();
        }

        /// <summary>
        /// generate rebuilds this screen, then the four result panels refresh themselves. Box,
        /// addition and eleven are already handled inside generate.
        /// </summary>
        public void Refresh()
        {
            generate();

            if (eScoutResultStatus != null)
            {
                eScoutResultStatus.Refresh();
            }

            if (eScoutResultPlayerInfo != null)
            {
                eScoutResultPlayerInfo.Refresh();
            }

            if (eScoutResultItem != null)
            {
                eScoutResultItem.Refresh();
            }

            if (eScoutResultItemInfo != null)
            {
                eScoutResultItemInfo.Refresh();
            }
        }

        /// <summary>
        /// generate sets visibility and texts and leaves button textures alone; those come from
        /// OnEnable.
        /// </summary>
        private void generate()
        {
            // Records whether the retry layout was chosen; the release button is hidden later when
            // it is set.
            bool isRetry = false;

            // Clearing first resets m_schedule and m_step to null, so the layout block below is
            // skipped unless this call reloads both.
            clear();

            if (eScoutResultBox != null)
            {
                eScoutResultBox.SetActive(false);
            }

            if (eScoutResultAddition != null)
            {
                eScoutResultAddition.SetActive(false);
            }

            if (eScoutResultEleven != null)
            {
                eScoutResultEleven.SetActive(false);
            }




            // Everything from here to the day-free block depends on the Messanger; with none, only
            // the count badge and labels are set.
            Messanger messanger = eScoutScene.GetMessanger();
            if (messanger != null)
            {
                // The last-result index must be below Count and its entry non-null, and the same
                // holds for the gacha id in the user gacha list. With 3 results and last index 3
                // the check fails and nothing is loaded.
                if (messanger.mOriginalGachaResults != null && messanger.mOriginalGachaResults.Count > messanger.mOriginalGachaResultLastIndex && messanger.mOriginalGachaResults[messanger.mOriginalGachaResultLastIndex] != null &&
                    messanger.mUserGachas != null && messanger.mUserGachas.Count > eScoutScene.mGachaId && messanger.mUserGachas[eScoutScene.mGachaId] != null)
                {
                    // The schedule is found by the entry's schedule id, and the step by that id
                    // plus the entry's current step.
                    m_schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(messanger.mUserGachas[eScoutScene.mGachaId].gacha_schedule_id);
                    m_step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(messanger.mUserGachas[eScoutScene.mGachaId].gacha_schedule_id, messanger.mUserGachas[eScoutScene.mGachaId].step);

                    // The daily-free index, flag and time text are computed from the same entry
                    // and copied into the scene's selection fields.
                    m_dayFreeIndex = eScoutScene.GetDayFreeIndex(messanger.mUserGachas[eScoutScene.mGachaId]);
                    m_isDayFree = eScoutScene.IsDayFree(messanger.mUserGachas[eScoutScene.mGachaId], m_dayFreeIndex);
                    m_dayFreeTimeTex = eScoutScene.GetDayFreeGachaTime(messanger.mUserGachas[eScoutScene.mGachaId], m_isDayFree, m_dayFreeIndex);

                    eScoutScene.m_IsSelectGachaDayFree = m_isDayFree;
                    eScoutScene.m_SelectGachaDayFreeIndex = m_dayFreeIndex;

                    // A footballer result builds player data and its render. An item result only
                    // switches the panel and button set. Any other target type leaves
                    // m_resultButton unchanged.
                    if (ScoutScene.IsCategoryFootballer(messanger.mOriginalGachaResults[messanger.mOriginalGachaResultLastIndex].target_type))
                    {
                        // The ticket flag comes from the scene and the daily-free flag from the
                        // Messanger.
                        m_resultPlayer = ScoutScene.GetOwnedFootballerData(messanger.mOriginalGachaResults[messanger.mOriginalGachaResultLastIndex], eScoutScene.m_UsedMyTicket, messanger.mIsDayFree);
                        if (m_resultPlayer != null)
                        {
                            createTexture(m_resultPlayer);
                        }
                        // Any profile avatar from a previous result is removed before this one can
                        // be inspected.
                        clearProfileWindowResource();
                        ePlayerGet.SetActive(true);
                        eItemGet.SetActive(false);
                        m_resultButton = eResultButtonPlayer;

                        if (mPostTrigger != null)
                        {
                            // Enables SNS posting for the footballer result; an item result does
                            // not reach this line.
                            mPostTrigger.IsActive = true;
                        }
                    }
                    else if (messanger.mOriginalGachaResults[messanger.mOriginalGachaResultLastIndex].target_type == ScoutScene.TargetTypeItem)
                    {
                        ePlayerGet.SetActive(false);
                        eItemGet.SetActive(true);
                        m_resultButton = eResultButtonItem;
                    }

                }

                // The three layouts below need a schedule, a step and a button set. If any is
                // missing, the buttons keep their previous active state.
                if (m_schedule != null && m_step != null && m_resultButton != null)
                {
                    // Only an ex_gacha_type of 1 shows the box button; every other value hides it.
                    if (m_schedule.ex_gacha_type == 1)
                    {
                        if (m_resultButton.buttonBox != null)
                        {
                            m_resultButton.buttonBox.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (m_resultButton.buttonBox != null)
                        {
                            m_resultButton.buttonBox.gameObject.SetActive(false);
                        }
                    }

                    //リトライ判定
                    if (messanger.mTransactionKey != null && messanger.mRetryNum < m_schedule.retry_num)
                    {
                        // Retry layout: there is a transaction key and fewer retries used than the
                        // schedule allows. With retry_num 3 and mRetryNum 1, the retry text shows
                        // 2.
                        isRetry = true;

                        // In retry mode only OK and Retry are visible; scout, release and quit are
                        // hidden.
                        if (m_resultButton.buttonScout != null)
                        {
                            m_resultButton.buttonScout.gameObject.SetActive(false);
                        }
                        if (m_resultButton.buttonOK != null)
                        {
                            m_resultButton.buttonOK.gameObject.SetActive(true);
                        }
                        if (m_resultButton.buttonRelease != null)
                        {
                            m_resultButton.buttonRelease.gameObject.SetActive(false);
                        }
                        if (m_resultButton.buttonRetry != null)
                        {
                            m_resultButton.buttonRetry.gameObject.SetActive(true);
                        }
                        if (m_resultButton.buttonQuit != null)
                        {
                            m_resultButton.buttonQuit.gameObject.SetActive(false);
                        }

                        eNoticeRetry.SetActive(true);
                        // The remaining retry count fills the first placeholder of the localized
                        // message.
                        eTextRetry.text = string.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK30"), (m_schedule.retry_num - messanger.mRetryNum));

                        // With no retry end time this branch leaves eNoticeLimit in whatever state
                        // it already had.
                        if (messanger.mRetryEndTime != null)
                        {
                            eNoticeLimit.SetActive(true);
                            if (eRemainingTime != null)
                            {
                                // The countdown shows minute detail, uses the HOUR_1 warning type,
                                // and reads the end time in the schedule's time zone type.
                                eRemainingTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1);
                                eRemainingTime.SetTime(m_schedule.time_zone_type, messanger.mRetryEndTime, true);
                            }
                        }
                    }
                    else if (m_schedule.step_num > 1 && messanger.mUserGachas != null && messanger.mUserGachas.Count > eScoutScene.mGachaId && messanger.mUserGachas[eScoutScene.mGachaId] != null && messanger.mUserGachas[eScoutScene.mGachaId].step > 1 &&
                   messanger.mOriginalGachaResults != null && messanger.mOriginalGachaResults.Count > messanger.mOriginalGachaResultLastIndex && messanger.mOriginalGachaResults[messanger.mOriginalGachaResultLastIndex] != null)
                    {
                        // Multi-step layout: the schedule has more than one step and the user's
                        // entry is past step 1, for example step_num 3 with step 2. Scout, release
                        // and quit show, OK and retry are hidden, and the countdown uses the
                        // step's end time.
                        if (m_resultButton.buttonScout != null)
                        {
                            m_resultButton.buttonScout.gameObject.SetActive(true);
                        }
                        if (m_resultButton.buttonOK != null)
                        {
                            m_resultButton.buttonOK.gameObject.SetActive(false);
                        }
                        if (m_resultButton.buttonRelease != null)
                        {
                            m_resultButton.buttonRelease.gameObject.SetActive(true);
                        }
                        if (m_resultButton.buttonRetry != null)
                        {
                            m_resultButton.buttonRetry.gameObject.SetActive(false);
                        }
                        if (m_resultButton.buttonQuit != null)
                        {
                            m_resultButton.buttonQuit.gameObject.SetActive(true);
                        }

                        // The retry notice is off in this layout; the limit notice turns on only
                        // when a step end time exists.
                        eNoticeRetry.SetActive(false);
                        if (messanger.mUserGachas[eScoutScene.mGachaId].step_end_time != null)
                        {
                            eNoticeLimit.SetActive(true);
                            if (eRemainingTime != null)
                            {
                                eRemainingTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1);
                                eRemainingTime.SetTime(m_schedule.time_zone_type, messanger.mUserGachas[eScoutScene.mGachaId].step_end_time, true);
                            }
                        }
                    }
                    else if (messanger.mOriginalGachaResults != null && messanger.mOriginalGachaResults.Count > messanger.mOriginalGachaResultLastIndex && messanger.mOriginalGachaResults[messanger.mOriginalGachaResultLastIndex] != null)
                    {
                        // Plain layout: the same buttons as the multi-step layout, with both
                        // notices off.
                        if (m_resultButton.buttonScout != null)
                        {
                            m_resultButton.buttonScout.gameObject.SetActive(true);
                        }
                        if (m_resultButton.buttonOK != null)
                        {
                            m_resultButton.buttonOK.gameObject.SetActive(false);
                        }
                        if (m_resultButton.buttonRelease != null)
                        {
                            m_resultButton.buttonRelease.gameObject.SetActive(true);
                        }
                        if (m_resultButton.buttonRetry != null)
                        {
                            m_resultButton.buttonRetry.gameObject.SetActive(false);
                        }
                        if (m_resultButton.buttonQuit != null)
                        {
                            m_resultButton.buttonQuit.gameObject.SetActive(true);
                        }

                        eNoticeRetry.SetActive(false);
                        eNoticeLimit.SetActive(false);
                    }

                }
            }

            // Runs whenever a button set is known, even if this call did not load a schedule.
            if (m_resultButton != null)
            {
                if (m_resultButton.buttonList != null)
                {
                    // Hidden first; the eleven-draw check below decides its final state.
                    m_resultButton.buttonList.gameObject.SetActive(false);
                }

                bool isStepUp;
                // The count includes the daily-free state. A count of 0 hides the badge, and
                // isStepUp picks which localized format shows the count.
                int count = eScoutScene.GetCount(eScoutScene.mGachaId, m_isDayFree, true, out isStepUp);
                if (m_resultButton.badgeNumScout != null)
                {
                    m_resultButton.badgeNumScout.SetActive(count > 0);
                }

                if (m_resultButton.textNumScout != null)
                {
                    if (isStepUp)
                    {
                        m_resultButton.textNumScout.text = string.Format(TextDataManager.Change("MSG_GACHA_T_STEPUP_ENABLE"), count.ToString());
                    }
                    else
                    {
                        m_resultButton.textNumScout.text = string.Format(TextDataManager.Change("MSG_GACHA_T_MAIN_15"), count.ToString());
                    }
                }

                // Unlike the lookup above, this one uses the Messanger's own schedule and step
                // ids. When messanger is null, stepsData is null and the result list is never
                // touched.
                GachaStepsData stepsData = messanger != null ? GachaStepsDataManager.GetGachaStepsDataWithGroupId(messanger.mScheduleId, messanger.mStepId) : null;
                // A draw counts as eleven-draw only when its step is marked as such and the
                // results are not all items.
                bool isElevenGacha = stepsData != null && stepsData.IsElevenGacha() && !ScoutScene.IsGachaResultAllItem(messanger.mOriginalGachaResults);

                if (m_resultButton.buttonRelease != null)
                {
                    // Overrides the layout above: release shows only when the draw is neither
                    // eleven-draw nor in retry mode.
                    m_resultButton.buttonRelease.gameObject.SetActive(!isElevenGacha && !isRetry);
                }

                if (eScoutResultEleven != null)
                {
                    // The eleven list opens automatically for an eleven-draw, and its list button
                    // appears with it.
                    eScoutResultEleven.SetActive(isElevenGacha);
                }

                if (m_resultButton.buttonList != null)
                {
                    m_resultButton.buttonList.gameObject.SetActive(isElevenGacha);
                }

                // An item result never shows release, whatever was decided above.
                if (messanger != null && messanger.mOriginalGachaResults != null && messanger.mOriginalGachaResults.Count > messanger.mOriginalGachaResultLastIndex &&
               messanger.mOriginalGachaResults[messanger.mOriginalGachaResultLastIndex] != null && messanger.mOriginalGachaResults[messanger.mOriginalGachaResultLastIndex].target_type == ScoutScene.TargetTypeItem)
                {
                    if (m_resultButton.buttonRelease != null)
                    {
                        m_resultButton.buttonRelease.gameObject.SetActive(false);
                    }
                }

                // Title and button labels are looked up fresh on every generate, because
                // SetActive(false) blanks them.
                if (eTitleText != null)
                {
                    eTitleText.text = TextDataManager.Change("MSG_GACHARESULT_T_CHECK_31");
                }

                if (m_resultButton.textButtonOK != null)
                {
                    m_resultButton.textButtonOK.text = TextDataManager.Change("MSG_GACHARESULT_B_FIX");
                }
                if (m_resultButton.textButtonRelease != null)
                {
                    m_resultButton.textButtonRelease.text = TextDataManager.Change("MSG_GACHARESULT_B_RELEASE");
                }

                if (m_resultButton.textButtonList != null)
                {
                    m_resultButton.textButtonList.text = TextDataManager.Change("MSG_GACHA_LIST_03");
                }
                if (m_resultButton.textButtonQuit != null)
                {
                    m_resultButton.textButtonQuit.text = TextDataManager.Change("MSG_GACHARESULT_B_RETURN");
                }
            }

            // The daily-free notice needs a non-zero index and a non-empty time text; otherwise
            // its text is emptied and it is hidden.
            if (eTextDayFree != null && eObjectDayFree != null)
            {
                if (m_dayFreeIndex != 0 && !string.IsNullOrEmpty(m_dayFreeTimeTex))
                {
                    eTextDayFree.text = m_dayFreeTimeTex;
                    eObjectDayFree.SetActive(true);
                }
                else
                {
                    eTextDayFree.text = string.Empty;
                    eObjectDayFree.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Repeated calls with unchanged values do nothing. The Messanger and the user gacha entry
        /// at mGachaId must exist, since they are used without checks.
        /// </summary>
        public void UpdateDayFree()
        {
            Messanger messanger = eScoutScene.GetMessanger();

            int dayFreeIndex = eScoutScene.GetDayFreeIndex(messanger.mUserGachas[eScoutScene.mGachaId]);
            bool isDayFree = eScoutScene.IsDayFree(messanger.mUserGachas[eScoutScene.mGachaId], dayFreeIndex);
            string dayFreeTex = eScoutScene.GetDayFreeGachaTime(messanger.mUserGachas[eScoutScene.mGachaId], isDayFree, dayFreeIndex);

            if (dayFreeIndex != m_dayFreeIndex || isDayFree != m_isDayFree || dayFreeTex != m_dayFreeTimeTex)
            {
                m_dayFreeIndex = dayFreeIndex;
                m_isDayFree = isDayFree;
                m_dayFreeTimeTex = dayFreeTex;

                // The scene's selection fields are updated the same way generate updates them.
                eScoutScene.m_IsSelectGachaDayFree = m_isDayFree;
                eScoutScene.m_SelectGachaDayFreeIndex = m_dayFreeIndex;

                if (m_resultButton != null)
                {
                    bool isStepUp;
                    // The daily-free state changes the count, so the badge and count text are
                    // rebuilt.
                    int count = eScoutScene.GetCount(eScoutScene.mGachaId, m_isDayFree, true, out isStepUp);
                    if (m_resultButton.badgeNumScout != null)
                    {
                        m_resultButton.badgeNumScout.SetActive(count > 0);
                    }

                    if (m_resultButton.textNumScout != null)
                    {
                        if (isStepUp)
                        {
                            m_resultButton.textNumScout.text = string.Format(TextDataManager.Change("MSG_GACHA_T_STEPUP_ENABLE"), count.ToString());
                        }
                        else
                        {
                            m_resultButton.textNumScout.text = string.Format(TextDataManager.Change("MSG_GACHA_T_MAIN_15"), count.ToString());
                        }
                    }
                }
                if (eTextDayFree != null && eObjectDayFree != null)
                {
                    if (m_dayFreeIndex != 0 && !string.IsNullOrEmpty(m_dayFreeTimeTex))
                    {
                        eTextDayFree.text = m_dayFreeTimeTex;
                        eObjectDayFree.SetActive(true);
                    }
                    else
                    {
                        eTextDayFree.text = string.Empty;
                        eObjectDayFree.SetActive(false);
                    }
                }

                //詳細を開いてる時は更新
                if (eScoutResultPlayerInfo != null && eScoutResultPlayerInfo.gameObject.activeSelf)
                {
                    // Only an info panel that is currently open is refreshed.
                    eScoutResultPlayerInfo.Refresh();
                }

                if (eScoutResultItemInfo != null && eScoutResultItemInfo.gameObject.activeSelf)
                {
                    eScoutResultItemInfo.Refresh();
                }
            }
        }
        /// <summary>
        /// Updates only the retry and limit notices, using the same conditions as generate but
        /// checking mTimer instead of end times, and never touching the countdown. It does nothing
        /// until generate has loaded a schedule and a step.
        /// </summary>
        public void BadgeUpdate()
        {
            Messanger messanger = eScoutScene.GetMessanger();
            if (messanger != null && m_schedule != null && m_step != null)
            {
                //リトライ判定
                if (messanger.mTransactionKey != null && messanger.mRetryNum < m_schedule.retry_num)
                {
                    // Same message and count as in generate's retry layout.
                    eNoticeRetry.SetActive(true);
                    eTextRetry.text = string.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK30"), (m_schedule.retry_num - messanger.mRetryNum));

                    if (messanger.mTimer != null)
                    {
                        eNoticeLimit.SetActive(true);
                    }
                }
                else if (m_schedule.step_num > 1 && messanger.mUserGachas != null && messanger.mUserGachas.Count > eScoutScene.mGachaId && messanger.mUserGachas[eScoutScene.mGachaId] != null && messanger.mUserGachas[eScoutScene.mGachaId].step > 1)
                {
                    // Multi-step case: the retry notice is off, and the limit notice turns on only
                    // while a timer exists.
                    eNoticeRetry.SetActive(false);
                    if (messanger.mTimer != null)
                    {
                        eNoticeLimit.SetActive(true);
                    }
                }
                else
                {
                    // No retry and no later step, so both notices are off.
                    eNoticeRetry.SetActive(false);
                    eNoticeLimit.SetActive(false);
                }
            }
        }
        /// <summary>
        /// プレイヤー取得画像の生成
        /// </summary>
        private void createTexture(OwnedFootballerData playerData)
        {
            // A null footballer gets no avatar and no render.
            if (playerData == null)
            {
                return;
            }

            // The person's look is set first; the uniform matching the position is added after it.
            PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();

            avatarInfo.SetInfomation(playerData.commonData.GetPersonAvatarInfomation());

            //ユニフォームの情報を設定
            UniformAvatarInfomation uniformAvatarInfo = new UniformAvatarInfomation();
            // Positions 1 to 3 take the user's field uniform, the field body texture and number
            // 10. Position 4 takes the keeper uniform, the keeper body texture and number 1. Any
            // other id gets no uniform.
            switch ((int)playerData.commonData.position_id)
            {
                case 1:
                case 2:
                case 3:
                    uniformAvatarInfo.shirt_id = GameStateManager.mUserData.mValue.field_uniform_items.shirt_item_id;
                    uniformAvatarInfo.pants_id = GameStateManager.mUserData.mValue.field_uniform_items.pants_item_id;

                    uniformAvatarInfo.socks_id = GameStateManager.mUserData.mValue.field_uniform_items.socks_item_id;
                    uniformAvatarInfo.shoes_id = GameStateManager.mUserData.mValue.field_uniform_items.shoes_item_id;

                    uniformAvatarInfo.gloves_id = GameStateManager.mUserData.mValue.field_uniform_items.gloves_item_id;

                    uniformAvatarInfo.player_type = PlayerAvatarType.FieldPlayer;

                    avatarInfo.SetInfomation(uniformAvatarInfo,
                        GameStateManager.mLocalAssetsVarsion.GetFeildPlayerBodyTexture(false));

                    avatarInfo.uniformNumber = 10;       //ユニホームに背番号をつける場合の番号（1～99）

                    break;
                case 4:
                    uniformAvatarInfo.shirt_id = GameStateManager.mUserData.mValue.keeper_uniform_items.shirt_item_id;
                    uniformAvatarInfo.pants_id = GameStateManager.mUserData.mValue.keeper_uniform_items.pants_item_id;

                    uniformAvatarInfo.socks_id = GameStateManager.mUserData.mValue.keeper_uniform_items.socks_item_id;
                    uniformAvatarInfo.shoes_id = GameStateManager.mUserData.mValue.keeper_uniform_items.shoes_item_id;

                    uniformAvatarInfo.gloves_id = GameStateManager.mUserData.mValue.keeper_uniform_items.gloves_item_id;

                    uniformAvatarInfo.player_type = PlayerAvatarType.GoalKeeper;

                    avatarInfo.SetInfomation(uniformAvatarInfo,
                        GameStateManager.mLocalAssetsVarsion.GetGoalKeeperBodyTexture(false));

                    avatarInfo.uniformNumber = 1;       //ユニホームに背番号をつける場合の番号（1～99）

                    break;
            }

            // The avatar is parented to this object, plays its animation, is hidden and is placed
            // 1000 units below local origin; it is only seen through the render.
            m_avatar = PlayerAvatar.AvatarController.Create(avatarInfo, true, false);
            m_avatar.transform.SetParent(this.transform, false);

            m_avatar.PlayAnimation(PlayerAvatar.AnimationId.F_Halfspeed, PlayMode.StopSameLayer);
            m_avatar.gameObject.name = playerData.commonData.name;
            m_avatar.SetVisible(false);

            Transform avatarTransform = m_avatar.GetComponent<Transform>();
            avatarTransform.localPosition = new Vector3(0.0f, -1000.0f, 0.0f);

            //リトライ、限界時は顔をスマイルにする
            Messanger messanger = eScoutScene.GetMessanger();
            // Outside retry mode the face is set to smile. Because m_resultPlayer and m_avatar are
            // both set by now, that call queues its own render before the request below.
            if (messanger != null && m_schedule != null)
            {
                if (messanger.mTransactionKey == null || messanger.mRetryNum >= m_schedule.retry_num)
                {
                    setFaceLookScoutResultPlayer(PlayerAvatar.AvatarDefine.FaceLookType.SMILE);
                }
            }

            // The render uses the standing motion at its first frame, the scout-result camera and
            // a 512 size.
            RenderPlayer.RenderSetting renderSetting = new RenderPlayer.RenderSetting();
            renderSetting.mMotion = "StatusStandA";
            renderSetting.mMotionNormalizedTime = 0.0f;
            renderSetting.mCameraType = RenderPlayer.CameraType.SCOUT_RESULT;		// タイプ
            renderSetting.mSize = RenderPlayer.ResolutionSize.SIZE_512;   // 画像のサイズ

            // リクエスト追加.
            RenderPlayer.mInstance.RenderRequest(m_avatar, renderSetting, new RenderPlayer.SetImageCallBack(setTexture), false, RenderPlayer.Priority.LAST);
        }

        /// <summary>
        /// Render callback: stores the texture and activates this object, and Update then makes the
        /// image visible.
        /// </summary>
        private void setTexture(Texture2D _texture)
        {
            if (eImageFootballer != null)
            {
                eImageFootballer.texture = _texture;
            }
            base.gameObject.SetActive(true);
        }

        /// <summary>
        /// False when no eleven panel is assigned.
        /// </summary>
        public bool IsOpenList()
        {
            if (eScoutResultEleven != null)
            {
                return eScoutResultEleven.gameObject.activeSelf;
            }
            return false;
        }

        public void LockTutorialSecondScoutEnd()
        {

        }

        /// <summary>
        /// Empties the texts and image, and forgets the schedule and step. m_resultButton and the
        /// daily-free fields are kept.
        /// </summary>
        private void clear()
        {
            if (eImageFootballer != null)
            {
                eImageFootballer.texture = null;
            }

            if (eTitleText != null)
            {
                eTitleText.text = string.Empty;
            }

            if (eTextRetry != null)
            {
                eTextRetry.text = string.Empty;
            }

            m_schedule = null;
            m_step = null;

            // The footballer's data references are dropped one by one before the field itself is
            // nulled.
            if (m_resultPlayer != null)
            {
                //生成したものはGCにはころころされないので個別に消す
                m_resultPlayer.pcData = null;
                m_resultPlayer.commonData = null;
                m_resultPlayer.dynamicData = null;
                m_resultPlayer.levelData = null;
                m_resultPlayer = null;
            }

            clearProfileWindowResource();

            // CleanAvatar runs before Destroy, and the field is nulled so later calls skip it.
            if (m_avatar != null)
            {
                m_avatar.CleanAvatar();
                Destroy(m_avatar.gameObject);
                m_avatar = null;
            }
        }

        /// <summary>
        /// Does nothing when no profile avatar exists, so clear, generate and the window-close
        /// callback can all call it.
        /// </summary>
        private void clearProfileWindowResource()
        {
            if (m_resultAvatar != null)
            {
                m_resultAvatar.CleanAvatar();
                Destroy(m_resultAvatar.gameObject);
                m_resultAvatar = null;
            }
        }

        /// <summary>
        /// 選手スカウト結果の選手の顔を変える
        /// </summary>
        /// <param name="face_look_type"></param>
        private void setFaceLookScoutResultPlayer(PlayerAvatar.AvatarDefine.FaceLookType face_look_type)
        {
            // Does nothing for item results or after clear, since both the footballer and its
            // avatar are needed.
            if (m_resultPlayer == null || m_avatar == null)
            {
                return;
            }

            // The face data comes from commonData, then pcData, then a lookup by footballer_id; if
            // all are null, the face is left unchanged.
            CommonFootballerData commonFootballerData = m_resultPlayer.commonData;
            if (commonFootballerData == null)
            {
                commonFootballerData = m_resultPlayer.pcData;
            }
            if (commonFootballerData == null)
            {
                commonFootballerData = PcFootballerDataManager.Get(m_resultPlayer.footballer_id);
            }
            if (commonFootballerData == null)
            {
                return;
            }

            // After the face changes, the same render settings as createTexture are queued, so
            // setTexture replaces the shown image with the new face.
            m_avatar.SetFaceLook(face_look_type, commonFootballerData, 0.0f, 0.0f);

            RenderPlayer.RenderSetting renderSetting = new RenderPlayer.RenderSetting();
            renderSetting.mMotion = "StatusStandA";
            renderSetting.mMotionNormalizedTime = 0.0f;
            renderSetting.mCameraType = RenderPlayer.CameraType.SCOUT_RESULT;        // タイプ
            renderSetting.mSize = RenderPlayer.ResolutionSize.SIZE_512;   // 画像のサイズ
                                                                          // リクエスト追加.
            RenderPlayer.mInstance.RenderRequest(m_avatar, renderSetting, new RenderPlayer.SetImageCallBack(setTexture), false, RenderPlayer.Priority.LAST);
        }
    }
}
