/*
 * Shows a web page in one of three web view objects and turns in-page links using the app's URL
 * scheme into scene changes. SetParam must run while the object is inactive, to pick the web view
 * and buttons. Open then stores the URL and activates the object, and BeginOpen sets margins and
 * loads the page; Start calls it on the first open and Open calls it directly afterwards. Update
 * moves from In to Normal once the open animation ends, routes the back button to close, and in
 * Out waits for the close animation before calling Finish. TriggerOpenURL maps a link host to a
 * scene and closes with result 2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WebViewDialog : Dialog
{
	/// <summary>
	/// Close shows only the close button and UpClose shows both; SystemNotSet shows neither, and
	/// the back button does nothing.
	/// </summary>
	public enum ButtonType
	{
		SystemNotSet = -1,
		Close,
		UpClose,
		Kind
	}

	/// <summary>
	/// Values handed to Finish: Close 0, Up 1, CloseSceneChange 2. Close and Up also select buttons
	/// in GetButton.
	/// </summary>
	public enum Result
	{
		Close,
		Up,
		CloseSceneChange,
		Kind
	}

	private enum Status
	{
		None,
		In,
		Normal,
		Out
	}

	/// <summary>
	/// m_Id indexes a row of SCHEME_SET_FLAG, so ids must follow that table's row order.
	/// </summary>
	private struct SchemeInfo
	{
		public int m_Id;
		public string m_Scheme;
		public SceneChanger.SceneName m_Scene;
		public SchemeInfo(int id, string scheme, SceneChanger.SceneName scene)
		{
			this.m_Id = id;
			this.m_Scheme = scheme;
			this.m_Scene = scene;
		}
	}

	public GameObject eButtonClose;
	public GameObject eButtonUp;
	
	private WebViewDialog.Status state = WebViewDialog.Status.None;

	private WebViewDialog.ButtonType mButtonType = WebViewDialog.ButtonType.SystemNotSet;

	private Animator				m_Anim;
	private AnimationControler		m_AnimCtrl;
	private int						mResult;
	private string					mUrl = string.Empty;
	private bool					mStarted = false;
	public  WebViewObject			eSecretaryWebView;
	public  WebViewObject			eWebView;
	public  WebViewObject			e_NewsWebView;
	private WebViewObject			mWebView;
	public  Text					eTitleText;
	public  Text					eBtnText;
	public  GameObject				eSecretary;
	public  GameObject				e_TitlePouup;

	/// <summary>
	/// Link hosts are matched exactly. Training and achievement both lead to the top scene and
	/// differ only by their flags.
	/// </summary>
	private WebViewDialog.SchemeInfo[] SCHEME = new WebViewDialog.SchemeInfo[]
	{
		new WebViewDialog.SchemeInfo(0, "career"			, SceneChanger.SceneName.CAREER),
		new WebViewDialog.SchemeInfo(1, "cup"				, SceneChanger.SceneName.CUP),
		new WebViewDialog.SchemeInfo(2, "guild_cup"			, SceneChanger.SceneName.UNION_CUP_TOP_MENU),
		new WebViewDialog.SchemeInfo(3, "guild"				, SceneChanger.SceneName.UNION),
		new WebViewDialog.SchemeInfo(4, "daily_training"	, SceneChanger.SceneName.DAILY_TRAINING),
		new WebViewDialog.SchemeInfo(5, "training"			, SceneChanger.SceneName.TOP),
		new WebViewDialog.SchemeInfo(6, "achievement"		, SceneChanger.SceneName.TOP),
	};
	// [0] : TOPを挟む, [1] : ダイアログを開く前の画面を挟む
	private bool[][] SCHEME_SET_FLAG = new bool[][]
	{
		new bool[]{false, false},	// career
		new bool[]{false, false},	// cup
		new bool[]{false, false},	// guild_cup
		new bool[]{false, false},	// guild
		new bool[]{false, false},	// daily_training
		new bool[]{true , false},	// training
		new bool[]{false, true},	// achievement
	};

	public void Awake()
	{
	}

	/// <summary>
	/// mStarted tells Open that Start has already run, since Start does not run again on later
	/// activations.
	/// </summary>
	public override void Start()
	{
		base.Start();
		this.m_Anim = base.GetComponent<Animator>();
		this.m_AnimCtrl = base.GetComponent<AnimationControler>();

		base.name = "WebViewDialog";
		Vector3 localPosition = base.transform.localPosition;
		localPosition.x = 0f;
		localPosition.y = 0f;
		base.transform.localPosition = localPosition;
		this.mStarted = true;
		this.BeginOpen();
	}

	private void BeginOpen()
	{
		if(this.m_AnimCtrl != null)
		{
			// Cleared so that Update waits for the In animation to report completion.
			this.m_AnimCtrl.m_IsFinish = false;
		}
		this.state = WebViewDialog.Status.In;
		if(this.m_Anim != null)
		{
			this.m_Anim.SetTrigger("In");
		}
		// Relies on SetParam having chosen mWebView.
		this.WebInit();
		mWebView.SetVisibility(true);
		mWebView.LoadURL(mUrl);
	}

	public void Update()
	{
		// Nothing runs while the chosen web view is inactive in the hierarchy.
		if(this.IsOpen() == false)
		{
			return;
		}
		WebViewDialog.Status status = this.state;
		if(status != WebViewDialog.Status.In)
		{
			if(status != WebViewDialog.Status.Normal)
			{
				if(status == WebViewDialog.Status.Out)
				{
					if(this.m_AnimCtrl != null)
					{
						// With an animation controller, waits for the Out animation to finish;
						// without one, finishes at once.
						if(this.m_AnimCtrl.m_IsFinish)
						{
							this.Finish(mResult);
						}
					}
					else
					{
						this.Finish(mResult);
					}
				}
			}
			else
			{
				BackButtonManager.Instance.BackButtonProc(this.gameObject, delegate
				{
					// Both button types close on back; SystemNotSet has no case and is ignored.
					switch(this.mButtonType) 
					{
						case ButtonType.Close:
							this.OnButtonClickClose();
							break;
						case ButtonType.UpClose:
							this.OnButtonClickClose();
							break;
					}
				});
			}
		}
		else
		{
			if(this.m_AnimCtrl != null)
			{
				// Leaves In only once the open animation reports it is done.
				if(this.m_AnimCtrl.m_IsFinish)
				{
					this.state = WebViewDialog.Status.Normal;
				}
			}
			else
			{
				this.state = WebViewDialog.Status.Normal;
			}
		}
	}

	public void SetParam(string title, string btn_text, WebViewDialog.ButtonType buttonType, bool isSecretary, bool is_news)
	{
		// Reports an error through Debug.BreakOrThrow when the dialog is already active.
		if(this.gameObject.activeSelf == true)
		{
			Debug.BreakOrThrow("WebViewDialog must be inactive until Open()-ed");
		}
		if(this.eTitleText != null)
		{
			this.eTitleText.text = title;
		}
		if(this.eBtnText != null)
		{
			this.eBtnText.text = btn_text;
		}
		SetButtonType( buttonType );

		// All three views are deactivated so that only the one picked below ends up active.
		if(this.eWebView != null)
		{
			eWebView.gameObject.SetActive(false);
		}
		if(this.eSecretaryWebView != null)
		{
			eSecretaryWebView.gameObject.SetActive(false);
		}
		if(this.e_NewsWebView != null)
		{
			e_NewsWebView.gameObject.SetActive(false);
		}

		// The news flag wins over isSecretary and also hides the title popup.
		if(is_news)
		{
			this.mWebView = this.e_NewsWebView;
			this.e_TitlePouup.SetActive(false);
			if(this.eSecretary != null)
			{
				this.eSecretary.SetActive(false);
			}
		}
		else
		{
			if(isSecretary == false)
			{
				this.mWebView = this.eWebView;
				if(this.eSecretary != null)
				{
					this.eSecretary.SetActive(false);
				}
			}
			else
			{
				this.mWebView = this.eSecretaryWebView;
				if(this.eSecretary != null)
				{
					this.eSecretary.SetActive(true);
				}
			}
		}

		if(this.mWebView != null)
		{
			mWebView.gameObject.SetActive(true);
		}
	}

	private void WebInit()
	{
		// Webページのオープン
		if( this.mWebView != null )
		{
			// Messages from the page are ignored.
			this.mWebView.Init(
				cb: (msg) =>
				{
					// このgameobjectにデータが送られてきた
					return;
				},
				transparent: true
			);

			// 余白設定
			float realGameScreenWidth  = (float)(Screen.width);
			float realGameScreenHeight = (float)(Screen.height);
			float scaleW = realGameScreenWidth / CommonParam.GAME_SCREEN_WIDTH;
			float scaleH = realGameScreenHeight / CommonParam.GAME_SCREEN_HEIGHT;
			// 端末の縮小率を取得
			if( scaleW < scaleH )
			{
				scaleH = scaleW;
			}
			if( scaleW > scaleH )
			{
				scaleW = scaleH;
			}
			RectTransform parent = base.gameObject.GetComponent<RectTransform>();
			RectTransform child = this.mWebView.gameObject.GetComponent<RectTransform>();
			// Each margin is half the gap between the screen and the scaled dialog plus the
			// child's scaled inset. Example: screen width 1200, dialog width 600 and scale 1.5
			// give (1200 - 900) / 2 = 150; an offsetMin.x of 20 adds 30, so left is 180. Right and
			// top subtract offsetMax because those offsets grow toward the outer edge.
			int left = (int)( ( realGameScreenWidth - ( parent.sizeDelta.x * scaleW ) ) / 2 + ( child.offsetMin.x * scaleW ) );
			int top = (int)( ( realGameScreenHeight - ( parent.sizeDelta.y * scaleH ) ) / 2 - ( child.offsetMax.y * scaleH ) );
			int right = (int)( ( realGameScreenWidth - ( parent.sizeDelta.x * scaleW ) ) / 2 - ( child.offsetMax.x * scaleW ) );
			int bottom = (int)( ( realGameScreenHeight - ( parent.sizeDelta.y * scaleH ) ) / 2 + ( child.offsetMin.y * scaleH ) );
			this.mWebView.SetMargins(left, top, right, bottom);
		}
	}

	/// <summary>
	/// Stores the URL and activates the object; loading starts in Start, or here when the dialog
	/// is opened again after Start has run.
	/// </summary>
	public void Open(string _url)
	{
		if (this.gameObject.activeSelf == true)
		{
			Debug.BreakOrThrow("WebViewDialog must be inactive until Open()-ed");
		}
		this.mUrl = _url;
		base.gameObject.SetActive(true);
		if (this.mStarted)
		{
			this.BeginOpen();
		}
	}

	public void Close( bool visibility = false )
	{
		// こいつはDontDestroyOnLoadでずっと保持されているから
		// 次の表示をするために、子供のstateを初期化
		GameStateManager.DeactivateChildren(base.gameObject, false);
		base.gameObject.SetActive(false);
		// The web view is hidden unless the caller passes true.
		this.mWebView.SetVisibility(visibility);
	}

	public bool IsOpen()
	{
		// True only when the chosen web view and all its parents are active.
		return this.mWebView.gameObject.activeInHierarchy;
	}

	// 画面上部に、webviewが開くかを確認するのに使用する
	public bool IsOpening
	{
		get {
			// Also requires the dialog's world y position to be below zero.
			float y = base.gameObject.transform.position.y;
			return this.IsOpen() && (y < 0);
		}
	}

	public void OnButtonClickClose()
	{
		SetResult(0);
		Sound.PlayCancelSE();
	}

	public void OnButtonClickUp()
	{
		SetResult(1);
		Sound.PlayDecideSE();
	}

	private void SetResult(int result)
	{
		// Triggers the Out animation and hides the web view right away, before the animation
		// finishes.
		if (this.m_AnimCtrl != null)
		{
			this.m_AnimCtrl.m_IsFinish = false;
		}
		this.mResult = result;
		this.state = WebViewDialog.Status.Out;
		if (this.m_Anim != null)
		{
			this.m_Anim.SetTrigger("Out");
		}

		if(this.mWebView != null)
		{
			this.mWebView.SetVisibility(false);
		}
	}

	public void CloseSceneChangeFromScheme()
	{
		this.SetResult( 2 );
		Sound.PlayDecideSE();
	}

	public void SetButtonType( WebViewDialog.ButtonType type )
	{
		this.mButtonType = type;
		this.UpdateButtonType();
	}

	private void UpdateButtonType()
	{
		WebViewDialog.ButtonType now = this.mButtonType;
		this.SetButtonTypeProcess(now);
	}

	private void SetButtonTypeProcess( WebViewDialog.ButtonType type )
	{
		// Both buttons and their children are reset first, so switching types never leaves a stale
		// button visible.
		GameStateManager.DeactivateChildren( this.eButtonClose.gameObject, false );
		GameStateManager.DeactivateChildren( this.eButtonUp.gameObject, false );

		eButtonClose.gameObject.SetActive(false);
		eButtonUp.gameObject.SetActive(false);
		
		switch(type) {
		case WebViewDialog.ButtonType.Close:
			GameStateManager.DeactivateChildren( this.GetButton(Result.Close).gameObject, true );
			this.GetButton(Result.Close).gameObject.SetActive(true);
			break;
		case WebViewDialog.ButtonType.UpClose:
			GameStateManager.DeactivateChildren( this.GetButton(Result.Close).gameObject, true );
			GameStateManager.DeactivateChildren( this.GetButton(Result.Up).gameObject, true );
			this.GetButton(Result.Close).gameObject.SetActive(true);
			this.GetButton(Result.Up   ).gameObject.SetActive(true);
			break;
		}
	}

	private GameObject GetButton(Result idnt)
	{
		switch( idnt ) {
		case Result.Close:
			return this.eButtonClose;
		case Result.Up:
			return this.eButtonUp;
		default:
			// Only Close and Up map to buttons; any other value throws.
			throw new Exception( "wrong button idnt=" + idnt );
		}
	}

	/// <summary>
	/// URLスキームからシーンを起動させる
	/// </summary>
	/// <param name="host"></param>
	public void TriggerOpenURL( string host )
	{
		if ( host == null ) return;

		// Strips the scheme prefix, so the scheme followed by "://guild" becomes "guild". Every
		// occurrence of the prefix is removed.
		string scheme = Network.APP_URL_SCHEME.SYLAVO.GetStringValue() + "://";
		host = host.Replace( scheme, string.Empty );

		if ( SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.LOGIN_BONUS )
		{
			// ログインボーナス中だった場合は通常とちがうやつにいく
			this.checkSchemeLoginBonus( host );
		}
		else
		{
			this.checkSchemeNormal( host );
		}

		// 秘書の矢印は2重に１回分溜まってしまう不具合の対応のため
		GameObject tmp = SceneChanger.Instance.GetScene(SceneChanger.SceneName.TOP);
		// Each lookup is null-checked because the top scene or its secretary manager may not
		// exist.
		if( tmp != null ) {
			TopScene script = tmp.GetComponent<TopScene>();
			if( script != null ) {
				if( script.e_SecretaryManager != null ) {
					script.e_SecretaryManager.ResetArrowActiveId();
				}
			}
		}
	}

	private void checkSchemeNormal( string host )
	{
		// Only the first exact match is handled; an unknown host leaves the dialog open.
		foreach ( SchemeInfo info in this.SCHEME )
		{
			// いずれかの schemeと一致してたら
			if ( string.Compare( host, info.m_Scheme ) == 0 )
			{
				if ( SceneChanger.Instance.GetNowScene() != info.m_Scene )
				{
					// 現在のシーンと違う場合、指定のシーンに飛ぶ
					if ( info.m_Scene == SceneChanger.SceneName.DAILY_TRAINING )
					{
						// メニューから行く
						MenuCommon.Instance.OnButtonClickTraining( 0 );
					}
					else if ( info.m_Scene == SceneChanger.SceneName.CUP )
					{
						// Cup and career open through the menu's game handler with arguments 2 and
						// 0; daily training uses the training handler.
						MenuCommon.Instance.OnButtonClickGame( 2 );
					}
					else if ( info.m_Scene == SceneChanger.SceneName.CAREER )
					{
						MenuCommon.Instance.OnButtonClickGame( 0 );
					}
					else if ( info.m_Scene == SceneChanger.SceneName.UNION_CUP_TOP_MENU )
					{
						// 次のシーンを上書き
						UnionCupDataManager.mUnionCupTopMenuFromScene = SceneChanger.SceneName.TOP;
						// メニューから行く
						UnionCupDataManager.GetInstance().GoToUnionCupSceneFromMenu();
					}
					else
					{
						// The remaining scenes, guild and top, are changed to directly.
						SceneChanger.Instance.SceneChange( info.m_Scene );
					}
				}
				// トップをさしてる場合
				if ( TopScene.Instance != null )
				{
					// Flags are set whenever a top scene instance exists, even when no scene
					// change was needed. Column 0 is checked before column 1.
					if ( SCHEME_SET_FLAG[info.m_Id][0] == true )
					{
						// トレーニング
						TopScene.mTraningOpen = true;
					}
					else if ( SCHEME_SET_FLAG[info.m_Id][1] == true )
					{
						// 実績
						TopScene.mAchievementOpen = true;
					}
				}
				// Every match closes with result 2, including when the game is already in the
				// target scene.
				this.CloseSceneChangeFromScheme();
				break;
			}
		}
	}

	private void checkSchemeLoginBonus( string host )
	{
		foreach ( SchemeInfo info in this.SCHEME )
		{
			// いずれかの schemeと一致してたら
			if ( string.Compare( host, info.m_Scheme ) == 0 && SceneChanger.Instance.GetNowScene() != info.m_Scene )
			{
				// Here a match also requires a scene different from the current one, and the
				// target is handed to the login bonus scene instead of being changed to directly.
				GameObject obj = SceneChanger.Instance.GetScene( SceneChanger.SceneName.LOGIN_BONUS );
				if ( obj != null )
				{
					LoginBonusScene script = obj.GetComponent<LoginBonusScene>();
					script.SetSceneNameFromWebview( info.m_Scene );
				}
				// トップをさしてる場合
				if ( TopScene.Instance != null )
				{
					if ( SCHEME_SET_FLAG[info.m_Id][0] == true )
					{
						// トレーニング
						TopScene.mTraningOpen = true;
					}
					else if ( SCHEME_SET_FLAG[info.m_Id][1] == true )
					{
						// 実績
						TopScene.mAchievementOpen = true;
					}
				}
				// Closes with result 2, as the normal path does.
				this.CloseSceneChangeFromScheme();
				break;
			}
		}
	}
}
