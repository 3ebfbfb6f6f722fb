/*
 * Tracks whether a pointer is held down on this UI object. Pointer-down sets the flag, and
 * pointer-up or disabling clears it. IsPress also reads false whenever the component is disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 長押し判定を取るスクリプト
/// </summary>
public class UIPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	//押下判定
	bool m_isPress = false;

	/// <summary>
	/// 押下判定の判定
	/// </summary>
	public bool IsPress
	{
		get { return m_isPress && enabled; }
		private set { m_isPress = value; }
	}

	public void OnPointerDown( PointerEventData eventData )
	{
		IsPress = true;
	}

	public void OnPointerUp( PointerEventData eventData )
	{
		IsPress = false;
	}

	void OnDisable()
	{
		// Clearing on disable means the object always starts unpressed when it is enabled again.
		IsPress = false;
	}
}
