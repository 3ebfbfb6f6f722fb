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
		ArenaRanking ranking = Arena.ArenaDataManager.Instance.mMessenger.mArenaRankingData.total_league_ranking;
		Assert.Equal(Array.IndexOf(league, "FC Ranking Viewer") + 1, ranking.rank);

		// Its rivals: the clubs next to the viewer's rank.
		SocialTests.does(runner, "click ArenaRanking/e_listTypeToggle[2]");
		string[] rivals = ranking.rival.Select(rival => rival.other_user.club_name).ToArray();
		Assert.NotEmpty(rivals);
		Assert.True(runner.RunUntil(() => shownRanking(runner).SequenceEqual(rivals), FRAMES));
		Assert.DoesNotContain("FC Ranking Viewer", rivals);
		Assert.All(ranking.rival, rival => Assert.InRange(rival.rank, ranking.rank - 2, ranking.rank + 2));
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
			SocialTests.does(runner, "click " + Runner.PathOf(choice.gameObject) + (multiple ? "/eButtonMultipleTime" : "/eButtonOneTime"));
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

	[Fact]
	public void PracticeMatchPlaysToItsResultAndTheHistoryListsIt()
	{
		Session.KnownUser("FC Sparring Partner");
		string uuid = null;
		Runner runner = OpenArena("FC Practising", x => uuid = x);

		// The practice match: no ranking season, so its search opens at once; searched with no limits, the opponents drawn.
		SocialTests.does(runner, "click ArenaLeague/e_practiceMatchButtonText");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_OPPONENT_LIST), FRAMES));
		Arena.ArenaOpponentSearchDialog search = null;
		Assert.True(runner.RunUntil(() => (search = SocialTests.active<Arena.ArenaOpponentSearchDialog>()) != null, FRAMES));
		runner.RunFrames(3);
		SocialTests.does(runner, "click " + Runner.PathOf(search.gameObject) + "/eButtonYes");
		string rival = PickOpponent(runner, "e_opponentItemBase(Clone)");
		Assert.Equal(GameStateManager.ArenaMatchType.Practice, GameStateManager.mArenaMatchType);

		// Played to its result, which gives no league points and no ticket is spent; the result's Next goes back.
		TheGame game = PlayMatch(runner);
		JsonObject info = Session.Call("get_arena_info", new JsonObject(), uuid);
		Assert.Equal(0, (int)info["league_point"]);
		Assert.Equal(10, (int)info["arena_ticket"]);
		runner.RunFrames(30);
		SocialTests.does(runner, "click eNext");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_LEAGUE), FRAMES));

		// The match record: the history the client keeps lists the practice match, its opponent and score.
		runner.RunFrames(30);
		SocialTests.does(runner, "click ArenaLeague/e_matchRecordButtonText");
		Assert.True(runner.RunUntil(() => Arena.ArenaDataManager.Instance.mMessenger.mMatchResultHistories != null, FRAMES));
		var played = (System.Collections.IDictionary)Arena.ArenaDataManager.Instance.mMessenger.mMatchResultHistories.histories.Single();
		Assert.Equal(rival, ((System.Collections.IDictionary)played["opponent"])["club_name"]);
		Assert.Equal(new[] { game.m_GameResult.HomeScore, game.m_GameResult.AwayScore }, new[] { Convert.ToInt32(played["user_score"]), Convert.ToInt32(played["opponent_score"]) });
	}

	[Fact]
	public void LeagueMatchRetiredIsRecordedAsLost()
	{
		Session.KnownUser("FC Walkover Winner");
		Session.KnownUser("FC Walkover Second");
		string uuid = null;
		Runner runner = OpenArena("FC Retiring", x => uuid = x);

		// The opponents drawn, then left with the list's back button, confirmed: let go on the server, back on the league screen.
		DrawLeagueOpponents(runner);
		leaveConfirmed(runner);
		Assert.Null(Session.Call("get_arena_info", new JsonObject(), uuid)["cached_opponent_data"]);

		// Drawn again and one picked; left from the match screen's back button and the retirement confirmed: the same.
		DrawLeagueOpponents(runner);
		string rival = PickOpponent(runner, "e_opponentItemBase(Clone)[1]");
		leaveConfirmed(runner);
		Assert.Null(Session.Call("get_arena_info", new JsonObject(), uuid)["cached_opponent_data"]);

		// The history holds it: lost to the opponent, retired.
		JsonNode retired = Session.Call("get_arena_match_result_histories", new JsonObject(), uuid)["arena_match_result_histories"].AsArray().Single();
		Assert.Equal(rival, (string)retired["opponent"]["club_name"]);
		Assert.Equal(1, (int)retired["retired"]);
		Assert.True((int)retired["user_score"] < (int)retired["opponent_score"]);
	}

	[Fact]
	public void PromotionMatchOpensAtTheClassPointsAndAWinMovesUpAClass()
	{
		Session.KnownUser("FC Promotion Rival");
		// Three league wins: the 30 points the first class needs for its promotion match.
		string uuid = null;
		Runner runner = OpenArena("FC Climbers", x => { uuid = x; for (int win = 0; win < 3; win++) playedOnServer(x, 1, 0); });
		Assert.True(Arena.ArenaDataManager.CanEntryPromotionMatch());

		// Against the class's promotion opponent, the computer's club; played to its result.
		SocialTests.does(runner, "click ArenaLeague/e_lockPromotionMatchButton");
		SocialTests.answerDialog(runner, "eButtonYes");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
		Assert.Equal(GameStateManager.ArenaMatchType.Promotion, GameStateManager.mArenaMatchType);
		Assert.Equal("Gate Keepers", MatchSceneData.GetInstance().m_OpponentOtherUser.club_name);
		TheGame game = PlayMatch(runner);

		// Won, the club is in the second class, its points starting over; else it stays, its points kept.
		bool won = game.m_GameResult.HomeScore > game.m_GameResult.AwayScore;
		JsonObject info = Session.Call("get_arena_info", new JsonObject(), uuid);
		Assert.Equal(won ? 2 : 1, (int)info["class"]);
		Assert.Equal(won ? 0 : 30, (int)info["league_point"]);

		// The result's Next: won, the promotion's staging (gone on at a tap), the assistant's word (its OK) and the promotion's
		// award; lost, none of them. Back on the league either way.
		runner.RunFrames(30);
		SocialTests.does(runner, "click eNext");
		if (won)
		{
			ArenaLeaguePromotionComplete staging = null;
			Assert.True(runner.RunUntil(() => (staging = SocialTests.active<ArenaLeaguePromotionComplete>()) != null, FRAMES));
			runner.RunFrames(30);
			SocialTests.does(runner, "click " + Runner.PathOf(staging.gameObject));
			SecretaryWindow word = null;
			Assert.True(runner.RunUntil(() => (word = SocialTests.active<SecretaryWindow>()) != null && word.eButton.activeInHierarchy, FRAMES));
			SocialTests.does(runner, "click " + Runner.PathOf(word.gameObject) + "/eButton");
			closeAwards(runner);
		}
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_LEAGUE), FRAMES));
	}

	[Fact]
	public void MatchRecordListsThePlayedMatchesWithTheirScores()
	{
		Session.KnownUser("FC Record Rival");
		string uuid = null;
		Runner runner = OpenArena("FC Record Keeper", x => { playedOnServer(uuid = x, 3, 1); playedOnServer(x, 0, 2); playedOnServer(x, 1, 1); });

		// The record lists the three matches, newest first: each one's opponent, score and result (then its time).
		openRecord(runner);
		string[] opponents = Session.Call("get_arena_match_result_histories", new JsonObject(), uuid)["arena_match_result_histories"].AsArray()
			.Select(played => (string)played["opponent"]["club_name"]).ToArray();
		string[] shown = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(text => text.gameObject.activeInHierarchy && text.name == "e_historyTextBase(Clone)")
			.Select(text => text.text.Substring(0, text.text.LastIndexOf("  "))).ToArray();
		Assert.Equal(new[] { opponents[0] + "  1 - 1  DRAW", opponents[1] + "  0 - 2  LOSE", opponents[2] + "  3 - 1  WIN" }, shown);

		// Left by the back key, and again by the header's return: the league each time.
		runner.Execute("back");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_LEAGUE), FRAMES));
		openRecord(runner);
		SocialTests.does(runner, "click MenuCommon(Clone)/e_Header/LeftFitUI/Return");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_LEAGUE), FRAMES));
	}

	[Fact]
	public void RewardListAndRankingDetailOpenTheClassesAwardsAndClose()
	{
		Runner runner = OpenArena("FC Award Reader");

		// The league's reward list, and its ranking detail (no ranking class: the same list): the promotion awards first, the
		// play awards on the other tab (masters arena_class_awards: 5 and 3 arena scout tickets), closed with its button.
		foreach (string button in new[] { "e_rewardListButtonText", "e_rankingDetailButtonText", "e_rankingDetailText" })
		{
			SocialTests.does(runner, "click ArenaLeague/" + button);
			Arena.ArenaLeagueAwardListDialog list = null;
			Assert.True(runner.RunUntil(() => (list = SocialTests.active<Arena.ArenaLeagueAwardListDialog>()) != null && awardsShown(list).Contains("Arena scout ticket x5"), FRAMES));
			runner.RunFrames(10);
			SocialTests.does(runner, "click " + Runner.PathOf(list.gameObject) + "/e_LabelToggles[1]");
			Assert.Contains("Arena scout ticket x3", awardsShown(list));
			Assert.DoesNotContain("Arena scout ticket x5", awardsShown(list));
			SocialTests.does(runner, "click " + Runner.PathOf(list.gameObject) + "/eButtonClose");
			Assert.True(runner.RunUntil(() => !list, FRAMES));
			runner.RunFrames(10);
		}
	}

	[Fact]
	public void HowToPlayOpensTheGuideAndAnAwardShowsItsItem()
	{
		Runner runner = OpenArena("FC Beginners");

		// How to play: the league's guide again.
		SocialTests.does(runner, "click ArenaLeague/e_headerUI/HowToPlayButton");
		closeGuide(runner);

		// The league's award row: its item, the arena scout ticket.
		SocialTests.does(runner, "click e_leagueAwardListTrans/e_leagueAwardBase(Clone)[1]");
		ItemDialog item = null;
		Assert.True(runner.RunUntil(() => (item = SocialTests.active<ItemDialog>()) != null, FRAMES));
		Assert.Equal(ItemDataManager.Get(42).name, runner.TextOf(Runner.PathOf(item.gameObject) + "/eButtonItem/eTextItemName"));
	}

	[Fact]
	public void LeagueMatchPointsThenAwardsLeadBackToTheLeague()
	{
		Session.KnownUser("FC Points Rival");
		Runner runner = OpenArena("FC Point Getter");
		DrawLeagueOpponents(runner);
		PickOpponent(runner, "e_opponentItemBase(Clone)");
		PlayMatch(runner);

		// The result's Next: the point dialog, gone on at two taps (its gauge filled, then closed; a loss's, at one); the play award's dialog, its OK.
		runner.RunFrames(30);
		SocialTests.does(runner, "click eNext");
		Arena.ArenaMatchPointDialog points = null;
		Assert.True(runner.RunUntil(() => (points = SocialTests.active<Arena.ArenaMatchPointDialog>()) != null, FRAMES));
		for (int tap = 0; tap < 2; tap++)
		{
			runner.RunFrames(30);
			if (points)
				SocialTests.does(runner, "click " + Runner.PathOf(points.gameObject));
		}
		closeAwards(runner);
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_LEAGUE), FRAMES));
	}

	/// <summary>The club's player at Top (the arena unlocked) opens the arena from the footer's game menu: its league screen.</summary>
	internal static Runner OpenArena(string club, Action<string> device = null)
	{
		Runner runner = SocialTests.startAtTop(club, UnlockContentStageManager.UnlockStage.STAGE_4, device);
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.GAME, "e_ButtonCache[" + ((int)MenuCommon.SUBMENU_GAME_PANELS.ARENA + 1) + "]");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_LEAGUE), FRAMES));
		// The first visit shows the league's guide (its how-to-play), closed with its OK.
		closeGuide(runner);
		return runner;
	}

	// The league's guide (a simple tutorial of one page), once shown, closed with its OK.
	internal static void closeGuide(Runner runner)
	{
		SimpleTutorialDialog guide = null;
		Assert.True(runner.RunUntil(() => (guide = SocialTests.active<SimpleTutorialDialog>()) != null, FRAMES));
		runner.RunFrames(10);
		Assert.StartsWith("Play league matches", runner.TextOf(Runner.PathOf(guide.gameObject) + "/e_simpleTutorialText"));
		SocialTests.does(runner, "click " + Runner.PathOf(guide.gameObject) + "/e_okButton");
		Assert.True(runner.RunUntil(() => !guide, FRAMES));
		runner.RunFrames(10);
	}

	/// <summary>A league match asked for from the league screen and its tickets confirmed: the opponents drawn and listed.</summary>
	internal static void DrawLeagueOpponents(Runner runner)
	{
		SocialTests.does(runner, "click ArenaLeague/e_leagueMatchCostText");
		Assert.True(runner.RunUntil(() => SocialTests.active<Arena.ArenaMatchConfirmDialog>() != null, FRAMES));
		SocialTests.does(runner, "click CanvasSkillDialog/(Clone)/e_yesButtonText");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_OPPONENT_LIST), FRAMES));
	}

	/// <summary>The listed opponent (the list's ITEM) picked and confirmed: the match screen against it; the opponent's club.</summary>
	internal static string PickOpponent(Runner runner, string item)
	{
		Assert.True(runner.RunUntil(() => runner.TextOf(item + "/e_clubNameText") != null, FRAMES));
		string rival = runner.TextOf(item + "/e_clubNameText");
		SocialTests.does(runner, "click " + item + "/e_matchButtonText");
		Assert.True(runner.RunUntil(() => SocialTests.active<Arena.ArenaMatchOpponentConfirmDialog>() != null, FRAMES));
		SocialTests.does(runner, "click CanvasSkillDialog/(Clone)/e_yesButtonText");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
		return rival;
	}

	/// <summary>The arena's match played from the match screen's start button (its arena ticket's) and the formation's start:
	/// begun on the server, both halves played, the result sent and shown.</summary>
	internal static TheGame PlayMatch(Runner runner)
	{
		runner.RunFrames(30);
		SocialTests.does(runner, "click Match/e_MatchObjectParts[10]");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), FRAMES));
		TheGame game = UnityEngine.Object.FindObjectOfType<TheGame>();
		Session.PressStart(runner);
		Assert.True(runner.RunUntil(() => !string.IsNullOrEmpty(game.m_TransactionKey), FRAMES));
		Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 300));
		Session.PressStart(runner);
		Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && Session.IsActive(SceneChanger.SceneName.MATCH) && UnityEngine.Object.FindObjectOfType<ResultWindowManager>() != null, 30 * 600));
		return game;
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

	// The screen left with the header's back button, the warning that asks answered yes: back on the league screen.
	private static void leaveConfirmed(Runner runner)
	{
		runner.RunFrames(30);
		SocialTests.does(runner, "click MenuCommon(Clone)/e_Header/LeftFitUI/Return");
		WarningDialog warning = null;
		Assert.True(runner.RunUntil(() => (warning = SocialTests.active<WarningDialog>()) != null, FRAMES));
		runner.RunFrames(3);
		SocialTests.does(runner, "click " + Runner.PathOf(warning.gameObject) + "/e_yesButtonText");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_LEAGUE), FRAMES));
		runner.RunFrames(10);
	}

	// The league's record button: the match record.
	private static void openRecord(Runner runner)
	{
		runner.RunFrames(30);
		SocialTests.does(runner, "click ArenaLeague/e_matchRecordButtonText");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_MATCH_HISTORY), FRAMES));
		runner.RunFrames(10);
	}

	// The awards a match gave, shown once its result is left: their dialog's OK.
	private static void closeAwards(Runner runner)
	{
		AwardDialog awards = null;
		Assert.True(runner.RunUntil(() => (awards = SocialTests.active<AwardDialog>()) != null, FRAMES));
		runner.RunFrames(10);
		SocialTests.does(runner, "click " + Runner.PathOf(awards.gameObject) + "/eButtonOk");
	}

	// The award rows the list's open page shows.
	private static string[] awardsShown(Arena.ArenaLeagueAwardListDialog list)
	{
		return list.GetComponentsInChildren<Arena.ArenaLeagueAwardPanel>().Select(panel => panel.eItemText.text).ToArray();
	}

	// The clubs the ranking screen lists, in order.
	private static string[] shownRanking(Runner runner)
	{
		return UnityEngine.Object.FindObjectsOfType<Arena.ArenaRankingItem>().Where(item => item.gameObject.activeInHierarchy)
			.Select(item => runner.TextOf(Runner.PathOf(item.gameObject) + "/e_clubNameText")).ToArray();
	}
}
