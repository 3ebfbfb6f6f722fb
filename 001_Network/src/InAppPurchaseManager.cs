using UnityEngine;
using Network;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Miladex.Bfb.InAppPurchase;
using Common;

public class InAppPurchaseManager : MonoBehaviour
{
    public enum ERROR_TYPE
    {
        E_OK = 0,
        E_CREATE_PRODUCT_IDS = 1000,
        E_CREATE_API,
        E_CREATE_PAYLOAD,
        E_PURCHASE_MONEY,
        E_PURCHASE_MONEY_RESULT,
        E_PURCHASE_FAILED,
        E_PURCHASE_DEFERRED,
        E_RECOVERY, //リカバリ時にエラー
        E_ERRORDIALOG_NOT_DISP, //サーバーのエラーダイアログ表示API失敗
        E_ERRORDIALOG_NOT_DISP_CLOSE, //サーバーのエラーダイアログ表示API失敗
        E_UNKNOWN,
    }

    public enum RecoveryState
    {
        NONE = 0,
        RUNNING = 1,
        DONE = 2,
        NOTHING = 3,
        ERROR = 4,
    }

    private string[] mProductIDs;
    private string[] m_productIDsNotForSale;
    private IapShopItemData[] mProductDataArray;
    private int mSelectId;
    private bool mRequestIapProcess;
    private bool mRunningBuyProcess;
    private List<IapShopItemAdditionsData> m_iapShopItemAdditionIds = null;
    Network.StatusCode mStatusCode;
    ERROR_TYPE mErrorType;
    MessageQueue mApiMessageQueue;

    bool mIsInitialized = false;
    private int m_remainingRecoveryApiCalls = 0;

    private List<IapShopItemAddition> mIapShopItemAdditions;

    public List<IapShopItemAddition> GetAdditions()
    {
        return mIapShopItemAdditions;
    }


    public bool IsExecute()
    {
        if (mRequestIapProcess)
        {
            return true;
        }
        if (mRunningBuyProcess)
        {
            return true;
        }
        return false;
    }

    public ERROR_TYPE GetError()
    {
        return mErrorType;
    }
    public void ResetError()
    {
        mErrorType = ERROR_TYPE.E_OK;
    }
    public int GetStatusCode()
    {
        return (int)mStatusCode;
    }
    //resetstatuscode--------------
    public void ResetStatusCode()
    {
        mStatusCode = Network.StatusCode.SUCCESS;
    }
    //-----------------------------
    //error new stingtable เริ่มต้น
    public string GetErrorString()
    {
        if (mStatusCode != StatusCode.SUCCESS)
        {
            return TextDataManager.Change("MSG_ERROR_89").FormatWith((int)mStatusCode);
        }
        else
        {
            int mTempital = (int)mErrorType;
            return TextDataManager.Change("MSG_ERROR_89").FormatWith(mTempital);
        }
    }
    //error new stingtable จบ
    #region 在庫
    // 在庫アイテムならtrue
    public bool IsNotForSale(string product_id)
    {
        return m_productIDsNotForSale != null && m_productIDsNotForSale.Contains(product_id);
    }
    #endregion

    public static IapShopItemData.Target mTarget
    {
        get
        {
            IapShopItemData.Target mTempTarget = IapShopItemData.Target.Any;
#if UNITY_IOS
        mTempTarget = IapShopItemData.Target.AppleAppStore;
#else
        mTempTarget = IapShopItemData.Target.GooglePlay;
#endif
            return mTempTarget;
        }
    }
    private static InAppPurchaseManager mInstance;
    public static string PROD_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    public static string TEST_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    private static Coroutine mIapInitializer = null;
    public static InAppPurchaseManager GetInstance()
    {
        if (mInstance == null)
        {
            var obj = new GameObject();
            mInstance = obj.AddComponent<InAppPurchaseManager>();
            obj.name = "InAppPurchaseManager";
        }
        return mInstance;
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
        CommonObject.Instance.Attach(gameObject);
    }

