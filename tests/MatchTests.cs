using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The friendly match: the opponent chosen, the match screen's start, TheGame computing each half from
/// the two teams and reporting it to the server stand-in, the chances' cut scenes played (or skipped) to
/// the result screen, the result saved with its rewards.
/// </summary>
public class MatchTests
{
    private const int TRANSACTION_NOT_FOUND = 1111;
    private const int TRANSACTION_ALREADY_COMMITTED = 1110;
    private const int INVALID_TRANSACTION_STATE = 1063;
    private const int USER_NOT_FOUND = 1114;

    // The friendly_matches row's footballer experience for a win, a loss and a draw.
    private const int WIN_EXP = 30;
    private const int LOSE_EXP = 10;
    private const int DRAW_EXP = 20;

    [Fact]
    public void AFriendlyMatchIsPlayedToItsResultWithTheScoreTheScorersAndTheServersRewards()
    {
        string rival = knownRival();
        string uuid = Session.KnownUser("FC Friendly");
        Runner runner = Session.StartAtTop(uuid: uuid);
        TheGame game = startFriendlyMatch(runner, rival);

        // The first half's cut scenes play to their end and the formation opens at half time; its
        // start button plays the second half, whose result the game reports to the server.
        Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 300));
        Session.PressStart(runner);
        Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 600));
        // The match screen, the formation and the cut scenes loaded with no exception in the log.
        Assert.Empty(s_exceptions);

        // Ten chances shared out from the two teams' strength, each a finish pattern the attacking team's
        // formation weighs (formation 1 plays patterns 0 to 3); the score and scorers are their goals.
        A.GameResultRecord result = game.m_GameResult;
        Assert.All(result.m_FirstHalfChances.Concat(result.m_SecondHalfChances), c => Assert.InRange(c.m_FinishPatternID, 0, 3));
        FinishPattern[] goals = result.m_FirstHalfChances.Concat(result.m_SecondHalfChances).Where(c => c.m_LevelOfSuccess == FinishPattern.Result.Goaled).ToArray();
        Assert.Equal(goals.Count(c => c.m_IsPlayerTeamOffence), result.HomeScore);
        Assert.Equal(goals.Count(c => !c.m_IsPlayerTeamOffence), result.AwayScore);
        Assert.Equal(goals.Where(c => c.m_IsPlayerTeamOffence).Select(c => c.m_ShooterID).OrderBy(id => id), result.HomeTeamFinishPatterns.Take(result.HomeScore).OrderBy(id => id));

        // The result scene played is the one of that score, and the result window shows the score and
        // names each scorer.
        Assert.Equal(result.HomeScore > result.AwayScore ? SceneChanger.SceneName.RESULT_WIN : result.HomeScore < result.AwayScore ? SceneChanger.SceneName.RESULT_LOSE : SceneChanger.SceneName.RESULT_DRAW, CutScene.mScene);
        ResultWindowManager window = Object.FindObjectOfType<ResultWindowManager>();
        Assert.Equal(string.Format(TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_42"), result.HomeScore), window.ePlayerPoint.text);
        Assert.Equal(string.Format(TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_42_ENEMY"), result.AwayScore), window.eOpponentPoint.text);
        for (int i = 0; i < result.HomeScore; i++)
        {
            Player scorer = game.m_PlayerTeam.SearchPlayerData(result.HomeTeamFinishPatterns[i]);
            Assert.Equal(string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), scorer.mUserFootballerName ?? scorer.mName, scorer.mPlayingYear),
                window.ePlayerPointPanael.transform.Find("NameText" + i).GetComponent<UnityEngine.UI.Text>().text);
        }

        // The rewards the server gave the footballers who played (the friendly_matches row's experience for
        // the result) are the ones the game holds for the result screen.
        int rowExp = result.HomeScore > result.AwayScore ? WIN_EXP : result.HomeScore < result.AwayScore ? LOSE_EXP : DRAW_EXP;
        var rewarded = MatchSceneData.GetInstance().mUser_footballers;
        Assert.NotEmpty(rewarded);
        JsonObject team = Session.Call("get_user_team", new JsonObject { ["session_id"] = login(uuid) });
        foreach (OwnedFootballerData footballer in rewarded.Values)
        {
            Assert.True(footballer.experience >= rowExp);
            Assert.Equal(footballer.experience, (long)team["user_footballers"].AsArray().First(f => (long)f["id"] == footballer.id)["experience"]);
        }
    }

    [Fact]
    public void AFriendlyMatchAgainstAFriendFromTheFriendsTabIsPlayedToItsResult()
    {
        string friend = knownRival();
        string uuid = Session.KnownUser("FC Befriended");
        SocialTests.befriend(friend, uuid);
        Runner runner = Session.StartAtTop(uuid: uuid);
        // A launch that opened no cup: the match screen's start skips the helpers and goes on to the formation.
        TheGame game = startFriendlyMatch(runner, friend, fromFriendsTab: true);
        playToTheResult(runner, game);
        Assert.Empty(s_exceptions);
        Assert.Equal(string.Format(TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_42"), game.m_GameResult.HomeScore), Object.FindObjectOfType<ResultWindowManager>().ePlayerPoint.text);
        // The result was saved against the friend.
        Assert.Equal(TRANSACTION_ALREADY_COMMITTED, (int)Session.Call("save_friend_match", result(login(uuid), game.m_TransactionKey, userId(friend), 0, 0))["status_code"]);
    }

    [Fact]
    public void TheResultsFriendButtonProposesToAUsersClubAndIsLockedAgainstAnAskedClubOrAComputerClub()
    {
        string rival = knownRival();
        string uuid = Session.KnownUser("FC Proposer");
        Runner runner = Session.StartAtTop(uuid: uuid);
        JsonArray inviting() => Session.Call("get_friendships", new JsonObject(), uuid)["inviting"].AsArray();
        void next()
        {
            Assert.StartsWith("clicked", runner.Execute("click eResult/eNext"));
            Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FRIENDLY_MATCH), 30 * 60));
        }

        // Against a user's club (a friendly match), the result's friend button sends it a friend request.
        playToTheResult(runner, startFriendlyMatch(runner, rival));
        Assert.StartsWith("clicked", runner.Execute("click eResult/eFriend"));
        Assert.True(runner.RunUntil(() => inviting().Count == 1, 30 * 10));
        Assert.Equal(userId(rival), (int)inviting()[0]["other_user"]["user_id"]);

        // Against the club already asked, the next friendly's friend button is locked: no second request.
        next();
        playToTheResult(runner, startFriendlyMatch(runner, rival));
        Assert.StartsWith("not interactable", runner.Execute("click eResult/eFriend"));
        runner.RunFrames(30);
        Assert.Single(inviting());

        // Against the computer-run club of a league match, it is locked: it takes no tap and no request is sent.
        next();
        CareerTests.enterLeague(runner);
        CareerTests.playMatch(runner);
        Assert.StartsWith("not interactable", runner.Execute("click eResult/eFriend"));
        runner.RunFrames(30);
        Assert.Single(inviting());
    }

    [Fact]
    public void ALeagueMatchsStatsShowTheMatchAndTheirReturnBringsBackTheResultWhoseNextCompletesIt()
    {
        Runner runner = Session.StartAtTop("FC Stats");
        CareerTests.enterLeague(runner, 3);
        TheGame game = CareerTests.playMatch(runner);
        A.GameResultRecord result = game.m_GameResult;
        WatchExceptions();

        // The result's stats button opens the stats window, filled from the match: its score, the rival and
        // the keeper's rating; its return (the back key, then the header's) brings the result back.
        foreach (string back in new[] { "back", "click MenuCommon(Clone)/e_Header/LeftFitUI/Return" })
        {
            Assert.StartsWith("clicked", runner.Execute("click eResult/eStats"));
            runner.RunFrames(5);
            StatsWindowManager stats = Object.FindObjectOfType<StatsWindowManager>();
            Assert.Equal(string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_26"), result.HomeScore), stats.eMainPanelDataText[0].text);
            Assert.Equal(string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_26_ENEMY"), result.AwayScore), stats.eMainPanelDataText[1].text);
            Assert.Equal(string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_20"), result.OpponentTeamName), stats.eOpponentTeamName.text);
            Assert.Equal(string.Format(TextDataManager.Change("MSG_MATCH_T_STATS_35"), result.HomeTeamMemberRanks[0].ToString("F1")), stats.ePlayerEvaluation.transform.Find("PlayerReview00/Point").GetComponent<UnityEngine.UI.Text>().text);
            Assert.DoesNotMatch("^(not found|inactive)", runner.Execute(back));
            Assert.True(runner.RunUntil(() => !stats.gameObject.activeInHierarchy && Object.FindObjectOfType<ResultWindowManager>() != null, 30 * 5));
        }

        // Its Next completes the match (the result saved again): on to the match against the second rival.
        Assert.StartsWith("clicked", runner.Execute("click eResult/eNext"));
        Assert.True(runner.RunUntil(() => !game && Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 60));
        Assert.Equal("Hill United", CareerDataManager.Instance.mNextMatchUser.club_name);
        Assert.Empty(s_exceptions);
    }

    [Fact]
    public void AFriendlyMatchsResultHasNoHeaderReturnAndItsNextEndsTheMatch()
    {
        string rival = knownRival();
        Runner runner = Session.StartAtTop("FC No Return");
        TheGame game = startFriendlyMatch(runner, rival);
        playToTheResult(runner, game);

        // The result's header (NORETURN_NOFOOTER) shows no return: its Next alone leaves, the match's game with it
        // (the friend button's test plays a second friendly after it).
        Assert.Matches("^(not found|inactive)", runner.Execute("click " + Runner.PathOf(MenuCommon.Instance.e_HeaderButton[(int)HEADER_BUTTON.BACK_BUTTON])));
        Assert.StartsWith("clicked", runner.Execute("click eResult/eNext"));
        Assert.True(runner.RunUntil(() => !game && Session.IsActive(SceneChanger.SceneName.FRIENDLY_MATCH), 30 * 60));
    }

    [Fact]
    public void ACutSceneSkippedWithItsButtonGoesOnToTheNextStateOfTheMatch()
    {
        string rival = knownRival();
        Runner runner = Session.StartAtTop("FC Skipper");
        TheGame game = startFriendlyMatch(runner, rival);

        // The skip button counts once the scene has faded in: the first half's other scenes are skipped
        // and the formation opens at half time.
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<CutScene>() is CutScene cut && !cut.canNotSkip, 30 * 60));
        Assert.Equal(0, game.m_CutSceneIndex);
        skipToTheNextState(runner);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 30));
        Assert.True(game.m_Is2ndHalf);

        // The match goes on: the second half starts, and its skip leads to the result.
        Session.PressStart(runner);
        skipToTheNextState(runner);
        SceneChanger.SceneName shown = game.m_GameResult.HomeScore > game.m_GameResult.AwayScore ? SceneChanger.SceneName.RESULT_WIN
            : game.m_GameResult.HomeScore < game.m_GameResult.AwayScore ? SceneChanger.SceneName.RESULT_LOSE : SceneChanger.SceneName.RESULT_DRAW;
        Assert.True(runner.RunUntil(() => CutScene.mScene == shown, 30 * 30));
        Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 120));
    }

    [Fact]
    public void ASecondMatchWithAnotherFormationIsComputedFromThatTeam()
    {
        string rival = knownRival();
        string uuid = Session.KnownUser("FC Reshaped");
        Runner runner = Session.StartAtTop(uuid: uuid);

        // A first match with the club's 4-4-2 (formation 1), its scenes skipped to the result, and the
        // result window's Next back to the friendly match list.
        TheGame game = startFriendlyMatch(runner, rival);
        Assert.All(game.m_GameResult.m_FirstHalfChances, c => Assert.InRange(c.m_FinishPatternID, 0, 3));
        playToTheResult(runner, game);
        Assert.StartsWith("clicked", runner.Execute("click eResult/eNext"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FRIENDLY_MATCH), 30 * 60));

        // The second match: 4-3-3 (formation 2) picked from the formation's list before the start, the team
        // saved on the start's question and the save's notice closed.
        game = startFriendlyMatch(runner, rival, formationListItem: 2);
        JsonObject team = Session.Call("get_user_team", new JsonObject { ["session_id"] = login(uuid) });
        Assert.Equal(2, (int)team["user_teams"].AsArray().First(t => (int)t["main_deck_flag"] == 1)["formation_id"]);

        // It is played to its result from that team: the player's chances are the patterns formation 2
        // weighs (5, 9 and 11), the opponent's those of its 4-4-2.
        Assert.Equal(2, game.m_PlayerTeam.mFormationID);
        playToTheResult(runner, game);
        FinishPattern[] chances = game.m_GameResult.m_FirstHalfChances.Concat(game.m_GameResult.m_SecondHalfChances).ToArray();
        Assert.All(chances.Where(c => c.m_IsPlayerTeamOffence), c => Assert.Contains(c.m_FinishPatternID, new[] { 5, 9, 11 }));
        Assert.All(chances.Where(c => !c.m_IsPlayerTeamOffence), c => Assert.InRange(c.m_FinishPatternID, 0, 3));
        Assert.Contains(chances, c => c.m_IsPlayerTeamOffence);
    }

    [Fact]
    public void AMatchWhoseResultTheServerHasAlreadyTakenEndsWithoutAResult()
    {
        string rival = knownRival();
        string uuid = Session.KnownUser("FC Twice");
        Runner runner = Session.StartAtTop(uuid: uuid);
        TheGame game = startFriendlyMatch(runner, rival);
        skipToTheNextState(runner);
        Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 60));

        // The match's transaction closed meanwhile (its result saved from elsewhere): the game's own
        // report at the end is refused, the match's data is dropped and no result scene is shown.
        Assert.Equal(0, (int)Session.Call("save_friend_match", result(login(uuid), game.m_TransactionKey, userId(rival), 0, 0))["status_code"]);
        Session.PressStart(runner);
        Assert.True(runner.RunUntil(() => !game, 30 * 120));
        runner.RunFrames(30 * 5);
        Assert.DoesNotContain(CutScene.mScene, new[] { SceneChanger.SceneName.RESULT_WIN, SceneChanger.SceneName.RESULT_LOSE, SceneChanger.SceneName.RESULT_DRAW });
        Assert.Null(Object.FindObjectOfType<TheGame>());
    }

    [Fact]
    public void TheResultSavesOnceAgainstTheOpponentItStartedWith()
    {
        string rival = Session.KnownUser("FC Rival");
        string other = Session.KnownUser("FC Other");
        string session = login(Session.KnownUser("FC Home"));

        Assert.Equal(TRANSACTION_NOT_FOUND, (int)Session.Call("save_friend_match", result(session, "no-such-key", userId(rival), 1, 0))["status_code"]);

        string key = (string)Session.Call("start_friend_match", new JsonObject { ["session_id"] = session, ["opponent_user_id"] = userId(rival) })["transaction_key"];
        Assert.Equal(INVALID_TRANSACTION_STATE, (int)Session.Call("save_friend_match", result(session, key, userId(other), 1, 0))["status_code"]);
        Assert.Equal(0, (int)Session.Call("save_friend_match", result(session, key, userId(rival), 1, 0))["status_code"]);
        Assert.Equal(TRANSACTION_ALREADY_COMMITTED, (int)Session.Call("save_friend_match", result(session, key, userId(rival), 1, 0))["status_code"]);
    }

    [Fact]
    public void TheRewardsFollowTheResultAndGoToTheFootballersWhoPlayed()
    {
        string rival = Session.KnownUser("FC Rival");
        string session = login(Session.KnownUser("FC Home"));
        JsonObject team = Session.Call("get_user_team", new JsonObject { ["session_id"] = session });
        long played = (long)team["user_footballers"][0]["id"];
        long benched = (long)team["user_footballers"][1]["id"];
        int benchedExperience = (int)team["user_footballers"][1]["experience"];

        JsonObject win = Session.Call("save_friend_match", result(session, start(session, rival), userId(rival), 2, 1, played));
        Assert.Equal(WIN_EXP, (int)win["user_footballers"].AsArray().Single()["experience"]);
        JsonObject lose = Session.Call("save_friend_match", result(session, start(session, rival), userId(rival), 0, 3, played));
        Assert.Equal(WIN_EXP + LOSE_EXP, (int)lose["user_footballers"].AsArray().Single()["experience"]);
        Assert.Equal(10000 + 300 + 100, (int)lose["user_data"]["game_point"]);

        JsonObject after = Session.Call("get_user_team", new JsonObject { ["session_id"] = session });
        Assert.Equal(benchedExperience, (int)after["user_footballers"].AsArray().First(f => (long)f["id"] == benched)["experience"]);
    }

    [Fact]
    public void AFriendlyMatchOpponentIsAnotherKnownClub()
    {
        string uuid = Session.KnownUser("FC Home");
        string session = login(uuid);
        Assert.Equal(USER_NOT_FOUND, (int)Session.Call("get_friend_match_opponents", new JsonObject { ["session_id"] = session, ["opponent_id"] = 999999 })["status_code"]);
        Assert.Equal(USER_NOT_FOUND, (int)Session.Call("get_friend_match_opponents", new JsonObject { ["session_id"] = session, ["opponent_id"] = userId(uuid) })["status_code"]);
        JsonObject opponent = Session.Call("get_friend_match_opponents", new JsonObject { ["session_id"] = session, ["opponent_id"] = userId(Session.KnownUser("FC Rival")) })["opponent"].AsObject();
        Assert.Equal("FC Rival", (string)opponent["other_user"]["club_name"]);
        Assert.Equal(1, (int)opponent["user_team"]["main_deck_flag"]);
    }

    // ---- helpers ----

    // The exceptions the game logs from the friendly match list's search on (or from WatchExceptions on).
    private static readonly System.Collections.Generic.List<string> s_exceptions = new System.Collections.Generic.List<string>();
    internal static System.Collections.Generic.List<string> Exceptions { get { return s_exceptions; } }
    internal static void WatchExceptions()
    {
        s_exceptions.Clear();
        Application.logMessageReceived -= logged;
        Application.logMessageReceived += logged;
    }
    private static void logged(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
            s_exceptions.Add(condition);
    }

    // A club to play against, its name the friendly match list's search finds it by alone.
    private static string knownRival()
    {
        return Session.KnownUser("Rival" + System.Guid.NewGuid().ToString("N").Substring(0, 8));
    }

    // The player's taps from Top (or the friendly match list) to a match's first cut scene: the game menu's
    // friendly match, the free match tab's search by club name, the rival's match button, the match
    // screen's start (it answers once the versus animation is over), a formation picked from the
    // formation's list when asked (its start then asks to save the team: closed, it starts nothing and keeps the
    // edit, and asked again, yes, and a notice says it is saved),
    // and the formation's start button. From the friends tab: the first friend's match button instead of the search.
    private static TheGame startFriendlyMatch(Runner runner, string rival, int formationListItem = 0, bool fromFriendsTab = false)
    {
        string club = (string)Session.Call("login", new JsonObject { ["uuid"] = rival })["user"]["club_name"];
        if (!Session.IsActive(SceneChanger.SceneName.FRIENDLY_MATCH))
            Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.GAME, "e_ButtonCache[4]");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FRIENDLY_MATCH), 30 * 60));
        runner.RunFrames(30);
        WatchExceptions();
        foreach (string tap in fromFriendsTab ? new[] { "click e_CanvasFriend/e_Toggles[1]", "frames 60", "click e_UserWindow(Clone)[1]/e_ObjButtonYes" } : new[]
        {
            "click e_CanvasFriend/e_Toggles[2]", "frames 30",
            "click e_SearchSetPrefab(Clone)/e_ButtonSelect[1]", "frames 30",
            "click e_SelectWindowPrefab(Clone)/e_ObjScrollArea/e_ObjChoiceOkPanel(Clone)[2]/e_Toggle",
            "click e_SelectWindowPrefab(Clone)/eOkBtn", "frames 30",
            "type e_SearchSetPrefab(Clone)/e_InputField[2] " + club, "frames 5", "click e_SearchSetPrefab(Clone)/e_TextDecideButton", "frames 60",
            "click e_UserWindow(Clone)[1]/e_ObjButtonYes",
        })
            Assert.DoesNotMatch("^(not found|inactive|no )", runner.Execute(tap));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 60));
        for (int tap = 0; tap < 10 && !Session.IsActive(SceneChanger.SceneName.FORMATION); tap++)
        {
            Assert.StartsWith("clicked", runner.Execute("click Match/e_MatchObjectParts[3]"));
            runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 6);
        }
        Assert.True(Session.IsActive(SceneChanger.SceneName.FORMATION));
        TheGame game = Object.FindObjectOfType<TheGame>();
        if (formationListItem > 0)
        {
            // Once the formation's loading is over (its panels' reload closes the list).
            Assert.True(runner.RunUntil(() => !NowLoadingImage.Instance.IsEnable() && !Fader.Instance.IsFade(), 30 * 60));
            runner.RunFrames(30);
            Assert.StartsWith("clicked", runner.Execute("click FormationMenu/eTacticalList/e_FormationBtn"));
            FormationMenu.FormartionListItem item = null;
            Assert.True(runner.RunUntil(() => (item = Object.FindObjectsOfType<FormationMenu.FormartionListItem>().FirstOrDefault(i => i.FormationIndex == formationListItem - 1 && i.gameObject.activeInHierarchy)) != null, 30 * 10));
            foreach (string tap in new[] { "click " + Runner.PathOf(item.gameObject), "click FormationWindow/eCloseBtn" })
            {
                Assert.StartsWith("clicked", runner.Execute(tap));
                runner.RunFrames(30);
            }
        }
        Session.PressStart(runner);
        if (formationListItem > 0)
        {
            answer(runner, "MSG_FORMATION_D_DECKCHECK_BEFORE_MATCH", "Close");
            runner.RunFrames(90);
            Assert.True(string.IsNullOrEmpty(game.m_TransactionKey) && TeamManager.mInstance.mEditTeam.m_IsEditing);
            Session.PressStart(runner);
            answer(runner, "MSG_FORMATION_D_DECKCHECK_BEFORE_MATCH", "Yes");
            answer(runner, "MSG_FORMATION_D_DECKCHECK_05", "Ok");
        }
        Assert.True(runner.RunUntil(() => !string.IsNullOrEmpty(game.m_TransactionKey) && Object.FindObjectOfType<CutScene>() != null, 30 * 120));
        return game;
    }

    // A dialog's button tapped once the dialog with that message is open.
    private static void answer(Runner runner, string message, string button)
    {
        Assert.True(runner.RunUntil(() => Object.FindObjectsOfType<BaseDialog>().Any(d => d.gameObject.activeInHierarchy && d.GetMessage() == TextDataManager.Change(message)), 30 * 30));
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click eButton" + button));
    }

    // The cut scene's skip button, once the scene has faded in.
    private static void skipToTheNextState(Runner runner)
    {
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<CutScene>() is CutScene cut && !cut.canNotSkip, 30 * 120));
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(Object.FindObjectOfType<SceneSkipButton>().gameObject)));
    }

    // Each half's cut scenes skipped, the formation's start at half time, to the match screen's result.
    private static void playToTheResult(Runner runner, TheGame game)
    {
        skipToTheNextState(runner);
        Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 60));
        Session.PressStart(runner);
        skipToTheNextState(runner);
        Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 120));
        runner.RunFrames(30);
    }

    private static string login(string uuid)
    {
        return (string)Session.Call("login", new JsonObject { ["uuid"] = uuid })["session_id"];
    }

    private static int userId(string uuid)
    {
        return (int)Session.Call("login", new JsonObject { ["uuid"] = uuid })["user"]["user_id"];
    }

    private static string start(string session, string rival)
    {
        return (string)Session.Call("start_friend_match", new JsonObject { ["session_id"] = session, ["opponent_user_id"] = userId(rival) })["transaction_key"];
    }

    // A result as TheGame's MessageFinishFriendlyMatch posts it.
    private static JsonObject result(string session, string key, int opponent, int userScore, int opponentScore, params long[] played)
    {
        return new JsonObject
        {
            ["session_id"] = session,
            ["transaction_key"] = key,
            ["opponent_user_id"] = opponent,
            ["user_score"] = userScore,
            ["opponent_score"] = opponentScore,
            ["experiences"] = new JsonArray(played.Select(id => (JsonNode)new JsonObject { ["user_footballer_id"] = id, ["experience"] = 0 }).ToArray()),
        };
    }
}
