/*
 * Provides one lazily created instance per subclass, which passes help center, ticket list and
 * ticket creation requests to a native Android bridge object. The subclass supplies the settings,
 * user info, identity and tags. Initialize sends the debug flag and the connection settings. The
 * static s_Initialized flag is set from outside once the native side reports success, and until
 * then every open method calls Initialize again first. Each native call gets the bridge through
 * its static getInstance with the current activity and disposes the Java references afterwards.
 * Ticket creation and the ticket list both go through a storage permission request first.
 */
using UnityEngine;
using System;
using Miladex.Bfb.Android.Utility;

/// <summary>
/// Zendesk を使用するため bridge を扱うクラス。
/// </summary>
public abstract class ZendeskManager<T> where T : ZendeskManager<T>, new()
{
	/// <summary>
	/// Zendesk の初期化が成功したフラグです。
	/// 一度 OnSuccess へ遷移したら true を返し続けます。
	/// </summary>
	public static bool s_Initialized { get; set; }

	// デバッグを行うかどうか
	protected bool m_enableDebug = false;

	/// <summary>
	/// There is one of these per closed generic type, so each subclass gets its own instance and
	/// its own s_Initialized flag.
	/// </summary>
	private static T s_instance;

	/// <summary>
	/// ZendeskManagerのインスタンスを返します。
	/// </summary>
	public static T Instance
	{
		get
		{
			if( s_instance == null )
			{
				// Built with the parameterless constructor that the new() constraint requires.
				s_instance = new T();
			}
			return s_instance;
		}
	}
	protected ZendeskManager()
	{
	}

	/// <summary>
	/// Zendeskの初期化メソッド.
	/// デバッグ設定, URL, アプリケーションID, oAuthを
	/// Zendesk に反映させる。
	/// URL, アプリケーションID, oAuthは
	/// インスタンスのゲッターで取得可能です。
	/// </summary>
	public void Initialize()
	{
		// The debug setting is sent first, then the URL, app ID and OAuth token in that argument
		// order.
		ZendeskManager<T>.__setDebuggable( m_enableDebug );
		ZendeskManager<T>.__initialize( getHelpURL(), getAppID(), getOAuthToken() );
	}

	/// <summary>
	/// メールアドレスやユーザ名 ユーザ ID 等をそれぞれ取得し、
	/// Zendeskのユーザ認証を実行する
	/// </summary>
	public void InitUser()
	{
		// The bridge's OnSuccess calls this right after setting s_Initialized.
		authenticate();
	}

	// アプリケーションID取得処理
	protected abstract string getAppID();

	// OAuth取得処理
	protected abstract string getOAuthToken();

	// URL取得処理
	protected abstract string getHelpURL();

	// ユーザー情報を元に authenticate 呼び出し
	protected abstract void authenticate();

	/// <summary>
	/// ヘルプセンターを開く。
	/// </summary>
	public void OpenHelpCenter()
	{
		// Initialize does not set s_Initialized itself, so until a success is reported each call
		// sends the settings again before opening.
		if ( !s_Initialized ) {
			Initialize();
		}

		// The help center gets an empty subject, the user info block and the HelpCenter tag
		// followed by the defaults; unlike the ticket screens, no permission request is made.
		ZendeskManager<T>.__openHelpCenter( string.Empty, getUserInfoBase(), getTag( new string[] { "HelpCenter" }));
	}

	/// <summary>
	/// 問い合わせ履歴ウィンドウを開く
	/// </summary>
	public void OpenTicketWindow()
	{
		if ( !s_Initialized ) {
			Initialize();
		}

		ZendeskManager<T>.__openTicketList();
	}

	/// <summary>
	/// チケット作成ウィンドウを開く
	/// 未初期化なら Zendesk を Initialize し、
	/// あとはチケット作成ウィンドウを開くだけです。
	/// </summary>
	/// <param name="title">作成するチケットのタイトル。 default は ""</param>
	public void OpenCreateTicketWindow( string title = "", string[] tags = null )
	{
		if( !s_Initialized ) {
			Initialize();
		}

		// The title defaults to empty, and tags may be null, in which case only the default tags
		// are sent.
		ZendeskManager<T>.__openTicketRequest( title, getUserInfoBase(), getTag( tags ) );
	}

	// ユーザー情報
	private string getUserInfoBase()
	{
		string retValue = string.Empty;
		retValue += getUserInfo();

		return retValue;
	}

	// 各問い合わせで付与する tag を返す
	private string[] getTag(string[] tags = null)
	{
		// 特有の tag
		String[] addTags = tags;

		// Specific tags come first, then the defaults: for {"ReportSolution"} and defaults {A, B,
		// C} the result has four entries, ReportSolution, A, B, C, and null tags gives just A, B,
		// C.
		int tagLen = 0;

		if(addTags != null) {
			tagLen = addTags.Length;
		}

		string[] defaultTags = getDefaultTag();

		string[] allTag = new string[tagLen + defaultTags.Length];

		for (int i = 0; i < allTag.Length; i++) {
			if(i < tagLen) {
				allTag[i] = tags [i];

			}
			else {
				allTag[i] = defaultTags [i - tagLen];
			}
		}

		return allTag;
	}

	// ユーザ情報を返す
	protected abstract string getUserInfo();


	/// <summary>
	/// 各問い合わせで付与する tag を返す
	/// </summary>
	protected abstract string[] getDefaultTag();

	// ユーザ ID を返す
	protected abstract string getUserID();

