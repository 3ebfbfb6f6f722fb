/*
 * Handles player selection on the sell screen. A short press toggles a player in or out of
 * m_selectedPlayers, and a long press opens a sell-type profile window. Each add or remove is
 * passed on to the SellListManager, so its sell list and totals track the selection.
 * UpdateReserveCount then refreshes the count label, the reset-button lock and which panels can
 * still be tapped. Selected panels show their 1-based order, which is renumbered after a removal.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerSellSelectionManager : LongShortSelectionManager
{
    public PlayerSellList ePlayerSellList;

    public UnityEngine.UI.Text eSellPercentText;

    public SellListManager eSellManager;
    private bool m_gotoNextScene = false;

    public ScrollPlayerGridViewControl eScroll;

    public LockButton eResetBtn;

    /// <summary>
    /// Null panels, panels that are not PlayerSellPanel, and panels whose info is marked disabled
    /// are ignored; any other press toggles the player's selection.
    /// </summary>
    public override void ShortPress(PlayerPanelBase _panel)
    {
        if (_panel == null)
        {
            return;
        }
        PlayerSellPanel panel = _panel as PlayerSellPanel;
        if (panel == null)
        {
            return;
        }
        if (panel.eInfo.mIsDisabled)
        {
            return;
        }
        if (!containsPlayer(_panel.mPlayer))
        {
            // 未選択の場合
            addPanel(panel);
        }
        else
        {
            // 選択済みの場合
            delPanel(panel);
        }

    }

    public override void LongPress(PlayerPanelBase _panel)
    {
        // プロフィールボタン
        int type = (int)ProfileWindow.Type.SELL;
        ProfileWindow profileWindow = ProfileWindow.InstantiateProfileWindow();
        bool sellSelected = false;
        // Tells the profile window whether this player is currently in the sell selection.
        if( containsPlayer(_panel.mPlayer) ){ sellSelected = true; }
        Sound.PlayDecideSE();
        if (profileWindow != null) // 取得失敗した場合の対応
        {
            profileWindow.gameObject.SetActive(true);
            // The callback always deletes the window first. A non-null player carries refreshed
            // data, which is written into the panel, and if the selection is already full that
            // panel is deactivated, as UpdatePanelsActiveStatus would do.
            profileWindow.Init(_panel.mPlayer, (player) =>
            {
                ProfileWindow.DeleteProfileWindow(profileWindow);
                if (player != null)
                {
                    PlayerSellPanel panel = (PlayerSellPanel)_panel;
                    if ((panel != null) && (panel.eInfo != null))
                    {
                        panel.eInfo.SetPlayerParams(player);
                        if( isFull() ){ panel.setPanelActive(false); }
                    }
                }

            }, (ProfileWindow.Type)type, null, sellSelected, null);
        }
    }



    private void UpdateReserveCount()
    {
        // With 2 players selected and a per-time maximum of 5, the label reads "2/5"; the reset
        // button stays locked while nothing is selected.
        eSellPercentText.text = m_selectedPlayers.Count.ToString() + "/" + m_selectMaxCountOneTime;
        bool locked = (m_selectedPlayers.Count <= 0);
        eResetBtn.mLocked = locked;
        UpdatePanelsActiveStatus();
    }

    private void UpdateAvailable()
    {
        UpdateReserveCount();
    }

    /// <summary>
    /// The base call sets the counts first, so the label and panel states shown next reflect the
    /// new limits.
    /// </summary>
    public override void InitLink(int totCnt , int currCnt, int maxCntOnce)
    {
        base.InitLink(totCnt, currCnt, maxCntOnce);
        UpdateAvailable();
    }

    private void UpdateList()
    {
        // On success, refreshes owned footballers, team reserves and team data from the server
        // reply, then redraws the counter; the boolean tells the network layer whether the message
        // succeeded.
        var request = new Network.MessageGetUserTeam((Network.MessageBase message) =>
        {
            if (message.IsSuccess())
            {
                Network.MessageGetUserTeam getTeamMgs = message as Network.MessageGetUserTeam;

                GameStateManager.mOwnedFootballerData.UpdateData(getTeamMgs.mUserFootballers);
                TeamManager.mInstance.AddPlayerReserves(getTeamMgs.mUserFootballers.Values.ToList());

                GameStateManager.UpdateTeamData(getTeamMgs.mUserTeams);

                UpdateAvailable();
                return true;
            }
            return false;
        }, null, null);

        request.Send();
    }

    public override void addPanel(PlayerPanelBase panel)
    {
        base.addPanel(panel);
        // The base call has already appended the panel, so the count is its 1-based position: the
        // third selected player shows "3".
        int num = m_selectedPlayers.Count;
        PlayerSellPanel sellPanel = panel as PlayerSellPanel;
        if (sellPanel != null)
        {
            sellPanel.updateIndexText(true, num.ToString());
        }
        eSellManager.AddPanelInfo(panel);

        UpdateReserveCount();
    }
    public override void delPanel(PlayerPanelBase panel)
    {
        base.delPanel(panel);
        PlayerSellPanel sellPanel = panel as PlayerSellPanel;
        if (sellPanel != null)
        {
            sellPanel.updateIndexText(false, string.Empty);
        }
  
        // Renumbers the remaining selected panels by their index in m_selectedPlayers. For
        // example, removing the second of three makes the former third show "2".
        List<PlayerPanelBase> panels = ePlayerSellList.ePanelManager.eScroll.FullList;
        for (int i = 0; i < panels.Count; i++)
        {
            PlayerSellPanel panelData = panels[i] as PlayerSellPanel;
            if ((panelData == null) || (panelData.mPlayer == null)) { continue; }

            for (int j = 0; j < m_selectedPlayers.Count; j++)
            {
                if (m_selectedPlayers[j].m_OwnedFootballerID == panelData.mPlayer.m_OwnedFootballerID)
                {
                    panelData.updateIndexText(true, (j + 1).ToString());
                    break;
                }
            }
        }
        eSellManager.DeletePanelInfo(panel);

        UpdateReserveCount();
    }
    public override void ClearPanels()
    {
        // Index labels are cleared while m_selectedPlayers still holds the selection, ahead of the
        // base call; this loop matches by m_PcFootballerID.
        List<PlayerPanelBase> panels = ePlayerSellList.ePanelManager.eScroll.FullList;
        for (int i = 0; i < panels.Count; i++)
        {
            PlayerSellPanel panelData = panels[i] as PlayerSellPanel;
            if ((panelData == null) || (panelData.mPlayer == null)) { continue; }

            for (int j = 0; j < m_selectedPlayers.Count; j++)
            {
                if (m_selectedPlayers[j].m_PcFootballerID == panelData.mPlayer.m_PcFootballerID)
                {
                    panelData.updateIndexText(false, string.Empty);
                    break;
                }
            }
        }
        base.ClearPanels();
        UpdateReserveCount();
    }

    public void OnClickReset()
    {
        // Clears both the local selection and the sell manager's list and totals.
        ClearPanels();
        eSellManager.Reset();
    }

    private void Update()
    {
        if (m_gotoNextScene)
        {
            SceneChanger.Instance.SceneChange(SceneChanger.SceneName.PLAYER_LIST, false);
            BackButtonManager.Instance.BackButtonProc(this.gameObject);
        }
    }

    #region パネルの表示、非活性化
    /**
     *  @brief  パネルの表示、非活性化を切り替え実行
     *  @note   選択済みを除く
     */
    public override void UpdatePanelsActiveStatus()
    {
        // When the selection is full, every unselected panel is deactivated. Selected panels are
        // skipped so they can still be tapped to deselect them.
        bool isAble = true;
        if (isFull())
        {
            // 満タンの際は非活性化
            isAble = false;
        }

        List<PlayerPanelBase> panels = ePlayerSellList.ePanelManager.eScroll.FullList;
        for (int i = 0; i < panels.Count; i++)
        {
            PlayerSellPanel panelData = panels[i] as PlayerSellPanel;
            if (panelData == null) { continue; }

            if (m_selectedPlayers.Contains(panelData.mPlayer))
            {
                continue;   // 選択済みの場合は対象外
            }
            panelData.setPanelActive(isAble);
        }
    }
    #endregion

   
    public void OnClickPlayerTransfer()
    {
        Sound.PlayDecideSE();
        // Moves to the trade scene only if the login-day check passes, marking that the trade
        // scene was opened from another scene.
        if (TradeUtil.CheckMyTotalLoginDay(true))
        {
            TradeScene.mOpenType = TradeScene.OPEN_TYPE.FROM_OTHER_SCENE; //他のシーンから遷移した
            SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TRADE, true);
            BackButtonManager.Instance.BackButtonProc(this.gameObject);
        }
    }
}
