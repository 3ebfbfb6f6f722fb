using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The friendly match: the opponent chosen, the match screen's start, TheGame computing the first
/// half from the two teams and reporting it to the server stand-in, the result saved with its rewards.
/// </summary>
public class MatchTests
{
    private const int TRANSACTION_NOT_FOUND = 1111;
    private const int TRANSACTION_ALREADY_COMMITTED = 1110;
    private const int INVALID_TRANSACTION_STATE = 1063;
    private const int USER_NOT_FOUND = 1114;

    // The friendly_matches row's footballer experience for a win and a loss.
    private const int WIN_EXP = 30;
    private const int LOSE_EXP = 10;

    [Fact]
    public void AFriendlyMatchStartsFromTheMatchScreenAndTheGameComputesTheFirstHalf()
    {
        string rival = Session.KnownUser("FC Rival");
        string uuid = Session.KnownUser("FC Friendly");
        Runner runner = loggedIn(uuid);

        // The opponent the player picked in the friendly match list (free match tab), loaded by the
        // list's own message and handed to the match screen as the list's answer does.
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

        // The match screen's start button: the game object made, the opponent's team built, on to the formation.
        Object.FindObjectOfType<MatchScene>().GoToFormationScene();
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 60));
        TheGame game = Object.FindObjectOfType<TheGame>();
        Assert.Equal(TheGame.MatchType.FriendlyMatch, game.m_MatchType);
        Assert.Equal("FC Rival", TeamManager.mInstance.mOpposingTeam.mTeamName);

        // The formation's start button (the menu turns avatar building back on once its panels are up).
        runner.RunFrames(60);
        PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = true;
        var start = new GameObject("GameStartButton").AddComponent<GameStartButton>();
        start.Init(game);
        start.StartTheGame();
        Assert.True(runner.RunUntil(() => !string.IsNullOrEmpty(game.m_TransactionKey), 30 * 120));

        // Five chances shared out from the two teams' strength, each a finish pattern the attacking
        // team's formation weighs (formation 1 plays patterns 0 to 3), the first one's cut scene loaded.
        FinishPattern[] chances = game.m_GameResult.m_FirstHalfChances;
        Assert.Equal(TheGame.CHANCE_TIMES, chances.Length);
        Assert.All(chances, c => Assert.InRange(c.m_FinishPatternID, 0, 3));
        Assert.Contains(chances, c => c.m_IsPlayerTeamOffence);
        Assert.True(runner.RunUntil(() => SceneChanger.Instance.IsLoaded(CutScene.GetSceneName(chances[0].m_FinishPatternID)), 30 * 10));

        // The half-time report opened the server's transaction against that opponent: the result saves once.
        JsonObject saved = Session.Call("save_friend_match", result(login(uuid), game.m_TransactionKey, userId(rival), 1, 0));
        Assert.Equal(0, (int)saved["status_code"]);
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

    // ---- helpers ----

    // The player started with a known user's device and logged in from the title. Until the log-in
    // reaches Top (Session.StartAtTop), it stops at the first scene after the title.
    private static Runner loggedIn(string uuid)
    {
        TitleScene.IsOpeningEnd = false;
        Runner runner = PlayerStart.Create(Directory.CreateTempSubdirectory("match").FullName, Session.Url);
        PlayerPrefs.SetString("UUID", uuid);
        Assert.True(PlayerStart.Boot(runner, 30 * 60));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TITLE), 30 * 60));
        runner.RunFrames(30);
        runner.Execute("click eStartButton");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TOP) || Session.IsActive(SceneChanger.SceneName.INITIAL_REGISTRATION), 30 * 120));
        return runner;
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
