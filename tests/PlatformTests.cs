using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.adjust.sdk;
using Miladex.Bfb.InAppPurchase;
using MsgPack;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The platform layer: MsgPack packing, the store through the game's Google Play IAP manager on
/// the billing stand-in, and tracking events through TrackingManager.
/// </summary>
public class PlatformTests
{
    [Fact]
    public void BoxingPackerReadsBackWhatItPacked()
    {
        var packer = new BoxingPacker();
        var map = new Dictionary<object, object>
        {
            { 1, new object[] { -3, 300, -40000, 5000000000L, 1.5f, 2.25, true, null } },
            { false, new KeyValuePair<int, uint>[] { new KeyValuePair<int, uint>(7, 70000u) } },
        };

        var back = (IDictionary<object, object>)packer.Unpack(packer.Pack(map));

        var array = (object[])back[1];
        Assert.Equal(new object[] { -3, 300u, -40000, 5000000000UL, 1.5f, 2.25, true, null }, array);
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
    public void StoreRefusesAPurchaseAsUnpaid()
    {
        var store = StartStore(out Runner runner, out Host host);
        IapManager.PurchaseFailedEventArgs failed = null;
        IapManager.PurchasedEventArgs purchased = null;
        store.PurchaseFailed += (sender, e) => failed = e;
        store.Purchased += (sender, e) => purchased = e;
        store.EnableTransactionEvents();

        host.StartCoroutine(store.WaitForProductsAndRequestPayment("coin_100", 1, null, IapManager.BytesFromString("payload"), error => { }));

        Assert.True(runner.RunUntil(() => failed != null, 30));
        Assert.Null(purchased);
        store.DisableTransactionEvents();
    }

    [Fact]
    public void PurchaseThatTheTestPaysIsHandedOnAndConsumed()
    {
        var store = StartStore(out Runner runner, out Host host);
        IapManager.PurchasedEventArgs purchased = null;
        store.Purchased += (sender, e) => purchased = e;
        store.EnableTransactionEvents();
        GoogleIAB.PayNextPurchaseByTest("coin_100");

        host.StartCoroutine(store.WaitForProductsAndRequestPayment("coin_100", 1, null, IapManager.BytesFromString("payload"), error => { }));

        Assert.True(runner.RunUntil(() => purchased != null, 30));
        Assert.Equal("coin_100", purchased.ProductID);
        Assert.Equal("payload", IapManager.StringFromBytes(purchased.RequestData));
        Assert.Contains("\"productId\":\"coin_100\"", purchased.SignedPurchaseJson);

        IapManager.IapError finished = IapManager.IapError.Invalid;
        Assert.Equal(IapManager.IapError.None, store.FinishTransaction(purchased.TransactionID, (id, error) => finished = error));
        Assert.True(runner.RunUntil(() => finished != IapManager.IapError.Invalid, 30));
        Assert.Equal(IapManager.IapError.None, finished);
        store.DisableTransactionEvents();
    }

    [Fact]
    public void BillingEventGoesThroughTrackingManagerToTheTrackingService()
    {
        new Runner(Directory.CreateTempSubdirectory("tracking").FullName);
        TrackingServices.TrackingManager.sInstance.Init();
        int before = AdjustAndroid.s_trackedEvents.Count;

        TrackingServices.TrackingManager.sInstance.TrackEventBilling(480, 3);

        AdjustEvent sent = AdjustAndroid.s_trackedEvents.Skip(before).Single();
        Assert.Equal(BelleVoAdjustEvents.BILLING_03.GetLabel(), sent.eventToken);
        Assert.Equal(480.0, sent.revenue);
        Assert.Equal("JPY", sent.currency);
    }

    /// <summary>
    /// Billing set up and the inventory of one product received, as InAppPurchaseManager does it.
    /// </summary>
    private static AndroidGooglePlayIapManager StartStore(out Runner runner, out Host host)
    {
        runner = new Runner(Directory.CreateTempSubdirectory("store").FullName);
        host = new GameObject("host").AddComponent<Host>();
        var store = (AndroidGooglePlayIapManager)IapManager.Instance;
        host.StartCoroutine(AndroidGooglePlayIapManager.InitInAppBillingAndWaitForDone("key"));
        Assert.True(runner.RunUntil(store.CanMakePayments, 30));
        store.EnableProductEvents();
        store.PrepareProducts(new[] { "coin_100" });
        Assert.True(runner.RunUntil(store.IsInventoryStateEnd, 30));
        return store;
    }

    public class Host : MonoBehaviour
    {
    }
}
