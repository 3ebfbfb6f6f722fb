/*
 * Shows the detail dialog for one item, either an owned ItemStack (use, sell, present, select, OK
 * or close) or a shop entry (a ShopItemData, or an IapShopItemData when the shop id is zero). A
 * caller configures it with SetParameterUserItem or SetParameterShopItem. Each of these picks the
 * visible buttons through SetButtonType, computes the cost, holding and after rows, and pushes
 * them through SetMessage and SetMessageColor. The left and right buttons and the input field
 * change mInputNumber, keep it between 1 and mInputNumberMax, and UpdateText then recomputes the
 * rows. Update moves state from In to Normal; a button click calls SetResult, which sets Out so
 * that Update hands mResult to Finish. The caller reads the chosen quantity and totals back
 * through GetInputValue, GetTotalSell and GetTotalPurchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
/// <summary>
/// 商品詳細ダイアログ
/// </summary>
public class ItemDialog : Dialog
{
	/// <summary> Inspector への登録要 </summary>
	public GameObject      eButtonUse;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eButtonSell;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eButtonPurchase;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eButtonPresent;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eButtonOk;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eButtonClose;

	/// <summary> Inspector への登録要 </summary>
	public Text            eTitleText;

	/// <summary> Inspector への登録要 </summary>
	public GameObject e_TimeBase = null;				// 時間表示

	/// <summary> Inspector への登録要 </summary>
	public RemainingTime e_RemainTime;				// 残り時間

	/// <summary> 時間表示フラグ </summary>
	bool			m_isTimeLimit = false;

	/// <summary> 次の残り時間更新時間値 </summary>
	float			m_updateTime = 0;

	/// <summary> 次回時間更新する間隔 </summary>
	readonly float  UPDATE_TIME = 1.0f;

	/// <summary> 終了する時間 </summary>
	DateTime		m_endTime = new DateTime();

	/// <summary> 制限をかける日数 </summary>
	readonly int	LIMIT_SHOP_ITEM_DAY = 90; //90日

	/// <summary> Inspector への登録要 </summary>
	public Text            eUseText;

	/// <summary> Inspector への登録要 </summary>
	public Text            eSellText;

	/// <summary> Inspector への登録要 </summary>
	public Text            ePurchaseText;

	/// <summary> Inspector への登録要 </summary>
	public Text            eOkText;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eButtonLeft;
	/// <summary>
	/// Filled by ButtonInit from eButtonLeft. ButtonUpdate locks it when the quantity is 1 or less,
	/// and OnButtonClickLeft ignores clicks while it is locked.
	/// </summary>
	private LockLabelButton mLockButtonLeft;

	/// <summary> Inspector への登録要 </summary>
	public Text            eButtonLeftText;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eButtonRight;
	/// <summary>
	/// Filled by ButtonInit from eButtonRight. ButtonUpdate locks it once the quantity reaches
	/// mInputNumberMax, and OnButtonClickRight ignores clicks while it is locked.
	/// </summary>
	private LockLabelButton mLockButtonRight;

	/// <summary> Inspector への登録要 </summary>
	public Text            eButtonRightText;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eInputField;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eMessageItemText;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eMessageItemCenterText;
	/// <summary>
	/// Points at eMessageItemText or eMessageItemCenterText, depending on the configuration: the
	/// user-item Ok and Close layouts use the centered one. SetMessage writes the description into
	/// it and hides the other text.
	/// </summary>
	private Text			   m_messageText;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eTextConsumption;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eTextConsumptionNumber;

	/// <summary> Inspector への登録要 </summary>
	public GameObject	   eBaseConsumption;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eTextPossession;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eTextPossessionNumber;

	/// <summary> Inspector への登録要 </summary>
	public GameObject	   eBasePossession;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eTextAfterUse;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eTextAfterUseNumber;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eBaseAfterUse;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eTextItems;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eTextItemsNumber;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eBaseItems;

	/// <summary> Inspector への登録要 </summary>
	public ButtonItem      eButtonItem;

	/// <summary> Inspector への登録要 </summary>
	public LockLabelButton e_LockButtonBuy;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eSubInfoSliceImageObj = null;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eSubInfoObj = null;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eSubInfoCntText = null;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eSubInfoTextBg = null;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eSubInfoText = null;

	/// <summary> Inspector への登録要 </summary>
	public GameObject      eSubInfoCheckedTextBg = null;

	/// <summary> Inspector への登録要 </summary>
	public Text			   eSubInfoCheckedText = null;

	/// <summary>
	/// Set by SetParameterUserItem and cleared by SetParameterShopItem. GetTotalSell and the sell
	/// and present branches of UpdateText dereference it, so they only work after a user-item
	/// setup.
	/// </summary>
	private ItemStack mItemStack = null;
	/// <summary>
	/// A value above zero selects the regular-shop branch everywhere. Zero makes the purchase code
	/// and the Get* helpers read mIapShopItemID instead.
	/// </summary>
	private int mShopItemID = 0;
	private int mIapShopItemID = 0;
	/// <summary>
	/// Shop item ids that are on sale. isSaleShopItemData checks this list so that cost_sale_value
	/// replaces cost_value.
	/// </summary>
	private List<int> m_campaignItemIdList = null;
	private AwardIcon.SubInfo m_subInfo = null;
	/// <summary>
	/// Cached on first use by whichever method needs it first, because the user-item setups, the
	/// stepper buttons and InputEndEdit can run in any order.
	/// </summary>
	private InputField mInput = null;
	private Text mInputNumberText = null;

	/// <summary>
	/// When true, Update registers a back-button handler that maps to the close or OK click. When
	/// false, the back button is registered with no handler.
	/// </summary>
	[HideInInspector]
	public bool mIsDialog = false;

	/// <summary>初期化用インプット数</summary>
	private static readonly int INIT_INPUT_NUM = 1;

	/// <summary>メダル量の色</summary>
	public static readonly Color TEXT_COLOR_RED = new Color(1f, 0f, 0f, 1f);

	/// <summary>メダル量の色</summary>
	public static readonly Color TEXT_COLOR_WHITE = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// The quantity the user has chosen. The stepper buttons, SetInputFieldParam and InputLimitText
	/// keep it at 1 or more and, once set up, at most mInputNumberMax.
	/// </summary>
	private int mInputNumber = INIT_INPUT_NUM;
	/// <summary>
	/// The upper bound for mInputNumber. For sells and presents it is the stack count; for shop
	/// purchases it comes from ItemCheck, capped by the limit argument and raised to at least 1.
	/// </summary>
	private int mInputNumberMax = INIT_INPUT_NUM;
	/// <summary>
	/// The price string the caller gives for an IAP item. It is shown as text in the after row (or
	/// the cost row in UpdateText) instead of a computed number.
	/// </summary>
	private string m_iapPrice = string.Empty;
	/// <summary>
	/// The owned count shown in the items row. A negative value blanks the row label; HaveItemStack
	/// returns -1 outside the purchase layout.
	/// </summary>
	private long mItemNum = -1;
	/// <summary>
	/// The layout chosen by SetButtonType. It decides which buttons show, how the back button and
	/// UpdateText behave, and whether ItemCheck and HaveItemStack compute anything.
	/// </summary>
	private ButtonType m_buttonType = ButtonType.SystemNotSet;
	/// <summary>
	/// Starts as Kind, so a dialog that reaches Out without a click reports Kind to Finish.
	/// </summary>
	private int mResult = (int)Result.Kind;

	/// <summary> アイテム数が２以上ある時のテキスト</summary>
	private string ITEM_NUM_MULTIPLE_TEXT = "-";

	/// <summary>
	/// Sets static labels and hides the sub-info panel if none was given. The purchase label reads
	/// mShopItemID, so SetParameterShopItem has to run before Start for an item-cost entry to get
	/// the exchange label.
	/// </summary>
	override public void Start()
	{
		// Runs the base Dialog setup before any of this class's own changes.
		base.Start();

		//センタリングオフセットをリセット
		Vector3 pos = this.transform.localPosition;
		// Zeroes x and y to cancel any centering offset; z is left as it was.
		pos.x = 0f;
		pos.y = 0f;
		this.transform.localPosition = pos;

		// Disables the Button component so the item icon acts only as a display and does not react
		// to taps.
		if ( eButtonItem != null )
		{
			UnityEngine.UI.Button btn = eButtonItem.gameObject.GetComponent<UnityEngine.UI.Button>();
			btn.enabled = false;
		}

		if (eUseText != null)
		{
			eUseText.text = TextDataManager.Change("MSG_ITEM_B_USE");
		}

		if (eSellText != null)
		{
			eSellText.text = TextDataManager.Change("MSG_ITEM_B_SELL");
		}

		if (ePurchaseText != null)
		{
			ePurchaseText.text = TextDataManager.Change("MSG_COMMON_B_BUY");

			ShopItemData shop_item = ShopItemDataManager.Get(mShopItemID);
			// Item-cost shop entries use the exchange wording instead of buy, e.g. cost_type 5
			// (CostType.Item) takes the MSG_COMMON_B_EXCHANGE label.
			if (shop_item != null && shop_item.cost_type == (int)CostType.Item)
			{
				ePurchaseText.text = TextDataManager.Change("MSG_COMMON_B_EXCHANGE");
			}
		}

		if (eButtonLeftText != null)
		{
			eButtonLeftText.text = TextDataManager.Change("MSG_COMMON_B_MINUS");
		}

		if (eButtonRightText != null)
		{
			eButtonRightText.text = TextDataManager.Change("MSG_COMMON_B_PLUS");
		}

		if (eOkText != null)
		{
			eOkText.text = TextDataManager.Change("MSG_COMMON_B_OK");
		}

		// 補足情報なし
		if (m_subInfo == null)
		{
			// Repeats the hiding that setSubInfo(null) does, for dialogs that were never
			// configured with a sub-info.
			if(eSubInfoSliceImageObj != null && eSubInfoSliceImageObj.activeSelf == true)
			{
				eSubInfoSliceImageObj.SetActive(false);
			}
			if (eSubInfoObj != null && eSubInfoObj.activeSelf == true)
			{
				eSubInfoObj.SetActive(false);
			}
		}

		// Input opens one frame later: Update turns In into Normal, and every click handler
		// returns early unless state is Normal.
		state = Status.In;
	}

	/// <summary>
	/// Drives the open, idle and closing states each frame. While state is None, Update does
	/// nothing.
	/// </summary>
	private void Update()
	{
		switch (state)
		{
		case Status.None:
			break;
		case Status.In:
			state = Status.Normal;
			//入力を認める
			break;
		case Status.Normal:
			// The countdown advances only in Normal, so it does not run before the dialog has
			// opened or after a result is set.
			updateTimeLimit();
			if (mIsDialog)
			{
				// Every close-type layout maps the back button to the close click, and only the Ok
				// layout maps it to OK. SystemNotSet and Kind fall through and do nothing.
				BackButtonManager.Instance.BackButtonProc(this.gameObject, () => {
					switch (m_buttonType)
					{
					case ButtonType.UseClose:
						OnButtonClickClose();
						break;

					case ButtonType.SellClose:
						OnButtonClickClose();
						break;

					case ButtonType.PurchaseClose:
						OnButtonClickClose();
						break;

					case ButtonType.PresentClose:
						OnButtonClickClose();
						break;

					case ButtonType.SelectClose:
						OnButtonClickClose();
						break;

					case ButtonType.Ok:
						OnButtonClickOk();
						break;

					case ButtonType.Close:
						OnButtonClickClose();
						break;
					}
					return;
				});
			}
			else
			{
				BackButtonManager.Instance.BackButtonProc(this.gameObject);
			}
			break;
		case Status.Out:
			// Hands the result that SetResult stored to the base Finish.
			Finish(mResult);
			break;
		}
	}

	/// <summary>
	/// メッセージをセットする
	/// </summary>
	/// <param name="message_item"></param>
	/// <param name="consumption"></param>
	/// <param name="consumptionNum"></param>
	/// <param name="possession"></param>
	/// <param name="possessionNum"></param>
	/// <param name="afterUse"></param>
	/// <param name="afterUseNum"></param>
	/// <param name="itemsText"></param>
	/// <param name="itemsNum"></param>
	public void SetMessage(String message_item, String consumption, String consumptionNum, String possession, String possessionNum, String afterUse, String afterUseNum, String itemsText, String itemsNum)
	{
		// Each text argument except message_item must be non-null, or the method returns before
		// changing anything. An empty label string hides its row and blanks its number.
		if(consumption == null) { return; }
		if(consumptionNum == null) { return; }
		if(possession == null) { return; }
		if(possessionNum == null) { return; }
		if(afterUse == null) { return; }
		if(afterUseNum == null) { return; }
		if(itemsText == null) { return; }
		if(itemsNum == null) { return; }

		if (m_messageText != null)
		{
			m_messageText.gameObject.SetActive(true);
			// The description is inserted into a localized template before it is shown.
			m_messageText.text = string.Format(TextDataManager.Change("MSG_FRIENDSHIP_T_ITEMINFO"), message_item);
		}

		// Hides whichever of the two message texts is not the current one, so only one description
		// is visible.
		if (eMessageItemText != null && eMessageItemText != m_messageText)
		{
			eMessageItemText.gameObject.SetActive(false);
		}

		if (eMessageItemCenterText != null && eMessageItemCenterText != m_messageText)
		{
			eMessageItemCenterText.gameObject.SetActive(false);
		}

		if(eTextConsumption != null)
		{
			eTextConsumption.text = consumption;
		}

		// The number is formatted through a localized template only when the row has a label, e.g.
		// consumption "Price" with consumptionNum "300" formats 300, while an empty consumption
		// clears it.
		if(eTextConsumptionNumber != null && consumption.Length > 0)
		{
			eTextConsumptionNumber.text = string.Format(TextDataManager.Change("MSG_SHOP_T_PURCHASE2_CLUBMONEY"), consumptionNum);
		}
		else
		{
			eTextConsumptionNumber.text = "";
		}

		// The row's container follows the label: a non-empty label shows it, an empty one hides
		// it.
		if(eBaseConsumption != null)
		{
			if(consumption.Length > 0)
			{
				eBaseConsumption.SetActive(true);
			}
			else
			{
				eBaseConsumption.SetActive(false);
			}
		}

		if(eTextPossession != null)
		{
			eTextPossession.text = possession;
		}

		if(eTextPossessionNumber != null && possession.Length > 0)
		{
			eTextPossessionNumber.text = string.Format(TextDataManager.Change("MSG_SHOP_T_PURCHASE4_BFBCOIN"), possessionNum);
		}
		else
		{
			eTextPossessionNumber.text = "";
		}

		if(eBasePossession != null)
		{
			if(possession.Length > 0)
			{
				eBasePossession.SetActive(true);
			}
			else
			{
				eBasePossession.SetActive(false);
			}
		}
		
		if(eTextAfterUse != null)
		{
			eTextAfterUse.text = afterUse;
		}

		if(eTextAfterUseNumber != null && afterUse.Length > 0)
		{
			eTextAfterUseNumber.text = string.Format(TextDataManager.Change("MSG_SHOP_T_PURCHASE6_CLUBMONEY"), afterUseNum);
		}
		else
		{
			eTextAfterUseNumber.text = "";
		}

		if(eBaseAfterUse != null)
		{
			if(afterUse.Length > 0)
			{
				eBaseAfterUse.SetActive(true);
			}
			else
			{
				eBaseAfterUse.SetActive(false);
			}
		}
		
		if(eTextItems != null)
		{
			eTextItems.text = itemsText;
		}

		// The items count is written raw rather than through a template, so ITEM_NUM_MULTIPLE_TEXT
		// can appear as it is.
		if(eTextItemsNumber != null && itemsText.Length > 0)
		{
			eTextItemsNumber.text = itemsNum;
		}
		else if(eTextItemsNumber != null)
		{
			eTextItemsNumber.text = "";
		}

		if(eBaseItems != null)
		{
			if(itemsText.Length > 0)
			{
				eBaseItems.SetActive(true);
			}
			else
			{
				eBaseItems.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 不足する消費と所有と使用の色の設定
	/// </summary>
	/// <param name="is_red_con">true:赤色</param>
	/// <param name="is_red_pos">true:赤色</param>
	/// <param name="is_red_aft">true:赤色</param>
	public void SetMessageColor(bool is_red_con, bool is_red_pos, bool is_red_aft)
	{
		// Each flag independently switches its number between red and white. A text that is
		// missing is skipped.
		if (eTextConsumptionNumber != null)
		{
			if (!is_red_con)
			{
				eTextConsumptionNumber.color = TEXT_COLOR_WHITE;
			}
			else
			{
				eTextConsumptionNumber.color = TEXT_COLOR_RED;
			}
		}

		if (eTextPossessionNumber != null)
		{
			if (!is_red_pos)
			{
				eTextPossessionNumber.color = TEXT_COLOR_WHITE;
			}
			else
			{
				eTextPossessionNumber.color = TEXT_COLOR_RED;
			}
		}

		if (eTextAfterUseNumber != null)
		{
			if (!is_red_aft)
			{
				eTextAfterUseNumber.color = TEXT_COLOR_WHITE;
			}
			else
			{
				eTextAfterUseNumber.color = TEXT_COLOR_RED;
			}
		}
	}

	/// <summary>
	/// たいとるのくすと部分
	/// </summary>
	/// <param name="title"></param>
	public void SetTitle(String title)
	{
		// Leaves the title unchanged when no title Text is assigned.
		if(eTitleText != null)
		{
			eTitleText.text = title;
		}
	}

	/// <summary>
	/// アイテム使用可能
	/// </summary>
	public void SetParameterUserItem(ButtonType type, ItemStack itemStack, AwardIcon.SubInfo sub_info = null)
	{
		// A null stack leaves the dialog untouched, with the previous layout and text still in
		// place.
		if (itemStack == null)
		{
			return;
		}

		string message_item = string.Empty;
		string consumption = string.Empty;
		long consumptionNum = 0;
		string possession = string.Empty;
		long possessionNum = 0;
		bool isRedPossession = false;
		string afterUse = string.Empty;
		long afterUseNum = 0;
		bool isRedAfterUse = false;
		string targets = string.Empty;
		long items = -1;

		// Zeroing both shop ids makes any later shop helper fall into the IAP branch rather than
		// read stale shop data.
		mItemStack = itemStack;
		mShopItemID = 0;
		mIapShopItemID = 0;
		// Defaults to the upper message text; the Ok and Close cases switch to the centered one.
		m_messageText = eMessageItemText;
		m_subInfo = sub_info;
		// Shows or hides the sub-info panel at once, before the layout is chosen.
		setSubInfo(m_subInfo);

		switch (type)
		{
		case ButtonType.UseClose:
		{
			int id = itemStack.item_id;
			ItemData itemData = ItemDataManager.Get(id);
			switch((ItemCategoryId)itemData.category)
			{
			case ItemCategoryId.AVATAR:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_UNIFORM"));
				break;
			case ItemCategoryId.EMBLEM:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_UNIFORMEMBLEM"));
				break;
			default:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_ITEM"));
				break;
			}
			
			bool isUseClose = false;

			// Only these categories get use-style handling. Any other category opens with just a
			// close button.
			if ((itemData.category == ItemCategoryId.FOR_TRAINING
				|| itemData.category == ItemCategoryId.FOR_MATCH
				|| itemData.category == ItemCategoryId.STATUS_RESET
				|| itemData.category == ItemCategoryId.STATUS_RESET6
				|| itemData.category == ItemCategoryId.STATUS_RESET5
				|| itemData.category == ItemCategoryId.STATUS_RESET4
			    || itemData.category == ItemCategoryId.SKILL_EEASER
			    || itemData.category == ItemCategoryId.SKILL_SPOIT
			    || itemData.category == ItemCategoryId.SKILL_BALL
				|| itemData.category == ItemCategoryId.LIMIT_BREAK
				|| itemData.category == ItemCategoryId.POINT_UNION
				|| itemData.category == ItemCategoryId.EXP_UP_TICKET))
			{
				isUseClose = true;
			}

			if(isUseClose)
			{
				// Limit-break and point-union items show their count but offer only Close.
				if(itemData.category == ItemCategoryId.LIMIT_BREAK ||
				   itemData.category == ItemCategoryId.POINT_UNION)
				{
					SetButtonType(ButtonType.Close);
				}
				else
				{
					SetButtonType(ButtonType.UseClose);

					// Using one item leaves cnt minus 1, floored at 0, e.g. cnt 3 shows cost 1 and
					// holding 2, and cnt 0 shows holding 0.
					int usageTimes = 1;
					long result = itemStack.cnt - usageTimes;
					if (result < 0)
					{
						result = 0;
					}

					consumption = TextDataManager.Change("MSG_ITEM_T_USE1");
					consumptionNum = 1;
					possession = TextDataManager.Change("MSG_ITEM_T_USE5");
					possessionNum = result;
					afterUse = "";
					if (possessionNum < 0)
					{
						isRedPossession = true;
					}
				}
				// The raw stack count is shown; its label is blank only for a negative count.
				mItemNum = itemStack.cnt;
				items = mItemNum;
				if (mItemNum >= 0)
				{
					targets = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
				}
				else
				{
					targets = string.Empty;
				}
			}
			else
			{
				SetButtonType(ButtonType.Close);
			}

			message_item = itemData.description;

			if (eButtonItem != null)
			{
				eButtonItem.InitObjectActive();
				eButtonItem.SetParamItemStack(itemStack, ButtonItem.Type.Select);
			}

			// The input field is hidden and disabled here, and its inner Text is reused to show
			// the stack count.
			eInputField.SetActive(false);

			if (mInput == null)
			{
				mInput = eInputField.GetComponent<InputField>();
			}

			if (mInputNumberText == null)
			{
				mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
			}
			mInput.enabled = false;
			mInputNumberText.gameObject.SetActive(true);
			mInputNumberText.text = itemStack.cnt.ToString();
		}
			break;
		case ButtonType.SellClose:
		{
			int id = itemStack.item_id;
			ItemData itemData = ItemDataManager.Get(id);
			switch((ItemCategoryId)itemData.category)
			{
			case ItemCategoryId.AVATAR:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_UNIFORM"));
				break;
			case ItemCategoryId.EMBLEM:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_UNIFORMEMBLEM"));
				break;
			default:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_SELL"));
				break;
			}

			// Each sell setup starts again at quantity 1, whatever the previous configuration left
			// behind.
			mInputNumber = INIT_INPUT_NUM;

			bool isSellClose = false;

			if (itemData.can_sell > 0)
			{
				isSellClose = true;
			}

			if(isSellClose)
			{
				SetButtonType(ButtonType.SellClose);
				// This call activates the field and sets mInputNumber to 1. It comes after
				// SetButtonType, which deactivates the field itself and activates only its
				// children.
				SetInputFieldParam(INIT_INPUT_NUM.ToString(), string.Empty);
				mInputNumberMax = mItemStack.cnt;
				mItemNum = mItemStack.cnt;
				// Avatar and emblem items display one more than the stack count, e.g. cnt 2 shows
				// 3, while mInputNumberMax stays at cnt.
				if (itemData.category == ItemCategoryId.AVATAR || itemData.category == ItemCategoryId.EMBLEM)
				{
					mItemNum++;
				}
				items = mItemNum;
				// Selling into game points caps the result at MAX_GAME_POINT, e.g. 950 held + 100
				// × 1 with a cap of 1000 shows 1000.
				if (itemData.sell_result_item_id == (int)GameConstantDataManager.Get("GAME_POINT_ITEM_ID").intValue)
				{
					UserData user = GameStateManager.mUserData.mValue;
					long game_point_max = GameConstantDataManager.Get("MAX_GAME_POINT").longValue;
					long total = user.game_point + (itemData.sell_price * mInputNumber);
					if (total > game_point_max)
					{
						total = game_point_max;
					}
					consumption = TextDataManager.Change("MSG_ITEM_T_SELL1");
					consumptionNum = (long)itemData.sell_price * (long)mInputNumber;
					possession = TextDataManager.Change("MSG_ITEM_T_SELL3");
					possessionNum = user.game_point;
					afterUse = TextDataManager.Change("MSG_ITEM_T_SELL5");
					afterUseNum = total;
					if (mItemNum < 0)
					{
						targets = string.Empty;
					}
					else
					{
						targets = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
					}
				}
				else
				{
					// For any other result item, the holding comes from medals, from the sum of
					// free and toll money, or from the item stack. The total is capped at
					// max_stack, e.g. 5 + 3 with max_stack 6 shows 6.
					ItemData result_itemData = ItemDataManager.Get(itemData.sell_result_item_id);
					String result_item_name = result_itemData.name;
					int possessionCount = 0;
					if (result_itemData.id == (int)GameConstantDataManager.Get("MEDAL_ITEM_ID").intValue)
					{
						UserData user = GameStateManager.mUserData.mValue;
						possessionCount = user.medal;
					}
					else if (result_itemData.id == (int)GameConstantDataManager.Get("FREE_MONEY_ITEM_ID").intValue ||
					         result_itemData.id == (int)GameConstantDataManager.Get("TOLL_MONEY_ITEM_ID").intValue)
					{
						UserData user = GameStateManager.mUserData.mValue;
						possessionCount = user.free_money + user.toll_money;
					}
					else
					{
						possessionCount = GameStateManager.HaveItemStack(result_itemData.id);
					}
					int addValue = itemData.sell_price * mInputNumber;
					long total = possessionCount + addValue;
					long id_max = result_itemData.max_stack;
					if (total > id_max)
					{
						total = id_max;
					}
					consumption = string.Format(TextDataManager.Change("MSG_ITEM_T_SELL1_RESULT_ITEM"), result_item_name);
					consumptionNum = addValue;
					possession = string.Format(TextDataManager.Change("MSG_ITEM_T_SELL3_RESULT_ITEM"), result_item_name);
					possessionNum = possessionCount;
					afterUse = string.Format(TextDataManager.Change("MSG_ITEM_T_SELL5_RESULT_ITEM"), result_item_name);
					afterUseNum = total;
					if (mItemNum < 0)
					{
						targets = string.Empty;
					}
					else
					{
						targets = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
					}
				}

				// Turns the after row red when the computed total is negative.
				if (afterUseNum < 0)
				{
					isRedAfterUse = true;
				}
			}
			else
			{
				SetButtonType(ButtonType.Close);
			}

			message_item = itemData.description;

			if (eButtonItem != null)
			{
				eButtonItem.InitObjectActive();
				eButtonItem.SetParamItemStack(itemStack, ButtonItem.Type.Select);
			}
		}
			break;
		case ButtonType.PurchaseClose:
			break;
		case ButtonType.PresentClose:
		{
			int id = itemStack.item_id;
			ItemData itemData = ItemDataManager.Get(id);
			// The present button's child Text is relabelled here; the SelectClose case reuses the
			// same button with a select label.
			UnityEngine.UI.Text eButtonPresentText = eButtonPresent.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
			if (eButtonPresentText != null)
			{
				eButtonPresentText.text = TextDataManager.Change("MSG_COMMON_B_PRESENT");
			}
			switch((ItemCategoryId)itemData.category)
			{
			case ItemCategoryId.AVATAR:
				SetTitle(TextDataManager.Change("MSG_COMMON_T_CATEGORY2"));
				break;
			case ItemCategoryId.EMBLEM:
				SetTitle(TextDataManager.Change("MSG_COMMON_T_CATEGORY3"));
				break;
			default:
				SetTitle(TextDataManager.Change("MSG_FRIENDSHIP_T_ITEM"));
				break;
			}

			mInputNumber = INIT_INPUT_NUM;

			mItemNum = mItemStack.cnt;
			if (itemData.category == ItemCategoryId.AVATAR || itemData.category == ItemCategoryId.EMBLEM)
			{
				mItemNum++;
			}
			items = mItemNum;
			if (mItemNum >= 0)
			{
				targets = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
			}
			else
			{
				targets = string.Empty;
			}

			bool isPresentClose = false;
			// Items with other_can_present of zero still open, but only with a close button and no
			// quantity field.
			if (itemData.other_can_present > 0)
			{
				isPresentClose = true;
			}

			if(isPresentClose)
			{
				SetButtonType(ButtonType.PresentClose);
				// The maximum is set before the field is shown, so ButtonInit later locks the
				// right button correctly.
				mInputNumberMax = mItemStack.cnt;
				SetInputFieldParam(INIT_INPUT_NUM.ToString(), string.Empty);
			}
			else
			{
				SetButtonType(ButtonType.Close);
			}

			message_item = itemData.description;

			if (eButtonItem != null)
			{
				eButtonItem.InitObjectActive();
				eButtonItem.SetParamItemStack(itemStack, ButtonItem.Type.Select);
			}
		}
			break;
		case ButtonType.SelectClose:
		{
			int id = itemStack.item_id;
			ItemData itemData = ItemDataManager.Get(id);
			UnityEngine.UI.Text eButtonPresentText = eButtonPresent.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
			if (eButtonPresentText != null)
			{
				eButtonPresentText.text = TextDataManager.Change("MSG_COMMON_B_SELECT");
			}
			switch((ItemCategoryId)itemData.category)
			{
			case ItemCategoryId.AVATAR:
				SetTitle(TextDataManager.Change("MSG_COMMON_T_CATEGORY2"));
				break;
			case ItemCategoryId.EMBLEM:
				SetTitle(TextDataManager.Change("MSG_COMMON_T_CATEGORY3"));
				break;
			default:
				SetTitle(TextDataManager.Change("MSG_COMMON_T_CATEGORY1"));
				break;
			}

			mInputNumber = INIT_INPUT_NUM;

			mItemNum = mItemStack.cnt;
			if (itemData.category == ItemCategoryId.AVATAR || itemData.category == ItemCategoryId.EMBLEM)
			{
				mItemNum++;
			}
			items = mItemNum;
			if (mItemNum >= 0)
			{
				targets = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
			}
			else
			{
				targets = string.Empty;
			}

			bool isPresentClose = false;
			// Selection is allowed by other_can_trade rather than other_can_present, and the flow
			// is otherwise the same as the present layout.
			if (itemData.other_can_trade > 0)
			{
				isPresentClose = true;
			}

			if(isPresentClose)
			{
				SetButtonType(ButtonType.SelectClose);
				mInputNumberMax = mItemStack.cnt;
				SetInputFieldParam(INIT_INPUT_NUM.ToString(), string.Empty);
			}
			else
			{
				SetButtonType(ButtonType.Close);
			}

			message_item = itemData.description;

			if (eButtonItem != null)
			{
				eButtonItem.InitObjectActive();
				eButtonItem.SetParamItemStack(itemStack, ButtonItem.Type.Select);
			}
		}
			break;
		case ItemDialog.ButtonType.Ok:
		{
			// The OK layout uses the centered description, with no quantity field and no stack
			// count text.
			m_messageText = eMessageItemCenterText;

			int id = itemStack.item_id;
			ItemData itemData = ItemDataManager.Get(id);
			switch((ItemCategoryId)itemData.category)
			{
			case ItemCategoryId.AVATAR:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_UNIFORM"));
				break;
			case ItemCategoryId.EMBLEM:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_UNIFORMEMBLEM"));
				break;
			default:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_ITEM"));
				break;
			}
			SetButtonType(ButtonType.Ok);

			message_item = itemData.description;

			if (eButtonItem != null)
			{
				eButtonItem.InitObjectActive();
				eButtonItem.SetParamItemStack(itemStack, ButtonItem.Type.Select);
			}

			eInputField.SetActive(false);

			if (mInput == null)
			{
				mInput = eInputField.GetComponent<InputField>();
			}

			if (mInputNumberText == null)
			{
				mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
			}
			mInput.enabled = false;
			mInputNumberText.gameObject.SetActive(false);
		}
			break;
		case ItemDialog.ButtonType.Close:
		{
			// The close-only layout matches the OK layout except for which single button is shown.
			m_messageText = eMessageItemCenterText;

			int id = itemStack.item_id;
			ItemData itemData = ItemDataManager.Get(id);
			switch((ItemCategoryId)itemData.category)
			{
			case ItemCategoryId.AVATAR:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_UNIFORM"));
				break;
			case ItemCategoryId.EMBLEM:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_UNIFORMEMBLEM"));
				break;
			default:
				SetTitle(TextDataManager.Change("MSG_ITEM_T_ITEMINFOTITLE_ITEM"));
				break;
			}
			SetButtonType(ButtonType.Close);

			message_item = itemData.description;

			if (eButtonItem != null)
			{
				eButtonItem.InitObjectActive();
				eButtonItem.SetParamItemStack(itemStack, ButtonItem.Type.Select);
			}

			eInputField.SetActive(false);

			if (mInput == null)
			{
				mInput = eInputField.GetComponent<InputField>();
			}

			if (mInputNumberText == null)
			{
				mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
			}
			mInput.enabled = false;
			mInputNumberText.gameObject.SetActive(false);
		}
			break;
		}

		// Called after SetButtonType and the quantity fields are set, so the stepper locks match
		// the new quantity and maximum.
		ButtonInit();

		if (eButtonItem != null)
		{
			eButtonItem.SetBuyNumLimit(mInputNumber);
		}

		// Rows whose label stayed empty, for example in the OK and Close layouts, are hidden by
		// SetMessage.
		SetMessage(message_item, consumption, consumptionNum.ToString(), possession, possessionNum.ToString(), afterUse, afterUseNum.ToString(), targets, items.ToString());
		// The cost number is never red for user items; only the holding and after rows can turn
		// red.
		SetMessageColor(false, isRedPossession, isRedAfterUse);
	}
	
	/// <summary>
	/// ショップアイテム系
	/// </summary>
	public void SetParameterShopItem(ButtonType type, int id, int iap_id, int limit, string price_str, UserShop user_shop_data, List<int> campaign_item_id_list = null, AwardIcon.SubInfo sub_info = null)
	{
		//引数などをメッセージにセットしてUpdate
		string message_item = string.Empty;
		// Only PurchaseClose fills in figures. Other types keep empty rows and do not change the
		// button layout.
		string consumption = string.Empty;
		long consumptionNum = 0;
		string possession = string.Empty;
		long possessionNum = 0;
		string afterUse = string.Empty;
		long afterUseNum = 0;
		string afterUseNumText = string.Empty;
		bool isRedAfterUse = false ;
		string targets = string.Empty;
		string items = string.Empty;
		// Clearing the stack makes the shop ids the only source for the purchase helpers and
		// UpdateText.
		mItemStack = null;
		mShopItemID = id;
		mIapShopItemID = iap_id;
		m_messageText = eMessageItemText;
		m_campaignItemIdList = campaign_item_id_list;
		m_subInfo = sub_info;
		setSubInfo(m_subInfo);

		// A null price is stored as an empty string, so the after row text is empty rather than
		// null for IAP items.
		if (price_str != null)
		{
			m_iapPrice = price_str;
		}
		else
		{
			m_iapPrice = string.Empty;
		}

		// The time icon and the time base start hidden; only an IAP item inside an active sale
		// window turns them back on.
		if (eButtonItem != null)
		{
			eButtonItem.SetTimeIconActive(false);
		}
	
		if (e_TimeBase != null)
		{
			e_TimeBase.SetActive(false);
		}
		
		switch (type)
		{
		case ButtonType.UseClose:
			break;
		case ButtonType.SellClose:
			break;
		case ButtonType.PurchaseClose:
			// This must come before ItemCheck and HaveItemStack, which return -1 unless
			// m_buttonType is already PurchaseClose.
			SetButtonType(ButtonType.PurchaseClose);
			
			bool isInput = true;
			int cost = 0;
			if (mShopItemID > 0)
			{
				ShopItemData shopItemData = ShopItemDataManager.Get(id);
				switch ((ShopItemCategoryId)shopItemData.category_type)
				{
				case ShopItemCategoryId.AVATAR_SET:
					SetTitle(TextDataManager.Change("MSG_SHOP_T_BUYTITLE_UNIFORM"));
					break;
				case ShopItemCategoryId.EMBLEM:
					SetTitle(TextDataManager.Change("MSG_SHOP_T_BUYTITLE_EMBLEM"));
					break;
				default:
					SetTitle(TextDataManager.Change("MSG_SHOP_T_BUYTITLE_ITEM"));
					break;
				}

				// BFB coin entries are bought at a fixed quantity, so the input and stepper are
				// hidden and the cost is not multiplied.
				if (shopItemData.category_type == ShopItemCategoryId.BFB_COIN)
				{
					isInput = false;
				}

				cost = shopItemData.cost_value;
				
				// A campaign listing switches the unit price to cost_sale_value, e.g. cost_value
				// 500 becomes a cost_sale_value of 400.
				bool isCampaign = isSaleShopItemData(shopItemData.id);
				if (isCampaign)
				{
					cost = shopItemData.cost_sale_value;
				}

				UserData user = GameStateManager.mUserData.mValue;

				// The cost type decides which balance is treated as the holding. Tier or any other
				// value leaves the labels empty, and those rows are hidden.
				switch (shopItemData.cost_type)
				{
				case (int)CostType.ClubMoney:
					possessionNum = user.game_point;
					consumption = TextDataManager.Change("MSG_SHOP_T_ITEMINFO_PRICE_CLUBMONEY");
					possession = TextDataManager.Change("MSG_SHOP_T_PURCHASE3_CLUBMONEY");
					afterUse = TextDataManager.Change("MSG_SHOP_T_PURCHASE5_CLUBMONEY");
					break;
				case (int)CostType.BfbCoin:
					possessionNum = user.free_money + user.toll_money;
					consumption = TextDataManager.Change("MSG_SHOP_T_ITEMINFO_PRICE_BFBCOIN");
					possession = TextDataManager.Change("MSG_SHOP_T_PURCHASE3_BFBCOIN");
					afterUse = TextDataManager.Change("MSG_SHOP_T_PURCHASE5_BFBCOIN");
					break;
				case (int)CostType.Medal:
					possessionNum = user.medal;
					consumption = TextDataManager.Change("MSG_MEDAL_T_CHANGERATE");
					possession = TextDataManager.Change("MSG_MEDAL_T_MEDAL_POSSESSIONY");
					afterUse = TextDataManager.Change("MSG_MEDAL_T_CHANGE_AFTER");
					break;
				case (int)CostType.Item:
					// For item-cost entries, the holding is the stack of cost_target_value, and
					// the item's name is inserted into the three row labels.
					possessionNum = GameStateManager.HaveItemStack(shopItemData.cost_target_value);
					string item_name = string.Empty;
					ItemData itemData = ItemDataManager.Get(shopItemData.cost_target_value);
					if (itemData != null)
					{
						item_name = itemData.name;
					}
					consumption = string.Format(TextDataManager.Change("MSG_SPILIT_EXCHANGE_T_CHANGERATE"), item_name);
					possession = string.Format(TextDataManager.Change("MSG_SPILIT_EXCHANGE_T_SPILIT_POSSESSIONY"), item_name);
					afterUse = string.Format(TextDataManager.Change("MSG_SPILIT_EXCHANGE_T_CHANGE_AFTER"), item_name);
					break;
				}

				message_item = shopItemData.description;

				// With no shop description, the first content of item type whose substituted id
				// resolves to an ItemData supplies the text.
				if(string.IsNullOrEmpty(message_item))
				{
					if (shopItemData.shop_item_contents_list != null)
					{
						for (int i = 0; i < shopItemData.shop_item_contents_list.Count; i++)
						{
							if (shopItemData.shop_item_contents_list[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
							{
								//商品を置き換え
								int item_id = SubstituteItemDataManager.Substitute(shopItemData.shop_item_contents_list[i].target_value, true);
								
								ItemData itemData = ItemDataManager.Get(item_id);
								if (itemData != null)
								{
									message_item = itemData.description;
									break;
								}
							}
						}
					}
				}

				mInputNumber = INIT_INPUT_NUM;

				// The maximum comes from stack room, then the limit argument when it is zero or
				// more, then a floor of 1, e.g. ItemCheck 10 with limit 3 gives 3, and ItemCheck
				// -1 gives 1.
				mInputNumberMax = ItemCheck(id);

				if (limit >= 0 && mInputNumberMax > limit)
				{
					mInputNumberMax = limit;
				}

				if (mInputNumberMax <= 0)
				{
					mInputNumberMax = INIT_INPUT_NUM;
				}

				if (mInputNumber > mInputNumberMax)
				{
					mInputNumber = mInputNumberMax;
				}

				if (eButtonItem != null)
				{
					eButtonItem.InitObjectActive();
					eButtonItem.SetParamShopItem(shopItemData, user_shop_data, ButtonItem.Type.Select);
				}

				// The owned count is the lowest stack among the contents, shown as
				// ITEM_NUM_MULTIPLE_TEXT when a non-avatar-set entry has several contents.
				mItemNum = (int)HaveItemStack(id);
				items = mItemNum.ToString();

				if (shopItemData.category_type != ShopItemCategoryId.AVATAR_SET &&
				    shopItemData.shop_item_contents_list != null && shopItemData.shop_item_contents_list.Count > 1)
				{
					items = ITEM_NUM_MULTIPLE_TEXT;
				}

				if (mItemNum >= 0)
				{
					targets = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");

					// An item-cost entry with exactly one content names the exchanged item, after
					// substitution, in the items label.
					if (shopItemData != null && shopItemData.cost_type == (int)CostType.Item &&
					    shopItemData.shop_item_contents_list != null && shopItemData.shop_item_contents_list.Count == 1)
					{
						string ex_item_name = string.Empty;
						int exItemId = SubstituteItemDataManager.Substitute(shopItemData.shop_item_contents_list[0].target_value, true);
						ItemData itemData = ItemDataManager.Get(exItemId);
						if (itemData != null)
						{
							ex_item_name = itemData.name;
						}
						targets = string.Format(TextDataManager.Change("MSG_SHOP_T_SPIRIT_EXCHANGE_ITEMNUM"), ex_item_name);
					}
				}
				else
				{
					targets = string.Empty;
				}

				// With input allowed, the cost is unit price × quantity in long arithmetic;
				// otherwise it is the unit price once.
				if(isInput)
				{
					SetInputFieldParam(mInputNumber.ToString(), string.Empty);
					consumptionNum = (long)cost * (long)mInputNumber;
				}
				else
				{
					SetDisableInputField();
					consumptionNum = cost;
				}

				// A negative remainder marks the after row red, e.g. holding 500 − 200 × 3 = −100.
				afterUseNum = possessionNum - consumptionNum;

				if (afterUseNum < 0)
				{
					isRedAfterUse = true;
				}

				afterUseNumText = afterUseNum.ToString();

				// Only item-cost entries lock the buy button when the balance would go negative;
				// other cost types stay clickable.
				if(shopItemData.cost_type == (int)CostType.Item && e_LockButtonBuy != null)
				{
					e_LockButtonBuy.mLocked = (afterUseNum < 0);
				}
			}
			else
			{
				// The IAP branch fills the cost row with the coin quantity, the holding row with
				// bonus free coins, and the after row with the price string.
				IapShopItemData iapShopItemData = IapShopItemDataManager.Get(mIapShopItemID);

				isInput = false;
				mInputNumber = INIT_INPUT_NUM;

				message_item = iapShopItemData.description;
				SetTitle(TextDataManager.Change("MSG_SHOP_T_BUYTITLE_BFBCOIN"));

				if (eButtonItem != null)
				{
					eButtonItem.InitObjectActive();
					eButtonItem.SetParamIapShopItem(iapShopItemData, null, ButtonItem.Type.Select);
				}

				consumption = TextDataManager.Change("MSG_CLUBINFO_T_SPOINTS1");
				possession = TextDataManager.Change("MSG_CLUBINFO_T_SPOINTS2");
				afterUse = TextDataManager.Change("MSG_SHOP_T_ITEMINFO_PRICE");

				SetDisableInputField();

				// 追加のBFBコインの数を計算する
				long bfb_coin = 0;
				// Adds the cnt of each addition entry whose target is the free-money item, e.g.
				// two entries of 10 and 5 give 15 bonus coins.
				List<IapShopItemAdditionsData> addList = IapShopItemAdditionsDataManager.GetIapShopItemAdditionsData(mIapShopItemID);
				if (addList != null && addList.Count != 0 && addList[0] != null)
				{
					foreach (ShopAdditionItem item in addList[0].shop_addition_items_list)
					{
						if (item.target_type == (int)GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
						{
							if (item.target_value == (int)GameConstantDataManager.Get("FREE_MONEY_ITEM_ID").intValue)
							{
								bfb_coin += item.cnt;
							}
						}
					}
				}

				consumptionNum = iapShopItemData.quantity;
				possessionNum = bfb_coin;
				afterUseNumText = m_iapPrice;

				//セール
				List<IapShopItemAdditionsData> iapAdditionsData = IapShopItemAdditionsDataManager.GetIapShopItemAdditionsData(mIapShopItemID);

				if (iapAdditionsData != null && iapAdditionsData.Count != 0 && iapAdditionsData[0] != null)
				{
					TimeSpan TimeDiff = new TimeSpan(0);
					// Inside the sale window, TimeDiff is the time left. The countdown appears
					// only when fewer than LIMIT_SHOP_ITEM_DAY days remain.
					if (GameStateManager.IsWithinTheTime(iapAdditionsData[0].time_zone_type, iapAdditionsData[0].start_at, iapAdditionsData[0].end_at, out TimeDiff))
					{
						if(TimeDiff.Days < LIMIT_SHOP_ITEM_DAY)
						{
							//表示
							m_isTimeLimit = true;
							// The end time is stored as an absolute time, so updateTimeLimit can
							// recompute the time left from the current time on each tick.
							m_endTime = GameStateManager.GetCurrentTime().Add(TimeDiff);
							if (eButtonItem != null)
							{
								eButtonItem.SetTimeIconActive(true);
							}
							
							if (e_TimeBase != null)
							{
								e_TimeBase.SetActive(true);
							}

							// Zeroing the timer makes the next updateTimeLimit refresh at once
							// instead of waiting a second; the direct call shows the countdown
							// immediately.
							m_updateTime = 0f;
							updateTimeLimit();
						}
					}
				}
			}
			break;
		case ButtonType.PresentClose:
			break;
		case ButtonType.Close:
			break;
		}

		// Refreshes the stepper locks after the quantity and maximum have been settled above.
		ButtonInit();

		if (eButtonItem != null)
		{
			eButtonItem.SetBuyNumLimit(mInputNumber);
		}

		SetMessage(message_item, consumption, consumptionNum.ToString(), possession, possessionNum.ToString(), afterUse, afterUseNumText, targets, items);
		SetMessageColor(false, false, isRedAfterUse);
	}

	/// <summary>
	/// Fetches the LockLabelButton components again on every call, then applies the lock state for
	/// the current quantity.
	/// </summary>
	public void ButtonInit()
	{
		if (eButtonLeft != null)
		{
			mLockButtonLeft = eButtonLeft.GetComponent<LockLabelButton>();
		}

		if (eButtonRight != null)
		{
			mLockButtonRight = eButtonRight.GetComponent<LockLabelButton>();
		}

		ButtonUpdate();
	}

	public void ButtonUpdate()
	{
		// The left button locks at quantity 1 and the right one at the maximum, e.g. with maximum
		// 1 both stay locked.
		if(mInputNumber <= (int)INIT_INPUT_NUM)
		{
			if(mLockButtonLeft != null)
			{
				mLockButtonLeft.mLocked = true;
			}
		}
		else
		{
			if(mLockButtonLeft != null)
			{
				mLockButtonLeft.mLocked = false;
			}
		}

		if(mInputNumber >= mInputNumberMax)
		{
			if(mLockButtonRight != null)
			{
				mLockButtonRight.mLocked = true;
			}
		}
		else
		{
			if(mLockButtonRight != null)
			{
				mLockButtonRight.mLocked = false;
			}
		}
	}

	public void SetButtonType(ButtonType type)
	{
		// Stores the layout first, because UpdateText, Update and ItemCheck read m_buttonType
		// rather than the argument.
		m_buttonType = type;
		UpdateButtonType();
	}

	public void SetDisableInputField()
	{
		// Hides the field and stepper. It is called after SetButtonType, which would otherwise
		// have shown the stepper for purchase layouts.
		eInputField.SetActive(false);
		eButtonRight.SetActive(false);
		eButtonLeft.SetActive(false);
	}

	private void UpdateButtonType()
	{
		ButtonType type = m_buttonType;
		SetButtonTypeProcess(type);
	}

	private void SetButtonTypeProcess(ButtonType type)
	{
		//若干乱雑なので、それぞれのボタンの上のGameObjectだけ制御方法を統一
		if(eButtonClose != null)
		{
			// Every button, the stepper and the field are turned off with their children first, so
			// only the set for the new type ends up visible.
			GameStateManager.DeactivateChildren(eButtonClose.gameObject, false);
			eButtonClose.SetActive(false);
		}
		if(eButtonUse != null)
		{
			GameStateManager.DeactivateChildren(eButtonUse.gameObject, false);
			eButtonUse.SetActive(false);
		}
		if(eButtonSell != null)
		{
			GameStateManager.DeactivateChildren(eButtonSell.gameObject, false);
			eButtonSell.SetActive(false);
		}
		if(eButtonPurchase != null)
		{
			GameStateManager.DeactivateChildren(eButtonPurchase.gameObject, false);
			eButtonPurchase.SetActive(false);
		}
		if(eButtonPresent != null)
		{
			GameStateManager.DeactivateChildren(eButtonPresent.gameObject, false);
			eButtonPresent.SetActive(false);
		}
		if(eButtonOk != null)
		{
			GameStateManager.DeactivateChildren(eButtonOk.gameObject, false);
			eButtonOk.SetActive(false);
		}
		if(eButtonLeft != null)
		{
			GameStateManager.DeactivateChildren(eButtonLeft.gameObject, false);
			eButtonLeft.SetActive(false);
		}
		if(eButtonRight != null)
		{
			GameStateManager.DeactivateChildren(eButtonRight.gameObject, false);
			eButtonRight.SetActive(false);
		}
		if(eInputField != null)
		{
			GameStateManager.DeactivateChildren(eInputField.gameObject, false);
			eInputField.SetActive(false);
		}

		//ここから Activeにしていく
		switch(type)
		{
		// SystemNotSet and any value not listed below leave every button hidden.
		default:
		case ButtonType.SystemNotSet:
			break;
		case ButtonType.UseClose:
			if(eButtonUse != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Use), true);
				GetButton(Result.Use).SetActive(true);
			}

			if(eButtonClose != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Close), true);
				GetButton(Result.Close).SetActive(true);
			}
			break;
		case ButtonType.SellClose:
			if (eButtonSell != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Sell), true);
				GetButton(Result.Sell).SetActive(true);
			}

			if(eButtonClose != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Close), true);
				GetButton(Result.Close).SetActive(true);
			}

			if(eButtonLeft != null)
			{
				GameStateManager.DeactivateChildren(eButtonLeft.gameObject, true);
				eButtonLeft.SetActive(true);
			}
			
			if(eButtonRight != null)
			{
				GameStateManager.DeactivateChildren(eButtonRight.gameObject, true);
				eButtonRight.SetActive(true);
			}

			// Only the field's children are turned on here. The field object itself becomes active
			// through SetInputFieldParam.
			if(eInputField != null)
			{
				GameStateManager.DeactivateChildren(eInputField.gameObject, true);
			}
			break;
		case ButtonType.PurchaseClose:
			if (eButtonPurchase != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Purchase), true);
				GetButton(Result.Purchase).SetActive(true);
			}
			if (eButtonClose != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Close), true);
				GetButton(Result.Close).SetActive(true);
			}

			if(eButtonLeft != null)
			{
				GameStateManager.DeactivateChildren(eButtonLeft.gameObject, true);
				eButtonLeft.SetActive(true);
			}
			
			if(eButtonRight != null)
			{
				GameStateManager.DeactivateChildren(eButtonRight.gameObject, true);
				eButtonRight.SetActive(true);
			}

			if(eInputField != null)
			{
				GameStateManager.DeactivateChildren(eInputField.gameObject, true);
			}
			break;
		case ButtonType.PresentClose:
			if (eButtonPresent != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Present), true);
				GetButton(Result.Present).SetActive(true);
			}
			if (eButtonClose != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Close), true);
				GetButton(Result.Close).SetActive(true);
			}

			if(eButtonLeft != null)
			{
				GameStateManager.DeactivateChildren(eButtonLeft.gameObject, true);
				eButtonLeft.SetActive(true);
			}
			
			if(eButtonRight != null)
			{
				GameStateManager.DeactivateChildren(eButtonRight.gameObject, true);
				eButtonRight.SetActive(true);
			}

			if(eInputField != null)
			{
				GameStateManager.DeactivateChildren(eInputField.gameObject, true);
			}
			break;
		case ButtonType.SelectClose:
			// Select reuses the present button, so a click there reports Result.Present through
			// OnButtonClickPresent.
			if (eButtonPresent != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Present), true);
				GetButton(Result.Present).SetActive(true);
			}
			if (eButtonClose != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Close), true);
				GetButton(Result.Close).SetActive(true);
			}

			if(eButtonLeft != null)
			{
				GameStateManager.DeactivateChildren(eButtonLeft.gameObject, true);
				eButtonLeft.SetActive(true);
			}
			
			if(eButtonRight != null)
			{
				GameStateManager.DeactivateChildren(eButtonRight.gameObject, true);
				eButtonRight.SetActive(true);
			}

			if(eInputField != null)
			{
				GameStateManager.DeactivateChildren(eInputField.gameObject, true);
			}
			break;
		case ButtonType.Ok:
			if (eButtonOk != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Ok), true);
				GetButton(Result.Ok).SetActive(true);
			}
			break;
		case ButtonType.Close:
			if (eButtonClose != null)
			{
				GameStateManager.DeactivateChildren(GetButton(Result.Close), true);
				GetButton(Result.Close).SetActive(true);
			}
			break;
		}
	}

	/// <summary>
	/// Maps a result to its button object. Select, Kind and any other value throw.
	/// </summary>
	private GameObject GetButton(Result idnt)
	{
		switch(idnt)
		{
		case Result.Use:
			return eButtonUse;
		case Result.Sell:
			return eButtonSell;
		case Result.Purchase:
			return eButtonPurchase;
		case Result.Present:
			return eButtonPresent;
		case Result.Ok:
			return eButtonOk;
		case Result.Close:
			return eButtonClose;
		}
		throw new Exception("wrong button idnt=" + idnt);
	}

	/// <summary>
	/// 表示したダイアログを非表示にするための専用メソッド
	/// </summary>
	/// <param name="result"></param>
	private void SetResult(int result)
	{
		// The result is only recorded here; Update calls Finish with it on a later frame once it
		// sees Out.
		mResult = result;
		state = Status.Out;
	}

	/// <summary>
	/// 使うがクリック時
	/// </summary>
	public void OnButtonClickUse()
	{
		// Each click handler ignores clicks during the opening frame and after a result has
		// already been set.
		if (state != Status.Normal)
		{
			return;
		}
		
		Sound.PlayDecideSE();
		SetResult((int)Result.Use);
	}

	/// <summary>
	/// 売るがクリック時
	/// </summary>
	public void OnButtonClickSell()
	{
		if (state != Status.Normal)
		{
			return;
		}
		
		Sound.PlayDecideSE();
		SetResult((int)Result.Sell);
	}

	/// <summary>
	/// 購入するがクリック時
	/// </summary>
	public void OnButtonClickPurchase()
	{
		if (state != Status.Normal)
		{
			return;
		}

		Sound.PlayDecideSE();

		// A shop purchase whose quantity is above the maximum closes with Result.Close and opens
		// an error dialog instead. IAP purchases always report Purchase.
		if (mShopItemID > 0)
		{
			if(mInputNumberMax < mInputNumber)
			{
				SetResult((int)Result.Close);

				string message = "MSG_SHOP_D_ITEMOVER";
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(message), BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
				                                                       {
																			return;
							                                            }, true, null, false, TextAnchor.UpperCenter);
			}
			else
			{
				SetResult((int)Result.Purchase);
			}
		}
		else
		{
			SetResult((int)Result.Purchase);
		}
	}

	/// <summary>
	/// プレゼントするがクリック時
	/// </summary>
	public void OnButtonClickPresent()
	{
		if (state != Status.Normal)
		{
			return;
		}

		SetResult((int)Result.Present);
	}

	/// <summary>
	/// OKボタン
	/// </summary>
	public void OnButtonClickOk()
	{
		if (state != Status.Normal)
		{
			return;
		}
		
		Sound.PlayDecideSE();
		SetResult((int)Result.Ok);
	}

	/// <summary>
	/// 閉じるがクリック時
	/// </summary>
	public void OnButtonClickClose()
	{
		if (state != Status.Normal)
		{
			return;
		}
		
		Sound.PlayCancelSE();
		SetResult((int)Result.Close);
	}

	/// <summary>
	/// 左のボタンがクリックされた時
	/// </summary>
	public void OnButtonClickLeft()
	{
		// A locked left button ignores clicks, the same as a dialog that is not idle.
		if (state != Status.Normal || (mLockButtonLeft != null && mLockButtonLeft.mLocked))
			return;
		
		Sound.PlayDecideSE();

		// The decrement stops at 1, e.g. 1 stays 1.
		mInputNumber--;
		if(mInputNumber <= 0)
		{
			mInputNumber = INIT_INPUT_NUM;
		}

		//inputの範囲を見る
		if (mInput == null)
		{
			mInput = eInputField.GetComponent<InputField>();
		}
		
		if (mInputNumberText == null)
		{
			mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
		}

		// Present and select layouts label the count with a different template from purchase and
		// sell.
		switch (m_buttonType)
		{
		case ButtonType.PresentClose:
		case ButtonType.SelectClose:
			mInputNumberText.text = string.Format(TextDataManager.Change("MSG_FRIENDSHIP_T_NUMSELECT"), mInputNumber.ToString());
			break;
		default:
			mInputNumberText.text = string.Format(TextDataManager.Change("MSG_SHOP_T_BUYNUM"), mInputNumber.ToString());
			break;
		}

		mInput.text = mInputNumber.ToString();
		
		// Recomputes the rows and the stepper locks for the new quantity.
		UpdateText();
	}
	
	/// <summary>
	/// 右のボタンがクリックされた時
	/// </summary>
	public void OnButtonClickRight()
	{
		if (state != Status.Normal || (mLockButtonRight != null && mLockButtonRight.mLocked))
			return;
		
		Sound.PlayDecideSE();
		
		// The increment stops at the maximum, e.g. with maximum 5, 5 stays 5.
		mInputNumber++;
		if(mInputNumber > mInputNumberMax)
		{
			mInputNumber = mInputNumberMax;
		}

		if (mInput == null)
		{
			mInput = eInputField.GetComponent<InputField>();
		}

		if (mInputNumberText == null)
		{
			mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
		}

		switch (m_buttonType)
		{
		case ButtonType.PresentClose:
		case ButtonType.SelectClose:
			mInputNumberText.text = string.Format(TextDataManager.Change("MSG_FRIENDSHIP_T_NUMSELECT"), mInputNumber.ToString());
			break;
		default:
			mInputNumberText.text = string.Format(TextDataManager.Change("MSG_SHOP_T_BUYNUM"), mInputNumber.ToString());
			break;
		}

		mInput.text = mInputNumber.ToString();
		
		UpdateText();
	}

	/// <summary>
	/// 入力部分
	/// </summary>
	/// <param name="defaultParam"></param>
	/// <param name="placeHolder"></param>
	public void SetInputFieldParam(string defaultParam, string placeHolder)
	{
		// Activates the field, shows defaultParam and the placeholder, and sets the quantity from
		// defaultParam, falling back to 1 when it does not parse or is 0 or below.
		eInputField.SetActive(true);

		InputField input = eInputField.GetComponent<InputField>();
		input.text = defaultParam;
		input.transform.Find("Placeholder").gameObject.GetComponent<Text>().text = placeHolder;
		
		if(!Int32.TryParse(defaultParam, out mInputNumber))
		{
			mInputNumber = INIT_INPUT_NUM;
		}
		
		if(mInputNumber <= 0)
		{
			mInputNumber = INIT_INPUT_NUM;
		}
	}

	public string GetInputText()
	{
		// Returns the field's raw text, which may differ from GetInputValue until InputLimitText
		// has run.
		InputField input = eInputField.GetComponent<InputField>();
		return input.text;
	}

	public int GetInputValue()
	{
		return mInputNumber;
	}

	public void InputValueChange()
	{

	}

	public long GetTotalSell()
	{
		// Needs a user-item setup, because the id comes from mItemStack. The result is sell_price
		// × quantity in long arithmetic, e.g. 120 × 4 = 480.
		int itemId = mItemStack.item_id;
		ItemData itemData = ItemDataManager.Get(itemId);
		return (long)itemData.sell_price * (long)mInputNumber;
	}

	public int GetTotalPurchase()
	{
		// Unit price × quantity, using the sale price when the entry is on campaign. IAP items use
		// price, and their quantity is fixed at 1.
		int cost = 0;
		//買う代金の情報が必要。上で取得してしまってるので、新しく機能をつくった。
		if (mShopItemID > 0)
		{			
			ShopItemData shopItemData = ShopItemDataManager.Get(mShopItemID);
			cost = shopItemData.cost_value;
			
			bool isCampaign = isSaleShopItemData(shopItemData.id);
			if (isCampaign)
			{
				cost = shopItemData.cost_sale_value;
			}
		}
		else
		{
			IapShopItemData iapShopItemData = IapShopItemDataManager.Get(mIapShopItemID);
			cost = iapShopItemData.price;
		}
		
		return cost * mInputNumber;
	}

	public int GetQuantity()
	{
		int quantity = 0;
		
		// Reads only the IAP entry, whatever shop id is set.
		IapShopItemData iapShopItemData = IapShopItemDataManager.Get(mIapShopItemID);
		quantity = iapShopItemData.quantity;
		return quantity;
	}

	public int GetPurchaseType()
	{
		// Regular shop entries report their own cost_type; IAP entries report CostType.Tier.
		int cost_type = (int)CostType.ClubMoney;

		if (mShopItemID > 0)
		{			
			ShopItemData shopItemData = ShopItemDataManager.Get(mShopItemID);
			cost_type = shopItemData.cost_type;
		}
		else
		{
			cost_type = (int)CostType.Tier;
		}
		
		return cost_type;
	}

	/// <summary>
	/// ShopItem または IapShopItem
	/// </summary>
	/// <returns></returns>
	public string GetShopItemName()
	{
		string name = string.Empty;

		// The name comes from the regular shop entry when mShopItemID is above zero, otherwise
		// from the IAP entry.
		if (mShopItemID > 0)
		{			
			ShopItemData shopItemData = ShopItemDataManager.Get(mShopItemID);
			name = shopItemData.name;
		}
		else
		{
			IapShopItemData iapShopItemData = IapShopItemDataManager.Get(mIapShopItemID);
			name = iapShopItemData.name;
		}

		return name;
	}

	/// <summary>
	/// InputFieldで編集が終了した時
	/// </summary>
	public void InputEndEdit()
	{
		// After editing ends, the text is copied into the display Text, clamped by InputLimitText,
		// and the rows are recomputed.
		InputField input = eInputField.GetComponent<InputField>();

		if (mInput == null)
		{
			mInput = eInputField.GetComponent<InputField>();
		}
		
		if (mInputNumberText == null)
		{
			mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
		}
		
		if (input.text != mInputNumberText.text)
		{
			mInputNumberText.text = mInput.text;
		}

		InputLimitText();

		UpdateText();
	}

	/// <summary>
	/// メッセージの更新
	/// </summary>
	private void UpdateText()
	{
		// Rebuilds the rows for the current quantity. Layouts other than sell, purchase and
		// present only refresh the stepper locks.
		switch (m_buttonType)
		{
		case ButtonType.SellClose:
			//消費や所有や使用を編集できるようにしておく
			if (mItemStack != null)
			{
				string message_item = string.Empty;
				string consumption = string.Empty;
				long consumptionNum = 0;
				string possession = string.Empty;
				long possessionNum = 0;
				string afterUse = string.Empty;
				long afterUseNum = 0;
				bool isRedAfterUse = false;
				string targets = string.Empty;
				long items = -1;

				int id = mItemStack.item_id;
				ItemData itemData = ItemDataManager.Get(id);

				bool isSellClose = false;
				if (itemData.can_sell > 0)
				{
					isSellClose = true;
				}
				
				if (isSellClose)
				{
					message_item = itemData.description;
					items = mItemNum;
					if (itemData.sell_result_item_id == (int)GameConstantDataManager.Get("GAME_POINT_ITEM_ID").intValue)
					{
						UserData user = GameStateManager.mUserData.mValue;
						long game_point_max = GameConstantDataManager.Get("MAX_GAME_POINT").longValue;
						long total = user.game_point + (itemData.sell_price * mInputNumber);
						if (total > game_point_max)
						{
							total = game_point_max;
						}

						consumption = TextDataManager.Change("MSG_ITEM_T_SELL1");
						consumptionNum = (long)itemData.sell_price * (long)mInputNumber;
						possession = TextDataManager.Change("MSG_ITEM_T_SELL3");
						possessionNum = user.game_point;
						afterUse = TextDataManager.Change("MSG_ITEM_T_SELL5");
						afterUseNum = total;
						if (mItemNum < 0)
						{
							targets = string.Empty;
						}
						else
						{
							targets = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
						}
					}
					else
					{
						ItemData result_itemData = ItemDataManager.Get(itemData.sell_result_item_id);
						String result_item_name = result_itemData.name;
						int possessionCount = 0;
						if (result_itemData.id == (int)GameConstantDataManager.Get("MEDAL_ITEM_ID").intValue)
						{
							UserData user = GameStateManager.mUserData.mValue;
							possessionCount = user.medal;
						}
						else if (result_itemData.id == (int)GameConstantDataManager.Get("FREE_MONEY_ITEM_ID").intValue ||
						         result_itemData.id == (int)GameConstantDataManager.Get("TOLL_MONEY_ITEM_ID").intValue)
						{
							UserData user = GameStateManager.mUserData.mValue;
							possessionCount = user.free_money + user.toll_money;
						}
						else
						{
							possessionCount = GameStateManager.HaveItemStack(result_itemData.id);
						}
						int addValue = itemData.sell_price * mInputNumber;
						long total = possessionCount + addValue;
						long id_max = result_itemData.max_stack;
						if (total > id_max)
						{
							total = id_max;
						}
						consumption = string.Format(TextDataManager.Change("MSG_ITEM_T_SELL1_RESULT_ITEM"), result_item_name);
						consumptionNum = addValue;
						possession = string.Format(TextDataManager.Change("MSG_ITEM_T_SELL3_RESULT_ITEM"), result_item_name);
						possessionNum = possessionCount;
						afterUse = string.Format(TextDataManager.Change("MSG_ITEM_T_SELL5_RESULT_ITEM"), result_item_name);
						afterUseNum = total;
						if (mItemNum < 0)
						{
							targets = string.Empty;
						}
						else
						{
							targets = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
						}
					}
					
					if (afterUseNum < 0)
					{
						isRedAfterUse = true;
					}
					
					SetMessage(message_item, consumption, consumptionNum.ToString(), possession, possessionNum.ToString(), afterUse, afterUseNum.ToString(), targets, items.ToString());
					SetMessageColor(false, false, isRedAfterUse);
				}
			}
			break;
		// Recomputes the purchase rows. isInput stays true here, and fixed-quantity entries keep
		// mInputNumber at 1, so cost × quantity still equals the unit cost for them.
		case ButtonType.PurchaseClose:
			string message_item_p = string.Empty;
			string consumption_p = string.Empty;
			long consumptionNum_p = 0;
			string consumptionNumText_p = string.Empty;
			string possession_p = string.Empty;
			long possessionNum_p = 0;
			string afterUse_p = string.Empty;
			long afterUseNum_p = 0;
			bool isRedAfterUse_p = false ;
			string targets_p = string.Empty;
			string items_p = string.Empty;
			bool isInput = true;
			int cost = 0;
			if (mShopItemID > 0)
			{
				ShopItemData shopItemData = ShopItemDataManager.Get(mShopItemID);
				UserData user = GameStateManager.mUserData.mValue;
				
				switch (shopItemData.cost_type)
				{
				case (int)CostType.ClubMoney:
					possessionNum_p = user.game_point;
					consumption_p = TextDataManager.Change("MSG_SHOP_T_ITEMINFO_PRICE_CLUBMONEY");
					possession_p = TextDataManager.Change("MSG_SHOP_T_PURCHASE3_CLUBMONEY");
					afterUse_p = TextDataManager.Change("MSG_SHOP_T_PURCHASE5_CLUBMONEY");
					break;
				case (int)CostType.BfbCoin:
					possessionNum_p = user.free_money + user.toll_money;
					consumption_p = TextDataManager.Change("MSG_SHOP_T_ITEMINFO_PRICE_BFBCOIN");
					possession_p = TextDataManager.Change("MSG_SHOP_T_PURCHASE3_BFBCOIN");
					afterUse_p = TextDataManager.Change("MSG_SHOP_T_PURCHASE5_BFBCOIN");
					break;
				case (int)CostType.Medal:
					possessionNum_p = user.medal;
					consumption_p = TextDataManager.Change("MSG_MEDAL_T_CHANGERATE");
					possession_p = TextDataManager.Change("MSG_ITEM_T_SELL3");
					afterUse_p = TextDataManager.Change("MSG_ITEM_T_SELL5");
					break;
				case (int)CostType.Item:
					possessionNum_p = GameStateManager.HaveItemStack(shopItemData.cost_target_value);
					string item_name = string.Empty;
					ItemData itemData = ItemDataManager.Get(shopItemData.cost_target_value);
					if (itemData != null)
					{
						item_name = itemData.name;
					}
					consumption_p = string.Format(TextDataManager.Change("MSG_SPILIT_EXCHANGE_T_CHANGERATE"), item_name);
					possession_p = string.Format(TextDataManager.Change("MSG_SPILIT_EXCHANGE_T_SPILIT_POSSESSIONY"), item_name);
					afterUse_p = string.Format(TextDataManager.Change("MSG_SPILIT_EXCHANGE_T_CHANGE_AFTER"), item_name);
					break;
				}
				
				cost = shopItemData.cost_value;
				
				bool isCampaign = isSaleShopItemData(shopItemData.id);
				if (isCampaign)
				{
					cost = shopItemData.cost_sale_value;
				}

				message_item_p = shopItemData.description;

				if (string.IsNullOrEmpty(message_item_p))
				{
					if (shopItemData.shop_item_contents_list != null)
					{
						for (int i = 0; i < shopItemData.shop_item_contents_list.Count; i++)
						{
							if (shopItemData.shop_item_contents_list[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
							{
								//商品を置き換え
								int item_id = SubstituteItemDataManager.Substitute(shopItemData.shop_item_contents_list[i].target_value, true);
								
								ItemData itemData_p = ItemDataManager.Get(item_id);
								if (itemData_p != null)
								{
									message_item_p = itemData_p.description;
									break;
								}
							}
						}
					}
				}

				if (isInput)
				{
					consumptionNum_p = (long)cost * (long)mInputNumber;
				}
				else
				{
					consumptionNum_p = cost;
				}
				
				consumptionNumText_p = consumptionNum_p.ToString();
			}
			else
			{
				// For IAP items the cost row shows the price string, and the holding and after
				// labels are emptied, so those rows are hidden.
				isInput = false;
				consumptionNum_p = 0;
				consumptionNumText_p = m_iapPrice;

				possession_p = string.Empty;
				afterUse_p = string.Empty;
			}
			
			// The remainder is computed in both branches. For IAP items it is 0 − 0, so the after
			// row is never red.
			afterUseNum_p = possessionNum_p - consumptionNum_p;
			
			if (afterUseNum_p < 0)
			{
				isRedAfterUse_p = true;
			}

			items_p = mItemNum.ToString();
			if (mShopItemID > 0)
			{
				ShopItemData shopItemData = ShopItemDataManager.Get(mShopItemID);
				if (shopItemData != null)
				{
					if (shopItemData.category_type != ShopItemCategoryId.AVATAR_SET &&
				    	shopItemData.shop_item_contents_list != null && shopItemData.shop_item_contents_list.Count > 1)
					{
						items_p = ITEM_NUM_MULTIPLE_TEXT;
					}
				}
			}

			if (mItemNum >= 0)
			{
				targets_p = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");

				if (mShopItemID > 0)
				{
					ShopItemData shopItemData = ShopItemDataManager.Get(mShopItemID);
					if (shopItemData != null && shopItemData.cost_type == (int)CostType.Item &&
					    shopItemData.shop_item_contents_list != null && shopItemData.shop_item_contents_list.Count == 1)
					{
						string ex_item_name = string.Empty;
						int exItemId = SubstituteItemDataManager.Substitute(shopItemData.shop_item_contents_list[0].target_value, true);
						ItemData itemData = ItemDataManager.Get(exItemId);
						if (itemData != null)
						{
							ex_item_name = itemData.name;
						}
						targets_p = string.Format(TextDataManager.Change("MSG_SHOP_T_SPIRIT_EXCHANGE_ITEMNUM"), ex_item_name);
					}
				}
			}
			else
			{
				targets_p = string.Empty;
			}
			
			SetMessage(message_item_p, consumption_p, consumptionNumText_p, possession_p, possessionNum_p.ToString(), afterUse_p, afterUseNum_p.ToString(), targets_p, items_p);
			SetMessageColor(false, false, isRedAfterUse_p);
			break;
		// The present layout refreshes only the description and owned count; the other rows stay
		// empty and hidden.
		case ButtonType.PresentClose:
			string message_item_pre = string.Empty;
			string consumption_pre = string.Empty;
			long consumptionNum_pre = 0;
			string possession_pre = string.Empty;
			long possessionNum_pre = 0;
			string afterUse_pre = string.Empty;
			long afterUseNum_pre = 0;
			bool isRedAfterUse_pre = false ;
			string targets_pre = string.Empty;
			long items_pre = -1;

			items_pre = mItemNum;
			if (mItemNum >= 0)
			{
				targets_pre = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
			}
			else
			{
				targets_pre = string.Empty;
			}

			int id_pre = mItemStack.item_id;
			ItemData itemData_pre = ItemDataManager.Get(id_pre);
			message_item_pre = itemData_pre.description;

			SetMessage(message_item_pre, consumption_pre, consumptionNum_pre.ToString(), possession_pre, possessionNum_pre.ToString(), afterUse_pre, afterUseNum_pre.ToString(), targets_pre, items_pre.ToString());
			SetMessageColor(false, false, isRedAfterUse_pre);
			break;
		}

		// Locks are refreshed after every recomputation, so the stepper matches the clamped
		// quantity.
		ButtonUpdate();

		if (eButtonItem != null)
		{
			eButtonItem.SetBuyNumLimit(mInputNumber);
		}
	}

	/// <summary>
	/// 購入可能数を返す。
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	private int ItemCheck(int id)
	{
		// Returns how many units fit: for each content, the room left in its stack divided by its
		// cnt, taking the lowest, e.g. (99 − 90) / 2 = 4 and 10 / 5 = 2 give 2. Without the
		// purchase layout or any resolvable content it returns -1.
		int outShopItemCount = -1;

		if (m_buttonType == ButtonType.PurchaseClose)
		{
			ShopItemData shopItemData = ShopItemDataManager.Get(id);

			foreach (ShopItemContents ci in shopItemData.shop_item_contents_list)
			{
				int item_id = SubstituteItemDataManager.Substitute(ci.target_value, true);
				
				int item_count = GameStateManager.HaveItemStack(item_id);
				
				ItemData item_data = ItemDataManager.Get(item_id);
				
				if (item_data != null)
				{
					if (item_count > 0)
					{
						if (outShopItemCount == -1)
						{
							outShopItemCount = (item_data.max_stack - item_count) / ci.cnt;
							
							// A stack already above max_stack gives a negative share only for the
							// first content, and that share is raised to 0.
							if (outShopItemCount < 0)
							{
								outShopItemCount = 0;
							}
						}
						else if (outShopItemCount > (item_data.max_stack - item_count) / ci.cnt)
						{
							outShopItemCount = (item_data.max_stack - item_count) / ci.cnt;
						}
					}
					else
					{
						if (outShopItemCount == -1)
						{
							outShopItemCount = item_data.max_stack / ci.cnt;
						}
						else if (outShopItemCount > item_data.max_stack / ci.cnt)
						{
							outShopItemCount = item_data.max_stack / ci.cnt;
						}
					}
				}
			}
		}

		return outShopItemCount;
	}

	private int HaveItemStack(int id)
	{
		// Returns the lowest owned stack among the contents, e.g. 3 and 5 give 3. Any content not
		// owned gives 0 at once, and any layout other than purchase gives -1.
		int count = -1;

		if (m_buttonType == ButtonType.PurchaseClose)
		{
			ShopItemData shopItemData = ShopItemDataManager.Get(id);
			foreach (ShopItemContents ci in shopItemData.shop_item_contents_list)
			{
				//商品の置き換え
				int item_id = SubstituteItemDataManager.Substitute(ci.target_value, true);

				int item_count = GameStateManager.HaveItemStack(item_id);
				
				if (item_count > 0)
				{
					if (count == -1)
					{
						count = item_count;
					}
					else if (count > item_count)
					{
						count = item_count;
					}
				}
				else
				{
					count = 0;
					break;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// 入力によって変更された値の上限チェック
	/// </summary>
	public void InputLimitText()
	{
		// Clamps typed input: text that does not parse becomes 1, a value above the maximum
		// becomes the maximum, and 0 or less becomes 1, e.g. "50" with maximum 12 gives 12.
		if (mInput == null)
		{
			mInput = eInputField.GetComponent<InputField>();
		}

		if (!Int32.TryParse(mInput.text, out mInputNumber))
		{
			mInputNumber = INIT_INPUT_NUM;
			mInput.text = mInputNumber.ToString();
		}
		
		if (mInputNumberText == null)
		{
			mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
		}

		if(mInputNumber > mInputNumberMax)
		{
			mInputNumber = mInputNumberMax;
			// The display Text and the field are rewritten only when the value was clamped.
			mInputNumberText.text = mInputNumber.ToString();
			mInput.text = mInputNumber.ToString();
		}
		
		if(mInputNumber <= 0)
		{
			mInputNumber = INIT_INPUT_NUM;
			mInputNumberText.text = mInputNumber.ToString();
			mInput.text = mInputNumber.ToString();
		}

	}
	#region 時間制限表示関係  制限がかかっている場合に表示

	/// <summary>
	/// 残り時間表示の更新
	/// </summary>
	private void updateTimeLimit()
	{
		// Refreshes the countdown about once per second using unscaled time, so a changed
		// timeScale does not slow it down.
		if (m_isTimeLimit)
		{
			m_updateTime -= Time.unscaledDeltaTime;
			if (m_updateTime > 0f)
			{
				return;
			}
			m_updateTime = UPDATE_TIME;
			
			//現在時間を取得
			DateTime ServerTime = GameStateManager.GetCurrentTime();

			//現在の時間と終了時間との差分
			TimeSpan ts = m_endTime - ServerTime;

			// The time left can be negative once m_endTime has passed; it is handed to the timer
			// as it is.
			if (e_RemainTime != null)
			{
				e_RemainTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1);
				e_RemainTime.SetTimer(ts, true);
			}
		}
	}

	#endregion

	/// <summary>
	/// キャンペーンアイテム情報かどうか
	/// </summary>
	/// <param name="shop_item_id"></param>
	/// <returns></returns>
	private bool isSaleShopItemData(int shop_item_id)
	{
		// Returns false when no campaign list was given.
		return m_campaignItemIdList != null && m_campaignItemIdList.Exists(id => shop_item_id == id);
	}

	/// <summary>
	/// 補素情報の設定 null で初期化
	/// </summary>
	/// <param name="sub_info"></param>
	private void setSubInfo(AwardIcon.SubInfo sub_info)
	{
		// Null hides the slice image and the panel. Otherwise the panel shows the count, which is
		// blank at 0 or below, and the text on the checked or default background.
		if (sub_info == null)
		{
			if (eSubInfoSliceImageObj != null && eSubInfoSliceImageObj.activeSelf == true)
			{
				eSubInfoSliceImageObj.SetActive(false);
			}
			if (eSubInfoObj != null && eSubInfoObj.activeSelf == true)
			{
				eSubInfoObj.SetActive(false);
			}
		}
		else
		{
			if (eSubInfoCntText != null)
			{
				if (sub_info.m_Cnt <= 0)
				{
					eSubInfoCntText.text = string.Empty;
				}
				else
				{
					GameCommonManager.SetItemNumText(eSubInfoCntText.gameObject, sub_info.m_Cnt);
				}
			}

			// CHECKED shows the checked background and text. Every other type uses the default
			// background.
			switch (sub_info.m_Type)
			{
			case AwardIcon.SubInfoType.CHECKED:
					if (eSubInfoTextBg != null && eSubInfoTextBg.activeSelf == true)
					{
						eSubInfoTextBg.SetActive(false);
					}
					if (eSubInfoCheckedTextBg != null && eSubInfoCheckedTextBg.activeSelf == false)
					{
						eSubInfoCheckedTextBg.SetActive(true);
					}
					if (eSubInfoCheckedText != null)
					{
						eSubInfoCheckedText.text = sub_info.m_InfoText;
					}
				break;
			case AwardIcon.SubInfoType.DEFAULT:
			default:
					if (eSubInfoTextBg != null && eSubInfoTextBg.activeSelf == false)
					{
						eSubInfoTextBg.SetActive(true);
					}
					if (eSubInfoCheckedTextBg != null && eSubInfoCheckedTextBg.activeSelf == true)
					{
						eSubInfoCheckedTextBg.SetActive(false);
					}
					if (eSubInfoText != null)
					{
						eSubInfoText.text = sub_info.m_InfoText;
					}
				break;
			}
			if (eSubInfoSliceImageObj != null && eSubInfoSliceImageObj.activeSelf == false)
			{
				eSubInfoSliceImageObj.SetActive(true);
			}
			if (eSubInfoObj != null && eSubInfoObj.activeSelf == false)
			{
				eSubInfoObj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Values mirror Result, so (int)ButtonType.UseClose equals (int)Result.Use, and SystemNotSet
	/// is -1, which matches no button.
	/// </summary>
	public enum ButtonType
	{
		SystemNotSet = -1,
		UseClose = (int)Result.Use,
		SellClose = (int)Result.Sell,
		PurchaseClose = (int)Result.Purchase,
		PresentClose = (int)Result.Present,
		SelectClose = (int)Result.Select,
		Ok = (int)Result.Ok,
		Close = (int)Result.Close,
		Kind = (int)Result.Kind,
	}

	/// <summary>
	/// Compared as ints against the cost_type field of shop data; Tier is only returned for IAP
	/// entries.
	/// </summary>
	public enum CostType
	{
		ClubMoney = 1,
		BfbCoin = 2,
		Medal = 3,
		Tier = 4,
		Item = 5
	}

	/// <summary>
	/// Moves None, In, Normal, Out: Start sets In, Update sets Normal, and SetResult sets Out.
	/// </summary>
	private enum Status
	{
		None,
		In,
		Normal,
		Out,
	}

	/// <summary>
	/// These values are stored in mResult and handed to Finish. GetButton maps six of them to
	/// buttons.
	/// </summary>
	public enum Result
	{
		Use = 0,
		Sell = 1,
		Purchase = 2,
		Present = 3,
		Select = 4,
		Ok = 5,
		Close = 6,
		Kind = 7,
	}

	/// <summary>
	/// Starts as None, so Update does nothing until Start has run.
	/// </summary>
	private Status state;
	private static Callback s_callback;
}
