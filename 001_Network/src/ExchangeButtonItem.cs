/*
 * Drives one exchange-ticket entry in a list, reusing ButtonItem's widgets. SetParamTicketData
 * stores the ticket, hides images by the first exchange item's kind and sets state Init. Update
 * then waits until RenderPlayer has no pending requests and calls InitObjectActive and Init. Init
 * fills the picture, name, time limit, required count, remaining count, period, level condition
 * and cost icon. SetParamExchangeCount stores the remaining count that Init reads to decide
 * locking. OnButtonClick shows an error dialog when locked and otherwise passes the ticket to the
 * registered callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Item/ExchangeButtonItem")]
public class ExchangeButtonItem : ButtonItem
{
    public RawImage e_costIcon;
    
    /// <summary>
    /// Set by SetButtonClickCallBack; while null, a click only plays the sound.
    /// </summary>
    private System.Action<ExchangeTicketsData> m_buttonClickCallback;

    private ExchangeTicketsData m_exchangeTicketsData;
    /// <summary>
    /// Remaining exchanges (limit minus used), written by SetParamExchangeCount; it stays 0 until
    /// that call, which Init treats as nothing left.
    /// </summary>
    private int m_exchangeCount;


    #region MonoBehaviour functions...

    void Update()
    {
        switch (mState)
        {
            case State.None:

                break;

            case State.Init:

                // Init is deferred while RenderPlayer exists with outstanding requests; the switch
                // re-checks each frame until it can run, then parks in None.
                if (!RenderPlayer.IsExistInstance || RenderPlayer.GetInstance().RequestCount == 0)
                {
                    InitObjectActive();
                    Init();
                    mState = State.None;
                }

                break;
        }
    }
    #endregion

    /// <summary>
    /// Needs non-null ticket data: several steps after the first null check read its fields without
    /// one.
    /// </summary>
    private void Init()
    {

        //　チケットデータが存在する
        if (m_exchangeTicketsData != null)
        {
            //　プレイヤー画像を設定する
            foreach (ExchangeItem data in m_exchangeTicketsData.exchange_item)
            {
                //　プレイヤーデータの場合
                if (data.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
                {
                    StartCoroutine(CreateAvatarImage(data.target_value, false));
                }
                //　アイテムデータの場合
                else if (data.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue) {
                    Texture texture = m_exchangeTicketsData.LoadIcon();
                    if (texture != null && eRawImageItem != null) {
                        if (eRawImageItem.texture != null) {
                            // Releases the previously assigned texture through
                            // Resources.UnloadAsset before the new icon replaces it.
                            Resources.UnloadAsset(eRawImageItem.texture);
                        }
                        eRawImageItem.texture = texture;
                        eRawImageItem.gameObject.SetActive(true);
                    }
                    else if (GameCommonManager.SetItemImage(eRawImageItem.gameObject, data.target_value, true)) {
                        eRawImageItem.gameObject.SetActive(true);
                    }

                    if ( eDummyImagePlayer != null ) {
                        eDummyImagePlayer.gameObject.SetActive(false);
                    }
                }
                //　MAXプレイヤー
                else if (data.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
                {
                    if (MaxFootballerDataManager.Count == 0)
                    {
                        // Loads the max-footballer table on demand when it is empty, then renders
                        // the avatar of the footballer its entry points to.
                        MaxFootballerDataManager.Instance.Load();
                    }

                    MaxFootballerData maxData = MaxFootballerDataManager.Get(data.target_value);
                    if (maxData != null)
                    {
                        StartCoroutine(CreateAvatarImage(maxData.pc_footballer_id, false));
                    }
                }
                // Only the first exchange item decides the picture; an empty list leaves every
                // image as it was.
                break;
            }

            //　アイテム名
            if (eTextItemName != null)
            {
                string itemName = m_exchangeTicketsData.name;
                if (itemName != null)
                {
                    eTextItemName.text = StringTable.Format(TextDataManager.Change("MSG_TICKET_T_PRIZE_ITEMNAME"), itemName);
                    eTextItemName.gameObject.SetActive(true);
                }
            }

            TimeSpan timeSpan = new TimeSpan();
            // The limit badge shows only when IsWithinTheTime succeeds and the TimeSpan it outputs
            // also passes IsInLimitTime.
            if (GameStateManager.IsWithinTheTime(m_exchangeTicketsData.time_zone_type, m_exchangeTicketsData.start_at, m_exchangeTicketsData.end_at, out timeSpan)
                && GameStateManager.IsInLimitTime(timeSpan))
            {
                if (e_BaseLimitSet != null)
                {
                    e_BaseLimitSet.SetActive(true);
                    if (e_TextLimit != null)
                    {
                        e_TextLimit.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1);
                        e_TextLimit.SetTime(m_exchangeTicketsData.time_zone_type, m_exchangeTicketsData.end_at, true);
                    }
                }
            }
        }
        
        //　プレイヤー数非表示
        if (eTextItemNumber != null)
        {
            // Hides every ButtonItem widget this entry does not use; eTextItemNumber is hidden
            // here too and shown again below with the required count when ticket data exists.
            eTextItemNumber.gameObject.SetActive(false);
        }

        //　支給数非表示
        if (eTextItemNumberBellevo != null)
        {
            eTextItemNumberBellevo.gameObject.SetActive(false);
        }

        //　BFコイン増加非表示
        if (eImageBfbCoinUp != null)
        {
            eImageBfbCoinUp.gameObject.SetActive(false);
        }

        //　BFコイン非表示
        if (eImageBfbCoin != null)
        {
            eImageBfbCoin.gameObject.SetActive(false);
        }

        //　DCoin非表示
        if (eImageClubMoney != null)
        {
            eImageClubMoney.gameObject.SetActive(false);
        }

        //　SALE非表示
        if (eImageSale != null)
        {
            eImageSale.gameObject.SetActive(false);
        }

        //　RoundBonus非表示
        if (eImageBonus != null)
        {
            eImageBonus.gameObject.SetActive(false);
        }

        if (eRawImagePlayer != null) {
            eRawImagePlayer.gameObject.SetActive(false);
        }

        if (eRawImageItemDrink != null)
        {
            eRawImageItemDrink.gameObject.SetActive(false);
        }

        //　必要交換数設定
        Text text = null;
        int value = 0;
        if (m_exchangeTicketsData != null)
        {
            value = m_exchangeTicketsData.exchange_num;
            text = eTextItemNumber;
        }

        if (text != null)
        {
            text.gameObject.SetActive(true);
            // Example: exchange_num 5 passes "5" into the exchange-rate message.
            text.text = StringTable.Format(TextDataManager.Change("MSG_MEDAL_T_EXCHANGERATE01"), value.ToString());
        }

        //　残数UIの表示
        if ( e_BaseRemaining != null ) {
            //　DBに交換数の登録がある場合は残数UIを表示する
            if (m_exchangeCount > 0) {
                e_BaseRemaining.SetActive(true);
            } else if (m_exchangeTicketsData.limit_number > 0) {
                e_BaseRemaining.SetActive(true);
                if (e_LockImage != null) {
                    e_LockImage.mLocked = true;
                }
            }
        }

        //　期間UIの表示
        if (e_BasePeriod != null && m_exchangeTicketsData.exchange_type > 0)
        {
            // e_TextPeriod is used without a check, so it must be assigned whenever e_BasePeriod
            // is.
            e_BasePeriod.SetActive(true);
            e_TextPeriod.text = m_exchangeTicketsData.PeriodMessageId();
        }

        //　制限条件を強調
        if (e_SpConditions != null && m_exchangeTicketsData.limit_level > 0)
        {
            e_SpConditions.gameObject.SetActive(true);

            //　制限条件表示
            if (e_TextConditions != null)
            {
                e_TextConditions.text = StringTable.Format(TextDataManager.Change("MSG_SHOP_T_ITEMINFO_LIMITED_LV"), m_exchangeTicketsData.limit_level);
            }
        }

        // The cost icon comes from the item that serves as the exchange ticket; an unknown id
        // leaves the icon unchanged.
        ItemData itemData = ItemDataManager.Get(m_exchangeTicketsData.exchange_ticket_item_id);
        if ( itemData != null ) {
            if ( e_costIcon != null ) {
                e_costIcon.texture = itemData.LoadIcon();
            }
        }

        mState = State.None;
    }

    /// <summary>
    /// 引換え回数
    /// </summary>
    /// <param name="exchange_count"></param>
    public void SetParamExchangeCount(int exchange_count)
    {
        // Example: limit_number 10 and exchange_count 4 store 6. SetParamTicketData must run
        // first, since the ticket's limit is read without a null check.
        m_exchangeCount = m_exchangeTicketsData.limit_number - exchange_count;

        //　交換限度数がある場合
        if (m_exchangeTicketsData.limit_number > 0)
        {
            //　残数UIの表示
            if (e_BaseRemaining != null)
            {
                e_BaseRemaining.SetActive(true);

                if (e_TextRemaining != null)
                {
                    e_TextRemaining.text = StringTable.Format(TextDataManager.Change("MSG_SHOP_T_ITEMINFO_LIMITED_QUANTITY"), m_exchangeCount);
                }
            }
        }
        //　制限がない場合は非表示
        else if (e_BaseRemaining != null)
        {
            // With no positive limit, the remaining UI that SetParamTicketData turned on is hidden
            // again.
            e_BaseRemaining.SetActive(false);
        }       
    }


    /// <summary>
    /// コールバック設定
    /// </summary>
    /// <param name="callback"></param>
    public void SetButtonClickCallBack(System.Action<ExchangeTicketsData> callback)
    {
        m_buttonClickCallback = callback;
    }

    override public void OnButtonClick()
    {  
        // The sound plays before the lock check, so a locked entry still gives click feedback; the
        // lock is set by Init when a limited ticket has none left.
        Sound.PlayDecideSE();

        //　ロック状態
        if ( e_LockImage != null && e_LockImage.mLocked )
        {
            // Shows an OK-only error dialog with a no-op handler and returns without invoking the
            // callback.
            DialogManager.mInstance.CallAppliDialogBase(
                TextDataManager.Change("MSG_ERROR_72"),
                BaseDialog.ButtonType.Ok,
                (Dialog dialog, int result) => {
                },
                true, null, false, TextAnchor.UpperCenter
                );
            return;
        }

        if (m_buttonClickCallback != null)
        {
            m_buttonClickCallback(m_exchangeTicketsData);
        }
    }

    public void SetParamTicketData(ExchangeTicketsData data)
    {   
        m_exchangeTicketsData = data;

        // Clearing the stack and returning to Init makes the next Update rebuild the entry from
        // the new ticket; the entry is also marked as Medal type.
        mItemStack = null;
        mState = State.Init;
        mType = Type.Medal;

        if (m_exchangeTicketsData != null)
        {
            // データを初期化
            foreach (ExchangeItem itemData in m_exchangeTicketsData.exchange_item)
            {
                //　プレイヤーデータ
                if (itemData.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
                {
                    if (eRawImageItem != null)
                    {
                        eRawImageItem.gameObject.SetActive(false);
                    }
                    if (eRawImagePlayer != null)
                    {
                        eRawImagePlayer.gameObject.SetActive(false);
                    }
                }
                // アイテムデータ
                else if (itemData.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
                {
                    if (eDummyImagePlayer != null)
                    {
                        eDummyImagePlayer.gameObject.SetActive(false);
                    }
                } else if (itemData.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue) {
                    if (eRawImageItem != null) {
                        eRawImageItem.gameObject.SetActive(false);
                    }
                    if (eRawImagePlayer != null) {
                        eRawImagePlayer.gameObject.SetActive(false);
                    }
                }
                // As in Init, only the first exchange item is examined: players and max
                // footballers hide both raw images, while items hide the dummy player picture.
                break;
            }
        }

        if ( e_BaseRemaining != null )
        {
            // Turned on here whatever the ticket; SetParamExchangeCount hides it again when the
            // limit is not positive.
            e_BaseRemaining.SetActive(true);
        }
    }
}
