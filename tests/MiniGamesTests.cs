using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The mini-games and training after log-in, each played from the player's typed commands: the
/// daily training (reached from the footer's training menu; today's game is a free kick) shot with
/// a flick, the ball's contacts named as physics would report them, scored and saved by the game;
/// a pause in the middle of it; and coaching with the coach the daily training awarded.
/// </summary>
public class MiniGamesTests
{
    private static MiniGame.MiniGameManager manager { get { return Object.FindObjectOfType<MiniGame.MiniGameManager>(); } }

    /// <summary>The footer's training menu, daily training (its first entry), then its start button.</summary>
    private static Runner freeKick()
    {
        Runner runner = Session.StartAtTop("FC Training");
        Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.TRAINING, "e_ButtonCache[1]");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.DAILY_TRAINING), 30 * 30));
        runner.RunFrames(30);
        start(runner);
        return runner;
    }

    private static void start(Runner runner)
    {
        runner.Execute("click DailyTraining/e_StartButton");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FREE_KICK), 30 * 30));
        Assert.True(runner.RunUntil(() => !manager.IsCommonStart(), 30 * 10));
        runner.RunFrames(40);
    }

    /// <summary>"Yes" to another turn: the game starts over for it.</summary>
    private static void playAgain(Runner runner)
    {
        runner.Execute("click CanvasDialog/(Clone)/eButtonYes");
        runner.RunFrames(90);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FREE_KICK) && !manager.IsCommonStart() && !kicked(runner), 30 * 30));
        runner.RunFrames(40);
    }

    private static bool kicked(Runner runner) { return runner.Find("Game/Ball/Effect Emitter BallEffect").activeSelf; }

    /// <summary>
    /// A shot: the finger flicks the ball up the screen, the kicker kicks, the ball meets what is
    /// named on its way; the turn's score once the result shows.
    /// </summary>
    private static int shoot(Runner runner, params string[] contacts)
    {
        Assert.StartsWith("flicked", runner.Execute("flick Game/Ball 0 450"));
        Assert.True(runner.RunUntil(() => kicked(runner), 30 * 5));
        foreach (string met in contacts)
            Assert.EndsWith("met FreeKick/" + met, runner.Execute("contact Game/Ball " + met));
        Assert.True(runner.RunUntil(() => runner.Find("eResult/eOkButton").activeInHierarchy, 30 * 20));
        return int.Parse(runner.TextOf("eHeader/eScore"));
    }

    /// <summary>The result's OK, the award dialog's OK if the turn won one; then the dialog that follows.</summary>
    private static string afterResult(Runner runner, bool award)
    {
        runner.Execute("click eResult/eOkButton");
        if (award)
        {
            Assert.True(runner.RunUntil(() => Object.FindObjectOfType<AwardDialog>() != null, 30 * 5));
            runner.RunFrames(10);
            // The award's one coach, listed once.
            Assert.Single(Object.FindObjectOfType<AwardDialog>().GetComponentsInChildren<AwardPanel>());
            runner.Execute("click CanvasBackDialog/(Clone)/eButtonOk");
        }
        Assert.True(runner.RunUntil(() => runner.Find("CanvasDialog/(Clone)/eMessageText") != null, 30 * 5));
        runner.RunFrames(10);
        return runner.TextOf("CanvasDialog/(Clone)/eMessageText");
    }

    /// <summary>The bronze coaches (item 901) the server says the club holds.</summary>
    private static int coaches()
    {
        JsonArray items = (JsonArray)server("get_user_item_stacks", new JsonObject { ["category"] = (int)ItemCategoryId.COACH })["items"];
        return items.Where(item => (int)item["item_id"] == 901).Sum(item => (int)item["cnt"]);
    }

    private static int dailyTotal() { return (int)server("get_daily_training")["daily_total_point"]; }

    private static JsonObject server(string endpoint, JsonObject request = null)
    {
        request = request ?? new JsonObject();
        request["session_id"] = NetworkManager.GetInstance().sessionId;
        return Session.Call(endpoint, request);
    }

    [Fact]
    public void FreeKicksScoreByWhereTheBallWentAndAreSavedTurnAfterTurn()
    {
        Runner runner = freeKick();

        // The outer ring, then the goal: a good hit, 5 points (daily_training_games' POINT row),
        // saved. The day's best reaching 5 wins the bronze award and its coach; another turn is
        // offered as the schedule allows.
        Assert.Equal(5, shoot(runner, "Game/Target/Good/Zone", "Game/Goal/Zone"));
        Assert.True(runner.RunUntil(() => GameStateManager.mDailyTrainingTotalPoint == 5, 30 * 20));
        Assert.Equal(5, dailyTotal());
        Assert.Equal("MSG_DAILY_D_CONTINUE", afterResult(runner, true));
        Assert.Equal(1, coaches());
        playAgain(runner);

        // The inner ring and the goal: an excellent hit, 20 (the silver award's 20 reached).
        Assert.Equal(20, shoot(runner, "Game/Target/Excellent/Zone", "Game/Goal/Zone"));
        Assert.True(runner.RunUntil(() => GameStateManager.mDailyTrainingTotalPoint == 25, 30 * 20));
        Assert.Equal(20, GameStateManager.mDailyTrainingMaxPoint);
        Assert.Equal(25, dailyTotal());
        Assert.Equal("MSG_DAILY_D_CONTINUE", afterResult(runner, true));
        playAgain(runner);

        // Wide of goal: a miss, nothing, saved as such; no more turns asked for, back to the daily
        // training.
        Assert.Equal(0, shoot(runner, "Game/Miss/Zone"));
        runner.RunFrames(60);
        Assert.Equal(25, dailyTotal());
        Assert.Equal("MSG_DAILY_D_CONTINUE", afterResult(runner, false));
        runner.Execute("click CanvasDialog/(Clone)/eButtonNo");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.DAILY_TRAINING), 30 * 30));
    }

    [Fact]
    public void PauseHoldsTheFreeKickUntilResumed()
    {
        Runner runner = freeKick();

        // The back key pauses: time stands and a flick kicks nothing.
        runner.Execute("back");
        runner.RunFrames(2);
        Assert.True(manager.IsPause());
        Assert.Equal(0f, Time.timeScale);
        runner.Execute("flick Game/Ball 0 450");
        runner.RunFrames(60);
        Assert.False(kicked(runner));

        // "No" (not retiring) resumes, and the next flick kicks.
        Assert.True(runner.RunUntil(() => runner.Find("CanvasDialog/(Clone)/eButtonNo") != null, 30 * 5));
        runner.RunFrames(10);
        runner.Execute("click CanvasDialog/(Clone)/eButtonNo");
        runner.RunFrames(2);
        Assert.False(manager.IsPause());
        Assert.Equal(1f, Time.timeScale);
        runner.Execute("flick Game/Ball 0 450");
        Assert.True(runner.RunUntil(() => kicked(runner), 30 * 5));
    }

    [Fact]
    public void CoachingRaisesTheFootballerPickedOnTheScreenByTheAwardedCoach()
    {
        // The bronze coach won in a turn of the day's daily training.
        Runner runner = freeKick();
        Assert.Equal(5, shoot(runner, "Game/Target/Good/Zone", "Game/Goal/Zone"));
        afterResult(runner, true);
        runner.Execute("click CanvasDialog/(Clone)/eButtonNo");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.DAILY_TRAINING), 30 * 30));
        Assert.Equal(1, coaches());

        // The footer's training menu, its coaching (the second entry); the footballer's select button lists the club's
        // footballers, newest first: the first of the first team's (after the ten rookies) is picked.
        Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.TRAINING, "e_ButtonCache[2]");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.COACHING), 30 * 30));
        runner.RunFrames(30);
        runner.Execute("click e_DataScript");
        Assert.True(runner.RunUntil(() => runner.Find("ePlayerObjectPrefab(Clone)[11]") != null, 30 * 5));
        runner.Execute("click ePlayerObjectPrefab(Clone)[11]");
        runner.RunFrames(30);
        long id = Object.FindObjectOfType<CoachingScene>().e_PlayerId;
        OwnedFootballerData before = GameStateManager.mOwnedFootballerData.mValue[id];
        int level = before.level;
        long experience = before.experience;

        // The coach list: the bronze coach picked, OK, then the start (confirming the cap it reaches).
        runner.Execute("click e_CoachPanel/SettingButton");
        Assert.True(runner.RunUntil(() => runner.Find("eCoachObjectPrefab(Clone)") != null, 30 * 5));
        runner.Execute("click eCoachObjectPrefab(Clone)");
        runner.RunFrames(10);
        runner.Execute("click e_CoachList/e_OKButton");
        runner.RunFrames(30);
        runner.Execute("click e_LockStartButton");
        Assert.True(runner.RunUntil(() => runner.Find("CanvasDialog/(Clone)/eButtonYes") != null, 30 * 5));
        runner.RunFrames(10);
        runner.Execute("click CanvasDialog/(Clone)/eButtonYes");

        // Coach 901 coaches every position: its 60 experience times COACH_POSITIONMATCH_POINT_RATIO
        // / 10 (game_constants: 1) is 6, a level up (footballer_levels); the report shows it.
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<LevelUpDialog>() != null, 30 * 10));
        runner.RunFrames(30);
        runner.Execute("click CanvasDialog/(Clone)/eButtonOk");
        Assert.True(runner.RunUntil(() => GameStateManager.mOwnedFootballerData.mValue[id].level != level, 30 * 10));
        OwnedFootballerData after = GameStateManager.mOwnedFootballerData.mValue[id];
        Assert.Equal(experience + 6, after.experience);
        Assert.Equal(level + 1, after.level);
        Assert.Equal(0, coaches());
    }
}
