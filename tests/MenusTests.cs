using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Network;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The menus a club is managed with, after the log-in: the formation changed, saved and seen again,
/// the footballers sorted and one sold (none with nothing picked), two scouts in a row drawn from the server stand-in's data and one it refuses,
/// an item bought in the shop and a buy it refuses, and an item and a footballer received in the user box, each on its
/// screen from Top.
/// </summary>
public class MenusTests
{
    internal Runner m_runner;

    // The master pack set up after the log-in holds the tables the menu reads.
    private void loaded(Func<bool> tables)
    {
        // The set-up runs on worker threads: up to ten minutes of frames (each takes real time).
        Assert.True(m_runner.RunUntil(tables, 30 * 600));
    }

    // One message sent as the menus send it; the answered message.
    private T send<T>(Func<Func<MessageBase, bool>, T> make) where T : NetworkMessage
    {
        MessageBase answered = null;
        T message = make(m => { answered = m; return true; });
        message.Send();
        Assert.True(m_runner.RunUntil(() => answered != null, 30 * 30));
        return message;
    }

    // A known club that received the footballer its user box holds (before this log-in): a reserve beside the starters.
    internal static string clubWithAReserve(string club)
    {
        string uuid = Session.KnownUser(club);
        JsonNode footballer = ((JsonArray)Session.Call("get_user_box_items", new JsonObject(), uuid)["items"]).First(i => (int)i["target_type"] == 1);
        Assert.Equal(0, (int)Session.Call("receive_user_box_item", new JsonObject { ["box_receive_ids"] = new JsonArray((int)footballer["id"]) }, uuid)["status_code"]);
        return uuid;
    }

    private MessageGetUserTeam getUserTeam()
    {
        MessageGetUserTeam got = send(done => new MessageGetUserTeam(m => done(m)));
        Assert.True(got.IsSuccess());
        return got;
    }

