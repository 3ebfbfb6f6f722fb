/*
 * Runs the ticket exchange screen as a small state machine driven from Update. Init records when
 * the screen was opened and requests the user's exchange-ticket records. The reply sets the state
 * to Init, and the next frames build two lists: the held-ticket toggles and the exchange buttons
 * for the selected ticket. A button click opens a quantity dialog, then a confirmation. The ticket
 * count is checked against the local item stack before the exchange request is sent. A successful
 * reply refreshes item stacks, footballers and teams, then shows a completion dialog whose OK
 * button rebuilds the screen through State.Init.
 */
using System.Collections.Generic;
using System.Linq;
using Network;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ExchangeTicketsDialog : ShopBase
{
    // パブリック変数
    public GameObject e_TicketItemPrefab;
    public Text e_InfoText;
    public ScrollRectEx e_ticketScrollRect;


    // プライベート変数
    ExchangeTicketsData m_exchangeTicketsData;
    /// <summary>
    /// Total number of tickets the chosen exchange costs, as read from the quantity dialog; the
    /// confirmation compares it against the held count.
    /// </summary>
    private int mTotalPurchase;
    /// <summary>
    /// Number of exchanges requested in the quantity dialog; it is sent to the server and shown in
    /// the confirmation and completion texts.
    /// </summary>
    private int mPurchaseNum;
    /// <summary>
    /// Ticket item id reported by the quantity dialog; it is used only to look up the ticket's
    /// display name for messages.
    /// </summary>
    private int m_ticketId;

    private string mSelectItemName = string.Empty;

    public List<UserExchangeTickets> m_UserExchangeTicketsList = new List<UserExchangeTickets>();
    public List<ExchangeResult> mExchangeResults = new List<ExchangeResult>();
    protected List<PossessionExchangeTicketsItem> m_PossessionTicketItemList = new List<PossessionExchangeTicketsItem>();

    /// <summary>
    /// The state only moves forward through Init, SizeSet, BackupEnable and ExchangeTicket, one
    /// step per Update. Network callbacks, dialog callbacks and toggle changes reset it to an
    /// earlier step.
    /// </summary>
    private State mState = State.None;

    /// <summary>
    /// Ticket item id whose exchanges are listed; -1 means nothing is selected yet, and
    /// updateExchangeButtonItemList does nothing while it is -1.
    /// </summary>
    private int m_selectExchangeItemId = -1;

    public ToggleGroup e_ToggleGroup;

    /// <summary>
    /// Init rebuilds both lists, SizeSet and BackupEnable finish the buttons, Network waits for the
    /// server, and ExchangeTicket is the idle state that accepts the back button.
    /// </summary>
    enum State
    {
        None = 0,
        Init,
        SizeSet,
        BackupEnable,
        Network,
        ExchangeTicket,
    }

    /// <summary>
    /// Values match the integer exchange_result in each ExchangeResult. Only 3, 4, 6 and 7 change
    /// the completion message in ItemPurchaseDialog.
    /// </summary>
    enum Exchange_Result
    {
        NONE = 0,               // 未設定.
        PLAYER_RESERVE = 1,     // プレイヤーの控え取得.
        PLAYER_STOCK_YARD = 2,  // プレイヤーの倉庫取得.
        PLAYER_OVER_USER_BOX = 3,
        PLAYER_USER_BOX = 4,    // プレイヤーの倉庫取得(アイテムを除き、直接取得).
        ITEM = 5,               // アイテム取得.
        ITEM_OVER_USER_BOX = 6, // アイテムの倉庫取得.
        OMAKE_USER_BOX = 7,     // おまけの倉庫取得.
        POINT_ADD = 8,           // ポイント追加
    }

    // 共通の初期化関数
    public override void Init()
    {
        base.Init();

        //チケット交換所を開いた時刻を記録したセーブデータを保存
        SaveDataManager.Data.m_ExchangeTicketLastOpenedUtcTime = GameStateManager.GetCurrentTime();
        // The open time is saved right away, so it is stored even if the screen returns early
        // below.
        SaveDataManager.Save();

        //チケット交換品の読み込みが無い時はロードする
        if (ExchangeTicketsDataManager.Count == 0)
        {
            // Data is loaded only when the manager holds no entries, so reopening the screen
            // reuses what is already loaded.
            ExchangeTicketsDataManager.Instance.Load();
        }

        Sound.Play(Sound.BGM.ID_000);

        // 所持連携解決情報から飛んできた場合はここで止める
        if (GameStateManager.mIsClubInformation == true)
        {
            // When arriving from the club information route, no ticket data is requested and
            // neither list is built.
            return;
        }

        // 非リスト関連初期化
        m_scrollInit = true;

        setGridLayoutGroup(true);

        CampaignInit();

        // データ取得
        new MessageGetUserExchangeTickets(CallbackMessage).Send();

        // Update only draws arrows in the Network state until CallbackMessage receives the reply
        // and switches to Init.
        mState = State.Network;

        if (eTitleText != null)
        {
            eTitleText.text = TextDataManager.Change("MSG_TICKET_T_TLTLE");
        }

        // Clears leftover toggle objects under the ticket scroll content before the new ones are
        // added.
        foreach (Transform child in e_ticketScrollRect.content.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void Update()
    {
        switch (mState)
        {
            case State.None:
                break;
            case State.Init:
                // アクセス開始
                DialogManager.GetInstance().AddNetworkAccess();

                // The toggles are rebuilt first because that step picks the default
                // m_selectExchangeItemId, which the exchange list then filters by.
                updateUserStackTicket();
                updateExchangeButtonItemList(m_selectExchangeItemId);

                // AddNetworkAccess above is balanced by SubNetworkAccess in BackupEnable, so this
                // state chain must run to the end for the access count to return to its old value.
                mState = State.SizeSet;

                arrowProc();
                break;
            case State.SizeSet:
                if (m_buttonItemList != null)
                {
                    foreach (ButtonItem currentItem in m_buttonItemList)
                    {
                        if (currentItem.IsIdle == true)
                        {
                            break;
                        }
                    }
                }

                // This step only moves on; the loop above does not change any item.
                mState = State.BackupEnable;

                arrowProc();

                break;
            case State.BackupEnable:
                //ボタンの無効状態復旧
                foreach (ButtonItem currentItem in m_buttonItemList)
                {
                    // Only active items are re-enabled, so items hidden by AllHideObject stay
                    // hidden.
                    if (currentItem.gameObject.activeSelf == true)
                    {
                        if (currentItem.eButtonItem != null)
                        {
                            currentItem.eButtonItem.SetActive(true);
                        }

                        if (currentItem.eParamBackUpper != null)
                        {
                            currentItem.eParamBackUpper.enabled = true;
                        }
                    }
                }

                mState = State.ExchangeTicket;

                arrowProc();

                // アクセス終了
                DialogManager.GetInstance().SubNetworkAccess();

                // After SubNetworkAccess the screen rests in ExchangeTicket until a callback or
                // toggle change moves it back.
                break;

            case State.Network:
                // While waiting for the server, the back button is not processed; only the arrows
                // update.
                arrowProc();

                break;

            case State.ExchangeTicket:
                arrowProc();
                // The back button closes the dialog only in this resting state, not while a list
                // is being rebuilt.
                BackButtonManager.Instance.BackButtonProc(gameObject, OnButtonClickClose);
                break;
        }
    }

    protected void CampaignInit()
    {
        // Clears the campaign telop; this screen adds no campaign entries of its own.
        eCampaignTelopScroll.AllClear();
    }

    // ショップボタン
    public void OnButtonClickShop()
    {
        Sound.PlayDecideSE();

        BellevoFlurryManager.FlurryLogEventShopSubMenu((int)ShopSceneTab.TabKind.SHOP);

        // アイテムショップに飛ぶ
        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ITEM_SHOP);
    }

    private void onSelectMenuToggle(int itemId)
    {
        // Reselecting the current toggle does nothing, which avoids a rebuild and an unpaired
        // AddNetworkAccess.
        if (m_selectExchangeItemId != itemId)
        {
            m_selectExchangeItemId = itemId;

            Sound.PlayDecideSE();

            updateExchangeButtonItemList(itemId);

            DialogManager.GetInstance().AddNetworkAccess();

            // Jumps straight to SizeSet without rebuilding the toggles. The AddNetworkAccess here
            // stands in for the one State.Init would make, and BackupEnable still pairs it with
            // SubNetworkAccess.
            mState = State.SizeSet;
        }
    }

    // ボタンを押した時
    // ButtonItem から行く
    public void OnButtonClick(ExchangeTicketsData data)
    {

        m_exchangeTicketsData = data;
        // The count stays 0 when the user has no record for this exchange id; if several records
        // match, the last one wins.
        int _exchangeCount = 0;
        foreach (var userData in m_UserExchangeTicketsList)
        {
            // 交換回数の設定
            if (userData.exchange_ticket_id == m_exchangeTicketsData.id)
            {
                _exchangeCount = userData.now_exchange_count;
            }
        }

        // The quantity dialog receives the current exchange count. Its callback reads the totals
        // back only when the result is 0; any other result cancels with no change.
        DialogManager.mInstance.CallExchangeTicketsDialog(ExchangeTicketsExchangeDialog.ButtonType.ChangeClose, m_exchangeTicketsData, _exchangeCount,

        // ダイアログから数字をもらう
        (Dialog dialog, int result) =>
        {
            if (result == 0)
            {
                ExchangeTicketsExchangeDialog exchangeDialog = (ExchangeTicketsExchangeDialog)dialog;
                mTotalPurchase = exchangeDialog.GetTotal();
                mPurchaseNum = exchangeDialog.GetInputValue();
                mSelectItemName = exchangeDialog.GetName();
                m_ticketId = exchangeDialog.GetTicketId();
                ItemPurchaseSelectDialog();
            }
        }

      );


    }

    // 交換選択ダイアログを教えている
    private void ItemPurchaseSelectDialog()
    {

        string ticketName = string.Empty;

        // If the ticket item has no ItemData, the name stays empty and the message is still
        // formatted.
        ItemData item_data = ItemDataManager.Get(m_ticketId);
        if (item_data != null)
        {
            ticketName = item_data.name;
        }
        string message = "MSG_TICKET_D_CONFIRMATION";
        message = TextDataManager.Change(message);

        // The confirmation arguments are the item name, the exchange count, the total ticket cost
        // and the ticket name, in that order.
        message = TextFormatter.Format(message, mSelectItemName, mPurchaseNum, mTotalPurchase, ticketName);

        DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.YesNoClose,
            (dialog, result) =>
            {
                // YESが押された場合
                if (result == 1)
                {

                    // 所持済みチケットの比較
                    bool ticket_check = true;
                    int current_ticket_count = 0;
                    // A ticket missing from the item stack counts as 0 held. For example, 3 held
                    // against a total of 5 shows the shortage dialog and sends nothing.
                    if (GameStateManager.mItemStack.mValue.ContainsKey(m_exchangeTicketsData.exchange_ticket_item_id))
                    {
                        current_ticket_count = GameStateManager.mItemStack.mValue[m_exchangeTicketsData.exchange_ticket_item_id].cnt;
                    }
                    // This check uses the exchange's own ticket item id, not m_ticketId, so the
                    // stack lookup and the displayed name can come from different ids.
                    if (current_ticket_count < mTotalPurchase)
                    {
                        ticket_check = false;
                    }

                    if (ticket_check == true)
                    {
                        // チケット交換を送信
                        new MessageExchangeTicketItem(CallbackMessage, m_exchangeTicketsData.id, mPurchaseNum).Send();
                    }
                    else
                    {
                        // 数が足りない文章
                        ItemLowTicketDialog(ticketName);
                    }
                }
            }, true);
    }

    // アイテム獲得ダイアログを教えている
    private void ItemPurchaseDialog()
    {

        // COMPLETION02 is the default. A single result of type 3, 4, 6 or 7 switches to COMPLETION
        // and no later result switches it back; for example, [ITEM, ITEM_OVER_USER_BOX] gives
        // COMPLETION.
        string message = "MSG_TICKET_D_COMPLETION02";
        if (mExchangeResults != null)
        {
            foreach (ExchangeResult item_data in mExchangeResults)
            {
                switch ((Exchange_Result)item_data.exchange_result)
                {
                    case (Exchange_Result.PLAYER_STOCK_YARD):
                    case (Exchange_Result.ITEM):
                    case (Exchange_Result.POINT_ADD):
                    default:
                        break;
                    case (Exchange_Result.PLAYER_OVER_USER_BOX):
                    case (Exchange_Result.PLAYER_USER_BOX):
                        message = "MSG_TICKET_D_COMPLETION";
                        break;
                    case (Exchange_Result.ITEM_OVER_USER_BOX):
                    case (Exchange_Result.OMAKE_USER_BOX):
                        message = "MSG_TICKET_D_COMPLETION";
                        break;
                }
            }
        }
        message = TextDataManager.Change(message);

        message = TextFormatter.Format(message, mSelectItemName, mPurchaseNum);

        // チケット交換の終わりに教えている
        DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.Ok,
            (dialog, result) =>
            {
                // Closing the completion dialog rebuilds both lists on the next Update, so the
                // exchange counts from the reply are shown.
                mState = State.Init;

                setGridLayoutGroup(true);
            }, true);
    }

    private void ItemLowTicketDialog(string ticket_name)
    {

        string message = string.Empty;

        message = "MSG_COMMON_D_SHORTAGE01";
        message = TextDataManager.Change(message);

        // The shortage text takes only the ticket name; the OK callback is empty, so the screen
        // state does not change.
        message = TextFormatter.Format(message, ticket_name);

        DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.Ok,
            (dialog, result) =>
            {
            }, true);
    }


    // 交換アイテムを更新する
    private void updateExchangeButtonItemList(int item_id)
    {
        // Nothing is hidden or built until a ticket item is selected.
        if (item_id == -1)
        {
            return;
        }
        // 一度全てのアイテムを隠す
        AllHideObject();

        // 順番を気にする場合はここから変えてくる
        List<ExchangeTicketsData> pullList = new List<ExchangeTicketsData>();
        foreach (UserExchangeTickets data in m_UserExchangeTicketsList)
        {
            // 交換チケットを絞る
            if (item_id != -1)
            {
                // Each user record is resolved to its master exchange entry, and only entries paid
                // with the selected ticket item are kept.
                ExchangeTicketsData exchange_tickets_data = DataBase.ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>.Get(data.exchange_ticket_id);
                if (item_id == exchange_tickets_data.exchange_ticket_item_id)
                {
                    pullList.Add(exchange_tickets_data);
                }
            }
            else
            {
                pullList.Add(DataBase.ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>.Get(data.exchange_ticket_id));
            }
        }

        // Ascending seq order, computed by subtraction, decides the button order.
        pullList.Sort((a, b) => a.seq - b.seq);

        foreach (ExchangeTicketsData exchangeTickets_data in pullList)
        {
            // レベルによる制限
            if (exchangeTickets_data.limit_level > 0)
            {
                // An entry with limit_level above 0 is skipped when the user's level exceeds it.
                // With limit 10, level 12 hides the entry and level 10 shows it; a limit of 0
                // shows it at any level.
                if (exchangeTickets_data.limit_level < GameStateManager.mUserData.mValue.level)
                {
                    continue;
                }
            }

            // Buttons come from the base class pool via AddObjectItem. Each one gets its data, is
            // forced enabled, and is wired back to OnButtonClick.
            ExchangeButtonItem item = (ExchangeButtonItem)AddObjectItem();
            if (item != null)
            {
                item.InitObjectActive();

                item.SetParamTicketData(exchangeTickets_data);

                item.eButtonItem.SetActive(true);
                item.eParamBackUpper.enabled = true;

                item.SetButtonClickCallBack((exchange_tickets_data) =>
                {
                    OnButtonClick(exchange_tickets_data);
                });

                // The current exchange count for this entry comes from the user records; entries
                // without a record keep whatever SetParamExchangeCount default the item has.
                foreach (var userData in m_UserExchangeTicketsList)
                {
                    if (userData.exchange_ticket_id == exchangeTickets_data.id)
                    {
                        item.SetParamExchangeCount(userData.now_exchange_count);
                    }
                }
            }

        }


        // The info text is shown only while m_buttonItemList is empty, and the scroll returns to
        // the left edge after each rebuild.
        e_InfoText.gameObject.SetActive(m_buttonItemList.Count == 0);
        eScrollRect.horizontalNormalizedPosition = 0f;

    }

    /// 保有チケットを更新する
    private void updateUserStackTicket()
    {
        // All existing toggles are destroyed and the list is cleared, so AddObjectTicktItem below
        // always instantiates new ones.
        if (m_PossessionTicketItemList.Count != 0)
        {
            foreach (PossessionExchangeTicketsItem _item in m_PossessionTicketItemList)
            {
                Destroy(_item.gameObject);
            }
        }

        m_PossessionTicketItemList.Clear();

        Dictionary<int, ExchangeTicketsMenuData> pullDic = new Dictionary<int, ExchangeTicketsMenuData>();
        // Exchange entries are grouped by the ticket item they cost. Only entries inside their
        // publication window and with existing ItemData are kept.
        foreach (ExchangeTicketsData data in DataBase.ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>.AllData)
        {
            // 公開時間
            TimeSpan tempTs = new TimeSpan();
            if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at, out tempTs) == true)
            {

                int itemId = data.exchange_ticket_item_id;

                ItemData _data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemId);
                // 存在しないアイテムは除外する

                if (_data == null)
                {
                    continue;
                }

                ExchangeTicketsMenuData v = null;
                if (pullDic.TryGetValue(itemId, out v) == false)
                {
                    pullDic[itemId] = v = new ExchangeTicketsMenuData(data);
                }

                // When several entries share a ticket item, an entry replaces the stored window
                // and held count only if its remaining time is longer. For example, entries with
                // 2h and 5h left end up storing the 5h window.
                if (v.RemainingTime < tempTs)
                {
                    v.StartAt = data.start_at;
                    v.EndAt = data.end_at;

                    v.RemainingTime = tempTs;
                    v.StackCnt = GameStateManager.HaveItemStack(itemId);
                }
            }
        }

        List<ExchangeTicketsMenuData> pullList = pullDic.Select(x => x.Value).ToList();
        // Toggles are ordered by Seq, with Id breaking ties.
        pullList.Sort((a, b) =>
        {
            if (a.Seq != b.Seq)
            {
                return a.Seq - b.Seq;
            }
            return a.Id - b.Id;
        });
        foreach (ExchangeTicketsMenuData currentData in pullList)
        {
            PossessionExchangeTicketsItem _item = AddObjectTicktItem();
            if (_item != null)
            {
                _item.SetParam(currentData, e_ToggleGroup, onSelectMenuToggle);
            }
        }

        // デフォルトのトグルを表示する感じ
        ExchangeTicketsMenuData menuData = pullList.FirstOrDefault();
        // The first toggle becomes the default only when nothing is selected; an earlier selection
        // is kept across rebuilds.
        if (m_selectExchangeItemId == -1 && menuData != null)
        {
            m_selectExchangeItemId = menuData.ExchangeTicketItemId;
        }

        // If the kept selection no longer has a toggle, none is selected here, while the exchange
        // list still filters by that id.
        PossessionExchangeTicketsItem exchangeTicket =
            m_PossessionTicketItemList.Where(x => x.m_ItemId == m_selectExchangeItemId).FirstOrDefault();
        if (m_selectExchangeItemId != -1 &&
            exchangeTicket != null)
        {
            exchangeTicket.SelectToggle();
        }
    }

    private PossessionExchangeTicketsItem AddObjectTicktItem()
    {
        PossessionExchangeTicketsItem currentItem = null;
        // An inactive item is reused when one exists; otherwise the prefab is instantiated and
        // added to the pool.
        foreach (PossessionExchangeTicketsItem item in m_PossessionTicketItemList)
        {
            if (item.gameObject.activeSelf == false)
            {
                currentItem = item;
                currentItem.gameObject.SetActive(true);
                break;
            }
        }

        if (currentItem == null)
        {
            GameObject itemObject = Instantiate(e_TicketItemPrefab);
            currentItem = itemObject.GetComponent<PossessionExchangeTicketsItem>();
            m_PossessionTicketItemList.Add(currentItem);
            currentItem.gameObject.SetActive(true);
        }

        // アイテム追加
        currentItem.gameObject.transform.SetParent(e_ticketScrollRect.content.transform, false);

        // The item is parented with worldPositionStays false, so it keeps the prefab's local
        // layout inside the scroll content.
        return currentItem;
    }


    /// メッセージ
    private bool CallbackMessage(MessageBase message)
    {
        // Returns true only for a received reply or a handled error status; other failures of the
        // exchange message return false.
        bool result = false;

        switch (message.GetMessageID())
        {
            case MessageID.MESSAGE_ID_GET_USER_EXCHANGE_TICKETS:
                {
                    // ユーザ交換チケット情報取得
                    MessageGetUserExchangeTickets msg = (MessageGetUserExchangeTickets)message;

                    // Nothing changes on a failed fetch, so the screen stays in the Network state.
                    if (msg.IsReceived == true)
                    {
                        // ユーザが所有している交換チケットリストを取得
                        m_UserExchangeTicketsList = msg.mUserExchangeTickets;

                        // ユーザのアイテムリストを取得
                        List<ItemStack> _userItemStackList = new List<ItemStack>();
                        foreach (UserItemStack us in msg.mUserItemStacks)
                        {
                            ItemStack itemStack = new ItemStack(us.item_id, us.category, us.cnt);
                            _userItemStackList.Add(itemStack);
                        }

                        // Item stacks are keyed by item_id, and ToDictionary throws if the reply
                        // repeats an item_id.
                        Dictionary<int, ItemStack> _itemStack =
                                _userItemStackList.ToDictionary(
                                    data => data.item_id,
                                    data => data
                                );
                        GameStateManager.mItemStack.UpdateData(_itemStack);

                        // Setting Init lets the next Update build the lists from the data just
                        // stored.
                        mState = State.Init;

                        setGridLayoutGroup(true);

                        result = true;
                    }
                }
                break;
            case MessageID.MESSAGE_ID_EXCHANGE_TICKET:
                {
                    // チケット交換結果
                    MessageExchangeTicketItem msg = (MessageExchangeTicketItem)message;

                    if (msg.IsReceived == true)
                    {
                        // ユーザが所有している交換チケットリストを取得
                        m_UserExchangeTicketsList = msg.mUserExchangeTickets;
                        // チケット交換結果取得
                        mExchangeResults = msg.mExchangeResults;

                        // Received footballers are merged into the owned data. Then every owned
                        // footballer, not only the new ones, is passed to AddPlayerReserves.
                        if (msg.mUserFootballers != null)
                        {
                            var list = msg.mUserFootballers;
                            var up_list = list;
                            var dic = up_list.ToDictionary(data => data.id, data => data);
                            GameStateManager.mOwnedFootballerData.UpdateData(dic);

                            TeamManager.mInstance.AddPlayerReserves(GameStateManager.mOwnedFootballerData.mValue.Values.ToList());
                        }

                        // ユーザのチームリストも渡してくるので、更新する
                        GameStateManager.UpdateTeamData(msg.mUserTeams);


                        // ユーザのアイテムリストを取得
                        List<ItemStack> _userItemStackList = new List<ItemStack>();
                        foreach (UserItemStack us in msg.mUserItemStacks)
                        {
                            ItemStack itemStack = new ItemStack(us.item_id, us.category, us.cnt);
                            _userItemStackList.Add(itemStack);
                        }

                        Dictionary<int, ItemStack> _itemStack =
                                _userItemStackList.ToDictionary(
                                    data => data.item_id,
                                    data => data
                                );
                        GameStateManager.mItemStack.UpdateData(_itemStack);

                        // ダイアログを表示

                        updateUserStackTicket();

                        // The toggles are refreshed before the completion dialog so the held
                        // counts reflect the new item stacks; the exchange list is rebuilt only
                        // after the dialog's OK.
                        ItemPurchaseDialog();

                        result = true;
                    }
                    else
                    // アイテムが上限に達している場合
                    if (msg.status == StatusCode.LIMIT_ITEM_STACK)
                    {
                        // Item stack limit: an error dialog is shown and its OK rebuilds the
                        // screen through State.Init.
                        string text = string.Empty;
                        text = TextDataManager.Change("MSG_TICKET_D_ITEMOVER");
                        DialogManager.mInstance.CallAppliDialogError(text, BaseDialog.ButtonType.Ok,
                        (dialog, result2) =>
                        {
                            mState = State.Init;
                            setGridLayoutGroup(true);
                        }, msg.status, true);

                        result = true;
                    }
                    else
                    // チケット数が足りない場合
                    if (msg.status == StatusCode.NOT_ENOUGH_TICKET)
                    {
                        // Shortage reported by the server: the name comes from m_ticketId, and the
                        // error is shown with SUCCESS as its status code. The state does not
                        // change.
                        ItemData item_data = ItemDataManager.Get(m_ticketId);
                        DialogManager.mInstance.CallAppliDialogError(TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_SHORTAGE01"), item_data.name), BaseDialog.ButtonType.Ok,
                            (dialog, result2) =>
                            {
                            }, StatusCode.SUCCESS, true);
                        result = true;
                    }

                }
                break;
        }

        return result;
    }

    // シーン遷移時に破棄
    void OnDestroy()
    {
        // Reset is called only when a manager instance already exists.
        if (ExchangeTicketsDataManager.IsExistInstance)
        {
            ExchangeTicketsDataManager.Instance.Reset();
        }
    }
}
