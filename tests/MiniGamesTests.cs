using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The mini-games and training after log-in: the daily training's game (today a free kick) played
/// to its result and saved, a pause in the middle of it, and coaching with the coach the daily
/// training awarded. From Top the scenes are loaded through SceneChanger, as the training menu's
/// buttons do once its answer is in.
/// The free kick's ball flies by the physics engine, which the stand-in does not run: once the
/// player's flick has kicked the ball, the test reports where the ball went as the scene's zones
/// would (FreeKickScene's Great/Goal, what the ball's triggers call).
/// </summary>
public class MiniGamesTests
{
    private static Runner s_runner;

    /// <summary>
    /// The player on Top (one log-in serves these tests, one user: their checks count from what the
    /// server holds before), the scene loaded through SceneChanger.
    /// </summary>
    private static Runner loggedIn(SceneChanger.SceneName scene)
    {
        if (s_runner == null)
        {
            s_runner = Session.StartAtTop("FC Training");
        }
        // Today's training is asked again on entry, as the training menu does.
        GameStateManager.mDailyTrainingGameId = 0;
        Assert.True(s_runner.RunUntil(() => !SceneChanger.Instance.IsSceneChanging && SceneChanger.Instance.SceneChange(scene), 30 * 30));
        Assert.True(s_runner.RunUntil(() => Session.IsActive(scene), 30 * 30));
        s_runner.RunFrames(30);
        return s_runner;
    }

