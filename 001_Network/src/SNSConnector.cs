/*
 * Drives a Facebook account-linking flow as a per-frame state machine: a button press moves m_step
 * out of standby, and Update walks it through login, access-token refresh, a server link request
 * and result dialogs, then back to standby. States that wait on Facebook poll FacebookManager each
 * frame, while the server reply and dialog buttons move m_step from callbacks. The server is first
 * asked with no confirmation value; a successful or duplicate-account reply leads to a second pass
 * that refreshes the token again and resends with 1. m_firstCallFlag tells the reply handler which
 * pass it is answering. A screen mask blocks input during each phase and is lowered while a dialog
 * waits for the user.
 */
using UnityEngine;
using UnityEngine.UI;
using A;
using Network;
using System.Collections.Generic;

/// <summary>
/// SNS連携／解除処理クラス
/// </summary>
public class SNSConnector : MonoBehaviour {
	/// <summary>SNS状態</summary>
	public enum SnsState
	{
		[Label( "FB_STANDBY" )]						FB_STANDBY                                    = 0,	//FB　スタンバイ
		[Label( "FB_START_FACEBOOK_LOGIN" )]		FB_START_FACEBOOK_LOGIN                       = 1,	//FB　FBログイン開始
		[Label( "FB_START_FACEBOOK_LOGIN_WAIT" )]	FB_START_FACEBOOK_LOGIN_WAIT                  = 2,	//FB　FBログイン待ち
		[Label( "FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT" )]		FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT	= 3,	//FB　アクセストークン取得完了待ち
		[Label( "FB_START_NETWORK_FIRST_RECEIVE_WAIT" )]			FB_START_NETWORK_FIRST_RECEIVE_WAIT			= 4,	//FB　管理サーバ初回応答待ち
		[Label( "FB_START_FACEBOOK_LOGIN_2ND" )]	FB_START_FACEBOOK_LOGIN_2ND                   = 5,	//FB　FBログイン開始（2回目）
		[Label( "FB_START_FACEBOOK_LOGIN_WAIT_2ND" )]								FB_START_FACEBOOK_LOGIN_WAIT_2ND			= 6,	//FB　FBログイン待ち（2回目）
		[Label( "FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND" )]					FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND	= 7,	//FB　アクセストークン取得完了待ち　（2回目）
		[Label( "FB_START_NETWORK_FIRST_RECEIVE_WAIT_2ND" )]						FB_START_NETWORK_FIRST_RECEIVE_WAIT_2ND	= 8,	//FB　管理サーバ初回応答待ち　（2回目）
		[Label( "FB_START_ACCESSTOKEN_FAILURE_WAIT" )]									FB_START_ACCESSTOKEN_FAILURE_WAIT			= 9,	//FB　アクセストークン取得結果失敗待ち
		[Label( "FB_START_FACEBOOK_API_FAILURE_WAIT" )]								FB_START_FACEBOOK_API_FAILURE_WAIT			= 10,	//FB　FBAPの失敗待ち
		[Label( "FB_START_FACEBOOK_SUCCESS" )]										FB_START_FACEBOOK_SUCCESS					= 11,	//FB　FBAPの成功
		[Label( "FB_START_FACEBOOK_FAILURE" )]										FB_START_FACEBOOK_FAILURE					= 12,	//FB　FBAPの失敗
		[Label( "FB_START_NETWORK_CANCEL" )]										FB_START_NETWORK_CANCEL						= 13,	//FB　管理サーバのキャンセル
		[Label( "FB_START_DIALOG_OK" )]								FB_START_DIALOG_OK			= 14,	//FB　ダイアログ
		[Label( "FB_START_DIALOG_OK" )]								FB_START_DIALOG_OK_WAIT		= 15,	//FB　ダイアログ完了待ち
		[Label( "FB_START_DIALOG_END" )]											FB_START_DIALOG_END			= 16,	//FB　終了
	};

	/// <summary>
	/// Current state. Update reads it; the button handler, the helpers and the dialog and server
	/// callbacks write it. Only FB_STANDBY accepts a button press, so a running flow must reach
	/// FB_START_DIALOG_END, which restores standby, before another can start.
	/// </summary>
	private SnsState m_step = SnsState.FB_STANDBY;
	
