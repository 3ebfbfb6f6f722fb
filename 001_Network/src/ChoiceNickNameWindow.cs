/*
 * A choice window whose entries are nicknames looked up by id. Each is added as a
 * ChoiceNickNamePanel whose index is its position in the list.
 */
using UnityEngine;
using UnityEngine.UI;

//============================================================================
// あだ名選択用ウィンドウ.
//============================================================================

public class ChoiceNickNameWindow : ChoiceWindow
{
	public void Add( int id )
	{
		NickNameData data = NickNameDataManager.Get(id);
		// If the lookup gives null, the panel is still created and counted, and SetNickName leaves
		// it unfilled.
		GameObject panel_obj = GameObject.Instantiate( e_ObjChoicePanel );
		panel_obj.transform.SetParent( e_ObjScrollArea.transform, false );
		panel_obj.SetActive( true );
		ChoiceNickNamePanel panel = panel_obj.GetComponent<ChoiceNickNamePanel>();
		panel.SetWindow( this, m_choicePanelList.Count );
		panel.SetNickName( data );
		m_choicePanelList.Add( panel );

		updateScrollArea();
	}
}
