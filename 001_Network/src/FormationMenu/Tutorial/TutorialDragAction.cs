/*
 * Relays Unity EventSystem begin-drag, drag and end-drag callbacks on this object to C# events.
 * Each callback wraps this GameObject and the pointer data in a DragParam. With no subscribers, a
 * callback does nothing.
 */
#pragma warning restore 0075,0067,0107
using UnityEngine;
using UnityEngine.EventSystems;

namespace FormationMenu.Tutorial
{
	public class TutorialDragAction : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// Read-only pair of the object that received the drag and the pointer data for that step
		/// of the drag.
		/// </summary>
		public struct DragParam
		{
			public readonly GameObject         GameObject;
			public readonly PointerEventData   EventData;

			public DragParam( GameObject go, 
			                 PointerEventData ed)
			{
				this.GameObject = go;
				this.EventData  = ed;
			}
		}

		public delegate void OnDragEventHandler( DragParam param);
		public event OnDragEventHandler OnBeginDragEvent;
		public event OnDragEventHandler OnDragEvent;
		public event OnDragEventHandler OnEndDragEvent;

		/// <summary>
		/// イベント：ドラッグ開始
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnBeginDrag (PointerEventData eventData)
		{
			if( this.OnBeginDragEvent != null)
			{
				this.OnBeginDragEvent.Invoke( new DragParam( this.gameObject, eventData));
			}
		}
		
		/// <summary>
		/// イベント：ドラッグ中
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnDrag (PointerEventData eventData)
		{
			if( this.OnDragEvent != null)
			{
				this.OnDragEvent.Invoke( new DragParam( this.gameObject, eventData));
			}
		}
		
		/// <summary>
		/// イベント：ドラッグ終了
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnEndDrag (PointerEventData eventData)
		{
			if( this.OnEndDragEvent != null)
			{
				this.OnEndDragEvent.Invoke( new DragParam( this.gameObject, eventData));
			}
		}
	}
}
