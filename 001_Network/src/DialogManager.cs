/*
 * Keeps one persistent dialog manager that opens, tracks and closes modal dialogs by CallType.
 * Most Call methods load a prefab from Resources and parent it under a named child canvas through
 * a create helper. They then pass it to StartDialog, which fills that type's slot, stores the
 * caller's callback, raises the modal count and routes the dialog's results through
 * CallbackDialog. UpdateModal reads the filled slots and the modal and network counters to switch
 * the screen masks for each canvas group. Only one dialog per type may be open at once. Coroutine
 * helpers show award dialogs one by one, waiting while any dialog is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleTutorial;

// ダイアログマネージャ
public class DialogManager  : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and cleared in that object's OnDestroy. Any later manager sees it
    /// non-null and destroys itself, so at most one manager owns the masks and dialogs.
    /// </summary>
    private static DialogManager m_instance;

    // スクリーンマスクのプレハブ
    public GameObject PrefabScreenMask;
    // スクリーンマスクのプレハブ
    public GameObject PrefabScreenMaskForDisable;

	// ネットワークアクセス中マークのプレハブ
	public GameObject PrefabMarkNetworkAccess;



	// Dialogのプレハブ文字列
	public string e_PrefabDialogBase;
	/// <summary>
	/// Each e_Prefab string is a Resources path read by one create helper below. A path that loads
	/// nothing makes the following Instantiate throw, except in the WebView helper, which returns
	/// null instead.
	/// </summary>
	public string e_PrefabDialogWarning;
	public string e_PrefabDialogSpecialBonus;
	public string e_PrefabDialogNews;
	public string e_PrefabDialogSecretary;
	public string e_PrefabDialogAward;
	public string e_PrefabDialogLevelUp;
	public string e_PrefabDialogMissionAward;
	public string e_PrefabDialogLevelUpSingle;
	public string e_PrefabDialogItem;
	public string e_PrefabDialogSkillBall;
	/// <summary>
	/// Second skill-ball prefab, used for the skill-selection step while e_PrefabDialogSkillBall
	/// serves player selection. Both open in the SkillBall slot.
	/// </summary>
	public string e_PrefabDialogSkillBall2;
	public string e_PrefabDialogItemList;
	public string e_PrefabDialogItemTradeList;
	public string e_PrefabDialogShopList;
	public string e_PrefabDialogPresentList;
	public string e_PrefabDialogExchangePlayer;
	/// <summary>
	/// Medal exchange picks this prefab or e_PrefabDialogExchangePlayer from the first exchange
	/// entry's target type. Both share the MedalExchange slot.
	/// </summary>
	public string e_PrefabDialogExchangeItem;
	public string e_PrefabDialogAchievementList;
	public string e_PrefabDialogSecretaryWindow;
	public string e_PrefabDialogSelectWindow;
	public string e_PrefabDialogWebWindow;
    public string e_PrefabDialogDivision;
    public string e_PrefabDialogItemBuyWindow;
    public string e_PrefabDialogTrainingResultWindow;
    public string e_PrefabDialogBfbCoinBuyWindow;
    public string e_PrefabDialogYoungProtect;
    public string e_PrefabDialogSearchWindow;
    public string e_PrefabDialogSimpleTutorial;
    public string e_PrefabDialogUnionLogWindow;
    public string e_PrefabDialogFreeOfferReadingWindow;
    public string e_PrefabDialogUnionInfoWindow;
    public string e_PrefabDialogUnionTrophyInfoWindow;
    public string e_PrefabDialogUnionInvitationWindow;
    public string e_PrefabDialogUnionHumanResourceWindow;
	public string e_PrefabDialogArenaMatchConfirm;
	public string e_PrefabDialogArenaMatchOpponentConfirm;
	public string e_PrefabDialogArenaMatchPoint;
    public string e_PrefabDialogRankingDetail;
    /// <summary>
    /// Loaded by both the league-pack and the ranking-pack helpers, which differ only in the Init
    /// overload they call.
    /// </summary>
    public string e_PrefabDialogLeagueAwardList;
    public string e_PrefabDialogOpponentSearch;
	public string e_PrefabDialogExchangeTicketPlayer;
	public string e_PrefabDialogExchangeTicketItem;
	public string e_PrefabDialogArenaScoutMultiplePlay;
	
	// Dialogのタイプ
	public enum CallType
	{
		System,		// システム
		Appli,		// アプリケーション
		Base,		// 汎用メッセージ
		Error,		// エラーメッセージ
		Warning,	// 警告メッセージ
		SpecialBonus, // 特別ボーナス
		News,       // お知らせ
		Secretary,  // 秘書メッセージ
		Award,      // 報酬メッセージ
		Level,		// レベルアップメッセージ
        MissionAward,// ミッション報酬
        Item,       // アイテム使用/売却
        SkillBall,  // 選手への使用時
        ItemList,   // アイテムリスト
        ShopList,   // アイテムショップリスト
        MedalExchange,  // メダル交換
		AchievementList,	//実績リスト
		SecretaryWindow,	// 秘書ウィンドウ
		SelectWindow,		// 選択ウィンドウ
		WebView,	// WebView
		Division,	// 引越し
        ItemBuy,    // 価格表示アイテム購入
        TrainingResult,     // PC練習結果
        BfbCoinBuy,         // BPコイン 購入最終確認
        YoungProtect,	// 未成年確認用ポップアップ.
        ExchangeTicket,	//チケット交換
        Search,     // 検索ウインドウ
        SimpleTutorial, // 簡易チュートリアル
        UnionLogWindow,     // 説明書 - 団ログ
        FreeOfferReadingWindow,  // スカウト -  スカウト募集文章表示

        UnionInfoWindow,    // 団作成ダイアログ
        UnionTrophyInfoWindow,  // 説明書 - 団タイトル
        UnionInvitationWindow,  // 勧誘団ダイアログ
        UnionHumanResourceWindow, // 進退ダイアログ
        /// <summary>
        /// The Arena types below are masked by the System mask, except ArenaRankingDetail, which
        /// uses the back mask.
        /// </summary>
        ArenaMatchConfirm,
		ArenaMatchOpponentConfirm,
		ArenaMatchPoint,
        ArenaRankingDetail, 
        ArenaLeagueAwardList,
        ArenaOpponentSearch,
		ArenaScoutMultiplePlay,
        /// <summary>
        /// Kind stays last: its value equals the number of dialog types before it (41 here) and
        /// sizes both slot arrays. A new type must be inserted above it, or its index would fall
        /// outside the arrays.
        /// </summary>
        Kind
    };
	
	/// <summary>
	/// One slot per CallType, indexed by the enum value; a non-null entry is the open dialog of
	/// that type. Every IsExist property, StartDialog's duplicate check and UpdateModal read this
	/// array.
	/// </summary>
	private GameObject[] objectDialog = new GameObject[(int)CallType.Kind];
    /// <summary>
    /// Caller callback for each open type. StartDialog stores it, and it is cleared when
    /// CallbackDialog sees the dialog close or when AllClose runs.
    /// </summary>
    private Dialog.Callback[] callbackDialog = new Dialog.Callback[(int)CallType.Kind];
    // コールバック
    public delegate void Callback();

    /// <summary>
    /// Child canvas names looked up by index: 0 CanvasDialog, 1 CanvasError, 2 CanvasBackDialog, 3
    /// CanvasSecretary, 4 CanvasSkillDialog, 5 CanvasTutorialSkip, 6 CanvasBack2Dialog. Reordering
    /// the entries changes where every index-based helper parents its dialog.
    /// </summary>
    private String[]
        CANVAS_NAME_TABLE = new String[] {
            "CanvasDialog", "CanvasError", "CanvasBackDialog", "CanvasSecretary",
            "CanvasSkillDialog", "CanvasTutorialSkip", "CanvasBack2Dialog"
        };

    /// <summary>
    /// Mask parented to CanvasBackScreenMask in Start. It is shown for the list, news, award,
    /// search and other dialogs grouped as hit_back in UpdateModal.
    /// </summary>
    private GameObject objectScreenMaskBack;
    /// <summary>
    /// Mask under CanvasBack2ScreenMask, shown only while the SpecialBonus dialog is open.
    /// </summary>
    private GameObject objectScreenMaskBack2;
    /// <summary>
    /// Mask under CanvasSkillScreenMask, shifted in z in Start. It is shown for the item,
    /// skill-ball, exchange, secretary-window, union and arena dialogs grouped as hit_app_system.
    /// </summary>
    private GameObject objectScreenMaskSystem;
    /// <summary>
    /// Mask under CanvasScreenMask for the Base, Appli, System, WebView, level, mission award,
    /// training result, purchase and priority select dialogs grouped as hit_appli.
    /// </summary>
    private GameObject objectScreenMaskAppli;
    /// <summary>
    /// Input-control mask under CanvasNetworkAccessMask. Its Image is made fully transparent in
    /// Awake and UpdateModal never repaints it, so it is active but invisible while a network
    /// request is counted.
    /// </summary>
    private GameObject objectScreenMaskDisable;
    /// <summary>
    /// Mask under CanvasSecretaryScreenMask for the Secretary dialog; CallSecretaryDialog can make
    /// it transparent.
    /// </summary>
    private GameObject objectScreenMaskSecretary;
    /// <summary>
    /// Mask under CanvasErrorScreenMask, shared by Error and Warning dialogs.
    /// </summary>
    private GameObject objectScreenMaskError;
    /// <summary>
    /// Nesting count of modal requests. StartDialog adds one per opened dialog and each close or
    /// destroy path removes one. Masks show only while it is above zero.
    /// </summary>
    private int countModal;

    /// <summary>
    /// Loading mark created under CanvasNetworkAccessMask. UpdateNetworkAccess shows it while
    /// requests are counted and NowLoadingImage is not enabled.
    /// </summary>
    private GameObject objectMarkNetworkAccess;
    /// <summary>
    /// Count of pending network requests; each AddNetworkAccess must be matched by one
    /// SubNetworkAccess.
    /// </summary>
    private int countNetworkAccess;

    /// <summary>
    /// Written by Update each frame: true when a Secretary dialog was open at that Update. Read
    /// through IsThisFrameInExistedSecretary.
    /// </summary>
    private bool mIsThisFrameInExistedSecretary;
    /// <summary>
    /// When true, UpdateModal leaves the secretary mask colour alone, so the transparent tint set
    /// by CallSecretaryDialog survives later mask refreshes.
    /// </summary>
    private bool m_isClearSecretary = false;

    /// <summary>
    /// Latest value from OnApplicationPause. It decides whether the promo alert's button moves the
    /// state to CLOSING or straight to CLOSED.
    /// </summary>
    private bool mIsPaused;
    /// <summary>
    /// Progress of the native promo-code alert, driven by ShowRedeemedDialogIfNeeded. It starts at
    /// CLOSED, the enum's first member.
    /// </summary>
    private REDEEMED_DIALOG_STATE mRedeemedDialogState;

    /// <summary>
    /// Set by each CreateDialogSelect call. True puts the select window on CanvasDialog under the
    /// appli mask; false puts it on CanvasBackDialog under the back mask.
    /// </summary>
    bool m_isPriorityUp = false;

    /// <summary>
    /// CLOSED: no alert is shown and one may open. OPEN: the alert is on screen and further calls
    /// do nothing. CLOSING: the button was pressed while paused, and the next call returns to
    /// CLOSED.
    /// </summary>
    private enum REDEEMED_DIALOG_STATE
    {
        CLOSED,
        CLOSING,
        OPEN,
    }

    // インスタンスのリソースのパス
    static readonly string MANAGER_PREFAB = "Common/GUI/DialogManager";
    /// <summary>
    /// Subtracted from the System mask's z in Start; with a prefab z of 0 the mask ends at local z
    /// -40 under its canvas.
    /// </summary>
    static readonly float SPACE_APPLI_TO_SYSTEM  = 40.0f;

    /// <summary>
    /// Reading this creates the manager when none exists, through GetInstance. Use IsExistInstance
    /// to test without creating one.
    /// </summary>
    public static DialogManager mInstance
    {
		get { return GetInstance(); }
    }
	
	public static bool IsExistInstance
	{
		get { return m_instance != null; }
	}

    private Vector3 m_forceOffset;
    /// <summary>
    /// Local offset added to every dialog's position in StartDialog. It stays in effect for all
    /// later dialogs until set again; for example, (0,20,0) raises each new dialog by 20 units.
    /// </summary>
    public Vector3 ForceOffset
    {
	    get { return m_forceOffset; }
    	set { m_forceOffset = value; }
    }

	// InstanceがなければPrefabから生成する
	public static DialogManager GetInstance()
	{
		// For an active prefab, Unity runs Awake inside Instantiate, which stores m_instance, so
		// the return below sees the new manager. If the MANAGER_PREFAB path loads nothing,
		// Instantiate receives null and throws.
		if (m_instance == null)
		{
			var prefab = Resources.Load(MANAGER_PREFAB);
			Instantiate(prefab);
		}
		
		return m_instance;
	}

    // 終了時
    public void OnApplicationQuit()
    {
        // Destroys the component itself, which triggers OnDestroy and so the cleanup of masks and
        // dialogs.
        if (m_instance != null)
        {
            Destroy(m_instance);
        }
    }

    public void OnApplicationPause(bool isPaused)
    {
        // Unity calls this with true when the app pauses and false on resume; only
        // ShowRedeemedDialogIfNeeded's alert reads the value.
        mIsPaused = isPaused;
    }

    // スタート前
    public void Awake()
    {
        // Any manager that wakes while another is registered removes its whole GameObject before
        // creating any masks. Its OnDestroy then does nothing, because m_instance is not this.
        if (m_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        // Kept across scene loads. The masks created below are separate root objects, so each
        // needs its own DontDestroyOnLoad.
        DontDestroyOnLoad(this.gameObject);
        m_instance = this;

        // スクリーンマスクを生成
        objectScreenMaskBack  = Instantiate(PrefabScreenMask);
        // Four plain masks are created from the same prefab and kept across scene loads; Start
        // later moves each one under its own canvas.
        DontDestroyOnLoad(objectScreenMaskBack);
        objectScreenMaskBack2  = Instantiate(PrefabScreenMask);
        DontDestroyOnLoad(objectScreenMaskBack2);
        objectScreenMaskSystem = Instantiate(PrefabScreenMask);
        DontDestroyOnLoad(objectScreenMaskSystem);
        objectScreenMaskAppli  = Instantiate(PrefabScreenMask);
        DontDestroyOnLoad(objectScreenMaskAppli);

        // 入力制御用スクリーンマスクを生成
        objectScreenMaskDisable = Instantiate(PrefabScreenMask);
        // This mask is cleared to alpha 0 so it covers the screen without being seen. UpdateModal
        // never changes its colour.
        var graphic = objectScreenMaskDisable.GetComponent<Image>();
        graphic.color = new Color(0f,0f,0f,0f);
        DontDestroyOnLoad(objectScreenMaskDisable);

		// ネットワークアクセスマークを生成
		var transformMarkNetworkAccess = transform.Find("CanvasNetworkAccessMask").transform;
		// Created straight under CanvasNetworkAccessMask with local values kept. Start parents it
		// to the same canvas again and restores its scale.
		objectMarkNetworkAccess = Instantiate(PrefabMarkNetworkAccess, transformMarkNetworkAccess, false);
		DontDestroyOnLoad(objectMarkNetworkAccess);
        objectScreenMaskSecretary = Instantiate(PrefabScreenMask);
        DontDestroyOnLoad(objectScreenMaskSecretary);
        objectScreenMaskError = Instantiate(PrefabScreenMask);
        DontDestroyOnLoad(objectScreenMaskError);
    }

    public void OnDestroy()
    {
        // Only the registered manager cleans up: the masks and dialogs are separate
        // DontDestroyOnLoad roots and would otherwise outlive it. A duplicate destroyed in Awake
        // skips this block.
        if (m_instance == this)
        {
            // スクリーンマスクを削除
            Destroy(objectScreenMaskBack);
            Destroy(objectScreenMaskBack2);
            Destroy(objectScreenMaskSystem);
            Destroy(objectScreenMaskAppli);
            Destroy(objectScreenMaskDisable);

			// ネットワークアクセスマークを削除
			Destroy(objectMarkNetworkAccess);
            Destroy(objectScreenMaskSecretary);
            Destroy(objectScreenMaskError);

            // ダイアログを削除
            for (int i = 0; i < objectDialog.Length; i++)
            {
                // Open dialogs are destroyed here without calling their callbacks or SubModal.
                if (objectDialog[i] != null)
                {
                    Destroy(objectDialog[i]);
                }
            }

            // Cleared last, so a later GetInstance builds a fresh manager from the prefab.
            m_instance = null;
        }
    }

    // スタート直後
    public void Start()
    {
        // マスクの位置を調整
        Vector3 pos = objectScreenMaskSystem.transform.position;
        // The System mask is still a root object here, so its world z equals its local z. With
        // worldPositionStays false, the SetParent below keeps that shifted z as its local z on the
        // canvas.
        pos.z -= SPACE_APPLI_TO_SYSTEM;
        objectScreenMaskSystem.transform.position = pos;
        pos = objectScreenMaskAppli.transform.position;
        // The disable mask takes the appli mask's position before both are reparented.
        objectScreenMaskDisable.transform.position = pos;

        // Each mask below follows the same pattern: read the local scale, reparent under its
        // canvas without keeping world values, then write the scale back.
        var rect = objectScreenMaskSystem.GetComponent<RectTransform>();
        var tmp = rect.localScale;
        objectScreenMaskSystem.transform.SetParent (transform.Find(
                        "CanvasSkillScreenMask").transform, false);

        rect.localScale = tmp;


        rect = objectScreenMaskBack.GetComponent<RectTransform>();
        tmp = rect.localScale;
        objectScreenMaskBack.transform.SetParent (transform.Find(
                        "CanvasBackScreenMask").transform, false);
        rect.localScale = tmp;

        rect = objectScreenMaskBack2.GetComponent<RectTransform>();
        tmp = rect.localScale;
        objectScreenMaskBack2.transform.SetParent (transform.Find(
            "CanvasBack2ScreenMask").transform, false);
        rect.localScale = tmp;

        rect = objectScreenMaskAppli.GetComponent<RectTransform>();
        tmp = rect.localScale;
        objectScreenMaskAppli.transform.SetParent (transform.Find(
                        "CanvasScreenMask").transform, false);
        rect.localScale = tmp;

        rect = objectScreenMaskDisable.GetComponent<RectTransform>();
        tmp = rect.localScale;
        objectScreenMaskDisable.transform.SetParent (transform.Find(
                        "CanvasNetworkAccessMask").transform, false);
        rect.localScale = tmp;

        rect = objectMarkNetworkAccess.GetComponent<RectTransform>();
        tmp = rect.localScale;
        objectMarkNetworkAccess.transform.SetParent (transform.Find(
            "CanvasNetworkAccessMask").transform, false);
        rect.localScale = tmp;

        rect = objectScreenMaskSecretary.GetComponent<RectTransform>();
        tmp = rect.localScale;
        objectScreenMaskSecretary.transform.SetParent(transform.Find(
            "CanvasSecretaryScreenMask").transform, false);
        rect.localScale = tmp;

        rect = objectScreenMaskError.GetComponent<RectTransform>();
        tmp = rect.localScale;
        objectScreenMaskError.transform.SetParent(transform.Find(
            "CanvasErrorScreenMask").transform, false);
        rect.localScale = tmp;

        CommonObject.Instance.Attach(this.gameObject);

        // With both counters still zero, these calls leave every mask and the loading mark
        // inactive, unless a dialog or request was added before Start.
        UpdateModal();
		UpdateNetworkAccess();
	}
	
    // 更新
    public void Update()
    {
        // Runs every frame: any touch that begins while a Secretary dialog is open closes it,
        // wherever it lands.
        if (IsExistDialog(CallType.Secretary) == true)
        {
            mIsThisFrameInExistedSecretary = true;

            // ダイアログの表示中のみクリックで閉じるように。
            // このフレームで表示される可能性があるダイアログに
            // 対しては、このフラグ状態を保存しておいて、
            // 別途利用しています
            if (DialogManager.IsTouchBegan() == true)
            {
                // The slot holds the dialog's GameObject and its SecretaryManager does the
                // closing. The slot is not cleared here; CallbackDialog clears it once the dialog
                // reports that it closed.
                SecretaryManager secretaryManager = objectDialog[(int)CallType.Secretary].GetComponent<SecretaryManager>();
                secretaryManager.Close();
                // Clear-mask mode ends with the touch, so the next mask refresh paints the
                // secretary mask normally.
                m_isClearSecretary = false;
            }
        }
        else
        {
            // Both flags drop as soon as no Secretary dialog is open.
            mIsThisFrameInExistedSecretary = false;
            m_isClearSecretary = false;
        }
    }

    /// <summary>
    /// Checks only the first touch: returns true when at least one touch exists and touch 0 is in
    /// its Began phase this frame. Mouse input is not read.
    /// </summary>
    public static bool IsTouchBegan()
    {
        // クリック or 画面タップしたかを判定
        bool isTouchBegan = false;
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                isTouchBegan = true;
            }
        }

        return isTouchBegan;
    }
	
	// マスクを有効化
    public void AddModal()
    {
        // Each call must be paired with one SubModal. StartDialog calls this for every dialog it
        // opens.
        countModal++;

        UpdateModal();
    }

    // マスクを無効化
    public void SubModal()
    {
        // The decrement happens before the check, so an unmatched call leaves the count negative
        // and throws without refreshing the masks.
        countModal--;
        if (countModal < 0)
        {
            throw new Exception ("DialogManager#SubModal wrong count="+countModal);
        }

        UpdateModal();
	}
	
	// マスクを更新
	private void UpdateModal()
	{
        // Each mask is active only when countModal is above zero and its group has an open dialog.
        // The group flags below decide which canvas layer gets covered.
        bool isModal = IsModal;

        // スクリーンマスク
        bool hit_appli = IsExistSystemDialog
            | IsExistAppliDialog
            | IsExistBaseDialog
            | IsExistWebViewDialog
            | IsExisLevelDialog
            | IsExistMissionAwardDialog
            | IsExistItemBuyDialog
            | IsExistTrainingResultDialog
            | IsExistBfbCoinBuyDialog
            | IsExistSelectWindowUpDialog;

        // Children are switched together with each mask through
        // GameStateManager.DeactivateChildren, using the same on/off value as SetActive.
        GameStateManager.DeactivateChildren(objectScreenMaskAppli, (isModal && hit_appli));
        objectScreenMaskAppli.SetActive(isModal && hit_appli);

        // Fallback when the appli group is empty: an Item dialog opened over the league award list
        // still gets the appli mask. In that case the mask's state follows isModal alone.
        if (!isModal || !hit_appli)
        {
            // リーグパック取得ウインドウ表示中のアイテムダイアログ対応
            if ((IsExistArenaLeagueAwardListDialog) && (IsExisItemDialog))
            {
                GameStateManager.DeactivateChildren(objectScreenMaskAppli, (isModal));
                objectScreenMaskAppli.SetActive(isModal);
            }
        }


        // The disable mask needs both counters. AddNetworkAccess raises countModal too, so the
        // mask normally turns on with any pending request.
        bool networkAccess = IsNetworkAccess;
        // 入力制御用スクリーンマスクを有効化
        GameStateManager.DeactivateChildren(objectScreenMaskDisable, (isModal && networkAccess));
        objectScreenMaskDisable.SetActive(isModal && networkAccess);

        // Item, skill-ball, exchange, secretary-window, union and most arena dialogs share the
        // System mask on CanvasSkillScreenMask.
        bool hit_app_system = IsExisItemDialog
            | IsExisSkillBallDialog
            | IsExistMedalExchangeDialog
            | IsExistSecretaryWindowDialog
            | IsExistUnionLogWindow
            | IsExistFreeOfferReadingWindow
            | IsExistUnionTrophyInfoWindow
            | IsExistUnionInvitationWindow
            | IsExistUnionHumanResourceWindow
            | IsExistTicketExchangeDialog
            | IsExistArenaMatchConfirmDialog
            | IsExistArenaMatchOpponentConfirmDialog
            | IsExistArenaMatchPoint
            | IsExistArenaLeagueAwardListDialog
            | IsExistArenaOpponentSearchDialog
			| IsExistArenaScoutMultiplePlayDialog;

        GameStateManager.DeactivateChildren(objectScreenMaskSystem, (isModal && hit_app_system));
		objectScreenMaskSystem.SetActive(isModal && hit_app_system);
		
        // スクリーンマスク
        bool hit_back = IsExistItemListDialog
            | IsExistShopListDialog
            | IsExistNewsDialog
            | IsExistDivisionDialog
            | IsExistSelectWindowNormalDialog
            | IsExistAwardDialog
            | IsExistYoungProtectDialog
            | IsExistSearchDialog
            | IsExistSimpleTutorialDialog
            | IsExistUnionInfoWindow
			| IsExistArenaRankingDetailDialog;

        // Back-canvas group, mostly dialogs parented to CanvasBackDialog.
        GameStateManager.DeactivateChildren(objectScreenMaskBack, (isModal && hit_back));
        objectScreenMaskBack.SetActive(isModal && hit_back);

        // The Back2 mask has a single member, the SpecialBonus dialog created under
        // CanvasBack2Dialog.
        bool hit_back2 = IsExistSpecialBonusDialog;
        GameStateManager.DeactivateChildren(objectScreenMaskBack2, (isModal && hit_back2));
        objectScreenMaskBack2.SetActive(isModal && hit_back2);

        bool hit_secretary = IsExistSecretaryDialog;
        GameStateManager.DeactivateChildren(objectScreenMaskSecretary, (isModal && hit_secretary));
        objectScreenMaskSecretary.SetActive(isModal && hit_secretary);

        // Error and Warning dialogs, both created under CanvasError, share the error mask.
        bool hit_error = IsExistErrorDialog | IsExistWarningDialog;
        GameStateManager.DeactivateChildren(objectScreenMaskError, (isModal && hit_error));
        objectScreenMaskError.SetActive(isModal && hit_error);

        // While any slot is filled, every dialog mask gets an opaque white Image colour, the
        // secretary mask only outside clear mode. With all slots empty, the masks are reset to
        // fully transparent.
        if (IsExistDialogAll == true)
        {
            var graphic = objectScreenMaskAppli.GetComponent<Image>();
			graphic.color = new Color(1f,1f,1f,1f);
			graphic = objectScreenMaskSystem.GetComponent<Image>();
            graphic.color = new Color(1f,1f,1f,1f);
            graphic = objectScreenMaskBack.GetComponent<Image>();
            graphic.color = new Color(1f,1f,1f,1f);
            graphic = objectScreenMaskBack2.GetComponent<Image>();
            graphic.color = new Color(1f,1f,1f,1f);
            graphic = objectScreenMaskError.GetComponent<Image>();
            graphic.color = new Color(1f,1f,1f,1f);
            // In clear mode the secretary mask keeps the alpha-0 colour set by
            // CallSecretaryDialog.
            if (m_isClearSecretary == false)
            {
                graphic = objectScreenMaskSecretary.GetComponent<Image>();
                graphic.color = new Color(1f,1f,1f,1f);
            }
        }
        else
        {
            var graphic = objectScreenMaskAppli.GetComponent<Image>();
            graphic.color = new Color(0f,0f,0f,0f);
            graphic = objectScreenMaskSystem.GetComponent<Image>();
            graphic.color = new Color(0f,0f,0f,0f);
            graphic = objectScreenMaskBack.GetComponent<Image>();
            graphic.color = new Color(0f,0f,0f,0f);     
            graphic = objectScreenMaskBack2.GetComponent<Image>();
            graphic.color = new Color(0f,0f,0f,0f);
            graphic = objectScreenMaskSecretary.GetComponent<Image>();
            graphic.color = new Color(0f,0f,0f,0f);
            graphic = objectScreenMaskError.GetComponent<Image>();
            graphic.color = new Color(0f,0f,0f,0f);
        }
    }

    /// <summary>
    /// True while at least one AddModal is unmatched, including those made by StartDialog and
    /// AddNetworkAccess.
    /// </summary>
    public bool IsModal
    {
        get { return countModal > 0; }
	}

    // ネットワークアクセスを有効化
    public void AddNetworkAccess()
    {
        // マスクも有効化
        this.countNetworkAccess++;
        // AddModal refreshes the masks after the network count is already raised, so the disable
        // mask turns on within this same call.
        AddModal();

        UpdateNetworkAccess();
    }

    // ネットワークアクセスを無効化
    public void SubNetworkAccess()
    {
        // Decremented before the check, like SubModal. A negative count throws before the mark or
        // masks update.
        countNetworkAccess--;
        if (countNetworkAccess < 0)
        {
            throw new Exception ("DialogManager#SubNetworkAccess wrong count="+countNetworkAccess);
        }

        // The network count drops before SubModal, so its UpdateModal sees the request gone and
        // the disable mask can switch off.
        UpdateNetworkAccess();

        // マスクも無効化
        this.SubModal();
    }

    // ネットワークアクセスの更新
    private void UpdateNetworkAccess()
    {
        // The mark shows only while requests are pending and NowLoadingImage.Instance.IsEnable()
        // is false. For example, a count of 1 with the loading image enabled hides the mark.
        bool isEnable = this.IsNetworkAccess;
		if (isEnable && NowLoadingImage.Instance.IsEnable())
		{
			isEnable = false;
		}
		SetLoadingCircleActive(isEnable);
    }

    /// <summary>
    /// True while at least one AddNetworkAccess is unmatched. UpdateModal reads it to decide the
    /// disable mask.
    /// </summary>
    public bool IsNetworkAccess
    {
        get { return countNetworkAccess > 0; }
    }

    // ダイアログを生成(汎用メッセージ)
    private Dialog CreateDialogBase(string message, BaseDialog.ButtonType buttonType, bool is_rich = true, string title = null, string ok_name = null, bool is_tap_here = false, TextAnchor alignment = TextAnchor.UpperCenter)
    {
        // Generic message dialog on CanvasDialog. The button text is ok_name if given, otherwise
        // the MSG_COMMON_B_OK text. It goes to the OK button for Ok/OkClose and to the Yes button
        // for YesNo/YesNoClose; any other type gets no name here.
        var prefab = Resources.Load(e_PrefabDialogBase);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[0]).transform, false);
        var dialogBase = obj.GetComponent<BaseDialog>();
        dialogBase.SetMessage(message);
        dialogBase.SetButtonType(buttonType);
        // The input field is disabled for plain messages. CallAppliDialogBaseInput sets its own
        // field parameters after creation.
        dialogBase.SetDisableInputField();
        dialogBase.SetRichText(is_rich);
        dialogBase.SetAlignment(alignment);
        dialogBase.SetTapHere(is_tap_here);
        dialogBase.SetTitle(title);
        string ok_str = (ok_name != null) ? ok_name : TextDataManager.Change("MSG_COMMON_B_OK");
        switch (buttonType)
        {
            case BaseDialog.ButtonType.Ok:
            case BaseDialog.ButtonType.OkClose:
                dialogBase.SetOkButtonName(ok_str);
                break;
            case BaseDialog.ButtonType.YesNo:
            case BaseDialog.ButtonType.YesNoClose:
                dialogBase.SetYesButtonName(ok_str);
                break;
        }
        return dialogBase;
    }

    // ダイアログを生成(エラーメッセージ)
    // ==========================================================================
    /*!
        @brief      ダイアログ生成（エラーメッセージ専用）
        @param      message : メッセージ
        @param      buttonType : ボタンの種類
        @param      isClose : メッセージをクローズアップ表示するかどうかのフラグ
        @param      statusCode : ステータスコード
        @param      is_sound : エラー音を鳴らすかどうかのフラグ
        @param      ok_name : OKボタンの文言。nullだったらTextdataのTextが使われる
        @return     ダイアログ
    */
	// ==========================================================================
    private Dialog CreateDialogError(string message, BaseDialog.ButtonType buttonType, bool isClose, Network.StatusCode statusCode, bool is_sound, string ok_name)
	{
		// Same base prefab as CreateDialogBase, but on CanvasError, always with rich text, and
		// with no title or alignment options.
		var prefab = Resources.Load(e_PrefabDialogBase);
		var obj = Instantiate(prefab) as GameObject;
		obj.transform.SetParent (transform.Find (CANVAS_NAME_TABLE [1]).transform, false);
		
		// Sound.SE.ID_002 plays only when the caller allows sound and ResultSoundManager accepts
		// the status code. The default SUCCESS code goes through the same check.
		if (ResultSoundManager.IsResultSound(statusCode) == true
		 && (is_sound == true)) {
			Sound.Play(Sound.SE.ID_002);
		}
		
		var dialogBase = obj.GetComponent<BaseDialog>();
        dialogBase.SetMessage(message);
        dialogBase.SetButtonType(buttonType);
		dialogBase.SetDisableInputField();
		dialogBase.SetRichText(true);
		// isClose goes to BaseDialog.SetClose; the short CallAppliDialogError overload passes
		// true.
		dialogBase.SetClose(isClose);

        string ok_str = (ok_name != null) ? ok_name : TextDataManager.Change("MSG_COMMON_B_OK");

        switch (buttonType)
        {
            case BaseDialog.ButtonType.Ok:
            case BaseDialog.ButtonType.OkClose:
                dialogBase.SetOkButtonName(ok_str);
                break;
            case BaseDialog.ButtonType.YesNo:
            case BaseDialog.ButtonType.YesNoClose:
                dialogBase.SetYesButtonName(ok_str);
                break;
        }
        return dialogBase;
    }

    // ダイアログを生成(ボタン名を変更できる汎用メッセージダイアログ)
    private Dialog CreateDialogChangeButtonBase(string message, BaseDialog.ButtonType buttonType, string left, string right)
    {
        // Base prefab on CanvasDialog with caller-chosen texts for both buttons. Rich text, title,
        // alignment and tap-here are not set here.
        var prefab = Resources.Load(e_PrefabDialogBase);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[0]).transform, false);
        var dialogBase = obj.GetComponent<BaseDialog>();
        dialogBase.SetMessage(message);
        dialogBase.SetButtonType(buttonType);
        dialogBase.SetDisableInputField();
        dialogBase.SetButtonName(left, right);
        return dialogBase;
    }

    // ダイアログを作成(警告メッセージ)
    private WarningDialog createDialogWarning(string message)
    {
        // The warning dialog goes to CanvasError by its literal name, the same canvas as index 1
        // of the table.
        var prefab = Resources.Load(e_PrefabDialogWarning);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasError").transform, false);
        var dialogWarning = obj.GetComponent<WarningDialog>();
        dialogWarning.SetParameterWarning(message);
        return dialogWarning;
    }

	// ダイアログを作成(特別ボーナス)
	private Login.SpecialBonusDialog createDialogSpecialBonus(LoginBonusSpecial bonus)
	{
		var prefab = Resources.Load(e_PrefabDialogSpecialBonus);

        // Canvas Back2Dialogの下に生成する
		var parent = transform.Find(CANVAS_NAME_TABLE[6]).transform;
		var obj = Instantiate(prefab, parent, false) as GameObject;

		var dialogSpecialBonus = obj.GetComponent<Login.SpecialBonusDialog>();
		dialogSpecialBonus.Init(bonus);
		
		return dialogSpecialBonus;
	}

    // ダイアログを作成(お知らせ)
    private NewsDialog CreateDialogNews()
    {
        // News dialog on CanvasBackDialog; SetInit runs before StartDialog.
        var prefab = Resources.Load(e_PrefabDialogNews);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasBackDialog").transform, false);
        var dialogNews = obj.GetComponent<NewsDialog>();
        dialogNews.SetInit();
        return dialogNews;
    }

    // WebView
    private WebViewDialog CreateDialogWebView(WebViewDialog.ButtonType buttonType, string title, string btn_text, string url, bool isSecretary, bool is_news)
	{
		// An empty or null url returns null before any prefab is loaded. CallWebViewDialog then
		// returns null without filling a slot or raising the modal count.
		if (string.IsNullOrEmpty(url) == true)
		{
			return null;
		}
		
		var prefab = Resources.Load(e_PrefabDialogWebWindow);
		GameObject obj = null;
		// A prefab path that loads nothing also yields null here, rather than an exception.
		if ( prefab != null )
		{
			obj = Instantiate(prefab) as GameObject;
		}
		if ( obj == null ) return null;
		obj.transform.SetParent (transform.Find (CANVAS_NAME_TABLE[0]).transform, false);
		WebViewDialog webViewDialog = obj.GetComponent <WebViewDialog>();
        // Open(url) is called before StartDialog registers the dialog and calls Enter.
        webViewDialog.SetParam(title, btn_text, buttonType, isSecretary, is_news);
        webViewDialog.Open(url);
		
		return webViewDialog;
	}

	// ダイアログを作成(秘書メッセージ)
    private SecretaryManager CreateDialogSecretary(string title, string message, bool is_down_enable)
    {
		// Secretary dialog on CanvasSecretary (index 3). mIsDialog and the down-enable flag are
		// set before the message.
		var prefab = Resources.Load(e_PrefabDialogSecretary);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[3]).transform, false);
        var secretary = obj.GetComponent<SecretaryManager>();

        secretary.mIsDialog = true;
        secretary.SetIsDownEnable(is_down_enable);

		secretary.SetMessage(title, message);

		return secretary;
	}

	// ダイアログを作成(秘書「的中賞品」メッセージ)
	private SecretaryWindow CreateDialogSecretaryWindow(string title, string message, SecretaryWindow.ButtonType buttonType, List<AwardItem> list)
	{
		// Secretary award window, also on CanvasSecretary, using the SecretaryWindow slot, which
		// is separate from Secretary. StartAnimation begins before the dialog is registered.
		var prefab = Resources.Load(e_PrefabDialogSecretaryWindow);
		var obj = Instantiate(prefab) as GameObject;

        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[3]).transform, false);
        var secretaryWindow = obj.GetComponent<SecretaryWindow>();

        secretaryWindow.SetButtonType(buttonType);
		secretaryWindow.SetAwardItemData(list);
		
		secretaryWindow.SetTitle(title);
		secretaryWindow.SetMessage(message);

		secretaryWindow.StartAnimation();

		return secretaryWindow;
	}

	// ダイアログを作成(報酬獲得)
    private AwardDialog CreateDialogAward(string title, string message, AwardDialog.ButtonType buttonType, AwardPanel.ITEM_PARAM[] param, AwardIcon.SubInfo sub_info=null)
    {
        // Award dialog on CanvasBackDialog. The message goes to mTitleText, while the title goes
        // through SetTitle.
        var prefab = Resources.Load(e_PrefabDialogAward);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasBackDialog").transform, false);
        var award = obj.GetComponent<AwardDialog>();
        
        award.SetButtonType(buttonType);
        award.SetTitle(title);
        award.mTitleText = message;
        
        // param is read without a null check, so callers must pass an array; an empty array gives
        // a dialog with no entries. Each entry is added with the same sub_info.
        for (int i = 0 ; i < param.Length ; i++)
        {
            award.AddParam(param[i], sub_info);
        }
        
        return award;
	}
	
	// ダイアログを作成（レベルアップ）
    private LevelUpDialog CreateDialogLevelUp(string title, string message, LevelUpDialog.ButtonType buttonType, LevelUpReportData.ListItemParam[] param)
	{
		// Multi-entry level-up dialog on CanvasDialog. Unlike the single version, it calls
		// PlayJingle during creation.
		var prefab = Resources.Load(e_PrefabDialogLevelUp);
		var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[0]).transform, false);
        var levelUp = obj.GetComponent<LevelUpDialog>();
		
        levelUp.SetButtonType(buttonType);
        levelUp.SetTitle(title);
        levelUp.PlayJingle();
		levelUp.mTitleText = message;
		
        for (int i = 0 ; i < param.Length ; i++)
        {
            levelUp.AddParam(param[i]);
        }
        
        return levelUp;
	}

    // ダイアログを作成（ミッション報酬）
    private MissionAwardDialog CreateDialogMissionAward(MissionAwardPanel.MISSION_PARAM[] param)
    {
        // Mission award dialog on CanvasDialog. param must be non-null, and each entry is added in
        // order.
        var prefab = Resources.Load(e_PrefabDialogMissionAward);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[0]).transform, false);
        var missionAward = obj.GetComponent<MissionAwardDialog>();

        for (int i = 0; i < param.Length; i++)
        {
            missionAward.AddParam(param[i]);
        }

        return missionAward;
    }
	
	// ダイアログを作成（レベルアップ・単一）
    private LevelUpDialog CreateDialogLevelUpSingle(string title, string message, LevelUpDialog.ButtonType buttonType, LevelUpReportData.ListItemParam param)
	{
		// The single-entry version loads its own prefab and adds exactly one param; no jingle call
		// is made here.
		var prefab = Resources.Load(e_PrefabDialogLevelUpSingle);
		var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[0]).transform, false);
        var levelUp = obj.GetComponent<LevelUpDialog>();
		
        levelUp.SetButtonType(buttonType);
        levelUp.SetTitle(title);
		levelUp.mTitleText = message;
		
        levelUp.AddParam(param);
        
        return levelUp;
    }

    // ダイアログを作成（アイテム）
    private ItemDialog CreateDialogItem(ItemDialog.ButtonType type, ItemStack itemStack, int id, int iap_id, int limit, string price, UserShop user_shop_data, List<int> campaign_item_id_list = null, AwardIcon.SubInfo sub_info = null)
    {
        // Item dialog on CanvasDialog. A non-null itemStack shows an owned item. A null itemStack
        // switches to shop mode, which uses id, iap_id, limit, price, shop data and the campaign
        // list instead.
        var prefab = Resources.Load(e_PrefabDialogItem);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[0]).transform, false);
        var item = obj.GetComponent<ItemDialog>();
        item.mIsDialog = true;
        if (itemStack != null)
        {
            item.SetParameterUserItem(type, itemStack, sub_info);
        }
        else
        {
            item.SetParameterShopItem(type, id, iap_id, limit, price, user_shop_data, campaign_item_id_list, sub_info);
        }
        return item;
    }

    /// <summary>
    /// Same item prefab, but mIsDialog is not set, and shop mode receives null for price, shop
    /// data, campaign list and sub-info.
    /// </summary>
    private ItemDialog CreateDialogItemTrade(ItemDialog.ButtonType type, ItemStack itemStack, int id, int iap_id, int limit)
    {
        var prefab = Resources.Load(e_PrefabDialogItem);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[0]).transform, false);
        var item = obj.GetComponent<ItemDialog>();
        if (itemStack != null)
        {
            item.SetParameterUserItem(type, itemStack, null);
        }
        else
        {
            item.SetParameterShopItem(type, id, iap_id, limit, null, null, null, null);
        }
        return item;
    }

	// ダイアログを作成（未成年プロテクト）
	private YoungProtectDialog CreateDialogYoungProtect()
	{
		// Age-confirmation dialog on CanvasDialog with no set-up of its own. UpdateModal masks it
		// with the back group.
		var prefab = Resources.Load(e_PrefabDialogYoungProtect);
		var obj = Instantiate(prefab) as GameObject;
		obj.transform.SetParent(transform.Find("CanvasDialog").transform, false);
		var dlg = obj.GetComponent<YoungProtectDialog>();
		return dlg;
	}
	
	// ダイアログを作成（スキルボール選手選択）
	private SkillBallDialog CreateDialogSkillBallPlayerSelect(SkillBallDialog.ButtonType type, string title, OwnedFootballerData[] data, int itemId)
    {
        // Player-selection step on CanvasSkillDialog, given the owned footballer array and the
        // item id.
        var prefab = Resources.Load(e_PrefabDialogSkillBall);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasSkillDialog").transform, false);
        var item = obj.GetComponent<SkillBallDialog>();
		item.SetParameterOwnedFootballerDataList(type, data, itemId);
		item.SetTitleText(title);
        return item;
    }
	
	// ダイアログを作成（スキルボールスキル選択）
	private SkillBallDialog CreateDialogSkillBallSkillSelect(SkillBallDialog.ButtonType type, OwnedFootballerData data, int itemId)
    {
        // Skill-selection step for one footballer, using the second skill-ball prefab. It occupies
        // the same SkillBall slot as the player step, so the first step must be closed before this
        // one opens.
        var prefab = Resources.Load(e_PrefabDialogSkillBall2);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasSkillDialog").transform, false);
        var item = obj.GetComponent<SkillBallDialog>();
		item.SetParameterOwnedFootballerData(type, data, itemId);
        return item;
    }

    // ダイアログを作成（アイテムリスト）
    private ItemBaseScene CreateDialogItemList(ItemCategoryId category)
    {
        // Item list on CanvasBackDialog. This list, the trade list and the present list all open
        // in the ItemList slot, so only one of them can be open at a time.
        var prefab = Resources.Load(e_PrefabDialogItemList);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasBackDialog").transform, false);
        var item = obj.GetComponent<ItemBaseScene>();
        item.mIsDialog = true;
        item.Init(category);
        return item;
    }

    /// <summary>
    /// Trade list variant; Init takes the category and the user's trade items.
    /// </summary>
    private TradeWindowDialog CreateDialogItemTradeList(UserTradeItem[] userTradeItemList, ItemCategoryId category)
    {
        var prefab = Resources.Load(e_PrefabDialogItemTradeList);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasBackDialog").transform, false);
        var item = obj.GetComponent<TradeWindowDialog>();
        item.mIsDialog = true;
        item.Init(category, userTradeItemList);
        return item;
    }

    // ダイアログを作成（アイテムショップ）
    private ItemShopDialog CreateDialogShopList(ItemShopDialog.DrawType drawType, int item_id)
    {
        // Shop list on CanvasBackDialog, with the draw type and an item id passed to Init.
        var prefab = Resources.Load(e_PrefabDialogShopList);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasBackDialog").transform, false);
        var item = obj.GetComponent<ItemShopDialog>();
        item.mIsDialog = true;
        item.Init(drawType, item_id);
        return item;
    }

    // ダイアログを作成（プレゼント一覧）
    private ItemPresentScene CreateDialogPresentList(OtherUser otherUser)
    {
        // The present list shares the ItemList slot and the list masks; Init takes the other user.
        var prefab = Resources.Load(e_PrefabDialogPresentList);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasBackDialog").transform, false);
        var item = obj.GetComponent<ItemPresentScene>();
        item.mIsDialog = true;
        item.Init(otherUser);
        return item;
    }

    // ダイアログを作成（メダル交換）
    private ExchangeDialog CreateDialogExchangePlayer(ExchangeDialog.ButtonType type, ExchangeMedalData exchangeMedalData, int now_exchange_count)
    {
        // Player exchange prefab on CanvasSkillDialog; the item variant below takes the same
        // arguments.
        var prefab = Resources.Load(e_PrefabDialogExchangePlayer);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasSkillDialog").transform, false);
        var item = obj.GetComponent<ExchangeDialog>();
		item.SetParameterExchangeItem(type, exchangeMedalData, now_exchange_count);
        return item;
    }
	
	// ダイアログを作成（メダル交換）
    private ExchangeDialog CreateDialogExchangeItem(ExchangeDialog.ButtonType type, ExchangeMedalData exchangeMedalData, int now_exchange_count)
    {
        var prefab = Resources.Load(e_PrefabDialogExchangeItem);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasSkillDialog").transform, false);
        var item = obj.GetComponent<ExchangeDialog>();
		item.SetParameterExchangeItem(type, exchangeMedalData, now_exchange_count);
        return item;
    }
	
	// ダイアログを作成（チケット交換）
    private ExchangeTicketsExchangeDialog CreateDialogExchangeTicketPlayer(ExchangeTicketsExchangeDialog.ButtonType type, ExchangeTicketsData exchange_ticket_data, int now_exchange_count)
    {
        // The ticket variants mirror the medal ones and register in the ExchangeTicket slot.
        var prefab = Resources.Load(e_PrefabDialogExchangeTicketPlayer);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasSkillDialog").transform, false);
        var item = obj.GetComponent<ExchangeTicketsExchangeDialog>();
		item.SetParameterExchangeItem(type, exchange_ticket_data, now_exchange_count);
        return item;
    }
	
	// ダイアログを作成（チケット交換）
    private ExchangeTicketsExchangeDialog CreateDialogExchangeTicketItem(ExchangeTicketsExchangeDialog.ButtonType type, ExchangeTicketsData exchange_ticket_data, int now_exchange_count)
    {
        var prefab = Resources.Load(e_PrefabDialogExchangeTicketItem);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasSkillDialog").transform, false);
        var item = obj.GetComponent<ExchangeTicketsExchangeDialog>();
		item.SetParameterExchangeItem(type, exchange_ticket_data, now_exchange_count);
        return item;
    }

    // ダイアログを作成（実績一覧）
    private AchievementDialog CreateDialogAchievementList()
    {
        // Achievement list on CanvasBackDialog with no set-up call.
        var prefab = Resources.Load(e_PrefabDialogAchievementList);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasBackDialog").transform, false);
        var item = obj.GetComponent<AchievementDialog>();
        return item;
    }

	private SelectWindowDialog CreateDialogSelect (
		SelectWindowDialog.ButtonType buttonType
		, SelectWindowDialog.DataParam[] param
		, int no
        , SelectWindowDialog.TitleType type
        , bool is_priority_up = false
		, string title = null
        , string sub_title = null)
    {
        // The flag is stored on the manager, not the window, so the mask choice in UpdateModal
        // follows the most recent select call.
        m_isPriorityUp = is_priority_up;
		
		// 選択ウィンドウの生成
		var prefab = Resources.Load(e_PrefabDialogSelectWindow);
		var obj = Instantiate(prefab) as GameObject;

        // The default layer is CanvasBackDialog (index 2); priority-up moves the window to
        // CanvasDialog (index 0).
        string canvas = CANVAS_NAME_TABLE[2];

        if (m_isPriorityUp)
        {
            canvas = CANVAS_NAME_TABLE[0];
        }
		obj.transform.SetParent (transform.Find (canvas).transform, false);
		SelectWindowDialog selectWindow = obj.GetComponent <SelectWindowDialog>();
		selectWindow.SetButtonType (buttonType);
        selectWindow.SetTitleType(type, title, sub_title);
		// Only entry no is flagged as selected. With no = 1 and three entries, the flags are
		// false, true, false; a no outside the array flags none.
		for (int i=0; i<param.Length; i++)
		{
			bool flg = false;
			if (i==no){flg=true;}
			selectWindow.AddObjectParam (param[i],flg);
		}
		return selectWindow;
		
	}

    /// <summary>
    /// Division dialog on CanvasBackDialog with no set-up call.
    /// </summary>
    private DivisionSelectDialog CreateDialogDivision()
    {
        var prefab = Resources.Load(e_PrefabDialogDivision);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasBackDialog").transform, false);
        var dlg = obj.GetComponent<DivisionSelectDialog>();
        return dlg;
    }

    /// <summary>
    /// Purchase confirmation on CanvasDialog. money arrives as text; the int overload of
    /// CallItemBuyDialog converts it with ToString.
    /// </summary>
    private ItemBuyDialog CreateDialogItemBuyWindow(string title, string sub_title, string message, string money, int purchase_type, ItemBuyDialog.BUTTON_TYPE buttonType)
    {
        var prefab = Resources.Load(e_PrefabDialogItemBuyWindow);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[0]).transform, false);
        var dlg = obj.GetComponent<ItemBuyDialog>();

        dlg.SetMessage(title, sub_title, message, money, purchase_type);
        dlg.SetButtonType(buttonType);

        return dlg;
    }

    /// <summary>
    /// Training result window on CanvasDialog. A null delay is passed through to
    /// SetOkButtonDelayTime unchanged.
    /// </summary>
    private TrainingResultCommonWindow createDialogTrainingResultWindow(string title, string message, List<TrainingResultCommonWindow.PanelParam> param_list, float? button_delay_time = null)
    {
        var prefab = Resources.Load(e_PrefabDialogTrainingResultWindow);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[0]).transform, false);
        var dlg = obj.GetComponent<TrainingResultCommonWindow>();

        dlg.SetTitle(title);
        dlg.SetInfo(message);
        dlg.SetOkButtonDelayTime(button_delay_time);
        dlg.SetPanelParam(param_list);

        return dlg;
    }

    /// <summary>
    /// Coin purchase confirmation on CanvasDialog; all three values arrive as strings.
    /// </summary>
    private BfbCoinBuyDialog createDialogBfbCoinBuyWindow(string name, string bfb_coin_num, string free_coin_num)
    {
        var prefab = Resources.Load(e_PrefabDialogBfbCoinBuyWindow);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[0]).transform, false);
        var dlg = obj.GetComponent<BfbCoinBuyDialog>();

        dlg.SetMessage(name, bfb_coin_num, free_coin_num);

        return dlg;
    }

    /// <summary>
    /// Search window on CanvasBackDialog (index 2). SetMode runs after the parameters, title, info
    /// and button text are set, and SetCloseMessage is applied only when is_close_message is true.
    /// </summary>
    private SearchDialog createDialogSearchWindow(string title, string message, string button_text, SearchDialog.SearchTopClass param, bool is_close_message, bool is_empty_close)
    {
        var prefab = Resources.Load(e_PrefabDialogSearchWindow);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[2]).transform, false);
        var dlg = obj.GetComponent<SearchDialog>();

        dlg.SetParam(param);
        dlg.SetTitle(title);
        dlg.SetInfoText(message);
        dlg.SetDecideButtonText(button_text);
        dlg.SetMode();
        dlg.SetIsEmptyClose(is_empty_close);
        if (is_close_message == true)
        {
            dlg.SetCloseMessage();
        }

        return dlg;
    }

    // ダイアログを作成（簡易チュートリアル）
    private SimpleTutorialDialog createDialogSimpleTutorial(Define.SimpleTutorialGroup simple_tutorial_group)
    {
        // Simple tutorial on CanvasBackDialog, initialised with the tutorial group.
        var prefab = Resources.Load(e_PrefabDialogSimpleTutorial);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find("CanvasBackDialog").transform, false);
        var dialogSimpleTutorial = obj.GetComponent<SimpleTutorialDialog>();
        dialogSimpleTutorial.Init(simple_tutorial_group);
        return dialogSimpleTutorial;
    }

    // ダイアログを作成（説明書 - 団ログ）
    private UnionLogWindow createDialogUnionLogWindow(string title, List<GuildNotice> guild_data, int total_count, UnionLogWindow.Callback callbackPage)
    {
        // Union log on CanvasSkillDialog (index 4). With null guild_data or a missing component,
        // nothing is configured or activated, and the dialog is returned in the prefab's own
        // state.
        var prefab = Resources.Load(e_PrefabDialogUnionLogWindow);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
        var dlg = obj.GetComponent<UnionLogWindow>();

        if ((dlg != null) && (guild_data != null))
        {
            dlg.SetTitle(title);
            dlg.SetTotalCount(total_count);
            dlg.SetCallback(callbackPage);

            // One panel is added per notice, in list order. total_count and callbackPage are set
            // separately for paging.
            for (int i = 0; i < guild_data.Count; i++)
            {
                dlg.AddPanel(guild_data[i]);
            }
            // Activation happens only in this configured branch.
            dlg.gameObject.SetActive(true);
        }
        return dlg;
    }

    // ダイアログを作成（スカウト -  スカウト募集文章表示）
    private FreeOfferReadingWindow createDialogFreeOfferReadingWindow(GuildScoutUser guild_scout_data)
    {
        // Scout text window on CanvasSkillDialog; SetText receives the scout user data.
        var prefab = Resources.Load(e_PrefabDialogFreeOfferReadingWindow);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
        var dlg = obj.GetComponent<FreeOfferReadingWindow>();
        dlg.SetText(guild_scout_data);
        return dlg;
    }

    // ダイアログを作成（団作成ダイアログ）
    private UnionInfoWindow createDialogUnionInfoWindow(UnionInfoWindow.Type type, Guild guild, GuildStatus status)
    {
        // Union info window on CanvasBackDialog (index 2), unlike the other union windows on index
        // 4. UpdateModal masks it with the back group accordingly.
        var prefab = Resources.Load(e_PrefabDialogUnionInfoWindow);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[2]).transform, false);
        var dlg = obj.GetComponent<UnionInfoWindow>();
        dlg.SetData(type, guild, status);
        return dlg;
    }

    // ダイアログを作成（説明書 - 団タイトル）
    private UnionTrophyInfoWindow createDialogUnionTrophyInfoWindow(string info, string date)
    {
        // The trophy info, invitation and human-resource windows below all sit on
        // CanvasSkillDialog and are masked by the System mask.
        var prefab = Resources.Load(e_PrefabDialogUnionTrophyInfoWindow);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
        var dlg = obj.GetComponent<UnionTrophyInfoWindow>();
        dlg.SetData(info, date);
        return dlg;
    }

    // ダイアログを作成（勧誘団ダイアログ）
    private UnionInvitationWindow createDialogUnionInvitationWindow(UnionInvitationWindow.Type type, GuildScoutUser data)
    {
        var prefab = Resources.Load(e_PrefabDialogUnionInvitationWindow);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
        var dlg = obj.GetComponent<UnionInvitationWindow>();
        dlg.SetData(type, data);
        return dlg;
    }

    // ダイアログを作成（進退ダイアログ）
    private UnionHumanResourceWindow createDialogUnionHumanResourceWindow(UnionHumanResourceWindow.Type type)
    {
        var prefab = Resources.Load(e_PrefabDialogUnionHumanResourceWindow);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
        var dlg = obj.GetComponent<UnionHumanResourceWindow>();
        dlg.SetData(type);
        return dlg;
    }


	// ダイアログを作成（アリーナマッチ参加確認ダイアログ）
	private Arena.ArenaMatchConfirmDialog createDialogArenaMatchConfirmDialog(GameStateManager.ArenaMatchType arena_match_type)
	{
		// Arena match confirm on CanvasSkillDialog, set up with the match type.
		var prefab = Resources.Load(e_PrefabDialogArenaMatchConfirm);
		var obj = Instantiate(prefab) as GameObject;
		obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
		var dialog_arena_match_confirm = obj.GetComponent<Arena.ArenaMatchConfirmDialog>();
		dialog_arena_match_confirm.SetParameterArenaMatchConfirm(arena_match_type);
		return dialog_arena_match_confirm;
	}

	// ダイアログを作成（アリーナマッチ参加確認ダイアログ）
	private Arena.ArenaMatchOpponentConfirmDialog createDialogArenaMatchOpponentConfirmDialog(Opponent opponent, Arena.ArenaFootballerItem.TextureDictParam texture_dict_param)
	{
		var prefab = Resources.Load(e_PrefabDialogArenaMatchOpponentConfirm);
		// Instantiated directly under CanvasSkillDialog. The opponent and the texture dictionary
		// parameters reach the dialog before it is registered.
		var obj = Instantiate(prefab,transform.Find(CANVAS_NAME_TABLE[4]).transform)as GameObject;
		var dialog_arena_match_opponent_confirm = obj.GetComponent<Arena.ArenaMatchOpponentConfirmDialog>();
		dialog_arena_match_opponent_confirm.SetParameterArenaMatchOpponentConfirm(opponent,texture_dict_param);
		return dialog_arena_match_opponent_confirm;
	}
	
	// ダイアログを作成（アリーナマッチポイント表示ダイアログ）
	private Arena.ArenaMatchPointDialog createDialogArenaMatchPointDialog(int maxPoint, int getPoint, int currentPoint, int streakCount, ArenaMatchResult.ResultType result)
	{
		// Point dialog on CanvasSkillDialog; all point values and the result type go to Init.
		var prefab = Resources.Load(e_PrefabDialogArenaMatchPoint);
		var obj = Instantiate(prefab) as GameObject;
		obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
		var dlg_arena_match_point = obj.GetComponent<Arena.ArenaMatchPointDialog>();
		dlg_arena_match_point.Init(maxPoint, getPoint, currentPoint, streakCount, result);
		return dlg_arena_match_point;
	}

    // ダイアログを作成（アリーナ開催詳細ダイアログ）
    private Arena.ArenaRankingDetailDialog createDialogRankingDetailDialog(int scheduleId, Dialog.Callback callback)
    {
        // Ranking detail on CanvasBackDialog. The callback goes to Init as well as, later, to
        // StartDialog. CallArenaRankingDetailDialog reads m_isError after this Init.
        var prefab = Resources.Load(e_PrefabDialogRankingDetail);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(
            transform.Find(CANVAS_NAME_TABLE[2]).transform, false);
        var dlg_ranking_detail = obj.GetComponent<Arena.ArenaRankingDetailDialog>();
        dlg_ranking_detail.Init(scheduleId, callback);
        return dlg_ranking_detail;
    }

	// ダイアログを作成（アリーナ対戦相手を探す）
	private Arena.ArenaOpponentSearchDialog createArenaOpponentSearchDialog(Dialog.Callback callback)
	{
		// Opponent search on CanvasSkillDialog; Init takes no arguments.
		var prefab = Resources.Load(e_PrefabDialogOpponentSearch);
		var obj = Instantiate(prefab) as GameObject;
		obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
		var dlg_opponent_search = obj.GetComponent<Arena.ArenaOpponentSearchDialog>();
		dlg_opponent_search.Init();
		return dlg_opponent_search;
	}

	/// <summary>
	/// Scout multi-play dialog on CanvasSkillDialog; Init takes the content text and the play
	/// count.
	/// </summary>
	private ArenaScoutMultiplePlayDialog createArenaScoutMultiplePlayDialog(string content, int multiCount, Dialog.Callback callback)
	{
		var prefab = Resources.Load(e_PrefabDialogArenaScoutMultiplePlay);
		var obj = Instantiate(prefab) as GameObject;
		obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
		var arena_scout_multiple_play = obj.GetComponent<ArenaScoutMultiplePlayDialog>();
		arena_scout_multiple_play.Init(content, multiCount);
		return arena_scout_multiple_play;
	}

    // ダイアログを作成（リーグパック取得）
    private Arena.ArenaLeagueAwardListDialog createDialogArenaLeagueAwardList(
															List<List<AwardItem>> joinAwards
															,List<List<AwardItem>> classAwards
															, Dialog.Callback callback)
    {
        // League pack list built from join and class award lists. The ranking variant below uses
        // the same prefab and slot, with a schedule id instead.
        var prefab = Resources.Load(e_PrefabDialogLeagueAwardList);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
        var dlg_league_award_list = obj.GetComponent<Arena.ArenaLeagueAwardListDialog>();
		dlg_league_award_list.Init(joinAwards, classAwards);
        return dlg_league_award_list;
    }
    
	// ダイアログを作成（ランキングパック取得）
    private Arena.ArenaLeagueAwardListDialog createDialogArenaRankingAwardList(int scheduleId, Dialog.Callback callback)
    {
        var prefab = Resources.Load(e_PrefabDialogLeagueAwardList);
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(transform.Find(CANVAS_NAME_TABLE[4]).transform, false);
        var dlg_league_award_list = obj.GetComponent<Arena.ArenaLeagueAwardListDialog>();
		dlg_league_award_list.Init(scheduleId);
        return dlg_league_award_list;
    }


	// ダイアログを開始(共通)
	private void StartDialog(CallType type, Dialog dialog, Dialog.Callback callback)
	{
		// Opening a type that is already open throws. The current dialog of that type must be
		// closed or destroyed first.
		if (IsExistDialog(type) == true)
		{
			throw new Exception ("DialogManager#StartDialog exist type="+type);
        }
        // The CallType is stored on the dialog so CallbackDialog can find its slot later.
        dialog.CallType = type;
        {
            // init.
            Vector3 pos = dialog.transform.position;

            // Every type gets z 0 except Secretary, whose case assigns its own current z and so
            // leaves it unchanged.
            switch (dialog.CallType)
            {
                case CallType.News:
                case CallType.SpecialBonus:
                    pos.z = 0f;
                    break;
                case CallType.Base:
                case CallType.Appli:
                case CallType.Error:
                case CallType.Warning:
                case CallType.Award:
                case CallType.Level:
                case CallType.MissionAward:
                case CallType.Item:
                case CallType.SkillBall:
                case CallType.ItemList:
                case CallType.ShopList:
                case CallType.MedalExchange:
                case CallType.AchievementList:
                case CallType.SecretaryWindow:
				case CallType.SelectWindow:
                case CallType.WebView:
                case CallType.Division:
                case CallType.ItemBuy:
                case CallType.TrainingResult:
                case CallType.BfbCoinBuy:
                case CallType.YoungProtect:
				case CallType.ExchangeTicket:
				case CallType.Search:
				case CallType.SimpleTutorial:
                case CallType.UnionLogWindow:
				case CallType.FreeOfferReadingWindow:
                case CallType.UnionInfoWindow:
                case CallType.UnionTrophyInfoWindow:
                case CallType.UnionInvitationWindow:
                case CallType.UnionHumanResourceWindow:
				case CallType.ArenaMatchConfirm:
				case CallType.ArenaMatchOpponentConfirm:
				case CallType.ArenaMatchPoint:
                case CallType.ArenaRankingDetail:
                case CallType.ArenaLeagueAwardList:
                case CallType.ArenaOpponentSearch:
				case CallType.ArenaScoutMultiplePlay:
					pos.z = 0f;
                    break;

                case CallType.Secretary:
                    pos.z = dialog.transform.position.z;
                    break;
                default:
                    pos.z = 0f;
                    break;
            }

            // The world position is set first, then the same vector is written as localPosition,
            // so the values end up relative to the canvas, and ForceOffset is added last. Example:
            // a dialog at world (3,5,7) with ForceOffset (0,10,0) ends at local (3,15,0).
            dialog.transform.position = pos;
            dialog.transform.localPosition = pos;
            dialog.transform.localPosition += this.ForceOffset;
        }

        // The slot is filled before AddModal, so the UpdateModal inside it already sees this
        // dialog and activates the matching mask.
        objectDialog[(int)type] = dialog.gameObject;
		callbackDialog[(int)type] = callback;
		
		AddModal();
		
		// Every result comes back through CallbackDialog, which forwards it to the stored
		// callback. Enter runs last, after registration.
		dialog.SetCallback(CallbackDialog);
        dialog.Enter();
	}

    // ダイアログの閉じる時のcallback
    private void CallbackDialog(Dialog dialog, int result)
	{
        // Handles every result a dialog reports, keyed by the CallType stored on it.
        int type = (int)dialog.CallType;
        
        // Only a result with GetClose true frees the slot and drops one modal count; the
        // GameObject is not destroyed here. Other results leave the dialog registered.
        if (dialog.GetClose() == true)
        {
            // ダイアログを閉じたならオブジェクトを解除
            objectDialog[type] = null;
    
            // スクリーンマスクを無効化
            if (IsModal == true)
            {
                // The IsModal check skips SubModal when the count is already zero, so no exception
                // is thrown from here.
                SubModal();
            }
        }

        // Without a stored callback the forwarding step is skipped.
        if (callbackDialog[type] != null)
        {
            Dialog.Callback callback = callbackDialog[type];
            // The callback is removed before it runs, like the slot above. This lets it open a new
            // dialog of the same type without hitting StartDialog's duplicate check or having its
            // new callback erased.
            if (dialog.GetClose() == true)
            {
                // ダイアログを閉じたならコールバックを解除
                callbackDialog[type] = null;
            }

            // コールバック（この中で新たにダイアログを呼び出しても良いように先にオブジェクトやコールバックの処理をやっている）
            callback(dialog, result);
        }
    }

    // ダイアログが開いているかどうか
    private bool IsExistDialog(CallType type)
    {
        // Unity's overloaded == makes a dialog GameObject that was destroyed elsewhere read as
        // absent, even though its slot was never cleared.
        int no = (int)type;
        return (objectDialog[no] != null);
    }

    // システム用ダイアログが開いているかどうか
    public bool IsExistSystemDialog
    {
		// The IsExist properties below each test one slot; UpdateModal and IsExistDialogAll
		// combine them.
		get { return IsExistDialog(CallType.System); }
    }
    // アプリケーション用ダイアログが開いているかどうか
    public bool IsExistAppliDialog
    {
        get { return IsExistDialog(CallType.Appli); }
    }
    // 汎用メッセージダイアログが開いているかどうか
    public bool IsExistBaseDialog
    {
        get { return IsExistDialog(CallType.Base); }
    }
    // エラーメッセージダイアログが開いているかどうか
    public bool IsExistErrorDialog
    {
        get { return IsExistDialog(CallType.Error); }
    }
    // 警告メッセージダイアログが開いているかどうか
    public bool IsExistWarningDialog
    {
		get { return IsExistDialog(CallType.Warning); }
    }
	// 特別ボーナスダイアログが開いているかどうか
    public bool IsExistSpecialBonusDialog
    {
        get { return IsExistDialog(CallType.SpecialBonus); }
    }
    // お知らせダイアログが開いているかどうか
    public bool IsExistNewsDialog
    {
        get { return IsExistDialog(CallType.News); }
    }

    // WebViewダイアログが開いているかどうか
    public bool IsExistWebViewDialog
    {
        get { return IsExistDialog(CallType.WebView); }
    }

    // 秘書メッセージダイアログが開いているかどうか
    public bool IsExistSecretaryDialog
    {
		get { return IsExistDialog(CallType.Secretary); }
    }
    // 秘書メッセージダイアログが開いているかどうか
    public bool IsExistSecretaryWindowDialog
    {
		get { return IsExistDialog(CallType.SecretaryWindow); }
    }
	
	// 報酬獲得ダイアログが開いているかどうか
    public bool IsExistAwardDialog
    {
        get { return IsExistDialog(CallType.Award); }
    }
	
	// レベルアップダイアログが開いているかどうか
    public bool IsExisLevelDialog
    {
        get { return IsExistDialog(CallType.Level); }
    }
	
	// アイテムダイアログが開いているかどうか
    public bool IsExisItemDialog
    {
        get { return IsExistDialog(CallType.Item); }
    }
	
	// スキルボールダイアログが開いているかどうか
    public bool IsExisSkillBallDialog
    {
        get { return IsExistDialog(CallType.SkillBall); }
    }

    // いずれかのダイアログが開いているかどうか
    public bool IsExistDialogAll
    {
		// True when any slot is filled, since every CallType below Kind is listed once. The award
		// coroutines poll this to wait for their turn.
		get { return (IsExistSystemDialog || IsExistAppliDialog || IsExistBaseDialog || IsExistErrorDialog || IsExistWarningDialog
                || IsExistSpecialBonusDialog || IsExistNewsDialog || IsExistWebViewDialog || IsExistSecretaryDialog || IsExistAwardDialog
                || IsExisLevelDialog || IsExisItemDialog || IsExisSkillBallDialog || IsExistItemListDialog || IsExistShopListDialog
                || IsExistMedalExchangeDialog || IsExistMissionAwardDialog || IsExistSecretaryWindowDialog || IsExistSelectWindowDialog
                || IsExistDivisionDialog || IsExistItemBuyDialog || IsExistTrainingResultDialog || IsExistBfbCoinBuyDialog
                || IsExistAchievementListDialog || IsExistYoungProtectDialog || IsExistSearchDialog || IsExistSimpleTutorialDialog
                || IsExistUnionLogWindow || IsExistFreeOfferReadingWindow || IsExistUnionInfoWindow || IsExistUnionTrophyInfoWindow || IsExistUnionInvitationWindow || IsExistUnionHumanResourceWindow
                || IsExistTicketExchangeDialog
				|| IsExistArenaMatchConfirmDialog
				|| IsExistArenaMatchOpponentConfirmDialog
                || IsExistArenaRankingDetailDialog
                || IsExistArenaLeagueAwardListDialog
                || IsExistArenaOpponentSearchDialog
                || IsExistArenaMatchPoint
				|| IsExistArenaScoutMultiplePlayDialog);
		}
	}
	// ミッション報酬獲得ダイアログが開いているかどうか
    public bool IsExistMissionAwardDialog
    {
        get { return IsExistDialog(CallType.MissionAward); }
    }
	
	// アイテムリストダイアログが開いているかどうか
    public bool IsExistItemListDialog
    {
        get { return IsExistDialog(CallType.ItemList); }
    }

	//【未成年保護】未成年チェック及び　警告ダイアログが開いているかどうか
	public bool IsExistYoungProtectDialog
	{
		get { return IsExistDialog(CallType.YoungProtect); }
	}

	// ショップリストダイアログが開いているかどうか
    public bool IsExistShopListDialog
    {
        get { return IsExistDialog(CallType.ShopList); }
    }
	
	// メダル交換ダイアログが開いているかどうか
    public bool IsExistMedalExchangeDialog
    {
        get { return IsExistDialog(CallType.MedalExchange); }
    }

    // 実績一覧リストダイアログが開いているかどうか
    public bool IsExistAchievementListDialog
    {
        get { return IsExistDialog(CallType.AchievementList); }
    }
	
	// 選択ウィンドウが開いているかどうか
    public bool IsExistSelectWindowDialog
    {
        get { return IsExistDialog(CallType.SelectWindow); }
    }

    // 選択ウィンドウが開いているかどうか
    public bool IsExistSelectWindowNormalDialog
    {
        // Counts the select window only when it was opened without priority, which puts it under
        // the back mask.
        get { if (m_isPriorityUp) { return false; } return IsExistSelectWindowDialog; }
    }

    // 選択ウィンドウが開いているかどうか
    public bool IsExistSelectWindowUpDialog
    {
        // Counterpart for priority select windows, which fall under the appli mask.
        get { if (!m_isPriorityUp) { return false; } return IsExistSelectWindowDialog; }
    }

    // 所属団の所在地選択ダイアログが開いているかどうか
    public bool IsExistDivisionDialog
    {
        get { return IsExistDialog(CallType.Division); }
    }

	// アイテム購入ダイアログを開いているかどうか
    public bool IsExistItemBuyDialog
	{
		get { return IsExistDialog(CallType.ItemBuy); }
	}

    // PC練習ダイアログを開いているかどうか
    public bool IsExistTrainingResultDialog
    {
        get { return IsExistDialog(CallType.TrainingResult); }
    }

    // BPコイン購入は開いているかどうか
    public bool IsExistBfbCoinBuyDialog
    {
        get { return IsExistDialog(CallType.BfbCoinBuy); }
    }

    // 汎用検索ウインドウダイアログが開いているかどうか
    public bool IsExistSearchDialog
    {
        get { return IsExistDialog(CallType.Search); }
    }

    // 簡易チュートリアルダイアログが開いているかどうか
    public bool IsExistSimpleTutorialDialog
    {
        get { return IsExistDialog(CallType.SimpleTutorial); }
    }

    // 説明書 - 団ログが開いているかどうか
    public bool IsExistUnionLogWindow
    {
        get { return IsExistDialog(CallType.UnionLogWindow); }
    }

    // スカウト -  スカウト募集文章表示が開いているかどうか
    public bool IsExistFreeOfferReadingWindow
    {
        get { return IsExistDialog(CallType.FreeOfferReadingWindow); }
    }

    // 団作成ダイアログが開いているかどうか
    public bool IsExistUnionInfoWindow
    {
        get { return IsExistDialog(CallType.UnionInfoWindow); }
    }

    // 説明書 - 団タイトルが開いているかどうか
    public bool IsExistUnionTrophyInfoWindow
    {
        get { return IsExistDialog(CallType.UnionTrophyInfoWindow); }
    }

    // 勧誘団ダイアログが開いているかどうか
    public bool IsExistUnionInvitationWindow
    {
        get { return IsExistDialog(CallType.UnionInvitationWindow); }
    }
    
    // 進退ダイアログが開いているかどうか
    public bool IsExistUnionHumanResourceWindow
    {
        get { return IsExistDialog(CallType.UnionHumanResourceWindow); }
    }

	// アリーナ対戦参加確認ダイアログ
	public bool IsExistArenaMatchConfirmDialog
	{
		get { return IsExistDialog(CallType.ArenaMatchConfirm); }
	}
	
	// アリーナポイント表示ダイアログ
	public bool IsExistArenaMatchPoint
	{
		get { return IsExistDialog(CallType.ArenaMatchPoint); }
	}

    // アリーナ開催詳細ダイアログ
    public bool IsExistArenaRankingDetailDialog
    {
        get { return IsExistDialog(CallType.ArenaRankingDetail); }
    }

    public bool IsExistArenaLeagueAwardListDialog
    {
        get { return IsExistDialog(CallType.ArenaLeagueAwardList); }
    }

    // アリーナ対戦相手を探すダイアログ
    public bool IsExistArenaOpponentSearchDialog
    {
        get { return IsExistDialog(CallType.ArenaOpponentSearch); }
    }

    // アリーナ対戦を確認するダイアログ
    public bool IsExistArenaMatchOpponentConfirmDialog
	{
		get { return IsExistDialog(CallType.ArenaMatchOpponentConfirm); }
	}
	
	// アリーナスカウト複数プレイダイアログ
	public bool IsExistArenaScoutMultiplePlayDialog
	{
		get { return IsExistDialog(CallType.ArenaScoutMultiplePlay); }
	}

    // このフレームでダイアログが開いていたかどうか
    public bool IsThisFrameInExistedSecretary
    {
        // Reflects this frame's Update. A script that reads it earlier in the frame sees the
        // previous frame's state, depending on script execution order.
        get { return mIsThisFrameInExistedSecretary; }
	}

	// ダイアログが開いているかどうか
	public bool IsExistTicketExchangeDialog
	{
		get { return IsExistDialog(CallType.ExchangeTicket); }
	}

    // ダイアログのインスタンス生成(汎用メッセージ)
    public GameObject CallAppliDialogBase(string message, BaseDialog.ButtonType buttonType, Dialog.Callback callback, bool is_rich = true, string ok_name = null, bool is_tap_here = false, TextAnchor alignment = TextAnchor.UpperCenter)
    {
        // Overload without a title; it forwards with a null title.
        return CallAppliDialogBase(message, buttonType, null, callback, is_rich, ok_name, is_tap_here, alignment);
    }
    public GameObject CallAppliDialogBase(string message, BaseDialog.ButtonType buttonType, string title, Dialog.Callback callback, bool is_rich = true, string ok_name = null, bool is_tap_here = false, TextAnchor alignment = TextAnchor.UpperCenter)
    {
        // All Base helpers share one slot, so opening a second Base message while one is open
        // throws.
        Dialog dlg = CreateDialogBase(message, buttonType, is_rich, title , ok_name, is_tap_here, alignment);
        StartDialog(CallType.Base, dlg, callback);

        return dlg.transform.gameObject;
    }
    // ダイアログのインスタンス生成（エラーメッセージ）
    public GameObject CallAppliDialogError(string message, BaseDialog.ButtonType buttonType, Dialog.Callback callback, Network.StatusCode statusCode=Network.StatusCode.SUCCESS, bool is_sound = true, string ok_name = null)
    {
        // Short overload: isClose defaults to true.
        return CallAppliDialogError(message, buttonType, true, callback, statusCode, is_sound, ok_name);
    }

    public GameObject CallAppliDialogError(string message, BaseDialog.ButtonType buttonType, bool isClose, Dialog.Callback callback, Network.StatusCode statusCode=Network.StatusCode.SUCCESS, bool is_sound = true, string ok_name = null)
    {
        Dialog dlg = CreateDialogError(message, buttonType, isClose, statusCode, is_sound, ok_name);
        StartDialog(CallType.Error, dlg, callback);

        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成(ボタン名を変更できる汎用メッセージダイアログ)
    public GameObject CallAppliDialogChangeButtonBase(string message, string left, string right, Dialog.Callback callback)
    {
        // Two-button variant fixed to ButtonType.LeftRight; the overload below lets the caller
        // choose the type.
        Dialog dlg = CreateDialogChangeButtonBase(message, BaseDialog.ButtonType.LeftRight, left, right);
        StartDialog(CallType.Base, dlg, callback);

        return dlg.transform.gameObject;
    }

    public GameObject CallAppliDialogChangeButtonBase(string message, BaseDialog.ButtonType buttonType, string left, string right, Dialog.Callback callback)
    {
        Dialog dlg = CreateDialogChangeButtonBase(message, buttonType, left, right);
        StartDialog(CallType.Base, dlg, callback);

        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成(汎用メッセージ・入力欄あり)
    public GameObject CallAppliDialogBaseInput(string message, string defaultParam, string placeHolder, BaseDialog.ButtonType buttonType, int len, Dialog.Callback callback)
    {
        // Input field set-up comes after creation, which first called SetDisableInputField. len is
        // forwarded to SetInputFieldParam along with the default and placeholder texts.
        BaseDialog dlg = CreateDialogBase(message, buttonType).GetComponent<BaseDialog>();
        dlg.SetInputFieldParam(defaultParam, placeHolder, len);
        StartDialog(CallType.Base, dlg, callback);

        return dlg.transform.gameObject;
    }
	
	// ダイアログのインスタンス生成(警告メッセージ)
    public GameObject CallWarningDialog(string message, Dialog.Callback callback)
    {
        // Warning dialogs use their own slot and the error mask.
        WarningDialog dlg = createDialogWarning(message);
        StartDialog(CallType.Warning, dlg, callback);

        return dlg.transform.gameObject;
    }

	// ダイアログのインスタンス作成（特別ボーナス）
	public GameObject CallSpecialBonusDialog(LoginBonusSpecial bonus, Dialog.Callback callback)
	{
        Login.SpecialBonusDialog dlg = createDialogSpecialBonus(bonus);
        StartDialog(CallType.SpecialBonus, dlg, callback);
        
		return dlg.transform.gameObject;
	}

    // ダイアログのインスタンス作成（お知らせ）
    public GameObject CallNewsDialog(Dialog.Callback callback)
    {
        NewsDialog dlg = CreateDialogNews();
        StartDialog(CallType.News, dlg, callback);

        return dlg.transform.gameObject;
    }

    // WebView
    public GameObject CallWebViewDialog(WebViewDialog.ButtonType buttonType, string title, string btn_text, string url, bool isSecretary, Dialog.Callback callback, bool is_news = false)
    {
        WebViewDialog dlg = CreateDialogWebView(buttonType, title, btn_text, url, isSecretary, is_news);
        // Returns null when the url is empty or the prefab fails, with nothing registered.
        if (dlg == null) return null;

        StartDialog(CallType.WebView, dlg, callback);

        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス作成（秘書）
    public GameObject CallSecretaryDialog(string title, string message, Dialog.Callback callback, bool is_clear = false, bool is_down_enable = false)
    {
        // StartDialog refreshes the masks first, so the clear tint applied below overrides the
        // colour UpdateModal just set.
        SecretaryManager dlg = CreateDialogSecretary(title, message, is_down_enable);
        StartDialog(CallType.Secretary, dlg, callback);

        if (is_clear == true)
        {
            m_isClearSecretary = true;
            var graphic = objectScreenMaskSecretary.GetComponent<Image>();
            // White with alpha 0: the mask stays active but invisible. m_isClearSecretary stops
            // later refreshes from repainting it until Update resets the flag.
            graphic.color = new Color(1f,1f,1f,0f);
        }
        else
        {
            // A normal secretary dialog cancels any earlier clear mode.
            m_isClearSecretary = false;
        }

        return dlg.transform.gameObject;
    }

    public GameObject CallSecretaryDialogClear(string title, string message, Dialog.Callback callback, bool is_down_enable = false)
    {
        // Shortcut for CallSecretaryDialog with is_clear true.
        return CallSecretaryDialog(title, message, callback, true, is_down_enable);
    }
	
	// ダイアログのインスタンス作成（秘書「的中賞品」）
	public GameObject CallSecretaryWindowDialog(string title, string message, SecretaryWindow.ButtonType buttonType, List<AwardItem> list, Dialog.Callback callback)
	{
		SecretaryWindow dlg = CreateDialogSecretaryWindow(title, message, buttonType, list);
		StartDialog(CallType.SecretaryWindow, dlg, callback);
		return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成（報酬獲得）
    public GameObject CallAwardDialog(string title, string message, AwardPanel.ITEM_PARAM[] param, Dialog.Callback callback, AwardIcon.SubInfo sub_info = null)
    {
        // The award dialog always gets ButtonType.Ok here.
        AwardDialog dlg = CreateDialogAward(title, message, AwardDialog.ButtonType.Ok, param, sub_info);
        StartDialog(CallType.Award, dlg, callback);
        
        return dlg.transform.gameObject;
    }
	
	// ダイアログのインスタンス生成（レベルアップ）
    public GameObject CallLevelUpDialog(string title, string message, LevelUpDialog.ButtonType buttonType, LevelUpReportData.ListItemParam[] param, Dialog.Callback callback)
	{
		// A null array opens nothing and returns null, so no slot or modal count is taken.
		if (param == null)
		{
			return null;
		}
		
		// Exactly one entry marked m_IsSingle goes to the single prefab. Any other shape,
		// including one unmarked entry or an empty array, uses the multi prefab. Both use the
		// Level slot.
		if ((param.Length == 1) && (param[0].m_IsSingle == true))
		{
			// 単一時
			return CallLevelUpSingleDialog(title, message, buttonType, param[0], callback);
		}
		
		// 複数時
		LevelUpDialog dlg = CreateDialogLevelUp(title, message, buttonType, param);
		StartDialog(CallType.Level, dlg, callback);
		        
        return dlg.transform.gameObject;
	}

    public GameObject CallMissionAwardDialog(MissionAwardPanel.MISSION_PARAM[] param, Dialog.Callback callback)
    {
        MissionAwardDialog dlg = CreateDialogMissionAward(param);
        StartDialog(CallType.MissionAward, dlg, callback);

        return dlg.transform.gameObject;
    }

    public GameObject CallLevelUpSingleDialog(string title, string message, LevelUpDialog.ButtonType buttonType, LevelUpReportData.ListItemParam param, Dialog.Callback callback)
	{
		LevelUpDialog dlg = CreateDialogLevelUpSingle(title, message, buttonType, param);
		StartDialog(CallType.Level, dlg, callback);
		        
        return dlg.transform.gameObject;
	}
	
	// ダイアログのインスタンス生成（アイテム使用・売却）
	public GameObject CallItemUseSell(ItemDialog.ButtonType type, ItemStack itemStack, Dialog.Callback callback, AwardIcon.SubInfo sub_info = null)
	{
		// Owned-item mode: the shop-only arguments are zero or null.
		ItemDialog dlg = CreateDialogItem(type, itemStack, 0, 0, 0, null, null,null, sub_info);
		StartDialog(CallType.Item, dlg, callback);
		return dlg.transform.gameObject;
	}

	// ダイアログのインスタンス生成（未成年のお客様へのご注意）
	public GameObject CallYoungProtect(Dialog.Callback callback)
	{
		YoungProtectDialog dlg = CreateDialogYoungProtect();
		StartDialog(CallType.YoungProtect, dlg, callback);
		return dlg.transform.gameObject;
	}

	// ダイアログのインスタンス生成（スキルボール選手選択）
	public GameObject CallSkillBallUseFootballer(SkillBallDialog.ButtonType type, string title, OwnedFootballerData[] data, int itemId, Dialog.Callback callback)
	{
        SkillBallDialog dlg = CreateDialogSkillBallPlayerSelect(type, title, data, itemId);
		StartDialog(CallType.SkillBall, dlg, callback);
		return dlg.transform.gameObject;
	}
	
	// ダイアログのインスタンス生成（スキルボールスキル選択）
	public GameObject CallSkillBallUseSkill(SkillBallDialog.ButtonType type, OwnedFootballerData data, int itemId, Dialog.Callback callback)
	{
        SkillBallDialog dlg = CreateDialogSkillBallSkillSelect(type, data, itemId);
		StartDialog(CallType.SkillBall, dlg, callback);
		return dlg.transform.gameObject;
	}

	// ダイアログのインスタンス生成（ショップアイテム購入）
    public GameObject CallItemShop(ItemDialog.ButtonType type, int id, int iap_id, int limit, string price, UserShop user_shop_data, List<int> campaign_item_id_list, Dialog.Callback callback)
    {
        // Shop mode: itemStack is null and sub_info keeps its default null.
        ItemDialog dlg = CreateDialogItem(type, null, id, iap_id, limit, price, user_shop_data, campaign_item_id_list);
        StartDialog(CallType.Item, dlg, callback);
        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成（アイテムリスト）
    public GameObject CallItemListDialog(ItemCategoryId category, Dialog.Callback callback)
    {
        ItemBaseScene obj = CreateDialogItemList(category);
        StartDialog(CallType.ItemList, obj, callback);
        return obj.transform.gameObject;
    }

    public GameObject CallItemTradeListDialog(UserTradeItem[] userTradeItemList, ItemCategoryId category, Dialog.Callback callback)
    {
        TradeWindowDialog obj = CreateDialogItemTradeList(userTradeItemList, category);
        // The trade list takes the ItemList slot too.
        StartDialog(CallType.ItemList, obj, callback);
        return obj.transform.gameObject;
    }

    // ダイアログのインスタンス生成（ショップアイテム）
    public GameObject CallShopListDialog(ItemShopDialog.DrawType drawType, int item_id, Dialog.Callback callback)
    {
        ItemShopDialog obj = CreateDialogShopList(drawType, item_id);
        StartDialog(CallType.ShopList, obj, callback);
        return obj.transform.gameObject;
    }

    // ダイアログのインスタンス生成（プレゼント一覧）
    public GameObject CallPresentListDialog(OtherUser otherUser, Dialog.Callback callback)
    {
        ItemBaseScene obj = CreateDialogPresentList(otherUser);
        // The present list is a different component type but opens in the ItemList slot.
        StartDialog(CallType.ItemList, obj, callback);
        return obj.transform.gameObject;
    }

    // ダイアログのインスタンス生成（メダル交換）
    public GameObject CallExchangeMedalDialog(ExchangeDialog.ButtonType type, ExchangeMedalData exchangeMedalData, int now_exchange_count, Dialog.Callback callback)
    {
		ExchangeDialog dlg = null;
		bool is_player = false;
		// A null data object returns null before any prefab is loaded.
		if (null == exchangeMedalData)
		{
			return null;
		}
		// Only the first exchange entry is examined, because the loop breaks after one pass. PC or
		// MAX footballer targets pick the player prefab; any other target type, or an empty list,
		// picks the item prefab.
		foreach (ExchangeItem ei in exchangeMedalData.exchange_item) {
			if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue) {
				is_player = true;
			}
			else if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue) {
				is_player = false;
			}
			else if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue) {
				is_player = true;
			}
			break;
		}
		if (is_player)
		{
			dlg = CreateDialogExchangePlayer(type, exchangeMedalData, now_exchange_count);
		}
		else
		{
			dlg = CreateDialogExchangeItem(type, exchangeMedalData, now_exchange_count);
		}
       
        // Both prefabs register under MedalExchange.
        StartDialog(CallType.MedalExchange, dlg, callback);
        return dlg.transform.gameObject;
    }
	
	// ダイアログのインスタンス生成
    public GameObject CallExchangeTicketsDialog(ExchangeTicketsExchangeDialog.ButtonType type, ExchangeTicketsData exchange_tickets_data, int now_exchange_count, Dialog.Callback callback)
    {
		ExchangeTicketsExchangeDialog dlg = null;
		bool is_player = false;
		// Same selection as the medal exchange: null data returns null, and the first entry's
		// target type chooses between the player and item ticket prefabs.
		if (null == exchange_tickets_data)
		{
			return null;
		}
		foreach (ExchangeItem ei in exchange_tickets_data.exchange_item) {
			if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue) {
				is_player = true;
			}
			else if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue) {
				is_player = false;
			}
			else if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue) {
				is_player = true;
			}
			break;
		}
		if (is_player)
		{
			dlg = CreateDialogExchangeTicketPlayer(type, exchange_tickets_data, now_exchange_count);
		}
		else
		{
			dlg = CreateDialogExchangeTicketItem(type, exchange_tickets_data, now_exchange_count);
		}
       
        StartDialog(CallType.ExchangeTicket, dlg, callback);
        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成（キャンペーン報酬）
    public IEnumerator CallCampaignItemDialog(List<GetCampaignItem> _campaignItems, Dialog.Callback callback, string msg, DialogManager.Callback endCallback = null)
    {
        // A null list runs endCallback at once and ends; callback is not called.
        if (_campaignItems == null)
        {
            if (endCallback != null)
            {
                endCallback();
            }
            yield break;
        }

        // i is shared with the dialog callbacks below, which advance it when a dialog reports a
        // result, so the loop waits while a dialog is shown.
        int i = 0;
        // Carries over between items: an item whose campaign type matches neither branch reuses
        // the previous message, or the empty string for the first item.
        string _message = string.Empty;

        var dialogManager = DialogManager.mInstance;

        // Each pass handles at most one item and then yields one frame. Nothing is shown while any
        // dialog, from this loop or elsewhere, is open.
        while (i < _campaignItems.Count)
        {
            // ダイアログ表示中は次のフレームまで待つ
            if (dialogManager.IsExistDialogAll == false)
            {
                // エラー防止直値数字ではなくEnum
                var campaignType = (CupCampaignType)_campaignItems[i].cup_campaign_type;
                // ACHIEVE_ITEM_GUILDCUP_TARGET_NUM is the threshold: an equal type gets a fixed
                // message, and types above it up to ACHIEVE_ITEM_GUILDCUP_LAST get the formatted
                // campaign name.
                CupCampaignType cupCampaignType = CupCampaignType.ACHIEVE_ITEM_GUILDCUP_TARGET_NUM;

                // 最初の予選以外はダイアログのメッセージを変更
                if (campaignType == cupCampaignType)
                {
                    _message = TextDataManager.Change("MSG_FORMATION_D_MATCH_PRESENT_01");
                }
                // キャンペーン報酬かつ予選以外
                else if (cupCampaignType < campaignType && campaignType <= CupCampaignType.ACHIEVE_ITEM_GUILDCUP_LAST) {
                    // The campaign name is built from the raw type and the achieve hurdle, then
                    // inserted into the MSG_RESULT_S_CAMPAIGNAWARD_02 text by Locale.Format.
                    string campaign_name = CupScene.GetCampaignName(
                                                    _campaignItems[i].cup_campaign_type,
                                                    _campaignItems[i].achieve_hurdle
                                                    );
                    string tmp = TextDataManager.Change("MSG_RESULT_S_CAMPAIGNAWARD_02");

                    _message = Locale.Format(tmp, campaign_name);
                }

                //プレゼントできるアイテムが存在するなら
                List<AwardPanel.ITEM_PARAM> itemParams = new List<AwardPanel.ITEM_PARAM>();

                // An item with no award list is skipped by advancing i without a dialog.
                if (_campaignItems[i].award_items != null)
                {
                    // Each award item's target type, value and count are copied into a new panel
                    // parameter.
                    foreach (var item in _campaignItems[i].award_items)
                    {
                        AwardPanel.ITEM_PARAM itemParam = new AwardPanel.ITEM_PARAM();
                        itemParam.target_type = item.target_type;
                        itemParam.target_value = item.target_value;
                        itemParam.cnt = item.cnt;
                        itemParams.Add(itemParam);
                    }

                    // An empty award list is skipped too.
                    if (itemParams.Count > 0)
                    {
                        // The title comes from the msg key passed by the caller.
                        dialogManager.CallAwardDialog(
                            TextDataManager.Change(msg)
                            , _message
                            , itemParams.ToArray()
                            , (Dialog dialog, int result) => {
                                // The dialog result advances to the next item; only the last
                                // item's dialog forwards its result to callback. Example with
                                // three items where the last has no awards: dialogs for items 0
                                // and 1 bring i to 2, item 2 is skipped to 3, the loop ends,
                                // callback is never called and endCallback runs.
                                i++;

                                if (i >= _campaignItems.Count)
                                {
                                    if (callback != null)
                                    {
                                        callback(dialog, result);
                                    }
                                }
                                
                            }
                            , null);
                    }
                    else
                    {
                        i++;                    
                    }
                }
                else
                {
                    i++;
                }
            }

            // Yielding false waits one frame, giving the dialog time to show and be closed.
            yield return false;
        }

        // endCallback runs once every item has been passed, independent of callback.
        if (endCallback != null)
        {
            endCallback();
        }
        yield break;
    }

    // 報酬獲得ダイアログ呼び出し関数
    public IEnumerator CallGetItemDialog(List<GetItem> _getItems, Dialog.Callback callback)
    {
        // A null list ends at once without calling callback.
        if (_getItems == null)
        {
            yield break;
        }

        // One message text is used for every item in the dialog.
        var _message = TextDataManager.Change("MSG_RESULT_D_GETAWARD1");

        var dialogManager = DialogManager.mInstance;

        // Only one attempt is made: if any dialog is open now, nothing is shown and callback is
        // never called.
        if (dialogManager.IsExistDialogAll == false)
        {
            //プレゼントできるアイテムが存在するなら
            List<AwardPanel.ITEM_PARAM> itemParams = new List<AwardPanel.ITEM_PARAM>();
            // Every GetItem becomes one panel entry, and all of them appear in a single dialog.
            foreach (var item in _getItems)
            {
                AwardPanel.ITEM_PARAM itemParam = new AwardPanel.ITEM_PARAM();
                itemParam.target_type = item.target_type;
                itemParam.target_value = item.target_value;
                itemParam.cnt = item.cnt;
                itemParams.Add(itemParam);
            }

            // An empty list shows no dialog.
            if (itemParams.Count > 0)
            {
                dialogManager.CallAwardDialog(
                    TextDataManager.Change("MSG_RESULT_T_TITLE")
                    , _message
                    , itemParams.ToArray()
                    , (Dialog dialog, int result) => {
                        if (callback != null)
                        {
                            callback(dialog, result);
                        }
                    }
                    , null);
            }
        }

        // The coroutine ends after one frame; the dialog's result still arrives later through the
        // lambda.
        yield return false;
    }

    // 秘書報酬獲得ダイアログ呼び出し関数
    public IEnumerator CallWeekTotalPointAwardDialog(List<WeekTotalPointAward> _getAwards, Dialog.Callback callback)
    {
        // A null list ends at once without calling callback.
        if (_getAwards == null)
        {
            yield break;
        }

        int i = 0;
        // The length is fixed at the start, so awards added to the list later are not shown.
        var length = _getAwards.Count;
        var dialogManager = DialogManager.mInstance;

        // Shows one secretary award window per non-null award, one at a time, waiting a frame
        // while any dialog is open.
        while (i < length)
        {
            // ダイアログ表示中は次のフレームまで待つ
            if (dialogManager.IsExistDialogAll == false)
            {
                //プレゼントできるアイテムが存在するなら
                if (_getAwards[i] != null)
                {
                    //Dataのダウンキャスト
                    AwardItem[] convertAwards = new AwardItem[1];
                    // The single award is copied into an AwardItem for the window's item list.
                    convertAwards[0] = new AwardItem();
                    convertAwards[0].target_type = _getAwards[i].target_type;
                    convertAwards[0].target_value = _getAwards[i].target_value;
                    convertAwards[0].cnt = _getAwards[i].cnt;

                    if (convertAwards.Length > 0)
                    {
                        List<AwardItem> award = new List<AwardItem>();
                        award.AddRange(convertAwards);

                        int targetType = convertAwards[0].target_type;
                        int targetValue = convertAwards[0].target_value;

                        // Target type codes come from GameConstantDataManager and are compared as
                        // ints.
                        int targetTypePc = GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue;
                        int targetTypeMax = GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue;

                        string message = string.Empty;
                        PcFootballerData data = null;

                        // A PC footballer target is looked up directly by its value.
                        if (targetType == targetTypePc)
                        {
                            data = PcFootballerDataManager.Get(targetValue);
                        }
                        // A MAX footballer target is resolved through MaxFootballerDataManager to
                        // its pc_footballer_id.
                        if (targetType == targetTypeMax)
                        {
                            // mangaer未初期化対策
                            if (MaxFootballerDataManager.Count == 0)
                            {
                                // Loads the MAX data with -1 when the manager holds nothing yet,
                                // so the lookup below has data to search.
                                MaxFootballerDataManager.Instance.Load(-1);
                            }

                            MaxFootballerData maxData = MaxFootballerDataManager.Get(targetValue);
                            if (maxData != null)
                            {
                                data = PcFootballerDataManager.Get(maxData.pc_footballer_id);
                            }
                        }

                        // Footballer message: specialty text is added only when specialty data
                        // exists with a non-empty name. Otherwise the message uses the name and
                        // playing year alone.
                        if (data != null)
                        {
                            var assistantMessage = GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDPLAYER");

                            // Specialty data comes from the footballer's
                            // other_pc_footballers_specialty_id.
                            var specialtyData = PcFootballerSpecialtiesDataManager.Get(data.other_pc_footballers_specialty_id);

                            if (specialtyData != null)
                            {
                                if (string.IsNullOrEmpty(specialtyData.name))
                                {
                                    message = Locale.Format(assistantMessage, data.name, data.playing_year);
                                }
                                else
                                {
                                    // The _SP message places the specialty name before the
                                    // footballer name and year.
                                    assistantMessage = GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDPLAYER_SP");
                                    message = Locale.Format(assistantMessage, specialtyData.name, data.name, data.playing_year);
                                }
                            }
                            else
                            {
                                message = Locale.Format(assistantMessage, data.name, data.playing_year);
                            }
                        }
                        else
                        {
                            // Any award without footballer data, including a footballer whose
                            // lookup failed, is looked up as an item by its target value. If that
                            // also fails, the message stays empty.
                            var itemData = ItemDataManager.Get(targetValue);

                            if (itemData != null)
                            {
                                var assistantMessage = GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDITEM");

                                // The item message gets the item name and the award count.
                                message = Locale.Format(
                                 assistantMessage,
                                 itemData.name,
                                 convertAwards[0].cnt);
                            }
                        }


                        // The title is fixed; the OK-only window shows the award list and the
                        // message.
                        dialogManager.CallSecretaryWindowDialog(
                            TextDataManager.Change("MSG_GUILDCUP_T_RESULT_TITLE_INDIVIDUAL_ACHIEVEMENT")
                            , message
                            , SecretaryWindow.ButtonType.OK
                            , award
                            , (Dialog dialog, int result) => {
                                // Advancing i in the callback lets the loop move on; only the last
                                // award's result reaches callback.
                                i++;

                                if (i >= length)
                                {
                                    if (callback != null)
                                    {
                                        callback(dialog, result);
                                    }
                                }

                            }
                        );
                    }
                    else
                    {
                        i++;
                    }

                }
                else
                {
                    // A null award is skipped without a window.
                    i++;
                }
            }

            // One frame passes per loop pass, whether or not a window was shown.
            yield return false;
        }
        yield break;
    }

    // ダイアログのインスタンス生成（実績一覧）
    public GameObject CallAchievementListDialog(Dialog.Callback callback)
    {
        AchievementDialog dlg = CreateDialogAchievementList();
        StartDialog(CallType.AchievementList, dlg, callback);
        return dlg.transform.gameObject;
    }

	public GameObject CallSelectDialog (
				SelectWindowDialog.DataParam[] param
				, int no
				, SelectWindowDialog.TitleType type
				, SelectWindowDialog.ButtonType buttonType
				, Dialog.Callback callback
				, bool is_priority_up = false
				, string title = null, string sub_title = null)
    {
        // Stores the priority flag through CreateDialogSelect and opens in the SelectWindow slot.
        SelectWindowDialog dlg = CreateDialogSelect(buttonType, param, no, type, is_priority_up, title, sub_title);
        StartDialog(CallType.SelectWindow, dlg, callback);
		return dlg.transform.gameObject;
	}
    
    // ダイアログのインスタンス作成（所属団の所在地選択ダイアログ
    public GameObject CallDivisionDialog(Dialog.Callback callback)
    {
        DivisionSelectDialog obj = CreateDialogDivision();
        StartDialog(CallType.Division, obj, callback);
        return obj.transform.gameObject;
    }

    // ダイアログのインスタンス作成（アイテム価格表示ウィンドウ）
    public GameObject CallItemBuyDialog(string title, string sub_title, string message, int money, int purchase_type, ItemBuyDialog.BUTTON_TYPE type, Dialog.Callback callback)
    {
        // Converts money to text with ToString and forwards to the string overload.
        return CallItemBuyDialog(title, sub_title, message, money.ToString(), purchase_type, type, callback);
    }

    public GameObject CallItemBuyDialog(string title, string sub_title, string message, string money, int purchase_type, ItemBuyDialog.BUTTON_TYPE type, Dialog.Callback callback)
	{
		ItemBuyDialog dlg = CreateDialogItemBuyWindow(title, sub_title, message, money, purchase_type, type);
		StartDialog(CallType.ItemBuy, dlg, callback);
		return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス作成（PC練習ウィンドウ）
    public GameObject CallTrainingResultDialog(string title, string message, List<TrainingResultCommonWindow.PanelParam> param_list, Dialog.Callback callback, float? button_delay_time = null)
    {
        TrainingResultCommonWindow dlg = createDialogTrainingResultWindow(title, message, param_list, button_delay_time);
        StartDialog(CallType.TrainingResult, dlg, callback);
        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス作成（BPコイン 購入確認ダイアログ）
    public GameObject CallBfbCoinBuyDialog(string name, string bfb_coin_num, string free_coin_num, Dialog.Callback callback)
    {
        BfbCoinBuyDialog dlg = createDialogBfbCoinBuyWindow(name, bfb_coin_num, free_coin_num);
        StartDialog(CallType.BfbCoinBuy, dlg, callback);

        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス作成（汎用検索ウインドウ）
    public GameObject CallSearchDialog(string title, string message, string button_text, SearchDialog.SearchTopClass param, Dialog.Callback callback, bool is_close_message = false, bool is_empty_close = true)
    {
        SearchDialog dlg = createDialogSearchWindow(title, message, button_text, param, is_close_message, is_empty_close);
        StartDialog(CallType.Search, dlg, callback);
        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成（簡易チュートリアル）
    public GameObject CallSimpleTutorialDialog(Define.SimpleTutorialGroup simple_tutorial_group, Dialog.Callback callback)
    {
        SimpleTutorialDialog dialogSimpleTutorial = createDialogSimpleTutorial(simple_tutorial_group);
        StartDialog(CallType.SimpleTutorial, dialogSimpleTutorial, callback);

        return dialogSimpleTutorial.transform.gameObject;
    }

    // ダイアログのインスタンス生成（説明書 - 団ログ）
    public GameObject CallUnionLogDialog(string title, List<GuildNotice> guild_data, int total_count, Dialog.Callback callback, UnionLogWindow.Callback callbackPage = null)
    {
        UnionLogWindow dlg = createDialogUnionLogWindow(title, guild_data, total_count, callbackPage);
        StartDialog(CallType.UnionLogWindow, dlg, callback);
        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成 (スカウト -  募集文章表示)
    public GameObject CallFreeOfferReadingDialog(GuildScoutUser guild_scout_data, Dialog.Callback callback)
    {
        FreeOfferReadingWindow dlg = createDialogFreeOfferReadingWindow(guild_scout_data);
        StartDialog(CallType.FreeOfferReadingWindow, dlg, callback);
        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成（団作成ダイアログ）
    public GameObject CallUnionInfoDialog(UnionInfoWindow.Type type, Guild guild, GuildStatus status, Dialog.Callback callback)
    {
        UnionInfoWindow dlg = createDialogUnionInfoWindow(type, guild, status);
        StartDialog(CallType.UnionInfoWindow, dlg, callback);
        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成（説明書 - 団タイトル）
    public GameObject CallUnionTrophyInfoDialog(string info, string date, Dialog.Callback callback)
    {
        UnionTrophyInfoWindow dlg = createDialogUnionTrophyInfoWindow(info, date);
        StartDialog(CallType.UnionTrophyInfoWindow, dlg, callback);
        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成（勧誘団ダイアログ）
    public GameObject CallUnionInvitationDialog(UnionInvitationWindow.Type type, GuildScoutUser data, Dialog.Callback callback)
    {
        UnionInvitationWindow dlg = createDialogUnionInvitationWindow(type, data);
        StartDialog(CallType.UnionInvitationWindow, dlg, callback);
        return dlg.transform.gameObject;
    }

    // ダイアログのインスタンス生成（進退ダイアログ）
    public GameObject CallUnionHumanResourceDialog(UnionHumanResourceWindow.Type type, Dialog.Callback callback)
    {
        UnionHumanResourceWindow dlg = createDialogUnionHumanResourceWindow(type);
        StartDialog(CallType.UnionHumanResourceWindow, dlg, callback);
        return dlg.transform.gameObject;
    }


	// ダイアログのインスタンス生成（アリーナマッチ参加確認ダイアログ）
	public GameObject CallArenaMatchConfirmDialog(GameStateManager.ArenaMatchType arena_match_type, Dialog.Callback callback)
	{
		Arena.ArenaMatchConfirmDialog dlg = createDialogArenaMatchConfirmDialog(arena_match_type);
		StartDialog(CallType.ArenaMatchConfirm, dlg, callback);
		return dlg.transform.gameObject;
	}

	// ダイアログのインスタンス生成（アリーナマッチ事前確認ダイアログ）
	public GameObject CallArenaMatchOpponentConfirmDialog(Opponent opponent,Arena.ArenaFootballerItem.TextureDictParam texture_dict_param, Dialog.Callback callback)
	{
		Arena.ArenaMatchOpponentConfirmDialog dlg = createDialogArenaMatchOpponentConfirmDialog(opponent,texture_dict_param);
		StartDialog(CallType.ArenaMatchOpponentConfirm, dlg, callback);
		return dlg.transform.gameObject;
	}
	
	// ダイアログのインスタンス生成（アリーナマッチポイント表示ダイアログ）
	public GameObject CallArenaMatchPointDialog(int maxPoint, int getPoint, int currentPoint, int streakCount, ArenaMatchResult.ResultType result, Dialog.Callback callback)
	{
        // A None result opens nothing and returns null.
        if (result == ArenaMatchResult.ResultType.None) return null;
		Arena.ArenaMatchPointDialog dlg = createDialogArenaMatchPointDialog(maxPoint, getPoint, currentPoint, streakCount, result);
		StartDialog(CallType.ArenaMatchPoint, dlg, callback);
		return dlg.transform.gameObject;
	}

    // ダイアログのインスタンス生成（アリーナ開催詳細ダイアログ）
    public GameObject CallArenaRankingDetailDialog(int scheduleId, Dialog.Callback callback)
    {
        Arena.ArenaRankingDetailDialog dlg = createDialogRankingDetailDialog(scheduleId, callback);
        // When m_isError is set after Init, the dialog is not registered: no slot, no modal count
        // and no result routing. Its GameObject is still returned to the caller.
        if (dlg.m_isError == false)
        {
            StartDialog(CallType.ArenaRankingDetail, dlg, callback);
        }
        return dlg.transform.gameObject;
    }

	// ダイアログのインスタンス作成（対戦相手を探す）
	public GameObject CallArenaOpponentSearchDialog(Dialog.Callback callback)
	{
		Arena.ArenaOpponentSearchDialog dlg = createArenaOpponentSearchDialog(callback);
		StartDialog(CallType.ArenaOpponentSearch, dlg, callback);
		return dlg.transform.gameObject;
	}
    
	public GameObject CallArenaScoutMultiplePlayDialog(string content, int multiCount, Dialog.Callback callback)
	{
		ArenaScoutMultiplePlayDialog dlg = createArenaScoutMultiplePlayDialog(content, multiCount, callback);
		StartDialog(CallType.ArenaScoutMultiplePlay, dlg, callback);
		return dlg.transform.gameObject;
	}
	
	// ダイアログのインスタンス作成（リーグパック取得ダイアログ）
    public GameObject CallArenaLeagueAwardListDialog(
														List<List<AwardItem>> joinAward
														,List<List<AwardItem>> classAward
														, Dialog.Callback callback)
    {
        // League and ranking award lists share ArenaLeagueAwardList, so only one of them can be
        // open.
        Arena.ArenaLeagueAwardListDialog dlg = createDialogArenaLeagueAwardList(joinAward, classAward, callback);
        StartDialog(CallType.ArenaLeagueAwardList, dlg, callback);
        return dlg.transform.gameObject;
    }

	// ダイアログのインスタンス作成（ランキングパック取得ダイアログ）
    public GameObject CallArenaRankingAwardListDialog(int scheduleId, Dialog.Callback callback)
    {
        Arena.ArenaLeagueAwardListDialog dlg = createDialogArenaRankingAwardList(scheduleId, callback);
        StartDialog(CallType.ArenaLeagueAwardList, dlg, callback);
        return dlg.transform.gameObject;
    }

    /// <summary>
    /// Registers a dialog the caller built and placed itself; no prefab or canvas is chosen here.
    /// </summary>
    public void CallAppliDialog(Dialog dialog, Dialog.Callback callback)
    {
        StartDialog(CallType.Appli, dialog, callback);
    }
	
	// アプリケーション用ダイアログを削除
    public void DestroyAppliDialog()
    {
        // Removes the Appli dialog without running its callback. The stored callback is kept until
        // the next Appli dialog overwrites it or AllClose clears it.
        int type = (int)CallType.Appli;
        if (objectDialog[type] != null)
        {
            Destroy(objectDialog[type]);
            objectDialog[type] = null;
            
            // スクリーンマスクを無効化
            SubModal();
        }
    }

	// 指定したタイプのダイアログを削除
	public void DestroyDialog (CallType type)
	{
        // Like DestroyAppliDialog, but for any type, and it also removes the object from
        // BackButtonManager's list. An empty slot has no effect, so a second call does nothing.
        if (objectDialog[(int)type] != null)
        {
            BackButtonManager.Instance.DeleteList(objectDialog[(int)type]);

			Destroy (objectDialog[(int)type]);
			objectDialog[(int)type] = null;
			
			// スクリーンマスクを無効化
			SubModal();
		}
	}
	
    // 全てのダイアログを削除
    public void AllClose()
    {
        // Destroys every open dialog and clears all callbacks without calling them; countModal is
        // not reset. Afterwards, every slot-based mask goes inactive, while the disable mask still
        // follows the two counters.
        for (int i = 0; i < objectDialog.Length; i++)
        {
            if (objectDialog[i] != null)
            {
                Destroy(objectDialog[i]);
                objectDialog[i] = null;
            }
        }

        // コールバックも解除
        for (int i = 0; i < callbackDialog.Length; i++)
        {
            if (callbackDialog[i] != null)
            {
                callbackDialog[i] = null;
            }
        }

        // マスクも無効化
        UpdateModal();
    }
	
	
	
	// 有効フラグを設定
	public void SetObjectMarkNetworkAccessActive(bool active)
	{
		// Variant with a null check that suppresses the mark while NowLoadingImage is enabled. It
		// does not touch the mark's children or position.
		if (objectMarkNetworkAccess != null)
		{
			if (active && NowLoadingImage.Instance.IsEnable())
			{
				active = false;
			}
			objectMarkNetworkAccess.SetActive(active);
		}
	}
	
	// 有効フラグを設定（PrefabMarkNetworkAccessイメージとクルクル修正版）
	public void SetLoadingCircleActive(bool active)
	{
		// クルクルオブジェクトとその子の表示を切り替える
		GameStateManager.DeactivateChildren (objectMarkNetworkAccess, active);
		// No null check or NowLoadingImage test here; UpdateNetworkAccess does that filtering
		// before calling.
		objectMarkNetworkAccess.SetActive(active);

		// Viewの変更を追従するように
		objectMarkNetworkAccess.transform.localPosition = new Vector3 (0, 0, 0);
	}
	
	/// <summary>
	/// 秘書ウインドウのボタン消去
	/// </summary>
	public void CloseSecretary()
	{
		// Closes an open Secretary dialog without needing a touch; the slot clears only when the
		// dialog reports its close.
		if (true == IsExistDialog (CallType.Secretary)) 
		{
			SecretaryManager secretaryManager = objectDialog [(int)CallType.Secretary].GetComponent<SecretaryManager> ();
			secretaryManager.Close ();
		}
	}

    public void ShowRedeemedDialogIfNeeded()
    {
        // Polled state machine. From CLOSED it opens the native alert once
        // PromoCodeRedemptionReceiver.IsRedeemed is true. While OPEN, calls do nothing. CLOSING
        // returns to CLOSED on the next call.
        switch (mRedeemedDialogState)
        {
            case REDEEMED_DIALOG_STATE.CLOSED:
                if (PromoCodeRedemptionReceiver.IsRedeemed == false)
                {
                    break;
                }
                else
                {
                    // The state moves to OPEN before the alert is built, so a repeat call cannot
                    // show a second one.
                    mRedeemedDialogState = REDEEMED_DIALOG_STATE.OPEN;

                    string textTitle = TextDataManager.Change("MSG_PROMO_CODE_D_TITLE_GIFT_CARD_SPRINKLE");
                    string textMessage = TextDataManager.Change("MSG_PROMO_CODE_D_SENT_TO_PRESENT_BOX");
                    string textButton = TextDataManager.Change("MSG_COMMON_B_OK");

                    // Calls setTitle, setMessage and setPositiveButton on the Java builder object,
                    // each Call returning the builder for the next.
                    NativeUtility.ShowAlertDialog(
                        (builder) =>
                        {
                            builder
                            .Call<AndroidJavaObject>(
                                "setTitle", textTitle)
                            .Call<AndroidJavaObject>(
                                "setMessage", textMessage)
                            .Call<AndroidJavaObject>(
                                "setPositiveButton", textButton, new NativeUtility.OnClickListener(
                                    (dialog, which) =>
                                    {
                                        // If the app is paused when the button is pressed, the
                                        // state goes to CLOSING and needs one more call to become
                                        // CLOSED.
                                        mRedeemedDialogState = mIsPaused
                                            ? REDEEMED_DIALOG_STATE.CLOSING
                                            : REDEEMED_DIALOG_STATE.CLOSED;
                                    }));
                        }
                    , false
                    );
                }
                break;
            case REDEEMED_DIALOG_STATE.CLOSING:
                mRedeemedDialogState = REDEEMED_DIALOG_STATE.CLOSED;
                break;
            case REDEEMED_DIALOG_STATE.OPEN:
                break;
        }
    }

    // TutorialSkipキャンバスを取得する
    public GameObject GetTutorialSkipCanvas()
    {
        // Returns the GameObject of the CanvasTutorialSkip child, table index 5.
        return transform.Find(CANVAS_NAME_TABLE[5]).gameObject;
    }
}
