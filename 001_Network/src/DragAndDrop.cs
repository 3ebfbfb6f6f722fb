/*
 * Passes pointer and drag events on a panel item to one shared static DragBase, which does the
 * actual reordering. This component only tracks drag state and works out world positions. At drag
 * start, the DragBase decides whether the gesture belongs to a parent; if so, begin, drag and end
 * all go up the parent chain until end clears the flag. The draggable and clickable switches are
 * static and shared by every instance. Each setter keeps the previous value so StateBack can
 * restore it.
 */
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// ドラッグ操作してアイテムを並べ替える処理.
/// </summary>
[RequireComponent(typeof(PlayerPanelBase))]
public class DragAndDrop : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerEnterHandler,IPointerExitHandler,IPointerDownHandler,IPointerClickHandler
{
	/// <summary>
	/// ドラッグで移動するアイテムの元となるパネル.
	/// </summary>
	public static DragBase mPanel;

	/// <summary>
	/// ドラッグされ中のアイテムがいる平面（高さ）
	/// </summary>
	private 	RectTransform m_DraggingPlane;

	/// <summary>
	/// ドラッグされているかどうか(親に送る場合)
	/// </summary>
	private bool m_routeToParent = false;

	/// <summary>
	/// ドラッグ中
	/// </summary>
	private bool m_isDrag;

	/// <summary>
	/// True if draggable.
	/// </summary>
	private static bool m_draggable = true;

	//マップ時に変更前の状態保存
	private static bool m_preDraggable = true;
	public static bool mDraggable
	{
		get { return m_draggable; }
		set 
		{ 
			// Only one level of history is kept. For example, true, then set false, then set false
			// again: StateBack restores false, not true.
			m_preDraggable = m_draggable;
			m_draggable = value; 
		}
	}
	//マップ時に変更前の状態保存
	private static bool m_preClickable = true;
	/// <summary>
	/// true の場合、クリックを受け付ける
	/// </summary>
	private static bool m_clickable = true;
	public static bool mClickable
	{
		get { return m_clickable; }
		set 
		{ 
			m_preClickable = m_clickable;
			m_clickable = value;
		}
	}

	/// <summary>
	/// 値を戻したい時に呼ぶ
	/// </summary>
	public static void StateBack()
	{
		m_draggable = m_preDraggable;
		m_clickable = m_preClickable;
	}

	//=============================================================
	// 以下 IPointer関係（ドラッグ時と同じように処理する）
	//=============================================================

	/// <summary>
	/// ポインタが入った時
	/// </summary>
	public void OnPointerEnter(PointerEventData ped)
	{
		if (mPanel != null)
		{
			
			mPanel.OnPointerEnter(ped,this.gameObject);
		}
	}
	/// <summary>
	/// ポインタが出た時
	/// </summary>
	public void OnPointerExit(PointerEventData ped)
	{
		if (mPanel != null)
		{
			
			mPanel.OnPointerExit(ped,this.gameObject);
		}
	}

	/// <summary>
	/// ポインタが押された時
	/// </summary>
	public void OnPointerDown(PointerEventData ped)
	{
		if (mPanel != null)
		{
			
			mPanel.OnPointerDown(ped,this.gameObject);
		}
	}

	/// <summary>
	/// ポインタがクリックされた時
	/// </summary>
	public void OnPointerClick(PointerEventData ped)
	{
		// While a gesture is routed to the parent, clicks are not passed on.
		if (!m_clickable)
		{
			return;
		}
		if (mPanel != null)
		{
			if (m_routeToParent == false)
			{
				mPanel.OnClick(ped,this.gameObject);
			}
		}
	}

	//=============================================================
	// ドラッグ処理
	//=============================================================

	/// <summary>
	/// ドラッグ開始
	/// </summary>
	public void OnBeginDrag(PointerEventData ped)
	{
		if (!mDraggable)
		{
			return;
		}

		if (mPanel != null)
		{
			// Decided once per gesture and kept until OnEndDrag clears it.
			m_routeToParent = mPanel.IsRouteToParent(ped,this.gameObject);

			if (m_routeToParent == true)
			{
				//親のドラッグの動きにイベントを伝える
				FindInterface.DoParentEventSystemHandler<IBeginDragHandler>(transform, (parent) =>
				{
					parent.OnBeginDrag(ped);
				});
				return;
			}
			else
			{
				mPanel.OnBeginDrag(ped, this.gameObject);
				Vector3 pos = SetDraggedPosition(ped);

				// When nothing is under the pointer, later positions use this item's own rect as
				// the plane.
				m_DraggingPlane = transform as RectTransform;


				mPanel.SetPos(pos);
			}
		}
		// Reached even when mPanel is null. OnApplicationPause uses it to end a drag still in
		// progress.
		m_isDrag = true;
	}

	//ドラッグ中
	public void OnDrag(PointerEventData ped)
	{
		if (m_routeToParent == true)
		{
			//親のドラッグの動きにイベントを伝える
			FindInterface.DoParentEventSystemHandler<IDragHandler>(transform, (parent) =>
			{
				parent.OnDrag(ped);
			});
			return;
		}

		if (mPanel != null)
		{
			mPanel.SetPos(SetDraggedPosition(ped));

			mPanel.OnDrag(ped,this.gameObject);
		}
	}

	/// <summary>
	/// ドラッグ終了
	/// </summary>
	public void OnEndDrag(PointerEventData ped)
	{
		if (m_routeToParent == true)
		{
			//親のドラッグの動きにイベントを伝える
			FindInterface.DoParentEventSystemHandler<IEndDragHandler>(transform, (parent) =>
			{
				parent.OnEndDrag(ped);
			});
			// Cleared only at drag end, so the next gesture decides routing again.
			m_routeToParent = false;
			return;
		}

		if (mPanel != null)
		{
			mPanel.OnEndDrag(ped,this.gameObject);
		}
		m_isDrag = false;
	}

	private Vector3 SetDraggedPosition(PointerEventData data)
	{

		// The plane follows the rect under the pointer, so the position lies in that rect's plane.
		// A zero vector is returned when the screen point cannot be projected onto it.
		if(data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null )
		{
			m_DraggingPlane = data.pointerEnter.transform as RectTransform;
		}

		Vector3 pos;
		if(RectTransformUtility.ScreenPointToWorldPointInRectangle( m_DraggingPlane,  data.position, data.pressEventCamera, out pos) == true )
		{


			return pos;
		}

		return new Vector3();
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus == false)
		{
			// When the app resumes with a drag still in progress, the drag is ended using null
			// event data.
			if (m_isDrag == true)
			{
				OnEndDrag(null);
			}
		}
	}
}
