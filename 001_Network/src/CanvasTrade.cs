/*
 * Runs a trade screen that lists what the local user sends on one side and what the other club
 * offers on the other. It walks the user through proposing, replying to, confirming or cancelling
 * a trade by sending server messages. One of the two Open overloads fills both lists and picks a
 * Mode. Update then runs a state machine: each state handler does one action, such as opening a
 * dialog, sending a request or opening the player picker, and drops back to NONE, while dialog and
 * network callbacks write the next state. Click handlers only act in NONE, so a pending dialog or
 * request blocks further input; every list change also adds or removes a condition panel and
 * resizes that side's scroll area.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One component serves both a full screen and a window. e_IsWindow chooses between the info text
/// and the telop, between Close and a scene change on exit, and how the back button is handled.
/// </summary>
public class CanvasTrade : MonoBehaviour
{
	public bool e_IsWindow;							//!< ウインドウ表示の場合はtrue

	[SerializeField]
	public GameObject e_PrefabPlayerSelect;			//!< プレイヤー選択ウインドウプレハブ

	[SerializeField]
	public Text e_TextTitle;						//!< タイトルテキスト

	[SerializeField]
	public CampaignTelopScroll e_CampaignTelop;		//!< テロップ(ウィンドウ表示時はnullになる)

	[SerializeField]
	public Text e_TextInfo;							//!< 案内テキスト(ウィンドウ表示時のみ使用される)

	[SerializeField]
	public Text e_TextTicketNum;					//!< チケット枚数のテキスト

	[SerializeField]
	public Text e_TextCaution;						//!< 注意喚起テキスト

	[SerializeField]
	public LockButton e_LockYesButton;				//!< はいボタンのロックスクリプト

	[SerializeField]
	public Text e_TextYesButton;					//!< はいボタンのテキスト

	[SerializeField]
	public LockButton e_LockNoButton;				//!< いいえボタンのロックスクリプト

	[SerializeField]
	public Text e_TextNoButton;						//!< いいえボタンのテキスト

	[SerializeField]
	public LockButton e_LockAddPlayerButton;		//!< プレイヤー追加ボタン

	[SerializeField]
	public LockButton e_LockAddItemButton;			//!< アイテム追加ボタン

	[SerializeField]
	public GameObject e_ObjMyTradeConditionPanel;	//!< 自分トレード条件パネル

	[SerializeField]
	public GameObject e_ObjMyFlag;					//!< 自分の旗

	[SerializeField]
	public GameObject e_ObjMyEmblem;				//!< 自分のエンブレム

	[SerializeField]
	public Text e_TextMyClubName;					//!< 自分のクラブ名

	[SerializeField]
	public Text e_TextMyChatName;					//!< 自分のチャット名

	[SerializeField]
	public Text e_TextMyClubLv;						//!< 自分のクラブレベル

	[SerializeField]
	public Text e_TextMyListTitle;					//!< 自分のリストエリアのタイトルテキスト

	[SerializeField]
	public GameObject e_ObjMyScrollArea;			//!< 自分のスクロールエリア

	[SerializeField]
	public GridLayoutGroup e_LayoutMyScrollArea;	//!< 自分のスクロールエリアのレイアウトコンポーネント

	[SerializeField]
	public RectTransform e_RectTransMyScrollArea;	//!< 自分のスクロールエリアの矩形トランスフォーム

	[SerializeField]
	public RectTransform e_RectTransMyScrollMask;	//!< 自分のスクロールマスク矩形

	[SerializeField]
	public ScrollRect e_ScrollRectMyArea;			//!< 自分のスクロールエリアをするためのコンポーネント

	[SerializeField]
	public GameObject e_ObjMyScrollBar;				//!< 自分のスクロールバー

	[SerializeField]
	public GameObject e_ObjOtherTradeConditionPanel;//!< 相手のトレード条件パネル

	[SerializeField]
	public GameObject e_ObjOtherFlag;				//!< 相手の旗

	[SerializeField]
	public GameObject e_ObjOtherEmblem;				//!< 相手のエンブレム

	[SerializeField]
	public Text e_TextOtherClubName;				//!< 相手のクラブ名

	[SerializeField]
	public Text e_TextOtherChatName;				//!< 相手のチャット名

	[SerializeField]
	public Text e_TextOtherClubLv;					//!< 相手のクラブレベル

	[SerializeField]
	public Text e_TextOtherListTitle;				//!< 相手のリストエリアのタイトルテキスト

	[SerializeField]
	public GameObject e_ObjOtherScrollArea;			//!< 相手のスクロールエリア

	[SerializeField]
	public GridLayoutGroup e_LayoutOtherScrollArea;	//!< 相手のスクロールエリアのレイアウトコンポーネント

	[SerializeField]
	public RectTransform e_RectTransOtherScrollArea;//!< 相手のスクロールエリアの矩形トランスフォーム

	[SerializeField]
	public RectTransform e_RectTransOtherScrollMask;//!< 相手のスクロールマスク矩形

	[SerializeField]
	public ScrollRect e_ScrollRectOtherArea;		//!< 相手のスクロールエリアをするためのコンポーネント

	[SerializeField]
	public GameObject e_ObjOtherScrollBar;			//!< 相手のスクロールバー

	//===============================================
	// パブリックメンバ(外部非公開)
	// プレイヤー一覧
	private List<TradePlayerInfo> m_sendPlayerList = new List<TradePlayerInfo>();
	// アイテム一覧
	private List<UserTradeItem> m_sendItemList = new List<UserTradeItem>();
	// プレイヤー一覧
	private List<TradePlayerInfo> m_receivePlayerList = new List<TradePlayerInfo>();

	//===============================================
	// プライベートメンバ
	private Mode m_mode;					//!< トレード画面のモード
	private State m_state;					//!< ステート
	private int m_tradeTicketNum;			//!< トレードチケットの枚数上限
	private TradeNotify m_tradeNotify;		//!< トレード通知
	private OtherUser m_otherUser;			//!< 相手の情報
	private int m_tradeId;					//!< トレードID
	/// <summary>
	/// Holds panels for both sent players and sent items, so its count, not the player count, sets
	/// the height of the own scroll area.
	/// </summary>
	private List<TradeConditionPanel> m_myConditionPanelList = new List<TradeConditionPanel>();		//!< 自分用の条件一覧
	/// <summary>
	/// Its count sizes the other side's scroll area, so offered items take space there as well as
	/// offered players.
	/// </summary>
	private List<TradeConditionPanel> m_otherConditionPanelList = new List<TradeConditionPanel>();	//!< 相手用の条件一覧
	/// <summary>
	/// Created by buildSelectWindow and destroyed by Close; it stays null when no prefab is set.
	/// </summary>
	private CanvasTradePlayerSelect m_playerSelectWindow;											//!< 選択画面

	//===============================================
	// モード
	private enum Mode
	{
		/// <summary>
		/// Set only by the Open overloads; FROM_USER_REQUEST and TO_USER_REPLY are the two modes in
		/// which conditions can be edited.
		/// </summary>
		FROM_USER_REQUEST = 0,		//!< こっちからトレード申請
		FROM_USER_WAIT,				//!< こっちからトレード中
		FROM_USER_DECIDE,			//!< こっちからトレード確定
		TO_USER_REPLY,				//!< 向こうからトレード中
		TO_USER_WAIT,				//!< 向こうからトレード中
		NUM,
	};

	//===============================================
	// 状態
	private enum State
	{
		/// <summary>
		/// NONE is the idle state: Update handles the back button in it and the click handlers
		/// accept input only then. Most other states act once and return to NONE, while the two
		/// wait states hold until the picker closes or the item dialog calls back.
		/// </summary>
		NONE = 0,								//!< 未使用状態
		NOTIFY_CHECK,							//!< 通知ありチェック
		REQUEST_CHECK_DIALOG_OPEN,				//!< トレード申請確認ダイアログ表示
		REQUEST_START,							//!< トレード申請開始
		REPLY_CHECK_DIALOG_OPEN,				//!< トレード返信確認ダイアログ表示
		REPLY_START,							//!< トレード返信開始
		DECIDE_CHECK_DIALOG_OPEN,				//!< トレード確定確認ダイアログ表示
		DECIDE_START,							//!< トレード確定開始
		CANCEL_CHECK_DIALOG_OPEN,				//!< トレードキャンセル確認ダイアログ表示
		CANCEL_START,							//!< トレードキャンセル開始
		PLAYER_SELECT_WINDOW_OPEN,				//!< プレイヤー選択画面表示
		PLAYER_SELECT_WINDOW_WAIT,				//!< プレイヤー選択画面待ち
		ITEM_SELECT_WINDOW_OPEN,				//!< アイテム選択ウインドウ表示
		ITEM_SELECT_WINDOW_WAIT,				//!< アイテム選択ウインドウ表示待ち
		NOT_SELECT_PLAYER_DIALOG_OPEN,			//!< プレイヤー未選択ダイアログ表示
		EXIT,									//!< 画面終了
		NUM,									//!< 状態数
	};

	/// <summary>
	/// 有効化処理
	/// </summary>
	private void Awake()
	{
		// The two panel objects serve as templates for Instantiate. Hiding them keeps the
		// originals out of view, and because clones copy the inactive state, the add methods
		// activate each clone.
		if (e_ObjMyTradeConditionPanel != null)
		{
			e_ObjMyTradeConditionPanel.SetActive(false);
		}

		if (e_ObjOtherTradeConditionPanel != null)
		{
			e_ObjOtherTradeConditionPanel.SetActive(false);
		}
	}

	/// <summary>
	/// アクティブ処理
	/// </summary>
	void OnEnable()
	{
		// These fixed labels are set on every activation.
		if (e_TextTitle != null)
		{
			e_TextTitle.text = TextDataManager.Change( "MSG_TRADE_T_TITLE_PLAYER" );
		}

		if (e_TextNoButton != null)
		{
			e_TextNoButton.text = TextDataManager.Change( "MSG_TRADE_B_TRADECANCEL" );
		}

		if (e_TextMyListTitle != null)
		{
			e_TextMyListTitle.text = TextDataManager.Change( "MSG_TRADE_T_MYSELF" );
		}

		if (e_TextOtherListTitle != null)
		{
			e_TextOtherListTitle.text = TextDataManager.Change( "MSG_TRADE_T_OPPONENT" );
		}

		if (e_TextCaution != null)
		{
			e_TextCaution.text = TextDataManager.Change( "MSG_TRADE_T_SPPLAYER" );
		}

		// Registers on each activation; SetActive removes the entry only when the object goes from
		// active to inactive, so the two calls stay paired.
		BackButtonManager.Instance.AddList( this.gameObject, false );
	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	protected virtual void OnDestroy()
	{
		// Drops the references to the flag and emblem objects that the club info updates write
		// images into.
		e_ObjMyFlag		= null;
		e_ObjMyEmblem	= null;
		e_ObjOtherFlag	= null;
		e_ObjOtherEmblem= null;
	}

	/// <summary>
	/// アクティブ設定
	/// </summary>
	public void SetActive( bool active )
	{
		// Reading activeSelf before the change means deregistration runs only on a real
		// active-to-inactive transition; hiding an already hidden object leaves the back button
		// list untouched.
		bool old_active = this.gameObject.activeSelf;
		this.gameObject.SetActive( active );
		if(active == false && old_active == true )
		{
			BackButtonManager.Instance.DeleteList( this.gameObject );
		}
	}

	/// <summary>
	/// 申請画面表示
	/// </summary>
	/// <param name="ticket_num">チケット数</param>
	/// <param name="trade_notify">申請通知</param>
	/// <param name="other_user">架空ユーザー情報</param>
	public void Open( int ticket_num, TradeNotify trade_notify, OtherUser other_user )
	{
		// buildSelectWindow does nothing when a picker already exists, so repeated Open calls
		// reuse it.
		buildSelectWindow();
		SetActive( true );

		// 条件一覧初期化
		clearMyConditionPanelList();
		clearOtherConditionPanelList();

		// プレイヤー一覧初期化
		m_sendPlayerList.Clear();
		m_sendItemList.Clear();
		m_receivePlayerList.Clear();

		// トレードデータの設定
		m_tradeTicketNum	= ticket_num;
		m_tradeNotify		= trade_notify;
		m_otherUser			= other_user;
		// Id 0 is used for a trade that has not been proposed yet; the cancel path decides by
		// mode, not by this id.
		m_tradeId			= 0;
		// This mode shows both add buttons, and the yes button then leads to the request
		// confirmation.
		m_mode				= Mode.FROM_USER_REQUEST;
		updateMyClubInfo();
		updateOtherClubInfo();
		updateYesButton();
		updateAddPlayerButton();
		updateAddItemButton();
		updateInfoText();
		updateTradeTicketNum();
		updateCautionText();

		// The notice is shown on the next Update, after all UI refreshes above have run.
		m_state	= State.NOTIFY_CHECK;
	}

	/// <summary>
	/// 表示
	/// </summary>
	/// <param name="ticket_num">チケット数</param>
	/// <param name="trade_notify">トレード通知</param>
	/// <param name="trade_info">トレード情報</param>
	/// <returns>なし</returns>
	public void Open( int ticket_num, TradeNotify trade_notify, Trade trade_info )
	{
		// A null trade returns before anything is shown or reset, so the previous contents stay as
		// they were.
		if (trade_info == null)
		{
			return;
		}

		buildSelectWindow();
		SetActive( true );

		// 条件一覧初期化
		clearMyConditionPanelList();
		clearOtherConditionPanelList();

		// プレイヤー一覧初期化
		m_sendPlayerList.Clear();
		m_sendItemList.Clear();
		m_receivePlayerList.Clear();

		// 自分がどっちのチームか判別し、チームごとにデータ設定
		m_tradeNotify = trade_notify;
		m_tradeId = trade_info.id;
		m_otherUser = trade_info.other_user;
		List<int?> pc_footballer_ids = new List<int?>();
		List<UserBoxTradeFootballer> user_box_footballers1 = null;
		List<UserBoxTradeFootballer> user_box_footballers2 = null;
		List<UserTradeItem> user_items1 = null;
		List<UserTradeItem> user_items2 = null;
		// The local user is the proposer when their id equals from_user_id. Each branch then reads
		// its own side's footballers and items for the send list, and takes the other side's three
		// pc ids and entries for the receive list.
		if (GameStateManager.mUserData.mValue.user_id == trade_info.from_user_id)
		{
			pc_footballer_ids.Add(trade_info.to_pc_footballer_id1);
			pc_footballer_ids.Add(trade_info.to_pc_footballer_id2);
			pc_footballer_ids.Add(trade_info.to_pc_footballer_id3);
			user_box_footballers1 = trade_info.from_user_box_trade_footballers;
			user_box_footballers2 = trade_info.to_user_box_trade_footballers;
			user_items1 = trade_info.from_user_trade_items;
			user_items2 = trade_info.to_user_trade_items;
			// For the proposer, the propose stage means waiting for the reply; any other advance
			// value means it is the proposer's turn to confirm.
			if (trade_info.advance == GameConstantDataManager.Get("TRADE_ADVANCE_PROPOSE").intValue)
			{// 申請済み
				m_mode = Mode.FROM_USER_WAIT;
			}
			else
			{
				m_mode = Mode.FROM_USER_DECIDE;
			}
		}
		else
		{
			pc_footballer_ids.Add(trade_info.from_pc_footballer_id1);
			pc_footballer_ids.Add(trade_info.from_pc_footballer_id2);
			pc_footballer_ids.Add(trade_info.from_pc_footballer_id3);
			user_box_footballers1 = trade_info.to_user_box_trade_footballers;
			user_box_footballers2 = trade_info.from_user_box_trade_footballers;
			user_items1 = trade_info.to_user_trade_items;
			user_items2 = trade_info.from_user_trade_items;
			// For the receiver the roles invert: at the propose stage they must reply, and at any
			// other stage they wait for the proposer.
			if (trade_info.advance == GameConstantDataManager.Get("TRADE_ADVANCE_PROPOSE").intValue)
			{// 申請済み
				m_mode = Mode.TO_USER_REPLY;
			}
			else
			{
				m_mode = Mode.TO_USER_WAIT;
			}
		}

		// 自分のプレイヤー一覧を表示
		if (trade_info.user_footballers != null)
		{
			// m_mode is already set, so each panel added here shows its remove button only if the
			// mode allows editing. AddSendPlayer also refreshes the ticket text with the old cap;
			// the refresh at the end corrects it.
			for(int i = 0; i < trade_info.user_footballers.Count; ++i)
			{
				AddSendPlayer( new TradePlayerInfo( trade_info.user_footballers[i] ) );
			}
		}
		if (user_box_footballers1 != null)
		{
			for (int i = 0; i < user_box_footballers1.Count; ++i)
			{
				UserBoxTradeFootballer user_box_footballer = user_box_footballers1[i];

				// The local user's box entries are converted with a null owner, while the other
				// side's entries below pass m_otherUser. Entries the util cannot convert are
				// skipped.
				OwnedFootballerData footballer = TradeUtil.CreateOwnedFootballerData(user_box_footballer, null);
				if (footballer != null)
				{
					footballer.other_can_trade = 1;
					AddSendPlayer(new TradePlayerInfo(footballer));
				}
			}
		}
		if (user_items1 != null)
		{
			for (int i = 0; i < user_items1.Count; ++i)
			{
				AddSendItem( user_items1[i] );
			}
		}

		// 相手のプレイヤー一覧を表示
		for (int i = 0; i < pc_footballer_ids.Count; ++i)
		{
			// Empty pc slots are null and skipped, so a trade with one pc player yields a single
			// receive entry.
			if (pc_footballer_ids[i] != null)
			{
				OwnedFootballerType type = OwnedFootballerType.Pc;
				int other_footballer_id = (int)pc_footballer_ids[i];
				// Each pc player is built with id 0, owned by the other user, at level 1, and set
				// up as an other-team player before it is listed.
				OwnedFootballerData footballer_data = new OwnedFootballerData(0, m_otherUser.user_id, type, other_footballer_id);
				footballer_data.level = 1;
				footballer_data.SetupOtherTeam(0);
				footballer_data.other_can_trade = 1;
				AddReceivePlayer( new TradePlayerInfo( footballer_data ) );
			}
		}
		if (user_box_footballers2 != null)
		{
			for (int i = 0; i < user_box_footballers2.Count; ++i)
			{
				UserBoxTradeFootballer user_box_footballer = user_box_footballers2[i];

				OwnedFootballerData footballer = TradeUtil.CreateOwnedFootballerData(user_box_footballer, m_otherUser);
				if (footballer != null)
				{
					footballer.other_can_trade = 1;
					AddReceivePlayer(new TradePlayerInfo(footballer));
				}
			}
		}
		if (user_items2 != null)
		{
			for (int i = 0; i < user_items2.Count; ++i)
			{
				AddReceiveItem( user_items2[i] );
			}
		}

		// チケット一覧を設定
		m_tradeTicketNum	= ticket_num + getSendPlayerNum();
		// These refreshes run after all adds, so the buttons and texts reflect the final counts
		// and mode.
		updateMyClubInfo();
		updateOtherClubInfo();
		updateYesButton();
		updateAddPlayerButton();
		updateAddItemButton();
		updateInfoText();
		updateTradeTicketNum();
		updateCautionText();

		m_state				= State.NOTIFY_CHECK;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public void Close()
	{
		// Resets the trade data that Open fills in, so the next Open starts from empty values.
		m_tradeNotify	= null;
		m_otherUser		= null;
		m_tradeId		= 0;

		m_sendPlayerList.Clear();
		m_sendItemList.Clear();
		m_receivePlayerList.Clear();

		// 条件一覧初期化
		clearMyConditionPanelList();
		clearOtherConditionPanelList();
		// The picker is destroyed here and built again by the next Open.
		destroySelectWindow();
		
		// Hiding through this class's SetActive also removes the entry from the back button
		// manager.
		SetActive( false );
	}

	/// <summary>
	/// 送るチームを取得
	/// </summary>
	public List<OwnedFootballerData> GetSendUserPlayerList()
	{
		// Only entries backed by an owned footballer are returned, in the order they were added;
		// box entries go through GetSendBoxPlayerList instead.
		List<OwnedFootballerData> result = new List<OwnedFootballerData>();

		result.Clear();
		for (int i = 0; i < m_sendPlayerList.Count; ++i)
		{
			if (m_sendPlayerList[i].IsOwnedFootballer() == true)
			{
				result.Add(m_sendPlayerList[i].GetOwnedFootballerData());
			}
		}

		return result;
	}

	/// <summary>
	/// 送るボックス選手を取得
	/// </summary>
	public List<UserBoxTradeFootballer> GetSendBoxPlayerList()
	{
		// 送る側によって、トレードの種別が変わる
		int trade_type = GameConstantDataManager.Get("TRADE_TYPE_ID_TO_USER").intValue;
		// Box records carry the FROM trade type in the three FROM_USER modes and the TO type
		// otherwise, the same rule the item dialog callback uses.
		if (isFromUser() == true)
		{// 申し込みはFrom
			trade_type = GameConstantDataManager.Get("TRADE_TYPE_ID_FROM_USER").intValue;
		}

		List<UserBoxTradeFootballer> result = new List<UserBoxTradeFootballer>();
		result.Clear();
		for (int i = 0; i < m_sendPlayerList.Count; ++i)
		{
			if (m_sendPlayerList[i].IsUserBox() == true)
			{
				UserBox user_box = m_sendPlayerList[i].GetUserBox();

				// Each box entry is copied into a new record with its id, target and count; the
				// entry itself is not modified.
				UserBoxTradeFootballer user_box_trade = new UserBoxTradeFootballer();
				user_box_trade.trade_type = trade_type;
				user_box_trade.user_box_id = user_box.id;
				user_box_trade.target_type = user_box.target_type;
				user_box_trade.target_value = user_box.target_value;
				user_box_trade.cnt = user_box.cnt;
				result.Add(user_box_trade);
			}
		}

		return result;
	}

	/// <summary>
	/// プレイヤーを送るものに追加
	/// </summary>
	public void AddSendPlayer( TradePlayerInfo player )
	{
		// Null is ignored. After the list and panel change, the buttons and ticket text are
		// refreshed because they depend on the sent player count.
		if (player != null)
		{
			m_sendPlayerList.Add( player );
			addMyConditionPanel( player );
			updateAddPlayerButton();
			updateCautionText();
			updateTradeTicketNum();
			updateYesButton();
		}
	}
	
	/// <summary>
	/// アイテムを送るものに追加
	/// </summary>
	public void AddSendItem( UserTradeItem item )
	{
		// Items count toward neither the ticket text nor the player limit, so only a panel is
		// added and no buttons are refreshed.
		if (item != null)
		{
			m_sendItemList.Add( item );
			addMyConditionPanel( item );
		}
	}

	/// <summary>
	/// 自分の条件一覧から削除
	/// </summary>
	public void RemoveMyCondition( TradeConditionPanel panel )
	{
		if (panel != null)
		{
			// A panel holds either a player or an item, so both lookups run. List.Remove drops the
			// first matching entry and does nothing when there is none.
			TradePlayerInfo player = panel.GetTradePlayer();
			if (player != null)
			{
				m_sendPlayerList.Remove( player );
			}

			UserTradeItem item = panel.GetTradeItem();
			if (item != null)
			{
				m_sendItemList.Remove( item );
			}
			
			// The panel is destroyed only after its data has been read from it.
			removeMyConditionPanel( panel );
			updateAddPlayerButton();
			updateCautionText();
			updateTradeTicketNum();
			updateYesButton();
		}
	}
	
	/// <summary>
	/// 相手のプレイヤー一覧の追加処理
	/// </summary>
	public void AddReceivePlayer( TradePlayerInfo player )
	{
		// Null is ignored; receive entries are display-only and trigger no button updates.
		if (player != null)
		{
			m_receivePlayerList.Add( player );
			addOtherConditionPanel( player );
		}
	}

	/// <summary>
	/// 相手のアイテム一覧の追加処理
	/// </summary>
	public void AddReceiveItem( UserTradeItem item )
	{
		// Only a panel is created; the item is held by that panel and kept in no list here.
		if (item != null)
		{
			addOtherConditionPanel( item );
		}
	}

	//===============================================
	// プライベートメソッド
	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		// Each frame runs the handler for the current state; NONE falls through to the default
		// branch.
		switch ( m_state )
		{
		case State.NOTIFY_CHECK:
			stateNotifyCheck();
			break;
			
		case State.REQUEST_CHECK_DIALOG_OPEN:
			stateRequestCheckDialogOpen();
			break;

		case State.REQUEST_START:
			stateRequestStart();
			break;

		case State.REPLY_CHECK_DIALOG_OPEN:
			stateReplyCheckDialogOpen();
			break;

		case State.REPLY_START:
			stateReplyStart();
			break;

		case State.DECIDE_CHECK_DIALOG_OPEN:
			stateDecideCheckDialogOpen();
			break;

		case State.DECIDE_START:
			stateDecideStart();
			break;

		case State.CANCEL_CHECK_DIALOG_OPEN:
			stateCancelCheckDialogOpen();
			break;

		case State.CANCEL_START:
			stateCancelStart();
			break;

		case State.PLAYER_SELECT_WINDOW_OPEN:
			statePlayerSelectWindowOpen();
			break;
		
		case State.PLAYER_SELECT_WINDOW_WAIT:
			statePlayerSelectWindowWait();
			break;

		case State.ITEM_SELECT_WINDOW_OPEN:
			stateItemSelectWindowOpen();
			break;
		
		case State.ITEM_SELECT_WINDOW_WAIT:
			stateItemSelectWindowWait();
			break;

		case State.NOT_SELECT_PLAYER_DIALOG_OPEN:
			stateNotSelectPlayerDialogOpen();
			break;

		case State.EXIT:
			stateExit();
			break;
			
		default:
			// 通常状態時
			if( e_IsWindow )
			{
				// In window mode the back button goes through OnClickCloseButton, which checks for
				// NONE again; in full screen mode the manager's own handling is used.
				BackButtonManager.Instance.BackButtonProc( this.gameObject, OnClickCloseButton );
			}
			else
			{
				BackButtonManager.Instance.BackButtonProc( this.gameObject );
			}
			break;
		}
	}

	/// <summary>
	/// ステート：通知ありチェック
	/// </summary>
	private void stateNotifyCheck()
	{
		// トレード通知をダイアログ表示
		TradeUtil.DispNotify( m_tradeNotify );
		// Cleared right after display, so the notice appears once per Open.
		m_tradeNotify = null;

		m_state = State.NONE;
	}

	/// <summary>
	/// ステート：トレード申請確認ダイアログ表示
	/// </summary>
	private void stateRequestCheckDialogOpen()
	{
		// 確認ダイアログを開く
		string message = TextDataManager.Change( "MSG_TRADE_D_TRADESTART" );
		message += TextDataManager.Change( "MSG_TRADE_D_SPILIT_SIGNUP_ALERT" );
		// The state is set to NONE right after the dialog opens, so Update does not reopen it each
		// frame; the callback sets the next state once the user answers.
		DialogManager.mInstance.CallAppliDialogBase( message, BaseDialog.ButtonType.YesNoClose, callbackRequestCheckDialog, true, null, false, TextAnchor.UpperCenter );

		m_state = State.NONE;
	}

	/// <summary>
	/// コールバック：申請確認ダイアログ表示時
	/// </summary>
	private void callbackRequestCheckDialog( Dialog dialog, int result )
	{
		// Only a result of 1 goes on; any other result leaves the state at NONE. With no players
		// chosen, the warning dialog is shown instead of sending, even if items were added.
		if (result == 1)
		{
			if (getSendPlayerNum() > 0)
			{
				m_state = State.REQUEST_START;
			}
			else
			{
				// 交換選手がいない
				m_state = State.NOT_SELECT_PLAYER_DIALOG_OPEN;
			}
		}
	}

	/// <summary>
	/// ステート：トレード申請開始
	/// </summary>
	private void stateRequestStart()
	{
		// 架空ユーザーのユーザーIDを取得
		int other_user_id = 0;
		// Without an other user, 0 is sent as the target id.
		if (m_otherUser != null)
		{
			other_user_id = m_otherUser.user_id;
		}

		// 送る側は３ついずれかが送る選手になるため、３つ設定する
		List<OwnedFootballerData> user_footballers = GetSendUserPlayerList();
		// The first three owned players fill the three id slots and any further ones are not sent.
		// With two owned players the message gets their two ids and null. Box players and items
		// travel in separate lists.
		int? send_id1 = (user_footballers.Count > 0) ? (int?)user_footballers[0].id : null;
		int? send_id2 = (user_footballers.Count > 1) ? (int?)user_footballers[1].id : null;
		int? send_id3 = (user_footballers.Count > 2) ? (int?)user_footballers[2].id : null;
		List<UserBoxTradeFootballer> send_box_footballers = GetSendBoxPlayerList();

		// トレード申請を送信
		Network.MessageBase.ResponseCallback call_api_delegate = new Network.MessageBase.ResponseCallback( callbackRequest );
		new Network.MessageProposeTrade( call_api_delegate, other_user_id, send_id1, send_id2, send_id3, m_sendItemList, send_box_footballers ).Send();

		m_state = State.NONE;
	}

	/// <summary>
	/// コールバック：申請時
	/// </summary>
	private bool callbackRequest( Network.MessageBase message )
	{
		// The cast relies on this callback being registered only for the propose message.
		Network.MessageProposeTrade result_message = (Network.MessageProposeTrade)message;

		// Returns true on success and for the three listed error codes, and false for any other
		// failure; the network layer receives this value.
		bool is_connect_error = true;
		if (result_message.success == true)
		{
			// Local owned data is replaced with the server's list before the completion dialog;
			// its Ok leads to EXIT through callbackResultDialog.
			GameStateManager.OwnedFootballerDataReSetup(result_message.mUserFootballers);

			// 申請完了ダイアログをOpen
			string message1 = StringUtility.Format( TextDataManager.Change( "MSG_TRADE_D_TRADEAPPLYCOMPLETION" ), m_otherUser.club_name );
			DialogManager.mInstance.CallAppliDialogBase( message1, BaseDialog.ButtonType.Ok, callbackResultDialog, true, null, false, TextAnchor.UpperCenter );
		}
		else
		{
			string message2 = string.Empty;
			switch (result_message.status_code)
			{
			case Network.StatusCode.INCONSISTENT:
				// トレードの申請者と被申請者の足りないトレード数が合致しない
				// トレードに失敗しました。おそらくチケット数が足りません。ホームに戻ります。
				message2 = StringUtility.Format( TextDataManager.Change( "MSG_ERROR_46" ), (int)result_message.status_code );
				// Dismissing this error closes club information and returns to the top scene, not
				// to this screen.
				DialogManager.mInstance.CallAppliDialogError( message2, BaseDialog.ButtonType.Ok, (Dialog dialog, int ret) =>
				{
					ClubInformation.Close();
					SceneChanger.Instance.SceneChange( SceneChanger.SceneName.TOP, true );
				}, result_message.status_code, true, null );
				break;

			case Network.StatusCode.PUBLISHER_NOT_MATCH:
				// トレード申請者または被申請者のパブリッシャーが異なる
				message2 = StringUtility.Format( TextDataManager.Change( "MSG_ERROR_81" ), (int)result_message.status_code );
				// Handled the same way as the previous code: the dialog's callback closes club
				// information and changes to the top scene.
				DialogManager.mInstance.CallAppliDialogError( message2, BaseDialog.ButtonType.Ok, (Dialog dialog, int ret) =>
				{
					ClubInformation.Close();
					SceneChanger.Instance.SceneChange( SceneChanger.SceneName.TOP, true );
				}, result_message.status_code, true, null );
				break;

			case Network.StatusCode.USER_FOOTBALLER_NOT_FOUND:
				// 存在しない選手idを送った、または他のユーザーの選手を送った
				// APIに不正な値を送った際のエラー
				break;

			default:
				// Any other failure returns false without opening a dialog here.
				is_connect_error = false;
				break;
			}
		}

		return is_connect_error;
	}

	/// <summary>
	/// ステート：トレード返信確認ダイアログ表示
	/// </summary>
	private void stateReplyCheckDialogOpen()
	{
		// 確認ダイアログを開く
		string message = TextDataManager.Change( "MSG_TRADE_D_TRADEREPLY" );
		message += TextDataManager.Change( "MSG_TRADE_D_SPILIT_SIGNUP_ALERT" );
		// Same pattern as the request confirmation: NONE is set at once and
		// callbackReplyCheckDialog chooses what comes next.
		DialogManager.mInstance.CallAppliDialogBase( message, BaseDialog.ButtonType.YesNoClose, callbackReplyCheckDialog, true, null, false, TextAnchor.UpperCenter );

		m_state = State.NONE;
	}

	/// <summary>
	/// コールバック：返信確認ダイアログ表示時
	/// </summary>
	private void callbackReplyCheckDialog( Dialog dialog, int result )
	{
		if (result == 1)
		{
			// Replying also needs at least one sent player; with none, the warning dialog is shown
			// instead.
			if (getSendPlayerNum() > 0)
			{
				m_state = State.REPLY_START;
			}
			else
			{
				// 交換選手がいない
				m_state = State.NOT_SELECT_PLAYER_DIALOG_OPEN;
			}
		}
	}

	/// <summary>
	/// ステート：トレード返信開始
	/// </summary>
	private void stateReplyStart()
	{
		// 送る側は、３つpcは送れず、Userのみ送れるため、range(0～2)でidを設定する
		List<OwnedFootballerData> user_footballers = GetSendUserPlayerList();
		// Same three-slot rule as the request: up to three owned player ids, null for empty slots,
		// with the trade id in place of the user id.
		int? send_id1 = (user_footballers.Count > 0) ? (int?)user_footballers[0].id : null;
		int? send_id2 = (user_footballers.Count > 1) ? (int?)user_footballers[1].id : null;
		int? send_id3 = (user_footballers.Count > 2) ? (int?)user_footballers[2].id : null;
		List<UserBoxTradeFootballer> send_box_footballers = GetSendBoxPlayerList();

		// トレード返信を送信
		Network.MessageBase.ResponseCallback call_api_delegate = new Network.MessageBase.ResponseCallback( callbackReply );
		new Network.MessageAcceptTrade( call_api_delegate, m_tradeId, send_id1, send_id2, send_id3, m_sendItemList, send_box_footballers ).Send();

		m_state = State.NONE;
	}

	/// <summary>
	/// コールバック：返信時
	/// </summary>
	private bool callbackReply( Network.MessageBase message )
	{
		Network.MessageAcceptTrade result_message = (Network.MessageAcceptTrade)message;

		bool is_connect_error = true;
		if (result_message.success == true)
		{
			// Collects ids of locally owned players that also appear in the server's list. The
			// inner loop stops at the first match, so each local player is added at most once.
			List<long> reset_other_position_ids = new List<long>();
			foreach( var local_footballer in GameStateManager.mOwnedFootballerData.mValue.Values )
			{
				foreach( var api_footballer in result_message.mUserFootballers.Values )
				{
					if( local_footballer.id == api_footballer.id )
					{
						reset_other_position_ids.Add( local_footballer.id );
						break;
					}
				}
			}
			TeamManager team_manager = TeamManager.mInstance;
			// This runs before OwnedFootballerDataReSetup, so reserves are removed based on the
			// data held before the update.
			if( reset_other_position_ids.Count > 0 )
			{
				// 元控え選手以外にスターティングに控え選手(ポジション未設定)の場合、リザーブ解除する
				team_manager.RemovePlayerReserves( reset_other_position_ids.ToArray(), true );
			}

			// 受け取った選手情報、控え選手情報を更新する
			GameStateManager.OwnedFootballerDataReSetup( result_message.mUserFootballers );
			// Once the data is replaced, the edit team's reserve setup is applied again against
			// the new data.
			team_manager.mEditTeam.SetReserve( false, true );

			// 返信時のメッセージ
			string message1 = StringUtility.Format( TextDataManager.Change( "MSG_TRADE_D_TRADEREPLYCOMPLETION" ), m_otherUser.club_name );
			DialogManager.mInstance.CallAppliDialogBase( message1, BaseDialog.ButtonType.Ok, callbackResultDialog, true, null, false, TextAnchor.UpperCenter );
		}
		else
		{
			// Any failure returns false and opens no dialog.
			is_connect_error = false;
		}

		return is_connect_error;
	}

	/// <summary>
	/// ステート：トレード確定確認ダイアログ表示
	/// </summary>
	private void stateDecideCheckDialogOpen()
	{
		// 確認ダイアログを開く
		string message = TextDataManager.Change( "MSG_TRADE_D_TRADE" );
		message += TextDataManager.Change( "MSG_TRADE_D_SPILIT_DECISION_ALERT" );
		DialogManager.mInstance.CallAppliDialogBase( message, BaseDialog.ButtonType.YesNoClose, callbackDecideCheckDialog, true, null, false, TextAnchor.UpperCenter );

		m_state = State.NONE;
	}

	/// <summary>
	/// コールバック：決定確認ダイアログ表示時
	/// </summary>
	private void callbackDecideCheckDialog( Dialog dialog, int result )
	{
		if (result == 1)
		{
			// Unlike request and reply, no sent-player count is checked here.
			m_state = State.DECIDE_START;
		}
	}

	/// <summary>
	/// ステート：トレード確定開始
	/// </summary>
	private void stateDecideStart()
	{
		// トレード確定(accept)を送信
		Network.MessageBase.ResponseCallback call_api_delegate = new Network.MessageBase.ResponseCallback( callbackDecide );
		// Confirming reuses the accept message with only the trade id; every player and item
		// argument is null.
		new Network.MessageAcceptTrade( call_api_delegate, m_tradeId, null, null, null, null, null ).Send();

		m_state = State.NONE;
	}

	/// <summary>
	/// コールバック：確定時
	/// </summary>
	private bool callbackDecide( Network.MessageBase message )
	{
		Network.MessageAcceptTrade result_message = (Network.MessageAcceptTrade)message;

		bool is_connect_error = true;
		if (result_message.success == true)
		{
			// Same reserve reset and data refresh as callbackReply, followed by the completion
			// dialog.
			List<long> reset_other_position_ids = new List<long>();
			foreach( var local_footballer in GameStateManager.mOwnedFootballerData.mValue.Values )
			{
				foreach( var api_footballer in result_message.mUserFootballers.Values )
				{
					if( local_footballer.id == api_footballer.id )
					{
						reset_other_position_ids.Add( local_footballer.id );
						break;
					}
				}
			}
			TeamManager team_manager = TeamManager.mInstance;
			if( reset_other_position_ids.Count > 0 )
			{
				// 元控え選手以外にスターティングに控え選手(ポジション未設定)の場合、リザーブ解除する
				team_manager.RemovePlayerReserves( reset_other_position_ids.ToArray(), true );
			}

			// 受け取った選手情報、控え選手情報を更新する
			GameStateManager.OwnedFootballerDataReSetup( result_message.mUserFootballers );
			team_manager.mEditTeam.SetReserve( false, true );

			// トレード完了ダイアログをOpen
			string message1 = StringUtility.Format( TextDataManager.Change( "MSG_TRADE_D_TRADECOMPLETION" ), m_otherUser.club_name );
			DialogManager.mInstance.CallAppliDialogBase( message1, BaseDialog.ButtonType.Ok, callbackResultDialog, true, null, false, TextAnchor.UpperCenter );
		}
		else
		{
			is_connect_error = false;
		}

		return is_connect_error;
	}

	/// <summary>
	/// ステート：トレードキャンセル確認ダイアログ表示
	/// </summary>
	private void stateCancelCheckDialogOpen()
	{
		// 確認ダイアログを開く
		string message = StringUtility.Format( TextDataManager.Change( "MSG_TRADE_D_TRADECANCEL" ), m_otherUser.club_name );
		// The message is formatted with the other user's club name, so m_otherUser must be set
		// when this state runs.
		DialogManager.mInstance.CallAppliDialogBase( message, BaseDialog.ButtonType.YesNoClose, callbackCancelCheckDialog, true, null, false, TextAnchor.UpperCenter );

		m_state = State.NONE;
	}

	/// <summary>
	/// コールバック：キャンセル確認ダイアログ表示時
	/// </summary>
	private void callbackCancelCheckDialog( Dialog dialog, int result )
	{
		if (result == 1)
		{
			if( m_mode == Mode.FROM_USER_REQUEST )
			{
				// まだ申請を送っていないからそのまま終了
				m_state = State.EXIT;
			}
			else
			{
				// Every other mode comes from the trade overload of Open, so the cancel message is
				// sent with that trade's id.
				m_state = State.CANCEL_START;
			}
		}
	}

	/// <summary>
	/// ステート：トレードキャンセル開始
	/// </summary>
	private void stateCancelStart()
	{
		// トレードキャンセルを送信
		Network.MessageBase.ResponseCallback call_api_delegate = new Network.MessageBase.ResponseCallback( callbackCancel );
		new Network.MessageCancelTrade( call_api_delegate, m_tradeId ).Send();

		m_state = State.NONE;
	}

	/// <summary>
	/// コールバック：キャンセル時
	/// </summary>
	private bool callbackCancel( Network.MessageBase message )
	{
		Network.MessageCancelTrade result_message = (Network.MessageCancelTrade)message;

		bool is_connect_error = true;
		if (result_message.success == true)
		{
			// Owned data is refreshed from the server result before the cancel report is shown.
			GameStateManager.OwnedFootballerDataReSetup(result_message.mUserFootballers);

			string message1 = StringUtility.Format( TextDataManager.Change( "MSG_TRADE_D_TRADECANCELREPORT2" ), m_otherUser.club_name );
			DialogManager.mInstance.CallAppliDialogBase( message1, BaseDialog.ButtonType.Ok, callbackResultDialog, true, null, false, TextAnchor.UpperCenter );
		}
		else
		{
			is_connect_error = false;
		}

		return is_connect_error;
	}

	/// <summary>
	/// ステート：プレイヤー選択画面表示
	/// </summary>
	private void statePlayerSelectWindowOpen()
	{
		if (m_playerSelectWindow != null)
		{
			// The picker receives this screen. The wait state is entered even without a picker and
			// then returns to NONE on the next frame.
			m_playerSelectWindow.Open( this );
		}
		m_state = State.PLAYER_SELECT_WINDOW_WAIT;
	}

	/// <summary>
	/// ステート：プレイヤー選択画面終了待ち
	/// </summary>
	private void statePlayerSelectWindowWait()
	{
		// Polls each frame until the picker hides itself or is gone, which keeps the other buttons
		// blocked meanwhile.
		if ((m_playerSelectWindow == null) || (m_playerSelectWindow.gameObject.activeSelf == false))
		{
			m_state = State.NONE;
		}
	}

	/// <summary>
	/// ステート：アイテム選択ウインドウ表示
	/// </summary>
	private void stateItemSelectWindowOpen()
	{
		// Goes straight to the wait state; the item dialog itself was already opened by
		// OnClickAddItemButton.
		m_state	= State.ITEM_SELECT_WINDOW_WAIT;
	}

	/// <summary>
	/// ステート：アイテム選択ウインドウ表示待ち
	/// </summary>
	private void stateItemSelectWindowWait()
	{
	}

	/// <summary>
	/// ステート：プレイヤー未選択ダイアログ表示
	/// </summary>
	private void stateNotSelectPlayerDialogOpen()
	{
		string message = StringUtility.Format( TextDataManager.Change( "MSG_TRADE_D_TRADESETTINGNOT" ) );
		// No callback is given, so after this the screen returns to idle and the user can keep
		// editing.
		DialogManager.mInstance.CallAppliDialogBase( message, BaseDialog.ButtonType.Ok, null, true, null, false, TextAnchor.UpperCenter );

		m_state = State.NONE;
	}

	/// <summary>
	/// ステート：終了
	/// </summary>
	private void stateExit()
	{
		// In window mode Close hides this object; otherwise the whole scene changes to TOP.
		if (e_IsWindow == true)
		{// ウインドウ表示
			Close();
		}
		else
		{
			SceneChanger.Instance.SceneChange( SceneChanger.SceneName.TOP, true );
		}

		m_state = State.NONE;
	}

	/// <summary>
	/// コールバック：申請結果ダイアログ表示時
	/// </summary>
	private void callbackResultDialog( Dialog dialog, int result )
	{
		// Only a result of 0 leads to EXIT; the result dialogs that use this callback have just an
		// Ok button.
		if (result == 0)
		{
			m_state = State.EXIT;
		}
	}

	/// <summary>
	/// クリックハンドル：閉じるボタン
	/// </summary>
	public void OnClickCloseButton()
	{
		// Ignored while a dialog, request or picker is pending. Otherwise the screen closes at
		// once with no server call, whatever the mode.
		if (m_state != State.NONE)
		{
			return;
		}

		Sound.PlayCancelSE();
		Close();
	}

	/// <summary>
	/// クリックハンドル：はいボタン
	/// </summary>
	public void OnClickYesButton()
	{
		if (m_state != State.NONE)
		{
			return;
		}

		Sound.PlayDecideSE();

		// The two WAIT modes have no case, so the click plays the sound but changes nothing;
		// updateYesButton also locks the button in those modes.
		switch (m_mode)
		{
		case Mode.FROM_USER_REQUEST:
			m_state = State.REQUEST_CHECK_DIALOG_OPEN;
			break;

		case Mode.FROM_USER_DECIDE:
			m_state = State.DECIDE_CHECK_DIALOG_OPEN;
			break;

		case Mode.TO_USER_REPLY:
			m_state = State.REPLY_CHECK_DIALOG_OPEN;
			break;
		}
	}

	/// <summary>
	/// クリックハンドル：いいえボタン
	/// </summary>
	public void OnClickNoButton()
	{
		if (m_state != State.NONE)
		{
			return;
		}

		Sound.PlayDecideSE();

		// Every mode goes to the cancel confirmation; callbackCancelCheckDialog then chooses
		// between leaving and sending a cancel.
		m_state = State.CANCEL_CHECK_DIALOG_OPEN;
	}

	/// <summary>
	/// クリックハンドル：プレイヤー追加ボタン
	/// </summary>
	public void OnClickAddPlayerButton()
	{
		if (m_state != State.NONE)
		{
			return;
		}

		Sound.PlayDecideSE();

		// The picker is opened on the next Update by statePlayerSelectWindowOpen.
		m_state = State.PLAYER_SELECT_WINDOW_OPEN;
	}

	/// <summary>
	/// クリックハンドル：アイテム追加ボタン
	/// </summary>
	public void OnClickAddItemButton()
	{
		if (m_state != State.NONE)
		{
			return;
		}

		Sound.PlayDecideSE();
		// アイテム一覧ダイアログを開く(PLAYER_SELECT_WINDOW_OPEN時に行うと、コールバックで状態が戻されてしまう)
		DialogManager.mInstance.CallItemTradeListDialog( m_sendItemList.ToArray(), ItemCategoryId.NONE, (Dialog dialog, int result) =>
		{
			TradeWindowDialog item_list_dialog = (TradeWindowDialog)dialog;
			// An item id of 0 means nothing was picked. In every case the callback returns the
			// state to NONE, which ends the item wait state.
			if (item_list_dialog.GetItemId() != 0)
			{
				int trade_type = GameConstantDataManager.Get("TRADE_TYPE_ID_TO_USER").intValue;
				if (isFromUser() == true)		// 申し込みはFrom
				{
					trade_type = GameConstantDataManager.Get("TRADE_TYPE_ID_FROM_USER").intValue;
				}

				// The new record takes its trade type from the mode and its id and count from the
				// dialog, then goes through AddSendItem like items loaded by Open.
				UserTradeItem trade_item = new UserTradeItem();
				trade_item.trade_type = trade_type;
				trade_item.item_id = item_list_dialog.GetItemId();
				trade_item.item_count = item_list_dialog.GetItemNum();
				AddSendItem( trade_item );
			}

			m_state = State.NONE;
		});
		// Set after the dialog call; the state stays in the item states until the callback writes
		// NONE, so other buttons are ignored meanwhile.
		m_state	= State.ITEM_SELECT_WINDOW_OPEN;
	}

	/// <summary>
	/// 自分のクラブ情報を更新
	/// </summary>
	private void updateMyClubInfo()
	{
		UserData user_data = GameStateManager.mUserData.mValue;
		if (user_data != null)
		{
			if (e_ObjMyFlag != null)
			{
				// Missing nationality and emblem ids become 0 through GetValueOrDefault.
				GameCommonManager.SetNationalityImage(e_ObjMyFlag, user_data.nationality_id.GetValueOrDefault(), true);
			}

			if (e_ObjMyEmblem != null)
			{
				GameCommonManager.SetEmblemItemImage( e_ObjMyEmblem, user_data.emblem_item_id.GetValueOrDefault(), true );
			}

			if (e_TextMyClubName != null)
			{
				e_TextMyClubName.text = StringUtility.Format( TextDataManager.Change( "MSG_FRIENDSHIP_T_CLUBNAME" ), user_data.club_name );
			}

			if (e_TextMyChatName != null)
			{
				e_TextMyChatName.text = StringUtility.Format( TextDataManager.Change( "MSG_FRIEND_T_CHATNAME" ), user_data.short_club_name );
			}

			if (e_TextMyClubLv != null)
			{
				e_TextMyClubLv.text = StringUtility.Format( TextDataManager.Change( "MSG_COMMON_T_LEVELNUM" ), user_data.level );
			}
		}
	}

	/// <summary>
	/// 相手のクラブ情報を更新
	/// </summary>
	private void updateOtherClubInfo()
	{
		// Nothing changes when no other user is set, so that side keeps its previous contents.
		if (m_otherUser != null)
		{
			if (e_ObjOtherFlag != null)
			{
				GameCommonManager.SetNationalityImage(e_ObjOtherFlag, m_otherUser.nationality_id, true);
			}

			if (e_ObjOtherEmblem != null)
			{
				GameCommonManager.SetEmblemItemImage( e_ObjOtherEmblem, m_otherUser.emblem_item_id, true );
			}

			if (e_TextOtherClubName != null)
			{
				e_TextOtherClubName.text = StringUtility.Format( TextDataManager.Change( "MSG_FRIENDSHIP_T_CLUBNAME_OTHER" ), m_otherUser.club_name );
			}

			if (e_TextOtherChatName != null)
			{
				e_TextOtherChatName.text = StringUtility.Format( TextDataManager.Change( "MSG_FRIEND_T_CHATNAME" ), m_otherUser.short_club_name );
			}

			if (e_TextOtherClubLv != null)
			{
				e_TextOtherClubLv.text = StringUtility.Format( TextDataManager.Change( "MSG_COMMON_T_LEVELNUM" ), m_otherUser.level );
			}
		}
	}

	/// <summary>
	/// はいボタンの表示設定
	/// </summary>
	private void updateYesButton()
	{
		string text = string.Empty;
		bool lock_button = false;

		// Text and lock depend only on the mode; each wait mode shows the same label as its active
		// counterpart but locks the button.
		switch (m_mode)
		{
		case Mode.FROM_USER_REQUEST:
			text = TextDataManager.Change( "MSG_COMMON_B_REQUEST_TRADE" );
			break;
			
		case Mode.FROM_USER_WAIT:
			text = TextDataManager.Change( "MSG_COMMON_B_REQUEST_TRADE" );
			lock_button = true;
			break;
			
		case Mode.FROM_USER_DECIDE:
			text = TextDataManager.Change( "MSG_COMMON_B_TRADE" );
			break;

		case Mode.TO_USER_REPLY:
			text = TextDataManager.Change( "MSG_TRADE_B_TRADEREPLY" );
			break;
			
		case Mode.TO_USER_WAIT:
			text = TextDataManager.Change( "MSG_TRADE_B_TRADEREPLY" );
			lock_button = true;
			break;
		}

		if (e_TextYesButton != null)
		{
			e_TextYesButton.text = text;
		}

		if (e_LockYesButton != null)
		{
			e_LockYesButton.mLocked = lock_button;
		}
	}

	/// <summary>
	/// プレイヤー追加ボタンの表示設定
	/// </summary>
	private void updateAddPlayerButton()
	{
		bool visible = false;
		bool lock_button = false;

		// The button is hidden outside editable modes. When shown, it locks at the player limit:
		// with a limit of 3 it locks once 3 players are listed and unlocks after one is removed.
		if (isCanSettingCondition() == true)
		{
			visible = true;
			lock_button = (getSendPlayerNum() >= TradeUtil.GetTradeFootballerMax());
		}
		
		if (e_LockAddPlayerButton != null)
		{
			e_LockAddPlayerButton.gameObject.SetActive( visible );
			e_LockAddPlayerButton.mLocked = lock_button;
		}
	}

	/// <summary>
	/// アイテム追加ボタンの表示設定
	/// </summary>
	private void updateAddItemButton()
	{
		bool visible = false;
		bool lock_button = false;
		
		// Visibility follows the same editable-mode rule; the lock flag is written as false, so a
		// shown button is usable.
		if (isCanSettingCondition() == true)
		{
			visible = true;
		}
		
		if (e_LockAddItemButton != null)
		{
			e_LockAddItemButton.gameObject.SetActive( visible );
			e_LockAddItemButton.mLocked = lock_button;
		}
	}

	/// <summary>
	/// 案内テキストの表示設定
	/// </summary>
	private void updateInfoText()
	{
		string text = string.Empty;
		
		switch (m_mode)
		{
		case Mode.FROM_USER_REQUEST:
			text = TextDataManager.Change( "MSG_TRADE_T_TRADESTATUS1" );
			break;

		case Mode.TO_USER_REPLY:
			text = TextDataManager.Change( "MSG_TRADE_T_TRADESTATUS2" );
			break;
			
		case Mode.FROM_USER_WAIT:
		case Mode.TO_USER_WAIT:
			text = TextDataManager.Change( "MSG_TRADE_T_TRADESTATUS3" );
			break;

		case Mode.FROM_USER_DECIDE:
			text = TextDataManager.Change( "MSG_TRADE_T_TRADESTATUS4" );
			break;
		}

		// Window mode writes the info text; full screen mode clears the telop and restarts it with
		// only this message.
		if (e_IsWindow == true)
		{
			if (e_TextInfo != null)
			{
				e_TextInfo.text = text;
			}
		}
		else
		{
			if (e_CampaignTelop != null)
			{
				e_CampaignTelop.AllClear();
				e_CampaignTelop.AddString( text );
				e_CampaignTelop.startTelop( 0 );
			}
		}
	}

	/// <summary>
	/// チケット枚数の表示設定
	/// </summary>
	private void updateTradeTicketNum()
	{
		if (e_TextTicketNum != null)
		{
			// The sent player count is formatted against m_tradeTicketNum; items are not counted.
			e_TextTicketNum.text = StringUtility.Format( TextDataManager.Change( "MSG_TRADE_T_TICKETNUM" ), getSendPlayerNum(), m_tradeTicketNum );
		}
	}

	/// <summary>
	/// 注意喚起テキストの表示設定
	/// </summary>
	private void updateCautionText()
	{
		bool visible = false;

		if (e_TextCaution != null)
		{
			e_TextCaution.gameObject.SetActive( visible );
		}
	}

	/// <summary>
	/// 送るプレイヤーの数を取得
	/// </summary>
	private int getSendPlayerNum()
	{
		return m_sendPlayerList.Count;
	}

	/// <summary>
	/// 赤SP特性IDを取得
	/// </summary>
	private int getRedSpSpecialtyId()
	{
		int result = 0;
		
		string val_name = "SPECIALTIEY_ID_RSP";
		// Returns 0 when the constant is not defined.
		if (GameConstantDataManager.ContainsId( val_name ) == true)
		{
			result = GameConstantDataManager.Get( val_name ).intValue;
		}

		return result;
	}

	/// <summary>
	/// 送る赤SPの選手数を取得
	/// </summary>
	private int getSendRedSpSpecialtyPlayerNum()
	{
		int result = 0;
		
		int red_sp_id = getRedSpSpecialtyId();
		for (int i = 0; i < m_sendPlayerList.Count; ++i)
		{
			OwnedFootballerData footballer = null;
			// Owned entries use their data directly; box entries are converted with no owner.
			// Without commonData the pc footballer table is looked up by footballer_id, and
			// entries that match neither way are not counted.
			if (m_sendPlayerList[i].IsOwnedFootballer() == true)
			{
				footballer = m_sendPlayerList[i].GetOwnedFootballerData();
			}
			else if (m_sendPlayerList[i].IsUserBox() == true)
			{
				footballer = TradeUtil.CreateOwnedFootballerData( m_sendPlayerList[i].GetUserBox(), null );
			}

			if (footballer != null)
			{
				if (footballer.commonData != null)
				{
					if (footballer.commonData.other_pc_footballers_specialty_id == red_sp_id)
					{
						++result;
					}
				}
				else
				{
					CommonFootballerData pc_footballer_data = PcFootballerDataManager.Get( footballer.footballer_id );
					if ((pc_footballer_data != null) && (pc_footballer_data.other_pc_footballers_specialty_id == red_sp_id))
					{
						++result;
					}
					pc_footballer_data = null;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// 送られてくるプレイヤーの数を取得
	/// </summary>
	private int getReceivePlayerNum()
	{
		return m_receivePlayerList.Count;
	}

	/// <summary>
	/// 送られてくる赤SPの選手数を取得
	/// </summary>
	private int getReceiveRedSpSpecialtyPlayerNum()
	{
		int result = 0;
		
		int red_sp_id = getRedSpSpecialtyId();
		for (int i = 0; i < m_receivePlayerList.Count; ++i)
		{
			OwnedFootballerData footballer = null;
			// Same conversion as for sent players, but the specialty is read from commonData only.
			if (m_receivePlayerList[i].IsOwnedFootballer() == true)
			{
				footballer = m_receivePlayerList[i].GetOwnedFootballerData();
			}
			else if (m_receivePlayerList[i].IsUserBox() == true)
			{
				footballer = TradeUtil.CreateOwnedFootballerData( m_receivePlayerList[i].GetUserBox(), null );
			}

			if (footballer != null)
			{
				if (footballer.commonData.other_pc_footballers_specialty_id == red_sp_id)
				{
					++result;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// 自分のトレード条件パネルを追加
	/// </summary>
	private void addMyConditionPanel( TradePlayerInfo trade_player )
	{
		// Each panel is a clone of the template. Passing false to SetParent keeps the clone's
		// local layout values so the grid can place it, and activation is needed because the
		// template was hidden in Awake.
		GameObject panel_object = GameObject.Instantiate( e_ObjMyTradeConditionPanel ) as GameObject;
		panel_object.transform.SetParent( e_ObjMyScrollArea.transform, false );
		panel_object.SetActive( true );
		TradeConditionPanel panel = panel_object.GetComponent<TradeConditionPanel>();
		panel.SetCanvasTrade( this );
		panel.SetTradeCondition( trade_player, null, false );
		// The remove button is shown only in editable modes, the same rule the add buttons follow.
		panel.SetVisibleCancelButton(isCanSettingCondition());
		
		m_myConditionPanelList.Add( panel );
		
		updateMyScrollArea();
	}
	
	/// <summary>
	/// 自分のトレード条件パネルを追加
	/// </summary>
	private void addMyConditionPanel( UserTradeItem trade_item )
	{
		GameObject panel_object = GameObject.Instantiate( e_ObjMyTradeConditionPanel ) as GameObject;
		panel_object.transform.SetParent( e_ObjMyScrollArea.transform, false );
		panel_object.SetActive( true );
		TradeConditionPanel panel = panel_object.GetComponent<TradeConditionPanel>();
		panel.SetCanvasTrade( this );
		// Item panels are created the same way as player panels, only with the item overload of
		// SetTradeCondition.
		panel.SetTradeCondition( trade_item );
		panel.SetVisibleCancelButton(isCanSettingCondition());
		
		m_myConditionPanelList.Add( panel );
		
		updateMyScrollArea();
	}

	/// <summary>
	/// 自分のトレード条件パネルを削除
	/// </summary>
	private void removeMyConditionPanel( TradeConditionPanel panel )
	{
		if (panel != null)
		{
			// The entry leaves the list at once, while Destroy takes effect later in the frame, so
			// the height below is computed from the new count.
			m_myConditionPanelList.Remove( panel );
			
			Destroy( panel.gameObject );
			
			updateMyScrollArea();
		}
	}

	/// <summary>
	/// 自分の条件パネル一覧を破棄
	/// </summary>
	private void clearMyConditionPanelList()
	{
		{
			// Children are destroyed by name, not through m_myConditionPanelList. Only objects
			// named exactly TradeWindow(Clone) are removed; other children stay, and since Destroy
			// is deferred, destroying while iterating the transform is allowed.
			foreach (Transform child in e_ObjMyScrollArea.transform)
			{
				if (child.name == "TradeWindow(Clone)")
				{
					Destroy( child.gameObject );
				}
			}
		}
		
		m_myConditionPanelList.Clear();

		updateMyScrollArea();
	}

	/// <summary>
	/// 自分のスクロールエリアを更新
	/// </summary>
	private void updateMyScrollArea()
	{
		bool enable_scroll = true;
		// Height is count times cell plus spacing, minus one spacing, plus padding. With 3 panels,
		// cell 100, spacing 10 and padding 5 and 5: 3 × 110 − 10 + 10 = 330.
		float scroll_area_height = m_myConditionPanelList.Count * ( e_LayoutMyScrollArea.cellSize.y + e_LayoutMyScrollArea.spacing.y ) - e_LayoutMyScrollArea.spacing.y;
		scroll_area_height += e_LayoutMyScrollArea.padding.top + e_LayoutMyScrollArea.padding.bottom;
		// When the content fits the mask, for example 330 against a mask of 400, the area is
		// stretched to 400 and the bar is hidden. With no panels the height is padding minus
		// spacing, which also falls back to the mask height.
		if (scroll_area_height <= e_RectTransMyScrollMask.sizeDelta.y)
		{
			enable_scroll = false;
			scroll_area_height = e_RectTransMyScrollMask.sizeDelta.y;
		}
		
		// スクロールエリアのサイズを変更
		e_RectTransMyScrollArea.sizeDelta = new Vector2( e_RectTransMyScrollArea.sizeDelta.x, scroll_area_height );
		
		// スクロール設定
		setEnableMyScroll( enable_scroll );
		// Every add, remove or clear scrolls the list back to the top.
		e_ScrollRectMyArea.verticalNormalizedPosition = 1.0f;		// 一番上にスクロール
	}

	/// <summary>
	/// 自分のスクロールを設定
	/// </summary>
	private void setEnableMyScroll( bool enable )
	{
		// Only the scroll bar's visibility changes; the ScrollRect itself is not switched.
		e_ObjMyScrollBar.SetActive( enable );
	}

	/// <summary>
	/// 相手のトレード条件パネルを追加
	/// </summary>
	private void addOtherConditionPanel( TradePlayerInfo trade_player )
	{
		// Unlike own panels, panels on this side never have their remove button visibility set.
		GameObject panel_object = GameObject.Instantiate( e_ObjOtherTradeConditionPanel ) as GameObject;
		panel_object.transform.SetParent( e_ObjOtherScrollArea.transform, false );
		panel_object.SetActive( true );
		TradeConditionPanel panel = panel_object.GetComponent<TradeConditionPanel>();
		panel.SetCanvasTrade( this );
		panel.SetTradeCondition( trade_player, null, false );
		
		m_otherConditionPanelList.Add( panel );
		
		updateOtherScrollArea();
	}
	
	/// <summary>
	/// 相手のトレード条件パネルを追加
	/// </summary>
	private void addOtherConditionPanel( UserTradeItem trade_item )
	{
		GameObject panel_object = GameObject.Instantiate( e_ObjOtherTradeConditionPanel ) as GameObject;
		panel_object.transform.SetParent( e_ObjOtherScrollArea.transform, false );
		panel_object.SetActive( true );
		TradeConditionPanel panel = panel_object.GetComponent<TradeConditionPanel>();
		panel.SetCanvasTrade( this );
		panel.SetTradeCondition( trade_item );
		
		m_otherConditionPanelList.Add( panel );
		
		updateOtherScrollArea();
	}

	/// <summary>
	/// 相手の条件パネル一覧を破棄
	/// </summary>
	private void clearOtherConditionPanelList()
	{
		{
			// Same name rule as the own side: only children named TradeWindow(Clone) are
			// destroyed.
			foreach (Transform child in e_ObjOtherScrollArea.transform)
			{
				if (child.name == "TradeWindow(Clone)")
				{
					Destroy( child.gameObject );
				}
			}
		}
		
		m_otherConditionPanelList.Clear();

		updateOtherScrollArea();
	}

	/// <summary>
	/// 相手のスクロールエリアを更新
	/// </summary>
	private void updateOtherScrollArea()
	{
		bool enable_scroll = true;
		// Same height rule and worked example as updateMyScrollArea, applied to the other side's
		// layout and mask.
		float scroll_area_height = m_otherConditionPanelList.Count * ( e_LayoutOtherScrollArea.cellSize.y + e_LayoutOtherScrollArea.spacing.y ) - e_LayoutOtherScrollArea.spacing.y;
		scroll_area_height += e_LayoutOtherScrollArea.padding.top + e_LayoutOtherScrollArea.padding.bottom;
		if (scroll_area_height <= e_RectTransOtherScrollMask.sizeDelta.y)
		{
			enable_scroll = false;
			scroll_area_height = e_RectTransOtherScrollMask.sizeDelta.y;
		}
		
		// スクロールエリアのサイズを変更
		e_RectTransOtherScrollArea.sizeDelta = new Vector2( e_RectTransOtherScrollArea.sizeDelta.x, scroll_area_height );
		
		// スクロール設定
		setEnableOtherScroll( enable_scroll );
		e_ScrollRectOtherArea.verticalNormalizedPosition = 1.0f;		// 一番上にスクロール
	}
	
	/// <summary>
	/// 相手のスクロールを設定
	/// </summary>
	private void setEnableOtherScroll( bool enable )
	{
		// Only the other side's scroll bar visibility changes.
		e_ObjOtherScrollBar.SetActive( enable );
	}

	/// <summary>
	/// こっちから申請かチェック
	/// </summary>
	private bool isFromUser()
	{
		bool result = false;
		// True for the three FROM_USER modes; this picks the FROM or TO trade type for box players
		// and items.
		switch (m_mode)
		{
		case Mode.FROM_USER_REQUEST:
		case Mode.FROM_USER_WAIT:
		case Mode.FROM_USER_DECIDE:
			result = true;
			break;
		}

		return result;
	}

	/// <summary>
	/// 条件を設定可能かチェック
	/// </summary>
	private bool isCanSettingCondition()
	{
		// Editing is allowed only while a proposal or reply is being prepared; in both wait modes
		// and while confirming, the add buttons and remove buttons are hidden.
		return ((m_mode == Mode.FROM_USER_REQUEST) || (m_mode == Mode.TO_USER_REPLY));
	}

	/// <summary>
	/// 選択ウインドウを設定
	/// </summary>
	private void buildSelectWindow()
	{
		// The picker is instantiated only once and closed straight away, so it stays hidden until
		// statePlayerSelectWindowOpen opens it.
		if (m_playerSelectWindow == null && e_PrefabPlayerSelect != null)
		{
			GameObject select_window = GameObject.Instantiate( e_PrefabPlayerSelect ) as GameObject;
			m_playerSelectWindow = select_window.GetComponent< CanvasTradePlayerSelect >();
			if (m_playerSelectWindow != null)
			{
				m_playerSelectWindow.Close();
			}
		}
	}

	/// <summary>
	/// 選択ウインドウを破棄
	/// </summary>
	private void destroySelectWindow()
	{
		if (m_playerSelectWindow != null)
		{
			// The reference is cleared, so the next buildSelectWindow creates a new picker.
			Destroy( m_playerSelectWindow.gameObject );
			m_playerSelectWindow = null;
		}
	}
}
