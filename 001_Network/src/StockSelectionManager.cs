/*
 * Handles multi-selection of stockyard player panels in two modes, which InitLink chooses from the
 * stockyard type. In sell mode, the limit is m_selectMaxCountOneTime and each change is mirrored
 * into eSellManager. In reserve mode, the limit is the club level's footballer maximum and owned
 * players count toward it. A short press toggles a panel's selection and a long press opens a
 * profile window. Every add, delete or clear renumbers the panels and refreshes the counter, the
 * buttons and the panel active states. A reserve send then refetches the team and recomputes the
 * limits.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;

using Network;

public class StockSelectionManager : LongShortSelectionManager {
	public Stockyard eStockyard;

	/// <summary>
	/// Counter texts: the reserve counter reads owned plus selected over the maximum, and the sell
	/// counter reads selected over the per-time limit.
	/// </summary>
	public Text eReservePercentText;
	public Text ePlayerSellPercentText;

	public LockButton eSendToReserveBtn;
	public LockButton eResetBtn;

	public LabelToggle ePlayerListToggle;

	/// <summary>
	/// While this is true, Update asks for the player-list scene change on every frame.
	/// </summary>
	private bool m_gotoNextScene = false;

	public SellListManager eSellManager;
	/// <summary>
	/// Overwritten in InitLink from StockyardDataManager.mType.
	/// </summary>
	public bool m_isSellScene;

	/// <summary>
	/// A disabled panel is ignored only when its type matches the mode: sell panels in sell mode,
	/// stock panels otherwise. Panels of other types pass through.
	/// </summary>
	public override void ShortPress(PlayerPanelBase panel) {
		if (panel == null) { return; }

		if (m_isSellScene)
		{
			PlayerSellPanel sellPanel = panel as PlayerSellPanel;
			if (sellPanel != null)
			{
				if (sellPanel.eInfo.mIsDisabled)
					return;
			}
		}
		else
		{
			StockPanel stockPanel = panel as StockPanel;
			if (stockPanel != null)
			{
				if (stockPanel.eInfo.mIsDisabled)
					return;
			}
		}

		// When selection is blocked from the start, an error dialog with an empty callback appears
		// and the selection does not change; otherwise the press toggles the panel.
		if (isCannotSelectFromStart()) {
			string text = TextDataManager.Change("MSG_ERROR_SEND_DESTINATION_IS_FULL");
			DialogManager.mInstance.CallAppliDialogError(
				text, BaseDialog.ButtonType.Ok,
				(dialog, result) => { },
				StatusCode.SUCCESS);
		}
		else if (!containsPlayer(panel.mPlayer)) {
			addPanel(panel);
		}
		else {
			delPanel(panel);
		}
	}

	/// <summary>
	/// The profile window's callback refreshes the panel with the player it returns and then
	/// deletes the window. In sell mode the window also gets the SELL type and whether the player
	/// is selected.
	/// </summary>
	public override void LongPress(PlayerPanelBase _panel) {
		ProfileWindow profileWindow = ProfileWindow.InstantiateProfileWindow();
		Sound.PlayDecideSE();
		if (profileWindow != null) {
			profileWindow.gameObject.SetActive(true);
			if (m_isSellScene) {
				bool isSelected = false;
				if (containsPlayer(_panel.mPlayer))
					isSelected = true;
				profileWindow.Init(_panel.mPlayer,
				(player) => {
					if (player != null) {
						_panel.SetPlayer(player, PlayerPanelBase.Category.Invalid, true);
					}
					ProfileWindow.DeleteProfileWindow(profileWindow);
				}, ProfileWindow.Type.SELL, null, isSelected);
			}
			else
			{
				profileWindow.Init(_panel.mPlayer,
				(player) => {
					if (player != null) {
						// In clubhouse mode, the panel is refreshed only if it is a StockPanel;
						// the window is deleted either way.
						StockPanel panel = _panel as StockPanel;
						if (panel != null) {
							panel.SetPlayer(player, PlayerPanelBase.Category.Invalid, true);
						}
					}
					ProfileWindow.DeleteProfileWindow(profileWindow);
				}, ProfileWindow.Type.CLUBHOUSE);
			}
		}
	}

	/// <summary>
	/// Example in reserve mode: 25 owned, 3 selected and a maximum of 30 shows "28/30", and the
	/// send button unlocks because the selection is not empty. In both modes, reset is locked while
	/// nothing is selected.
	/// </summary>
	private void UpdateReserveCount(){
		if (m_isSellScene) {
			ePlayerSellPercentText.text = m_selectedPlayers.Count.ToString() + "/" + m_selectMaxCountOneTime;
		}
		else
		{
			eReservePercentText.text = (GameStateManager.mOwnedFootballerData.mValue.Values.Count + m_selectedPlayers.Count).ToString() + "/" + m_maxCount;
			var locked = m_selectedPlayers.Count > 0;
			eSendToReserveBtn.mLocked = !(locked);
		}
		var lockedReset = m_selectedPlayers.Count <= 0;
		eResetBtn.mLocked = lockedReset;
		eStockyard.setPlayerNumText(true);
		UpdatePanelsActiveStatus();
	}

	/// <summary>
	/// Reads the maximum from the current user's club level before it refreshes the counters.
	/// </summary>
	private void UpdateAvailable() {
		UserData userData = GameStateManager.mUserData.mValue;
		ClubLevelData clubData = ClubLevelDataManager.Get(userData.level);
		m_maxCount = clubData.footballer_cnt_max;
		UpdateReserveCount();
	}

	public override void InitLink(int totCnt, int currCnt, int maxCntOnce){
		base.InitLink(totCnt,currCnt,maxCntOnce);
		// The mode has to be set before UpdateAvailable, because UpdateReserveCount branches on
		// it.
		m_isSellScene = (StockyardDataManager.mType == StockyardDataManager.StockyardType.PLAYER_SELL);
		UpdateAvailable();
	}

	/// <summary>
	/// Runs after a reserve send. m_baseCount is reset to the new owned count, and the limits and
	/// counters are recomputed from the refreshed team.
	/// </summary>
	private void UpdateList() {
		new MessageGetUserTeam(message => {
			if(message.IsSuccessful) {
				MessageGetUserTeam teamMessage = message as MessageGetUserTeam;
				GameStateManager.mOwnedFootballerData.UpdateData(teamMessage.mUserFootballers);

				TeamManager.mInstance.AddPlayerReserves(teamMessage.mUserFootballers.Values.ToList());

				GameStateManager.UpdateTeamData(teamMessage.mUserTeams);

				UserData userData = GameStateManager.mUserData.mValue;
				ClubLevelData clubData = ClubLevelDataManager.Get(userData.level);
				m_maxCount = clubData.footballer_cnt_max;
				m_baseCount = GameStateManager.mOwnedFootballerData.mValue.Values.Count;
				UpdateAvailable();

				return true;
			}
			return false;
		}, null, null).Run();
	}

	public override void addPanel(PlayerPanelBase panel) {
		base.addPanel(panel);
		// After the base add, Count is the new panel's one-based position; for example, the third
		// selection shows "3".
		int index = m_selectedPlayers.Count;
		if (panel != null) {
			panel.updateIndexText(true,index.ToString());
		}
		UpdateReserveCount();
		if (m_isSellScene) {
			eSellManager.AddPanelInfo(panel);
		}
	}

	public override void delPanel(PlayerPanelBase panel) {
		base.delPanel(panel);

		if (panel != null) {
			panel.updateIndexText(false, string.Empty);
		}

		// After a removal, every visible selected panel is renumbered to its new one-based
		// position in m_selectedPlayers. Players are matched by m_OwnedFootballerID.
		List<PlayerPanelBase> deletePlayerIndex = eStockyard.ePageManager.ePanelManager.eScroll.FullList;
		for (int i = 0; i < deletePlayerIndex.Count; ++i) {
			PlayerPanelBase currentPlayer = deletePlayerIndex[i];
			if (currentPlayer == null || currentPlayer.mPlayer == null) { continue; }
			for (int j = 0; j < m_selectedPlayers.Count; ++j) {
				if (m_selectedPlayers[j].m_OwnedFootballerID == currentPlayer.mPlayer.m_OwnedFootballerID) {
					currentPlayer.updateIndexText(true, (j+1).ToString());
					break;
				}
			}
		}

		UpdateReserveCount();

		// In sell mode, the removed panel is also dropped from the sell list.
		if (m_isSellScene) {
			eSellManager.DeletePanelInfo(panel);
		}
	}

	public override void ClearPanels() {
		// Visible selected panels, matched by m_PcFootballerID rather than the owned ID that
		// delPanel uses, have their index labels cleared before base.ClearPanels runs.
		List<PlayerPanelBase> clearPlayers = eStockyard.ePageManager.ePanelManager.eScroll.FullList;
		for (int i = 0; i < clearPlayers.Count; ++i) {
			PlayerPanelBase currentPlayer = clearPlayers[i];
			if (currentPlayer == null || currentPlayer.mPlayer == null) { continue; }
			for (int j = 0; j < m_selectedPlayers.Count; ++j) {
				if (m_selectedPlayers[j].m_PcFootballerID == currentPlayer.mPlayer.m_PcFootballerID) {
					currentPlayer.updateIndexText(false, string.Empty);
					break;
				}
			}
		}

		base.ClearPanels();
		UpdateReserveCount();

		// In sell mode the sell list is reset as well; OnClickReset calls eSellManager.Reset again
		// after this.
		if (m_isSellScene) {
			eSellManager.Reset();
		}
	}

	/// <summary>
	/// Sends every selected owned ID in one request. On a good reply, the selection is cleared, the
	/// list is rebuilt at the same offset and the team is refetched. On a failed reply, the
	/// selection stays and only the counters refresh.
	/// </summary>
	public void SendToReserve() {
		var playerIdList = m_selectedPlayers.Select(m => (int)m.m_OwnedFootballerID).ToList();
		PlayerSort.SettingData sortCondition = SaveDataManager.Data.m_PlayerSortSettingPlayerList;
		int offset = eStockyard.GetPlayerOffset();
		int num = GameConstantDataManager.Get("FOOTBALLER_STOCK_LIST_NUMBER").intValue;
		new MessageReceiveUserFootballerStocks(message => {
			MessageReceiveUserFootballerStocks footballerMessage = message as MessageReceiveUserFootballerStocks;
			if (footballerMessage != null) {
				if (message.IsSuccessful || message.statusCode == StatusCode.FILTER_RESULT_NOT_FOUND) {
					m_selectedPlayers.Clear();

					bool destNotFound = message.statusCode == StatusCode.FILTER_RESULT_NOT_FOUND;

					StartCoroutine(eStockyard.MakePlayerList(footballerMessage.mTotalCount, footballerMessage.m_FilterCount, footballerMessage.mUserFootballerStocks, destNotFound)); //予約送り は開始位置を保持する

					UpdateList();
					return true;
				}
			}
			UpdateReserveCount();
			return false;

		}, playerIdList, num,
			// Filters
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.CenterBack),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideBack),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightSideBack),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.DeffensiveHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.CenterHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.OffensiveHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.ShadowStriker),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftMidFielder),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightMidFielder),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightSideHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideAttacker),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightSideAttacker),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.Forward),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftWing),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightWing),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.CenterForward),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.Striker),
			sortCondition.GetKeeperFilterForMessage(),
			// Sort
			sortCondition.GetFilterTypeForMessage(),
			sortCondition.GetFilterValueForMessage(),
			sortCondition.GetSortRoleForMessage(),
			sortCondition.GetSortTypeForMessage(),
			offset
			).Run();
	}

	/// <summary>
	/// Sends the selection one player per request, in order, and each reply sends the next.
	/// Example: with 3 selected, three requests go out in turn and only the third rebuilds the list
	/// and refetches the team. At least one player must be selected, because index 0 is read before
	/// anything is checked.
	/// </summary>
	public void RecursiveMessage(){
		bool finalRun = false;
		// finalRun is fixed before the head is removed, so it marks the request for the last
		// player.
		if (m_selectedPlayers.Count == 1)
			finalRun = true;

		Player player = m_selectedPlayers[0];
		m_selectedPlayers.RemoveAt(0);
		PlayerSort.SettingData sortCondition = SaveDataManager.Data.m_PlayerSortSettingPlayerList;
		int offset = eStockyard.GetPlayerOffset();
		int num = GameConstantDataManager.Get("FOOTBALLER_STOCK_LIST_NUMBER").intValue;
		var idList = new List<int> { (int)player.m_OwnedFootballerID };
		new MessageReceiveUserFootballerStocks(message => {
			MessageReceiveUserFootballerStocks stocksMessage = message as MessageReceiveUserFootballerStocks;
			if (stocksMessage != null) {
				if (message.IsSuccessful || message.statusCode == StatusCode.FILTER_RESULT_NOT_FOUND) {
					if (finalRun) {
						bool destNotFound = message.statusCode == StatusCode.FILTER_RESULT_NOT_FOUND;

						StartCoroutine(eStockyard.MakePlayerList(stocksMessage.mTotalCount, stocksMessage.m_FilterCount, stocksMessage.mUserFootballerStocks, destNotFound));
						UpdateList();
					}
					else {
						RecursiveMessage();
					}
					return true;
				}
			}
			// A failed reply ends the chain. Players already sent stay out of the selection and
			// the rest stay in.
			return false;
		}, idList, num,
			// Filters
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.CenterBack),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideBack),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightSideBack),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.DeffensiveHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.CenterHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.OffensiveHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.ShadowStriker),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftMidFielder),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightMidFielder),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightSideHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideAttacker),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightSideAttacker),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.Forward),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftWing),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightWing),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.CenterForward),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.Striker),
			sortCondition.GetKeeperFilterForMessage(),
			// Sort
			sortCondition.GetFilterTypeForMessage(),
			sortCondition.GetFilterValueForMessage(),
			sortCondition.GetSortRoleForMessage(),
			sortCondition.GetSortTypeForMessage(),
			offset
		).Run();
	}

	public void OnClickReset() {
		// Clears the panels and then resets the sell list, whatever the mode.
		ClearPanels();
		eSellManager.Reset();
	}

	public void OnClickSendToReserve() {
		if (StockyardDataManager.mType == StockyardDataManager.StockyardType.PLAYER_SELL)
		{
			//移籍売却リストでは予約送りはできない
			return;
		}
		// カードを予約にする
		SendToReserve();
	}


	/// <summary>
	/// The flag is not reset here, so the scene change and back-button calls repeat each frame
	/// while it stays true.
	/// </summary>
	private void Update() {
		if(m_gotoNextScene) {
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.PLAYER_LIST, false);
			BackButtonManager.Instance.BackButtonProc(gameObject);
		}
	}

	/// <summary>
	/// In sell mode, full means the per-time limit is reached; for example, with a limit of 5, the
	/// fifth selection makes it full. Reserve mode uses the base rule.
	/// </summary>
	public override bool isFull(){
		if (!m_isSellScene){
			return base.isFull();
		}
		else
		{
			return (m_selectedPlayers.Count >= m_selectMaxCountOneTime);
		}
	}

	/// <summary>
	/// Unselected panels go inactive when the selection is full. In reserve mode this does not
	/// happen while selection is blocked from the start, which matches StockPanel.SetPlayer.
	/// Selected panels, found by List.Contains, are left untouched.
	/// </summary>
	public override void UpdatePanelsActiveStatus() {
		bool isSetupInfo = true;
		if ((!m_isSellScene && (!isCannotSelectFromStart()) && (isFull()))
			|| ((m_isSellScene && (isFull()))) ) {
			isSetupInfo = false;
		}

		List<PlayerPanelBase> deletePlayerIndex = eStockyard.ePageManager.ePanelManager.eScroll.FullList;
		for (int i = 0; i < deletePlayerIndex.Count; ++i) {
			PlayerPanelBase currentPlayer = deletePlayerIndex[i];
			if (currentPlayer == null) { continue; }
			if (m_selectedPlayers.Contains(currentPlayer.mPlayer)) {
				continue;
			}
			currentPlayer.setPanelActive(isSetupInfo);
		}
	}



	/// <summary>
	/// Plays the decide sound, and only if the login-day check passes does it open the trade scene,
	/// marked as opened from another scene.
	/// </summary>
	public void OnClickPlayerTransfer() {
		Sound.PlayDecideSE();

		if (TradeUtil.CheckMyTotalLoginDay(true)) {
			TradeScene.mOpenType = TradeScene.OPEN_TYPE.FROM_OTHER_SCENE;
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TRADE, true);
			BackButtonManager.Instance.BackButtonProc(gameObject);
		}
	}


}
