/*
 * Runs a single support menu that lists help options, passes each choice to the shared Zendesk
 * manager, and drives the purchase restore that one of those options starts. On first use the
 * instance is loaded from a Resources prefab, and Awake keeps only one copy, makes it persistent
 * and initializes the native bridge. ShowChoiceDialog fills a reusable choice window from
 * getListItems and registers the object with the back-button manager. Update checks each frame,
 * dropping that registration once the window closes and polling the restore while one is pending.
 * OnSuccess and OnError record whether native initialization worked, and the manager checks that
 * flag before it opens any screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Zendesk 機能を使うための Bridge 機能。
/// </summary>
public class BelleVoZendeskBridge : MonoBehaviour
{
	// ボタン定数
	enum ButtonIndex
	{
		HELP_CENTER,				// ヘルプセンター
		WEB_CONTACT,				// ウェブ問い合わせ
		PURCHASE_STATUS_CHECK,		// 購入ステータス確認
		PARENT_CONTACT,				// ペアレンツコントロールはこちら
		PREPAYMENT_LAW_CONTACT,		// 前払い式支払手段に関する法律対象者はこちら

		/// <summary>
		/// Counts the entries above, which is five, and sets the size of the array that
		/// getListItems builds; any new entry must go before this one.
		/// </summary>
		ENABLE_LENGTH,
	}

	private static string URL_PARENT_CONTACT				= null;		// ぺアレンツコントロール はこちら URL
	private static string URL_PREPAYMENT_LAW_CONTACT		= null;		// 前払い式支払手段に関する法律対象者はこちら URL

	/// <summary>
	/// 表示するアイテム構造体
	/// </summary>
	public struct stDialogButton
	{
		/// <summary>
		/// Pairs a label, already run through TextDataManager, with the handler that runs when that
		/// row is picked; a default value has null for both, and the selection callback treats that
		/// as a row that does nothing.
		/// </summary>
		public stDialogButton(string message, System.Action action)
		{
			this.message = message;
			this.action = action;
		}

		public string message { get; private set; }

		public System.Action action  { get; private set; }
	}

	private static string URL_WEB_CONTACT
	{
		get { return "https://faq.example/hc/requests/new"; }
	}

	private static BelleVoZendeskBridge s_instance;
	/// <summary>
	/// When no instance exists this instantiates the prefab, and the new object's Awake stores
	/// itself in s_instance, so later reads return that same object instead of loading it again.
	/// </summary>
	private static BelleVoZendeskBridge Instance
	{
		get
		{
			if( s_instance == null )
			{
				return SetUp();
			}

			return s_instance;
		}
	}

	public CustomChoiceWindow e_choiceWindowPrefab;		// 選択ウィンドウの雛形
	private CustomChoiceWindow m_choiceWindow;			// ダイアログのオブジェクト
	private stDialogButton[] m_buttonData;				// ダイアログに表示するアイテム配列
	private bool m_activeWindow;						// 有効状態

	private static void initialize()
	{
		ZendeskManager<BelleVoZendeskManager>.Instance.Initialize();
	}

	public static BelleVoZendeskBridge SetUp()
	{
		var prefab = Resources.Load<BelleVoZendeskBridge>( "Common/Zendesk/BelleVoZendeskBridge" );
		return Instantiate( prefab );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake()
	{
		// Any second copy destroys itself here, so the static instance and the native
		// initialization below happen only for the first object.
		if( s_instance != null && s_instance != this )
		{
			Destroy( gameObject );
			return;
		}

		s_instance = this;
		DontDestroyOnLoad( this );

		// Sends the debug flag, help URL, app ID and OAuth token to the native bridge.
		initialize();

		// Gives the object a fixed name whatever its prefab clone name was.
		gameObject.name = "ZendeskBridge";
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		// リカバリー中なら
		if( m_isRecovery && DialogManager.mInstance.IsNetworkAccess )
		{
			// Runs every frame while a restore is pending and the dialog manager reports network
			// access, until recoveryProc sees a final state.
			recoveryProc();
		}

		if( !m_activeWindow ) return;

		// ウィンドウが閉じられていたら無効状態にしておく
		if( m_choiceWindow == null || !m_choiceWindow.gameObject.activeInHierarchy )
		{
			// A destroyed or deactivated window counts as closed; clearing m_activeWindow first
			// means the back-button entry is removed only once.
			m_activeWindow = false;
			SetActive( false );
			return;
		}

		// 端末のバックキー
		BackButtonProc();
	}

	/// <summary>
	/// Static, so the pending state set by the static button handler is read by whichever instance
	/// is updating.
	/// </summary>
	private static bool m_isRecovery	= false;	// リカバリー中かどうか

	/// <summary>
	/// リカバリー処理
	/// </summary>
	private void recoveryProc()
	{
		// States other than DONE, NOTHING and ERROR leave finish false, so the restore is polled
		// again next frame.
		bool finish = false;
		string errorMessage = string.Empty;

		switch( InAppPurchaseManager.GetInstance().GetRecoveryState() )
		{
		case InAppPurchaseManager.RecoveryState.DONE:
			finish = true;
			errorMessage = "MSG_BILLING_RESTORE_03";
			errorMessage = TextDataManager.Change( errorMessage );
			break;

		case InAppPurchaseManager.RecoveryState.NOTHING:
			finish = true;
			errorMessage = "MSG_BILLING_RESTORE_02";
			errorMessage = TextDataManager.Change( errorMessage );
			break;

		case InAppPurchaseManager.RecoveryState.ERROR:
			finish = true;
			errorMessage = "MSG_ERROR_89";
			errorMessage = TextDataManager.Change( errorMessage );
			// The error text is a format string whose {0} receives the purchase manager's status
			// code.
			errorMessage = string.Format( errorMessage, InAppPurchaseManager.GetInstance().GetStatusCode() );
			break;
		}

		if( finish )
		{
			// Ends the pending state, releases the network access added when the restore started,
			// shows the result with the status code and tells the purchase manager the restore is
			// over.
			m_isRecovery = false;
			DialogManager.GetInstance().SubNetworkAccess();
			DialogManager.mInstance.CallAppliDialogError(errorMessage, BaseDialog.ButtonType.Ok, null, (Network.StatusCode)InAppPurchaseManager.GetInstance().GetStatusCode());
			InAppPurchaseManager.GetInstance().FinishRecovery();

			// Outside the item shop scene the purchase manager is also finished; inside that scene
			// it is left running.
			if( SceneChanger.Instance.GetNowScene() != SceneChanger.SceneName.ITEM_SHOP )
			{
				InAppPurchaseManager.GetInstance().Finish();
			}
		}
	}

	/// <summary>
	/// Zendesk に初期化成功したよ
	/// </summary>
	public void OnSuccess( string str )
	{
		// Marks the manager initialized so the open methods stop calling Initialize again, then
		// authenticates with the mail address, name and encoded UUID.
		ZendeskManager<BelleVoZendeskManager>.s_Initialized = true;
		ZendeskManager<BelleVoZendeskManager>.Instance.InitUser();
	}

	/// <summary>
	/// Zendesk に初期化失敗したよ
	/// </summary>
	public void OnError( string str )
	{
		// Leaves the manager uninitialized, so the next open call runs Initialize again.
		ZendeskManager<BelleVoZendeskManager>.s_Initialized = false;
	}


	/// <summary>
	/// インスタンスの初期化と取得
	/// </summary>
	public static BelleVoZendeskBridge GetInstance( MonoBehaviour parent )
	{
		//引数の親の下に配置
		Instance.transform.SetParent( parent.transform );

		// After re-parenting, the object is shown only if it has a parent.
		if( (bool)Instance.transform.parent == true )
		{
			Instance.gameObject.SetActive( true );
		}
		else
		{
			Instance.gameObject.SetActive( false );
		}

		return Instance;
	}

	/// <summary>
	/// 引数の情報で問い合わせ作成ボタンがクリックされた時のハンドラメソッド
	/// </summary>
	/// <param name="type">作成するチケット種別</param>
	private static void onButtonClickCreateTicket( BelleVoZendeskManager.TicketType type )
	{
		ZendeskManager<BelleVoZendeskManager>.Instance.CreateTicket( type );
	}

	/// <summary>
	/// ヘルプセンターボタンがクリックされた時のハンドラメソッド
	/// </summary>
	private static void onButtonClickOpenHelpDesk()
	{
		ZendeskManager<BelleVoZendeskManager>.Instance.OpenHelpCenter();
	}

	/// <summary>
	/// ユーザーの問い合わせ履歴ボタンがクリックされた時のハンドラメソッド
	/// </summary>
	private static void onButtonClickOpenTicketWindow()
	{
		ZendeskManager<BelleVoZendeskManager>.Instance.OpenTicketWindow();
	}
	
	/// <summary>
	/// 購入ステータス確認ボタンリストにあるボタンが押された時のハンドラ
	/// </summary>
	private static void onButtonClickPurchaseStatusCheck()
	{
		// If no shop item data is loaded yet, a load is requested with -1 before the restore can
		// begin.
		if( IapShopItemDataManager.Count == 0 )
		{
			// 必要ならロード要求
			IapShopItemDataManager.Instance.Load( -1 );
		}

		// The restore starts only if the player answers Yes and the purchase manager initializes;
		// it then counts a network access and sets m_isRecovery, which Update polls.
		DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_BILLING_RESTORE_01" ), BaseDialog.ButtonType.YesNo, TextDataManager.Change( "MSG_ZENDESK_07" ), (Dialog dialog, int result) => {
			if( result == (int)Dialog.SELECT_BUTTON.YES )
			{
				if( InAppPurchaseManager.GetInstance().Initialize( false, false ) == true )
				{
					InAppPurchaseManager.GetInstance().StartRecovery();
					DialogManager.GetInstance().AddNetworkAccess();

					m_isRecovery = true;
				}
			}
		});

		// ウィンドウを閉じる
		Instance.m_choiceWindow.ForceClose();
	}

	/// <summary>
	/// 保護者連絡ボタンがクリックされた時
	/// </summary>
	private static void onButtonClickParentsContact( )
	{
		// Opens the same web contact page as the WEB_CONTACT row.
		Application.OpenURL(URL_WEB_CONTACT);
	}

	/// <summary>
	/// ダイアログ表示開始
	/// </summary>
	/// <param name="isTitleScene">タイトルシーンから開くかどうか</param>
	public void ShowChoiceDialog(bool isTitleScene)
	{
		// The choice window is created once and reused on later calls.
		if( m_choiceWindow == null )
		{
			// 選択ウィンドウを生成して用意
			m_choiceWindow = Instantiate( e_choiceWindowPrefab );
			m_choiceWindow.transform.SetParent( this.transform );
		}

		// 有効状態へ
		m_activeWindow = true;
		// This registration with the back-button manager is removed in Update once the window
		// closes.
		SetActive( m_activeWindow );

		// プレハブの初期化
		m_choiceWindow.SetForceCloseEnabled( false );

		// 選択時のコールバック設定
		m_choiceWindow.SetSelectIndexCallback( ( int index ) => {
			// 選んだボタンのデータ取得
			int sel = m_choiceWindow.GetSelectedIndex();
			// The index is read from the window when a row is picked, and by then m_buttonData
			// below has been filled, so this call's rows are used; slots left at their default
			// value have a null action and do nothing.
			stDialogButton data = m_buttonData[ sel ];

			// アクションが指定されていたら実行
			if( data.action != null )
			{
				data.action();
			}
		} );

		// ウィンドウを開く
		m_choiceWindow.OpenWindow();
		
		m_choiceWindow.SetTitle( ChoiceWindow.TitleType.ZENDESK_MENU );
		m_choiceWindow.SetSubTitle( string.Empty );

		// Rows are built after OpenWindow and SetTitle and added in array order, so a window index
		// matches the m_buttonData index.
		m_buttonData = getListItems( isTitleScene );

		// ボタンデータをセットアップ
		foreach( stDialogButton button in m_buttonData )
		{
			m_choiceWindow.Add( button.message );
		}

		string pageName;
		if( isTitleScene )
		{
			pageName = "Title";
		}
		else
		{
			pageName = "Game Menu";
		}

		// The page name becomes the Title line of the user info sent with help center and ticket
		// requests.
		BelleVoZendeskManager.SetDiaplayState( pageName );
	}

	/// <summary>
	/// リストで選択した ListItem を取得
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	private stDialogButton getListItem( int index )
	{
		// The cast turns the loop counter into a button kind; PURCHASE_STATUS_CHECK has no case of
		// its own and, like any unlisted index, falls through to default.
		switch( (ButtonIndex)index )
		{
		case ButtonIndex.HELP_CENTER:
			return new stDialogButton( TextDataManager.Change( "MSG_ZENDESK_02" ), onButtonClickOpenHelpDesk );

		case ButtonIndex.WEB_CONTACT:
			string message = "MSG_ZENDESK_09_CONTACT";
			message = TextDataManager.Change(message);
			return new stDialogButton( message,
			                          new System.Action( () => {
				Application.OpenURL( URL_WEB_CONTACT );
			} ) );

		case ButtonIndex.PARENT_CONTACT:
			return new stDialogButton( TextDataManager.Change( "MSG_ZENDESK_08" ),					// 保護者連絡
			                          onButtonClickParentsContact );

		case ButtonIndex.PREPAYMENT_LAW_CONTACT:
			string message2 = "MSG_ZENDESK_12_CONTACT_FOR_JAPANESE_PREPAYMENT_LAW";
			message2 = TextDataManager.Change(message2);
			return new stDialogButton( message2,
			                          new System.Action( () => {
				Application.OpenURL( URL_WEB_CONTACT );
			} ) );

		default:
			return new stDialogButton( TextDataManager.Change( "MSG_ZENDESK_07" ),					// 購入ステータス確認ボタンリストにあるボタンが押された時のハンドラメソッド
			                          onButtonClickPurchaseStatusCheck );
		}
	}
	
	/// <summary>
	/// バックボタンの処理
	/// </summary>
	private void BackButtonProc()
	{
		// While the window is open, this object and a close action go to the back-button manager
		// each frame, so the device back key closes the choice window.
		BackButtonManager.Instance.BackButtonProc( gameObject, () =>
		{
			m_choiceWindow.OnClickCloseBtn();
		} );
	}

	/// <summary>
	/// 有効状態を設定
	/// </summary>
	private void SetActive( bool active )
	{
		if( active )
		{
			BackButtonManager.Instance.AddList( gameObject, false );
		}
		else
		{
			BackButtonManager.Instance.DeleteList( gameObject );
		}
	}

	/// <summary>
	/// アイテムリストを取得する
	/// </summary>
	/// <returns>The list items.</returns>
	private stDialogButton[] getListItems( bool isTitleScene )
	{
		// The array has ENABLE_LENGTH slots, so skipped rows leave default entries at the end.
		// Outside the title scene, indices 0, 1 and 2 fill slots 0 to 2 and slots 3 and 4 stay
		// default. In the title scene index 2 is also skipped, which leaves slots 2 to 4 default.
		stDialogButton[] dialogArray = new stDialogButton[ (int)ButtonIndex.ENABLE_LENGTH ];

		int index = 0;
		for( int i = 0; i < dialogArray.Length; i++ )
		{
			//タイトルでは購入ステータス確認を表示しない
			if( isTitleScene && i == (int)ButtonIndex.PURCHASE_STATUS_CHECK )
			{
				continue;
			}

			// The parent and prepayment-law rows are never added, in any scene.
			if( i == (int)ButtonIndex.PARENT_CONTACT ||	// 保護者窓口
			    i == (int)ButtonIndex.PREPAYMENT_LAW_CONTACT ) // 前払式資金法対象者
			{
				//スロットを埋めない
				continue;
			}

			// index moves forward only for a kept row, so kept rows stay packed at the front in
			// enum order.
			dialogArray[ index++ ] = getListItem( i );
		}

		return dialogArray;
	}
}
