using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The engine stand-in is one player per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The start: the player loads scene AppRoot, and the game's own AppRootScene and SceneChanger go
/// on to the Title scene.
/// </summary>
public class StartTests
{
    [Fact]
    public void AppRootAnswersThePermissionRequestAndChangesToTitle()
    {
        Runner runner = PlayerStart.Create(Directory.CreateTempSubdirectory("start").FullName, null);
        runner.Load(PlayerStart.FirstScene);
        Assert.NotNull(Object.FindObjectOfType<AppRootScene>());

        // AppRootScene's Start asks for the launch permissions; its Update loads Title once they
        // are answered, then SceneChanger fades over to it and AppRoot's object goes away.
        Assert.True(runner.RunUntil(isOnTitle, 30 * 60));

        Assert.Null(Object.FindObjectOfType<PermissionCheck>());
        Assert.Null(Object.FindObjectOfType<AppRootScene>());
        Assert.True(SceneChanger.Instance.IsActive(SceneChanger.SceneName.TITLE));
        Assert.NotNull(SceneChanger.Instance.GetScene(SceneChanger.SceneName.TITLE).GetComponent<TitleScene>());
    }

    // Each footer menu from Top, a plain tap on its button (the community's is Top's own, wired to OnButtonClickWeb): those
    // with a screen of their own open it, the others their sub-menu, whose entries (a plain tap each) open their screens; the
    // footer's Top leads back.
    [Fact]
    public void FooterMenusAndTheirSubMenuEntriesOpenTheirScreens()
    {
        Runner runner = Session.StartAtTop("FC Footer");
        foreach ((int menu, string entry, SceneChanger.SceneName screen) in new[]
        {
            (4, null, SceneChanger.SceneName.SCOUT), (5, null, SceneChanger.SceneName.ITEM_SHOP),
            (2, "e_ButtonCache[1]", SceneChanger.SceneName.CAREER), (2, "e_ButtonCache[2]", SceneChanger.SceneName.ARENA_LEAGUE),
            (2, "e_ButtonCache[3]", SceneChanger.SceneName.CUP), (2, "e_ButtonCache[4]", SceneChanger.SceneName.FRIENDLY_MATCH),
            (3, "e_ButtonCache[1]", SceneChanger.SceneName.DAILY_TRAINING), (3, "e_ButtonCache[2]", SceneChanger.SceneName.COACHING),
            (3, "e_ButtonCache[3]", SceneChanger.SceneName.STUDY_ABROAD),
            (6, "e_Buttons[1]", SceneChanger.SceneName.FORMATION), (6, "e_Buttons[2]", SceneChanger.SceneName.PLAYER_LIST),
            (6, "e_Buttons[3]", SceneChanger.SceneName.ITEM), (6, "e_Buttons[4]", SceneChanger.SceneName.PLAYER_SELL_LIST),
            (7, "e_Buttons[1]", SceneChanger.SceneName.OTHERS), (8, "e_ButtonCache[1]", SceneChanger.SceneName.FRIEND),
            (8, "e_ButtonCache[2]", SceneChanger.SceneName.INVITE),
        })
        {
            Session.OpenFromFooter(runner, (MenuCommon.FOOTER_MENUS)(menu - 1), entry);
            Assert.True(runner.RunUntil(() => Session.IsActive(screen), 30 * 60), screen.ToString());
            // The arena's first visit shows its guide, which covers the footer till it is closed.
            if (screen == SceneChanger.SceneName.ARENA_LEAGUE)
                ArenaTests.closeGuide(runner);
            Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.TOP);
            Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TOP), 30 * 60), "back from " + screen);
        }
    }

    // The formation from the team menu: the change button opens the reserve list, and its footballer dragged onto the first
    // starter takes his place.
    [Fact]
    public void AReserveDraggedOntoAStarterTakesHisPlace()
    {
        string uuid = Session.KnownUser("FC Reserve");
        JsonNode footballer = ((JsonArray)Session.Call("get_user_box_items", new JsonObject(), uuid)["items"]).First(i => (int)i["target_type"] == 1);
        Assert.Equal(0, (int)Session.Call("receive_user_box_item", new JsonObject { ["box_receive_ids"] = new JsonArray((int)footballer["id"]) }, uuid)["status_code"]);
        Runner runner = Session.StartAtTop(uuid: uuid);
        Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[1]");
        FormationMenu.FormationEditMenu menu = null;
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION) && (menu = Object.FindObjectOfType<FormationMenu.FormationEditMenu>()) != null
            && menu.mTouchable && !NowLoadingImage.Instance.IsEnable(), 30 * 600));
        runner.RunFrames(60);
        Assert.StartsWith("clicked", runner.Execute("click eTacticalList/eChangeBtn"));
        runner.RunFrames(30);
        PlayerPanel reserve = runner.Get<PlayerPanel>("ReserveList(Clone)/eScroll/eContentPanel/ePlayerPanel(Clone)");
        long reserveId = reserve.mPlayer.m_OwnedFootballerID;

        Assert.StartsWith("dragged", runner.Execute("drag ReserveList(Clone)/eScroll/eContentPanel/ePlayerPanel(Clone) eFieldList/ePlayer[1]"));
        runner.RunFrames(30);
        Assert.Equal(reserveId, runner.Get<PlayerPanel>("eFieldList/ePlayer[1]").mPlayer.m_OwnedFootballerID);
        Assert.Contains(reserveId, TeamManager.mInstance.mPlayerTeam.mFieldPlayers.Select(p => p.GetComponent<Player>().m_OwnedFootballerID));
    }

    // A new device whose tutorial stopped at its league's match (entered, its formation reached, the app then closed) starts
    // again: Top's career button leads back to the match (the career answers its "go on with the match?" itself, and the
    // answer's scene change comes once the career's own change is over), which plays to its result, and the tutorial goes on.
    [Fact]
    public void ATutorialStoppedAtItsLeagueMatchPlaysItAtTheNextStart()
    {
        string dataDir = Directory.CreateTempSubdirectory("resume").FullName;
        Runner runner = NetworkTests.startOnTitle(dataDir);
        string uuid = NetworkTests.signUpAndEnterTheTutorialLeague(runner);
        runner.RunFrames(90);
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(Object.FindObjectOfType<MatchScene>().e_MatchObjectParts[1])));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 60));

        // The next start of the app on this device.
        runner = Session.StartAtTop(uuid: uuid, dataDir: dataDir);
        NetworkTests.closeAssistant(runner, "MSG_TUTORIAL_S_RESTART01");
        Assert.StartsWith("clicked", runner.Execute("click career_button"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), 30 * 60));
        NetworkTests.playTheTutorialMatch(runner, uuid);
        Assert.Equal(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_MATCH_END.ToID(), (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["v260_tutorial_status"]);
        Assert.StartsWith("clicked", runner.Execute("click " + Runner.PathOf(Object.FindObjectOfType<ResultWindowManager>().eNext)));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.LEAGUE_RANKING), 30 * 60));
    }

    private static bool isOnTitle()
    {
        return SceneChanger.IsInstance
            && SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.TITLE
            && !SceneChanger.Instance.IsSceneChanging
            && Object.FindObjectOfType<AppRootScene>() == null;
    }
}