    private static Runner dailyTraining()
    {
        Runner runner = loggedIn(SceneChanger.SceneName.DAILY_TRAINING);
        // Today's game comes from the server's schedule: a free kick.
        Assert.Equal((int)DailyTrainingDefine.GameType.FREE_KICK, Object.FindObjectOfType<DailyTrainingScene>().e_Type);
        Object.FindObjectOfType<DailyTrainingScene>().ClickStartButton();
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FREE_KICK), 30 * 30));
        return runner;
    }

    private static FreeKickScene freeKick { get { return Object.FindObjectOfType<FreeKickScene>(); } }
    private static MiniGame.MiniGameManager manager { get { return Object.FindObjectOfType<MiniGame.MiniGameManager>(); } }

    private static GameObject ballEffect { get { return freeKick.transform.Find("Game/Ball/Effect Emitter BallEffect").gameObject; } }

    /// <summary>
    /// The player's flick: a finger put on the ball and swept up the screen, let go in a tenth of a
    /// second. The flick's canvas is the game's screen, as the scene's layout makes it.
    /// </summary>
    private static void flick(Runner runner)
    {
        Flick flick = freeKick.GetComponentInChildren<FreeKick.FlickLocus>().eFlick;
        flick.SetCanvasSize(new Vector3(CommonParam.GAME_SCREEN_WIDTH, CommonParam.GAME_SCREEN_HEIGHT, 0));
        Camera camera = freeKick.transform.Find("Game/FreeKickMainCamera").GetComponent<Camera>();
        Vector3 ball = camera.WorldToScreenPoint(freeKick.transform.Find("Game/Ball").localPosition);
        Input.mousePosition = ball;
        Input.HoldKey(KeyCode.Mouse0, true);
        runner.RunFrames(2);
        for (int i = 1; i <= 3; i++)
        {
            Input.mousePosition = ball + new Vector3(0, 150 * i, 0);
            runner.RunFrames(1);
        }
        Input.HoldKey(KeyCode.Mouse0, false);
    }

    /// <summary>The player taps a dialog's button once it shows, until the dialog has gone.</summary>
    private static void tap<T>(Runner runner, System.Action<T> button) where T : Dialog
    {
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<T>() != null, 30 * 5));
        T dialog = Object.FindObjectOfType<T>();
        Assert.True(runner.RunUntil(() => { if (!dialog || !dialog.gameObject.activeInHierarchy) return true; button(dialog); return false; }, 30 * 5));
    }

    /// <summary>The bronze coaches (item 901) the server says the club holds.</summary>
    private static int coaches()
    {
        JsonArray items = (JsonArray)server("get_user_item_stacks", new JsonObject { ["category"] = (int)ItemCategoryId.COACH })["items"];
        return items.Where(item => (int)item["item_id"] == 901).Sum(item => (int)item["cnt"]);
    }

    private static JsonObject server(string endpoint, JsonObject request = null)
    {
        request = request ?? new JsonObject();
        request["session_id"] = NetworkManager.GetInstance().sessionId;
        return Session.Call(endpoint, request);
    }

    [Fact]
    public void FreeKickOfTheDailyTrainingScoresTheShotAndSavesIt()
    {
        Runner runner = dailyTraining();
        JsonObject before = server("get_daily_training");
        int totalBefore = (int)before["daily_total_point"], maxBefore = (int)before["daily_max_point"], coachesBefore = coaches();
        Assert.True(runner.RunUntil(() => !manager.IsCommonStart(), 30 * 10));
        runner.RunFrames(40);

        // The flick kicks the ball; it hits the target's middle ring and goes in.
        flick(runner);
        Assert.True(runner.RunUntil(() => ballEffect.activeSelf, 30 * 5));
        freeKick.Great();
        freeKick.Goal();

        // The scene's own points: a great hit is 10 (daily_training_games), no combo bonus on the
        // first hit, no chance ball. The shot was the last life: the game finishes and is saved.
        Assert.True(runner.RunUntil(() => manager.IsCommonFinish(), 30 * 10));
        Assert.Equal(10, manager.eHeader.Score);
        Assert.True(runner.RunUntil(() => manager.eResult.eOkButton.gameObject.activeInHierarchy, 30 * 20));
        Assert.Equal(System.Math.Max(maxBefore, 10), GameStateManager.mDailyTrainingMaxPoint);
        Assert.Equal(totalBefore + 10, GameStateManager.mDailyTrainingTotalPoint);
        Assert.Equal(totalBefore + 10, (int)server("get_daily_training")["daily_total_point"]);

        // The day's best reaching 5 points for the first time wins the bronze award: its coach is
        // handed over. Then no more play today.
        manager.eResult.OnClickOk();
        bool bronze = maxBefore < 5;
        if (bronze)
            tap<AwardDialog>(runner, dialog => dialog.OnButtonClickOk());
        tap<BaseDialog>(runner, dialog => dialog.OnButtonClickNo());
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.DAILY_TRAINING), 30 * 30));
        Assert.Equal(coachesBefore + (bronze ? 1 : 0), coaches());
    }

    [Fact]
    public void PauseHoldsTheFreeKickUntilResumed()
    {
        Runner runner = dailyTraining();
        Assert.True(runner.RunUntil(() => !manager.IsCommonStart(), 30 * 10));
        runner.RunFrames(40);

        // The back key pauses: time stands and a flick kicks nothing.
        runner.Execute("back");
        runner.RunFrames(2);
        Assert.True(manager.IsPause());
        Assert.Equal(0f, Time.timeScale);
        flick(runner);
        runner.RunFrames(60);
        Assert.False(ballEffect.activeSelf);

        // "No" (not retiring) resumes, and the next flick kicks.
        tap<BaseDialog>(runner, dialog => dialog.OnButtonClickNo());
        Assert.False(manager.IsPause());
        Assert.Equal(1f, Time.timeScale);
        flick(runner);
        Assert.True(runner.RunUntil(() => ballEffect.activeSelf, 30 * 5));
        Assert.True(Session.IsActive(SceneChanger.SceneName.FREE_KICK));
    }

    [Fact]
    public void MissedShotScoresNothingAndRetiringLeavesUnsaved()
    {
        Runner runner = dailyTraining();
        JsonObject before = server("get_daily_training");
        int totalBefore = (int)before["daily_total_point"], maxBefore = (int)before["daily_max_point"], coachesBefore = coaches();
        Assert.True(runner.RunUntil(() => !manager.IsCommonStart(), 30 * 10));
        runner.RunFrames(40);

        // Retiring from the pause goes back to the daily training, nothing saved.
        runner.Execute("back");
        tap<BaseDialog>(runner, dialog => dialog.OnButtonClickYes());
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.DAILY_TRAINING), 30 * 30));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(totalBefore, (int)server("get_daily_training")["daily_total_point"]);

        // Played again: the ball goes wide of goal and target (the scene's time for the shot runs
        // out), a miss scores 0 and the turn is saved with it.
        Object.FindObjectOfType<DailyTrainingScene>().ClickStartButton();
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FREE_KICK), 30 * 30));
        Assert.True(runner.RunUntil(() => !manager.IsCommonStart(), 30 * 10));
        runner.RunFrames(40);
        flick(runner);
        Assert.True(runner.RunUntil(() => ballEffect.activeSelf, 30 * 5));
        Assert.True(runner.RunUntil(() => manager.eResult.eOkButton.gameObject.activeInHierarchy, 30 * 20));
        Assert.Equal(0, manager.eHeader.Score);
        Assert.Equal(maxBefore, GameStateManager.mDailyTrainingMaxPoint);
        Assert.Equal(totalBefore, (int)server("get_daily_training")["daily_total_point"]);
        Assert.Equal(coachesBefore, coaches());
    }

    [Fact]
    public void CoachingRaisesTheFootballerByTheCoachTheDailyTrainingAwarded()
    {
        Runner runner = loggedIn(SceneChanger.SceneName.COACHING);
        // The bronze coach from an earlier daily training today (10 points), unless held already.
        if (coaches() == 0)
        {
            JsonObject turn = server("start_daily_training", new JsonObject { ["daily_training_game_id"] = 4 });
            server("save_daily_training", new JsonObject { ["daily_training_games"] = turn["daily_training_games"].DeepClone(), ["daily_training_results"] = new JsonArray { new JsonObject { ["earn_point"] = 10 } } });
        }
        int held = coaches();
        Assert.True(held > 0);
        coach(runner, held);
    }

    /// <summary>
    /// The footballer picked from the list (the panel hands its Player over), the bronze coach
    /// set on him, and the start: the server's answer raises him and the report shows it.
    /// </summary>
    private static void coach(Runner runner, int held)
    {
        CoachingScene scene = Object.FindObjectOfType<CoachingScene>();
        OwnedFootballerData before = GameStateManager.mOwnedFootballerData.mValue.Values.OrderBy(footballer => footballer.id).First();
        long id = before.id;
        Assert.Equal(1, before.level);
        Player player = new GameObject("Player").AddComponent<Player>();
        player.m_OwnedFootballerID = before.id;
        player.mPositionCategory = (int)before.commonData.position_id;
        scene.clickButtonEvent(player);
        scene.SetSelectedCoach(new System.Collections.Generic.List<int> { 901 });
        scene.CalcCoachExp();
        scene.ClickStartButton();

        // Coach 901 coaches every position: its 60 experience times COACH_POSITIONMATCH_POINT_RATIO
        // / 10 (game_constants: 1) is 6. Level 1 needs none (footballer_levels), level 2 needs 100:
        // level 2 with 6.
        tap<LevelUpDialog>(runner, dialog => dialog.OnButtonClickOk());
        Assert.True(runner.RunUntil(() => GameStateManager.mOwnedFootballerData.mValue[id].level == 2, 30 * 10));
        OwnedFootballerData after = GameStateManager.mOwnedFootballerData.mValue[id];
        Assert.Equal(6, after.level_experience);
        Assert.Equal(before.experience + 6, after.experience);
        Assert.Equal(held - 1, coaches());
    }
}
