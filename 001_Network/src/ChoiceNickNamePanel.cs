/*
 * A choice entry that shows a nickname. Without a NickNamePanel it shows data.text as plain text;
 * otherwise it hides the base text and hands the data to the NickNamePanel.
 */
using UnityEngine;
using UnityEngine.UI;

//============================================================================
// あだ名選択用パネル.
//============================================================================

public class ChoiceNickNamePanel : ChoicePanel
{
	//============================================================================
	// 変数(Inspector用).
	//============================================================================
	public NickNamePanel e_NickNamePanel;

	//============================================================================
	// メソッド.
	//============================================================================
	public void SetNickName( NickNameData data )
	{
		// A null entry leaves the panel unchanged.
		if( data != null )
		{
			if( e_NickNamePanel == null )
			{
				SetName( data.text );
			}
			else
			{
				e_TextName.gameObject.SetActive( false );
				e_NickNamePanel.gameObject.SetActive( true );
				e_NickNamePanel.Init( data );
			}
		}
	}

}
