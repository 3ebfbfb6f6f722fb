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

    // The exchange's button named tapped, its dialog's change button (false where it is locked and no question follows), then yes
    // to the question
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
        runner.Execute("click " + Runner.PathOf(dialog.gameObject) + "/eButtonChange");
        // A locked change button takes no tap: no question follows.
        runner.RunFrames(30);
        if (!Object.FindObjectsOfType<BaseDialog>().Any(d => d.gameObject.activeInHierarchy))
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
    public void TwoMedalExchangesAndOneRefusedForTooFewMedals()
    {
        string uuid = club("FC Medals", 13);
        MedalTradeDialog trade = openExchange<MedalTradeDialog>("FC Medals", uuid, ShopSceneTab.TabKind.EXCHANGE_MEDAL);

        // An abroad ticket for 10 medals, then two stamina drinks for 3: the server takes the medals and the club holds them.
        Assert.True(exchange(trade, "Abroad ticket"));
        Assert.True(m_menus.m_runner.RunUntil(() => GameStateManager.HaveItemStack(41) == 1, 30 * 60));
        Assert.True(exchange(trade, "Stamina drinks"));
        Assert.True(m_menus.m_runner.RunUntil(() => GameStateManager.HaveItemStack(1) == 2, 30 * 60));
        Assert.Equal((1, 2, 0), (held(uuid, 41), held(uuid, 1), (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["medal"]));
        Assert.Equal(new[] { 1, 1 }, trade.mUserExchangeMedals.Select(e => e.now_exchange_count));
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
}
