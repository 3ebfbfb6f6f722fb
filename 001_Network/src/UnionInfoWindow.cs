/*
 * Shows one union's details in a dialog and, depending on the mode passed to SetData, lets the
 * player accept a scout, send a join offer with a message, withdraw an offer, jump to the member
 * list or trophy room, or open the activity log. Each click handler that talks to the server
 * starts a UnionMessenger request and records its kind in m_apiType. Update polls the messenger
 * every frame; once it is no longer connected, it branches on that kind and the status code, shows
 * a result dialog, and may finish with a ResultType. While m_apiType is not None, every click
 * handler returns early, so only one request runs at a time. SetData must run before any click,
 * because the handlers read m_guild.
 */
using UnityEngine;
using UnityEngine.UI;
using UnionClient;
using Network;

/// \brief	連盟閲覧用のダイアログ
public class UnionInfoWindow : Dialog
{
	/// \brief	ダイアログに表示するモード
	public enum Type
	{
		/// <summary>
		/// The values double as indices into TITLE_TEXT_TABLE, INFO_TEXT_TABLE and
		/// COMMENT_TEXT_TABLE in setTextCommon, so the order Accept, OfferRequest, OfferCancel,
		/// Other must match the table entries.
		/// </summary>
		Accept = 0,			//!< 承諾
		OfferRequest,		//!< オファー送信
		OfferCancel,		//!< オファー取り下げ
		Other,				//!< その他
		NUM
	}

	/// \brief	ダイアログ終了時の遷移先シナリオ
	public enum ResultType
	{
		/// <summary>
		/// Passed to Finish as an int when the dialog closes, telling the caller which screen
		/// follows.
		/// </summary>
		Normal = 0,			//!< 通常の終了
		Trophy,				//!< 連盟詳細ページからトロフィールームへ
		Member,				//!< 連盟詳細ページから所属メンバーへ
		Propose,			//!< オファー申請完了時
		WithdrawPropose,	//!< オファー取り下げ
		GuildNotFound,		//!< 連盟が見つからなかった
		NUM
	}

	/// \brief	連盟の所属メンバーで行うAPIの種類
	public enum ApiType
	{
		/// <summary>
		/// The kind of request in flight; Update uses it to interpret the status code, and None
		/// means nothing is pending, which unlocks the buttons.
		/// </summary>
		None = 0,
		Notice,
		AcceptScout,
		Propose,
		WithdrawPropose,
		NUM
	}

	/// <summary>
	/// Text keys passed to TextDataManager.Change, one per mode in Type order.
	/// </summary>
	private readonly string[] TITLE_TEXT_TABLE =
	{
		"MSG_GUILD_T_AGREEMENTTITLE",
		"MSG_GUILD_T_APPLYING2",
		"MSG_GUILD_T_APPLYINGCANCEL_TITLE",
		"MSG_GUILD_T_GUILDCHECK_TITLE",
	};

	/// <summary>
	/// Subtitle keys, indexed by Type the same way as TITLE_TEXT_TABLE.
	/// </summary>
	private readonly string[] INFO_TEXT_TABLE =
	{
		"MSG_GUILD_T_OFFERAGREEMENTGUID",
		"MSG_GUILD_T_GUILDAPPLYGUID2",
		"MSG_GUILD_T_GUILDAPPLYCANCELGUID",
		"MSG_GUILD_T_GUILDCHECKGUIDE",
	};

	/// <summary>
	/// Message-area title keys by Type; OfferRequest and OfferCancel share one key, and in Other
	/// mode SetData hides the message area.
	/// </summary>
	private readonly string[] COMMENT_TEXT_TABLE =
	{
		"MSG_GUILD_T_COMMENT07",
		"MSG_GUILD_T_OFFERMESSAGE2",
		"MSG_GUILD_T_OFFERMESSAGE2",
		""
	};

	/// <summary>
	/// Used as the byte limit from GetTotalByte in InputLimitText, not as a character
	/// count.
	/// </summary>
	private static readonly int INPUT_STR_LIMIT = 80;		// 入力文字数には制限をかける