	// ユーザ名を返す
	protected abstract string getUserName();

	// ユーザのメールアドレス
	protected abstract string getUserMailAddress();

	/// <summary>
	/// Holds one requirement, external storage read, with a rationale text key and a setting to ask
	/// again next time; both ticket screens request it.
	/// </summary>
	private static readonly PermissionCheck.PermissionRequirement[] s_permissions = new PermissionCheck.PermissionRequirement[] {
		new PermissionCheck.PermissionRequirement (PermissionChecker.READ_EXTERNAL_STORAGE, "MSG_PERMISSION_RATIONALE_READ_EXTERNAL_STORAGE",
		                                           PermissionCheck.PermissionRequirement.ASK_AGAIN.NEXT_TIME)
	};

	private static void withZendeskBridge (Action<AndroidJavaObject> action)
	{
		// The using blocks dispose the class, activity and bridge references after action returns,
		// so action must not keep the bridge it receives.
		using (var pluginClass = new AndroidJavaClass ("jp.co.miladex.unity.zendesk.ZendeskBridge")) {
			using (var activityObject = NativeUtility.GetUnityActivity ()) {
				using (var zendeskBridge = pluginClass.CallStatic<AndroidJavaObject> ("getInstance", activityObject)) {
					action.Invoke (zendeskBridge);
				}
			}
		}
	}

	/// <summary>
	/// ブリッジの初期化を行う
	/// </summary>
	/// <param name="url">URL</param>
	/// <param name="appId">アプリケーション ID</param>
	/// <param name="oauth">OAuth</param>
	public static void __initialize(string url, string appId,string oauth)
	{
		// Unlike withZendeskBridge, this takes the activity straight from
		// UnityPlayer.currentActivity; __updateUserIdentity, __openHelpCenter and __setDebuggable
		// follow the same pattern.
		using(var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(var activityObject = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var pluginClass = new AndroidJavaClass("jp.co.miladex.unity.zendesk.ZendeskBridge"))
		using(var zendeskBridge = pluginClass.CallStatic<AndroidJavaObject>("getInstance", activityObject))
		{
			zendeskBridge.Call("__initialize",url, appId, oauth);
		}

	}

	/// <summary>
	/// ブリッジのユーザ情報を変更する
	/// </summary>
	/// <param name="email">ユーザーのメールアドレス</param>
	/// <param name="userName">ユーザー名</param>
	/// <param name="userId">ユーザー ID</param>
	public static void __updateUserIdentity (string email, string userName, string userId)
	{
		using(var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(var activityObject = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var pluginClass = new AndroidJavaClass("jp.co.miladex.unity.zendesk.ZendeskBridge"))
		using(var zendeskBridge = pluginClass.CallStatic<AndroidJavaObject>("getInstance", activityObject))
		{
			zendeskBridge.Call("__updateUserIdentity", email, userName, userId);
		}
	}

	/// <summary>
	/// 問い合わせ作成ウィンドウをユーザの要求に応じて開く
	/// </summary>
	/// <param name="subject">件名</param>
	/// <param name="additional">本文先頭に追加するメッセージ</param>
	/// <param name="tags">Zendesk に紐付けるユーザータグ</param>
	public static void __openTicketRequest (string subject,string additional, string[] tags)
	{
		// The native call runs inside the permission callback, after the request completes. It
		// goes ahead when every permission was granted or the player chose not to be asked again;
		// otherwise nothing opens.
		PermissionCheck.Instance.RequirePermissions(s_permissions, (bool all_granted, bool dont_ask_again) => {
			if (all_granted || dont_ask_again) {
				withZendeskBridge((zendeskBridge) => {
					zendeskBridge.Call ("__openTicketRequest", subject, additional, tags);
				});
			}
		});
	}

	/// <summary>
	/// 問い合わせ履歴のウィンドウを開く
	/// </summary>
	public static void __openTicketList ()
	{
		PermissionCheck.Instance.RequirePermissions(s_permissions, (bool all_granted, bool dont_ask_again) => {
			if (all_granted || dont_ask_again) {
				withZendeskBridge((zendeskBridge) => {
					zendeskBridge.Call ("__openTicketList");
				});
			}
		});
	}

	/// <summary>
	/// ヘルプセンターを開く
	/// </summary>
	/// <param name="subject">件名</param>
	/// <param name="addtional">本文先頭に追加するメッセージ</param>
	/// <param name="tags">Zendesk に紐付けるユーザータグ</param>
	public static void __openHelpCenter(string subject, string addtional, string[] tags){
		using(var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(var activityObject = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var pluginClass = new AndroidJavaClass("jp.co.miladex.unity.zendesk.ZendeskBridge"))
		using(var zendeskBridge = pluginClass.CallStatic<AndroidJavaObject>("getInstance", activityObject))
		{
			zendeskBridge.Call("__openHelpCenter", subject, addtional, tags);
		}
	}

	/// <summary>
	/// デバッグモードの設定をする
	/// </summary>
	/// <param name="debbagable">If set to <c>true</c> debbagable.</param>
	public static void __setDebuggable(bool debbagable){
		using(var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(var activityObject = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var pluginClass = new AndroidJavaClass("jp.co.miladex.unity.zendesk.ZendeskBridge"))
		using(var zendeskBridge = pluginClass.CallStatic<AndroidJavaObject>("getInstance", activityObject))
		{
			zendeskBridge.Call("__setDebuggable", debbagable);
		}
	}
}