    void Start()
    {
        var manager = Miladex.Bfb.InAppPurchase.IapManager.Instance;
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    void OnApplicationQuit()
    {
        if (mInstance != null)
        {
            Destroy(mInstance);
        }
    }

    IEnumerator InitIap(IEnumerable<string> productIDs, bool reinitialize, bool prepare_not_for_sale)
    {
        if (reinitialize)
        {
            yield return StartCoroutine(finish(reinitialize));
        }
        string publicKey = Constant.mIsCorrectFlag ? InAppPurchaseManager.PROD_KEY : InAppPurchaseManager.TEST_KEY;
        yield return StartCoroutine(AndroidGooglePlayIapManager.InitInAppBillingAndWaitForDone(publicKey));
        var manager = Miladex.Bfb.InAppPurchase.IapManager.Instance;
        manager.EnableProductEvents();

        // optional.
        manager.PrepareProducts(productIDs);

        if (!prepare_not_for_sale)
        {
            InitializeTransactionEvent();
        }
    }

    public void InitializeTransactionEvent()
    {
        if (mApiMessageQueue == null)
        {
            mApiMessageQueue = new GameObject("MessageQueue").AddComponent<MessageQueue>();
            DontDestroyOnLoad(mApiMessageQueue.gameObject);
            mApiMessageQueue.Run();
        }
        var manager = Miladex.Bfb.InAppPurchase.IapManager.Instance;
        if (!manager.EnabledTransactionEvents)
        {
            manager.Purchased += OnPurchased;
            manager.PurchaseFailed += OnPurchaseFailed;
            manager.PurchaseDeferred += OnPurchaseDeferred;
            manager.EnableTransactionEvents();
        }
    }

    public void FinalizeTransactionEvent()
    {
        if (mApiMessageQueue != null)
        {
            mApiMessageQueue.Stop();
            Destroy(mApiMessageQueue.gameObject);
            mApiMessageQueue = null;
        }
        var manager = Miladex.Bfb.InAppPurchase.IapManager.Instance;
        if (manager.EnabledTransactionEvents)
        {
            manager.DisableTransactionEvents();
            manager.Purchased -= OnPurchased;
            manager.PurchaseFailed -= OnPurchaseFailed;
            manager.PurchaseDeferred -= OnPurchaseDeferred;
        }
    }


    // Unityから直接呼び出し可能
    public bool CanMakePayments()
    {
        var can_make = Miladex.Bfb.InAppPurchase.IapManager.Instance.CanMakePayments();
        return can_make;
    }

    public bool Reinitialize()
    {
        return this.Initialize(true);
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public bool Initialize(bool reinitialize = false, bool prepare_not_for_sale = false)
    {
        if (!reinitialize)
        {
            mIsInitialized = false;
        }

        bool bParamsOK = ( mProductIDs != null && mProductDataArray != null );
        if (bParamsOK || this.CreateProductIDs())
        {

            if (mProductIDs != null && mProductIDs.Length > 0)
            {
                var productIDs = prepare_not_for_sale ? m_productIDsNotForSale : mProductIDs;
                mIapInitializer = StartCoroutine(InitIap(productIDs, reinitialize, prepare_not_for_sale));
                StartCoroutine(WaitInitialize());
                return true;
            }
            mErrorType = ERROR_TYPE.E_CREATE_PRODUCT_IDS;
        }
        return false;
    }

    IEnumerator WaitInitialize()
    {
        yield return mIapInitializer;
        mIsInitialized = true;
    }

    public void Finish()
    {
        this.StartCoroutine(this.finish());
    }

    IEnumerator finish(bool reinitialize = false)
    {
        if (mIsInitialized)
        {
            FinalizeTransactionEvent();
            var manager = Miladex.Bfb.InAppPurchase.IapManager.Instance;
            manager.DisableProductEvents();
            if (reinitialize == false)
            {
                mProductIDs = null;
                m_productIDsNotForSale = null;
                mProductDataArray = null;
            }
            mIsInitialized = false;
        }
        yield break;
    }

    public void StartRecovery()
    {
        this.StartCoroutine(this.startRecovery());
    }

    IEnumerator startRecovery()
    {
        ResetError();
        ResetStatusCode();
        m_remainingRecoveryApiCalls = 0;
        var manager = Miladex.Bfb.InAppPurchase.IapManager.Instance as Miladex.Bfb.InAppPurchase.AndroidGooglePlayIapManager;
        manager.InitRecovery();
        // 直前に始めた初期化の完了を待ってから復旧する
        if (!mIsInitialized && mIapInitializer != null)
        {
            yield return mIapInitializer;
            yield return null;
        }
        if (mIsInitialized)
        {
            yield return this.StartCoroutine(manager.WaitForProducts((error) =>
            {
                mErrorType = ERROR_TYPE.E_RECOVERY;
            }));
        }
        if (mErrorType == ERROR_TYPE.E_OK)
        {
            PromoCodeRedemptionReceiver.SetRedeemed(false);
        }
        yield break;
    }

    public void FinishRecovery()
    {
        Miladex.Bfb.InAppPurchase.AndroidGooglePlayIapManager manager = Miladex.Bfb.InAppPurchase.IapManager.Instance as Miladex.Bfb.InAppPurchase.AndroidGooglePlayIapManager;
        manager.FinishRecovery();
    }

    public RecoveryState GetRecoveryState()
    {
        Miladex.Bfb.InAppPurchase.AndroidGooglePlayIapManager manager = Miladex.Bfb.InAppPurchase.IapManager.Instance as Miladex.Bfb.InAppPurchase.AndroidGooglePlayIapManager;
        var state = manager.GetRecoveryState();
        switch (state)
        {
            case AndroidGooglePlayIapManager.RecoveryState.NONE: return RecoveryState.NONE;
            case AndroidGooglePlayIapManager.RecoveryState.RUNNING: return RecoveryState.RUNNING;
            case AndroidGooglePlayIapManager.RecoveryState.DONE: return RecoveryState.DONE;
            case AndroidGooglePlayIapManager.RecoveryState.NOTHING: return RecoveryState.NOTHING;
            default: return RecoveryState.ERROR;
        }
    }

    public bool IsRecovery()
    {
        switch (this.GetRecoveryState())
        {
            case RecoveryState.NONE:
            case RecoveryState.DONE:
            case RecoveryState.NOTHING:
            case RecoveryState.ERROR:
                return false;
            default:
                return true;
        }
    }

    public bool HasRemainingRecoveryApiCalls()
    {
        return this.GetRecoveryState() == RecoveryState.DONE && m_remainingRecoveryApiCalls > 0;
    }

    public IEnumerator WaitForProductsWithoutRecovery(IapManager.IapErrorCallback on_finished)
    {
        var result = Miladex.Bfb.InAppPurchase.IapManager.IapError.Success;
        this.ResetError();
        this.ResetStatusCode();
        if (this.mIsInitialized)
        {
            var manager = (Miladex.Bfb.InAppPurchase.AndroidGooglePlayIapManager)Miladex.Bfb.InAppPurchase.IapManager.Instance;
            var callback = new IapManager.IapErrorCallback((error) => { result = error; });
            yield return this.StartCoroutine(manager.WaitForProductsWithoutRecovery(callback));
        }
        on_finished(result);
        yield break;
    }

    public bool CreateProductIDs()
    {
        ResetError();
        ResetStatusCode();

        //ユーザーの持つ世界のdivision ID （世界区分）/ No region
        int beginnerDivisionId = 0;

        var userData = GameStateManager.mUserData.mValue;
        if (userData != null)
        {
            beginnerDivisionId = userData.division_id;
        }

        var beginnerDataReadSuccess = GameTotalDataManager.mInstance.IsSetupSuccess();

        if (userData != null && beginnerDataReadSuccess)
        {
            //次のbeginner チャプターアイテム購入に備えてマスターをダウンロード ・ Download master for next beginner chapter item purchase
            IapShopItemDataManager.LoadIfEmpty(-1);
        }
        else
        {
            IapShopItemDataManager.Instance.LocalSetup();
        }

        mProductDataArray = IapShopItemDataManager.MakeList(4, beginnerDivisionId);

        if (!beginnerDataReadSuccess)
        {
            IapShopItemDataManager.Instance.Reset();
        }

        if (mProductDataArray == null || mProductDataArray.Length == 0)
        {
            mErrorType = ERROR_TYPE.E_CREATE_PRODUCT_IDS;
            return false;
        }

        m_productIDsNotForSale = mProductDataArray.Where(d => d.IsNotForSale).Select(d => d.product_type).ToArray();
        mProductDataArray = mProductDataArray.Where(d => !d.IsNotForSale).ToArray();
        mProductIDs = mProductDataArray.Select(d => d.product_type).ToArray();

        return true;
    }

    public static void setDebugText(string text)
    {
    }

    /// <param name="id">課金するアイテム</param>
    public bool StartPurchase(int id, List<IapShopItemAdditionsData> iapShopItemAdditionIds = null)
    {
        if (!mRequestIapProcess)
        {
            mSelectId = id;
            this.m_iapShopItemAdditionIds = iapShopItemAdditionIds;
            mRequestIapProcess = true;
            mRunningBuyProcess = true;
            setDebugText("StartPurchase() true");
            ResetError();
            ResetStatusCode();
        }
        else
        {
            mErrorType = ERROR_TYPE.E_CREATE_API;
        }
        return mRequestIapProcess;
    }

    /// <summary>
    /// 実行
    /// </summary>
    public void Update()
    {
        if (!mIsInitialized)
        {
            return;
        }

        if (!Miladex.Bfb.InAppPurchase.IapManager.Instance.EnabledTransactionEvents)
        {
            return;
        }
        //リクエストがなければ
        if (!mRequestIapProcess)
        {
            return;
        }

        //アイテムデータがなければ
        if (mProductDataArray == null)
        {
            setDebugText("Update(000) false");
            mRequestIapProcess = false;
            mRunningBuyProcess = false;
            mErrorType = ERROR_TYPE.E_UNKNOWN;
            return;
        }

        //購入するアイテムデータがなければ
        IapShopItemData tempItem = null;
        for (int i = 0; i < mProductDataArray.Length; ++i)
        {
            if (mProductDataArray[i].id == mSelectId) tempItem = mProductDataArray[i];
        }

        if (tempItem == null)
        {
            setDebugText("Update(001) false");
            mRequestIapProcess = false;
            mRunningBuyProcess = false;
            mErrorType = ERROR_TYPE.E_UNKNOWN;
            return;
        }

        //課金できる状態でなければ
        if (!Miladex.Bfb.InAppPurchase.IapManager.Instance.CanMakePayments())
        {
            setDebugText("Update(002) false");
            mRequestIapProcess = false;
            mRunningBuyProcess = false;
            mErrorType = ERROR_TYPE.E_UNKNOWN;
            return;
        }

        // APIでpayload用データをサーバへ送信
        string strProductId = tempItem.product_type;
        int quantity = 1;
        byte[] requestData = null;
        string appUsername = null;

        // Callback, 途中でエラー検知された場合に呼び出し.
        var onError = new Miladex.Bfb.InAppPurchase.IapManager.IapErrorCallback((error) =>
            {
                setDebugText("Update(003) false");
                mRunningBuyProcess = false;
                mErrorType = ERROR_TYPE.E_CREATE_API;
            });
        var callback = new MessageBase.ResponseCallback((message) =>
        {
            var purchase_message = (MessageCreatePayload)message;
            mStatusCode = purchase_message.mStatusCode;
            if (purchase_message.mResult)
            {
                // サーバにpayload生成してもらう
                requestData = Miladex.Bfb.InAppPurchase.IapManager.BytesFromString(purchase_message.mPayload);
                StartCoroutine(Miladex.Bfb.InAppPurchase.IapManager.Instance.WaitForProductsAndRequestPayment(
                    strProductId,
                    quantity,
                    appUsername,
                    requestData,
                    onError));
            }
            else
            {
                mRequestIapProcess = false;
                mRunningBuyProcess = false;
                purchase_message.EraseApiResultCallback();
                if (purchase_message.mErrorReactionType.Equals(Network.Message.ErrorReactionType.E_CLOSE))
                {
                    mErrorType = ERROR_TYPE.E_ERRORDIALOG_NOT_DISP_CLOSE;
                }
                else
                {
                    mErrorType = ERROR_TYPE.E_ERRORDIALOG_NOT_DISP;
                }
                setDebugText("Update(004) callback false");
                return false;
            }
            return true;
        });
        var payloadMessage = new MessageCreatePayload(callback, tempItem.id, m_iapShopItemAdditionIds);
        if (payloadMessage != null)
        {
            mApiMessageQueue.Enqueue(payloadMessage);
        }
        else
        {
            mErrorType = ERROR_TYPE.E_CREATE_PAYLOAD;
        }
        mRequestIapProcess = false;
    }

    public void OnPurchased(System.Object sender, Miladex.Bfb.InAppPurchase.IapManager.PurchasedEventArgs e)
    {
        bool isInRecovery = (e.FinalErrorCallback != Miladex.Bfb.InAppPurchase.IapManager.DoNothing);

        // サーバに課金完了通知と申請メールの送信してもらう
        var callback = new MessageBase.ResponseCallback((message) =>
        {
            setDebugText("OnPurchased() callback");
            mIapShopItemAdditions = null;
            var purchase_message = (MessagePurchaseMoneyGoogleplay)message;
            this.mIapShopItemAdditions = purchase_message.mIapShopItemAdditions;
            if (purchase_message.mResult ||
                purchase_message.mStatusCode == Network.StatusCode.ALREADY_PURCHASED)
            {
                var manager = Miladex.Bfb.InAppPurchase.IapManager.Instance;
                var finishTransactionCallback = new Miladex.Bfb.InAppPurchase.IapManager.TransactionFinishedCallback((transactionId, error) =>
                {
                    e.FinalErrorCallback(error);
                });
                var result = manager.FinishTransaction(e.TransactionID, finishTransactionCallback);
                if (result == Miladex.Bfb.InAppPurchase.IapManager.IapError.Success)
                {
                    mRunningBuyProcess = false;
                    setDebugText("mRunningBuyProcess(000) false");
                }
            }
            else
            {
                mErrorType = ERROR_TYPE.E_PURCHASE_MONEY;
                if (isInRecovery)
                {
                    e.FinalErrorCallback(Miladex.Bfb.InAppPurchase.IapManager.IapError.Fallback);
                }
                else if (purchase_message.mStatusCode == StatusCode.INVALID_REQUEST_BODY)
                {
                    e.FinalErrorCallback(Miladex.Bfb.InAppPurchase.IapManager.IapError.Unknown);
                }

                mRequestIapProcess = false;
                setDebugText("OnPurchased(000) false");
            }
            setDebugText("OnPurchased(001) false");
            mRunningBuyProcess = false;
            mStatusCode = purchase_message.mStatusCode;

            if (purchase_message != null && purchase_message.mUserBadges != null)
            {
                GameStateManager.mUserBadge = purchase_message.mUserBadges;
            }

            m_remainingRecoveryApiCalls--;

            return true;
        });

        Miladex.Bfb.InAppPurchase.IapManager.Instance.RequestReceipt(e.TransactionID, (transactionID, shouldUseAppReceipt, appReceipt, error) =>
        {
            var receipt = shouldUseAppReceipt ? appReceipt : e.TransactionReceipt;
            var is_error = (receipt == null || string.IsNullOrEmpty(transactionID) || string.IsNullOrEmpty(e.ProductID));
            // レシート取得できなかった場合の処理
            if (is_error)
            {
                FinishErrorTransaction(e);

                mRunningBuyProcess = false;
                mErrorType = ERROR_TYPE.E_UNKNOWN;

                if (isInRecovery)
                {
                    e.FinalErrorCallback(Miladex.Bfb.InAppPurchase.IapManager.IapError.Fallback);
                }
            }
            else
            {
                var str_receipt = Miladex.Bfb.InAppPurchase.IapManager.StringFromBytes(e.TransactionReceipt);
                var str_custom = Miladex.Bfb.InAppPurchase.IapManager.StringFromBytes(e.RequestData);

                var unixOging = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
                long mIapPurchaseTime = (long)(e.PurchasedDate - unixOging).TotalMilliseconds;
                var message = new MessagePurchaseMoneyGoogleplay(callback, str_receipt, e.SignedPurchaseJson);
                if (message != null)
                {
                    m_remainingRecoveryApiCalls++;
                    mApiMessageQueue.Enqueue(message);
                }
                else
                {
                    mErrorType = ERROR_TYPE.E_PURCHASE_MONEY;
                }
            }
        });
    }

    protected void FinishErrorTransaction(Miladex.Bfb.InAppPurchase.IapManager.PaymentTransactionEventArgs e)
    {
        var callback = new Miladex.Bfb.InAppPurchase.IapManager.TransactionFinishedCallback((transactionId, error) =>
        {
            e.FinalErrorCallback(error);
        });
        if (!string.IsNullOrEmpty(e.TransactionID))
        {
            var result = Miladex.Bfb.InAppPurchase.IapManager.Instance.FinishTransaction(e.TransactionID, callback);
            if (result != Miladex.Bfb.InAppPurchase.IapManager.IapError.Success)
            {
                mErrorType = ERROR_TYPE.E_UNKNOWN;
            }
        }
        else
        {
            callback(e.TransactionID, Miladex.Bfb.InAppPurchase.IapManager.IapError.Suspended);
            mErrorType = ERROR_TYPE.E_UNKNOWN;
        }
    }


    public void OnPurchaseFailed(System.Object sender, Miladex.Bfb.InAppPurchase.IapManager.PurchaseFailedEventArgs e)
    {
        mRunningBuyProcess = false;
        mErrorType = ERROR_TYPE.E_PURCHASE_FAILED;

        FinishErrorTransaction(e);
    }

    public void OnPurchaseDeferred(System.Object sender, Miladex.Bfb.InAppPurchase.IapManager.PurchaseDeferredEventArgs e)
    {
        var callback = Miladex.Bfb.InAppPurchase.IapManager.IapError.UserCanceled;
        e.FinalErrorCallback(callback);
        mRunningBuyProcess = false;
        mErrorType = ERROR_TYPE.E_PURCHASE_DEFERRED;
    }
}
