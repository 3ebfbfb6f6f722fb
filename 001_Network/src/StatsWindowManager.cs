/*
 * Fills a post-match statistics window from one of two sources. When no cup stats are stored,
 * OnEnable reads the finished match from TheGame, StatsData, MatchSceneData and TeamManager.
 * SetCupStats instead copies a CupStats object into the shared StatsData result and fills the same
 * panels. While m_cupStats is set, OnEnable leaves the match panels alone until ClearCupStats
 * runs. Each frame, Update reads the PageScrollRect page to set the arrows and headline: the first
 * page shows the user team's ratings, the last page the opponent's, and any page between them the
 * stats. The secretary button builds an advice message from the StatsData result.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class StatsWindowManager : TeamInfoWindowBase
{
    /// <summary>
    /// Selects which localized headline headLineSetting writes into eTitleOver; Num has no case
    /// there and leaves the headline unchanged.
    /// </summary>
    private enum TitleNameObj
    {
        Stats,          //戦績
        ReviewUser,     //自軍
        ReviewOpponent,  //敵軍
        Num,
    };

    /// <summary>
    /// When null, OnEnable falls back to the career official "Before" title, and PushBackButton
    /// does nothing.
    /// </summary>
    public MatchScene eMatch = null;

    /// <summary>
    /// Indexed by the MAIN_PANEL_* constants 0 to 16. Both createStatsWindow and
    /// createStatsWindowCup write every slot, so the array the inspector serializes must keep at
    /// least 17 entries, or those writes throw IndexOutOfRangeException.
    /// </summary>
    public UnityEngine.UI.Text[] eMainPanelDataText = new UnityEngine.UI.Text[17];
    public GameObject eStatsWindow;
    /// <summary>
    /// Each stat uses three slots: a header, then the player value, then the opponent value. The
    /// score uses only the two value slots, 0 and 1. MAIN_PANEL_MAX equals the array size.
    /// </summary>
    static int MAIN_PANEL_SCORE_PLAYER = 0;
    static int MAIN_PANEL_SCORE_OPPONENT = 1;
    static int MAIN_PANEL_FORMATION = 2;
    static int MAIN_PANEL_FORMATION_PLAYER = 3;
    static int MAIN_PANEL_FORMATION_OPPONENT = 4;
    static int MAIN_PANEL_POSSESSION = 5;
    static int MAIN_PANEL_POSSESSION_PLAYER = 6;
    static int MAIN_PANEL_POSSESSION_OPPONENT = 7;
    static int MAIN_PANEL_SKILL_ACTIVATE = 8;
    static int MAIN_PANEL_SKILL_ACTIVATE_PLAYER = 9;
    static int MAIN_PANEL_SKILL_ACTIVATE_OPPONENT = 10;
    static int MAIN_PANEL_SHOOT_NUM = 11;
    static int MAIN_PANEL_SHOOT_NUM_PLAYER = 12;
    static int MAIN_PANEL_SHOOT_NUM_OPPONENT = 13;
    static int MAIN_PANEL_SET_PLAY = 14;
    static int MAIN_PANEL_SET_PLAY_PLAYER = 15;
    static int MAIN_PANEL_SET_PLAY_OPPONENT = 16;
    static int MAIN_PANEL_MAX = 17;

    public GameObject ePlayerEvaluation;
    public GameObject eOpponentEvaluation;
    public GameObject eScrollArrowL;
    public GameObject eScrollArrowR;
    public UnityEngine.UI.Text eTitleText;
    public UnityEngine.UI.Text eTitleOver;
    public UnityEngine.UI.Text eSecretaryBtnText = null;
    public PageScrollRect ePageScrollRect = null;
    public UnityEngine.UI.Text ePlayerPoint;
    public UnityEngine.UI.Text eOpponentPoint;
    public Text ePointHyphen;
    public Texture2D eDummyPlayerTexture;

    /// <summary>
    /// Set by SetCupStats and cleared by ClearCupStats; while non-null, OnEnable skips rebuilding
    /// the panels from match data.
    /// </summary>
    private CupStats m_cupStats = null;

    // 監督評価文言
    public Text e_PlayerGreatText;
    public Text e_PlayerSupervisorEvaluationText;

    // 監督評価：評価基準スコア（評価閾値の辞書）
    readonly System.Collections.Generic.Dictionary<string, string> coachEvaluationGradingThresholdDictionary = new System.Collections.Generic.Dictionary<string, string>()
    {
        {"EVALUATING_DIRECTION_1", "MSG_MATCH_T_STATS_31"},
        {"EVALUATING_DIRECTION_2", "MSG_MATCH_T_STATS_47"},
        {"EVALUATING_DIRECTION_3", "MSG_MATCH_T_STATS_48"},
        {"EVALUATING_DIRECTION_4", "MSG_MATCH_T_STATS_49"},
        {"EVALUATING_DIRECTION_5", "MSG_MATCH_T_STATS_50"},
    };

    public GameObject eStats = null;
    private const int MAX_MEMBER = 11;
    /// <summary>
    /// Reset on every enable so that Update re-lays out the page scroll once, on the next frame,
    /// and then clears it.
    /// </summary>
    bool m_pageResizeFlag = true;

    public GameObject e_SecretaryAdviceButton;
    public GameObject e_TutorialTapIcon;

    /// <summary>
    /// Runs on every activation. The texts and the button state above the m_cupStats check are
    /// refreshed each time. The match-based fill below runs only when no cup stats are stored.
    /// </summary>
    void OnEnable()
    {
        m_pageResizeFlag = true;

        e_SecretaryAdviceButton.SetActive(true);

        e_TutorialTapIcon.SetActive(false);

        e_PlayerGreatText.text = string.Empty;

        // The loading circle turned on here is turned off on each of the three exits below.
        GameStateManager.GetInstance().SetLoadingCircle(true, true);
        MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);

        eSecretaryBtnText.text = TextDataManager.Change("MSG_MATCH_B_STATS_27");
        ePointHyphen.text = TextDataManager.Change("MSG_MATCH_T_STATS_26_HYPHEN");

        // With cup stats stored, the panels keep what SetCupStats wrote, and only the texts set
        // above are refreshed.
        if (m_cupStats == null)
        {
            TheGame theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
            // The loading circle switched on above is cleared before this return.
            if (theGame == null)
            {
                GameStateManager.GetInstance().SetLoadingCircle(false, true);
                return;
            }

            // The back-button callback is registered only on this match path, not when cup stats
            // drive the window.
            MenuCommon.Instance.SetOnButtonClickReturnCallback(PushBackButton);

            // The score texts must be set before createStatsWindow, which copies them into the
            // main panel.
            ePlayerPoint.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_26"), theGame.m_GameResult.HomeScore.ToString());
            eOpponentPoint.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_26_ENEMY"), theGame.m_GameResult.AwayScore.ToString());
            // CreateEvaluationList copies eOpponentTeamName into the opponent name window, so it
            // has to be filled before that call.
            eOpponentTeamName.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_20"), theGame.m_GameResult.OpponentTeamName);
            // Passes the opponent's emblem and domain IDs, held in MatchScene's static fields, to
            // the base class Init.
            Init(MatchScene.m_OpponentEmblemID, MatchScene.m_OpponentDomainID);

            // Order matters: the stats page reads the score texts from above, and the evaluation
            // list reads the team name texts.
            createStatsWindow();
            CreateEvaluationList();

            if (eMatch != null)
            {
                eTitleText.text = MatchScene.SettingTitleText(eMatch.GetMatchType(), MatchScene.MenuType.Result);
            }
            else
            {
                eTitleText.text = MatchScene.SettingTitleText(MatchScene.Type.CAREER_OFFICIAL, MatchScene.MenuType.Before);
            }

            // 試合時に監督評定値が取得できなかった場合、下記で対応
            if (FindObjectOfType<TheGame>() == null)
            {
                GameStateManager.GetInstance().SetLoadingCircle(false, true);
                return;
            }
            // The coach rating stored on the finished match selects the evaluation text through
            // SetCoachEvaluation.
            var gradePoint = theGame.m_GameResult.EvaluatedPoint;
            SetCoachEvaluation(gradePoint);
        }

        GameStateManager.GetInstance().SetLoadingCircle(false, true);
    }

    /// <summary>
    /// Walks the threshold dictionary's keys in enumeration order. Each key's limit comes from
    /// MatchConstantDataManager, and the first limit the rating meets or exceeds wins. For example,
    /// if the limits read were 8.0, 6.5 and 5.0 in that order, a rating of 7.0 fails the first and
    /// stops at the second. A rating below every limit leaves the evaluation text empty, so only
    /// the template is shown. Also called with the cup coach rating from CreateEvaluationListCup.
    /// </summary>
    private void SetCoachEvaluation(float ratingPoint)
    {
        string matchEvaluation = string.Empty;
        foreach (var key in coachEvaluationGradingThresholdDictionary.Keys)
        {
            float threshold = MatchConstantDataManager.Get(key).floatValue;
            if (ratingPoint >= threshold)
            {
                matchEvaluation = key;
                break;
            }
        }
        string resultCoachEvaluation = string.Empty;
        // A key found by the loop is always in the dictionary; the guard only matters in the empty
        // case, when no threshold matched.
        if (!string.IsNullOrEmpty(matchEvaluation) && coachEvaluationGradingThresholdDictionary.ContainsKey(matchEvaluation))
        {
            resultCoachEvaluation = TextDataManager.Change(coachEvaluationGradingThresholdDictionary[matchEvaluation]);
        }
        // Formats the chosen evaluation text, or an empty string, into the MSG_MATCH_T_STATS_30
        // template.
        e_PlayerSupervisorEvaluationText.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_30"), resultCoachEvaluation);
    }

    /// <summary>
    /// Sets an initial arrow and headline state; Update overwrites both from the current page on
    /// every frame.
    /// </summary>
    void Start()
    {
        eScrollArrowL.SetActive(true);
        eScrollArrowR.SetActive(true);

        headLineSetting(TitleNameObj.Stats);
    }

    /// <summary>
    /// Only writes eTitleOver; any other value leaves the previous headline in place.
    /// </summary>
    void headLineSetting(TitleNameObj label)
    {
        switch (label)
        {
            case TitleNameObj.Stats:
                eTitleOver.text = TextDataManager.Change("MSG_MATCH_T_STATS_07");
                break;
            case TitleNameObj.ReviewUser:
                eTitleOver.text = TextDataManager.Change("MSG_MATCH_T_STATS_08");
                break;
            case TitleNameObj.ReviewOpponent:
                eTitleOver.text = TextDataManager.Change("MSG_MATCH_T_STATS_09");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Layout must be recomputed after enabling because the screen width may differ. It runs in the
    /// first Update rather than in OnEnable, and only once per activation.
    /// </summary>
    void Update()
    {
        if (m_pageResizeFlag == true)
        {
            ePageScrollRect.AdjustPageSettingsFromScreenWidth();
            ePageScrollRect.InitLockWindow();
            m_pageResizeFlag = false;
        }

        // Page 0 or below hides the left arrow and shows the user review headline. The last page
        // hides the right arrow and shows the opponent review headline. When both conditions hold,
        // the first branch wins.
        if (ePageScrollRect.GetCurrentPage() <= 0)
        {
            eScrollArrowL.SetActive(false);
            eScrollArrowR.SetActive(true);
            headLineSetting(TitleNameObj.ReviewUser);
        }
        else if (ePageScrollRect.GetCurrentPage() >= ePageScrollRect.ePageNum - 1)
        {
            eScrollArrowL.SetActive(true);
            eScrollArrowR.SetActive(false);
            headLineSetting(TitleNameObj.ReviewOpponent);
        }
        else
        {
            eScrollArrowL.SetActive(true);
            eScrollArrowR.SetActive(true);
            headLineSetting(TitleNameObj.Stats);
        }

        // Hands this window to the back-button handler on every frame.
        BackButtonManager.Instance.BackButtonProc(gameObject);
    }


    /// <summary>
    /// Does nothing when eMatch is null, which OnEnable allows.
    /// </summary>
    public void PushBackButton()
    {
        if (eMatch == null) return;
        eMatch.GoToResultScene();
    }

    /// <summary>
    /// Hides all four position objects under the panel, then shows at most one. The team child
    /// found by name decides which. With a FieldPlayer component, category FW shows Position00
    /// (held in gk), MF shows Position01, DF shows Position02, and any other category shows none. A
    /// child without FieldPlayer shows Position03. A missing child leaves all four hidden.
    /// </summary>
    void SetPositionIcon(Team playerTeam, string name, Transform panel)
    {
        GameObject gk = panel.Find("Position00").gameObject;
        GameObject df = panel.Find("Position01").gameObject;
        GameObject mf = panel.Find("Position02").gameObject;
        GameObject fw = panel.Find("Position03").gameObject;
        gk.SetActive(false);
        df.SetActive(false);
        mf.SetActive(false);
        fw.SetActive(false);

        Transform obj = playerTeam.gameObject.transform.Find(name);
        if (obj != null)
        {
            FieldPlayer po = obj.gameObject.GetComponent<FieldPlayer>();
            if (po != null)
            {
                switch ((Player.Category)po.mPositionCategory)
                {
                    case Player.Category.FW:
                        gk.SetActive(true);
                        break;
                    case Player.Category.MF:
                        df.SetActive(true);
                        break;
                    case Player.Category.DF:
                        mf.SetActive(true);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                fw.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fills the main stats page from the StatsData result. In every array, index 0 is the user's
    /// team and index 1 the opponent's.
    /// </summary>
    private void createStatsWindow()
    {
        FormationData playerFormationData = FormationDataManager.Get(StatsData.GetInstance().m_Result.m_Formation[0]);
        FormationData oppoFormationData = FormationDataManager.Get(StatsData.GetInstance().m_Result.m_Formation[1]);

        string myFormationName = string.Empty;
        string oppFormationName = string.Empty;

        // A formation ID that FormationDataManager cannot resolve leaves its name empty rather
        // than failing.
        if (playerFormationData != null)
        {
            myFormationName = playerFormationData.name;
        }
        if (oppoFormationData != null)
        {
            oppFormationName = oppoFormationData.name;
        }

        // Copies the score texts that OnEnable formatted just before this call.
        eMainPanelDataText[MAIN_PANEL_SCORE_PLAYER].text = ePlayerPoint.text;
        eMainPanelDataText[MAIN_PANEL_SCORE_OPPONENT].text = eOpponentPoint.text;
        eMainPanelDataText[MAIN_PANEL_FORMATION].text = TextDataManager.Change("MSG_MATCH_T_STATS_01");
        eMainPanelDataText[MAIN_PANEL_FORMATION_PLAYER].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_15"), myFormationName);
        eMainPanelDataText[MAIN_PANEL_FORMATION_OPPONENT].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_21"), oppFormationName);
        eMainPanelDataText[MAIN_PANEL_POSSESSION].text = TextDataManager.Change("MSG_MATCH_T_STATS_02");
        eMainPanelDataText[MAIN_PANEL_POSSESSION_PLAYER].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_16"), StatsData.GetInstance().m_Result.m_Possession[0]);
        eMainPanelDataText[MAIN_PANEL_POSSESSION_OPPONENT].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_22"), StatsData.GetInstance().m_Result.m_Possession[1]);
        eMainPanelDataText[MAIN_PANEL_SKILL_ACTIVATE].text = TextDataManager.Change("MSG_MATCH_T_STATS_03");
        eMainPanelDataText[MAIN_PANEL_SKILL_ACTIVATE_PLAYER].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_17"), StatsData.GetInstance().m_Result.m_SkillActivation[0].ToString());
        eMainPanelDataText[MAIN_PANEL_SKILL_ACTIVATE_OPPONENT].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_23"), StatsData.GetInstance().m_Result.m_SkillActivation[1].ToString());
        eMainPanelDataText[MAIN_PANEL_SHOOT_NUM].text = TextDataManager.Change("MSG_MATCH_T_STATS_04");
        eMainPanelDataText[MAIN_PANEL_SHOOT_NUM_PLAYER].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_18"), StatsData.GetInstance().m_Result.m_ShootNum[0].ToString());
        eMainPanelDataText[MAIN_PANEL_SHOOT_NUM_OPPONENT].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_24"), StatsData.GetInstance().m_Result.m_ShootNum[1].ToString());
        eMainPanelDataText[MAIN_PANEL_SET_PLAY].text = TextDataManager.Change("MSG_MATCH_T_STATS_05");
        eMainPanelDataText[MAIN_PANEL_SET_PLAY_PLAYER].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_19"), StatsData.GetInstance().m_Result.m_SetPlay[0].ToString());
        eMainPanelDataText[MAIN_PANEL_SET_PLAY_OPPONENT].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_25"), StatsData.GetInstance().m_Result.m_SetPlay[1].ToString());
    }

    /// <summary>
    /// Fills both rating pages from the finished match. Each page has 16 PlayerReviewNN slots. The
    /// counter i tracks the next free slot, while ii walks the result arrays. Index 0 of the name
    /// and rank arrays is the goalkeeper, 1 to 10 map to mFieldPlayers[0..9], and 11 and above map
    /// to substitutes on the home side.
    /// </summary>
    private void CreateEvaluationList()
    {
        TheGame theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (theGame == null) return;


        // プレイヤー評価 アイコン読み込み・設定
        GameObject flag = ePlayerEvaluation.transform.Find("NameWindow00/Flag").gameObject;
        // The user's nationality flag goes both to the evaluation page and to the base class flag
        // ePlayerFlag.
        MatchSceneData.MatchData playerMatchData = MatchSceneData.GetInstance().m_PlayerMatchData;
        GameCommonManager.SetNationalityImage(flag, playerMatchData.m_UserData.m_NationalityId, true);
        GameCommonManager.SetNationalityImage(ePlayerFlag.gameObject, playerMatchData.m_UserData.m_NationalityId, true);
        // チーム名を代入
        Text nameTextComp = ePlayerEvaluation.transform.Find("NameWindow00/NameText").GetComponent<Text>();
        // The first test rules out a true null reference. The second uses Unity's overloaded
        // operator, which also treats a destroyed component as null.
        if (ReferenceEquals(nameTextComp, null) == false && nameTextComp != null)
        {
            nameTextComp.text = ePlayerTeamName.text;
        }
        // Both pages use the same localized starting and reserve labels.
        ePlayerEvaluation.transform.Find("StartingText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_T_STATS_10");
        ePlayerEvaluation.transform.Find("ReserveText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_T_STATS_11");

        // 対戦相手評価 アイコン読み込み・設定
        GameObject flag2 = eOpponentEvaluation.transform.Find("NameWindow00/Flag").gameObject;
        MatchSceneData.MatchData opponentMatchData = MatchSceneData.GetInstance().m_OpponentMatchData;
        GameCommonManager.SetNationalityImage(flag2, opponentMatchData.m_UserData.m_NationalityId, true);
        GameCommonManager.SetNationalityImage(eOpponentFlag.gameObject, opponentMatchData.m_UserData.m_NationalityId, true);
        // チーム名を代入
        Text nameTextComp2 = eOpponentEvaluation.transform.Find("NameWindow00/NameText").GetComponent<Text>();
        if (ReferenceEquals(nameTextComp2, null) == false && nameTextComp2 != null)
        {
            nameTextComp2.text = eOpponentTeamName.text;
        }
        eOpponentEvaluation.transform.Find("StartingText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_T_STATS_10");
        eOpponentEvaluation.transform.Find("ReserveText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_T_STATS_11");

        // プレイヤーチーム評価値設定
        Team playerTeam = TeamManager.GetInstance().mPlayerTeam;
        // The slot counter is shared between the two teams and is reset to 0 before the opponent
        // loop.
        int i = 0;
        if (playerTeam != null)
        {
            for (int ii = 0; ii < theGame.m_GameResult.HomeTeamMemberNames.Length; ii++)
            {
                GameObject member = null;
                if (ii == 0)
                {
                    member = playerTeam.mGoalKeeper;
                }
                else if (1 <= ii && ii <= 10)
                {
                    member = playerTeam.mFieldPlayers[ii - 1];
                }
				else if (10 < ii)
				{
					// Substitutes are shown only if they carry a Player component and their rank
					// is not exactly 0. Skipped ones do not take a slot, so later players move up.
					// A null substitute falls through to the null check below and is also skipped.
					member = playerTeam.mSubPlayers[ii - 11];
					if (member != null)
					{
						Player player = member.GetComponent<Player>();
						if (player != null)
						{
							// 出場していない選手を表示しない処理
							if (theGame.m_GameResult.HomeTeamMemberRanks[ii] == 0)
							{
								continue;
							}
						}
						else
						{
							continue;
						}
					}
				}

				// A missing team member does not consume a slot.
				if (member == null)
                {
                    continue;
                }

                // Slot names are zero-padded to two digits, so i = 3 finds "PlayerReview03".
                Transform review = ePlayerEvaluation.transform.Find("PlayerReview" + i.ToString().PadLeft(2, '0'));

                string name = theGame.m_GameResult.HomeTeamMemberNames[ii];

                // A null name hides the slot but still consumes it, unlike a null member. The next
                // player therefore lands one slot further on.
                if (name == null)
                {
                    review.gameObject.SetActive(false);
                    // Stops at 16 because only slots 00 to 15 exist.
                    if (++i >= 16) break;
                }
                else
                {
                    review.gameObject.SetActive(true);
                    UnityEngine.UI.Text nameUI = review.Find("Name").gameObject.GetComponent<UnityEngine.UI.Text>();

                    string playingYear = member.GetComponent<Player>().mPlayingYear;

                    // 名前に言語変換した年度を付けて表示させる
                    string combineFootballerName = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), name, playingYear);
                    nameUI.text = combineFootballerName;

                    // Ranks below 1.0 show the MSG_MATCH_T_STATS_12 text instead of a number.
                    // Other ranks show one decimal: 6.48 gives "6.5" and 7 gives "7.0".
                    float rateVal = theGame.m_GameResult.HomeTeamMemberRanks[ii];

                    string rateStr;

                    if (rateVal < 1.0f)
                    {
                        rateStr = TextDataManager.Change("MSG_MATCH_T_STATS_12");
                    }
                    else
                    {
                        rateStr = rateVal.ToString("F1");
                    }

                    UnityEngine.UI.Text pointUI = review.Find("Point").gameObject.GetComponent<UnityEngine.UI.Text>();
                    pointUI.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_35"), rateStr);

                    // 新しいアイコンに
                    Player playerInfo = member.GetComponent<Player>();
                    // Unity's bool conversion skips the icons when the component is missing or
                    // destroyed. The cup icon helpers serve this match path as well.
                    if (playerInfo)
                    {
                        SetPositionIconCup(playerInfo.mPositionCategory, review);
                        SetRarityIconCup(playerInfo.mRarityType, review);
                    }

                    if (++i >= 16) break;
                }
            }

            // Hides every slot from i up to 15; for example, with 14 slots filled, slots 14 and 15
            // are hidden.
            int count = 16 - i;
            if (count > 0)
            {
                for (int ii = 0; ii < count; ii++)
                {
                    Transform review = ePlayerEvaluation.transform.Find("PlayerReview" + (i + ii).ToString().PadLeft(2, '0'));
                    review.gameObject.SetActive(false);
                }
            }
        }

        // 対戦相手チーム評価値設定
        Team oppTeam = TeamManager.GetInstance().mOpposingTeam;
        i = 0;
        if (oppTeam != null)
        {
            // Away entries from index 11 onward are never shown. Each one hides the slot at i and
            // consumes it, so only the goalkeeper and the ten field players can appear. The slot
            // is looked up before the member is chosen, because that branch needs it.
            for (int ii = 0; ii < theGame.m_GameResult.AwayTeamMemberNames.Length; ii++)
            {
                Transform review = eOpponentEvaluation.transform.Find("PlayerReview" + i.ToString().PadLeft(2, '0'));
                GameObject member = null;
                if (ii == 0)
                {
                    member = oppTeam.mGoalKeeper;
                }
                else if (1 <= ii && ii <= 10)
                {
                    member = oppTeam.mFieldPlayers[ii - 1];
                }
                else
                {
                    review.gameObject.SetActive(false);
                    if (++i >= 16) break;
                    continue;
                }

                // A missing opponent member is skipped without consuming a slot.
                if (member == null)
                {
                    continue;
                }

                // A null name hides the slot and consumes it, the same as on the user side.
                string name = theGame.m_GameResult.AwayTeamMemberNames[ii];
                if (name == null)
                {
                    review.gameObject.SetActive(false);
                    if (++i >= 16) break;
                }
                else
                {
                    review.gameObject.SetActive(true);
                    UnityEngine.UI.Text nameUI = review.Find("Name").gameObject.GetComponent<UnityEngine.UI.Text>();

                    string playingYear = member.GetComponent<Player>().mPlayingYear;

                    // 名前に言語変換した年度を付けて表示させる
                    string combineFootballerName = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), name, playingYear);
                    nameUI.text = combineFootballerName;

                    // Same display rule as the user side: below 1.0 shows placeholder text,
                    // otherwise one decimal.
                    float rateVal = theGame.m_GameResult.AwayTeamMemberRanks[ii];
                    string rateStr;
                    if (rateVal < 1.0f)
                    {
                        rateStr = TextDataManager.Change("MSG_MATCH_T_STATS_12");
                    }
                    else
                    {
                        rateStr = rateVal.ToString("F1");
                    }

                    UnityEngine.UI.Text pointUI = review.Find("Point").gameObject.GetComponent<UnityEngine.UI.Text>();
                    pointUI.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_35"), rateStr);

                    Player memberInfo = member.GetComponent<Player>();
                    if (memberInfo)
                    {
                        SetPositionIconCup(memberInfo.mPositionCategory, review);
                        SetRarityIconCup(memberInfo.mRarityType, review);
                    }

                    if (++i >= 16) break;
                }
            }

            // Hides the opponent slots left over after the loop, from i up to 15.
            int count = 16 - i;
            if (count > 0)
            {
                for (int ii = 0; ii < count; ii++)
                {
                    Transform review = eOpponentEvaluation.transform.Find("PlayerReview" + (i + ii).ToString().PadLeft(2, '0'));
                    review.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The decide sound plays only when sound data is loaded; the dialog opens either way.
    /// </summary>
    public void OnClickSecretaryButton()
    {
        // SE
        if (Sound.mIsSoundLoad)
        {
            Sound.PlayDecideSE();
        }
        callSecretaryDialog();
    }

    /// <summary>
    /// Picks one of fifteen assistant messages. The groups are tested in priority order, and the
    /// first that matches is used: user possession at or below m_PossessionBorder, then fewer skill
    /// activations than the opponent, then fewer shots, then fewer set plays, and otherwise the
    /// last group. Within each group, a win, then a draw, then a loss selects the message. For
    /// example, possession 60 against a border of 50, skills 3 against 5 and a draw select
    /// MESS_MATCH_RESULT_S_STATS_05. On the cup path, SetCupStats fills the win, draw and stat
    /// fields read here.
    /// </summary>
    private void callSecretaryDialog()
    {
        string message = string.Empty;

        if (StatsData.GetInstance().m_Result.m_Possession[0] <= StatsData.GetInstance().m_Result.m_PossessionBorder)
        {
            if (StatsData.GetInstance().m_Result.m_IsWin)
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_01");
            }
            else if (StatsData.GetInstance().m_Result.m_IsDraw)
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_02");
            }
            else
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_03");
            }
        }
        else if (StatsData.GetInstance().m_Result.m_SkillActivation[0] < StatsData.GetInstance().m_Result.m_SkillActivation[1])
        {
            if (StatsData.GetInstance().m_Result.m_IsWin)
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_04");
            }
            else if (StatsData.GetInstance().m_Result.m_IsDraw)
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_05");
            }
            else
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_06");
            }
        }
        else if (StatsData.GetInstance().m_Result.m_ShootNum[0] < StatsData.GetInstance().m_Result.m_ShootNum[1])
        {
            if (StatsData.GetInstance().m_Result.m_IsWin)
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_07");
            }
            else if (StatsData.GetInstance().m_Result.m_IsDraw)
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_08");
            }
            else
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_09");
            }
        }
        else if (StatsData.GetInstance().m_Result.m_SetPlay[0] < StatsData.GetInstance().m_Result.m_SetPlay[1])
        {
            if (StatsData.GetInstance().m_Result.m_IsWin)
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_10");
            }
            else if (StatsData.GetInstance().m_Result.m_IsDraw)
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_11");
            }
            else
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_12");
            }
        }
        else
        {
            if (StatsData.GetInstance().m_Result.m_IsWin)
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_13");
            }
            else if (StatsData.GetInstance().m_Result.m_IsDraw)
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_14");
            }
            else
            {
                message = GameStateManager.GetAssistantMessage("MESS_MATCH_RESULT_S_STATS_15");
            }
        }

        // The dialog is titled with MSG_TOP_S_ADVICE, and its result callback is empty, so closing
        // it triggers nothing here.
        DialogManager.mInstance.CallSecretaryDialog(TextDataManager.Change("MSG_TOP_S_ADVICE"), message,
            (dialog, result) =>
            {
            }, false, false);
    }

    #region CUP由来表示
    /// <summary>
    /// Copies the cup data into the shared StatsData result, which the secretary advice and the cup
    /// stats page then read, and fills the header texts. The previous result is overwritten. The
    /// network-access indicator is added at the start and removed at the end, but the removal
    /// happens only while IsNetworkAccess reports true.
    /// </summary>
    public void SetCupStats(CupStats _cup_stats)
    {
        DialogManager.GetInstance().AddNetworkAccess();

        m_cupStats = _cup_stats;
        StatsData.Result result = StatsData.GetInstance().m_Result;

        // A loss is the case where neither flag is set, that is, the user scored fewer goals.
        result.m_IsWin = (m_cupStats.GetUserScore() > m_cupStats.GetOpponentScore());
        result.m_IsDraw = (m_cupStats.GetUserScore() == m_cupStats.GetOpponentScore());

        // Possession values of 10 or less are multiplied by 10, and larger ones are kept as they
        // are: 10 becomes 100, 0 stays 0, and 11 stays 11.
        int PossessionThresh = 10;

        result.m_Possession[0] = (m_cupStats.GetUserPossession() <= PossessionThresh) ? m_cupStats.GetUserPossession() * PossessionThresh : m_cupStats.GetUserPossession();
        result.m_Possession[1] = (m_cupStats.GetOpponentPossession() <= PossessionThresh) ? m_cupStats.GetOpponentPossession() * PossessionThresh : m_cupStats.GetOpponentPossession();

        result.m_SkillActivation[0] = m_cupStats.GetUserSkills();
        result.m_SkillActivation[1] = m_cupStats.GetOpponentSkills();

        result.m_ShootNum[0] = m_cupStats.GetUserShoots();
        result.m_ShootNum[1] = m_cupStats.GetOpponentShoots();

        result.m_SetPlay[0] = m_cupStats.GetUserSetPlay();
        result.m_SetPlay[1] = m_cupStats.GetOpponentSetPlay();

        ePlayerTeamName.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_14"), GameStateManager.mUserData.mValue.club_name);
        // With no opponent user, the opponent name is formatted with an empty string.
        eOpponentTeamName.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_20"), m_cupStats.other_user != null ? m_cupStats.other_user.club_name : string.Empty);

        // Both score texts must be set before createStatsWindowCup, which copies them into the
        // main panel.
        ePlayerPoint.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_26"), m_cupStats.GetUserScore().ToString());
        eOpponentPoint.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_26_ENEMY"), m_cupStats.GetOpponentScore().ToString());

        // Without an opponent user, the base class is not re-initialised, and the previous emblem
        // and domain stay as they were.
        if (m_cupStats.other_user != null)
        {
            Init(m_cupStats.other_user.emblem_item_id, m_cupStats.other_user.division_id);
        }

        // The evaluation list copies the team name texts set above, so it runs after them.
        createStatsWindowCup();
        CreateEvaluationListCup();

        string eTitleTextStr = string.Empty;
        // Cup type 3 shows only the cup name. Every other type appends a separator and the phase
        // name.
        if (m_cupStats.cup_type == 3)
        {   //練習試合は特別処理
            eTitleTextStr = m_cupStats.GetCupName();
        }
        else
        {
            eTitleTextStr = m_cupStats.GetCupName() + TextDataManager.Change("MSG_COMMON_T_PARTITION4FRACTION") + m_cupStats.GetCupPhaseName();
        }

        eTitleText.text = eTitleTextStr;

        if (DialogManager.GetInstance().IsNetworkAccess == true) { DialogManager.GetInstance().SubNetworkAccess(); }
    }

    /// <summary>
    /// A failed rarity image lookup hides the Rare object. This method never re-activates it, so a
    /// successful lookup leaves its active state as SetRarityShortImage sets it.
    /// </summary>
    private void SetRarityIconCup(int id, Transform panel)
    {
        GameObject rare = panel.Find("Rare").gameObject;
        bool isFind = GameCommonManager.SetRarityShortImage(rare, id);
        if (!isFind)
        {
            rare.SetActive(false);
        }
    }

    /// <summary>
    /// The integer is cast straight to PositionId, so callers must pass values from that enum's
    /// range.
    /// </summary>
    private void SetPositionIconCup(int position, Transform panel)
    {
        GameObject mark = panel.Find("Position").gameObject;

        GameCommonManager.SetPositionImage(mark, (PositionId)position);
    }


    /// <summary>
    /// Unlike createStatsWindow, reads skills, shots and set plays from m_cupStats fields directly.
    /// Possession comes from the StatsData result, because SetCupStats has already scaled it.
    /// </summary>
    private void createStatsWindowCup()
    {
        FormationData playerFormationData = FormationDataManager.Get(m_cupStats.user_formation);
        FormationData oppoFormationData = FormationDataManager.Get(m_cupStats.opponent_formation);

        string myFormationName = string.Empty;
        string oppFormationName = string.Empty;

        if (playerFormationData != null)
        {
            myFormationName = playerFormationData.name;
        }
        if (oppoFormationData != null)
        {
            oppFormationName = oppoFormationData.name;
        }
        eMainPanelDataText[MAIN_PANEL_SCORE_PLAYER].text = ePlayerPoint.text;
        eMainPanelDataText[MAIN_PANEL_SCORE_OPPONENT].text = eOpponentPoint.text;
        eMainPanelDataText[MAIN_PANEL_FORMATION].text = TextDataManager.Change("MSG_MATCH_T_STATS_01");
        eMainPanelDataText[MAIN_PANEL_FORMATION_PLAYER].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_15"), myFormationName);
        eMainPanelDataText[MAIN_PANEL_FORMATION_OPPONENT].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_21"), oppFormationName);
        eMainPanelDataText[MAIN_PANEL_POSSESSION].text = TextDataManager.Change("MSG_MATCH_T_STATS_02");

        // The values stored by SetCupStats with its threshold are shown here. For example 6 is
        // shown as 60 and 55 is shown as 55.
        eMainPanelDataText[MAIN_PANEL_POSSESSION_PLAYER].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_16"), StatsData.GetInstance().m_Result.m_Possession[0]);

        eMainPanelDataText[MAIN_PANEL_POSSESSION_OPPONENT].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_22"), StatsData.GetInstance().m_Result.m_Possession[1]);

        eMainPanelDataText[MAIN_PANEL_SKILL_ACTIVATE].text = TextDataManager.Change("MSG_MATCH_T_STATS_03");
        eMainPanelDataText[MAIN_PANEL_SKILL_ACTIVATE_PLAYER].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_17"), m_cupStats.user_skill.ToString());
        eMainPanelDataText[MAIN_PANEL_SKILL_ACTIVATE_OPPONENT].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_23"), m_cupStats.opponent_skill.ToString());
        eMainPanelDataText[MAIN_PANEL_SHOOT_NUM].text = TextDataManager.Change("MSG_MATCH_T_STATS_04");
        eMainPanelDataText[MAIN_PANEL_SHOOT_NUM_PLAYER].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_18"), m_cupStats.user_shoot.ToString());
        eMainPanelDataText[MAIN_PANEL_SHOOT_NUM_OPPONENT].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_24"), m_cupStats.opponent_shoot.ToString());
        eMainPanelDataText[MAIN_PANEL_SET_PLAY].text = TextDataManager.Change("MSG_MATCH_T_STATS_05");
        eMainPanelDataText[MAIN_PANEL_SET_PLAY_PLAYER].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_19"), m_cupStats.user_set_play.ToString());
        eMainPanelDataText[MAIN_PANEL_SET_PLAY_OPPONENT].text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_25"), m_cupStats.opponent_set_play.ToString());
    }


    /// <summary>
    /// Fills both rating pages from the cup data. The two sides use different slot rules, described
    /// below.
    /// </summary>
    private void CreateEvaluationListCup()
    {
        GameObject nationalityFlag = ePlayerEvaluation.transform.Find("NameWindow00/Flag").gameObject;
        // The user's flag comes from the logged-in user's data; Value reads the nullable
        // nationality ID.
        GameCommonManager.SetNationalityImage(nationalityFlag, GameStateManager.mUserData.mValue.nationality_id.Value, true);
        GameCommonManager.SetNationalityImage(ePlayerFlag.gameObject, GameStateManager.mUserData.mValue.nationality_id.Value, true);

        // チーム名を代入
        Text nameTextComp2 = ePlayerEvaluation.transform.Find("NameWindow00/NameText").GetComponent<Text>();
        if (ReferenceEquals(nameTextComp2, null) == false && nameTextComp2 != null)
        {
            nameTextComp2.text = ePlayerTeamName.text;
        }
        ePlayerEvaluation.transform.Find("StartingText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_T_STATS_10");
        ePlayerEvaluation.transform.Find("ReserveText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_T_STATS_11");

        GameObject nationalityFlagEnemy = eOpponentEvaluation.transform.Find("NameWindow00/Flag").gameObject;
        // Nationality 0 is passed when there is no cup data or no opponent user.
        int nationalityId = 0;
        if (m_cupStats != null && m_cupStats.other_user != null) 
        {
            nationalityId = m_cupStats.other_user.nationality_id;
        }
        GameCommonManager.SetNationalityImage(nationalityFlagEnemy, nationalityId, true);
        GameCommonManager.SetNationalityImage(eOpponentFlag.gameObject, nationalityId, true);

        // チーム名を代入
        Text nameTextComp = eOpponentEvaluation.transform.Find("NameWindow00/NameText").GetComponent<Text>();
        if (ReferenceEquals(nameTextComp, null) == false && nameTextComp != null)
        {
            nameTextComp.text = eOpponentTeamName.text;
        }
        eOpponentEvaluation.transform.Find("StartingText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_T_STATS_10");
        eOpponentEvaluation.transform.Find("ReserveText").GetComponent<Text>().text = TextDataManager.Change("MSG_MATCH_T_STATS_11");

        if (m_cupStats != null)
        {
            //プレイヤー側
            int plyereNum = 0;
            // User side: entries with footballer_id 0 carry the coach rating and never take a
            // slot. A footballer takes the next slot only if PcFootballerDataManager knows it, it
            // has a name, and it has a non-zero rate, so failed entries leave no gaps.
            if (m_cupStats.user_rating_footballers != null)
            {
                for (int ii = 0; ii < m_cupStats.user_rating_footballers.Count; ii++)
                {
                    //footballer_idが0はコーチの評価
                    if (m_cupStats.user_rating_footballers[ii].footballer_id == 0)
                    {
                        SetCoachEvaluation(m_cupStats.user_rating_footballers[ii].rate.Value);
                        continue;
                    }

                    // Once 16 slots are filled, the loop keeps running instead of breaking, so a
                    // coach entry later in the list is still applied.
                    if (plyereNum >= 16) continue;

                    // The slot is hidden first and shown again only when every check passes. A
                    // failed entry leaves plyereNum unchanged, so the next entry reuses the same
                    // slot.
                    Transform review = ePlayerEvaluation.transform.Find("PlayerReview" + plyereNum.ToString().PadLeft(2, '0'));
                    review.gameObject.SetActive(false);

                    CommonFootballerData commonFootballerData = PcFootballerDataManager.Get(m_cupStats.user_rating_footballers[ii].footballer_id);
                    if (commonFootballerData != null)
                    {
                        // The name carried by the rating entry is preferred; the master data name
                        // is the fallback.
                        string name = m_cupStats.user_rating_footballers[ii].footballer_name ?? commonFootballerData.name;
                        if (name == null) continue;
                        // A missing rate or a rate of exactly 0 skips the footballer, unlike the
                        // opponent side.
                        if (!m_cupStats.user_rating_footballers[ii].rate.HasValue || m_cupStats.user_rating_footballers[ii].rate == 0) continue;

                        string playingYear = commonFootballerData.playing_year;

                        review.gameObject.SetActive(true);
                        UnityEngine.UI.Text nameUI = review.Find("Name").gameObject.GetComponent<UnityEngine.UI.Text>();
                        // 名前に言語変換した年度を付けて表示させる
                        string combineFootballerName = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), name, playingYear);
                        nameUI.text = combineFootballerName;

                        float rateVal = m_cupStats.user_rating_footballers[ii].rate.Value;
                        string rateStr;

                        if (rateVal < 1.0f)
                        {
                            rateStr = TextDataManager.Change("MSG_MATCH_T_STATS_12");
                        }
                        else
                        {
                            rateStr = rateVal.ToString("F1");
                        }

                        UnityEngine.UI.Text pointUI = review.Find("Point").gameObject.GetComponent<UnityEngine.UI.Text>();
                        pointUI.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_35"), rateStr);

                        SetPositionIconCup((int)commonFootballerData.position_id, review);
                        SetRarityIconCup(commonFootballerData.other_pc_footballers_specialty_id, review);

                        plyereNum += 1;
                    }
                }
            }
            // Hides the slots after the last filled one; for example, 11 shown footballers hide
            // slots 11 to 15.
            int wariate = 16 - plyereNum;
            if (wariate > 0)
            {
                for (int ii = 0; ii < wariate; ii++)
                {
                    Transform review = ePlayerEvaluation.transform.Find("PlayerReview" + (plyereNum + ii).ToString().PadLeft(2, '0'));
                    review.gameObject.SetActive(false);
                }
            }

            // 相手側
            for (int ii = 0; ii < 16; ii++)
            {
                // Opponent side: entry ii always goes to slot ii. There is no coach filtering and
                // no compaction, so an entry that fails a check leaves its slot hidden as a gap.
                // Entries past the sixteenth are ignored, and slots beyond the list's count stay
                // hidden.
                Transform review = eOpponentEvaluation.transform.Find("PlayerReview" + ii.ToString().PadLeft(2, '0'));
                review.gameObject.SetActive(false);

                if (m_cupStats.opponent_rating_footballers != null && ii < m_cupStats.opponent_rating_footballers.Count) 
                {
                    CommonFootballerData commonFootballerData = PcFootballerDataManager.Get(m_cupStats.opponent_rating_footballers[ii].footballer_id);
                    if (commonFootballerData != null) 
                    {
                        // Name resolution follows the user side: the rating entry's name first,
                        // then the master data name.
                        string name = m_cupStats.opponent_rating_footballers[ii].footballer_name ?? commonFootballerData.name;
                        
                        if (name == null) continue;
                        
                        string playingYear = commonFootballerData.playing_year;

                        review.gameObject.SetActive(true);
                        UnityEngine.UI.Text nameUI = review.Find("Name").gameObject.GetComponent<UnityEngine.UI.Text>();
                        // 名前に言語変換した年度を付けて表示させる
                        string combineFootballerName = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), name, playingYear);
                        nameUI.text = combineFootballerName;

                        // A missing rate still shows the footballer, with the MSG_MATCH_T_STATS_12
                        // text in the Point field, where the user side would skip them.
                        if (m_cupStats.opponent_rating_footballers[ii].rate.HasValue)
                        {
                            float rateVal = m_cupStats.opponent_rating_footballers[ii].rate.Value;
                            string rateStr;
                            if (rateVal < 1.0f)
                            {
                                rateStr = TextDataManager.Change("MSG_MATCH_T_STATS_12");
                            }
                            else
                            {
                                rateStr = rateVal.ToString("F1");
                            }

                            UnityEngine.UI.Text pointUI = review.Find("Point").gameObject.GetComponent<UnityEngine.UI.Text>();
                            pointUI.text = string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_35"), rateStr);
                        }
                        else
                        {
                            UnityEngine.UI.Text pointUI = review.Find("Point").gameObject.GetComponent<UnityEngine.UI.Text>();
                            pointUI.text = TextDataManager.Change("MSG_MATCH_T_STATS_12");
                        }

                        SetPositionIconCup((int)commonFootballerData.position_id, review);
                        SetRarityIconCup(commonFootballerData.other_pc_footballers_specialty_id, review);
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// After clearing, the next OnEnable rebuilds the panels from the finished match in TheGame.
    /// </summary>
    public void ClearCupStats()
    {
        m_cupStats = null;
    }

}
