/*
 * Runs a guild member management dialog. SetData fills the button slots in order with consecutive
 * ButtonType values, starting from leader change or sub-leader change by view type, and hides
 * slots left over. It also locks buttons from the current guild data. A click on a locked button
 * shows a message, while an unlocked one records its type and finishes the dialog with Yes. The
 * back button or close finishes it with Close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnionClient;

public class UnionHumanResourceWindow : Dialog 
{
	[Serializable]
	public struct ButtonParam
	{
		public Button m_Button;
		public Text m_Text;
		public UnionHumanResourceWindow.ButtonType m_ButtonType;
		public LockImage m_LockImage;
		/// <summary>
		/// Set by SetData and checked by ClickMainButton to refuse the action.
		/// </summary>
		public bool m_BlockFlag;
	}
	/// <summary>
	/// ギルドメンバー管理表示タイプ.
	/// </summary>
	public enum Type
	{
		LEADER			= 0,
		SUB_LEADER
	}

	public enum ButtonType
	{
		LEADER_CHANGE	= 0		,
		SUB_LEADER_CHANGE		,
		MEMBER_DISCHAGE			,
		NUM
	}

	public Text e_TitleText;
	public Text e_InfomationText;
	public ButtonParam[] e_ButtonParam = new ButtonParam[(int)ButtonType.NUM];
	/// <summary>
	/// Stays NUM when the dialog is closed without choosing.
	/// </summary>
	private ButtonType m_selectedButtonType = ButtonType.NUM;

	/// <summary>
	/// Indexed by ButtonType value, not by slot.
	/// </summary>
	private readonly string [] m_buttonNameId = { "MSG_GUILD_B_LEADER", "MSG_GUILD_B_SUBLEADER", "MSG_GUILD_B_KICK2"};

	/// <summary>
	/// アプリケーション終了時に呼び出される.
	/// </summary>
	void OnApplicationQuit()
	{
		GameObject.Destroy(this);
	}

	public void SetData(Type type)
	{
		string s = string.Empty;

		if( null != e_TitleText )
		{
			s = TextDataManager.Change( "MSG_GUILD_T_MENUTITLE" );
			e_TitleText.text = s;
		}
		if( null != e_InfomationText )
		{
			s = TextDataManager.Change( "MSG_GUILD_T_MENUGUID" );
			e_InfomationText.text = s;
		}

		ButtonType l_type = ButtonType.LEADER_CHANGE;
		if( Type.SUB_LEADER == type )
		{
			l_type = ButtonType.SUB_LEADER_CHANGE;
		}
		Guild g = null;
		if( null != UnionMessenger.Instance )
		{
			g = UnionMessenger.Instance.mGuild;
		}
		for( int i = 0 ; i < (int)ButtonType.NUM ; ++i )
		{
			bool l_active	= true;
			// In the sub-leader view, slots 0 and 1 get SUB_LEADER_CHANGE and MEMBER_DISCHAGE, and
			// slot 2 is hidden.
			if( l_type < ButtonType.NUM )
			{
				if( null != e_ButtonParam[i].m_Text )
				{
					s = TextDataManager.Change( m_buttonNameId[(int)l_type] );
					e_ButtonParam[i].m_Text.text = s;
				}
				e_ButtonParam[i].m_ButtonType = l_type;

				bool l_lockFlag = false;
				// Without a guild, lock flags keep whatever values they had before.
				if( null != g )
				{
					// A one-member guild locks every button; leader change is also locked when
					// both sub-master ids are 0.
					if( g.guild_member_count == 1 )
					{
						l_lockFlag = true;
					}
					if( !l_lockFlag && (int)l_type == 0  )		// リーダー選択が有効かどうか   
					{
						if( g.sub_master1_user_id == 0 &&
							g.sub_master2_user_id == 0 )		// サブリーダーが一人でもいれば有効    
						{
							l_lockFlag = true;
						}
					}
					if( null != e_ButtonParam[i].m_LockImage )
					{
						e_ButtonParam[i].m_LockImage.mLocked = l_lockFlag;
					}
					e_ButtonParam[i].m_BlockFlag = l_lockFlag;
				}
				
				// Advances to the next type for the next slot; reaching NUM hides the remaining
				// slots.
				++l_type;
			}
			else
			{
				l_active = false;
			}
			if( null != e_ButtonParam[i].m_Button )
			{
				e_ButtonParam[i].m_Button.gameObject.SetActive( l_active );
			}
		}
	}

	private void Update()
	{
		BackButtonManager.Instance.BackButtonProc( gameObject, ClickClose );

	}

	public void ClickClose()
	{
		Sound.PlayCancelSE();
		Finish( (int)SELECT_BUTTON.CLOSE );
		SetClose( true );
	}

	public void ClickMainButton( int ofs )
	{
		// ofs is a slot index into e_ButtonParam.
		if( e_ButtonParam[ofs].m_BlockFlag )
		{
			string message = TextFormatter.Format(TextDataManager.Change("MSG_GUILD_D_ADMIN_NO_MEMBER"));
			DialogManager.mInstance.CallAppliDialogBase( message, BaseDialog.ButtonType.Ok, null );
			Sound.PlayCancelSE();
		}
		else
		{
			// Stores the type assigned by SetData, which may differ from the slot number.
			m_selectedButtonType = e_ButtonParam[ofs].m_ButtonType;
			Sound.PlayDecideSE();
			Finish( (int)SELECT_BUTTON.YES );
			SetClose( true );
		}
	}

	public UnionHumanResourceWindow.ButtonType GetResultType()
	{
		return m_selectedButtonType;
	}
}
