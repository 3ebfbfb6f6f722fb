using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using com.adjust.sdk;
using MsgPack;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The platform layer: MsgPack packing, and the coin shop's purchase from the player through the
/// game's Google Play IAP manager on the billing stand-in to the server stand-in, with its
/// tracking event through TrackingManager.
/// </summary>
public class PlatformTests
{
    [Fact]
    public void BoxingPackerReadsBackWhatItPacked()
    {
        var packer = new BoxingPacker();
        string name = "Café des Sports, a name past 31 bytes";
        var map = new Dictionary<object, object>
        {
            { 1, new object[] { -3, 300, -40000, 5000000000L, 1.5f, 2.25, true, null, "FC", name } },
            { false, new KeyValuePair<int, uint>[] { new KeyValuePair<int, uint>(7, 70000u) } },
        };

        var back = (IDictionary<object, object>)packer.Unpack(packer.Pack(map));

        var array = (object[])back[1];
        // Strings come back as their raw UTF-8 bytes.
        Assert.Equal(new object[] { -3, 300u, -40000, 5000000000UL, 1.5f, 2.25, true, null, "FC"u8.ToArray(), System.Text.Encoding.UTF8.GetBytes(name) }, array);
        Assert.Equal(70000u, ((IDictionary<object, object>)back[false])[7]);
    }

    [Fact]
    public void BoxingPackerRefusesTruncatedData()
    {
        var packer = new BoxingPacker();
        byte[] data = packer.Pack(new object[] { 1, 2, 3 });

        Assert.Throws<FormatException>(() => packer.Unpack(data, 0, data.Length - 1));
    }

