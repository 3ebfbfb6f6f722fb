/*
 * Refreshes a Facebook link lamp toggle from the server through a small per-frame state machine.
 * SNSLampCheckStart arms a check from standby, and Update sends one social-login-check request and
 * then waits. The network callback sets the lamp from the reply and raises m_lampFlag, so the next
 * Update returns to standby. m_lampEndFlag stays true from arming until that return, and
 * SnsLampCheckEndGet exposes it to callers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SNSLamp : MonoBehaviour
{
    // SNS連携～表示まで
    public enum SnsLampState
    {
        [Label("FB_STANDBY")]
        FB_STANDBY = 0,                              // 通常
        [Label("FB_LAMP_CHECK")]
        FB_LAMP_CHECK = 1,                          // ランプチェック
        [Label("FB_LAMP_CHECK_WAIT")]
        FB_LAMP_CHECK_WAIT = 2,                          // ランプチェック待ち
    };

    public Toggle e_LampFacebook;

    private SnsLampState m_step;            //!< シーケンス
    private bool m_lampFlag;                //!< ランプ取得情報受信フラグ
    private bool m_lampEndFlag;             //!< ランプチェック中フラグ

    public void SNSLampCheckStart()
    {
        // Ignored while a check is running, so repeated calls do not send a second request.
        if (m_step == SnsLampState.FB_STANDBY)
        {
            m_lampFlag = false;
            m_lampEndFlag = true;
            m_step = SnsLampState.FB_LAMP_CHECK;
        }
    }
    void Update()
    {
        switch (m_step)
        {
            // 初期・入力待ち
            case SnsLampState.FB_STANDBY:
                break;

            case SnsLampState.FB_LAMP_CHECK:
                // The step moves to the wait state before sending, so the request goes out on one
                // frame only.
                m_step = SnsLampState.FB_LAMP_CHECK_WAIT;
                // 送信データ作成
                m_SnsLampSetList = new List<UserSpData>();
                UserSpData SetItemData = new UserSpData();
                // Asks only about sns_type 1, the value the callback handles as Facebook.
                SetItemData.sns_type = 1;           // FACEBOOK
                m_SnsLampSetList.Add(SetItemData);
                Network.MessageSocialUserLoginCheck message = new Network.MessageSocialUserLoginCheck(callbackSocialUserLoginCheckMessage, m_SnsLampSetList);
                message.Send();
                break;

            case SnsLampState.FB_LAMP_CHECK_WAIT:
                // Only the callback sets m_lampFlag; until it does, the machine stays in this
                // state.
                if (m_lampFlag)
                {
                    m_step = SnsLampState.FB_STANDBY;
                    m_lampEndFlag = false;
                }
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Returns true from SNSLampCheckStart until Update sees the reply, so a true result means the
    /// check is still running.
    /// </summary>
    public bool SnsLampCheckEndGet()
    {
        return m_lampEndFlag;
    }

    private List<UserSpData> m_SnsLampSetList; //!< 設定リスト
    #region Network
    //　ランプ取得情報要求
    //-------------------------------------------------------------------------
    private bool callbackSocialUserLoginCheckMessage(Network.MessageBase message)
    {
        // Returns false for a reply to another API or of another message type, and m_lampFlag
        // stays unset.
        bool Ret = false;
        if (message.ApiStatusCode == Network.ApiId.SOCIAL_USER_LOGIN_CHECK)
        {
            Network.MessageSocialUserLoginCheck TargetMessage = message as Network.MessageSocialUserLoginCheck;
            if (TargetMessage == null)
            {
                return Ret;
            }
            // A failed request ends the check without a dialog and leaves the lamp as it was.
            if (TargetMessage.IsSuccess() == false)
            {
                //　バックでのランプ取得情報要求エラーはダイアログ無いで落とす
                m_lampFlag = true;
                Ret = true;
            }
            else
            {
                for (int i = 0; i < TargetMessage.m_social_logins.Count; ++i)
                {
                    var items = TargetMessage.m_social_logins[i];
                    var item_id = items.sns_type;

                    switch (item_id)
                    {
                        case 1:        // FACEBOOK
                            // alive 0 turns the lamp off and any other value turns it on; entries
                            // of other sns types are skipped.
                            if (items.alive == 0)
                            {
                                e_LampFacebook.isOn = false;
                            }
                            else
                            {
                                e_LampFacebook.isOn = true;
                            }
                            break;
                        default:
                            break;
                    }
                }
                m_lampFlag = true;
                Ret = true;
            }

        }
        return Ret;
    }
    #endregion

}
