/*
 * Makes a UI object follow the pointer by setting its position to the pointer's screen position on
 * each drag event; beginning and ending a drag do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UguiDragEventReceiver : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    public void OnBeginDrag(PointerEventData ped)
    {
    }

    public void OnDrag(PointerEventData ped)
    {
        transform.position = ped.position;
    }

    public void OnEndDrag(PointerEventData ped)
    {
    }
}
