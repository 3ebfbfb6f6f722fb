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

    // The tutorials table's steps: the team saved in the tutorial's starting order, its match over.
    private const int SAVE_USER_TEAM = 6;
    private const int MATCH_END = 7;
    private const int COMPLETE = 8;
    // The tutorial's five-footballer scout (game constant TUTORIAL_FIVE_GACHA_SCHEDULE_ID).
    private const int TUTORIAL_SCOUT = 3;

    // The friendly_matches row's footballer experience for a win, a loss and a draw.
    private const int WIN_EXP = 30;
    private const int LOSE_EXP = 10;
    private const int DRAW_EXP = 20;

    [Fact]
    public void AFriendlyMatchIsPlayedToItsResultWithTheScoreTheScorersAndTheServersRewards()
    {
        string rival = Session.KnownUser("FC Rival");
        string uuid = Session.KnownUser("FC Friendly");
        Runner runner = Session.StartAtTop(uuid: uuid);
        TheGame game = startFriendlyMatch(runner, rival);

        // The first half's cut scenes play to their end and the formation opens at half time; its
        // start button plays the second half, whose result the game reports to the server.
        Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 300));
        Session.PressStart(runner, game);
        Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 600));

        // Ten chances shared out from the two teams' strength, each a finish pattern the attacking team's
        // formation weighs (formation 1 plays patterns 0 to 3); the score and scorers are their goals.
        A.cr result = game.m_GameResult;
        Assert.All(result.m_FirstHalfChances.Concat(result.m_SecondHalfChances), c => Assert.InRange(c.m_FinishPatternID, 0, 3));
        FinishPattern[] goals = result.m_FirstHalfChances.Concat(result.m_SecondHalfChances).Where(c => c.m_LevelOfSuccess == FinishPattern.Result.Goaled).ToArray();
        Assert.Equal(goals.Count(c => c.m_IsPlayerTeamOffence), result.dxx);
        Assert.Equal(goals.Count(c => !c.m_IsPlayerTeamOffence), result.dxy);
        Assert.Equal(goals.Where(c => c.m_IsPlayerTeamOffence).Select(c => c.m_ShooterID).OrderBy(id => id), result.dyf.Take(result.dxx).OrderBy(id => id));

        // The result scene played is the one of that score, and the result window shows the score and
        // names each scorer.
        Assert.Equal(result.dxx > result.dxy ? SceneChanger.SceneName.RESULT_WIN : result.dxx < result.dxy ? SceneChanger.SceneName.RESULT_LOSE : SceneChanger.SceneName.RESULT_DRAW, CutScene.mScene);
        ResultWindowManager window = Object.FindObjectOfType<ResultWindowManager>();
        Assert.Equal(string.Format(TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_42"), result.dxx), window.ePlayerPoint.text);
        Assert.Equal(string.Format(TextDataManager.Change("MSG_MATCH_RESULT_D_LAYOUT_42_ENEMY"), result.dxy), window.eOpponentPoint.text);
        for (int i = 0; i < result.dxx; i++)
        {
            Player scorer = game.m_PlayerTeam.SearchPlayerData(result.dyf[i]);
            Assert.Equal(string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), scorer.mUserFootballerName ?? scorer.mName, scorer.mPlayingYear),
                window.ePlayerPointPanael.transform.Find("NameText" + i).GetComponent<UnityEngine.UI.Text>().text);
        }

        // The rewards the server gave the footballers who played (the friendly_matches row's experience for
        // the result) are the ones the game holds for the result screen.
        int rowExp = result.dxx > result.dxy ? WIN_EXP : result.dxx < result.dxy ? LOSE_EXP : DRAW_EXP;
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
    public void ACutSceneSkippedWithItsButtonGoesOnToTheNextStateOfTheMatch()
    {
        string rival = Session.KnownUser("FC Rival");
        Runner runner = Session.StartAtTop("FC Skipper");
        TheGame game = startFriendlyMatch(runner, rival);

        // The skip button counts once the scene has faded in: the first half's other scenes are skipped
        // and the formation opens at half time.
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<CutScene>() is CutScene cut && !cut.canNotSkip, 30 * 60));
        Assert.Equal(0, game.m_CutSceneIndex);
        runner.Click(Runner.PathOf(Object.FindObjectOfType<SceneSkipButton>().gameObject));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 30));
        Assert.True(game.m_Is2ndHalf);

        // The match goes on: the second half starts, and its skip leads to the result.
        Session.PressStart(runner, game);
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<CutScene>() is CutScene cut && !cut.canNotSkip, 30 * 120));
        runner.Click(Runner.PathOf(Object.FindObjectOfType<SceneSkipButton>().gameObject));
        SceneChanger.SceneName shown = game.m_GameResult.dxx > game.m_GameResult.dxy ? SceneChanger.SceneName.RESULT_WIN
            : game.m_GameResult.dxx < game.m_GameResult.dxy ? SceneChanger.SceneName.RESULT_LOSE : SceneChanger.SceneName.RESULT_DRAW;
        Assert.True(runner.RunUntil(() => CutScene.mScene == shown, 30 * 30));
        Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 120));
    }

    [Fact]
    public void ASecondMatchWithAnotherFormationIsComputedFromThatTeam()
    {
        string rival = Session.KnownUser("FC Rival");
        string uuid = Session.KnownUser("FC Reshaped");
        Runner runner = Session.StartAtTop(uuid: uuid);

        // A first match with the club's 4-4-2 (formation 1), its scenes skipped to the result, and the
        // result window's Next back to the friendly match list.
        TheGame game = startFriendlyMatch(runner, rival);
        Assert.All(game.m_GameResult.m_FirstHalfChances, c => Assert.InRange(c.m_FinishPatternID, 0, 3));
        skipToTheNextState(runner);
        Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 60));
        Session.PressStart(runner, game);
        skipToTheNextState(runner);
        Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 120));
        Object.FindObjectOfType<ResultWindowManager>().PushNextButton();
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FRIENDLY_MATCH), 30 * 60));
        runner.RunFrames(90);

        // The team saved with formation 2 (4-3-3) through the game's own save message, its answer taken as
        // the formation screen's save takes it.
        TeamData edited = TeamManager.mInstance.mEditTeam.m_CurrentTeamData;
        edited.formation_id = 2;
        bool saved = false;
        new Network.MessageSaveUserTeam(message =>
        {
            var answer = (Network.MessageSaveUserTeam)message;
            GameStateManager.UpdateTeamData(answer.mUserTeams);
            TeamManager.mInstance.mEditTeam.Reload();
            return saved = answer.success;
        }, null, edited.deck_num, edited, 0).Send();
        Assert.True(runner.RunUntil(() => saved, 30 * 30));
        JsonObject team = Session.Call("get_user_team", new JsonObject { ["session_id"] = login(uuid) });
        Assert.Equal(2, (int)team["user_teams"].AsArray().First(t => (int)t["main_deck_flag"] == 1)["formation_id"]);

        // The second match: the player's chances are the patterns formation 2 weighs (5, 9 and 11), the
        // opponent's those of its 4-4-2.
        game = startFriendlyMatch(runner, rival);
        Assert.Equal(2, game.m_PlayerTeam.mFormationID);
        FinishPattern[] chances = game.m_GameResult.m_FirstHalfChances;
        Assert.All(chances.Where(c => c.m_IsPlayerTeamOffence), c => Assert.Contains(c.m_FinishPatternID, new[] { 5, 9, 11 }));
        Assert.All(chances.Where(c => !c.m_IsPlayerTeamOffence), c => Assert.InRange(c.m_FinishPatternID, 0, 3));
        Assert.Contains(chances, c => c.m_IsPlayerTeamOffence);
    }

    [Fact]
    public void AMatchWhoseResultTheServerHasAlreadyTakenEndsWithoutAResult()
    {
        string rival = Session.KnownUser("FC Rival");
        string uuid = Session.KnownUser("FC Twice");
        Runner runner = Session.StartAtTop(uuid: uuid);
        TheGame game = startFriendlyMatch(runner, rival);
        skipToTheNextState(runner);
        Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 60));

        // The match's transaction closed meanwhile (its result saved from elsewhere): the game's own
        // report at the end is refused, the match's data is dropped and no result scene is shown.
        Assert.Equal(0, (int)Session.Call("save_friend_match", result(login(uuid), game.m_TransactionKey, userId(rival), 0, 0))["status_code"]);
        Session.PressStart(runner, game);
        Assert.True(runner.RunUntil(() => !game, 30 * 120));
        runner.RunFrames(30 * 5);
        Assert.DoesNotContain(CutScene.mScene, new[] { SceneChanger.SceneName.RESULT_WIN, SceneChanger.SceneName.RESULT_LOSE, SceneChanger.SceneName.RESULT_DRAW });
        Assert.Null(Object.FindObjectOfType<TheGame>());
    }

    [Fact]
    public void OnlyATutorialsMatchSavesTheTutorialsMatchEnd()
    {
        // A club in the tutorial and one past it each play a league match (the result saved under its
        // match's transaction): the tutorial's step comes after the first one's only.
        foreach ((string uuid, int before, int after) in new[] { (tutorialUser("FC Pupil"), SAVE_USER_TEAM, MATCH_END), (Session.KnownUser("FC Veteran"), COMPLETE, COMPLETE) })
        {
            Assert.Equal(before, (int)Session.Call("login", new JsonObject { ["uuid"] = uuid })["user"]["v260_tutorial_status"]);
            Assert.Equal(0, (int)Session.Call("save_entry_league", new JsonObject { ["league_id"] = 1 }, uuid)["status_code"]);
            JsonNode key = Session.Call("get_career_match_opponent", new JsonObject { ["league_id"] = 1 }, uuid)["transaction_key"];
            JsonObject saved = Session.Call("save_career_match", new JsonObject { ["league_id"] = 1, ["transaction_key"] = key.DeepClone(), ["user_score"] = 1, ["opponent_score"] = 0 }, uuid);
            Assert.Equal(after, (int)saved["user"]["v260_tutorial_status"]);
            Assert.Equal(after, (int)Session.Call("login", new JsonObject { ["uuid"] = uuid })["user"]["v260_tutorial_status"]);
        }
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

        JsonObject win = Session.Call("save_friend_match", result(session, start(session, rival), userId(rival), 2, 1, played));
        Assert.Equal(WIN_EXP, (int)win["user_footballers"].AsArray().Single()["experience"]);
        JsonObject lose = Session.Call("save_friend_match", result(session, start(session, rival), userId(rival), 0, 3, played));
        Assert.Equal(WIN_EXP + LOSE_EXP, (int)lose["user_footballers"].AsArray().Single()["experience"]);
        Assert.Equal(10000 + 300 + 100, (int)lose["user_data"]["game_point"]);

        JsonObject after = Session.Call("get_user_team", new JsonObject { ["session_id"] = session });
        Assert.Equal(0, (int)after["user_footballers"].AsArray().First(f => (long)f["id"] == benched)["experience"]);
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

    [Fact]
    public void TheTutorialMatchIsPlayedThroughItsHalfTimeSwapToItsResult()
    {
        // The tutorial match kicked off (the career part's stage ends there).
        string uuid = tutorialUser("FC Pupil");
        Runner runner = Session.StartAtTop(uuid: uuid);
        TheGame game = kickOffTheTutorialMatch(runner);

        // At half time the assistant tells of a tired footballer and a fresh one on the bench; the
        // arrow leads from the bench footballer to the one he replaces, whom the player drags there.
        Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 300));
        Assert.True(assistantSays(runner, "MSG_TUTORIAL_S_SECRETARY00220"));
        FormationMenu.Tutorial.DragArrow arrow = Object.FindObjectOfType<FormationMenu.Tutorial.TutorialCanvas>().DragArrow;
        int frames = 0;
        Assert.True(runner.RunUntil(() =>
        {
            if (++frames % 15 == 0)
                runner.Execute("click CanvasSecretary/(Clone)/ePanel Close");
            return arrow.gameObject.activeInHierarchy && arrow.DragObject != null;
        }, 30 * 60));
        Player substitute = arrow.DragObject.GetComponent<PlayerPanel>().mPlayer;
        PlayerPanel replaced = arrow.DragTarget.GetComponent<PlayerPanel>();
        Assert.StartsWith("dragged", runner.Drag(arrow.DragObject.gameObject, replaced.gameObject));
        Assert.Equal(substitute, replaced.mPlayer);

        // Its kick-off plays the second half with him, to the result.
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click m_KickoffButton"));
        Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 600));
        Assert.Contains(substitute, game.m_PlayerTeam.mFieldPlayers.Select(p => p.GetComponent<Player>()));

        // The tutorial's match is over: its step saved on the server and in the game.
        Assert.Equal(MATCH_END, (int)Session.Call("login", new JsonObject { ["uuid"] = uuid })["user"]["v260_tutorial_status"]);
        Assert.Equal(MATCH_END, GameStateManager.mUserData.mValue.v260_tutorial_status);

        // The result's next goes on to the league's result.
        Object.FindObjectOfType<ResultWindowManager>().PushNextButton();
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.LEAGUE_RESULT), 30 * 60));
    }

    // ---- helpers ----

    // A club whose tutorial has reached its match (the tutorials table's SAVE_USER_TEAM): it has
    // played the tutorial's scout (its five footballers take the bench) and saved its team.
    private static string tutorialUser(string clubName)
    {
        string uuid = System.Guid.NewGuid().ToString();
        Assert.Equal(0, (int)Session.Call("sign_up", new JsonObject { ["club_name"] = clubName, ["short_club_name"] = clubName }, uuid)["status_code"]);
        Assert.Equal(0, (int)Session.Call("play_gacha", new JsonObject { ["gacha_schedule_id"] = TUTORIAL_SCOUT, ["step"] = 1 }, uuid)["status_code"]);
        Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["v260_tutorial_status"] = SAVE_USER_TEAM }, uuid)["status_code"]);
        return uuid;
    }

    private static bool assistantSays(Runner runner, string message)
    {
        return runner.RunUntil(() => DialogManager.mInstance.IsExistSecretaryDialog && runner.TextOf("CanvasSecretary/(Clone)/eText") == GameStateManager.GetAssistantMessage(message), 30 * 60);
    }

    // The career part's stage, as the game runs it: Top's assistant word closed, its career button
    // (the one left on), the career's first panels tapped to the league, the entry confirmed, the
    // match screen's start; in the formation the tutorial (its footballers chosen earlier) points at
    // the kick-off, which is tapped.
    private static TheGame kickOffTheTutorialMatch(Runner runner)
    {
        Assert.True(assistantSays(runner, "MSG_TUTORIAL_S_RESTART01"));
        TopBodyButton top = Object.FindObjectOfType<TopBodyButton>();
        Assert.True(runner.RunUntil(() =>
        {
            runner.Execute("click CanvasSecretary/(Clone)/ePanel Close");
            runner.RunFrames(15);
            return top.career_taphere.activeInHierarchy;
        }, 30 * 60));
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(top.career_button.gameObject) + " OnButtonClickCarrer"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CAREER), 30 * 60));
        for (int step = 0; step < 20 && !Session.IsActive(SceneChanger.SceneName.MATCH); step++)
        {
            runner.RunFrames(30);
            runner.Execute("click CanvasSecretary/(Clone)/ePanel Close");
            runner.RunFrames(15);
            BaseDialog dialog = Object.FindObjectsOfType<BaseDialog>().FirstOrDefault(d => d.gameObject.activeInHierarchy);
            AreaObject panel = Object.FindObjectsOfType<AreaObject>().FirstOrDefault(a => a.mIsUse && a.gameObject.activeInHierarchy && a.GetId() == 1);
            if (dialog != null)
                dialog.OnButtonClickYes();
            else if (panel != null)
                runner.Execute("click " + Runner.PathOf(panel.gameObject));
        }
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 60));
        runner.RunFrames(90);
        MatchScene match = Object.FindObjectOfType<MatchScene>();
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(match.e_MatchObjectParts[1]) + " GoToFormationScene"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION) && !NowLoadingImage.Instance.IsEnable(), 30 * 60));
        runner.RunFrames(60);
        TheGame game = Object.FindObjectOfType<TheGame>();
        Assert.StartsWith("clicked", runner.Execute("click m_KickoffButton"));
        Assert.True(runner.RunUntil(() => game.m_IsStarting && !Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 60));
        return game;
    }

    // The opponent picked in the friendly match list (free match tab), loaded by the list's own message and
    // handed to the match screen as the list's answer does; the match screen's start, then the formation's
    // start button: the first half computed and its first cut scene playing.
    private static TheGame startFriendlyMatch(Runner runner, string rival)
    {
        new Network.MessageGetFriendMatchOpponent(userId(rival), message =>
        {
            Opponent opponent = ((Network.MessageGetFriendMatchOpponent)message).mOpponent;
            GameStateManager.mGameMode = GameStateManager.GameMode.FriendlyMatch;
            GameStateManager.mIsFriendlyMatchType = GameStateManager.FriendlyMatchType.Free;
            MatchSceneData.GetInstance().m_FriendlyMatchOpponentData = new OpponentData(opponent.other_user.GetConvertUserData(), opponent.user_team, opponent.user_footballers);
            MatchSceneData.GetInstance().m_OpponentOtherUser = opponent.other_user;
            SceneChanger.Instance.SceneChange(SceneChanger.SceneName.MATCH, true);
            return true;
        }).Send();
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 60));
        // The start button answers once the screen's versus animation is over (a tap before it does nothing).
        for (int tap = 0; tap < 10 && !Session.IsActive(SceneChanger.SceneName.FORMATION); tap++)
        {
            Object.FindObjectOfType<MatchScene>().GoToFormationScene();
            runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 6);
        }
        Assert.True(Session.IsActive(SceneChanger.SceneName.FORMATION));
        TheGame game = Object.FindObjectOfType<TheGame>();
        Session.PressStart(runner, game);
        Assert.True(runner.RunUntil(() => !string.IsNullOrEmpty(game.m_TransactionKey) && Object.FindObjectOfType<CutScene>() != null, 30 * 120));
        return game;
    }

    // The cut scene's skip button, once the scene has faded in.
    private static void skipToTheNextState(Runner runner)
    {
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<CutScene>() is CutScene cut && !cut.canNotSkip, 30 * 120));
        runner.Click(Runner.PathOf(Object.FindObjectOfType<SceneSkipButton>().gameObject));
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
