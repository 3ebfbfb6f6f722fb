/*
 * Shows the selected formation's name on a button and opens the formation list window. Start polls
 * each frame until the player team exists, then labels the button from its selected formation
 * index. Init finds the list window by its scene path and registers this button and a callback
 * with it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace FormationMenu
{
	public class FormartionBtn : MonoBehaviour
	{
	    public FormartionList eList;	
	    public Text eFormationText;

	    private int m_currentSetID;

	    IEnumerator Start()
	    {
		    TeamManager manager = TeamManager.mInstance;
		    Team playerTeam;
		    while( true )
		    {
			    playerTeam = manager.mPlayerTeam;
			    if( playerTeam != null )
			    {
				    ChangeLabel( playerTeam.SelectedFormationIndex );
				    break;
			    }

			    yield return true;
		    }
	    }

	    public void Init( FormartionList.CallBackEnd _callback )
	    {
		    GameObject obj = GameObject.Find( "Formation/FormationMenu/CanvasFront(Clone)/FormationWindow" );
		    eList = obj.gameObject.GetComponent<FormartionList>();
		    if( eList )
		    {
			    eList.Init( this, _callback );
            }
        }

	    public void OnClickBtn()
	    {
		    if( eList )
		    {
			    eList.gameObject.SetActive( true );
			    eList.Init();
		    }
	    }

	    public void ChangeLabel( int _id = -1 )
	    {
		    int nextID = _id;
		    // With no argument the index comes from the list's selection, so eList must be set. A
		    // negative selection leaves the label unchanged.
		    if( _id == -1 )
		    {
                int id = eList.mSelectLabelIndex;
                if( id < 0 )
                {
                    return;
                }

			    nextID = id;
		    }

		    if( nextID >= 0 )
		    {
			    m_currentSetID = nextID;
			    // The id indexes Formation.mNames directly.
			    eFormationText.text = string.Format( TextDataManager.Change( "MSG_FORMATION_B_NOW_FORMATION" ), Formation.mNames[m_currentSetID] );
		    }
	    }

	    public void CloseFormationList()
	    {
		    if( eList )
		    {
			    eList.CloseWindow();
		    }
	    }
	}
}
