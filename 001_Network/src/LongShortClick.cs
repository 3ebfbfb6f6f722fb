/*
 * Tells a panel's long press from a short tap and reports each, with the panel, to a static
 * LongShortSelectionManager. Pointer down records the time and position. Update fires LongPress
 * once the press passes 0.15 seconds while the pointer is within 34 pixels of where it went down.
 * Pointer up fires ShortPress only if neither that time limit nor a drag came first. Drag events
 * are always passed on through FindInterface.DoParentEventSystemHandler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// ユニットパネル長押し押し時
/// 短押し時を判定する
/// </summary>
[RequireComponent(typeof(PlayerPanelBase))]
public class LongShortClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	//ユニットパネル長押し時
	public static LongShortSelectionManager mSelectionMgr = null;

	public PlayerPanelBase ePanelBase;

	private bool m_isDown;
	private float m_downTime;

	private Vector2 m_downPos;

	private bool m_canBeShort;

	private static float LONG_PRESS_TIME = 0;
	private static float LONG_PRESS_R = 0.0f;
	/// <summary>
	/// Shared by every instance: while it is false, presses are not recorded and neither callback
	/// fires.
	/// </summary>
	private static bool m_clickable;
	public static bool mClickable {
		get {
			return m_clickable;
		}
		set {
			m_clickable = value;
		}
	}
	public bool CanClick () {
		return m_clickable;
	}


	public void OnPointerUp (PointerEventData ped)
	{
		if (CanClick() && m_isDown && m_canBeShort)
			mSelectionMgr.ShortPress(ePanelBase);

        m_isDown = false;
	}

	private void Update()
	{
	
		if (CanClick() && m_isDown)
		{
			var clickTime = Time.time;
			var time = clickTime - m_downTime;
			var dist = (new Vector2(Input.mousePosition.x, Input.mousePosition.y) - m_downPos).magnitude;
			//０．１５秒以上おしていたら入るところ
			//辺ではなく点をタップしたとき反応する
			if (time > 0.15f) {
				// Past 0.15 s with the pointer 34 or more away, nothing fires yet but m_isDown
				// stays set. The long press can still fire on a later frame if the pointer comes
				// back within range before release.
				if(dist < 34f)
				{
					mSelectionMgr.LongPress(ePanelBase);
					m_isDown = false;
				}
			}

			//０．１５秒以上男片できる時を超過したらこのフラグをFalseにする
		    if(time > 0.15f)
		    {
				m_canBeShort = false;
		    }
		}

	}

	public void OnPointerDown (PointerEventData ped)
	{
		if (CanClick())
		{
			m_downTime = Time.time;

			m_downPos = ped.position;

			m_isDown = true;
			m_canBeShort = true;

		}


	}
	public void OnBeginDrag(PointerEventData ped)
	{
		// A drag rules out only the short press; Update can still report a long press afterwards.
		m_canBeShort = false;			//フリックしていたら消す

		FindInterface.DoParentEventSystemHandler<IBeginDragHandler>(transform, (parent) => parent.OnBeginDrag(ped));

	}

	public void OnDrag (PointerEventData ped)
	{

		FindInterface.DoParentEventSystemHandler<IDragHandler>(transform, (parent) => parent.OnDrag(ped));

	}

	public void OnEndDrag(PointerEventData ped)
	{
		FindInterface.DoParentEventSystemHandler<IEndDragHandler>(transform, (parent) => parent.OnEndDrag(ped));

	}

}
