/*
 * One toggle row in a ChoiceOkWindow. Turning its toggle on tells the window to select this row's
 * index, and the label view is refreshed on every change. The window assigns the index when it
 * creates the row, equal to the row's position in its list.
 */
using UnityEngine;
using UnityEngine.UI;

//============================================================================
// OKボタン付きパネル
//============================================================================

public class ChoiceOkPanel : MonoBehaviour
{
	//============================================================================
	// 変数(Inspector用).
	//============================================================================
	public Text      e_TextName;
	public Toggle    e_Toggle;
	public LabelToggle e_LabelToggle;
	//============================================================================
	// 変数.
	//============================================================================
	ChoiceOkWindow m_window;
	int m_index;

	//============================================================================
	// メソッド.
	//============================================================================
	public void OnToggleValueChanged()
	{
		// Only the switch to on is reported. The off events raised when the window turns other
		// rows off are ignored, so Select is not re-entered for them.
		if( e_Toggle.isOn && m_window != null )
		{
			m_window.Select( m_index, true );
		}
		e_LabelToggle.UpdateView();
	}

	public void SetWindow( ChoiceOkWindow window, int index )
	{
		m_window = window;
		m_index  = index;
	}

	public void SetName( string name )
	{
		e_TextName.text = name;
	}
}
