/*
 * Runs a one-shot server check of the player's social log-in as a three-step state machine driven
 * by Update. SNSCheckStart moves it out of standby, the next frame sends a request listing one
 * social type, and it then waits until the reply callback sets m_CheckFlag. SnsCheckCheckEndGet
 * returns true from the start call until that reply is handled, and false again once the machine
 * is back in standby.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// SNSチェック。
/// </summary>
public class SNSCheck : MonoBehaviour
{
    /// <summary>
    /// SNSチェックのステップ。
    /// </summary>
    public enum SnsCheckState
    {
        [Label("FB_STANDBY")]
        FB_STANDBY = 0,

        [Label("FB_CHECK_CHECK")]
        FB_CHECK_CHECK,
        [Label("FB_CHECK_CHECK_WAIT")]
        FB_CHECK_CHECK_WAIT,
    };

    /// <summary>
    /// Starts at FB_STANDBY, the enum's zero value, so a new component waits for SNSCheckStart.
    /// </summary>
    private SnsCheckState m_step;

    /// <summary>
    /// チェックかどうか。
    /// </summary>
    private bool m_CheckFlag;

    /// <summary>
    /// 終了。
    /// </summary>
    private bool m_CheckEndFlag;

    private List<UserSpData> m_SnsCheckSetList;

    /// <summary>
    /// SNSチェックを始める時に使う。
    /// </summary>
    public void SNSCheckStart()
    {
        // A start request made while a check is running is ignored, so only one request is ever
        // outstanding.
        if( m_step == SnsCheckState.FB_STANDBY )
        {
            m_CheckFlag = false;
            m_CheckEndFlag = true;

            m_step = SnsCheckState.FB_CHECK_CHECK;
        }
    }

    /// <summary>
    /// 更新処理。
    /// </summary>
    void Update ()
    {
        switch( m_step )
        {
        case SnsCheckState.FB_STANDBY:
            break;

        case SnsCheckState.FB_CHECK_CHECK:
            // The step moves to waiting before the request is built, so this branch sends exactly
            // once per start.
            m_step = SnsCheckState.FB_CHECK_CHECK_WAIT;

            m_SnsCheckSetList = new List<UserSpData> ();
            UserSpData u_socials = new UserSpData ();
            u_socials.sns_type = 1;

            m_SnsCheckSetList.Add (u_socials);

            new Network.MessageSocialUserLoginCheck (new Network.NetworkMessage.Callback (callbackSocialUserLoginCheckMessage), m_SnsCheckSetList).Send ();

            break;
        case SnsCheckState.FB_CHECK_CHECK_WAIT:
            if (m_CheckFlag)
            {
                m_step = SnsCheckState.FB_STANDBY;
                m_CheckEndFlag = false;
                //通信成功
            }

            break;
        }
    }

    /// <summary>
    /// SNSチェック終了か確認する。
    /// </summary>
    public bool SnsCheckCheckEndGet()
    {
        return m_CheckEndFlag;
    }

    private bool callbackSocialUserLoginCheckMessage( Network.MessageBase message )
    {
        bool result = false;

        // Only the social log-in check reply is handled. Any other message returns false and
        // leaves the machine waiting.
        if( message.id == Network.ApiId.SOCIAL_USER_LOGIN_CHECK )
        {
            Network.MessageSocialUserLoginCheck response = message as Network.MessageSocialUserLoginCheck;

            if( response == null )
            {
                return result;
            }

            // Success and failure both set m_CheckFlag, so the machine always returns to standby
            // once a matching reply arrives.
            if (response.IsSuccess())
            {
                for (int x = 0; x < response.m_social_logins.Count; x++)
                {
                    UserSocials u_Social = response.m_social_logins [x];

                    int type = u_Social.sns_type;

                    if (type == 1)
                    {
                        if (u_Social.alive != 0)
                        {
                        }
                        else
                        {
                        }
                    }
                }

                m_CheckFlag = true;
                result = true;
            }
            else
            {
                // 通信失敗

                m_CheckFlag = true;
                result = true;
            }
        }

        return result;
    }
}
