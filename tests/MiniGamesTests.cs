using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The mini-games and training, from the player on Top: the daily training's game (today a free
/// kick) played to its result and saved, a pause in the middle of it, and coaching with the coach
/// the daily training awarded.
/// The free kick's ball flies by the physics engine, which the stand-in does not run: once the
/// player's flick has kicked the ball, the test reports where the ball went as the scene's zones
/// would (FreeKickScene's Great/Goal, what the ball's triggers call).
/// </summary>
public class MiniGamesTests
{
    private const string NOT_ON_TOP = "not run to the end yet: the log-in does not reach Top on the stand-in (Session.StartAtTop)";

    private static Runner dailyTraining(string clubName)
    {
        Runner runner = Session.StartAtTop(clubName);
        // The training footer's daily training: today's game comes from the server's schedule.
        MenuCommon.Instance.OnButtonClickTraining((int)MenuCommon.SUBMENU_TRAINING_PANELS.DAILY);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.DAILY_TRAINING), 30 * 30));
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

    private static JsonObject server(string endpoint, JsonObject request = null)
    {
        request = request ?? new JsonObject();
        request["session_id"] = NetworkManager.GetInstance().sessionId;
        return Session.Call(endpoint, request);
    }

    [Fact(Skip = NOT_ON_TOP)]
    public void FreeKickOfTheDailyTrainingScoresTheShotAndSavesIt()
    {
        Runner runner = dailyTraining("FC Free Kick");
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
        Assert.Equal(10, GameStateManager.mDailyTrainingMaxPoint);
        Assert.Equal(10, GameStateManager.mDailyTrainingTotalPoint);
        Assert.Equal(10, (int)server("get_daily_training")["daily_total_point"]);

        // 10 points reach the bronze award: its coach is handed over; then no more play today.
        manager.eResult.OnClickOk();
        tap<AwardDialog>(runner, dialog => dialog.OnButtonClickOk());
        tap<BaseDialog>(runner, dialog => dialog.OnButtonClickNo());
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.DAILY_TRAINING), 30 * 30));
        JsonArray items = (JsonArray)server("get_user_item_stacks", new JsonObject { ["category"] = (int)ItemCategoryId.COACH })["items"];
        Assert.Equal(901, (int)items.Single()["item_id"]);
    }

    [Fact(Skip = NOT_ON_TOP)]
    public void PauseHoldsTheFreeKickUntilResumed()
    {
        Runner runner = dailyTraining("FC Pause");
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
    [Fact(Skip = NOT_ON_TOP)]
    public void MissedShotScoresNothingAndRetiringLeavesUnsaved()
    {
        Runner runner = dailyTraining("FC Miss");
        Assert.True(runner.RunUntil(() => !manager.IsCommonStart(), 30 * 10));
        runner.RunFrames(40);

        // Retiring from the pause goes back to the daily training, nothing saved.
        runner.Execute("back");
        tap<BaseDialog>(runner, dialog => dialog.OnButtonClickYes());
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.DAILY_TRAINING), 30 * 30));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, (int)server("get_daily_training")["daily_total_point"]);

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
        Assert.Equal(0, GameStateManager.mDailyTrainingMaxPoint);
        Assert.Empty((JsonArray)server("get_user_item_stacks", new JsonObject { ["category"] = (int)ItemCategoryId.COACH })["items"]);
    }

    [Fact(Skip = NOT_ON_TOP)]
    public void CoachingRaisesTheFootballerByTheCoachTheDailyTrainingAwarded()
    {
        Runner runner = Session.StartAtTop("FC Coaching");
        // An earlier daily training today: 10 points, the bronze award's coach.
        JsonObject turn = server("start_daily_training", new JsonObject { ["daily_training_game_id"] = 4 });
        server("save_daily_training", new JsonObject { ["daily_training_games"] = turn["daily_training_games"].DeepClone(), ["daily_training_results"] = new JsonArray { new JsonObject { ["earn_point"] = 10 } } });
        MenuCommon.Instance.OnButtonClickTraining((int)MenuCommon.SUBMENU_TRAINING_PANELS.COACH);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.COACHING), 30 * 30));
        coach(runner);
    }

    /// <summary>
    /// The footballer picked from the list (the panel hands its Player over), the bronze coach
    /// set on him, and the start: the server's answer raises him and the report shows it.
    /// </summary>
    private static void coach(Runner runner)
    {
        CoachingScene scene = Object.FindObjectOfType<CoachingScene>();
        OwnedFootballerData before = GameStateManager.mOwnedFootballerData.mValue[1];
        Assert.Equal(1, before.level);
        Player player = new GameObject("Player").AddComponent<Player>();
        player.m_OwnedFootballerID = before.id;
        player.mPositionCategory = (int)before.commonData.position_id;
        scene.clickButtonEvent(player);
        scene.SetSelectedCoach(new System.Collections.Generic.List<int> { 901 });
        scene.CalcCoachExp();
        scene.ClickStartButton();

        // Coach 901 coaches every position: 60 experience times COACH_POSITIONMATCH_POINT_RATIO
        // 15 / 10 is 90. Level 1 needs none (footballer_levels), level 2 needs 100: level 2 with 90.
        tap<LevelUpDialog>(runner, dialog => dialog.OnButtonClickOk());
        Assert.True(runner.RunUntil(() => GameStateManager.mOwnedFootballerData.mValue[1].level == 2, 30 * 10));
        OwnedFootballerData after = GameStateManager.mOwnedFootballerData.mValue[1];
        Assert.Equal(90, after.level_experience);
        Assert.Equal(90, after.experience);
        Assert.Empty((JsonArray)server("get_user_item_stacks", new JsonObject { ["category"] = (int)ItemCategoryId.COACH })["items"]);
    }
}
