/*
 * A window for moving a user account onto this device: the user types an ID and password, and the
 * window sends them with device details and the admin ID to the server through
 * Network.MessageChangeUserTerminal. OpendWindow resets the inputs, fills the labels and stores
 * the caller's callback. OnInputEndCheck unlocks OK once both fields have text. OnButtonClickOK
 * sends the request, and callbackMessage turns each result code into a dialog. On success the
 * returned region and language are saved, and closing the window reports back through the
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DataBase;
using A;
using System;



public class DeviceChangeView : MonoBehaviour
{
	/// <summary>
	/// Receives the close result. CloseWindow, the only caller shown, always passes 0.
	/// </summary>
	public delegate void Callback( int result );

	private Callback m_callback;

	public InputField eInputFieldId;
	public InputField eInputFieldPass;
	public Text eTextDescriptionPass;
	public Text eTextInput;
	public Text eTextInvite;
	public Text eTextOk;
	public Text eTextPasswordReset;
	public Text eTitleText;
	public Text eAttentionText;
	public LockLabelButton eButtonOk;

	/// <summary>
	/// Only OnButtonClickCancel sets this. Once it is true, the OK, Cancel and password-reset
	/// handlers all return early until OpendWindow clears it.
	/// </summary>
	private bool m_isPushButton;

	private string m_inputStrId = string.Empty;
	private string m_inputStrPass = string.Empty;

	/// <summary>
	/// Runs every frame so that the device back button, handled by BackButtonManager, acts like the
	/// Cancel button while this window is on the list.
	/// </summary>
	void Update()
	{
		BackButtonManager.Instance.BackButtonProc(this.gameObject, this.OnButtonClickCancel);
	}

	/// <summary>
	/// コールバック処理＆オブジェクトの有効非有効切り替え
	/// </summary>
	public void OpendWindow( Callback callback )
	{
		// Clears the inputs and locks OK, so a reopened window never shows or submits the previous
		// attempt's ID and password.
		m_inputStrId = string.Empty;
		eInputFieldId.text		= this.m_inputStrId;
		m_inputStrPass = string.Empty;
		eInputFieldPass.text	= this.m_inputStrPass;
		eButtonOk.mLocked		= true;


		// The label texts are looked up by key through TextDataManager.Change each time the window
		// opens, so they follow the current language.
		this.eTextDescriptionPass.text	= TextDataManager.Change( "MSG_CHANGEUSERTERMINAL_T_TEXT" );
		this.eTextInvite.text	= TextDataManager.Change( "MSG_CHANGEUSERTERMINAL_T_ID" );
		this.eTextInput.text	= TextDataManager.Change( "MSG_CHANGEUSERTERMINAL_T_PASS" );
		this.eTextOk.text		= TextDataManager.Change( "MSG_COMMON_B_OK" );
		this.eTextPasswordReset.text		= TextDataManager.Change( "MSG_COMMON_B_PASSWORD_RESET" );
		this.eTitleText.text		= TextDataManager.Change( "MSG_CHANGEUSERTERMINAL_T_TITLE" );

		this.eAttentionText.text = TextDataManager.Change( "MSG_SETTINGS_T_SUPPLEMENT" );

		// Registers this window with the back-button manager. CloseWindow undoes this step and the
		// DeactivateChildren step in the same order.
		BackButtonManager.Instance.AddList( this.gameObject, false );

		GameStateManager.DeactivateChildren( this.gameObject, true );

		this.gameObject.SetActive( true );

		// The callback is stored last, after the window is shown. A second OpendWindow call
		// replaces the previous callback.
		this.m_callback = callback;
		this.m_isPushButton = false;
	}

	/// <summary>
	/// Closes the window and notifies the caller with 0. Cancel, the success dialog and the
	/// blacklist dialog all reach this path.
	/// </summary>
	public void CloseWindow()
	{
		BackButtonManager.Instance.DeleteList( this.gameObject );

		GameStateManager.DeactivateChildren( this.gameObject, false );

		this.gameObject.SetActive( false );

		if ( this.m_callback != null )
		{
			this.m_callback( 0 );
		}
	}

	/// <summary>
	/// Accepts only ASCII letters and digits and needs at least one lowercase letter, one uppercase
	/// letter and one digit. For example, "Ab1" gives true, "ab1" gives false, and "Ab1!" returns
	/// false at the '!'. An empty string gives false because none of the flags get set.
	/// </summary>
	private bool isEnablePassword( string str_password )
	{
		bool lower = false;
		bool upper = false;
		bool digit = false;

		if (str_password == null)
			return false;

		for (int i = 0; i < str_password.Length; i++)
		{
			if ('a' <= str_password[i] && str_password[i] <= 'z')
			{
				lower = true;
			}
			else if ('A' <= str_password[i] && str_password[i] <= 'Z')
			{
				upper = true;
			}
			else if ('0' <= str_password[i] && str_password[i] <= '9')
			{
				digit = true;
			}
			else
			{
				// それ以外が判べされた場合
				return false;
			}
		}
		bool result = lower && upper && digit && (true);

		return result;
	}

	/// <summary>
	/// Unlocks OK only when both the ID and the password are non-empty. Neither field's content is
	/// checked any further here.
	/// </summary>
	public void OnInputEndCheck()
	{
		string id	= eInputFieldId.text;
		string pass = eInputFieldPass.text;

		bool enable = true;

		//未入力時
		if ( string.IsNullOrEmpty( id ) )
		{
			enable = false;
		}
		if ( string.IsNullOrEmpty( pass ) )
		{
			enable = false;
		}

		eButtonOk.mLocked = !enable;
	}

	/// <summary>
	/// flg false sends null as the last constructor argument and flg true sends 1. The true form is
	/// sent only from the ID-already-exists dialog, when that dialog's button 1 is pressed. The
	/// reply goes to callbackMessage in both cases.
	/// </summary>
	private void sendChangeUserTerminal( bool flg )
	{
		// 管理ＩＤ
		string adminId	= NetworkManager.GetInstance( ).getUniqueID( );
		string inputID = eInputFieldId.text;
		string inputPass = eInputFieldPass.text;

		if ( !flg )
		{
			new Network.MessageChangeUserTerminal( callbackMessage, adminId, inputID, inputPass, GameStateManager.GetDeviceModel( ), UUIDUtility.Get( ), GameStateManager.GetDeviceOS( ), null ).Awake( );
		}
		else
		{
			new Network.MessageChangeUserTerminal( callbackMessage, adminId, inputID, inputPass, GameStateManager.GetDeviceModel( ), UUIDUtility.Get( ), GameStateManager.GetDeviceOS( ), 1 ).Awake( );
		}
	}

	/// <summary>
	///	ボタン OK
	/// </summary>
	public void OnButtonClickOK()
	{
		if ( this.m_isPushButton )
		{
			return;
		}

		Sound.PlayDecideSE();

		sendChangeUserTerminal( false );
	}

	/// <summary>
	/// ボタン Cancel
	/// </summary>
	public void OnButtonClickCancel()
	{
		if ( this.m_isPushButton )
		{
			return;
		}
		this.m_isPushButton = true;

		Sound.PlayCancelSE();

		this.CloseWindow();
	}

	/// <summary>
	/// ボタン パスワード変更
	/// </summary>
	public void OnButtonClickPasswordReset()
	{
		if ( this.m_isPushButton )
		{
			return;
		}
		Sound.PlayDecideSE();
		// The language ID is read before the asynchronous URL request, and the lambda uses that
		// value. With ID 2, the page opened is the returned URL followed by "?lang=2".
		int languageID = (int)SaveDataManager.Data.m_LanguageID;
		CreateUrlManager.Publisher_PasswordReminderUrl( CreateUrlManager.PUBLISHER.DEFAULT, delegate (string url) {
			Application.OpenURL(url+ "?lang=" + languageID);
		} );
	}

	/// <summary>
	/// 通信結果
	/// </summary>
	private bool callbackMessage( Network.MessageBase message )
	{
		if ( message == null )
		{
			return false;
		}

		bool handled = false;

		if ( message.api == Network.MessageType.CHANGE_USER_TERMINAL )
		{
			string text = string.Empty;
			Network.MessageChangeUserTerminal response = (Network.MessageChangeUserTerminal)message;

			if ( response.IsSuccess( ) )
			{
				// mUserList[0] is the only account read on success. Changing the language clears
				// the MenuCommon instance when one exists.
				bool isChangeLanguage = false;
				if ( (int)SaveDataManager.Data.m_LanguageID != response.mUserList[0].language_id )
				{
					if ( MenuCommon.IsInstance )
					{
						MenuCommon.InstanceClear();
					}
					isChangeLanguage = true;
				}

				SaveDataManager.Data.region_id = response.mUserList[0].region_id;
				SaveDataManager.Data.m_LanguageID = (Language)response.mUserList[0].language_id;

				// The resolution setting is derived from the new region and saved together with
				// the region and language in one Save call.
				if ( RegionDataManager.IsHighSpecResolution( SaveDataManager.Data.region_id ) )
				{
					SaveDataManager.Data.m_Resolution = CommonParam.RESOLUTION.HIGH_SPEC;
				}
				else
				{
					SaveDataManager.Data.m_Resolution = CommonParam.RESOLUTION.NORMAL_SPEC;
				}
				SaveDataManager.Save();

				text = TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_001" );
				// The text is reloaded after CloseWindow, so the caller's callback runs before the
				// new language's texts are set up.
				DialogManager.mInstance.CallAppliDialogBase( text, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int button ) {
					this.CloseWindow();
					if ( isChangeLanguage && TextDataManager.IsExistInstance )
					{
						TextDataManager.Instance.Clear();
						TextDataManager.Instance.LocalSetup();
					}
				}, true, null, false, TextAnchor.UpperCenter );
				handled = true;
			}
			else if ( response.ResultCode == Network.StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST )
			{
				text = TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_003" );
				// Each account in the list adds one formatted line (club name, level). Lines are
				// joined with "\n", with no trailing newline. The list is appended straight after
				// the main message.
				if ( response.mUserList != null )
				{
					string format = TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_003_SUB" );
					string users = string.Empty;
					for ( int i = 0; i < response.mUserList.Count; i++ )
					{
						DivisionUser user = response.mUserList[i];
						users += TextFormatter.Format( format, new object[] { user.club_name, user.level } );
						if ( i != response.mUserList.Count - 1 )
						{
							users += "\n";
						}
					}
					text += users;
				}
				DialogManager.mInstance.CallAppliDialogError( text, BaseDialog.ButtonType.YesNoClose, delegate ( Dialog dialog, int button ) {
					if ( button == 1 )
					{
						sendChangeUserTerminal( true );
					}
				}, response.ResultCode, true, null );
				handled = true;
			}
			else if ( response.ResultCode == Network.StatusCode.TERMINAL_CHANGE_USER_PASSWORD_IS_NOT_CORRECT )
			{
				text = TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_013" );
				DialogManager.mInstance.CallAppliDialogError( text, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int button ) { }, response.ResultCode, true, null );
				handled = true;
			}
			else if ( response.ResultCode == Network.StatusCode.OWNER_NOT_FOUND )
			{
				text = TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_013" );
				text = TextFormatter.Format( text, new object[] { (int)response.ResultCode } );
				DialogManager.mInstance.CallAppliDialogError( text, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int button ) { }, response.ResultCode, true, null );
				handled = true;
			}
			else if ( response.ResultCode == Network.StatusCode.TERMINAL_CHANGE_USER_BANNED )
			{
				text = TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_009" );
				string changedAt = response.mTerminalChangedAt;
				DateTime changedTime = new DateTime();
				// The wait is the change time plus one hour, minus
				// GameStateManager.GetTimeZoneTypeTime(0), rounded up to whole minutes. Example: a
				// change at 10:00 checked at 10:20:30 leaves 39 minutes 30 seconds, so 39 + 1 =
				// 40. A result of 0 is shown as 1. If the time cannot be parsed, the message is
				// shown unformatted.
				if ( changedAt != null && DateTime.TryParse( changedAt, out changedTime ) )
				{
					changedTime = changedTime.AddHours( 1d );
					TimeSpan remain = changedTime - GameStateManager.GetTimeZoneTypeTime( 0 );
					int minutes = (int)remain.TotalMinutes;
					if ( remain.Seconds > 0 )
					{
						minutes++;
					}
					if ( minutes == 0 )
					{
						minutes = 1;
					}
					text = TextFormatter.Format( text, new object[] { minutes } );
				}
				DialogManager.mInstance.CallAppliDialogError( text, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int button ) { }, response.ResultCode, true, null );
				handled = true;
			}
			else if ( response.ResultCode == Network.StatusCode.TERMINAL_CHANGE_USER_PASSWORD_BANNED )
			{
				string bannedAt = response.mPasswordBannedAt;
				DateTime bannedTime = new DateTime();
				if ( bannedAt != null && DateTime.TryParse( bannedAt, out bannedTime ) )
				{
					// Waits longer than 60 minutes are shown in hours as the whole-hour part + 1.
					// For example, 2 hours 10 minutes gives 3. Shorter waits are rounded up to
					// minutes, so 45 minutes 20 seconds gives 46, with 1 as the minimum. If the
					// timestamp is missing or cannot be parsed, text keeps its initial empty
					// value.
					TimeSpan remain = bannedTime - GameStateManager.GetTimeZoneTypeTime( 0 );
					if ( remain.TotalMinutes > 60d || remain.TotalMinutes == 60d && remain.Seconds != 0 )
					{
						int hours = (int)remain.TotalHours + 1;
						text = TextFormatter.Format( TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_007" ), new object[] { hours } );
					}
					else
					{
						int minutes = (int)remain.TotalMinutes;
						if ( remain.Seconds > 0 )
						{
							minutes++;
						}
						if ( minutes == 0 )
						{
							minutes = 1;
						}
						text = TextFormatter.Format( TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_007_MINUTESLEFT" ), new object[] { minutes } );
					}
				}
				DialogManager.mInstance.CallAppliDialogError( text, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int button ) { }, response.ResultCode, true, null );
				handled = true;
			}
			else if ( response.ResultCode == Network.StatusCode.TERMINAL_CHANGE_BLACKLIST )
			{
				// This is the only error branch whose dialog closes the window, which also runs
				// the stored callback.
				text = TextDataManager.Change( "MSG_ERROR_94" );
				text = TextFormatter.Format( text, new object[] { (int)response.ResultCode } );
				DialogManager.mInstance.CallAppliDialogError( text, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int button ) {
					this.CloseWindow();
				}, response.ResultCode, true, null );
				handled = true;
			}
			else if ( response.ResultCode == Network.StatusCode.TERMINAL_CHANGE_LIMIT_INVITATION )
			{
				text = TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_011" );
				DialogManager.mInstance.CallAppliDialogError( text, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int button ) { }, response.ResultCode, true, null );
				handled = true;
			}
			else if ( response.ResultCode == Network.StatusCode.TERMINAL_CHANGE_PASSWORD_ERROR_COUNT )
			{
				text = TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_005" );
				string changedAt = response.mTerminalChangedAt;
				DateTime changedTime = new DateTime();
				if ( changedAt != null && DateTime.TryParse( changedAt, out changedTime ) )
				{
					// Date and time are joined into one format argument here, while the
					// TERMINAL_CHANGE_LIMIT_UUID branch passes them as two separate arguments.
					text = TextFormatter.Format( text, new object[] { changedTime.ToString( GameCommonManager.GetYMD( GameCommonManager.YMDType.NORMAL ) ) + changedTime.ToString( GameCommonManager.GetHMS( true ) ) } );
				}
				DialogManager.mInstance.CallAppliDialogError( text, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int button ) { }, response.ResultCode, true, null );
				handled = true;
			}
			else if ( response.ResultCode == Network.StatusCode.PUBLISHER_NOT_MATCH )
			{
				text = TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_012" );
				text = TextFormatter.Format( text, new object[] { (int)response.ResultCode } );
				DialogManager.mInstance.CallAppliDialogError( text, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int button ) { }, response.ResultCode, true, null );
				handled = true;
			}
			else if ( response.ResultCode == Network.StatusCode.TERMINAL_CHANGE_LIMIT_UUID )
			{
				text = TextDataManager.Change( "MSG_CHANGEUSERTERMINALERROR_D_010" );
				string changedAt = response.mTerminalChangedAt;
				DateTime changedTime = new DateTime();
				if ( changedAt != null && DateTime.TryParse( changedAt, out changedTime ) )
				{
					// The formats come from GameCommonManager, and the time format is requested
					// with true. If the timestamp does not parse, the message is shown
					// unformatted.
					text = TextFormatter.Format( text, new object[] { changedTime.ToString( GameCommonManager.GetYMD( GameCommonManager.YMDType.NORMAL ) ), changedTime.ToString( GameCommonManager.GetHMS( true ) ) } );
				}
				DialogManager.mInstance.CallAppliDialogError( text, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int button ) { }, response.ResultCode, true, null );
				handled = true;
			}
		}

		return handled;
	}
}
