/*
 * Wraps the Facebook Unity SDK behind one persistent MonoBehaviour so game code can start log-in,
 * token refresh, friend lookup, invites, link and feed shares, screenshot photo uploads and app
 * requests, then poll for the outcome. Each operation follows the same pattern: a public method
 * resets that operation's static flags and starts an SDK call, a private callback later fills in
 * the flags, and the caller polls a FinishCheck method each frame before reading the ErrorCheck
 * code and ErrorString. All status lives in static fields, so every reference to the manager sees
 * the same state. Invite, link-share and photo uploads first log out and log in again with publish
 * permission, and their auth callback then chains to the actual share. A photo upload sends the
 * PNG bytes captured by FBMScreenShot, so that capture must have finished beforehand.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using Facebook;
using Facebook.MiniJSON;
using Facebook.Unity;

/// <summary>
/// フェイスブックの管理クラス。
/// </summary>
public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake on the first instance and read through Instance; it holds the single object
    /// that survives scene loads.
    /// </summary>
    private static FacebookManager _instance = null;
    public static FacebookManager Instance
    {
        get
        {
            // AddComponent runs Awake on the new object straight away, so Awake has set _instance
            // by the time this getter returns it.
            if (_instance == null)
            {
                GameObject obj = new GameObject("FBManager");
                obj.AddComponent<FacebookManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// ダウンロードしたURL。
    /// </summary>
    public static string AppLinkURL { get; set; }

    /// <summary>
    /// 保留安定用
    /// </summary>
    private static bool created = false;

    #region Login
    /// <summary>
    /// ログインが終わったかどうか。
    /// </summary>
    private static bool s_gLoginWaitFlag = false;

    /// <summary>
    /// ログインエラー。
    /// </summary>
    private static bool s_gLoginErrorFlag = false;

    /// <summary>
    /// エラーの文。
    /// </summary>
    private static string s_LoginError = string.Empty;

    /// <summary>
    /// ログインキャンセルフラグ。
    /// </summary>
    private static bool s_gLoginCancelFlag = false;

    /// <summary>
    /// アクセストークンのリフレッシュフラグ。
    /// </summary>
    private static bool s_gAccessTokenRefreshFlag = false;

    /// <summary>
    /// リフレッシュした時にリフレッシュしたアクセスコード。
    /// </summary>
    private static string s_resultAccessToken;
    #endregion Login

    #region Friend
    /// <summary>
    /// 友達情報のフラグ。
    /// </summary>
    private static bool s_gFriendWaitFlag = false;

    /// <summary>
    /// 友達情報のエラーフラグ。
    /// </summary>
    private static bool s_gFriendErrorFlag = false;

    /// <summary>
    /// 友達情報のエラーログ。
    /// </summary>
    private static string s_FriendErrorString = string.Empty;

    /// <summary>
    /// 友達情報の取り込み人数。
    /// </summary>
    private static int s_gFriendCounter = 0;

    /// <summary>
    /// 友達情報の全体人数。
    /// </summary>
    private static int s_gFriendAllCounter = 0;
    #endregion Friend

    #region Invite
    /// <summary>
    /// 招待が終わったかどうか。
    /// </summary>
    private static bool s_gInviteWaitFlag = false;

    /// <summary>
    /// 招待エラー。
    /// </summary>
    private static int s_gInviteErrorFlag = 0;

    /// <summary>
    /// エラーの文。
    /// </summary>
    private static string s_InviteErrorString = string.Empty;
    #endregion Invite

    #region ShareLink
    /// <summary>
    /// リンクシェアが終わったかどうか。
    /// </summary>
    private static bool s_gShareLinkWaitFlag = false;

    /// <summary>
    /// リンクシェアのエラー。
    /// </summary>
    private static int s_gShareLinkErrorFlag = 0;

    /// <summary>
    /// エラーの文。
    /// </summary>
    private static string s_ShareLinkErroorString = string.Empty;

    /// <summary>
    /// リンクシェアのタイトル。
    /// </summary>
    private static string s_ShareLinkTitle = string.Empty;

    /// <summary>
    /// リンクシェアの概要。
    /// </summary>
    private static string s_ShareLinkDesciption = string.Empty;

    /// <summary>
    /// リンクシェアの画像。
    /// </summary>
    private static Uri s_ShareLinkPhotoURL = null;
    #endregion ShareLink

    #region SctShot
    /// <summary>
    /// スクリーンショットが終わったかどうか。
    /// </summary>
    private static bool s_gScrShotWaitFlag = false;

    /// <summary>
    /// スクリーンショットのテクスチャ。
    /// </summary>
    private static Texture2D s_gCapTexture = null;

    /// <summary>
    /// スクリーンショットのバイト。
    /// </summary>
    private static byte[] s_gScrShotByte = null;
    #endregion SctShot

    #region Photos
    /// <summary>
    /// フォトシェアが終わったかどうか。
    /// </summary>
    private static bool s_gPhotosWaitFlag = false;

    /// <summary>
    /// フォトシェアのエラー。
    /// </summary>
    private static int s_gPhotosErrorFlag = 0;

    /// <summary>
    /// エラーの文。
    /// </summary>
    private static string s_PhotosErroorString = string.Empty;

    /// <summary>
    /// フォトシェアのURLクエリ。
    /// </summary>
    private static string s_PhotosQuery = string.Empty;

    /// <summary>
    /// フォトシェアのキャプション。
    /// </summary>
    private static string s_PhotosCaption = string.Empty;
    #endregion Photos

    #region FeedShare
    /// <summary>
    /// フィードシェアが終わったかどうか。
    /// </summary>
    private static bool s_gFeedShareWaitFlag = false;

    /// <summary>
    /// フィードシェアのエラー。
    /// </summary>
    private static int s_gFeedShareErrorFlag = 0;

    /// <summary>
    /// エラーの文。
    /// </summary>
    private static string s_FeedShareErroorString = string.Empty;
    #endregion

    #region AppRequest
    /// <summary>
    /// リクエストが終わったかどうか。
    /// </summary>
    private static bool s_gAppRequestWaitFlag = false;

    /// <summary>
    /// リクエストのエラー。
    /// </summary>
    private static int s_gAppRequestErrorFlag = 0;

    /// <summary>
    /// エラーの文。
    /// </summary>
    private static string s_AppRequestErroorString = string.Empty;
    #endregion AppRequest

    /// <summary>
    /// ダウンロードURL。
    /// </summary>
    private string s_appLinkURL = "http://google.com";

    /// <summary>
    /// 初回の作成だけ。
    /// </summary>
    private void Awake()
    {
        // The static created flag keeps exactly one manager alive across scenes: the first one is
        // marked persistent and registered, and any later copy, such as one placed in another
        // scene, destroys its own GameObject.
        if ( !created )
        {		// 初起動時
            created = true;
            DontDestroyOnLoad(gameObject);

            _instance = this;
        }
        else
        {		// ２重起動時
            Destroy( gameObject );
        }
    }

    /// <summary>
    /// 初期化。
    /// </summary>
    public void FBMInit()
    {
        // FB.Init runs only once per session; later calls do nothing while the SDK reports itself
        // initialised.
        if( !FB.IsInitialized )
        {
            FB.Init (SetInit, OnHideUnity);
        }
    }

    /// <summary>
    /// 初期化終了。
    /// </summary>
    void SetInit ()
    {
        if( FB.IsLoggedIn )
        {
        }
        else
        {
        }
    }

    private void OnHideUnity (bool isGameShown)
    {
        // The SDK calls this when its own UI covers or uncovers the game; setting Time.timeScale
        // to 0 stops time-based updates until it is set back to 1.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// ログイン。
    /// </summary>
    public void FBMLogin (List<string> permissions)
    {
        // Both log-in methods clear the same four status fields before the SDK call, so polling
        // never sees the result of an earlier attempt; they differ only in asking for read or
        // publish permission.
        s_gLoginWaitFlag = false;
        s_gLoginErrorFlag = false;
        s_LoginError = string.Empty;
        s_gLoginCancelFlag = false;

        FB.LogInWithReadPermissions (permissions, FBMAuthCallBack);
    }

    public void FBMLoginPublish (List<string> permissions)
    {
        s_gLoginWaitFlag = false;
        s_gLoginErrorFlag = false;
        s_LoginError = string.Empty;
        s_gLoginCancelFlag = false;

        FB.LogInWithPublishPermissions (permissions, FBMAuthCallBack);
    }

    /// <summary>
    /// ログインコールバック。
    /// </summary>
    void FBMAuthCallBack (ILoginResult result)
    {
        // The finish flag is set first, so a poller sees completion on every path, including
        // cancel and error.
        s_gLoginWaitFlag = true;

        // Cancel is recorded on its own; a cancelled attempt can still also fill in the error
        // string below.
        if( result.Cancelled  )
        {
            s_gLoginCancelFlag = true;
        }

        if( result.Error != null )
        {
            s_LoginError = result.Error;
        }
        else if( FB.IsLoggedIn )
        {
            // The flag returned by FBMLoginErrorCheck is set true only here, when there is no
            // error and the SDK reports a logged-in user. A successful log-in also starts the
            // app-link lookup, whose result lands in AppLinkURL.
            s_gLoginErrorFlag = true;
            FB.GetAppLink (FBMDealWithAppLink);
        }
        else
        {
        }
    }

    /// <summary>
    /// ログイン終了確認。
    /// </summary>
    public bool FBMLoginFinishCheck()
    {
        return s_gLoginWaitFlag;
    }

    /// <summary>
    /// ログインエラー確認。
    /// </summary>
    public bool FBMLoginErrorCheck()
    {
        return s_gLoginErrorFlag;
    }

    /// <summary>
    /// ログインエラーの文を持ってくる。
    /// </summary>
    public string FBMLoginErrorString()
    {
        return s_LoginError;
    }

    /// <summary>
    /// ログインキャンセルのフラグの確認。
    /// </summary>
    public bool FBMLoginCancelCheck()
    {
        return s_gLoginCancelFlag;
    }

    /// <summary>
    /// ログアウト。
    /// </summary>
    public void FBMLogout()
    {
        FB.LogOut ();
    }

    /// <summary>
    /// ログインしているのか確認。
    /// </summary>
    public bool FBMLoginCheck()
    {
        if( FB.IsLoggedIn )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// ダウンロードをしたURLを確認。
    /// </summary>
    void FBMDealWithAppLink (IAppLinkResult result)
    {
        // AppLinkURL gets the link the SDK returned, or the default in s_appLinkURL when that link
        // is null or empty, so after this runs it is never null.
        if( !string.IsNullOrEmpty(result.Url) )
        {
            AppLinkURL = string.Empty + result.Url + string.Empty;
        }
        else
        {
            AppLinkURL = s_appLinkURL;
        }
    }

    /// <summary>
    /// ダウンロードしたURLを取ろうとする。
    /// </summary>
    public void FBMGetAppLink()
    {
        FB.GetAppLink (FBMDealWithAppLink);
    }

    /// <summary>
    /// バックグラウンドから戻ってきたとき。
    /// </summary>
    void OnApplicationPause (bool pauseStatus)
    {
        // Check the pauseStatus to see if we are in the foreground
        // or background
        if (!pauseStatus)
        {
        }
    }

    //==============================================================================================================================
    //==============================================================================================================================
    //
    // after login.
    //
    //==============================================================================================================================
    //==============================================================================================================================

//<ACCESS>

    /// <summary>
    /// アクセストークンの取得。
    /// </summary>
    public string FBMAccessTokenGet()
    {
        // Returns null rather than throwing when no one is logged in; the caller must check before
        // using the token.
        if( FB.IsLoggedIn )
        {
            var aToken = AccessToken.CurrentAccessToken;
            return aToken.TokenString;
        }

        return null;
    }

    /// <summary>
    /// ユーザIDの取得。
    /// </summary>
    public string FBMUserIDGet()
    {
        if( FB.IsLoggedIn )
        {
            var aToken = AccessToken.CurrentAccessToken;
            return aToken.UserId;
        }

        return null;
    }

    /// <summary>
    /// アクセストークンの有効期限の取得。
    /// </summary>
    public DateTime FBMAccessTokenLimitGet()
    {
        // DateTime.MinValue stands for "no token", so a caller can compare against it instead of
        // checking FB.IsLoggedIn.
        DateTime d_defut = DateTime.MinValue;

        if( FB.IsLoggedIn )
        {
            var aToken = AccessToken.CurrentAccessToken;
            return aToken.ExpirationTime;
        }

        return d_defut;
    }

    /// <summary>
    /// 認証取得されたパーミッションを確認。
    /// </summary>
    public void FBMPermissionsGet()
    {
        if( FB.IsLoggedIn )
        {
            var aToken = AccessToken.CurrentAccessToken;
            foreach( string p_str in aToken.Permissions )
            {
            }
        }
    }

    /// <summary>
    /// アクセストークンのリフレッシュ。
    /// </summary>
    public void FBMAccessTokenRefresh()
    {
        // The finish flag is cleared even when no one is logged in, and then no request is sent,
        // so FBMAccessTokenRefreshCheck stays false until a later refresh runs while logged in.
        s_gAccessTokenRefreshFlag = false;

        if( FB.IsLoggedIn )
        {
            // FB.Mobile is the SDK's mobile-only surface, so this refresh is meant for device
            // builds.
            FB.Mobile.RefreshCurrentAccessToken (FBMAccessTokenRefreshCallBack);
        }
    }

    /// <summary>
    /// アクセストークンのリフレッシュコールバック。
    /// </summary>
    void FBMAccessTokenRefreshCallBack (IAccessTokenRefreshResult result)
    {
        // A failed or empty refresh stores null, so FBMAccessTokenRefreshGet returns either a
        // fresh token string or null, never a stale earlier value.
        if( FB.IsLoggedIn && result.AccessToken != null )
        {
            s_resultAccessToken = result.AccessToken.TokenString;
        }
        else
        {
            s_resultAccessToken = null;
        }

        // This is set last, so a poller that sees true can read the token at once.
        s_gAccessTokenRefreshFlag = true;
    }

    /// <summary>
    /// アクセスコードのリフレッシュが終わったか確認。
    /// </summary>
    public bool FBMAccessTokenRefreshCheck()
    {
        return s_gAccessTokenRefreshFlag;
    }

    /// <summary>
    /// 受け取ったアクセスコードを渡す。
    /// </summary>
    public string FBMAccessTokenRefreshGet()
    {
        return s_resultAccessToken;
    }

//</ACCESS>

//<FRIEND>

    /// <summary>
    /// ユーザの友達一覧の取得
    /// </summary>
    public void FBMFriendInfoGet()
    {
        // Both counters go back to 0 here, so a failed request leaves the counts at 0 rather than
        // at the previous result.
        s_gFriendWaitFlag = false;
        s_gFriendErrorFlag = false;
        s_FriendErrorString = string.Empty;

        s_gFriendCounter = 0;
        s_gFriendAllCounter = 0;

        // This Graph API path asks only for the friends field of the logged-in user; the reply
        // carries it as an object with a data array.
        string query = @"/me?fields=friends";
        FB.API(query, HttpMethod.GET, FBMFriendInfoCallback);
    }

    void FBMFriendInfoCallback( IGraphResult result )
    {
        s_gFriendWaitFlag = true;

        if( result.Error != null )
        {
            s_FriendErrorString = result.Error;
        }
        else
        {
            // MiniJSON turns the raw reply into nested dictionaries and lists, so each level below
            // has to be cast to Dictionary<string,object> or List<object>.
            var jsonObj = Json.Deserialize (result.RawResult) as Dictionary<string,object>;

            object i_val;

            List<object> p_resList = new List<object> ();

            if (jsonObj.TryGetValue ("friends", out i_val) == true)
            {
                // The data entry is expected to exist once friends is present; a missing key
                // throws here from inside the SDK callback.
                p_resList = (List<object>)((Dictionary<string,object>)i_val) ["data"];

                // The count is the number of entries the reply contains, for example 3 when the
                // data array holds three friend objects.
                s_gFriendCounter = p_resList.Count;

                for (int n = 0; n < p_resList.Count; ++n)
                {
                    Dictionary<string,object> p_resDat = ( Dictionary<string,object> )p_resList [n];

                    if( p_resDat != null )
                    {
                        // 取得った友達情報
                    }
                }
            }

            // This flag, read by FBMFriendErrorCheck, is set true only when the request had no
            // error, whether or not a friends field came back.
            s_gFriendErrorFlag = true;
        }
    }

    /// <summary>
    /// ユーザの友ダチ情報が終わったか確認
    /// </summary>
    public bool FBMFriendFinishCheck()
    {
        return s_gFriendWaitFlag;
    }

    /// <summary>
    /// ユーザの友ダチ情報取得時にエラーが起きたか確認
    /// </summary>
    public bool FBMFriendErrorCheck()
    {
        return s_gFriendErrorFlag;
    }

    /// <summary>
    /// ユーザの友ダチ情報取得時にエラーの文字取得
    /// </summary>
    public string FBMFriendErrorString()
    {
        return s_FriendErrorString;
    }

    /// <summary>
    /// ユーザの友ダチ情報取り込み人数確認
    /// </summary>
    public int FBMFriendCountGet()
    {
        return s_gFriendCounter;
    }

    /// <summary>
    /// ユーザの全体人数確認
    /// </summary>
    public int FBMFriendAllCountGet()
    {
        return s_gFriendAllCounter;
    }

//</FRIEND>

//<INVITE>

    /// <summary>
    /// 友ダチを招待。
    /// </summary>
    public void FBMInvite( Uri u_AppURL, Uri u_PicURL )
    {
        s_gInviteWaitFlag = false;

        s_gInviteErrorFlag = 0;
        s_InviteErrorString = string.Empty;

        // Logging out first forces a fresh log-in that asks for publish_actions; the invite itself
        // starts from the auth callback. The two Uri parameters are not passed on.
        FBMLogout();

        // アプリバリエーションのためpublish_actionsも渡す
        FB.LogInWithPublishPermissions (new List<string>(){ "publish_actions" }, FBMInviteAuthCallBack);
    }

    void FBMInviteAuthCallBack (ILoginResult result )
    {
        // Both failure branches mark the operation finished with code 0, so pollers stop waiting
        // and can read the reason from FBMInviteErrorString.
        if( result.Error != null )
        {
            s_gInviteWaitFlag = true;

            s_gInviteErrorFlag = 0;
            s_InviteErrorString = result.Error;
        }
        else if( FB.IsLoggedIn )
        {
            // インストール(リンクパス/AndroidID/イメージ画像)
            FB.Mobile.AppInvite( new Uri( "https://fb.me/YOUR_APP_LINK_ID" ), new Uri( "http://images.example/invite.jpg" ), FBMInviteCallback );
        }
        else
        {
            s_gInviteWaitFlag = true;

            s_gInviteErrorFlag = 0;
            s_InviteErrorString = "Permissions Login Error";
        }
    }

    /// <summary>
    /// 友ダチを招待。
    /// </summary>
    public void FBMAppInvite( string u_AppURL, string u_PicURL )
    {
        // Sends the invite straight away with the caller's URLs and no re-login; new Uri throws on
        // a null or malformed string before any request is sent.
        s_gInviteWaitFlag = false;

        s_gInviteErrorFlag = 0;
        s_InviteErrorString = string.Empty;

        // インストール(リンクパス/AndroidID/イメージ画像)
        FB.Mobile.AppInvite( new Uri(u_AppURL), new Uri(u_PicURL), FBMInviteCallback );
    }

    void FBMInviteCallback ( IResult result )
    {
        // Result codes: 2 means cancelled, 0 means an error, 1 means a non-empty raw reply. If
        // none of these match, the code stays at the 0 set when the operation started. Cancel is
        // checked before the error text.
        s_gInviteWaitFlag = true;

        if( result.Cancelled  )
        {
            s_gInviteErrorFlag = 2;
        }
        else if( !string.IsNullOrEmpty(result.Error) )
        {
            s_gInviteErrorFlag = 0;
        }
        else if( !string.IsNullOrEmpty(result.RawResult) )
        {
            s_gInviteErrorFlag = 1;
        }
    }

    /// <summary>
    /// 招待が終わったかを確認。
    /// </summary>
    public bool FBMInviteFinishCheck()
    {
        return s_gInviteWaitFlag;
    }

    /// <summary>
    /// 招待をしたエラーの有無を確認。
    /// </summary>
    public int FBMInviteErrorCheck()
    {
        return s_gInviteErrorFlag;
    }

    /// <summary>
    /// 招待をしたエラーの文章を受け取る。
    /// </summary>
    public string FBMInviteErrorString()
    {
        return s_InviteErrorString;
    }

//</INVITE>

//<SHARELINK>

    /// <summary>
    /// データをリンク送信
    /// </summary>
    /// <param name="s_contentTitle">タイトル</param>
    /// <param name="s_contentDescription">概要</param>
    /// <param name="s_photoURL">写真</param>
    public void FBMShareLinkSet( string s_contentTitle, string s_contentDescription, Uri s_photoURL )
    {
        // The share content is kept in static fields because it is only used later, in
        // FBMShareLinkAuthCallBack, after the publish re-login finishes.
        s_gShareLinkWaitFlag = false;

        s_gShareLinkErrorFlag = 0;
        s_ShareLinkErroorString = string.Empty;

        s_ShareLinkTitle = s_contentTitle;
        s_ShareLinkDesciption = s_contentDescription;
        s_ShareLinkPhotoURL = s_photoURL;

        FBMLogout();

        // リンクバリエーションのためpublish_actionsも渡す
        FB.LogInWithPublishPermissions (new List<string>(){ "publish_actions" }, FBMShareLinkAuthCallBack);
    }

    /// <summary>
    /// Reached after the publish re-login that FBMShareLinkSet starts. On success it shares
    /// AppLinkURL with the content stored earlier; both failure branches finish the operation with
    /// code 0 and a message.
    /// </summary>
    void FBMShareLinkAuthCallBack (ILoginResult result )
    {
        if( result.Error != null )
        {
            s_gShareLinkWaitFlag = true;

            s_gShareLinkErrorFlag = 0;
            s_ShareLinkErroorString = result.Error;
        }
        else if( FB.IsLoggedIn )
        {
            // AppLinkURL is set only by FBMDealWithAppLink (a successful login or FBMGetAppLink);
            // until then the same default link is shared.
            FB.ShareLink( new Uri(AppLinkURL ?? s_appLinkURL), s_ShareLinkTitle, s_ShareLinkDesciption, s_ShareLinkPhotoURL, FBMShareLinkCallback );
        }
        else
        {
            s_gShareLinkWaitFlag = true;

            s_gShareLinkErrorFlag = 0;
            s_ShareLinkErroorString = "Permissions Login Error";
        }
    }

    /// <summary>
    /// データをリンク送信
    /// </summary>
    /// <param name="s_url">アプリURL</param>
    /// <param name="s_pic">写真</param>
    /// <param name="s_title">タイトル</param>
    /// <param name="s_desc">概要</param>
    public void FBMShareLink( string s_url, string s_pic, string s_title, string s_desc )
    {
        // Shares at once with the caller's strings and skips the re-login; both URLs must be valid
        // absolute URIs or new Uri throws before the share starts.
        s_gShareLinkWaitFlag = false;

        s_gShareLinkErrorFlag = 0;
        s_ShareLinkErroorString = string.Empty;

        FB.ShareLink ( new Uri(s_url), s_title, s_desc, new Uri(s_pic), FBMShareLinkCallback );
    }

    void FBMShareLinkCallback( IShareResult result )
    {
        // Codes for link sharing differ from the other operations: 0 error, 3 cancelled, 2 posted,
        // 1 otherwise. Here the error text is checked before cancel, and on code 2 the
        // error-string field holds the post id rather than an error.
        s_gShareLinkWaitFlag = true;

        if( !string.IsNullOrEmpty(result.Error) )
        {
            s_gShareLinkErrorFlag = 0;

            s_ShareLinkErroorString = result.Error;
        }
        else if( result.Cancelled )
        {
            s_gShareLinkErrorFlag = 3;
        }
        else if( !string.IsNullOrEmpty(result.PostId) )
        {
            s_gShareLinkErrorFlag = 2;

            s_ShareLinkErroorString = result.PostId;
        }
        else
        {
            s_gShareLinkErrorFlag = 1;
        }
    }

    /// <summary>
    /// リンクシェアが終わったかを確認。
    /// </summary>
    public bool FBMShareLinkFinishCheck()
    {
        return s_gShareLinkWaitFlag;
    }

    /// <summary>
    /// リンクシェアをしたエラーの有無を確認。
    /// </summary>
    public int FBMShareLinkErrorCheck()
    {
        return s_gShareLinkErrorFlag;
    }

    /// <summary>
    /// リンクシェアをしたエラーの文章を受け取る。
    /// </summary>
    public string FBMShareLinkErrorString()
    {
        return s_ShareLinkErroorString;
    }
//</SHARELINK>

//<FEEDSHARE>

    /// <summary>
    /// フィードシェア
    /// </summary>
    /// <param name="s_title">タイトル</param>
    /// <param name="s_caption">キャプション</param>
    /// <param name="s_description">説明書き</param>
    /// <param name="s_photoURL">写真</param>
    public void FBMFeedShare( string s_title, string s_caption, string s_description, Uri s_photoURL )
    {
        // Unlike link sharing, the feed share needs no re-login; the empty first and seventh
        // arguments leave those SDK fields unset.
        s_gFeedShareWaitFlag = false;

        s_gFeedShareErrorFlag = 0;
        s_FeedShareErroorString = string.Empty;

        // Like FB.ShareLink, this builds a Uri from AppLinkURL, or the default link while the app
        // link has not been resolved.
        FB.FeedShare( string.Empty, new Uri(AppLinkURL ?? s_appLinkURL), s_title, s_caption, s_description, s_photoURL, string.Empty, FBMFeedShareCallback );
    }

    void FBMFeedShareCallback ( IResult result )
    {
        // Codes match the invite: 2 cancelled (text "Cancel"), 0 error with its text, 1 non-empty
        // raw reply, otherwise the 0 set at start remains.
        s_gFeedShareWaitFlag = true;

        if( result.Cancelled  )
        {
            s_gFeedShareErrorFlag = 2;
            s_FeedShareErroorString = "Cancel";
        }
        else if( !string.IsNullOrEmpty(result.Error) )
        {
            s_gFeedShareErrorFlag = 0;
            s_FeedShareErroorString = result.Error;
        }
        else if( !string.IsNullOrEmpty(result.RawResult) )
        {
            s_gFeedShareErrorFlag = 1;
        }
    }

    /// <summary>
    /// フィードシェアが終わったかを確認。
    /// </summary>
    public bool FBMFeedShareFinishCheck()
    {
        return s_gFeedShareWaitFlag;
    }

    /// <summary>
    /// フィードシェアをしたエラーの有無を確認。
    /// </summary>
    public int FBMFeedShareErrorCheck()
    {
        return s_gFeedShareErrorFlag;
    }

    /// <summary>
    /// フィードシェアのエラーの文章を受け取る。
    /// </summary>
    public string FBMFeedShareErrorString()
    {
        return s_FeedShareErroorString;
    }

//</FEEDSHARE>


//<SCREENSHOT>

    // スクリーンショット撮影
    public void FBMScreenShot ()
    {
        // Any earlier capture is destroyed first, so only one screenshot texture exists at a time,
        // and the getters return null until the new capture ends.
        s_gScrShotWaitFlag = false;

        if( s_gCapTexture != null )
        {
            Destroy( s_gCapTexture );
            s_gCapTexture = null;
            s_gScrShotByte = null;
        }

        StartCoroutine(FBMCapture());
    }

    // スクリーンショットはとりあえずPNG
    private IEnumerator FBMCapture()
    {
        // ReadPixels must run after the frame has finished rendering, otherwise it may copy an
        // incomplete back buffer.
        yield return new WaitForEndOfFrame();

        int w_width = Screen.width;
        int w_height = Screen.height;

        // The texture matches the current screen size, for example 1920 by 1080 with three bytes
        // per pixel in RGB24 and no mipmaps.
        s_gCapTexture = new Texture2D(w_width, w_height, TextureFormat.RGB24, false);
        s_gCapTexture.ReadPixels(new Rect(0, 0, w_width, w_height), 0, 0);
        s_gCapTexture.Apply();

        // The PNG bytes are what FBMPhotosSendAuthCallBack uploads; the texture stays alive for
        // FBMScreenShotGet until the next capture.
        s_gScrShotByte = s_gCapTexture.EncodeToPNG();

        s_gScrShotWaitFlag = true;
    }

    /// <summary>
    /// スクリーンショットが終わったか確認。
    /// </summary>
    public bool FBMScreenShotFinishCheck()
    {
        return s_gScrShotWaitFlag;
    }

    /// <summary>
    /// スクリーンショットで取ったテクスチャーを取得。
    /// </summary>
    public Texture2D FBMScreenShotGet()
    {
        return s_gCapTexture;
    }

    /// <summary>
    /// スクリーンショットで取ったバイトコード取得。
    /// </summary>
    private byte[] FBMScreenShotByteGet()
    {
        return s_gScrShotByte;
    }

    /// <summary>
    /// スクリーンショット録りしたイメージをリンク送信
    /// </summary>
    /// <param name="query">送信先のクエリ</param>
    /// <param name="s_caption">キャプション</param>
    public void FBMPhotosSend( string query, string s_caption )
    {
        // Query and caption are kept in static fields for FBMPhotosSendAuthCallBack, which runs
        // after the publish re-login and does the upload.
        s_gPhotosWaitFlag = false;

        s_gPhotosErrorFlag = 0;
        s_PhotosErroorString = string.Empty;

        s_PhotosQuery = query;
        s_PhotosCaption = s_caption;

        FBMLogout();

        // フォトバリエーションのためpublish_actionsも渡す
        FB.LogInWithPublishPermissions (new List<string>(){ "publish_actions" }, FBMPhotosSendAuthCallBack);
    }

    void FBMPhotosSendAuthCallBack( ILoginResult result )
    {
        if( result.Error != null )
        {
            s_gPhotosWaitFlag = true;

            s_gPhotosErrorFlag = 0;
            s_PhotosErroorString = result.Error;
        }
        else if( FB.IsLoggedIn )
        {
            // The upload needs a finished capture from FBMScreenShot; without one the operation
            // ends at once with code 0 and an empty error string.
            if( s_gScrShotWaitFlag && s_gScrShotByte != null )
            {
                // The finish flag stays false while the POST is in flight; FBMPhotosCallBack sets
                // it.
                s_gPhotosWaitFlag = false;

                WWWForm p_form = new WWWForm ();

                // The PNG goes up as a multipart file field named image, with the caption as a
                // plain form field, posted to the caller's Graph API path.
                p_form.AddBinaryData ("image", s_gScrShotByte, "Screenshot.png");
                p_form.AddField( "caption", s_PhotosCaption );

                // フォトのシェア処理
                FB.API( s_PhotosQuery, HttpMethod.POST, FBMPhotosCallBack, p_form );
            }
            else
            {
                s_gPhotosWaitFlag = true;

                s_gPhotosErrorFlag = 0;
            }
        }
        else
        {
            s_gPhotosWaitFlag = true;

            s_gPhotosErrorFlag = 0;
            s_PhotosErroorString = "Permissions Login Error";
        }
    }

    void FBMPhotosCallBack( IResult result )
    {
        // Codes match the feed share: 2 cancelled with "Cancel", 0 error with its text, 1
        // non-empty raw reply, otherwise the 0 from the start.
        s_gPhotosWaitFlag = true;

        if( result.Cancelled  )
        {
            s_gPhotosErrorFlag = 2;
            s_PhotosErroorString = "Cancel";
        }
        else if( !string.IsNullOrEmpty(result.Error) )
        {
            s_gPhotosErrorFlag = 0;
            s_PhotosErroorString = result.Error;
        }
        else if( !string.IsNullOrEmpty(result.RawResult) )
        {
            s_gPhotosErrorFlag = 1;
        }
    }

    /// <summary>
    /// フォトシェアが終わったかを確認。
    /// </summary>
    public bool FBMPhotosFinishCheck()
    {
        return s_gPhotosWaitFlag;
    }

    /// <summary>
    /// フォトシェアをしたエラーの有無を確認。
    /// </summary>
    public int FBMPhotosErrorCheck()
    {
        return s_gPhotosErrorFlag;
    }

    /// <summary>
    /// フォトシェアをしたエラーの文章を受け取る。
    /// </summary>
    public string FBMPhotosErrorString()
    {
        return s_PhotosErroorString;
    }
//</SCREENSHOT>

//<APPREQUEST>

    /// <summary>
    /// アプリリクエスト
    /// </summary>
    public void FBMAppRequest( string s_message, string s_userselect, string s_title )
    {
        s_gAppRequestWaitFlag = false;
        s_gAppRequestErrorFlag = 0;
        s_AppRequestErroorString = string.Empty;

        // Opens the SDK request dialog with s_userselect as the single filter entry, no fixed
        // recipients or exclusions, a maximum of 0 and empty data.
        FB.AppRequest( s_message, null, new List<object>(){ s_userselect } , null, 0, string.Empty, s_title, FBMAppRequestCallback );
    }

    void FBMAppRequestCallback ( IAppRequestResult result )
    {
        // Codes follow the same scheme as the feed share and photo upload: 2 cancelled, 0 error, 1
        // non-empty raw reply.
        s_gAppRequestWaitFlag = true;

        if( result.Cancelled  )
        {
            s_gAppRequestErrorFlag = 2;
            s_AppRequestErroorString = "Cancel";
        }
        else if( !string.IsNullOrEmpty(result.Error) )
        {
            s_gAppRequestErrorFlag = 0;
            s_AppRequestErroorString = result.Error;
        }
        else if( !string.IsNullOrEmpty(result.RawResult) )
        {
            s_gAppRequestErrorFlag = 1;
        }
    }

    /// <summary>
    /// アプリリクエストが終わったかを確認。
    /// </summary>
    public bool FBMAppRequestFinishCheck()
    {
        return s_gAppRequestWaitFlag;
    }

    /// <summary>
    /// アプリリクエストのエラーの有無を確認。
    /// </summary>
    public int FBMAppRequestErrorCheck()
    {
        return s_gAppRequestErrorFlag;
    }

    /// <summary>
    /// アプリリクエストのエラーの文章を受け取る。
    /// </summary>
    public string FBMAppRequestErrorString()
    {
        return s_AppRequestErroorString;
    }
//</APPREQUEST>

}
