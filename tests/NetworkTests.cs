using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Log-in and the server: the player reaches the game's server stand-in (in this process on a free
/// loopback port) through its --server setting; the title signs a new device
/// up, logs a known user in, and a refused call shows the game's error dialog.
/// </summary>
public class NetworkTests
{
    private readonly string m_dataDir = Directory.CreateTempSubdirectory("network").FullName;

    private static bool answers(string endpoint, JsonObject request, string uuid)
    {
        return (int)Session.Call(endpoint, request, uuid)["status_code"] == 0;
    }

    internal static Runner startOnTitle(string dataDir)
    {
        TitleScene.IsOpeningEnd = false;
        Runner runner = PlayerStart.Create(dataDir, Session.Url);
        Assert.True(PlayerStart.Boot(runner, 30 * 60));
        Assert.True(runner.RunUntil(() => SceneChanger.Instance.IsActive(SceneChanger.SceneName.TITLE)
            && !SceneChanger.Instance.IsSceneChanging, 30 * 60));
        return runner;
    }

    private static bool isActive(SceneChanger.SceneName name)
    {
        return SceneChanger.Instance.IsActive(name) && !SceneChanger.Instance.IsSceneChanging;
    }

    // A typed command of the player that must reach its target (a click or a typing, not "not found" or "not editable").
    private static void does(Runner runner, string command)
    {
        string answer = runner.Execute(command);
        Assert.True(answer.StartsWith("clicked") || answer.StartsWith("typed") || answer.StartsWith("dragged"), command + ": " + answer);
    }

    // The assistant's words (their first page the message named) shown and tapped through: a tap shows
    // the whole page, the next turns it or closes them.
    internal static void closeAssistant(Runner runner, string message)
    {
        Assert.True(runner.RunUntil(() => DialogManager.mInstance.IsExistSecretaryDialog, 30 * 30));
        runner.RunFrames(10);
        Assert.StartsWith(GameStateManager.GetAssistantMessage(message), runner.TextOf("CanvasSecretary/(Clone)/eText"));
        int frames = 0;
        Assert.True(runner.RunUntil(() =>
        {
            if (++frames % 10 == 0)
                runner.Execute("click CanvasSecretary/(Clone)/ePanel");
            return !DialogManager.mInstance.IsExistSecretaryDialog;
        }, 30 * 30));
    }

    // The dialog open on the screen (a confirmation), answered yes with its button.
    private static void answerYes(Runner runner)
    {
        BaseDialog dialog = null;
        Assert.True(runner.RunUntil(() => (dialog = UnityEngine.Object.FindObjectsOfType<BaseDialog>().FirstOrDefault(d => d.gameObject.activeInHierarchy)) != null, 30 * 30));
        runner.RunFrames(10);
        does(runner, "click " + Runner.PathOf(dialog.eButtonYes));
    }

    private static int teamSize(string uuid)
    {
        return ((JsonArray)Session.Call("get_user_team", new JsonObject(), uuid)["user_footballers"]).Count;
    }

