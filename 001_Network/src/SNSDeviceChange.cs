/*
 * Runs a Facebook-based account transfer as a state machine that advances one step per frame.
 * SnsDeviceChangeStart enters the flow and Update acts on m_step. Update logs in through
 * FacebookManager and refreshes the access token, then sends up to three server requests: a
 * terminal-change request, a user-info request whose result the user confirms, and a second
 * terminal-change request with its check flags set. Dialog callbacks and network callbacks only
 * write m_step (and m_fbDialogWaitFlag), and Update acts on the new step on a later frame.
 * Finished flows pass through FB_CHANGE_DIALOG_END, which returns to FB_STANDBY.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Security.Permissions;
using Network;

/// <summary>
/// SNSデバイス引継ぎ.
/// </summary>
public class SNSDeviceChange : MonoBehaviour
{

    /// <summary>
    /// The mask object.
    /// </summary>
    public GameObject e_MaskObject;
    /// <summary>
    /// The m step.
    /// </summary>
    private SnsChangeState m_step;
    /// <summary>
    /// The m result string.
    /// </summary>
    private string m_resultString = string.Empty;
    /// <summary>
    /// Dialog用のフラグ.
    /// </summary>
    private bool m_fbDialogWaitFlag = false;
    /// <summary>
    /// 初回呼び出しフラグ.
    /// </summary> 
    private bool m_firstCallFlag = false;

    /// <summary>
    /// Permission list passed to FBMLogin; SNSDeviceChangeLogin rebuilds it on every login and
    /// fills it with "public_profile" only.
    /// </summary>
    List<string> m_permissions;

    /// <summary>
    /// SNSデバイス引継状態.
    /// </summary>
    private enum SnsChangeState
    {
        /// <summary>
        /// States fall into rounds. The first round is login, token refresh and the first
        /// terminal-change request. The 2ND states handle a token refresh and the user-info
        /// request. The 3RD states handle a token refresh and the confirmed terminal-change
        /// request. The remaining states show the result dialog and tear down. FB_STANDBY is the
        /// default value, so a new component starts idle.
        /// </summary>
        [Label("FB_STANDBY")]
        FB_STANDBY,
        [Label("FB_CHANGE_START_CHECK")]
        FB_CHANGE_START_CHECK,
        [Label("FB_CHANGE_START_CHECK_WAIT")]
        FB_CHANGE_START_CHECK_WAIT,
        [Label("FB_CHANGE_FACEBOOK_LOGIN")]
        FB_CHANGE_FACEBOOK_LOGIN,
        [Label("FB_CHANGE_FACEBOOK_LOGIN_WAIT")]
        FB_CHANGE_FACEBOOK_LOGIN_WAIT,
        [Label("FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT")]
        FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT,
        [Label("FB_CHANGE_NETWORK_FIRST_RECEIVE_WAIT")]
        FB_CHANGE_NETWORK_FIRST_RECEIVE_WAIT,
        [Label("FB_CHANGE_FACEBOOK_LOGIN_2ND")]
        FB_CHANGE_FACEBOOK_LOGIN_2ND,
        [Label("FB_CHANGE_FACEBOOK_LOGIN_WAIT_2ND")]
        FB_CHANGE_FACEBOOK_LOGIN_WAIT_2ND,
        [Label("FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND")]
        FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND,
        [Label("FB_CHANGE_NETWORK_USER_INFO_WAIT")]
        FB_CHANGE_NETWORK_USER_INFO_WAIT,
        [Label("FB_CHANGE_FACEBOOK_LOGIN_3RD")]
        FB_CHANGE_FACEBOOK_LOGIN_3RD,
        [Label("FB_CHANGE_FACEBOOK_LOGIN_WAIT_3RD")]
        FB_CHANGE_FACEBOOK_LOGIN_WAIT_3RD,
        [Label("FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_3RD")]
        FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_3RD,
        [Label("FB_CHANGE_NETWORK_FIRST_RECEIVE_WAIT_3RD")]
        FB_CHANGE_NETWORK_FIRST_RECEIVE_WAIT_3RD,
        [Label("FB_CHANGE_ACCESSTOKEN_FAILURE_WAIT")]
        FB_CHANGE_ACCESSTOKEN_FAILURE_WAIT,
        [Label("FB_CHANGE_FACEBOOK_API_FAILURE_WAIT")]
        FB_CHANGE_FACEBOOK_API_FAILURE_WAIT,
        [Label("FB_CHANGE_FACEBOOK_SUCCESS")]
        FB_CHANGE_FACEBOOK_SUCCESS,
        [Label("FB_CHANGE_FACEBOOK_FAILURE")]
        FB_CHANGE_FACEBOOK_FAILURE,
        [Label("FB_CHANGE_NETWORK_CANCEL")]
        FB_CHANGE_NETWORK_CANCEL,
        [Label("FB_CHANGE_DIALOG_OK")]
        FB_CHANGE_DIALOG_OK,
        [Label("FB_CHANGE_DIALOG_OK")]
        FB_CHANGE_DIALOG_OK_WAIT,
        [Label("FB_CHANGE_DIALOG_END")]
        FB_CHANGE_DIALOG_END,
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // Initialises the Facebook manager when this component wakes, before any flow can be
        // started.
        FacebookManager.Instance.FBMInit();
    }

    /// <summary>
    /// SNSデバイス引継ぎ開始.
    /// </summary>
    public void SnsDeviceChangeStart()
    {
        // Starting is accepted only from FB_STANDBY, so calls made while a flow is running are
        // ignored rather than restarting it.
        if (m_step == SnsChangeState.FB_STANDBY)
        {
            if (e_MaskObject != null)
            {
                e_MaskObject.SetActive(true);
            }
            m_step = SnsChangeState.FB_CHANGE_START_CHECK;
            // Registers this object with the back-button manager for the length of the flow;
            // FB_CHANGE_DIALOG_END removes it again, so the two calls must stay paired.
            BackButtonManager.Instance.AddList(gameObject);
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        // Each frame runs the case for the current step only. Steps set by dialog or network
        // callbacks take effect on the next frame.
        switch (m_step)
        {
            case SnsChangeState.FB_STANDBY:
                {
                }
                break;
            case SnsChangeState.FB_CHANGE_START_CHECK:
                {
                    if (e_MaskObject != null)
                    {
                        e_MaskObject.SetActive(false);
                    }
                    m_fbDialogWaitFlag = false;
                    // The step moves to the wait state before the dialog opens so the next frame
                    // does not open a second dialog. Until the user answers, the wait state polls
                    // m_fbDialogWaitFlag, which was just cleared.
                    m_step = SnsChangeState.FB_CHANGE_START_CHECK_WAIT;
                    DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_SNS_DCHANGE_D_01"),BaseDialog.ButtonType.YesNoClose,
                        (dialog,result) =>
                        {
                            // Yes only raises the flag and the wait state then moves to login. Any
                            // other result, including close, jumps straight to the cancel path. In
                            // both cases the mask is shown again.
                            if (result == (int)BaseDialog.Result.Yes)
                            {
                                m_fbDialogWaitFlag = true;
                            }
                            else
                            {
                                m_step = SnsChangeState.FB_CHANGE_NETWORK_CANCEL;
                            }
                            if (e_MaskObject != null)
                            {
                                e_MaskObject.SetActive(true);
                            }
                        }, true);

                }
                break;
            case SnsChangeState.FB_CHANGE_START_CHECK_WAIT:
                {
                    // Stays here frame after frame until the Yes answer sets the flag; a No answer
                    // has already replaced the step with FB_CHANGE_NETWORK_CANCEL.
                    if (m_fbDialogWaitFlag)
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN;
                    }
                }
                break;
            case SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN:
                {
                    // SNSDeviceChangeLogin sets the step to the wait state itself, so this case
                    // runs once per login attempt.
                    SNSDeviceChangeLogin(SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_WAIT);
                }
                break;
            case SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_WAIT:
                {
                    // Polls the login result each frame. Success goes to the token-refresh wait, a
                    // user cancel goes to the cancel path, and any other end goes to the
                    // API-failure path.
                    SNSDeviceChangeLoginWait(SnsChangeState.FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT, SnsChangeState.FB_CHANGE_NETWORK_CANCEL, SnsChangeState.FB_CHANGE_FACEBOOK_API_FAILURE_WAIT);
                }
                break;
            case SnsChangeState.FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT:
                {
                    // Call flag 0 makes the refresh wait send the first terminal-change request
                    // once the token is ready.
                    SNSDeviceChangeATRefreshWait(SnsChangeState.FB_CHANGE_NETWORK_FIRST_RECEIVE_WAIT,0);
                }
                break;
            // NetworkManager
            case SnsChangeState.FB_CHANGE_NETWORK_FIRST_RECEIVE_WAIT:
                {
                }
                // Idle until callbackSocialChangeUserTerminalMessage sets the next step from the
                // server response.
                break;
            case SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_2ND:
            // Both 2ND states skip a new login and only refresh the access token. They are entered
            // from the terminal-change and user-info callbacks when a request succeeds or the user
            // accepts a retry.
            case SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_WAIT_2ND:
                {
                    m_step = SnsChangeState.FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND;

                    FacebookManager.Instance.FBMAccessTokenRefresh();
                }
                break;
            case SnsChangeState.FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND:
                {
                    // Call flag 1 makes the refresh wait send the user-info request instead of a
                    // terminal change.
                    SNSDeviceChangeATRefreshWait(SnsChangeState.FB_CHANGE_NETWORK_USER_INFO_WAIT,1);
                }
                break;
            // NetworkManager
            case SnsChangeState.FB_CHANGE_NETWORK_USER_INFO_WAIT:
                {
                }
                // Idle until callbackMessageSocialUserInfoMessage sets the next step.
                break;
            case SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_3RD:
            case SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_WAIT_3RD:
                {
                    // Entered when the user accepts the user-info confirmation. Like the 2ND
                    // states, this only refreshes the token before the final request.
                    m_step = SnsChangeState.FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_3RD;

                    FacebookManager.Instance.FBMAccessTokenRefresh();
                }
                break;
            case SnsChangeState.FB_CHANGE_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_3RD:
                {
                    // Call flag 2 sends the confirmed terminal-change request and marks it with
                    // m_firstCallFlag.
                    SNSDeviceChangeATRefreshWait(SnsChangeState.FB_CHANGE_NETWORK_FIRST_RECEIVE_WAIT_3RD, 2);
                }
                break;
            // NetworkManager
            case SnsChangeState.FB_CHANGE_NETWORK_FIRST_RECEIVE_WAIT_3RD:
                {
                }
                // Idle until the terminal-change callback handles the confirmed request's
                // response.
                break;
            case SnsChangeState.FB_CHANGE_ACCESSTOKEN_FAILURE_WAIT:
                {
                    // Token-refresh failure, API failure and generic failure all show the same
                    // D_06 text through the common OK dialog. The order of the two assignments
                    // does not matter because the dialog opens on a later frame.
                    m_resultString = TextDataManager.Change("MSG_SNS_DCHANGE_D_06");

                    m_step = SnsChangeState.FB_CHANGE_DIALOG_OK;
                }
                break;
            case SnsChangeState.FB_CHANGE_FACEBOOK_API_FAILURE_WAIT:
                {
                    m_step = SnsChangeState.FB_CHANGE_DIALOG_OK;
                    m_resultString = TextDataManager.Change("MSG_SNS_DCHANGE_D_06");
                }
                break;
            case SnsChangeState.FB_CHANGE_FACEBOOK_SUCCESS:
                {
                    // Success skips the common OK dialog because the terminal-change callback has
                    // already shown the success message before setting this step.
                    m_step = SnsChangeState.FB_CHANGE_DIALOG_END;

                }
                break;
            case SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE:
                {
                    m_step = SnsChangeState.FB_CHANGE_DIALOG_OK;
                    m_resultString = TextDataManager.Change("MSG_SNS_DCHANGE_D_06");
                }
                break;
            case SnsChangeState.FB_CHANGE_NETWORK_CANCEL:
                {

                    m_step = SnsChangeState.FB_CHANGE_DIALOG_OK;
                    // The cancel path uses its own message but the same OK dialog as the failure
                    // paths.
                    m_resultString = TextDataManager.Change("MSG_SNSLINK_D_02");
                }
                break;
            case SnsChangeState.FB_CHANGE_DIALOG_OK:
                {
                    if (e_MaskObject != null)
                    {
                        e_MaskObject.SetActive(false);
                    }
                    // As with the start dialog, the step moves to the wait state before the dialog
                    // opens so it is shown once, and the flag cleared next is what the wait state
                    // polls.
                    m_step = SnsChangeState.FB_CHANGE_DIALOG_OK_WAIT;
                    m_fbDialogWaitFlag = false;
                    DialogManager.mInstance.CallAppliDialogBase(m_resultString, BaseDialog.ButtonType.Ok,
                        (dialog, result) =>
                        {
                            if (e_MaskObject != null)
                            {
                                e_MaskObject.SetActive(true);
                            }
                            // Any button closes this dialog and ends the flow; there is no choice
                            // to make here.
                            m_fbDialogWaitFlag = true;
                        }, true);
                }
                break;
            case SnsChangeState.FB_CHANGE_DIALOG_OK_WAIT:
                {
                    if (m_fbDialogWaitFlag)
                    {
                        m_step = SnsChangeState.FB_CHANGE_DIALOG_END;
                    }
                }
                break;
            case SnsChangeState.FB_CHANGE_DIALOG_END:
                {
                    // Going back to FB_STANDBY is what lets SnsDeviceChangeStart accept a new run.
                    m_step = SnsChangeState.FB_STANDBY;
                    if (e_MaskObject != null)
                    {
                        e_MaskObject.SetActive(false);
                    }
                    // Removes the registration made in SnsDeviceChangeStart.
                    BackButtonManager.Instance.DeleteList(gameObject);
                }
                break;
        }
    }

    /// <summary>
    /// ログイン
    /// </summary>
    /// <param name="nextStep">Next step.</param>
    private void SNSDeviceChangeLogin(SnsChangeState nextStep)
    {
        if (e_MaskObject != null)
        {
            e_MaskObject.SetActive(true);
        }

        // The step is advanced before the login calls so Update does not start another login on
        // the next frame while this one is pending.
        m_step = nextStep;

        // Logs out first, so FBMLogin is always requested from a logged-out session, even when an
        // earlier session exists.
        FacebookManager.Instance.FBMLogout();
        m_permissions = new List<string>();
        m_permissions.Add("public_profile");
        FacebookManager.Instance.FBMLogin(m_permissions);
    }

    /// <summary>
    /// ログインWait
    /// </summary>
    /// <param name="successStep">Step on login success.</param>
    /// <param name="cancelStep">Step on login cancel.</param>
    /// <param name="failureStep">Step on login failure.</param>
    private void SNSDeviceChangeLoginWait(SnsChangeState successStep, SnsChangeState cancelStep, SnsChangeState failureStep)
    {
        // The three outcomes map to the three steps in order. When the error check is true,
        // the flow moves on to a token refresh. A cancel plays the cancel sound only if sounds are
        // loaded.
        if (FacebookManager.Instance.FBMLoginFinishCheck())
        {
            if (FacebookManager.Instance.FBMLoginErrorCheck())
            {
                m_step = successStep;
                // The refresh is started here, in the same call that moves to the refresh-wait
                // step, so that step always has a refresh to poll.
                FacebookManager.Instance.FBMAccessTokenRefresh();
            }
            else if (FacebookManager.Instance.FBMLoginCancelCheck())
            {
                m_step = cancelStep;
                if (Sound.mIsSoundLoad)
                {
                    Sound.PlayCancelSE();
                }
            }
            else
            {
                // A finished login that is neither the success result nor a cancel is treated as
                // an API failure.
                m_step = failureStep;
            }
        }
    }

    /// <summary>
    /// AccessToken更新Wait
    /// </summary>
    /// <param name="nextStep">Next step.</param>
    private void SNSDeviceChangeATRefreshWait(SnsChangeState nextStep,int callFlag)
    {
        // Nothing happens until the refresh reports completion, so the caller's step stays
        // unchanged and this is polled every frame.
        if (FacebookManager.Instance.FBMAccessTokenRefreshCheck())
        {
            // A completed refresh still needs a logged-in session. Without one the flow goes to
            // the token-failure dialog instead of sending any request.
            if (FacebookManager.Instance.FBMLoginCheck())
            {
                m_step = nextStep;
                m_fbDialogWaitFlag = false;

                if (e_MaskObject != null)
                {
                    // The mask is hidden while the request is in flight; the response callbacks
                    // handle it from there.
                    e_MaskObject.SetActive(false);
                }

                // callFlag picks the request. 0 sends the first terminal change with
                // ignoreCheckFlag 0 and clears m_firstCallFlag. 1 sends the user-info request. 2
                // sends the second terminal change with both check flags at 1 and sets
                // m_firstCallFlag. Any other value sends nothing and leaves the flow waiting in
                // nextStep.
                if (callFlag == 0)
                {
                    m_firstCallFlag = false;

                    //紐付け用API ターミナル紐付け
                    string id = NetworkManager.ConnectInfo.key;  //保持情報の初期ID
                    int device = 1;   //FACEBOOK固定
                    // The value returned after the token refresh is sent to the server as the SNS
                    // identification value.
                    string snsIdentificationNum = FacebookManager.Instance.FBMAccessTokenRefreshGet();
                    // Model, UUID and OS of the device running this code are sent as the
                    // old-terminal fields.
                    string oldTerminalModel = GameStateManager.GetDeviceModel();
                    string oldTerminalUuid = UUIDUtility.Get();
                    string oldTerminalOs = GameStateManager.GetDeviceOS();
                    int ignoreCheckFlag = 0;

                    // SendAndRecv delivers the response to
                    // callbackSocialChangeUserTerminalMessage, which decides the step after
                    // FB_CHANGE_NETWORK_FIRST_RECEIVE_WAIT.
                    new MessageSocialChangeUserTerminal(callbackSocialChangeUserTerminalMessage, id, device, snsIdentificationNum, oldTerminalModel, oldTerminalUuid, oldTerminalOs, ignoreCheckFlag).SendAndRecv();
                }
                else if (callFlag == 1)
                {
                    //紐付け用API UserInfo表示
                    int device = 1;   //FACEBOOK固定
                    string snsIdentificationNum = FacebookManager.Instance.FBMAccessTokenRefreshGet();

                    // The response goes to callbackMessageSocialUserInfoMessage, which sets the
                    // step after FB_CHANGE_NETWORK_USER_INFO_WAIT.
                    new MessageSocialUserInfo(callbackMessageSocialUserInfoMessage, device, snsIdentificationNum).SendAndRecv();

                }
                else if (callFlag == 2)
                {
                    //確認後の2回目紐付け用API ターミナル紐付け
                    m_firstCallFlag = true;

                    // The request below carries the same fields as the first one plus shuttleFlag.
                    // m_firstCallFlag has already been set, so the callback will treat a good
                    // status as the final success.
                    string id = NetworkManager.ConnectInfo.key;  //保持情報の初期ID
                    int device = 1;   //FACEBOOK固定
                    string snsIdentificationNum = FacebookManager.Instance.FBMAccessTokenRefreshGet();
                    string oldTerminalModel = GameStateManager.GetDeviceModel();
                    string oldTerminalUuid = UUIDUtility.Get();
                    string oldTerminalOs = GameStateManager.GetDeviceOS();
                    int ignoreCheckFlag = 1;    //1以外即終了
                    int shuttleFlag = 1;    //1以外即終了

                    new MessageSocialChangeUserTerminal(callbackSocialChangeUserTerminalMessage, id, device, snsIdentificationNum, oldTerminalModel, oldTerminalUuid, oldTerminalOs, ignoreCheckFlag,shuttleFlag).SendAndRecv();
                }

            }
            else
            {
                // The refresh finished without a logged-in session; the next frame shows the D_06
                // failure dialog.
                m_step = SnsChangeState.FB_CHANGE_ACCESSTOKEN_FAILURE_WAIT;
            }
        }
    }

    /// <summary>
    /// Callbacks the message social user info message.
    /// </summary>
    /// <returns><c>true</c>, if message social user info message was callbacked, <c>false</c> otherwise.</returns>
    /// <param name="message">Message.</param>
    private bool callbackMessageSocialUserInfoMessage(MessageBase message)
    {
        // Returns true when a response with this API id is handled. It returns false for other
        // message ids or when the message is not a MessageSocialUserInfo, and then leaves m_step
        // unchanged.
        bool retFlg = false;
        string dialogMessage = string.Empty;

        if (message.mMessageId == (MessageId)Api.social_user_info)
        {
            // The mask is hidden for every response to this API. Each branch below shows it again,
            // either in its dialog callback or directly.
            if (e_MaskObject != null)
            {
                e_MaskObject.SetActive(false);
            }

            var castMessage = message as MessageSocialUserInfo;

            if (castMessage == null)
            {
                return retFlg;
            }

            StatusCode statusCode = castMessage.mStatus;

            // A good status shows the D_02 header and the account list and asks the user to
            // confirm. Yes goes to FB_CHANGE_FACEBOOK_LOGIN_3RD for the final request; any other
            // answer cancels.
            if (castMessage.IsReceiveStatusGood)
            {
                dialogMessage = TextDataManager.Change("MSG_SNS_DCHANGE_D_02");
                // The line break is added even when mUserList is null, so the dialog then ends
                // with an empty line.
                dialogMessage += "\n";

                if (castMessage.mUserList != null)
                {
                    var format = TextDataManager.Change("MSG_SNS_DCHANGE_D_02_SUB");

                    var valueString = string.Empty;

                    // Builds one formatted line per user and puts a line break only between
                    // entries. For two users the result is entry 1, a newline, then entry 2, and
                    // an empty list adds nothing.
                    for (int i = 0; i < castMessage.mUserList.Count; i++)
                    {
                        var user = castMessage.mUserList[i];

                        // The club string is club_name followed by a yellow bar. The second string
                        // is level, a yellow bar, then played_at. For level 12 it reads "12  |  "
                        // followed by played_at. Both strings are placed into the SUB format text.
                        var clubString = user.club_name + "  <color=yellow>|</color>  ";
                        var dateString = user.level + "  <color=yellow>|</color>  " + user.played_at;

                        valueString += TextFormatter.Format(format, clubString, dateString);

                        if (i != castMessage.mUserList.Count - 1)
                        {
                            valueString += "\n";
                        }
                    }
                    dialogMessage += valueString;
                }

                DialogManager.mInstance.CallAppliDialogBase(dialogMessage, BaseDialog.ButtonType.YesNoClose,
                    (dialog,result) =>
                    {
                        if (result == (int)BaseDialog.Result.Yes)
                        {
                            m_step = SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_3RD;
                        }
                        else
                        {
                            m_step = SnsChangeState.FB_CHANGE_NETWORK_CANCEL;
                        }

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
            {
                dialogMessage = TextDataManager.Change("MSG_SNS_DCHANGE_D_07");
                dialogMessage = TextFormatter.Format(dialogMessage, (int)statusCode);

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog,result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_DIALOG_END;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.SOCIAL_LOGIN_DISABLED)
            {
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_002");
                dialogMessage = TextFormatter.Format(dialogMessage, (int)statusCode);

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog, result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (!m_firstCallFlag && statusCode == StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
            {
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_003");

                if (castMessage.mUserList != null)
                {
                    var format = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_003_SUB");

                    var valueString = string.Empty;

                    // The list is formatted the same way as in the good-status branch, but uses
                    // the error header and the D_003_SUB format.
                    for (int i = 0; i < castMessage.mUserList.Count; i++)
                    {
                        var user = castMessage.mUserList[i];

                        var clubString = user.club_name + "  <color=yellow>|</color>  ";
                        var dateString = user.level + "  <color=yellow>|</color>  " + user.played_at;

                        valueString += TextFormatter.Format(format, clubString, dateString);

                        if (i != castMessage.mUserList.Count - 1)
                        {
                            valueString += "\n";
                        }
                    }
                    dialogMessage += valueString;
                }

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.YesNoClose,
                    (dialog, result) =>
                    {
                        if (result == (int)BaseDialog.Result.Yes)
                        {
                            m_step = SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_2ND;
                        }
                        else
                        {
                            m_step = SnsChangeState.FB_CHANGE_NETWORK_CANCEL;
                        }

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode,  true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST)
            {
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_003");

                if (castMessage.mUserList != null)
                {
                    var format = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_003_SUB");

                    var valueString = string.Empty;

                    for (int i = 0; i < castMessage.mUserList.Count; i++)
                    {
                        var user = castMessage.mUserList[i];

                        var clubString = user.club_name + "  <color=yellow>|</color>  ";
                        var dateString = user.level + "  <color=yellow>|</color>  " + user.played_at;

                        valueString += TextFormatter.Format(format, clubString, dateString);

                        if (i != castMessage.mUserList.Count - 1)
                        {
                            valueString += "\n";
                        }
                    }
                    dialogMessage += valueString;
                }

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.YesNoClose,
                    (dialog,result) =>
                    {
                        if (result == (int)BaseDialog.Result.Yes)
                        {
                            m_step = SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_2ND;
                        }
                        else
                        {
                            m_step = SnsChangeState.FB_CHANGE_NETWORK_CANCEL;
                        }

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode,  true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_UNREGISTERED)
            {
                dialogMessage = TextDataManager.Change("MSG_SNS_DCHANGE_D_07");
                dialogMessage = TextFormatter.Format(dialogMessage, (int)statusCode);

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog,result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_DIALOG_END;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.TERMINAL_CHANGE_LIMIT_INVITATION)
            {
                // This message is shown as it is; unlike the other error texts, the status code is
                // not filled in.
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_011");   // 旧端末からの引き継ぎ回数をを超えて引き継ぎが行われています

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog, result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.PUBLISHER_NOT_MATCH)
            {
                // A publisher mismatch shows D_012 with the code and then takes the generic
                // failure path.
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_012");
                dialogMessage = TextFormatter.Format(dialogMessage, (int)statusCode);

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog, result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else
            {
                // Any other status shows no dialog here and goes to the generic failure step,
                // which shows D_06 on the next frame.
                m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                if (e_MaskObject != null)
                {
                    e_MaskObject.SetActive(true);
                }

                retFlg = true;
            }
        }

        return retFlg;
    }

    /// <summary>
    /// Callbacks the social change user terminal message.
    /// </summary>
    /// <returns><c>true</c>, if social change user terminal message was callbacked, <c>false</c> otherwise.</returns>
    /// <param name="message">Message.</param>
    private bool callbackSocialChangeUserTerminalMessage(MessageBase message)
    {
        // Handles responses to both terminal-change requests; m_firstCallFlag tells the first
        // request (false) from the confirmed second one (true). It returns false for other message
        // ids or a failed cast, and then leaves m_step unchanged.
        bool retFlg = false;
        string dialogMessage = string.Empty;

        if (message.mMessageId == (MessageId)Api.social_change_user_terminal)
        {
            if (e_MaskObject != null)
            {
                e_MaskObject.SetActive(false);
            }

            var castMessage = message as MessageSocialChangeUserTerminal;

            if (castMessage == null)
            {
                return retFlg;
            }

            StatusCode statusCode = castMessage.mStatus;

            // A good first response moves straight on to the user-info round through
            // FB_CHANGE_FACEBOOK_LOGIN_2ND, without showing a dialog.
            if (!m_firstCallFlag && castMessage.IsReceiveStatusGood)
            {
                m_step = SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_2ND;

                if (e_MaskObject != null)
                {
                    e_MaskObject.SetActive(true);
                }

                retFlg = true;
            }
            else if (m_firstCallFlag && castMessage.IsReceiveStatusGood)
            {
                //2回目ならばそのまま成功通知
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_001");

                // A good confirmed response shows D_001. Closing it sets
                // FB_CHANGE_FACEBOOK_SUCCESS, which ends the flow without another dialog.
                DialogManager.mInstance.CallAppliDialogBase(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog, result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_SUCCESS;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
            {
                dialogMessage = TextDataManager.Change("MSG_SNS_DCHANGE_D_07");
                dialogMessage = TextFormatter.Format(dialogMessage, (int)statusCode);

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog, result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_DIALOG_END;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.SOCIAL_LOGIN_DISABLED)
            {
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_002");
                dialogMessage = TextFormatter.Format(dialogMessage, (int)statusCode);

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog, result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (!m_firstCallFlag && statusCode == StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
            {
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_003");

                if (castMessage.mUserList != null)
                {
                    var format = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_003_SUB");

                    var valueString = string.Empty;

                    // The same list formatting as in the user-info callback: one SUB-formatted
                    // entry per user, with line breaks only between entries.
                    for (int i = 0; i < castMessage.mUserList.Count; i++)
                    {
                        var user = castMessage.mUserList[i];

                        var clubString = user.club_name + "  <color=yellow>|</color>  ";
                        var dateString = user.level + "  <color=yellow>|</color>  " + user.played_at;

                        valueString += TextFormatter.Format(format, clubString, dateString);

                        if (i != castMessage.mUserList.Count - 1)
                        {
                            valueString += "\n";
                        }
                    }
                    dialogMessage += valueString;
                }

                // Yes returns to FB_CHANGE_FACEBOOK_LOGIN_2ND, which refreshes the token and sends
                // the user-info request; any other answer cancels.
                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.YesNoClose,
                    (dialog,result) =>
                    {
                        if (result == (int)BaseDialog.Result.Yes)
                        {
                            m_step = SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_2ND;
                        }
                        else
                        {
                            m_step = SnsChangeState.FB_CHANGE_NETWORK_CANCEL;
                        }

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST)
            {
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_003");

                if (castMessage.mUserList != null)
                {
                    var format = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_003_SUB");

                    var valueString = string.Empty;

                    for (int i = 0; i < castMessage.mUserList.Count; i++)
                    {
                        var user = castMessage.mUserList[i];

                        var clubString = user.club_name + "  <color=yellow>|</color>  ";
                        var dateString = user.level + "  <color=yellow>|</color>  " + user.played_at;

                        valueString += TextFormatter.Format(format, clubString, dateString);

                        if (i != castMessage.mUserList.Count - 1)
                        {
                            valueString += "\n";
                        }
                    }
                    dialogMessage += valueString;
                }

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.YesNoClose,
                    (dialog,result) =>
                    {
                        if (result == (int)BaseDialog.Result.Yes)
                        {
                            m_step = SnsChangeState.FB_CHANGE_FACEBOOK_LOGIN_2ND;
                        }
                        else
                        {
                            m_step = SnsChangeState.FB_CHANGE_NETWORK_CANCEL;
                        }

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_UNREGISTERED)
            {
                // In this callback an unregistered identification shows D_03 and then takes the
                // failure path with its D_06 dialog. The user-info callback ends the flow directly
                // instead.
                dialogMessage = TextDataManager.Change("MSG_SNS_DCHANGE_D_03");
                dialogMessage = TextFormatter.Format(dialogMessage, (int)statusCode);

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog,result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.TERMINAL_CHANGE_USER_BANNED)
            {
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_009");

                //引継ぎから1時間後までの残り分数をメッセージに要素として入れる
                string checktime = castMessage.mTerminalChangedAt;
                DateTime baseTime = new DateTime();
                // DateTime.TryParse reads the text with the current culture's rules.
                if (checktime != null && DateTime.TryParse(checktime, out baseTime))
                {
                    baseTime = baseTime.AddHours(1);    //1時間後
                    // The remaining time is measured against
                    // GameStateManager.GetTimeZoneTypeTime(0).
                    var bantime = baseTime - GameStateManager.GetTimeZoneTypeTime(0);
                    int minute = 0;

                    //分:1時間以下だから０分もある
                    minute = (int)bantime.TotalMinutes;
                    //秒:切り上げの１分カットだから数値が帰ってくる
                    if (bantime.Seconds > 0)
                    {
                        // Any leftover seconds round the minutes up. For example, 39 minutes 30
                        // seconds left gives TotalMinutes 39.5, the cast gives 39, and the 30
                        // seconds raise it to 40.
                        minute++;   //切り上げのための加算
                    }

                    if (minute == 0)
                    {
                        // A result of exactly zero is raised to one, so a positive wait is never
                        // shown as 0 minutes.
                        minute = 1;
                    }
                    
                    dialogMessage = TextFormatter.Format(dialogMessage, minute);
                }

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog, result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.TERMINAL_CHANGE_LIMIT_INVITATION)
            {
                // Shown without formatting, then the flow takes the generic failure path.
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_011");   // 旧端末からの引き継ぎ回数をを超えて引き継ぎが行われています

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog, result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.TERMINAL_CHANGE_LIMIT_UUID)
            {
                dialogMessage = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_010");

                // {0}を年月日時間として、{1}を時間として置き換える
	            string checktime = castMessage.mTerminalChangedAt;
	            DateTime baseTime = new DateTime();
	            // If mTerminalChangedAt parses, {0} is filled with its date in the NORMAL YMD
	            // format and {1} with its time in the HMS format; otherwise the message is shown
	            // unformatted.
	            if ( checktime != null && DateTime.TryParse(checktime, out baseTime) )
	            {
	                dialogMessage = TextFormatter.Format(dialogMessage, baseTime.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL)), baseTime.ToString(GameCommonManager.GetHMS(true)));
	            }

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog,result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else if (statusCode == StatusCode.TERMINAL_CHANGE_UUID_IS_EQUAL)
            {
                // A terminal UUID that equals the stored one shows D_05 with the status code,
                // followed by the failure path.
                dialogMessage = TextDataManager.Change("MSG_SNS_DCHANGE_D_05");
                dialogMessage = TextFormatter.Format(dialogMessage, (int)statusCode);

                DialogManager.mInstance.CallAppliDialogError(dialogMessage, BaseDialog.ButtonType.Ok,
                    (dialog,result) =>
                    {
                        m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                        if (e_MaskObject != null)
                        {
                            e_MaskObject.SetActive(true);
                        }
                    }, statusCode, true);

                retFlg = true;
            }
            else
            {
                // Any other status, and any non-good status on the confirmed request that no
                // branch above matches, shows no dialog here and goes to the generic failure step.
                m_step = SnsChangeState.FB_CHANGE_FACEBOOK_FAILURE;

                if (e_MaskObject != null)
                {
                    e_MaskObject.SetActive(true);
                }
            }
        }

        // Both callbacks report through this return value only; the flow itself continues through
        // the m_step values set above.
        return retFlg;
    }
}