	public Button	eBtnClose		= null;		//!< \brief 閉じるボタン		  
	public Button	eBtnUnionMember	= null;		//!< \brief 所属メンバー確認			
	public Button	eBtnTrophy		= null;		//!< \brief トロフィールーム確認
	/// <summary>
	/// SetData shows exactly one of eBtnOffer, eBtnOfferRequest and eBtnOfferCancel in the Accept,
	/// OfferRequest and OfferCancel modes, and none of them in Other mode.
	/// </summary>
	public Button	eBtnOffer		= null;		//!< \brief 所属したい！		  
	public Button	eBtnOfferRequest= null;		//!< \brief メッセージ送信		  
	public Button	eBtnOfferCancel	= null;		//!< \brief 申請を取り下げる	  
	public Button	eBtnLog			= null;		//!< \brief 決起ログ		  

	/// <summary>
	/// Filled by SetData from m_guild, or hidden or blanked when there is no guild data.
	/// </summary>
	public RawImage eEmblem			= null;		//!< \brief 連盟エンブレム		  
	public RawImage eNationality	= null;		//!< \brief 国籍フラグ			  
	public Text		eUnionNameText	= null;		//!< \brief 連盟名				  
	public Text		ePlayAreaText	= null;		//!< \brief 国籍					  
	public Text		eLanguageText	= null;		//!< \brief 連盟言語				  
	public Text		eStanceText		= null;		//!< \brief 連盟スタンス			  
	public Text		eInfoCommentText= null;		//!< \brief 連盟コメント			  
	public Text		eNowNumText		= null;		//!< \brief 現在連盟人数			  
	public Text		eAllNumText		= null;		//!< \brief 最大連盟人数			  
	/// <summary>
	/// SetData toggles these per mode: the read-only message base for Accept and OfferCancel, the
	/// editable field for OfferRequest, and neither for Other.
	/// </summary>
	public GameObject eMessage		= null;		//!< \brief メッセージ			  
	public Image	eMessageBase	= null;		//!< \brief メッセージ			  
	public Text		eOfferMessageText=null;		//!< \brief メッセージ(文言)	  
	/// <summary>
	/// Its text is trimmed by InputValueChange and InputEndEdit, sent by ClickOfferRequest, and
	/// compared with the default text by ClickClose.
	/// </summary>
	public InputField eInputMessage	= null;		//!< \brief メッセージ			  
	public Text		eInputMessageBefore=null;	//!< \brief メッセージ入力前表示領域
	public Text		eInputMessageAfter = null;	//!< \brief メッセージ入力後表示領域

	/// <summary>
	/// Label texts that setTextCommon fills with localized strings on every SetData call.
	/// </summary>
	public Text		eMessageTitleText= null;	//!< \brief メッセージタイトル	  
	public Text		eTitleText		= null;		//!< \brief タイトルテキスト	  
	public Text		eSubTitleText	= null;		//!< \brief サブタイトルテキスト
	public Text		eUnionTitleText = null;		//!< \brief 連盟情報サブタイトル	  
	public Text		eOfferTitleText = null;		//!< \brief オファータイトル	  
	public Text		ePlayAreaTitleText=null;	//!< \brief 国籍サブタイトル	  
	public Text		eLanguageTitleText=null;	//!< \brief 連盟言語サブタイトル  
	public Text		eStanceTitleText= null;		//!< \brief 連盟スタンスサブタイトル
	public Text		eInfoCommentTitleText=null;	//!< \brief 連盟コメントサブタイトル
	public Text		eBtnTextMember	= null;		//!< \brief 所属メンバーボタンタイトル
	public Text		eBtnTextOffer	= null;		//!< \brief 敵です、入れてください！ボタンタイトル
	public Text		eBtnTextOfferRequest=null;	//!< \brief オファー申請ボタンタイトル
	public Text		eBtnTextOfferCancel	=null;	//!< \brief オファー取り下げボタンタイトル
	public Text		eBtnTextLog		= null;		//!< \brief 活動ログボタンタイトル

