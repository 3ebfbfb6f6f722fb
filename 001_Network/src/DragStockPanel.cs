/*
 * Handles dragging a stock player panel onto a reserve panel. SetDragPanel hides the source panel
 * and shows its player in ePanel, and OnPointerEnter records a ReservePanel under the pointer as
 * the drop target and enlarges it. OnEndDrag hands the drop to that target. When the target is a
 * ReservePanel it gets EndDrag as its after-action and finishes the drag itself; otherwise EndDrag
 * runs at once, showing the source panel again and hiding this drag object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(StockPanel))]
public class DragStockPanel : DragPanelBase
{
	public StockPanel ePanel;
	public ReservePanel eReservePanel;

	private StockPanel m_playerDragPanel;
	protected StockPanel mDragPanel{
		// Casts the base-class m_dragPanel to StockPanel on first use and keeps the result, so
		// IsSetValidDragPanel is false while no StockPanel is being dragged.
		get { return (m_playerDragPanel == null) ? (m_playerDragPanel = m_dragPanel as StockPanel) : m_playerDragPanel; }
	}
	public bool IsSetValidDragPanel{
		get {
			return (mDragPanel != null) && true;
		}
	}

	public override void OnPointerEnter(PointerEventData ped, GameObject obj){
		PlayerPanelBase _panel = obj.GetComponent<PlayerPanelBase>();
		// Only reserve panels become targets, and only once a drag panel has been set by the base
		// class.
		if(_panel != null && IsSetDragPanel){
			ReservePanel rp = _panel as ReservePanel;
			if(rp != null){
				SetTargetPanel(_panel);
			}
		}
	}

	/// <summary>
	/// EndDrag is registered before DropAction runs, so the reserve panel can call it when its icon
	/// action finishes instead of the drag ending here.
	/// </summary>
	public override void OnEndDrag(PointerEventData ped, GameObject obj){
		ReservePanel rp = m_targetPanel as ReservePanel;
		if(rp != null){
			rp.SetAfterAction(EndDrag);
		}
		DropAction();
		if(rp == null){
			EndDrag(true);
		}
	}

	void EndDrag(bool reset){
		// With reset true the source panel hidden in SetDragPanel is shown again before both
		// references are dropped.
		if(reset && m_dragPanel) m_dragPanel.Disp(true);
		TargetPanelScaleReset();
		m_dragPanel = null;
		m_targetPanel = null;
		gameObject.SetActive(false);
	}

	public override bool IsRouteToParent(PointerEventData ped, GameObject obj = null){
		if(obj == null) return false;
		PlayerPanelBase _panel = obj.GetComponent<PlayerPanelBase>();
		if(_panel != null){
			PlayerPanelBase.Category category = _panel.ePanelCategory;
			if(category == PlayerPanelBase.Category.Icon) return false;
		}
		// Mostly vertical motion is passed to the parent: a delta of (2, 9) gives true, while (9,
		// 2) keeps the drag here. Icon panels and a null object never pass it on.
		return (Mathf.Abs(ped.delta.x) < Mathf.Abs(ped.delta.y)) && true;
	}

	protected override void SetDragPanel(PlayerPanelBase _panel){
		if(_panel != null){
			m_dragPanel = _panel;
			// The source panel is hidden while ePanel, set up in the Drag category with the same
			// player, stands in for it under the pointer.
			m_dragPanel.Disp(false);
			ePanel.SetPlayer(_panel.mPlayer, PlayerPanelBase.Category.Drag, true);
		}
	}

	protected override void SetTargetPanel(PlayerPanelBase _panel){
		if(_panel != null){
			m_targetPanel = _panel;
			IconPanel ip = _panel as IconPanel;
			// Targets are enlarged to this object's scale as a highlight, except IconPanels whose
			// action is disabled.
			if(ip == null || (ip != null && ip.mActionEnable)){
				m_targetPanel.gameObject.transform.localScale = gameObject.transform.localScale;
			}
		}
	}

	public override void DropAction(){
		if(IsSetValidDragPanel && m_targetPanel != null){
			PlayerPanelBase.Category category = m_targetPanel.ePanelCategory;
			// Only Icon-category targets act on a drop; TargetPanelScaleReset then undoes the
			// enlargement from SetTargetPanel.
			if(category == PlayerPanelBase.Category.Icon){
				IconAction();
				TargetPanelScaleReset();
			}
		}
	}

	bool IconAction(){
		ReservePanel rp = m_targetPanel as ReservePanel;
		if(rp != null && rp.mActionEnable){
			// This manager is passed along so that the reserve panel can refer back to the drag in
			// progress.
			rp.IconAction(m_dragPanel, this);
			return true;
		}
		return false;
	}

	protected override void ClickProfile(PlayerPanelBase _panel)
	{
		// A null panel returns without a sound or a window.
		if(_panel == null){
			//許可したFWが見つからなかった時点で、
			//ウィンドウ側で例外の原因をつかみきれてない。
			//暫定的にこっちで処理する			
			return;
		}

		Sound.PlayDecideSE();
		ProfileWindow profileWindow = ProfileWindow.InstantiateProfileWindow ();
		if (profileWindow != null) {
			profileWindow.gameObject.SetActive (true);
			// When the window reports a player, a StockPanel refreshes its shown stats; the window
			// is deleted in either case.
			profileWindow.Init (_panel.mPlayer, (_player) => {
					if (_player != null) {
						StockPanel stockPanel = _panel as StockPanel;
						if (stockPanel != null) {
							stockPanel.SetDispPlayerParams ();
					}
				}
					// 情報ウィンドウ削除
				ProfileWindow.DeleteProfileWindow (profileWindow);
			}, ProfileWindow.Type.CLUBHOUSE);
		}
	}
}
