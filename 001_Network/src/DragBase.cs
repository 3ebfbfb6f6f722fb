/*
 * DragBase is an inert pointer-event receiver that stores itself in two DragAndDrop holders and
 * starts hidden. DragPanelBase adds drag-to-swap. OnBeginDrag records the pressed non-Icon panel
 * and hides its frame. OnPointerEnter takes an Icon panel as the drop target while a drag is
 * active. OnEndDrag hands the dragged panel to that IconPanel's IconAction and then restores all
 * state. The drag object is active only between begin and end drag. Clicks on non-Icon panels open
 * a profile window for the panel's player.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragBase : MonoBehaviour
{

	/// <summary>
	/// Sets both the static DragAndDrop and RentalPlayerSetting.DragAndDrop to point at this
	/// object, with dragging and clicking enabled.
	/// </summary>
	public void InitLink()
	{
		DragAndDrop.mPanel = this;
		DragAndDrop.mDraggable = true;
		DragAndDrop.mClickable = true;

		RentalPlayerSetting.DragAndDrop.mPanel = this;
		RentalPlayerSetting.DragAndDrop.mDraggable = true;
		RentalPlayerSetting.DragAndDrop.mClickable = true;
	}

	protected RectTransform m_rectTrans;
	/// <summary>
	/// The object hides itself on wake; DragPanelBase shows it only for the duration of a drag.
	/// </summary>
	protected virtual void Awake()
	{
		m_rectTrans = gameObject.GetComponent<RectTransform>();
		
		gameObject.SetActive(false);
	}

	public virtual void SetPos(Vector3 pos)
	{
		m_rectTrans.position = pos;
	}

	public virtual void OnClick(PointerEventData ped, GameObject obj)
	{
		
	}
	public virtual void OnPointerDown(PointerEventData ped, GameObject obj)
	{
		
	}
	public virtual void OnPointerEnter(PointerEventData ped, GameObject obj)
	{
		
	}
	public virtual void OnPointerExit(PointerEventData ped, GameObject obj)
	{
		
	}
	public virtual void OnBeginDrag(PointerEventData ped, GameObject obj)
	{
		
	}
	public virtual void OnEndDrag(PointerEventData ped, GameObject obj)
	{
		
	}
	public virtual void OnDrag(PointerEventData ped, GameObject obj)
	{
		
	}

	public virtual bool IsRouteToParent(PointerEventData ped, GameObject obj)
	{
		return false;
	}
}

public class DragPanelBase : DragBase
{

	protected PlayerPanelBase m_dragPanel;
	protected PlayerPanelBase m_targetPanel;
	protected RectTransform m_canvasRect;
	protected Player m_player;

	
	public PlayerPanelBase mTarget{get{return m_targetPanel;}}
	public bool IsSetDragPanel{get{return m_dragPanel != null && true;}}
	/// <summary>
	/// The parent's RectTransform is cached as the canvas rect before base.Awake deactivates the
	/// object.
	/// </summary>
	protected override void Awake()
	{
		var obj = transform.parent.gameObject;
		if(obj){
			m_canvasRect = obj.GetComponent<RectTransform>();
		}
		base.Awake();
	}
	protected virtual void OnDestroy()
	{
		m_dragPanel = null;
		m_targetPanel = null;
		m_canvasRect = null;
		m_player = null;
	}
	//押された時
	public override void OnPointerDown(PointerEventData ped, GameObject obj)
	{
		PlayerPanelBase panel = obj.GetComponent<PlayerPanelBase>();
		if(panel != null) {
			panel.OnPointerDown();
		}
	}
	//クリック
	public override void OnClick(PointerEventData ped, GameObject obj)
	{
		PlayerPanelBase panel = obj.GetComponent<PlayerPanelBase>();
		if(panel == null){ return; }
		// Icon panels are drop targets rather than players, so clicking one opens no profile.
		if(panel.ePanelCategory == PlayerPanelBase.Category.Icon){ return; }
		ClickProfile(panel);
	}

	//ポインターが入った
	public override void OnPointerEnter(PointerEventData ped, GameObject obj)
	{	
		PlayerPanelBase panel = obj.GetComponent<PlayerPanelBase>();
		if(panel != null) {
			// A target is only taken while a drag is in progress, and only an Icon panel
			// qualifies.
			if(IsSetDragPanel){
				if(panel.ePanelCategory == PlayerPanelBase.Category.Icon){
					SetTargetPanel(panel);
				}
			}
		}
	}

	public override void OnPointerExit(PointerEventData ped, GameObject obj)
	{
		// Leaving any panel drops the current target and puts its scale back to 1.
		ResetTarget();
		PlayerPanelBase panel = obj.GetComponent<PlayerPanelBase>();
		if(panel != null) {
			panel.OnPointerExit();
		}
	} 

	/// <summary>
	/// パネルのドラッグ開始
	/// </summary>
	public override void OnBeginDrag(PointerEventData ped, GameObject obj)
	{
		if(obj == null){ return; }
		PlayerPanelBase panel = obj.GetComponent<PlayerPanelBase>();
		if(panel == null){ return; }
		PlayerPanelBase.Category cate = panel.ePanelCategory;
		// Icon panels cannot be dragged.
		if(cate == PlayerPanelBase.Category.Icon){ return; }
		
		gameObject.SetActive(true);
		// Reset runs before SetDragPanel so a panel left hidden by an earlier drag is shown again.
		Reset();
		SetDragPanel(panel);
	}

	public override void OnEndDrag(PointerEventData ped, GameObject obj)
	{
		// DropAction must run before Reset, because Reset clears both the dragged and the target
		// panel.
		DropAction();
		Reset();
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// スワイプ時の上下左右可不可判定
	/// </summary>
	/// <returns><c>true</c>, if route to parent was ised, <c>false</c> otherwise.</returns>
	public override bool IsRouteToParent(PointerEventData ped, GameObject obj = null)
	{
		// True when the movement is more vertical than horizontal: delta (2, 5) returns true,
		// while (5, 2) and (3, 3) return false.
		return (Mathf.Abs(ped.delta.x) < Mathf.Abs(ped.delta.y) && true);
	}

	//ドラッグオブジェクト設定
	protected virtual void SetDragPanel(PlayerPanelBase _panel)
	{
		if(_panel == null){ return; }
		
		m_dragPanel = _panel;
		// The source panel's frame stays hidden while it is dragged; Reset shows it again.
		m_dragPanel.Disp(false);	
		m_player = _panel.mPlayer;
	}
	//交換ボタンの上に乗ったときに入る
	protected virtual void SetTargetPanel(PlayerPanelBase _panel)
	{
		if(_panel != null){
			m_targetPanel = _panel;
			// The target takes this drag object's scale until TargetPanelScaleReset sets it back
			// to (1,1,1).
			m_targetPanel.gameObject.transform.localScale = gameObject.transform.localScale;
		}
	}
	//ドラッグ状態リセット
	public virtual void Reset()
	{
		if(m_dragPanel){
			m_dragPanel.Disp(true);	
		}
		TargetPanelScaleReset();
		m_dragPanel = null;	
		m_targetPanel = null;		
	}

	//アイコンから外れたら
	public virtual void ResetTarget()
	{
		TargetPanelScaleReset();
		m_targetPanel = null;
	}

	protected void TargetPanelScaleReset()
	{
		if(m_targetPanel){
			m_targetPanel.gameObject.transform.localScale = new Vector3(1,1,1);
		}
	}

	//ドロップ時の挙動
	public virtual void DropAction()
	{
		// A drop does nothing unless both a dragged panel and a target are set; an Icon target
		// that is not an IconPanel only gets its scale reset.
		if(m_dragPanel != null && m_targetPanel != null)
		{
			PlayerPanelBase.Category cate = m_targetPanel.ePanelCategory;
			if(cate == PlayerPanelBase.Category.Icon)
			{
				IconPanel iconPanel = m_targetPanel as IconPanel;
				if(iconPanel != null){
					iconPanel.IconAction(m_dragPanel);
				}
				TargetPanelScaleReset();
			}
		}
	}

	protected virtual void ClickProfile(PlayerPanelBase _panel)
	{
		if(_panel == null){ return; }
		// The decide sound plays even if no window is returned, and the callback passed to Init
		// deletes the window.
		ProfileWindow profileWindow = ProfileWindow.InstantiateProfileWindow();
		Sound.PlayDecideSE();
		if (profileWindow != null)
		{
			profileWindow.gameObject.SetActive(true);
			profileWindow.Init(_panel.mPlayer, _ => {
				ProfileWindow.DeleteProfileWindow(profileWindow);
			});
		}
	}
	
}
