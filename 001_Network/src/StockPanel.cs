/*
 * Shows one stockyard player in the stock list. The player display comes from the base panel and
 * the details go through StockPanelInfo. Each time a player is set, the panel reads the shared
 * selection manager on LongShortClick. A selected player gets its one-based selection number. Any
 * other player's info is made inactive while the selection is full, unless selection was blocked
 * from the start.
 */
using UnityEngine;
using UnityEngine.UI;
using Network;

public class StockPanel : PlayerPanelBase {
    public StockPanelInfo eInfo;

	public LongShortClick eClickControl;

	protected override void OnDestroy() {
		eInfo = null;
		base.OnDestroy();
	}

	public override void SetPlayer(Player _player, Category _category = Category.Invalid, bool isDisp = true) {
		base.SetPlayer(_player, _category, isDisp);

		if(eInfo != null && _player != null) {
			eInfo.SetPlayerParams(_player);
		}
		if(_player != null) {
			if (LongShortClick.mSelectionMgr.containsPlayer(_player)) {
				int index = LongShortClick.mSelectionMgr.getPanelIndex(this);
				eInfo.setPanelActive(true);
				updateIndexText(true, (index + 1).ToString());
			}
			else {
				// isSetupInfo is false only when selection is not blocked from the start and is
				// full. Example: with a limit of 3 and 3 selected, unselected panels go inactive.
				bool isSetupInfo = !((!LongShortClick.mSelectionMgr.isCannotSelectFromStart()) && LongShortClick.mSelectionMgr.isFull());
				updateIndexText(false, string.Empty);
				eInfo.setPanelActive(isSetupInfo);
			}
		}
	}

	/// <summary>
	/// Sets the player without displaying it and without touching info or selection state;
	/// SetDispPlayerParams can display it later.
	/// </summary>
	public void SetPlayerOnly(Player _player, Category _category = Category.Invalid)
	{
		base.SetPlayer(_player, _category, false);
	}

	public void SetDispPlayerParams() {
		// The panel is shown only when a player is assigned, and its info is filled from the
		// stored player.
		Disp(m_player != null && true);
		if (eInfo != null && m_player != null) {
			eInfo.SetPlayerParams(m_player);
		}
	}

	public override void updateIndexText(bool disp, string text) {
		eInfo.updateIndexText(disp, text);
	}

	public override void setPanelActive(bool active) {
		eInfo.setPanelActive(active);
	}
}
