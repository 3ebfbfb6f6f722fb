/*
 * Drives the arena's last-ranking reward screen: it shows the player's previous ranking result,
 * then hands out the ranking awards through a dialog and closes itself. OnEnable starts the
 * CupInit coroutine, which reads the last ranking awards from ArenaDataManager. Ranks 1 to 3 first
 * run the separately loaded championship controller scene, and every other rank goes straight to
 * the result panel. Update then steps through a top-level STATE and one of two sub-state machines,
 * which advance on fader, animation, callback and button events. Taps and the back button move the
 * secretary comment on, and the last step unregisters and deletes this scene and opens the award
 * dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Arena;

namespace Arena
{
    /// <summary>
    /// Runs as the ARENA_REWARD scene object inside the common menu. m_nowState picks which
    /// per-frame handler Update runs, and m_lastRankState and m_championshipState hold the progress
    /// inside the two longer phases.
    /// </summary>
    public class ArenaRewardScene : SceneBaseInMenuCommon
    {
        #region シリアライズ化される変数
        /// <summary>
        /// Inspector slot for one togglable cup-screen object. e_cupObjAll keeps one per OBJ entry,
        /// and SetStateAndObj switches them on or off.
        /// </summary>
        [System.Serializable]
        public class CupObj
        {
            public GameObject baseObj = null;
        }

        /// <summary>
        /// Inspector references to the sliding result panel, its Animator, and the
        /// AnimationControler whose finish flag ends the SLIDE_IN step.
        /// </summary>
        [System.Serializable]
        public class LastResultAnimObj
        {
            public GameObject obj = null;
            public Animator anim = null;
            /// <summary>
            /// Its m_IsFinish flag is cleared when the slide-in starts and polled every frame until
            /// it turns true again.
            /// </summary>
            public AnimationControler animCtrl = null;
        }
        #endregion
        #region 列挙型
        /// <summary>
        /// Top-level phases. The values from INIT upward double as row indexes into OBJ_FLG_TBL, so
        /// the enum order and the table rows must stay aligned.
        /// </summary>
        private enum STATE
        {
            INVALID = -1,
            INIT = 0,
            LAST_RANK_RESULT,
            CHAMPIONSHIP,
            WAIT_SLIDE_OUT,
            WAIT_FADE_OUT,
            STATE_MAX,
        };

        /// <summary>
        /// Column indexes into OBJ_FLG_TBL and slot indexes into e_cupObjAll. OBJ_MAX sizes both.
        /// </summary>
        private enum OBJ
        {
            OBJ_LAST_RANK = 0,
            OBJ_KAMIFUBUKI,
            OBJ_MAX,
        };

        /// <summary>
        /// Active flags per STATE row and OBJ column. Only LAST_RANK_RESULT (row 1) turns on
        /// OBJ_LAST_RANK; every row hides the confetti holder, which PlayKamifubuki enables itself.
        /// The table needs one row for each STATE from 0 up to STATE_MAX minus one.
        /// </summary>
        private static readonly bool[,] OBJ_FLG_TBL =
        {
            { false, false },
            { true, false },
            { false, false },
            { false, false },
            { false, false },
        };

        /// <summary>
        /// Steps of the result panel. START waits for the fader, SLIDE_IN waits for the animation,
        /// and WAIT, COMMENT and GET each advance on a tap or back press.
        /// </summary>
        private enum LAST_RANK_STATE
        {
            START,
            SLIDE_IN,
            WAIT,
            COMMENT,
            GET,
            MAX,
        }

        /// <summary>
        /// Steps of the championship sequence. START loads and initializes the controller, WAIT
        /// idles until ChampionshipEndCallback, and END1 and END2 tear it down over two frames.
        /// </summary>
        private enum CHAMPIONSHIP_STATE
        {
            START,
            WAIT,
            END1,
            END2,
            MAX,
        }
        #endregion

        /// <summary>
        /// Animator state played on the result panel when it slides in.
        /// </summary>
        private static readonly string LAST_RANK_IN_ANIM_NAME = "LastRank1";

        /// <summary>
        /// Local asset bundle that holds the PhaseResultRank textures used for the top-three rank
        /// image.
        /// </summary>
        private static readonly string CUP_ASSET_RESULT_NAME = "language_cup";

        private STATE m_nowState = STATE.INIT;
        /// <summary>
        /// State applied by StartFadeIn once a fade-out finishes. CupInit and StartFadeIn reset it
        /// to INVALID.
        /// </summary>
        private STATE m_nextState = STATE.INVALID;
        /// <summary>
        /// Reset to 0 when the GET step is entered from COMMENT, and incremented on each further
        /// tap in GET.
        /// </summary>
        private int m_lastRankAwardCount = 0;
        /// <summary>
        /// Two slots, one per OBJ entry, filled in the inspector.
        /// </summary>
        public CupObj[] e_cupObjAll = new CupObj[(int)OBJ.OBJ_MAX];
        public LastResultAnimObj e_lastResultAnimObj = new LastResultAnimObj();
        /// <summary>
        /// MAX serves as the idle value until SetLastRank sets START.
        /// </summary>
        private LAST_RANK_STATE m_lastRankState = LAST_RANK_STATE.MAX;
        /// <summary>
        /// MAX serves as the idle value both before the championship is entered and after END2 has
        /// run.
        /// </summary>
        private CHAMPIONSHIP_STATE m_championshipState = CHAMPIONSHIP_STATE.MAX;
        /// <summary>
        /// Controller found in the championship scene. It stays null until that scene is loaded,
        /// and is cleared again in END1 after the scene is deleted.
        /// </summary>
        private ChampionshipController m_championship_ctrl = null;

        public Text eTitleText;
        public Text eCupNameText;
        public Text eUnionNameText;
        public GameObject eUnionNameObj;
        public Image eUnionNameBaseImage;
        public RawImage eImageFrame;
        public RawImage eItemImage;
        public Text eItemImageText;
        public Text eItemNumText;
        public Text eRankNumText;
        public Text eOtherRankText;
        public GameObject eImageRankObj;
        public Text eRankOutText;

        public Text eInRankNumText;
        public Text eInOtherRankText;

        public GameObject eSecretaryWindowObj;
        public GameObject eSecretaryTextFrameObj;

        /// <summary>
        /// Hands this object to SceneChanger under ARENA_REWARD and calls the base ActivateScene
        /// with both flags false. Unity runs Awake before the first OnEnable, so the registration
        /// exists before CupInit starts.
        /// </summary>
        public void Awake()
        {
            SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.ARENA_REWARD, this);
            ActivateScene(false, false);
        }

        /// <summary>
        /// Resets the top state to INIT, which makes Update idle, then starts CupInit, which picks
        /// the real first state.
        /// </summary>
        private void initialize()
        {
            m_nowState = STATE.INIT;

            StartCoroutine(CupInit());
        }

        /// <summary>
        /// Fires on every activation, so each time the scene is shown it re-reads the award data
        /// and starts over.
        /// </summary>
        public void OnEnable()
        {
            initialize();
        }

        // Update is called once per frame
        public void Update()
        {
            // INIT has no handler and waits for CupInit. WAIT_SLIDE_OUT has no case here and
            // therefore does nothing.
            switch (m_nowState)
            {
                case STATE.INIT:
                    {
                        break;
                    }

                case STATE.LAST_RANK_RESULT:
                    {
                        UpdateLastRankResult();
                        break;
                    }

                case STATE.CHAMPIONSHIP:
                    {
                        UpdateChampionship();
                        break;
                    }

                case STATE.WAIT_FADE_OUT:
                    {
                        // Holds the state until the fader finishes, then StartFadeIn applies
                        // m_nextState and fades back in.
                        if (!Fader.Instance.IsFade())
                        {
                            StartFadeIn();
                        }

                        break;
                    }
            }

            // Unity overloads == for destroyed objects, so this skips the back-button call once
            // the object has been torn down.
            if (this != null && this.gameObject != null)
            {
                // Back on the scene root calls ClickBackButton, whose body is empty, so a back
                // press here does nothing beyond what BackButtonManager does itself.
                BackButtonManager.Instance.BackButtonProc(this.gameObject, ClickBackButton);
            }
        }

        /// <summary>
        /// Chooses the first phase. With no arena info or no last ranking awards it closes the
        /// scene at once. Ranks 1, 2 and 3 get the championship intro, and any other rank, 0
        /// included, goes straight to the result panel.
        /// </summary>
        private IEnumerator CupInit()
        {
            // Both checks must pass, because every later step reads m_LastRankingAwards without
            // its own null check.
            if (!ArenaDataManager.HasArenaInfo() || !ArenaDataManager.HasLastRankingAwards())
            {
                exitScene();
            }
            else
            {
                RankingAwards rank_awards = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastRankingAwards;

                // Hides the common menu for the whole sequence. LastResultSetFadeOut switches it
                // to OTHER_NOFOOTER again at the end.
                MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);

                int rank = rank_awards.rank;

                // Example: rank 2 fades out, loads the team and enters CHAMPIONSHIP. Rank 7 builds
                // the panel and enters LAST_RANK_RESULT directly.
                switch (rank)
                {
                    case 1:
                    case 2:
                    case 3:
                        {
                            // This fade-out covers the switch to the championship scene, and END2
                            // starts the matching fade-in.
                            Fader.Instance.FadeStart(Fader.Type.FADE_OUT);
                            InitTeamData();
                            // SetStateAndObj loads the championship controller scene and sets
                            // m_championshipState to START.
                            setStateChampionship();

                            break;
                        }

                    default:
                        {
                            // The panel texts must be filled before the state changes, because the
                            // LAST_RANK_RESULT handler starts the slide-in as soon as the fader is
                            // idle.
                            SetLastRank();
                            SetStateAndObj(STATE.LAST_RANK_RESULT);
                            break;
                        }
                }

                // 順位前後アニメのうち未使用のアニメを非表示に設定
                GameObject inGradeObj = e_lastResultAnimObj.obj.transform.Find("InGrade").gameObject;
                // Looked up without a null check, so the result panel prefab must contain an
                // InGrade child. Its Base and SafeWidth/Text children are optional.
                inGradeObj.SetActive(false);

                Transform inGradeBaseTra = e_lastResultAnimObj.obj.transform.Find("InGrade/Base");
                if (inGradeBaseTra != null)
                {
                    inGradeBaseTra.gameObject.SetActive(false);
                }
                Transform inGradeTextTra = e_lastResultAnimObj.obj.transform.Find("InGrade/SafeWidth/Text");
                if (inGradeTextTra != null)
                {
                    inGradeTextTra.gameObject.SetActive(false);
                }

                // Clears any pending post-fade state left from an earlier activation.
                m_nextState = STATE.INVALID;

                yield return true;
            }
        }

        /// <summary>
        /// Puts the arena deck in place as the current team and reloads the player team on this
        /// object's coroutine runner before the championship scene is shown.
        /// </summary>
        private void InitTeamData()
        {
            EditTeamData teamData = TeamManager.mInstance.mEditTeam;
            // Switches the edit data to the arena deck, then runs AfterSetup on the resulting
            // current team.
            teamData.ChangeCurrentDeck(EditTeamData.SelectType.ARENA);
            teamData.m_CurrentTeamData.AfterSetup();

            TeamManager teamManager = TeamManager.mInstance;
            // The stop is only attempted when a player team exists but has not finished setting
            // up. LoadPlayerTeam is started in every case.
            if (teamManager.mPlayerTeam != null && !teamManager.mPlayerTeam.TeamSetUp)
            {
                StopCoroutine(TeamManager.mInstance.LoadPlayerTeam());
            }
            StartCoroutine(teamManager.LoadPlayerTeam());
        }

        /// <summary>
        /// Per-frame driver of the result panel. Nothing advances while BackButtonManager has no
        /// instance.
        /// </summary>
        private void UpdateLastRankResult()
        {
            BackButtonManager backman = BackButtonManager.Instance;

            if (backman != null)
            {
                switch (m_lastRankState)
                {
                    case LAST_RANK_STATE.START:
                        {
                            // Waits out any running fade, so on the championship path the panel
                            // only slides in after the 0.25 second fade-in from END2 ends.
                            if (!Fader.Instance.IsFade())
                            {
                                m_lastRankState = LAST_RANK_STATE.SLIDE_IN;
                                e_lastResultAnimObj.obj.SetActive(true);
                                e_lastResultAnimObj.anim.Play(LAST_RANK_IN_ANIM_NAME);
                                // Cleared after Play so that a finish flag left from an earlier
                                // run cannot skip SLIDE_IN.
                                e_lastResultAnimObj.animCtrl.m_IsFinish = false;
                                // Registers the panel with the back-button stack. The WAIT,
                                // COMMENT and GET cases pass this same object to BackButtonProc,
                                // and LastResultSetFadeOut removes it.
                                backman.AddList(e_lastResultAnimObj.obj);

                                // 紙吹雪再生
                                int ranking = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastRankingAwards.rank;
                                // The same 1 to 3 range that CupInit sends through the
                                // championship path. Other ranks get no confetti.
                                if (ranking >= 1 && ranking <= 3)
                                {
                                    StartCoroutine(PlayKamifubuki(ranking));
                                }

                                //順位下がった時のファンファーレと曲を流す
                                Sound.Play(Sound.JINGLE.ID_002);
                                // The second argument is true for the BGM and absent for the
                                // jingle, and LastResultSetFadeOut later passes true when it
                                // switches to ID_000.
                                Sound.Play(Sound.BGM.ID_006,true);
                            }

                            break;
                        }

                    case LAST_RANK_STATE.SLIDE_IN:
                        {
                            // Stays in SLIDE_IN until the AnimationControler reports that the
                            // slide-in has finished.
                            if (e_lastResultAnimObj.animCtrl.m_IsFinish)
                            {
                                m_lastRankState = LAST_RANK_STATE.WAIT;
                            }

                            break;
                        }

                    case LAST_RANK_STATE.WAIT:
                        {
                            // In the last three steps the back button runs ClickLastResultButton,
                            // so back and tap advance the panel the same way.
                            backman.BackButtonProc(e_lastResultAnimObj.obj, ClickLastResultButton);
                            break;
                        }

                    case LAST_RANK_STATE.COMMENT:
                        {
                            backman.BackButtonProc(e_lastResultAnimObj.obj, ClickLastResultButton);
                            break;
                        }

                    case LAST_RANK_STATE.GET:
                        {
                            backman.BackButtonProc(e_lastResultAnimObj.obj, ClickLastResultButton);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Per-frame driver of the championship intro. It skips the frame while SceneChanger has no
        /// instance, and each step that is not ready breaks out so it is retried on the next frame.
        /// </summary>
        private void UpdateChampionship()
        {
            SceneChanger sceneChanger = SceneChanger.Instance;

            if (sceneChanger != null)
            {
                switch (m_championshipState)
                {
                    case CHAMPIONSHIP_STATE.START:
                        {
                            // SceneLoad was issued in SetStateAndObj, and this waits until
                            // SceneChanger reports the scene loaded.
                            if (!sceneChanger.IsLoaded(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER))
                            {
                                break;
                            }

                            // The scene is activated before its GameObject is fetched and
                            // initialized below.
                            if (!sceneChanger.IsActive(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER))
                            {
                                sceneChanger.SceneSetActive(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER, true);
                            }

                            // After Init was called on an earlier frame, this waits here until the
                            // controller reports IsInitEnd, then falls through to WAIT.
                            if (m_championship_ctrl != null)
                            {
                                if (!m_championship_ctrl.IsInitEnd())
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // On the first ready frame this fetches the controller, calls Init
                                // and breaks, so the move to WAIT happens no earlier than the next
                                // frame.
                                GameObject champ_obj = sceneChanger.GetScene(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER);
                                if (champ_obj != null)
                                {
                                    m_championship_ctrl = champ_obj.GetComponent<ChampionshipController>();
                                    if (m_championship_ctrl != null)
                                    {
                                        int phase = (int)ChampionshipController.PHASE.CHAMPION;

                                        string city_name = string.Empty;
                                        int rank = 1;

                                        // The CHAMPION default is overwritten at once, so Init
                                        // always receives FINAL together with the schedule name
                                        // and the real rank.
                                        phase = (int)ChampionshipController.PHASE.FINAL;
                                        city_name = getRankingScheduleName();
                                        rank = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastRankingAwards.rank;

                                        // Example: rank 1 passes PART.A, while rank 2 or 3 passes
                                        // PART.B.
                                        ChampionshipController.PART arena_part = ChampionshipController.PART.A;
                                        if (rank != 1)
                                        {
                                            arena_part = ChampionshipController.PART.B;
                                        }

                                        // ChampionshipEndCallback is the only route out of WAIT,
                                        // and it sets END1.
                                        m_championship_ctrl.Init(ChampionshipEndCallback, rank, arena_part, phase, city_name, null, null);
                                    }

                                    // Whether or not the component was found, the state stays
                                    // START. A missing component means the lookup repeats every
                                    // frame.
                                    break;
                                }

                                break;
                            }

                            m_championshipState = CHAMPIONSHIP_STATE.WAIT;

                            break;
                        }

                    case CHAMPIONSHIP_STATE.WAIT:
                        {
                            break;
                        }

                    case CHAMPIONSHIP_STATE.END1:
                        {
                            // END1 and END2 run on two separate frames: this one unloads the
                            // controller and builds the panel, and the next one switches state and
                            // fades in.
                            m_championshipState = CHAMPIONSHIP_STATE.END2;

                            sceneChanger.SceneSetActive(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER, false);
                            // The scene is deactivated before it is deleted, and the cached
                            // reference is dropped because it would point at the removed scene.
                            sceneChanger.DeleteScene(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER);
                            m_championship_ctrl = null;

                            // Fills the panel texts and sets m_lastRankState to START, ready for
                            // when the top state changes on the next frame.
                            SetLastRank();

                            break;
                        }

                    case CHAMPIONSHIP_STATE.END2:
                        {
                            // Setting MAX first keeps this step from running a second time.
                            m_championshipState = CHAMPIONSHIP_STATE.MAX;

                            setStateLastRankResult();
                            // This fade-in matches the fade-out from CupInit, and the START step
                            // of the panel waits for it to end.
                            Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Passed to ChampionshipController.Init. When it is invoked, the WAIT step gives way to
        /// the teardown in END1.
        /// </summary>
        private void ChampionshipEndCallback()
        {
            m_championshipState = CHAMPIONSHIP_STATE.END1;
        }

        /// <summary>
        /// Fills the result panel from the last ranking awards and leaves m_lastRankState at START.
        /// Both the direct path and END1 call it before the panel is shown.
        /// </summary>
        private void SetLastRank()
        {
            RectTransform rt = e_lastResultAnimObj.obj.GetComponent<RectTransform>();
            // Puts the panel back at its anchor origin.
            rt.anchoredPosition3D = new Vector3(0, 0, 0);

            if (eUnionNameObj != null)
            {
                eUnionNameObj.SetActive(true);
            }
            if (eUnionNameBaseImage != null)
            {
                // The union name object is shown, but its base image is made fully transparent and
                // disabled, and its text is cleared.
                eUnionNameBaseImage.color = new Color(1, 1, 1, 0);
                eUnionNameBaseImage.enabled = false;
            }
            if (eUnionNameText != null)
            {
                eUnionNameText.text = string.Empty;
            }

            eTitleText.text =
                    TextFormatter.Format(TextDataManager.Change("MSG_ARENA_T_TELOP_RANKING_RESULT"), new object[] { });

            // The schedule name is looked up from the awards id, and an empty string is used when
            // no schedule is found.
            string champ_part = getRankingScheduleName();
            eCupNameText.text =
                TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_TELOPDEFAULT01"),
                new object[] { champ_part });

            int rank = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastRankingAwards.rank;
            // The raw int rank is cast to Arena.RANK. The three medal values build the image rank,
            // UNRANKED shows the out-of-rank text, and any other value shows the number with its
            // suffix.
            switch ((Arena.RANK)rank)
            {
                case Arena.RANK.GOLD:
                case Arena.RANK.SILVER:
                case Arena.RANK.BRONZE:
                    {
                        SetLastRankRanking123(rank);
                        break;
                    }

                // Hides both rank texts and shows MSG_PHASERESULT_T_07 in their place. This works
                // only when eRankOutText is assigned.
                case Arena.RANK.UNRANKED:
                    {
                        eRankNumText.gameObject.SetActive(false);
                        eRankNumText.text = string.Empty;
                        eOtherRankText.gameObject.SetActive(false);
                        eOtherRankText.text = string.Empty;

                        if (eRankOutText != null)
                        {
                            eRankOutText.gameObject.SetActive(true);
                            eRankOutText.text = TextDataManager.Change("MSG_PHASERESULT_T_07");
                        }
                        break;
                    }

                // The number and its ending are set as two separate texts, the first formatted
                // from MSG_ARENA_T_RANK04 with the rank and the second from
                // GameCommonManager.GetRankEndString.
                default:
                    {
                        eRankNumText.gameObject.SetActive(true);
                        eRankNumText.text =
                            TextFormatter.Format(TextDataManager.Change("MSG_ARENA_T_RANK04"), new object[] { rank });
                        eOtherRankText.gameObject.SetActive(true);
                        eOtherRankText.text = GameCommonManager.GetRankEndString(rank);

                        if (eRankOutText != null)
                        {
                            eRankOutText.gameObject.SetActive(false);
                            eRankOutText.text = string.Empty;
                        }

                        break;
                    }
            }

            // 秘書席フレーム非表示
            eSecretaryWindowObj.SetActive(false);
            eSecretaryTextFrameObj.SetActive(false);
            // 秘書席の報酬内容画像を非表示
            e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ItemText").gameObject.SetActive(false);
            e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ButtonDown").gameObject.SetActive(false);
            e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ItemFrame").gameObject.SetActive(false);

            // Arms the panel sub-state. The slide-in itself waits for Update in the
            // LAST_RANK_RESULT state.
            m_lastRankState = LAST_RANK_STATE.START;
        }

        /// <summary>
        /// Shows the rank image and its effects. Any rank outside 1 to 3 is ignored.
        /// </summary>
        private void SetLastRankRanking123(int rank)
        {
            if (rank >= 1 && rank <= 3)
            {
                // Maps the 1-based rank to a 0-based texture suffix. Example: rank 2 gives index 1
                // and the texture "PhaseResultRank1".
                int index = rank - 1;

                GameObject rankObj = e_lastResultAnimObj.obj.transform.Find("Rank").gameObject;
                GameObject img_rank = rankObj.transform.Find("ImageRank").gameObject;
                GameObject scale_eff0 = rankObj.transform.Find("ScaleEffect0").gameObject;
                GameObject scale_eff1 = rankObj.transform.Find("ScaleEffect1").gameObject;
                rankObj.transform.Find("Effect0").gameObject.SetActive(true);
                rankObj.transform.Find("Effect1").gameObject.SetActive(true);
                rankObj.transform.Find("SlideEffect").gameObject.SetActive(true);
                rankObj.transform.Find("SlideEffect2").gameObject.SetActive(true);

                // The effect objects are already enabled at this point. When the bundle fails to
                // load, the image and the scale effects stay inactive with no texture.
                AssetBundle result_ab = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(CUP_ASSET_RESULT_NAME);
                if (result_ab != null)
                {
                    // The same texture is loaded three times, once for the rank image and once for
                    // each scale effect copy.
                    img_rank.GetComponent<RawImage>().texture = result_ab.LoadAsset("PhaseResultRank" + index, typeof(Texture2D)) as Texture2D;
                    img_rank.SetActive(true);

                    scale_eff0.GetComponent<RawImage>().texture = result_ab.LoadAsset("PhaseResultRank" + index, typeof(Texture2D)) as Texture2D;
                    scale_eff0.SetActive(true);

                    scale_eff1.GetComponent<RawImage>().texture = result_ab.LoadAsset("PhaseResultRank" + index, typeof(Texture2D)) as Texture2D;
                    scale_eff1.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Sets the top state and, for states below WAIT_SLIDE_OUT, syncs the cup objects with that
        /// state's row of OBJ_FLG_TBL. Entering CHAMPIONSHIP also starts the controller scene load.
        /// </summary>
        private void SetStateAndObj(STATE new_state)
        {
            m_nowState = new_state;

            // Only rows 0 to 2 are used here. The comparison rests on the enum order INIT,
            // LAST_RANK_RESULT, CHAMPIONSHIP, WAIT_SLIDE_OUT.
            if (m_nowState < STATE.WAIT_SLIDE_OUT)
            {
                // SetActive is called only when the current state differs, and empty slots are
                // skipped. Example: LAST_RANK_RESULT enables OBJ_LAST_RANK and disables the
                // confetti holder.
                for (int i = 0; i < (int)OBJ.OBJ_MAX; i++)
                {
                    if (e_cupObjAll[i].baseObj != null && e_cupObjAll[i].baseObj.activeSelf != OBJ_FLG_TBL[(int)new_state, (int)i])
                    {
                        e_cupObjAll[i].baseObj.SetActive(OBJ_FLG_TBL[(int)new_state, (int)i]);
                    }
                }
            }

            // The scene load below runs only when a MenuCommon instance exists.
            MenuCommon menu = MenuCommon.Instance;
            if (menu != null)
            {
                switch (m_nowState)
                {
                    case STATE.INIT:
                        {
                            break;
                        }

                    case STATE.CHAMPIONSHIP:
                        {
                            // The load is asynchronous from this object's side, and
                            // UpdateChampionship's START step polls IsLoaded until it completes.
                            SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER);
                            m_championshipState = CHAMPIONSHIP_STATE.START;

                            // Puts the scene root on the back-button stack. LastResultSetFadeOut
                            // removes it again.
                            BackButtonManager.Instance.AddList(this.gameObject);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Advances the panel on a tap or back press. It does nothing in START and SLIDE_IN, so
        /// input during the slide-in is dropped.
        /// </summary>
        public void ClickLastResultButton()
        {
            switch (m_lastRankState)
            {
                case LAST_RANK_STATE.START:
                    {
                        break;
                    }

                case LAST_RANK_STATE.SLIDE_IN:
                    {
                        break;
                    }

                // WAIT to COMMENT: shows the secretary's result comment. When the comment is
                // empty, it moves on straight to GET.
                case LAST_RANK_STATE.WAIT:
                    {
                        LastResultSetComment();
                        Sound.PlayDecideSE();
                        break;
                    }

                // COMMENT to GET: resets the award counter. Entering GET closes the scene and
                // opens the award dialog.
                case LAST_RANK_STATE.COMMENT:
                    {
                        m_lastRankAwardCount = 0;
                        lastResultSetAwardGet();
                        Sound.PlayDecideSE();
                        break;
                    }

                // Runs only if the panel is still receiving input after GET was entered.
                case LAST_RANK_STATE.GET:
                    {
                        m_lastRankAwardCount++;
                        lastResultSetAwardGet();
                        Sound.PlayDecideSE();

                        break;
                    }
            }
        }

        /// <summary>
        /// Applies the state queued in m_nextState, clears it, and starts a 0.25 second fade-in.
        /// Update calls it once a fade-out has ended in WAIT_FADE_OUT.
        /// </summary>
        private void StartFadeIn()
        {
            SetStateAndObj(m_nextState);

            m_nextState = STATE.INVALID;

            Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
        }

        /// <summary>
        /// Rebuilds an AwardImage on the given object from an item parameter. By default it renders
        /// an icon camera with the StatusStandC motion at 256 size.
        /// </summary>
        private void SetAwardImage(
            GameObject obj, AwardImage.ITEM_PARAM param,
            RenderPlayer.CameraType type = RenderPlayer.CameraType.ICON,
            string motion = "StatusStandC",
            RenderPlayer.ResolutionSize size = RenderPlayer.ResolutionSize.SIZE_256)
        {
            // Unity's Destroy is deferred to the end of the frame, so changing the child list
            // while iterating here does not break the loop.
            foreach (Transform child in obj.transform)
            {
                GameObject.Destroy(child.gameObject);
            }

            AwardImage img = obj.GetComponent<AwardImage>();
            img.SetCameraType(type);
            img.SetRenderMotion(motion);
            img.SetRenderTextureSize(size);
            // The camera type, motion and texture size are set first, and the param is handed over
            // last.
            img.SetParam(param);
        }

        /// <summary>
        /// Shows one award in the item frame. Footballers and items are first passed through their
        /// Substitute managers and then looked up by id. A failed lookup hides the frame and clears
        /// the caption.
        /// </summary>
        private void SetLastRankAward(AwardImage.ITEM_PARAM param)
        {
            eImageFrame.gameObject.SetActive(true);
            eItemImageText.gameObject.SetActive(true);

            // Footballer awards hide the count text and use the specialty-name message when one
            // exists. Item awards show the count.
            if (AwardImage.IsFootballer(param))
            {
				param.target_value = SubstituteFootballerDataManager.Substitute(param.target_value);
                CommonFootballerData footballer = PcFootballerDataManager.Get(param.target_value);
                // With no footballer data the frame is hidden and the caption emptied. The caption
                // object itself is left active.
                if (footballer == null)
                {
                    eImageFrame.gameObject.SetActive(false);
                    eItemImageText.GetComponent<Text>().text = string.Empty;
                }
                else
                {
                    SetAwardImage(eItemImage.gameObject, param);
                    eItemNumText.gameObject.SetActive(false);

                    PcFootballerSpecialtiesData specialData = PcFootballerSpecialtiesDataManager.Get(footballer.other_pc_footballers_specialty_id);
                    // The specialty text needs a found specialty with a non-empty name. Otherwise
                    // the shorter message is used, taking only the name and the playing year.
                    if (specialData != null && !string.IsNullOrEmpty(specialData.name))
                    {
                        this.eItemImageText.text = TextFormatter.Format(GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDPLAYER_SP"),
                            new string[] { specialData.name, footballer.name, footballer.playing_year.ToString() });
                    }
                    else
                    {
                        this.eItemImageText.text = TextFormatter.Format(GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDPLAYER"),
                            new string[] { footballer.name, footballer.playing_year.ToString() });
                    }
                }
            }
            else
            {
				// The substituted id replaces target_value in the local param copy that is later
				// passed to SetAwardImage.
				param.target_value = SubstituteItemDataManager.Substitute(param.target_value);

                ItemData item_data = ItemDataManager.Get(param.target_value);
                if (item_data == null)
                {
                    eImageFrame.gameObject.SetActive(false);
                    eItemImageText.text = string.Empty;
                }
                else
                {
                    SetAwardImage(eItemImage.gameObject, param);
                    eItemNumText.gameObject.SetActive(true);
                    // The count comes from param.cnt and is also the second value in the caption
                    // message.
                    GameCommonManager.SetItemNumText(eItemNumText.gameObject, param.cnt);

					string name = item_data.name;

					eItemImageText.text = TextFormatter.Format(GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDITEM"),
						new string[] { name, param.cnt.ToString() });
                }
            }
        }

        /// <summary>
        /// Builds the secretary's comment for the last rank. Rank 0 or below uses COMMENT03, rank 1
        /// uses COMMENT01, and every other rank uses COMMENT02.
        /// </summary>
        private string GetResultComment()
        {
            int rank = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastRankingAwards.rank;
            string comment = string.Empty;

            // Rank 0 or a negative rank falls in this branch. CupInit sends those ranks to the
            // result panel without the championship.
            if (rank <= 0)
            {
                comment = GameStateManager.GetAssistantMessage("MSG_ARENA_S_COMMENT03");
            }
            else if (rank == 1)
            {
                comment = GameStateManager.GetAssistantMessage("MSG_ARENA_S_COMMENT01");
            }
            else
            {
                comment = GameStateManager.GetAssistantMessage("MSG_ARENA_S_COMMENT02");
            }
            // Reads the cup name already written to eCupNameText by SetLastRank, so that method
            // must run first.
            comment = comment.Replace("$cup_name", eCupNameText.text);
            // Example: rank 5 replaces $ranking with "5" followed by GetRankEndString(5).
            comment = comment.Replace("$ranking", rank.ToString() + GameCommonManager.GetRankEndString(rank));

            return comment;
        }

        /// <summary>
        /// Builds a display string for a rank. 0 joins two text entries, and any other value comes
        /// from GameCommonManager.GetRankString.
        /// </summary>
        public static string GetRankStr(int rank)
        {
            string retVal = string.Empty + rank;

            // The rank-number initial value is replaced in both branches.
            if (rank == 0)
            {
                retVal = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4") + TextDataManager.Change("MSG_COMMON_T_RANK04_UNIT");
            }
            else
            {
                retVal = GameCommonManager.GetRankString(rank);
            }

            return retVal;
        }

        /// <summary>
        /// Enables the confetti holder and, for the matching rank, stops the other two particle
        /// systems, clears the chosen one, waits one second and plays it. Any other rank value only
        /// enables the holder.
        /// </summary>
        IEnumerator PlayKamifubuki(int ranking)
        {
            GameObject baseObj = e_cupObjAll[(int)OBJ.OBJ_KAMIFUBUKI].baseObj;
            // The holder is enabled first so the particle systems under it can play.
            baseObj.SetActive(true);
            ParticleSystem gold = baseObj.transform.Find("Gold").gameObject.GetComponent<ParticleSystem>();
            ParticleSystem silver = baseObj.transform.Find("Silver").gameObject.GetComponent<ParticleSystem>();
            ParticleSystem bronze = baseObj.transform.Find("Bronze").gameObject.gameObject.GetComponent<ParticleSystem>();

            // Rankingに応じて再生
            switch ((Arena.RANK)ranking)
            {
                // UNRANKED shares the gold branch.
                case Arena.RANK.UNRANKED:
                case Arena.RANK.GOLD:
                    {
                        silver.Stop();
                        bronze.Stop();
                        // Clear removes leftover particles from a previous play, so each burst
                        // starts empty.
                        gold.Clear();

                        // The one second wait runs from when the coroutine starts, which is when
                        // the panel's slide-in begins.
                        yield return new WaitForSeconds(1.0f);
                        gold.Play();
                        break;
                    }

                case Arena.RANK.SILVER:
                    {
                        gold.Stop();
                        bronze.Stop();
                        silver.Clear();

                        yield return new WaitForSeconds(1.0f);
                        silver.Play();
                        break;
                    }

                case Arena.RANK.BRONZE:
                    {
                        gold.Stop();
                        silver.Stop();
                        bronze.Clear();

                        yield return new WaitForSeconds(1.0f);
                        bronze.Play();
                        break;
                    }
            }
        }

        /// <summary>
        /// Hides the confetti holder and stops all three particle systems.
        /// </summary>
        private void StopKamifubuki()
        {
            GameObject baseObj = e_cupObjAll[(int)OBJ.OBJ_KAMIFUBUKI].baseObj;
            baseObj.SetActive(false);
            ParticleSystem gold = baseObj.transform.Find("Gold").GetComponent<ParticleSystem>();
            ParticleSystem silver = baseObj.transform.Find("Silver").GetComponent<ParticleSystem>();
            ParticleSystem bronze = baseObj.transform.Find("Bronze").GetComponent<ParticleSystem>();
            gold.Stop();
            silver.Stop();
            bronze.Stop();
        }

        /// <summary>
        /// Enters COMMENT. It shows the secretary window and frame with the comment text and hides
        /// the award caption.
        /// </summary>
        private void LastResultSetComment()
        {
            m_lastRankState = LAST_RANK_STATE.COMMENT;

            eSecretaryWindowObj.SetActive(true);
            eSecretaryTextFrameObj.SetActive(true);

            // 秘書のコメントオブジェクト
            GameObject firstCommentObj = e_lastResultAnimObj.obj.transform.Find("Secretary_Window/Text").gameObject;
            firstCommentObj.SetActive(true);
            // 報酬獲得テキストオブジェクト（いったん非表示）
            GameObject awardTextObj = e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ItemText").gameObject;
            // The award caption is hidden so only the comment shows in this step.
            awardTextObj.SetActive(false);

            string comment = GetResultComment();

            // An empty comment skips the COMMENT step and goes straight to lastResultSetAwardGet,
            // so the player does not see an empty bubble.
            if (!string.IsNullOrEmpty(comment))
            {
                firstCommentObj.GetComponent<Text>().text = comment;
            }
            else
            {
                lastResultSetAwardGet();
            }
        }

        /// <summary>
        /// Enters GET, shows the secretary window, hides the comment text, and then closes the
        /// scene through LastResultSetFadeOut.
        /// </summary>
        private void lastResultSetAwardGet()
        {
            m_lastRankState = LAST_RANK_STATE.GET;

            eSecretaryWindowObj.SetActive(true);

            // 秘書のコメントオブジェクト
            GameObject firstCommentObj = e_lastResultAnimObj.obj.transform.Find("Secretary_Window/Text").gameObject;
            firstCommentObj.SetActive(false);
            
            // The award dialog opens from inside this call, after the scene is removed.
            LastResultSetFadeOut();
        }

        /// <summary>
        /// Shows a guild item award. The frame is shown only when the GuildItemsData lookup
        /// succeeds.
        /// </summary>
        private void setGuildAward(AwardGuildItem award)
        {
            GuildItemsData item_data = GuildItemsDataManager.Get(award.guild_item_id);
            if (item_data != null)
            {
                eImageFrame.gameObject.SetActive(true);
                eItemImage.texture = item_data.LoadImage();
                // The image stays disabled when LoadImage returns no texture, rather than drawing
                // an empty RawImage.
                eItemImage.enabled = (eItemImage.texture != null);
                eItemImageText.gameObject.SetActive(true);
                eItemImageText.text = TextFormatter.Format(GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDITEM"),
                    new string[] { item_data.name, award.cnt.ToString() });
            }
        }

        /// <summary>
        /// Switches to the given sub-state and shows a new secretary comment, hiding the award
        /// frame and caption.
        /// </summary>
        private void LastResultSetNextComment(LAST_RANK_STATE next_state, string next_comment)
        {
            m_lastRankState = next_state;

            GameObject awardFrame = e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ItemFrame").gameObject;
            awardFrame.SetActive(false);
            GameObject awardTextObj = e_lastResultAnimObj.obj.transform.Find("Secretary_Window/ItemText").gameObject;
            awardTextObj.SetActive(false);
            GameObject commentObj = e_lastResultAnimObj.obj.transform.Find("Secretary_Window/Text").gameObject;
            commentObj.SetActive(true);
            commentObj.GetComponent<Text>().text = next_comment;
        }

        /// <summary>
        /// Closes the reward screen. It removes both back-button entries, deactivates and deletes
        /// this scene, restores the menu and the default BGM, and then calls the award dialog. No
        /// fade runs here.
        /// </summary>
        private void LastResultSetFadeOut()
        {
            if (e_lastResultAnimObj != null && e_lastResultAnimObj.obj != null)
            {
                BackButtonManager.Instance.DeleteList(e_lastResultAnimObj.obj);
            }

            // The scene root is registered only on the championship path, and it is removed here
            // on every path.
            BackButtonManager.Instance.DeleteList(this.gameObject);

            SceneChanger sceneChanger = SceneChanger.Instance;
            sceneChanger.SceneSetActive(SceneChanger.SceneName.ARENA_REWARD, false);
            // Deactivate comes before delete, the same order used for the championship scene.
            sceneChanger.DeleteScene(SceneChanger.SceneName.ARENA_REWARD);
            MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
            Sound.Play(Sound.BGM.ID_000, true);

            // The dialog comes last, once the reward screen and its back-button entries are gone.
            callAwardDialog();
        }

        /// <summary>
        /// Named entry points for the two phases that SetStateAndObj handles.
        /// </summary>
        private void setStateChampionship()
        {
            SetStateAndObj(STATE.CHAMPIONSHIP);
        }

        private void setStateLastRankResult()
        {
            SetStateAndObj(STATE.LAST_RANK_RESULT);
        }

        /// <summary>
        /// Early exit used by CupInit when there is no award data. It takes the same close path,
        /// and callAwardDialog then returns at once.
        /// </summary>
        private void exitScene()
        {
            LastResultSetFadeOut();
        }

        /// <summary>
        /// Shows the last-ranking awards in a dialog and marks them as read once the dialog closes.
        /// With no awards data it does nothing.
        /// </summary>
        private void callAwardDialog()
        {
            // Also the exit for the no-data path from CupInit, so no dialog and no read flag are
            // sent.
            if (!ArenaDataManager.HasLastRankingAwards())
            {
                return;
            }

            // Saves the already-read flag for the awards id, with a first argument of 1 and an
            // empty response handler.
            System.Action already_read_action = () =>
            {
                ArenaDataManager.Instance.mMessenger.SaveArenaInfoAlreadyRead(1,
                    ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastRankingAwards.id,
                    (msg) => { });
            };

            // The raw award items are converted to AwardPanel parameters for the dialog.
            AwardPanel.ITEM_PARAM[] award_items = BelleVoUtility.GetItemParams(ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastRankingAwards.award_items);

            // NOTE: こんな状況は通常ありえないはず
            if (award_items == null || award_items.Length <= 0)
            {
                // With nothing to show, the awards are marked read at once, so the empty record is
                // still marked read.
                already_read_action();
                return;
            }

            // The dialog result is ignored, so any way of closing it marks the awards read.
            DialogManager.mInstance.CallAwardDialog(
                TextDataManager.Change("MSG_MATCH_RESULT_T_DROPAWARD_01"),
                TextDataManager.Change("MSG_ARENA_D_PRESENT_LAST_RANKING_AWARDS"),
                award_items,
                delegate (Dialog dialog, int result)
                {
                    already_read_action();
                }, null);
        }

        /// <summary>
        /// Back on the scene root is a no-op. The result panel handles back input through
        /// ClickLastResultButton instead.
        /// </summary>
        public void ClickBackButton()
        {

        }

        /// <summary>
        /// Returns the name of the ranking schedule whose id matches the last awards id, or an
        /// empty string when there is no arena info or no such schedule.
        /// </summary>
        private string getRankingScheduleName()
        {
            if (!ArenaDataManager.HasArenaInfo())
            {
                return string.Empty;
            }

            // The awards id is used directly as the schedule key.
            ArenaRankingScheduleData schedule_data = ArenaRankingScheduleDataManager.Get(ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastRankingAwards.id);
            if (schedule_data != null)
            {
                return schedule_data.name;
            }

            return string.Empty;
        }
    }
}