	/// <summary>
	/// Set true by dialog callbacks, and by the login failure branch, to let the polling states
	/// FB_START_FACEBOOK_API_FAILURE_WAIT and FB_START_DIALOG_OK_WAIT move on. It is cleared before
	/// a dialog is shown so an old true value cannot skip it.
	/// </summary>
	private bool m_fbDialogWaitFlag = false;
	/// <summary>
	/// False while the first server request, sent without a confirmation value, is pending; true
	/// for the second, sent with 1. callbackSocialLoginMessage uses it to decide whether a
	/// successful reply starts the second pass or shows the success dialog.
	/// </summary>
	private bool m_firstCallFlag = false;
    /// <summary>
    /// Text shown by the FB_START_DIALOG_OK state; the token-failure and cancel states set it
    /// before moving there.
    /// </summary>
    private string m_resultString = string.Empty;

	private int								m_snsType = 1;			//利用するSNSの種別（1：FB）
	private string							m_accesstokenStr = string.Empty;							//SNSのアクセストークン
    [SerializeField]
    public OthersScene e_OScene;
    [SerializeField]
    public Toggle e_LampFacebook;
    [SerializeField]
    public GameObject e_TopMask;


	/// <summary>
	/// スタート
	/// </summary>
	private void Awake() 
	{
		// FBMInit runs in Awake, before any Update or button press can reach the login step.
		FacebookManager.Instance.FBMInit();
	}

	/// <summary>
	/// FacebookSNS連携ボタン押下
	/// </summary>
	public void SnsFacebookLoginButton()
	{
		// Presses while a flow is running are ignored; only standby starts a new one.
		if( m_step == SnsState.FB_STANDBY )
		{
			// The mask goes up at once, so input is blocked before the next Update performs the
			// login.
			SNSConnectorMaskSet( true );
			m_step = SnsState.FB_START_FACEBOOK_LOGIN;
			
			//決定SE
			if( Sound.mIsSoundLoad )
			{
				Sound.PlayDecideSE();
			}
		}
	}

