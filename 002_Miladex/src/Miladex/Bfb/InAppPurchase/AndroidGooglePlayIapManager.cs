/*
 * Puts the Google Play billing plugin (GoogleIAB calls, GoogleIABManager events) behind the shared
 * IapManager interface. A caller first runs InitInAppBillingAndWaitForDone until the plugin
 * reports whether billing is supported. EnableProductEvents and EnableTransactionEvents then
 * subscribe the handlers, and PrepareProducts starts an inventory query. That query moves State
 * from Receiving to Available or FailedToReceive and fills Skus and Purchases. The WaitForProducts
 * coroutines wait for the inventory and replay any unconsumed purchases once as a recovery step,
 * and can then start a purchase. Purchase results are raised as PurchasedEventArgs, and
 * FinishTransaction consumes the product and reports the outcome through consume events.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

using Debug = Miladex.Bfb.Debug;
using System.Collections.Generic;

namespace Miladex.Bfb.InAppPurchase
{
	public class AndroidGooglePlayIapManager : IapManager
	{
		/// <summary>
		/// These flags make each Enable and Disable call idempotent, so the plugin events are never
		/// subscribed twice.
		/// </summary>
		private bool			 _EnabledProductEvents;
		private bool			 _EnabledTransactionEvents;
		private bool			 _EnabledReceiptEvents;

		/// <summary>
		/// Kept in fields so that each handler can unsubscribe itself and its partner; every
		/// FinishTransaction call replaces both.
		/// </summary>
		private System.Action<GooglePurchase> ConsumeSucceededCallback;
		private System.Action<string> ConsumeFailedCallback;

		protected string _ProductPrefix = null;
		protected IEnumerable<string> ProductIDs = null;
		protected bool BillingSupportConfirmed = false;
		protected bool BillingSupported = false;
		/// <summary>
		/// Null means no query has been made, Receiving means a queryInventory call is in flight,
		/// and the other two record how the last query ended.
		/// </summary>
		protected enum InventoryState { Null, Receiving, Available, FailedToReceive };
		protected InventoryState State = InventoryState.Null;
		/// <summary>
		/// Both lists are filled only by OnDidQueryInventorySucceeded and are null before that,
		/// after a failed query, and after DisableProductEvents; PrepareProducts also nulls
		/// Purchases while a query runs.
		/// </summary>
		protected List<GoogleSkuInfo> Skus = null;
		protected List<GooglePurchase> Purchases = null;
	
		public enum RecoveryState
		{
			NONE,	// 復旧なし。
			RUNNING,// 復旧作業中。
			DONE,	// 復旧付与が発生。
			NOTHING,// 復旧対象なし。
			ERROR	// エラー発生。
		}
		/// <summary>
		/// InitRecovery sets RUNNING, WaitForProductsAndRequestPaymentInternal turns RUNNING into
		/// NOTHING, DONE or ERROR, and FinishRecovery resets it to NONE.
		/// </summary>
		private RecoveryState m_recoveryState = RecoveryState.NONE;

		///// Constructor.

		internal AndroidGooglePlayIapManager()
		{
		    using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		    using (AndroidJavaObject activity = up.GetStatic<AndroidJavaObject>("currentActivity"))
		    using (AndroidJavaObject application = activity.Call<AndroidJavaObject>("getApplicationInfo"))
			{
		        // For example, packageName "com.example.game" gives the prefix
		        // "com.example.game.".
		        _ProductPrefix = application.Get<string>("packageName") + ".";
		    }
		}

		/// <summary>
		///     復旧作業を開始することを通知する。
		/// </summary>
		public void InitRecovery()
		{
			m_recoveryState = RecoveryState.RUNNING;
		}

		/// <summary>
		///     復旧作業終了を通知する。
		/// </summary>
		public void FinishRecovery()
		{
			m_recoveryState = RecoveryState.NONE;
		}

		/// <summary>
		///     復旧作業の状態を取得する。
		/// </summary>
		/// <returns></returns>
		public RecoveryState GetRecoveryState()
		{
			return m_recoveryState;
		}

		#region Billing Initialization

		public static IEnumerator InitInAppBillingAndWaitForDone(string publicKey)
		{
			// Assumes the shared instance is this Android manager; any other IapManager type makes
			// this cast throw InvalidCastException.
			AndroidGooglePlayIapManager androidIapManager = (AndroidGooglePlayIapManager)IapManager.Instance;
			return androidIapManager.InitInAppBillingAndWaitForDoneInternal(publicKey);
		}

		internal virtual IEnumerator InitInAppBillingAndWaitForDoneInternal(string publicKey)
		{
			// Both flags are cleared so that the loop below waits for a fresh answer from this
			// init call.
			GoogleIAB.init(publicKey);
			BillingSupportConfirmed = false;
			BillingSupported = false;
			GoogleIABManager.billingSupportedEvent			+= OnDidReceiveBillingSupported;
			GoogleIABManager.billingNotSupportedEvent		+= OnDidReceiveBillingNotSupported;
			// Polls once per frame and has no timeout, so the coroutine ends only when one of the
			// two billing events fires.
			while (BillingSupportConfirmed == false) {
                yield return null;
			}
			// Unsubscribed once an answer arrives, so later billing events do not change the
			// flags.
			GoogleIABManager.billingSupportedEvent			-= OnDidReceiveBillingSupported;
			GoogleIABManager.billingNotSupportedEvent		-= OnDidReceiveBillingNotSupported;
		}

        protected void OnDidReceiveBillingSupported()
		{
			BillingSupportConfirmed = true;
			BillingSupported = true;
		}

		protected void OnDidReceiveBillingNotSupported(string error)
		{
			Debug.Log("OnDidReceiveBillingNotSupported: " + error);
			BillingSupportConfirmed = true;
			BillingSupported = false;
		}
		
		#endregion

		#region Product Events

		public override string ProductPrefix
		{
		    get { return _ProductPrefix; }
		}

		public override bool EnabledProductEvents
		{
		    get { return _EnabledProductEvents; }
		}
		
		public override void EnableProductEvents()
		{
			Debug.Log("EnableProductEvents: _EnabledProductEvents = " + _EnabledProductEvents);
			// Clears any cached inventory so that stale SKUs or purchases are never served after
			// re-enabling.
			if (_EnabledProductEvents == false) {
				State = InventoryState.Null;
				Skus = null;
				Purchases = null;
				ProductIDs = null;
				GoogleIABManager.queryInventorySucceededEvent		+= OnDidQueryInventorySucceeded;
				GoogleIABManager.queryInventoryFailedEvent			+= OnDidQueryInventoryFailed;
				_EnabledProductEvents = true;
			}
		}
		
		public override void DisableProductEvents()
		{
			Debug.Log("DisableProductEvents: _EnabledProductEvents = " + _EnabledProductEvents);
			if (_EnabledProductEvents) {
				GoogleIABManager.queryInventorySucceededEvent		-= OnDidQueryInventorySucceeded;
				GoogleIABManager.queryInventoryFailedEvent			-= OnDidQueryInventoryFailed;

				State = InventoryState.Null;
				Skus = null;
				Purchases = null;
				ProductIDs = null;

				_EnabledProductEvents = false;
			}
		}

		#endregion
		
		#region Transaction Events

		public override bool EnabledTransactionEvents
		{
		    get { return _EnabledTransactionEvents; }
		}

		public override void EnableTransactionEvents()
		{
			Debug.Log("EnableTransactionEvents: _EnabledTransactionEvents = " + _EnabledTransactionEvents);
			if (_EnabledTransactionEvents == false) {
				GoogleIABManager.purchaseSucceededEvent			+= OnDidPurchaseSucceeded;
				GoogleIABManager.purchaseFailedEvent			+= OnDidPurchaseFailed;
				// Avoids a second queryInventory while one is in flight; when ProductIDs is still
				// null, PrepareProducts does nothing.
				if (State != InventoryState.Receiving) {
					PrepareProducts(ProductIDs);
				}
				_EnabledTransactionEvents = true;
			}
		}
		
		public override void DisableTransactionEvents()
		{
			Debug.Log("DisableTransactionEvents: _EnabledTransactionEvents = " + _EnabledTransactionEvents);
			if (_EnabledTransactionEvents) {
				GoogleIABManager.purchaseSucceededEvent			-= OnDidPurchaseSucceeded;
				GoogleIABManager.purchaseFailedEvent			-= OnDidPurchaseFailed;
				_EnabledTransactionEvents = false;
			}
		}
		
		#endregion

		#region Products

		public override bool CanMakePayments()
		{
			// Stays false until the billing-supported event has fired.
			return BillingSupported;
		}

		// product inventory
		public override void PrepareProducts(IEnumerable<string> productIDs)
		{
			Debug.Log("PrepareProducts: ");
            // The IDs are kept so that later retries and re-queries can reuse them; a null list is
            // stored but starts no query.
            ProductIDs = productIDs;
			if (ProductIDs != null) {
				Debug.Log("PrepareProducts: productIDs = " + productIDs);
				// Purchases is cleared so that code waiting on State never reads the previous
				// inventory while the new query runs.
				State = InventoryState.Receiving;
				Purchases = null;
				GoogleIAB.queryInventory(ProductIDs.ToArray());
			}
		}

        public override IEnumerator WaitForProducts(IapErrorCallback onError)
		{
			Debug.Log("WaitForProducts:");
			// A null productID means the internal coroutine runs the inventory and recovery steps
			// but never starts a purchase.
			return WaitForProductsAndRequestPaymentInternal(null, 1, null, null, onError);
		}
		
		public override IEnumerator WaitForProductsAndRequestPayment(string productID, int quantity,
			string applicationUsername, byte[] requestData, IapErrorCallback onError)
		{
			Debug.Log("WaitForProductsAndRequestPayment:");
			return WaitForProductsAndRequestPaymentInternal(productID, quantity,
				applicationUsername, requestData, onError);
		}
		
		/// <summary>
		/// Linear search that returns the first SKU whose productId matches, or an empty string
		/// when no inventory is loaded or nothing matches.
		/// </summary>
		public string GetSkuPrice(string productId) {
			var price = string.Empty;
			if (Skus != null)
			{
				for(int i = 0; i < Skus.Count; i++)
				{
					if(Skus[i].productId.Equals(productId))
					{
						price = Skus[i].price;
						
						Debug.Log("#########################");
						Debug.Log("Skus[" + i + "]");
						Debug.Log("title = " + Skus[i].title);
						Debug.Log("price = " + Skus[i].price);
						Debug.Log("type = " + Skus[i].type);
						Debug.Log("description = " + Skus[i].description);
						Debug.Log("productId = " + Skus[i].productId);
						Debug.Log("priceCurrencyCode = " + Skus[i].priceCurrencyCode);
						Debug.Log("priceAmountMicros = " + Skus[i].priceAmountMicros);
						Debug.Log("#########################");
						break;
					}
				}
			}
			
			return price;
		}

		protected virtual IEnumerator WaitForProductsAndRequestPaymentInternal(string productID, int quantity, string applicationUsername, byte[] requestData, IapErrorCallback onError)
		{
			Debug.Log("WaitForProductsAndRequestPaymentInternal:");
			// The quantity check and the purchase itself are applied only when a product ID was
			// given.
			bool isPaymentReq = (productID == null) ? false : true;
			bool hasUnconsumedProducts = false;

			IapError recoveryErr = IapError.None;
			// At most two passes run: pass 0 waits for the inventory and replays leftover
			// purchases, and pass 1 only checks the re-queried inventory and never replays.
			for (int i = 0; i < 2; i++)
			{
				if (CanMakePayments() == false)
				{
					Debug.Log("WaitForProductsAndRequestPaymentInternal: CanMakePayments() = false");
					// The outcome is still reported to onError as Unknown, because any recovery
					// error leads to Unknown below.
					recoveryErr = IapError.ClientInvalid;
					break;
				}
				if (State == InventoryState.FailedToReceive)
				{
					Debug.Log("WaitForProductsAndRequestPaymentInternal: State = " + State);
					// Retries a query that failed earlier before waiting, using the stored product
					// IDs.
					PrepareProducts(ProductIDs);
				}
				while (State == InventoryState.Receiving)
				{
					Debug.Log("WaitForProductsAndRequestPaymentInternal: State = " + State);
					yield return null;
				}
				// A failed query ends the loop; since State is then not Available, the result is
				// Unknown.
				if (State == InventoryState.FailedToReceive) break;
				Debug.Log(string.Format("WaitForProductsAndRequestPaymentInternal: Purchases.Count = {0}, Purchases = {1}",
					Purchases.Count, Purchases));
				// 既存の課金報酬がなかった場合は、復旧はなかったものとする。
				if(i == 0 && Purchases.Count == 0){
					if(m_recoveryState == RecoveryState.RUNNING){
						m_recoveryState = RecoveryState.NOTHING;
					}
				}

				// Purchased and Refunded entries still have to be consumed; Canceled entries do
				// not count.
				hasUnconsumedProducts = Purchases.Any(p => (p.purchaseState == GooglePurchase.GooglePurchaseState.Purchased
					|| p.purchaseState == GooglePurchase.GooglePurchaseState.Refunded));
				
				// Example: if pass 1 still finds a Purchased entry, the loop ends with
				// hasUnconsumedProducts true, and the caller gets Unknown without a purchase being
				// started.
				if (i > 0 || hasUnconsumedProducts == false)
				{
					Debug.Log("WaitForProductsAndRequestPaymentInternal: recovery skipped");
					break;
				}
				Debug.Log("WaitForProductsAndRequestPaymentInternal: recovery started");
				// Iterates over a copy, because the replay removes and adds entries in Purchases
				// and FinishTransaction removes them, which would break enumeration of the live
				// list.
				foreach (GooglePurchase p in Purchases.ToArray()) {
					Debug.Log("WaitForProductsAndRequestPaymentInternal: remaining purchase = " + p);
					// Invalid serves as a "no answer yet" marker; the wait below lasts until a
					// purchase handler or the refund path calls errCallback with any other value.
					IapError finalErr = IapError.Invalid;
					IapErrorCallback errCallback = delegate(IapError userSuppliedErr) {
						finalErr = userSuppliedErr;
						return;
					};
					OnDidPurchaseSucceededWithErrorCallback(p, errCallback);
					while (finalErr == IapError.Invalid)
					{
						yield return null;
					}
					// None and PaymentCancelled let recovery go on with the next purchase; any
					// other error stops it and is kept as recoveryErr.
					if (finalErr != IapError.None && finalErr != IapError.PaymentCancelled) {
						recoveryErr = finalErr;
						break;
					}
				}
				Debug.Log("WaitForProductsAndRequestPaymentInternal: recovery done");
				// Re-queries so that pass 1 sees the inventory as it is after the replayed
				// purchases were consumed.
				PrepareProducts(ProductIDs);	// update inventory state after recovery
			}

			IapError error = IapError.None;
			// Checks in order. Example: with the inventory Available, nothing left over and
			// quantity 2, the result is PaymentInvalid and no purchase starts.
			if (State != InventoryState.Available || hasUnconsumedProducts || recoveryErr != IapError.None) {
				error = IapError.Unknown;
			} else if (quantity != 1) {
				error = IapError.PaymentInvalid;
			} else if (isPaymentReq)
			{
				string developerPayload = StringFromBytes(requestData);
				Debug.Log(string.Format("WaitForProductsAndRequestPaymentInternal: GoogleIAB.purchaseProduct({0}, {1})",
					productID, developerPayload));
				// The outcome arrives later through purchaseSucceededEvent or purchaseFailedEvent,
				// which are handled only while transaction events are enabled.
				GoogleIAB.purchaseProduct(productID, developerPayload);
				error = IapError.None;
			}

			if (error != IapError.None)
			{
				Debug.Log("WaitForProductsAndRequestPaymentInternal: error = " + error);
				if (onError != null) {
					onError(error);
				}
			}

			// Settles the recovery state only when recovery was marked as running and was not
			// already set to NOTHING above.
			if(m_recoveryState == RecoveryState.RUNNING){
				m_recoveryState = recoveryErr == IapError.None ? RecoveryState.DONE : RecoveryState.ERROR;
			}
		}
		
		/// <summary>
		/// Waits for the inventory query only; pending purchases are left as they are.
		/// </summary>
		public IEnumerator WaitForProductsWithoutRecovery(IapErrorCallback onError)
		{
			// With State Null the loop does not wait at all, and onError gets Unknown because no
			// query has completed.
			while (State == InventoryState.Receiving)
			{
				yield return null;
			}
			if (State != InventoryState.Available && onError != null)
			{
				onError(IapError.Unknown);
			}
		}

		protected virtual void OnDidQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			Debug.Log(string.Format("OnDidQueryInventorySucceeded. total purchases: {0}, total skus: {1}",
				                purchases.Count, skus.Count));
			Skus = skus;
			// Copied with ToList so that the later RemoveAll, Add and RemoveAt calls change only
			// this list; Skus keeps the plugin's list as it is.
			Purchases = purchases.ToList();
			State = InventoryState.Available;

			int i = 0;
			foreach (GoogleSkuInfo p in skus) {
				Debug.Log(string.Format("OnDidQueryInventorySucceeded: product[{0}] = {1}", i++, p.productId));
			}
		}

		protected virtual void OnDidQueryInventoryFailed(string error)
		{
 			Debug.Log("OnDidQueryInventoryFailed: " + error);
			Skus = null;
			Purchases = null;
			State = InventoryState.FailedToReceive;
		}

		#endregion

		#region Transactions

		protected virtual void OnDidPurchaseSucceeded(GooglePurchase purchase)
		{
			// Purchases raised directly by the plugin have no waiting coroutine, so DoNothing is
			// given as their final error callback.
			OnDidPurchaseSucceededWithErrorCallback(purchase, DoNothing);
		}

		protected virtual void OnDidPurchaseSucceededWithErrorCallback(GooglePurchase purchase, IapErrorCallback errCallback)
		{
			Debug.Log("OnDidPurchaseSucceeded: purchase = " + purchase);

			System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			// purchaseTime holds milliseconds since the Unix epoch; for example, 86,400,000 gives
			// one day after the epoch in UTC.
			var purchaseDate = epochStart.AddMilliseconds(purchase.purchaseTime);

			byte[] developerPayload = BytesFromString(purchase.developerPayload);
			byte[] signature = BytesFromString(purchase.signature);

			Debug.Log("OnDidPurchaseSucceeded: Purchases.Count = " + Purchases.Count);
			// Requires Purchases to be filled by a successful inventory query, and keeps at most
			// one cached entry per productId by replacing the older one.
			Purchases.RemoveAll(p => p.productId == purchase.productId);
			Purchases.Add(purchase);
			Debug.Log("OnDidPurchaseSucceeded: updated Purchases.Count = " + Purchases.Count);

			// The Google signature goes into TransactionReceipt and the developer payload into
			// RequestData; Quantity is always 1.
			PurchasedEventArgs args = new PurchasedEventArgs {
					BundleID		= purchase.packageName,
					TransactionID	= purchase.orderId,
					PurchasedDate	= new System.DateTimeOffset(purchaseDate),
					ProductID		= purchase.productId,
					Quantity		= 1,
					ApplicationUsername	= null,
					RequestData		= developerPayload,
					TransactionReceipt	= signature,
					PurchaseToken	= purchase.purchaseToken,
					SignedPurchaseJson	= purchase.originalJson,
					
					// Extra information and finish the transaction
					FinalErrorCallback	= errCallback,
			};
						
			// Purchased goes to the OnPurchased listeners, which must finally call
			// FinalErrorCallback. Refunded is consumed at once, and any other state goes down the
			// failure path.
			switch (purchase.purchaseState)
			{
				case GooglePurchase.GooglePurchaseState.Purchased:
					OnPurchased(args);
					break;
				case GooglePurchase.GooglePurchaseState.Refunded:
					TransactionFinishedCallback refundedFinishedCallback = delegate(string transactionID, IapError error) {
						errCallback(error);
						return;
					};
					// A synchronous error from FinishTransaction is passed on here; otherwise the
					// consume event calls errCallback later.
					IapError refundedError = FinishTransaction(args.TransactionID, refundedFinishedCallback);
					if (refundedError != IapError.None) {
						errCallback(refundedError);
					}
					break;
				default:
					string error = "Purchase canceled by the user";
					OnDidPurchaseFailedWithErrorCallback (error, errCallback);
					break;
			}
		}

		protected virtual void OnDidPurchaseFailed(string error, int response)
		{
			OnDidPurchaseFailedWithErrorCallback(error, DoNothing);
		}

		protected virtual void OnDidPurchaseFailedWithErrorCallback(string error, IapErrorCallback errCallback)
		{
			Debug.Log("OnDidPurchaseFailed: error = " + error);
			PurchaseFailedEventArgs args = new PurchaseFailedEventArgs {
					Error			= error,
					FinalErrorCallback	= errCallback,
			};
			// Listeners of OnPurchaseFailed receive errCallback in FinalErrorCallback, so a
			// recovery coroutine waiting on it stays blocked until they call it.
			OnPurchaseFailed(args);
		}

		public override IapError FinishTransaction(string transactionID, TransactionFinishedCallback onFinished)
		{
			Debug.Log(string.Format("FinishTransaction: transactionID = {0}, Purchases = {1}", transactionID, Purchases));
			IapError err = IapError.None;
			string orderID = transactionID;
			// Any consume failure ends this transaction with PaymentInvalid, whichever order it
			// belongs to.
			ConsumeFailedCallback	= delegate(string errorMsg) {
				GoogleIABManager.consumePurchaseSucceededEvent			-= ConsumeSucceededCallback;
				GoogleIABManager.consumePurchaseFailedEvent				-= ConsumeFailedCallback;
				ConsumeSucceededCallback	= null;
				ConsumeFailedCallback	= null;

				IapError finishError = IapError.PaymentInvalid;
				if (onFinished != null)
				{
					onFinished(orderID, finishError);
				}
				return;	
			};
			ConsumeSucceededCallback	= delegate(GooglePurchase purchase) {
				// Consume successes for other orders are ignored, and the handlers stay subscribed
				// until the matching order arrives.
				if (purchase.orderId == orderID)
 				{
					GoogleIABManager.consumePurchaseSucceededEvent			-= ConsumeSucceededCallback;
					GoogleIABManager.consumePurchaseFailedEvent				-= ConsumeFailedCallback;
					ConsumeSucceededCallback	= null;
					ConsumeFailedCallback	= null;

					IapError finishError;
					// Purchased maps to None, Refunded to PaymentRefunded and any other state to
					// PaymentCancelled.
					switch (purchase.purchaseState)
					{
						case GooglePurchase.GooglePurchaseState.Purchased:
							finishError = IapError.None;
							break;
						case GooglePurchase.GooglePurchaseState.Refunded:
							finishError = IapError.PaymentRefunded;
							break;
						default:
							finishError = IapError.PaymentCancelled;
							break;
					}

					// transaction can finished when consumed
					Debug.Log(string.Format("onConsumeSucceeded: finished {0} purchase {1}", purchase.purchaseState, purchase));
					if (onFinished != null)
					{
						onFinished(orderID, finishError);
					}
					return;
 				}
				return;
			};
			
			// The handlers are subscribed before consumeProduct is called, so that they are in
			// place when its result event arrives.
			GoogleIABManager.consumePurchaseSucceededEvent			+= ConsumeSucceededCallback;
			GoogleIABManager.consumePurchaseFailedEvent				+= ConsumeFailedCallback;

			int index = Purchases.FindIndex(p => p.orderId == orderID);
			bool hasTransaction = index >= 0;
			if (hasTransaction) {
				GooglePurchase purchase = Purchases[index];
				// The entry is removed from the cache before consumption is confirmed, so it is
				// not found again by a later call.
				Purchases.RemoveAt(index);
				switch (purchase.purchaseState)
				{
					case GooglePurchase.GooglePurchaseState.Purchased:
					case GooglePurchase.GooglePurchaseState.Refunded:
						err = IapError.None;
						// Consumption is requested by product ID, while matching the result is
						// done by order ID in the success handler.
						GoogleIAB.consumeProduct(purchase.productId);
						break;
					case GooglePurchase.GooglePurchaseState.Canceled:
						err = IapError.PaymentCancelled;
						break;
					default:
						err = IapError.PaymentInvalid;
						break;
				}
			} else {
				// When the order ID is not cached, nothing is consumed, and the handlers
				// registered above are still subscribed.
				err = IapError.TransactionNotFound;
			}
			return err;
	   }
		#endregion
		
		public override IapError RequestReceipt(string transactionID, ReceiptRefreshedCallback onRefreshed)
		{
			Debug.Log("RequestReceipt: transactionID = " + transactionID);
			// returns nothing, if you need an actual receipt, send the
			// signed response data with the purchase verify server-side.
			// see: http://developer.android.com/guide/market/billing/billing_integrate.html#billing-verify
			bool receiptRefreshed = false;
			byte[] receiptData = null;
			// onRefreshed is called synchronously and must not be null.
			onRefreshed(transactionID, receiptRefreshed, receiptData, IapError.None);
			return IapError.None;
		}
		
		public bool IsInventoryStateEnd()
		{
			bool	ret = false;
			// Returns true once a query has ended either way, and false for Null and Receiving.
			if( State == InventoryState.Available ) {
				ret = true;
			}
			else if( State == InventoryState.FailedToReceive ) {
				ret = true;
			}
			return ret;
		}
	}
}
