/*
 * A ScrollRect that treats a short drag as a click. OnBeginDrag remembers the click handler of the
 * EventSystem's currently selected object and where the drag started. OnEndDrag invokes that
 * handler if the pointer moved less than CLICK_POS_THRESHOLD, and then forgets it either way.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 改良されたUI用スクロールレクト
/// UIボタンのコンポーネントはボタン上でスクロールとかすると反応してしまうので
/// OnMouseDragで判定
/// </summary>
public class ScrollRectEx : ScrollRect
{
	private static float CLICK_POS_THRESHOLD = 15.0f;
	private Vector2 m_dragStartPos;
	private IPointerClickHandler m_selectedPointerClickHandler;

	public override void OnBeginDrag( PointerEventData eventData )
	{
		base.OnBeginDrag( eventData );
		//選択されているプレゼントに当たり判定を発生させないようにする
		GameObject go = EventSystem.current.currentSelectedGameObject;
		if( go != null )
		{
			m_selectedPointerClickHandler = go.GetComponent<IPointerClickHandler>();
			// The start position is updated only when something is selected; with no selection the
			// handler is null, so OnEndDrag never uses an old position.
			m_dragStartPos = eventData.position;
		}
		else
		{
			m_selectedPointerClickHandler = null;
		}

	}

	public override void OnEndDrag( PointerEventData eventData )
	{
		base.OnEndDrag( eventData );
		//ドラッグ始点と終点が近ければタップ判定とする
		float distance = Vector2.Distance( m_dragStartPos, eventData.position );
		// A drag from (100,200) to (108,206) covers 10 units and counts as a tap; one of 20 units
		// only scrolls.
		if( distance < CLICK_POS_THRESHOLD && m_selectedPointerClickHandler != null )
		{
			m_selectedPointerClickHandler.OnPointerClick( eventData );
		}
		m_selectedPointerClickHandler = null;
	}


}
