using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The arena beyond the league match, from the player at its league screen: the ranking, the scout, the practice
/// match, the history and a match retired, each through the player's commands against the server stand-in.
/// </summary>
public class ArenaTests
{
	private const int FRAMES = 30 * 60;

	[Fact]
	public void RankingListsTheLeagueByPoints()
	{
		string leader = Session.KnownUser("FC Ranking Leader"), chaser = Session.KnownUser("FC Ranking Chaser");
		playedOnServer(leader, 3, 0);
		playedOnServer(leader, 2, 1);
		playedOnServer(chaser, 1, 1);
		Runner runner = OpenArena("FC Ranking Viewer");

		// No ranking season runs: this season's list is empty; the league's ranks the clubs by their points.
		SocialTests.does(runner, "click ArenaLeague/e_rankingListButtonText");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_RANKING), FRAMES));
		Assert.Empty(shownRanking(runner));
		SocialTests.does(runner, "click ArenaRanking/e_rankingTypeToggle[3]");
		string[] league = null;
		Assert.True(runner.RunUntil(() => (league = shownRanking(runner)).Contains("FC Ranking Viewer"), FRAMES));
		Assert.True(Array.IndexOf(league, "FC Ranking Leader") < Array.IndexOf(league, "FC Ranking Chaser"));
		Assert.True(Array.IndexOf(league, "FC Ranking Chaser") < Array.IndexOf(league, "FC Ranking Viewer"));
		Assert.Equal(Array.IndexOf(league, "FC Ranking Viewer") + 1, Arena.ArenaDataManager.Instance.mMessenger.mArenaRankingData.total_league_ranking.rank);
	}

	[Fact]
	public void ScoutDrawsOnceThenTwiceAndIsRefusedWithNoTicketLeft()
	{
		Session.KnownUser("FC Scout Rival");
		// A league match played gives the class's award for playing: three arena scout tickets.
		string uuid = null;
		Runner runner = OpenArena("FC Arena Scout", x => playedOnServer(uuid = x, 1, 0));
		SocialTests.does(runner, "click ArenaLeague/e_arenaScoutButtonText");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_SCOUT), FRAMES));
		Assert.Equal(3, Arena.ArenaDataManager.Instance.mMessenger.mGachaInfoData.mTicketHoldCount);

		// Three tickets pay for three draws: one drawn alone, then the other two at once.
		foreach (var (multiple, drawn) in new[] { (false, 1), (true, 2) })
		{
			runner.RunFrames(30);
			SocialTests.does(runner, "click eButtonScout");
			ArenaScoutMultiplePlayDialog choice = null;
			Assert.True(runner.RunUntil(() => (choice = SocialTests.active<ArenaScoutMultiplePlayDialog>()) != null, FRAMES));
			runner.RunFrames(3);
			SocialTests.does(runner, "click " + Runner.PathOf(choice.gameObject) + " OnClickChoiceButton " + multiple.ToString().ToLower());
			AwardDialog awards = null;
			Assert.True(runner.RunUntil(() => (awards = SocialTests.active<AwardDialog>()) != null, 30 * 600));
			Assert.Equal(drawn, Arena.ArenaDataManager.Instance.mMessenger.mPlayGachaData.mGachaResults.Count);
			runner.RunFrames(3);
			SocialTests.does(runner, "click " + Runner.PathOf(awards.gameObject) + "/eButtonOk");
			Assert.True(runner.RunUntil(() => !awards, FRAMES));
		}
		Assert.Equal(0, (int)Session.Call("get_arena_gacha_info", new JsonObject { ["arena_gacha_schedule_id"] = 1 }, uuid)["ticket_hold_count"]);

		// No ticket left: the scout says so and draws nothing.
		SocialTests.does(runner, "click eButtonScout");
		Assert.True(runner.RunUntil(() => SocialTests.active<BaseDialog>()?.GetMessage() == TextDataManager.Change("MSG_ARENA_T_SCOUT_TICKET_NOT_ENOUGH"), FRAMES));
		SocialTests.answerDialog(runner, "eButtonOk");
		Assert.Equal(2, Arena.ArenaDataManager.Instance.mMessenger.mPlayGachaData.mGachaResults.Count);
	}

	/// <summary>The club's player at Top (the arena unlocked) opens the arena from the footer's game menu: its league screen.</summary>
	internal static Runner OpenArena(string club, Action<string> device = null)
	{
		Runner runner = SocialTests.startAtTop(club, UnlockContentStageManager.UnlockStage.STAGE_4, device);
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.GAME, "e_ButtonCache[" + ((int)MenuCommon.SUBMENU_GAME_PANELS.ARENA + 1) + "]");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_LEAGUE), FRAMES));
		runner.RunFrames(10);
		return runner;
	}

	// A league match the club played from its own device: its opponents drawn, the first chosen, the match begun and its score sent.
	private static void playedOnServer(string uuid, int score, int against)
	{
		JsonObject drawn = Session.Call("get_arena_match_opponents", new JsonObject { ["league_type"] = 1 }, uuid);
		JsonNode opponent = drawn["cached_opponent_data"]["arena_opponent_list"]["arena_opponents"][0];
		Session.Call("select_arena_match_opponent", new JsonObject { ["opponent_type"] = opponent["opponent_type"].DeepClone(), ["opponent_id"] = opponent["opponent_id"].DeepClone() }, uuid);
		string key = (string)Session.Call("start_arena_match", new JsonObject(), uuid)["transaction_key"];
		Assert.Equal(0, (int)Session.Call("save_arena_match", new JsonObject { ["transaction_key"] = key, ["user_score"] = score, ["opponent_score"] = against }, uuid)["status_code"]);
	}

	// The clubs the ranking screen lists, in order.
	private static string[] shownRanking(Runner runner)
	{
		return UnityEngine.Object.FindObjectsOfType<Arena.ArenaRankingItem>().Where(item => item.gameObject.activeInHierarchy)
			.Select(item => runner.TextOf(Runner.PathOf(item.gameObject) + "/e_clubNameText")).ToArray();
	}
}
