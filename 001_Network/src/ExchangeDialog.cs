/*
 * A Unity dialog that shows one medal-exchange offer, lets the user pick how many times to
 * exchange it, and reports whether Change or Close ended it. SetParameterExchangeItem reads an
 * ExchangeMedalData and shows the reward from its first exchange entry as a player panel or an
 * item. It works out the highest allowed count from free stack space, medals held, the offer's
 * limit and a cap of 999, then fills the cost labels through SetMessage. The minus and plus
 * buttons and the input field change mInputNumber, and each of these paths ends in UpdateText,
 * which rebuilds the labels and the button locks. Update runs a state machine that sends the back
 * button to Close and passes the stored result to Finish once SetResult moves it to Out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeDialog : Dialog
{
	/// <summary>
	/// Selects which controls SetButtonTypeProcess shows; SystemNotSet and any other value leave
	/// every control hidden, and the back-button callback in Update does nothing for them.
	/// </summary>
	public enum ButtonType
	{
		SystemNotSet = -1,

		ChangeClose,

		Close,

		Kind
    }

	public enum Result
	{
		Change,

		Close,

		Kind
	}

	/// <summary>
	/// Start sets In, and Update moves In to Normal on the next frame, so back-button handling
	/// starts one frame after Start; SetResult sets Out.
	/// </summary>
	private enum Status
	{
		None = 0,
		In,
		Normal,
		Out
	}

	public GameObject eButtonChange;
	public LockLabelButton eLockButtonChange;
	public GameObject eButtonClose;
	public GameObject eButtonLeft;
	/// <summary>
	/// Fetched from eButtonLeft on each SetParameterExchangeItem call; while it is null,
	/// OnButtonClickLeft is not gated by a lock.
	/// </summary>
	LockLabelButton mLockButtonLeft;

	public Text eButtonLeftText;
	public GameObject eButtonRight;
	LockLabelButton mLockButtonRight;

	public Text eButtonRightText;
	public GameObject eInputField;
	public Text eMessageItemText;
	public Text eTextTitle;
	public Text eTextConsumption;
	public Text eTextConsumptionNumber;
	public Text eTextPossession;
	public Text eTextPossessionNumber;
	public Text eTextAfterUse;
	public Text eTextAfterUseNumber;
	public Text eTextItems;
	public Text eTextItemsNumber;
	public Text eTextButton;
	public GameObject eBaseItems;
	public ButtonItem eButtonItem;

	private ExchangeMedalData mExchangeMedalData;

	/// <summary>
	/// Count already exchanged for this offer. It is added to mInputNumber for the eButtonItem
	/// counter and subtracted from limit_number when the maximum is computed.
	/// </summary>
	private int mNowExchangeCount;

	private static readonly int INIT_INPUT_NUM = 1;
	/// <summary>
	/// Chosen exchange count. The click handlers and InputLimitText keep it within
	/// 1..mInputNumberMax, while SetInputFieldParam only enforces a lower bound of 1.
	/// </summary>
	private int mInputNumber = INIT_INPUT_NUM;
	/// <summary>
	/// Upper bound for mInputNumber; after a ChangeClose setup it lies between 1 and
	/// OVER_LIMIT_NUMBER.
	/// </summary>
	private int mInputNumberMax = INIT_INPUT_NUM;
	private InputField mInput;
	private Text mInputNumberText;
	/// <summary>
	/// Held stack of the reward item, or -1 when no item entry has been seen. It is never reset, so
	/// a later SetParameterExchangeItem call only replaces it with a smaller held count.
	/// </summary>
	private long mItemNum = -1;

	public GameObject ePosition;
	public GameObject eRareStar;
	public GameObject eSpecialityIcon;
	public Text eName;
	public GameObject eFlag;
	public Text eLv;
	public Text eLimit;
	public Text eTotalNum;

	public GameObject e_TimeBase;
	public RemainingTime e_RemainTime;

	private const int OVER_LIMIT_NUMBER = 999;
	/// <summary>
	/// Seconds between refreshes of the remaining-time display in updateTimeLimit.
	/// </summary>
	private readonly float UPDATE_TIME = 1.0f;

	private bool m_isTimeLimit;
	/// <summary>
	/// Current time plus the remaining time, captured when the offer counts as time-limited;
	/// updateTimeLimit measures the countdown against it.
	/// </summary>
	private DateTime m_endTime = new DateTime();
	private float m_updateTime;

	Status state;
	ButtonType buttonType = ExchangeDialog.ButtonType.SystemNotSet;
	/// <summary>
	/// Written by SetResult and read by Update only in the Out state.
	/// </summary>
	int mResult = (int)ExchangeDialog.Result.Kind;

	// Use this for initialization
	public override void Start()
	{
		// Clears x and y of the local position and keeps z, so the dialog sits at its parent's
		// origin.
		base.Start();

		//  localPositionの設定
		Vector3 pos = transform.localPosition;
		pos.x = 0.0f;
		pos.y = 0.0f;
		transform.localPosition = pos;

		if (eButtonItem != null)
		{
			Button button = eButtonItem.gameObject.GetComponent<Button>();
			if (button != null)
			{
				// Turns off the Button component on the item preview, so tapping the preview does
				// nothing.
				button.enabled = false;
			}
		}

		if (eTextButton != null )
		{
			eTextButton.text = TextDataManager.Change("MSG_COMMON_B_EXCHANGE");
		}
		
		if (eButtonLeftText != null )
		{
			eButtonLeftText.text = TextDataManager.Change("MSG_COMMON_B_MINUS");
		}

		if (eButtonRightText != null )
		{
			eButtonRightText.text = TextDataManager.Change("MSG_COMMON_B_PLUS");
		}

		// Starts the state machine; the back button is not handled until Update has moved past In.
		state = Status.In;
	}

	// Update is called once per frame
	void Update()
	{
		switch (state)
		{
		case Status.None:
			break;
		case Status.In:
			state = Status.Normal;
			break;
		case Status.Normal:
			// Each frame in Normal, a callback is handed to BackButtonManager; both ChangeClose
			// and Close treat back like the Close button.
			BackButtonManager.Instance.BackButtonProc(gameObject, () => {
					switch (buttonType) {
					case ButtonType.ChangeClose:
						OnButtonClickClose();
						break;
					case ButtonType.Close:
						OnButtonClickClose();
						break;
					}
				}
			);
			break;
		case Status.Out:
			// Out stays set, so each later frame passes the same mResult to Finish.
			Finish(mResult);
			break;
		}

	}

	public void SetMessage(string message_item, string consumption, long consumptionNum, string possession , long possessionNum , string afterUse , long afterUseNum , string itemsText , long itemsNum) {
		// If any caption is null, the method returns before any label is touched.
		if (message_item == null || consumption == null || possession == null || afterUse == null || itemsText == null)
		{
			return;
		}

		if (eMessageItemText != null) {
			eMessageItemText.text = string.Format(TextDataManager.Change("MSG_MEDAL_T_PRIZENFO"), message_item);
		}

		if (eTextConsumption != null) {
			eTextConsumption.text = consumption;
		}

		// A number label is filled only when its caption is non-empty and is blanked otherwise;
		// SetParameterExchangeItem relies on this by passing empty captions for the Close type.
		if (eTextConsumptionNumber != null && 0 < consumption.Length) {
			eTextConsumptionNumber.text = string.Format(TextDataManager.Change("MSG_MEDAL_T_EXCHANGERATE02"), consumptionNum.ToString());
		} else if (eTextConsumptionNumber != null) {
			eTextConsumptionNumber.text = string.Empty;
		}

		if (eTextPossession != null)
		{
			eTextPossession.text = possession;
		}
		
		if (eTextPossessionNumber != null && 0 < possession.Length)
		{
			eTextPossessionNumber.text = string.Format(TextDataManager.Change("MSG_MEDAL_T_HAVE_MEDALS_02"), possessionNum.ToString());
		}
		else if(eTextPossessionNumber != null)
		{
			eTextPossessionNumber.text = string.Empty;
		}

		if (eTextAfterUse != null)
		{
			eTextAfterUse.text = afterUse;
		}
		
		if (eTextAfterUseNumber != null && 0 < afterUse.Length)
		{
			eTextAfterUseNumber.text = string.Format(TextDataManager.Change("MSG_MEDAL_T_HAVE_MEDALS_AFTER_02"), afterUseNum.ToString());
			// Red marks a negative balance after exchange. For example, 100 medals held and a cost
			// of 150 gives -50, shown in red; zero or more is shown in white.
			if (0 <= afterUseNum) {
				eTextAfterUseNumber.color = new Color(1.0f , 1.0f , 1.0f , 1.0f);
			} else {
				eTextAfterUseNumber.color = new Color(1.0f , 0.0f , 0.0f , 1.0f);
			}
		}
		else if(eTextAfterUseNumber != null)
		{
			eTextAfterUseNumber.text = string.Empty;
		}

		if (eTextItems != null)
		{
			eTextItems.text = itemsText;
		}

		if (eTextItemsNumber != null && itemsText != null && 0 < itemsText.Length)
		{
			eTextItemsNumber.text = string.Format(TextDataManager.Change("MSG_MEDAL_T_EXCHANGERATE02"), itemsNum.ToString());
		}
		else if(eTextItemsNumber != null)
		{
			eTextItemsNumber.text = string.Empty;
		}
	}

	public void SetParameterExchangeItem( ButtonType type , ExchangeMedalData exchangeMedalData , int now_exchange_count ) {
		if (exchangeMedalData == null) {
			return;
		}
		string message_item = string.Empty;
		string consumption = string.Empty;
		long consumptionNum = 0;
		string possession = string.Empty;
		long possessionNum = 0;
		string afterUse = string.Empty;
		long afterUseNum = 0;
		string itemsText = string.Empty;
		long itemsNum = -1;

		// Stores the offer and count first, because UpdateText, GetTotal, GetName and
		// OnButtonClickPlayerPanel read these fields later.
		mExchangeMedalData = exchangeMedalData;
		mNowExchangeCount = now_exchange_count;
		if (eBaseItems != null)
		{
			eBaseItems.SetActive(false);
		}

		if (e_TimeBase != null) {
			e_TimeBase.SetActive(false);
		}

		// Only ChangeClose fills the dialog. Close and other values skip to the lock setup and
		// pass empty captions, which blanks every number label.
		switch (type) {
		case ButtonType.ChangeClose:
			message_item = mExchangeMedalData.description;

			// Reset to 0 and raised only by an item entry. For a player reward it stays 0 here,
			// and the later clamp then makes it 1, so players are exchanged one at a time.
			mInputNumberMax = 0;
			// The break at the end of the loop body means only the first exchange_item entry is
			// examined.
			foreach (ExchangeItem ei in mExchangeMedalData.exchange_item)
			{
				// Reward kinds are matched against integer constants read from
				// GameConstantDataManager.
				if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
				{
					message_item = string.Empty;
					int substituteId = SubstituteFootballerDataManager.Substitute(ei.target_value , true);
					OwnedFootballerData playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, substituteId);

					playerData.SetupMyTeam(1);

					SetPlayerParam(playerData , 1);
					if (eTextTitle != null)
					{
						eTextTitle.text = TextDataManager.Change("MSG_MEDAL_T_CATEGORYPLAYER");
					}
				}
				else if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
				{
					// Loads max-footballer data when none is loaded yet, before the lookup below.
					if (MaxFootballerDataManager.Count == 0)
					{
						MaxFootballerDataManager.Instance.Load(-1);
					}

					int substituteId = SubstituteFootballerDataManager.Substitute(ei.target_value , true);
					MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get(substituteId);

					if (maxFootballerData != null)
					{
						OwnedFootballerData playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, maxFootballerData.pc_footballer_id);

						playerData.SetupMaxFootballer(maxFootballerData);
						SetPlayerParam(playerData , maxFootballerData.level);
					}
					if (eTextTitle != null)
					{
						eTextTitle.text = TextDataManager.Change("MSG_MEDAL_T_CATEGORYPLAYER");
					}
					message_item = string.Empty;
				}
				else if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
				{
					int itemId = ei.target_value;
					int substituteId = SubstituteItemDataManager.Substitute(itemId , true);
					ItemData itemData = ItemDataManager.Get(substituteId);

					// An item's description is used only when the offer's own description is
					// empty.
					if (string.IsNullOrEmpty(message_item))
					{
						message_item = itemData.description;
					}

					int haveNumber = GameStateManager.HaveItemStack(substituteId);
					if (mItemNum == -1)
					{
						mItemNum = haveNumber;
						// Free stack space divided by the amount given per exchange, using integer
						// division. For example, max_stack 99, 90 held and cnt 2 give (99 - 90) /
						// 2 = 4.
						mInputNumberMax = ((int)itemData.max_stack - haveNumber) / ei.cnt;
					}
							
					else if (mItemNum > haveNumber)
					{
						mItemNum = haveNumber;
						mInputNumberMax = ((int)itemData.max_stack - haveNumber) / ei.cnt;
					}

					if (eBaseItems != null)
					{
						eBaseItems.SetActive(true);
					}

					if (eTextTitle != null)
					{
						switch (itemData.category)
						{
							case ItemCategoryId.AVATAR:
								eTextTitle.text = TextDataManager.Change("MSG_MEDAL_T_UNIFORM");
								break;
							case ItemCategoryId.EMBLEM:
								eTextTitle.text = TextDataManager.Change("MSG_MEDAL_T_EMBLEM");
								break;
							default:
								eTextTitle.text = TextDataManager.Change("MSG_MEDAL_T_ITEM");
								break;
						}
					}
				}

				break;
			}

			SetButtonType(ExchangeDialog.ButtonType.ChangeClose);

			if (mInput == null) {
				mInput = this.eInputField.GetComponent<InputField> ();
			}

			if (mInputNumberText == null) {
				mInputNumberText = mInput.transform.Find ("Text").gameObject.GetComponent<Text> ();
			}

			mInputNumber = INIT_INPUT_NUM;
			mInput.text = mInputNumber.ToString();
			mInputNumberText.text = mInputNumber.ToString();

			// Number of exchanges the user's medals can pay for, using integer division. For
			// example, 1000 medals at 300 each gives 3.
			int exchange_number = (GameStateManager.mUserData.mValue.medal / mExchangeMedalData.exchange_num);//交換できる回数

			if (mInputNumberMax > exchange_number) {
				mInputNumberMax = exchange_number;
			}
			// A positive limit_number is a per-offer cap, and the count still available is that
			// cap minus the count already exchanged. For example, limit 5 with 3 used leaves 2, so
			// a maximum of 4 becomes min(4, 3, 2) = 2.
			if (0 < mExchangeMedalData.limit_number && mInputNumberMax > (mExchangeMedalData.limit_number - now_exchange_count)) {
				mInputNumberMax = (mExchangeMedalData.limit_number - now_exchange_count);
			}
			// Raised to at least 1 so the chosen count is always a valid value; when the user
			// cannot afford even one exchange, the negative afterUseNum locks the Change button
			// instead.
			if (mInputNumberMax <= 0 ) {
				mInputNumberMax = 1;
			}
			if (mInputNumberMax > OVER_LIMIT_NUMBER ) {
				mInputNumberMax = OVER_LIMIT_NUMBER;
			}
			
			consumption = TextDataManager.Change("MSG_MEDAL_T_CHANGERATE");
			// The cast to long makes the multiplication run in 64 bits.
			consumptionNum = ((long)mExchangeMedalData.exchange_num * mInputNumber);
			possession = TextDataManager.Change("MSG_MEDAL_T_MEDAL_POSSESSION");
			possessionNum = GameStateManager.mUserData.mValue.medal;
			afterUse = TextDataManager.Change("MSG_MEDAL_T_CHANGE_AFTER");
			afterUseNum = (possessionNum - consumptionNum);
			itemsNum = mItemNum;
			if (mItemNum >= 0) {
				itemsText = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
			} else {
				itemsText = string.Empty;
			}

			if (eButtonItem != null) {
				eButtonItem.SetParamMedal(exchangeMedalData);
				eButtonItem.SetParamMedalExchangeCount(mInputNumber + mNowExchangeCount);
			}
				
			if (eLockButtonChange != null) {
				// Locks Change when the exchange would leave a negative medal balance.
				eLockButtonChange.mLocked = (afterUseNum < 0 || 0 == mInputNumberMax);
			}

			TimeSpan remainTime = new TimeSpan(0);
			//期間制限判定
			if(GameStateManager.IsWithinTheTime(exchangeMedalData.time_zone_type , exchangeMedalData.start_at , exchangeMedalData.end_at , out remainTime)
				&& GameStateManager.IsInLimitTime(remainTime)) {
				m_isTimeLimit = true;
				m_endTime = GameStateManager.GetCurrentTime().Add(remainTime);
				if(eButtonItem != null) {
					eButtonItem.SetTimeIconActive(true);
				}
				if(e_TimeBase != null) {
					e_TimeBase.SetActive(true);
				}
				m_updateTime = 0;
				updateTimeLimit();
			}

			break;
		case ButtonType.Close:
			break;
		default:
			break;
		}
		
		if( eButtonLeft != null ) {
			mLockButtonLeft = eButtonLeft.GetComponent<LockLabelButton> ();
		}
		
		if( eButtonRight != null ) {
			mLockButtonRight = eButtonRight.GetComponent<LockLabelButton> ();
		}

		// Minus is locked at a count of 1 and plus at mInputNumberMax; UpdateText repeats the same
		// rule after each change.
		if (mInputNumber <= 1) {
			if (mLockButtonLeft != null) {
				mLockButtonLeft.mLocked = true;
			}
		} else {
			if (mLockButtonLeft != null) {
				mLockButtonLeft.mLocked = false;
			}
		}
		
		if (mInputNumber >= mInputNumberMax) {
			if (mLockButtonRight != null) {
				mLockButtonRight.mLocked = true;
			}
		} else {
			if(mLockButtonRight != null) {
				mLockButtonRight.mLocked = false;
			}
		}
			
		// Runs last so the labels show the final count and maximum.
		SetMessage(message_item , consumption, consumptionNum , possession , possessionNum , afterUse , afterUseNum , itemsText , itemsNum);
	}

    // ボタン種別設定
    public void SetButtonType(ButtonType type)
    {
		buttonType = type;

        // ボタンに応じた設定
        UpdateButtonType();
    }

	/// <summary>
	/// Only hides the field; mInputNumber keeps its value.
	/// </summary>
	public void SetDisableInputField()
	{
		eInputField.SetActive(false);
	}

    // ボタン種別に応じた設定
    private void UpdateButtonType()
    {
        ButtonType type = buttonType;

        SetButtonTypeProcess(type);
    }

	// ボタン種別に応じた設定
    private void SetButtonTypeProcess(ButtonType type)
    {
        // ボタン全ての表示を消す
		if (eButtonClose != null) {
			// Every control, children included, is hidden first, and the switch then shows only
			// those the type needs, so switching types leaves nothing visible from the last type.
			GameStateManager.DeactivateChildren (eButtonClose.gameObject , false);
			eButtonClose.SetActive(false);
		}

		if (eButtonChange != null)
		{
			GameStateManager.DeactivateChildren (eButtonChange.gameObject , false);
			eButtonChange.SetActive(false);
		}

		if (eButtonLeft != null) {
			GameStateManager.DeactivateChildren (eButtonLeft.gameObject , false);
			eButtonLeft.SetActive(false);
		}

		if (eButtonRight != null) {
			GameStateManager.DeactivateChildren (eButtonRight.gameObject , false);
			eButtonRight.SetActive(false);
		}

		if (eInputField != null) {
			GameStateManager.DeactivateChildren (eInputField.gameObject , false);
			eInputField.SetActive(false);
		}

        switch (type)
        {
		default:
		break;
        case ButtonType.SystemNotSet:
            break;
        case ButtonType.ChangeClose:
			if (eButtonChange != null)
			{
				GameStateManager.DeactivateChildren (GetButton(ExchangeDialog.Result.Change) , true);
				GetButton(ExchangeDialog.Result.Change).SetActive(true);
			}

			if (eButtonClose != null) {
				GameStateManager.DeactivateChildren (GetButton(ExchangeDialog.Result.Close) , true);
				GetButton(ExchangeDialog.Result.Close).SetActive(true);
			}

			if (eButtonLeft != null) {
				GameStateManager.DeactivateChildren (eButtonLeft , true);
				eButtonLeft.SetActive(true);
			}

			if (eButtonRight != null) {
				GameStateManager.DeactivateChildren (eButtonRight , true);
				eButtonRight.SetActive(true);
			}

			if (eInputField != null) {
				// Only the field's children are reactivated; the field object stays inactive until
				// SetInputFieldParam activates it.
				GameStateManager.DeactivateChildren (eInputField , true);
			}

            break;
        case ButtonType.Close:
			if (eButtonClose != null) {
				GameStateManager.DeactivateChildren (GetButton(ExchangeDialog.Result.Close) , true);
				GetButton(ExchangeDialog.Result.Close).SetActive(true);
			}
            break;
        }
    }

    // ダイアログ終了
    void SetResult(int result)
    {
        this.mResult = result;
        // Moving to Out makes the next Update pass mResult to Finish.
        state = Status.Out;
    }

    // ボタンの取得
    private GameObject GetButton(ExchangeDialog.Result idnt)
    {
        switch (idnt)
        {
		case ExchangeDialog.Result.Change   : return eButtonChange;
		case ExchangeDialog.Result.Close   : return eButtonClose;
        }
        // Only Change and Close map to objects; any other Result, such as Kind, throws.
        throw new Exception("wrong button idnt=" + idnt);
    }

	public void OnButtonClickChange()
	{
        Sound.PlayDecideSE();
		SetResult((int)ExchangeDialog.Result.Change);
    }

	public void OnButtonClickClose()
	{
        Sound.PlayCancelSE();
        SetResult((int)ExchangeDialog.Result.Close);
    }

	public void OnButtonClickLeft()
	{
		// A locked button ignores the click entirely, with no sound.
		if (mLockButtonLeft != null && mLockButtonLeft.mLocked) {
			return;
		}
		Sound.PlayDecideSE();
		mInputNumber--;
		// Keeps the count at 1 or more. The shown text uses the MSG_MEDAL_T_EXCHANGE_NUM format,
		// while the field holds the plain number that InputLimitText parses.
		if(mInputNumber <= 0) {
			mInputNumber = INIT_INPUT_NUM;
		}
		if (mInput == null) {
			mInput = this.eInputField.GetComponent<InputField>();
		}
		if (mInputNumberText == null) {
			mInputNumberText = mInput.transform.Find ("Text").gameObject.GetComponent<Text>(); 
		}

		mInputNumberText.text = string.Format(TextDataManager.Change("MSG_MEDAL_T_EXCHANGE_NUM"), mInputNumber.ToString());
		mInput.text = mInputNumber.ToString();

		// Refreshes the cost labels, the locks and the eButtonItem counter for the new count.
		UpdateText ();
    }

	public void OnButtonClickRight()
    {
		if (mLockButtonRight != null && mLockButtonRight.mLocked) {
			return;
		}
		Sound.PlayDecideSE();
		mInputNumber++;
		// Keeps the count at or below mInputNumberMax.
		if (mInputNumber > mInputNumberMax)
		{
			mInputNumber = mInputNumberMax;
		}
		if (mInput == null) {
			mInput = this.eInputField.GetComponent<InputField>();
		}
		if (mInputNumberText == null) {
			mInputNumberText = mInput.transform.Find ("Text").gameObject.GetComponent<Text>(); 
		}

		mInputNumberText.text = string.Format(TextDataManager.Change("MSG_MEDAL_T_EXCHANGE_NUM"), mInputNumber.ToString());
		mInput.text = mInputNumber.ToString();

		UpdateText ();
    }

	public void OnButtonClickPlayerPanel()
	{
		int profile_type = (int)ProfileWindow.Type.MEDAL;
		int player_type = 0;
		int player_value = 0;
		int player_cnt = 0;
		// Only the first exchange entry is used; with no entries the window receives zeros.
		// mExchangeMedalData must already be set.
		foreach (ExchangeItem ei in mExchangeMedalData.exchange_item)
		{
			player_type = ei.target_type;
			player_value = ei.target_value;
			player_cnt = ei.cnt;
			break;
		}
		var profile_window = ProfileWindow.InstantiateProfileWindow();

		if (profile_window != null)
		{
			profile_window.gameObject.SetActive(true);
			// The close callback deletes the window it was created with.
			profile_window.Init( player_type , player_value , player_cnt , delegate (Player _player) 
            {
                ProfileWindow.DeleteProfileWindow(profile_window);
            } , (ProfileWindow.Type)profile_type , false , null , null);
		}
	}

	/// <summary>
	/// Shows the field, sets its text and placeholder, and parses the default into mInputNumber.
	/// Text that is not a number, or a value of 0 or less, becomes 1; there is no check against
	/// mInputNumberMax here.
	/// </summary>
	public void SetInputFieldParam(string defaultParam , string placeHolder)
	{
		eInputField.SetActive(true);

		InputField input = eInputField.GetComponent<InputField>();
		input.text = defaultParam;
		Text placeholderObj = input.transform.Find("Placeholder").gameObject.GetComponent<Text>();
		placeholderObj.text = placeHolder;
		if (false == int.TryParse (defaultParam , out mInputNumber) ) {
			mInputNumber = INIT_INPUT_NUM;
		}
		if(mInputNumber <= 0) {
			mInputNumber = INIT_INPUT_NUM;
		}

	}
	public string GetInputText()
	{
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

	public int GetTotal()
	{
		// Total medal cost in int arithmetic; for example, 300 per exchange with a count of 3
		// gives 900.
		return mExchangeMedalData.exchange_num * mInputNumber;
	}

	public string GetName() {
		string name = string.Empty;
		name = mExchangeMedalData.name;
		return name;
	}

	public void InputEndEdit()
	{
		InputField input = eInputField.GetComponent<InputField>();
		if (mInput == null) {
			mInput = this.eInputField.GetComponent<InputField>();
		}
		if (mInputNumberText == null) {
			mInputNumberText = mInput.transform.Find ("Text").gameObject.GetComponent<Text>(); 
		}
		// Copies the typed text to the display label before InputLimitText clamps it, so a clamped
		// value overwrites it right after.
		if (input.text != mInputNumberText.text) {
			mInputNumberText.text = mInput.text;
		}

		InputLimitText ();

		UpdateText ();
	}

	private void SetRareStar(int rare)
	{
		GameCommonManager.SetRareStarImage(eRareStar, rare);
	}

	private void SetPlayerParam(OwnedFootballerData playerData , int level) {
		GameCommonManager.SetPositionImage(this.ePosition, playerData.commonData.position_id);
		SetRareStar(playerData.commonData.rarity_id);
		GameCommonManager.SetRarityShortImage(this.eSpecialityIcon, playerData.commonData.other_pc_footballers_specialty_id);
		eName.text = string.Format(TextDataManager.Change( "MSG_COMMON_T_PLAYERNAME" ), playerData.commonData.name, playerData.commonData.playing_year); 
		GameCommonManager.SetNationalityImage(this.eFlag, playerData.commonData.nationality_id, true);

		eLv.text = TextDataManager.Change("MSG_COMMON_T_LEVEL") + string.Format(TextDataManager.Change("MSG_COMMON_T_LEVELNUM"), level.ToString());
		eLimit.text = string.Empty;
		eTotalNum.text = string.Format(TextDataManager.Change("MSG_MEDAL_T_PLAYERPOWER"), playerData.GetTotal());
	}

	private void UpdateText()
	{
        ButtonType type = buttonType;
        // Unlike SetParameterExchangeItem, this leaves mInputNumberMax, mItemNum, the title and
        // the shown panels unchanged, and only re-derives the texts for the current count.
        switch(type)
        {
        case ButtonType.ChangeClose:{
			if (mExchangeMedalData != null) {

				string message_item = string.Empty;
				message_item = mExchangeMedalData.description;
				foreach (ExchangeItem ei in mExchangeMedalData.exchange_item)
				{
					if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
					{
						message_item = string.Empty;
						int substituteId = SubstituteFootballerDataManager.Substitute(ei.target_value , true);
						OwnedFootballerData playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, substituteId);

						playerData.SetupMyTeam(1);

						SetPlayerParam(playerData , 1);
					}
					else if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
					{
						if (MaxFootballerDataManager.Count == 0)
						{
							MaxFootballerDataManager.Instance.Load(-1);
						}

						int substituteId = SubstituteFootballerDataManager.Substitute(ei.target_value , true);
						MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get(substituteId);

						if (maxFootballerData != null)
						{
							OwnedFootballerData playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, maxFootballerData.pc_footballer_id);

							playerData.SetupMaxFootballer(maxFootballerData);
							SetPlayerParam(playerData , maxFootballerData.level);
						}
						message_item = string.Empty;
					}
					else if (ei.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
					{
						int itemId = ei.target_value;
						int substituteId = SubstituteItemDataManager.Substitute(itemId , true);
						ItemData itemData = ItemDataManager.Get(substituteId);

						if (string.IsNullOrEmpty(message_item))
						{
							message_item = itemData.description;
						}
					}

					// As in SetParameterExchangeItem, only the first exchange entry is examined.
					break;
				}

				string consumption = string.Empty;
				long consumptionNum = 0;
				string possession = string.Empty;
				long possessionNum = 0;
				string afterUse = string.Empty;
				long afterUseNum = 0;
				string itemsText = string.Empty;
				long itemsNum = -1;

				consumption = TextDataManager.Change("MSG_MEDAL_T_CHANGERATE");
				consumptionNum = ((long)mExchangeMedalData.exchange_num * mInputNumber);
				possession = TextDataManager.Change("MSG_MEDAL_T_MEDAL_POSSESSION");
				possessionNum = GameStateManager.mUserData.mValue.medal;
				afterUse = TextDataManager.Change("MSG_MEDAL_T_CHANGE_AFTER");
				// For example, 1000 medals with 300 per exchange and a count of 4 gives 1000 -
				// 1200 = -200, which locks Change and is shown in red.
				afterUseNum = (possessionNum - consumptionNum);
				itemsNum = mItemNum;
				if (mItemNum >= 0) {
					itemsText = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
				} else {
					itemsText = string.Empty;
				}

				if (eLockButtonChange != null) {
					eLockButtonChange.mLocked = (afterUseNum < 0 || 0 == mInputNumberMax );
				}

				SetMessage(message_item , consumption, consumptionNum , possession , possessionNum , afterUse , afterUseNum , itemsText , itemsNum);
			}
			}break;
		default:
			break;
		}

		if (mInputNumber <= 1) {
			if (mLockButtonLeft != null) {
				mLockButtonLeft.mLocked = true;
			}
		} else {
			if (mLockButtonLeft != null) {
				mLockButtonLeft.mLocked = false;
			}
		}

		// The same lock rule as in SetParameterExchangeItem, applied to the new count.
		if (mInputNumber >= mInputNumberMax) {
			if (mLockButtonRight != null) {
				mLockButtonRight.mLocked = true;
			}
		} else {
			if(mLockButtonRight != null) {
				mLockButtonRight.mLocked = false;
			}
		}

		if (eButtonItem != null) {
				// Shows the total exchanged if this count goes through.
				eButtonItem.SetParamMedalExchangeCount(mInputNumber + mNowExchangeCount);
		}
	}

	public void InputLimitText()
	{
		if (mInput == null) {
			mInput = this.eInputField.GetComponent<InputField>();
		}

		// Text that is not a number resets both the field and the count to 1. For example, "abc"
		// becomes 1, "50" with a maximum of 2 becomes 2, and "-3" becomes 1.
		if (false == int.TryParse (mInput.text , out mInputNumber) ) {
			mInputNumber = INIT_INPUT_NUM;
			mInput.text = mInputNumber.ToString();
		}
		if (mInputNumberText == null) {
			mInputNumberText = mInput.transform.Find ("Text").gameObject.GetComponent<Text>(); 
		}

		// The maximum is checked before the lower bound, so a maximum of 0 or less still ends in a
		// count of 1.
		if (mInputNumber > mInputNumberMax)
		{
			mInputNumber = mInputNumberMax;
			mInputNumberText.text = mInputNumber.ToString();
			mInput.text = mInputNumber.ToString();
		}

		if(mInputNumber <= 0) {
			mInputNumber = INIT_INPUT_NUM;
			mInputNumberText.text = mInputNumber.ToString();
			mInput.text = mInputNumber.ToString();
		}

	}

	private void updateTimeLimit() {
		if (m_isTimeLimit) {
			// Unscaled time keeps the countdown running while Time.timeScale is changed; the
			// display refreshes only once the accumulated time drops to 0 or below, then waits
			// UPDATE_TIME seconds again.
			m_updateTime -= Time.unscaledDeltaTime;
			if(m_updateTime > 0) {
				return;
			}

			m_updateTime = UPDATE_TIME;
			DateTime now = GameStateManager.GetCurrentTime();
			// Recomputed from m_endTime on each refresh rather than counted down, so skipped
			// frames do not make the shown time drift.
			TimeSpan diff = m_endTime - now;
			if (e_RemainTime != null) {
				e_RemainTime.SetType (RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1);
				e_RemainTime.SetTimer (diff, true);
			}
		}
	}
}
