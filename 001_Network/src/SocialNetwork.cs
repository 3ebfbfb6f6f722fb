/*
 * Gives callers that poll a single place for social logins and posts. Facebook calls go straight
 * to FacebookManager, and callers read its finish and error checks after starting a login or
 * share. The Twitter methods only set the four flag properties, so a login or post ends at once as
 * finished but not succeeded. LINE reports not installed, but LinePostMessage still opens the LINE
 * URL.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SNS（Facebook・Twitter・LINE）へのログインと投稿
/// FacebookはFacebookManagerを通す。TwitterとLINEのSDKはこの端末に無いので、
/// Twitterのログインと投稿は失敗で終わり、LINEは未インストールとして扱う
/// </summary>
public class SocialNetwork : BellevoSingletonMonoBehaviour<SocialNetwork>
{
    /// <summary>
    /// Read permission only, unlike the publish permission that SNSPostByFacebook logs in with.
    /// </summary>
    private static readonly List<string> FACEBOOK_READ_PERMISSIONS = new List<string> { "public_profile" };

    private static readonly string LINE_SEND_URL = "line://msg/text/";

    public bool TwitterIsLoginFinish { get; private set; }
    public bool TwitterIsLoginSucceeded { get; private set; }
    public bool TwitterIsPostFinish { get; private set; }
    public bool TwitterIsPostSucceeded { get; private set; }

    // --- Facebook ---

    public bool FacebookIsLoggedIn()
    {
        return FacebookManager.Instance.FBMLoginCheck();
    }

    public void FacebookLogin()
    {
        FacebookManager.Instance.FBMLogin(FACEBOOK_READ_PERMISSIONS);
    }

    public bool FacebookIsLoginFinish()
    {
        return FacebookManager.Instance.FBMLoginFinishCheck();
    }

    /// <summary>
    /// FBMLoginErrorCheckはエラー無しでログインできた時にtrue
    /// </summary>
    public bool FacebookIsLoginSucceeded()
    {
        // Requires the login to be finished as well, so an unfinished login never reads as
        // succeeded.
        return FacebookManager.Instance.FBMLoginFinishCheck() && FacebookManager.Instance.FBMLoginErrorCheck();
    }

    public bool FacebookIsLoginCanceled()
    {
        // Not combined with a finish check, unlike FacebookIsLoginSucceeded.
        return FacebookManager.Instance.FBMLoginCancelCheck();
    }

    /// <summary>
    /// リンクを投稿する
    /// </summary>
    /// <param name="message">説明文</param>
    /// <param name="image_url">画像のURL</param>
    /// <param name="title">タイトル</param>
    /// <param name="link_url">リンク先</param>
    public void FacebookPostMessage(string message, string image_url, string title, string link_url)
    {
        // The parameter order differs from FBMShareLink's, which takes the link first and the
        // message last.
        FacebookManager.Instance.FBMShareLink(link_url, image_url, title, message);
    }

    public bool FacebookIsPostFinish()
    {
        return FacebookManager.Instance.FBMShareLinkFinishCheck();
    }

    /// <summary>
    /// 1:エラー無し 2:投稿ID有り が成功（0:エラー 3:キャンセル）
    /// </summary>
    public bool FacebookIsPostSucceeded()
    {
        int result = FacebookManager.Instance.FBMShareLinkErrorCheck();
        // Example: finished with code 3 (cancel) or 0 (error) gives false; code 1 or 2 gives true
        // only once finished.
        return FacebookManager.Instance.FBMShareLinkFinishCheck() && (result == 1 || result == 2);
    }

    // --- Twitter ---

    public void TwitterInitialize()
    {
        // Clears all flags so that a result from an earlier attempt is not read as the outcome of
        // the next one.
        TwitterIsLoginFinish = false;
        TwitterIsLoginSucceeded = false;
        TwitterIsPostFinish = false;
        TwitterIsPostSucceeded = false;
    }

    public bool TwitterIsLoggedIn()
    {
        return TwitterIsLoginSucceeded;
    }

    public void TwitterShowLoginDialog()
    {
        TwitterIsLoginFinish = true;
        TwitterIsLoginSucceeded = false;
    }

    public void TwitterPostMessage(string message)
    {
        TwitterIsPostFinish = true;
        TwitterIsPostSucceeded = false;
    }

    // --- LINE ---

    public bool LineIsInstalled()
    {
        return false;
    }

    public void LinePostMessage(string message)
    {
        // EscapeDataString percent-encodes the whole message (a space becomes %20), so it goes
        // into the URL as one path segment.
        Application.OpenURL(LINE_SEND_URL + System.Uri.EscapeDataString(message));
    }
}
