using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The medal and ticket exchanges reached from the shop's tabs, a locked entry refused with its text, and study abroad's
/// course paid with an abroad ticket, each from the player's typed commands.
/// </summary>
public class ExchangesTests
{
    private readonly MenusTests m_menus = new MenusTests();

    // A known club holding the given medals (and, where given, scout tickets bought in the shop with coins).
    private static string club(string name, int medals, int tickets = 0)
    {
        string uuid = Session.KnownUser(name);
        Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["medal"] = medals, ["free_money"] = 300 * tickets }, uuid)["status_code"]);
        for (int pack = 0; pack < tickets; pack++)
            Assert.Equal(0, (int)Session.Call("purchase_shop_item", new JsonObject { ["shop_item_id"] = 2 }, uuid)["status_code"]);
        return uuid;
    }

    private static int held(string uuid, int itemId)
    {
        JsonNode stack = ((JsonArray)Session.Call("get_user_item_stacks", new JsonObject(), uuid)["items"]).FirstOrDefault(s => (int)s["item_id"] == itemId);
        return stack == null ? 0 : (int)stack["cnt"];
    }

    // The shop opened from the footer and its tab (ShopSceneTab.TabKind) tapped: the exchange's list shown.
    private T openExchange<T>(string name, string uuid, ShopSceneTab.TabKind tab) where T : ShopBase
    {
        ItemShopDialog shop = m_menus.openShop(name, uuid);
        m_menus.m_runner.RunFrames(30);
        m_menus.does("click " + Runner.PathOf(shop.eSceneTab.eTabObjects[(int)tab]));
        T exchange = null;
        Assert.True(m_menus.m_runner.RunUntil(() => (exchange = Object.FindObjectOfType<T>()) != null
            && exchange.GetComponentsInChildren<ButtonItem>().Any(b => b.eButtonItem.activeInHierarchy), 30 * 600));
        return exchange;
    }

    // The exchange's button named tapped, its dialog's change button (false where it is locked), then yes to the question
    // and OK to what was received.
    private bool exchange(ShopBase screen, string name)
    {
        Runner runner = m_menus.m_runner;
        runner.RunFrames(30);
        ButtonItem button = screen.GetComponentsInChildren<ButtonItem>().First(b => b.eTextItemName.text == name);
        m_menus.does("click " + Runner.PathOf(button.eButtonItem));
        Dialog dialog = null;
        Assert.True(runner.RunUntil(() => (dialog = Object.FindObjectsOfType<Dialog>().FirstOrDefault(d => d.gameObject.activeInHierarchy && (d is ExchangeDialog || d is ExchangeTicketsExchangeDialog))) != null, 30 * 60));
        runner.RunFrames(30);
        if (runner.Execute("click " + Runner.PathOf(dialog.gameObject) + "/eButtonChange").StartsWith("not interactable"))
            return false;
        foreach (string answer in new[] { "eButtonYes", "eButtonOk" })
        {
            BaseDialog asked = null;
            Assert.True(runner.RunUntil(() => (asked = Object.FindObjectsOfType<BaseDialog>().FirstOrDefault(d => d.gameObject.activeInHierarchy)) != null, 30 * 60), answer);
            runner.RunFrames(15);
            m_menus.tap(asked, answer);
        }
        return true;
    }

    [Fact]
    public void TwoItemsExchangedForMedals()
    {
        string uuid = club("FC Medals", 13);
        MedalTradeDialog trade = openExchange<MedalTradeDialog>("FC Medals", uuid, ShopSceneTab.TabKind.EXCHANGE_MEDAL);

        // An abroad ticket for 10 medals, then two stamina drinks for 3: the server takes the medals and the club holds them.
        Assert.True(exchange(trade, "Abroad ticket"));
        Assert.True(m_menus.m_runner.RunUntil(() => GameStateManager.HaveItemStack(41) == 1, 30 * 60));
        Assert.True(exchange(trade, "Stamina drinks"));
        Assert.True(m_menus.m_runner.RunUntil(() => GameStateManager.HaveItemStack(1) == 2, 30 * 60));
        Assert.Equal((1, 2, 0), (held(uuid, 41), held(uuid, 1), (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["medal"]));
        Assert.Equal(new[] { 1, 1, 0 }, trade.mUserExchangeMedals.Select(e => e.now_exchange_count));
    }

    [Fact]
    public void MedalExchangeLockedWithTooFewMedals()
    {
        string uuid = club("FC Few Medals", 5);
        MedalTradeDialog trade = openExchange<MedalTradeDialog>("FC Few Medals", uuid, ShopSceneTab.TabKind.EXCHANGE_MEDAL);
        Assert.False(exchange(trade, "Abroad ticket"));
        Assert.Equal((0, 5), (held(uuid, 41), (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["medal"]));
    }

    [Fact]
    public void TwoTicketExchangesThenOneLockedForTooFewTickets()
    {
        string uuid = club("FC Tickets", 0, 1);
        ExchangeTicketsDialog trade = openExchange<ExchangeTicketsDialog>("FC Tickets", uuid, ShopSceneTab.TabKind.EXCHANGE_TICKET);

        // Of the three scout tickets, two for an abroad ticket and one for a stamina drink; none left for another abroad ticket.
        Assert.True(exchange(trade, "Abroad ticket"));
        Assert.True(m_menus.m_runner.RunUntil(() => GameStateManager.HaveItemStack(41) == 1, 30 * 60));
        Assert.True(exchange(trade, "Stamina drink"));
        Assert.True(m_menus.m_runner.RunUntil(() => GameStateManager.HaveItemStack(2) == 0, 30 * 60));
        Assert.False(exchange(trade, "Abroad ticket"));
        Assert.Equal((1, 1, 0), (held(uuid, 41), held(uuid, 1), held(uuid, 2)));
    }

    [Fact]
    public void AnAbroadTicketExchangedForMedalsPaysTheStandardCourse()
    {
        string uuid = club("FC Abroad Ticket", 10);
        Assert.Equal(0, (int)Session.Call("exchange_medal_item", new JsonObject { ["exchange_medal_id"] = 1, ["num"] = 1 }, uuid)["status_code"]);
        long id = AbroadTests.SendAbroad(Session.StartAtTop("FC Abroad Ticket", uuid), 2);
        JsonObject abroad = (JsonObject)Session.Call("get_abroad_training", new JsonObject(), uuid)["user_abroads"][0];
        Assert.Equal((id, 2, 0), ((long)abroad["user_footballer_id"], (int)abroad["abroad_training_id"], held(uuid, 41)));
    }

    [Fact]
    public void TheStandardCourseRefusedWithoutAnAbroadTicket()
    {
        string uuid = Session.KnownUser("FC No Ticket");
        m_menus.m_runner = Session.StartAtTop("FC No Ticket", uuid);
        AbroadTests.PickForAbroad(m_menus.m_runner, 2);
        m_menus.tap(TextDataManager.Change("MSG_STUDYABROAD_D_NOITEM"), "eButtonNo");
        Assert.Empty((JsonArray)Session.Call("get_abroad_training", new JsonObject(), uuid)["user_abroads"]);
    }

    [Fact]
    public void LockedEntriesRefusedWithTheirTextAtTheFirstContentStage()
    {
        string uuid = Session.KnownUser("FC Locked");
        Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["content_status"] = (int)UnlockContentStageManager.UnlockStage.INITIAL }, uuid)["status_code"]);
        m_menus.m_runner = Session.StartAtTop("FC Locked", uuid);

        // Top's event button and the training menu's study abroad each say the club level they open at, and open nothing.
        m_menus.m_runner.RunFrames(30);
        m_menus.does("click TopBtn(Clone)/Event_Btn");
        m_menus.tap(string.Format(TextDataManager.Change("MSG_COMMON_D_LOCKED_EXCLUSION_TOTAL_TEAM_POWER"), 4), "eButtonOk");
        Session.OpenFromFooter(m_menus.m_runner, MenuCommon.FOOTER_MENUS.TRAINING, "e_ButtonCache[3]");
        m_menus.tap(string.Format(TextDataManager.Change("MSG_COMMON_D_LOCKED_EXCLUSION_TOTAL_TEAM_POWER"), 5), "eButtonOk");
        m_menus.m_runner.RunFrames(60);
        Assert.True(Session.IsActive(SceneChanger.SceneName.TOP));
    }

    [Fact]
    public void TopSavesTheContentStageTheClubLevelReached()
    {
        string uuid = Session.KnownUser("FC Level Five");
        Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["level"] = 5, ["content_status"] = (int)UnlockContentStageManager.UnlockStage.INITIAL }, uuid)["status_code"]);
        Runner runner = Session.StartAtTop("FC Level Five", uuid);
        Assert.True(runner.RunUntil(() => (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["content_status"] == (int)UnlockContentStageManager.UnlockStage.STAGE_3, 30 * 60));
    }

    private static int stocked(string uuid)
    {
        return (int)Session.Call("get_user_footballer_stocks", new JsonObject(), uuid)["total_count"];
    }

    // The panels of a footballers' list the club may pick (a starter's is not), tapped.
    private void pick<T>(T[] panels) where T : PlayerPanelBase
    {
        foreach (T panel in panels)
            m_menus.does("click " + Runner.PathOf(panel.gameObject));
    }

    // The club's footballers' list opened from Top (its team menu's stockyard entry) once it shows the reserves the club may pick.
    private PlayerListPanel[] reservesListed(string name, string uuid, int count)
    {
        Runner runner = m_menus.m_runner = Session.StartAtTop(name, uuid);
        Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[" + ((int)MenuCommon.SUBMENU_TEAM_PANELS.STOCKYARD + 1) + "]");
        PlayerListPanel[] reserves = null;
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.PLAYER_LIST)
            && (reserves = Object.FindObjectsOfType<PlayerListPanel>().Where(p => p.mPlayer != null && !p.eInfo.mIsDisabled).ToArray()).Length == count, 30 * 600));
        runner.RunFrames(30);
        return reserves;
    }

    [Fact]
    public void TwoFootballersSentToTheStockyardAndBroughtBack()
    {
        // Two reserves, exchanged for medals.
        string uuid = club("FC Stockyard", 10);
        Assert.Equal(0, (int)Session.Call("exchange_medal_item", new JsonObject { ["exchange_medal_id"] = 3, ["num"] = 2 }, uuid)["status_code"]);
        PlayerListPanel[] reserves = reservesListed("FC Stockyard", uuid, 2);
        Runner runner = m_menus.m_runner;

        // Nothing picked: the send button is locked and sends nothing. The two picked go to the stockyard.
        Assert.StartsWith("not interactable", runner.Execute("click eSendToClubBtn"));
        long[] ids = reserves.Select(r => r.mPlayer.m_OwnedFootballerID).ToArray();
        pick(reserves);
        // The two are the same footballer: a second tap takes that one alone out, a third puts it back.
        m_menus.does("click " + Runner.PathOf(reserves[1].gameObject));
        m_menus.does("click " + Runner.PathOf(reserves[1].gameObject));
        m_menus.does("click eSendToClubBtn");
        Assert.True(runner.RunUntil(() => stocked(uuid) == 2 && !ids.Any(GameStateManager.mOwnedFootballerData.mValue.ContainsKey), 30 * 60));

        // The club house toggle: the stockyard lists them; both picked come back.
        m_menus.does("click eClubHouseToggle");
        StockPanel[] stocks = null;
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.STOCKYARD)
            && (stocks = Object.FindObjectsOfType<StockPanel>().Where(p => p.mPlayer != null).ToArray()).Length == 2, 30 * 600));
        runner.RunFrames(30);
        Session.HelpShows(runner, "e_HelpBtn", HelpDefine.HelpID.TEAM_02);
        // One tab pair, its selection's list tab the stockyard's own, and no second footballers' list.
        Stockyard stockyard = Object.FindObjectOfType<Stockyard>();
        Assert.True(stockyard.eClubHouseToggle.gameObject.activeInHierarchy);
        Assert.False(stockyard.eSellClubHouseToggle.gameObject.activeInHierarchy || stockyard.eSellPlayerListToggle.gameObject.activeInHierarchy);
        Assert.Same(stockyard.ePlayerListToggle, Object.FindObjectOfType<StockSelectionManager>().ePlayerListToggle);
        Assert.Null(Object.FindObjectOfType<PlayerListSelectionManager>());
        // Its sort window's OK saves the stockyard's setting and lists it again (new panels).
        StockPanel[] shown = stocks;
        m_menus.does("click eStockyard/eSortBtn");
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<PlayerSort.SortManager>() != null, 30 * 60));
        m_menus.does("click SortWindow(Clone)/eKickPower");
        m_menus.does("click SortWindow(Clone)/eOKBtn");
        Assert.Equal(PlayerSort.Define.SortType.KickPower, SaveDataManager.Data.m_PlayerSortSettingPlayerList.mType);
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<PlayerSort.SortManager>() == null && !shown.Any(p => p)
            && (stocks = Object.FindObjectsOfType<StockPanel>().Where(p => p.mPlayer != null).ToArray()).Length == 2, 30 * 60));
        // One dragged onto the reserve panel is back in the club; the other picked and sent back.
        runner.RunFrames(30);
        m_menus.does("drag " + Runner.PathOf(stocks[0].gameObject) + " eStockyard/e_ReservePanel");
        Assert.True(runner.RunUntil(() => stocked(uuid) == 1 && (stocks = Object.FindObjectsOfType<StockPanel>().Where(p => p.mPlayer != null).ToArray()).Length == 1, 30 * 60));
        pick(stocks);
        m_menus.does("click eStockSelection/eSendToReserveBtn");
        Assert.True(runner.RunUntil(() => stocked(uuid) == 0 && Object.FindObjectsOfType<StockPanel>().All(p => p.mPlayer == null || !p.gameObject.activeInHierarchy), 30 * 60));
        JsonArray owned = (JsonArray)Session.Call("get_user_team", new JsonObject(), uuid)["user_footballers"];
        Assert.All(ids, id => Assert.Contains(owned, f => (long)f["id"] == id));

        // Its player list tab, one group with the club house tab, goes back to the footballers' list; the sell stockyard's to the sell list.
        m_menus.does("click eNotSellToggleBtn/ePlayerListToggle");
        Assert.False(stockyard.eClubHouseToggle.GetComponent<UnityEngine.UI.Toggle>().isOn);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.PLAYER_LIST), 30 * 600));
        runner.RunFrames(30);
        // There its own list tab, one group with its club house tab, stays chosen at a tap.
        m_menus.does("click ePlayerList/ePlayerListToggle");
        Assert.True(Object.FindObjectOfType<PlayerList>().ePlayerListToggle.GetComponent<UnityEngine.UI.Toggle>().isOn);
        Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[" + ((int)MenuCommon.SUBMENU_TEAM_PANELS.SELL + 1) + "]");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.PLAYER_SELL_LIST), 30 * 600));
        runner.RunFrames(30);
        m_menus.does("click eClubHouseToggle");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.STOCKYARD), 30 * 600));
        runner.RunFrames(30);
        Assert.False(Object.FindObjectOfType<Stockyard>().eClubHouseToggle.gameObject.activeInHierarchy);
        m_menus.does("click eReleaseParts/eSellPlayerListToggle");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.PLAYER_SELL_LIST), 30 * 600));
        // The sell stockyard's reserve button goes on to the formation.
        runner.RunFrames(30);
        m_menus.does("click eClubHouseToggle");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.STOCKYARD), 30 * 600));
        runner.RunFrames(30);
        m_menus.does("click eStockyard/eReserveBtn");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 600));
    }

    // The stockyard's sort window with the buttons named tapped, then OK: it lists again the footballers (pc ids) expected, in order.
    private void sortShows(Stockyard stockyard, int[] expected, params string[] buttons)
    {
        StockPanel[] panels() => stockyard.ePageManager.ePanelManager.eScroll.eContentPanel.GetComponentsInChildren<StockPanel>().Where(p => p.mPlayer != null).ToArray();
        int[] shown() => panels().Select(p => p.mPlayer.m_PcFootballerID).ToArray();
        StockPanel[] before = panels();
        m_menus.does("click eStockyard/eSortBtn");
        Assert.True(m_menus.m_runner.RunUntil(() => Object.FindObjectOfType<PlayerSort.SortManager>() != null, 30 * 60));
        foreach (string button in buttons.Append("eOKBtn"))
            m_menus.does("click SortWindow(Clone)/" + button);
        m_menus.m_runner.RunUntil(() => !before.Any(p => p) && shown().SequenceEqual(expected), 30 * 60);
        Assert.Equal(expected, shown());
    }

    [Fact]
    public void ThreeStockedFootballersSortedAndFilteredByPosition()
    {
        // A keeper exchanged for medals, and a defender (Ben Clark) and a forward (Sam Reed) left out of the second team.
        string uuid = club("FC Stock Sort", 5);
        Assert.Equal(0, (int)Session.Call("exchange_medal_item", new JsonObject { ["exchange_medal_id"] = 3, ["num"] = 1 }, uuid)["status_code"]);
        JsonObject rookies = Session.Call("get_user_team", new JsonObject(), uuid)["user_teams"][1].DeepClone().AsObject();
        rookies.Remove("user_footballer_id2");
        rookies.Remove("user_footballer_id10");
        Assert.Equal(0, (int)Session.Call("save_user_team", rookies, uuid)["status_code"]);
        pick(reservesListed("FC Stock Sort", uuid, 3));
        Runner runner = m_menus.m_runner;
        m_menus.does("click eSendToClubBtn");
        Assert.True(runner.RunUntil(() => stocked(uuid) == 3, 30 * 60));
        m_menus.does("click eClubHouseToggle");
        Stockyard stockyard = null;
        Assert.True(runner.RunUntil(() => (stockyard = Object.FindObjectOfType<Stockyard>()) != null
            && Object.FindObjectsOfType<StockPanel>().Count(p => p.mPlayer != null) == 3, 30 * 600));
        runner.RunFrames(30);

        // The newest first; by position (the keeper's 4 first), then ascending; a centre back's filter keeps the two field
        // players, the keeper's the keeper alone.
        sortShows(stockyard, new[] { 1001, 1021, 1013 }, "eTime");
        sortShows(stockyard, new[] { 1001, 1013, 1021 }, "ePosition");
        sortShows(stockyard, new[] { 1021, 1013, 1001 }, "eOrderBtn");
        sortShows(stockyard, new[] { 1021, 1013 }, "eCenterBack");
        sortShows(stockyard, new[] { 1001 }, "eCenterBack", "eKeeperBtn");
    }

    [Fact]
    public void TwoStockedFootballersSoldFromTheSellStockyard()
    {
        // Four reserves, exchanged for medals, two in the stockyard.
        string uuid = club("FC Stock Sale", 20);
        Assert.Equal(0, (int)Session.Call("exchange_medal_item", new JsonObject { ["exchange_medal_id"] = 3, ["num"] = 4 }, uuid)["status_code"]);
        JsonArray owned = (JsonArray)Session.Call("get_user_team", new JsonObject(), uuid)["user_footballers"];
        JsonArray ids = new JsonArray(owned.TakeLast(2).Select(f => (JsonNode)(long)f["id"]).ToArray());
        Assert.Equal(0, (int)Session.Call("send_user_footballer_stocks", new JsonObject { ["user_footballer_ids"] = ids }, uuid)["status_code"]);
        int points() => (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["game_point"];
        int before = points();
        JsonArray team() => (JsonArray)Session.Call("get_user_team", new JsonObject(), uuid)["user_footballers"];

        // The sell list: the two reserves in the club dragged onto its sell box and sold.
        Runner runner = m_menus.m_runner = Session.StartAtTop("FC Stock Sale", uuid);
        Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[" + ((int)MenuCommon.SUBMENU_TEAM_PANELS.SELL + 1) + "]");
        PlayerSellPanel[] reserves = null;
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.PLAYER_SELL_LIST)
            && (reserves = Object.FindObjectsOfType<PlayerSellPanel>().Where(p => p.mPlayer != null && p.CanSell).ToArray()).Length == 2, 30 * 600));
        runner.RunFrames(30);
        int price = PcFootballerDataManager.Get(1001).other_sell_price;
        foreach (PlayerSellPanel reserve in reserves)
            m_menus.does("drag " + Runner.PathOf(reserve.gameObject) + " eSellManager/eIconPanel");
        m_menus.does("click eSellManager/eSellBtn");
        m_menus.does("click eSellManager/eCheckWindow/eSellBtn");
        m_menus.tap(TextDataManager.Change("MSG_GACHARESULT_D_CHECK09"), "eButtonOk");
        Assert.True(runner.RunUntil(() => team().Count == owned.Count - 4, 30 * 60));
        Assert.Equal(before + 2 * price, points());

        // Its club house toggle: the sell stockyard; both stocked tapped into the sell box and sold.
        runner.RunFrames(30);
        m_menus.does("click eClubHouseToggle");
        PlayerSellPanel[] stocks = null;
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.STOCKYARD)
            && (stocks = Object.FindObjectsOfType<PlayerSellPanel>().Where(p => p.mPlayer != null).ToArray()).Length == 2, 30 * 600));
        runner.RunFrames(30);
        // The sell box reads their price from the stockyard's list.
        SellListManager sellBox = Object.FindObjectOfType<Stockyard>().eSellManager;
        Assert.Empty(Session.ExceptionsWhile(() => pick(stocks)));
        // Both the same footballer: one tapped again is out alone, unnumbered, then picked again.
        m_menus.does("click " + Runner.PathOf(stocks[0].gameObject));
        Assert.Equal("", stocks[0].eInfo.eSelectText.text);
        m_menus.does("click " + Runner.PathOf(stocks[0].gameObject));
        Assert.Equal(2 * price, sellBox.AfterMoney);
        // Its cancel button takes it out of the count too; then picked again.
        m_menus.does("click " + Runner.PathOf(stocks[0].gameObject) + "/eInfo/eCancelBtn OnClickCancelBtn");
        Assert.StartsWith("1/", runner.TextOf("eStockSelection/ePlayerSellPercentText"));
        m_menus.does("click " + Runner.PathOf(stocks[0].gameObject));
        Assert.Equal(2 * price, sellBox.AfterMoney);
        m_menus.does("click " + Runner.PathOf(sellBox.eSellBtn.gameObject));
        m_menus.does("click " + Runner.PathOf(sellBox.eCheckWindow.gameObject) + "/eSellBtn");
        m_menus.tap(TextDataManager.Change("MSG_GACHARESULT_D_CHECK09"), "eButtonOk");

        // The server takes them from the stockyard, not the club, and pays their price.
        Assert.True(runner.RunUntil(() => stocked(uuid) == 0, 30 * 60));
        // and the sale clears the stockyard's selection (the sell box's)
        Assert.True(runner.RunUntil(() => runner.TextOf("eStockSelection/ePlayerSellPercentText").StartsWith("0/"), 30 * 10));
        Assert.Equal(owned.Count - 4, team().Count);
        Assert.Equal(before + 4 * price, points());
    }

    [Fact]
    public void TwoTitlesChosenAndAClosedChoiceSavesNone()
    {
        string uuid = Session.KnownUser("FC Titles");
        Runner runner = m_menus.m_runner = Session.StartAtTop("FC Titles", uuid);
        Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[" + ((int)MenuCommon.SUBMENU_TEAM_PANELS.USER + 1) + "]");
        Assert.True(runner.RunUntil(() => Object.FindObjectOfType<ClubInformation>() != null, 30 * 600));
        int? title() => (int?)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["nickname_id"];

        // The titles' button lists the club's titles; the one tapped is the club's title. Closed with none tapped, it stays.
        foreach (int chosen in new[] { 2, 1, 0 })
        {
            // (tapped again until the screen, busy while it sets up or saves, takes the tap)
            Assert.True(runner.RunUntil(() => Object.FindObjectsOfType<ChoiceNickNamePanel>().Count(p => p.gameObject.activeInHierarchy) == 2
                || !runner.Execute("click e_ClubBasicInfoPanel/e_BtnTitle").StartsWith("clicked"), 30 * 60));
            runner.RunFrames(15);
            m_menus.does(chosen > 0 ? "click InfoPanel(Clone)[" + chosen + "]" : "click e_ChoiceWindowPrefab(Clone)/eCloseBtn");
            Assert.True(runner.RunUntil(() => title() == (chosen > 0 ? chosen : 1), 30 * 60));
        }
    }

    [Fact]
    public void TheScoutsHistoryListsTheClubsTwoDraws()
    {
        string uuid = Session.KnownUser("FC History");
        for (int play = 0; play < 2; play++)
            Assert.Equal(0, (int)Session.Call("play_gacha", new JsonObject { ["gacha_schedule_id"] = 1, ["step"] = 1 }, uuid)["status_code"]);
        Runner runner = m_menus.m_runner = Session.StartAtTop("FC History", uuid);
        Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.SCOUT);
        ScoutScene scene = null;
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.SCOUT) && (scene = Object.FindObjectOfType<ScoutScene>()) != null
            && scene.GetNowState() == ScoutScene.State.TOP && scene.GetInternalState() == ScoutScene.InternalState.MAIN, 30 * 600));
        runner.RunFrames(30);
        m_menus.does("click Scout/eHistoriesButton");
        Assert.True(runner.RunUntil(() => scene.GetNowState() == ScoutScene.State.HISTORY
            && Object.FindObjectsOfType<Scout.ScoutBase>().Count(p => p.gameObject.activeInHierarchy && (p is Scout.HistoryFootballer || p is Scout.HistoryItem)) == 2, 30 * 60));
        Assert.Equal(2, scene.GetMessanger().mGachaHistories.Count);
    }
}
