/*
 * Drives a Facebook account link as a per-frame state machine on an object it creates itself,
 * showing a blocking mask while it runs. CreateInstance loads the mask canvas and adds this
 * component to a new object; Awake initializes FacebookManager and Start enters the login step, so
 * creating the instance starts the flow. Update logs out and back in to Facebook, refreshes the
 * access token and sends a social-login request. The network callback then sets the next step, and
 * a successful first reply leads to a fresh token and a second request with an extra argument.
 * Dialogs, the lamp and the end step follow, and the end step destroys both objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SNSNext : MonoBehaviour
{
    public enum SnsState
    {
        [Label("FB_STANDBY")]
        FB_STANDBY = 0,                              // 通常
        [Label("FB_START_FACEBOOK_LOGIN")]
        FB_START_FACEBOOK_LOGIN = 1,                          // Facebookログイン
        [Label("FB_START_FACEBOOK_LOGIN_WAIT")]
        FB_START_FACEBOOK_LOGIN_WAIT = 2,                          // ログイン待ち
        [Label("FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT")]
        FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT = 3,                          // アクセストークンリフレッシュ待ち
        [Label("FB_START_NETWORK_FIRST_RECEIVE_WAIT")]
        FB_START_NETWORK_FIRST_RECEIVE_WAIT = 4,                          // 通信関連の1回目の受信待ち
        [Label("FB_START_FACEBOOK_LOGIN_2ND")]
        FB_START_FACEBOOK_LOGIN_2ND = 5,                          // Facebookログイン
        [Label("FB_START_FACEBOOK_LOGIN_WAIT_2ND")]
        FB_START_FACEBOOK_LOGIN_WAIT_2ND = 6,                          // ログイン待ち
        [Label("FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND")]
        FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND = 7,                          // アクセストークンリフレッシュ待ち
        [Label("FB_START_NETWORK_FIRST_RECEIVE_WAIT_2ND")]
        FB_START_NETWORK_FIRST_RECEIVE_WAIT_2ND = 8,                          // 通信関連の2回目の受信待ち
        [Label("FB_START_ACCESSTOKEN_FAILURE_WAIT")]
        FB_START_ACCESSTOKEN_FAILURE_WAIT = 9,                          // アクセストークン取得失敗待ち
        [Label("FB_START_FACEBOOK_API_FAILURE_WAIT")]
        FB_START_FACEBOOK_API_FAILURE_WAIT = 10,                          // Facebook側のエラー処理中の待ちとイベント処理に流れ込まないようにする待ち
        [Label("FB_START_FACEBOOK_SUCCESS")]
        FB_START_FACEBOOK_SUCCESS = 11,                          // Facebook連携成功
        [Label("FB_START_FACEBOOK_FAILURE")]
        FB_START_FACEBOOK_FAILURE = 12,                          // Facebook連携失敗
        [Label("FB_START_NETWORK_CANCEL")]
        FB_START_NETWORK_CANCEL = 13,                          // キャンセルされた
        [Label("FB_START_DIALOG_OK")]
        FB_START_DIALOG_OK = 14,                          // ダイアログ（OK）
        [Label("FB_START_DIALOG_OK")]
        FB_START_DIALOG_OK_WAIT = 15,                          // ダイアログ（OK）待ち
        [Label("FB_START_DIALOG_END")]
        FB_START_DIALOG_END = 16,                          // 終了
    };

    /// <summary>
    /// s_snssel holds the object that carries this component and s_snsprefab holds the loaded mask
    /// canvas; both are static, so one link flow is tracked at a time.
    /// </summary>
    private static GameObject s_snssel;
    private static GameObject s_snsprefab = null;   //!< SNS待ち受けObject

    /// <summary>
    /// On an instance made by CreateInstance these inspector fields start unassigned, so the mask
    /// and lamp code below skips them unless something sets them.
    /// </summary>
    public OthersScene e_OScene;
    public Toggle e_LampFacebook;
    public GameObject e_TopMask;    //!< トップシーンのマスクObject

    private SnsState m_step;                //!< シーケンス

    /// <summary>
    /// Set by dialog close callbacks and directly by the login-failure path; the wait states poll
    /// it to move on.
    /// </summary>
    private bool m_fbDialogWaitFlag;        //!< ダイアログ終了待ち

    /// <summary>
    /// False while the first social-login request is pending and true for the second; the callback
    /// uses it to tell the two replies apart.
    /// </summary>
    private bool m_firstCallFlag;           //!< ソーシャルログイン初回フラグ

    string m_resultString = string.Empty;   //!< ダイアログ文言
    #region Network
    private int m_snsType = 1;    //!< ソーシャルタイプ（FACEBOOK）
    private string m_accesstokenStr = string.Empty;         //!< アクセストークン
    #endregion
    /// <summary>
    /// SNS連携ボタン表示クラスの作成
    /// </summary>
    public static void CreateInstance()
    {
        // The canvas is instantiated first, and the component object is made only when that result
        // cast to GameObject is non-null.
        s_snsprefab = Instantiate(Resources.Load("Common/SnsConnect/SnsMask_Canvas")) as GameObject;
        if (s_snsprefab != null)
        {
            s_snssel = new GameObject("SNSNext");
            s_snssel.AddComponent<SNSNext>();
        }
    }
    /// <summary>
    /// 挙動Objectの取得
    /// </summary>
    public static GameObject Instance
    {
        get
        {
            // Lazily creates both objects, which also starts a login through Start.
            if (s_snssel == null)
            {
                CreateInstance();
            }

            return s_snssel;
        }
    }
    /// <summary>
    /// 本Objectの削除
    /// </summary>
    public static void DeleteInstance()
    {
        // Unity delays Destroy until the end of the frame, so IsInstance still reads true for the
        // rest of the current frame.
        if (s_snsprefab != null)
        {
            Destroy(s_snsprefab);
        }

        if (s_snssel != null)
        {
            Destroy(s_snssel);
        }
    }
    /// <summary>
    /// 挙動Objectが存在するか
    /// </summary>
    public static bool IsInstance
    {
        get
        {
            return s_snssel != null;
        }
    }
    /// <summary>
    /// Begins the flow as soon as the object is live; Awake has already initialized FacebookManager
    /// by then.
    /// </summary>
    void Start()
    {

        SnsFacebookLoginButton();
    }
    void Awake()
    {
        FacebookManager.Instance.FBMInit();
    }

    /*---------------------------------------------------------------------------*/
    /*!
     * @brief  Facebook連携ボタンが押されたら
     * @param  なし
     * @retval なし
     */
    /*---------------------------------------------------------------------------*/
    public void SnsFacebookLoginButton()
    {
        // The mask is shown before the step changes, so input stays blocked while Update works
        // through the login steps.
        SNSConnectorMaskSet(true);
        m_step = SnsState.FB_START_FACEBOOK_LOGIN;
        if (Sound.mIsSoundLoad)
        {
            Sound.PlayDecideSE();
        }
    }

    void Update()
    {

        switch (m_step)
        {
            // 初期・入力待ち
            case SnsState.FB_STANDBY:
                break;

            case SnsState.FB_START_FACEBOOK_LOGIN:
                // Moves to the login wait and starts a Facebook login in the same frame.
                SNSConnectorLogin(SnsState.FB_START_FACEBOOK_LOGIN_WAIT);
                break;

            case SnsState.FB_START_FACEBOOK_LOGIN_WAIT:
                SNSConnectorLoginWait(SnsState.FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT, SnsState.FB_START_NETWORK_CANCEL, SnsState.FB_START_FACEBOOK_API_FAILURE_WAIT);
                break;

            case SnsState.FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT:
                SNSConnectorATRefreshWait(SnsState.FB_START_NETWORK_FIRST_RECEIVE_WAIT, false);
                break;

            // The network callback, not Update, leaves this state. A reply to another API or of
            // another type returns early, and the flow stays here.
            case SnsState.FB_START_NETWORK_FIRST_RECEIVE_WAIT:
                // ここでは何もしないようにする
                break;

            // The second round does not log in to Facebook again: both 2ND entry states only
            // refresh the token and move to the second refresh wait.
            case SnsState.FB_START_FACEBOOK_LOGIN_2ND:
            case SnsState.FB_START_FACEBOOK_LOGIN_WAIT_2ND:
                SNSConnectorMaskSet(true);
                m_step = SnsState.FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND;
                FacebookManager.Instance.FBMAccessTokenRefresh();
                break;
            case SnsState.FB_START_FACEBOOK_ACCESSTOKEN_REFRESH_WAIT_2ND:
                SNSConnectorATRefreshWait(SnsState.FB_START_NETWORK_FIRST_RECEIVE_WAIT_2ND, true);
                break;

            case SnsState.FB_START_NETWORK_FIRST_RECEIVE_WAIT_2ND:
                // ここでは何もしないようにする
                break;

            // A token failure gets its message text here and then shares the OK-dialog path.
            case SnsState.FB_START_ACCESSTOKEN_FAILURE_WAIT:
                m_resultString = TextDataManager.Change("MSG_SNSLINK_D_06");
                m_step = SnsState.FB_START_DIALOG_OK;
                break;
            // SNSConnectorLoginWait's failure branch sets m_fbDialogWaitFlag to true before
            // arriving here, so this step passes on the next frame and the flow ends through
            // FB_START_FACEBOOK_FAILURE with no dialog.
            case SnsState.FB_START_FACEBOOK_API_FAILURE_WAIT:
                if (m_fbDialogWaitFlag)
                {
                    m_step = SnsState.FB_START_FACEBOOK_FAILURE;
                }
                break;
            case SnsState.FB_START_FACEBOOK_SUCCESS:
                // The lamp is turned on only when a lamp toggle was assigned.
                if (e_LampFacebook != null)
                {
                    e_LampFacebook.isOn = true;
                }
                m_step = SnsState.FB_START_DIALOG_END;
                break;

            case SnsState.FB_START_FACEBOOK_FAILURE:// 確認無し
                m_step = SnsState.FB_START_DIALOG_END;
                break;
            // Reached after a Facebook login cancel or a non-yes answer to the already-exists
            // dialog; both show the cancel message in an OK dialog.
            case SnsState.FB_START_NETWORK_CANCEL:
                m_step = SnsState.FB_START_DIALOG_OK;
                m_resultString = TextDataManager.Change("MSG_SNSLINK_D_02");
                break;

            // The mask is hidden while the dialog is up. The close callback shows it again and
            // releases FB_START_DIALOG_OK_WAIT.
            case SnsState.FB_START_DIALOG_OK:
                m_step = SnsState.FB_START_DIALOG_OK_WAIT;
                SNSConnectorMaskSet(false);
                m_fbDialogWaitFlag = false;
                DialogManager.mInstance.CallAppliDialogBase(m_resultString, BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
                {
                    m_fbDialogWaitFlag = true;
                    SNSConnectorMaskSet(true);
                });
                break;
            case SnsState.FB_START_DIALOG_OK_WAIT:
                if (m_fbDialogWaitFlag)
                {
                    m_step = SnsState.FB_START_DIALOG_END;
                }
                break;
            // Final step for every path: hides the mask, resets the step to standby and destroys
            // the canvas and this object.
            case SnsState.FB_START_DIALOG_END:
                SNSConnectorMaskSet(false);
                m_step = SnsState.FB_STANDBY;
                DeleteInstance();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Toggles each mask that is present: the other scene's black background, the top scene mask
    /// and the loaded canvas. Any of them may be null.
    /// </summary>
    private void SNSConnectorMaskSet(bool flag)
    {
        if (e_OScene != null)
        {
            e_OScene.e_BgBlack.SetActive(flag);
        }
        if (e_TopMask != null)
        {
            e_TopMask.SetActive(flag);
        }
        if (s_snsprefab != null)
        {
            s_snsprefab.SetActive(flag);
        }
    }

    private void SNSConnectorLogin(SnsState nextStep)
    {
        m_step = nextStep;
        // Logging out first forces a new Facebook login, which asks only for the public_profile
        // permission.
        FacebookManager.Instance.FBMLogout();
        List<string> permsList = new List<string>();
        permsList.Add("public_profile");
        FacebookManager.Instance.FBMLogin(permsList);
    }

    private void SNSConnectorLoginWait(SnsState successStep, SnsState cancelStep, SnsState failureStep)
    {
        // Does nothing until FacebookManager reports the login finished, so Update polls this
        // every frame.
        if (FacebookManager.Instance.FBMLoginFinishCheck())
        {
            // A true result from FBMLoginErrorCheck is handled as success here and starts a token
            // refresh. A cancel goes to cancelStep with the cancel sound, and anything else goes
            // to failureStep.
            if (FacebookManager.Instance.FBMLoginErrorCheck())
            {
                m_step = successStep;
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
                // The flag ends up true, so failureStep does not wait for any dialog.
                m_fbDialogWaitFlag = false;
                m_step = failureStep;
                SNSConnectorMaskSet(true);
                m_fbDialogWaitFlag = true;
            }
        }
    }

    private void SNSConnectorATRefreshWait(SnsState nextStep, bool callFlag)
    {
        // Waits for the refresh to finish. If the user is not logged in after it, the flow goes to
        // the token-failure message.
        if (FacebookManager.Instance.FBMAccessTokenRefreshCheck())
        {
            if (FacebookManager.Instance.FBMLoginCheck())
            {
                m_step = nextStep;
                m_fbDialogWaitFlag = false;
                // The first request (callFlag false) sends only the type and token and clears
                // m_firstCallFlag. The second also passes 1 as an extra argument and sets the
                // flag, which decides how the callback reads the reply.
                if (!callFlag)
                {
                    m_firstCallFlag = false;
                    #region Network

                    // FB仕様
                    m_snsType = 1;

                    m_accesstokenStr = FacebookManager.Instance.FBMAccessTokenRefreshGet();
                    Network.MessageSocialLogin message = new Network.MessageSocialLogin(callbackSocialLoginMessage,
                        m_snsType,
                        m_accesstokenStr);
                    message.Send();
                    #endregion
                }
                else
                {
                    m_firstCallFlag = true;
                    #region Network

                    // FB仕様
                    m_snsType = 1;

                    m_accesstokenStr = FacebookManager.Instance.FBMAccessTokenRefreshGet();
                    Network.MessageSocialLogin message = new Network.MessageSocialLogin(callbackSocialLoginMessage,
                        m_snsType,
                        m_accesstokenStr,
                        1);
                    message.Send();
                    #endregion
                }
            }
            else
            {
                // A missing login after the refresh skips the request entirely.
                m_step = SnsState.FB_START_ACCESSTOKEN_FAILURE_WAIT;
            }
        }
    }
    #region Network
    //　ソーシャルログイン要求
    //-------------------------------------------------------------------------
    private bool callbackSocialLoginMessage(Network.MessageBase message)
    {
        bool Ret = false;
        string tempString = string.Empty;
        // A reply to another API leaves the step unchanged and returns false.
        if (message.ApiStatusCode == Network.ApiId.SOCIAL_LOGIN)
        {
            // The mask is dropped on every matching reply; each branch below shows it again at
            // once or when its dialog closes.
            SNSConnectorMaskSet(false);
            Network.MessageSocialLogin TargetMessage = message as Network.MessageSocialLogin;
            if (TargetMessage == null)
            {
                return Ret;
            }

            // Checks run in this order and each handled branch returns. Success on the first
            // request starts the second round with the mask shown again.
            if (!m_firstCallFlag && TargetMessage.IsSuccess())
            {
                // 1回目かつ成功の場合
                m_step = SnsState.FB_START_FACEBOOK_LOGIN_2ND;
                SNSConnectorMaskSet(true);
                Ret = true;
                return Ret;
            }
            // Success on the second request shows the completion dialog, and its close moves to
            // the success step.
            if (m_firstCallFlag && TargetMessage.IsSuccess())
            {
                //連携が完了しました
                tempString = TextDataManager.Change("MSG_SNS_DCHANGE_D_04");
                DialogManager.mInstance.CallAppliDialogBase(tempString, BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
                {
                    m_step = SnsState.FB_START_FACEBOOK_SUCCESS;
                    SNSConnectorMaskSet(true);
                });

                Ret = true;
                return Ret;
            }

            // ALREADY_LOGINED counts as a completed link on either request.
            if (TargetMessage.ResultCode == Network.StatusCode.SOCIAL_LOGIN_ALREADY_LOGINED)
            {
                //連携が完了しました
                tempString = TextDataManager.Change("MSG_SNS_DCHANGE_D_04");
                DialogManager.mInstance.CallAppliDialogBase(tempString, BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
                {
                    m_step = SnsState.FB_START_FACEBOOK_SUCCESS;
                    SNSConnectorMaskSet(true);
                });

                Ret = true;
                return Ret;
            }
            // Unknown error and disabled user each show an error dialog with the numeric result
            // code formatted into the text, then end as failure.
            if (TargetMessage.ResultCode == Network.StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
            {
                //連携に失敗しました
                tempString = TextDataManager.Change("MSG_SNSLINK_D_03");
                tempString = StringUtil.Format(tempString, new object[]{(int)TargetMessage.ResultCode});
                DialogManager.mInstance.CallAppliDialogError(tempString, BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
                {
                    m_step = SnsState.FB_START_FACEBOOK_FAILURE;
                    SNSConnectorMaskSet(true);
                }, TargetMessage.ResultCode);

                Ret = true;
                return Ret;
            }

            if (TargetMessage.ResultCode == Network.StatusCode.SOCIAL_LOGIN_DISABLED)
            {
                //アクセスできないユーザ
                tempString = TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_002");
                tempString = StringUtil.Format(tempString, new object[]{(int)TargetMessage.ResultCode});
                DialogManager.mInstance.CallAppliDialogError(tempString, BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
                {
                    m_step = SnsState.FB_START_FACEBOOK_FAILURE;
                    SNSConnectorMaskSet(true);
                }, TargetMessage.ResultCode);
                Ret = true;
                return Ret;
            }
            // Applies only to the first request: the user chooses, and result 1 (yes) continues to
            // the second round, while any other answer goes to the cancel message.
            if (!m_firstCallFlag && TargetMessage.ResultCode == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
            {
                //連携先のデバイスで別のインスタンスが使われています   
                tempString = TextDataManager.Change("MSG_SNSLINK_D_05");
                DialogManager.mInstance.CallAppliDialogBase(tempString, BaseDialog.ButtonType.YesNoClose, delegate (Dialog dialog, int result)
                {
                    if (result == 1)    // はい
                    {
                        m_step = SnsState.FB_START_FACEBOOK_LOGIN_2ND;
                    }
                    else
                    {
                        m_step = SnsState.FB_START_NETWORK_CANCEL;
                    }
                    SNSConnectorMaskSet(true);
                }, true, null, false, TextAnchor.UpperCenter);
                Ret = true;
                return Ret;
            }
            // それ以外の場合
            m_step = SnsState.FB_START_FACEBOOK_FAILURE;
            SNSConnectorMaskSet(true);
        }
        return Ret;
    }
    #endregion

}