	/// <summary>
	/// Set by SetData; it picks the table entries, the visible buttons, and whether ClickClose asks
	/// before discarding input.
	/// </summary>
	private Type	m_type			= Type.Accept;	//!< \brief 表示モード			  
	/// <summary>
	/// Set just before each UnionMessenger request and reset to None by Update when the reply is
	/// handled; it also serves as the busy lock for the click handlers and logPageChange.
	/// </summary>
	private ApiType m_apiType		= ApiType.None;//!< \brief 表示中の連盟で発行しているAPIの種類
	/// <summary>
	/// Comes from status.guild when a status is given, otherwise from the guild argument; the click
	/// handlers read guild_id and guild_name from it without a null check.
	/// </summary>
	private Guild	m_guild			= null;		//!< \brief 連盟情報			  
	private GuildStatus m_status	= null;		//!< \brief 連盟ステータス情報		

	/// <summary>
	/// The byte limit used by InputLimitText; zero or less turns trimming off. SetData sets it to
	/// INPUT_STR_LIMIT.
	/// </summary>
	private int     m_inputStringLen =0;		//!< \brief 入力文字数上限
	/// <summary>
	/// Set by InputValueChange and cleared by SetData after the default text is loaded; ClickClose
	/// treats it as proof of editing even when the text matches the default again.
	/// </summary>
	private bool	m_edit			= false;	//!< \brief 編集を行ったかどうか。お知らせ入力欄ですのでスカウト以外では使わない

	// 連盟毎に独立している情報。遷移後に戻ってきても再表示が必要な情報は内部データとして持っておく
	private GameObject m_unionLogWindow = null;	//!< \brief 決起ログウィンドウ(残っていたら前回データで描画する)
	/// <summary>
	/// The page offset of the last log request, passed to Renew so an open log window shows that
	/// page; ClickLog resets it to 0 and logPageChange sets it.
	/// </summary>
	private int m_offset			= 0;		//!< \brief 表示しているページ

	void OnApplicationQuit()
	{
		Destroy( this );
	}

