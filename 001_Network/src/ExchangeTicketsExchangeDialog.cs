/*
 * Drives a modal dialog for trading exchange tickets for a reward, which may be an item, a
 * footballer or a max-level footballer. The caller fills it through SetParameterExchangeItem,
 * which reads the first reward entry and the player's current stacks, and caps how many exchanges
 * can be picked. It also shows the ticket cost, the tickets held and the tickets left afterwards,
 * and locks buttons to match. The minus and plus buttons and the typed input change mInputNumber,
 * and UpdateText redraws from it. Change, close or the back key set a result and move the state
 * machine to Out, where Update hands the result to Finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ExchangeTicketsExchangeDialog : Dialog
{
    public GameObject eButtonChange;                    // 変更ボタン
    public LockLabelButton eLockButtonChange;           // 変更ボタン
    public GameObject eButtonClose;                     // 閉じるボタン

    // 数値変更ボタン
    public GameObject eButtonLeft;
    /// <summary>
    /// Fetched from eButtonLeft only in SetParameterExchangeItem; while null, the lock checks and
    /// lock updates for the minus button are skipped.
    /// </summary>
    private LockLabelButton mLockButtonLeft = null;

    public Text eButtonLeftText;

    public GameObject eButtonRight;
    private LockLabelButton mLockButtonRight = null;

    public Text eButtonRightText;

    public GameObject eInputField;      // 入力フィールド

    public Text eMessageItemText;       // 報酬のタイプテキスト

    public Text eTextTitle;

    // テキスト表示関係
    public Text eTextConsumption;           // 消費テキスト

    public Text eTextConsumptionNumber;     // 消費数字

    public Text eTextPossession;            // 保有テキスト

    public Text eTextPossessionNumber;      // 保有数字

    public Text eTextAfterUse;              // 使用後テキスト

    public Text eTextAfterUseNumber;        // 使用後数字

    public Text eTextItems;                 // アイテム保有テキスト

    public Text eTextItemsNumber;           // アイテム保有数字

    public Text eTextButton;                // 交換ボタンに書く文字

    public GameObject eBaseItems;           // アイテム交換 base

    public ExchangeButtonItem e_ExchangeButtonItem;	// チケット交換専用ボタン

    /// <summary>
    /// Set by SetParameterExchangeItem; GetTicketId, GetTotal, GetName and OnButtonClickPlayerPanel
    /// read it without a null check, so that call must come first.
    /// </summary>
    private ExchangeTicketsData m_exchangeTicketsData;  // 交換用データ
    /// <summary>
    /// Exchanges already made; added to mInputNumber before it goes to e_ExchangeButtonItem, so the
    /// button sees the total after this exchange.
    /// </summary>
    private int mNowExchangeCount;                      // 交換済み数

    // インプットフィールドに入力した値
    private static readonly int INIT_INPUT_NUM = 1;
    /// <summary>
    /// Chosen exchange count; the step buttons, InputLimitText and SetInputFieldParam keep it at 1
    /// or more, and the first three also keep it at mInputNumberMax or less.
    /// </summary>
    private int mInputNumber = INIT_INPUT_NUM;
    private InputField mInput;
    private Text mInputNumberText;

    /// <summary>
    /// Upper bound for mInputNumber; it is recomputed only for item rewards and then clamped to
    /// 1..999 in SetParameterExchangeItem.
    /// </summary>
    private int mInputNumberMax = INIT_INPUT_NUM;
    /// <summary>
    /// Held count of the reward item; -1 means no item reward has been read, and then the
    /// item-count line is left blank. It is kept across calls to SetParameterExchangeItem.
    /// </summary>
    private long mItemNum = -1;

    //プレイヤー（or アバター or エンブレム）用画像と情報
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

    /// <summary>
    /// True only once SetParameterExchangeItem found the exchange inside a limited time window;
    /// updateTimeLimit does nothing otherwise.
    /// </summary>
    private bool m_isTimeLimit;

    /// <summary>
    /// Countdown in unscaled seconds until the next remaining-time refresh; setting it to 0 makes
    /// the next updateTimeLimit call refresh at once.
    /// </summary>
    private float m_updateTime;
    private readonly float UPDATE_TIME = 1.0f;

    /// <summary>
    /// Absolute end of the exchange window, taken as the current game time plus the remaining span;
    /// the remaining time is measured against it.
    /// </summary>
    private DateTime	m_endTime = new DateTime();

    #region OBSERVER_PATTERN

    /// <summary>
    /// Dialog lifecycle: In lasts one frame after Start, Normal accepts the back key, and Out
    /// reports mResult each frame it is in.
    /// </summary>
    private enum Status
    {
        None,
        In,
        Normal,
        Out
    }
    private Status state;

    /// <summary>
    /// Result values are cast to int and stored in mResult for Finish; GetButton only maps Change
    /// and Close and throws on any other value.
    /// </summary>
    public enum Result
    {
        Change,     // 変更
        Close,      // 閉じる
        Kind,       // 種類
    };

    /// <summary>
    /// Picks which controls SetButtonTypeProcess shows and whether the back key closes the dialog;
    /// SystemNotSet and Kind show no buttons, and Kind ignores the back key.
    /// </summary>
    public enum ButtonType
    {
        SystemNotSet = -1,
        ChangeClose = 0,                // 変更・閉じるボタンの場合
        Close,                          // 閉じるボタンの場合のみ
        Kind,                           // 釦の種類増えたらここに書いていく
    }

    /// <summary>
    /// Stays SystemNotSet until SetButtonType runs, so before that the back key does nothing and
    /// UpdateText only refreshes the button locks.
    /// </summary>
    private ButtonType buttonType = ButtonType.SystemNotSet;

    /// <summary>
    /// Starts as Kind, which is not a real choice; SetResult overwrites it before the state can
    /// become Out.
    /// </summary>
    private int mResult = (int)Result.Kind;

    #endregion OBSERVER_PATTERN

    // Use this for initialization
    public override void Start()
    {
        // The base Dialog start-up runs first; the position is then forced to the parent's origin
        // on x and y, while z is kept.
        base.Start();

        Vector3 pos = transform.localPosition;
        pos.x = 0.0f; //wake 用
        pos.y = 0.0f; //wake 用
        transform.localPosition = pos;

        // チケットのアニメーションを外す
        if (e_ExchangeButtonItem != null)
        {
            // Switching off the Button component keeps the ticket button on display but
            // unclickable inside this dialog.
            Button btn = e_ExchangeButtonItem.gameObject.GetComponent<Button>();
            if (btn != null)
            {
                btn.enabled = false;
            }
        }

        if (eTextButton != null)
        {
            eTextButton.text = TextDataManager.Change("MSG_COMMON_B_EXCHANGE");
        }

        if (eButtonLeftText != null)
        {
            eButtonLeftText.text = TextDataManager.Change("MSG_COMMON_B_MINUS");
        }

        if (eButtonRightText != null)
        {
            eButtonRightText.text = TextDataManager.Change("MSG_COMMON_B_PLUS");
        }

        // Entering In makes the next Update move to Normal, so the back key is not handled in the
        // frame the dialog appears.
        state = Status.In;
    }

    // Update is called once per frame
    void Update()
    {
        // None does nothing; this method never sets it.
        switch (state)
        {
            case Status.None:
                break;
            case Status.In:
                state = Status.Normal;
                break;
            case Status.Normal:
                // The back-key callback closes the dialog the same way for both real button
                // layouts. SystemNotSet and Kind fall through with no action.
                BackButtonManager.Instance.BackButtonProc(gameObject, () =>
                {
                    switch (buttonType)
                    {
                        case ButtonType.ChangeClose:
                            OnButtonClickClose();
                            break;
                        case ButtonType.Close:
                            OnButtonClickClose();
                            break;
                    }
                });
                break;
            case Status.Out:
                // Runs on every frame while in Out; nothing here moves the state back out of Out
                // after Finish is called.
                Finish(mResult);
                break;
        }
    }

    /// <summary>
    /// テキスト編集
    /// </summary>
    /// <param name="message_item">報酬のアイテム名、受け取るアイテム名</param>
    /// <param name="consumption">消費のテキスト</param>
    /// <param name="consumptionNum">消費の値</param>
    /// <param name="possession">所有のテキスト</param>
    /// <param name="possessionNum">所有の値</param>
    /// <param name="afterUse">実行した後のテキスト</param>
    /// <param name="afterUseNum">実行した後の値</param>
    /// <param name="itemsText">もらえるアイテムの所持数テキスト</param>
    /// <param name="itemsNum">もらえるアイテムの所持数</param>
    public void SetMessage(
        string message_item,
        string consumption, long consumptionNum,
        string possession, long possessionNum,
        string afterUse, long afterUseNum,
        string itemsText, long itemsNum)
    {
        // Any null label text skips the whole update, so the labels keep their previous contents.
        if (message_item == null ||
            consumption == null ||
            possession == null ||
            afterUse == null ||
            itemsText == null)
        {
            return;
        }

        // 報酬タイトルのテキストの編集
        if (eMessageItemText != null)
        {
            eMessageItemText.text = string.Format(TextDataManager.Change("MSG_TICKET_T_PRIZENFO"), message_item);
        }

        // 消費の編集
        if (eTextConsumption != null)
        {
            eTextConsumption.text = consumption;
        }

        // A number is written only when its caption is non-empty, so an empty caption blanks the
        // matching number. For example, if consumption is "" the consumption number is cleared.
        if (eTextConsumptionNumber != null && consumption.Length > 0)
        {
            eTextConsumptionNumber.text = string.Format(TextDataManager.Change("MSG_TICKET_T_EXCHANGERATE02"), consumptionNum);
        }
        else if (eTextConsumptionNumber != null)
        {
            eTextConsumptionNumber.text = string.Empty;
        }

        // 保有の編集
        if (eTextPossession != null)
        {
            eTextPossession.text = possession;
        }

        if (eTextPossessionNumber != null && possession.Length > 0)
        {
            eTextPossessionNumber.text = string.Format(TextDataManager.Change("MSG_TICKET_T_HAVE_TICKETS_02"), possessionNum);
        }
        else if (eTextPossessionNumber != null)
        {
            eTextPossessionNumber.text = string.Empty;
        }

        // 実行後の編集
        if (eTextAfterUse != null)
        {
            eTextAfterUse.text = afterUse;
        }

        if (eTextAfterUseNumber != null && afterUse.Length > 0)
        {
            // A negative result turns red and any other value white; for example, 5 tickets held
            // minus 10 needed shows -5 in red.
            eTextAfterUseNumber.text = string.Format(TextDataManager.Change("MSG_TICKET_T_HAVE_TICKETS_AFTER_02"), afterUseNum);
            //実行後は0未満になったら赤で記載
            if (afterUseNum >= 0)
            {
                eTextAfterUseNumber.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
            else
            {
                eTextAfterUseNumber.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            }
        }
        else if (eTextAfterUseNumber != null)
        {
            eTextAfterUseNumber.text = string.Empty;
        }

        // アイテムの編集
        if (eTextItems != null)
        {
            eTextItems.text = itemsText;
        }

        // The extra null test repeats the guard at the top and cannot fail here.
        if (eTextItemsNumber != null && itemsText != null && itemsText.Length > 0)
        {
            eTextItemsNumber.text = string.Format(TextDataManager.Change("MSG_TICKET_T_EXCHANGERATE02"), itemsNum);
        }
        else if (eTextItemsNumber != null)
        {
            eTextItemsNumber.text = string.Empty;
        }
    }

    /// <summary>
    /// Fills the dialog for one exchange entry. For ChangeClose it reads the ticket and item
    /// stacks, works out mInputNumberMax, resets the count to 1, sets texts and locks, and starts
    /// the countdown if a limit applies. For Close it only refreshes the step-button locks. A null
    /// entry returns before any state changes.
    /// </summary>
    public void SetParameterExchangeItem(ButtonType type, ExchangeTicketsData exchange_tickets_data, int now_exchange_count)
    {
        if (exchange_tickets_data == null)
        {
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
        // -1 here lets SetMessage hide the item count when no item reward is read.
        long itemsNum = -1;

        // Stored before use so that UpdateText, GetTotal and the click handlers can read the same
        // entry later.
        m_exchangeTicketsData = exchange_tickets_data;
        mNowExchangeCount = now_exchange_count;

        // Both panels start hidden; the item branch shows eBaseItems and the time-limit branch
        // shows e_TimeBase again.
        if (eBaseItems != null)
        {
            eBaseItems.SetActive(false);
        }

        if (e_TimeBase != null)
        {
            e_TimeBase.SetActive(false);
        }

        switch (type)
        {
            case ButtonType.ChangeClose:
                message_item = m_exchangeTicketsData.description;

                int exchangeTicketNum = 0;  //現在所持チケット数

                // Tickets held default to 0 when the stack has no entry for the ticket item id.
                if (GameStateManager.mItemStack.mValue.ContainsKey(m_exchangeTicketsData.exchange_ticket_item_id))
                {
                    exchangeTicketNum = GameStateManager.mItemStack.mValue[m_exchangeTicketsData.exchange_ticket_item_id].cnt;
                }

                // The break at the end of the body means only exchange_item[0] is ever looked at;
                // an empty list leaves the defaults in place.
                for (int i = 0; i < m_exchangeTicketsData.exchange_item.Count; ++i)
                {
                    // 選手の情報を渡す
                    if (m_exchangeTicketsData.exchange_item[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
                    {
                        // 選手のIDが入る
                        message_item = string.Empty;

                        // A PC footballer view is built from the reward id with SetupMyTeam(1),
                        // and SetPlayerParam then shows it at level 1.
                        OwnedFootballerData playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, m_exchangeTicketsData.exchange_item[i].target_value);
                        playerData.SetupMyTeam(1);
                        // 画像、文字列..etc
                        SetPlayerParam(playerData, 1);

                        // 種類のヘッダー
                        if (eTextTitle != null)
                        {
                            eTextTitle.text = TextDataManager.Change("MSG_TICKET_T_CATEGORYPLAYER");
                        }
                    }
                    // アイテムの場合アイテムを入れる
                    else if (m_exchangeTicketsData.exchange_item[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
                    {
                        // ItemDataManager.Get's result is used without a null check for its
                        // description, max_stack and category.
                        int itemId = m_exchangeTicketsData.exchange_item[i].target_value;
                        ItemData itemDataBase = ItemDataManager.Get(itemId);

                        if (string.IsNullOrEmpty(message_item))
                        {
                            // アイテムのそれぞれのデータ
                            message_item = itemDataBase.description;
                        }

                        // Affordable count is tickets held divided by tickets per exchange, using
                        // integer division. For example, 25 tickets at 10 each gives 2.
                        mInputNumberMax = exchangeTicketNum / m_exchangeTicketsData.exchange_num;

                        int havStack = GameStateManager.HaveItemStack(itemId);

                        // アイテムの所持上限を考慮する
                        if (mItemNum == -1)
                        {
                            // Room left in the stack also caps the count. For example, max_stack
                            // 99, 95 held and 3 per exchange gives (99-95)/3 = 1, so a max of 2
                            // drops to 1.
                            mItemNum = havStack;
                            if (mInputNumberMax > (itemDataBase.max_stack - havStack) / m_exchangeTicketsData.exchange_item[i].cnt)
                            {
                                mInputNumberMax = (itemDataBase.max_stack - havStack) / m_exchangeTicketsData.exchange_item[i].cnt;
                            }
                        }
                        // ループしてmItemNumをリセットしたうえで値がでかかったら
                        else if (mItemNum > havStack)
                        {
                            // On a later call the stack cap is applied again only when the held
                            // count fell below the stored one.
                            mItemNum = havStack;
                            if (mInputNumberMax > (itemDataBase.max_stack - havStack) / m_exchangeTicketsData.exchange_item[i].cnt)
                            {
                                mInputNumberMax = (itemDataBase.max_stack - havStack) / m_exchangeTicketsData.exchange_item[i].cnt;
                            }
                        }

                        // 交換上限回数を見る
                        if (m_exchangeTicketsData.limit_number > 0)
                        {
                            // With a positive limit_number, exchanges left also cap the count. For
                            // example, limit 5 with 4 done gives at most 1; a limit of 0 or less
                            // means no cap.
                            if (mInputNumberMax > m_exchangeTicketsData.limit_number - now_exchange_count)
                            {
                                mInputNumberMax = m_exchangeTicketsData.limit_number - now_exchange_count;
                            }
                        }

                        // アイテム見える
                        if (eBaseItems != null)
                        {
                            eBaseItems.SetActive(true);
                        }
                        // 種類のヘッダー
                        if (eTextTitle != null)
                        {
                            // The header names the item category: uniform for AVATAR, emblem for
                            // EMBLEM, and a generic item title for the rest.
                            switch (itemDataBase.category)
                            {
                                case ItemCategoryId.AVATAR:
                                    eTextTitle.text = TextDataManager.Change("MSG_TICKET_T_UNIFORM");
                                    break;

                                case ItemCategoryId.EMBLEM:
                                    eTextTitle.text = TextDataManager.Change("MSG_TICKET_T_EMBLEM");
                                    break;

                                default:
                                    eTextTitle.text = TextDataManager.Change("MSG_TICKET_T_ITEM");
                                    break;
                            }
                        }
                    }
                    // max選手交換の場合
                    else if (m_exchangeTicketsData.exchange_item[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
                    {
                        // Max-footballer data is loaded on demand when its manager is empty,
                        // before the lookup below.
                        if (MaxFootballerDataManager.Count == 0)
                        {
                            MaxFootballerDataManager.Instance.Load(-1);
                        }

                        MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get(m_exchangeTicketsData.exchange_item[i].target_value);
                        // 画像、文字列..etc
                        if (maxFootballerData != null)
                        {
                            OwnedFootballerData playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, maxFootballerData.pc_footballer_id);
                            playerData.SetupMaxFootballer(maxFootballerData);
                            SetPlayerParam(playerData, maxFootballerData.level);
                        }

                        // 種類のヘッダー
                        if (eTextTitle != null)
                        {
                            eTextTitle.text = TextDataManager.Change("MSG_TICKET_T_CATEGORYPLAYER");
                        }

                        message_item = string.Empty;
                    }

                    break;
                }

                // ChangeClose layout is forced here, so the back key and UpdateText follow the
                // exchange path whatever type was passed in.
                SetButtonType(ExchangeTicketsExchangeDialog.ButtonType.ChangeClose);

                // The InputField and its child "Text" label are cached on first use; the same lazy
                // lookup is repeated in each handler that needs them.
                if (mInput == null)
                {
                    mInput = eInputField.GetComponent<InputField>();
                }

                if (mInputNumberText == null)
                {
                    mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
                }

                // Each call starts over at one exchange, so the cost shown below is for a single
                // exchange.
                mInputNumber = INIT_INPUT_NUM;
                mInput.text = mInputNumber.ToString();
                mInputNumberText.text = mInputNumber.ToString();

                // Clamped into 1..999. A count of 0, such as when too few tickets are held, still
                // allows 1, so the Change lock below is what blocks the trade.
                if (mInputNumberMax <= 0)
                {
                    mInputNumberMax = 1;
                }

                if (mInputNumberMax > 999)
                {
                    mInputNumberMax = 999;
                }

                // 消費分
                consumption = TextDataManager.Change("MSG_TICKET_T_CHANGERATE");
                // The cast to long keeps the product from overflowing int. For example, 10 per
                // exchange times 1 costs 10, and with 25 held the after-value is 15.
                consumptionNum = (long)m_exchangeTicketsData.exchange_num * mInputNumber;
                possession = TextDataManager.Change("MSG_TICKET_T_TICKET_POSSESSION03");
                possessionNum = exchangeTicketNum;
                afterUse = TextDataManager.Change("MSG_TICKET_T_CHANGE_AFTER");
                afterUseNum = possessionNum - consumptionNum;   //チケットの変動分を含めて計算

                // 獲得物分
                itemsNum = mItemNum;

                // アイテム所持数は、0以上のもの
                if (mItemNum >= 0)
                {
                    // The item-count caption is shown only when an item reward set mItemNum.
                    itemsText = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
                }
                else
                {
                    itemsText = string.Empty;
                }

                if (e_ExchangeButtonItem != null)
                {
                    e_ExchangeButtonItem.SetParamTicketData(m_exchangeTicketsData);
                    // The button receives the ticket data and the total count after this exchange,
                    // mInputNumber plus exchanges already made.
                    e_ExchangeButtonItem.SetParamExchangeCount(mInputNumber + mNowExchangeCount);
                }

                if (eLockButtonChange != null)
                {
                    // チケットの値がマイナスになっていたらロック
                    eLockButtonChange.mLocked = afterUseNum < 0 ? true : false;
                }






                // 時間制限
                TimeSpan ts = new TimeSpan(0);
                // IsWithinTheTime fills ts with the remaining span; the countdown starts only when
                // IsInLimitTime also accepts that span.
                if (GameStateManager.IsWithinTheTime(m_exchangeTicketsData.time_zone_type,
                    m_exchangeTicketsData.start_at, m_exchangeTicketsData.end_at, out ts))
                {
                    //time limit
                    if (GameStateManager.IsInLimitTime(ts))
                    {
                        m_isTimeLimit = true;

                        m_endTime = GameStateManager.GetCurrentTime().Add(ts);

                        if (e_ExchangeButtonItem != null)
                        {
                            e_ExchangeButtonItem.SetTimeIconActive(true);
                        }

                        if (e_TimeBase != null)
                        {
                            e_TimeBase.SetActive(true);
                        }

                        // Zeroing the timer makes updateTimeLimit redraw the remaining time right
                        // away instead of after one second.
                        m_updateTime = 0;
                        updateTimeLimit();
                    }
                }



                break;

            case ButtonType.Close:
                break;
        }

        // Step buttons are looked up on every call, and their locks follow mInputNumber: minus is
        // locked at 1 or below, plus at the max or above.
        if (eButtonLeft != null)
        {
            mLockButtonLeft = eButtonLeft.GetComponent<LockLabelButton>();
        }

        if (eButtonRight != null)
        {
            mLockButtonRight = eButtonRight.GetComponent<LockLabelButton>();
        }

        if (mInputNumber <= 1)
        {
            if (mLockButtonLeft != null)
            {
                mLockButtonLeft.mLocked = true;
            }
        }
        else
        {
            if (mLockButtonLeft != null)
            {
                mLockButtonLeft.mLocked = false;
            }
        }

        if (mInputNumber >= mInputNumberMax)
        {
            if (mLockButtonRight != null)
            {
                mLockButtonRight.mLocked = true;
            }
        }
        else
        {
            if (mLockButtonRight != null)
            {
                mLockButtonRight.mLocked = false;
            }
        }


        // The Close path reaches here with the empty defaults, which blanks every number label and
        // leaves the captions empty.
        SetMessage(message_item, consumption, consumptionNum, possession, possessionNum, afterUse, afterUseNum, itemsText, itemsNum);
    }

    /// <summary>
    /// ボタンのタイプを設定
    /// </summary>
    /// <param name="type">Type.</param>
    public void SetButtonType(ButtonType type)
    {
        // Storing the type before the refresh matters because Update's back-key handling and
        // UpdateText read buttonType later.
        this.buttonType = type;
        UpdateButtonType();
    }

    public void SetDisableInputField()
    {
        // Unlike SetButtonTypeProcess, this hides only the field object, not its children.
        eInputField.SetActive(false);
    }


    /// <summary>
    /// Re-applies the stored layout; SetButtonType is the only caller here.
    /// </summary>
    private void UpdateButtonType()
    {
        ButtonType type = this.buttonType;
        SetButtonTypeProcess(type);
    }

    /// <summary>
    /// Every control is hidden first, both its children and itself, and only the ones the type
    /// needs are shown again, so switching type leaves nothing stale on screen.
    /// </summary>
    private void SetButtonTypeProcess(ButtonType type)
    {
        if (eButtonClose != null)
        {
            // いったん非表示を反映させる
            GameStateManager.DeactivateChildren(eButtonClose.gameObject, false);
            eButtonClose.gameObject.SetActive(false);
        }

        if (eButtonChange != null)
        {
            // いったん非表示を反映させる
            GameStateManager.DeactivateChildren(eButtonChange.gameObject, false);
            eButtonChange.gameObject.SetActive(false);
        }

        if (eButtonLeft != null)
        {
            // いったん非表示を反映させる
            GameStateManager.DeactivateChildren(eButtonLeft.gameObject, false);
            eButtonLeft.gameObject.SetActive(false);
        }

        if (eButtonRight != null)
        {
            // いったん非表示を反映させる
            GameStateManager.DeactivateChildren(eButtonRight.gameObject, false);
            eButtonRight.gameObject.SetActive(false);
        }

        if (eInputField != null)
        {
            // いったん非表示を反映させる
            GameStateManager.DeactivateChildren(eInputField.gameObject, false);
            eInputField.gameObject.SetActive(false);
        }

        switch (type)
        {
            default:
                break;
            case ButtonType.SystemNotSet:
                break;

            // Change, close, minus and plus are shown again through GetButton, which returns the
            // same objects as the null-checked fields.
            case ButtonType.ChangeClose:
                if (eButtonChange != null)
                {
                    GameStateManager.DeactivateChildren(GetButton(Result.Change).gameObject, true);
                    GetButton(Result.Change).gameObject.SetActive(true);
                }

                if (eButtonClose != null)
                {
                    GameStateManager.DeactivateChildren(GetButton(Result.Close).gameObject, true);
                    GetButton(Result.Close).gameObject.SetActive(true);
                }

                if (eButtonLeft != null)
                {
                    GameStateManager.DeactivateChildren(eButtonLeft.gameObject, true);
                    eButtonLeft.gameObject.SetActive(true);
                }

                if (eButtonRight != null)
                {
                    GameStateManager.DeactivateChildren(eButtonRight.gameObject, true);
                    eButtonRight.gameObject.SetActive(true);
                }

                if (eInputField != null)
                {
                    // Only the input field's children are reactivated here; the field object
                    // itself stays inactive until something such as SetInputFieldParam switches it
                    // on.
                    GameStateManager.DeactivateChildren(eInputField.gameObject, true);
                }

                break;

            case ButtonType.Close:
                // 個数選択は見えなくていいので、閉じるボタンのみ見える
                if (eButtonClose != null)
                {
                    GameStateManager.DeactivateChildren(GetButton(Result.Close).gameObject, true);
                    GetButton(Result.Close).gameObject.SetActive(true);
                }
                break;

        }
    }

    /// <summary>
    /// Maps a result to its button object; any value other than Change or Close throws.
    /// </summary>
    private GameObject GetButton(Result idnt)
    {
        switch (idnt)
        {
            case Result.Change:
                return eButtonChange;
            case Result.Close:
                return eButtonClose;
            default:
                throw new Exception("wrong button idnt=" + idnt);
        }
    }

    /// <summary>
    /// The result is not reported here; Update calls Finish once the state is Out.
    /// </summary>
    private void SetResult(int result)
    {
        mResult = result;
        state = Status.Out;
    }

    public void OnButtonClickChange()
    {
        Sound.PlayDecideSE();
        SetResult((int)Result.Change);
    }

    public void OnButtonClickClose()
    {
        Sound.PlayCancelSE();
        SetResult((int)Result.Close);
    }

    /// <summary>
    /// Ignored while locked. Otherwise it lowers the count with a floor of 1, shows it through the
    /// MSG_TICKET_T_EXCHANGE_NUM format, and redraws the costs and locks.
    /// </summary>
    public void OnButtonClickLeft()
    {
        if (mLockButtonLeft != null && mLockButtonLeft.mLocked == true)
        {
            return;
        }

        Sound.PlayDecideSE();

        mInputNumber--;

        if (mInputNumber <= 0)
        {
            mInputNumber = INIT_INPUT_NUM;
        }

        if (mInput == null)
        {
            mInput = eInputField.GetComponent<InputField>();
        }

        if (mInputNumberText == null)
        {
            mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
        }

        mInputNumberText.text = string.Format(TextDataManager.Change("MSG_TICKET_T_EXCHANGE_NUM"), mInputNumber);
        mInput.text = mInputNumber.ToString();

        UpdateText();
    }

    /// <summary>
    /// Mirror of the minus handler, raising the count and clamping it to mInputNumberMax; for
    /// example, with a max of 2, pressing plus at 2 stays at 2.
    /// </summary>
    public void OnButtonClickRight()
    {
        if (mLockButtonRight != null && mLockButtonRight.mLocked == true)
        {
            return;
        }

        Sound.PlayDecideSE();

        mInputNumber++;

        if (mInputNumber > mInputNumberMax)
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

        mInputNumberText.text = string.Format(TextDataManager.Change("MSG_TICKET_T_EXCHANGE_NUM"), mInputNumber);
        mInput.text = mInputNumber.ToString();

        UpdateText();
    }

    /// <summary>
    /// Opens a profile window for the first reward entry; with an empty list, type, id and count
    /// stay 0. The close callback destroys the window.
    /// </summary>
    public void OnButtonClickPlayerPanel()
    {
        int itemType = 0;
        int itemId = 0;
        int itemNum = 0;

        for (int i = 0; i < m_exchangeTicketsData.exchange_item.Count; ++i)
        {
            itemType = m_exchangeTicketsData.exchange_item[i].target_type;
            itemId = m_exchangeTicketsData.exchange_item[i].target_value;
            itemNum = m_exchangeTicketsData.exchange_item[i].cnt;
            break;
        }

        ProfileWindow profile_window = ProfileWindow.InstantiateProfileWindow();

        if (profile_window != null)
        {
            profile_window.gameObject.SetActive(true);
            profile_window.Init(itemType, itemId, itemNum, _player => {
                ProfileWindow.DeleteProfileWindow(profile_window);
            }, ProfileWindow.Type.MEDAL, false, null, null);
        }
    }

    /// <summary>
    /// 外部からのパラメーター
    /// </summary>
    /// <param name="defaultParam">Default parameter.</param>
    /// <param name="placeHolder">Place holder.</param>
    public void SetInputFieldParam(string defaultParam, string placeHolder)
    {
        // The field is switched on before it is filled, since SetButtonTypeProcess leaves its
        // object inactive.
        eInputField.SetActive(true);

        InputField inputField = eInputField.GetComponent<InputField>();
        inputField.text = defaultParam;

        // Placeholder text comes from a child named "Placeholder" and must exist there.
        Text hintText = inputField.transform.Find("Placeholder").gameObject.GetComponent<Text>();
        hintText.text = placeHolder;

        // Non-numeric text and values of 0 or less both become 1. For example, "abc" gives 1 and
        // "-2" gives 1. mInputNumberMax is not applied here.
        if (!Int32.TryParse(defaultParam, out mInputNumber))
        {
            // 数値にならなかったらデフォルトで1を入れる
            mInputNumber = INIT_INPUT_NUM;
        }

        if(mInputNumber <= 0)
        {
            mInputNumber = INIT_INPUT_NUM;
        }
    }

    /// <summary>
    /// Returns the raw field text, which may differ from mInputNumber until InputEndEdit runs.
    /// </summary>
    public string GetInputText()
    {
        InputField inputField = eInputField.GetComponent<InputField>();

        return inputField.text;
    }

    public int GetInputValue()
    {
        return mInputNumber;
    }

    /// <summary>
    /// Left empty, so edits while typing change nothing; the value is read only when editing ends.
    /// </summary>
    public void InputValueChange()
    {
    }

    public int GetTicketId()
    {
        return m_exchangeTicketsData.exchange_ticket_item_id;
    }

    /// <summary>
    /// 消費値の掛け算got
    /// </summary>
    /// <returns>The total.</returns>
    public int GetTotal()
    {
        // Tickets needed for the chosen count, for example 10 per exchange times 3 is 30.
        return (m_exchangeTicketsData.exchange_num * mInputNumber);
    }

    /// <summary>
    /// チケットの名前got
    /// </summary>
    /// <returns>The name.</returns>
    public string GetName()
    {
        string name = string.Empty;

        name = m_exchangeTicketsData.name;

        return name;
    }

    /// <summary>
    /// On end of edit, the display label copies the typed text, InputLimitText parses and clamps it
    /// into mInputNumber, and UpdateText redraws the costs and locks for the new count.
    /// </summary>
    public void InputEndEdit()
    {
        InputField inputField = eInputField.GetComponent<InputField>();

        if (mInput == null)
        {
            mInput = eInputField.GetComponent<InputField>();
        }

        if (mInputNumberText == null)
        {
            mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
        }

        if (inputField.text != mInputNumberText.text)
        {
            mInputNumberText.text = mInput.text;
        }

        InputLimitText();

        UpdateText();
    }






    // ここから以下は選手情報を渡すときに使われるテキスト

    private void SetRareStar(int rare)
    {
        // Shows the rarity stars through the shared helper on eRareStar.
        GameCommonManager.SetRareStarImage(eRareStar, rare);
    }

    /// <summary>
    /// プレイヤー情報の編集
    /// </summary>
    /// <param name="playerData">Player data.</param>
    /// <param name="level">Level.</param>
    private void SetPlayerParam(OwnedFootballerData playerData, int level)
    {
        // Fills the footballer panel with position, rarity, specialty, flag, name with playing
        // year, the given level and total power; the limit label is cleared.
        GameCommonManager.SetPositionImage(ePosition, playerData.commonData.position_id);
        SetRareStar(playerData.commonData.rarity_id);
        GameCommonManager.SetRarityShortImage(eSpecialityIcon, playerData.commonData.other_pc_footballers_specialty_id);
        eName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), playerData.commonData.name, playerData.commonData.playing_year);
        GameCommonManager.SetNationalityImage(eFlag, playerData.commonData.nationality_id, true);
        eLv.text = TextDataManager.Change("MSG_COMMON_T_LEVEL") + string.Format(TextDataManager.Change("MSG_COMMON_T_LEVELNUM"), level);
        eLimit.text = string.Empty;
        eTotalNum.text = string.Format(TextDataManager.Change("MSG_TICKET_T_PLAYERPOWER"), playerData.GetTotal());
    }



    #region EXCEPTION

    /// <summary>
    /// テキストのテンプレート再編集
    /// </summary>
    private void UpdateText()
    {
        // Redraws from the stored entry and the current mInputNumber. It repeats the first-entry
        // reward lookup of SetParameterExchangeItem but leaves mInputNumberMax and mItemNum
        // unchanged.
        switch (buttonType)
        {
        case  ButtonType.ChangeClose:
            // Without exchange data, only the step-button locks and the exchange button count are
            // refreshed.
            if (m_exchangeTicketsData != null)
            {
                string message_item = string.Empty;
                message_item = m_exchangeTicketsData.description;
                for (int i = 0; i < m_exchangeTicketsData.exchange_item.Count; ++i)
                {
                    // 選手の場合
                    if(m_exchangeTicketsData.exchange_item[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
                    {
                        message_item = string.Empty;
    
                        OwnedFootballerData playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, m_exchangeTicketsData.exchange_item[i].target_value);
                        playerData.SetupMyTeam(1);
                        SetPlayerParam(playerData, 1);
                    }
                    // アイテムの場合
                    else if (m_exchangeTicketsData.exchange_item[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
                    {
                        int itemId = m_exchangeTicketsData.exchange_item[i].target_value;
                        ItemData itemDataBase = ItemDataManager.Get(itemId);

                        if (string.IsNullOrEmpty(message_item))
                        {
                            message_item = itemDataBase.description;
                        }
                    }
                    // max選手交換の場合
                    else if (m_exchangeTicketsData.exchange_item[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
                    {
                        if (MaxFootballerDataManager.Count == 0)
                        {
                            MaxFootballerDataManager.Instance.Load(-1);
                        }

                        MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get(m_exchangeTicketsData.exchange_item[i].target_value);
                        // 画像、文字列..etc
                        if (maxFootballerData != null)
                        {
                            OwnedFootballerData playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, maxFootballerData.pc_footballer_id);
                            playerData.SetupMaxFootballer(maxFootballerData);
                            SetPlayerParam(playerData, maxFootballerData.level);
                        }

                        message_item = string.Empty;
                    }

                    break;
                }

                // 報酬
                string consumption = string.Empty;
                long consumptionNum = 0;
                string possession = string.Empty;
                long possessionNum = 0;
                string afterUse = string.Empty;
                long afterUseNum = 0;
                string itemsText = string.Empty;
                long itemsNum = -1;

                int exchangeTicketNum = 0;  //現在所持チケット数

                // Tickets held are read again from the stack, so the after-use value follows any
                // change since the dialog opened.
                if (GameStateManager.mItemStack.mValue.ContainsKey(m_exchangeTicketsData.exchange_ticket_item_id))
                {
                    exchangeTicketNum = GameStateManager.mItemStack.mValue[m_exchangeTicketsData.exchange_ticket_item_id].cnt;
                }

                // 消費分
                consumption = TextDataManager.Change("MSG_TICKET_T_CHANGERATE");
                // Cost for the current count. For example, 10 per exchange times 3 gives 30; with
                // 25 held the after-value is -5, so Change is locked below.
                consumptionNum = (long)m_exchangeTicketsData.exchange_num * mInputNumber;
                possession = TextDataManager.Change("MSG_TICKET_T_TICKET_POSSESSION03");
                possessionNum = exchangeTicketNum;
                afterUse = TextDataManager.Change("MSG_TICKET_T_CHANGE_AFTER");
                afterUseNum = possessionNum - consumptionNum;   //チケットの変動分を含めて計算

                // 獲得物分
                itemsNum = mItemNum;

                // アイテム所持数は
                if (mItemNum >= 0)
                {
                    itemsText = TextDataManager.Change("MSG_SHOP_T_ITEMNUM");
                }
                else
                {
                    itemsText = string.Empty;
                }

                if (eLockButtonChange != null)
                {
                    // チケットの値がマイナスになっていたらロック
                    eLockButtonChange.mLocked = afterUseNum < 0 ? true : false;
                }

                SetMessage(message_item, consumption, consumptionNum, possession, possessionNum, afterUse, afterUseNum, itemsText, itemsNum);
            }
                break;
        case ButtonType.Close:
            break;
        }
        

        // The same lock rules as in SetParameterExchangeItem, re-applied after each change of the
        // count.
        if (mInputNumber <= 1)
        {
            if (mLockButtonLeft != null)
            {
                mLockButtonLeft.mLocked = true;
            }
        }
        else
        {
            if (mLockButtonLeft != null)
            {
                mLockButtonLeft.mLocked = false;
            }
        }

        if (mInputNumber >= mInputNumberMax)
        {
            if (mLockButtonRight != null)
            {
                mLockButtonRight.mLocked = true;
            }
        }
        else
        {
            if (mLockButtonRight != null)
            {
                mLockButtonRight.mLocked = false;
            }
        }

        // ticketの上限を超えているかどうかを判定するための
        if (e_ExchangeButtonItem != null)
        {
            // Kept in step with the count so the ticket button can check against the exchange
            // limit.
            e_ExchangeButtonItem.SetParamExchangeCount(mInputNumber + mNowExchangeCount);
        }
    }

    /// <summary>
    /// インプットフィールドの文字数限界設定
    /// </summary>
    public void InputLimitText()
    {
        // Parses the field into mInputNumber and clamps it to 1..mInputNumberMax, writing the
        // clamped value back to both the field and its label. For example, "1500" with a max of
        // 999 becomes 999, and "0" becomes 1.
        if (mInput == null)
        {
            mInput = eInputField.GetComponent<InputField>();
        }

        // A failed parse sets the field back to 1; the label is not changed on this path.
        if (!Int32.TryParse(mInput.text, out mInputNumber))
        {
            // 数値にならなかったらデフォルトで1を入れる
            mInputNumber = INIT_INPUT_NUM;
            mInput.text = mInputNumber.ToString();
        }

        if (mInputNumberText == null)
        {
            mInputNumberText = mInput.transform.Find("Text").gameObject.GetComponent<Text>();
        }

        if (mInputNumber > mInputNumberMax)
        {
            mInputNumber = mInputNumberMax;
            mInputNumberText.text = mInputNumber.ToString();
            mInput.text = mInputNumber.ToString();
        }

        // Checked after the max clamp, so a max of 0 or less still ends at 1.
        if (mInputNumber <= 0)
        {
            mInputNumber = INIT_INPUT_NUM;
            mInputNumberText.text = mInputNumber.ToString();
            mInput.text = mInputNumber.ToString();
        }
    }

    /// <summary>
    /// Refreshes the remaining-time display at most once per UPDATE_TIME seconds, using unscaled
    /// time so a paused time scale does not stall it.
    /// </summary>
    private void updateTimeLimit()
    {
        if (m_isTimeLimit)
        {
            m_updateTime -= Time.unscaledDeltaTime;
            if (m_updateTime > 0)
            {
                return;
            }
            // The timer is reset before the redraw, which sets the spacing between refreshes to
            // one second.
            m_updateTime = UPDATE_TIME;

            DateTime currentTime = GameStateManager.GetCurrentTime();

            // Remaining time is the stored end minus the current game time; it can become negative
            // once the end has passed.
            TimeSpan remainTimeSpan = m_endTime - currentTime;

            if (e_RemainTime != null)
            {
                // Detailed minute format, with the warning style tied to the one-hour threshold;
                // SetTimer then shows the span.
                e_RemainTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE,
                    RemainingTime.WarningType.HOUR_1);
                e_RemainTime.SetTimer(remainTimeSpan, true);
            }
        }
    }
    #endregion EXCEPTION
}
