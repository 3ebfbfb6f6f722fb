/*
 * Translates native-style NSError values into IapManager.IapError, and defines the StoreKit-shaped
 * product, payment and transaction structs. SKError and BFBStoreKitError are named error
 * identifiers, each built from a domain symbol and a code symbol, and ToIapError compares an
 * NSError against them in turn. The structs carry plain fields and format them with ToString for
 * logging.
 */
using System;

namespace Miladex.Bfb.InAppPurchase
{
    // Error

    internal static class BFBStoreKitExtensions
    {
        /// <summary>
        /// Checks the identifiers in a fixed order and returns the first match, so None is checked
        /// before the others; an error that matches nothing maps to Unknown.
        /// </summary>
        internal static IapManager.IapError ToIapError(this NSError nsError)
        {
            if (nsError.Matches(BFBStoreKitError.None))
            {
                return IapManager.IapError.None;
            }
            if (nsError.Matches(SKError.Unknown))
            {
                return IapManager.IapError.Unknown;
            }
            if (nsError.Matches(SKError.ClientInvalid))
            {
                return IapManager.IapError.ClientInvalid;
            }
            if (nsError.Matches(SKError.PaymentCancelled))
            {
                return IapManager.IapError.PaymentCancelled;
            }
            if (nsError.Matches(SKError.PaymentInvalid))
            {
                return IapManager.IapError.PaymentInvalid;
            }
            if (nsError.Matches(SKError.PaymentNotAllowed))
            {
                return IapManager.IapError.PaymentNotAllowed;
            }
            if (nsError.Matches(SKError.StoreProductNotAvailable))
            {
                return IapManager.IapError.StoreProductNotAvailable;
            }
            if (nsError.Matches(BFBStoreKitError.TransactionNotFound))
            {
                return IapManager.IapError.TransactionNotFound;
            }
            return IapManager.IapError.Unknown;
        }
    }

    public class BFBStoreKitError : NSErrorIdentifier
    {
        /// <summary>
        /// The constructor is protected, so besides the static instances below only subclasses can
        /// create identifiers.
        /// </summary>
        protected BFBStoreKitError(string codeSymbol) : base("BFBStoreKitErrorDomain", codeSymbol)
        {
        }

        public static readonly BFBStoreKitError None = new BFBStoreKitError("BFBStoreKitErrorNone");

        public static readonly BFBStoreKitError TransactionNotFound = new BFBStoreKitError("BFBStoreKitErrorTransactionNotFound");
    }

    public class SKError : NSErrorIdentifier
    {
        /// <summary>
        /// All SKError instances share the "SKErrorDomain" domain symbol and differ only in their
        /// code symbol.
        /// </summary>
        protected SKError(string codeSymbol) : base("SKErrorDomain", codeSymbol)
        {
        }

        public static readonly SKError Unknown = new SKError("SKErrorUnknown");

        public static readonly SKError ClientInvalid = new SKError("SKErrorClientInvalid");

        public static readonly SKError PaymentCancelled = new SKError("SKErrorPaymentCancelled");

        public static readonly SKError PaymentInvalid = new SKError("SKErrorPaymentInvalid");

        public static readonly SKError PaymentNotAllowed = new SKError("SKErrorPaymentNotAllowed");

        public static readonly SKError StoreProductNotAvailable = new SKError("SKErrorStoreProductNotAvailable");
    }

    // Product

    public struct BFBStoreKitProduct
    {
        public string ProductID;

        public string Title;

        public string Description;

        public int Price;

        public string FormattedPrice;

        public string CurrencySymbol;

        public string CurrencyCode;

        public string CountryCode;

        public bool Downloadable;

        public override string ToString()
        {
            return string.Format(
                "{{productID = {0}, title = {1}, desc = {2}, price = {3}, formattedPrice = {4}, currencySymbol = {5}, currency = {6}, country = {7}, downloadable = {8}}}", 
                ProductID, Title, Description, Price, FormattedPrice, CurrencySymbol, CurrencyCode, CountryCode, Downloadable);
        }
    }

    // Payment

    public struct BFBStoreKitPayment
    {
        public string ProductID;

        public int Quantity;

        public string ApplicationUsername;

        public string RequestData;

        public override string ToString()
        {
            return string.Format("{{productID = {0}, qty = {1}, appUsername = {2}, requestData = {3}}}", ProductID, Quantity, ApplicationUsername, RequestData);
        }
    }

    // Transaction

    public struct BFBStoreKitTransaction
    {
        /// <summary>
        /// A default struct has 0 ticks, which is a valid value and not caught below.
        /// </summary>
        public long TransactionDateTicks;   // ticks which can be converted to a DateTime struct where DateTimeKind = Utc

        public NSError Error;
        
        public BFBStoreKitPayment Payment;
        
        public string TransactionID;
        
        public string TransactionReceipt;
        
        public TransactionState State;      // native side SKPaymentTransactionState enum
        
        public DateTimeOffset TransactionDate
        {
            get
            {
                DateTime date;
                try
                {
                    // Ticks that are negative or larger than DateTime.MaxValue.Ticks throw here
                    // and are handled below.
                    date = new DateTime(TransactionDateTicks, DateTimeKind.Utc);
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    Debug.Log(string.Format("invalid DateTime: dateTicks = {0}, e = {1}", TransactionDateTicks, ex));
                    // An invalid tick count is logged and replaced by the Unix epoch, so the
                    // getter never throws.
                    var epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);  // any default date
                    date = epochStart;
                }
                return new DateTimeOffset(date);
            }
        }
        
        public override string ToString()
        {
            // The date is UTC, so its offset is zero; "zz" prints "+00", and the literal "00"
            // makes it "+0000".
            return string.Format("{{txnID = {0}, txnState = {1}, payment = {2}, date = {3}, err = {4}, txnReceipt = {5}}}", TransactionID, State, Payment, TransactionDate.ToString("yyyy-MM-dd HH:mm:ss zz00"), Error, TransactionReceipt);
        }

        public enum TransactionState
        {
            // the fomat should be same to native enum SKPaymentTransactionState
            Unknown = 0,         // unknown
            Purchasing = 1,      // Transaction is being added to the server queue.
            Purchased = 2,       // Transaction is in queue, user has been charged.  Client should complete the transaction.
            Failed = 3,          // Transaction was cancelled or failed before being added to the server queue.
            Restored = 4,        // Transaction was restored from user's purchase history.  Client should complete the transaction.
            /// <summary>
            /// Because Unknown is 0, a default-initialised State reads as Unknown.
            /// </summary>
            Deferred = 5        // The transaction is in the queue, but its final status is pending external action such as Ask to Buy.
        }
    }
}
