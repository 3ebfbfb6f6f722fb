/*
 * Turns pointer input on a UI element into click and long-press notifications for an IPressReciver
 * found on m_ReciveObject. It can also pass drag events up to parent handlers, so a scroll view
 * underneath still scrolls. Pointer down records the time and position. Update fires OnLongPress
 * once the press has lasted 0.15 s while within 34 px of that point. Pointer up fires OnClick only
 * if neither the timeout nor a drag cancelled the click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PressPanel : MonoBehaviour, 
IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    // ===========================================================
	//					挿入Inspecter値
	// ===========================================================
    [SerializeField,Tooltip("通知受け取りオブジェクト\nIPressReciverを実装したコンポーネントを保持している必要があります。")]
    GameObject m_ReciveObject;

    [SerializeField, Tooltip("親オブジェクトに受け取ったドラッグ通知を送付するか")]
    bool m_IsSendDragEventToParent = true;

    // ===========================================================
    //						メンバー変数
    // ===========================================================
    bool m_IsEnablePress = true;
    /// <summary>
    /// True from pointer down until pointer up or a fired long press, so a long press fires at most
    /// once per press.
    /// </summary>
    bool m_IsPointerDown = false;
    /// <summary>
    /// Cleared by the long-press timeout and by a drag start, so a release after either produces no
    /// click.
    /// </summary>
    bool m_IsEnableClick = false;
    Vector2 m_DownPoint = Vector2.zero;
    float m_DownStartTime;
    IPressReciver m_Reciver;
    
    // ===========================================================
	//					Static値
	// ===========================================================
    public static float LongPressTime;
    public static float LongPressRange;

    // ===========================================================
    //						プロパティ
    // ===========================================================
    /// <summary>
    /// 長押し有効
    /// </summary>
    public bool IsEnablePress
    {
        set { m_IsEnablePress = value; }
        get { return m_IsEnablePress; }
    }

    /// <summary>
    /// Resolved lazily with GetComponent and cached; m_ReciveObject must be assigned before first
    /// use.
    /// </summary>
    public IPressReciver Reciver
    {
        get
        {
            if (m_Reciver == null)
            {
                m_Reciver = (IPressReciver)m_ReciveObject.GetComponent(typeof(IPressReciver));
            }
            return m_Reciver;
        }
    }

    public GameObject ReciverObject
    {
        // Clearing the cache makes the next Reciver read resolve against the new object.
        set { m_ReciveObject = value; m_Reciver = null; }
        get { return m_ReciveObject; }
    }

    // ===========================================================
    //					通常Unityメソッド
    // ===========================================================
    void Update()
    {
        if (IsEnablePress && m_IsPointerDown && (Time.time - m_DownStartTime) > 0.15f)
        {
			// Compares the current mouse position with the down position, both in screen pixels.
			// Past 34 px nothing fires yet, but the check repeats every frame while the pointer
			// stays down.
			if (Vector2.Distance (Input.mousePosition, m_DownPoint) < 34f) {
				if (Reciver != null) {
					Reciver.OnLongPress (this);
				}
				m_IsPointerDown = false;
			}
			// Once 0.15 s has passed the click is cancelled, whether or not the long press fired.
			m_IsEnableClick = false;
        }
    }

    // ===========================================================
    //					IPointerHandlerメソッド
    // ===========================================================
    /// <summary>
    /// Raises the pointer down event.
    /// </summary>
    /// <param name="ped">Ped.</param>
    public void OnPointerDown(PointerEventData ped)
    {
        // When disabled the press is not recorded, so the matching pointer up does nothing.
        if (IsEnablePress)
        {
            m_IsPointerDown = true;
            m_DownStartTime = Time.time;
            m_DownPoint = ped.position;
            m_IsEnableClick = true;
        }
    }

    /// <summary>
    /// Raises the pointer up event.
    /// </summary>
    /// <param name="ped">Ped.</param>
    public void OnPointerUp(PointerEventData ped)
    {
        if (IsEnablePress && m_IsPointerDown && m_IsEnableClick && Reciver != null)
        {
            Reciver.OnClick(this);
        }
        // Every release resets both flags, even when no click was sent.
        m_IsPointerDown = false;
        m_IsEnableClick = false;
    }

    // ===========================================================
    //					IDragHandlerメソッド
    // ===========================================================
    /// <summary>
	/// Raises the begin drag event.
	/// </summary>
	/// <param name="ped">Ped.</param>
	public void OnBeginDrag(PointerEventData ped)
	{
		// A drag cancels the pending click but leaves m_IsPointerDown set, so a long press can
		// still fire if the pointer returns within range.
		m_IsEnableClick = false;
        
        if (m_IsSendDragEventToParent)
        {
            // The same event data is handed to handlers found up the parent chain by
            // FindInterface.DoParentEventSystemHandler.
            FindInterface.DoParentEventSystemHandler<IBeginDragHandler>(
                this.transform, (IBeginDragHandler handler) =>
            {
                handler.OnBeginDrag(ped);
            });
        }
    }

    /// <summary>
    /// Raises the drag event.
    /// </summary>
    /// <param name="ped">Ped.</param>
    public void OnDrag(PointerEventData ped)
    {
        if (m_IsSendDragEventToParent)
        {
            FindInterface.DoParentEventSystemHandler<IDragHandler>(
                this.transform, (IDragHandler handler) =>
            {
                handler.OnDrag(ped);
            });
        }
    }

    /// <summary>
	/// Raises the end drag event.
	/// </summary>
	/// <param name="ped">Ped.</param>
	public void OnEndDrag(PointerEventData ped)
	{
        if (m_IsSendDragEventToParent)
        {
            FindInterface.DoParentEventSystemHandler<IEndDragHandler>(
                this.transform, (IEndDragHandler handler) =>
                {
                    handler.OnEndDrag(ped);
                });
        }
	}
}
