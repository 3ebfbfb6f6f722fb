/*
 * Drives the detail view of one scout (gacha) schedule: it shows the schedule's pickup units one
 * at a time, lists the cost, retry, step and day-free information, and handles the scout, status,
 * box, ticket-priority and left/right controls. SetGachaId loads the schedule and step for an
 * entry of the messenger's user gacha list, clears the view and calls generate, which fills the
 * cost and badge widgets and calls generate_pickup to build the current unit. Left/right buttons
 * and horizontal swipes run a per-frame state machine in Update: the Layer0 cameras slide out, the
 * next unit is generated, and the cameras slide back in. State shared with the scene (day-free
 * flags, saved ticket priority, messenger retry data) is read on each refresh. UpdateDayFree and
 * BadgeUpdate refresh only parts of the view without rebuilding the pickup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Scout
{
    /// <summary>
    /// A ScoutBase screen whose visible content is rebuilt from m_schedule, m_step and
    /// m_pickupUnits; any public action guarded by isBusy is ignored while a slide transition or a
    /// scout is in progress.
    /// </summary>
    public class ScoutDetail : ScoutBase
    {
        /// <summary>
        /// Pickup navigation runs IDLE to OUT to GENERATE to IN and back to IDLE; SCOUT is entered
        /// by ClickScoutButton and only left through Reset or OnEnable.
        /// </summary>
        private enum State : int
        {
            IDLE = 0,                                       //待機
            OUT,                                            //ポジション移動
            GENERATE,                                       //ガチャ情報生成
            IN,                                             //ポジション移動
            SCOUT,                                          //ガチャ

            NUM,
        }

        public ScoutScene   eScoutScene;
        public ScoutDetailBox   eScoutDetailBox;
        public ScoutDetailStatus    eScoutDetailStatus;
        public Canvas   eLayer0;            // ガチャ関連カメラレイヤー
        /// <summary>
        /// Indexed by the pickup's body size in generate_pickup, so element i is the camera used
        /// for model_body_size i; all of them are shifted together by m_slide in Update.
        /// </summary>
        public UnityEngine.Camera[] eLayer0Camera;      // ガチャ関連カメラ
        public Canvas eLayer4;              // レイヤー
        public Canvas eLayer5;              // レイヤー

        public Footballer       eFootballer;        //常駐させているフットボーラー(人型)
        public MobPlayer        eMobPlayer;         //常駐させているフットボーラー(小人)
        public Coach            eCoach;             //常駐させているコーチ
        public Trainer          eTrainer;           //常駐させているトレーナー
        public Renderer         eImageItem;         //常設アイテム表示枠板ポリ
        public RawImage         eImageBgEffect;     //背景テクスチャ
        public RawImage         eImageFootballer;   //常駐footballer表示枠テクスチャ
        public GameObject       eNoticeRetry;       //回数リトライ有効表示模様
        public Text             eTextNoticeRetry;   //回数リトライ有効表示テキスト
        public GameObject       eButtonLeft;        //左ボタン
        public GameObject       eButtonRight;       //右ボタン
        public GameObject       eObjectNumScout;    //回数ガチャ
        public Text             eTextNumScout;      //回数ガチャテキスト
        public GameObject       eRarityWindow;      //レア枠表示枠テキスト
        public RawImage         eImageRarity;       //レア枠
        public RawImage         eButtonScout;       //スカウトボタン
        public GameObject       eButtonData;        //ステータスボタン
        public GameObject       eButtonBox;         //確認ボックスボタン

        public GameObject       eNoticeLimit;       //残り時間回数ステップ模様
        public RemainingTime    eRemainingTime;     //残り時間回数ステップ表示

        public GameObject       ePlayerLineUpInfo;      //プレイヤー枠
        public Text             eTextPlayerLineUp;      //プレイヤー枠テキスト
        public Text             eTextPlayerLineUpInfo;  //プレイヤー枠情報テキスト
        public GameObject       eItemLineUpInfo;        //アイテム枠
        public Text             eTextItemLineUp;        //アイテム枠テキスト
        public Text             eTextItemLineUpInfo;    //アイテム枠情報テキスト
        public GameObject   eCostInfo;          //消費アイテム枠
        public Text         eTextCostInfo;      //消費アイテムテキスト
        public Text         eTextCostOr;        //消費アイテム前後テキスト

        public Text             eTextCostDayFree;   //初回消費なしテキスト

        /// <summary>
        /// One cost slot in the cost panel: an icon and a label, filled in order by setCostInfo.
        /// </summary>
        [Serializable]
        public struct Cost
        {
            public RawImage image;
            public Text text;
        }
        /// <summary>
        /// generate fills slots from index 0 upward (ticket first, then the other currency) and
        /// hides the icons of every slot left unused.
        /// </summary>
        public Cost[] eCost;        //消費アイテム情報

        public GameObject       eCostBaseL;         //消費アイテム優先度可変枠
        public GameObject       eCostBaseS;         //消費アイテム枠
        public Toggle           eToggleTicket;      //チケット優先選択ボタン
        public Text             eTextCostTicket;    //チケット優先選択ボタンテキスト

        public GameObject       eBoxWindow;

        public ScoutDetailStatus eStatus;

        public GameObject   eMaskObject;        //押下下部特有のマスクオブジェクト

        public Flick eFlick;

        public GameObject   eObjectDayFree;     //DayFree中模様
        public Text eTextDayFree;               //DayFree残り時間テキスト


        //ローカル変数
        private bool    m_isInitialize;     //初期化中か

        /// <summary>
        /// While true, swipes are discarded in Update so the pickup cannot change under an open
        /// ticket-priority dialog.
        /// </summary>
        private bool    m_isDialog;         //汎用ダイアログを開いているかのフラグ(Flick用)

        /// <summary>
        /// SLIDE_MAX is the full camera jump between units; OUT ends at half of it (SLIDE_MAX /
        /// CAMERA_SLIDE_CORRECT = 9), so with SLIDE_STEP 2.25 the slide out and the slide back each
        /// take four frames.
        /// </summary>
        private readonly float SLIDE_MAX = 18.0f;
        private readonly float SLIDE_STEP = 2.25f;
        /// <summary>
        /// Swipe angles from 45 to 135 degrees inclusive count as horizontal swipes for pickup
        /// navigation; anything else is left to the flick component.
        /// </summary>
        private readonly float SWIPE_ANGLE_LOW = 45.0f;
        private readonly float SWIPE_ANGLE_HIGH = 135.0f;

        private State m_state;              //シーン状態

        /// <summary>
        /// Index into the messenger's mUserGachas list, not a master-data id; SetGachaId keeps
        /// m_gachaIndex only when this value is unchanged.
        /// </summary>
        private int m_gachaId;              //ガチャID
        private int m_gachaIndex = 0;       //ガチャユニットインデックス
        /// <summary>
        /// Direction of the current transition: +1 for next, -1 for previous; it scales both the
        /// slide step and the index change.
        /// </summary>
        private int m_gachaIndexAdd;        //ガチャユニットインデックス増減値

        private ProfileWindow.Type m_profileType = ProfileWindow.Type.SCOUT_LIST;
        private List<PickupUnits>   m_pickupUnits;      //ガチャが保持するプレイヤー情報
        /// <summary>
        /// Doubles as the index into eLayer0Camera; 1 is used for items and whenever no player is
        /// shown.
        /// </summary>
        private int             m_pickupScale;      //ピックアップしたユニットの体格サイズ(Layer0にて表示する特定カメラの撮影レイヤーに使用)
        /// <summary>
        /// Cache of the rarity whose texture is loaded in eImageRarity, so the texture is only
        /// reloaded when the rarity changes; clear resets it to -1 to force a reload.
        /// </summary>
        private int             m_pickupRarityID = -1;  //プレイヤーのレアリティタイプ
        /// <summary>
        /// Indexed directly by the player's rarity_id, so entry 0 has no texture and ids 1 to 7
        /// pick the matching star image.
        /// </summary>
        private readonly string[] ICON_RARITY_DETAIL =
        {
            null,
            "RareStar1",
            "RareStar2",
            "RareStar3",
            "RareStar4",
            "RareStar5",
            "RareStar6",
            "RareStar7",
        };
        /// <summary>
        /// Horizontal offset applied to every Layer0 camera each frame and used for the footballer
        /// image fade; it returns to 0.0 at the end of each transition.
        /// </summary>
        private float           m_slide;            //Layer0のカメラの移動用変数
        private GachaSchedulesData  m_schedule;     //ガチャ情報
        private GachaStepsData      m_step;         //ステップ情報
        private OwnedFootballerData m_pickupPlayer;     //表示選手
        private PlayerAvatar.AvatarController m_pickupAvatar;   //表示アバター

        /// <summary>
        /// Divisor applied to SLIDE_MAX: once to get the OUT threshold (9) and twice in the fade
        /// calculation (4.5).
        /// </summary>
        private readonly int CAMERA_SLIDE_CORRECT = 2;

        /// <summary>
        /// True from opening a profile window until its close callback runs; blocks swipe
        /// navigation in the meantime.
        /// </summary>
        private bool    m_profileActive;    //ユーザープロフィール生成中のフラグ


        //DayFree
        private bool    m_isDayFree;        //DayFree中かフラグ
        /// <summary>
        /// Day-free index, flag and remaining-time text of the selected gacha, kept so
        /// UpdateDayFree can detect changes and rebuild only when one of them differs.
        /// </summary>
        private int     m_dayFreeIndex;     //DayFreeインデックス
        private string  m_dayFreeTimeTex;   //DayFree残り時間テキスト


        /// <summary>
        /// Puts the view in a neutral state before any gacha is chosen: no units, index 0, camera
        /// centred and scale 1 so the item camera slot is the default.
        /// </summary>
        private void Awake()
        {
            m_isInitialize = false;
            m_isDialog = false;
            m_state = State.IDLE;
            m_gachaId = 0;  
            m_gachaIndex = 0;  
            m_gachaIndexAdd = 0; 
            m_pickupUnits = null;   
            m_pickupScale = 1;      
            m_slide = 0.0f;          
            m_profileActive = false;

            m_isDayFree = false;
            m_dayFreeIndex = 0;
            m_dayFreeTimeTex = null;

        }

        /// <summary>
        /// Swaps in the localized scout-button texture if one loads; otherwise the texture assigned
        /// in the scene stays.
        /// </summary>
        private void Start()
        {
            if (eButtonScout != null)
            {
                Texture tex = GachaSchedulesData.LoadLanguageTexture(GachaSchedulesData.LANGUAGE_BUTTON_SCOUT);
                if (tex != null)
                {
                    eButtonScout.texture = tex;
                    tex = null;
                }
            }
        }

        /// <summary>
        /// Runs every frame: refreshes the step data, applies m_slide to the cameras, advances the
        /// navigation state machine unless the messenger is communicating, and updates the
        /// footballer image alpha from the slide offset.
        /// </summary>
        private void Update()
        {
            // ガチャ情報
            Messanger msg = eScoutScene.GetMessanger();

            // The step is re-read every frame so a step change on the selected gacha reaches
            // m_step without a new SetGachaId; the bounds check guards against a list shorter than
            // m_gachaId.
            if (msg != null && msg.mUserGachas != null && msg.mUserGachas.Count > m_gachaId)
            {
                m_step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(msg.mUserGachas[m_gachaId].gacha_schedule_id, msg.mUserGachas[m_gachaId].step);
            }

            //Layer0のカメラを移動
            if (eLayer0Camera != null)
            {
                // Camera positions are written even while connecting, so a paused transition keeps
                // its current offset on screen.
                for (int i = 0; i < eLayer0Camera.Length; i++)
                {
                    if (eLayer0Camera[i] != null)
                    {
                        eLayer0Camera[i].transform.localPosition = new Vector3(m_slide, eLayer0Camera[i].transform.localPosition.y, eLayer0Camera[i].transform.localPosition.z);
                    }
                }
            }

            // Navigation is frozen while the messenger is in a request; the state and m_slide stay
            // where they are until it finishes.
            if(!eScoutScene.GetMessanger().IsConnect())
            {
                switch (m_state)
                {
                    case State.IDLE:
                        {
                            // Pins the cameras to the centre while idle, so any leftover offset
                            // from an interrupted transition disappears on the first idle frame.
                            m_slide = 0.0f;
                            if(!ScoutScene.IsTutorial)
                            {
                                // A swipe is only acted on when no dialog or profile window is
                                // open; a negative swipe x moves to the next unit and any other x
                                // to the previous one.
                                if (!m_isDialog && !m_profileActive && eFlick != null && eFlick.IsSwiped())
                                {
                                    float angle = eFlick.GetSwipeAngle();
                                    if (angle >= SWIPE_ANGLE_LOW && angle <= SWIPE_ANGLE_HIGH)
                                    {
                                        if (eFlick.GetSwipePosition().x < 0.0f)
                                        {
                                            ClickNextButton();
                                        }
                                        else
                                        {
                                            ClickPrevButton();
                                        }

                                        // Reinitialises the flick after a handled swipe so the
                                        // same gesture is not read again on the next frame.
                                        eFlick.Init(false);
                                    }
                                }
                                else if (eFlick != null && eFlick.IsSwiped())
                                {
                                    // Clears a swipe that arrived while a dialog or profile window
                                    // was blocking navigation.
                                    eFlick.Init(false);
                                }
                            }
                           
                        }
                        break;
                    case State.OUT:
                        {
                            //抜ける
                            m_slide += SLIDE_STEP * m_gachaIndexAdd;
                            // Multiplying by the direction makes the check work both ways: for
                            // next, m_slide goes 2.25, 4.5, 6.75, 9.0 and stops at 9; for previous
                            // it goes to -9.0, and -9.0 * -1 = 9 also meets the threshold.
                            if (m_slide * m_gachaIndexAdd >= SLIDE_MAX / CAMERA_SLIDE_CORRECT)
                            {
                                if (eFootballer != null)
                                {
                                    eFootballer.SetActive(false);
                                }

                                if (eMobPlayer != null)
                                {
                                    eMobPlayer.SetActive(false);
                                }

                                if (eCoach != null)
                                {
                                    eCoach.SetActive(false);
                                }

                                if (eTrainer != null)
                                {
                                    eTrainer.SetActive(false);
                                }

                                if (eImageItem != null)
                                {
                                    eImageItem.gameObject.SetActive(false);
                                }

                                // Every model is hidden before GENERATE so the previous unit is
                                // not seen while the new one is built; unused assets from it are
                                // then released.
                                m_state = State.GENERATE;

                                Resources.UnloadUnusedAssets();
                            }
                        }
                        break;

                    case State.GENERATE:
                        {
                            if (m_pickupUnits != null)
                            {
                                // Moves the index with wrap-around in both directions, for example
                                // with 3 units index 2 + 1 becomes 0 and index 0 - 1 becomes 2;
                                // m_slide is then moved by a full SLIDE_MAX against the direction
                                // (9 - 18 = -9 for next) so the cameras come in from the opposite
                                // side.
                                m_gachaIndex += m_gachaIndexAdd;
                                if (m_gachaIndex < 0)
                                {
                                    m_gachaIndex = m_pickupUnits.Count - 1;
                                }
                                else if (m_gachaIndex >= m_pickupUnits.Count)
                                {
                                    m_gachaIndex = 0;
                                }

                                //ガチャ選手生成
                                this.generate_pickup();

                                //もとの位置に戻る
                                m_slide -= SLIDE_MAX * m_gachaIndexAdd;
                            }

                            // Reaches IN even when there are no units, but IN only moves the slide
                            // while the current unit exists.
                            m_state = State.IN;
                        }
                        break;

                    case State.IN:
                        {
                            // The models are only switched on here (OUT already hid them all),
                            // choosing footballer, coach, trainer, or the small player plus item
                            // board the same way SetGachaId does.
                            if (m_pickupUnits != null &&
                                m_pickupUnits.Count > m_gachaIndex &&
                                m_pickupUnits[m_gachaIndex] != null)
                            {
                                //選手かどうか
                                if (ScoutScene.IsCategoryFootballer(m_pickupUnits[m_gachaIndex].target_type))
                                {
                                    if (eFootballer != null)
                                    {
                                        eFootballer.gameObject.SetActive(true);
                                    }
                                }
                                //物かどうか
                                else if (m_pickupUnits[m_gachaIndex].target_type == ScoutScene.TargetTypeItem)
                                {
                                    int itemId = SubstituteItemDataManager.Substitute(m_pickupUnits[m_gachaIndex].target_value, true);
                                    ItemData item_data = ItemDataManager.Get(itemId);
                                    if (item_data != null)
                                    {
                                        //コーチかどうか
                                        if (ScoutScene.IsCategoryCoach(ref item_data))
                                        {
                                            // The active-state check avoids repeating
                                            // SetActive(true) on the coach during each frame of
                                            // the slide-in.
                                            if (eCoach != null && !eCoach.gameObject.activeSelf)
                                            {
                                                eCoach.gameObject.SetActive(true);
                                            }
                                        }
                                        //トレーナーかどうか
                                        else if (ScoutScene.IsCategoryTrainer(ref item_data))
                                        {
                                            if (eTrainer != null)
                                            {
                                                eTrainer.gameObject.SetActive(true);
                                            }
                                        }
                                        else
                                        {
                                            if (eMobPlayer != null)
                                            {
                                                eMobPlayer.gameObject.SetActive(true);
                                            }

                                            if (eImageItem != null)
                                            {
                                                eImageItem.gameObject.SetActive(true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (eMobPlayer != null)
                                        {
                                            eMobPlayer.gameObject.SetActive(true);
                                        }

                                        if (eImageItem != null)
                                        {
                                            eImageItem.gameObject.SetActive(true);
                                        }
                                    }

                                    item_data = null;
                                }


                                //戻る
                                m_slide += SLIDE_STEP * m_gachaIndexAdd;
                                // The slide ends when m_slide crosses back to 0 from the entry
                                // side: for next it goes -9.0, -6.75, -4.5, -2.25, 0.0 and -(0.0 *
                                // 1) <= 0 returns to IDLE.
                                if (-(m_slide * m_gachaIndexAdd) <= 0)
                                {
                                    m_state = State.IDLE;
                                }
                            }

                        }
                        break;

                    // Nothing runs here; the scene owns the scout flow, and this view keeps
                    // rejecting input until Reset or OnEnable sets IDLE.
                    case State.SCOUT:
                        {

                        }
                        break;
                }
            }

            //新たにFootballerが出現する前にFootballerに半透明解除処理を加えているので、ここで半透明状態を再現
            if (eImageFootballer != null)
            {
                // The alpha works out to (9 - |m_slide| - 4.5) / 4.5 clamped at 0: 1.0 at the
                // centre, 0.5 at |m_slide| = 2.25 and 0 from 4.5 outward, so the footballer image
                // fades out early in the slide and back in late.
                float SLIDE_CAMERA = SLIDE_MAX / CAMERA_SLIDE_CORRECT;
                float slide = SLIDE_MAX - Math.Abs(m_slide) - SLIDE_CAMERA;
                SLIDE_CAMERA /= CAMERA_SLIDE_CORRECT;
                slide = (slide - SLIDE_CAMERA) / SLIDE_CAMERA;
                float alpha = Math.Max(slide, 0);
                Color col = new Color(eImageFootballer.color.r, eImageFootballer.color.g, eImageFootballer.color.b, alpha);
                eImageFootballer.color = col;
            }
        }

        /// <summary>
        /// Re-showing the layers and forcing IDLE on enable means a transition or scout that was
        /// interrupted by disabling the view does not leave input blocked.
        /// </summary>
        private void OnEnable()
        {
            if (eLayer0 != null)
            {
                eLayer0.gameObject.SetActive(true);
            }

            if (eLayer4 != null)
            {
                eLayer4.gameObject.SetActive(true);
            }

            if (eLayer5 != null)
            {
                eLayer5.gameObject.SetActive(true);
            }

            if (eMaskObject != null)
            {
                eMaskObject.SetActive(false);
            }

            m_state = State.IDLE;
        }

        /// <summary>
        /// Forwards visibility to the status panel and every display model; on hide it also closes
        /// the box and status views and clears all text, textures and loaded data.
        /// </summary>
        public override void SetActive(bool active)
        {
            base.SetActive(active);

            if (eScoutDetailStatus != null)
            {
                eScoutDetailStatus.SetActive(active);
            }

            if (eFootballer != null)
            {
                eFootballer.SetActive(active);
            }

            if (eMobPlayer != null)
            {
                eMobPlayer.SetActive(active);
            }

            if (eCoach != null)
            {
                eCoach.SetActive(active);
            }

            if (eTrainer != null)
            {
                eTrainer.SetActive(active);
            }

            if (eImageItem != null)
            {
                eImageItem.gameObject.SetActive(active);
            }

            if (!active)
            {
                if (eScoutDetailBox != null)
                {
                    eScoutDetailBox.SetActive(active);
                }

                if (eStatus != null)
                {
                    eStatus.SetActive(active);
                }

                // After this, SetGachaId must be called again before the view shows anything.
                clear();        //念のため
            }
        }

        /// <summary>
        /// Sets SCOUT before asking the scene to start, so navigation and other buttons stay
        /// blocked until the scene calls Reset.
        /// </summary>
        public void ClickScoutButton()
        {
            if (isBusy())
            {
                return;
            }

            m_state = State.SCOUT;
            eScoutScene.GachaStart(false);
            Sound.PlayDecideSE();
        }

        /// <summary>
        /// Builds a temporary avatar of the shown player only to feed the profile window; any
        /// avatar from a previous press is destroyed first.
        /// </summary>
        public void ClickDataButton()
        {
            if (isBusy())
            {
                return;
            }

            if (m_pickupAvatar != null)
            {
                m_pickupAvatar.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
                GameObject.Destroy(m_pickupAvatar.gameObject);
                m_pickupAvatar = null;
            }

            if (m_pickupPlayer != null)
            {
                // No avatar is made for items, since m_pickupPlayer is only set for footballer
                // units.
                m_pickupAvatar = m_pickupPlayer.CreateAvatar(transform, null, true, 117);
            }

            if (m_pickupAvatar != null)
            {
                Player player = m_pickupAvatar.gameObject.GetComponent<Player>();
                if (player != null)
                {
                    ProfileWindow profile_window = ProfileWindow.InstantiateProfileWindow();
                    if (profile_window != null)
                    {
                        // m_profileActive blocks swipes until the close callback runs, which
                        // deletes the window and destroys the avatar it was built from.
                        m_profileActive = true;
                        profile_window.Init(player, (_player) =>
                        {
                            m_profileActive = false;

                            // ウィンドウ削除
                            ProfileWindow.DeleteProfileWindow(profile_window);

                            if(m_pickupAvatar != null)
                            {
                                m_pickupAvatar.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
                                GameObject.Destroy(m_pickupAvatar.gameObject);
                                m_pickupAvatar = null;
                            }
                        }, m_profileType);
                    }
                }
            }

            Sound.PlayDecideSE();
        }

        /// <summary>
        /// Only starts a transition when units are loaded; the decision sound plays even if nothing
        /// moves.
        /// </summary>
        public void ClickNextButton()
        {
            if (isBusy())
            {
                return;
            }

            if (m_pickupUnits != null)
            {
                // The actual change of index happens later in the GENERATE state, not here.
                m_gachaIndexAdd = 1;
                m_state = State.OUT;
            }

            Sound.PlayDecideSE();
        }

        public void ClickPrevButton()
        {
            if (isBusy())
            {
                return;
            }

            if (m_pickupUnits != null)
            {
                // A direction of -1 makes OUT slide the cameras to negative offsets and GENERATE
                // step the index backward.
                m_gachaIndexAdd = -1;
                m_state = State.OUT;
            }

            Sound.PlayDecideSE();
        }
        /// <summary>
        /// Opens the box window, which generate hides again on each rebuild.
        /// </summary>
        public void ClickBoxButton()
        {
            if (isBusy())
            {
                return;
            }
            if (eBoxWindow != null)
            {
                eBoxWindow.SetActive(true);
            }

            Sound.PlayDecideSE();
        }

        /// <summary>
        /// Called when the ticket-priority toggle changes; it stores the choice in the save data
        /// and confirms it with a dialog.
        /// </summary>
        public void ClickUseTicket()
        {
            // generate raises this flag while it sets isOn from the save data, so that
            // programmatic change does not save or open a dialog.
            if (m_isInitialize)
            {
                return;
            }


            // Only when the scene is in none of DETAIL, RESULT and the MAIN internal state is the
            // change refused, and the toggle is put back to the saved value.
            if (eScoutScene.GetNowState() != ScoutScene.State.DETAIL &&
                eScoutScene.GetNowState() != ScoutScene.State.RESULT &&
                eScoutScene.GetInternalState() != ScoutScene.InternalState.MAIN)
            {
                eToggleTicket.isOn = SaveDataManager.Data.m_ScoutUseTicket;
                return;
            }

            SaveDataManager.Data.m_ScoutUseTicket = eToggleTicket.isOn;
            SaveDataManager.Save();

            Sound.PlayDecideSE();

            // Blocks swipes until the dialog's callback clears the flag; the message key shown
            // depends on the new toggle value.
            m_isDialog = true;

            DialogManager.mInstance.CallAppliDialogBase(
                    eToggleTicket.isOn ? TextDataManager.Change("MSG_GACHA_COST_PRIORITY_03") : TextDataManager.Change("MSG_GACHA_COST_PRIORITY_02")
                    , BaseDialog.ButtonType.Ok
                    , (dialog, result)
                    =>
                    {
                        m_isDialog = false;
                    });
        }

        /// <summary>
        /// Selects which entry of the messenger's user gacha list is shown and rebuilds the whole
        /// view for it.
        /// </summary>
        public void SetGachaId(int id)
        {
            clear();

            // Coming back to the same gacha keeps the pickup that was on screen; a different gacha
            // starts from its first pickup.
            if (m_gachaId != id)
            {
                m_gachaIndex = 0;
            }

            m_gachaId = id;

            Messanger msg = eScoutScene.GetMessanger();

            m_schedule = null;
            m_step = null;

            // Without a valid list entry m_schedule and m_step stay null, so the method returns
            // below and leaves the cleared view.
            if (msg != null && msg.mUserGachas != null && msg.mUserGachas.Count > m_gachaId)
            {
                m_schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(msg.mUserGachas[m_gachaId].gacha_schedule_id);
                m_step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(msg.mUserGachas[m_gachaId].gacha_schedule_id, msg.mUserGachas[m_gachaId].step);

                // 選択中のガチャIDのDayFree情報取得
                m_dayFreeIndex = eScoutScene.GetDayFreeIndex(msg.mUserGachas[m_gachaId]);
                m_isDayFree = eScoutScene.IsDayFree(msg.mUserGachas[m_gachaId], m_dayFreeIndex);
                m_dayFreeTimeTex = eScoutScene.GetDayFreeGachaTime(msg.mUserGachas[m_gachaId], m_isDayFree, m_dayFreeIndex);

                // The day-free state is copied to the scene so its scout flow uses the same values
                // as this view.
                eScoutScene.m_IsSelectGachaDayFree = m_isDayFree;
                eScoutScene.m_SelectGachaDayFreeIndex = m_dayFreeIndex;
            }

            // generate and generate_pickup also require both objects, so returning here avoids
            // rebuilding anything from partial data.
            if (m_schedule == null ||
                m_step == null)
            {
                return;
            }

            if (msg != null)
            {
                m_pickupUnits = m_schedule.pickup_units_data;
            }

            // Builds the pickup, background and cost panel before the model visibility is chosen
            // below.
            generate(false);

            // The current index may come from a previous selection of the same gacha, so it is
            // range-checked against the new list.
            if (m_pickupUnits != null &&
                m_pickupUnits.Count > m_gachaIndex &&
                m_pickupUnits[m_gachaIndex] != null)
            {
                //選手かどうか
                if (ScoutScene.IsCategoryFootballer(m_pickupUnits[m_gachaIndex].target_type))
                {
                    if (eFootballer != null)
                    {
                        eFootballer.gameObject.SetActive(true);
                    }

                    if (eMobPlayer != null)
                    {
                        eMobPlayer.gameObject.SetActive(false);
                    }

                    if (eCoach != null)
                    {
                        eCoach.gameObject.SetActive(false);
                    }

                    if (eTrainer != null)
                    {
                        eTrainer.gameObject.SetActive(false);
                    }

                    if (eImageItem != null)
                    {
                        eImageItem.gameObject.SetActive(false);
                    }
                }
                //物かどうか
                else if (m_pickupUnits[m_gachaIndex].target_type == ScoutScene.TargetTypeItem)
                {
                    // Every model is hidden first, then exactly one display is enabled: coach,
                    // trainer, or the small player together with the item board when the item is
                    // neither or has no item data.
                    if (eFootballer != null)
                    {
                        eFootballer.gameObject.SetActive(false);
                    }

                    if (eMobPlayer != null)
                    {
                        eMobPlayer.gameObject.SetActive(false);
                    }

                    if (eCoach != null)
                    {
                        eCoach.gameObject.SetActive(false);
                    }

                    if (eTrainer != null)
                    {
                        eTrainer.gameObject.SetActive(false);
                    }

                    if (eImageItem != null)
                    {
                        eImageItem.gameObject.SetActive(false);
                    }

                    // The raw target value is mapped through the substitution table before lookup,
                    // matching what generate_pickup loads.
                    int itemId = SubstituteItemDataManager.Substitute(m_pickupUnits[m_gachaIndex].target_value, true);
                    ItemData item_data = ItemDataManager.Get(itemId);
                    if (item_data != null)
                    {
                        //コーチかどうか
                        if (ScoutScene.IsCategoryCoach(ref item_data))
                        {
                            if (eCoach != null)
                            {
                                eCoach.gameObject.SetActive(true);
                            }
                        }
                        //トレーナーかどうか
                        else if (ScoutScene.IsCategoryTrainer(ref item_data))
                        {
                            if (eTrainer != null)
                            {
                                eTrainer.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            if (eMobPlayer != null)
                            {
                                eMobPlayer.gameObject.SetActive(true);
                            }

                            if (eImageItem != null)
                            {
                                eImageItem.gameObject.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        if (eMobPlayer != null)
                        {
                            eMobPlayer.gameObject.SetActive(true);
                        }

                        if (eImageItem != null)
                        {
                            eImageItem.gameObject.SetActive(true);
                        }
                    }

                    item_data = null;
                }
            }
        }

        /// <summary>
        /// Recomputes the selected gacha's day-free index, flag and time text; it expects the
        /// messenger to hold an entry at m_gachaId.
        /// </summary>
        public void UpdateDayFree()
        {
            Messanger msg = eScoutScene.GetMessanger();

            int dayFreeIndex = eScoutScene.GetDayFreeIndex(msg.mUserGachas[m_gachaId]);
            bool isDayFree = eScoutScene.IsDayFree(msg.mUserGachas[m_gachaId], dayFreeIndex);
            string timeString = eScoutScene.GetDayFreeGachaTime(msg.mUserGachas[m_gachaId], isDayFree, dayFreeIndex);

            // Any difference, including a new remaining-time string, triggers a partial rebuild;
            // identical values leave the view untouched.
            if (dayFreeIndex != m_dayFreeIndex || isDayFree != m_isDayFree || timeString != m_dayFreeTimeTex)
            {
                m_dayFreeIndex = dayFreeIndex;
                m_isDayFree = isDayFree;
                m_dayFreeTimeTex = timeString;

                eScoutScene.m_IsSelectGachaDayFree = m_isDayFree;
                eScoutScene.m_SelectGachaDayFreeIndex = m_dayFreeIndex;

                // Passing true skips rebuilding the pickup and background, so the shown unit and
                // camera position are not disturbed.
                generate(true);
            }
        }

        /// <summary>
        /// Rebuilds the cost panel, scout count, navigation and box buttons, retry or step badges
        /// and the day-free label; with is_update_dayfree false it also rebuilds the pickup and
        /// background.
        /// </summary>
        private void generate(bool is_update_dayfree)
        {
            if (m_schedule == null ||
                m_step == null)
            {
                return;
            }

            if (eBoxWindow != null)
            {
                eBoxWindow.SetActive(false);
            }

            //テキスト・テクスチャ系

            Messanger msg = eScoutScene.GetMessanger();

            // Skipped for day-free updates because only cost and label text depend on the day-free
            // state.
            if (!is_update_dayfree)
            {
                //出力するガチャ内容を更新
                generate_pickup();

                //背景テクスチャ
                if (eImageBgEffect != null)
                {
                    Texture tex = m_schedule.LoadBackGround();
                    if (tex != null)
                    {
                        eImageBgEffect.texture = tex;
                    }
                    tex = null;
                }
            }

            //ガチャ消費アイテム処理
            int cost_index = 0;
            // cost_index counts filled slots; for a ticket category with game-point cost and no
            // day-free, slot 0 gets the ticket with ticket_value and slot 1 the game points with
            // cost_value, leaving cost_index at 2.
            if (eCost != null)
            {
                // A ticket category of 0 means the schedule has no ticket cost, so no ticket slot
                // is filled.
                if (m_schedule.ticket_item_category != 0)
                {
                    //通常消費(チケット)を出さないDayFreeか但し書き
                    bool isHideCost = m_isDayFree && (m_schedule.cost_type != ScoutScene.CostTypeTicket);

                    // On a day-free gacha paid with something other than tickets the ticket option
                    // is dropped, so the other currency moves into slot 0.
                    if (!isHideCost)
                    {
                        ItemData ticketData = ScoutScene.GetCostItemData(m_schedule.ticket_item_category);
                        setCostInfo(cost_index, ref ticketData, m_step.ticket_value);
                        ticketData = null;
                        cost_index++;
                    }
                }

                // For a ticket cost type the ticket slot above already covers the price; otherwise
                // the matching currency item is looked up.
                if (m_schedule.cost_type != ScoutScene.CostTypeTicket)
                {
                    ItemData costData = null;

                    if (m_schedule.cost_type == ScoutScene.CostTypeGamePoint)
                    {
                        costData = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryGamePoint);
                    }
                    else if (m_schedule.cost_type == ScoutScene.CostTypeMoney)
                    {
                        costData = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryTollMoney);
                    }
                    else if (m_schedule.cost_type == ScoutScene.CostTypeMedal)
                    {
                        costData = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryMedal);
                    }

                    // setCostInfo does nothing for a null item, but the slot is still counted, so
                    // a cost type matching none of the three branches leaves slot cost_index
                    // unfilled.
                    setCostInfo(cost_index, ref costData, m_step.cost_value);
                    costData = null;
                    cost_index++;
                }

                if (eTextCostInfo != null)
                {
                    eTextCostInfo.text = TextDataManager.Change("MSG_GACHA_T_MAIN_11") + TextDataManager.Change("MSG_GACHA_T_MAIN_12");
                }

                if (eTextCostOr != null)
                {
                    eTextCostOr.text = TextDataManager.Change("MSG_GACHA_T_MAIN_14");
                    eTextCostOr.gameObject.SetActive(true);
                }

                if (eTextCostDayFree != null)
                {
                    eTextCostDayFree.gameObject.SetActive(false);
                }

                //空白を消すため
                if (cost_index < eCost.Length)
                {
                    // With fewer filled slots than eCost entries, for example one of two on a
                    // day-free game-point gacha, the "or" text and the icons of the remaining
                    // slots are hidden.
                    if (eTextCostOr != null)
                    {
                        eTextCostOr.gameObject.SetActive(false);
                    }

                    for (; cost_index < eCost.Length; cost_index++)
                    {
                        if (eCost[cost_index].image != null)
                        {
                            eCost[cost_index].image.gameObject.SetActive(false);
                        }
                    }
                }
            }

            // Day-free, or a schedule with only one payment method, uses the small frame; a
            // schedule with both a ticket and another currency uses the large frame with the
            // ticket-priority toggle.
            if (eCostBaseL != null && eCostBaseS != null)
            {
                if(m_isDayFree)
                {
                    eCostBaseL.gameObject.SetActive(false);
                    eCostBaseS.gameObject.SetActive(true);
                }
                else if (m_schedule.ticket_item_category != 0 && m_schedule.cost_type != ScoutScene.CostTypeTicket)
                {
                    eCostBaseL.gameObject.SetActive(true);
                    eCostBaseS.gameObject.SetActive(false);
                    if (eTextCostTicket != null)
                    {
                        eTextCostTicket.text = TextDataManager.Change("MSG_GACHA_COST_PRIORITY_01");
                    }

                    if (eToggleTicket != null)
                    {
                        //トグルバーによって初期化が行われるのでそれを防ぐ
                        m_isInitialize = true;
                        // Setting isOn can invoke the toggle handler, so the flag makes
                        // ClickUseTicket return without saving or showing a dialog.
                        eToggleTicket.isOn = SaveDataManager.Data.m_ScoutUseTicket;
                        m_isInitialize = false;
                    }
                }
                else
                {
                    eCostBaseL.gameObject.SetActive(false);
                    eCostBaseS.gameObject.SetActive(true);
                }
            }

            bool hasDiency = false;
            // GetCount returns the number to display and reports through hasDiency which message
            // key is used; a count of 0 hides the count object.
            int num = eScoutScene.GetCount(m_gachaId, m_isDayFree, true, out hasDiency);

            if (eObjectNumScout != null)
            {
                eObjectNumScout.gameObject.SetActive(num > 0);
            }

            if (eTextNumScout != null)
            {
                if (hasDiency)
                {
                    eTextNumScout.text = StringUtility.Format(TextDataManager.Change("MSG_GACHA_T_STEPUP_ENABLE"), num.ToString());
                }
                else
                {
                    eTextNumScout.text = StringUtility.Format(TextDataManager.Change("MSG_GACHA_T_MAIN_15"), num.ToString());
                }
            }

            //ボタン系
            bool bEnable = m_pickupUnits != null && m_pickupUnits.Count > 1;
            // Left and right buttons are only shown when there are at least two pickups to switch
            // between.
            eButtonLeft.SetActive(bEnable);
            eButtonRight.SetActive(bEnable);

            //ガチャ種別ウィンドウ

            TimeSpan elapsedTimeLimit = msg.TimerGetElapsedLimit();

            //ボックスウィンドウ
            if (m_schedule.ex_gacha_type == 1)            //ガチャスケジュールで指定したガチャ内容によって生成物が変わる
            {
                // Only a schedule with ex_gacha_type 1 gets the box button.
                if ( eButtonBox != null)
                {
                    eButtonBox.SetActive(true);
                }
            }
            else
            {
                if (eButtonBox != null)
                {
                    eButtonBox.SetActive(false);
                }
            }

            //ガチャ情報
            //　リトライ
            if (eNoticeLimit != null)
            {
                // The time-limit panel starts hidden, so each branch below only has to enable it.
                eNoticeLimit.SetActive(false);
            }

            // A retry gacha shows how many retries are left, retry_num - mRetryNum, for example 3
            // - 1 = 2; the badge only appears when the formatted text is not empty.
            if (m_schedule.retry_num>1)
            {
                if (eNoticeRetry != null)
                {
                    eNoticeRetry.SetActive(false);
                }

                if (eTextNoticeRetry != null)
                {
                    eTextNoticeRetry.text = StringUtility.Format(TextDataManager.Change("MSG_GACHA_T_MAIN_16"),(m_schedule.retry_num - msg.mRetryNum));

                    if (!string.IsNullOrEmpty(eTextNoticeRetry.text) && eNoticeRetry != null)
                    {
                        eNoticeRetry.SetActive(true);
                    }
                }

                // The countdown to mRetryEndTime is only shown with a transaction key, a non-zero
                // elapsed limit and a running timer.
                if (msg.mTransactionKey != null && TimeSpan.Compare(elapsedTimeLimit, TimeSpan.Zero) != 0 && msg.mTimer != null)
                {
                    if (eNoticeLimit != null)
                    {
                        eNoticeLimit.SetActive(true);
                    }

                    if (eRemainingTime != null)
                    {
                        eRemainingTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1);
                        eRemainingTime.SetTime(m_schedule.time_zone_type, msg.mRetryEndTime, true);
                    }
                }
            }
            else if (m_schedule.step_num > 1 && msg.mUserGachas != null && msg.mUserGachas.Count > m_gachaId && msg.mUserGachas[m_gachaId] != null && msg.mUserGachas[m_gachaId].step > 1 && TimeSpan.Compare(elapsedTimeLimit, TimeSpan.Zero) != 0 && msg.mTimer != null)
            {
                // A step gacha past its first step shows the step's badge text and counts down to
                // that step's end time.
                if (eNoticeRetry != null)
                {
                    eNoticeRetry.SetActive(false);
                }

                if (eTextNoticeRetry != null)
                {
                    eTextNoticeRetry.text = m_step.badge_text;

                    if (!string.IsNullOrEmpty(eTextNoticeRetry.text) && eNoticeRetry != null)
                    {
                        eNoticeRetry.SetActive(true);
                    }
                }

                if(eNoticeLimit!=null)
                {
                    eNoticeLimit.SetActive(true);
                }

                if(eRemainingTime !=null)
                {
                    eRemainingTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1);
                    eRemainingTime.SetTime(m_schedule.time_zone_type, msg.mUserGachas[m_gachaId].step_end_time, true);
                }
            }
            else
            {
                // Gachas with neither retries nor a later step show no badge and no countdown.
                if (eNoticeRetry != null)
                {
                    eNoticeRetry.SetActive(false);
                }

                if (eNoticeLimit != null)
                {
                    eNoticeLimit.SetActive(false);
                }
            }

            //DayFree
            if (eTextDayFree != null && eObjectDayFree != null)
            {
                // The day-free label needs both a non-zero day-free index and a non-empty time
                // text; otherwise it is emptied and hidden.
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
        /// Loads the unit at m_gachaIndex into the Layer0 models and the surrounding captions,
        /// picks the camera that fits its body size and refreshes the status panel.
        /// </summary>
        private void generate_pickup()
        {
            if (m_schedule == null ||
                m_step == null)
            {
                return;
            }

            //出力物件系

            if (m_pickupUnits != null &&
                m_pickupUnits.Count > m_gachaIndex &&
                m_pickupUnits[m_gachaIndex] != null)
            {
                // Reset before the type checks so an item unit leaves no player behind, which
                // keeps the data button and camera choice from using stale data.
                m_pickupPlayer = null;

                //選手かどうか
                if (ScoutScene.IsCategoryFootballer(m_pickupUnits[m_gachaIndex].target_type))
                {
                    int playerId = 0;
                    //pcチーム
                    if (m_pickupUnits[m_gachaIndex].target_type == ScoutScene.TargetTypePcFootballer)
                    {
                        // A PC footballer is built at level 1 from its substituted id; a max
                        // footballer takes its pc_footballer_id from the max data and its stats
                        // from SetupMaxFootballer.
                        playerId = SubstituteFootballerDataManager.Substitute(m_pickupUnits[m_gachaIndex].target_value, true);
                        m_pickupPlayer = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, playerId);

                        if (m_pickupPlayer != null)
                        {
                            m_pickupPlayer.SetupMyTeam(OwnedFootballerData.LEVEL_1);
                        }
                    }
                    //maxチーム
                    else if (m_pickupUnits[m_gachaIndex].target_type == ScoutScene.TargetTypeMaxFootballer)
                    {
                        MaxFootballerData maxFooballerData = MaxFootballerDataManager.Get(m_pickupUnits[m_gachaIndex].target_value);

                        if (maxFooballerData != null)
                        {
                            playerId = SubstituteFootballerDataManager.Substitute(maxFooballerData.pc_footballer_id, true) ;
                            m_pickupPlayer = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, playerId);
							if (m_pickupPlayer != null) {
								m_pickupPlayer.SetupMaxFootballer (maxFooballerData);
							}
                        }
                    }

                    //Layer0側の選手を書き直す
                    if (eFootballer != null)
                    {
                        // playerId stays 0 when the max-footballer data is missing, and the Layer0
                        // model is still initialised with it.
                        eFootballer.Init(playerId, false, 0, null, Footballer.SHOES_TEX.NORMAL);
                    }

                    //レア枠書き直し
                    if (eImageRarity != null && m_pickupPlayer != null)
                    {
                        // Skips Resources.Load when the rarity equals the cached one, so paging
                        // between players of equal rarity reuses the texture.
                        if (m_pickupPlayer.commonData.rarity_id != m_pickupRarityID)
                        {
                            eImageRarity.texture = Resources.Load<Texture>(GachaSchedulesData.GACHA_RESOURCE_PATH + ICON_RARITY_DETAIL[m_pickupPlayer.commonData.rarity_id]);
                        }
                        m_pickupRarityID = m_pickupPlayer.commonData.rarity_id;
                    }

                    if (eRarityWindow != null)
                    {
                        eRarityWindow.gameObject.SetActive(true);
                    }

                    if (eImageRarity != null)
                    {
                        eImageRarity.gameObject.SetActive(true);
                    }

                    //プレイヤー枠の情報を補足するキャプション
                    if (ePlayerLineUpInfo != null)
                    {
                        ePlayerLineUpInfo.gameObject.SetActive(true);
                        if (eTextPlayerLineUp != null)
                        {
                            eTextPlayerLineUp.text = TextDataManager.Change("MSG_GACHA_T_MAIN_18");
                        }

                        if (eTextPlayerLineUpInfo != null)
                        {
                            eTextPlayerLineUpInfo.text = TextDataManager.Change("MSG_GACHA_T_MAIN_19");
                        }
                    }

                    //プレイヤー枠用の補足キャプションOFF
                    if (eItemLineUpInfo != null)
                    {
                        eItemLineUpInfo.gameObject.SetActive(false);
                    }

                    //プレイヤー枠ボタン
                    if (eButtonData != null)
                    {
                        eButtonData.SetActive(true);
                    }

                    if (eButtonScout != null)
                    {
                        eButtonScout.gameObject.SetActive(true);
                    }

                    //Layerにて使用しているアイテムオブジェクトを非表示
                    if (eImageItem != null)
                    {
                        eImageItem.gameObject.SetActive(false);
                    }

                }
                //物かどうか
                else if (m_pickupUnits[m_gachaIndex].target_type == ScoutScene.TargetTypeItem)
                {
                    //Layer0用スケジュール名連動カメラを制御
                    m_pickupScale = 1;

                    //任意のアイテムを表示するように差し替え
                    int itemId = SubstituteItemDataManager.Substitute(m_pickupUnits[m_gachaIndex].target_value, true);

                    //ガチャ情報表示用にアイテムのデータを取得
                    ItemData item_data = ItemDataManager.Get(itemId);

                    //シーン遷移用ローカルアイテム画像
                    if (item_data != null)
                    {
                        // The item board shows the item icon and is hidden when no icon texture
                        // loads; coach and trainer items hide it again below because they have
                        // their own models.
                        eImageItem.material.mainTexture = item_data.LoadIcon();
                        eImageItem.gameObject.SetActive(eImageItem.material.mainTexture != null);
                    }
                    else
                    {
                        eImageItem.gameObject.SetActive(false);
                    }


                    //レア枠をOFF
                    if (eRarityWindow != null)
                    {
                        eRarityWindow.gameObject.SetActive(false);
                    }

                    if (eImageRarity != null)
                    {
                        eImageRarity.gameObject.SetActive(false);
                    }


                    //プレイヤー枠の情報を補足するキャプションをOFF
                    if (ePlayerLineUpInfo != null)
                    {
                        ePlayerLineUpInfo.gameObject.SetActive(false);
                    }

                    //アイテム枠の情報を補足するキャプションをON
                    if (eItemLineUpInfo != null)
                    {
                        eItemLineUpInfo.gameObject.SetActive(true);
                        if (eTextItemLineUp != null)
                        {
                            eTextItemLineUp.text = TextDataManager.Change("MSG_GACHA_T_MAIN_23");
                        }

                        if (eTextItemLineUpInfo != null)
                        {
                            eTextItemLineUpInfo.text = TextDataManager.Change("MSG_GACHA_T_MAIN_24");
                        }
                    }

                    //プレイヤー枠ボタンOFF
                    if (eButtonData != null)
                    {
                        eButtonData.SetActive(false);
                    }

                    if (eButtonScout != null)
                    {
                        eButtonScout.gameObject.SetActive(true);
                    }

                    //Layer0側を非表示、ここで表示させる調整
                    if (item_data != null)
                    {
                        //コーチかどうか
                        if (ScoutScene.IsCategoryCoach(ref item_data))
                        {
                            if (eCoach != null)
                            {
                                eCoach.Init(itemId);
                            }

                            if (eImageItem != null)
                            {
                                eImageItem.gameObject.SetActive(false);
                            }
                        }
                        //トレーナーかどうか
                        else if (ScoutScene.IsCategoryTrainer(ref item_data))
                        {
                            if (eTrainer != null)
                            {
                                eTrainer.Init(itemId);
                            }

                            if (eImageItem != null)
                            {
                                eImageItem.gameObject.SetActive(false);
                            }
                        }
                    }

                    item_data = null;
                }
            }

            //カメラ切り替え用
            if (m_pickupPlayer != null && m_pickupPlayer.commonData != null)
            {
                // Players choose the camera by body size, for example model_body_size 2 selects
                // eLayer0Camera[2]; items always use index 1.
                m_pickupScale = m_pickupPlayer.commonData.model_body_size;
            }
            else
            {
                //アイテム用のスケールID
                m_pickupScale = 1;
            }

            if (eLayer0Camera != null)
            {
                // Every camera is disabled first so only the selected one renders; an out-of-range
                // scale leaves all of them off and Layer0's world camera unchanged.
                for (int i = 0; i < eLayer0Camera.Length; i++)
                {
                    if (eLayer0Camera[i] != null)
                    {
                        eLayer0Camera[i].gameObject.SetActive(false);
                    }
                }

                if (0 <= m_pickupScale && m_pickupScale < eLayer0Camera.Length && eLayer0Camera[m_pickupScale] != null)
                {
                    eLayer0Camera[m_pickupScale].gameObject.SetActive(true);

                    if (eLayer0 != null)
                    {
                        eLayer0.worldCamera = eLayer0Camera[m_pickupScale];
                    }
                }
            }

            //ステータス表示を更新する
            if (eStatus != null &&
                m_pickupUnits != null &&
                m_pickupUnits.Count > m_gachaIndex &&
                m_pickupUnits[m_gachaIndex] != null)
            {
                // The status panel receives the same unit that is shown in Layer0.
                eStatus.Init(m_pickupUnits[m_gachaIndex]);
            }
        }

        /// <summary>
        /// Any state other than IDLE, including a pending scout, counts as busy for the buttons.
        /// </summary>
        private bool isBusy()
        {
            return (m_state != State.IDLE);
        }

        /// <summary>
        /// Fills cost slot index with the item's icon and a label built from the cost and a
        /// sub-text; the caller must keep index inside eCost.
        /// </summary>
        private void setCostInfo(int index, ref ItemData item_data, int cost)
        {
            if (item_data != null)
            {
                if (eCost[index].image != null)
                {
                    eCost[index].image.texture = item_data.LoadIcon();
                    eCost[index].image.gameObject.SetActive(true);
                }

                if (eCost[index].text != null)
                {
                    int have = 0;
                    string dayFreeText = string.Empty;

                    UserData userData = GameStateManager.mUserData.mValue;

                    if (ScoutScene.IsCategoryGamePoint(ref item_data))
                    {
                        if (userData != null)
                        {
                            have = userData.game_point;
                        }
                    }
                    else if (ScoutScene.IsCategoryMoney(ref item_data))
                    {
                        if (userData != null)
                        {
                            have = userData.free_money + userData.toll_money;
                        }
                    }
                    else if (ScoutScene.IsCategoryMedal(ref item_data))
                    {
                        if (userData != null)
                        {
                            have = userData.medal;
                        }
                    }
                    else
                    {
                        // Tickets are the only case with a held-count sub-text, for example 5 held
                        // tickets format the "have" message with "5" next to the cost.
                        have = eScoutScene.GetTicketNum((int)item_data.category);
                        dayFreeText = StringUtility.Format(TextDataManager.Change("MSG_GACHA_T_MAIN_13_HAVE"), have.ToString());
                    }

                    // A day-free gacha always shows a cost of 0 and the day-free message instead
                    // of the held count.
                    if (m_isDayFree)
                    {
                        cost = 0;
                        dayFreeText = TextDataManager.Change("MSG_GACHA_T_MAIN_13_DAY_FREE");
                    }

                    eCost[index].text.text = StringUtility.Format(TextDataManager.Change("MSG_GACHA_T_MAIN_13"), cost.ToString(), dayFreeText);
                }
            }
        }

        /// <summary>
        /// Refreshes only the retry or step badge from the current messenger and step data, without
        /// rebuilding the rest of the view.
        /// </summary>
        public void BadgeUpdate()
        {
            Messanger msg = eScoutScene.GetMessanger();

            if (msg == null)
            {
                return;
            }

            // Unlike generate, this never turns the time-limit panel on; it only hides it once the
            // retry transaction key is gone.
            if (m_schedule != null && m_step != null && m_schedule.retry_num > 1)
            {
                //リトライ有効
                if (eNoticeRetry != null)
                {
                    eNoticeRetry.SetActive(false);
                }

                if (eTextNoticeRetry != null)
                {
                    eTextNoticeRetry.text = StringUtility.Format(TextDataManager.Change("MSG_GACHA_T_MAIN_16"), (m_schedule.retry_num - msg.mRetryNum));

                    if (!string.IsNullOrEmpty(eTextNoticeRetry.text) && eNoticeRetry != null)
                    {
                        eNoticeRetry.SetActive(true);
                    }
                }

                if (msg.mTransactionKey == null && eNoticeLimit != null)
                {
                    eNoticeLimit.SetActive(false);
                }
            }
            else if (m_schedule != null && m_step != null && m_schedule.step_num > 1)
            {
                //ステップ有効
                if (eNoticeRetry != null)
                {
                    eNoticeRetry.SetActive(false);
                }

                if (eTextNoticeRetry != null)
                {
                    eTextNoticeRetry.text = m_step.badge_text;

                    if (!string.IsNullOrEmpty(eTextNoticeRetry.text) && eNoticeRetry != null)
                    {
                        eNoticeRetry.SetActive(true);
                    }
                }
                // For a step gacha the countdown is hidden once the step equals
                // GachaStepsData.PLANE_STEP.
                if (m_step.step == GachaStepsData.PLANE_STEP && eNoticeLimit != null)
                {
                    eNoticeLimit.SetActive(false);
                }
            }
            else
            {
                // Gachas with neither retries nor steps, or with no loaded schedule or step, lose
                // both badge and countdown.
                if (eNoticeRetry != null)
                {
                    eNoticeRetry.SetActive(false);
                }

                if (eNoticeLimit != null)
                {
                    eNoticeLimit.SetActive(false);
                }
            }
        }

        /*
         * シーンリセット処理
         */ 
        public void  Reset()            //プレイヤー枠・アイテム枠を切り替える時に使用
        {
            // Returning to IDLE re-enables the buttons and swipes after a scout; m_slide is zeroed
            // on the next idle frame.
            m_state = State.IDLE;       //IDLE状態へ移行し、入力受付を行う
        }

        /*
         * クリア処理
         */
        private void clear()
        {
            //Layer1
            if (eImageItem != null)
            {
                // Drops textures and texts, resetting the rarity cache to -1 so the next rarity
                // texture is always loaded.
                eImageItem.material.mainTexture = null;
            }
            if (eImageBgEffect != null)
            {
                eImageBgEffect.texture = null;
            }

            //基本テキスト
            if (eTextNoticeRetry != null)
            {
                eTextNoticeRetry.text = string.Empty;
            }

            if (eTextNumScout != null)
            {
                eTextNumScout.text = string.Empty;
            }

            if (eImageRarity != null)
            {
                eImageRarity.texture = null;
                m_pickupRarityID = -1;
            }

            if (eTextPlayerLineUp != null)
            {
                eTextPlayerLineUp.text = string.Empty;
            }

            if (eTextPlayerLineUpInfo != null)
            {
                eTextPlayerLineUpInfo.text = string.Empty;
            }

            if (eTextItemLineUp != null)
            {
                eTextItemLineUp.text = string.Empty;
            }

            if (eTextItemLineUpInfo != null)
            {
                eTextItemLineUpInfo.text = string.Empty;
            }

            if (eTextCostInfo != null)
            {
                eTextCostInfo.text = string.Empty;
            }

            if (eTextCostOr != null)
            {
                eTextCostOr.text = string.Empty;
            }

            if (eCost != null)
            {
                for (int i = 0; i < eCost.Length; i++)
                {
                    if (eCost[i].image != null)
                    {
                        eCost[i].image.texture = null;
                    }
                }
                for (int i = 0; i < eCost.Length; i++)
                {
                    if (eCost[i].text != null)
                    {
                        eCost[i].text.text = string.Empty;
                    }
                }
            }

            if (eTextCostTicket != null)
            {
                eTextCostTicket.text = string.Empty;
            }
            

            //変数系のクリア
            m_schedule = null;
            // m_gachaId and m_gachaIndex are not touched, so SetGachaId can still compare with the
            // previous selection.
            m_step = null;

            if (m_pickupUnits != null)
            {
                m_pickupUnits = null;
            }

            if (m_pickupPlayer != null)
            {
                // The player's data fields are nulled before the reference is dropped.
                m_pickupPlayer.pcData = null;
                m_pickupPlayer.commonData = null;
                m_pickupPlayer.dynamicData = null;
                m_pickupPlayer.levelData = null;
                m_pickupPlayer = null;
            }

            if (m_pickupAvatar != null)
            {
                // The profile avatar is cleaned and destroyed here too, in case the view is
                // cleared while one exists.
                m_pickupAvatar.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
                GameObject.Destroy(m_pickupAvatar.gameObject);
                m_pickupAvatar = null;
            }
        }
    }
}
