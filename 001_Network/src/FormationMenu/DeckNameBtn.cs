/*
 * Shows a deck's name on a button and lets the player rename it through an input dialog. Init sets
 * the lock state from a Type value, and SetDeckName stores and displays a name. A confirmed rename
 * updates the label, then the edit team's data, then the linked DeckSwitchBtn label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FormationMenu
{
    public class DeckNameBtn : MonoBehaviour
    {
	    public GameObject e_LockBG;
	    public DeckSwitchBtn e_DeckSwitch;

	    private Image m_btnImage = null;
	    private Text m_btnText = null;
        private string m_name = null;

	    void Awake()
	    {
		    // Cached here because SetDeckName and the rename callback write through it, so both
		    // need Awake to have run.
		    m_btnText = this.gameObject.GetComponentInChildren<Text>();
		    m_btnImage = this.gameObject.GetComponent<Image>();
	    }

	    public void Init( Type _type )
	    {
		    LockButton btn = gameObject.GetComponent<LockButton>();
		    if( btn != null )
		    {
			    bool b_lock = true;

			    // Only the default Type value and Entry leave the button unlocked. Every other
			    // type locks it, shows the lock background when one is assigned and hides the
			    // button image.
			    if( _type == default(Type) || _type == Type.Entry )
			    {
				    b_lock = false;
			    }

			    btn.mLocked = b_lock;

			    // ロック時の背景が、nullなこともある。
			    if( e_LockBG != null )
			    {
				    e_LockBG.SetActive( b_lock );
			    }

			    // ロック時に画像がnullなこともある
			    if( m_btnImage != null )
			    {
				    m_btnImage.enabled = !b_lock;
			    }
		    }
	    }

	    public void SetDeckName( string _name)
	    {
		    m_name = _name;
            m_btnText.text = string.Format(TextDataManager.Change("MSG_FORMATION_B_TEAM_NAME_01"), _name);
        }

	    public void OnClickDeckName()
	    {
            Sound.PlayDecideSE();

            string dialog_title = "MSG_FORMATION_T_TEAM_NAME";
            string message = "MSG_FORMATION_D_CHANGE_DECK_NAME_02";
            string name_format = TextDataManager.Change("MSG_FORMATION_D_CHANGE_DECK_NAME_01");
            // The current name, formatted, goes in as the dialog's initial text, along with the 16
            // passed here. A result of 0 is treated as confirmation.
            DialogManager.mInstance.CallAppliDialogBaseInput(TextDataManager.Change(dialog_title), string.Format(name_format, m_name), TextDataManager.Change(message), BaseDialog.ButtonType.OkClose, 16, (dialog, Result) =>
                {
                    if(Result == 0)
                    {
                        BaseDialog baseDialog = (BaseDialog)dialog;
                        string inputStr = baseDialog.GetInputText();
						// A null or empty entry leaves the stored name, the label and the team
						// data as they were.
						if ( inputStr == null || inputStr.Equals( string.Empty ) )
						{
							return;
						}

                        m_name = inputStr;
			            m_btnText.text = string.Format(TextDataManager.Change("MSG_FORMATION_B_TEAM_NAME_01"), m_name);

			            EditTeamData editData = TeamManager.mInstance.mEditTeam;
			            editData.SetDeckName( m_name );

			            if( e_DeckSwitch != null )
			            {
				            e_DeckSwitch.SetDeckLabel( m_name );
			            }
                    }
                }
            );
	    }
    }
}
