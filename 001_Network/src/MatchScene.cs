/*
 * Drives the screen shown before and after a match. At init it reads the current game mode from
 * GameStateManager and fills the player and opponent panels from that mode's data managers. On a
 * start request, Update runs a per-frame state machine that checks the cost and the remaining
 * time, fetches helper players over the network where needed, then creates TheGame and the
 * opponent team and switches to the formation scene. When a TheGame object already exists at init,
 * the same screen acts as the result view, and GoToDropWindow and goToArenaResult chain award and
 * arena dialogs, each close callback re-entering the chain until ReturnAnyMode leaves for the
 * mode's menu. m_type, chosen in init, selects nearly every branch, while m_readyState is advanced
 * by Update and by dialog, item and network callbacks; the guild change-opponent button has its
 * own confirm, request and fade-and-rebuild path.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class MatchScene : SceneBaseInMenuCommon
{
    /// <summary>
    /// Set in init: Before when no TheGame object exists in the scene, Result when one does; it
    /// selects the title text, the menu type, which main panel settingMenu shows, the VS effect
    /// readiness and the tutorial setup.
    /// </summary>
    private MenuType m_menuType;

    public enum MenuType
    {
        Before,
        Result
    }

    /// <summary>
    /// Handler for the change-opponent button. When the LockImage is locked (SettingChangeOpponent
    /// locks it when the cost exceeds the current guild points) it only shows the not-enough-points
    /// dialog. Otherwise it asks for confirmation with the balance before and after paying, e.g.
    /// 500 points and a cost of 100 show 500 and 400, and only a YES answer sends the request.
    /// </summary>
    public void OnButtonClickChangeOpponent()
    {
        Sound.PlayDecideSE();
        // ロック中か？
        if (m_MatchObject.e_ChangeOpponent.mLocked)
        {
            // ダイアログが指定の場所にでない
            DialogManager.mInstance.CallAppliDialogBase(TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN3")), BaseDialog.ButtonType.Ok, (Dialog dialog, int result) => { return; });
            return;
        }
        // The item name stays empty when the configured point item id has no item row, so the
        // message is still formatted, just without a name.
        string item_name = string.Empty;
        int point_item_id = GameConstantDataManager.Get("GUILD_POINT_ITEM_ID").intValue;
        ItemData itemData = ItemDataManager.Get(point_item_id);
        if (itemData != null)
        {
            item_name = itemData.name;
        }
        int now_pont = GameStateManager.mUserData.mValue.guild_point;
        int cost = GameConstantDataManager.Get("GUILD_CUP_CHANGE_COST").intValue;
        // The subtraction only feeds the message; no balance is changed here.
        string msg = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPKICKOFFBEFORE3"), now_pont.ToString(), (now_pont - cost).ToString(), item_name);
        DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
        {
            if (result == (int)Dialog.SELECT_BUTTON.YES)
            {
                sendChangeOpponent();
            }
            return;
        });
    }

    /// <summary>
    /// Sends the change-opponent request for the current guild cup day. A day of 0 means no cup day
    /// is active: the request is not sent and the dialog's OK changes to the scene stored as the
    /// union cup top menu origin.
    /// </summary>
    private void sendChangeOpponent()
    {
        // Set before anything else so Update's start flow does nothing while the request or the
        // error dialog is pending; the day-0 path leaves it here, and its dialog's OK changes
        // scene.
        m_readyState = ReadyState.WAIT_NETWORK_MESSAGE;
        UnionCupDataManager unionCupManager = UnionCupDataManager.GetInstance();
        int day = unionCupManager.GetGuildCupDay();
        if (day == 0)
        {
            DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_ERROR_97"), BaseDialog.ButtonType.Ok, (Dialog a, int b) =>
            {
                SceneChanger.Instance.SceneChange(UnionCupDataManager.mUnionCupTopMenuFromScene);
                return;
            });
        }
        else
        {
            {
                // The bool returned to the messenger is the success flag, except that the four
                // statuses that show a message force it to true. On success the fade coroutine
                // rebuilds the screen; on any failure the state goes back to IDLE so the start
                // button works again.
                unionCupManager.mMessanger.ChangeGuildCupMatchOpponent((bool result) =>
                {
                    bool retry_scene = result;
                    if (!result)
                    {
                        string message = string.Empty;
                        bool scene_change = false;
                        SceneChanger.SceneName next_scene = SceneChanger.SceneName.TOP;
                        // Only the not-joined and not-open cases also change scene after their
                        // message; the daily-limit and not-enough-points cases just inform and
                        // stay. A status not listed shows nothing and leaves retry_scene false.
                        switch (UnionCupDataManager.GetInstance().mMessanger.mStatusCode)
                        {
                            case Network.StatusCode.GUILD_CUP_DAY_NOT_MATCH:
                            case Network.StatusCode.TRANSACTION_NOT_FOUND:
                            case Network.StatusCode.INVALID_TRANSACTION_STATE:
                            case Network.StatusCode.GUILD_NOT_FOUND:
                                // These four statuses discard the current TheGame and opposing
                                // team without a message, and the callback returns false for them.
                                SceneChangeReset();
                                break;
                            case Network.StatusCode.GUILD_CUP_NOT_JOIN:
                                message = TextDataManager.Change("MSG_ERROR_130");
                                scene_change = true;
                                next_scene = UnionCupDataManager.mUnionCupTopMenuFromScene;
                                retry_scene = true;
                                break;
                            case Network.StatusCode.GUILD_CUP_NOT_OPEN:
                                message = TextDataManager.Change("MSG_ERROR_97");
                                scene_change = true;
                                next_scene = UnionCupDataManager.mUnionCupTopMenuFromScene;
                                retry_scene = true;
                                break;
                            case Network.StatusCode.GUILD_CUP_UPPER_LIMIT_TODAY_MATCH:
                                message = TextDataManager.Change("MSG_CUPTOP_D_02");
                                retry_scene = true;
                                break;
                            case Network.StatusCode.NOT_ENOUGH_GUILD_POINT:
                                message = TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN3");
                                retry_scene = true;
                                break;
                        }
                        if (!string.IsNullOrEmpty(message))
                        {
                            DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.Ok,
                            (Dialog dialog, int result2) =>
                            {
                                // scene_change is captured by the closure, so its value when the
                                // dialog closes decides whether the match objects are reset and
                                // the scene switched.
                                if (scene_change)
                                {
                                    SceneChangeReset();
                                    SceneChanger.Instance.SceneChange(next_scene);
                                }
                            });
                        }
                        // Set on every failure, whether or not a message was shown.
                        m_readyState = ReadyState.IDLE;
                    }
                    else
                    {
                        // The coroutine runs on this component, so deactivating or destroying the
                        // object stops it part way.
                        StartCoroutine(changeOpponent());
                    }
                    return retry_scene;
                });
            }
        }
    }

    /// <summary>
    /// Coroutine run after a successful change: fades out over 0.25 s, applies the new opponent
    /// through UpdateChangeOpponent, rebuilds every panel with init() while the screen is dark,
    /// fades back in and then reports the result. Each fade yields once before polling IsFade, and
    /// the loop keeps yielding until the fade reports it has ended.
    /// </summary>
    private IEnumerator changeOpponent()
    {
        Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
        yield return false;
        while (Fader.Instance.IsFade()){ yield return false;}
        UnionCupDataManager.GetInstance().UpdateChangeOpponent();
        // init() re-reads all mode data, including the opponent just applied, and puts the state
        // back to IDLE, which also ends the WAIT_NETWORK_MESSAGE state set by sendChangeOpponent.
        init();
        Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
        yield return false;
        while (Fader.Instance.IsFade()){ yield return false;}
        string item_name = string.Empty;
        int point_item_id = GameConstantDataManager.Get("GUILD_POINT_ITEM_ID").intValue;
        ItemData itemData = ItemDataManager.Get(point_item_id);
        if (itemData != null)
        {
            item_name = itemData.name;
        }
        // The message shows the pennant value the messenger kept from before the change and the
        // current guild point balance, with the same optional item name as the confirm dialog.
        DialogManager.mInstance.CallAppliDialogBase(TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPKICKOFFBEFORE1"), UnionCupDataManager.GetInstance().mMessanger.mPreUnionPenant.ToString(), GameStateManager.mUserData.mValue.guild_point.ToString(), item_name), BaseDialog.ButtonType.Ok, (Dialog a, int b) => { return; });
    }

    /// <summary>
    /// Root objects of the four display groups; each pairs with an array of extra objects that
    /// setCommonDisplay, setMatchDisplay, setResultDisplay and setStatsDisplay toggle together with
    /// it. The arrays start empty so the loops do nothing when none are assigned in the inspector.
    /// </summary>
    public GameObject eCommons;
    public GameObject[] eCommonsDisplayObjects = new GameObject[0];
    public GameObject eMatch;
    public GameObject[] eMatchDisplayObjects = new GameObject[0];
    public GameObject eResult;
    public GameObject[] eResultDisplayObjects = new GameObject[0];
    public GameObject eStats;
    public GameObject[] eStatsDisplayObjects = new GameObject[0];
    /// <summary>
    /// Prefab instantiated in Update's GO_TO_NEXT step to create the match object.
    /// </summary>
    public GameObject eTheGame;

    [Serializable]
    public class TitleBar
    {
        public Text e_Text;
        public Text e_TitleText;
    }
    public TitleBar m_TitleBar;
    /// <summary>
    /// Title row; settingMenu shows it only when SettingTitleText returns a non-empty string.
    /// </summary>
    [SerializeField]
    GameObject e_matchTitle;

    /// <summary>
    /// Inspector-bound pair of a toggled object and its label. SetActive and SetText ignore a
    /// missing reference, while the code that writes e_Text.text or e_Object directly needs both to
    /// be assigned.
    /// </summary>
    [Serializable]
    public class TextObject
    {
        public GameObject e_Object;
        public Text e_Text;
        public void SetActive(bool active)
        {
            if (e_Object != null)
            {
                e_Object.SetActive(active);
            }
        }
        public void SetText(string text)
        {
            if (e_Text != null)
            {
                e_Text.text = text;
            }
        }
    }
    [Serializable]
    public class RawImageObject
    {
        public GameObject e_Object;
        public RawImage e_RawImage;
    }
    [Serializable]
    public class ImageObject
    {
        public GameObject e_Object;
        public Image e_Image;
    }
    /// <summary>
    /// Widgets for one side of the header; settingMenu fills one instance for the player and one
    /// for the opponent through setupCommons and, in guild mode, setGuildCommon.
    /// </summary>
    [Serializable]
    public class PlayerObject
    {
        public TextObject m_Ranking;
        public TextObject m_GuildRanking;
        public RawImageObject m_Emblem;
        public RawImageObject m_GuildEmblem;
        public GameObject m_GuildEmblemObject;
        public ImageObject m_Flag;
        public TextObject m_Name;
        public TextObject m_UnionName;
        public TextObject m_Score;
        public TextObject m_Point;
        public TextObject m_PlayerTitle;
        public NickNamePanel m_NickNamePanel;
    }
    [Serializable]
    public class CommonObject
    {
        public PlayerObject m_Player;
        public PlayerObject m_Opponent;
        public ImageObject m_Time;
        public TextObject m_TimeText;
        public RawImageObject m_Grade;
    }
    /// <summary>
    /// Header widgets for both teams plus the time display and the grade badge used only for world
    /// cup matches.
    /// </summary>
    public CommonObject m_CommonObject;
    /// <summary>
    /// One slot per CommonObj value before NUM, 13 in all, indexed by the enum value; settingMenu
    /// hides every slot and then activates the ones listed for the current type, so every slot must
    /// be assigned.
    /// </summary>
    public GameObject[] e_CommonObjectParts = new GameObject[(int)CommonObj.NUM];
    enum CommonObj
    {
        RANKING_TEXT_PLAYER,
        RANKING_TEXT_OPPONENT,
        GUILD_RANKING_TEXT_PLAYER,
        GUILD_RANKING_TEXT_OPPONENT,
        EMBLEM_PLAYER,
        EMBLEM_OPPONENT,
        GUILD_EMBLEM_PLAYER,
        GUILD_EMBLEM_OPPONENT,
        NAME_PLAYER,
        NAME_OPPONENT,
        SCORE_PLAYER,
        SCORE_OPPONENT,
        TIME,
        NUM
    }
    /// <summary>
    /// Rows are indexed by (int)Type, so they must stay in the same order as the Type enum, one row
    /// per value before NUM. Each row lists the header parts shown for that type.
    /// RANKING_TEXT_PLAYER and RANKING_TEXT_OPPONENT appear in no row, so those slots stay hidden
    /// after the reset, and the TIME slot is later overridden by whether the type has a deadline.
    /// </summary>
    static readonly CommonObj[][] COMMON_OBJECT_TBL = new CommonObj[][]
    {
        // CAREER_OFFICIAL
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT, CommonObj.SCORE_PLAYER, CommonObj.SCORE_OPPONENT},
        // CAREER_RAID
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT, CommonObj.TIME},
        // CAREER_FRIEND
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT},
        // FRIENDLY_MATCH
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT},
        // FREE
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT},
        // CUP
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT, CommonObj.SCORE_PLAYER, CommonObj.SCORE_OPPONENT, CommonObj.TIME},
        // CUP_WORLD
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT, CommonObj.SCORE_PLAYER, CommonObj.SCORE_OPPONENT, CommonObj.TIME},
        // GUILD
        new CommonObj[]{CommonObj.GUILD_RANKING_TEXT_PLAYER, CommonObj.GUILD_RANKING_TEXT_OPPONENT, CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.GUILD_EMBLEM_PLAYER, CommonObj.GUILD_EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT, CommonObj.SCORE_PLAYER, CommonObj.SCORE_OPPONENT, CommonObj.TIME},
        // ARENA_LEAGUE
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT, CommonObj.SCORE_PLAYER, CommonObj.SCORE_OPPONENT},
        // ARENA_RANKING
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT, CommonObj.TIME, CommonObj.SCORE_PLAYER, CommonObj.SCORE_OPPONENT},
        // ARENA_PROMOTION
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT},
        // ARENA_PRACTICE
        new CommonObj[]{CommonObj.EMBLEM_PLAYER, CommonObj.EMBLEM_OPPONENT, CommonObj.NAME_PLAYER, CommonObj.NAME_OPPONENT},
    };

    /// <summary>
    /// Tutorial helper set up at the end of init with the match and menu type; while it reports
    /// running, Update gives the IDLE frame to it instead of the normal button handling.
    /// </summary>
    [SerializeField]
    private MatchTutorial m_Tutorial = new MatchTutorial();

    [Serializable]
    public class InfoObject
    {
        public TextObject m_LV;
        public TextObject m_DIV;
        public TextObject m_HomeTown;
        public TextObject m_Position;
        public TextObject m_TeamPower;
    }
    /// <summary>
    /// Widgets for the pre-match panel: side-by-side and centered info panels for each team, the
    /// three cost labels, the guild level bonus and the change-opponent button with its cost label.
    /// </summary>
    [Serializable]
    public class MatchObject
    {
        /// <summary>
        /// All four panels exist up front so settingMatchText can write to whichever pair its start
        /// button id selects.
        /// </summary>
        public InfoObject m_Player = new InfoObject();
        public InfoObject m_PlayerCenter = new InfoObject();
        public InfoObject m_Opponent = new InfoObject();
        public InfoObject m_OpponentCenter = new InfoObject();
        public TextObject m_Cost;
        public TextObject m_PennantCost;
        public TextObject m_ArenaLeagueCost;
        public TextObject m_LvBonus;
        public LockImage e_ChangeOpponent;
        public TextObject m_ChangeOpponentCost;
        /// <summary>
        /// Writes the configured cost and the current guild points into the cost label, then locks
        /// the button when the cost is greater than the points: cost 100 with 80 points locks it,
        /// while 100 points leaves it unlocked. The OR with false does not change the comparison.
        /// </summary>
        public void SettingChangeOpponent()
        {
            int a = GameConstantDataManager.Get("GUILD_CUP_CHANGE_COST").intValue;
            int b = GameStateManager.mUserData.mValue.guild_point;
            this.m_ChangeOpponentCost.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_ENEMYCHANGE2"), a.ToString(), b.ToString());
            bool c = (( a > b) | false );
            e_ChangeOpponent.mLocked = c;
        }
    }
    public MatchObject m_MatchObject = new MatchObject();
    /// <summary>
    /// Slots for the start buttons and info panels, indexed by the MATCH_OBJ constants below: 10
    /// slots, with start buttons at 0, 1, 2 and 9 and the info panels at 3 to 6.
    /// </summary>
    public GameObject[] e_MatchObjectParts = new GameObject[(int)MATCH_OBJ_MAX];
    const int MATCH_OBJ_START_BTN_PENNANT = 1;
    const int MATCH_OBJ_START_BTN_COST = 2;
    const int MATCH_OBJ_START_BTN = 0;
    const int MATCH_OBJ_INFO_WINS_PLAYER = 3;
    const int MATCH_OBJ_INFO_WIN_PLAYER_CENTER = 4;
    const int MATCH_OBJ_INFO_WIN_OPPONENT = 5;
    const int MATCH_OBJ_INFO_WIN_OPPONENT_CENTER = 6;
    static int MATCH_OBJ_LV_BONUS;
    static int MATCH_OBJ_CHANGE_OPPONENT;
    const int MATCH_OBJ_START_BTN_ARENATICKET = 9;
    const int MATCH_OBJ_MAX = 10;
    /// <summary>
    /// The start button picked by the setupMatchingInfo method for the current mode; its child
    /// named BtnText receives the prepare label.
    /// </summary>
    GameObject m_buttonObj;

    /// <summary>
    /// States of the start flow. IDLE waits for GoToFormationScene; CHECK_COST,
    /// CHECK_REMAINING_TIME and SUCCESS lead to GO_TO_NEXT, which builds the match and stops in
    /// END_OF_SCENE. WAIT_DIALOG, WAIT_NETWORK_MESSAGE and TRY_USE_ITEM_WAIT do nothing in Update
    /// and are left only by callbacks. INVALID sorts below IDLE, so GoToFormationScene's test
    /// accepts it as idle too.
    /// </summary>
    enum ReadyState
    {
        IDLE,
        CHECK_COST,
        CHECK_REMAINING_TIME,
        ALREADY_PAST,
        END_SOON,
        SUCCESS,
        TRY_USE_ITEM,
        TRY_USE_ITEM_WAIT,
        FAILED,
        GO_TO_NEXT,
        END_OF_SCENE,
        GO_BACK,
        WAIT_DIALOG,
        WAIT_NETWORK_MESSAGE,
        NUM,
        INVALID = -1,
    }

    /// <summary>
    /// Current step of the start flow; Update advances it one state per frame.
    /// </summary>
    ReadyState m_readyState;
    /// <summary>
    /// Match points needed to start, taken from the league or cup data; friendly and arena set it
    /// to 0, and guild matches check guild points instead.
    /// </summary>
    int m_matchPointCost;
    /// <summary>
    /// Result of isRemainingTimeExist, computed in settingMenu; it controls the time widgets, the
    /// deadline checks before starting and the career back-button warning.
    /// </summary>
    bool m_isRemainingTimeExist;
    /// <summary>
    /// Time left before the mode's deadline, read from the RemainingTime component at init and
    /// again at the start of every Update.
    /// </summary>
    TimeSpan m_remainingTime;
    /// <summary>
    /// Minimum time left to start without the end-soon warning: 20 minutes in arena mode, 10
    /// minutes in every other mode.
    /// </summary>
    TimeSpan m_needTime
    {
        get
        {
            if (GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
            {
                return new TimeSpan(0, 20, 0);
            }
            return new TimeSpan(0, 10, 0);
        }
    }
    static string m_remainingTimeEndSoonMsgEvent;
    static string m_remainingTimeEndSoonMsgRaid;
    static string m_remainingTimeEndSoonMsgCup;
    static string m_remainingTimeEndSoonMsgGuildCup;
    static string m_remainingTimeEndSoonMsgArena;
    static string m_remainingTimeZeroMsg;

    /// <summary>
    /// Match types; the order must match the rows of COMMON_OBJECT_TBL, which is indexed by these
    /// values.
    /// </summary>
    public enum Type
    {
        CAREER_OFFICIAL,
        CAREER_RAID,
        CAREER_FRIEND,
        FRIENDLY_MATCH,
        FREE,
        CUP,
        CUP_WORLD,
        GUILD,
        ARENA_LEAGUE,
        ARENA_RANKING,
        ARENA_PROMOTION,
        ARENA_PRACTICE,
        NUM,
    }

    /// <summary>
    /// Chosen in init from the game mode and its sub-type; the Top and ClubInformation modes, and
    /// unlisted sub-types, leave the previous value in place.
    /// </summary>
    private Type m_type;
    static int JUNIOR_1_LEAGUE_ID;
    static int SENIOR_1_LEAGUE_ID;
    static int EXCELLENCE_1_LEAGUE_ID;
    static int ARGENTINA_1_LEAGUE_ID;
    static int TUTORIAL_LEAGUE_ID_MAX;

    /// <summary>
    /// Result window helper; GoToDropWindow opens its union score window for guild matches once no
    /// awards remain.
    /// </summary>
    public ResultWindowManager e_ResultWindowManager;
    /// <summary>
    /// Prefab instantiated for the promotion effect in the PROMOTE step; the instance is destroyed
    /// in its own completion callback.
    /// </summary>
    public ArenaLeaguePromotionComplete e_arenaLeaguePromotionCompletePrefab;
    ArenaResultStep m_arenaResultStep;
    /// <summary>
    /// Reset to NONE in init for arena mode; goToArenaResult maps NONE to the first step for the
    /// arena match type.
    /// </summary>
    enum ArenaResultStep
    {
        NONE,
        GET_POINT,			// ポイント値を得て、終了判定する
        PROMOTE,			// 昇格判定
        GET_AWARD,			// 報酬を獲得する
        FINISH,				// おわり
    }
    public Image e_BackgroundImage;
    /// <summary>
    /// Last background applied by setBackground, so the background and score plates are only
    /// updated when the choice changes.
    /// </summary>
    BackgroundSpriteType m_backgroudSpriteType;
    /// <summary>
    /// Static opponent ids copied into the game result record in GO_TO_NEXT; the
    /// create*OpponentTeam methods assign them.
    /// </summary>
    public static int m_OpponentEmblemID;
    public static int m_OpponentDomainID;

    public Image e_playerScoreBg;
    /// <summary>
    /// Default score plate sprites, captured the first time the arena background is applied so a
    /// later switch to the other background can restore them.
    /// </summary>
    Sprite m_playerScoreBgDefaultSprite;
    public Sprite e_playerScoreBgArenaSprite;
    public Image e_opponentScoreBg;
    Sprite m_opponentScoreBgDefaultSprite;
    public Sprite e_opponentScoreBgArenaSprite;

    //VSの文字を替えるかどうか
    public GameObject e_VSImageObj;
    //対戦開始VSアニメーション
    public Animator e_VsEffectArena;
    public AnimationControler e_VsEffectArenaContoller;
    /// <summary>
    /// Progress of the arena VS effect. GO_TO_NEXT waits while it is READY, START or PLAYING, and
    /// readyVsAnimation leaves it alone once PLAYING or FINISH.
    /// </summary>
    VSAnimationState m_vsAnimState;
    enum VSAnimationState
    {
        NONE,
        READY,
        START,
        PLAYING,
        FINISH
    }

    /// <summary>
    /// Picks the arena background in arena mode and BG001 otherwise and applies it only when it
    /// differs from the one last applied; the do-while(false) lets that check leave with break. For
    /// arena, the score plates get arena sprites drawn sliced, the defaults being saved on the
    /// first switch. For the other background the saved sprites are restored as Simple images,
    /// which does nothing when arena was never shown.
    /// </summary>
    void setBackground()
    {
        BackgroundSpriteType backgrondSpriteType;
        if (GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
        {
            backgrondSpriteType = BackgroundSpriteType.ARENA_BG03;
        }
        else
        {
            backgrondSpriteType = BackgroundSpriteType.BG001;
        }

        do
        {
            if (m_backgroudSpriteType == backgrondSpriteType)
            {
                break;
            }

            m_backgroudSpriteType = backgrondSpriteType;
            BackgroundSpriteChanger.SetBackgroundSprite(backgrondSpriteType, e_BackgroundImage);

            if(backgrondSpriteType == BackgroundSpriteType.ARENA_BG03)
            {
                if (m_playerScoreBgDefaultSprite == null)
                {
                    m_playerScoreBgDefaultSprite = e_playerScoreBg.sprite;
                }
                if (m_opponentScoreBgDefaultSprite == null)
                {
                    m_opponentScoreBgDefaultSprite = e_opponentScoreBg.sprite;
                }

                e_playerScoreBg.sprite = e_playerScoreBgArenaSprite;
                e_playerScoreBg.type = Image.Type.Sliced;

                e_opponentScoreBg.sprite = e_opponentScoreBgArenaSprite;
                e_opponentScoreBg.type = Image.Type.Sliced;
            }
            else
            {
                if(m_playerScoreBgDefaultSprite != null)
                {
                    e_playerScoreBg.sprite = m_playerScoreBgDefaultSprite;
                    e_playerScoreBg.type = Image.Type.Simple;
                }

                if(m_opponentScoreBgDefaultSprite != null)
                {
                    e_opponentScoreBg.sprite = m_opponentScoreBgDefaultSprite;
                    e_opponentScoreBg.type = Image.Type.Simple;
                }
            }
        } while (false);
    }

	/// <summary>
	/// Registers this component with SceneChanger as the MATCH scene before the base class
	/// deactivates the scene.
	/// </summary>
	void Awake()
    {
    	SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.MATCH, this);
        ActivateScene(false, false);
    }

	/// <summary>
	/// Clears the field effect held by TeamManager when the scene object is destroyed.
	/// </summary>
	void OnDestroy()
    {
        TeamManager.ClearFieldEffect();
    }

	/// <summary>
	/// Runs each time the object is enabled: music for the current m_type, the background for the
	/// current game mode, and the VS effect readiness from isVsAnimationPlayable.
	/// </summary>
	void OnEnable()
    {
        // BGM設定
    	setBgm();
        setBackground();
        readyVsAnimation(isVsAnimationPlayable(GameStateManager.mGameMode));
    }

    /// <summary>
    /// BGM設定
    /// </summary>
    void setBgm()
    {
        // Career official and career friend share one track, raid has its own, all four arena
        // types share one, and cup, world cup, guild, friendly and free matches use the default.
        switch (m_type)
        {
            case Type.CAREER_OFFICIAL:
                Sound.Play(Sound.BGM.ID_005, true);
                break;
            case Type.CAREER_FRIEND:
                Sound.Play(Sound.BGM.ID_005, true);
                break;
            case Type.CAREER_RAID:
                Sound.Play(Sound.BGM.ID_007, true);
                break;
            case Type.ARENA_LEAGUE:
            case Type.ARENA_RANKING:
            case Type.ARENA_PROMOTION:
            case Type.ARENA_PRACTICE:
                Sound.Play(Sound.BGM.ID_000, true);
                break;
            default:
                Sound.Play(Sound.BGM.ID_006, true);
                break;
        }
    }

	void Start()
    {
    }

	/// <summary>
	/// Rebuilds the screen from the current game state; changeOpponent also calls it after applying
	/// a new opponent. It decides before or result mode from whether a TheGame exists, hides all
	/// four start buttons so the mode's setupMatchingInfo method can enable one, sets m_type and
	/// the match data, hides the match, result and stats groups before settingMenu shows the right
	/// ones, and ends in IDLE with the back callback and tutorial set up.
	/// </summary>
	protected override void init()
    {
		base.init();
        TheGame game = FindObjectOfType<TheGame>();
        if (game == null)
        {
            // ゲーム行く前
            m_menuType = MenuType.Before;
            MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
            // VSアニメーションの開始
            readyVsAnimation(isVsAnimationPlayable(GameStateManager.mGameMode));
        }
        else
        {
            // ゲーム戻り
            m_menuType = MenuType.Result;
            MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.NORETURN_NOFOOTER);
            readyVsAnimation(false);
        }

        // All four start buttons are hidden first; each setupMatchingInfo method re-enables only
        // the one it picks.
        e_MatchObjectParts[MATCH_OBJ_START_BTN].SetActive(false);
        e_MatchObjectParts[MATCH_OBJ_START_BTN_PENNANT].SetActive(false);
        e_MatchObjectParts[MATCH_OBJ_START_BTN_COST].SetActive(false);
        e_MatchObjectParts[MATCH_OBJ_START_BTN_ARENATICKET].SetActive(false);
        switch (GameStateManager.mGameMode)
        {
            case GameStateManager.GameMode.Top:
            case GameStateManager.GameMode.ClubInformation:
                break;
            case GameStateManager.GameMode.Career:
                // An unlisted career match type leaves m_type unchanged but still loads the career
                // data.
                switch (GameStateManager.mIsCareerMatchType)
                {
                    case GameStateManager.CareerMatchType.Official:
                        m_type = Type.CAREER_OFFICIAL;
                        break;
                    case GameStateManager.CareerMatchType.Friend:
                        m_type = Type.CAREER_FRIEND;
                        break;
                    case GameStateManager.CareerMatchType.Raid:
                        m_type = Type.CAREER_RAID;
                        break;

                }
                setupMatchingInfoCareer();
                break;
            case GameStateManager.GameMode.Cup:
                m_type = Type.CUP;
                switch(GameStateManager.mCurrentCupData.mCupCategory)
                {
                    case CUP_CATEGORY.WORLD:
                        m_type = Type.CUP;
                        break;
                    // Challenge cups use CUP_WORLD, while WORLD and any other category stay on
                    // CUP.
                    case CUP_CATEGORY.CHALLENGE:
                        m_type = Type.CUP_WORLD;
                        break;
                }
                setupMatchingInfoCup();
                break;
            case GameStateManager.GameMode.Guild:
                m_type = Type.GUILD;
                setupMatchingInfoGuild();
                break;
            case GameStateManager.GameMode.FriendlyMatch:
                switch (GameStateManager.mIsFriendlyMatchType)
                {
                    case GameStateManager.FriendlyMatchType.Friend:
                        m_type = Type.FRIENDLY_MATCH;
                        break;
                    case GameStateManager.FriendlyMatchType.Free:
                        m_type = Type.FREE;
                        break;
                }
                setupMatchingInfoFriendly();
                break;
            case GameStateManager.GameMode.Arena:
                // Reset on every arena init so goToArenaResult starts from NONE after the next
                // match.
                m_arenaResultStep = ArenaResultStep.NONE;
                switch (GameStateManager.mArenaMatchType)
                {
                    case GameStateManager.ArenaMatchType.League:
                        m_type = Type.ARENA_LEAGUE;
                        break;
                    case GameStateManager.ArenaMatchType.Promotion:
                        m_type = Type.ARENA_PROMOTION;
                        break;
                    case GameStateManager.ArenaMatchType.Ranking:
                        m_type = Type.ARENA_RANKING;
                        // In result mode the finished-ranking flag is consumed here, so the error
                        // dialog shows once each time the flag is set.
                        if (m_menuType == MenuType.Result)
                        {
                            if (Arena.ArenaDataManager.Instance.mIsFinishedCurrentRankingMatch)
                            {
                                Arena.ArenaDataManager.Instance.mIsFinishedCurrentRankingMatch = false;
                                DialogManager.mInstance.CallAppliDialogError(TextDataManager.Change("MSG_ERROR_208"), BaseDialog.ButtonType.Ok, true
                                    , (Dialog dialog, int result) => { return; }
                                    , Network.StatusCode.SUCCESS, true, null);
                            }
                        }
                        break;
                    case GameStateManager.ArenaMatchType.Practice:
                        m_type = Type.ARENA_PRACTICE;
                        break;
                }
                setupMatchingInfoArena();
                break;
            default:
                break;
        }

        // リストのdisplayをすべてfalse
        setMatchDisplay(false);
        setResultDisplay(false);
        setStatsDisplay(false);

        // Must come after the setupMatchingInfo call, since it reads m_type and the match data
        // those methods just filled.
        settingMenu();

        // Returning to IDLE lets the start button work again and lets Update release the global
        // button lock.
        m_readyState = ReadyState.IDLE;

        // The header's return button calls OnButtonClickBack, which takes the global button lock
        // itself.
        MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickBack);

        // チュートリアル準備
        m_Tutorial.Initialize(m_type, m_menuType);
    }

	protected override void exit()
    {
		base.exit();
    }

    // キャリアの場合
    void setupMatchingInfoCareer()
    {
        // Career: uses the pennant-style start button, takes the match point cost from the current
        // league row and fills the player's record from CareerDataManager. The opponent's record
        // is found in the league ranking by club name.
        m_buttonObj = e_MatchObjectParts[MATCH_OBJ_START_BTN_PENNANT];
        m_buttonObj.transform.Find("BtnText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_BEFORE_B_PREPARE");
        m_buttonObj.SetActive(true);

        if (null != CareerDataManager.Instance)
        {
            // The cost keeps its previous value when CareerDataManager or the league row is
            // missing.
            var data = CareerLeaguesDataManager.Get(CareerDataManager.Instance.GetLeagueId());
            if (data != null)
                m_matchPointCost = data.match_point_cost;
        }

        // The player's profile is filled from the logged-in user; the opponent's only when
        // opponent data exists.
        setupUserData(MatchSceneData.GetInstance().m_PlayerMatchData, GameStateManager.mUserData.mValue);
        if (null != CareerDataManager.Instance && null != CareerDataManager.Instance.mUserCareerLeagueResult)
        {
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.SetMatchResult(CareerDataManager.Instance.mUserCareerLeagueResult);
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Point = CareerDataManager.Instance.GetMyPoint();
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_AdvantagePoint = CareerDataManager.Instance.GetMyGoalDiff();
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Rank = CareerDataManager.Instance.GetMyRanking();
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Win = CareerDataManager.Instance.GetMyWin();
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Lose = CareerDataManager.Instance.GetMyLose();
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Draw = CareerDataManager.Instance.GetMyDraw();
        }
        if (null != CareerDataManager.Instance && null != CareerDataManager.Instance.mOpponentData )
        {
            setupUserData(MatchSceneData.GetInstance().m_OpponentMatchData, CareerDataManager.Instance.mOpponentData.user);
            if (CareerDataManager.Instance.mLeagueRanking != null)
            {
                List<LeagueRanking> rankingList = new List<LeagueRanking>(CareerDataManager.Instance.mLeagueRanking);
                if (rankingList != null)
                {
                    for (int i = 0; i < rankingList.Count; i++)
                    {
                        LeagueRanking ranking = rankingList[i];
                        // Matching is by club name only: the first ranking row whose club_name
                        // equals the opponent's team name supplies all six values. With no match
                        // the opponent's result fields keep whatever they held before.
                        if (ranking.club_name == MatchSceneData.GetInstance().m_OpponentMatchData.m_UserData.m_TeamName)
                        {
                            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Point = ranking.point;
                            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_AdvantagePoint = ranking.goal_diff;
                            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Rank = ranking.ranking;
                            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Win = ranking.win;
                            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Lose = ranking.lose;
                            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Draw = ranking.draw;
                            break;
                        }
                    }
                }
            }
        }
    }

    // カップの場合
    void setupMatchingInfoCup()
    {
        // Cup: shows the pennant-style start button, takes the match point cost from the current
        // cup data and fills both sides' records from its getters. Without current cup data only
        // the player's profile is filled and the cost keeps its previous value.
        m_buttonObj = e_MatchObjectParts[MATCH_OBJ_START_BTN_PENNANT];
        m_buttonObj.transform.Find("BtnText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_BEFORE_B_PREPARE");
        m_buttonObj.SetActive(true);

        CupData cupResult = GameStateManager.mCurrentCupData;
        if (cupResult != null)
            m_matchPointCost = cupResult.GetMatchPointCost();

        setupUserData(MatchSceneData.GetInstance().m_PlayerMatchData, GameStateManager.mUserData.mValue);
        if (cupResult != null)
        {
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Point = cupResult.GetPoint();
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_AdvantagePoint = cupResult.GetAdvantagePoint();
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Rank = cupResult.GetRank();
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Win = cupResult.GetWin();
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Lose = cupResult.GetLose();
            MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Draw = cupResult.GetDraw();
        }
        if (cupResult != null)
        {
            setupUserData(MatchSceneData.GetInstance().m_OpponentMatchData, cupResult.opponentData.user);
            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Point = cupResult.GetOpponentPoint();
            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_AdvantagePoint = cupResult.GetOpponentAdvantagePoint();
            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Rank = cupResult.GetOpponentRank();
            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Win = cupResult.GetOpponentWin();
            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Lose = cupResult.GetOpponentLose();
            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Draw = cupResult.GetOpponentDraw();
        }
    }

    // ギルドの場合
    void setupMatchingInfoGuild()
    {
        // Guild: uses the plain start button and sets only the ranks. A null guild ranking becomes
        // 0, which setupCommons shows as its placeholder rank text. The opponent side is filled
        // only when an opponent is loaded.
        m_buttonObj = e_MatchObjectParts[MATCH_OBJ_START_BTN];
        m_buttonObj.transform.Find("BtnText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_BEFORE_B_PREPARE");
        m_buttonObj.SetActive(true);
        setupUserData(MatchSceneData.GetInstance().m_PlayerMatchData, GameStateManager.mUserData.mValue);
        MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Rank = UnionCupDataManager.mGuildRanking ?? 0;
        if (UnionCupDataManager.mOpponent != null)
        {
            setupUserData(MatchSceneData.GetInstance().m_OpponentMatchData, UnionCupDataManager.mOpponent.other_user.GetConvertUserData());
            MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Rank = UnionCupDataManager.mOpponentGuildRanking ?? 0;
        }
    }

    // フレンドリーマッチの場合
    void setupMatchingInfoFriendly()
    {
        // Friendly and free matches: no match point cost, the cost-style start button, and the
        // opponent profile from the friendly match opponent data stored in MatchSceneData.
        m_matchPointCost = 0;
        m_buttonObj = e_MatchObjectParts[MATCH_OBJ_START_BTN_COST];
        m_buttonObj.transform.Find("BtnText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_BEFORE_B_PREPARE");
        m_buttonObj.SetActive(true);
        setupUserData(MatchSceneData.GetInstance().m_PlayerMatchData, GameStateManager.mUserData.mValue);
        setupUserData(MatchSceneData.GetInstance().m_OpponentMatchData, MatchSceneData.GetInstance().m_FriendlyMatchOpponentData.user);
    }

    // アリーナの場合
    void setupMatchingInfoArena()
    {
        // Arena: no match point cost, the arena ticket start button, profiles for both teams, and
        // win, lose and draw counts from getArenaMatchResult, which depends on m_type having been
        // set before this runs.
        m_matchPointCost = 0;
        m_buttonObj = e_MatchObjectParts[MATCH_OBJ_START_BTN_ARENATICKET];
        m_buttonObj.transform.Find("BtnText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_BEFORE_B_PREPARE");
        m_buttonObj.SetActive(true);

        setupUserData(MatchSceneData.GetInstance().m_PlayerMatchData, GameStateManager.mUserData.mValue);
        setupUserData(MatchSceneData.GetInstance().m_OpponentMatchData, Arena.ArenaDataManager.Instance.mOpponent.other_user.GetConvertUserData());

		int mywin;
		int mylose;
		int mydraw;
		getArenaMatchResult( true , out mywin , out mylose , out mydraw );
		MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Win = mywin;
		MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Lose = mylose;
		MatchSceneData.GetInstance().m_PlayerMatchData.m_Result.m_Draw = mydraw;

		int opwin;
		int oplose;
		int opdraw;
		getArenaMatchResult( false , out opwin , out oplose , out opdraw );
		MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Win = opwin;
		MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Lose = oplose;
		MatchSceneData.GetInstance().m_OpponentMatchData.m_Result.m_Draw = opdraw;
    }

	/// <summary>
	/// Picks the record for one side. League matches use the current class record for the player
	/// and the selected opponent's record for the opponent. Ranking matches copy win, lose and draw
	/// from the current ranking record into a new MatchResult for the player and use the selected
	/// opponent's record for the opponent. Promotion and practice get no record, and a missing
	/// record gives 0 for all three counts.
	/// </summary>
	void getArenaMatchResult( bool mine , out int win , out int lose , out int draw )
	{
		MatchResult result;
        if (m_type == Type.ARENA_LEAGUE)
        {
			result = mine ? Arena.ArenaDataManager.Instance.mResponseArenaInfo.m_CurrentClassMatchResult
						  : Arena.ArenaDataManager.Instance.mCachedOpponentData.selected_arena_opponent.match_result;
        }
        else if (m_type == Type.ARENA_RANKING)
        {
			if (mine)
			{
				result = new MatchResult();
				RankingMatchResult rm_result = Arena.ArenaDataManager.Instance.mResponseArenaInfo.m_CurrentRankingMatchResult;
				result.win = rm_result.win;
				result.lose = rm_result.lose;
				result.draw = rm_result.draw;
			}
			else
			{
				result = Arena.ArenaDataManager.Instance.mCachedOpponentData.selected_arena_opponent.match_result;
			}
		}
		else
		{
			result = null;
		}

		if (result != null)
		{
			win   = result.win;
			lose  = result.lose;
			draw  = result.draw;
		}
		else
		{
			win = draw = lose = 0;
		}
	}

    /// <summary>
    /// オフィシャルしない
    /// </summary>
    /// <returns></returns>
    bool isTutorialCareerMode()
    {
        bool ret = false;
        return ret;
    }

    /// <summary>
    /// Copies one profile into the match data: nickname, team and union names, level, division,
    /// emblem and nationality. A null user leaves the match data untouched. A missing or unknown
    /// nickname id shows the hyphen text, and only a present id is stored as m_NickNameId; missing
    /// emblem and nationality ids become 0.
    /// </summary>
    void setupUserData(MatchSceneData.MatchData matchData, UserData userData)
    {
        if (userData == null)
            return;

        // The nickname lookup below needs the nickname table, so an empty table is loaded first.
        if (DataBase.ManagerBase<NickNameDataManager, NickNameData>.Count == 0)
        {
            NickNameDataManager.Instance.Load();
        }
        if (userData.nickname_id != null)
        {
            NickNameData data = NickNameDataManager.Get(userData.nickname_id.Value);
            matchData.m_UserData.m_NickName = (data == null) ? TextDataManager.Change("MSG_COMMON_T_HYPHEN") : data.text;
            matchData.m_UserData.m_NickNameId = userData.nickname_id.Value;
        }
        else
        {
            matchData.m_UserData.m_NickName = TextDataManager.Change("MSG_COMMON_T_HYPHEN");
        }
        matchData.m_UserData.m_TeamName = userData.club_name;
        matchData.m_UserData.m_UnionName = userData.guild_name;
        matchData.m_UserData.m_Lv = userData.level;
        matchData.m_UserData.m_Div = userData.division_id;
        matchData.m_UserData.m_EmblemId = userData.emblem_item_id ?? 0;


        // チュートリアル用の場合に国籍データを書き換える
        if (isTutorialCareerMode())
        {
            matchData.m_UserData.m_NationalityId = GameStateManager.mUserData.mValue.nationality_id ?? 0;
        }
        else
        {
            matchData.m_UserData.m_NationalityId = userData.nationality_id ?? 0;
        }
    }

    /// <summary>
    /// NPCのデータの場合
    /// </summary>
    /// <param name="matchData"></param>
    /// <param name="npcData"></param>
    void setupNpcData(MatchSceneData.MatchData matchData, NpcClubData npcData)
    {
        if (npcData == null)
            return;
        if (DataBase.ManagerBase<NickNameDataManager, NickNameData>.Count == 0)
        {
            NickNameDataManager.Instance.Load();
        }
        NickNameData nickNameData = NickNameDataManager.Get(npcData.nickname_id);
        matchData.m_UserData.m_TeamName = npcData.club_name;
        matchData.m_UserData.m_NickName = (nickNameData == null) ? TextDataManager.Change("MSG_COMMON_T_HYPHEN") : nickNameData.text;
        matchData.m_UserData.m_NickNameId = npcData.nickname_id;

        matchData.m_UserData.m_UnionName = string.Empty;
        matchData.m_UserData.m_Lv = 1;
        matchData.m_UserData.m_Div = 0;
        matchData.m_UserData.m_EmblemId = npcData.emblem_item_id;
        matchData.m_UserData.m_NationalityId = npcData.nationality_id;
    }

    /// <summary>
    /// Fills one side of the header. Emblem and flag come from the ids in the match data. Guild
    /// writes union-score labels, points and the guild rank; arena writes the win, draw and lose
    /// line except for practice; the remaining types write points, rank and the same record line.
    /// The rank text is a placeholder when the rank is 0 and GetRankString otherwise.
    /// </summary>
    void setupCommons(MatchSceneData.MatchData matchData, PlayerObject playerObject, bool isPlayer)
    {
        // エンブレム
        GameCommonManager.SetEmblemItemImage(playerObject.m_Emblem.e_Object, matchData.m_UserData.m_EmblemId, true);
        // 国旗
        GameCommonManager.SetNationalityImage(playerObject.m_Flag.e_Object, matchData.m_UserData.m_NationalityId, true);

        // Types whose header shows no ranking or score. The text branches below leave those
        // widgets alone, except arena promotion, which still takes the arena branch: its point
        // label is cleared and its hidden score text is written.
        bool hideRanking = (m_type == Type.FRIENDLY_MATCH)
                                || (m_type == Type.FREE)
                                || (m_type == Type.CAREER_RAID)
                                || (m_type == Type.CAREER_FRIEND)
                                || (m_type == Type.ARENA_PROMOTION)
                                ;
        // ランキング
        if (hideRanking)
        {
            playerObject.m_Ranking.e_Object.SetActive(false);
            playerObject.m_GuildRanking.e_Object.SetActive(false);
            playerObject.m_Score.e_Object.SetActive(false);
        }
        else
        {
            // Guild matches show the guild rank object and other types the normal one; the object
            // not chosen keeps its current visibility here.
            if (m_type == Type.GUILD)
            {
                playerObject.m_GuildRanking.e_Object.SetActive(true);
            }
            else
            {
                playerObject.m_Ranking.e_Object.SetActive(true);
            }
            // スコア
            playerObject.m_Score.e_Object.SetActive(true);
        }

        // チーム名
        if (isPlayer)
        {
            playerObject.m_Name.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_TEAMNAME_01"), matchData.m_UserData.m_TeamName);
            // The nickname panel reads the id from the shared MatchSceneData rather than from
            // matchData; settingMenu passes those same objects, so both give the same value.
            playerObject.m_NickNamePanel.Init(NickNameDataManager.Get(MatchSceneData.GetInstance().m_PlayerMatchData.m_UserData.m_NickNameId));
        }
        else
        {
            playerObject.m_Name.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_TEAMNAME_02"), matchData.m_UserData.m_TeamName);
            playerObject.m_NickNamePanel.Init(NickNameDataManager.Get(MatchSceneData.GetInstance().m_OpponentMatchData.m_UserData.m_NickNameId));
        }

        // ランキング
        string rankString = string.Empty;
        int rank = matchData.m_Result.m_Rank;
        // A rank of 0 means no rank, e.g. the guild default when the ranking is null, and shows
        // the placeholder plus the rank unit instead of an ordinal.
        if (rank == 0)
        {
            rankString = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4") + TextDataManager.Change("MSG_COMMON_T_RANK04_UNIT");
        }
        else
        {
            rankString = GameCommonManager.GetRankString(rank);
        }

        if (m_type == Type.GUILD)
        {
            if (isPlayer)
            {
                playerObject.m_Score.e_Text.text = TextDataManager.Change("MSG_MATCH_BEFORE_T_UNION_SCORE_01");
                playerObject.m_Point.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_UNION_SCORE_02"), matchData.m_Result.m_Point);  //得点
            }
            else
            {
                playerObject.m_Score.e_Text.text = TextDataManager.Change("MSG_MATCH_BEFORE_T_UNION_SCORE_04");
                playerObject.m_Point.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_UNION_SCORE_03"), matchData.m_Result.m_Point);  //得点
            }
            playerObject.m_GuildRanking.e_Text.text = rankString;
        }
        else if (m_type == Type.ARENA_LEAGUE || m_type == Type.ARENA_RANKING || m_type == Type.ARENA_PROMOTION || m_type == Type.ARENA_PRACTICE)
        {
            playerObject.m_Point.e_Text.text = string.Empty;
            if (m_type != Type.ARENA_PRACTICE)
            {
                if (!hideRanking)
                    playerObject.m_Ranking.e_Text.text = rankString;
                // The record line takes its arguments in the order win, draw, lose.
                playerObject.m_Score.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_RESULT02"), matchData.m_Result.m_Win, matchData.m_Result.m_Draw, matchData.m_Result.m_Lose);  //得点
            }
        }
        else if (hideRanking)
        {
        }
        else
        {
            if (isPlayer)
            {
                // Both sides use the same point format here; only the guild branch uses different
                // labels for player and opponent.
                playerObject.m_Point.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_RESULT04_PTS"), matchData.m_Result.m_Point);  //得点
            }
            else
            {
                playerObject.m_Point.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_RESULT04_PTS"), matchData.m_Result.m_Point);  //得点
            }
            playerObject.m_Ranking.e_Text.text = rankString;
            playerObject.m_Score.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_RESULT02"), matchData.m_Result.m_Win, matchData.m_Result.m_Draw, matchData.m_Result.m_Lose);  //得点
        }
    }

    /// <summary>
    /// Decides whether the match type has a deadline. Career official asks CareerDataManager, which
    /// also writes the time left into m_remainingTime through the out parameter, and counts only
    /// when that call returns true. Cup, raid, world cup, guild and arena ranking return true;
    /// career friend, friendly, free and the other arena types return false.
    /// </summary>
    bool isRemainingTimeExist()
    {
        bool ret = true;
        if (m_type == Type.CAREER_OFFICIAL)
        {
            return CareerDataManager.Instance.GetLeagueLimitTime(out m_remainingTime) == ret;
        }
        else
        {
            if (m_type == Type.CUP)
            {
                return true;
            }
        }

        if ((m_type == Type.CAREER_RAID) || (m_type == Type.CUP_WORLD) || (m_type == Type.GUILD) || (m_type == Type.ARENA_RANKING))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds the header and picks the main panel. The order matters: titles, then both sides
    /// through setupCommons, the grade badge, the common parts reset and re-enabled from
    /// COMMON_OBJECT_TBL, the time widgets (overriding the table's TIME entry), then the guild
    /// overrides, which may hide a side's score slot again. Before mode shows the match panel
    /// through settingMatchText; result mode shows the result panel, hides the level bonus and
    /// change-opponent button, and for arena also hides both score slots.
    /// </summary>
    void settingMenu()
    {
        if (m_menuType == MenuType.Before)
        {
            m_TitleBar.e_TitleText.text = settingTitleDescription(m_type);
        }
        else
        {
            m_TitleBar.e_TitleText.text = TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_01");
        }

        string titleString = SettingTitleText(m_type, m_menuType);
        m_TitleBar.e_Text.text = titleString;
        // A null or empty title, as for arena league and practice, hides the title row.
        e_matchTitle.SetActive(!string.IsNullOrEmpty(titleString));

        setCommonDisplay(true);
        // playerのみの情報
        setupCommons(MatchSceneData.GetInstance().m_PlayerMatchData, m_CommonObject.m_Player, true);
        // opponentのみの情報
        setupCommons(MatchSceneData.GetInstance().m_OpponentMatchData, m_CommonObject.m_Opponent, false);

        // Only world cup matches show a grade badge; every other type hides it.
        if (m_type != Type.CUP_WORLD)
        {
            m_CommonObject.m_Grade.e_Object.SetActive(false);
        }
        else
        {
            CupData cupResult = GameStateManager.mCurrentCupData;
            if (cupResult != null)
            {
                // Grades are counted from 1 and the sprite names from 0, so grade 3 loads
                // "Scene/Match/Sprite/Grade02". A grade of 0 or less, or missing cup data, leaves
                // the badge's visibility unchanged.
                int grade = (int)cupResult.GetGrade();
                if (grade > 0)
                {
                    int id = grade - 1;
                    string path = "Scene/Match/Sprite/Grade0" + id;
                    m_CommonObject.m_Grade.e_RawImage.texture = Resources.Load(path) as Texture;
                    m_CommonObject.m_Grade.e_Object.SetActive(true);
                }
            }
        }

        // Every slot is hidden first so parts left on by an earlier type do not remain; the loop
        // calls SetActive without a null check.
        foreach (var item in e_CommonObjectParts)
            item.SetActive(false);
        foreach (var item in COMMON_OBJECT_TBL[(int)m_type])
            e_CommonObjectParts[(int)item].SetActive(true);

        m_isRemainingTimeExist = isRemainingTimeExist();
        // initRemainingTime also returns at once when no deadline exists, so this check only
        // avoids a call that would do nothing.
        if (m_isRemainingTimeExist)
        {
            initRemainingTime();
        }
        // Three separate objects carry the time display, and all follow the same flag.
        e_CommonObjectParts[(int)CommonObj.TIME].SetActive(m_isRemainingTimeExist);
        m_CommonObject.m_Time.e_Object.SetActive(m_isRemainingTimeExist);
        m_CommonObject.m_TimeText.e_Object.SetActive(m_isRemainingTimeExist);

        if (m_type == Type.GUILD)
        {
            // The player's guild score shows the week's max point, or the placeholder when that
            // value is null; the opponent side is filled only when the opponent's user data is
            // present.
            setGuildCommon(GameStateManager.mUserData.mValue, m_CommonObject.m_Player, CommonObj.SCORE_PLAYER, UnionCupDataManager.mWeekMaxPoint);
            if (UnionCupDataManager.mOpponent != null && UnionCupDataManager.mOpponent.other_user != null)
            {
                setGuildCommon(UnionCupDataManager.mOpponent.other_user.GetConvertUserData(), m_CommonObject.m_Opponent, CommonObj.SCORE_OPPONENT, UnionCupDataManager.mOpponentWeekMaxPoint);
            }
        }

        if (m_menuType == MenuType.Before)
        {
            setMatchDisplay(true);
            settingMatchText();
        }
        else
        {
            setResultDisplay(true);
            if (m_MatchObject != null)
            {
                m_MatchObject.m_LvBonus.SetActive(false);
                m_MatchObject.e_ChangeOpponent.gameObject.SetActive(false);
            }

            // After an arena match the score slots are hidden even though the table lists them for
            // league and ranking.
            if (m_type == Type.ARENA_LEAGUE
                || m_type == Type.ARENA_RANKING
                || m_type == Type.ARENA_PROMOTION
                || m_type == Type.ARENA_PRACTICE)
            {
                e_CommonObjectParts[(int)CommonObj.SCORE_PLAYER].SetActive(false);
                e_CommonObjectParts[(int)CommonObj.SCORE_OPPONENT].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows or hides one side's guild block. A user in a guild (guild_id not 0) gets the guild
    /// emblem, union name, the score label and the week max point (placeholder when null), and the
    /// guild rank replaces the normal rank. A null user or one without a guild hides the guild
    /// widgets, both ranks and the given score slot in e_CommonObjectParts.
    /// </summary>
    void setGuildCommon(UserData user, PlayerObject playerObject, CommonObj cmn, int? maxPoint)
    {
        if (user != null && user.guild_id != 0)
        {
            playerObject.m_GuildEmblemObject.SetActive(true);
            setGuildEmblem(user, playerObject);
            playerObject.m_GuildEmblem.e_Object.SetActive(true);
            playerObject.m_UnionName.e_Text.text = user.guild_name;
            playerObject.m_UnionName.e_Object.SetActive(true);
            playerObject.m_Score.e_Text.text = TextDataManager.Change("MSG_MATCH_BEFORE_T_UNION_SCORE_01");
            if (maxPoint != null)
            {
                playerObject.m_Point.e_Text.text = maxPoint.ToString();
            }
            else
            {
                playerObject.m_Point.e_Text.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            }
            playerObject.m_GuildRanking.e_Object.SetActive(true);
            playerObject.m_Ranking.e_Object.SetActive(false);
        }
        else
        {
            playerObject.m_GuildEmblemObject.SetActive(false);
            playerObject.m_GuildEmblem.e_Object.SetActive(false);
            playerObject.m_UnionName.e_Object.SetActive(false);
            e_CommonObjectParts[(int)cmn].SetActive(false);
            playerObject.m_Ranking.e_Object.SetActive(false);
            playerObject.m_GuildRanking.e_Object.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the emblem texture of the user's guild item; nothing changes when the user has no
    /// guild or the item id has no row.
    /// </summary>
    void setGuildEmblem(UserData user, PlayerObject playerObject)
    {
        if (user != null && user.guild_id != 0)
        {
            GuildItemsData itemData = GuildItemsDataManager.Get(user.guild_emblem_guild_item_id);
            if (itemData != null)
            {
                playerObject.m_GuildEmblem.e_RawImage.texture = itemData.LoadImage();
            }
        }
    }

    /// <summary>
    /// Description line under the title for before-match mode. Arena types choose their text from
    /// GameStateManager's arena match type rather than from the type argument, and a type with no
    /// case returns an empty string.
    /// </summary>
    string settingTitleDescription(Type type)
    {
        string titleText = string.Empty;
        switch (type)
        {
            case Type.CAREER_OFFICIAL:
                titleText = TextDataManager.Change("MSG_MATCH_BEFORE_T_EXPLAIN_01");
                break;
            case Type.CAREER_RAID:
                titleText = TextDataManager.Change("MSG_MATCH_BEFORE_T_MATCHCLASS_02");// レイド戦
                break;
            case Type.CAREER_FRIEND:
                titleText = TextDataManager.Change("MSG_MATCH_BEFORE_T_EXPLAIN_01_EX");// 公式記録にはならないリーグ戦【試合】
                break;
            case Type.FRIENDLY_MATCH:
                titleText = TextDataManager.Change("MSG_MATCH_BEFORE_T_MATCHCLASS_05");//フレンド指定
                break;
            case Type.FREE:
                titleText = TextDataManager.Change("MSG_MATCH_BEFORE_T_MATCHCLASS_06");//フリー対戦
                break;
            case Type.CUP:
            case Type.CUP_WORLD:
                titleText = TextDataManager.Change("MSG_MATCH_BEFORE_T_EXPLAIN_06");//カップ戦
                break;
            case Type.GUILD:
                titleText = TextDataManager.Change("MSG_MATCH_BEFORE_T_EXPLAIN_07");//ギルドカップ戦
                break;
            case Type.ARENA_LEAGUE:
            case Type.ARENA_RANKING:
            case Type.ARENA_PROMOTION:
            case Type.ARENA_PRACTICE:
                string arenaRuleMsg = string.Empty;
                switch (GameStateManager.mArenaMatchType)
                {
                    case GameStateManager.ArenaMatchType.League:
                        arenaRuleMsg = "MSG_MATCH_BEFORE_T_EXPLAIN_08";
                        break;
                    case GameStateManager.ArenaMatchType.Promotion:
                        arenaRuleMsg = "MSG_MATCH_BEFORE_T_EXPLAIN_09";
                        break;
                    case GameStateManager.ArenaMatchType.Ranking:
                        arenaRuleMsg = "MSG_MATCH_BEFORE_T_EXPLAIN_10";
                        break;
                    case GameStateManager.ArenaMatchType.Practice:
                        arenaRuleMsg = "MSG_MATCH_BEFORE_T_EXPLAIN_11";
                        break;
                }
                // An arena match type with no case leaves the description empty.
                if (!string.IsNullOrEmpty(arenaRuleMsg))
                {
                    titleText = TextDataManager.Change(arenaRuleMsg);
                }
                break;
        }
        return titleText;
    }

    /// <summary>
    /// Static so other screens can build the same title; the defaults give the career official
    /// pre-match text. Career official needs CareerDataManager.Instance, and the cup types need
    /// current cup data with a cup result, as those are read directly. Arena league and practice
    /// return null; an arena ranking schedule that is not found, and any type without a case, give
    /// an empty string.
    /// </summary>
    public static string SettingTitleText(Type type = Type.CAREER_OFFICIAL, MenuType menu_type = MenuType.Before)
    {
        string titleTxt = string.Empty;
        switch (type)
        {
            case Type.CAREER_OFFICIAL:
                titleTxt = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_MATCHCLASS_01"), CareerDataManager.Instance.GetAreaName(), CareerDataManager.Instance.GetLeagueName(), CareerDataManager.Instance.mLeagueStepNum, CareerDataManager.Instance.mLeagueStepMax);
                break;
            case Type.CUP:
            case Type.CUP_WORLD:
                {
                    CupData cupResult = GameStateManager.mCurrentCupData;
                    CupResult newClass = cupResult.mCupResult;

                    //n試合目を試合終了後に表示させない対応
                    int currentGame = newClass.GetCurrentGames();
                    // Before a match the shown game number is the next one: with 2 of 5 played it
                    // shows 3 before the match and 2 after it, and with 5 played the next number 6
                    // is clamped to 5.
                    if (menu_type == MenuType.Before)
                    {
                        currentGame++;
                    }
                    if (currentGame > newClass.GetMatchMax())
                    {
                        currentGame = newClass.GetMatchMax();
                    }

                    if (cupResult.GetCupCategory() == CUP_CATEGORY.CHALLENGE)
                    {
                        titleTxt = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_01_CHALLENGECUP"), cupResult.GetCupName(), currentGame, newClass.GetMatchMax());
                    }
                    else
                    {
                        titleTxt = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_MATCHCLASS_03"), cupResult.GetCupName(), cupResult.GetGroupName(), currentGame, newClass.GetMatchMax());//n戦目
                    }
                }
                break;
            case Type.GUILD:
                // The schedule name may be null when no schedule is loaded; the day, today's match
                // count and the daily game limit from the constants fill the other slots.
                titleTxt = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_MATCHCLASS_04_WITH_CUP"), UnionCupDataManager.mSchedule?.name, UnionCupDataManager.mGuildCupDay.ToString(), UnionCupDataManager.mMatchCount.ToString(), GameConstantDataManager.GetConstantData("GUILD_CUP_DAY_MAX_GAME").intValue.ToString());
                break;
            case Type.CAREER_RAID:
                titleTxt = TextDataManager.Change("MSG_MATCH_BEFORE_T_MATCHCLASS_02");//レイド戦
                break;
            case Type.CAREER_FRIEND:
            case Type.FRIENDLY_MATCH:
                titleTxt = TextDataManager.Change("MSG_MATCH_BEFORE_T_EXPLAIN_02");
                break;
            case Type.FREE:
                titleTxt = TextDataManager.Change("MSG_MATCH_BEFORE_T_EXPLAIN_05");
                break;
            case Type.ARENA_LEAGUE:
            case Type.ARENA_PRACTICE:
                // Null rather than empty, but settingMenu hides the title row for both.
                titleTxt = null;
                break;
            case Type.ARENA_RANKING:
                    {
                        ArenaRankingScheduleData data = ArenaRankingScheduleDataManager.Get(Arena.ArenaDataManager.GetCachedArenaRankingID());
                        if (data != null)
                        {
                            titleTxt = data.name;
                        }
                    }
                    break;
        }
        return titleTxt;
    }

    /// <summary>
    /// Formats the home town label; an unknown id still formats, with an empty name.
    /// </summary>
    public string GetHometownName(int hometown_id)
    {
        string text = string.Empty;
        var data = HometownDataManager.Get(hometown_id);
        if (data != null)
        {
            text = data.name;
        }
        return TextFormatter.Format(TextDataManager.Change("MSG_CLUBINFO_T_HOMENAME"), text);
    }

    /// <summary>
    /// Fills one info panel (level, division, home town, union, team power) for the player or the
    /// opponent. Guild shows team power in place of home town and union; arena hides all three;
    /// other types show the union and, outside career, the home town.
    /// </summary>
    void settingMatchObject(InfoObject obj, int div, bool isPlayer)
    {
        string hometownName = string.Empty;
        bool isCareerType =
            (m_type == Type.CAREER_OFFICIAL)
            || (m_type == Type.CAREER_RAID)
            || (m_type == Type.CAREER_FRIEND)
            ;
        if (isPlayer)
        {
            obj.m_LV.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_INFO_01"), MatchSceneData.GetInstance().m_PlayerMatchData.m_UserData.m_Lv);
            // The division is hidden during the tutorial; outside it the given div is shown, which
            // for the opponent may be the player's division.
            if (!GameStateManager.mIsTutorial)
            {
                obj.m_DIV.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_DIVISION"), div);
            }
            else
            {
                obj.m_DIV.e_Object.SetActive(false);
            }
            if (m_type == Type.GUILD)
            {
                obj.m_HomeTown.e_Object.SetActive(false);
                obj.m_Position.e_Object.SetActive(false);
                int totalPower = 0;
                int totalAwakePower = 0;
                int totalReinforcedPower = 0;
                var number = GameStateManager.GetCurrentUnionMainDeckNum();
                TeamData teamData = GameStateManager.GetTeamData(number);
                OwnedFootballerData[] footballers = GameStateManager.mOwnedFootballerData.mValue.Values.ToArray();
                // Power shown is the base total plus the reinforcement total; the awake total is
                // not added. E.g. a base of 12000 and reinforcement of 800 show the label followed
                // by 12800.
                Team.GetPower(teamData, footballers, ref totalPower, ref totalAwakePower, ref totalReinforcedPower, false);
                totalPower += totalReinforcedPower;
                obj.m_TeamPower.SetText(TextDataManager.Change("MSG_COMMON_T_TEAM_STRENGTH") + totalPower);
            }
            else if (m_type == Type.ARENA_LEAGUE || m_type == Type.ARENA_RANKING || m_type == Type.ARENA_PROMOTION || m_type == Type.ARENA_PRACTICE)
            {
                obj.m_HomeTown.SetActive(false);
                obj.m_Position.SetActive(false);
                obj.m_TeamPower.SetActive(false);
            }
            else
            {
                if (!isCareerType)
                {
                    hometownName = GetHometownName(GameStateManager.mUserData.mValue.hometown_id);
                }
                // For career types hometownName stays empty, so the label is cleared rather than
                // hidden.
                obj.m_HomeTown.e_Text.text = hometownName;
                obj.m_Position.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_INFO_UNION"), MatchSceneData.GetInstance().m_PlayerMatchData.m_UserData.m_UnionName);
                obj.m_TeamPower.SetActive(false);
            }
        }
        else
        {
            obj.m_LV.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_INFO_02"), MatchSceneData.GetInstance().m_OpponentMatchData.m_UserData.m_Lv);
            if (!GameStateManager.mIsTutorial)
            {
                obj.m_DIV.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_DIVISION"), div);
            }
            else
            {
                obj.m_DIV.e_Object.SetActive(false);
            }
            if (m_type == Type.GUILD)
            {
                obj.m_HomeTown.e_Object.SetActive(false);
                obj.m_Position.e_Object.SetActive(false);
                int totalPower = 0;
                int totalAwakePower = 0;
                int totalReinforcedPower = 0;
                // The opponent's power comes from the loaded guild opponent through another
                // GetPower overload and is combined the same way.
                Team.GetPower(UnionCupDataManager.mOpponent, ref totalPower, ref totalAwakePower, ref totalReinforcedPower);
                totalPower += totalReinforcedPower;
                obj.m_TeamPower.SetText(TextDataManager.Change("MSG_COMMON_T_TEAM_STRENGTH") + totalPower);
            }
            else if (m_type == Type.ARENA_LEAGUE || m_type == Type.ARENA_RANKING || m_type == Type.ARENA_PROMOTION || m_type == Type.ARENA_PRACTICE)
            {
                obj.m_HomeTown.SetActive(false);
                obj.m_Position.SetActive(false);
                obj.m_TeamPower.SetActive(false);
            }
            else
            {
                if (!isCareerType)
                {
                    // Cup types read the home town from the cup opponent data; every other
                    // non-career type, that is friendly and free, reads it from the friendly match
                    // opponent data.
                    if (m_type == Type.CUP || m_type == Type.CUP_WORLD)
                    {
                        hometownName = GetHometownName(GameStateManager.mCurrentCupData.opponentData.user.hometown_id);
                    }
                    else
                    {
                        hometownName = GetHometownName(MatchSceneData.GetInstance().m_FriendlyMatchOpponentData.user.hometown_id);
                    }
                }
                obj.m_HomeTown.e_Text.text = hometownName;
                obj.m_Position.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_T_INFO_ENEMY_UNION"), MatchSceneData.GetInstance().m_OpponentMatchData.m_UserData.m_UnionName);
                obj.m_TeamPower.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets up the pre-match cost area for the type and picks a start button id, which also picks
    /// the layout: the cost-style id selects the centered info panels, any other id the
    /// side-by-side ones. Friendly and free show no cost; career friend shows the match point cost;
    /// guild with a schedule shows guild point cost and balance, level bonus and the
    /// change-opponent button; arena shows its own cost label; every other type shows the match
    /// point cost.
    /// </summary>
    void settingMatchText()
    {
        int startButtonId = 0;
        if (m_type == Type.FRIENDLY_MATCH || m_type == Type.FREE)
        {
            m_MatchObject.m_Cost.e_Object.SetActive(false);
            m_MatchObject.m_PennantCost.e_Object.SetActive(false);
            m_MatchObject.m_LvBonus.e_Object.SetActive(false);
            m_MatchObject.e_ChangeOpponent.gameObject.SetActive(false);
            startButtonId = MATCH_OBJ_START_BTN_COST;
        }
        else if (m_type == Type.CAREER_FRIEND)
        {
            m_MatchObject.m_Cost.e_Object.SetActive(true);
            m_MatchObject.m_Cost.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_B_MATCH_POINT"), m_matchPointCost.ToString());
            m_MatchObject.m_PennantCost.e_Object.SetActive(false);
            m_MatchObject.m_LvBonus.e_Object.SetActive(false);
            m_MatchObject.e_ChangeOpponent.gameObject.SetActive(false);
            startButtonId = MATCH_OBJ_START_BTN_COST;
        }
        else if (m_type == Type.GUILD && UnionCupDataManager.mSchedule != null)
        {
            m_MatchObject.m_Cost.e_Object.SetActive(false);
            m_MatchObject.m_PennantCost.e_Object.SetActive(true);
            m_MatchObject.m_PennantCost.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_B_MATCH_POINT_02"), UnionCupDataManager.mSchedule.guild_point_cost.ToString(), GameStateManager.mUserData.mValue.guild_point.ToString());
            m_MatchObject.m_LvBonus.e_Object.SetActive(true);
            string str = TextDataManager.Change("MSG_GUILDCUP_T_LEVELBONUS");
            var my_team_level = MatchSceneData.GetInstance().m_PlayerMatchData.m_UserData.m_Lv;
            var op_team_level = MatchSceneData.GetInstance().m_OpponentMatchData.m_UserData.m_Lv;
            // The bonus is derived from the two team levels and recomputed each time the panel is
            // built.
            var win_lv_bonus = UnionCupDataManager.GetWinLvBonus(my_team_level, op_team_level);
            m_MatchObject.m_LvBonus.e_Text.text = TextFormatter.Format(str, win_lv_bonus);
            m_MatchObject.e_ChangeOpponent.gameObject.SetActive(true);
            m_MatchObject.SettingChangeOpponent();
            startButtonId = MATCH_OBJ_START_BTN_PENNANT;
        }
        else if (m_type == Type.ARENA_LEAGUE
                || m_type == Type.ARENA_RANKING
                || m_type == Type.ARENA_PROMOTION
                || m_type == Type.ARENA_PRACTICE)
        {

            m_MatchObject.m_Cost.e_Object.SetActive(false);
            m_MatchObject.m_PennantCost.e_Object.SetActive(false);
            m_MatchObject.m_ArenaLeagueCost.e_Object.SetActive(true);
            m_MatchObject.m_LvBonus.e_Object.SetActive(false);
            m_MatchObject.e_ChangeOpponent.gameObject.SetActive(false);
            // m_matchPointCost is 0 in arena mode, so the label shows a bare "0" instead of the
            // formatted cost text.
            m_MatchObject.m_ArenaLeagueCost.e_Text.text =
                    (m_matchPointCost == 0) ?
                    m_matchPointCost.ToString() :
                    TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_B_MATCH_POINT"), m_matchPointCost.ToString());
            // Promotion and practice use the cost-style id, which selects the centered panels;
            // league and ranking keep the side-by-side ones. The id only chooses the layout here,
            // since the visible button was chosen in setupMatchingInfoArena.
            startButtonId =   ( m_type == Type.ARENA_PROMOTION 
                             || m_type == Type.ARENA_PRACTICE ) ? MATCH_OBJ_START_BTN_COST 
                                                                : MATCH_OBJ_START_BTN_ARENATICKET;
        }
        else
        {

            m_MatchObject.m_Cost.e_Object.SetActive(true);
            m_MatchObject.m_PennantCost.e_Object.SetActive(false);
            m_MatchObject.m_LvBonus.e_Object.SetActive(false);
            m_MatchObject.e_ChangeOpponent.gameObject.SetActive(false);

            m_MatchObject.m_Cost.e_Text.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_B_MATCH_POINT"), m_matchPointCost.ToString());
            startButtonId = MATCH_OBJ_START_BTN_PENNANT;
        }

        // player
        if (startButtonId != MATCH_OBJ_START_BTN_COST)
        {
            // Side-by-side layout: the player's left panel is shown and the centered one hidden;
            // the cost-style id swaps them.
            settingMatchObject(m_MatchObject.m_Player, MatchSceneData.GetInstance().m_PlayerMatchData.m_UserData.m_Div, true);
            e_MatchObjectParts[MATCH_OBJ_INFO_WINS_PLAYER].SetActive(true);
            e_MatchObjectParts[MATCH_OBJ_INFO_WIN_PLAYER_CENTER].SetActive(false);
        }
        else
        {
            settingMatchObject(m_MatchObject.m_PlayerCenter, MatchSceneData.GetInstance().m_PlayerMatchData.m_UserData.m_Div, true);
            e_MatchObjectParts[MATCH_OBJ_INFO_WINS_PLAYER].SetActive(false);
            e_MatchObjectParts[MATCH_OBJ_INFO_WIN_PLAYER_CENTER].SetActive(true);
        }
        // opponent
        int opponentDiv = MatchSceneData.GetInstance().m_OpponentMatchData.m_UserData.m_Div;
        // An opponent division of 0 is shown as the player's division.
        if (opponentDiv == 0)
        {
            opponentDiv = MatchSceneData.GetInstance().m_PlayerMatchData.m_UserData.m_Div;
        }

        if (startButtonId != MATCH_OBJ_START_BTN_COST)
        {
            settingMatchObject(m_MatchObject.m_Opponent, opponentDiv, false);
            e_MatchObjectParts[MATCH_OBJ_INFO_WIN_OPPONENT].SetActive(true);
            e_MatchObjectParts[MATCH_OBJ_INFO_WIN_OPPONENT_CENTER].SetActive(false);
        }
        else
        {
            settingMatchObject(m_MatchObject.m_OpponentCenter, opponentDiv, false);
            e_MatchObjectParts[MATCH_OBJ_INFO_WIN_OPPONENT].SetActive(false);
            e_MatchObjectParts[MATCH_OBJ_INFO_WIN_OPPONENT_CENTER].SetActive(true);
        }
    }

    /// <summary>
    /// Works out the deadline string and time zone for the type, hands them to the RemainingTime
    /// component on the time label, then reads the time left back into m_remainingTime. Raid uses
    /// the raid end with warning type MINUTE_1, cups use the cup end and zone, guild uses the end
    /// of the current cup day, and arena ranking uses its schedule end with warning type MINUTE_20
    /// and zone 0. An unknown ranking schedule returns before the component is touched.
    /// </summary>
    void initRemainingTime()
    {
        if (!m_isRemainingTimeExist)
            return;

        string limitAt = string.Empty;
        var type = RemainingTime.WarningType.HOUR_1;
        int gmt = 0;

        if (m_type == Type.CAREER_OFFICIAL)
        {
            var areaData = CareerAreasDataManager.Get(CareerDataManager.Instance.GetAreaId());
            if (areaData != null)
            {
                // Only an area of type 2 with an end date gives a deadline; for other areas
                // limitAt stays empty.
                if (areaData.end_at != null && areaData.area_type == 2)
                {// 期間限定のアクティビティ
                    limitAt = areaData.end_at;
                    gmt = areaData.time_zone_type;
                }
                areaData = null;
            }
        }
        else if (m_type == Type.CAREER_RAID)
        {
            limitAt = CareerDataManager.Instance.GetCareerRaidEndAt();
            type = RemainingTime.WarningType.MINUTE_1;
        }
        else if (m_type == Type.CUP || m_type == Type.CUP_WORLD)
        {
            CupData cupResult = GameStateManager.mCurrentCupData;
            if (cupResult != null)
            {
                limitAt = cupResult.GetEndAt();
                gmt = cupResult.GetGMT();
            }
        }
        else if (m_type == Type.GUILD)
        {
            if (UnionCupDataManager.mSchedule != null)
            {
                // A day value matching none of the seven cases leaves the deadline empty, while
                // the time zone is still taken from the schedule.
                switch ((GuildCupSchedulesData.DAY)UnionCupDataManager.mGuildCupDay)
                {
                    case GuildCupSchedulesData.DAY._1:
                        limitAt = UnionCupDataManager.mSchedule.day_1_end_at;
                        break;

                    case GuildCupSchedulesData.DAY._2:
                        limitAt = UnionCupDataManager.mSchedule.day_2_end_at;
                        break;

                    case GuildCupSchedulesData.DAY._3:
                        limitAt = UnionCupDataManager.mSchedule.day_3_end_at;
                        break;

                    case GuildCupSchedulesData.DAY._4:
                        limitAt = UnionCupDataManager.mSchedule.day_4_end_at;
                        break;

                    case GuildCupSchedulesData.DAY._5:
                        limitAt = UnionCupDataManager.mSchedule.day_5_end_at;
                        break;

                    case GuildCupSchedulesData.DAY._6:
                        limitAt = UnionCupDataManager.mSchedule.day_6_end_at;
                        break;

                    case GuildCupSchedulesData.DAY._7:
                        limitAt = UnionCupDataManager.mSchedule.day_7_end_at;
                        break;
                }
                gmt = UnionCupDataManager.mSchedule.time_zone_type;
            }
        }
        else if (m_type == Type.ARENA_RANKING)
        {
            var data = ArenaRankingScheduleDataManager.Get(Arena.ArenaDataManager.GetCachedArenaRankingID());
            if (data == null)
                return;

            limitAt = data.end_at;
            type = RemainingTime.WarningType.MINUTE_20;
            gmt = 0;
        }

        // The time label object must carry a RemainingTime component; updateRemainingTime reads
        // the same component every frame.
        var remainingTime = m_CommonObject.m_TimeText.e_Object.GetComponent<RemainingTime>();
        remainingTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, type);
        remainingTime.SetTime(gmt, limitAt, true);
        m_remainingTime = remainingTime.GetRemainingTime();
        remainingTime = null;
    }

    /// <summary>
    /// Called at the start of every Update so the deadline checks and the back-button warning see
    /// the current time left.
    /// </summary>
    void updateRemainingTime()
    {
        RemainingTime remainingTime = m_CommonObject.m_TimeText.e_Object.GetComponent<RemainingTime>();
        m_remainingTime = remainingTime.GetRemainingTime();
        remainingTime = null;
    }

    /// <summary>
    /// True only when the time left is strictly greater than the need: with a 10-minute need, 10:00
    /// left is not enough and 10:01 is.
    /// </summary>
    public static bool IsTimeRemainingEnough(TimeSpan timeSpan, TimeSpan need)
    {
        return TimeSpan.Compare(timeSpan, need) > 0;
    }

    /// <summary>
    /// Only an exactly zero span counts as no time left.
    /// </summary>
    public static bool IsTimeRemaining(TimeSpan timeSpan)
    {
        return timeSpan.Equals(TimeSpan.Zero) == false;
    }

    /// <summary>
    /// Runs the start flow one state per frame after refreshing the time left. Most transitions
    /// happen here, but WAIT_DIALOG, WAIT_NETWORK_MESSAGE and TRY_USE_ITEM_WAIT are left only by
    /// callbacks, and END_OF_SCENE is final.
    /// </summary>
    void Update()
    {
        updateRemainingTime();
        switch (m_readyState)
        {
            case ReadyState.IDLE:
                {
                    // While the tutorial runs it gets the frame, and the button unlock, back
                    // handling and VS start are skipped.
                    if (m_Tutorial.IsRunning)
                    {
                        m_Tutorial.Update(gameObject);
                    }
                    else
                    {
                        // Releasing the global button lock on every IDLE frame lets the start and
                        // back buttons work again once a flow has returned to IDLE; the pre-match
                        // screen also runs BackButtonManager's handling and starts the VS effect
                        // once no fade is running.
                        ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
                        if (m_menuType == MenuType.Before)
                        {
                            BackButtonManager.Instance.BackButtonProc(gameObject);
                            //現在Fade中でなければVSアニメーション開始処理
                            if (!Fader.Instance.IsFade())
                            {
                                startVsAnimation();
                            }
                        }
                    }
                }
                break;
            case ReadyState.CHECK_COST:
                {
                    // Guild matches compare guild points with the schedule's cost and, when short,
                    // show a dialog and return to IDLE with no item offer. Other types compare
                    // match points with m_matchPointCost and fall through to the item step when
                    // short, e.g. 3 points against a cost of 5 goes to TRY_USE_ITEM.
                    if (m_type == Type.GUILD)
                    {
                        UserData data = GameStateManager.mUserData.mValue;
                        if (data != null && data.guild_point >= UnionCupDataManager.mSchedule.guild_point_cost)
                        {
                            m_readyState = ReadyState.CHECK_REMAINING_TIME;
                        }
                        else
                        {
                            DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN3"),
                                                                    BaseDialog.ButtonType.Ok,
                                                                    (Dialog dialog, int result)
                                                                    => { return; }
                                , true, null, false);
                            m_readyState = ReadyState.IDLE;
                        }
                    }
                    else
                    {
                        UserData data = GameStateManager.mUserData.mValue;
                        if (data != null && data.match_point >= m_matchPointCost)
                        {
                            m_readyState = ReadyState.CHECK_REMAINING_TIME;
                        }
                        else
                        {
                            m_readyState = ReadyState.TRY_USE_ITEM;
                        }
                    }
                }
                break;
            case ReadyState.CHECK_REMAINING_TIME:
                {
                    // With a deadline, zero time left goes to ALREADY_PAST, time not greater than
                    // m_needTime goes to END_SOON, and anything more goes to SUCCESS: 15 minutes
                    // left passes for a career match (need 10) but warns for arena ranking (need
                    // 20). Types without a deadline go straight to SUCCESS.
                    if (m_isRemainingTimeExist)
                    {
                        if (!IsTimeRemaining(m_remainingTime))
                        {
                            m_readyState = ReadyState.ALREADY_PAST;
                        }
                        else if (!IsTimeRemainingEnough(m_remainingTime, m_needTime))
                        {
                            m_readyState = ReadyState.END_SOON;
                        }
                        else
                        {
                            m_readyState = ReadyState.SUCCESS;
                        }
                    }
                    else
                    {
                        m_readyState = ReadyState.SUCCESS;
                    }
                }
                break;
            // Shows the already-ended dialog and moves to GO_BACK, which waits until that dialog
            // is gone before leaving the scene.
            case ReadyState.ALREADY_PAST:
                {
                    string msg = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_D_JUSTBEFORE_05"));
                    DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok
                        , (Dialog dialog, int result) => { return; }
                        , true, null, false);
                    m_readyState = ReadyState.GO_BACK;
                }
                break;
            // Builds the end-soon message for the deadline type and asks whether to continue. The
            // state becomes WAIT_DIALOG right after the call so nothing advances until the answer;
            // YES continues as SUCCESS would, and any other answer returns to IDLE.
            case ReadyState.END_SOON:
                {
                    string msg = string.Empty;

                    if (m_type == Type.CAREER_OFFICIAL)
                    {
                        msg = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_RESULT_D_JUSTBEFORE_01"));
                    }
                    else if (m_type == Type.CAREER_RAID)
                    {
                        msg = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_RESULT_D_JUSTBEFORE_02"));
                    }
                    else if (m_type == Type.CUP || m_type == Type.CUP_WORLD)
                    {
                        string cupName = string.Empty;
                        CupData cupResult = GameStateManager.mCurrentCupData;
                        if (cupResult != null)
                        {
                            cupName = cupResult.GetCupName();
                        }
                        msg = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_D_JUSTBEFORE_03"), cupName);
                    }
                    else if (m_type == Type.GUILD)
                    {
                        string cupName = UnionCupDataManager.mSchedule.name;
                        string day = UnionCupDataManager.mGuildCupDay.ToString();
                        msg = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_D_JUSTBEFORE_03"), cupName, day);
                    }
                    else if (m_type == Type.ARENA_RANKING)
                    {
                        var data = ArenaRankingScheduleDataManager.Get(Arena.ArenaDataManager.GetCachedArenaRankingID());
                        string cupName = string.Empty;
                        if (data != null)
                        {
                            cupName = data.name;
                        }
                        msg = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_D_JUSTBEFORE_03_ARENA"), cupName);
                    }
                    else
                    {
                        // CHECK_REMAINING_TIME sends types without a deadline straight to SUCCESS,
                        // and every type with one has a branch above.
                        Debug.BreakOrThrow("時間制限のない試合タイプのはずでは？");
                    }
                    DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.YesNoClose
                        , (Dialog dialog, int result) =>
                        {
                            // The YES branch repeats SUCCESS's dispatch; arena ranking is named
                            // separately but ends in the same GO_TO_NEXT.
                            if (result == (int)Dialog.SELECT_BUTTON.YES)
                            {
                                if (m_type == Type.CUP || m_type == Type.CUP_WORLD || m_type == Type.FRIENDLY_MATCH)
                                {
                                    getCupFriend();
                                }
                                else if (m_type == Type.GUILD)
                                {
                                    getGuildCupFriend();
                                }
                                else if (m_type == Type.ARENA_RANKING)
                                {
                                    // アリーナ ランキング戦はフレンド指定無し
                                    m_readyState = ReadyState.GO_TO_NEXT;
                                }
                                else
                                {
                                    m_readyState = ReadyState.GO_TO_NEXT;
                                }
                            }
                            else
                            {
                                m_readyState = ReadyState.IDLE;
                            }
                        }, true, null, false);
                    m_readyState = ReadyState.WAIT_DIALOG;
                }
                break;
            // Cup, world cup and friendly (not free) fetch cup helpers and guild fetches guild
            // helpers; those calls set the next state themselves. Every other type goes straight
            // to building the match.
            case ReadyState.SUCCESS:
                {
                    if (m_type == Type.CUP || m_type == Type.CUP_WORLD || m_type == Type.FRIENDLY_MATCH)
                    {
                        getCupFriend();
                    }
                    else if (m_type == Type.GUILD)
                    {
                        getGuildCupFriend();
                    }
                    else
                    {
                        m_readyState = ReadyState.GO_TO_NEXT;
                    }
                }
                break;
            // Asks ItemManager to use an item from the match category. On true the flow returns to
            // CHECK_COST so the cost is checked again with the new balance; on false it goes to
            // FAILED. Until then the state rests in TRY_USE_ITEM_WAIT.
            case ReadyState.TRY_USE_ITEM:
                {
                    ItemManager.mInstance.ItemUseCategory(ItemCategoryId.FOR_MATCH,
                        (bool flg) =>
                        {
                            if (flg)
                            {
                                m_readyState = ReadyState.CHECK_COST;
                            }
                            else
                            {
                                m_readyState = ReadyState.FAILED;
                            }
                        });
                    m_readyState = ReadyState.TRY_USE_ITEM_WAIT;
                }
                break;
            case ReadyState.TRY_USE_ITEM_WAIT:
                {
                    // アイテム使用待ち
                }
                break;
            // FAILED returns to IDLE on the next frame, which also releases the global button
            // lock.
            case ReadyState.FAILED:
                {
                    m_readyState = ReadyState.IDLE;
                }
                break;
            // Builds the match once the VS effect is not READY, START or PLAYING; the break only
            // leaves the switch, so the step is retried next frame. It instantiates eTheGame,
            // applies InitTheGame, ensures a result record, copies the static opponent ids and the
            // title into the game, sets the mode's stadium, experience awards and helpers, creates
            // the opponent team, then switches to FORMATION and stops in END_OF_SCENE.
            case ReadyState.GO_TO_NEXT:
                {
                    if (m_vsAnimState == VSAnimationState.READY
                        || m_vsAnimState == VSAnimationState.START
                        || m_vsAnimState == VSAnimationState.PLAYING)
                    {
                        break;
                    }

                    GameObject obj = Instantiate(eTheGame, Vector3.zero, Quaternion.identity) as GameObject;
                    TheGame game = obj.GetComponent<TheGame>();
                    InitTheGame(game);

                    // A new result record is created only when the instantiated game has none, so
                    // an existing one is kept.
                    if (game.m_GameResult == null)
                    {
                        game.m_GameResult = new A.GameResultRecord();
                    }
                    game.m_GameResult.opponent_emblem_id = m_OpponentEmblemID;
                    game.m_GameResult.opponent_tactics_id = m_OpponentDomainID;
                    game.m_CupHelpers = null;
                    game.m_LeagueName = m_TitleBar.e_Text.text;
                    // チーム生成
                    if (GameStateManager.mGameMode == GameStateManager.GameMode.Career)
                    {
                        createCareerOpponentTeam();
                        CareerLeaguesData data = CareerLeaguesDataManager.Get(CareerDataManager.Instance.GetLeagueId());
                        // The stadium set by InitTheGame from the club level is replaced here by
                        // the league, cup or guild stadium; the career league row must exist, as
                        // it is read without a check.
                        game.m_StadiumID = data.stadium_type;
                        game.m_AwardWinExp = data.award_win_footballer_exp;
                        game.m_AwardLoseExp = data.award_lose_footballer_exp;
                        game.m_AwardDrawExp = data.award_draw_footballer_exp;
                    }
                    else if (GameStateManager.mGameMode == GameStateManager.GameMode.Cup)
                    {
                        game.m_StadiumID = GameStateManager.mCurrentCupData.mStadiumID;
                        game.m_AwardWinExp = GameStateManager.mCurrentCupData.mAwardWinExp;
                        game.m_AwardLoseExp = GameStateManager.mCurrentCupData.mAwardLoseExp;
                        game.m_AwardDrawExp = GameStateManager.mCurrentCupData.mAwardDrawExp;
                        game.m_CupHelpers = GameStateManager.mCurrentCupData.mHelpers;
                        createCupOpponentTeam();
                    }
                    else if (GameStateManager.mGameMode == GameStateManager.GameMode.Guild)
                    {
                        game.m_StadiumID = UnionCupDataManager.mSchedule.stadium_type;
                        game.m_AwardWinExp = UnionCupDataManager.mSchedule.award_win_footballer_exp;
                        game.m_AwardLoseExp = UnionCupDataManager.mSchedule.award_lose_footballer_exp;
                        game.m_AwardDrawExp = UnionCupDataManager.mSchedule.award_draw_footballer_exp;
                        // Guild helpers come from the same mCurrentCupData.mHelpers list, which
                        // callbackMessageGetGuildCupHelpers fills.
                        game.m_CupHelpers = GameStateManager.mCurrentCupData.mHelpers;
                        createGuildOpponentTeam();
                    }
                    else if (GameStateManager.mGameMode == GameStateManager.GameMode.FriendlyMatch)
                    {
                        // Free matches get an empty helper list; friend matches get the helpers
                        // fetched by getCupFriend.
                        game.m_CupHelpers = m_type != Type.FREE ? GameStateManager.mCurrentCupData.mHelpers : new List<CupHelper>();
                        createFriendlyMatchOpponentTeam();
                    }

                    else if (GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
                    {
                        var classid = Arena.ArenaDataManager.Instance.mResponseArenaInfo.m_Class;
                        int stadium_id;
                        // When the arena class has no stadium id, the value set by InitTheGame
                        // stays.
                        if (ArenaClassesDataManager.TryGetStadiumId(classid, out stadium_id))
                        {
                            game.m_StadiumID = stadium_id;
                        }
                        createArenaOpponentTeam();
                    }

                    SceneChanger.Instance.SceneChange(SceneChanger.SceneName.FORMATION, true);
                    m_readyState = ReadyState.END_OF_SCENE;
                }
                break;
            case ReadyState.END_OF_SCENE:
                break;
            // Waits for any base dialog, e.g. the already-ended notice, to close before releasing
            // the button lock and running the back handler, then stops the flow in END_OF_SCENE.
            case ReadyState.GO_BACK:
                {
                    // 画面戻るのに戻り先のシーンに戻る
                    if (DialogManager.mInstance.IsExistBaseDialog)
                        break;
                    ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
                    OnButtonClickBack();
                    m_readyState = ReadyState.END_OF_SCENE;
                }
                break;
            case ReadyState.WAIT_DIALOG:
                // オーケー待ち
                break;
            case ReadyState.WAIT_NETWORK_MESSAGE:
                break;
        }
    }

    /// <summary>
    /// Leaves the pre-match screen for the mode's menu. It first takes the global button lock and
    /// returns if another action holds it. Career sets the league clear flag and, when the deadline
    /// has passed, shows the event-ended message before going back. Arena league and ranking ask to
    /// retire first; practice returns to its opponent list, and other arena types go to the arena
    /// league.
    /// </summary>
    public void OnButtonClickBack()
    {
        if (!ButtonExclusiveControl.GetInstance().Lock(ButtonExclusiveControl.Layer.Global))
        {
            return;
        }
        switch (GameStateManager.mGameMode)
        {
            case GameStateManager.GameMode.Career:
                CareerDataManager.Instance.mIsLeagueClear = true;  //リーグホーム画面でチュートリアルへ移行する処理
                // TotalSeconds below 1 counts zero and negative values as ended, e.g. 0.4 s left
                // shows the message.
                if (m_isRemainingTimeExist && m_remainingTime.TotalSeconds < 1)
                {
                    DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GAME_D_FINISHEVENT"), BaseDialog.ButtonType.Ok
                        , (Dialog dialog, int result) =>
                        {
                            SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER);
                        }, true, null, false
                        );
                }
                else
                {
                    SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER);
                }
                break;
            case GameStateManager.GameMode.Cup:
                SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CUP);
                break;
            case GameStateManager.GameMode.Guild:
                SceneChanger.Instance.SceneChange(SceneChanger.SceneName.UNION_CUP_USER_MENU);
                break;
            case GameStateManager.GameMode.FriendlyMatch:
                SceneChanger.Instance.SceneChange(SceneChanger.SceneName.FRIENDLY_MATCH);
                break;
            case GameStateManager.GameMode.Arena:
                if (GameStateManager.mArenaMatchType == GameStateManager.ArenaMatchType.League
                    || GameStateManager.mArenaMatchType == GameStateManager.ArenaMatchType.Ranking)
                {
                    // While any dialog is open the retire confirmation is not stacked on top of
                    // it.
                    if (DialogManager.GetInstance().IsExistDialogAll)
                    {
                        break;
                    }
                    DialogManager.mInstance.CallWarningDialog(TextDataManager.Change("MSG_ARENA_D_RETIRE_CONFIRM"), (Dialog dialog, int result) =>
                    {
                        if (result == (int)Dialog.SELECT_BUTTON.YES)
                        {
                            // The retire request is built with its callback and sent at once; only
                            // a successful response changes scene, so a failed one leaves the
                            // player on this screen.
                            new Network.MessageRetireArenaMatch((Network.MessageBase message) =>
                            {
                                if (message.IsSuccess())
                                {
                                    Arena.ArenaUtility.SceneChangeArenaLeague();
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            ).Send();
                        }
                    });
                }
                else if (GameStateManager.mArenaMatchType == GameStateManager.ArenaMatchType.Practice)
                {
                    Arena.ArenaUtility.SceneChangePracticeMatchOpponents(true);
                }
                else
                {
                    Arena.ArenaUtility.SceneChangeArenaLeague();
                }

                break;
        }
    }

    /// <summary>
    /// Switches to the stats view by hiding the header, match and result groups, and registers the
    /// stats object with BackButtonManager; GoToResultScene reverses both.
    /// </summary>
    public void GoToStatsWindow()
    {
        setCommonDisplay(false);
        setMatchDisplay(false);
        setResultDisplay(false);
        setStatsDisplay(true);
        BackButtonManager.Instance.AddList(eStats.gameObject, false);
    }

    public void GoToResultScene()
    {
        setResultDisplay(true);
        setCommonDisplay(true);
        setStatsDisplay(false);
        BackButtonManager.Instance.DeleteList(eStats.gameObject);
    }

    /// <summary>
    /// Shows pending award dialogs one at a time after a match; each close callback calls a reset
    /// method and then this method again, so the checks rerun until nothing is pending and the
    /// mode's ending runs. With no cup card and no guild point gain: raid drops first, then guild
    /// cup items, then the guild score window, the arena result sequence or ReturnAnyMode.
    /// Otherwise one dialog lists the card and the guild points.
    /// </summary>
    public void GoToDropWindow()
    {
        var game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game != null)
        {
            int getGuildPoint = 0;
            UserData now_user_data = GameStateManager.mUserData.mValue;
            UserData prev_user_data = GameStateManager.mUserData.mPrevValue;
            // E.g. 1200 points now and 1150 before gives 50; zero or a negative difference counts
            // as no gain.
            getGuildPoint = now_user_data.guild_point - prev_user_data.guild_point;
            if ((game.m_GameResult.cup_info == null || game.m_GameResult.cup_info.get_result == 0) && getGuildPoint <= 0)
            {
                // Raid drops are shown before guild cup items; ResetRaidInfo clears them before
                // the next pass.
                if (game.m_GameResult.raid_info_array != null && game.m_GameResult.raid_info_array.Count > 0)
                {
                    AwardPanel.ITEM_PARAM[] item_param = new AwardPanel.ITEM_PARAM[game.m_GameResult.raid_info_array.Count];
                    for (int iCtr = 0; iCtr < game.m_GameResult.raid_info_array.Count; ++iCtr)
                    {
                        item_param[iCtr] = new AwardPanel.ITEM_PARAM();
                        item_param[iCtr].target_type = game.m_GameResult.raid_info_array[iCtr].target_type;
                        item_param[iCtr].target_value = game.m_GameResult.raid_info_array[iCtr].target_value;
                        item_param[iCtr].cnt = game.m_GameResult.raid_info_array[iCtr].cnt;
                        item_param[iCtr].is_new_footballer = 0;
                    }

                    DialogManager.mInstance.CallAwardDialog(TextDataManager.Change("MSG_MATCH_RESULT_T_DROPAWARD_01"), TextDataManager.Change("MSG_MATCH_RESULT_T_RAIDAWARD_02"), item_param,
                        (Dialog dialog, int result) =>
                        {
                            game.m_GameResult.ResetRaidInfo();
                            GoToDropWindow();
                        }, null
                        );
                }
                else if (null != MatchSceneData.GetInstance().mGuildCupGetItems && MatchSceneData.GetInstance().mGuildCupGetItems.Count > 0)
                {
                    List<GetItem> getItems = MatchSceneData.GetInstance().mGuildCupGetItems;
                    int getItemNum = getItems.Count;
                    AwardPanel.ITEM_PARAM[] item_param = new AwardPanel.ITEM_PARAM[getItemNum];
                    for (int iCtr = 0; iCtr < getItemNum; ++iCtr)
                    {
                        item_param[iCtr] = new AwardPanel.ITEM_PARAM();
                        item_param[iCtr].target_type = getItems[iCtr].target_type;
                        item_param[iCtr].target_value = getItems[iCtr].target_value;
                        item_param[iCtr].cnt = getItems[iCtr].cnt;
                    }

                    DialogManager.mInstance.CallAwardDialog(TextDataManager.Change("MSG_MATCH_RESULT_T_DROPAWARD_01"), TextDataManager.Change("MSG_RESULT_D_GETAWARD1"), item_param,
                        (Dialog dialog, int result) =>
                        {
                            MatchSceneData.GetInstance().ResetGuildCupGetItems();
                            GoToDropWindow();
                        });
                }
                else if (m_type == Type.GUILD)
                {
                    // Guild matches with nothing pending open the union score window instead of
                    // leaving directly.
                    e_ResultWindowManager.SetUnionScoreResultWindow();
                }
                else if (m_type == Type.ARENA_LEAGUE || m_type == Type.ARENA_RANKING || m_type == Type.ARENA_PROMOTION || m_type == Type.ARENA_PRACTICE)
                {
                    goToArenaResult();
                }
                else
                {
                    ReturnAnyMode();
                }
            }
            else
            {
                // The array holds exactly the entries that exist: with a card and 50 guild points
                // it has two, the card at index 0 and the guild point item at index 1 with count
                // 50. The new-footballer flag is passed through only in career mode.
                int num = 0;
                bool cardExists = (game.m_GameResult.cup_info != null && game.m_GameResult.cup_info.get_result != 0) ? true : false;
                if (cardExists)
                {
                    ++num;
                }
                if (getGuildPoint > 0)
                {
                    ++num;
                }
                int j = 0;
                AwardPanel.ITEM_PARAM[] item_param = new AwardPanel.ITEM_PARAM[num];
                if (cardExists)
                {
                    item_param[j] = new AwardPanel.ITEM_PARAM();
                    item_param[j].target_type = game.m_GameResult.cup_info.target_type;
                    item_param[j].target_value = game.m_GameResult.cup_info.target_value;
                    item_param[j].cnt = game.m_GameResult.cup_info.cnt;
                    if (GameStateManager.mGameMode == GameStateManager.GameMode.Career)
                    {
                        item_param[j].is_new_footballer = game.m_GameResult.cup_info.is_new_footballer;
                    }
                    else
                    {
                        item_param[j].is_new_footballer = 0;
                    }
                    ++j;
                }
                if (getGuildPoint > 0)
                {
                    item_param[j] = new AwardPanel.ITEM_PARAM();
                    item_param[j].target_type = GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue;
                    item_param[j].target_value = GameConstantDataManager.Get("GUILD_POINT_ITEM_ID").intValue;
                    item_param[j].cnt = getGuildPoint;
                    item_param[j].is_new_footballer = 0;
                    ++j;
                }

                string dialogMsg = string.Empty;
                // The message follows the card's send type: player frame and possession item share
                // one text, stock yard has another, the four present-box cases a third, and
                // unknown values use the first.
                if (cardExists)
                {
                    switch ((GetItem.SendType)game.m_GameResult.cup_info.get_result)
                    {
                        case GetItem.SendType.PLAYER_FRAME:
                        case GetItem.SendType.POSSESSION_ITEM:
                            dialogMsg = "MSG_RESULT_D_GETAWARD1";
                            break;
                        case GetItem.SendType.STOCK_YARD:
                            dialogMsg = "MSG_RESULT_D_GETAWARD2";
                            break;
                        case GetItem.SendType.PRESENT_BOX_FOR_STOCK_YARD_OVER:
                        case GetItem.SendType.PRESENT_BOX_FOR_DUPLICATION_PLAYER:
                        case GetItem.SendType.PRESENT_BOX_FOR_POSSESSION_ITEM_OVER:
                        case GetItem.SendType.PRESENT_BOX_FOR_BONUS_ITEM:
                            dialogMsg = "MSG_RESULT_D_GETAWARD3";
                            break;
                        default:
                            dialogMsg = "MSG_RESULT_D_GETAWARD1";
                            break;
                    }
                }
                else
                {
                    dialogMsg = "MSG_RESULT_D_GETAWARD1";
                }

                DialogManager.mInstance.CallAwardDialog(TextDataManager.Change("MSG_MATCH_RESULT_T_DROPAWARD_01"), TextDataManager.Change(dialogMsg), item_param,
                    (Dialog dialog, int result) =>
                    {
                        // setGuildCupAfter runs before re-entering, so the next pass reads the
                        // record as that call leaves it.
                        game.m_GameResult.setGuildCupAfter();
                        GoToDropWindow();
                    }, null
                    );
            }
        }
    }

    /// <summary>
    /// Advances the arena result sequence; each step either shows a dialog whose OK sets the next
    /// step and re-enters, or sets it and re-enters at once. NONE picks the first step from the
    /// arena match type: league and ranking start at GET_POINT, promotion at PROMOTE, practice and
    /// others at FINISH. GET_AWARD runs the award dialogs and FINISH leaves through ReturnAnyMode.
    /// </summary>
    private void goToArenaResult()
    {
        switch (m_arenaResultStep)
        {
            case ArenaResultStep.NONE:
                switch (GameStateManager.mArenaMatchType)
                {
                    case GameStateManager.ArenaMatchType.League:
                        m_arenaResultStep = ArenaResultStep.GET_POINT;
                        break;
                    case GameStateManager.ArenaMatchType.Ranking:
                        m_arenaResultStep = ArenaResultStep.GET_POINT;
                        break;
                    case GameStateManager.ArenaMatchType.Promotion:
                        m_arenaResultStep = ArenaResultStep.PROMOTE;
                        break;
                    case GameStateManager.ArenaMatchType.Practice:
                    default:
                        m_arenaResultStep = ArenaResultStep.FINISH;
                        break;
                }
                goToArenaResult();
                break;
            case ArenaResultStep.GET_AWARD:
                GoToArenaAwardsWindow();
                break;
            case ArenaResultStep.GET_POINT:
                {
                    Arena.Messenger.ResponseArenaInfo arenainfo = Arena.ArenaDataManager.Instance.mResponseArenaInfo;
                    ArenaClassData class_data = ArenaClassesDataManager.GetDataByLevel(arenainfo.m_Class);
                    if (class_data != null)
                    {
                        // The point dialog is not opened a second time when this step is
                        // re-entered while it is still showing.
                        if (DialogManager.GetInstance().IsExistArenaMatchPoint)
                        {
                            break;
                        }
                        // The TheGame holding the result record must still exist; it is destroyed
                        // only when ReturnAnyMode runs SceneChangeReset at FINISH.
                        A.GameResultRecord result = FindObjectOfType<TheGame>().m_GameResult;

                        MatchSceneData MSD = MatchSceneData.GetInstance();

                        // The dialog receives the class's required points, the points gained this
                        // match, the league total, the streak count and the promotion flag from
                        // the result record.
                        var obj = DialogManager.GetInstance().CallArenaMatchPointDialog(class_data.need_point,
                            MSD.mGetArenaLeaguePoint, arenainfo.m_LeaguePoint, MSD.mArenaStreakCount, result.is_arena_promotion,
                            (Dialog d, int r) =>
                            {
                                // OKを押した段階で進む
                                if (d != null && r == (int)Dialog.SELECT_BUTTON.OK)
                                {
                                    m_arenaResultStep = ArenaResultStep.GET_AWARD;
                                    goToArenaResult();
                                }
                            });
                    }
                    else
                    {
                        // Without class data for the current class the point dialog is skipped.
                        m_arenaResultStep = ArenaResultStep.GET_AWARD;
                        goToArenaResult();
                    }
                }
                break;
            case ArenaResultStep.PROMOTE:
                {
                    A.GameResultRecord result = FindObjectOfType<TheGame>().m_GameResult;

                    // Promotion requires more sets won than lost; a tie or loss finishes the
                    // sequence without awards. E.g. 2 won and 1 lost promotes class n to n + 1.
                    int mystate = result.win_set_num;
                    int opponentstate = result.lose_set_num;

                    bool promotion = mystate > opponentstate;

                    if (promotion)
                    {
                        int before = Arena.ArenaDataManager.Instance.mResponseArenaInfo.m_Class;
                        // The new class is the current class plus one; it feeds both the effect
                        // and the secretary message.
                        int after = before + 1;

                        ArenaLeaguePromotionComplete page = Instantiate(e_arenaLeaguePromotionCompletePrefab) as ArenaLeaguePromotionComplete;
                        System.Collections.Generic.Dictionary<int, Texture> texture = new Dictionary<int, Texture>();

                        // The effect instance is destroyed in its own completion callback before
                        // the secretary window shows; the texture dictionary starts empty and is
                        // passed by reference.
                        page.StartEffect(before, after, ref texture, (ArenaLeaguePromotionComplete instance) =>
                        {
                            Destroy(instance.gameObject);
                            callSecretaryWindow(TextDataManager.Change("MSG_ARENA_T_PROMOTE_CLASS_TITLE"), TextFormatter.Format(
                            GameStateManager.GetAssistantMessage("MSG_ARENA_S_PROMOTE_CLASS"), after),
                                                (Dialog d, int r) =>
                                                {
                                                    // OKを押した段階で進む
                                                    if (d != null && r == (int)Dialog.SELECT_BUTTON.OK)
                                                    {
                                                        m_arenaResultStep = ArenaResultStep.GET_AWARD;
                                                        goToArenaResult();
                                                    }
                                                });
                        });
                    }
                    else
                    {
                        m_arenaResultStep = ArenaResultStep.FINISH;
                        goToArenaResult();
                    }
                }
                break;
            case ArenaResultStep.FINISH:
                ReturnAnyMode();
                return;
        }
    }

    /// <summary>
    /// Forwards to the secretary window dialog, with the OK button type and no awards by default.
    /// </summary>
    private void callSecretaryWindow(string title, string msg, Dialog.Callback callback, SecretaryWindow.ButtonType buttonType = SecretaryWindow.ButtonType.OK, List<AwardItem> awards = null)
    {
        DialogManager.GetInstance().CallSecretaryWindowDialog(title, msg, buttonType, awards, callback);
    }

    /// <summary>
    /// Shows arena play awards one dialog at a time; closing clears the list through
    /// ResetArenaResultPlayAward and calls this again, and with no awards left the sequence moves
    /// to FINISH.
    /// </summary>
    private void GoToArenaAwardsWindow()
    {
        if (MatchSceneData.GetInstance().mArenaResultPlayAward != null && MatchSceneData.GetInstance().mArenaResultPlayAward.Count > 0)
        {
            List<AwardItem> awards = MatchSceneData.GetInstance().mArenaResultPlayAward;
            int sCntAwards = awards.Count;
            AwardPanel.ITEM_PARAM[] item_param = new AwardPanel.ITEM_PARAM[sCntAwards];
            for (int iCtr = 0; iCtr < sCntAwards; ++iCtr)
            {
                item_param[iCtr] = new AwardPanel.ITEM_PARAM();
                item_param[iCtr].target_type = awards[iCtr].target_type;
                item_param[iCtr].target_value = awards[iCtr].target_value;
                item_param[iCtr].cnt = awards[iCtr].cnt;
            }

            DialogManager.mInstance.CallAwardDialog(TextDataManager.Change("MSG_MATCH_RESULT_T_DROPAWARD_01"), TextDataManager.Change("MSG_RESULT_D_GETAWARD1"), item_param,
                (Dialog dialog, int result) =>
                {
                    MatchSceneData.GetInstance().ResetArenaResultPlayAward();
                    GoToArenaAwardsWindow();
                }
                ,null    
                );
        }
        else
        {
            m_arenaResultStep = ArenaResultStep.FINISH;
            goToArenaResult();
        }
    }

    /// <summary>
    /// Leaves the result screen for the current mode's menu through the matching GoTo method; modes
    /// without a case go to the top scene.
    /// </summary>
    public void ReturnAnyMode()
    {
        switch (GameStateManager.mGameMode)
        {
            case GameStateManager.GameMode.Career:
                GoToCareerScene();
                break;
            case GameStateManager.GameMode.Cup:
                GoToCupScene();
                break;
            case GameStateManager.GameMode.Guild:
                GoToGuildCup();
                break;
            case GameStateManager.GameMode.FriendlyMatch:
                GoToFriendlyMatchScene();
                break;
            case GameStateManager.GameMode.Arena:
                GoToArenaTopScene();
                break;
            default:
                GoToTopScene();
                break;
        }
        // The result group is hidden after the scene change request whichever route was taken.
        setResultDisplay(false);
    }

    /// <summary>
    /// Start button handler: takes the global button lock and, if the flow is idle (IDLE, or
    /// INVALID which sorts below it), starts it at CHECK_COST with the decide sound. Update
    /// releases the lock again once the flow is back in IDLE.
    /// </summary>
    public void GoToFormationScene()
    {
        if (!ButtonExclusiveControl.GetInstance().Lock(ButtonExclusiveControl.Layer.Global))
        {
            return;
        }
        if (m_readyState <= ReadyState.IDLE)
        {
            m_readyState = ReadyState.CHECK_COST;
            Sound.PlayDecideSE();
        }
    }

    /// <summary>
    /// Removes the finished match: destroys the opposing team if the game holds one, calls
    /// setGuildCupAfter on the result record, destroys the TheGame object, and reloads the default
    /// player team only when an opposing team was destroyed. Without a TheGame nothing happens.
    /// </summary>
    public void SceneChangeReset()
    {
        bool team = false;

        var game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;
        // The opposing team is destroyed through TeamManager, and only this case sets the flag
        // that decides the reload below.
        if (game != null && game.m_OpposingTeam != null)
        {
            TeamManager.mInstance.DestroyOpposingTeam();
            team = true;
        }
        if (game != null && game.gameObject != null)
        {
            // m_GameResult is used without a check, so a TheGame found here must carry a result
            // record.
            game.m_GameResult.setGuildCupAfter();
            GameObject.Destroy(game.gameObject);
        }

        if (team == true)
        {
            TeamManager.mInstance.LoadDefaultPlayerTeam();
        }
    }

    /// <summary>
    /// Static rematch entry: reuses the TheGame already in the scene, re-applies InitTheGame, marks
    /// the rematch, restarts cut scenes from index 0 and returns to FORMATION; the result record is
    /// updated after the scene change is requested.
    /// </summary>
    public static void GoToRematch()
    {
        var game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;

        // 再ゲームのさいは相手側のチームのみ生成し直し
        // 自分側のチームは情報を残してる
        InitTheGame(game);
        GameStateManager.mIsReMatch = true;
        game.m_CutSceneIndex = 0;
        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.FORMATION, true);

        game.m_GameResult.setGuildCupAfter();
    }

    /// <summary>
    /// Clears the match objects and then runs MenuCommon's default return action.
    /// </summary>
    public void GoToTopScene()
    {
        SceneChangeReset();
        MenuCommon.Instance.DefaultOnButtonClickReturn();
    }

    /// <summary>
    /// Career exit; raid goes through GoToCareerRaidScene. After an official league game it goes to
    /// the ranking when there is no next opponent, the league result for a raid league, or the
    /// blank career scene. Outside an official game, a raid league goes to the league result and
    /// anything else uses CareerDataManager's own scene change.
    /// </summary>
    public void GoToCareerScene()
    {
        if (m_type == Type.CAREER_RAID)
        {
            GoToCareerRaidScene();
        }
        else
        {
            SceneChangeReset();
            if (CareerDataManager.Instance.IsPrevCareerLeagueOfficalGame())
            {
                var instance = SceneChanger.Instance;
                var careerManager = CareerDataManager.Instance;
                if (careerManager.mNextMatchUser == null)
                {
                    CareerDataManager.Instance.mIsResultRanking = true;
                    SceneChanger.Instance.SceneChange(SceneChanger.SceneName.LEAGUE_RANKING);
                }
                else if (careerManager.IsLeagueRaid())
                {
                    instance.SceneChange(SceneChanger.SceneName.LEAGUE_RESULT);
                }
                else
                {
                    SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER_BLANK);
                }
            }
            else if (CareerDataManager.Instance.IsLeagueRaid())
            {
                SceneChanger.Instance.SceneChange(SceneChanger.SceneName.LEAGUE_RESULT);
            }
            else
            {
                CareerDataManager.Instance.GotoCareerScene();
            }
        }
    }

    public void GoToCareerRaidScene()
    {
        SceneChangeReset();
        CareerDataManager.Instance.GotoCareerScene();
    }

    public void GoToCupScene()
    {
        SceneChangeReset();
        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CUP);
    }

    /// <summary>
    /// Same uniform reset as GoToGuildCup, but the scene is always the guild cup user menu and is
    /// requested before mFinishMatch is set.
    /// </summary>
    public void GoToGuildEventScene()
    {
        // フィールド人数判定が1度だけtrueになってしまう不具合を防ぐためにギルド戦用ユニフォームフラグをリセットする
        SceneChangeReset();
        GameStateManager.mPossessionItems.ClearGuildUniform();
        TeamManager.mInstance.mPlayerTeam.mIsUseGuildUniform = false;
        StartCoroutine(TeamManager.mInstance.UpdateTeamUniform());

        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.UNION_CUP_USER_MENU);
        // ギルドカップ終了したら currentskipを設定する
        if (m_menuType == MenuType.Result)
        {
            UnionCupDataManager.mFinishMatch = true;
        }
    }

    public void GoToFriendlyMatchScene()
    {
        SceneChangeReset();
        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.FRIENDLY_MATCH);
    }

    public void GoToArenaTopScene()
    {
        SceneChangeReset();
        Arena.ArenaUtility.SceneChangeArenaLeague();
    }

    /// <summary>
    /// Guild exit: clears the guild uniform from possession items and the player team and refreshes
    /// the uniform, marks the match finished in result mode, then picks the scene from the
    /// messenger. UNION when the schedule has no cup day, the cup top menu during an interval,
    /// otherwise the user menu; without a messenger the user menu is used.
    /// </summary>
    public void GoToGuildCup()
    {
        SceneChangeReset();
        GameStateManager.mPossessionItems.ClearGuildUniform();
        TeamManager.mInstance.mPlayerTeam.mIsUseGuildUniform = false;
        StartCoroutine(TeamManager.mInstance.UpdateTeamUniform());
        //ギルドカップ終了したら currentskipを設定する
        if (m_menuType == MenuType.Result)
        {
            UnionCupDataManager.mFinishMatch = true;
        }

        var scene = SceneChanger.SceneName.UNION_CUP_USER_MENU;

        var unionCupManager = UnionCupDataManager.GetInstance();
        UnionCup.Messanger messanger;

        // メッセンジャ nullなら成り行き
        if ((messanger = unionCupManager.mMessanger) != null)
        {
            // A null schedule id is passed as 0.
            var guild_cup_schedule_id = messanger.mCurrentGuildCupScheduleId ?? 0;
            if (messanger.GetGuildCupDay(guild_cup_schedule_id) == (int)GuildCupSchedulesData.DAY.NONE)
            {
                scene = SceneChanger.SceneName.UNION;
            }
            else if (messanger.GetGuildCupInterval(guild_cup_schedule_id))
            {
                scene = SceneChanger.SceneName.UNION_CUP_TOP_MENU;
            }
        }

        SceneChanger.Instance.SceneChange(scene);
    }

    /// <summary>
    /// Static so GoToRematch can reuse it. Sets the match type from the game mode, with raid and
    /// regulation cups getting their own types, then the stadium from the player's club level, an
    /// optional debug override, and clears mIsYaocho and m_Is2ndHalf. A null game is ignored; Top
    /// and ClubInformation leave the match type unchanged.
    /// </summary>
    public static void InitTheGame(TheGame game)
    {
        if (game == null)
            return;
        // 試合タイプ
        switch (GameStateManager.mGameMode)
        {
            case GameStateManager.GameMode.Top:
            case GameStateManager.GameMode.ClubInformation:
                break;
            case GameStateManager.GameMode.Career:
                game.m_MatchType = TheGame.MatchType.CareerMatch;
                switch (GameStateManager.mIsCareerMatchType)
                {
                    case GameStateManager.CareerMatchType.Official:
                        break;
                    case GameStateManager.CareerMatchType.Friend:
                        break;
                    case GameStateManager.CareerMatchType.Raid:
                        game.m_MatchType = TheGame.MatchType.CareerRaidMatch;
                        break;

                }
                break;
            case GameStateManager.GameMode.Cup:
                {
                    // World, challenge and unknown categories share the representation match type;
                    // only regulation cups differ.
                    switch (GameStateManager.mCurrentCupData.mCupCategory)
                    {
                        case CUP_CATEGORY.WORLD:
                            game.m_MatchType = TheGame.MatchType.RepresentationGame;
                            break;
                        case CUP_CATEGORY.CHALLENGE:
                            game.m_MatchType = TheGame.MatchType.RepresentationGame;
                            break;
                        case CUP_CATEGORY.REGULATION:
                            game.m_MatchType = TheGame.MatchType.RegulationRepresentationGame;
                            break;
                        default:
                            game.m_MatchType = TheGame.MatchType.RepresentationGame;
                            break;
                    }
                }
                break;
            case GameStateManager.GameMode.Guild:
                game.m_MatchType = TheGame.MatchType.GuildMatch;
                break;
            case GameStateManager.GameMode.FriendlyMatch:
                game.m_MatchType = TheGame.MatchType.FriendlyMatch;
                break;
            case GameStateManager.GameMode.Arena:
                game.m_MatchType = TheGame.MatchType.ArenaMatch;
                break;
        }
        // スタジアムId
        var levelData = ClubLevelDataManager.Get(GameStateManager.mUserData.mValue.level);
        game.m_StadiumID = levelData.stadium_type;
        // When the debug menu setting is enabled its stadium id replaces the club level's.
        if (DebugMenu.IsDebugEnable(DebugMenu.ParamName.DebugStadiumID))
        {
            game.m_StadiumID = DebugMenu.carrer_stadium_id;
        }
        game.mIsYaocho = false;
        game.m_Is2ndHalf = false;
    }

    /// <summary>
    /// Creates the career opponent team and records its emblem id. For an NPC opponent with club
    /// status data, each footballer's abilities are rebuilt as its unlevelled base plus a
    /// correction before the team is instantiated, and the team keeps a link to its NPC source.
    /// User opponents are instantiated as they are.
    /// </summary>
    void createCareerOpponentTeam()
    {
        CareerDataManager careerManager = CareerDataManager.Instance;
        // The domain id is 0 for career opponents, whereas cup, guild, friendly and arena use the
        // opponent's division.
        m_OpponentEmblemID = careerManager.mEmblemNo;
        m_OpponentDomainID = 0;
        OpponentData opponentData = careerManager.mOpponentData;

        if (careerManager.mOpponentType == UserNPC_Flag.NPC)
        {
            NpcClubData data = NpcClubDataManager.Get(opponentData.user.user_id);
            if (opponentData != null)
            {
                if (isTutorialCareerMode())
                {
                    var nationalityId = GameStateManager.mUserData.mValue.nationality_id.Value;
                    TeamManager.InstantiateNPCTeam(data, opponentData.user_team.formation_id, nationalityId);
                }
                else
                {
                    var npcClubStatus = careerManager.GetNpcClubStatus();

                    if (npcClubStatus != null)
                    {
                        // Inputs to the correction: club power, the ten field footballer ids in
                        // slot order, the keeper id, the skill levels and the team power.
                        NpcParamCorrection.NpcParamCorrectionData npcData = new NpcParamCorrection.NpcParamCorrectionData();
                        npcData.ClubPower = npcClubStatus.club_power;
                        // The slot order of this array is the index used later for
                        // FieldPlayerParam: the footballer in slot 3 uses
                        // fieldPlayerCorrection[2].
                        int[] id = {(int)careerManager.mOpponentData.user_team.user_footballer_id1.Value,
                                    (int)careerManager.mOpponentData.user_team.user_footballer_id2.Value,
                                    (int)careerManager.mOpponentData.user_team.user_footballer_id3.Value,
                                    (int)careerManager.mOpponentData.user_team.user_footballer_id4.Value,
                                    (int)careerManager.mOpponentData.user_team.user_footballer_id5.Value,
                                    (int)careerManager.mOpponentData.user_team.user_footballer_id6.Value,
                                    (int)careerManager.mOpponentData.user_team.user_footballer_id7.Value,
                                    (int)careerManager.mOpponentData.user_team.user_footballer_id8.Value,
                                    (int)careerManager.mOpponentData.user_team.user_footballer_id9.Value,
                                    (int)careerManager.mOpponentData.user_team.user_footballer_id10.Value};
                        int iSumTotal = 0;
                        // Team power is the sum of GetTotal over every opponent footballer, keeper
                        // included: eleven footballers with totals of 60 each give 660.
                        for( int iCtr = 0 ; iCtr < careerManager.mOpponentData.user_footballers.Length ; ++iCtr ){
                            iSumTotal += careerManager.mOpponentData.user_footballers[iCtr].GetTotal();
                        }
                        npcData.TeamPower = iSumTotal;
                        npcData.FootballerID = id;
                        npcData.FootballerIDKeeper = (int)careerManager.mOpponentData.user_team.user_footballer_id_keeper.Value;
                        npcData.Skill1Level = npcClubStatus.skill1_level;
                        npcData.Skill2Level = npcClubStatus.skill2_level;
                        npcData.Skill3Level = npcClubStatus.skill3_level;
                        npcData.SetplaySkillLevel = npcClubStatus.setplay_skill_level;

                        // パラメータの補正値を計算する
                        NpcParamCorrection correction = new NpcParamCorrection();
                        // Fills FieldPlayerParam and GoalkeeperParam from the correction data, the
                        // formation and the stored seed.
                        correction.SetNpcParamCorrection(ref npcData, careerManager.mOpponentData.user_team.formation_id, careerManager.m_NpcParamCorrectionSeed);

                        // パラメータ補正値を取得
                        NpcParamCorrection.FieldPlayerCorrectionParam[] fieldPlayerCorrection = npcData.FieldPlayerParam;
                        NpcParamCorrection.GoalkeeperCorrectionParam goalKeeperCorrection = npcData.GoalkeeperParam;

                        // フットボーラー単位でスキルレベルと補正値を設定する
                        for (int iCtr = 0; iCtr < careerManager.mOpponentData.user_footballers.Length; ++iCtr)
                        {
                            // スキルレベルの設定
                            careerManager.mOpponentData.user_footballers[iCtr].SetNpcSkillLevel(npcData);

                            // スキルアビリティに補正値を加える
                            if (careerManager.mOpponentData.user_footballers[iCtr].commonData.position_id == A.FootballerPosition.FB_GOALKEEPER)
                            {
                                // キーパーの場合
                                // フットボーラーの補正値を取得
                                int[] correct = goalKeeperCorrection.Param;

                                // DynamicFootballerDataに加える（すでに最大Lvの補正に用いられているFootballerDataはDb上の固定値に戻っていることの考慮）
                                DynamicFootballerData dynamicData = careerManager.mOpponentData.user_footballers[iCtr].dynamicData;
                                CommonFootballerData commonData = careerManager.mOpponentData.user_footballers[iCtr].commonData;
                                if (dynamicData != null && commonData != null)
                                {
                                    // Each ability is assigned as base plus correction rather than
                                    // added to its current value, so running this again does not
                                    // stack corrections. The keeper uses the first six entries of
                                    // its correction array.
                                    dynamicData.toughness = commonData.UnlevelAbilityToughness + correct[0];
                                    dynamicData.saving = commonData.UnlevelAbilitySaving + correct[1];
                                    dynamicData.jump = commonData.UnlevelAbilityJump + correct[2];
                                    dynamicData.positioning = commonData.UnlevelAbilityPositioning + correct[3];
                                    dynamicData.reaction = commonData.UnlevelAbilityReaction + correct[4];
                                    dynamicData.coarching = commonData.UnlevelAbilityCoaching + correct[5];
                                }
                            }
                            else
                            {
                                // フィールドプレイヤーの場合
                                for (int iCtr2 = 0; iCtr2 < 10; ++iCtr2)
                                {
                                    // Field players are matched to their slot by footballer id;
                                    // one found in none of the ten slots keeps its abilities and
                                    // only gets the skill level set above.
                                    if (id[iCtr2] == careerManager.mOpponentData.user_footballers[iCtr].footballer_id)
                                    {
                                        // フットボーラーの補正値を取得
                                        int[] correct = fieldPlayerCorrection[iCtr2].Param;

                                        // DynamicFootballerDataに加える（すでに最大Lvの補正に用いられているFootballerDataはDb上の固定値に戻っていることの考慮）
                                        DynamicFootballerData dynamicData = careerManager.mOpponentData.user_footballers[iCtr].dynamicData;
                                        CommonFootballerData commonData = careerManager.mOpponentData.user_footballers[iCtr].commonData;
                                        if (dynamicData != null && commonData != null)
                                        {
                                            // Twelve entries in a fixed order from finish to
                                            // stamina; the slot's array must hold at least twelve.
                                            dynamicData.finish = commonData.UnlevelAbilityFinish + correct[0];
                                            dynamicData.heading = commonData.UnlevelAbilityHeading + correct[1];
                                            dynamicData.control = commonData.UnlevelAbilityControl + correct[2];
                                            dynamicData.assist = commonData.UnlevelAbilityAssist + correct[3];
                                            dynamicData.vision = commonData.UnlevelAbilityVision + correct[4];
                                            dynamicData.defense = commonData.UnlevelAbilityDeffense + correct[5];
                                            dynamicData.tackle = commonData.UnlevelAbilityTackle + correct[6];
                                            dynamicData.kick_power = commonData.UnlevelAbilityKickPower + correct[7];
                                            dynamicData.kick_accuracy = commonData.UnlevelAbilityKickAccuracy + correct[8];
                                            dynamicData.speed = commonData.UnlevelAbilitySpeed + correct[9];
                                            dynamicData.toughness = commonData.UnlevelAbilityToughness + correct[10];
                                            dynamicData.stamina = commonData.UnlevelAbilityStamina + correct[11];
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Instantiated after the corrections, so the team is built from the adjusted
                    // values; the NPC source is attached only when instantiation returns a team.
                    Team opponentTeam = TeamManager.InstantiateOpposingTeam(careerManager.mOpponentData, careerManager.mOpponentType);
                    if( opponentTeam != null ){
                        opponentTeam.mNpcTeamSource = careerManager.mNpcOpponent;
                    }
                }
            }
        }
        else
        {
            TeamManager.InstantiateOpposingTeam(careerManager.mOpponentData, careerManager.mOpponentType);
        }
    }

    /// <summary>
    /// Cup opponent: records emblem and division ids, with emblem_item_id required to have a value.
    /// When the cup names an NPC opponent an NPC team is built with its own formation; otherwise
    /// the user team is built from the opponent data.
    /// </summary>
    void createCupOpponentTeam()
    {
        m_OpponentEmblemID = GameStateManager.mCurrentCupData.opponentData.user.emblem_item_id.Value;
        m_OpponentDomainID = GameStateManager.mCurrentCupData.opponentData.user.division_id;
        NpcClubData npcClubData = GameStateManager.mCurrentCupData.mNpcOpponent;
        if (npcClubData != null)
        {
            var nationalityId = GameStateManager.mUserData.mValue.nationality_id.Value;
            // The NPC team takes the local player's nationality, which must have a value.
            TeamManager.InstantiateNPCTeam(npcClubData, npcClubData.formation_id, nationalityId);
        }
        else
        {
            TeamManager.InstantiateOpposingTeam(GameStateManager.mCurrentCupData.opponentData, UserNPC_Flag.User);
        }
    }

    /// <summary>
    /// Guild opponent: converts the loaded opponent into OpponentData and instantiates it. Guild
    /// uniforms are turned on when both opponent uniform lists are stored, which
    /// callbackMessageGetGuildCupHelpers does earlier in the same start flow.
    /// </summary>
    void createGuildOpponentTeam()
    {
        m_OpponentEmblemID = UnionCupDataManager.mOpponent.other_user.emblem_item_id;
        m_OpponentDomainID = UnionCupDataManager.mOpponent.other_user.division_id;
        OpponentData opponentData = new OpponentData(UnionCupDataManager.mOpponent.other_user.GetConvertUserData(),
                                                        UnionCupDataManager.mOpponent.user_team,
                                                        UnionCupDataManager.mOpponent.user_footballers);
        Team opponentTeam = TeamManager.InstantiateOpposingTeam(opponentData, UserNPC_Flag.User);
        if (UnionCupDataManager.mOpponentFieldGuildUniformItems != null && UnionCupDataManager.mOpponentKeeperGuildUniformItems != null)
        {
            opponentTeam.mIsUseGuildUniform = true;
        }
    }

    void createFriendlyMatchOpponentTeam()
    {
        m_OpponentEmblemID = MatchSceneData.GetInstance().m_FriendlyMatchOpponentData.user.emblem_item_id.Value;
        m_OpponentDomainID = MatchSceneData.GetInstance().m_FriendlyMatchOpponentData.user.division_id;
        TeamManager.InstantiateOpposingTeam(MatchSceneData.GetInstance().m_FriendlyMatchOpponentData, UserNPC_Flag.User);
    }

    /// <summary>
    /// Arena opponent: an NPC team is recognised from the first footballer's type, and an empty or
    /// null list counts as a user team.
    /// </summary>
    void createArenaOpponentTeam()
    {
        Opponent op = Arena.ArenaDataManager.Instance.mOpponent;
        m_OpponentEmblemID = op.other_user.emblem_item_id;
        m_OpponentDomainID = op.other_user.division_id;

        bool isNpc = false;
        List<OwnedFootballerData> footballer_data = Arena.ArenaDataManager.Instance.mOpponent.user_footballers;
        if (footballer_data != null && footballer_data.Count > 0)
        {
            isNpc = footballer_data[0].footballer_type == OwnedFootballerType.Npc;
        }

        OpponentData opponent;
        if (isNpc)
        {
            // NPC footballers are passed as a dictionary keyed by id, which throws on duplicate
            // ids; user footballers are passed as the list.
            opponent = new OpponentData(op.other_user.GetConvertUserData(), op.user_team, op.user_footballers.ToDictionary(data => data.id));
        }
        else
        {
            opponent = new OpponentData(op.other_user.GetConvertUserData(), op.user_team, op.user_footballers);
        }

        TeamManager.InstantiateOpposingTeam(opponent, UserNPC_Flag.User);
    }

    /// <summary>
    /// Requests helper players before a cup or friendly match, clearing stored helpers first. With
    /// no cup type, or the type for other-user details, it goes straight to GO_TO_NEXT. Otherwise
    /// it sends MessageGetCupHelpers and waits.
    /// </summary>
    void getCupFriend()
    {
        GameStateManager.mCurrentCupData.mHelpers = null;
        CupResult cupResult = GameStateManager.mCurrentCupData.mCupResult;
        if (cupResult.cup_type == null)
        {
            m_readyState = ReadyState.GO_TO_NEXT;
            return;
        }

        // キャリア用(OTHER_USER)とカップ用(CUP)のフットボーラー詳細があるのでCUP_TYPEの情報を参照する
        if (cupResult.cup_type.Value != (int)CUP_TYPE.CUP_TYPE_OTHER_USER)
        {
            string transacitionKey = string.Empty;
            if (GameStateManager.mGameMode == GameStateManager.GameMode.FriendlyMatch)
            {
                // フレンドリーでは受け取るヘルパータイプをバトルフォトにする
                cupResult.cup_type = (int)CUP_TYPE.CUP_TYPE_BATTLE_PHOTO;
                // Friendly mode also rewrites the cup type to the battle photo type just above and
                // sends this fixed key in place of the cup's transaction key.
                transacitionKey = "dummy_key";
            }
            else
            {
                transacitionKey = GameStateManager.mCurrentCupData.mTransactionKey;
            }

            // The reply arrives in callbackMessageGetCupHelpers, which moves the state on; until
            // then Update idles in WAIT_NETWORK_MESSAGE.
            new Network.MessageGetCupHelpers(callbackMessageGetCupHelpers, cupResult.cup_type.Value, cupResult.target_schedule_value, cupResult.target_phase_id, null,transacitionKey).Send();
            m_readyState = ReadyState.WAIT_NETWORK_MESSAGE;
        }
        else
        {
            m_readyState = ReadyState.GO_TO_NEXT;
        }
    }

    /// <summary>
    /// Success stores the helpers and continues to GO_TO_NEXT. A missing cup schedule shows a
    /// dialog whose close returns to the cup scene and leaves the state waiting; any other failure
    /// returns to IDLE.
    /// </summary>
    bool callbackMessageGetCupHelpers(Network.Message message)
    {
        Network.MessageGetCupHelpers msg = (Network.MessageGetCupHelpers)message;
        if (msg.IsSuccess() == true)
        {
            GameStateManager.mCurrentCupData.mHelpers = msg.mHelpers;
            m_readyState = ReadyState.GO_TO_NEXT;
            return true;
        }

        Network.StatusCode hoge = msg.statusCode;
        if (hoge == Network.StatusCode.CUP_SCHEDULE_NOT_FOUND)
        {
            DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_CUPMENU_D_06"), BaseDialog.ButtonType.OkClose
                , (Dialog dialog, int result) =>
                {
                    GoToCupScene();
                    return;
                }
                , true, null, false
            );
            return true;
        }
        m_readyState = ReadyState.IDLE;
        return false;
    }

    bool callbackMessageGetUserCupHelperSetting(Network.MessageBase message)
    {
        Network.MessageGetUserCupHelperSetting msg = (Network.MessageGetUserCupHelperSetting)message;
        if (msg.IsSuccess() == true)
        {
            GameStateManager.mCurrentCupData.mHelpers = null;
            int[] selectedUser = { msg.mCupHelperUserId1, msg.mCupHelperUserId2, msg.mCupHelperUserId3, msg.mCupHelperUserId4, msg.mCupHelperUserId5 };

            for (int i = 0; i < selectedUser.Length; i++)
            {
                if (msg.mHelpers != null)
                {
                    for (int j = 0; j < msg.mHelpers.Count; j++)
                    {
                        if (selectedUser[i] == msg.mHelpers[j].other_user.user_id)
                        {

                            if (GameStateManager.mCurrentCupData.mHelpers == null)
                            {
                                GameStateManager.mCurrentCupData.mHelpers = new List<CupHelper>();
                            }
                            GameStateManager.mCurrentCupData.mHelpers.Add(msg.mHelpers[j]);
                        }
                    }
                }
            }
            m_readyState = ReadyState.GO_TO_NEXT;
            return true;
        }
        m_readyState = ReadyState.IDLE;
        return false;
    }

    /// <summary>
    /// Guild version of the helper request. With no active cup day it shows the not-open dialog,
    /// whose OK returns to the stored origin scene, and sets IDLE. Otherwise it clears stored
    /// helpers and requests guild helpers for the current day with the guild transaction key,
    /// waiting in WAIT_NETWORK_MESSAGE.
    /// </summary>
    void getGuildCupFriend()
    {
        int day = UnionCupDataManager.GetInstance().GetGuildCupDay();
        if (day == (int)GuildCupSchedulesData.DAY.NONE)
        {
            DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_ERROR_97"), BaseDialog.ButtonType.Ok
                                                    , (Dialog dialog, int result)
                                                    =>
                                                    {
                                                        SceneChanger.Instance.SceneChange(UnionCupDataManager.mUnionCupTopMenuFromScene);
                                                        return;
                                                    }
                , true, null, false
             );
            m_readyState = ReadyState.IDLE;
        }
        else
        {
            GameStateManager.mCurrentCupData.mHelpers = null;
            new Network.MessageGetGuildCupHelpers(callbackMessageGetGuildCupHelpers,
                                                    UnionCupDataManager.mGuildCupDay,
                                                    null,
                                                    UnionCupDataManager.mTransactionKey).Send();
            m_readyState = ReadyState.WAIT_NETWORK_MESSAGE;
        }
    }

    /// <summary>
    /// Success converts each guild helper into a CupHelper, stores both teams' guild uniform items,
    /// adds the player's items to possession items, turns on the player team's guild uniform only
    /// when both field and keeper items are present, refreshes the uniform and continues to
    /// GO_TO_NEXT. Failure returns to IDLE.
    /// </summary>
    bool callbackMessageGetGuildCupHelpers(Network.MessageBase message)
    {
        Network.MessageGetGuildCupHelpers msg = (Network.MessageGetGuildCupHelpers)message;
        if (msg.IsSuccess() == true)
        {
            // The list is replaced, not appended to, so helpers from an earlier request do not
            // remain.
            GameStateManager.mCurrentCupData.mHelpers = new List<CupHelper>();
            foreach (var helper in msg.mHelpers)
            {
                CupHelper cupHelper = new CupHelper();
                cupHelper.other_user = helper.other_user;
                cupHelper.user_footballer = helper.user_footballer;
                GameStateManager.mCurrentCupData.mHelpers.Add(cupHelper);
            }
            // 相手のギルドユニフォーム情報を保存
            UnionCupDataManager.mOpponentFieldGuildUniformItems = msg.mOpponentFieldGuildUniformItems;
            UnionCupDataManager.mOpponentKeeperGuildUniformItems = msg.mOpponentKeeperGuildUniformItems;

            // 選出ユーザーのギルドユニフォーム情報を保存
            UnionCupDataManager.mFieldGuildUniformItems = msg.mFieldGuildUniformItems;
            UnionCupDataManager.mKeeperGuildUniformItems = msg.mKeeperGuildUniformItems;
            GameStateManager.mPossessionItems.UpdateGuildUniform(UnionCupDataManager.mFieldGuildUniformItems);
            GameStateManager.mPossessionItems.UpdateGuildUniform(UnionCupDataManager.mKeeperGuildUniformItems);
            if (UnionCupDataManager.mFieldGuildUniformItems != null && UnionCupDataManager.mKeeperGuildUniformItems != null)
            {
                TeamManager.mInstance.mPlayerTeam.mIsUseGuildUniform = true;
            }
            StartCoroutine(TeamManager.mInstance.UpdateTeamUniform());

            m_readyState = ReadyState.GO_TO_NEXT;
            return true;
        }
        m_readyState = ReadyState.IDLE;
        return false;
    }

    /// <summary>
    /// Exposes the match type chosen by the last init.
    /// </summary>
    public MatchScene.Type GetMatchType()
    {
        return m_type;
    }

    void levelUpProc()
    {
        UserData prevData = GameStateManager.mTutorialUserDataPrev;
        if (prevData == null)
            return;

        var playerFootballer = GameStateManager.mOwnedFootballerData.mValue;
        var opponentFootballer = MatchSceneData.GetInstance().mUser_footballers;
        bool existLevelUp = false;

        LevelUpReportList report = new LevelUpReportList();
        existLevelUp |= report.AutoAddClubLevelUp(prevData, MatchSceneData.GetInstance().mNewUserData);
        existLevelUp |= report.AutoAddFootballerLevelUp(playerFootballer, opponentFootballer);
        report.SetTitle(TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_02"));
        report.StartReport(() =>
        {
            GoToCareerScene();
        });

        // レベルアップ状態異常を登録する
        foreach (long id in opponentFootballer.Keys)
        {
            GameStateManager.OverwriteOwnedFootballerData(opponentFootballer[id]);
        }
    }

    #region VSアニメーション
    /// <summary>
    /// Its result is passed to readyVsAnimation from OnEnable and from init before a match, and
    /// decides whether the arena VS effect is prepared.
    /// </summary>
    private bool isVsAnimationPlayable(GameStateManager.GameMode gameMode)
    {
        return false;
    }

    //再生可能のアニメーションかどうかを切り替える
    private void readyVsAnimation(bool enable)
    {
        // Once the effect is PLAYING or FINISH the state is kept, so a later init or OnEnable
        // cannot restart it. Enabling sets READY and swaps the static VS image for the effect
        // object; disabling sets NONE and shows the static image.
        if (m_vsAnimState == VSAnimationState.FINISH || m_vsAnimState == VSAnimationState.PLAYING)
        {
            return;
        }

        m_vsAnimState = enable ? VSAnimationState.READY : VSAnimationState.NONE;
        e_VSImageObj.SetActive(!enable);
        e_VsEffectArena.gameObject.SetActive(enable);
    }
    //VSモーションを開始する
    private void startVsAnimation()
    {
        //アニメーションが準備中でなければなにもしない
        if (m_vsAnimState != VSAnimationState.READY)
        {
            return;
        }
        // Only a READY effect starts; it turns on the animator's start flag and registers the
        // start and finish callbacks on the controller.
        m_vsAnimState = VSAnimationState.START;
        e_VsEffectArena.gameObject.SetActive(true);     //対戦開始VSアニメーション
        e_VsEffectArena.SetBool("startAnim", true);     //対戦開始VSアニメーションフラグ

        e_VsEffectArenaContoller
            .SetOnAnimationStartCalback(onStartVsAnimationCallback)
            .SetOnAnimationFinishCalback(onFinishVsAnimationCallback);
    }
    //開始時コールバック
    private void onStartVsAnimationCallback()
    {
        // Takes the global button lock when the effect starts, and the finish callback releases
        // it; GO_TO_NEXT also waits while the state is PLAYING.
        m_vsAnimState = VSAnimationState.PLAYING;
        ButtonExclusiveControl.GetInstance().Lock(ButtonExclusiveControl.Layer.Global);
    }
    //終了コールバック
    private void onFinishVsAnimationCallback()
    {
        m_vsAnimState = VSAnimationState.FINISH;
        ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
    }
    #endregion

    /// <summary>
    /// Shared pattern of the four display groups: toggles the root and each listed object, skipping
    /// entries that are null or destroyed, since UnityEngine.Object converts to false for both.
    /// </summary>
    private void setCommonDisplay(bool flag)
    {
        eCommons.SetActive(flag);
        foreach (GameObject o in eCommonsDisplayObjects)
        {
            if (o)
            {
                o.SetActive(flag);
            }
        }
    }
    private void setMatchDisplay(bool flag)
    {
        eMatch.SetActive(flag);
        foreach (GameObject o in eMatchDisplayObjects)
        {
            if (o)
            {
                o.SetActive(flag);
            }
        }
    }
    private void setResultDisplay(bool flag)
    {
        eResult.SetActive(flag);
        foreach (GameObject o in eResultDisplayObjects)
        {
            if (o)
            {
                o.SetActive(flag);
            }
        }
    }
    private void setStatsDisplay(bool flag)
    {
        eStats.SetActive(flag);
        foreach (GameObject o in eStatsDisplayObjects)
        {
            if (o)
            {
                o.SetActive(flag);
            }
        }
    }
}
