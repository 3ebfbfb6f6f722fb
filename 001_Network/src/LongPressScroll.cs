/*
 * Adds drag handling to LongPress. When m_routeToParent is true, each of the three drag callbacks
 * hands its event to FindInterface.DoParentEventSystemHandler with a callback that invokes the
 * matching handler on the parent it supplies. When the flag is false, drag events stop at this
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LongPressScroll : LongPress, IBeginDragHandler, IDragHandler, IEndDragHandler 
{
    bool m_routeToParent = false;

    #region IBeginDragHandler implementation
    public void OnBeginDrag (PointerEventData ped)
    {
        if(m_routeToParent)
        {
            FindInterface.DoParentEventSystemHandler<IBeginDragHandler>( transform , (parent) => parent.OnBeginDrag(ped));
        }
    }
    #endregion
    #region IDragHandler implementation
    public void OnDrag (PointerEventData ped)
    {
        if (m_routeToParent)
        {
            FindInterface.DoParentEventSystemHandler<IDragHandler>(transform, (parent) => parent.OnDrag(ped));
        }
    }

    #endregion
    #region IEndDragHandler implementation

    public void OnEndDrag(PointerEventData ped)
    {
        if (m_routeToParent)
        {
            FindInterface.DoParentEventSystemHandler<IEndDragHandler>(transform, (parent) => parent.OnEndDrag(ped));
        }
    }
    #endregion
}
