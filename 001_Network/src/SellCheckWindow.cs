/*
 * Implements the confirmation window for selling players. Init copies the chosen players, shows
 * them in the panel manager, builds one SellItem per player for the request, and displays the
 * money and medal totals expected after the sale. The sell button first checks those totals
 * against the GameStateManager limits and asks for confirmation if either is over. The request
 * then goes out with m_sellList. On success it refreshes data for deck members, reports true to
 * the callback, clears the panels and leaves the back-button list; cancel does the same with false
 * and sends nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SellCheckWindow : MonoBehaviour
{
    public UnityEngine.GameObject eTouchFilter;
    public Text eInfomationText;


    //パネル関連
    public Text eMoneyLabel;
    public Text eMoneyCount;
    public Text eMedalLabel;
    public Text eMedalCount;
    /// <summary>
    /// Init activates these from index 0, one per sold player whose owned data has is_trade equal
    /// to 0, and hides the rest.
    /// </summary>
    public UnityEngine.UI.Image[] eSpilitImages = new UnityEngine.UI.Image[0];
    public PlayerPanelManager ePanelManager;

    //送信パケット用データ
    private List<SellItem> m_sellList = new List<SellItem>();

    private List<Player> m_sellPlayers = new List<Player>();
    public int PlayerCount { get { return m_sellPlayers.Count; } }

    public Network.MessageSellItem.ItemType eItemType;

    /// <summary>
    /// Called with true after a successful sale or with false on cancel.
    /// </summary>
    private SellListManager.SellResultCallback m_callback;

    private long m_after_money;
    /// <summary>
    /// The setter also rewrites eMoneyCount, so the display changes only when the property is
    /// assigned, not the field.
    /// </summary>
    public long AfterMoney
    {
        get { return m_after_money; }
        set
        {
            m_after_money = value;
            if (eMoneyCount != null)
            {
                string str = TextDataManager.Change("MSG_PLAYERLIST_T_STATUS_01_NUM");
                eMoneyCount.text = string.Format(str, m_after_money.ToString());
            }
        }
    }

    private long m_after_medal;
    public long AfterMedal
    {
        get { return m_after_medal; }
        set
        {
            m_after_medal = value;
            if (eMedalCount != null)
            {
                string str = TextDataManager.Change("MSG_PLAYERLIST_T_STATUS_01_MEDAL_NUM");
                eMedalCount.text = string.Format(str, m_after_medal.ToString());
            }
        }
    }


    protected virtual void OnDestroy()
    {
        eTouchFilter = null;
        eInfomationText = null;
        eMoneyLabel = null;
        eMoneyCount = null;
        eMedalLabel = null;
        eMedalCount = null;
        ePanelManager = null;
        m_callback = null;
        m_sellList = null;
        m_sellPlayers = null;
    }

    void OnEnable()
    {
        // The touch filter turns on whenever the window is shown; SellListManager turns it off
        // when it closes the window.
        SetTouchFilter(true);
    }

    // Use this for initialization
    void Start()
    {
        if (this.eInfomationText != null)
        {
            this.eInfomationText.text = TextDataManager.Change("MSG_PLAYERRELEASE_D_RELEASE_01");
        }
        if (this.eMoneyLabel != null)
        {
            this.eMoneyLabel.text = TextDataManager.Change("MSG_PLAYERLIST_T_STATUS_01");
        }
        if (this.eMedalLabel != null)
        {
            this.eMedalLabel.text = TextDataManager.Change("MSG_PLAYERLIST_T_STATUS_01_MEDAL");
        }
    }

    void Update()
    {
        // Back-button handling, which maps to OnClickCancelBtn, is skipped while any dialog is
        // open.
        if (!DialogManager.mInstance.IsExistDialogAll)
            BackButtonManager.Instance.BackButtonProc(this.gameObject, OnClickCancelBtn);
    }

    public void Reset()
    {
        // Assigning through the properties resets both labels to 0 as well as the values.
        this.AfterMoney = 0;
        this.AfterMedal = 0;
        this.m_sellPlayers.Clear();
        this.m_sellList.Clear();
    }

    public void Init(List<Player> _list, long _money, long _medal, SellListManager.SellResultCallback _callback)
    {
        // Resets first, so a reused window does not keep earlier SellItems in m_sellList.
        Reset();

        this.m_callback = _callback;

        this.AfterMoney = _money;
        this.AfterMedal = _medal;
        // Copies the caller's list, so later changes to it do not alter what is sold.
        this.m_sellPlayers = new List<Player>(_list);

        int sellType = 2; //マスターの売却値段を計算

        //売却する選手の情報を格納
        foreach (Player player in this.m_sellPlayers)
        { 
            ePanelManager.SetPlayer(player);
            // Each player becomes one SellItem keyed by m_PcFootballerID with a count of 1.
            SellItem sellItem = new SellItem(sellType, player.m_PcFootballerID, 1); //1人分の売却値を計算
            this.m_sellList.Add(sellItem);
        }

        // Pushes the window onto the back-button list; both the success path and cancel remove it.
        BackButtonManager.Instance.AddList(this.gameObject, false);
        if (eSpilitImages != null)
        {
            // With three sold players, two of them not tradable, and five images, images 0 and 1
            // are shown and 2 to 4 are hidden.
            int disableID = 0;
            foreach (Player t_player in this.m_sellPlayers)
            {
                OwnedFootballerData ownedData = t_player.GetOwnedFootballer();
                if (( ownedData != null) && (ownedData.is_trade == 0))
                {
                    if (disableID < eSpilitImages.Length)
                    {
                        eSpilitImages[disableID++].gameObject.SetActive(true);
                    }
                }
            }

            // Hides leftover images, so marks from an earlier Init do not remain visible.
            for (; disableID < eSpilitImages.Length; disableID++)
            {
                eSpilitImages[disableID].gameObject.SetActive(false);
            }
        }
    }

    public void OnClickSellBtn()
    {
        Sound.PlayDecideSE();

        // The limits are checked against the totals after the sale, not against current holdings.
        bool overMedal = GameStateManager.IsOverMedal(this.AfterMedal);
        bool overMoney = GameStateManager.IsOverMoney(this.AfterMoney);

        string debugMessage = null;

        // Picks one warning: both over, medal only, or money only.
        if (overMedal && overMoney) //メダル、所持金上限オーバー
            debugMessage = TextDataManager.Change("MSG_COMMON_D_LIMITOVER04");
        else if (overMedal) //メダル上限オーバー
            debugMessage = TextDataManager.Change("MSG_COMMON_D_LIMITOVER02");
        else if (overMoney) //所持金上限オーバー
            debugMessage = TextDataManager.Change("MSG_COMMON_D_LIMITOVER03");
        
        if ( !overMedal && !overMoney)
        {
            this.SendMessage();
        }
        else
        {
            // Button result 1 goes ahead with the sale; any other result, including close, cancels
            // the whole window.
            DialogManager.mInstance.CallAppliDialogBase(debugMessage,BaseDialog.ButtonType.YesNoClose,(Dialog dialog, int result) => {
                if (result == 1)
                {
                    SendMessage();
                }
                else
                {
                    OnClickCancelBtn();
                }
        }, true, null, false, TextAnchor.UpperCenter );
        }
    }



    private void SendMessage()
    {
        var request = new Network.MessageSellItem((Network.MessageBase message) =>
        {
            // Returned at the end as the handler's result, so the network layer sees whether the
            // sale succeeded.
            bool isSell = message.IsSuccess();
            if (message.IsSuccess())
            {
                Network.MessageSellItem sellItemMgs = message as Network.MessageSellItem;

                if (this.eItemType == Network.MessageSellItem.ItemType.DECK_MEMBER)
                {
                    // The response footballers are keyed by id to fit UpdateData; data is
                    // refreshed only when selling deck members.
                    var tempDic = sellItemMgs.mUserFootballers.ToDictionary(ownedFootballerData => ownedFootballerData.id);
                    GameStateManager.mOwnedFootballerData.UpdateData(tempDic);
                    GameStateManager.UpdateTeamData(sellItemMgs.mUserTeams);
                }

                if (this.m_callback != null)
                {
                    this.m_callback(isSell);
                }

                ePanelManager.ResetList(); // パネル解除

                BackButtonManager.Instance.DeleteList(this.gameObject);
            }
            else
            {
                // On failure the window stays open and the callback is not called.
                switch (message.statusCode)
                {
                    case Network.StatusCode.USER_FOOTBALLER_NOT_FOUND:
                        break;
                    case Network.StatusCode.ITEM_CANNOT_SELL:
                    case Network.StatusCode.ITEM_CANNOT_SELL_ON_TRADE:
                    case Network.StatusCode.ITEM_CANNOT_SELL_ON_DECK:
                    case Network.StatusCode.ITEM_CANNOT_SELL_ON_ABROAD:
                    case Network.StatusCode.USER_ITEM_NOT_FOUND:
                        break;
                }
            }

            return isSell;
        }, this.m_sellList);

        request.Send();

    }


    public void OnClickCancelBtn()
    {
        // Reports false, clears the panels and removes the window from the back-button list
        // without sending a request.
        Sound.PlayCancelSE();

        if (this.m_callback != null)
        {
            this.m_callback(false);
        }
        ePanelManager.ResetList(); // パネル解除

        BackButtonManager.Instance.DeleteList(this.gameObject);
    }

    public void SetTouchFilter(bool active)
    {
        if (this.eTouchFilter != null)
            this.eTouchFilter.SetActive(active);
    }
}