	/// <summary>
	/// ステータス毎の更新
	/// </summary>
	private void Update()
	{
		// Update makes at most one transition per frame, so chains such as
		// FB_START_FACEBOOK_SUCCESS to FB_START_DIALOG_END to FB_STANDBY take one frame each;
		// states with no work here are moved on by callbacks.
		switch( m_step )
		{
		case SnsState.FB_STANDBY:       						//FB　スタンバイ
			//処理なし
			break;
		case SnsState.FB_START_FACEBOOK_LOGIN:       			//FB　FBログイン開始
			// Moves to FB_START_FACEBOOK_LOGIN_WAIT and starts the login in the same call.
			SNSConnectorLogin( SnsState.FB_START_FACEBOOK_LOGIN_WAIT );
			break;
		case SnsState.FB_START_FACEBOOK_LOGIN_WAIT: 			//FB　FBログイン待ち
			// Success leads to token refresh, cancel to a cancel-message dialog, and failure to
			// the failure path.
			SNSConnectorLoginWait(
				SnsState.FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT,
				SnsState.FB_START_NETWORK_CANCEL,
				SnsState.FB_START_FACEBOOK_API_FAILURE_WAIT
				);
			break;
		case SnsState.FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT: //FB　アクセストークン取得完了待ち
			SNSConnectorATRefreshWait(
				SnsState.FB_START_NETWORK_FIRST_RECEIVE_WAIT,
				false
				);
			break;
		// Nothing happens here; callbackSocialLoginMessage changes the state when the server
		// replies.
		case SnsState.FB_START_NETWORK_FIRST_RECEIVE_WAIT:		//FB　社内サーバ初回応答待ち
			//処理なし
			break;
		// Both second-pass states share this code, so entering either one starts the token
		// refresh; the server callback enters through FB_START_FACEBOOK_LOGIN_2ND.
		case SnsState.FB_START_FACEBOOK_LOGIN_2ND:       			//FB　FBログイン開始（２回目）
		case SnsState.FB_START_FACEBOOK_LOGIN_WAIT_2ND: 			//FB　FBログイン待ち（２回目）
			{
				//メンテナンスチェックの追加のため、通信直前にFBトークンを更新する
				SNSConnectorMaskSet( true );
				// The step is set before the refresh so the next frames poll with callFlag true,
				// which resends with confirmation 1.
				m_step = SnsState.FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND;
				FacebookManager.Instance.FBMAccessTokenRefresh();
			}
			break;
		case SnsState.FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND: //FB　アクセストークン取得完了待ち（２回目）
			SNSConnectorATRefreshWait(
				SnsState.FB_START_NETWORK_FIRST_RECEIVE_WAIT_2ND,
				true
				);
			break;
		case SnsState.FB_START_NETWORK_FIRST_RECEIVE_WAIT_2ND:	//FB　社内サーバ初回応答待ち（２回目）
			//処理なし
			break;
		case SnsState.FB_START_ACCESSTOKEN_FAILURE_WAIT:		//FB　アクセストーク取得結果失敗待ち
            // Token failure only prepares the message; the dialog itself is shown through
            // FB_START_DIALOG_OK.
            m_resultString = TextDataManager.Change("MSG_SNSLINK_D_06");
            m_step = SnsState.FB_START_DIALOG_OK;
            break;
		case SnsState.FB_START_FACEBOOK_API_FAILURE_WAIT:		//FB　FBAPの処理失敗ダイアログ
			// SNSConnectorLoginWait's failure branch has already set the flag to true, so this
			// state passes on the next frame without a dialog.
			if (m_fbDialogWaitFlag == true)
			{
                m_step = SnsState.FB_START_FACEBOOK_FAILURE;
			}
			break;
		case SnsState.FB_START_FACEBOOK_SUCCESS:				//FB　FBAPの処理成功
			// The lamp toggle, if assigned, is switched on only on this success path.
			if (this.e_LampFacebook != null)
			{
				this.e_LampFacebook.isOn = true;
			}
			m_step = SnsState.FB_START_DIALOG_END;//FB　ダイアログ表示後終了
			break;
		case SnsState.FB_START_FACEBOOK_FAILURE:				//FB　FBAPの処理失敗
			m_step = SnsState.FB_START_DIALOG_END;//FB　ダイアログ表示後終了
			break;
		case SnsState.FB_START_NETWORK_CANCEL:                     //SNSログイン回避時
			// Reached from a cancelled login or from any answer other than 1 in the
			// duplicate-account dialog.
			m_step = SnsState.FB_START_DIALOG_OK;   //FB　ダイアログ
			m_resultString = TextDataManager.Change("MSG_SNSLINK_D_02");
			break;

        case SnsState.FB_START_DIALOG_OK:                     //FB　ダイアログ
            // The step moves on before the dialog opens, so later frames do not open more dialogs.
            m_step = SnsState.FB_START_DIALOG_OK_WAIT;
            // The mask is lowered so the user can press OK; the callback raises it again until
            // FB_START_DIALOG_END lowers it.
            SNSConnectorMaskSet(false);
            m_fbDialogWaitFlag = false;
            DialogManager.mInstance.CallAppliDialogBase(m_resultString,
                            BaseDialog.ButtonType.Ok,
                            new Dialog.Callback((dialog, result) =>
                            {
                                m_fbDialogWaitFlag = true;
                                SNSConnectorMaskSet(true);
                            })
                       );
            break;

        case SnsState.FB_START_DIALOG_OK_WAIT:     //FB　ダイアログ　完了待ち
            if (m_fbDialogWaitFlag == true)
            {
                m_step = SnsState.FB_START_DIALOG_END;//FB　ダイアログ表示後終了
            }
            break;

        case SnsState.FB_START_DIALOG_END:						//FB　終了
			// Final mask removal and return to standby, after which a new button press is
			// accepted.
			SNSConnectorMaskSet( false );
			m_step = SnsState.FB_STANDBY;//FB　スタンバイ
			break;
		}
	}


	/// <summary>
	/// SNSマスク設定
	/// </summary>
	/// <param name="flag">Flag</param>
    private void SNSConnectorMaskSet(bool flag)
	{
		// Each target is null-checked on its own, so either may be left unassigned.
		if (this.e_OScene != null)
		{
			this.e_OScene.e_BgBlack.SetActive(flag);
		}
		if (this.e_TopMask != null)
		{
			this.e_TopMask.SetActive(flag);
		}
	}

	/// <summary>
	/// ログイン開始
	/// </summary>
	/// <param name="nextStep">Next step.</param>
    private void SNSConnectorLogin(SnsState nextStep)
	{
		//SNSログアウト
		m_step = nextStep;
		// The step is set first, so the next frame polls for the result rather than starting
		// another login. Logout is requested before login.
		FacebookManager.Instance.FBMLogout();

		//SNSログイン
		List<string> permissions = new List<string>();
		// Only the public_profile permission is requested.
		permissions.Add("public_profile");
		FacebookManager.Instance.FBMLogin(permissions);
	}

