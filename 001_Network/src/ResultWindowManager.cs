/*
 * Drives the post-match result panel. Each time the panel is enabled, it reads the scores and goal
 * lists from the scene's TheGame object, shows the win, lose or draw banner and fills one goal row
 * per index for each side. It then sets the buttons for the current game mode and starts the
 * level-up report, the campaign dialog, or neither. The button handlers either switch MatchScene
 * windows or send network requests, and the replies return through CallbackMessage. OnEnable
 * captures mTransactionKey and mLeagueId, which later requests reuse. bGoStatus is set when the
 * stats window is opened and cleared by Next, so a panel re-enabled after viewing stats skips the
 * level-up report and the guild evaluate window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class ResultWindowManager : MonoBehaviour
{
    public Text ePlayerPoint;
    public Text eOpponentPoint;

    public MatchScene eMatch;

    /// <summary>
    /// Root of the player's goal rows; each row's children are looked up by index as "NameText{i}",
    /// "TimeText{i}" and "Rare{i}".
    /// </summary>
    public GameObject ePlayerPointPanael;
    public GameObject eOpponentPointPanel;

    public GameObject eWinObj;
    public GameObject eLoseObj;
    public GameObject eDrawObj;
    
    public GameObject eStats;
    
    public GameObject eFriend;
    /// <summary>
    /// Its mLocked flag is set in OnEnable from whether the opponent is a user team, after the
    /// game-mode rules may have turned it off.
    /// </summary>
    public LockButton e_LockFriendButton;
    
    public GameObject eNext;
    public GameObject eRematch;
    /// <summary>
    /// Locked in OnEnable when the game-mode rules disable rematch, for example after a Raid win.
    /// </summary>
    public LockButton e_LockRematchButton;
    
    public GameObject eScoreEvaluate;
    public UnionScoreResultWindow e_UnionScoreWindow;
    public GuildScoreEvaluate e_GuildScoreEvaluate;

    public GameObject eTutorialCursorLo;
    public GameObject e_TutorialNextTap;
    public GameObject e_TutorialStatsFocus;
    public GameObject e_TutorialStatsTap;

    /// <summary>
    /// Assigned only in Career mode by configrationSettingOfGameMode, and sent with the complete
    /// and rematch requests; it is never reset, so in other modes it keeps its initial 0 or an
    /// earlier value.
    /// </summary>
    public int mLeagueId = 0;
    /// <summary>
    /// Copied from TheGame in every OnEnable and sent with the complete and rematch requests; a
    /// successful rematch reply stores a new key on TheGame, not here.
    /// </summary>
    public string mTransactionKey;

    /// <summary>
    /// Item id the rematch flow looks for in the user's item stack and opens in the item shop.
    /// </summary>
    private static readonly int REVENGE_TICKET_ID = 31;

    public ScrollRect eScrollRect;
    public RectTransform eRectTransformArea;
    public GameObject e_ScrollBar;

    /// <summary>
    /// Cleared in each OnEnable; while true, PushFriendButton returns before proposing.
    /// </summary>
    private bool bFriendLock;
    /// <summary>
    /// Cleared in each OnEnable; while true, PushRematchButton returns early and OnEnable shows the
    /// rematch lock icon.
    /// </summary>
    private bool bRematchLock;
    /// <summary>
    /// Not reset in OnEnable, so the value set by PushStatsButton survives the panel being disabled
    /// and re-enabled.
    /// </summary>
    private bool bGoStatus;

    /// <summary>
    /// Unity calls Start once, after the first OnEnable, so the button labels are set only on first
    /// activation.
    /// </summary>
    void Start()
    {
        eStats.transform.Find("BthText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_83");
        eFriend.transform.Find("BthText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_93");
        eNext.transform.Find("BthText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_98");
        eRematch.transform.Find("BthText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_90");
        eScoreEvaluate.transform.Find("BthText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_111");
        
        //別画面から帰ってくる対応
        StartCoroutine(CutScene.HideAllPlayers());
    }

    void Update()
    {

    }

    /// <summary>
    /// Writes one goal row; empty strings clear the row when that side has no scorer at this index,
    /// and a null panel is skipped.
    /// </summary>
    void setPlayerPointPanel(ref GameObject playerPointPanel, string playerName, string playerScoredTime, int index)
    {
        if (playerPointPanel != null)
        {
            playerPointPanel.transform.Find("NameText" + index).gameObject.GetComponent<Text>().text = playerName; ;
            playerPointPanel.transform.Find("TimeText" + index).gameObject.GetComponent<Text>().text = playerScoredTime;
        }
    }

    /// <summary>
    /// The rarity icon is shown only when a scorer object exists and SetRarityShortImage accepts
    /// its mRarityType; otherwise the row's icon is hidden.
    /// </summary>
    void setRarity(ref GameObject scoredPlayer, ref GameObject playerPointPanel, int index)
    {
        if (scoredPlayer != null && playerPointPanel != null)
        {
            int rarity = scoredPlayer.GetComponent<Player>().mRarityType;
            bool result = GameCommonManager.SetRarityShortImage(playerPointPanel.transform.Find("Rare" + index).gameObject, rarity);
            if (result == true)
            {
                playerPointPanel.transform.Find("Rare" + index).gameObject.SetActive(true);
            }
            else
            {
                playerPointPanel.transform.Find("Rare" + index).gameObject.SetActive(false);
            }
        }
        else if (playerPointPanel != null)
        {
            playerPointPanel.transform.Find("Rare" + index).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Fills goal rows 0..maxPoint-1 for both teams and sizes the scroll area to the longer scorer
    /// list. The HomeTeamFinishPatterns/HomeScoredTime arrays give the player's scorer ids and times, and AwayTeamFinishPatterns/AwayScoredTime give the
    /// opponent's, matched by index.
    /// </summary>
    void setScrollingArea(int maxPoint, int blankPos)
    {
        // Looked up by type on every call; the code assumes one TheGame exists in the scene.
        TheGame game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;

        int bp = blankPos;
        int playerGoalNum = 0;
        int opponentGoalNum = 0;

        for (int i = 0; i < maxPoint; i++)
        {
            string playerName = string.Empty;
            string oponnentName = string.Empty;
            string playerScoredTime = string.Empty;
            string oponnentScoredTime = string.Empty;

            // A null result means no player scored at this index, so the name and time stay empty
            // and the row is blanked.
            Player playerPlayerData = game.m_PlayerTeam.SearchPlayerData(game.m_GameResult.HomeTeamFinishPatterns[i]);
            if (playerPlayerData != null)
            {
                // A user-given footballer name takes priority over the catalogue name for the
                // player's own team.
                if (playerPlayerData.mUserFootballerName != null)
                {
                    playerName = playerPlayerData.mUserFootballerName;
                }
                else
                {
                    playerName = playerPlayerData.mName;
                }
                //チーム名が変わることも考慮して、プレイした年度を混ぜることにしました。
                playerName = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), playerName, playerPlayerData.mPlayingYear); ;
                // The HomeScoredTime and AwayScoredTime arrays are read at index i without a length check. They must be
                // at least maxPoint long.
                playerScoredTime = string.Format(TextDataManager.Change("MSG_MATICH_RESULT_T_GOAL_TIME_01"), game.m_GameResult.HomeScoredTime[i].ToString());
                // Counts only indexes with a resolved scorer; the larger of the two counts sizes
                // the scroll area below.
                playerGoalNum++;
            }

            Player opponentPlayerData = game.m_OpposingTeam.SearchPlayerData(game.m_GameResult.AwayTeamFinishPatterns[i]);
            // The opponent's custom footballer name is used only when the opposing team comes from
            // a user whose language_id equals the local user's; otherwise the catalogue name is
            // shown.
            if (opponentPlayerData != null)
            {
                // ユーザー名をアサイン
                if (opponentPlayerData.mUserFootballerName != null
                    && game.m_OpposingTeam.mTeamSource != null
                    && game.m_OpposingTeam.mTeamSource.user != null
                    && game.m_OpposingTeam.mTeamSource.user.language_id == GameStateManager.mUserData.mValue.language_id)
                {
                    oponnentName = opponentPlayerData.mUserFootballerName;
                }
                else
                {
                    oponnentName = opponentPlayerData.mName;
                }
                //チーム名が変わることも考慮して、プレイした年度を混ぜることにしました。
                oponnentName = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), oponnentName, opponentPlayerData.mPlayingYear); ;
                oponnentScoredTime = string.Format(TextDataManager.Change("MSG_MATICH_RESULT_T_GOAL_TIME_01"), game.m_GameResult.AwayScoredTime[i].ToString());
                opponentGoalNum++;
            }

            setPlayerPointPanel(ref ePlayerPointPanael, playerName, playerScoredTime, i);
            setPlayerPointPanel(ref eOpponentPointPanel, oponnentName, oponnentScoredTime, i);
            // The scene object is looked up separately from the data because setRarity reads the
            // Player component on it.
            GameObject playerObject = game.m_PlayerTeam.SearchPlayerObject(game.m_GameResult.HomeTeamFinishPatterns[i]);
            setRarity(ref playerObject, ref ePlayerPointPanael, i);
            GameObject opponentObject = game.m_OpposingTeam.SearchPlayerObject(game.m_GameResult.AwayTeamFinishPatterns[i]);
            setRarity(ref opponentObject, ref eOpponentPointPanel, i);

            if (playerName == null && oponnentName == null && bp == maxPoint)
            {
                bp = i;
            }
        }

        // Resets the scroll view to the top each time the rows are refilled.
        eScrollRect.verticalNormalizedPosition = 1;
        // When neither side scored, the previous area size and scrollbar state are left as they
        // were.
        if (playerGoalNum > 0 || opponentGoalNum > 0)
        {
            int maxNum;
            if (playerGoalNum >= opponentGoalNum)
            {
                maxNum = playerGoalNum;
            }
            else
            {
                maxNum = opponentGoalNum;
            }

            int goalNum = maxNum;
            float panelHeight = ePlayerPointPanael.GetComponent<RectTransform>().rect.height;
            // Row height is the panel height divided by (maxPoint - 1), multiplied by the longer
            // scorer count; for example, a 400-unit panel with maxPoint 5 gives 100 per row, so 3
            // goals give an area 300 high.
            float areaHeight = (panelHeight / (maxPoint - 1)) * goalNum;
            Vector2 deltaSize = new Vector2(eRectTransformArea.rect.width, areaHeight);
            eRectTransformArea.sizeDelta = deltaSize;
            // The scrollbar appears only when either side has more than three scorer rows.
            if (playerGoalNum > 3 || opponentGoalNum > 3)
            {
                e_ScrollBar.SetActive(true);
            }
            else
            {
                e_ScrollBar.SetActive(false);
            }
        }
    }

    /// <summary>
    /// ResultWindouwManager::configrationSettingOfGameMode(引数参照．カッコ))\n
    /// ゲームモードによってリザルト画面のボタン諸々を設定します
    /// </summary>    
    /// <param name="isLevelupProcess">レベルアップ演出を有効にするかしないか，こちらは引数で指定します</param>
    /// <param name="isCampaignItems">キャンペーンアイテム獲得ダイアログを表示にするかどうか</param>
    /// <param name="isGuildDropItems">ギルドでのレッドカード獲得ダイアログを表示にするかどうか</param>
    /// <param name="enableRematchButton">リベンジマッチボタンの有効無効</param>
    /// <param name="enableFriendButton">友人申請ボタンの有効無効</param>
    void configrationSettingOfGameMode(ref bool isLevelupProcess, ref bool isCampaignItems, ref bool isGuildDropItems, ref bool enableRematchButton, ref bool enableFriendButton)
    {
        // Game modes without a case leave every button and flag as the caller set them.
        switch (GameStateManager.mGameMode)
        {
            case GameStateManager.GameMode.Career:
                eScoreEvaluate.SetActive(false);
                if (GameStateManager.mIsCareerMatchType == GameStateManager.CareerMatchType.Raid)
                {
                    // Raid matches take their league id from the raid data, while the other career
                    // types use GetLeagueId.
                    mLeagueId = CareerDataManager.Instance.GetLeagueRaidId();
                    eRematch.SetActive(true);
                    eFriend.SetActive(false);

                    // On a Raid loss shown while rematches are allowed, a secretary hint is shown first.
                    // eLoseObj must already be set by OnEnable, which happens before this call.
                    if (!GameStateManager.DisableRematch && eLoseObj.activeSelf)
                    {
                        string str = TextDataManager.Change("MSG_MATCH_RESULT_S_REMATCH_03");
                        callSecretaryDialog(str);
                    }
                    // A Raid win keeps the rematch button visible but locks it through
                    // enableRematchButton.
                    if (eWinObj.activeSelf)
                    {
                        enableRematchButton = false;
                    }
                }
                else if (GameStateManager.mIsCareerMatchType == GameStateManager.CareerMatchType.Friend)
                {
                    // Friend career matches offer a friend request but no rematch.
                    mLeagueId = CareerDataManager.Instance.GetLeagueId();
                    eRematch.SetActive(false);
                    eFriend.SetActive(true);
                }
                else
                {
                    eRematch.SetActive(true);
                    eFriend.SetActive(true);
                    mLeagueId = CareerDataManager.Instance.GetLeagueId();
                }
                break;
            case GameStateManager.GameMode.Cup:
                // Cup results show campaign items; OnEnable reaches that branch only when the
                // level-up report is off.
                isCampaignItems = true;
                eRematch.SetActive(false);
                eScoreEvaluate.SetActive(false);
                eFriend.SetActive(true);
                break;
            case GameStateManager.GameMode.Guild:
                isGuildDropItems = true;
                eRematch.SetActive(false);

                // Only Guild mode shows the score evaluate button, which PushEvaluateButton
                // handles.
                eScoreEvaluate.SetActive(true);

                eFriend.SetActive(true);
                // フレンド申請フラグがすでに立っている場合
                if ((UnionCupDataManager.mOpponent != null) && (UnionCupDataManager.mOpponent.other_user != null)
                    && (0 < UnionCupDataManager.mOpponent.other_user.friendship))
                {
                    enableFriendButton = false;
                }
                break;
            case GameStateManager.GameMode.FriendlyMatch:
                isLevelupProcess = false;
                eRematch.SetActive(false);
                eScoreEvaluate.SetActive(false);
                // Friend requests are hidden when the friendly match is against COM.
                if (GameStateManager.mIsFriendlyMatchType == GameStateManager.FriendlyMatchType.COM)
                {
                    // COM相手には申請など必要ないので表示しない
                    eFriend.SetActive(false);
                }
                else
                {
                    eFriend.SetActive(true);
                }

                // フレンド申請フラグがすでに立っている場合
                if ((MatchSceneData.GetInstance().m_OpponentOtherUser != null) &&
                    (0 < MatchSceneData.GetInstance().m_OpponentOtherUser.friendship))
                {
                    enableFriendButton = false;
                }
                break;
            case GameStateManager.GameMode.Arena:
                isLevelupProcess = false;
                eRematch.SetActive(false);
                eScoreEvaluate.SetActive(false);

                eFriend.SetActive(true);

                // フレンド申請フラグがすでに立っている場合
                if (GameStateManager.mArenaMatchType == GameStateManager.ArenaMatchType.Promotion ||
                     ((MatchSceneData.GetInstance().m_OpponentOtherUser != null) && (0 < MatchSceneData.GetInstance().m_OpponentOtherUser.friendship)))
                {
                    enableFriendButton = false;
                }

                break;
        }
    }

    /// <summary>
    /// Runs on every activation, including the return from the stats window, so every step here
    /// must be safe to repeat.
    /// </summary>
    void OnEnable()
    {
        TheGame game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;

        // Lock flags and tutorial overlays are reset on each activation.
        bFriendLock = false;
        bRematchLock = false;
        eTutorialCursorLo.SetActive(false);
        e_TutorialNextTap.SetActive(false);
        e_TutorialStatsFocus.SetActive(false);
        e_TutorialStatsTap.SetActive(false);

        // Both guild and union score popups start hidden; showEvaluateWindow or
        // SetUnionScoreResultWindow opens them later.
        e_UnionScoreWindow.gameObject.SetActive(false);
        e_GuildScoreEvaluate.gameObject.SetActive(false);

        // The result screen uses a menu with no return button and no footer.
        MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.NORETURN_NOFOOTER);
        MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(MenuCommon.Instance.DefaultOnButtonClickReturn));
        
        //点数
        int playerPoint = game.m_GameResult.HomeScore;
        int opponentPoint = game.m_GameResult.AwayScore;

        //Text更新
        ePlayerPoint.text = string.Format(TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_42"), playerPoint.ToString());
        eOpponentPoint.text = string.Format(TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_42_ENEMY"), opponentPoint.ToString());

        //勝ち、負けの時
        if (playerPoint > opponentPoint)
        {
            eWinObj.SetActive(true);
            eLoseObj.SetActive(false);
            eDrawObj.SetActive(false);
        }
        else if (playerPoint < opponentPoint)
        {
            eWinObj.SetActive(false);
            eLoseObj.SetActive(true);
            eDrawObj.SetActive(false);
        }
        else
        {
            eWinObj.SetActive(false);
            eLoseObj.SetActive(false);
            eDrawObj.SetActive(true);
        }

        // The row count is the shorter of the two finish-pattern arrays; with 5 home entries and 3
        // away entries, 3 rows are filled.
        int maxPoint = game.m_GameResult.HomeTeamFinishPatterns.Length;
        int blankPlace = game.m_GameResult.HomeTeamFinishPatterns.Length;
        if (game.m_GameResult.HomeTeamFinishPatterns.Length != game.m_GameResult.AwayTeamFinishPatterns.Length)
        {
            if (game.m_GameResult.AwayTeamFinishPatterns.Length < maxPoint)
            {
                maxPoint = game.m_GameResult.AwayTeamFinishPatterns.Length;
                blankPlace = game.m_GameResult.AwayTeamFinishPatterns.Length;
            }
        }

        setScrollingArea(maxPoint, blankPlace);

        mTransactionKey = game.m_TransactionKey;

        // These defaults apply to every mode, and configrationSettingOfGameMode may change them.
        bool isLevelupProcess = true;           // レベルアップ演出を有効にするか
        bool isCampaignItems = false;           // キャンペーンアイテム獲得ダイアログを表示にするかどうか
        bool isGuildDropItems = false;          // ギルドでのレッドカード獲得ダイアログを表示にするかどうか
        bool enableRematchButton = true;        // リベンジマッチボタンの有効無効

        bool isUserOponnent = isUserTeamOpponent();
        // Coming back from the stats window skips the level-up report, so it is not shown twice.
        if (bGoStatus == true)
        {
            isLevelupProcess = false;
        }
        // isUserOponnent is passed as enableFriendButton, so the friend button starts enabled only
        // against a user team, and the mode rules can only turn it off.
        configrationSettingOfGameMode(ref isLevelupProcess, ref isCampaignItems, ref isGuildDropItems, ref enableRematchButton, ref isUserOponnent);

        // Locks are applied only to buttons the mode rules left visible.
        if (eRematch.activeSelf == true)
        {
            e_LockRematchButton.mLocked = !enableRematchButton;
        }
        if (eFriend.activeSelf == true)
        {
            e_LockFriendButton.mLocked = !isUserOponnent;
        }

        // The three branches are exclusive: the level-up report shows any campaign items itself
        // after it finishes, and the last branch drops every pending award.
        if (isLevelupProcess == true)
        {
            levelUpProc();
        }
        else if (isCampaignItems == true)
        {
            if (MatchSceneData.GetInstance().mGetCampaignItems != null)
            {
                StartCoroutine(DialogManager.mInstance.CallCampaignItemDialog(MatchSceneData.GetInstance().mGetCampaignItems, delegate(Dialog dialogAward, int resultAward)
                {
                }
                , "MSG_MATCH_RESULT_T_DROPAWARD_01"));
                // Cleared after the dialog starts so that a later re-enable does not show the same
                // items again.
                MatchSceneData.GetInstance().mGetCampaignItems = null;
            }
        }
        else
        {
            MatchSceneData.GetInstance().mGetCampaignItems = null;
            MatchSceneData.GetInstance().mGuildCupGetItems = null;
            MatchSceneData.GetInstance().mGuildCupWeekTotalPointAwards = null;
        }

        // With rematches disabled the rematch button is hidden whatever the mode settings chose.
        if (GameStateManager.DisableRematch == true)
        {
            eRematch.SetActive(false);
        }

        // The lock icon only mirrors bRematchLock, which was cleared at the top of this method.
        if (bRematchLock == true)
        {
            eRematch.transform.Find("LockIcon").gameObject.SetActive(true);
        }
        else
        {
            eRematch.transform.Find("LockIcon").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Next flow: Career sends a completion request and waits for CallbackMessage to move on; the
    /// other modes go straight to the drop window.
    /// </summary>
    public void PushNextButton()
    {
        TheGame game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;
        if (Sound.mIsSoundLoad == true)
        {
            Sound.PlayDecideSE();
        }

        switch (GameStateManager.mGameMode)
        {
            case GameStateManager.GameMode.Career:
                if (GameStateManager.mIsCareerMatchType == GameStateManager.CareerMatchType.Raid)
                {
                    // Raid and other career matches use different completion messages; only the
                    // non-Raid one carries the scores.
                    new Network.MessageUseCompleteRaidMatch(CallbackMessage, mTransactionKey, mLeagueId).Send();
                }
                else
                {
                    new Network.MessageUseCompleteCareerMatch(CallbackMessage, mTransactionKey, mLeagueId, 0, game.m_GameResult.HomeScore, game.m_GameResult.AwayScore).Send();
                }
                break;
            case GameStateManager.GameMode.Cup:
                // Cup and the default case hide this panel, but Guild and Arena leave it active
                // while the drop window opens.
                eMatch.GoToDropWindow();
                gameObject.SetActive(false);
                break;
            case GameStateManager.GameMode.Guild:
                eMatch.GoToDropWindow();
                break;
            case GameStateManager.GameMode.Arena:
                eMatch.GoToDropWindow();
                break;
            default:
                eMatch.GoToDropWindow();
                gameObject.SetActive(false);
                break;
        }

        // Clearing the flag lets the level-up report and evaluate window run on the next
        // activation.
        bGoStatus = false;
    }

    /// <summary>
    /// Opens stats and hides this panel; the back button is enabled so the user can return, which
    /// triggers OnEnable again.
    /// </summary>
    public void PushStatsButton()
    {
        if (Sound.mIsSoundLoad == true)
        {
            Sound.PlayDecideSE();
        }
        eMatch.GoToStatsWindow();
        gameObject.SetActive(false);

        MenuCommon.Instance.SetBackButtonEnable(true, false);

        // Marks the return path so the next OnEnable skips the level-up report and
        // showEvaluateWindow does nothing.
        bGoStatus = true;
    }

    /// <summary>
    /// Only Guild mode has an evaluate window; in other modes the tap just plays the sound.
    /// </summary>
    public void PushEvaluateButton()
    {
        if (Sound.mIsSoundLoad == true)
        {
            Sound.PlayDecideSE();
        }

        switch (GameStateManager.mGameMode)
        {
            case GameStateManager.GameMode.Guild:
                e_GuildScoreEvaluate.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Called at the end of the level-up report or after its campaign dialog closes; it opens the
    /// guild evaluate window only when the panel was not reached from stats.
    /// </summary>
    private void showEvaluateWindow()
    {
        if (bGoStatus == false)
        {
            switch (GameStateManager.mGameMode)
            {
                case GameStateManager.GameMode.Guild:
                    e_GuildScoreEvaluate.gameObject.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// The first taps advance the evaluation display, and the window closes only once
    /// IsAllShowEvaluate reports that every entry has been shown.
    /// </summary>
    public void OnClickGuildScoreWindowOK()
    {
        Sound.PlayDecideSE();
        if (e_GuildScoreEvaluate.IsAllShowEvaluate())
        {
            e_GuildScoreEvaluate.gameObject.SetActive(false);
        }
        else
        {
            e_GuildScoreEvaluate.OnClick();
        }
    }

    public void PushFriendButton()
    {
        if (Sound.mIsSoundLoad == true)
        {
            Sound.PlayDecideSE();
        }

        if (bFriendLock == true)
        {
            return;
        }

        // Skips the tap while a friendship proposal is still in progress, so requests do not
        // overlap.
        if (!FriendshipApplicationProcess.IsBusy())
        {
            FriendshipApplicationProcess.StartPropose(MatchSceneData.GetInstance().m_OpponentOtherUser);
        }
    }

    public void PushRematchButton()
    {
        if (Sound.mIsSoundLoad == true)
        {
            Sound.PlayDecideSE();
        }

        if (bRematchLock == true)
        {
            return;
        }

        // Finds the revenge ticket count, then asks for confirmation or offers to buy a ticket.
        string text;
        int revengeTicketCnt = 0;
        int cntRemach = MatchSceneData.GetInstance().mUserItemStack.Count;
        for (int i = 0; i < cntRemach; i++)
        {

            // An entry counts only when both the configured revenge-ticket category and
            // REVENGE_TICKET_ID match.
            if (MatchSceneData.GetInstance().mUserItemStack[i].category == GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_REVENGE_TICKET").intValue
                 && MatchSceneData.GetInstance().mUserItemStack[i].item_id == REVENGE_TICKET_ID)
            {
                // The count is overwritten, not added, so when several entries match, the last
                // one's cnt is used.
                revengeTicketCnt = MatchSceneData.GetInstance().mUserItemStack[i].cnt;

            }
        }

        // With at least one ticket, the confirm dialog shows the count; with none, it offers the
        // item shop instead.
        if (revengeTicketCnt >= 1)
        {
            text = String.Format(TextDataManager.Change("MSG_MATCH_RESULT_D_REMATCH_01"), revengeTicketCnt);
            DialogManager.mInstance.CallAppliDialogBase(text, BaseDialog.ButtonType.YesNo, new Dialog.Callback(this.callBackConfRematch));
        }
        else
        {
            text = TextDataManager.Change("MSG_MATCH_RESULT_D_REMATCH_03");
            DialogManager.mInstance.CallAppliDialogBase(text, BaseDialog.ButtonType.YesNo, callBackConfBuyTicket);
        }
    }

    /// <summary>
    /// Result 1 is the Yes button of the YesNo dialog; a second Ok dialog follows, and its result 0
    /// sends the rematch request.
    /// </summary>
    public void callBackConfRematch(Dialog dialog, int result)
    {
        if (result == 1)
        {
            string text;
            text = TextDataManager.Change("MSG_MATCH_RESULT_D_REMATCH_02");
            DialogManager.mInstance.CallAppliDialogBase(text, BaseDialog.ButtonType.Ok, delegate(Dialog rematchDialog, int rematchResult)
            {
                if (rematchResult == 0)
                {
                    // The rematch message type follows the career match type, and its reply is
                    // handled in CallbackMessage.
                    if (GameStateManager.mIsCareerMatchType == GameStateManager.CareerMatchType.Raid)
                    {
                        new Network.MessageUseRematchRaidMatch(CallbackMessage, mTransactionKey, mLeagueId).Send();
                    }
                    else
                    {
                        new Network.MessageUseRematchCareerMatch(CallbackMessage, mTransactionKey, mLeagueId).Send();
                    }
                }
            });
        }
    }

    /// <summary>
    /// Static because it uses only REVENGE_TICKET_ID; a Yes opens the shop on the ticket item and
    /// ignores the shop's result.
    /// </summary>
    public static void callBackConfBuyTicket(Dialog dialog, int result)
    {
        if (result == 1)
        {
            ItemManager.mInstance.ItemShop(ItemShopDialog.DrawType.ITEM, REVENGE_TICKET_ID, delegate(bool flg)
            {
            });
        }
    }

    /// <summary>
    /// Without previous user data, the method returns before any report, so neither the campaign
    /// dialog nor showEvaluateWindow runs from here.
    /// </summary>
    void levelUpProc()
    {
        UserData oldValue = GameStateManager.mUserData.mPrevValue;
        if (oldValue == null)
        {
            return;
        }

        // Old footballer data is read before the overwrite loop below, so the level-up comparison
        // sees values from before the match.
        Dictionary<long, OwnedFootballerData> oldFootballers = GameStateManager.mOwnedFootballerData.mValue;
        Dictionary<long, OwnedFootballerData> newFootballers = MatchSceneData.GetInstance().mUser_footballers;

        // Accumulates whether the club or any footballer levelled up.
        bool isNeededReport = false;
        LevelUpReportList levelupReport = new LevelUpReportList();
        {
            isNeededReport |= levelupReport.AutoAddClubLevelUp(oldValue, MatchSceneData.GetInstance().mNewUserData);
            isNeededReport |= levelupReport.AutoAddFootballerLevelUp(oldFootballers, newFootballers);
            levelupReport.SetTitle(TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_02"));
            {
                // The callback runs when the report ends; it shows any campaign items first and
                // opens the evaluate window when that dialog closes, or opens it directly when
                // there are none.
                levelupReport.StartReport(() =>
                {
                    if (MatchSceneData.GetInstance().mGetCampaignItems != null)
                    {
                        StartCoroutine(DialogManager.mInstance.CallCampaignItemDialog(MatchSceneData.GetInstance().mGetCampaignItems, delegate(Dialog dialogAward, int resultAward)
                                {
                                    showEvaluateWindow();
                                }
                                , "MSG_MATCH_RESULT_T_DROPAWARD_01"));
                        {
                            // Cleared right after the dialog coroutine starts, so the items are
                            // shown only once.
                            MatchSceneData.GetInstance().mGetCampaignItems = null;
                        }
                    }
                    else
                    {
                        showEvaluateWindow();
                    }
                });
            }
        }

        // Runs after the comparison calls, storing each returned footballer as the current owned
        // data.
        foreach (long footballerId in newFootballers.Keys)
        {
            GameStateManager.OverwriteOwnedFootballerData(newFootballers[footballerId]);
        }
    }

    /// <summary>
    /// Limits tutorial input to the Next button and disables the back button.
    /// </summary>
    private void callTutorialSecretaryDialog()
    {
        TutorialManager.GetInstance().SetButton(eNext, false);
        MenuCommon.Instance.SetBackButtonEnable(false, false);
    }
    /// <summary>
    /// Shows a secretary dialog with the advice title and the given text; closing it does nothing
    /// else.
    /// </summary>
    private void callSecretaryDialog(string str)
    {
        DialogManager.mInstance.CallSecretaryDialog(TextDataManager.Change("MSG_TOP_S_ADVICE"), str
                , delegate(Dialog dialog, int result)
                {
                }
        , false, false);
    }

    /// <summary>
    /// Returns true when a reply is fully handled; a failure or any other message type falls
    /// through to the reset and event-expired check at the end.
    /// </summary>
    private bool CallbackMessage(Network.Message msg)
    {
        switch (msg.type)
        {
            case Network.MessageType.MESSAGE_COMPLETE_CAREER_MATCH:
                {
                    Network.MessageUseCompleteCareerMatch _msg = (Network.MessageUseCompleteCareerMatch)msg;
                    if (_msg.isSuccess == true)
                    {
                        TheGame game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;
                        // The server's result id is stored on the game result before moving to the
                        // drop window.
                        game.m_GameResult.LeagueResultId = _msg.mLeagueResultId;

                        CareerDataManager.Instance.SetSaveCareerMatchResponse(_msg.mVictoryFlag,
                                                                                _msg.mLeagueProgress,
                                                                                _msg.mRewardPending,
                                                                                _msg.mMatchType,
                                                                                _msg.mRouteId,
                                                                                _msg.mUriLogo);

                        CareerDataManager.Instance.SetUpdatePanelData(_msg.mResultDropItems);

                        if (_msg.new_owned_footballers != null)
                        {
                            foreach (OwnedFootballerData footballer in _msg.new_owned_footballers)
                            {
                                // Dictionary.Add throws if an id is already present, so each new
                                // footballer id must not be owned yet.
                                GameStateManager.mOwnedFootballerData.mValue.Add(footballer.id, footballer);
                            }
                        }

                        GameStateManager.UpdateTeamData(_msg.mLeagueTeamId);
                        // The panel hides only after a successful reply, so Next does not move on
                        // while the request is pending or failed.
                        eMatch.GoToDropWindow();
                        gameObject.SetActive(false);
                        return true;
                    }
                }
                break;
            case Network.MessageType.MESSAGE_USE_REMATCH_CAREER_MATCH:
                {
                    Network.MessageUseRematchCareerMatch _msg = (Network.MessageUseRematchCareerMatch)msg;
                    if (_msg.isSuccess == true)
                    {
                        TheGame game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;
                        // A successful rematch carries a new transaction key, which TheGame keeps
                        // for the next match.
                        game.m_TransactionKey = _msg.mTransactionKey;
                        MatchScene.GoToRematch();
                        return true;
                    }
                    else if (msg.status == Network.StatusCode.NOT_ENOUGH_REVENGE_TICKET)
                    {
                        string text;
                        text = TextDataManager.Change("MSG_MATCH_BEFORE_D_USE_ITEM_CHECK2");
                        // The item name comes from the revenge-ticket category and is left empty
                        // when no item data is found.
                        ItemData itemData = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_REVENGE_TICKET").intValue, 0);
                        string itemName = string.Empty;
                        if (itemData != null)
                        {
                            itemName = itemData.name;
                        }

                        text = String.Format(text, itemName);
                        DialogManager.mInstance.CallAppliDialogBase(text, BaseDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
                        {

                            if (result == 1)
                            {
                                ItemManager.mInstance.ItemShop(ItemShopDialog.DrawType.ITEM, REVENGE_TICKET_ID, delegate(bool flg)
                                {
                                });
                            }
                        });
                        return true;
                    }
                }
                break;
            case Network.MessageType.MESSAGE_COMPLETE_RAID_MATCH:
                {
                    Network.MessageUseCompleteRaidMatch _msg = (Network.MessageUseCompleteRaidMatch)msg;
                    if (_msg.isSuccess == true)
                    {
                        TheGame game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;
                        game.m_GameResult.LeagueResultId = _msg.mLeagueResultId;
                        // Raid completion also stores the raid-specific result id, which career
                        // completion does not receive.
                        game.m_GameResult.RaidMatchResultId = _msg.mRaidMatchResultId;

                        CareerDataManager.Instance.SetCareerStatusResonse(_msg.mVictoryFlag,
                                                                            _msg.mLeagueProgress,
                                                                            _msg.mMatchUnlockArea,
                                                                            _msg.raid_area,
                                                                            null);

                        if (_msg.new_owned_footballers != null)
                        {
                            foreach (OwnedFootballerData footballer in _msg.new_owned_footballers)
                            {
                                GameStateManager.mOwnedFootballerData.mValue.Add(footballer.id, footballer);
                            }
                        }
                        GameStateManager.UpdateTeamData(_msg.mLeagueTeamId);
                        eMatch.GoToDropWindow();
                        gameObject.SetActive(false);
                        return true;
                    }
                }
                break;
            case Network.MessageType.MESSAGE_USE_REMATCH_RAID_MATCH:
                {
                    Network.MessageUseRematchRaidMatch _msg = (Network.MessageUseRematchRaidMatch)msg;
                    if (_msg.isSuccess == true)
                    {
                        TheGame game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;
                        game.m_TransactionKey = _msg.mTransactionKey;
                        MatchScene.GoToRematch();
                        return true;
                    }
                    else if (msg.status == Network.StatusCode.NOT_ENOUGH_REVENGE_TICKET)
                    {
                        string text;
                        text = TextDataManager.Change("MSG_MATCH_BEFORE_D_USE_ITEM_CHECK2");
                        ItemData itemData = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_REVENGE_TICKET").intValue, 0);
                        string itemName = string.Empty;
                        if (itemData != null)
                        {
                            itemName = itemData.name;
                        }
                        text = String.Format(text, itemName);
                        DialogManager.mInstance.CallAppliDialogBase(text, BaseDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
                        {
                            if (result == 1)
                            {
                                ItemManager.mInstance.ItemShop(ItemShopDialog.DrawType.ITEM, REVENGE_TICKET_ID, delegate(bool flg)
                                {
                                });
                            }
                        });
                        return true;
                    }
                }
                break;
        }
        // Reached on any failed or unhandled reply, and resets the pending scene change in
        // MatchScene.
        eMatch.SceneChangeReset();
        // An expired career event area sets the league-clear flag and returns to the career scene
        // once the user closes the notice.
        if (msg.status == Network.StatusCode.CAREER_EVENT_AREA_EXPIRED)
        {
            DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GAME_D_FINISHEVENT"), BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
            {
                CareerDataManager.Instance.mIsLeagueClear = true;
                SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER, true);
            });
            return true;

        }
        return false;
        
    }

    /// <summary>
    /// ResultWindow::isUserTeamOpponent()(引数参照(カッコ))\n
    /// 自分のチームが対戦相手ならtrue、NPCチームの時はfalseを返す。エラーが起きた時もfalseを返す。
    /// </summary>
    /// <returns>ユーザーチームならtrue、そうでなければfalse</returns>
    bool isUserTeamOpponent()
    {
        // Stays false when no TheGame is found, so the friend button is then locked.
        bool ret = false;

        TheGame game = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game != null)
        {
            ret = (game.m_OpposingTeam.mUserOrNPC == UserNPC_Flag.User);
        }

        return ret;
    }

    /// <summary>
    /// Re-enables Next and also enables the Button on the object TutorialManager.SetButton returns,
    /// then shows a clone of the tap hint.
    /// </summary>
    public void SetTutorialNextButton()
    {
        eNext.GetComponent<Button>().enabled = true;
        GameObject o = TutorialManager.GetInstance().SetButton(eNext);
        o.GetComponent<Button>().enabled = true;
        GameObject o2 = TutorialManager.mInstance.CloneObject(e_TutorialNextTap);
        o2.SetActive(true);
    }

    public void SetUnionScoreResultWindow()
    {
        e_UnionScoreWindow.InitWindow();
    }

    /// <summary>
    /// Taps are ignored until the union score animation ends.
    /// </summary>
    public void PushNextOnUnionScoreResultWindow()
    {
        if (Sound.mIsSoundLoad == true)
        {
            Sound.PlayDecideSE();
        }

        if (e_UnionScoreWindow.IsAnimEnd() == false)
        {
            return;
        }

        e_UnionScoreWindow.gameObject.SetActive(false);

        UnionCup.Messanger messanger = UnionCupDataManager.GetInstance().mMessanger;
        // Weekly point awards are shown first when present, and the panel closes only after that
        // dialog's callback; otherwise it closes and returns at once.
        if (messanger.mWeekTotalPointAwards != null && messanger.mWeekTotalPointAwards.Count > 0)
        {
            StartCoroutine(DialogManager.mInstance.CallWeekTotalPointAwardDialog(messanger.mWeekTotalPointAwards, delegate(Dialog dialog, int result){
                gameObject.SetActive(false);
                eMatch.ReturnAnyMode();
            }));
        }
        else
        {
            gameObject.SetActive(false);
            eMatch.ReturnAnyMode();
        }
    }
}
