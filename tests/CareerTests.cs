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

    // The panel of the career screen's list for the area or league, clicked as the player taps it.
    private static bool clickPanel(Runner runner, int id)
    {
        AreaObject panel = null;
        if (!runner.RunUntil(() => (panel = Object.FindObjectsOfType<AreaObject>().FirstOrDefault(a => a.mIsUse && a.gameObject.activeInHierarchy && a.GetId() == id)) != null, FRAMES))
            return false;
        runner.Execute("click " + Runner.PathOf(panel.gameObject));
        return true;
    }

    private static bool dialogShown()
    {
        return Object.FindObjectsOfType<BaseDialog>().Any(d => d.gameObject.activeInHierarchy);
    }

    private static void answerYes(Runner runner)
    {
        BaseDialog dialog = null;
        Assert.True(runner.RunUntil(() => (dialog = Object.FindObjectsOfType<BaseDialog>().FirstOrDefault(d => d.gameObject.activeInHierarchy)) != null, FRAMES));
        dialog.OnButtonClickYes();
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

    [Fact(Skip = "not run to the end yet: the formation screen in cup entry mode does not set up on the engine stand-in")]
    public void CupEntryWithATeamBreakingTheRegulationIsRefused()
    {
        Runner runner = Session.StartAtTop("FC Regulation");

        // The game menu's cup: the cups open for entry, the regulation cup (Rookie Cup: footballers
        // of rarity 1 only) shown.
        MenuCommon.Instance.OnButtonClickGame((int)MenuCommon.SUBMENU_GAME_PANELS.CUP);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CUP), 30 * 30));
        Assert.Equal(CupType.REGULATION, GameStateManager.mCurrentCupData.cupType);

        // The starting line-up for the entry, then the entry with the club's starting team (its
        // field players are of rarity 2).
        Object.FindObjectOfType<CupScene>().OnButtonClickStartersSet();
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 30));
        Object.FindObjectOfType<FormationMenu.StartButton>().OnClickEntryBtn();
        runner.RunFrames(30);

        // Refused with the rule it breaks; nothing entered.
        string rule = TextFormatter.Format(TextDataManager.Change("MSG_ARENA_T_REGULATION_LIMIT_RARITY_MAX"), 1);
        Assert.True(shows(TextDataManager.Change("MSG_COMMON_D_REGULATION")));
        Assert.True(shows(rule));
        Assert.Equal((int)CupType.NONE, SaveDataManager.Data.m_EntryCupType);
        Assert.Null(GameStateManager.mCurrentCupData.next_game_info);
    }

    [Fact(Skip = "not run to the end yet: the formation screen in cup entry mode does not set up on the engine stand-in")]
    public void RegulationButtonOfTheEntryShowsTheCupsRules()
    {
        Runner runner = Session.StartAtTop("FC Rulebook");
        MenuCommon.Instance.OnButtonClickGame((int)MenuCommon.SUBMENU_GAME_PANELS.CUP);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CUP), 30 * 30));
        Object.FindObjectOfType<CupScene>().OnButtonClickStartersSet();
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 30));

        // The formation's regulation button: the rule book of the cup being entered, its name and
        // its rule.
        Object.FindObjectOfType<FormationMenu.TacticalManager>().OnClickRegulationBtn();
        runner.RunFrames(10);
        Assert.True(shows("Rookie Rules"));
        Assert.True(shows(TextFormatter.Format(TextDataManager.Change("MSG_ARENA_T_REGULATION_LIMIT_RARITY_MAX"), 1)));
    }

    [Fact(Skip = "not run to the end yet: the match's cut scenes do not play to the result on the engine stand-in")]
    public void CareerLeagueEntryPlaysItsNextMatchToTheLeagueTable()
    {
        Runner runner = Session.StartAtTop("FC League");

        // The game menu's career: the areas open to the club.
        MenuCommon.Instance.OnButtonClickGame((int)MenuCommon.SUBMENU_GAME_PANELS.CAREER);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CAREER), FRAMES));

        // The player taps through the career's lists (difficulty, area, league: one panel each,
        // all numbered 1) to the league, Local League (rivals Harbor Rovers and Hill United), whose
        // entry is confirmed; its next match starts against the first rival.
        for (int step = 0; step < 4 && !dialogShown(); step++)
        {
            Assert.True(clickPanel(runner, 1));
            runner.RunFrames(60);
        }
        answerYes(runner);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
        Assert.Equal(GameStateManager.GameMode.Career, GameStateManager.mGameMode);
        Assert.Equal(GameStateManager.CareerMatchType.Official, GameStateManager.mIsCareerMatchType);
        Assert.Equal(3, CareerDataManager.Instance.mLeagueRanking.Count);

        // The match is played to its end; its result stands in the league table, which the
        // player opens from the league.
        Assert.True(runner.RunUntil(() => CareerDataManager.Instance.mUserCareerLeagueResult.play_now_league == 1, 30 * 600));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CAREER), FRAMES));
        Object.FindObjectOfType<CareerAreaItemController>().OnClickRankButton(null, null);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.LEAGUE_RANKING), FRAMES));
        LeagueRanking own = CareerDataManager.Instance.mLeagueRanking.Single(r => r.opponent_type == (int)UserNPC_Flag.User);
        Assert.Equal(1, own.win + own.draw + own.lose);
        Assert.True(shows(TextFormatter.Format(TextDataManager.Change("MSG_LEAGUERANKING_T_RANKING"), own.ranking, "FC League", own.point, own.win, own.draw, own.lose, own.goal_diff)));
    }

    [Fact(Skip = "not run to the end yet: the raid match is left on its match screen, and a later launch in the same test process then stops after the master download")]
    public void RaidMatchIsTakenPartIn()
    {
        Runner runner = Session.StartAtTop("FC Raid");
        string uuid = PlayerPrefs.GetString("UUID");

        // Earlier, the club entered a league and won its first match there; a raid appeared.
        Assert.Equal(0, (int)Session.Call("save_entry_league", new JsonObject { ["league_id"] = 1 }, uuid)["status_code"]);
        JsonObject opponent = Session.Call("get_career_match_opponent", new JsonObject { ["league_id"] = 1 }, uuid);
        JsonObject saved = Session.Call("save_career_match", new JsonObject { ["league_id"] = 1, ["transaction_key"] = opponent["transaction_key"]?.DeepClone(), ["user_score"] = 2, ["opponent_score"] = 1 }, uuid);
        Assert.NotNull(saved["appear_raid"]);

        // The game menu's career goes to the raid; its match starts against the raid club.
        MenuCommon.Instance.OnButtonClickGame((int)MenuCommon.SUBMENU_GAME_PANELS.CAREER);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CAREER_RAID), FRAMES));
        Assert.True(shows("Storm Raiders"));
        Object.FindObjectOfType<CareerRaidScene>().OnButtonClickMatch();
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
        Assert.Equal(GameStateManager.CareerMatchType.Raid, GameStateManager.mIsCareerMatchType);
        Assert.Equal(1, CareerDataManager.Instance.GetLeagueRaidId());
    }
}