	/// <summary>
	/// ログイン待ち
	/// </summary>
	/// <param name="successStep">ログイン成功時のステータス</param>
	/// <param name="cancelStep">ログインキャンセル時のステータス</param>
	/// <param name="failureStep">ログイン失敗時のステータス</param>
    private void SNSConnectorLoginWait(SnsState successStep, SnsState cancelStep, SnsState failureStep)
	{
		// Polled each frame; nothing changes until the login reports finished.
		if (FacebookManager.Instance.FBMLoginFinishCheck())
		{
			// A true result here is handled as a successful login and starts the token refresh.
			if (FacebookManager.Instance.FBMLoginErrorCheck())
			{//ロ　1.1　FBログイン成功
				//SNSアクセストークン更新
				m_step = successStep;
				FacebookManager.Instance.FBMAccessTokenRefresh();
			}
			else if(FacebookManager.Instance.FBMLoginCancelCheck())
			{
				//SNSログインキャンセル
				m_step = cancelStep;

				//キャンセルSE
				if( Sound.mIsSoundLoad )
				{
					Sound.PlayCancelSE();
				}
			}
			else
			{
				//ロ　1.2　SNSログイン失敗
				m_fbDialogWaitFlag = false;
				// Failure raises the mask and sets the wait flag true, so
				// FB_START_FACEBOOK_API_FAILURE_WAIT advances on the next frame.
				m_step = failureStep;
				SNSConnectorMaskSet(true);
				m_fbDialogWaitFlag = true;
			}
		}
	}
    /// <summary>
    /// アクセスレフレッシュストークン
    /// </summary>
    /// <param name="nextStep">Next step.</param>
    private void SNSConnectorATRefreshWait(SnsState nextStep,bool callFlag)
    {
        //SNSアクセストークン取得完了待ち
        if (FacebookManager.Instance.FBMAccessTokenRefreshCheck())
        {
            //SNSアクセストークン取得完了
            //SNSログイン完了であるかを確認する
            if (FacebookManager.Instance.FBMLoginCheck())
            {
                // Moving to the receive-wait state stops the refresh polling; the server reply is
                // handled in callbackSocialLoginMessage.
                m_step = nextStep;

                //SNSログインが成功していることを確認する
                m_fbDialogWaitFlag = false;

				// callFlag false marks the first pass: the request goes out without a confirmation
				// value.
				if( !callFlag )
				{
					m_firstCallFlag = false;

					//管理サーバに連携要求
					m_snsType = 1;									//利用するSNSの種別（1：Facebook）
					m_accesstokenStr = FacebookManager.Instance.FBMAccessTokenRefreshGet();			//SNSのアクセストークン
					//連携中止コード
					new MessageSocialLogin( callbackSocialLoginMessage, m_snsType, m_accesstokenStr, 						//利用するSNSの種別（1：Facebook）
						null																	//重複アカウント時の確認フラグ  0：処理を中止する（確認のみ実施）、1：処理を続行する
						).Send();
				}
				else
				{
					// The second pass sets the flag true so the reply handler shows the success
					// dialog instead of starting another pass.
					m_firstCallFlag = true;

					//管理サーバに連携要求
					m_snsType = 1;									//利用するSNSの種別（1：Facebook）
					m_accesstokenStr = FacebookManager.Instance.FBMAccessTokenRefreshGet();			//SNSのアクセストークン
					//連携強制コード
					new MessageSocialLogin( callbackSocialLoginMessage, m_snsType, m_accesstokenStr, 						//利用するSNSの種別（1：Facebook）
						1																	//重複アカウント時の確認フラグ  0：処理を中止する（確認のみ実施）、1：処理を続行する
						).Send();
				}
            }
            else
            {
                //SNSアクセストークン取得失敗ダイアログ
                m_step = SnsState.FB_START_ACCESSTOKEN_FAILURE_WAIT;
            }
        }
    }