    // The formation screen from the footer's team menu on Top, set up: the team read from the server, loaded and shown on the
    // field, the loading image gone.
    private void openFormation()
    {
        Session.OpenFromFooter(m_runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[" + ((int)MenuCommon.SUBMENU_TEAM_PANELS.USER_TEAM + 1) + "]");
        FormationMenu.FormationEditMenu menu = null;
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION)
            && (menu = UnityEngine.Object.FindObjectOfType<FormationMenu.FormationEditMenu>()) != null && menu.mTouchable
            && TeamManager.mInstance.mPlayerTeam != null && TeamManager.mInstance.mPlayerTeam.TeamSetUp && !NowLoadingImage.Instance.IsEnable(), 30 * 600));
    }

    private static long[] fieldIds(Team team)
    {
        return team.mFieldPlayers.Select(p => p.GetComponent<Player>().m_OwnedFootballerID).ToArray();
    }

    [Fact]
    public void FormationAndAStarterChangedSavedAndSeenAgain()
    {
        m_runner = Session.StartAtTop("FC Formation", clubWithAReserve("FC Formation"));
        openFormation();
        Team team = TeamManager.mInstance.mPlayerTeam;
        TeamData saved = GameStateManager.GetTeamData(GameStateManager.GetCurrentMainDeckNum());
        Assert.Equal(saved.formation_id, team.SelectedFormationIndex + 1);
        Assert.Equal(saved.fieldPlayers.OrderBy(id => id), fieldIds(team).OrderBy(id => id));

        // Another formation picked from the formation list, the list closed.
        int formation = Enumerable.Range(0, team.mSelectableFormatons.Length).First(i => team.mSelectableFormatons[i] && i != team.SelectedFormationIndex);
        // (once the panels' reload at the start, which closes the list, is over)
        m_runner.RunFrames(30);
        does("click eTacticalList/e_FormationBtn");
        // Its explanation's toggle, once the list is shown, shows the explanation and hides it again.
        m_runner.RunFrames(30);
        GameObject explanation = m_runner.Find("FormationWindow/eExplainWindow");
        does("click eExplainToggle");
        Assert.True(explanation.activeSelf);
        does("click eExplainToggle");
        Assert.True(m_runner.RunUntil(() => !explanation.activeSelf, 30 * 5));
        FormationMenu.FormartionListItem item = null;
        Assert.True(m_runner.RunUntil(() => (item = UnityEngine.Object.FindObjectsOfType<FormationMenu.FormartionListItem>().FirstOrDefault(i => i.FormationIndex == formation)) != null, 30 * 60));
        does("click " + Runner.PathOf(item.gameObject));
        does("click FormationWindow/eCloseBtn");
        Assert.Equal(formation, team.SelectedFormationIndex);
        // The reserve list opened with the change button, and its footballer dragged onto the first field player.
        does("click eTacticalList/eChangeBtn");
        Player starter = m_runner.Get<PlayerPanel>("eFieldList/ePlayer[1]").mPlayer;
        long starterId = starter.m_OwnedFootballerID, reserveId = team.mReserves.First(r => r != null).GetComponent<Player>().m_OwnedFootballerID;
        PlayerPanel reserve = null;
        Assert.True(m_runner.RunUntil(() => (reserve = UnityEngine.Object.FindObjectOfType<ReserveManager>()?.GetComponentsInChildren<PlayerPanel>().FirstOrDefault(p => p.mPlayer != null && p.mPlayer.m_OwnedFootballerID == reserveId)) != null, 30 * 60));
        // (once the field's footballers have moved to their new places)
        Assert.True(m_runner.RunUntil(() => DragAndDrop.mDraggable, 30 * 10));
        does("drag " + Runner.PathOf(reserve.gameObject) + " eFieldList/ePlayer[1]");
        Assert.Contains(reserveId, fieldIds(TeamManager.mInstance.mNowShowing));

        // Saved with the save button, its question answered yes and the saved message closed.
        does("click eTacticalList/eStartBtn/eButtons[1]");
        tap(TextDataManager.Change("MSG_FORMATION_D_DECKCHECK_01"), "eButtonYes");
        tap(TextDataManager.Change("MSG_FORMATION_D_DECKCHECK_05"), "eButtonOk");

        // The server keeps it; back to Top, and the formation screen opened again reads it.
        Assert.Equal(formation + 1, getUserTeam().mUserTeams.Single(t => t.deck_num == saved.deck_num).formation_id);
        does("click MenuCommon(Clone)/e_Header/LeftFitUI/Return");
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TOP), 30 * 600));
        openFormation();
        team = TeamManager.mInstance.mPlayerTeam;
        Assert.Equal(formation, team.SelectedFormationIndex);
        Assert.Contains(reserveId, fieldIds(team));
        Assert.DoesNotContain(starterId, fieldIds(team));
    }

    [Fact]
    public void FootballersDetailOpensWithHisSkills()
    {
        m_runner = Session.StartAtTop("FC Detail");
        openFormation();

        // A starter's panel tapped: his detail opens, filled to its end, his four skills named.
        ProfileWindow detail = null;
        Assert.Empty(Session.ExceptionsWhile(() =>
        {
            does("click eFieldList/ePlayer[1]");
            Assert.True(m_runner.RunUntil(() => (detail = UnityEngine.Object.FindObjectOfType<ProfileWindow>()) != null, 30 * 10));
            m_runner.RunFrames(10);
        }));
        Player starter = m_runner.Get<PlayerPanel>("eFieldList/ePlayer[1]").mPlayer;
        Assert.Equal(Enumerable.Range(0, 4).Select(starter.GetSkillNameByIndex), detail.eSkill.eSkillText.Select(text => text.text));
    }

    /// <summary>A typed command that taps something (a click or a drag that reached its target).</summary>
    internal void does(string command)
    {
        string answer = m_runner.Execute(command);
        Assert.True(answer.StartsWith("clicked") || answer.StartsWith("dragged"), command + ": " + answer);
    }

    /// <summary>The player taps a button of the dialog with the message (as shown) once it shows, until the dialog has gone.</summary>
    internal void tap(string shown, string button)
    {
        Dialog dialog = null;
        Assert.True(m_runner.RunUntil(() => (dialog = UnityEngine.Object.FindObjectsOfType<BaseDialog>().FirstOrDefault(d => d.gameObject.activeInHierarchy && d.GetMessage() == shown)) != null, 30 * 60), shown);
        tap(dialog, button);
    }

    /// <summary>The button's object tapped until the dialog has gone.</summary>
    internal void tap(Dialog dialog, string button)
    {
        string command = "click " + Runner.PathOf(dialog.gameObject) + "/" + button, answer = null;
        Assert.True(m_runner.RunUntil(() => { if (!dialog || !dialog.gameObject.activeInHierarchy) return true; answer = m_runner.Execute(command); return false; }, 30 * 60), answer);
    }

    private static int gamePoint()
    {
        return (int)Session.Call("get_user", new JsonObject { ["session_id"] = NetworkManager.Instance.sessionId })["other_user"]["game_point"];
    }

    private static List<Player> listed(PlayerPanelManager panels)
    {
        return Enumerable.Range(0, panels.PlayerCount).Select(panels.GetPlayer).ToList();
    }

    [Fact]
    public void AFootballersDetailOpensOnAHeldPressInTheList()
    {
        m_runner = Session.StartAtTop("FC Held");
        Session.OpenFromFooter(m_runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[2]");
        PlayerListPanel panel = null;
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.PLAYER_LIST) && (panel = UnityEngine.Object.FindObjectOfType<PlayerListPanel>()) != null, 30 * 600));
        m_runner.RunFrames(30);
        // A finger held on a footballer's panel half a second opens the footballer's detail.
        Assert.StartsWith("pressed", m_runner.Execute("press " + Runner.PathOf(panel.gameObject) + " 15"));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ProfileWindow>());
    }

    [Fact]
    public void AFootballersNameAndNumberEditedFromHisDetail()
    {
        m_runner = Session.StartAtTop("FC Names");
        Session.OpenFromFooter(m_runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[2]");
        PlayerListPanel panel = null;
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.PLAYER_LIST) && (panel = UnityEngine.Object.FindObjectOfType<PlayerListPanel>()) != null, 30 * 600));
        m_runner.RunFrames(30);
        string path = Runner.PathOf(panel.gameObject);
        long id = panel.mPlayer.m_OwnedFootballerID;
        // His detail's edit button opens the edit window; its close button closes it, the detail shown again.
        m_runner.Execute("press " + path + " 15");
        does("click ProfileWindowNew(Clone)/e_PlayerEditButton");
        does("click PlayerEditWindowNew(Clone)/eCloseButton");
        Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<PlayerEditWindow>() == null && m_runner.Find("ProfileWindowNew(Clone)").activeSelf, 30 * 10));

        // A name and a number beyond the last (99 kept), the number reset and 7 typed, OK: the server keeps them, the detail
        // and, once it is closed, the list show them.
        does("click ProfileWindowNew(Clone)/e_PlayerEditButton");
        Assert.StartsWith("typed", m_runner.Execute("type PlayerEditWindowNew(Clone)/eInputFieldFootballerName Jun Mori"));
        Assert.StartsWith("typed", m_runner.Execute("type PlayerEditWindowNew(Clone)/eInputFieldUniformNumber 250"));
        Assert.Equal("99", m_runner.Get<UnityEngine.UI.InputField>("PlayerEditWindowNew(Clone)/eInputFieldUniformNumber").text);
        does("click PlayerEditWindowNew(Clone)/eButtonResetUniformNumber");
        Assert.Equal("", m_runner.Get<UnityEngine.UI.InputField>("PlayerEditWindowNew(Clone)/eInputFieldUniformNumber").text);
        Assert.StartsWith("typed", m_runner.Execute("type PlayerEditWindowNew(Clone)/eInputFieldUniformNumber 7"));
        does("click PlayerEditWindowNew(Clone)/eOkButton");
        Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<PlayerEditWindow>() == null, 30 * 60));
        Assert.Equal(("Jun Mori", 7), (onServer(id).other_user_footballer_name, onServer(id).other_uniform_number));
        Assert.Equal("7", m_runner.TextOf("ProfileWindowNew(Clone)/eHeader/eNumberText"));
        Assert.StartsWith("Jun Mori", m_runner.TextOf("ProfileWindowNew(Clone)/eHeader/eNameText"));
        does("click ProfileWindowNew(Clone)/eCloseButton");
        Assert.True(m_runner.RunUntil(() => m_runner.TextOf(path + "/eInfo/eNameText").StartsWith("Jun Mori"), 30 * 60));
    }

    [Fact]
    public void FootballersListedByAnotherKeyAndOneSold()
    {
        m_runner = Session.StartAtTop("FC Sale", clubWithAReserve("FC Sale"));
        int owned = getUserTeam().mUserFootballers.Count;
        // The footer's team menu, its sell entry: every footballer listed.
        Session.OpenFromFooter(m_runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[" + ((int)MenuCommon.SUBMENU_TEAM_PANELS.SELL + 1) + "]");
        PlayerSellList list = null;
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.PLAYER_SELL_LIST)
            && (list = UnityEngine.Object.FindObjectOfType<PlayerSellList>()) != null && list.ePanelManager.PlayerCount == owned, 30 * 600));

        // Nothing picked: the sell button is locked and opens no check window.
        Assert.StartsWith("not interactable", m_runner.Execute("click eSellManager/eSellBtn"));
        Assert.False(list.eSellManager.eCheckWindow.gameObject.activeSelf);

        // The sort window: kick power, the weakest first (1001 kicks 40, the others 60).
        does("click ePlayerList/eSortBtn");
        Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<PlayerSort.SortManager>() != null, 30 * 60));
        does("click SortWindow(Clone)/eKickPower");
        does("click SortWindow(Clone)/eOrderBtn");
        does("click SortWindow(Clone)/eOKBtn");
        Assert.False(m_runner.Find("LoadingCircle(Clone)").activeSelf);
        Assert.Equal(1001, listed(list.ePanelManager)[0].m_PcFootballerID);
        Assert.Equal(PlayerSort.Define.SortType.KickPower, SaveDataManager.Data.m_PlayerSortSettingSellList.mType);

        // The reserve's panel tapped into the sell box, the sell button and the check window's sell: the server pays its
        // price, and the list and the money change.
        Player reserve = listed(list.ePanelManager).First(p => TeamManager.CheckStartingMemberPlayer(p) == null);
        long soldId = reserve.m_OwnedFootballerID;
        int before = gamePoint();
        does("click " + Runner.PathOf(list.ePanelManager.GetPlayerPanel(list.ePanelManager.GetPlayerIndex(reserve)).gameObject));
        Assert.Equal(new[] { soldId }, list.eSellManager.mSellPlayers.Select(p => p.m_OwnedFootballerID));
        does("click eSellManager/eSellBtn");
        does("click eSellManager/eCheckWindow/eSellBtn");
        tap(TextDataManager.Change("MSG_GACHARESULT_D_CHECK09"), "eButtonOk");

        Assert.True(m_runner.RunUntil(() => list.ePanelManager.PlayerCount == owned - 1, 30 * 60));
        Assert.DoesNotContain(listed(list.ePanelManager), p => p.m_OwnedFootballerID == soldId);
        Assert.False(GameStateManager.mOwnedFootballerData.mValue.ContainsKey(soldId));
        loaded(() => PcFootballerDataManager.Count > 0);
        Assert.Equal(before + PcFootballerDataManager.Get(reserve.m_PcFootballerID).other_sell_price, gamePoint());
        Assert.Equal(gamePoint(), GameStateManager.mUserData.mValue.game_point);

        // The club house toggle: the stockyard in sell mode, its help at the selling topic.
        does("click eClubHouseToggle");
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.STOCKYARD), 30 * 600));
        Session.HelpShows(m_runner, "e_HelpBtn", HelpDefine.HelpID.RELEASE_TEAM_02);
    }

    [Fact]
    public void FormationsSubMenuSendsToTheClubHouseOrCancelsAndTheTacticsSkillsShow()
    {
        m_runner = Session.StartAtTop("FC Club House");
        openFormation();
        FormationMenu.FormationEditMenu menu = UnityEngine.Object.FindObjectOfType<FormationMenu.FormationEditMenu>();

        // The sub-menu's send to the club house shows the reserves to send; its cancel brings the sub-menu back.
        m_runner.RunFrames(60);
        does("click eTacticalList/eSubMenuBtn");
        m_runner.RunFrames(10);
        does("click eSubMenu/eSendClubHouseBtn");
        Assert.True(m_runner.RunUntil(() => menu.eReserveList != null && menu.eReserveList.activeSelf && !menu.eSubMenu.gameObject.activeSelf, 30 * 30));
        does("click FormationMenu/eCancelSendClubHouseBtn");
        Assert.False(menu.eReserveList.activeSelf);
        Assert.True(menu.eSubMenu.gameObject.activeSelf);

        // The tactics skills' view opens their window, whose skill list opens the help at their topic, and whose OK closes it.
        does("click FormationMenu/eTacticsSkillBtn");
        Assert.True(menu.eTacticsSkillWindow.gameObject.activeSelf);
        Session.HelpShows(m_runner, "eTacticsSkillWindow/eSkillListButton", (HelpDefine.HelpID)GameConstantDataManager.Get("HELP_MENU_ID_TACTICS").intValue);
        does("click eTacticsSkillWindow/eOkButton");
        Assert.False(menu.eTacticsSkillWindow.gameObject.activeSelf);
    }

    [Fact]
    public void AScoutsPickUpFootballerAndTheOneDrawnShowTheirProfiles()
    {
        m_runner = Session.StartAtTop("FC Pick Up");
        ScoutScene scene = openScout();

        // The club scout's detail: its data button shows the footballer it picks up (the server's master data's), until closed.
        pressScout(scene, false);
        does("click eButtonData");
        Assert.True(m_runner.RunUntil(() => m_runner.Find("ProfileWindowNew(Clone)") != null, 30 * 30));
        Assert.Equal("Taro Yamada (2020)", m_runner.TextOf("ProfileWindowNew(Clone)/eHeader/eNameText"));
        does("click ProfileWindowNew(Clone)/eCloseButton");
        Assert.True(m_runner.RunUntil(() => m_runner.Find("ProfileWindowNew(Clone)") == null, 30 * 30));

        // Drawn: the result's data button shows the footballer drawn (the step's group may draw an item, which has no data:
        // its words closed, the scout is played again until a footballer comes).
        does("click eButtonScout");
        tap(TextDataManager.Change("MSG_GACHA_D_CHECK18"), "eButtonYes");
        Assert.True(m_runner.RunUntil(() => scene.IsScoutResult(), 30 * 600));
        UserGacha scout = scene.GetMessanger().mUserGachas[0];
        while (scene.GetMessanger().mGachaResults.Single().target_type != ScoutScene.TargetTypePcFootballer)
        {
            tap(GachaStepsDataManager.GetGachaStepsDataWithGroupId(scout.gacha_schedule_id, scout.step).GetStepText(), "eButtonOk");
            Assert.True(m_runner.RunUntil(() => atTop(scene), 30 * 600));
            pressScout(scene);
            tap(TextDataManager.Change("MSG_GACHA_D_CHECK18"), "eButtonYes");
            Assert.True(m_runner.RunUntil(() => scene.IsScoutResult(), 30 * 600));
        }
        m_runner.RunFrames(30);
        does("click eLockButtonData");
        Assert.True(m_runner.RunUntil(() => m_runner.Find("ProfileWindowNew(Clone)") != null, 30 * 30));
    }

    // The footer's scout menu on Top opened, the scouts on offer listed on the scout top.
    private ScoutScene openScout()
    {
        Session.OpenFromFooter(m_runner, MenuCommon.FOOTER_MENUS.SCOUT);
        ScoutScene scene = null;
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.SCOUT) && (scene = UnityEngine.Object.FindObjectOfType<ScoutScene>()) != null && atTop(scene), 30 * 600));
        return scene;
    }

    private bool atTop(ScoutScene scene)
    {
        return scene.GetNowState() == ScoutScene.State.TOP && scene.GetInternalState() == ScoutScene.InternalState.MAIN && scene.GetScoutTop() != null && !NowLoadingImage.Instance.IsEnable() && !Fader.Instance.IsFade();
    }

    // The scout top's centre panel (the first scout's, the carousel starting there) opens its scout's detail; (its ticket
    // toggle turned on: tickets first, the choice's message closed;) the detail's scout button.
    private void pressScout(ScoutScene scene, bool scout = true, bool ticketsFirst = false)
    {
        m_runner.RunFrames(60);
        does("click e_CenterPanelParent/eScoutButton(Clone)");
        Assert.True(m_runner.RunUntil(() => scene.GetNowState() == ScoutScene.State.DETAIL && scene.GetInternalState() == ScoutScene.InternalState.MAIN && scene.GetScoutDetail() != null && !Fader.Instance.IsFade(), 30 * 600));
        m_runner.RunFrames(60);
        if (ticketsFirst)
        {
            does("click eToggleTicket");
            tap(TextDataManager.Change("MSG_GACHA_COST_PRIORITY_03"), "eButtonOk");
        }
        if (scout)
            does("click eButtonScout");
    }

    [Fact]
    public void ScoutedTwiceInARowOnTheScoutScreen()
    {
        m_runner = Session.StartAtTop("FC Scout");
        int before = GameStateManager.mUserData.mValue.game_point;
        Assert.Equal(before.ToString(), m_runner.TextOf("MenuCommon(Clone)/e_MoneyText"));
        List<long> owned = getUserTeam().mUserFootballers.Keys.ToList();
        ScoutScene scene = openScout();
        UserGacha scout = scene.GetMessanger().mUserGachas[0];
        GachaStepsData step = GachaStepsDataManager.AllData.Single(s => s.gacha_schedule_id == scout.gacha_schedule_id && s.step == scout.step);

        for (int play = 1; play <= 2; play++)
        {
            pressScout(scene);
            tap(TextDataManager.Change("MSG_GACHA_D_CHECK18"), "eButtonYes");

            // The draw staged, then its result: one of the step's group; a footballer drawn is now the club's, here and on the
            // server, a reserve in no team (so it may be sold).
            Assert.True(m_runner.RunUntil(() => scene.IsScoutResult(), 30 * 600));
            GachaResult drawn = scene.GetMessanger().mGachaResults.Single();
            Assert.Contains(GachaUnitsDataManager.AllData, u => u.gacha_group == step.gacha_group && u.target_type == drawn.target_type && u.target_value == drawn.target_value);
            MessageGetUserTeam team = getUserTeam();
            List<OwnedFootballerData> joined = team.mUserFootballers.Values.Where(f => !owned.Contains(f.id)).ToList();
            owned.AddRange(joined.Select(f => f.id));
            Assert.Equal(drawn.target_type == ScoutScene.TargetTypePcFootballer ? new[] { drawn.target_value } : new int[0], joined.Select(f => f.footballer_id));
            Assert.All(joined, f => Assert.True(GameStateManager.mOwnedFootballerData.mValue.ContainsKey(f.id)));
            Assert.All(joined, f => Assert.DoesNotContain(team.mUserTeams, t => t.IsPlayerInTeam(f.id)));

            // The step's words closed: the draw ends as drawn (the server answers its cancel_retry_gacha and the draw's key
            // is let go), back on the scout top; the header shows the money paid.
            tap(step.GetStepText(), "eButtonOk");
            Assert.True(m_runner.RunUntil(() => atTop(scene), 30 * 600));
            Assert.Null(scene.GetMessanger().mTransactionKey);
            Assert.Equal(before - play * step.cost_value, gamePoint());
            Assert.Equal((before - play * step.cost_value).ToString(), m_runner.TextOf("MenuCommon(Clone)/e_MoneyText"));
        }
    }

    [Fact]
    public void ScoutRefusedWithTooFewGamePoints()
    {
        // A known club holding fewer game points than the scout's step costs.
        string uuid = Session.KnownUser("FC Short");
        Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["game_point"] = 500 }, uuid)["status_code"]);
        m_runner = Session.StartAtTop("FC Short", uuid);
        List<long> owned = getUserTeam().mUserFootballers.Keys.ToList();
        ScoutScene scene = openScout();
        UserGacha scout = scene.GetMessanger().mUserGachas[0];
        Assert.True(500 < GachaStepsDataManager.GetGachaStepsDataWithGroupId(scout.gacha_schedule_id, scout.step).cost_value);

        // The scout screen says the money is short and goes back to the scout's detail: nothing drawn, nothing paid.
        pressScout(scene);
        tap(TextDataManager.Change("MSG_COMMON_D_SHORTAGE_MONEY"), "eButtonOk");
        Assert.True(m_runner.RunUntil(() => scene.GetNowState() == ScoutScene.State.DETAIL && scene.GetInternalState() == ScoutScene.InternalState.MAIN, 30 * 60));
        Assert.Equal(500, gamePoint());
        Assert.Equal(owned, getUserTeam().mUserFootballers.Keys);
        Assert.Equal(0, ((JsonArray)Session.Call("get_play_gachas", new JsonObject { ["session_id"] = NetworkManager.Instance.sessionId })["user_gachas"])
            .Single(g => (int)g["gacha_schedule_id"] == scout.gacha_schedule_id)["play_total"].GetValue<int>());
    }

    [Fact]
    public void ScoutedWithScoutTicketsThenWithMoneyOnceTheyAreShort()
    {
        // A known club holding the coins of the shop's scout ticket pack buys it: the header counts its three tickets.
        string uuid = Session.KnownUser("FC Tickets");
        Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["free_money"] = 300 }, uuid)["status_code"]);
        buy(openShop("FC Tickets", uuid), "Scout ticket pack");
        ItemBuyDialog bought = null;
        Assert.True(m_runner.RunUntil(() => (bought = UnityEngine.Object.FindObjectsOfType<ItemBuyDialog>().FirstOrDefault(d => d.e_ButtonOk.activeInHierarchy)) != null, 30 * 60));
        tap(bought, "e_ButtonOk");
        Assert.Equal("3", m_runner.TextOf("MenuCommon(Clone)/e_TicketsText"));
        int before = gamePoint();
        ScoutScene scene = openScout();
        UserGacha scout = scene.GetMessanger().mUserGachas[0];
        GachaStepsData step = GachaStepsDataManager.AllData.Single(s => s.gacha_schedule_id == scout.gacha_schedule_id && s.step == scout.step);
        Assert.Equal(3, step.ticket_value);

        // Tickets first (the detail's toggle): the scout takes the three tickets and no money (the step's group may
        // draw one or two tickets a tenth of the time: those are held).
        pressScout(scene, ticketsFirst: true);
        Assert.True(SaveDataManager.Data.m_ScoutUseTicket);
        tap(TextDataManager.Change("MSG_GACHA_D_CHECK18"), "eButtonYes");
        Assert.True(m_runner.RunUntil(() => scene.IsScoutResult(), 30 * 600));
        int drawn = scene.GetMessanger().mGachaResults.Where(r => r.target_type == 2 && r.target_value == 2).Sum(r => r.cnt);
        Assert.Equal((drawn, before), (held(2), gamePoint()));
        tap(step.GetStepText(), "eButtonOk");
        Assert.True(m_runner.RunUntil(() => atTop(scene), 30 * 600));
        Assert.Equal(drawn.ToString(), m_runner.TextOf("MenuCommon(Clone)/e_TicketsText"));

        // Tickets still first, but fewer left than the step takes: the scout takes the money.
        pressScout(scene);
        tap(TextDataManager.Change("MSG_GACHA_D_CHECK18"), "eButtonYes");
        Assert.True(m_runner.RunUntil(() => scene.IsScoutResult(), 30 * 600));
        Assert.Equal(before - step.cost_value, gamePoint());
    }

    [Fact]
    public void ItemBoughtWithGamePointsAndACoinPurchaseRefused()
    {
        ItemShopDialog shop = openShop("FC Shop");

        // The ticket pack costs 300 coins, the club holds 100: the shop says the coins are short, offers coins instead
        // (declined), and nothing is bought.
        ShopItemData pack = ShopItemDataManager.AllData.Single(i => i.name == "Scout ticket pack");
        Assert.True(GameStateManager.mUserData.mValue.free_money + GameStateManager.mUserData.mValue.toll_money < pack.cost_value);
        buy(shop, pack.name);
        tap(TextDataManager.Change("MSG_COMMON_D_SHORTAGE_COIN"), "eButtonOk");
        tap(TextDataManager.Change("MSG_COMMON_D_BUYMONEY"), "eButtonNo");
        Assert.Equal(0, shop.mUserShops.Single(s => s.shop_item_id == pack.id).buy_count);

        // The drink costs in-game money: the money drops by the price, here and on the server, and the drink is held.
        ShopItemData drink = ShopItemDataManager.AllData.Single(i => i.name == "Stamina drink");
        Assert.Equal((int)ItemDialog.CostType.ClubMoney, drink.cost_type);
        int before = GameStateManager.mUserData.mValue.game_point, drinks = GameStateManager.HaveItemStack(drink.shop_item_contents_list[0].target_value);
        buy(shop, drink.name);
        Assert.True(m_runner.RunUntil(() => GameStateManager.mUserData.mValue.game_point == before - drink.cost_value, 30 * 60));
        Assert.Equal(before - drink.cost_value, gamePoint());
        Assert.Equal(drinks + 1, GameStateManager.HaveItemStack(drink.shop_item_contents_list[0].target_value));
    }

    [Fact]
    public void ShopTabTappedListsItsGoods()
    {
        ItemShopDialog shop = openShop("FC Shop Tabs");
        string[] goods() => shop.GetComponentsInChildren<ButtonItem>().Where(b => b.gameObject.activeInHierarchy).Select(b => b.eTextItemName.text).OrderBy(n => n).ToArray();
        Assert.True(m_runner.RunUntil(() => goods().SequenceEqual(new[] { "Rematch whistle", "Scout ticket pack", "Stamina drink" }), 30 * 60));
        // (its help: the shop's topic)
        Session.HelpShows(m_runner, "eBtnHelp", HelpDefine.HelpID.help_159);

        // The coins' tab (the first) lists the coin packs, the items' tab (the second) the items again.
        m_runner.RunFrames(30);
        does("click " + Runner.PathOf(shop.gameObject) + "/eToggle[1]");
        Assert.True(m_runner.RunUntil(() => !shop.CheckIAPWait() && goods().SequenceEqual(new[] { "100 coins", "500 coins" }), 30 * 60), string.Join(",", goods()));
        does("click " + Runner.PathOf(shop.gameObject) + "/eToggle[2]");
        Assert.True(m_runner.RunUntil(() => !shop.CheckIAPWait() && goods().SequenceEqual(new[] { "Rematch whistle", "Scout ticket pack", "Stamina drink" }), 30 * 60), string.Join(",", goods()));
        // (each tab's label on its toggle)
        Assert.Same(shop.eToggle[1].gameObject, shop.eLabelToggle[1].gameObject);
    }

    [Fact]
    public void ShopLeftByTheBackKeyAndByTheHeadersReturn()
    {
        openShop("FC Shop Exit");
        // (once the shop has come in)
        m_runner.RunFrames(60);
        Assert.Equal("back", m_runner.Execute("back"));
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TOP), 30 * 60));

        Session.OpenFromFooter(m_runner, MenuCommon.FOOTER_MENUS.SHOP);
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ITEM_SHOP) && !UnityEngine.Object.FindObjectOfType<ItemShopDialog>().CheckIAPWait(), 30 * 600));
        m_runner.RunFrames(60);
        does("click MenuCommon(Clone)/e_Header/LeftFitUI/Return");
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TOP), 30 * 60));
    }

    /// <summary>The club's player at Top opens the footer's shop: its items listed.</summary>
    internal ItemShopDialog openShop(string club, string uuid = null)
    {
        m_runner = Session.StartAtTop(club, uuid);
        Session.OpenFromFooter(m_runner, MenuCommon.FOOTER_MENUS.SHOP);
        ItemShopDialog shop = null;
        Assert.True(m_runner.RunUntil(() => (shop = UnityEngine.Object.FindObjectOfType<ItemShopDialog>()) != null && !shop.CheckIAPWait(), 30 * 600));
        return shop;
    }

    /// <summary>The player taps the good's button, the purchase of its dialog and yes to the question.</summary>
    private void buy(ItemShopDialog shop, string good)
    {
        ButtonItem button = null;
        Assert.True(m_runner.RunUntil(() => (button = shop.GetComponentsInChildren<ButtonItem>().FirstOrDefault(b => b.eTextItemName.text == good)) != null, 30 * 60));
        m_runner.RunFrames(60);
        does("click " + Runner.PathOf(button.gameObject) + "/eButtonItem");
        ItemDialog item = null;
        Assert.True(m_runner.RunUntil(() => (item = UnityEngine.Object.FindObjectsOfType<ItemDialog>().FirstOrDefault(d => d.gameObject.activeInHierarchy)) != null, 30 * 60));
        m_runner.RunFrames(30);
        does("click " + Runner.PathOf(item.gameObject) + "/eButtonPurchase");
        ItemBuyDialog confirm = null;
        Assert.True(m_runner.RunUntil(() => (confirm = UnityEngine.Object.FindObjectsOfType<ItemBuyDialog>().FirstOrDefault(d => d.gameObject.activeInHierarchy)) != null, 30 * 10));
        m_runner.RunFrames(30);
        tap(confirm, "e_ButtonYes");
    }

    [Fact]
    public void ItemReceivedInTheUserBoxScene()
    {
        m_runner = Session.StartAtTop("FC Box Scene");
        // Top's box button.
        does("click Box_Btn");
        UserBoxScene scene = null;
        Assert.True(m_runner.RunUntil(() => (scene = UnityEngine.Object.FindObjectOfType<UserBoxScene>()) != null && scene.GetComponentsInChildren<PresentPanel>().Length == 2, 30 * 600));

        // The box's presents listed: three drinks and a footballer; the drinks received.
        int drinksBefore = GameStateManager.HaveItemStack(1);
        PresentPanel drinks = scene.GetComponentsInChildren<PresentPanel>().First(panel => panel.eItemObject.activeSelf);
        int id = drinks.GetId();
        does("click " + Runner.PathOf(drinks.eGetBtn));

        Assert.True(m_runner.RunUntil(() => scene.GetComponentsInChildren<PresentPanel>().Length == 1, 30 * 60));
        Assert.NotEqual(id, scene.GetComponentsInChildren<PresentPanel>().Single().GetId());
        Assert.Equal(drinksBefore + 3, GameStateManager.HaveItemStack(1));

        // The footballer's info button shows him; then he is received: the footballer list shows him in the same run.
        does("click " + Runner.PathOf(scene.GetComponentInChildren<PresentPanel>().e_WindowButton.gameObject));
        Assert.True(m_runner.RunUntil(() => m_runner.TextOf("ProfileWindowNew(Clone)/eHeader/eNameText") == scene.GetComponentInChildren<PresentPanel>().eName.text, 30 * 10));
        does("click ProfileWindowNew(Clone)/eCloseButton");
        List<long> owned = GameStateManager.mOwnedFootballerData.mValue.Keys.ToList();
        does("click " + Runner.PathOf(scene.GetComponentInChildren<PresentPanel>().eGetBtn));
        Assert.True(m_runner.RunUntil(() => scene.GetComponentsInChildren<PresentPanel>().Length == 0, 30 * 60));
        long received = GameStateManager.mOwnedFootballerData.mValue.Keys.Except(owned).Single();
        Session.OpenFromFooter(m_runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[2]");
        PlayerListPanelManager list = null;
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.PLAYER_LIST) && (list = UnityEngine.Object.FindObjectOfType<PlayerListPanelManager>()) != null && list.PlayerCount > 0, 30 * 600));
        Assert.Contains(listed(list), p => p.m_OwnedFootballerID == received);
    }

    // The items a club holds, used from the item screen (the footer's team menu, its items entry): a match drink gives a match
    // point back, and is refused once the club's match points are full; the club's exp ticket runs, and a second one replaces it.

    private ButtonItem listed(string name)
    {
        return UnityEngine.Object.FindObjectOfType<ItemScene>().eItemBaseScene.GetComponentsInChildren<ButtonItem>().FirstOrDefault(b => b.eTextItemName.text == name);
    }

    /// <summary>The item's button on the item screen, then its dialog's use button.</summary>
    private void use(string name)
    {
        ButtonItem button = null;
        Assert.True(m_runner.RunUntil(() => (button = listed(name)) != null, 30 * 60), name);
        m_runner.RunFrames(30);
        does("click " + Runner.PathOf(button.gameObject) + "/eButtonItem");
        useInDialog();
    }

    private void useInDialog()
    {
        ItemDialog dialog = null;
        Assert.True(m_runner.RunUntil(() => (dialog = UnityEngine.Object.FindObjectsOfType<ItemDialog>().FirstOrDefault(d => d.gameObject.activeInHierarchy)) != null, 30 * 60));
        m_runner.RunFrames(30);
        does("click " + Runner.PathOf(dialog.gameObject) + "/eButtonUse");
    }

    private static JsonObject server(string endpoint, JsonObject request)
    {
        request["session_id"] = NetworkManager.Instance.sessionId;
        return Session.Call(endpoint, request);
    }

    private static int held(int itemId)
    {
        return ((JsonArray)server("get_user_item_stacks", new JsonObject())["items"]).Where(i => (int)i["item_id"] == itemId).Sum(i => (int)i["cnt"]);
    }

    private static string used(int itemId)
    {
        return TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_USEITEM"), ItemDataManager.Get(itemId).name);
    }

    [Fact]
    public void MatchDrinksAndExpTicketsUsedOnTheItemScreen()
    {
        m_runner = Session.StartAtTop("FC Items");
        Session.OpenFromFooter(m_runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[" + ((int)MenuCommon.SUBMENU_TEAM_PANELS.ITEM + 1) + "]");
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ITEM) && UnityEngine.Object.FindObjectOfType<ItemScene>() != null && listed("Match drink") != null, 30 * 600));
        const int drink = 11, ticket = 21;

        // Two match drinks: a match point back each (5 of 7), here and on the server, and the screen's count goes down.
        int points = GameStateManager.mUserData.mValue.match_point;
        for (int drunk = 1; drunk <= 2; drunk++)
        {
            use("Match drink");
            tap(TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_D_USE_ITEM_CHECK1"), "Match drink", 4 - drunk), "eButtonYes");
            tap(used(drink), "eButtonOk");
            Assert.True(m_runner.RunUntil(() => listed("Match drink").eTextItemNumber.text == (3 - drunk).ToString(), 30 * 60));
            Assert.Equal(points + drunk, (int)server("get_user", new JsonObject())["other_user"]["match_point"]);
            Assert.Equal(points + drunk, GameStateManager.mUserData.mValue.match_point);
        }
        // The club's match points are full: the screen refuses the third, and sends nothing.
        use("Match drink");
        tap(TextFormatter.Format(TextDataManager.Change("MSG_MATCH_BEFORE_D_USE_ITEM_CHECK1"), "Match drink", 1), "eButtonYes");
        tap(TextDataManager.Change("MSG_ITEM_D_COSTCHEAK2"), "eButtonOk");
        Assert.Equal(1, held(drink));

        // The club's exp ticket runs for its hour; the second replaces it once the screen's question is answered yes.
        use("Club exp ticket");
        useInDialog();
        tap(used(ticket), "eButtonOk");
        Assert.Equal(ticket, GameStateManager.mUserData.mValue.club_exp_item_id);
        use("Club exp ticket");
        useInDialog();
        tap(TextFormatter.Format(TextDataManager.Change("MSG_ITEM_D_UPTIMERESET"), "Club exp ticket", "Club exp ticket"), "eButtonYes");
        tap(used(ticket), "eButtonOk");
        Assert.Equal(0, held(ticket));
        Assert.Equal(ticket, (int)server("get_user", new JsonObject())["other_user"]["club_exp_item_id"]);
    }

    [Fact]
    public void ItemScreensTabsListTheItemsAndTheDesigns()
    {
        m_runner = Session.StartAtTop("FC Item Tabs");
        Session.OpenFromFooter(m_runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[" + ((int)MenuCommon.SUBMENU_TEAM_PANELS.ITEM + 1) + "]");
        Assert.True(m_runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ITEM) && UnityEngine.Object.FindObjectOfType<ItemScene>() != null && listed("Match drink") != null, 30 * 600));
        ItemBaseScene items = UnityEngine.Object.FindObjectOfType<ItemScene>().eItemBaseScene;
        string[] shown() => items.GetComponentsInChildren<ButtonItem>().Where(b => b.gameObject.activeInHierarchy).Select(b => b.eTextItemName.text).OrderBy(n => n).ToArray();
        // The club's items held, its designs (kits and emblems) or the others.
        string[] held(bool designs) => GameStateManager.mItemStack.mValue.Values.Select(s => ItemDataManager.Get(s.item_id))
            .Where(i => (i.category == ItemCategoryId.AVATAR || i.category == ItemCategoryId.EMBLEM) == designs).Select(i => i.name).OrderBy(n => n).ToArray();
        Assert.Equal(held(false), shown());

        // The second tab lists the designs, the first the other items again.
        m_runner.RunFrames(30);
        does("click eItemBaseScene/eToggle[2]");
        Assert.True(m_runner.RunUntil(() => shown().SequenceEqual(held(true)), 30 * 60), string.Join(",", shown()));
        does("click eItemBaseScene/eToggle[1]");
        Assert.True(m_runner.RunUntil(() => shown().SequenceEqual(held(false)), 30 * 60), string.Join(",", shown()));
        Assert.Same(items.eToggle[0].gameObject, items.eLabelToggle[0].gameObject);
        Assert.Contains("Match drink", shown());
    }

    private OwnedFootballerData onServer(long id)
    {
        return getUserTeam().mUserFootballers[id];
    }

    [Fact]
    public void BonusPointsSpentAndGivenBackOnTwoFootballersProfiles()
    {
        m_runner = Session.StartAtTop("FC Allocate");
        openFormation();
        // The field's footballers holding a bonus point (a level's): their profile from their panel, its allocate button.
        string[] panels = Enumerable.Range(1, 10).Select(i => "eFieldList/ePlayer[" + i + "]")
            .Where(path => m_runner.Get<PlayerPanel>(path).mPlayer.GetOwnedFootballer().ability_bonus_point > 0).ToArray();
        Assert.Equal(2, panels.Length);
        const int reset = 106;
        foreach (string panel in panels)
        {
            long id = m_runner.Get<PlayerPanel>(panel).mPlayer.m_OwnedFootballerID;
            does("click " + panel);
            Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<ProfileWindow>() != null, 30 * 60));
            m_runner.RunFrames(15);
            does("click ProfileWindowNew(Clone)/eAllocate");
            Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<AllocateWindow>() != null, 30 * 60));
            m_runner.RunFrames(15);
            // Nothing given yet: the decide button takes no tap. The one point goes to the first ability; the next plus is locked.
            Assert.StartsWith("not interactable", m_runner.Execute("click AllocateWindow(Clone)/e_OkLockButton"));
            does("click AllocateWindow(Clone)/eFpParam[1]/ePlusBtn");
            Assert.StartsWith("not interactable", m_runner.Execute("click AllocateWindow(Clone)/eFpParam[2]/ePlusBtn"));
            does("click AllocateWindow(Clone)/e_OkLockButton");
            tap(TextDataManager.Change("MSG_PLAYERLIST_D_STATUS_01"), "eButtonYes");
            Assert.True(m_runner.RunUntil(() => GameStateManager.mOwnedFootballerData.mValue[id].ability_bonus_point == 0, 30 * 60));
            Assert.Equal((1, 0), (onServer(id).ability_finish, onServer(id).ability_bonus_point));

            // The status reset (one reset item) gives the point back.
            int items = held(reset);
            does("click AllocateWindow(Clone)/eResetAllocateButton");
            tap(TextFormatter.Format(TextDataManager.Change("MSG_RESET_ALLOCATE_D_RESET_CONFIRM"), ItemDataManager.Get(reset).name, items, items - 1), "eButtonYes");
            Assert.True(m_runner.RunUntil(() => GameStateManager.mOwnedFootballerData.mValue[id].ability_bonus_point == 1, 30 * 60));
            Assert.Equal((0, 1), (onServer(id).ability_finish, onServer(id).ability_bonus_point));
            Assert.Equal(items - 1, held(reset));
            does("click AllocateWindow(Clone)/eCloseButton");
            does("click ProfileWindowNew(Clone)/eCloseButton");
            Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<ProfileWindow>() == null, 30 * 60));
        }
        // The point spent again, and no reset item left: the window says so, and sends nothing.
        does("click " + panels[0]);
        Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<ProfileWindow>() != null, 30 * 60));
        m_runner.RunFrames(15);
        does("click ProfileWindowNew(Clone)/eAllocate");
        Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<AllocateWindow>() != null, 30 * 60));
        m_runner.RunFrames(15);
        does("click AllocateWindow(Clone)/eFpParam[1]/ePlusBtn");
        does("click AllocateWindow(Clone)/e_OkLockButton");
        tap(TextDataManager.Change("MSG_PLAYERLIST_D_STATUS_01"), "eButtonYes");
        long first = m_runner.Get<PlayerPanel>(panels[0]).mPlayer.m_OwnedFootballerID;
        Assert.True(m_runner.RunUntil(() => GameStateManager.mOwnedFootballerData.mValue[first].ability_bonus_point == 0, 30 * 60));
        does("click AllocateWindow(Clone)/eResetAllocateButton");
        tap(TextFormatter.Format(TextDataManager.Change("MSG_RESET_ALLOCATE_D_RESET_ERROR"), ItemDataManager.Get(reset).name), "eButtonOk");
        Assert.Equal((1, 0), (onServer(first).ability_finish, onServer(first).ability_bonus_point));
    }

    /// <summary>The profile of the footballer on the formation's panel, from a tap on it.</summary>
    private void openProfile(string panel)
    {
        does("click " + panel);
        Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<ProfileWindow>() != null, 30 * 60));
        m_runner.RunFrames(15);
    }

    [Fact]
    public void TwoFootballersAwakenedWithSpiritStones()
    {
        m_runner = Session.StartAtTop("FC Awake");
        openFormation();
        int limit = GameConstantDataManager.Get("LIMIT_BREAK_LIMIT_NUMBER").intValue;
        string[] field = Enumerable.Range(1, 10).Select(i => "eFieldList/ePlayer[" + i + "]").ToArray();
        // A footballer short of every limit break: his profile's awake button is locked.
        openProfile(field.First(path => m_runner.Get<PlayerPanel>(path).mPlayer.GetOwnedFootballer().limit_break < limit));
        Assert.StartsWith("not interactable", m_runner.Execute("click ProfileWindowNew(Clone)/eAwakeButton"));
        does("click ProfileWindowNew(Clone)/eCloseButton");
        Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<ProfileWindow>() == null, 30 * 60));

        const int stone = 3001;
        foreach (string panel in field.Where(path => m_runner.Get<PlayerPanel>(path).mPlayer.GetOwnedFootballer().limit_break >= limit).ToArray())
        {
            long id = m_runner.Get<PlayerPanel>(panel).mPlayer.m_OwnedFootballerID;
            int stones = held(stone);
            openProfile(panel);
            does("click ProfileWindowNew(Clone)/eAwakeButton");
            Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<AwakeDialog>() != null, 30 * 60));
            m_runner.RunFrames(15);
            // The spirit tab lists the stones (10 awake points each); one falls short of the 20 the first level needs.
            does("click AwakeDialog(Clone)/m_awakeListToggles[2]");
            string add = "click AwakeDialog(Clone)/e_scrollObj/e_awakeListElementPrefab(Clone)/e_addButton";
            Assert.True(m_runner.RunUntil(() => m_runner.Execute(add).StartsWith("clicked"), 30 * 10));
            Assert.StartsWith("not interactable", m_runner.Execute("click AwakeDialog(Clone)/e_execLockButton"));
            does(add);
            does("click AwakeDialog(Clone)/e_execLockButton");
            Assert.True(m_runner.RunUntil(() => GameStateManager.mOwnedFootballerData.mValue[id].awake_level == 1, 30 * 60));
            Assert.Equal(1, onServer(id).awake_level);
            Assert.Equal(stones - 2, held(stone));
            m_runner.RunFrames(60);
            does("click AwakeDialog(Clone)/eCloseButton");
            does("click ProfileWindowNew(Clone)/eCloseButton");
            Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<ProfileWindow>() == null, 30 * 60));
        }
        Assert.Equal(2, getUserTeam().mUserFootballers.Values.Count(f => f.awake_level == 1));
    }

    [Fact]
    public void AFootballersLimitBrokenWithASpiritStone()
    {
        m_runner = Session.StartAtTop("FC Spirit");
        openFormation();
        const string panel = "eFieldList/ePlayer[1]";
        const int stone = 3001;
        long id = m_runner.Get<PlayerPanel>(panel).mPlayer.m_OwnedFootballerID;
        int breaks = onServer(id).limit_break, stones = held(stone);
        openProfile(panel);
        does("click ProfileWindowNew(Clone)/eProfileSpilitButton");
        Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<SpilitDialog>() != null, 30 * 60));
        m_runner.RunFrames(15);
        does("click SpilitDialog(Clone)/ePositiveButton");
        Assert.True(m_runner.RunUntil(() => GameStateManager.mOwnedFootballerData.mValue[id].limit_break == breaks + 1, 30 * 60));
        Assert.Equal(breaks + 1, onServer(id).limit_break);
        Assert.Equal(stones - 1, held(stone));
    }

    /// <summary>The profile's skill button, the listed skill item's button, its dialog's use and the skill ball dialog's first slot.</summary>
    private void useSkillItem(string name)
    {
        does("click ProfileWindowNew(Clone)/eUseSkillBallButton");
        ButtonItem button = null;
        Assert.True(m_runner.RunUntil(() => (button = UnityEngine.Object.FindObjectOfType<SelectSkillBallWindow>()?.GetComponentsInChildren<ButtonItem>().FirstOrDefault(b => b.eTextItemName.text == name)) != null, 30 * 60), name);
        m_runner.RunFrames(15);
        does("click " + Runner.PathOf(button.gameObject) + "/eButtonItem");
        useInDialog();
        Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<SkillBallDialog>() != null, 30 * 60));
        m_runner.RunFrames(30);
        does("click eItemUseSkillBallSkillPanel[1]/eBtnOk");
    }

    [Fact]
    public void SkillsTaughtAndTakenOutOnTwoFootballersProfiles()
    {
        m_runner = Session.StartAtTop("FC Skills");
        openFormation();
        const int remover = 1201;
        foreach (int ballId in new[] { 1101, 1102 })
        {
            SkillBallData ball = SkillBallDataManager.GetFromSkillBallItemId(ballId);
            string panel = Enumerable.Range(1, 10).Select(i => "eFieldList/ePlayer[" + i + "]").Single(path => m_runner.Get<PlayerPanel>(path).mPlayer.m_PcFootballerID == ball.footballer_id);
            long id = m_runner.Get<PlayerPanel>(panel).mPlayer.m_OwnedFootballerID;
            openProfile(panel);
            // His skill ball teaches its skill in his first slot.
            useSkillItem(ItemDataManager.Get(ballId).name);
            tap(string.Format(TextDataManager.Change("MSG_ITEM_D_SKILLSET"), SkillDataManager.Get(ball.skill_primary_id).name), "eButtonOk");
            Assert.Equal((ball.skill_primary_id, ballId), (onServer(id).skill_id1, onServer(id).skill_ball_item_id1));
            Assert.Equal(0, held(ballId));
            // The skill remover takes it out again.
            int removers = held(remover);
            useSkillItem(ItemDataManager.Get(remover).name);
            tap(TextDataManager.Change("MSG_ITEM_D_USECHEAK4"), "eButtonYes");
            tap(TextDataManager.Change("MSG_ITEM_D_SKILLBALLRESET2"), "eButtonOk");
            Assert.Equal((0, 0), (onServer(id).skill_id1, onServer(id).skill_ball_item_id1));
            Assert.Equal(removers - 1, held(remover));
            // No skill left to take out and no ball of his: the profile offers no skill item.
            Assert.True(m_runner.RunUntil(() => !m_runner.Find("ProfileWindowNew(Clone)/eUseSkillBallButton").activeSelf, 30 * 60));
            does("click ProfileWindowNew(Clone)/eCloseButton");
            Assert.True(m_runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<ProfileWindow>() == null, 30 * 60));
        }
    }
}
