/*
 * One tappable entry of a ChoiceWindow. The window gives it its index through SetWindow. A click
 * plays the decide sound and passes that index to the window's Select, which in the base window
 * stores it and closes.
 */
using UnityEngine;
using UnityEngine.UI;

//============================================================================
// 選択用パネル.
//============================================================================

public class ChoicePanel : MonoBehaviour
{
	//============================================================================
	// 変数(Inspector用).
	//============================================================================
	public Text      e_TextName;

	//============================================================================
	// 変数.
	//============================================================================
	ChoiceWindow m_window;
	int m_index;

	//============================================================================
	// メソッド.
	//============================================================================
	public void OnClick()
	{
		// Before SetWindow is called, a click does nothing, not even the sound.
		if( m_window != null )
		{
			Sound.PlayDecideSE();
			m_window.Select( m_index );
		}
	}

	public void SetWindow( ChoiceWindow window, int index )
	{
		m_window = window;
		m_index  = index;
	}

	public void SetName( string name )
	{
		e_TextName.text = name;
	}
}