	/// <summary>
	/// 管理サーバでのSNSログイン結果
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
	private bool callbackSocialLoginMessage(Message message)
    {
        // Returned to the caller of the callback; it is true in the branches that show a dialog or
        // start the second pass.
        bool busy = false;
        string dialogString = string.Empty;
        // Messages with any other id return false and leave the state unchanged.
        if (message.id == ApiId.SOCIAL_LOGIN)
        {
            // The mask is lowered once the reply arrives so a dialog can be used; each branch
            // raises it again when it moves on.
            SNSConnectorMaskSet(false);
            MessageSocialLogin messageSocialLogin = message as MessageSocialLogin;

            // If the message is not a MessageSocialLogin, this returns false and m_step stays in
            // the receive-wait state.
            if ( messageSocialLogin == null )
            {
                return busy;
            }

            // A first-pass success starts the second pass at once, with no dialog.
            if (m_firstCallFlag == false && messageSocialLogin.IsReceptionSuccess == true)
            {//ロ　1.1　重複アカウントありのレスポンスが成功
                m_step = SnsState.FB_START_FACEBOOK_LOGIN_2ND;
                SNSConnectorMaskSet(true);
                busy = true;
            }
            else if (m_firstCallFlag == true && messageSocialLogin.IsReceptionSuccess == true)
            {
                dialogString = TextDataManager.Change("MSG_SNSLINK_D_01");

                //レスポンスが成功
                //成功ダイアログ表示
                DialogManager.mInstance.CallAppliDialogBase(dialogString,
                                BaseDialog.ButtonType.Ok,
                                new Dialog.Callback((dialog, result) =>
                                {
                                    m_step = SnsState.FB_START_FACEBOOK_SUCCESS;
                                    SNSConnectorMaskSet(true);
                                })
                           );
                busy = true;
            }
            else if (messageSocialLogin.ReceptionStatus == StatusCode.SOCIAL_LOGIN_ALREADY_LOGINED)
            {
                dialogString = TextDataManager.Change("MSG_SNSLINK_D_01");
                
                //SNSログイン済みであれば
                //成功ダイアログ表示
                DialogManager.mInstance.CallAppliDialogBase(dialogString,
                                BaseDialog.ButtonType.Ok,
                                new Dialog.Callback((dialog, result) =>
                                {
                                    m_step = SnsState.FB_START_FACEBOOK_SUCCESS;
                                    SNSConnectorMaskSet(true);
                                })
                           );
                busy = true;
            }
            else if (messageSocialLogin.ReceptionStatus == StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
            {
                dialogString = TextDataManager.Change("MSG_SNSLINK_D_03");
                // The numeric status code is inserted into the error text.
                dialogString = TextFormatter.Format(dialogString, (int)messageSocialLogin.ReceptionStatus);
                DialogManager.mInstance.CallAppliDialogError(dialogString,
                    BaseDialog.ButtonType.Ok,
                    new Dialog.Callback((dialog, result) =>
                    {
                        m_step = SnsState.FB_START_FACEBOOK_FAILURE;
                        SNSConnectorMaskSet(true);
                    }),
                    messageSocialLogin.ReceptionStatus
                    );
                busy = true;
            }
            else if (messageSocialLogin.ReceptionStatus == StatusCode.SOCIAL_LOGIN_DISABLED)
            {
                // The disabled case uses a message from a different text set.
                dialogString = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_002");
                dialogString = TextFormatter.Format(dialogString, (int)messageSocialLogin.ReceptionStatus);

                DialogManager.mInstance.CallAppliDialogError(dialogString,
                    BaseDialog.ButtonType.Ok,
                    new Dialog.Callback((dialog, result) =>
                    {
                        m_step = SnsState.FB_START_FACEBOOK_FAILURE;
                        SNSConnectorMaskSet(true);
                    }),
                    messageSocialLogin.ReceptionStatus
                    );
                busy = true;
            }
            else if (m_firstCallFlag == false && 
                messageSocialLogin.ReceptionStatus == StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
            {
                //既に登録済み									
                //連携確認ダイアログ表示

                dialogString = TextDataManager.Change("MSG_SNSLINK_D_05");
                // Asks the user whether to continue linking when the SNS identity is already
                // registered.
                DialogManager.mInstance.CallAppliDialogBase(dialogString,
                    BaseDialog.ButtonType.YesNoClose,
                    new Dialog.Callback((dialog, result) =>
                    {
                        // Result 1 continues to the second pass; any other result, closing
                        // included, cancels with the cancel message.
                        if (result == 1)
                        {
                            m_step = SnsState.FB_START_FACEBOOK_LOGIN_2ND;
                        }
                        else
                        {
                            m_step = SnsState.FB_START_NETWORK_CANCEL;
                        }

                        SNSConnectorMaskSet(true);
                    })
                    );
                busy = true;
            }
            else
            {
                // Any other status, including a duplicate-identity reply on the second pass, ends
                // in failure without a dialog and returns false.
                m_step = SnsState.FB_START_FACEBOOK_FAILURE;
                SNSConnectorMaskSet(true);
            }
        }
        return busy;
    }
}