    // The select dialog (city, hometown) open, its first choice taken with its OK button.
    private static void choose(Runner runner)
    {
        Assert.True(runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<SelectWindowDialog>() != null, 30 * 10));
        runner.RunFrames(5);
        does(runner, "click CanvasBackDialog/(Clone)/eButtonOk");
        runner.RunFrames(15);
    }

    [Fact]
    public void NewUserSignsUpAndIsLedThroughTheTutorialIntoTop()
    {
        Runner runner = startOnTitle(m_dataDir);
        string uuid = signUpAndEnterTheTutorialLeague(runner);
        playTheTutorialMatch(runner, uuid);

        // The tutorial's match is over, its step saved on the server; the result's next shows the
        // final table of the league's one game, and back goes on to the league's result.
        Assert.Equal(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_MATCH_END.ToID(), (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["v260_tutorial_status"]);
        // (with no exception there: the footballers whose faces the screens drew are back in their team, and their
        // models are built there again)
        Team team = TeamManager.mInstance.mPlayerTeam;
        Assert.Empty(Session.ExceptionsWhile(() =>
        {
            does(runner, "click " + Runner.PathOf(UnityEngine.Object.FindObjectOfType<ResultWindowManager>().eNext));
            Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.LEAGUE_RANKING), 30 * 60));
            runner.RunFrames(60);
        }));
        Assert.All(team.mFieldPlayers.Append(team.mGoalKeeper), footballer => Assert.Same(team.transform, footballer.transform.parent));
        Assert.Equal("back", runner.Execute("back"));
        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.LEAGUE_RESULT), 30 * 60));

        // The league is won: the champion's ceremony, then the league's result, its award, the area's
        // result (the area cleared with its only league) and the area's award, each button tapped in
        // turn; the tutorial goes on to Top, where the game's summary guide opens (ScreensTests
        // follows it from there into Top).
        LeagueResultScene leagueResult = UnityEngine.Object.FindObjectOfType<LeagueResultScene>();
        LeagueResultWait wait = leagueResult.eLeagueResultWait;
        LeagueDropItem drop = leagueResult.eLeagueDropItem;
        foreach ((GameObject button, string title) in new[]
        {
            (wait.eButton, "MSG_RESULT_T_LEAGUERESULT"), (drop.eButton, null),
            (wait.eButton, "MSG_RESULT_T_AREARESULT"), (drop.eButton, null),
        })
        {
            Assert.True(runner.RunUntil(() => button.activeInHierarchy, 30 * 60));
            if (title != null)
                Assert.Equal(TextDataManager.Change(title), wait.eTextTitle.text);
            does(runner, "click " + Runner.PathOf(button));
            runner.RunFrames(15);
        }
        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.TOP), 30 * 60));
        Assert.True(runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimpleTutorialDialog>() != null, 30 * 30));
    }

    // A new device on the title signs up, scouts in the tutorial and enters its league, up to the tutorial match's screen; its uuid.
    internal static string signUpAndEnterTheTutorialLeague(Runner runner)
    {
        // The server does not know this device: the title's log-in leads to the initial
        // registration, whose assistant's guide is tapped away.
        runner.RunFrames(30);
        runner.Execute("click eStartButton");
        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.INITIAL_REGISTRATION)
            && UnityEngine.Object.FindObjectOfType<SecretaryManager>() != null, 30 * 60));
        runner.RunFrames(10);
        does(runner, "click CanvasSecretary/(Clone)/ePanel");
        runner.RunFrames(10);

        // The form's inputs open one by one: city, hometown, then the two names (their end of
        // editing wired by the scene file), and the confirmation.
        does(runner, "click eCityButton");
        choose(runner);
        does(runner, "click eHometownButton");
        choose(runner);
        does(runner, "type eInputClubNameText FC Network");
        does(runner, "type eInputChatNameText Net");
        does(runner, "click eYesBtn");
        runner.RunFrames(5);
        does(runner, "click eDialogObj/eButtonYes");
        Assert.True(runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<RegistrationForm>().IsSignedUp, 30 * 30));
        string uuid = PlayerPrefs.GetString("UUID");
        Assert.True(answers("login", new JsonObject { ["uuid"] = uuid }, null));

        // The club's look is left as it is; the title logs in without a tap and the game starts
        // at the tutorial's next step, the scout.
        runner.RunFrames(10);
        does(runner, "click e_ClubCustomizationWindow/e_ClubInfoWindow/eCloseButton");
        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.SCOUT), 30 * 60));
        Assert.True(NetworkManager.Instance.IsLoggedIn);
        Assert.Equal("FC Network", GameStateManager.mUserData.mValue.club_name);
        Assert.Equal("NET", GameStateManager.mUserData.mValue.short_club_name);
        Assert.Equal(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_CLUB_CUSTOMIZED.ToID(), GameStateManager.TutorialStatus);
        Assert.True(GameStateManager.mUserData.mValue.hometown_id > 0);

        // The tutorial's scout: the assistant's words, the scout button, the cost confirmed; the five
        // footballers drawn join the club on the server, and the server's tutorial is at its scout.
        int before = teamSize(uuid);
        closeAssistant(runner, "MSG_TUTORIAL_S_SECRETARY00030");
        does(runner, "click eButtonScout");
        answerYes(runner);
        Assert.True(runner.RunUntil(() => teamSize(uuid) == before + 5, 30 * 60));
        Assert.Equal(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_PLAY_GACHA.ToID(), (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["v260_tutorial_status"]);

        // The staging plays through to the result's list of the five drawn, closed with its OK button.
        Scout.ScoutResultEleven list = null;
        Assert.True(runner.RunUntil(() => (list = UnityEngine.Object.FindObjectOfType<Scout.ScoutResultEleven>()) != null, 30 * 60));
        runner.RunFrames(30);
        Assert.Equal(5, list.GetComponentsInChildren<Scout.ElevenFootballer>().Count(panel => panel.eTextName.text.Length > 0));
        does(runner, "click eScoutResultEleven/eButtonOK");

        // The assistant's words lead to Top, where the tutorial goes on with the career: the assistant
        // says so, and the career is the one button left to tap.
        closeAssistant(runner, "MSG_TUTORIAL_S_SECRETARY00040");
        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.TOP), 30 * 60));
        Assert.Equal(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_PLAY_GACHA.ToID(), GameStateManager.TutorialStatus);
        closeAssistant(runner, "MSG_TUTORIAL_S_RESTART01");
        TopBodyButton top = UnityEngine.Object.FindObjectOfType<TopBodyButton>();
        Assert.True(top.career_taphere.activeSelf && top.career_button.enabled && top.e_RightButtons.All(b => b == top.career_button || !b.enabled));
        does(runner, "click " + Runner.PathOf(top.career_button.gameObject));

        // The career: the assistant's words, then the panel tapped here (the area, then its league) and
        // the league's entry confirmed lead to the tutorial match's screen.
        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.CAREER), 30 * 60));
        closeAssistant(runner, "MSG_TUTORIAL_S_SECRETARY00050");
        for (int step = 0; step < 4 && !UnityEngine.Object.FindObjectsOfType<BaseDialog>().Any(d => d.gameObject.activeInHierarchy); step++)
        {
            AreaObject panel = null;
            Assert.True(runner.RunUntil(() => (panel = UnityEngine.Object.FindObjectsOfType<AreaObject>().FirstOrDefault(a => a.mIsUse && a.gameObject.activeInHierarchy && a.GetId() == 1)) != null, 30 * 60));
            does(runner, "click " + Runner.PathOf(panel.gameObject));
            runner.RunFrames(60);
        }
        answerYes(runner);
        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.MATCH), 30 * 60));
        return uuid;
    }

    // The tutorial match from its screen, through its formation's swap and half time's substitution, to its result.
    internal static void playTheTutorialMatch(Runner runner, string uuid)
    {
        // The match screen's formation: the assistant asks for a swap, an arrow points from a bench
        // footballer to the tenth starter, and the player drags the one onto the other.
        runner.RunFrames(90);
        does(runner, "click " + Runner.PathOf(UnityEngine.Object.FindObjectOfType<MatchScene>().e_MatchObjectParts[1]));
        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.FORMATION), 30 * 60));
        closeAssistant(runner, "MSG_TUTORIAL_S_SECRETARY00073");
        FormationMenu.Tutorial.DragArrow arrow = UnityEngine.Object.FindObjectOfType<FormationMenu.Tutorial.TutorialCanvas>().DragArrow;
        PlayerPanel bench = arrow.DragObject.GetComponent<PlayerPanel>(), starter = arrow.DragTarget.GetComponent<PlayerPanel>();
        long benched = bench.mPlayer.m_OwnedFootballerID;
        // The bench footballer's panel shows his position and rarity, as a starter's does.
        Assert.Equal(Player.GetPositionName(bench.mPlayer.mPositionCategory), runner.TextOf(Runner.PathOf(bench.gameObject) + "/eHeaderParam/ePosition"));
        Assert.Equal(string.Format(TextDataManager.Change("MSG_FORMATION_T_HUMBNAIL_RARE"), bench.mPlayer.mRarityCount), runner.TextOf(Runner.PathOf(bench.gameObject) + "/eFooter/eRare"));
        Assert.Same(starter.gameObject, runner.Find("eFieldList/ePlayer[10]"));
        does(runner, "drag " + Runner.PathOf(bench.gameObject) + " eFieldList/ePlayer[10]");
        runner.RunFrames(30);
        Assert.Equal(benched, starter.mPlayer.m_OwnedFootballerID);

        // The kick-off: the team and the tutorial's step saved on the server, and the tutorial match starts.
        does(runner, "click m_KickoffButton");
        TheGame game = UnityEngine.Object.FindObjectOfType<TheGame>();
        Assert.True(runner.RunUntil(() => game.m_IsStarting && !isActive(SceneChanger.SceneName.FORMATION), 30 * 60));
        Assert.Equal(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_SAVE_USER_TEAM.ToID(), (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["v260_tutorial_status"]);

        // At half time the assistant tells of a tired footballer and a fresh one on the bench; the
        // arrow leads from the one to the other, the player drags him on, and the kick-off plays the
        // second half to the result.
        Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && isActive(SceneChanger.SceneName.FORMATION), 30 * 300));
        closeAssistant(runner, "MSG_TUTORIAL_S_SECRETARY00220");
        closeAssistant(runner, "MSG_TUTORIAL_S_SECRETARY00221");
        arrow = UnityEngine.Object.FindObjectOfType<FormationMenu.Tutorial.TutorialCanvas>().DragArrow;
        Assert.True(runner.RunUntil(() => arrow.gameObject.activeInHierarchy && arrow.DragObject != null, 30 * 60));
        Player substitute = arrow.DragObject.GetComponent<PlayerPanel>().mPlayer;
        PlayerPanel replaced = arrow.DragTarget.GetComponent<PlayerPanel>();
        does(runner, "drag " + Runner.PathOf(arrow.DragObject.gameObject) + " " + Runner.PathOf(replaced.gameObject));
        Assert.Equal(substitute, replaced.mPlayer);
        runner.RunFrames(30);
        does(runner, "click m_KickoffButton");
        Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && isActive(SceneChanger.SceneName.MATCH), 30 * 600));
        Assert.Contains(substitute, game.m_PlayerTeam.mFieldPlayers.Select(p => p.GetComponent<Player>()));
    }

    [Fact]
    public void KnownUserLogsInAgainWithTheKeptData()
    {
        // An earlier session of this device signed up and finished the tutorial.
        string uuid = Session.KnownUser("FC Kept");

        Session.StartAtTop(uuid: uuid);

        Assert.True(NetworkManager.Instance.IsLoggedIn);
        Assert.Equal("FC Kept", GameStateManager.mUserData.mValue.club_name);
        Assert.True(GameStateManager.mUserData.mValue.CompletedTutorial);
        Assert.Equal(21, GameStateManager.mOwnedFootballerData.mValue.Count);
    }

    [Fact]
    public void RefusedCallShowsTheErrorDialog()
    {
        Runner runner = startOnTitle(m_dataDir);
        Network.MessageBase answered = null;

        // Not logged in and unknown to the server: saving is refused, and the callback leaves the
        // refusal to the network layer (answers false), as the game's callbacks do.
        new Network.MessageSaveUser(message => { answered = message; return false; }, null, 1L).Send();
        Assert.True(runner.RunUntil(() => answered != null, 30 * 30));

        Assert.Equal(Network.StatusCode.USER_NOT_FOUND, answered.statusCode);
        Assert.False(answered.IsSuccess());
        Assert.True(DialogManager.mInstance.IsExistErrorDialog);
    }
}
