using System.Collections.Generic;
using UnityEngine;
using Network;

using A;
using Newtonsoft.Json;
using Ionic.Zip;

#if ENABLE_EDIT_MODE
using UnityEditor;
#endif

public class SellListManager : MonoBehaviour
{
    public delegate void SellResultCallback(bool result);

    public UnityEngine.UI.Text eMoneyCount;
    public UnityEngine.UI.Text eMedalCount;
    public SellCheckWindow eCheckWindow;
    public SellBoxPanel eIconPanel;
    public UnityEngine.UI.Button eSellBtn;
    private LockButton m_lockBtn;
    public Stockyard eStockyard;
    public LongShortSelectionManager eSelectionManager;

    private List<Player> m_sellPlayers = new List<Player>();
    public List<Player> mSellPlayers
    {
        get
        {
            return this.m_sellPlayers;
        }
    }
    public int PlayerCount { get { return this.m_sellPlayers.Count; } }

    private long m_after_money;
    public long AfterMoney
    {
        get { return m_after_money; }
        set
        {
            m_after_money = value;
            if (eMoneyCount != null)
            {
                string str = TextDataManager.Change("MSG_PLAYERRELEASE_T_INFO_04");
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
                string str = TextDataManager.Change("MSG_PLAYERRELEASE_T_INFO_05");
                eMedalCount.text = string.Format(str, m_after_medal.ToString());
            }
        }
    }

    void Awake()
    {
        this.m_lockBtn = this.eSellBtn.gameObject.GetComponent<LockButton>();
        this.eCheckWindow.gameObject.SetActive(false);
        this.eCheckWindow.SetTouchFilter(false);
        this.Reset();
    }

    protected virtual void OnDestroy()
    {
        eMoneyCount = null;
        eMedalCount = null;
        eCheckWindow = null;
        eIconPanel = null;
        eSellBtn = null;
        m_lockBtn = null;
        eStockyard = null;
        m_sellPlayers = null;
    }

    public void Reset()
    {
        this.AfterMoney = 0;
        this.AfterMedal = 0;
        this.m_sellPlayers.Clear();
        this.CheckBtn();

        eIconPanel.UpdatePanelLimit();
        eIconPanel.mActionEnable = true;
    }

    public void AddPanelInfo(PlayerPanelBase _panel)
    {
        if (_panel != null)
        {
            this.m_sellPlayers.Add(_panel.mPlayer.Clone());
            this.CheckBtn();

            eIconPanel.UpdatePanelLimit();
            CalculateSell();
        }
    }

    public void DeletePanelInfo(PlayerPanelBase _panel)
    {
        if (_panel != null)
        {
            this.RemovePlayerInList(_panel.mPlayer);
            this.CheckBtn();

            eIconPanel.UpdatePanelLimit();
            CalculateSell();
        }
    }

    /** Playerを選択リストから外す */
    private void RemovePlayerInList(Player _player)
    {
        if (_player == null)
            return;

        Player tmpPlayer = null;
        for (int i = this.m_sellPlayers.Count - 1; 0 <= i; i--)
        {
            tmpPlayer = this.m_sellPlayers[i];
            if (tmpPlayer.m_OwnedFootballerID == _player.m_OwnedFootballerID)
            {
                this.m_sellPlayers.Remove(tmpPlayer);
                break;
            }
        }
    }



    public bool IsInBoxPlayer(Player _player)
    {
        if (_player != null)
        {
            foreach (Player player in this.m_sellPlayers)
            {
                if (player.m_OwnedFootballerID == _player.m_OwnedFootballerID)
                    return true;
            }
        }
        return false;
    }

    private void CheckBtn()
    {
        if (this.m_lockBtn != null)
        {
            if (this.PlayerCount == 0)
            {
                this.m_lockBtn.mLocked = true;
            }
            else
            {
                this.m_lockBtn.mLocked = false;
            }
        }
    }


    public void CalculateSell() /** 選手売却評価額計算 */
    {
        this.m_after_money = 0;
        this.m_after_medal = 0;
        foreach (Player player in this.m_sellPlayers)
        {
            OwnedFootballerData ownedFootballerData = null;
            long ID = player.m_OwnedFootballerID;
            if (eStockyard == null) // ストックヤードが存在しない場合ゲームステートからデータを取得
            {
                ownedFootballerData = GameStateManager.mOwnedFootballerData.mValue[ID];
            }
            else
            {
                ownedFootballerData = eStockyard.GetOwnedFootballerData( ID );
            }
            if (ownedFootballerData != null)
            {
                long lvBonus = GetLevelBonus(ownedFootballerData);
                this.m_after_money += ownedFootballerData.pcData.other_sell_price + lvBonus;
                this.m_after_medal += ownedFootballerData.pcData.other_sell_medal;
            }
        }

        this.AfterMedal = this.m_after_medal;
        this.AfterMoney = this.m_after_money;
    }

    /** 選手単体の評価額を計算 */
    private int GetLevelBonus(OwnedFootballerData player)
    {
        int lvBonus = 0;
        FootballerLevelData levelData = FootballerLevelDataManager.Get(player.commonData.rarity_id, player.level);
        if (levelData != null)
        {
            lvBonus = levelData.add_sell_price;
        }
        return lvBonus;
    }

    public void OnClickSellBtn(SellResultCallback _cb)
    {
        this.eCheckWindow.gameObject.SetActive(true);

        this.eCheckWindow.Init(this.m_sellPlayers, this.m_after_money, this.m_after_medal , result=>
        {
            this.eCheckWindow.gameObject.SetActive(false);
            this.eCheckWindow.SetTouchFilter(false);

            if (result == false) //キャンセルは要らない処理
            {
                if (_cb != null)
                {
                    _cb(result);
                }
            }
            else
            {
                DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHARESULT_D_CHECK09"), BaseDialog.ButtonType.Ok, (dialog,dialogResult) =>
                {
                    if (_cb != null)
                    {
                        _cb(result);
                    }
                }, true, null, false, TextAnchor.UpperCenter);
            }
            return;
        });
    }
}
