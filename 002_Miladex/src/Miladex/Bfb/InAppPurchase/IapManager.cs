/*
 * Defines a store-independent purchase front whose store subclasses implement product loading,
 * payment requests, transaction finishing and receipt requests. A purchase's outcome comes back as
 * an event rather than a return value: subclasses raise Purchased and PurchaseFailed through
 * OnPurchased and OnPurchaseFailed. Each event argument carries the transaction ID and a callback
 * for the final result. Loading products and requesting payment are enumerators that a caller
 * steps through, and they report failures to an IapErrorCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Miladex.Bfb.InAppPurchase
{
	/// <summary>
	/// Store-independent in-app purchase front. Instance is the store of this platform (Google Play
	/// on Android); the store answers through the Purchased/PurchaseFailed/PurchaseDeferred events.
	/// </summary>
	public abstract class IapManager
	{
		public enum IapError
		{
			None = 0,
			/// <summary>
			/// An alias of None, so both names compare equal and ToString of the value 0 may give
			/// either name.
			/// </summary>
			Success = None,
			Invalid,
			Unknown,
			ClientInvalid,
			PaymentCancelled,
			PaymentInvalid,
			PaymentNotAllowed,
			PaymentRefunded,
			StoreProductNotAvailable,
			TransactionNotFound,
			UserCanceled,
			Suspended,
			Fallback,
		}

		public delegate void IapErrorCallback(IapError error);

		public delegate void TransactionFinishedCallback(string transactionID, IapError error);

		public delegate void ReceiptRefreshedCallback(string transactionID, bool receiptRefreshed, byte[] receipt, IapError error);

		/// <summary>
		/// The callback of a purchase that nobody waits for (not in recovery).
		/// </summary>
		public static readonly IapErrorCallback DoNothing = delegate(IapError error) { };

		public class PaymentTransactionEventArgs : EventArgs
		{
			public string TransactionID;
			/// <summary>
			/// Lets the event's handler pass the transaction's final result back to whoever started
			/// it; DoNothing fills it when nobody waits.
			/// </summary>
			public IapErrorCallback FinalErrorCallback;
		}

		public class PurchasedEventArgs : PaymentTransactionEventArgs
		{
			public string BundleID;
			public DateTimeOffset PurchasedDate;
			public string ProductID;
			public int Quantity;
			public string ApplicationUsername;
			/// <summary>
			/// Byte arrays here pair with BytesFromString and StringFromBytes below, which convert
			/// through UTF-8.
			/// </summary>
			public byte[] RequestData;
			public byte[] TransactionReceipt;
			public string PurchaseToken;
			public string SignedPurchaseJson;
		}

		public class PurchaseFailedEventArgs : PaymentTransactionEventArgs
		{
			public string Error;
		}

		public class PurchaseDeferredEventArgs : PaymentTransactionEventArgs
		{
		}

		public event EventHandler<PurchasedEventArgs> Purchased;
		public event EventHandler<PurchaseFailedEventArgs> PurchaseFailed;
		public event EventHandler<PurchaseDeferredEventArgs> PurchaseDeferred;

		private static IapManager s_instance;

		public static IapManager Instance
		{
			get
			{
				// Created on first access and kept from then on; this base type always builds the
				// Google Play manager, whatever the platform.
				if (s_instance == null)
				{
					s_instance = new AndroidGooglePlayIapManager();
				}
				return s_instance;
			}
		}

		public abstract string ProductPrefix { get; }
		public abstract bool EnabledProductEvents { get; }
		public abstract void EnableProductEvents();
		public abstract void DisableProductEvents();
		public abstract bool EnabledTransactionEvents { get; }
		public abstract void EnableTransactionEvents();
		public abstract void DisableTransactionEvents();
		public abstract bool CanMakePayments();
		public abstract void PrepareProducts(IEnumerable<string> productIDs);
		/// <summary>
		/// Both waiting methods return an enumerator that does its work only as it is advanced, and
		/// send errors to onError instead of throwing.
		/// </summary>
		public abstract IEnumerator WaitForProducts(IapErrorCallback onError);
		public abstract IEnumerator WaitForProductsAndRequestPayment(string productID, int quantity, string applicationUsername, byte[] requestData, IapErrorCallback onError);
		/// <summary>
		/// Both return an IapError directly and also take a callback for the later result.
		/// </summary>
		public abstract IapError FinishTransaction(string transactionID, TransactionFinishedCallback onFinished);
		public abstract IapError RequestReceipt(string transactionID, ReceiptRefreshedCallback onRefreshed);

		protected void OnPurchased(PurchasedEventArgs args)
		{
			// The event is null when no handler is subscribed, and invoking it unchecked would
			// throw NullReferenceException.
			if (Purchased != null)
			{
				Purchased(this, args);
			}
		}

		protected void OnPurchaseFailed(PurchaseFailedEventArgs args)
		{
			if (PurchaseFailed != null)
			{
				PurchaseFailed(this, args);
			}
		}

		/// <summary>
		/// Null passes through as null in both directions, so an absent receipt or username stays
		/// absent instead of becoming empty.
		/// </summary>
		public static byte[] BytesFromString(string str)
		{
			return (str == null) ? null : Encoding.UTF8.GetBytes(str);
		}

		public static string StringFromBytes(byte[] bytes)
		{
			return (bytes == null) ? null : Encoding.UTF8.GetString(bytes);
		}
	}
}
