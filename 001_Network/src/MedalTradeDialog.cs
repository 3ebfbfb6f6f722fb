/*
 * Runs the medal exchange shop. Init records the open time, sets texts and asks the server for the
 * user's exchange state; the callback stores it and sets mState to Init, and Update then steps
 * Init, SizeSet, BackupEnable and Medal, building one button per eligible entry, laying out the
 * grid and showing the buttons. Pressing an entry opens a quantity dialog and a confirmation; with
 * enough medals an exchange request is sent, and its callback refreshes footballers, teams and
 * item stacks and shows a result dialog whose OK returns mState to Init to rebuild the list.
 * mState and the exchange lists are shared between network callbacks and Update.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// メダル交換ダイアログ.
/// </summary>
public class MedalTradeDialog : ShopBase
{
    public GameObject eButtonItem;              //!< アイテムボタンアイテム.
    public GameObject eCanvasExchangePlayer;    //!< プレイヤー交換キャンバス.
    public GameObject eCanvasExchangeItem;      //!< アイテム交換キャンバス.

    public Text eTextPossessionMedal;		//!< 所持メダルテキスト.
    public Text eTextMedalNumber;			//!< メダル交換枚数テキスト.
    public Text eTextPlayerRelease;			//!< プレイヤー売却テキスト.
    public Text e_InfoText;					//!< 情報テキスト.

    /// <summary>
    /// Update steps through Init, SizeSet and BackupEnable one per frame, waits in Network for the
    /// server and idles in Medal.
    /// </summary>
    enum State : int
    {
        None = 0,

        Init,
        SizeSet,
        BackupEnable,

        Network,
        Medal,
    }
    State mState = State.None;

    /// <summary>
    /// 交換結果種別.
    /// </summary>
    private enum Exchange_Result : int
    {
        NONE = 0,
        PLAYER_RESERVE = 1,				//!< プレイヤー獲得
        PLAYER_STOCK_YARD = 2,      	//!< ストック置き場に送る
        PLAYER_OVER_USER_BOX = 3,		//!< プレイヤー超過分
        PLAYER_USER_BOX = 4,			//!< ユーザーBOXに送る
        ITEM = 5,						//!< アイテム獲得
        ITEM_OVER_USER_BOX = 6,			//!< 所持上限で破棄


        OMAKE_USER_BOX = 7, 			//!< ユーザーBOXに送る
        POINT_ADD = 8,
    }

    //843から追加キャンペーンテロップ用
    static readonly string[] mCampaignTbl = new string[0];

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // The open time is saved before the club-information early return, so it is recorded in
        // that mode too.
        SaveDataManager.Data.m_MedalTradeLastOpenedUtcTime = GameStateManager.GetCurrentTime();
        SaveDataManager.Save();

        Sound.Play(Sound.BGM.ID_000, true);

        // 通常ではなかったら即抜ける.
        if (GameStateManager.mIsClubInformation == true) { return; }

        // The item template and both exchange canvases start hidden.
        if (eButtonItem != null)			{ eButtonItem.SetActive(false); }
        if (eCanvasExchangePlayer != null)	{ eCanvasExchangePlayer.SetActive(false); }
        if (eCanvasExchangeItem != null)	{ eCanvasExchangeItem.SetActive(false); }
        
        m_scrollInit = true;
        setGridLayoutGroup(true);

        //843から追加キャンペーンテロップ用
        CampaignInit();

        // ショップ最新情報取得.
        new Network.MessageGetUserExchanges(CallbackMessage).Send();

        //ネットワーク取得中に変更.
        mState = State.Network;

        if (eTextPossessionMedal != null)
        {
            string key = "MSG_MEDAL_T_MEDAL_POSSESSION";
            key = TextDataManager.Change(key);
            eTextPossessionMedal.text = key;
        }

        if (eTextMedalNumber != null)
        {
            // The user's medal count is inserted into the formatted possession text.
            eTextMedalNumber.text = TextFormatter.Format(TextDataManager.Change("MSG_MEDAL_T_MEDAL_POSSESSION02"), new object[] {GameStateManager.mUserData.mValue.medal.ToString()});
        }
        if (eTextPlayerRelease != null)
        {
            string key = "MSG_MEDAL_B_RELEASE";
            key = TextDataManager.Change(key);
            eTextPlayerRelease.text = key;
        }
        if (eTitleText != null)
        {
            eTitleText.text = TextDataManager.Change("MSG_MEDAL_T_TLTLE");
        }

        // 交換メダルが無い場合はメッセージを表示する.
        if (e_InfoText != null)
        {
            // SetParam later shows or hides this text depending on whether any exchange entry was
            // found.
            e_InfoText.text = TextDataManager.Change("MSG_SHOP_T_SOLDOUT");
        }
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    public void Update()
    {
        switch (mState)
        {
            case State.None:            {                   } break;
            
            case State.Init:
            {
                // Paired with SubNetworkAccess in BackupEnable, two frames later, once the list is
                // built and shown.
                DialogManager.GetInstance().AddNetworkAccess();

                SetParam();
                mState = State.SizeSet;

                arrowProc();
            }break;

            case State.SizeSet:
            {
                // Runs one frame after SetParam added the buttons: the grid layout is switched off
                // and on, then sizeSet runs.
                setGridLayoutGroup(false);
                setGridLayoutGroup(true);
                sizeSet();

                mState = State.BackupEnable;
            } break;

            case State.BackupEnable:
            {
                foreach (ButtonItem buttonItem in m_buttonItemList)
                {
                    // Only buttons left active by SetParam get their inner object shown and
                    // eParamBackUpper enabled.
                    if (buttonItem.gameObject.activeSelf == true)
                    {
                        if (buttonItem.eButtonItem != null)
                        {
                            buttonItem.eButtonItem.SetActive(true);
                        }

                        if (buttonItem.eParamBackUpper != null)
                        {
                            buttonItem.eParamBackUpper.enabled = true;
                        }
                    }
                }

                // 終了.
                mState = State.Medal;

                arrowProc();

                DialogManager.GetInstance().SubNetworkAccess();
            } break;

            case State.Network:
            {
                arrowProc();

            } break;

            case State.Medal:
            {
                // In the idle state the grid layout stays off each frame while arrows, panel alpha
                // and the back button are handled; back closes through OnButtonClickClose.
                setGridLayoutGroup(false);

                arrowProc();
                panelAlphaProc();

                BackButtonManager.Instance.BackButtonProc(gameObject, OnButtonClickClose);
            } break;            
        }
    }

    //843から追加キャンペーンテロップ用
    protected void CampaignInit()
    {
        // The telop is cleared, given the type list and the campaign text, then started from index
        // 0.
        eCampaignTelopScroll.AllClear();
        eCampaignTelopScroll.AddType(mCampaignTbl);
        eCampaignTelopScroll.AddString(TextDataManager.Change("MSG_MEDAL_T_CAMPAIGN"));
        eCampaignTelopScroll.startTelop(0);
    }

    /// <summary>
    /// プレイヤー売却押下.
    /// </summary>
    public void OnButtonClickPlayerRelease()
    {
        // 決定SE再生
        Sound.PlayDecideSE();

        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.PLAYER_SELL_LIST, true);
    }

    /// <summary>
    /// アクセサリーボタンを押された処理、詳細を表示.
    /// </summary>
    public void OnButtonClick(ExchangeMedalData data)
    {
        mExchangeMedalData = data;

		// 交換可能アイテムの所持数を計算.
		int num = 0;
		// Finds how many times this entry has been exchanged; 0 if the server list has no row for
		// it, and the last matching row wins if several do.
		foreach(UserExchangeMedal item in mUserExchangeMedals)
		{
			if(item.exchange_medal_id == mExchangeMedalData.id) {
				num = item.now_exchange_count;
			}
		}

        DialogManager.mInstance.CallExchangeMedalDialog(ExchangeDialog.ButtonType.ChangeClose, mExchangeMedalData, num, (Dialog dialog, int result) => {
            // YESならば確認。
            if (result == (int)ExchangeDialog.Result.Change)
            {
				ExchangeDialog dlg = (ExchangeDialog)dialog;
				// The dialog's total cost, quantity and item name are kept for the confirmation
				// and the completion message.
				mTotalPurchase = dlg.GetTotal();
				mPurchaseNum = dlg.GetInputValue();
                mSelectItemName = dlg.GetName();

                ItemPurchaseSelectDialog();
            } 
        });
    }

    private string mSelectItemName = string.Empty;
    private int mTotalPurchase;
    private int mPurchaseNum;

    private void ItemPurchaseSelectDialog()
    {
		// 確認文章
        string msg = "MSG_MEDAL_D_CONFIRMATION";
        msg = TextDataManager.Change(msg);
		// The confirmation text receives the item name, quantity and total medal cost, in that
		// order.
		msg = TextFormatter.Format(msg, new object[] { mSelectItemName, mPurchaseNum, mTotalPurchase });
        DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.YesNoClose,(Dialog dialog, int result) => {
            // YESならば、交換。
            if(result == (int)BaseDialog.Result.Yes)
            {
				// メダル足りているかチェック.
				bool purchase = true;
				// Checked locally before any request: with 50 medals and a total of 60 no request
				// is sent and the shortage dialog opens.
				if (GameStateManager.mUserData.mValue.medal < mTotalPurchase) {
					purchase = false;
				}

				if (purchase == true) {
					// 交換する.
					new Network.MessageExchangeMedalItem(CallbackMessage,mExchangeMedalData.id, mPurchaseNum).Send();
					return;
				}

				// メダルが足りなかった場合の処理.
				ItemLowMedalDialog();
            } 
        });
    }

    private void ItemPurchaseDialog()
    {
        string msg = "MSG_MEDAL_D_COMPLETION02";
        // Starts from the COMPLETION02 text; any result of code 3, 4, 6 or 7 switches to the
        // COMPLETION text, and later results never switch it back.
        if (mExchangeResults != null)
        {
            foreach(ExchangeResult data in mExchangeResults)
            {
                switch ((Exchange_Result)data.exchange_result)
                {
                    case Exchange_Result.PLAYER_RESERVE: break;
                    case Exchange_Result.PLAYER_STOCK_YARD: break;
                    case Exchange_Result.PLAYER_OVER_USER_BOX: msg = "MSG_MEDAL_D_COMPLETION"; break;
                    case Exchange_Result.PLAYER_USER_BOX: msg = "MSG_MEDAL_D_COMPLETION"; break;
                    case Exchange_Result.ITEM: break;
                    case Exchange_Result.ITEM_OVER_USER_BOX: msg = "MSG_MEDAL_D_COMPLETION"; break;
                    case Exchange_Result.OMAKE_USER_BOX: msg = "MSG_MEDAL_D_COMPLETION"; break;
                    case Exchange_Result.POINT_ADD: break;
                }
            }
        }
		msg = TextDataManager.Change(msg);
		// Only the name and quantity are inserted here, not the total.
		msg = TextFormatter.Format(msg, new object[] { mSelectItemName, mPurchaseNum});
        DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, (Dialog dialog, int result) => {
			// OK restarts the state machine so SetParam rebuilds the list from the refreshed
			// exchange counts; the medal label is set to the plain number, not the formatted text
			// used in Init.
			mState = State.Init;
            // 再表示
            setGridLayoutGroup(true);
            if (eTextMedalNumber != null)
            {
                eTextMedalNumber.text = GameStateManager.mUserData.mValue.medal.ToString();
            }
        });
    }

    private void ItemLowMedalDialog()
    {
        string msg = string.Empty;

        msg = "MSG_COMMON_D_SHORTAGE01";
        msg = TextDataManager.Change(msg);
        // The localized medal label fills the shortage message; the dialog has no callback.
        msg = TextFormatter.Format(msg, new object[] { TextDataManager.Change("MSG_CLUBINFO_T_MEDAL") });

        DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null);
    }

    /// <summary>
    /// パラメータをセットする.
    /// </summary>
    private void SetParam()
    {
        //Check Manager.
        if (DataBase.ManagerBase<ExchangeMedalDataManager, ExchangeMedalData>.Count == 0)
        {
            DataBase.ManagerBase<ExchangeMedalDataManager, ExchangeMedalData>.Instance.Load();
        }
        AllHideObject();

        List<ExchangeMedalData> exchange_list = new List<ExchangeMedalData>();
        foreach (UserExchangeMedal item in mUserExchangeMedals)
        {
            ExchangeMedalData item_data = DataBase.ManagerBase<ExchangeMedalDataManager, ExchangeMedalData>.Get(item.exchange_medal_id);
            // Server rows whose id has no master entry are left out.
            if (item_data == null) { continue; }
            exchange_list.Add(item_data);
        }

        // Ascending by seq, so lower seq values appear first.
        exchange_list.Sort(delegate (ExchangeMedalData a, ExchangeMedalData b) { return a.seq - b.seq; });

        foreach (ExchangeMedalData data in exchange_list)
        {
            if(IsSkipItem(data))
            {
                continue;
            }

            // 種類別レベル制情報.
            if (data.limit_level > 0 && data.limit_level < GameStateManager.mUserData.mValue.level)
            {
                continue;
            }

            ButtonItem obj = AddObjectItem();

            // AddObjectItem may return null, in which case the entry gets no button.
            if (obj != null)
            {
                obj.SetMedalScene(this);
                obj.SetParamMedal(data);

                // 数字を変更する.
                foreach (UserExchangeMedal item in mUserExchangeMedals)
                {
                    if(item.exchange_medal_id == data.id)
                    {
                        // Copies the server's current exchange count for this entry onto its
                        // button.
                        obj.SetParamMedalExchangeCount(item.now_exchange_count);
                    }
                }
            }
        }

        if (e_InfoText != null)
        {
            // exchange_list holds every entry found in master data, counted before the skip and
            // level filters.
            if (exchange_list.Count == 0)
            {
                e_InfoText.gameObject.SetActive(true);
            }
            else
            {
                e_InfoText.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// アイテムの表示スキップチェック.
    /// </summary>
    /// <returns></returns>
    private bool IsSkipItem(ExchangeMedalData data)
    {
        bool isSkip = false;

        // Only while rematches are disabled are entries holding a revenge-ticket item hidden; any one such
        // item hides the whole entry.
        if (GameStateManager.DisableRematch)
        {
            foreach (ExchangeItem item in data.exchange_item)
            {
                // Only targets of the item type are looked up in item data.
                if (item.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
                {
                    ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item.target_value);
                    if (itemData != null && (int)itemData.category == GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_REVENGE_TICKET").intValue)
                    {
                        isSkip = true;
                        break;
                    }
                }
            }
        }

        return isSkip;
    }

    #region MedalTrade

    /// <summary>
    /// Replaced by every successful list or exchange reply; SetParam and OnButtonClick read it.
    /// </summary>
    public List<UserExchangeMedal> mUserExchangeMedals;
    /// <summary>
    /// Results of the latest exchange, read by ItemPurchaseDialog.
    /// </summary>
    public List<ExchangeResult> mExchangeResults;
    /// <summary>
    /// Entry picked in OnButtonClick; its id is sent with the exchange request.
    /// </summary>
    private ExchangeMedalData mExchangeMedalData;

    /// <summary>
    /// コールバック関数.
    /// </summary>
    private bool CallbackMessage(Network.MessageBase message)
    {
        // Returns true when the message was handled, on success or on the item-stack-limit error;
        // any other failure returns false.
        bool result = false;
        switch (message.id)
        {
            case Network.MessageID.GET_USER_EXCHANGE_MEDALS:
                Network.MessageGetUserExchanges get_user_exchange = (Network.MessageGetUserExchanges)message;
                if (get_user_exchange.IsSuccess())
                {
                    mUserExchangeMedals = get_user_exchange.mUserExchangeMedals;

                    List<ItemStack> item_stack_list = new List<ItemStack>();
                    foreach (UserItemStack stack in get_user_exchange.mUserItemStacks)
                    {
                        ItemStack data = new ItemStack(stack.item_id,stack.category, stack.cnt);
                        item_stack_list.Add(data);
                    }

                    // Item stacks are keyed by item_id; ToDictionary throws if the server sends
                    // the same item_id twice.
                    var item_stack = item_stack_list.ToDictionary((ItemStack data) => data.item_id, data => data);
                    GameStateManager.mItemStack.UpdateData(item_stack);

                    // The list is built on the next Update, in the Init state.
                    mState = State.Init;

                    //再表示
                    setGridLayoutGroup(true);
                    result = true;
                }
                break;

            case Network.MessageID.EXCHANGE_MEDAL_ITEM:
                Network.MessageExchangeMedalItem medal_exchange = (Network.MessageExchangeMedalItem)message;
                if (medal_exchange.IsSuccess())
                {
                    mUserExchangeMedals = medal_exchange.mUserExchangeMedals;
					mExchangeResults = medal_exchange.mExchangeResults;
                    // Footballers are present only when the exchange granted some; they are
                    // merged, then the whole owned list is passed to the team's reserves.
                    if (medal_exchange.mUserFootballers != null)
                    {
                        // 選手の取得
                        List<OwnedFootballerData> user_fbs = medal_exchange.mUserFootballers;
                        Dictionary<long, OwnedFootballerData> user_footballers = user_fbs.ToDictionary((OwnedFootballerData data) => data.id, data => data);
                        GameStateManager.mOwnedFootballerData.UpdateData(user_footballers);

                        TeamManager.mInstance.AddPlayerReserves(GameStateManager.mOwnedFootballerData.mValue.Values.ToList<OwnedFootballerData>());
                    }

                    GameStateManager.UpdateTeamData(medal_exchange.mUserTeams);

                    List<ItemStack> item_stack_list = new List<ItemStack>();
                    foreach (UserItemStack stack in medal_exchange.mUserItemStacks)
                    {
                        ItemStack data = new ItemStack(stack.item_id, stack.category, stack.cnt);
                        item_stack_list.Add(data);
                    }

                    var item_stack = item_stack_list.ToDictionary((ItemStack data) => data.item_id, data => data);
                    GameStateManager.mItemStack.UpdateData(item_stack);

                    // The result dialog opens only after footballers, teams and item stacks are
                    // updated.
                    ItemPurchaseDialog();
                    result = true;
                }
                else if (medal_exchange.error_code == Network.StatusCode.LIMIT_ITEM_STACK)
				{
					string msg = string.Empty;

					// 所持限界数
					msg = TextDataManager.Change("MSG_MEDAL_D_ITEMOVER");

					DialogManager.mInstance.CallAppliDialogError(msg, BaseDialog.ButtonType.Ok, (Dialog dialog, int result2) =>
                    {
						mState = State.Init;
						// 再表示
						setGridLayoutGroup(true);
						if (eTextMedalNumber != null)
						{
							eTextMedalNumber.text = GameStateManager.mUserData.mValue.medal.ToString();
						}

					}, medal_exchange.error_code );

					result = true;
				}
                break;
        }
        return result;
    }

    #endregion
}
