using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The competition modes around matches, from the player on Top: the advertise demo, a cup entry
/// the regulation refuses, a career league and its raid.
/// </summary>
public class CareerTests
{
    private static readonly SceneChanger.SceneName[] s_advertiseScenes =
    {
        SceneChanger.SceneName.ADVERTISE01, SceneChanger.SceneName.ADVERTISE02, SceneChanger.SceneName.ADVERTISE03,
        SceneChanger.SceneName.ADVERTISE04, SceneChanger.SceneName.ADVERTISE05, SceneChanger.SceneName.ADVERTISE06,
        SceneChanger.SceneName.ADVERTISE07,
    };

    private static bool isShown(SceneChanger.SceneName name)
    {
        GameObject scene = SceneChanger.Instance.GetScene(name);
        return scene != null && scene.activeSelf;
    }

    // Some active Text on the screen shows the text.
    private static bool shows(string text)
    {
        return Object.FindObjectsOfType<UnityEngine.UI.Text>().Any(t => t.isActiveAndEnabled && t.text != null && t.text.Contains(text));
    }

    private const int FRAMES = 30 * 60;
    private const int TRANSACTION_NOT_FOUND = 1111;

    // The panel of the career screen's list for the area or league (the first of ids the list
    // shows), clicked as the player taps it.
    private static bool clickPanel(Runner runner, params int[] ids)
    {
        AreaObject panel = null;
        if (!runner.RunUntil(() => (panel = Object.FindObjectsOfType<AreaObject>().Where(a => a.mIsUse && a.gameObject.activeInHierarchy && ids.Contains(a.GetId())).OrderBy(a => System.Array.IndexOf(ids, a.GetId())).FirstOrDefault()) != null, FRAMES))
            return false;
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(panel.gameObject)));
        return true;
    }

    private static bool dialogShown()
    {
        return Object.FindObjectsOfType<BaseDialog>().Any(d => d.gameObject.activeInHierarchy);
    }

    // The dialog shown with the button (Yes, No), answered with it.
    private static void answer(Runner runner, string button)
    {
        BaseDialog dialog = null;
        Assert.True(runner.RunUntil(() => (dialog = Object.FindObjectsOfType<BaseDialog>().FirstOrDefault(d => d.gameObject.activeInHierarchy
            && runner.Find(Runner.PathOf(d.gameObject) + "/eButton" + button)?.activeInHierarchy == true)) != null, FRAMES));
        runner.RunFrames(10);
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(dialog.gameObject) + "/eButton" + button));
    }

    // The footer's game menu, then its sub-menu's entry (1 career, 3 cup), a tap each.
    private static void openGameMenu(Runner runner, int entry)
    {
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click MenuFooter(Clone)/e_EventTriggers[2]"));
        Assert.True(runner.RunUntil(() => runner.Find("e_FooterSubMenuParent/e_SubMenuPrefabs(Clone)[2]").activeInHierarchy, 30 * 5));
        runner.RunFrames(15);
        Assert.StartsWith("clicked", runner.Execute("click e_FooterSubMenuParent/e_SubMenuPrefabs(Clone)[2]/e_ButtonCache[" + entry + "]"));
    }

    [Fact]
    public void AdvertiseScenesPlayInOrderAndEnd()
    {
        Runner runner = Session.StartAtTop("FC Advertise");
        var played = new List<SceneChanger.SceneName>();

        // The demos of the club's division (advertise_demos: scenes 02, 01, 03 with seq 2, 1, 3; 04
        // is another division's, 05's time is over) play one at a time in seq order, then the demo
        // ends with none shown.
        bool ended = runner.RunUntil(() =>
        {
            foreach (SceneChanger.SceneName name in s_advertiseScenes.Where(isShown))
            {
                if (played.Count == 0 || played[played.Count - 1] != name)
                    played.Add(name);
            }
            return played.Count > 0 && !s_advertiseScenes.Any(isShown);
        }, 30 * 60);

        Assert.True(ended);
        Assert.Equal(new[] { SceneChanger.SceneName.ADVERTISE01, SceneChanger.SceneName.ADVERTISE02, SceneChanger.SceneName.ADVERTISE03 }, played);
    }

    [Fact]
    public void CupEntryIsRefusedForItsRuleAndTheRookiesPlayItsMatchToItsResult()
    {
        // Another club entered in the Rookie Cup with its second team (its rookies), the cup's opponent.
        enterRookies("FC Cup Rival");
        Runner runner = Session.StartAtTop("FC Regulation");

        // The game menu's cup: the cups open for entry, the regulation cup (Rookie Cup: footballers
        // of rarity 1 only) shown.
        openGameMenu(runner, 3);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CUP), 30 * 30));
        Assert.Equal(CupType.REGULATION, GameStateManager.mCurrentCupData.cupType);

        // The starting line-up for the entry, then the entry with the club's starting team (its
        // field players are of rarity 2).
        openEntryFormation(runner);
        Assert.StartsWith("clicked", runner.Execute("click eTacticalList/eStartBtn/eButtons[4]"));
        runner.RunFrames(30);

        // Refused with the rule it breaks; nothing entered.
        string rule = TextFormatter.Format(TextDataManager.Change("MSG_ARENA_T_REGULATION_LIMIT_RARITY_MAX"), 1);
        Assert.True(shows(TextDataManager.Change("MSG_COMMON_D_REGULATION")));
        Assert.True(shows(rule));
        Assert.Equal((int)CupType.NONE, SaveDataManager.Data.m_EntryCupType);
        Assert.Null(GameStateManager.mCurrentCupData.next_game_info);

        // The next team (its rookies, of rarity 1) is entered: saved, the entry's notice, back to the cup.
        answer(runner, "Ok");
        Assert.StartsWith("clicked", runner.Execute("click eDeckSwitchBtn/eRightBtn"));
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click eTacticalList/eStartBtn/eButtons[4]"));
        answer(runner, "Ok");
        answer(runner, "Ok");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CUP), FRAMES));
        Assert.Equal((int)CupType.REGULATION, SaveDataManager.Data.m_EntryCupType);
        // The cup's panel shows its main award, the winner's of the cup's award group.
        Assert.True(runner.RunUntil(() => shows("Club money x3000"), FRAMES));

        // Get Ready: the match against the rival, played to its result; the result's next returns to the cup, whose
        // panel shows the game played, and Get Ready again shows the cup's next opponent.
        Assert.True(runner.RunUntil(() => GameStateManager.mCurrentCupData.mCurrentCupResult != null, FRAMES));
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click CupMenuPanel/e_BtnGetReady"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
        Assert.Equal("FC Cup Rival", GameStateManager.mCurrentCupData.opponentData.user.club_name);
        TheGame game = playMatch(runner);
        Assert.Equal(TheGame.MatchType.RegulationRepresentationGame, game.m_MatchType);
        int scored = game.m_GameResult.HomeScore, conceded = game.m_GameResult.AwayScore;
        Assert.StartsWith("clicked", runner.Execute("click eResult/eNext"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CUP) && GameStateManager.mCurrentCupData.GetWin() + GameStateManager.mCurrentCupData.GetDraw() + GameStateManager.mCurrentCupData.GetLose() == 1, FRAMES));
        runner.RunFrames(30);
        Assert.True(shows(TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_RESULT02"), scored > conceded ? 1 : 0, scored == conceded ? 1 : 0, scored < conceded ? 1 : 0)));
        Assert.StartsWith("clicked", runner.Execute("click CupMenuPanel/e_BtnGetReady"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
        Assert.Equal("FC Cup Rival", GameStateManager.mCurrentCupData.opponentData.user.club_name);
    }

    [Fact]
    public void TheCupsScoreShowsItsTableAndTheTablesStatsTheClubsMatches()
    {
        // The club and a rival entered in the Rookie Cup: the rival has won a match 3-1, the club has lost its one 0-2.
        string rival = enterRookies("FC Table Rival"), uuid = enterRookies("FC Table");
        cupMatch(rival, 3, 1);
        string opponent = cupMatch(uuid, 0, 2);
        Runner runner = Session.StartAtTop(uuid: uuid);
        openEnteredCup(runner);

        // The panel's score: the cup's table at the club's page, each club's row with its record and points.
        Assert.StartsWith("clicked", runner.Execute("click CupMenuPanel/ScorePanel"));
        Assert.True(runner.RunUntil(() => row("FC Table Rival") != null, FRAMES));
        Assert.Equal(new[] { "W1", "D0", "L0", "3 pts" }, row("FC Table Rival"));
        Assert.Equal(new[] { "W0", "D0", "L1", "0 pts" }, row("FC Table"));

        // The table's stats button: the club's matches, the one played against its opponent at its score.
        Assert.StartsWith("clicked", runner.Execute("click e_CupRanking/SafeAreaHeight/FrameWindow/Aspect/StatsButton"));
        CupMatchListPanel match = null;
        Assert.True(runner.RunUntil(() => (match = Object.FindObjectsOfType<CupMatchListPanel>().SingleOrDefault(p => p.isActiveAndEnabled)) != null, FRAMES));
        Assert.Equal(new[] { opponent, "0", "2" }, new[] { "Text_ClubName", "Text_Score 1", "Text_Score 2" }.Select(text => match.transform.Find(text).GetComponent<UnityEngine.UI.Text>().text));
    }

    [Fact]
    public void TheCupsAwardListShowsTheCupsInformationAndItsFriendButtonTheHelpers()
    {
        Runner runner = Session.StartAtTop("FC Cup Info");
        openGameMenu(runner, 3);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CUP), FRAMES));
        runner.RunFrames(30);

        // The award list: the cup's information on its prizes' tab; its schedule's tab opens the schedule's page; back closes it.
        Assert.StartsWith("clicked", runner.Execute("click e_BtnAwardList"));
        CupInfoPanel info = Object.FindObjectOfType<CupInfoPanel>();
        Assert.True(info.e_AwardWindow.activeInHierarchy);
        // Its main award, the winner's of the cup's award group: club money.
        GameObject award = info.e_AwardChild[(int)CupInfoPanel.AWARD_CHILD.ITEM_TEXT];
        Assert.True(award.activeInHierarchy);
        Assert.Equal("Club money", award.GetComponent<UnityEngine.UI.Text>().text);
        Assert.StartsWith("clicked", runner.Execute("click e_CupInfoPanel/e_ButtonCupSchedule"));
        Assert.False(info.e_AwardWindow.activeSelf);
        Assert.True(info.IsOpenWebView());
        // The tabs are one group, each label on its toggle: the prizes' tab, tapped once, shows the prizes alone again.
        Assert.False(info.e_ButtonMainAward.isOn);
        Assert.Same(info.e_ButtonCupSchedule.gameObject, info.e_ToggleLabels[1].gameObject);
        Assert.StartsWith("clicked", runner.Execute("click e_CupInfoPanel/e_ButtonMainAward"));
        Assert.True(info.e_AwardWindow.activeSelf);
        Assert.False(info.e_ButtonCupSchedule.isOn || info.IsOpenWebView());
        runner.Execute("back");
        Assert.True(runner.RunUntil(() => !info.gameObject.activeSelf, FRAMES));

        // The friend button: the helper settings, closed by their close button.
        Assert.StartsWith("clicked", runner.Execute("click e_BtnFriend"));
        Assert.True(runner.RunUntil(() => RentalPlayer.IsActive(), FRAMES));
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click FriendRental/eCloseButton"));
        Assert.True(runner.RunUntil(() => !RentalPlayer.IsActive(), FRAMES));
    }

    [Fact]
    public void TheGuildCupsRecordShowsTheCupsInformationAndThePointsSummary()
    {
        Runner runner = Session.StartAtTop(uuid: guildMaster("FC Guild Info"));
        openGameMenu(runner, 5);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.UNION_CUP_TOP_MENU), FRAMES));
        runner.RunFrames(30);

        // The record's cup data button: the cup's information, its guild awards' tab; back returns to the record.
        Assert.StartsWith("clicked", runner.Execute("click eUnionCupSituationScore/button[1]"));
        UnionCupInfo info = null;
        Assert.True(runner.RunUntil(() => (info = Object.FindObjectsOfType<UnionCupInfo>().FirstOrDefault(x => x.name.EndsWith("(Clone)") && x.gameObject.activeInHierarchy)) != null, FRAMES));
        runner.RunFrames(10);
        Assert.StartsWith("clicked", runner.Execute("click eUnionCupInfoPrefab(Clone)/eLabelToggles[1]"));
        Assert.Equal(info.eUnionRewardText.text, info.eSubTitleText.text);
        Assert.True(info.eWebViewPanels[1].gameObject.activeSelf);
        // The tabs are one group, the first label on its toggle: the schedule's page is hidden, and one tap shows it alone again.
        Assert.Same(info.eToggle.gameObject, info.eLabelToggles[0].gameObject);
        Assert.False(info.eToggle.isOn || info.eWebViewPanels[0].GetVisibility());
        Assert.StartsWith("clicked", runner.Execute("click eUnionCupInfoPrefab(Clone)/eToggle"));
        Assert.True(info.eWebViewPanels[0].GetVisibility());
        Assert.False(info.eLabelToggles[1].GetComponent<UnityEngine.UI.Toggle>().isOn || info.eWebViewPanels[1].GetVisibility());
        runner.Execute("back");
        Assert.True(runner.RunUntil(() => !info.gameObject.activeSelf, FRAMES));

        // The points' detail: their summary.
        Assert.StartsWith("clicked", runner.Execute("click eUnionCupSituationScore/eTotalPointDetailText"));
        Assert.True(runner.RunUntil(() => shows(TextDataManager.Change("MSG_GUILD_T_UNION_SCORE_SUMMARY")), FRAMES));
    }

    [Fact]
    public void TheTablesStatsAreRefusedBeforeTheClubHasPlayed()
    {
        Runner runner = Session.StartAtTop(uuid: enterRookies("FC Unplayed"));
        openEnteredCup(runner);
        Assert.StartsWith("clicked", runner.Execute("click CupMenuPanel/ScorePanel"));
        Assert.True(runner.RunUntil(() => row("FC Unplayed") != null, FRAMES));
        Assert.StartsWith("clicked", runner.Execute("click e_CupRanking/SafeAreaHeight/FrameWindow/Aspect/StatsButton"));
        Assert.True(runner.RunUntil(() => shows(TextDataManager.Change("MSG_CUPSTATS_T_09")), FRAMES));
        Assert.False(Object.FindObjectOfType<CupScene>().e_CupMatchList.gameObject.activeSelf);
    }

    // The record and points the shown table's row of the club holds (null while none shows it).
    private static string[] row(string club)
    {
        CupRankingPanel panel = Object.FindObjectsOfType<CupRankingPanel>().FirstOrDefault(p => p.isActiveAndEnabled && p.transform.parent.name == "RankingLayout" && p.transform.Find("Text_UserName").GetComponent<UnityEngine.UI.Text>().text == club);
        return panel == null ? null : new[] { "Text_Win", "Text_Draw", "Text_Lose", "Text_Pts" }.Select(text => panel.transform.Find(text).GetComponent<UnityEngine.UI.Text>().text).ToArray();
    }

    [Fact]
    public void ACupEntryIsCancelledFromTheFormationsSubMenu()
    {
        string uuid = enterRookies("FC Withdrawn");
        Runner runner = Session.StartAtTop(uuid: uuid);
        openGameMenu(runner, 3);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CUP), FRAMES));

        // The starting line-up shows the entered team; the sub-menu's entry cancel, answered yes: the server forgets the
        // entry, the formation no longer holds it and its cancel button locks.
        openEntryFormation(runner);
        Assert.Equal((int)CupType.REGULATION, TeamManager.mInstance.mEditTeam.mEntryCupType);
        Assert.StartsWith("clicked", runner.Execute("click eTacticalList/eSubMenuBtn"));
        runner.RunFrames(10);
        FormationMenu.SubMenuWindow menu = Object.FindObjectOfType<FormationMenu.SubMenuWindow>();
        Assert.StartsWith("clicked", runner.Execute("click eSubMenu/eEntryCancelBtn"));
        answer(runner, "Yes");
        Assert.True(runner.RunUntil(() => menu.eEntryCancelBtn.mLocked, FRAMES));
        Assert.Equal(0, TeamManager.mInstance.mEditTeam.mEntryCupType);
        Assert.Empty(Session.Call("get_possibility_cup", new JsonObject(), uuid)["current_cups"].AsArray());
        // A cup the club is not entered in has no entry to cancel.
        Assert.Equal(1030, (int)Session.Call("cancel_cup_entry", rookieCup(), uuid)["status_code"]);
    }

    [Fact]
    public void ACupMatchGivenUpAtHalfTimeIsSavedAtItsScore()
    {
        enterRookies("FC Cup Walkout Rival");
        string uuid = enterRookies("FC Cup Walkout", 7);
        Runner runner = Session.StartAtTop(uuid: uuid);
        openEnteredCup(runner);

        // Get Ready, the first half, then the header's back answered yes: the cup's result holds the game at its half-time score.
        Assert.StartsWith("clicked", runner.Execute("click CupMenuPanel/e_BtnGetReady"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
        TheGame game = playFirstHalf(runner);
        // The deck's seven substitutes all sit on the bench.
        Assert.Equal(7, TeamManager.mInstance.mPlayerTeam.mSubPlayers.Count(x => x != null));
        runner.RunFrames(60);
        Assert.StartsWith("clicked", runner.Execute("click MenuCommon(Clone)/e_Header/LeftFitUI/Return"));
        answer(runner, "Yes");
        JsonNode result = null;
        Assert.True(runner.RunUntil(() => (int)(result = Session.Call("get_cup_info", rookieCup(), uuid)["current_cup_result"])["phase_1_win"] + (int)result["phase_1_lose"] + (int)result["phase_1_draw"] == 1, FRAMES));
        Assert.Equal(game.m_GameResult.m_HomeScore - game.m_GameResult.m_AwayScore, (int)result["phase_1_goal_diff"]);
    }

    // The game menu's cup, once it shows the result of the cup the club entered.
    private static void openEnteredCup(Runner runner)
    {
        openGameMenu(runner, 3);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CUP) && GameStateManager.mCurrentCupData.mCurrentCupResult != null, FRAMES));
        runner.RunFrames(30);
    }

    // A club entered in the Rookie Cup (regulation cup 1) with its second team, its rookies (on its bench the first team's
    // first footballers, as many as asked).
    private static string enterRookies(string club, int bench = 0)
    {
        string uuid = Session.KnownUser(club);
        JsonArray teams = Session.Call("get_user_team", new JsonObject(), uuid)["user_teams"].AsArray();
        JsonObject rookies = teams[1].DeepClone().AsObject();
        for (int i = 1; i <= bench; i++)
            rookies["user_footballer_id_bench" + i] = teams[0]["user_footballer_id" + i].DeepClone();
        rookies["cup_type"] = (int)CupType.REGULATION;
        rookies["target_schedule_value"] = 1;
        rookies["deck_type"] = 3;
        Assert.Equal(0, (int)Session.Call("save_user_team", rookies, uuid)["status_code"]);
        return uuid;
    }

    // The Rookie Cup (regulation cup 1), as a request names it.
    private static JsonObject rookieCup()
    {
        return new JsonObject { ["cup_type"] = (int)CupType.REGULATION, ["target_schedule_value"] = 1 };
    }

    // A Rookie Cup match the club played earlier against its next opponent, at that score; the opponent's club name.
    private static string cupMatch(string uuid, int scored, int conceded)
    {
        JsonObject next = Session.Call("get_cup_match_opponent", rookieCup(), uuid), result = rookieCup();
        result["transaction_key"] = next["transaction_key"].DeepClone();
        result["user_score"] = scored;
        result["opponent_score"] = conceded;
        Assert.Equal(0, (int)Session.Call("save_cup_match", result, uuid)["status_code"]);
        return (string)next["opponent"]["other_user"]["club_name"];
    }

    [Fact]
    public void AGuildCupMatchIsPlayedToItsResult()
    {
        // The club's guild, and a club of another guild, the guild cup's opponent.
        guildMaster("FC Guild Rival");
        string uuid = guildMaster("FC Guild Cup");
        Runner runner = Session.StartAtTop(uuid: uuid);

        // The game menu's guild cup, its Get Ready, the club's menu's next game: the match against the rival, played to
        // its result, whose points the club's guild cup result holds; the result's next and its score window return to the
        // club's menu.
        openGuildCupMenu(runner);
        // (its help: the guild cup's topic)
        Session.HelpShows(runner, "e_HelpButton", HelpDefine.HelpID.help_57);
        Assert.StartsWith("clicked", runner.Execute("click eNextGameButton"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
        // (a club of another guild: the rival, or the club of a guild another test has made on the same server)
        Assert.NotEqual("FC Guild Cup", UnionCupDataManager.mOpponent.other_user.club_name);
        TheGame game = playMatch(runner);
        Assert.Equal(TheGame.MatchType.GuildMatch, game.m_MatchType);
        int scored = game.m_GameResult.HomeScore, conceded = game.m_GameResult.AwayScore;
        // The points (game_constants): 10 for taking part, 30 a win and 10 a draw, 5 a goal scored and 5 a goal of difference, 1
        // for each ten percent of possession (the row the result shows).
        int points = 10 + (scored > conceded ? 30 : scored == conceded ? 10 : 0) + 5 * scored + 5 * System.Math.Max(0, scored - conceded)
            + MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_possession;
        JsonNode result = null;
        Assert.True(runner.RunUntil(() => (result = Session.Call("get_guild_cup_info", new JsonObject(), uuid)["current_user_guild_cup_result"]) != null && (int)result["week_total_point"] > 0, FRAMES));
        Assert.Equal(points, (int)result["week_total_point"]);
        // The result's evaluation button shows the points' evaluation (its total row the points), which taps move on and close.
        ResultWindowManager window = Object.FindObjectOfType<ResultWindowManager>();
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(window.eScoreEvaluate)));
        Assert.True(window.e_GuildScoreEvaluate.gameObject.activeInHierarchy);
        Assert.Equal(points + " pt", window.e_GuildScoreEvaluate.eEvaluateLine[(int)GuildScoreEvaluate.ROW.TOTAL].eText[(int)GuildScoreEvaluate.COLUMN.POINT].text);
        for (int tap = 0; tap < 10 && window.e_GuildScoreEvaluate.gameObject.activeInHierarchy; tap++)
        {
            Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(window.e_GuildScoreEvaluate.gameObject)));
            runner.RunFrames(10);
        }
        Assert.False(window.e_GuildScoreEvaluate.gameObject.activeInHierarchy);
        Assert.StartsWith("clicked", runner.Execute("click eResult/eNext"));
        UnionScoreResultWindow score = Object.FindObjectOfType<ResultWindowManager>().e_UnionScoreWindow;
        Assert.True(runner.RunUntil(() => score.gameObject.activeInHierarchy && score.IsAnimEnd(), FRAMES));
        // Its score window has counted up to the day's points and the week's total: the match's points (the club's first match).
        Assert.Equal(points.ToString(), score.e_ScoreEffect.e_Target.text);
        Assert.Equal(points.ToString(), score.e_TotalScoreEffect.e_Target.text);
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(score.gameObject)));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.UNION_CUP_USER_MENU), FRAMES));
    }

    [Fact]
    public void RegulationButtonOfTheEntryShowsTheCupsRulesAndTheHelpButtonsTheirTopics()
    {
        Runner runner = Session.StartAtTop("FC Rulebook");
        openGameMenu(runner, 3);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CUP), 30 * 30));

        // The cup's help: the help window at the cup's topic, its categories open (their open animations ended); another
        // category opens at a tap, its topic shows at a tap, a tap closes the category; back leaves the window, not the cup.
        runner.RunFrames(30);
        HelpCategoryManager help = Session.HelpShows(runner, "CupMenuPanel/e_BtnHelp", HelpDefine.HelpID.help_56, true);
        HelpToggleButton topic(HelpDefine.HelpID id) => help.GetComponentsInChildren<HelpToggleButton>().Single(t => t.mHelpID == id);
        Assert.True(runner.RunUntil(() => !help.eVerticalObj.GetComponent<UnityEngine.UI.Mask>().enabled, 30 * 5));
        Assert.True(topic(HelpDefine.HelpID.help_40).eToggle.isOn && topic(HelpDefine.HelpID.help_55).eToggle.isOn);
        HelpToggleButton club = topic(HelpDefine.HelpID.help_2);
        Assert.Same(club.eToggle.gameObject, club.eLabelToggle.gameObject);
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(club.eToggle.gameObject)));
        Assert.True(club.eToggle.isOn && club.eAnimator.GetBool("Open"));
        Assert.Equal(138 * 5 + 20, ((HelpLargeVerticalController)club).eLayout.preferredHeight); // its five topics shown
        Session.HelpShows(runner, Runner.PathOf(topic(HelpDefine.HelpID.help_3).eToggle.gameObject), HelpDefine.HelpID.help_3, true);
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(club.eToggle.gameObject)));
        Assert.False(club.eToggle.isOn || club.eAnimator.GetBool("Open"));
        runner.Execute("back");
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<HelpCategoryManager>() == null, 30 * 5));
        Assert.True(Session.IsActive(SceneChanger.SceneName.CUP));

        // The entry formation's help: its topic.
        openEntryFormation(runner);
        Session.HelpShows(runner, "eTacticalList/eHelpBtn", HelpDefine.HelpID.help_3);

        // The formation's regulation button: the rule book of the cup being entered, its name and
        // its rule.
        Assert.StartsWith("clicked", runner.Execute("click eTacticalList/eRegurationBtn"));
        runner.RunFrames(10);
        Assert.True(shows("Rookie Rules"));
        Assert.True(shows(TextFormatter.Format(TextDataManager.Change("MSG_ARENA_T_REGULATION_LIMIT_RARITY_MAX"), 1)));
    }

    [Fact]
    public void CareerLeagueEntryPlaysItsNextMatchToTheLeagueTable()
    {
        Runner runner = Session.StartAtTop("FC League");

        // The league entered from the career's lists; its next match starts against the first
        // rival, with the league's table of three clubs.
        enterLeague(runner);
        Assert.Equal(GameStateManager.GameMode.Career, GameStateManager.mGameMode);
        Assert.Equal(GameStateManager.CareerMatchType.Official, GameStateManager.mIsCareerMatchType);
        Assert.Equal(3, CareerDataManager.Instance.mLeagueRanking.Count);

        // The match is played to its end; its result stands in the league table, which the
        // player opens from the league: the result's next goes on through the raid that came
        // on, whose back button returns to the league.
        TheGame game = playMatch(runner);
        Assert.Equal(TheGame.MatchType.CareerMatch, game.m_MatchType);
        Assert.True(runner.RunUntil(() => CareerDataManager.Instance.mUserCareerLeagueResult.play_now_league == 1, FRAMES));
        toRaid(runner);
        Assert.StartsWith("clicked", runner.Execute("click MenuCommon(Clone)/e_Header/LeftFitUI/Return"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CAREER), FRAMES));
        // The career asks whether to go on with the entered league's match: no; it shows the area's leagues, whose list
        // holds the entered league's panel: its detail, then the detail's rank button.
        answer(runner, "No");
        CareerAreaItemPanel panel = null;
        Assert.True(runner.RunUntil(() => (panel = Object.FindObjectsOfType<CareerAreaItemPanel>().FirstOrDefault(p => p.gameObject.activeInHierarchy && p.ContentArea?.mId == CareerDataManager.Instance.EntriedNormalLeagueId)) != null, FRAMES));
        runner.RunFrames(60);
        Assert.False(runner.Find("Career/eAreaSelect/eRaidBattleLogWindow").activeSelf);
        // The career's help: the leagues' topic.
        Session.HelpShows(runner, "eAreaSelect/eHelpButton", HelpDefine.HelpID.help_50);
        // Its detail closed again leaves the league's panel, its match button with it; opened again, its rank button.
        string detailButton = "click " + Runner.PathOf(panel.eDetailButton.gameObject);
        CareerDetailLeaguePanel detail = null;
        bool opened() => (detail = Object.FindObjectsOfType<CareerDetailLeaguePanel>().FirstOrDefault(d => d.eRankButton.gameObject.activeInHierarchy)) != null;
        Assert.StartsWith("clicked", runner.Execute(detailButton));
        Assert.True(runner.RunUntil(opened, FRAMES));
        Assert.StartsWith("clicked", runner.Execute(detailButton));
        Assert.True(runner.RunUntil(() => detail == null, FRAMES));
        Assert.True(panel != null && panel.eMatchButton.gameObject.activeInHierarchy);
        Assert.Equal(TextDataManager.Change("MSG_CAREER_B_DETAIL_OPEN"), panel.eDetailButton.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.StartsWith("clicked", runner.Execute(detailButton));
        Assert.True(runner.RunUntil(opened, FRAMES));
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(detail.eRankButton.gameObject)));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.LEAGUE_RANKING), FRAMES));
        LeagueRanking own = CareerDataManager.Instance.mLeagueRanking.Single(r => r.opponent_type == (int)UserNPC_Flag.User);
        int scored = game.m_GameResult.HomeScore, conceded = game.m_GameResult.AwayScore;
        Assert.Equal(scored > conceded ? 3 : scored == conceded ? 1 : 0, own.point);
        Assert.Equal(scored - conceded, own.goal_diff);
        Assert.True(shows(TextFormatter.Format(TextDataManager.Change("MSG_LEAGUERANKING_T_RANKING"), own.ranking, "FC League", own.point, own.win, own.draw, own.lose, own.goal_diff)));
    }

    [Fact]
    public void TheLeagueListsMatchButtonEntersItsLeagueAndPlaysItsMatch()
    {
        Runner runner = Session.StartAtTop("FC Listed");

        // The legend buttons shown on the league's panels of the list.
        int[] legendButtons(int league) => Object.FindObjectsOfType<CareerAreaItemPanel>().Where(p => p.gameObject.activeInHierarchy && p.ContentArea?.mId == league)
            .Select(p => new[] { p.eLegendButtonNormal, p.eLegendButtonFieldEffect }.Count(b => b.gameObject.activeSelf)).ToArray();
        // Area 1's panel: its league list, where Junior League (no raid comes on in it, no legend) shows no legend button;
        // the header's return goes back to the areas.
        openCareer(runner);
        Assert.True(clickPanel(runner, 1));
        Assert.True(runner.RunUntil(() => legendButtons(1).Length == 1, FRAMES));
        runner.RunFrames(60);
        Assert.Equal(new[] { 0 }, legendButtons(1));
        Assert.StartsWith("clicked", runner.Execute("click MenuCommon(Clone)/e_Header/LeftFitUI/Return"));
        // Area 2's panel: its league list, where Local League (a raid comes on in it) shows one legend button and County League
        // none; County League's match button shows the league's entry dialog; yes goes on to its match, played to its result.
        Assert.True(clickPanel(runner, 2));
        CareerAreaItemPanel panel = null;
        Assert.True(runner.RunUntil(() => (panel = Object.FindObjectsOfType<CareerAreaItemPanel>().FirstOrDefault(p => p.gameObject.activeInHierarchy && p.ContentArea?.mId == 3)) != null, FRAMES));
        runner.RunFrames(60);
        Assert.Equal(new[] { 1 }, legendButtons(2));
        Assert.Equal(new[] { 0 }, legendButtons(3));
        // Local League's detail open, County League's opened closes it: its button shows open again.
        CareerAreaItemPanel local = Object.FindObjectsOfType<CareerAreaItemPanel>().Single(p => p.gameObject.activeInHierarchy && p.ContentArea?.mId == 2);
        foreach (CareerAreaItemPanel opened in new[] { local, panel })
        {
            Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(opened.eDetailButton.gameObject)));
            runner.RunFrames(60);
        }
        Assert.Equal(TextDataManager.Change("MSG_CAREER_B_DETAIL_OPEN"), local.eDetailButton.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(panel.eMatchButton.gameObject)));
        answer(runner, "Yes");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
        Assert.Equal(TheGame.MatchType.CareerMatch, playMatch(runner).m_MatchType);
        Assert.True(runner.RunUntil(() => (int?)Session.Call("get_league_stats", new JsonObject { ["league_id"] = 3 }, PlayerPrefs.GetString("UUID"))["user_career_league_result"]?["play_now_league"] == 1, FRAMES));
    }

    [Fact]
    public void TheLeagueListsRetireButtonLeavesTheEnteredLeagueAndHides()
    {
        Runner runner = Session.StartAtTop("FC Retired");
        string uuid = PlayerPrefs.GetString("UUID");

        // County League entered: the career screen asks whether to go on with its match; no shows area 2's league
        // list, where County League's panel shows the retire button, whose tap leaves the league and hides it.
        openCareer(runner, 3);
        answer(runner, "No");
        CareerAreaItemPanel panel = null;
        Assert.True(runner.RunUntil(() => (panel = Object.FindObjectsOfType<CareerAreaItemPanel>().FirstOrDefault(p => p.gameObject.activeInHierarchy && p.ContentArea?.mId == 3)) != null && panel.eRetireButton.gameObject.activeSelf, FRAMES));
        runner.RunFrames(60);
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(panel.eRetireButton.gameObject)));
        Assert.True(runner.RunUntil(() => !panel.eRetireButton.gameObject.activeSelf, FRAMES));
        Assert.Null(Session.Call("get_area_stats", new JsonObject { ["area_id"] = 2 }, uuid)["current_league_id"]);
        // The career opened again from the menu shows the area list.
        openGameMenu(runner, 1);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CAREER) && shows(TextDataManager.Change("MSG_AREA_T_AREA")), FRAMES));
    }

    [Fact]
    public void RaidMatchIsTakenPartIn()
    {
        Runner runner = Session.StartAtTop("FC Raid");
        string uuid = PlayerPrefs.GetString("UUID");

        // A league match played (Local League's advent rate is 100): a raid appeared. The result's
        // next button goes on to the league's result, where the raid club comes on; its button
        // goes to the raid.
        enterLeague(runner);
        playMatch(runner);
        toRaid(runner);
        Assert.True(shows("Storm Raiders"));
        Assert.StartsWith("clicked", runner.Execute("click CareerRaid/eMatchButton"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
        Assert.Equal(GameStateManager.CareerMatchType.Raid, GameStateManager.mIsCareerMatchType);
        Assert.Equal(1, CareerDataManager.Instance.GetLeagueRaidId());

        // The raid match is played to its end; the raid's record holds its result, and a win
        // raises the raid's level (from its first level, 1).
        TheGame game = playMatch(runner);
        Assert.Equal(TheGame.MatchType.CareerRaidMatch, game.m_MatchType);
        JsonObject record = null;
        Assert.True(runner.RunUntil(() => (record = Session.Call("get_user_career_raid_results", new JsonObject(), uuid)["user_career_raid_results"].AsArray().FirstOrDefault()?.AsObject()) != null, FRAMES));
        int scored = game.m_GameResult.HomeScore, conceded = game.m_GameResult.AwayScore;
        Assert.Equal(scored > conceded ? 1 : 0, (int)record["win"]);
        Assert.Equal(scored < conceded ? 1 : 0, (int)record["lose"]);
        Assert.Equal(scored == conceded ? 1 : 0, (int)record["draw"]);
        Assert.Equal(scored > conceded ? 2 : 1, (int)record["raid_level"]);

        // The result's next goes on to the league's next match (through the career's blank scene) with no exception.
        MatchTests.WatchExceptions();
        Assert.StartsWith("clicked", runner.Execute("click eResult/eNext"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH) && GameStateManager.mIsCareerMatchType == GameStateManager.CareerMatchType.Official, FRAMES));
        Assert.Empty(MatchTests.Exceptions);
    }

    [Fact]
    public void ALeagueMatchWithANextRivalGoesOnToTheNextMatch()
    {
        Runner runner = Session.StartAtTop("FC County");

        // County League (no raid comes on) after its first match: the result's next goes on to the match against the
        // second rival, Hill United, with no exception.
        enterLeague(runner, 3);
        playMatch(runner);
        MatchTests.WatchExceptions();
        Assert.StartsWith("clicked", runner.Execute("click eResult/eNext"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH) && CareerDataManager.Instance.mUserCareerLeagueResult.play_now_league == 1, FRAMES));
        Assert.Equal("Hill United", CareerDataManager.Instance.mNextMatchUser.club_name);
        Assert.Empty(MatchTests.Exceptions);
    }

    [Fact]
    public void AMatchGivenUpAtHalfTimeIsSavedAtItsScore()
    {
        Runner runner = Session.StartAtTop("FC Walkout");
        string uuid = PlayerPrefs.GetString("UUID");

        // County League's first match, given up at half time (the header's back, answered yes): the league table
        // holds it at its half-time score.
        enterLeague(runner, 3);
        TheGame game = playFirstHalf(runner);
        runner.RunFrames(60);
        Assert.StartsWith("clicked", runner.Execute("click MenuCommon(Clone)/e_Header/LeftFitUI/Return"));
        answer(runner, "Yes");
        JsonNode own = null;
        Assert.True(runner.RunUntil(() => (int)(own = Session.Call("get_league_stats", new JsonObject { ["league_id"] = 3 }, uuid)["user_career_league_result"])["play_now_league"] == 1, FRAMES));
        Assert.Equal(game.m_GameResult.m_HomeScore - game.m_GameResult.m_AwayScore, (int)own["goal_diff"]);
    }

    [Fact]
    public void ALeagueResultCountsOnceUnderTheTransactionItsMatchOpened()
    {
        string uuid = Session.KnownUser("FC Ledger");
        Assert.Equal(0, (int)Session.Call("save_entry_league", new JsonObject { ["league_id"] = 2 }, uuid)["status_code"]);
        JsonObject result(JsonNode key, int scored, int conceded) => new JsonObject { ["league_id"] = 2, ["transaction_key"] = key?.DeepClone(), ["user_score"] = scored, ["opponent_score"] = conceded };

        // No result without the transaction of a match started against the league's next rival.
        Assert.Equal(TRANSACTION_NOT_FOUND, (int)Session.Call("save_career_match", result("no-such-key", 1, 0), uuid)["status_code"]);
        JsonNode key = Session.Call("get_career_match_opponent", new JsonObject { ["league_id"] = 2 }, uuid)["transaction_key"];

        // A win: 3 points; the result screen's next button posts it again to complete the match,
        // and gets the same table, the win counted once.
        JsonObject saved = Session.Call("save_career_match", result(key, 2, 0), uuid);
        JsonObject completed = Session.Call("save_career_match", result(key, 2, 0), uuid);
        Assert.Equal(saved.ToJsonString(), completed.ToJsonString());
        JsonNode own = Session.Call("get_league_stats", new JsonObject { ["league_id"] = 2 }, uuid)["user_career_league_result"];
        Assert.Equal(1, (int)own["win"]);
        Assert.Equal(3, (int)own["point"]);
        Assert.Equal(1, (int)own["play_now_league"]);
    }

    // The result's next button, on to the league's result, where the raid club comes on (a raid
    // appeared); the raid's button, once it has come on, goes to the raid.
    private static void toRaid(Runner runner)
    {
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(Object.FindObjectOfType<ResultWindowManager>().eNext)));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.LEAGUE_RESULT), FRAMES));
        Assert.NotNull(CareerDataManager.Instance.mCareerStatusResponse.mChallengeRaid);
        Assert.True(runner.RunUntil(() => runner.Find("LeagueResult/eCareerRaidButton").activeInHierarchy, FRAMES));
        Assert.StartsWith("clicked", runner.Execute("click LeagueResult/eCareerRaidButton"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CAREER_RAID), FRAMES));
    }

    // The cup's starting line-up button: the formation screen in cup entry mode, set up with its
    // entry button shown.
    private static void openEntryFormation(Runner runner)
    {
        Assert.StartsWith("clicked", runner.Execute("click CupMenuPanel/e_BtnStartersSet"));
        FormationMenu.FormationEditMenu menu = null;
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION)
            && (menu = Object.FindObjectOfType<FormationMenu.FormationEditMenu>()) != null && menu.mTouchable
            && TeamManager.mInstance.mPlayerTeam != null && TeamManager.mInstance.mPlayerTeam.TeamSetUp
            && menu.eTacticalList.eStartBtn.eButtons[(int)FormationMenu.Type.Entry].gameObject.activeInHierarchy, 30 * 600));
    }

    // The game menu's career, then the player taps through the career's lists (difficulty 1, area 2,
    // league 2 unless another is given) to the league, Local League (rivals Harbor Rovers and Hill United), whose entry is
    // confirmed; the match screen of its next match. The club has cleared the junior area (its league
    // won), which opens area 2.
    internal static void enterLeague(Runner runner, int league = 2)
    {
        openCareer(runner);
        for (int step = 0; step < 4 && !dialogShown(); step++)
        {
            Assert.True(clickPanel(runner, league, 2, 1));
            runner.RunFrames(60);
        }
        answer(runner, "Yes");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
    }

    // The junior area's league won, which opens area 2 (and the league given entered); the game menu's career.
    private static void openCareer(Runner runner, int entered = 0)
    {
        string uuid = PlayerPrefs.GetString("UUID");
        Assert.Equal(0, (int)Session.Call("save_entry_league", new JsonObject { ["league_id"] = 1 }, uuid)["status_code"]);
        JsonNode key = Session.Call("get_career_match_opponent", new JsonObject { ["league_id"] = 1 }, uuid)["transaction_key"];
        Assert.NotEmpty(Session.Call("save_career_match", new JsonObject { ["league_id"] = 1, ["transaction_key"] = key.DeepClone(), ["user_score"] = 1, ["opponent_score"] = 0 }, uuid)["result_area_awards"].AsArray());
        if (entered > 0)
            Assert.Equal(0, (int)Session.Call("save_entry_league", new JsonObject { ["league_id"] = entered }, uuid)["status_code"]);
        openGameMenu(runner, 1);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CAREER), FRAMES));
    }

    // The match screen's start, the formation's start button for each half (the menu turns avatar
    // building back on once its panels are up), the chances' cut scenes played to the result.
    internal static TheGame playMatch(Runner runner)
    {
        TheGame game = playFirstHalf(runner);
        Session.PressStart(runner);
        Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 600));
        return game;
    }

    // The match screen's start (its mode's: the plain one, the pennant's) and the first half, to the half time's formation.
    private static TheGame playFirstHalf(Runner runner)
    {
        GameObject[] parts = Object.FindObjectOfType<MatchScene>().e_MatchObjectParts;
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(parts[parts[1].activeSelf ? 1 : 0])));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), FRAMES));
        TheGame game = Object.FindObjectOfType<TheGame>();
        Session.PressStart(runner);
        Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 300));
        return game;
    }

    [Fact]
    public void TheFootballerLentIsOfferedToTheClubsFriend()
    {
        string uuid = Session.KnownUser("FC Lender"), friend = Session.KnownUser("FC Borrower");
        befriend(uuid, friend);
        // The footballer it lent first, left out of its second team, is in its stockyard now.
        JsonObject rookies = Session.Call("get_user_team", new JsonObject(), uuid)["user_teams"][1].DeepClone().AsObject();
        JsonNode stocked = rookies["user_footballer_id10"].DeepClone();
        rookies.Remove("user_footballer_id10");
        Assert.Equal(0, (int)Session.Call("save_user_team", rookies, uuid)["status_code"]);
        Assert.Equal(0, (int)Session.Call("save_user_cup_helper_footballer", new JsonObject { ["cup_helper_user_footballer_id"] = stocked.DeepClone() }, uuid)["status_code"]);
        Assert.Equal(0, (int)Session.Call("send_user_footballer_stocks", new JsonObject { ["user_footballer_ids"] = new JsonArray(stocked) }, uuid)["status_code"]);
        Runner runner = Session.StartAtTop(uuid: uuid);

        // The club information's footballer button: the helper settings on the lent footballer's tab (an empty slot); the
        // club's second footballer dragged onto its slot and saved (OK, yes).
        Assert.StartsWith("clicked", runner.Execute("click e_Header/LeftFitUI/TopParent/Front_Top/Emblem"));
        Assert.Empty(Session.ExceptionsWhile(() => openHelperSettings(runner, "e_ClubBasicInfoPanel/e_BtnPlayer", "eSelectLayout/Rui Alves")));
        saveHelper(runner, "\"eSelectLayout/Rui Alves/ePlayer/Rui Alves\" eHelperLayout/ePlayerLayout(Clone)/eRentalPlayerPanel(Clone)");

        // He is the club's helper, whom its friend's cup match is offered.
        int lent = GameStateManager.mUserData.mValue.helper_pc_footballer_id;
        Assert.Equal("Rui Alves", PcFootballerDataManager.Get(lent).name);
        JsonNode offered = Session.Call("get_cup_helpers", new JsonObject { ["cup_type"] = (int)CupType.REGULATION }, friend)["helpers"].AsArray().Single();
        Assert.Equal("FC Lender", (string)offered["other_user"]["club_name"]);
        Assert.Equal(lent, (int)offered["user_footballer"]["footballer_id"]);
    }

    [Fact]
    public void TheCupHelpersChosenAreKeptAndOffered()
    {
        string uuid = Session.KnownUser("FC Chooser"), chosen = Session.KnownUser("FC Chosen");
        befriend(uuid, chosen);
        befriend(uuid, Session.KnownUser("FC Passed"));
        Runner runner = Session.StartAtTop(uuid: uuid);

        // The helper settings' friends tab, set by hand (the auto toggle): one friend's lent footballer (his first) dragged
        // onto the first slot and saved.
        Assert.StartsWith("clicked", runner.Execute("click e_Header/LeftFitUI/TopParent/Front_Top/Emblem"));
        openHelperSettings(runner, "e_ClubBasicInfoPanel/e_BtnPlayer", "eSelectLayout/Rui Alves");
        Assert.StartsWith("clicked", runner.Execute("click FriendRental/eFriendToggle"));
        string panel = "eSelectLayout/FC Chosen/ePlayer/Taro Yamada";
        Assert.True(runner.RunUntil(() => runner.Find(panel) != null, FRAMES));
        Assert.StartsWith("clicked", runner.Execute("click FriendRental/eAutoToggle"));
        saveHelper(runner, "\"" + panel + "\" eRentalLayout/ePlayerLayout(Clone)[1]/eRentalPlayerPanel(Clone)");

        // Opened again, the tab shows him in the first slot; the club's cup match is offered him alone (not both friends).
        openHelperSettings(runner, "e_ClubBasicInfoPanel/e_BtnPlayer", "eSelectLayout/Rui Alves");
        Assert.StartsWith("clicked", runner.Execute("click FriendRental/eFriendToggle"));
        string slot = "eRentalLayout/ePlayerLayout(Clone)[1]/eRentalPlayerPanel(Clone)/eNameText";
        Assert.True(runner.RunUntil(() => runner.Find(slot) != null && runner.TextOf(slot) == "Taro Yamada (2020)", FRAMES));
        Assert.Equal("FC Chosen", (string)Session.Call("get_cup_helpers", new JsonObject { ["cup_type"] = (int)CupType.REGULATION }, uuid)["helpers"].AsArray().Single()["other_user"]["club_name"]);
    }

    [Fact]
    public void TheGuildCupHelpersChosenAreKept()
    {
        string uuid = Session.KnownUser("FC Dispatcher"), member = Session.KnownUser("FC Member");
        Assert.Equal(0, (int)Session.Call("guild_sign_up", new JsonObject { ["guild_name"] = "Helper Guild" }, uuid)["status_code"]);
        Assert.Equal(0, (int)Session.Call("propose_guild_joins", new JsonObject { ["guild_id"] = (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["guild_id"] }, member)["status_code"]);
        Assert.Equal(0, (int)Session.Call("accept_guild_join_proposals", new JsonObject { ["user_id"] = userId(member) }, uuid)["status_code"]);
        Runner runner = Session.StartAtTop(uuid: uuid);

        // The guild cup's club menu, its dispatch button: the guild's members, set by hand; the member's lent footballer
        // dragged onto the second slot and saved; opened again, the slot shows him.
        openGuildCupMenu(runner);
        string panel = "eSelectLayout/FC Member/ePlayer/Taro Yamada", slot = "eRentalLayout/ePlayerLayout(Clone)[2]/eRentalPlayerPanel(Clone)";
        openHelperSettings(runner, "eBtnDispatchText", panel);
        Assert.StartsWith("clicked", runner.Execute("click FriendRental/eAutoToggle"));
        saveHelper(runner, "\"" + panel + "\" " + slot);
        openHelperSettings(runner, "eBtnDispatchText", panel);
        Assert.Equal("Taro Yamada (2020)", runner.TextOf(slot + "/eNameText"));
    }

    [Fact]
    public void AHelperSettingIsRefusedAClubNotToChooseAndAFootballerNotItsOwn()
    {
        string uuid = Session.KnownUser("FC Stranger"), other = Session.KnownUser("FC Unknown");
        // A club that is no friend (nor of the club's guild) in a slot; another club's footballer lent.
        foreach (string setting in new[] { "save_user_cup_helper_setting", "save_user_guild_cup_helper_setting" })
            Assert.Equal(1061, (int)Session.Call(setting, new JsonObject { ["manual_mode"] = 1, ["cup_helper_user_id_1"] = userId(other) }, uuid)["status_code"]);
        JsonNode footballer = Session.Call("get_user_team", new JsonObject(), other)["user_footballers"][0]["id"];
        Assert.Equal(1113, (int)Session.Call("save_user_cup_helper_footballer", new JsonObject { ["cup_helper_user_footballer_id"] = footballer.DeepClone() }, uuid)["status_code"]);
    }

    private static int userId(string uuid)
    {
        return (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["user_id"];
    }

    // Two clubs made friends: one proposes, the other accepts.
    private static void befriend(string uuid, string other)
    {
        Assert.Equal(0, (int)Session.Call("propose_friendships", new JsonObject { ["user_id"] = userId(uuid) }, other)["status_code"]);
        Assert.Equal(0, (int)Session.Call("accept_friendship_proposals", new JsonObject { ["user_id"] = userId(other) }, uuid)["status_code"]);
    }

    // The screen's button that opens the helper settings, tapped (again until the screen, busy while it sets up, takes the
    // tap); the settings once their list shows the panel.
    private static void openHelperSettings(Runner runner, string button, string panel)
    {
        Assert.True(runner.RunUntil(() => runner.Find(button) != null && runner.Find(button).activeInHierarchy, FRAMES));
        Assert.True(runner.RunUntil(() => RentalPlayer.IsActive() || !runner.Execute("click " + button).StartsWith("clicked"), FRAMES));
        Assert.True(runner.RunUntil(() => runner.Find(panel) != null, FRAMES));
        runner.RunFrames(10);
    }

    // A panel dragged onto a slot (FROM TO), saved with OK and yes: the settings close.
    private static void saveHelper(Runner runner, string drag)
    {
        Assert.StartsWith("dragged", runner.Execute("drag " + drag));
        Assert.StartsWith("clicked", runner.Execute("click FriendRental/eOkButton"));
        answer(runner, "Yes");
        Assert.True(runner.RunUntil(() => !RentalPlayer.IsActive(), FRAMES));
    }

    // A known club that has made its guild (named after it).
    private static string guildMaster(string club)
    {
        string uuid = Session.KnownUser(club);
        Assert.Equal(0, (int)Session.Call("guild_sign_up", new JsonObject { ["guild_name"] = club + " Guild" }, uuid)["status_code"]);
        return uuid;
    }

    // The game menu's guild cup, its Get Ready: the club's guild cup menu.
    private static void openGuildCupMenu(Runner runner)
    {
        openGameMenu(runner, 5);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.UNION_CUP_TOP_MENU), FRAMES));
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click eBtnGetReady"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.UNION_CUP_USER_MENU), FRAMES));
        runner.RunFrames(30);
    }

    // A guild cup match of the cup's first day, its result saved as the match's result saves it; the answer.
    private static JsonObject saveGuildCupMatch(string uuid, int scored, int conceded)
    {
        JsonNode key = Session.Call("get_guild_cup_match_opponent", new JsonObject { ["now_play_day"] = 1 }, uuid)["transaction_key"];
        return Session.Call("save_guild_cup_match", new JsonObject { ["transaction_key"] = key?.DeepClone(), ["guild_cup_day"] = 1,
            ["user_score"] = scored, ["opponent_score"] = conceded, ["user_possession"] = 60 }, uuid);
    }

    [Fact]
    public void AGuildCupDayPlayedToItsLastMatchIsReplayedWithAWhistle()
    {
        guildMaster("FC Whistle Rival");
        string uuid = guildMaster("FC Whistle");
        // The day's three matches (GUILD_CUP_DAY_MAX_GAME), each won 1-0 with 60% possession (56 points), played: no fourth,
        // and no rematch without a whistle; one bought.
        for (int match = 1; match <= 3; match++)
            Assert.Equal(0, (int)saveGuildCupMatch(uuid, 1, 0)["status_code"]);
        Assert.Equal(1055, (int)Session.Call("get_guild_cup_match_opponent", new JsonObject { ["now_play_day"] = 1 }, uuid)["status_code"]);
        Assert.Equal(1085, (int)Session.Call("use_rematch_guild_cup", new JsonObject { ["now_play_day"] = 1 }, uuid)["status_code"]);
        Assert.Equal(0, (int)Session.Call("purchase_shop_item", new JsonObject { ["shop_item_id"] = 33 }, uuid)["status_code"]);
        Runner runner = Session.StartAtTop(uuid: uuid);

        // The club's menu's reset, its use of the whistle answered yes and its done answered: the server has spent the
        // whistle and cleared the day's matches, kept the points won, and the next game plays again.
        openGuildCupMenu(runner);
        Assert.StartsWith("clicked", runner.Execute("click eBtnReset"));
        answer(runner, "Yes");
        answer(runner, "Ok");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.UNION_CUP_USER_MENU), FRAMES));
        Assert.DoesNotContain(Session.Call("get_user_item_stacks", new JsonObject(), uuid)["items"].AsArray(), stack => (int)stack["item_id"] == 33);
        JsonNode result = Session.Call("get_guild_cup_info", new JsonObject(), uuid)["current_user_guild_cup_result"];
        Assert.Null(result["day_1_get_points"]["get_point_1st"]);
        Assert.Equal(3 * 56, (int)result["week_total_point"]);
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click eNextGameButton"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
    }

    [Fact]
    public void AGuildCupOpponentIsChangedForGuildPoints()
    {
        guildMaster("FC Change Rival");
        guildMaster("FC Change Other");
        string uuid = guildMaster("FC Changer");
        Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["guild_point"] = 300 }, uuid)["status_code"]);
        Runner runner = Session.StartAtTop(uuid: uuid);

        // The match screen's opponent change, answered yes: a club of another guild, shown, for 100 guild points (after the
        // match's 1).
        openGuildCupMenu(runner);
        Assert.StartsWith("clicked", runner.Execute("click eNextGameButton"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
        OtherUser first = UnionCupDataManager.mOpponent.other_user, changed = null;
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click e_ChangeOpponent"));
        answer(runner, "Yes");
        Assert.True(runner.RunUntil(() => (changed = UnionCupDataManager.mOpponent.other_user).user_id != first.user_id && shows(changed.club_name), FRAMES));
        Assert.NotEqual(GameStateManager.mUserData.mValue.guild_id, changed.guild_id);
        Assert.Equal(199, (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["guild_point"]);
    }

    [Fact]
    public void TheGuildCupRankingShowsTheGuildsPointsAndAGuildsResultsItsClubs()
    {
        guildMaster("FC Ranked Rival");
        string uuid = guildMaster("FC Ranked");
        // A match won 3-0 with 60% possession: 10 + 30 + 15 + 15 + 6 points.
        Assert.Equal(0, (int)saveGuildCupMatch(uuid, 3, 0)["status_code"]);
        Runner runner = Session.StartAtTop(uuid: uuid);

        // The guild cup's guild record's ranking button: the club's guild's panel with its points; the panel: the guild's
        // results, its club with its best score.
        openGameMenu(runner, 5);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.UNION_CUP_TOP_MENU), FRAMES));
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click eUnionCupSituationScore/button[2]"));
        UnionCup.UnionRankPanel own = null;
        Assert.True(runner.RunUntil(() => (own = Object.FindObjectsOfType<UnionCup.UnionRankPanel>().FirstOrDefault(p => p.eGuildNameText.text == "FC Ranked Guild")) != null, FRAMES));
        Assert.Equal("76 pt", own.eTotalPtsNumText.text);
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(own.gameObject)));
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<UnionCup.OtherUnionInfo>() != null, FRAMES));
        UnionCup.UnionCupMemberPanel member = Object.FindObjectOfType<UnionCup.OtherUnionInfo>().GetComponentInChildren<UnionCup.UnionCupMemberPanel>();
        Assert.Equal("FC Ranked", member.eClubNameText.text);
        Assert.Equal("Best score 76", member.ePointText.text);
    }
}