	/// <summary>
	/// A reply is handled only when a messenger exists and IsConnect is false. m_apiType is reset
	/// first, so each reply is handled once and the buttons unlock; any status code not listed for
	/// a kind shows nothing here.
	/// </summary>
	void Update()
	{
		UnionMessenger connector = UnionMessenger.Instance;
		if( connector != null && !connector.IsConnect() )
		{
			switch( m_apiType )
			{
				case ApiType.AcceptScout:		//!< \brief	スカウト承諾
				{
					m_apiType = ApiType.None;
					// On success the dialog shows the union name; pressing OK moves the union
					// scene to its top, if that scene is loaded, and closes with Normal.
					if( connector.mStatusCode == StatusCode.SUCCESS)
					{
						// 欲しいです受領のメッセージ出して連盟トップへ戻る
						string str = TextFormatter.Format( TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT4"), m_guild.guild_name );
						DialogManager.mInstance.CallAppliDialogBase(str, BaseDialog.ButtonType.Ok,
						(Dialog dialog, int _result) =>
						{
							GameObject scene = SceneChanger.Instance.GetScene( SceneChanger.SceneName.UNION );
							if( scene != null )
							{
								scene.GetComponent<UnionScene>().GoToUnionTop();
							}
							this.Finish( (int)ResultType.Normal );
							this.SetClose( true );
						});
					}
					else if( connector.mStatusCode == StatusCode.GUILD_NOT_FOUND )
					{
						// 連盟削除
						DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change("MSG_GUILD_D_NOTEXISTUNION"), BaseDialog.ButtonType.Ok,
						(Dialog dialog, int _result) =>
						{
							this.Finish( (int)ResultType.GuildNotFound );
							this.SetClose( true );
						});
					}
					else if( connector.mStatusCode == StatusCode.GUILD_INCONSISTENT )
					{
						// On an inconsistent state, pressing OK closes the club information,
						// deletes the CUP scene, changes to the TOP scene and then closes this
						// dialog.
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT8"), BaseDialog.ButtonType.Ok, (Dialog dialog, int _result) =>
						{
							ClubInformation.Close();
							SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.CUP);
							SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TOP, true);
							this.Finish((int)ResultType.Normal);
							this.SetClose(true);
						});
					}
					break;
				}
				case ApiType.Propose:			//!< \brief 連盟に入るオファー申請
				{
					// Unlike AcceptScout, a GUILD_NOT_FOUND reply here only shows a notice with no
					// callback, so this dialog stays open.
					m_apiType = ApiType.None;
					if( connector.mStatusCode == StatusCode.SUCCESS)
					{
						// 加入申請メッセージ出して閉じる
						string str = TextFormatter.Format( TextDataManager.Change("MSG_GUILD_D_GUILDSEARCH4"), m_guild.guild_name );
						DialogManager.mInstance.CallAppliDialogBase(str, BaseDialog.ButtonType.Ok,
						(Dialog dialog, int _result) =>
						{
							// Finishes with Propose, so the caller knows the offer was sent.
							this.Finish( (int)ResultType.Propose );
							this.SetClose( true );
						});
					}
					else if( connector.mStatusCode == StatusCode.GUILD_NOT_FOUND )
					{
						// 連盟削除
						DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change("MSG_GUILD_D_NOTEXISTUNION"), BaseDialog.ButtonType.Ok, null );
					}
					else if( connector.mStatusCode == StatusCode.GUILD_ALREADY_BELONGS )
					{
						// The player already belongs to a union, so pressing OK returns to the
						// union top and closes this dialog.
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_ERROR_31"), BaseDialog.ButtonType.Ok, (Dialog dialog, int _result) =>
						{
							GameObject scene = SceneChanger.Instance.GetScene( SceneChanger.SceneName.UNION );
							if( scene != null )
							{
								scene.GetComponent<UnionScene>().GoToUnionTop();
							}
							this.Finish((int)ResultType.Normal);
							this.SetClose(true);
						});
					}
					break;
				}
				case ApiType.WithdrawPropose:	//!< \brief	連盟に入るオファー申請取り下げ
				{
					// Works the same way as the Propose case: success finishes with
					// WithdrawPropose, and GUILD_NOT_FOUND only shows a notice and leaves the
					// dialog open.
					m_apiType = ApiType.None;
					if( connector.mStatusCode == StatusCode.SUCCESS)
					{
						// 申請取りさげメッセージ出して閉じる
						string str = TextFormatter.Format( TextDataManager.Change("MSG_GUILD_D_GUILDSEARCH3"), m_guild.guild_name );
						DialogManager.mInstance.CallAppliDialogBase(str, BaseDialog.ButtonType.Ok,
						(Dialog dialog, int _result) =>
						{
							this.Finish( (int)ResultType.WithdrawPropose );
							this.SetClose( true );
						});
					}
					else if( connector.mStatusCode == StatusCode.GUILD_INCONSISTENT )
					{
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT7"), BaseDialog.ButtonType.Ok, (Dialog dialog, int _result) =>
						{
							ClubInformation.Close();
							SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.CUP);
							SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TOP, true);
							this.Finish((int)ResultType.Normal);
							this.SetClose(true);
						});
					}
					else if( connector.mStatusCode == StatusCode.GUILD_NOT_FOUND )
					{
						// 連盟削除
						DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change("MSG_GUILD_D_NOTEXISTUNION"), BaseDialog.ButtonType.Ok, null );
					}
					break;
				}
				case ApiType.Notice:			//!< \brief	決起ログ通知
				{
					m_apiType = ApiType.None;
					if( connector.mStatusCode == StatusCode.SUCCESS)
					{
						// When a log window already exists, as after a page change, Renew
						// refreshes it with the new data and m_offset. Otherwise a new log window
						// opens, its GameObject is kept, and logPageChange is passed for paging.
						if( DialogManager.GetInstance().IsExistUnionLogWindow )
						{
							UnionLogWindow logWindow = m_unionLogWindow.GetComponent<UnionLogWindow>();
							if( logWindow != null )
							{
								logWindow.Renew( connector.mGuildNoticeOther, connector.mNoticeTotalCountOther, m_offset );
							}
						}
						else
						{
							m_unionLogWindow = DialogManager.GetInstance().CallUnionLogDialog( TextDataManager.Change("MSG_GUILD_B_ACTLOG"), connector.mGuildNoticeOther, connector.mNoticeTotalCountOther,
							(Dialog d, int r) =>
							{ }, logPageChange );
						}
					}
					else if( connector.mStatusCode == StatusCode.GUILD_NOT_BELONG )
					{
						// 除名されたか退会した状態
						DialogManager.mInstance.CallAppliDialogBase(TextFormatter.Format(TextDataManager.Change("MSG_ERROR_33"), m_guild.guild_name), BaseDialog.ButtonType.Ok,
						(Dialog dialog, int _result) =>
						{
							// The player is no longer in the union, so this goes to the union
							// scene's free top instead of the union top.
							GameObject scene = SceneChanger.Instance.GetScene( SceneChanger.SceneName.UNION );
							if( scene != null )
							{
								scene.GetComponent<UnionScene>().GoToFreeTop();
							}
							this.Finish((int)ResultType.Normal);
							this.SetClose(true);
						});
					}
					break;
				}
			}
		}
		// The back button goes through ClickClose, which ignores it while a request is pending.
		BackButtonManager.Instance.BackButtonProc( this.gameObject, ClickClose );

		// Drops the stored reference once DialogManager reports no log window, so it never points
		// at a closed window.
		if( !DialogManager.GetInstance().IsExistUnionLogWindow )
		{
			m_unionLogWindow = null;
		}
	}


	//--------------------------------------------------------------------------------------------

	/// \brief	初期化
	public void SetData(Type type, Guild guild, GuildStatus status)
	{
		m_type = type;
		m_edit = false;

		if( status != null )
		{
			m_guild = status.guild;
			m_status = status;
		}
		else
		{
			m_guild = guild;
			m_status = null;
		}

		// Titles are set before the guild check, so they appear even without guild data.
		setTextCommon( m_type );

		if( m_guild != null )
		{
			// アイコン
			GuildItemsData item = GuildItemsDataManager.Get( m_guild.guild_emblem_guild_item_id );
			// The emblem is hidden when the emblem item id has no item data.
			if( item != null ){
				eEmblem.gameObject.SetActive( true );
				eEmblem.texture = item.LoadImage();
			}else{
				eEmblem.gameObject.SetActive( false );
			}

			// The flag is shown only if SetNationalityImage returns true.
			bool bFlag = GameCommonManager.SetNationalityImage( eNationality.gameObject, m_guild.nationality_id, true );
			eNationality.gameObject.SetActive( bFlag );
			eUnionNameText.text = m_guild.guild_name;

			NationalityData nd = NationalityDataManager.Get( m_guild.nationality_id );
			ePlayAreaText.text = nd != null ? nd.name : "";
			eLanguageText.text = UnionUtility.GetUnionLanguageName( m_guild.language_id );

			GuildStanceData stanceData = GuildStanceDataManager.Get( m_guild.guild_stance_id );
			eStanceText.text = stanceData != null ? stanceData.text : "";
			eInfoCommentText.text = m_guild.guild_comment;

			if( m_status != null ){
				eOfferMessageText.text = m_status.comment;
			}else{
				eOfferMessageText.text = "";
			}

			// メッセージ
			SetInputFieldParam( getDefaultInputText(), INPUT_STR_LIMIT );
			m_edit = false;

			eNowNumText.text = m_guild.guild_member_count.ToString() ;
			// The maximum comes from the game constant MAX_GUILD_USER, not from the guild data.
			eAllNumText.text = GameConstantDataManager.Get("MAX_GUILD_USER").intValue.ToString();
			
		}else{

			// エラー処理
			eEmblem.gameObject.SetActive( false );
			// Without guild data the images are hidden and most texts are blanked; eUnionNameText
			// keeps whatever it showed before.
			eNationality.gameObject.SetActive( false );
			ePlayAreaText.text = null;
			eLanguageText.text = null;
			eStanceText.text = null;
			eInfoCommentText.text = null;
			eOfferMessageText.text = null;
			eNowNumText.text = null;
			eAllNumText.text = null;
		}

		switch( m_type )
		{
		case Type.Accept:
			eMessage.gameObject.SetActive(true);
			eMessageBase.gameObject.SetActive(true);
			eInputMessage.gameObject.SetActive(false);
			eBtnOffer.gameObject.SetActive(true);
			eBtnOfferRequest.gameObject.SetActive(false);
			eBtnOfferCancel.gameObject.SetActive(false);
			break;
		case Type.OfferRequest:
			eMessage.gameObject.SetActive(true);
			eMessageBase.gameObject.SetActive(false);
			eInputMessage.gameObject.SetActive(true);
			eBtnOffer.gameObject.SetActive(false);
			eBtnOfferRequest.gameObject.SetActive(true);
			eBtnOfferCancel.gameObject.SetActive(false);
			break;
		case Type.OfferCancel:
			eMessage.gameObject.SetActive(true);
			eMessageBase.gameObject.SetActive(true);
			eInputMessage.gameObject.SetActive(false);
			eBtnOffer.gameObject.SetActive(false);
			eBtnOfferRequest.gameObject.SetActive(false);
			eBtnOfferCancel.gameObject.SetActive(true);
			break;
		case Type.Other:
			eMessage.gameObject.SetActive(false);
			eMessageBase.gameObject.SetActive(false);
			eInputMessage.gameObject.SetActive(false);
			eBtnOffer.gameObject.SetActive(false);
			eBtnOfferRequest.gameObject.SetActive(false);
			eBtnOfferCancel.gameObject.SetActive(false);
			break;
		}
	}

	/// \brief	表示する文字列
	private void setTextCommon(Type type)
	{
		// The index must be Accept through Other; Type.NUM equals the table length, 4, and would
		// throw IndexOutOfRangeException.
		eTitleText.text         = TextDataManager.Change(TITLE_TEXT_TABLE[(int)type]);
		eSubTitleText.text      = TextDataManager.Change(INFO_TEXT_TABLE[(int)type]);
		
		eUnionTitleText.text    = TextDataManager.Change("MSG_COMMON_T_UNION");
		eOfferTitleText.text    = TextDataManager.Change("MSG_GUILD_T_AGREEMENT_SUBTITLE");
		ePlayAreaTitleText.text = TextDataManager.Change("MSG_COMMON_T_COUNTRYOFCITIZENSHIP");
		eLanguageTitleText.text = TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGESPACETITLE1");
		eStanceTitleText.text   = TextDataManager.Change("MSG_COMMON_T_GUILDSTANCESPACETITLE1");
		eInfoCommentTitleText.text = TextDataManager.Change("MSG_GUILD_T_COMMENT02");
		eMessageTitleText.text  = TextDataManager.Change(COMMENT_TEXT_TABLE[(int)type]);
		
		eBtnTextMember.text     = TextDataManager.Change("MSG_GUILD_B_GUILDMEMBERS01");
		eBtnTextOffer.text      = TextDataManager.Change("MSG_GUILD_B_AGREEMENT");	// オファー
		eBtnTextOfferRequest.text = TextDataManager.Change("MSG_GUILD_T_APPLYINGTITLE1");	// オファー
		eBtnTextOfferCancel.text = TextDataManager.Change("MSG_GUILD_T_APPLYINGCANCEL_TITLE");	// オファー更新
		eBtnTextLog.text        = TextDataManager.Change("MSG_GUILD_B_ACTLOG");		// 決起ログ
	}

	/// \brief	戻るボタンクリック
	public void ClickClose()
	{
		// In OfferRequest mode, a text that differs from the default, or any edit, brings up a
		// YesNoClose confirmation, and only YES closes. For example, typing and then deleting back
		// to the default text still asks, because m_edit stays true.
		if( m_apiType != ApiType.None ){	// 通信中には閉じさせない
			return;
		}
		Sound.PlayCancelSE();

		if( m_type == Type.OfferRequest )
		{	// スカウト
			string inputText = eInputMessage.text;
			if( !string.Equals(inputText, getDefaultInputText()) || m_edit )
			{	// 編集した
				DialogManager.mInstance.CallAppliDialogBase(TextFormatter.Format( TextDataManager.Change("MSG_COMMON_D_WINDOWCLOSE") ), BaseDialog.ButtonType.YesNoClose,
				delegate( Dialog dialog, int result ){
					if( result == (int)Dialog.SELECT_BUTTON.YES ) {
						this.Finish( (int)ResultType.Normal );
						this.SetClose( true );
					}
				});
			}else{
				this.Finish( (int)ResultType.Normal );
				this.SetClose( true );
			}
		}
		else
		{	// どれ見てるか分かりません
			this.Finish( (int)ResultType.Normal );
			this.SetClose( true );
		}
	}

	//---------------------------------------------------------------------------------------

	/// \brief	所属メンバーを見る
	public void ClickMember()
	{
		if( m_apiType != ApiType.None ){	// 通信中には押せない
			return;
		}
		Sound.PlayDecideSE();

		// If the union scene is not loaded, only the sound plays and the dialog stays open.
		GameObject scene = SceneChanger.Instance.GetScene( SceneChanger.SceneName.UNION );
		if( scene != null )
		{
			// スカウト、オファー内報時には、保有データから回答する場合があるので先に送っておく
			UnionClient.UnionMessenger.Instance.SetScoutGuildData( m_guild );
			scene.GetComponent<UnionScene>().GoToUnionMember( m_guild.guild_id );
			this.Finish( (int)ResultType.Member );
			this.SetClose( true );
		}
	}

	/// \brief	トロフィールームを見る
	public void ClickTrophy()
	{
		if( m_apiType != ApiType.None ){	// 通信中には押せない
			return;
		}
		Sound.PlayDecideSE();

		// Like ClickMember, this does nothing beyond the sound when the union scene is not loaded.
		GameObject scene = SceneChanger.Instance.GetScene( SceneChanger.SceneName.UNION );
		if( scene != null )
		{
			scene.GetComponent<UnionScene>().GoToUnionTrophyRoom( m_guild.guild_id );
			this.Finish( (int)ResultType.Trophy );
			this.SetClose( true );
		}
	}

	/// \brief	欲しいです 画面表示→了承するとAPIコール
	public void ClickAccept()
	{
		if( m_apiType != ApiType.None ){	// 通信中には押せない
			return;
		}
		Sound.PlayDecideSE();

		string str = TextFormatter.Format( TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT3"), m_guild.guild_name );
		// The request starts only on YES; m_apiType is set before the call so Update can recognize
		// the reply.
		DialogManager.mInstance.CallAppliDialogBase(str, BaseDialog.ButtonType.YesNoClose,
		delegate( Dialog dialog, int _result ){
			if ( _result == (int)Dialog.SELECT_BUTTON.YES ) {
				m_apiType = ApiType.AcceptScout;
				UnionMessenger.Instance.AcceptGuildScoutProposals( m_guild.guild_id );
			}
		});
	}

	/// \brief	オファー申請
	public void ClickOfferRequest()
	{
		if( m_apiType != ApiType.None ){	// 通信中には押せない
			return;
		}
		Sound.PlayDecideSE();

		// NGワードチェック
		string message = eInputMessage.text;
		// Carriage returns and line feeds are removed only for the NG word check; the message is
		// sent unchanged.
		if( !NgWordDataManager.IsValid(message.Replace("\r",string.Empty).Replace("\n",string.Empty))  ||
		    !NgWordDataManager.IsValid(message.Replace("\r",string.Empty).Replace("\n",string.Empty)) )										//	NgWordの判定
		{
			DialogManager.mInstance.CallAppliDialogBase( TextFormatter.Format(TextDataManager.Change("MSG_COMMON_NGWORD")), BaseDialog.ButtonType.Ok, null );
		}else{
			// Sent straight away, without the confirmation that ClickAccept and ClickOfferCancel
			// show.
			m_apiType = ApiType.Propose;
			UnionMessenger.Instance.ProposeGuildJoins( m_guild.guild_id, message );
		}
	}

	/// \brief	オファー取消
	public void ClickOfferCancel()
	{
		if( m_apiType != ApiType.None ){	// 通信中には押せない
			return;
		}
		Sound.PlayDecideSE();

		string str = TextFormatter.Format( TextDataManager.Change("MSG_GUILD_D_GUILDSEARCH2"), m_guild.guild_name );
		DialogManager.mInstance.CallAppliDialogBase(str, BaseDialog.ButtonType.YesNoClose,
		delegate( Dialog dialog, int _result ){
			if ( _result == (int)Dialog.SELECT_BUTTON.YES ) {
				m_apiType = ApiType.WithdrawPropose;
				UnionMessenger.Instance.WithdrawGuildJoinProposals( m_guild.guild_id );
			}
		});
	}

	/// \brief	決起ログを見る
	public void ClickLog()
	{
		if( m_apiType != ApiType.None ){	// 通信中には押せない
			return;
		}
		Sound.PlayDecideSE();

		m_apiType = ApiType.Notice;
		// Offset 0 requests the first page; logPageChange sends its offset as the third argument
		// instead of null.
		m_offset = 0;
		UnionMessenger.Instance.GetGuildNotices( m_guild.guild_id, null, null );
	}
	//-----------------------------------------------------------------


	/// \brief	スカウト待合室の入力領域を初期化する
	public void SetInputFieldParam( string defaultText, int stringlen = 0 )
	{
		// A stringlen of 0, the default, disables the limit in InputLimitText.
		eInputMessage.gameObject.SetActive( true );
		InputField field = eInputMessage;
		field.text = defaultText;
		// Requires a child named Placeholder with a Text component; without one, Find returns null
		// and this line throws.
		field.transform.Find("Placeholder").gameObject.GetComponent<Text>().text = "";	// inputが空文字以外を入力すると元に戻す
		m_inputStringLen = stringlen;
	}

	/// \brief	スカウト用デフォルト文言
	private string getDefaultInputText()
	{
		// ClickClose compares against this same string, so the field counts as untouched only
		// while it equals this text.
		return TextDataManager.Change("MSG_GUILD_T_ADMISSIONCOMMENT");
	}

	/// \brief	スカウト待合室の入力テキストを取得する
	public string GetInputText()
	{
		InputField field = eInputMessage;
		return field.text;
	}

	/// \brief	スカウトDialogの入力制限を行う
	public void InputValueChange()
	{
		// 入力チェック（4バイト文字を削除）
		InputField field = eInputMessage;
		// 表示されている文字列が正
		string returnStr = LanguageDataManager.Return4byteStringDelete(field.text);
		// Removes 4-byte characters first, then trims to the byte limit, and writes the result
		// back to the field.
		field.text = InputLimitText(returnStr);
		m_edit = true;
	}

	/// \brief 入力が確定した時に入力文字を制限するようにする。遷移後に入力データが復活するバグの修正も含める。
	public void InputEndEdit()
	{
		InputField field = eInputMessage;
		string returnStr = LanguageDataManager.Return4byteStringDelete(field.text);
		// Applies the same trimming as InputValueChange, then moves the view back to the start of
		// the text.
		field.text = InputLimitText(returnStr);

		// 表示開始位置修正
		field.MoveTextStart(false);
		// Copies the field text into the child Text label whenever the two differ, so the label
		// shows the trimmed value.
		if( field.text != field.transform.Find("Text").gameObject.GetComponent<Text>().text ) {
			field.transform.Find("Text").gameObject.GetComponent<Text>().text = field.text;
		}
	}

	/// \brief	入力文字の数を制限する
	public string InputLimitText(string text)
	{
		if( m_inputStringLen > 0 )
		{	// 制限文字以下になるまで末尾を削る
			// Removes one character at a time from the end until GetTotalByte is within the limit.
			// For example, if each character counted as one byte, an 85-byte string with limit 80
			// would take five passes.
			while( text.GetTotalByte() > m_inputStringLen )
			{
				text = text.Substring(0, text.Length - 1);
			}
		}
		return text;
	}

	/// \brief	決起ログのページ送り
	private void logPageChange(int offset)
	{
		// Called by the log window when the page changes; a page click while a request is pending
		// is dropped. Storing the offset lets Update pass it to Renew.
		if( m_apiType != ApiType.None ){	// 通信中には押せない
			return;
		}

		m_apiType = ApiType.Notice;
		m_offset = offset;
		UnionMessenger.Instance.GetGuildNotices( m_guild.guild_id, null, offset );
	}
}
