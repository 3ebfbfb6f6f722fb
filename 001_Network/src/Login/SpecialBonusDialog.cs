/*
 * Shows a special login-bonus campaign as a dialog. Init fills the header texts and builds a
 * horizontal strip with one item per campaign day, padded with blank cells on both sides, then
 * starts one coroutine. That coroutine stamps today's day on the strip, shows today's reward,
 * optionally shows tomorrow's reward, and returns the dialog to an idle state. The OK button, the
 * full-screen button and the back button all call m_callbackNext, which enableNextUI points at
 * finishTodayBonus or finishTomorrowBonus so a tap releases the waiting coroutine. m_state decides
 * whether a close request advances the sequence or finishes the dialog, and m_isForceClose makes
 * Update or Enter end the dialog with Result.NONE when Init did not run to its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using A;
using UnityEngine;
using UnityEngine.UI;

namespace Login
{
    public class SpecialBonusDialog : Dialog
    {
        /* ----- 定数 ----- */

        private static int SIDE_SCROLL_EMPTY_ITEM_NUM = 3;
        /// <summary>
        /// Subtracted in getDisplayScrollArrowX so each arrow turns off a few units before the
        /// content reaches its end.
        /// </summary>
        private static float DISPLAY_SCROLL_ARROW_MARGIN_X = 5f;

        /// <summary>
        /// Animator state name that isAnimationOkButton checks on layer 0 to tell whether the OK
        /// button's press animation is still playing.
        /// </summary>
        private static string ANIMATION_PRESSED_OK_BUTTON = "Pressed";

        /* ----- 実装用フィールド ----- */

        [SerializeField] private Image e_dialogBackgroundImage;        // ダイアログの背景Image

        [SerializeField] private Text e_nameText;                      // 特別ログインボーナスの名前Text
        [SerializeField] private Text e_descriptionText;               // 特別ログインボーナスの説明Text
        [SerializeField] private Text e_periodText;                    // 期間Text
        [SerializeField] private RawImage e_campaignImage;             // キャンペーン画像RawImage

        [SerializeField] private GameObject e_specialBonusItemListScroll; // ログインボーナスアイテムのスクロール（モジュール）の親の追従ポジション
        [SerializeField] private GameObject e_scrollView;              // ログインボーナスアイテムのスクロール（モジュール）
        [SerializeField] private RectTransform e_scrollViewRect;       // ログインボーナスアイテムのスクロールView矩形
        [SerializeField] private ScrollRect e_scrollRect;              // ログインボーナスアイテムのスクロールRect
        [SerializeField] private RectTransform e_scrollContent;        // ログインボーナスアイテムのスクロールContent
        [SerializeField] private GridLayoutGroup e_scrollContentGridLayout; // ログインボーナスアイテムのスクロールContentのグリッドレイアウト
        [SerializeField] private GameObject e_emptyItemBase;           // ログインボーナスアイテムのスクロール間隔調整用ダミー用
        /// <summary>
        /// Template cloned by makeBonusItem for the strip cells and for the today/tomorrow reward
        /// panels; Init hides the template itself so only the clones are visible.
        /// </summary>
        [SerializeField] private DaySpecialBonusItem e_daySpecialBonusItemBase; // ログインボーナスアイテムのベース用

        [SerializeField] private Image e_scrollLeftImage;              // ログインボーナスアイテムのスクロール左向き矢印用Image
        [SerializeField] private Image e_scrollRightImage;             // ログインボーナスアイテムのスクロール右向き矢印用Image

        [SerializeField] private RectTransform e_bonusItemLockedLightRect; // ボーナス解除演出用画像のRectTransform
        [SerializeField] private Image e_bonusItemLockedLight;         // ボーナス解除演出用画像
        [SerializeField] private Image e_bonusItemLockedLightImage;    // ボーナス解除演出用画像本体
        [SerializeField] private Image e_bonusItemCheckImage;          // ボーナス解除演出用チェックマーク画像

        [SerializeField] private GameObject e_featureBonusObj;         // 次回ご褒美の表示オブジェクト（親）
        [SerializeField] private Text e_featureBonusText;              // 次回ご褒美のテキスト
        [SerializeField] private AwardIcon e_featureAwardIcon;         // 次回ご褒美アイテムの報酬Icon
        [SerializeField] private Text e_featureItemCntText;            // 次回ご褒美アイテムのテキスト
        [SerializeField] private Transform e_featureLightParticle;     // 次回ご褒美用キラキラ演出親
        [SerializeField] private Image e_featureLightParticleImageBase; // 次回ご褒美ボーナスの演出用画像のベース

        [SerializeField] private GameObject e_finishedBonusObj;        // リーチなしボーナスの表示オブジェクト（親）
        [SerializeField] private Text e_finishedBonusText;             // リーチなしボーナスのテキスト

        [SerializeField] private GameObject e_secretaryScreenMaskObj;  // 秘書メッセージ演出時マスク（親）
        [SerializeField] private Image e_secretaryScreenMask;          // 秘書メッセージ演出時マスク
        [SerializeField] private GameObject e_secretaryPanel;          // 秘書メッセージ表示パネル
        [SerializeField] private Text e_SecretaryText;                 // 秘書メッセージテキスト
        [SerializeField] private GameObject e_secretaryImageObj;       // 秘書画像（親）
        [SerializeField] private GameObject e_characterImageObj;       // キャラ演出画像（親）
        [SerializeField] private RawImage e_characterImage;            // キャラ演出画像

        [SerializeField] private GameObject e_bonusReceiveObj;         // ボーナス受け取り時オブジェクト（親）
        [SerializeField] private RectTransform e_todayBonusItem;       // ボーナス受け取り時の当日ボーナスのItem
        [SerializeField] private RectTransform e_nextBonusItem;        // ボーナス受け取り時の翌日ボーナスのItem

        [SerializeField] private GameObject e_okButton;                // 確定オブジェクト（親）
        [SerializeField] private Text e_okButtonText;                  // OKボタンのテキスト
        [SerializeField] private Animator e_okButtonAnimator;          // OKボタンのアニメーターコンポーネント
        [SerializeField] private GameObject e_screenButton;            // 画面タップボタン


        /* ----- 結果のenum ----- */

        public enum Result
        {
            /// <summary>
            /// Value while the dialog is open, and also the value close() passes to Finish on a
            /// forced close; OnClickButtonClose only sets CLOSE while the result is still NONE.
            /// </summary>
            NONE = -1,
            CLOSE = 0,
            KIND,
        }

        
        /* ----- その他のenum ------ */

        private enum STATE
        {
            /// <summary>
            /// No reception sequence is running, so a close request finishes the dialog.
            /// </summary>
            IDLE = 0,
            /// <summary>
            /// Set for the whole of showBonusReceive; while in this state a close or back request
            /// acts like a screen tap.
            /// </summary>
            RECEIVE_BONUS,
            NUM,
        }


        /* ----- バックアップ用フィールド ----- */
        /* ※状態やダイアログを閉じた後も保持したいものを置く */
        
        [SerializeField] private Result m_result = Result.NONE;

        /// <summary>
        /// Shared between the reception coroutine, which sets it, and OnClickButtonClose, which
        /// reads it.
        /// </summary>
        [SerializeField] private STATE m_state = STATE.IDLE;
        /// <summary>
        /// True from the first line of Init until its last; while set, Update and Enter call
        /// close(), so an early return or an exception inside Init ends the dialog.
        /// </summary>
        [SerializeField] private bool m_isForceClose = false;
        /// <summary>
        /// Filled by checkExceptionHandleLog with the exception log text and stack trace; OnDestroy
        /// reads it.
        /// </summary>
        [SerializeField] private string m_messageOnClose = string.Empty;
        /// <summary>
        /// The single action run by the OK, screen and back buttons; it is null outside the two
        /// wait phases, so taps at other times do nothing.
        /// </summary>
        [SerializeField] private Action m_callbackNext = null;

        /// <summary>
        /// Strip items in day order with index = day - 1; blank cells are not stored, and a null
        /// result from makeDayBonusItem is still added so the indexing holds.
        /// </summary>
        [SerializeField] private List<DaySpecialBonusItem> m_dayBonusList = null;

        /// <summary>
        /// Content x limit computed in initBonusList: the left arrow shows while the content x is
        /// below it and the right arrow while it is above its negative.
        /// </summary>
        [SerializeField] private float m_displayScrollArrowX = 0f;

        /// <summary>
        /// Kept after initFeatureBonus so showFeatureBonusItem can open details for the same reward
        /// when the icon is tapped.
        /// </summary>
        [SerializeField] private LoginItem m_featureItem = null;
        /// <summary>
        /// Days until the feature reward, clamped to zero; shown in the feature text and in the
        /// detail window's info text.
        /// </summary>
        [SerializeField] private int m_daysLeftFeatureBonus = 0;

        /// <summary>
        /// Set by finishTodayBonus through m_callbackNext and polled each frame by showTodayBonus;
        /// reset to false when that phase starts.
        /// </summary>
        [SerializeField] private bool m_isFinishTodayBonus = false;
        /// <summary>
        /// Same handshake as m_isFinishTodayBonus, for showTomorrowBonus.
        /// </summary>
        [SerializeField] private bool m_isFinishTomorrowBonus = false;

        ////////////////////
        /// 演出調整用フィールド  
        ////////////////////

        //////////
        /// login stamp fadein
        //////////
        
        [SerializeField] private float m_durationLoginStampFadeIn; // 演出所要時間[s]    
        /// <summary>
        /// Init assigns every tuning field below, so values set in the inspector are replaced each
        /// time Init runs.
        /// </summary>
        [SerializeField] private iTween.EaseType m_easeLoginStampFadeIn; // フェードインのイージング


        //////////
        /// login stamp check
        //////////

        [SerializeField] private float m_durationLoginStampCheck; // 演出所要時間[s]    
        [SerializeField] private iTween.EaseType m_easeLoginStampCheck; // チェックのScaleのイージング
        [SerializeField] private float m_waitEndLoginStampCheck; // 終了待機時間[s]


        //////////
        /// tomorrow bonus move
        //////////

        [SerializeField] private float m_waitStartTomorrowBonusMove; // 開始待機時間[s]
        [SerializeField] private float m_timeTomorrowBonusMove; // 移動所要時間[s]
        [SerializeField] private iTween.EaseType m_easeTomorrowBonusMove; // 移動イージング
        [SerializeField] private float m_timeTomorrowBonusScale; // 拡縮所要時間[s]
        [SerializeField] private iTween.EaseType m_easeTomorrowBonusScale; // 拡縮のイージング
        [SerializeField] private float m_waitEndTomorrowBonusMove; // 終了待機時間[s]


        //////////
        /// tomorrow bonus daylight fadeout
        //////////
        
        [SerializeField] private float m_timeTomorrowBonusFadeOut; // 演出時間[s]
        [SerializeField] private iTween.EaseType m_easeTomorrowBonusFadeOut; // フェードアウトのイージング
        /// <summary>
        /// Repeat count passed on to FadeOutDayLight together with its duration and easing.
        /// </summary>
        [SerializeField] private int m_timesTomorrowBonusFadeOut; // フェードを繰り返す回数


        //////////
        /// analysis bonus item
        //////////
        
        // 今日
        [SerializeField] private float m_todayBonusStartX; // ボーナスアイテムのPositionXの初期値
        /// <summary>
        /// moveTomorrowBonus eases e_todayBonusItem between this start/end pair and e_nextBonusItem
        /// between its own pair with one shared ratio; Init's values 0→-98 and 0→98 move the two
        /// panels apart by 196 units in total.
        /// </summary>
        [SerializeField] private float m_todayBonusEndX; // ボーナスアイテムのPositionXの終点値
        
        // 明日
        [SerializeField] private float m_nextBonusStartX; // ボーナスアイテムのPositionXの初期値
        [SerializeField] private float m_nextBonusEndX; // ボーナスアイテムのPositionXの終点値
        /// <summary>
        /// scaleTomorrowBonus grows the next-day panel from this start scale to the end scale; Init
        /// uses 1 to 1.4.
        /// </summary>
        [SerializeField] private float m_nextBonusStartScale; // ボーナスアイテムのScaleの初期値
        [SerializeField] private float m_nextBonusEndScale; // ボーナスアイテムのScaleの終点値


        //////////
        /// feature bonus particle
        //////////
        
        [SerializeField] private int m_totalFeatureParticle; // キラキラの表示量
        /// <summary>
        /// Minimum pause between bursts; the first burst of each particle instead waits a random
        /// time between 0 and the maximum, so the particles start out of step.
        /// </summary>
        [SerializeField] private float m_minWaitFeatureParticle; // 表示するまでの最小待機時間[s]
        [SerializeField] private float m_maxWaitFeatureParticle; // 表示するまでの最大待機時間[s]
        [SerializeField] private float m_minTimeFeatureParticle; // 演出時間の最小[s]
        [SerializeField] private float m_maxTimeFeatureParticle; // 演出時間の最大[s]
        [SerializeField] private iTween.EaseType m_easeMoveFeatureParticle; // 移動のイージング
        [SerializeField] private float m_startAlphaFeatureParticle; // 透明度の初期値
        [SerializeField] private float m_endAlphaFeatureParticle; // 透明度の終点値
        [SerializeField] private iTween.EaseType m_easeFadeOutFeatureParticle; // フェードアウトのイージング
        [SerializeField] private float m_minScaleFeatureParticle; // 拡縮の最小値
        [SerializeField] private float m_maxScaleFeatureParticle; // 拡縮の最大値
        /// <summary>
        /// Each burst moves out from the parent's centre by a random distance between this minimum
        /// and the maximum below, along a random angle.
        /// </summary>
        [SerializeField] private float m_minDistanceFeatureParticle; // 移動量の最小値
        [SerializeField] private float m_maxDistanceFeatureParticle; // 移動量の最大値
        

        ////////////////////
        /// LateInit
        ////////////////////

        public override void Start()
        {
            // Dialog setup runs before the position reset below.
            base.Start();

            // ダイアログ位置調整
            {
                // Forces the dialog to its parent's origin in x and y while keeping its z.
                Vector3 pos = this.transform.localPosition;
                pos.x = 0f;
                pos.y = 0f;
                this.transform.localPosition = pos;
            }
        }


        /// <summary>
        /// Runs every frame in this order: the force-close check, then the back button, then the
        /// scroll arrows. A forced close returns early, so the back button is not handled in that
        /// frame.
        /// </summary>
        private void Update()
        {
            if (checkForceClose())
            {
                return;
            }

            // Routes the back button to OnClickButtonClose, which during the reception sequence
            // behaves like a screen tap instead of closing.
            BackButtonManager.Instance.BackButtonProc(this.gameObject, OnClickButtonClose);

            checkBonusScroll();
        }


        /// <summary>
        /// Returns true after asking for a close when Init has not finished, so callers can skip
        /// the rest of their work for that frame.
        /// </summary>
        private bool checkForceClose()
        {
            if (m_isForceClose)
            {
                close();

                return true;
            }

            return false;
        }


        /// <summary>
        /// Shows an arrow only while there is hidden content on that side. With
        /// m_displayScrollArrowX = 400: x = 0 enables both arrows, and x = 450 enables only the
        /// right one. When the strip fits the view the limit is 0, so at x = 0 both tests fail and
        /// both arrows stay off.
        /// </summary>
        private void checkBonusScroll()
        {
            if (e_specialBonusItemListScroll == null) return;
            if (!e_specialBonusItemListScroll.activeInHierarchy) return;

            if (e_scrollContent == null) return;
            if (e_scrollLeftImage == null) return;
            if (e_scrollRightImage == null) return;

            bool is_enable_left_scroll = e_scrollContent.anchoredPosition.x < m_displayScrollArrowX;
            bool is_enable_right_scroll = e_scrollContent.anchoredPosition.x > -m_displayScrollArrowX;

            // Writes enabled only when the value actually changes, so the Image is not touched
            // every frame.
            if (e_scrollLeftImage.enabled != is_enable_left_scroll)
            {
                e_scrollLeftImage.enabled = is_enable_left_scroll;
            }

            if (e_scrollRightImage.enabled != is_enable_right_scroll)
            {
                e_scrollRightImage.enabled = is_enable_right_scroll;
            }
        }
        
        /// <summary>
        /// Hooked to Application.logMessageReceived only while showBonusReceive runs. Non-exception
        /// log types are ignored; the first exception logged anywhere stores its text and ends the
        /// dialog with Result.NONE.
        /// </summary>
        private void checkExceptionHandleLog(string log, string stack_trace, LogType type)
        {
            if (type != LogType.Exception) return;

            // Unhooks itself first so a later exception cannot run this handler a second time.
            Application.logMessageReceived -= checkExceptionHandleLog;

            m_messageOnClose = CommonUtil.Format("Handle exception. Forced close. log : {0}\nstack : {1}", log, stack_trace);

            // この時点で破棄されてるならDialogはないと思ってそのまま抜ける(DialogのUpdateを止めるために強制Closeしたい)
            if (this.gameObject == null)
            {
                return;
            }

            close();
        }

        /// <summary>
        /// Unhooks the exception handler in case the dialog is destroyed mid-sequence; a destroyed
        /// object's coroutines stop, so showBonusReceive's own unhook at its end would never run.
        /// </summary>
        private void OnDestroy()
        {
            Application.logMessageReceived -= checkExceptionHandleLog;

            if (!string.IsNullOrEmpty(m_messageOnClose))
            {
            }
        }

        /// <summary>
        /// Closes right away on entry if Init has not reached its end.
        /// </summary>
        public override void Enter()
        {
            base.Enter();

            checkForceClose();
        }


        /// <summary>
        /// Finishes through setResult with Result.NONE, unlike the user close, which passes
        /// Result.CLOSE.
        /// </summary>
        private void close()
        {
            setResult(Result.NONE);
        }


        /// <summary>
        /// Resets all state and tuning values, builds every part of the UI from bonus, and starts
        /// the reception coroutine. The tuning values are assigned before anything else because the
        /// coroutines started at the end read them.
        /// </summary>
        public void Init(LoginBonusSpecial bonus)
        {
            // When bonus is null, Init returns below with this flag still set, so the next Update
            // or Enter closes the dialog; an exception thrown later in Init leaves the flag set in
            // the same way.
            m_isForceClose = true;  // トップページへの導線が無いので、強制終了フラグを立てておく
            m_result = Result.NONE;
            m_state = STATE.IDLE;
            // Drops any callback left over from an earlier run so taps do nothing until
            // enableNextUI sets a new one.
            resetCallbackNext();
            m_dayBonusList = null;
            m_displayScrollArrowX = 0f;

            ////////////////////
            /// 演出調整用フィールド  
            ////////////////////

            // login stamp fadein

            m_durationLoginStampFadeIn = 0.55f;
            m_easeLoginStampFadeIn = iTween.EaseType.easeOutSine;


            // login stamp check

            m_durationLoginStampCheck = 0.5f;
            m_easeLoginStampCheck = iTween.EaseType.easeOutSine;
            m_waitEndLoginStampCheck = 0.25f;


            // tomorrow bonus move

            m_waitStartTomorrowBonusMove = 0.25f;
            m_timeTomorrowBonusMove = 0.5f;
            m_easeTomorrowBonusMove = iTween.EaseType.easeOutSine;
            m_timeTomorrowBonusScale = 0.85f;
            m_easeTomorrowBonusScale = iTween.EaseType.easeOutSine;
            m_waitEndTomorrowBonusMove = 0f;


            // tomorrow bonus daylight fadeout

            m_timeTomorrowBonusFadeOut = 0.5f;
            m_easeTomorrowBonusFadeOut = iTween.EaseType.easeOutSine;
            m_timesTomorrowBonusFadeOut = 3;


            // analysis bonus item

            m_todayBonusStartX = 0f;
            m_todayBonusEndX = -98f;
            m_nextBonusStartX = 0f;
            m_nextBonusEndX = 98f;
            m_nextBonusStartScale = 1f;
            m_nextBonusEndScale = 1.4f;


            // feature bonus particle

            m_totalFeatureParticle = 10;
            m_minWaitFeatureParticle = 2f;
            m_maxWaitFeatureParticle = 4f;
            m_minTimeFeatureParticle = 0.75f;
            m_maxTimeFeatureParticle = 1.25f;
            m_easeMoveFeatureParticle = iTween.EaseType.linear;
            m_startAlphaFeatureParticle = 1f;
            m_endAlphaFeatureParticle = 0.7f;
            m_easeFadeOutFeatureParticle = iTween.EaseType.linear;
            m_minScaleFeatureParticle = 0.3f;
            m_maxScaleFeatureParticle = 1f;
            m_minDistanceFeatureParticle = 100f;
            m_maxDistanceFeatureParticle = 120f;

            if (bonus == null) return;


            // 背景とEmptyItem非表示から
            if (e_dialogBackgroundImage != null)
            {
                // Uses the campaign's own colour code when it is non-empty, otherwise a default
                // code from text data; both are handed over as an HTML colour string.
                string hex = string.IsNullOrEmpty(bonus.background_color_code) ?
                    TextDataManager.Change("MSG_LOGBO_T_SPECIAL_BG_COLOR_CODE") :
                    bonus.background_color_code;
                ClientUtility.ChangeColorByHtmlString(e_dialogBackgroundImage, hex);
            }

            if (e_nameText != null)
            {
                e_nameText.text = CommonUtil.Format(TextDataManager.Change("MSG_LOGBO_T_SPECIAL_NAME"), bonus.name);
            }

            if (e_descriptionText != null)
            {
                e_descriptionText.text = CommonUtil.Format(TextDataManager.Change("MSG_LOGBO_T_SPECIAL_DESCRIPTION"), bonus.description);
            }

            // Hides the templates so that only their clones appear in the strip and the panels.
            if (e_emptyItemBase != null && e_emptyItemBase.activeSelf)
            {
                e_emptyItemBase.SetActive(false);
            }

            if (e_daySpecialBonusItemBase != null && e_daySpecialBonusItemBase.CachedG.activeSelf)
            {
                e_daySpecialBonusItemBase.CachedG.SetActive(false);
            }

            // The lock light and the check mark are single overlay images that moveLockedLight and
            // scaleCheck turn on only while they animate.
            if (e_bonusItemLockedLight != null && e_bonusItemLockedLight.enabled)
            {
                e_bonusItemLockedLight.enabled = false;
            }

            if (e_bonusItemLockedLightImage != null && e_bonusItemLockedLightImage.enabled)
            {
                e_bonusItemLockedLightImage.enabled = false;
            }

            if (e_bonusItemCheckImage != null && e_bonusItemCheckImage.enabled)
            {
                e_bonusItemCheckImage.enabled = false;
            }

            // initBonusList must run before the coroutine starts, because loginStampAnimation
            // looks up items in m_dayBonusList. initFeatureBonus shows its panel only when
            // hasNextBonus is true, and initFinishedBonus only when it is false, so at most one of
            // the two panels appears.
            initPeriodText(bonus);
            initBonusList(bonus);
            initCampaignImage(bonus);
            initFeatureBonus(bonus);
            initFinishedBonus(bonus);

            initSecretary(bonus);

            // StartCoroutine runs showBonusReceive up to its first yield right away, so by the
            // time Init returns the exception hook is in place, the state is RECEIVE_BONUS and
            // scrolling is off.
            StartCoroutine(showBonusReceive(bonus));

            m_isForceClose = false;
        }

        /// <summary>
        /// Parses start_at and end_at, converts them to local time and formats both dates with the
        /// NORMAL pattern into the period message.
        /// </summary>
        private void initPeriodText(LoginBonusSpecial bonus)
        {
            if (e_periodText == null) return;

            // Cleared first so a null bonus or a failed parse shows nothing rather than text from
            // an earlier Init.
            e_periodText.text = string.Empty;

            if (bonus == null) return;

            // DateTime.Parse throws on a null or malformed string; the catch below swallows that
            // and keeps the empty text.
            try
            {
                DateTime start_at = LocalTimeZone.ConvertToLocalTime(DateTime.Parse(bonus.start_at));
                string start_date = start_at.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL));

                DateTime end_at = LocalTimeZone.ConvertToLocalTime(DateTime.Parse(bonus.end_at));
                string end_date = end_at.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL));

                e_periodText.text = CommonUtil.Format(TextDataManager.Change("MSG_LOGBO_T_SPECIAL_PERIOD_TEXT"), start_date, end_date);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Turns dragging of the strip off for the reception sequence and back on at its end.
        /// </summary>
        private void setScrollEnable(bool is_enable)
        {
            if (e_scrollRect == null) return;

            if (e_scrollRect.enabled != is_enable)
            {
                e_scrollRect.enabled = is_enable;
            }
        }

        /// <summary>
        /// The mask object stays active for the whole sequence; showBonusReceive changes only its
        /// alpha between stages.
        /// </summary>
        private void setSecretaryScreenMaskActive(bool is_active)
        {
            if (e_secretaryScreenMaskObj == null) return;

            if (e_secretaryScreenMaskObj.activeSelf != is_active)
            {
                e_secretaryScreenMaskObj.SetActive(is_active);
            }
        }

        /// <summary>
        /// Keeps the mask's RGB and sets its alpha to exactly 1 or 0.
        /// </summary>
        private void setSecretaryScreenMaskDisplay(bool is_disp)
        {
            if (e_secretaryScreenMask == null) return;
            e_secretaryScreenMask.color = new Color(e_secretaryScreenMask.color.r, e_secretaryScreenMask.color.g, e_secretaryScreenMask.color.b, is_disp ? 1f : 0f);
        }

        /// <summary>
        /// Returns the secretary area to its hidden starting state: empty text, the right picture
        /// chosen, reward panel hidden, OK label set and both advance buttons off.
        /// </summary>
        private void initSecretary(LoginBonusSpecial bonus)
        {
            setSecretaryDisplay(false);

            if (e_SecretaryText != null)
            {
                e_SecretaryText.text = string.Empty;
            }

            initSecretaryImage(bonus);

            if (e_bonusReceiveObj != null && e_bonusReceiveObj.activeSelf)
            {
                e_bonusReceiveObj.SetActive(false);
            }

            if (e_okButtonText != null)
            {
                e_okButtonText.text = TextDataManager.Change("MSG_COMMON_B_OK");
            }

            disableNextUI();
        }

        /// <summary>
        /// Uses the campaign character picture only when both its asset bundle and image names are
        /// non-empty, otherwise the secretary picture. If the character texture then fails to load,
        /// its object is active but initCharacterImage leaves the RawImage disabled.
        /// </summary>
        private void initSecretaryImage(LoginBonusSpecial bonus)
        {
            if (e_secretaryImageObj == null) return;
            if (e_characterImageObj == null) return;
            
            bool is_secretary_image = true;

            if (bonus != null && !string.IsNullOrEmpty(bonus.character_assetbundle) && !string.IsNullOrEmpty(bonus.character_image))
            {
                is_secretary_image = false;
            }

            if (is_secretary_image)
            {
                if (!e_secretaryImageObj.activeSelf)
                {
                    e_secretaryImageObj.SetActive(true);
                }

                if (e_characterImageObj.activeSelf)
                {
                    e_characterImageObj.SetActive(false);
                }
            }
            else
            {
                if (e_secretaryImageObj.activeSelf)
                {
                    e_secretaryImageObj.SetActive(false);
                }

                if (!e_characterImageObj.activeSelf)
                {
                    e_characterImageObj.SetActive(true);
                }

                initCharacterImage(bonus);
            }
        }

        /// <summary>
        /// Loads the named asset bundle from local storage and takes the named asset from it; the
        /// as cast returns null when the asset is not a Texture, and a missing bundle also gives
        /// null.
        /// </summary>
        private Texture loadTexture(string assetbundle_file, string image)
        {
            Texture texture = null;

            AssetBundle ab = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(assetbundle_file);

            if (ab != null)
            {
                texture = ab.LoadAsset(image) as Texture;
            }

            if (texture == null) {}

            return texture;
        }

        /// <summary>
        /// Disables the RawImage before any checks and turns it back on only once a texture has
        /// been loaded.
        /// </summary>
        private void initCharacterImage(LoginBonusSpecial bonus)
        {
            if (e_characterImage == null) return;
            e_characterImage.enabled = false;

            if (bonus == null) return;
            if (string.IsNullOrEmpty(bonus.character_assetbundle)) return;
            if (string.IsNullOrEmpty(bonus.character_image)) return;

            Texture texture = loadTexture(bonus.character_assetbundle, bonus.character_image);
            if (texture == null) return;

            e_characterImage.texture = texture;
            e_characterImage.enabled = true;
        }

        /// <summary>
        /// Builds the strip as 3 blank cells, then one item per day, then 3 more blank cells. For a
        /// 7-day campaign that makes 13 children under e_scrollContent. The view is hidden while it
        /// is built and shown again at the end.
        /// </summary>
        private void initBonusList(LoginBonusSpecial bonus)
        {
            if (e_scrollView != null && e_scrollView.activeSelf)
            {
                e_scrollView.SetActive(false);
            }

            if (bonus == null) return;

            makeEmptyScrollItems();

            m_dayBonusList = new List<DaySpecialBonusItem>();

            // Days are 1-based, from 1 to the number of per-day lists in the campaign.
            for (int day = 1; day <= getAllDays(bonus); day++)
            {
                DaySpecialBonusItem item = makeDayBonusItem(bonus, day);
                m_dayBonusList.Add(item);
            }

            makeEmptyScrollItems();

            // Scrolls to today before the arrow limit is computed; both use the same cell and
            // spacing values from the grid layout.
            scrollToTodayBonus(bonus);

            // Both arrows start hidden, and checkBonusScroll turns on the correct ones from Update
            // according to the content position.
            if (e_scrollLeftImage != null && e_scrollLeftImage.enabled)
            {
                e_scrollLeftImage.enabled = false;
            }

            if (e_scrollRightImage != null && e_scrollRightImage.enabled)
            {
                e_scrollRightImage.enabled = false;
            }

            m_displayScrollArrowX = getDisplayScrollArrowX(bonus);

            if (e_scrollView != null && !e_scrollView.activeSelf)
            {
                e_scrollView.SetActive(true);
            }
        }

        /// <summary>
        /// Same pattern as initCharacterImage: the RawImage stays disabled unless both names are
        /// set and the texture loads.
        /// </summary>
        private void initCampaignImage(LoginBonusSpecial bonus)
        {
            if (e_campaignImage == null) return;
            e_campaignImage.enabled = false;

            if (bonus == null) return;
            if (string.IsNullOrEmpty(bonus.campaign_assetbundle)) return;
            if (string.IsNullOrEmpty(bonus.campaign_image)) return;

            Texture texture = loadTexture(bonus.campaign_assetbundle, bonus.campaign_image);
            if (texture == null) return;

            e_campaignImage.texture = texture;
            e_campaignImage.enabled = true;
        }

        /// <summary>
        /// Shows the upcoming-reward panel only when next_day &gt; 0 and a feature item can be
        /// found. The text and panel are cleared first so that any early return leaves them hidden.
        /// </summary>
        private void initFeatureBonus(LoginBonusSpecial bonus)
        {
            
            if (e_featureBonusText != null)
            {
                e_featureBonusText.text = string.Empty;
            }

            if (e_featureBonusObj != null && e_featureBonusObj.activeSelf)
            {
                e_featureBonusObj.SetActive(false);
            }

            if (bonus == null) return;

            if (!hasNextBonus(bonus)) return;

            m_daysLeftFeatureBonus = getDaysLeftFeatureBonusDay(bonus);

            if (e_featureBonusText != null)
            {
                // Example: login_day 3 with feature_bonus_day 7 gives 4 days left and the
                // days-left message. With feature_bonus_day 0 and next_day 5, the count is 2, but
                // this test fails and the NOT_COMPLETE text is shown instead.
                if (m_daysLeftFeatureBonus > 0 && bonus.feature_bonus_day > 0)
                {
                    e_featureBonusText.text = CommonUtil.Format(TextDataManager.Change("MSG_LOGBO_T_SPECIAL_FEATURE_DAYS_LEFT"), m_daysLeftFeatureBonus);
                }
                else
                {
                    e_featureBonusText.text = TextDataManager.Change("MSG_LOGBO_T_SPECIAL_NOT_COMPLETE");
                }
            }

            m_featureItem = getFeatureItem(bonus);
            if (m_featureItem == null) return;

            if (e_featureAwardIcon != null)
            {
                // The icon is disabled before SetParam; if SetParam throws, the icon stays
                // disabled and the rest of the panel is still set up.
                try
                {
                    e_featureAwardIcon.SetEnable(false);
                    e_featureAwardIcon.SetParam(m_featureItem);
                }
                catch (Exception)
                {
                    e_featureAwardIcon.SetEnable(false);
                }
            }

            if (e_featureItemCntText != null)
            {
                // For footballer rewards cnt is shown as a level, for other rewards as a quantity.
                if (isFootballerAward(m_featureItem))
                {
                    e_featureItemCntText.text = CommonUtil.Format(TextDataManager.Change("MSG_LOGBO_T_REWARD_LEVEL"), m_featureItem.cnt);
                }
                else
                {
                    e_featureItemCntText.text = CommonUtil.Format(TextDataManager.Change("MSG_LOGBO_T_REWARD_NUM"), m_featureItem.cnt);
                }
            }

            initFeatureLightParticle();

            if (e_featureBonusObj != null && !e_featureBonusObj.activeSelf)
            {
                e_featureBonusObj.SetActive(true);
            }
        }

        /// <summary>
        /// Removes the particles from any earlier Init and then creates m_totalFeatureParticle
        /// clones, each driven by its own endless coroutine. The template is disabled before
        /// cloning, so the clones also start hidden.
        /// </summary>
        private void initFeatureLightParticle()
        {
            if (e_featureLightParticle == null || e_featureLightParticleImageBase == null) return;

            if (e_featureLightParticleImageBase.enabled)
            {
                e_featureLightParticleImageBase.enabled = false;
            }
            
            // 演出オブジェクト削除
            foreach (Transform child in e_featureLightParticle)
            {
                if (child == null || child.gameObject == null) continue;
                // Destroy takes effect at the end of the frame, so the children can be iterated
                // while they are being destroyed.
                Destroy(child.gameObject);
            }

            // 演出オブジェクト生成
            for (int idx = 0; idx < m_totalFeatureParticle; ++idx)
            {
                Image particle = Instantiate(e_featureLightParticleImageBase) as Image;
                // A failed clone stops creation; clones made before it keep animating.
                if (particle == null) return;

                particle.transform.SetParent(e_featureLightParticle, false);
                
                StartCoroutine(featureLightParticleAnimation(particle));
            }
        }

        /// <summary>
        /// Loops until the particle is destroyed. Each cycle picks a random wait, duration, scale,
        /// distance and angle, then moves the particle outward from the centre while easing its
        /// alpha from the start value to the end value, and hides it again at the end.
        /// </summary>
        private IEnumerator featureLightParticleAnimation(Image particle)
        {
            if (particle == null) yield break;
            if (particle.enabled)
            {
                particle.enabled = false;
            }

            RectTransform particle_rect = particle.rectTransform;

            // Unity's == reports a destroyed component as null, so the loop ends once the particle
            // is destroyed, for example by the next initFeatureLightParticle.
            Func<bool> is_invalid_rect = () =>
            {
                return particle_rect == null;
            };

            float wait = 0f;
            float total = 0f;
            float scale = 0f;

            float distance = 0f;
            float rad = 0f;

            Color particle_color = particle.color;

            // The lambdas capture distance, rad and particle_color by reference, so the values
            // picked for each new cycle change what they compute without rebuilding them.
            Action<float> alphaEase = (r) =>
            {
                particle_color.a = iTweenUtility.GetEasingValue(
                    m_easeFadeOutFeatureParticle,
                    m_startAlphaFeatureParticle,
                    m_endAlphaFeatureParticle,
                    r
                    );
                particle.color = particle_color;
            };

            Action<float> positionEase = (r) =>
            {
                particle_rect.anchoredPosition = new Vector2(
                    iTweenUtility.GetEasingValue(m_easeMoveFeatureParticle, 0f, distance, r) * Mathf.Cos(rad),
                    iTweenUtility.GetEasingValue(m_easeMoveFeatureParticle, 0f, distance, r) * Mathf.Sin(rad)
                    );
            };

            float time = 0f;
            float end_time = 0f;
            float duration = 0f;
            float ratio = 0f;

            while (!is_invalid_rect())
            {
                // 待機時間の設定
                if (wait <= 0f)
                {
                    // 最初はランダムに表示
                    wait = UnityEngine.Random.Range(0f, m_maxWaitFeatureParticle);
                }
                else
                {
                    // With Init's values a particle first appears 0–4 s after start, then waits
                    // 2–4 s between bursts.
                    wait = UnityEngine.Random.Range(m_minWaitFeatureParticle, m_maxWaitFeatureParticle);
                }

                // 演出時間の設定
                total = UnityEngine.Random.Range(m_minTimeFeatureParticle, m_maxTimeFeatureParticle);

                scale = UnityEngine.Random.Range(m_minScaleFeatureParticle, m_maxScaleFeatureParticle);

                // 移動量の設定
                distance = UnityEngine.Random.Range(m_minDistanceFeatureParticle, m_maxDistanceFeatureParticle);

                // ラジアン角度の設定
                rad = UnityEngine.Random.Range(0f, 360f) * Mathf.Deg2Rad;

                // The particle may be destroyed during the wait, so it is checked again before
                // anything is written.
                yield return new WaitForSeconds(wait);

                if (is_invalid_rect()) break;

                // 再生前リセット
                particle_rect.anchoredPosition = Vector2.zero;
                // Scale is picked once per burst and is not eased; only the position and alpha
                // change during a burst.
                particle_rect.localScale = new Vector3(scale, scale, particle_rect.localScale.z);
                alphaEase(0f);
                positionEase(0f);

                // 再生
                if (!particle.enabled)
                {
                    particle.enabled = true;
                }

                // 演出時間の初期化
                time = Time.time;
                // Example: total 1.0 s starting at Time.time 10.0 gives end_time 11.0; a frame at
                // 10.25 gets ratio 0.25 for both alpha and position.
                end_time = time + total;
                duration = end_time - time;
                ratio = 0f;
                
                // 演出再生
                while (true)
                {
                    if (is_invalid_rect()) break;

                    // Once time is up the end values are applied and the particle is hidden for
                    // one frame before the next cycle picks new values.
                    if (Time.time >= end_time)
                    {
                        alphaEase(1f);
                        positionEase(1f);

                        if (particle.enabled)
                        {
                            particle.enabled = false;
                        }

                        yield return null;
                        break;
                    }
                    
                    ratio = (Time.time - time) / duration;
                    alphaEase(ratio);
                    positionEase(ratio);

                    yield return null;
                }
            }
        }

        /// <summary>
        /// Shows the finished panel only when there is no next bonus, with the COMPLETE text once
        /// login_day has reached the number of campaign days and the NOT_COMPLETE text otherwise.
        /// </summary>
        private void initFinishedBonus(LoginBonusSpecial bonus)
        {
            if (e_finishedBonusText != null)
            {
                e_finishedBonusText.text = string.Empty;
            }

            if (e_finishedBonusObj != null && e_finishedBonusObj.activeSelf)
            {
                e_finishedBonusObj.SetActive(false);
            }

            if (bonus == null) return;
            if (hasNextBonus(bonus)) return;

            if (isReceivedAllBonuses(bonus))
            {
                e_finishedBonusText.text = TextDataManager.Change("MSG_LOGBO_T_SPECIAL_COMPLETE");
            }
            else
            {
                e_finishedBonusText.text = TextDataManager.Change("MSG_LOGBO_T_SPECIAL_NOT_COMPLETE");
            }

            if (e_finishedBonusObj != null && !e_finishedBonusObj.activeSelf)
            {
                e_finishedBonusObj.SetActive(true);
            }
        }

        private void setSecretaryDisplay(bool is_disp)
        {
            if (e_secretaryPanel == null) return;

            if (e_secretaryPanel.activeSelf != is_disp)
            {
                e_secretaryPanel.SetActive(is_disp);
            }
        }

        /// <summary>
        /// Runs the reception in a fixed order: stamp animation, today's reward, tomorrow's reward,
        /// then cleanup. The exception hook and the RECEIVE_BONUS state cover exactly this span.
        /// </summary>
        private IEnumerator showBonusReceive(LoginBonusSpecial bonus)
        {
            Application.logMessageReceived += checkExceptionHandleLog;

            m_state = STATE.RECEIVE_BONUS;

            setScrollEnable(false);

            setSecretaryScreenMaskActive(true);
            setSecretaryScreenMaskDisplay(false);
            // The mask is active but transparent while the strip animates, then at alpha 1 behind
            // the reward panels, and inactive again at the end.
            yield return StartCoroutine(loginStampAnimation(bonus));

            setSecretaryScreenMaskDisplay(true);
            yield return StartCoroutine(showTodayBonus(bonus));

            yield return StartCoroutine(showTomorrowBonus(bonus));

            if (e_secretaryPanel != null && e_secretaryPanel.activeSelf)
            {
                e_secretaryPanel.SetActive(false);
            }

            setSecretaryScreenMaskDisplay(false);
            setSecretaryScreenMaskActive(false);

            setScrollEnable(true);

            m_state = STATE.IDLE;

            Application.logMessageReceived -= checkExceptionHandleLog;
        }

        /// <summary>
        /// login_day is 1-based, so login_day 3 reads index 2. An index out of range or a null
        /// entry gives null.
        /// </summary>
        private DaySpecialBonusItem getTodayBonusItem(LoginBonusSpecial bonus)
        {
            if (bonus == null) return null;
            if (m_dayBonusList == null) return null;

            int idx = bonus.login_day - 1;

            if (idx < 0) return null;
            if (m_dayBonusList.Count <= idx) return null;
            if (m_dayBonusList[idx] == null) return null;

            return m_dayBonusList[idx];
        }

        /// <summary>
        /// The day before today: for login_day 1 the index is -1 and the result is null, so the
        /// first day plays no link or light animation.
        /// </summary>
        private DaySpecialBonusItem getBeforeDayBonusItem(LoginBonusSpecial bonus)
        {
            if (bonus == null) return null;
            if (m_dayBonusList == null) return null;

            int idx = bonus.login_day - 1 - 1;

            if (idx < 0) return null;
            if (m_dayBonusList.Count <= idx) return null;
            if (m_dayBonusList[idx] == null) return null;

            return m_dayBonusList[idx];
        }

        /// <summary>
        /// Waits one frame, then keeps waiting while a Fader instance exists and is still fading,
        /// so the stamp starts only after the screen fade has finished.
        /// </summary>
        private IEnumerator loginStampAnimation(LoginBonusSpecial bonus)
        {
            yield return null;

            while (true)
            {
                if (!Fader.IsInstance) break;
                if (!Fader.Instance.IsFade()) break;

                yield return null;
            }

            DaySpecialBonusItem today_item = getTodayBonusItem(bonus);
            DaySpecialBonusItem before_day_item = getBeforeDayBonusItem(bonus);

            if (today_item == null) yield break;

            // The previous day's bubble link and the sliding light run alongside today's fade-in
            // with the same duration and easing; only the fade-in is awaited.
            if (before_day_item != null)
            {
                StartCoroutine(before_day_item.MoveUnlockBubbleLink(m_durationLoginStampFadeIn, m_easeLoginStampFadeIn));
                StartCoroutine(moveLockedLight(m_durationLoginStampFadeIn, m_easeLoginStampFadeIn, before_day_item, today_item));
            }

            yield return StartCoroutine(today_item.FadeInUnlockItem(m_durationLoginStampFadeIn, m_easeLoginStampFadeIn));

            // The light runs alongside the check-mark shrink; only the shrink is awaited, followed
            // by the fixed end wait.
            StartCoroutine(today_item.MoveLight(m_durationLoginStampCheck, m_easeLoginStampCheck));
            yield return StartCoroutine(scaleCheck(m_durationLoginStampCheck, m_easeLoginStampCheck, today_item));

            yield return new WaitForSeconds(m_waitEndLoginStampCheck);
        }

        /// <summary>
        /// Sets the secretary message for today's first reward, puts a separate copy of today's
        /// item in the reward panel, turns on the advance buttons and waits for a tap.
        /// </summary>
        private IEnumerator showTodayBonus(LoginBonusSpecial bonus)
        {
            if (bonus != null)
            {
                m_isFinishTodayBonus = false;

                LoginItem item = getTodayItem(bonus);

                string secretary_comment = string.Empty;
                if (item != null)
                {
                    if (isFootballerAward(item))
                    {
                        secretary_comment = CommonUtil.Format(
                            TextDataManager.Change("MSG_LOGBO_T_SPECIAL_RECEIVE_TODAY_BONUS_FOOTBALLER"),
                            BelleVoUtility.GetAwardItemName(item), item.cnt
                            );
                    }
                    else
                    {
                        secretary_comment = CommonUtil.Format(
                            TextDataManager.Change("MSG_LOGBO_T_SPECIAL_RECEIVE_TODAY_BONUS_ITEM"),
                            BelleVoUtility.GetAwardItemName(item), item.cnt
                            );
                    }
                }

                if (e_SecretaryText != null)
                {
                    e_SecretaryText.text = secretary_comment;
                }
                

                setSecretaryDisplay(true);

                // This copy is built from the same day list as the strip item, but is created
                // without the item button and without the link.
                DaySpecialBonusItem today_bonus_item = makeTodayBonusItem(bonus);

                if (today_bonus_item != null)
                {
                    today_bonus_item.ResetPosition();
                }

                if (e_bonusReceiveObj != null && !e_bonusReceiveObj.activeSelf)
                {
                    e_bonusReceiveObj.SetActive(true);
                }

                // A tap runs finishTodayBonus, which sets m_isFinishTodayBonus and ends the loop
                // below.
                enableNextUI(finishTodayBonus);

                while (true)
                {
                    if (m_isFinishTodayBonus) break;

                    yield return null;
                }

                // If the OK button is still in its Pressed animation, waits up to 0.5 s for it to
                // finish before the button is hidden.
                if (isAnimationOkButton())
                {
                    yield return StartCoroutine(waitAnimationOkButton());
                }

                disableNextUI();

                if (e_bonusReceiveObj != null && e_bonusReceiveObj.activeSelf)
                {
                    e_bonusReceiveObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Skipped when getTomorrowItem gives null, meaning next_day &lt;= 0 or no items for
        /// login_day + 1. The move and scale animation plays before the buttons are turned on, so
        /// taps during it find no callback.
        /// </summary>
        private IEnumerator showTomorrowBonus(LoginBonusSpecial bonus)
        {
            if (bonus != null)
            {
                LoginItem item = getTomorrowItem(bonus);
                if (item != null)
                {
                    m_isFinishTomorrowBonus = false;

                    string secretary_comment = string.Empty;
                    if (item != null)
                    {
                        if (isFootballerAward(item))
                        {
                            secretary_comment = CommonUtil.Format(
                                TextDataManager.Change("MSG_LOGBO_T_SPECIAL_TOMORROW_BONUS_FOOTBALLER"),
                                BelleVoUtility.GetAwardItemName(item), item.cnt
                                );
                        }
                        else
                        {
                            secretary_comment = CommonUtil.Format(
                                TextDataManager.Change("MSG_LOGBO_T_SPECIAL_TOMORROW_BONUS_ITEM"),
                                BelleVoUtility.GetAwardItemName(item), item.cnt
                                );
                        }
                    }

                    if (e_SecretaryText != null)
                    {
                        e_SecretaryText.text = secretary_comment;
                    }


                    setSecretaryDisplay(true);

                    DaySpecialBonusItem tomorrow_bonus_item = makeTomorrowBonusItem(bonus);

                    if (tomorrow_bonus_item != null)
                    {
                        tomorrow_bonus_item.ResetPosition();
                    }

                    if (e_bonusReceiveObj != null && !e_bonusReceiveObj.activeSelf)
                    {
                        e_bonusReceiveObj.SetActive(true);
                    }

                    // The today panel is still parented under e_bonusReceiveObj and slides aside
                    // while the tomorrow panel moves and grows next to it.
                    yield return StartCoroutine(tomorrowBonusAnimation(tomorrow_bonus_item));

                    enableNextUI(finishTomorrowBonus);

                    while (true)
                    {
                        if (m_isFinishTomorrowBonus) break;

                        yield return null;
                    }

                    if (isAnimationOkButton())
                    {
                        yield return StartCoroutine(waitAnimationOkButton());
                    }


                    disableNextUI();

                    if (e_bonusReceiveObj != null && e_bonusReceiveObj.activeSelf)
                    {
                        e_bonusReceiveObj.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Waits first, then starts the move and the scale together but awaits only the scale (0.85
        /// s against 0.5 s with Init's values). It then starts the day-light fade-out without
        /// waiting for it; the final wait is 0 with Init's values.
        /// </summary>
        private IEnumerator tomorrowBonusAnimation(DaySpecialBonusItem tomorrow_bonus_item)
        {
            yield return new WaitForSeconds(m_waitStartTomorrowBonusMove);

            StartCoroutine(moveTomorrowBonus(m_timeTomorrowBonusMove, m_easeTomorrowBonusMove));
            yield return StartCoroutine(scaleTomorrowBonus(m_timeTomorrowBonusScale, m_easeTomorrowBonusScale));

            if (tomorrow_bonus_item != null)
            {
                StartCoroutine(tomorrow_bonus_item.FadeOutDayLight(m_timeTomorrowBonusFadeOut, m_easeTomorrowBonusFadeOut, m_timesTomorrowBonusFadeOut));
            }

            yield return new WaitForSeconds(m_waitEndTomorrowBonusMove);
        }

        /// <summary>
        /// Plays the decide sound only on the first call of a phase, so extra taps on OK, the
        /// screen or back do not replay it.
        /// </summary>
        private void finishTodayBonus()
        {
            if (!m_isFinishTodayBonus)
            {
                Sound.PlayDecideSE();
            }

            m_isFinishTodayBonus = true;
        }

        private void finishTomorrowBonus()
        {
            if (!m_isFinishTomorrowBonus)
            {
                Sound.PlayDecideSE();
            }

            m_isFinishTomorrowBonus = true;
        }

        /// <summary>
        /// Number of days in the campaign, taken as the number of per-day item lists; 0 when the
        /// bonus or the list is null.
        /// </summary>
        private int getAllDays(LoginBonusSpecial bonus)
        {
            if (bonus == null) return 0;
            if (bonus.login_items_all_days == null) return 0;

            return bonus.login_items_all_days.Count;
        }

        /// <summary>
        /// Turns a 1-based day into an index; a day of 0 or less, or one past the end, gives null.
        /// </summary>
        private List<LoginItem> getItemList(LoginBonusSpecial bonus, int target_day)
        {
            if (bonus == null) return null;
            if (bonus.login_items_all_days == null) return null;

            int idx = target_day - 1;
            if (idx < 0) return null;
            if (bonus.login_items_all_days.Count <= idx) return null;

            return bonus.login_items_all_days[idx];
        }

        /// <summary>
        /// Takes the first item of the day as that day's representative reward; an empty list gives
        /// null.
        /// </summary>
        private LoginItem getItem(LoginBonusSpecial bonus, int target_day)
        {
            List<LoginItem> item_list = getItemList(bonus, target_day);
            if (item_list == null || item_list.Count < 1) return null;

            return item_list[0];
        }

        private List<LoginItem> getTodayItemList(LoginBonusSpecial bonus)
        {
            if (bonus == null) return null;

            return getItemList(bonus, bonus.login_day);
        }

        private LoginItem getTodayItem(LoginBonusSpecial bonus)
        {
            if (bonus == null) return null;

            return getItem(bonus, bonus.login_day);
        }

        /// <summary>
        /// The day looked up is login_day + 1; next_day only decides whether any lookup happens.
        /// </summary>
        private List<LoginItem> getTomorrowItemList(LoginBonusSpecial bonus)
        {
            if (bonus == null) return null;
            if (bonus.next_day <= 0) return null;

            int tomorrow_day = bonus.login_day + 1;

            return getItemList(bonus, tomorrow_day);
        }

        private LoginItem getTomorrowItem(LoginBonusSpecial bonus)
        {
            if (bonus == null) return null;
            if (bonus.next_day <= 0) return null;

            List<LoginItem> list = getTomorrowItemList(bonus);
            if (list == null || list.Count < 1) return null;

            return list[0];
        }

        /// <summary>
        /// Chooses feature_bonus_day when it is positive, otherwise next_day when that is positive,
        /// otherwise no item.
        /// </summary>
        private LoginItem getFeatureItem(LoginBonusSpecial bonus)
        {
            if (bonus == null) return null;

            if (bonus.feature_bonus_day <= 0)
            {
                if (bonus.next_day <= 0)
                {
                    return null;
                }
                else
                {
                    return getItem(bonus, bonus.next_day);
                }
            }

            return getItem(bonus, bonus.feature_bonus_day);
        }

        /// <summary>
        /// Same precedence as getFeatureItem, counted from login_day and clamped to 0; for example
        /// login_day 5 with feature_bonus_day 3 gives 0.
        /// </summary>
        private int getDaysLeftFeatureBonusDay(LoginBonusSpecial bonus)
        {
            if (bonus == null) return 0;

            if (bonus.feature_bonus_day <= 0)
            {
                if (bonus.next_day <= 0)
                {
                    return 0;
                }
                else
                {
                    return Mathf.Max(0, bonus.next_day - bonus.login_day);
                }
            }

            return Mathf.Max(0, bonus.feature_bonus_day - bonus.login_day);
        }

        private bool hasNextBonus(LoginBonusSpecial bonus)
        {
            if (bonus == null) return false;
            if (bonus.next_day <= 0) return false;

            return true;
        }

        /// <summary>
        /// True once login_day is at least the number of days; with a 7-day list, login_day 7 gives
        /// true and 6 gives false.
        /// </summary>
        private bool isReceivedAllBonuses(LoginBonusSpecial bonus)
        {
            if (bonus == null) return false;
            if (bonus.login_items_all_days == null) return false;

            if (bonus.login_day < bonus.login_items_all_days.Count) return false;

            return true;
        }

        /// <summary>
        /// A reward counts as a footballer when its target_type matches either of the two
        /// footballer constants.
        /// </summary>
        private bool isFootballerAward(AwardItem award_item)
        {
            if (award_item == null) return false;
            if (award_item.target_type != GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue &&
                award_item.target_type != GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue) return false;

            return true;
        }

        /// <summary>
        /// Appends SIDE_SCROLL_EMPTY_ITEM_NUM active clones of the blank cell; SetParent places
        /// each as the last child, so calling this before and after the day loop pads both ends.
        /// </summary>
        private void makeEmptyScrollItems()
        {
            if (e_emptyItemBase == null) return;
            if (e_scrollContent == null) return;

            for (int idx = 0; idx < SIDE_SCROLL_EMPTY_ITEM_NUM; idx++)
            {
                GameObject emptyItemObj = Instantiate(e_emptyItemBase);
                if (emptyItemObj != null)
                {
                    emptyItemObj.transform.SetParent(e_scrollContent, false);
                    if (!emptyItemObj.activeSelf)
                    {
                        emptyItemObj.SetActive(true);
                    }
                }
            }
        }

        private DaySpecialBonusItem makeDayBonusItem(LoginBonusSpecial bonus, int target_day)
        {
            if (bonus == null) return null;
            if (e_scrollContent == null) return null;

            DaySpecialBonusItem ret_item = makeTargetDayBonusItem(bonus, target_day, e_scrollContent);

            return ret_item;
        }

        /// <summary>
        /// Clones the item template under parent_transform and passes the flags to SetParam. The
        /// clone stays active only if SetParam reports success, but it is returned either way.
        /// </summary>
        private DaySpecialBonusItem makeBonusItem(Transform parent_transform, List<LoginItem> login_item_list, int bonus_day, int days_left_bonus, bool is_enable_button, bool is_done, bool is_done_next, bool is_disp_link)
        {
            if (e_daySpecialBonusItemBase == null) return null;
            if (parent_transform == null) return null;

            DaySpecialBonusItem item = Instantiate(e_daySpecialBonusItemBase);
            if (item == null) return null;

            item.CachedT.SetParent(parent_transform, false);
            bool is_setup = item.SetParam(login_item_list, bonus_day, days_left_bonus, is_enable_button, is_done, is_done_next, is_disp_link);
            
            if (item.CachedG.activeSelf != is_setup)
            {
                item.CachedG.SetActive(is_setup);
            }

            return item;
        }

        /// <summary>
        /// Example with login_day 4 in a 7-day campaign: day 2 has 0 days left, done and done_next
        /// both true; day 3 is done but not done_next; day 4 is not done; day 6 has 2 days left;
        /// only day 7 has no link.
        /// </summary>
        private DaySpecialBonusItem makeTargetDayBonusItem(LoginBonusSpecial bonus, int target_day, Transform parent_transform)
        {
            if (bonus == null) return null;

            List<LoginItem> item_list = getItemList(bonus, target_day);
            if (item_list == null) return null;

            int days_left_bonus = Mathf.Max(0, target_day - bonus.login_day);
            bool is_done = target_day < bonus.login_day;
            bool is_done_next = target_day < (bonus.login_day - 1);
            bool is_disp_link = target_day < getAllDays(bonus);

            return makeBonusItem(parent_transform, item_list, target_day, days_left_bonus, true, is_done, is_done_next, is_disp_link);
        }

        /// <summary>
        /// Today's panel copy: button disabled, marked done, 0 days left, no link.
        /// </summary>
        private DaySpecialBonusItem makeTodayBonusItem(LoginBonusSpecial bonus)
        {
            if (bonus == null) return null;

            List<LoginItem> item_list = getTodayItemList(bonus);
            if (item_list == null) return null;

            int days_left_bonus = 0;

            return makeBonusItem(e_todayBonusItem, item_list, bonus.login_day, days_left_bonus, false, true, false, false);
        }

        /// <summary>
        /// Tomorrow's panel copy for day login_day + 1: button disabled, not done, 1 day left, no
        /// link.
        /// </summary>
        private DaySpecialBonusItem makeTomorrowBonusItem(LoginBonusSpecial bonus)
        {
            if (bonus == null) return null;

            List<LoginItem> item_list = getTomorrowItemList(bonus);
            if (item_list == null) return null;

            int days_left_bonus = 1;

            return makeBonusItem(e_nextBonusItem, item_list, bonus.login_day + 1, days_left_bonus, false, false, false, false);
        }

        /// <summary>
        /// Full content width of blank cells plus days. Example: cell 200, spacing 20 and 7 days
        /// gives 13 cells, so 200×13 + 20×12 = 2840.
        /// </summary>
        private float getScrollWidth(LoginBonusSpecial bonus)
        {
            if (e_scrollContentGridLayout == null) return 0f;

            int empty_item_num = SIDE_SCROLL_EMPTY_ITEM_NUM * 2;
            int all_days = getAllDays(bonus);
            int total_items_num = empty_item_num + all_days;

            if (total_items_num <= 0) return 0f;

            float each_width = e_scrollContentGridLayout.cellSize.x;
            float space_width = e_scrollContentGridLayout.spacing.x;
            float scroll_width = (each_width * total_items_num) + (space_width * (total_items_num - 1));

            return scroll_width;
        }

        /// <summary>
        /// Half of how far the content is wider than the view, minus the margin. Continuing the
        /// example with a view width of 800: (2840 − 800)/2 − 5 = 1015. A strip narrower than the
        /// view is clamped to 0, so the arrows stay off.
        /// </summary>
        private float getDisplayScrollArrowX(LoginBonusSpecial bonus)
        {
            if (bonus == null) return 0f;
            if (e_scrollViewRect == null) return 0f;

            float scroll_width = getScrollWidth(bonus);

            return Mathf.Max(0, ((scroll_width - e_scrollViewRect.sizeDelta.x) / 2) - DISPLAY_SCROLL_ARROW_MARGIN_X);
        }

        /// <summary>
        /// Puts the middle day at x = 0 and shifts by one cell plus spacing per day. Example: 7
        /// days with a step of 220 gives 0 for login_day 4, 660 for day 1 and −660 for day 7.
        /// </summary>
        private void scrollToTodayBonus(LoginBonusSpecial bonus)
        {
            if (bonus == null) return;
            if (e_scrollContentGridLayout == null) return;
            if (e_scrollContent == null) return;

            float each_width_space = e_scrollContentGridLayout.cellSize.x + e_scrollContentGridLayout.spacing.x;

            float position_x = ((float)(getAllDays(bonus) + 1) / 2f - bonus.login_day) * each_width_space;

            e_scrollContent.anchoredPosition = new Vector2(position_x, e_scrollContent.anchoredPosition.y);
        }

        private void resetCallbackNext()
        {
            m_callbackNext = null;
        }

        private void setCallbackNext(Action action_next)
        {
            m_callbackNext = action_next;
        }

        /// <summary>
        /// Sets the callback before showing the buttons, so any tap on a visible button already has
        /// something to run.
        /// </summary>
        private void enableNextUI(Action action_next)
        {
            setCallbackNext(action_next);

            if (e_okButton != null && !e_okButton.activeSelf)
            {
                e_okButton.SetActive(true);
            }

            if (e_screenButton != null && !e_screenButton.activeSelf)
            {
                e_screenButton.SetActive(true);
            }
        }

        /// <summary>
        /// Clears the callback as well as hiding the buttons, so the back button, which stays
        /// usable, can no longer advance a phase.
        /// </summary>
        private void disableNextUI()
        {
            resetCallbackNext();

            if (e_okButton != null && e_okButton.activeSelf)
            {
                e_okButton.SetActive(false);
            }

            if (e_screenButton != null && e_screenButton.activeSelf)
            {
                e_screenButton.SetActive(false);
            }
        }

        /// <summary>
        /// True only while the OK button is active in the hierarchy and its animator's layer-0
        /// state is the Pressed state.
        /// </summary>
        private bool isAnimationOkButton()
        {
            if (e_okButton == null) return false;
            if (e_okButtonAnimator == null) return false;

            AnimatorStateInfo animator_info = e_okButtonAnimator.GetCurrentAnimatorStateInfo(0);
            
            if (!e_okButton.activeInHierarchy) return false;
            if (!animator_info.IsName(ANIMATION_PRESSED_OK_BUTTON)) return false;

            return true;
        }

        /// <summary>
        /// Opens details for the upcoming reward. Footballers open a profile window that deletes
        /// itself when closed; items open the item dialog with only an OK button. Other target
        /// types and invalid items open nothing.
        /// </summary>
        private void showFeatureBonusItem()
        {
            if (m_featureItem == null) return;

            AwardIcon.SubInfo sub_info = new AwardIcon.SubInfo();

            sub_info.m_Type = AwardIcon.SubInfoType.DEFAULT;
            // The info text shows m_daysLeftFeatureBonus, the value initFeatureBonus stored.
            sub_info.m_InfoText = CommonUtil.Format(TextDataManager.Change("MSG_LOGBO_T_REWARD_NOT_DONE"), m_daysLeftFeatureBonus);

            if (!BelleVoUtility.IsValidAwardItem(m_featureItem)) return;

            if (m_featureItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue ||
                m_featureItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
            {
                sub_info.m_Cnt = m_featureItem.cnt;
                ProfileWindow profile_window = ProfileWindow.InstantiateProfileWindow();
                if (profile_window != null)
                {
                    profile_window.gameObject.SetActive(true);
                    profile_window.Init(
                        m_featureItem.target_type,
                        m_featureItem.target_value, // Player.id
                        m_featureItem.cnt,          // Player.level
                        (_player) => { ProfileWindow.DeleteProfileWindow(profile_window); }, // 閉じた時に削除
                        ProfileWindow.Type.AWARD,
                        false,
                        (UserBox)null,
                        sub_info
                    );
                }
            }
            else if (m_featureItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
            {
                sub_info.m_Cnt = m_featureItem.cnt;
                DialogManager.mInstance.CallItemUseSell(
                    ItemDialog.ButtonType.Ok,
                    new ItemStack(m_featureItem.target_value, m_featureItem.cnt),
                    (dialog, result) => { /* なにもしない */ },
                    sub_info
                );
                Sound.PlayDecideSE();
            }
        }
        
        /// <summary>
        /// Waits until the Pressed animation ends or 0.5 s pass, whichever comes first.
        /// </summary>
        private IEnumerator waitAnimationOkButton()
        {
            float end_time = Time.time + 0.5f;

            while (true)
            {
                if (Time.time >= end_time) break;

                if (!isAnimationOkButton()) break;

                yield return null;
            }
        }

        /// <summary>
        /// Slides the lock-light overlay in world x from the previous day's item to today's while
        /// its alpha eases from 1 to 0, then hides it. Any missing part skips the effect.
        /// </summary>
        private IEnumerator moveLockedLight(float duration, iTween.EaseType ease_type, DaySpecialBonusItem before_day_bonus, DaySpecialBonusItem today_bonus)
        {
            // 演示パーツがないなら演出しない
            if (before_day_bonus == null) yield break;
            if (today_bonus == null) yield break;
            if (e_bonusItemLockedLightRect == null) yield break;
            if (e_bonusItemLockedLight == null) yield break;
            if (e_bonusItemLockedLightImage == null) yield break;

            // 演出用Rectを調整
            Vector3 before_position = before_day_bonus.GetBonusItemPosition();
            Vector3 today_position = today_bonus.GetBonusItemPosition();

            // Color is a struct, so the lambda changes the alpha on this copy and writes the whole
            // colour back.
            Color light_color = e_bonusItemLockedLightImage.color;

            Action<float> alphaEase = (r) =>
            {
                light_color.a = iTweenUtility.GetEasingValue(
                    ease_type,
                    1f,
                    0f,
                    r
                    );
                e_bonusItemLockedLightImage.color = light_color;
            };

            Action<float> positionEase = (r) =>
            {
                // Only x is eased; y and z keep the overlay's current world position.
                e_bonusItemLockedLightRect.position = new Vector3(
                    iTweenUtility.GetEasingValue(ease_type, before_position.x, today_position.x, r),
                    e_bonusItemLockedLightRect.position.y,
                    e_bonusItemLockedLightRect.position.z
                );
            };

            alphaEase(0f);
            positionEase(0f);

            // 表示ON
            if (!e_bonusItemLockedLight.enabled)
            {
                e_bonusItemLockedLight.enabled = true;
            }

            if (!e_bonusItemLockedLightImage.enabled)
            {
                e_bonusItemLockedLightImage.enabled = true;
            }

            // 演出時間の初期化
            float time = Time.time;
            float end_time = time + duration;
            float duration_time = end_time - time;

            float ratio = 0f;

            // When duration is 0 the loop exits at once, before any division. The end values
            // applied after the loop make sure the final state is reached even when a frame lands
            // past end_time.
            while (true)
            {
                if (Time.time >= end_time)
                {
                    break;
                }

                ratio = (Time.time - time) / duration_time;

                alphaEase(ratio);
                positionEase(ratio);

                yield return null;
            }

            alphaEase(1f);
            positionEase(1f);

            // 演出用Rect非表示
            if (e_bonusItemLockedLight.enabled)
            {
                e_bonusItemLockedLight.enabled = false;
            }

            if (e_bonusItemLockedLightImage.enabled)
            {
                e_bonusItemLockedLightImage.enabled = false;
            }
        }

        /// <summary>
        /// Puts the overlay check mark at today's check position and shrinks it from 8× to 1×. The
        /// item's own check stays hidden during the overlay and is shown once the overlay is gone.
        /// </summary>
        private IEnumerator scaleCheck(float duration, iTween.EaseType ease_type, DaySpecialBonusItem today_bonus)
        {
            if (today_bonus == null) yield break;
            if (e_bonusItemCheckImage == null) yield break;
            
            float scale = 0f;
            float start_scale = 8f;
            float end_scale = 1f;

            RectTransform rect = e_bonusItemCheckImage.rectTransform;
            rect.position = today_bonus.GetCheckPosition();

            Action<float> scaleEase = (r) =>
            {
                scale = iTweenUtility.GetEasingValue(
                    ease_type,
                    start_scale,
                    end_scale,
                    r
                    );
                rect.localScale = new Vector3(scale, scale, rect.localScale.z);
            };

            scaleEase(0f);
            
            // 表示ON
            if (!e_bonusItemCheckImage.enabled)
            {
                e_bonusItemCheckImage.enabled = true;
            }

            // Hides the item's own check so that only the shrinking overlay is visible.
            today_bonus.SetEnabledCheck(false);
            
            // 演出時間の初期化
            float time = Time.time;
            float end_time = time + duration;
            float duration_time = end_time - time;

            float ratio = 0f;

            while (true)
            {
                if (Time.time >= end_time)
                {
                    break;
                }

                ratio = (Time.time - time) / duration_time;

                scaleEase(ratio);

                yield return null;
            }
            scaleEase(1f);

            // 演出用Rect非表示
            if (e_bonusItemCheckImage.enabled)
            {
                e_bonusItemCheckImage.enabled = false;
            }

            today_bonus.SetEnabledCheck(true);
        }

        // 次回ボーナスを鍵アイコンのほうへ移動
        private IEnumerator moveTomorrowBonus(float duration, iTween.EaseType ease_type)
        {
            // Both panels read the same ratio, so the today panel and the next-day panel move
            // apart in step.
            if (e_todayBonusItem == null) yield break;
            if (e_nextBonusItem == null) yield break;

            Action<float> positionXEase = (r) =>
            {
                e_todayBonusItem.anchoredPosition = new Vector2(
                    iTweenUtility.GetEasingValue(
                        ease_type,
                        m_todayBonusStartX,
                        m_todayBonusEndX,
                        r
                        ),
                    e_todayBonusItem.anchoredPosition.y
                    );

                e_nextBonusItem.anchoredPosition = new Vector2(
                    iTweenUtility.GetEasingValue(
                        ease_type,
                        m_nextBonusStartX,
                        m_nextBonusEndX,
                        r
                        ),
                    e_nextBonusItem.anchoredPosition.y
                    );
            };

            positionXEase(0f);
            
            // 演出時間の初期化
            float time = Time.time;
            float end_time = time + duration;
            float duration_time = end_time - time;

            float ratio = 0f;

            while (true)
            {
                if (Time.time >= end_time)
                {
                    break;
                }

                ratio = (Time.time - time) / duration_time;
                
                positionXEase(ratio);

                yield return null;
            }

            positionXEase(1f);
        }

        // 次回ボーナスを拡大
        private IEnumerator scaleTomorrowBonus(float duration, iTween.EaseType ease_type)
        {
            // Only the next-day panel is scaled, uniformly in x and y, with z kept.
            if (e_nextBonusItem == null) yield break;

            float scale = 0f;

            Action<float> scaleEase = (r) =>
            {
                scale = iTweenUtility.GetEasingValue(
                    ease_type,
                    m_nextBonusStartScale,
                    m_nextBonusEndScale,
                    r
                    );
                e_nextBonusItem.localScale = new Vector3(scale, scale, e_nextBonusItem.localScale.z);
            };

            scaleEase(0f);
            
            // 演出時間の初期化
            float time = Time.time;
            float end_time = time + duration;
            float duration_time = end_time - time;

            float ratio = 0f;

            while (true)
            {
                if (Time.time >= end_time)
                {
                    break;
                }

                ratio = (Time.time - time) / duration_time;

                scaleEase(ratio);

                yield return null;
            }

            scaleEase(1f);
        }

        /// <summary>
        /// Shared by the back button and the close control. During reception it advances like a
        /// screen tap; when idle it closes with CLOSE.
        /// </summary>
        public void OnClickButtonClose()
        {
            switch (m_state)
            {
                case STATE.RECEIVE_BONUS:
                    OnClickButtonScreen();
                    break;
                case STATE.IDLE:
                    // Once a result has been set, further close requests are ignored, so Finish is
                    // not called a second time from here.
                    if (m_result != Result.NONE) return;
                    Sound.PlayCancelSE();
                    setResult(Result.CLOSE);
                    break;
            }
        }

        /// <summary>
        /// Runs whichever phase callback enableNextUI set; it does nothing while the callback is
        /// cleared.
        /// </summary>
        public void OnClickButtonOk()
        {
            if (m_callbackNext != null)
            {
                m_callbackNext();
            }
        }

        /// <summary>
        /// Behaves exactly like OnClickButtonOk, so the whole screen acts as the advance button.
        /// </summary>
        public void OnClickButtonScreen()
        {
            if (m_callbackNext != null)
            {
                m_callbackNext();
            }
        }

        public void OnClickButtonFeatureBonusItem()
        {
            showFeatureBonusItem();
        }

        /// <summary>
        /// Stores the result and passes its integer value to Finish: −1 for NONE, 0 for CLOSE.
        /// </summary>
        private void setResult(Result result)
        {
            m_result = result;
            Finish((int)result);
        }
    }
}