    [Fact]
    public void CoinPurchaseIsRefusedAsUnpaidByTheStoreWithTheGamesMessage()
    {
        Runner runner = Session.StartAtTop("FC Unpaid");
        OpenCoinShop(runner);
        // (its help: the shop's topic)
        Session.HelpShows(runner, "eBtnHelp", HelpDefine.HelpID.help_159);

        BuyCoins(runner, 1, "100 coins");

        // The store stand-in cancels the payment; the shop shows the game's purchase error.
        Assert.True(runner.RunUntil(() => DialogManager.mInstance.IsExistErrorDialog, 30 * 600));
        string expected = TextDataManager.Change("MSG_ERROR_89").FormatWith((int)InAppPurchaseManager.ERROR_TYPE.E_UNKNOWN);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<BaseDialog>(), dialog => dialog.GetMessage() == expected);
        Assert.Equal(0, (int)ServerUser()["toll_money"]);
    }

    [Fact]
    public void CoinPurchaseThatTheTestPaysIsCreditedByTheServerAndTracked()
    {
        Runner runner = Session.StartAtTop("FC Paid");
        OpenCoinShop(runner);
        int freeBefore = (int)ServerUser()["free_money"];
        int tracked = AdjustAndroid.s_trackedEvents.Count;
        var log = new List<string>();
        Application.LogCallback keep = (text, trace, type) => log.Add(text);
        Application.logMessageReceived += keep;
        GoogleIAB.PayNextPurchaseByTest("coin_500");

        BuyCoins(runner, 2, "500 coins");

        // purchase_money_googleplay credits the pack and its bonus; the game consumes the purchase,
        // reports the billing and shows what was bought.
        BfbCoinBuyDialog bought = null;
        Assert.True(runner.RunUntil(() => (bought = UnityEngine.Object.FindObjectOfType<BfbCoinBuyDialog>()) != null, 30 * 600));
        Assert.Equal("500 coins", bought.e_BfbNumText.text);
        Assert.Equal("50 coins", bought.e_FreeNumText.text);
        Assert.False(InAppPurchaseManager.GetInstance().IsExecute());
        Assert.Equal(InAppPurchaseManager.ERROR_TYPE.E_OK, InAppPurchaseManager.GetInstance().GetError());
        JsonObject user = ServerUser();
        Assert.Equal(500, (int)user["toll_money"]);
        Assert.Equal(freeBefore + 50, (int)user["free_money"]);
        AdjustEvent billing = AdjustAndroid.s_trackedEvents.Skip(tracked).Single();
        Assert.Equal(BelleVoAdjustEvents.BILLING_03.GetLabel(), billing.eventToken);
        Assert.Equal(480.0, billing.revenue);
        Assert.Equal("JPY", billing.currency);
        // The tracking bridge's event shows in the player's log.
        Application.logMessageReceived -= keep;
        Assert.Contains("Adjust: trackEvent " + billing.eventToken, log);
    }

    [Fact]
    public void CoinsBeyondTheMostAClubMayHoldAreNotSoldAndNoPaymentStarts()
    {
        // The club holds so many coins that the 500 coins pack would pass MAX_MONEY.
        string uuid = Session.KnownUser("FC Rich");
        Session.Call("save_user", new JsonObject { ["toll_money"] = 99999600 }, uuid);
        Runner runner = Session.StartAtTop("FC Rich", uuid);
        Assert.True(GameStateManager.mUserData.mValue.toll_money + 500 > GameConstantDataManager.Get("MAX_MONEY").intValue);
        OpenCoinShop(runner);

        BuyCoins(runner, 2, "500 coins");

        Assert.True(runner.RunUntil(() => UnityEngine.Object.FindObjectsOfType<BaseDialog>().Any(dialog => dialog.GetMessage() == TextDataManager.Change("MSG_ERROR_79")), 30 * 60));
        runner.RunFrames(30);
        Assert.False(InAppPurchaseManager.GetInstance().IsExecute());
        Assert.Equal(99999600, (int)ServerUser()["toll_money"]);
    }

    [Fact]
    public void PaidPurchaseTheStoreStillHoldsIsCreditedWhenTheCoinShopOpens()
    {
        Runner runner = Session.StartAtTop("FC Recovered");
        // An earlier payment for the 100 coins pack that the store took and the game never handed
        // on (the app was closed before): its payload came from the server, the store holds it.
        string uuid = PlayerPrefs.GetString("UUID");
        string payload = (string)Session.Call("create_payload", new JsonObject { ["iap_shop_item_id"] = 1 }, uuid)["payload"];
        GoogleIAB.PayNextPurchaseByTest("coin_100");
        GoogleIAB.purchaseProduct("coin_100", payload);

        // Opening the shop recovers it: sent to the server, credited, consumed.
        OpenCoinShop(runner);

        Assert.Equal(100, (int)ServerUser()["toll_money"]);
        Assert.Equal(InAppPurchaseManager.ERROR_TYPE.E_OK, InAppPurchaseManager.GetInstance().GetError());
    }

    [Fact]
    public void PaidPurchaseTheServerHasCreditedIsConsumedWithoutCreditingItAgain()
    {
        Runner runner = Session.StartAtTop("FC Credited");
        // An earlier payment that reached the server (credited) but whose consumption the app
        // never saw: the store still holds it.
        string uuid = PlayerPrefs.GetString("UUID");
        string payload = (string)Session.Call("create_payload", new JsonObject { ["iap_shop_item_id"] = 1 }, uuid)["payload"];
        GooglePurchase paid = null;
        Action<GooglePurchase> keep = purchase => paid = purchase;
        GoogleIABManager.purchaseSucceededEvent += keep;
        GoogleIAB.PayNextPurchaseByTest("coin_100");
        GoogleIAB.purchaseProduct("coin_100", payload);
        Assert.True(runner.RunUntil(() => paid != null, 30));
        GoogleIABManager.purchaseSucceededEvent -= keep;
        Session.Call("purchase_money_googleplay", new JsonObject { ["signature"] = "", ["signed_purchase"] = paid.originalJson }, uuid);

        // The shop's recovery sends it again; the server answers it was already purchased, and the
        // game consumes it all the same.
        OpenCoinShop(runner);

        Assert.Equal(100, (int)ServerUser()["toll_money"]);
        Assert.Equal((int)Network.StatusCode.ALREADY_PURCHASED, InAppPurchaseManager.GetInstance().GetStatusCode());
    }

    /// <summary>
    /// The coin shop opened from the header's coin button, as the player opens it on Top: the
    /// master check, the shop dialog, the store set up and the coin packs listed.
    /// </summary>
    private static void OpenCoinShop(Runner runner)
    {
        runner.Execute("click MenuCommon(Clone)/e_HeaderButton[3]");
        ItemShopDialog shop = null;
        Assert.True(runner.RunUntil(() => (shop = UnityEngine.Object.FindObjectOfType<ItemShopDialog>()) != null && !shop.CheckIAPWait(), 30 * 600));
    }

    /// <summary>The player taps the shop's N-th pack, named pack, and the purchase button of the pack's dialog.</summary>
    private static void BuyCoins(Runner runner, int panel, string pack)
    {
        Assert.Contains("\"" + pack + "\"", runner.Execute("tree eItemPrefab(Clone)[" + panel + "]"));
        runner.Execute("click eItemPrefab(Clone)[" + panel + "]/eButtonItem");
        Assert.True(runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<ItemDialog>() != null, 30 * 10));
        runner.RunFrames(30);
        runner.Execute("click eButtonPurchase");
    }

    [Fact]
    public void TwoCallsRefusedTogetherShowOneErrorAndTheGameGoesOn()
    {
        Runner runner = Session.StartAtTop("FC Forgotten");
        OpenOptions(runner);
        var exceptions = new List<string>();
        Application.LogCallback keep = (text, trace, type) => { if (type == LogType.Exception) exceptions.Add(text); };
        Application.logMessageReceived += keep;
        // The server forgets the session (a restart of it).
        Session.ForgetSessions();

        // Back on Top, its badges and its items are both refused: one error dialog shows them.
        runner.Execute("back");
        Assert.True(runner.RunUntil(() => DialogManager.mInstance.IsExistErrorDialog, 30 * 60));
        runner.RunFrames(90);
        Assert.Empty(exceptions);
        Assert.Contains("MSG_ERROR_" + (int)Network.StatusCode.USER_NOT_FOUND, runner.Execute("tree CanvasError"));

        // Its OK closes it, and the player goes on to the Options.
        runner.Execute("click CanvasError/(Clone)/eButtonOk");
        runner.RunFrames(30);
        OpenOptions(runner);
        Application.logMessageReceived -= keep;
        Assert.Empty(exceptions);
    }

    /// <summary>The Options, from the footer's Others menu and its first entry (plain taps).</summary>
    internal static void OpenOptions(Runner runner)
    {
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click MenuFooter(Clone)/e_EventTriggers[7]"));
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click e_SubMenuPrefabs(Clone)[7]/e_Buttons[1]"));
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.OTHERS), 30 * 60));
    }

    /// <summary>The user's data as the server stand-in keeps it.</summary>
    private static JsonObject ServerUser()
    {
        return (JsonObject)Session.Call("get_user", new JsonObject(), PlayerPrefs.GetString("UUID"))["other_user"];
    }
}
