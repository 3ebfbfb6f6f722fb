using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;

namespace GuildClient{
public class GuildFreeLaunch : MonoBehaviour {
	//-----------------------------------
	// define Play.

	//!< Internal state Status.
	private enum INTERNAL_STATE
	{
		//!< Initial.
        INIT,
		//!< Main.
        MAIN,
        //!< Finishing.
        TERM,
        //!< Number Status.
        NUM,
    };

    //-----------------------------------
    // define State.

    //!< Screen state.
    private enum STATE
    {
		//!< IDLE.
		IDLE,
		//!< Emblem.
		EMBLEM,
		//!< Uniform.
		UNIFORM,
		//!< Uniform detail.
		UNIFORM_DETAIL,
		//!< Check.
		CHECK,
		//!< Confirm.
		CONFIRM,
		//!< Sign-up.
		SIGNUP,
		//!< Complete.
		COMPLETE,
        //!< Number of states.
        NUM,
    };

	private enum PLAYER {
		FIELD,
		KEEPER,
		NUM
	};

	private enum PARTS {
		SHIRT,
		PANTS,
		SOCKS,
		NUM
	};

	private enum SELECT {
		NATIONALITY,
		LANGUAGE,
		STANCE,
		NUM
	};

	//-----------------------------------
	// member variables.
	STATE _now_state, _next_state,_prev_state;
    INTERNAL_STATE _internal_state;

	int	m_select_nationality;
	int	m_select_language;
	int	m_select_stance;
	int	m_select_emblem;
	int	m_select_field_shirt;
	int	m_select_field_pants;
	int	m_select_field_socks;
	int	m_select_keeper_shirt;
	int	m_select_keeper_pants;
	int	m_select_keeper_socks;
	PLAYER	m_select_uniform_player;
	PARTS	m_select_uniform_parts;
	int	m_selecting_item;
	int m_field_player_id = 2663;
	int m_goal_keeper_id = 2663;
	string m_chatroom;

	public GuildScene eGuildScene;
	public GuildPartsSelectWindow		eGuildPartsWindow;
	public GuildDesignSelectWindow		eGuildDesignWindow;
	public CampaignTelopScroll			eCampaign;

	public InputField	eInputGuildName;
	public InputField	eInputComment;

	public Footballer	eFootballerSet;
	public Footballer	eFootballerCustom;
	
	public Text	eTextNationality;
	public Text	eTextLanguage;
	public Text	eTextGuildStance;

	// 選択ウィンドウのPrefab
	public ChoiceOkWindow eSelectWindowPrefab;
	
	// タイトルテキスト
	public Text	eTitleText;
	// タイトルテキスト
	public Text	eTitleTextGuildName;
	public Text	eTitleTextNationality;
	public Text	eTitleTextLanguage;
	public Text	eTitleTextGuildStance;
	public Text	eTitleTextComment;

	// 結成する
	public Text	eBtnLaunchText;

	public Text	eWindowInfoText;

	// フリック計算用
	public Flick eFlick;
	public float eFlickMagnification = 0.2f;

	// 回転用
	public RectTransform	eRectSetAvater;
	public RectTransform	eRectSetImage;
	public RectTransform	eRectCustomAvater;
	public RectTransform	eRectCustomImage;

	readonly int GUILD_ITEM_CATEGORY_EMBLEM	= 2;
	readonly int GUILD_ITEM_CATEGORY_UNIFORM	= 1;

	GuildItemAvatarPlayerType[] PLAYER_TYPE = {
		GuildItemAvatarPlayerType.FIELD_PLAYER,
		GuildItemAvatarPlayerType.GOAL_KEEPER
	};

	GuildItemAvatarPartsType[] PARTS_TYPE = {
		GuildItemAvatarPartsType.SHIRT,
		GuildItemAvatarPartsType.PANTS,
		GuildItemAvatarPartsType.SOCKS,
		GuildItemAvatarPartsType.SHOES,
		GuildItemAvatarPartsType.GLOVES,
	};

	private SELECT m_select_mode;
	private ChoiceOkWindow m_select_window;

	//Dialogの返答格納用
	private static int m_dialog_result;

	
    //-------------------------------------
	// function.
    /*
     *  @brief  アプリケーション終了時コールバック.
     *
     *  終了時に破壊する.
     *
     *  @param  none.
     *  @retval none.
     */
    void OnApplicationQuit()
    {
        UnityObject.Destroy(this);
    }
    
	void OnEnable() {

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);

		localize();

		campaign();

		_now_state       = _next_state = _prev_state = STATE.IDLE;
		eInputGuildName.text = string.Empty;
		eInputComment.text = string.Empty;

		UserData userData = GameStateManager.mUserData.mValue;

		NationalityData[] nationalities = NationalityDataManager.MakeChoiceList();
		List<LanguageData> languages = LanguageDataManager.MakeList();

		m_select_nationality = 0;
		int i;
		for ( i = 0; i < nationalities.Length; i++) {
			if ( nationalities[i].id == userData.nationality_id.Value ) {
				m_select_nationality = i;
			}
		}

		m_select_language = languages.Count; // 指定なし
		for ( i = 0; i < languages.Count; i++) {
			if ( languages[i].id == userData.language_id ) {
				m_select_language = i;
			}
		}

		List<GuildStanceData> stances = GuildStanceDataManager.MakeList();
		m_select_stance = 0;
		for ( i = 0; i < stances.Count; i++) {
			if ( stances[i].id == GameConstantDataManager.Get("INIT_GUILD_STANCE_ID").intValue ) { // しんけつ
				m_select_stance = i;
			}
		}
		m_select_emblem			= find_emblem_index( GameConstantDataManager.Get("INIT_GUILD_EMBLEM_ITEM_ID").intValue);
		m_select_field_shirt	= find_uniform_index(
			GameConstantDataManager.Get("INIT_GUILD_FIELD_SHIRT_ITEM_ID").intValue,
			PARTS.SHIRT, PLAYER.FIELD);
		m_select_keeper_shirt	= find_uniform_index(
			GameConstantDataManager.Get("INIT_GUILD_KEEPER_SHIRT_ITEM_ID").intValue,
			PARTS.SHIRT, PLAYER.KEEPER);

		m_select_field_pants	= find_uniform_index(
			GameConstantDataManager.Get("INIT_GUILD_FIELD_PANTS_ITEM_ID").intValue,
			PARTS.PANTS, PLAYER.FIELD);
		m_select_keeper_pants	= find_uniform_index(
			GameConstantDataManager.Get("INIT_GUILD_KEEPER_PANTS_ITEM_ID").intValue,
			PARTS.PANTS, PLAYER.KEEPER);

		m_select_field_socks	= find_uniform_index(
			GameConstantDataManager.Get("INIT_GUILD_FIELD_SOCKS_ITEM_ID").intValue,
			PARTS.SOCKS, PLAYER.FIELD);
		m_select_keeper_socks	= find_uniform_index(
			GameConstantDataManager.Get("INIT_GUILD_KEEPER_SOCKS_ITEM_ID").intValue,
			PARTS.SOCKS, PLAYER.KEEPER);

		// Get Team data.
		TeamData team = GameStateManager.GetTeamData(1);
		if (team != null)
		{
			m_field_player_id = GameStateManager.mOwnedFootballerData.mValue[(long)(int)team.user_footballer_id10].footballer_id;
			m_goal_keeper_id = GameStateManager.mOwnedFootballerData.mValue[(long)(int)team.user_footballer_id_keeper].footballer_id;
		}
		else
		{
			//チーム編成されていない場合は、初期メンバーから取得
			m_field_player_id = GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_10").intValue;
			m_goal_keeper_id = GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_11").intValue;
		}

		#if true
		create_nationality_box();
		create_language_box();
		create_guild_stance_box();
		FieldGuildUniformItems field_uniform  = new FieldGuildUniformItems();
		KeeperGuildUniformItems keeper_uniform = new KeeperGuildUniformItems();
		field_uniform.shirt_guild_item_id = get_field_shirt_id();
		field_uniform.pants_guild_item_id = get_field_pants_id();
		field_uniform.socks_guild_item_id = get_field_socks_id();
		keeper_uniform.shirt_guild_item_id = get_keeper_shirt_id();
		keeper_uniform.pants_guild_item_id = get_keeper_pants_id();
		keeper_uniform.socks_guild_item_id = get_keeper_socks_id();
		eFootballerSet.Init(field_uniform, keeper_uniform, get_player_id(),
		    (m_select_uniform_player == PLAYER.FIELD),
		    -1,		// 展開済み
		    true);			// Only uniform
		eFootballerCustom.Init(field_uniform, keeper_uniform, get_player_id(),
		    (m_select_uniform_player == PLAYER.FIELD),
		    -1,		// 展開済み
		    true);			// Only uniform
		eFootballerSet.gameObject.SetActive(false);
		eFootballerCustom.gameObject.SetActive(false);
		#endif
	}

	void Update() {

		if ( m_select_window != null ) {
			if ( m_select_window.IsEnd() ) {
				// 処理終了
				if ( !m_select_window.IsCancel() ) {

					// キャンセルでない
					switch ( m_select_mode ) {
					case SELECT.NATIONALITY:
						m_select_nationality = m_select_window.GetSelectedIndex();
						create_nationality_box();
						break;
					case SELECT.LANGUAGE:
						m_select_language = m_select_window.GetSelectedIndex();
						create_language_box();
						break;
					case SELECT.STANCE:
						m_select_stance = m_select_window.GetSelectedIndex();
						create_guild_stance_box();
						break;
					}
				}
				UnityObject.Destroy( m_select_window.gameObject);
				m_select_window = null;
			} else {
				return;
			}
		}

		if ( _internal_state == INTERNAL_STATE.INIT || _internal_state == INTERNAL_STATE.MAIN ) {
			MenuCommon.Instance.SetOnButtonClickReturnCallback( OnButtonClickReturn );
		}

		if( ( Fader.Instance.IsFade() || eGuildScene.mMessanger.IsConnect() ))
        {
            return;
        }

		BackButtonManager.Instance.BackButtonProc( gameObject, OnButtonClickReturn );

		// ステート移行の管理.
		if ( _now_state != _next_state && _internal_state == INTERNAL_STATE.MAIN ) {
			_internal_state = INTERNAL_STATE.TERM;
		}

		switch ( _now_state ) {
		case STATE.IDLE:	 // 通常時.
			{
                proc_idle();
            }
			break;
		case STATE.EMBLEM: // エンブレムのとき.
			proc_emblem();
            break;
		case STATE.UNIFORM: // ユニフォーム.
            proc_uniform();
            break;
		case STATE.UNIFORM_DETAIL: // ユニフォーム(詳細).
            proc_uniform_detail();
            break;
		case STATE.CHECK:	// 結成する チェック.
			{
                proc_check();
            }
			break;
		case STATE.CONFIRM:	// 結成する 確認.
			{
                proc_confirm();
            }
			break;
		case STATE.SIGNUP:	// 結成する.
			{
                proc_signup();
            }
			break;
		case STATE.COMPLETE:// 結成する 完了.
			{
                proc_complete();
            }
			break;
		}

		if ( _now_state != _next_state && _internal_state == INTERNAL_STATE.TERM ) {
			_prev_state = _now_state;
			_now_state = _next_state;
			_internal_state = INTERNAL_STATE.INIT;
		}
    }

	//---------------------------------------------------------
	// Click Event .
    public void ClickNationality()
    {
		m_select_mode = SELECT.NATIONALITY;

		NationalityData[] nationalities = NationalityDataManager.MakeChoiceList();
		List<string> items = new List<string>();
		for( int i = 0; i < nationalities.Length; i++ ) {
			items.Add( nationalities[i].name );
		}

        m_select_window = Instantiate(eSelectWindowPrefab);
		m_select_window.OpenWindow();
		m_select_window.SetTitle( ChoiceOkWindow.TitleType.NATIONALITY );
		m_select_window.SetSubTitle( TextDataManager.Change("MSG_COMMON_T_COUNTRYLIST") );
		m_select_window.SetInfoText( TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE") );
		m_select_window.Add(items);
		m_select_window.Select(m_select_nationality);
    }

	public void ClickLanguage()
    {
		m_select_mode = SELECT.LANGUAGE;

		List<LanguageData> languages = LanguageDataManager.MakeList();
		List<string> items = new List<string>();
		for( int i = 0; i < languages.Count; i++ ) {
			items.Add( languages[i].name );
		}
		items.Add( TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGE10") );

        m_select_window = Instantiate(eSelectWindowPrefab);
		m_select_window.OpenWindow();
		m_select_window.SetTitle( ChoiceOkWindow.TitleType.LANGUAGE );
		m_select_window.SetSubTitle( TextDataManager.Change("MSG_COMMON_T_LANGUAGELIST") );
		m_select_window.SetInfoText( TextDataManager.Change("MSG_COMMON_T_LANGUAGEGUIDE") );
		m_select_window.Add(items);
		m_select_window.Select(m_select_language);
    }

	public void ClickStance()
    {
		m_select_mode = SELECT.STANCE;

		List<GuildStanceData> stances = GuildStanceDataManager.MakeList();
		List<string> items = new List<string>();
		for( int i = 0; i < stances.Count; i++ ) {
			items.Add( stances[i].text );
		}

        m_select_window = Instantiate(eSelectWindowPrefab);
		m_select_window.OpenWindow();
		m_select_window.SetTitle( ChoiceOkWindow.TitleType.STANCE );
		m_select_window.SetSubTitle( TextDataManager.Change("MSG_COMMON_T_STANCELIST") );
		m_select_window.SetInfoText( TextDataManager.Change("MSG_COMMON_T_STANCEGUIDE") );
		m_select_window.Add(items);
		m_select_window.Select(m_select_stance);
    }

	public void ClickSelectEmblem()
	{
		_next_state = STATE.EMBLEM;
		Sound.PlayDecideSE();
	}

	public void ClickSelectUniformField()
	{
		m_select_uniform_player = PLAYER.FIELD;
		_next_state = STATE.UNIFORM;
		Sound.PlayDecideSE();
	}

	public void ClickSelectUniformKeeper()
	{
		m_select_uniform_player = PLAYER.KEEPER;
		_next_state = STATE.UNIFORM;
		Sound.PlayDecideSE();
	}

	public void ClickShirt()
	{
		m_select_uniform_parts = PARTS.SHIRT;
		_next_state = STATE.UNIFORM_DETAIL;
		Sound.PlayDecideSE();
    }
    
	public void ClickPants()
	{
		m_select_uniform_parts = PARTS.PANTS;
		_next_state = STATE.UNIFORM_DETAIL;
		Sound.PlayDecideSE();
    }
    
	public void ClickSocks()
	{
		m_select_uniform_parts = PARTS.SOCKS;
		_next_state = STATE.UNIFORM_DETAIL;
		Sound.PlayDecideSE();
    }
    
    public void ClickLaunch()
    {
		_next_state = STATE.CHECK;
		Sound.PlayDecideSE();
    }

	public void ClickOK() {
		switch ( _now_state ) {
		case STATE.EMBLEM:
			m_select_emblem = eGuildDesignWindow.GetSelect();
			break;
		case STATE.UNIFORM_DETAIL:
			if ( m_select_uniform_player == PLAYER.FIELD ) {
				if ( m_select_uniform_parts == PARTS.SHIRT ) {
					m_select_field_shirt = eGuildDesignWindow.GetSelect();
				} else if ( m_select_uniform_parts == PARTS.PANTS ) {
					m_select_field_pants = eGuildDesignWindow.GetSelect();
				} else if ( m_select_uniform_parts == PARTS.SOCKS ) {
					m_select_field_socks = eGuildDesignWindow.GetSelect();
				}
			} else if ( m_select_uniform_player == PLAYER.KEEPER ) {
				if ( m_select_uniform_parts == PARTS.SHIRT ) {
					m_select_keeper_shirt = eGuildDesignWindow.GetSelect();
				} else if ( m_select_uniform_parts == PARTS.PANTS ) {
					m_select_keeper_pants = eGuildDesignWindow.GetSelect();
				} else if ( m_select_uniform_parts == PARTS.SOCKS ) {
					m_select_keeper_socks = eGuildDesignWindow.GetSelect();
				}
			}
			break;
		}
		if ( _now_state == STATE.UNIFORM_DETAIL ) {
			_next_state = STATE.UNIFORM;
		} else {
			_next_state = STATE.IDLE;
		}
		Sound.PlayDecideSE();
	}

	public void ClickRESET() {
		switch ( _now_state ) {
		case STATE.EMBLEM:
			eGuildDesignWindow.Select( m_select_emblem );
			break;
		case STATE.UNIFORM_DETAIL:
			if ( m_select_uniform_player == PLAYER.FIELD ) {
				if ( m_select_uniform_parts == PARTS.SHIRT ) {
					eGuildDesignWindow.Select( m_select_field_shirt );
				} else if ( m_select_uniform_parts == PARTS.PANTS ) {
					eGuildDesignWindow.Select( m_select_field_pants );
				} else if ( m_select_uniform_parts == PARTS.SOCKS ) {
					eGuildDesignWindow.Select( m_select_field_socks );
				}
			} else if ( m_select_uniform_player == PLAYER.KEEPER ) {
				if ( m_select_uniform_parts == PARTS.SHIRT ) {
					eGuildDesignWindow.Select( m_select_keeper_shirt );
				} else if ( m_select_uniform_parts == PARTS.PANTS ) {
					eGuildDesignWindow.Select( m_select_keeper_pants );
				} else if ( m_select_uniform_parts == PARTS.SOCKS ) {
					eGuildDesignWindow.Select( m_select_keeper_socks );
				}
			}
			break;
		}
	}

	public void ClickClose() {
		if ( _now_state == STATE.UNIFORM_DETAIL ) {
			_next_state = STATE.UNIFORM;
		} else {
			_next_state = STATE.IDLE;
		}
			Sound.PlayDecideSE();
	}

	public void OnButtonClickReturn(){
		if( _now_state == STATE.IDLE || _now_state == STATE.COMPLETE )
		{
			eGuildScene.GoToFreeTop();
		}
		else if( _now_state < STATE.SIGNUP )
		{
			_next_state = _prev_state;
		}
		Sound.PlayCancelSE();
	}

	private void proc_idle(){
        switch ( _internal_state )
        {
			case INTERNAL_STATE.INIT:
				{
					_internal_state = INTERNAL_STATE.MAIN;
                }
                break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
                break;
        }

	}

	private void proc_emblem(){
		switch ( _internal_state )
		{
		case INTERNAL_STATE.INIT:
			create_emblem_window();
			eGuildDesignWindow.gameObject.SetActive( true );
			_internal_state = INTERNAL_STATE.MAIN;
			break;
		case INTERNAL_STATE.MAIN:
			break;
		case INTERNAL_STATE.TERM:
			eGuildDesignWindow.gameObject.SetActive( false );
			eGuildDesignWindow.Clear();
			break;
		}
    }

	private void proc_uniform(){
		switch ( _internal_state )
		{
		case INTERNAL_STATE.INIT:
			create_uniform_window();
			eGuildPartsWindow.gameObject.SetActive( true );
			_internal_state = INTERNAL_STATE.MAIN;
			break;
		case INTERNAL_STATE.MAIN:
			if ( eFootballerSet.gameObject.activeSelf == false ) {
				eFootballerSet.gameObject.SetActive( true );
			}
			if ( eRectSetImage != null ) {
				Vector3 canvasSize = eFlick.GetCanvasSize();
				Vector3 localPosition = eRectSetImage.localPosition;
				Rect rectbox = eRectSetImage.rect;
				rectbox = new Rect( canvasSize.x / 2 + localPosition.x + rectbox.x,
									canvasSize.y / 2 + localPosition.y + rectbox.y,
									rectbox.width, rectbox.height );
				if ( eRectSetAvater != null && eFlick.IsTouching() == true && eFlick.IsPickupBox( rectbox ) == true && eFlick.IsFlicking() == true ) {
					Vector3 deltaPosition = eFlick.GetDeltaPosition();
					float y = -deltaPosition.x * eFlickMagnification;
					Vector3 localEulerAngles = eRectSetAvater.localEulerAngles;
					deltaPosition.y = y + localEulerAngles.y;
					deltaPosition.x = 0f;
					deltaPosition.z = 0f;
					eRectSetAvater.localRotation = Quaternion.Euler( deltaPosition );
 				}
			}
			break;
		case INTERNAL_STATE.TERM:
			if ( _next_state != STATE.UNIFORM_DETAIL ) {
				eFootballerSet.gameObject.SetActive( false );
				eGuildPartsWindow.gameObject.SetActive( false );
				eGuildDesignWindow.Clear();
			}
			break;
		}
	}

	private void proc_uniform_detail(){
		switch ( _internal_state )
		{
		case INTERNAL_STATE.INIT:
			create_uniform_window_detail();
			eGuildDesignWindow.gameObject.SetActive( true );
			m_selecting_item = eGuildDesignWindow.GetSelect();
			_internal_state = INTERNAL_STATE.MAIN;
			break;
		case INTERNAL_STATE.MAIN:;
			if ( eFootballerCustom.gameObject.activeSelf == false ) {
				eFootballerCustom.gameObject.SetActive( true );
			} else if ( m_selecting_item != eGuildDesignWindow.GetSelect() ) {
				eFootballerCustom.gameObject.SetActive( false );
				m_selecting_item = eGuildDesignWindow.GetSelect();
				uniform_update();
			}
			if ( eRectCustomImage != null ) {
				Vector3 canvasSize = eFlick.GetCanvasSize();
				Vector3 localPosition = eRectCustomImage.localPosition;
				Rect rectbox = eRectCustomImage.rect;
				rectbox = new Rect( canvasSize.x / 2 + localPosition.x + rectbox.x,
									canvasSize.y / 2 + localPosition.y + rectbox.y,
									rectbox.width, rectbox.height );
				if ( eRectCustomAvater != null && eFlick.IsTouching() == true && eFlick.IsPickupBox( rectbox ) == true && eFlick.IsFlicking() == true ) {
					Vector3 deltaPosition = eFlick.GetDeltaPosition();
					float y = -deltaPosition.x * eFlickMagnification;
					Vector3 localEulerAngles = eRectCustomAvater.localEulerAngles;
					deltaPosition.y = y + localEulerAngles.y;
					deltaPosition.x = 0f;
					deltaPosition.z = 0f;
					eRectCustomAvater.localRotation = Quaternion.Euler( deltaPosition );
 				}
			}
			break;
		case INTERNAL_STATE.TERM:
			eFootballerSet.gameObject.SetActive( false );
			eFootballerCustom.gameObject.SetActive( false );
			eGuildDesignWindow.gameObject.SetActive( false );
			eGuildDesignWindow.Clear();
			break;
		}
	}
    
	private void proc_check(){
        switch ( _internal_state ){
            case INTERNAL_STATE.INIT:
				{
					if ( launch_check() ) {
						_internal_state = INTERNAL_STATE.TERM;
					} else {
						_internal_state = INTERNAL_STATE.MAIN;
					}
				}
                break;
			case INTERNAL_STATE.MAIN:
				{
					// 入力チェック ＯＫなら遷移。
					if(m_dialog_result == 0)
					{
						_next_state = STATE.IDLE;
						_internal_state = INTERNAL_STATE.TERM;
					}
                }
                break;
			case INTERNAL_STATE.TERM:
                {
                    _next_state = STATE.CONFIRM;
                }
                break;
        }
    }
    
	private void proc_confirm(){
        switch ( _internal_state )
        {
			case INTERNAL_STATE.INIT:
				{
					m_dialog_result = -1;
					DialogManager.mInstance.CallAppliDialogBase(
						TextFormatter.Format(TextDataManager.Change("MSG_GUILD_D_GUILDBUILD1")),
						BaseDialog.ButtonType.YesNo,
						CallBackDialogCommon);
					_internal_state = INTERNAL_STATE.MAIN;
                }
                break;
			case INTERNAL_STATE.MAIN:
				{
					if(m_dialog_result == 1)// はい
					{
						_next_state = STATE.SIGNUP;
						KonnectChatInterface.CreateGroupPrivateRoom(KonnectUser.GetUserId(GameStateManager.mUserData.mValue.user_id,GameStateManager.mUserData.mValue.division_id) , KonnectDefine.m_WorldString);
						
					}
					else if(m_dialog_result == 2)// いいえ
					{
						_next_state = STATE.IDLE;
					}
					
				}
                break;
			case INTERNAL_STATE.TERM:
                {
                }
                break;
        }
    }

	private void proc_signup() {
        switch ( _internal_state )
        {
			case INTERNAL_STATE.INIT:
				{
				if(KonnectChatInterface.ResultReceiver.CreateGroupPrivateRoom.Value == null)
				{
					break;
				}
				FieldGuildUniformItems field_uniform  = new FieldGuildUniformItems();
				KeeperGuildUniformItems keeper_uniform = new KeeperGuildUniformItems();
				field_uniform.shirt_guild_item_id = get_field_shirt_id();
				field_uniform.pants_guild_item_id = get_field_pants_id();
				field_uniform.socks_guild_item_id = get_field_socks_id();
				field_uniform.shoes_guild_item_id = get_field_shoes_id();
				field_uniform.gloves_guild_item_id = get_field_gloves_id();
				keeper_uniform.shirt_guild_item_id = get_keeper_shirt_id();
				keeper_uniform.pants_guild_item_id = get_keeper_pants_id();
				keeper_uniform.socks_guild_item_id = get_keeper_socks_id();
				keeper_uniform.shoes_guild_item_id = get_keeper_shoes_id();
				keeper_uniform.gloves_guild_item_id = get_keeper_gloves_id();
				m_chatroom = ChatData.Instance.m_GroupRoomId;
				eGuildScene.mMessanger.GuildSignUp( eInputGuildName.text,
				    						field_uniform,
				    						keeper_uniform,
				    						get_nationality_id(),
				    						get_language_id(),
				    						get_emblem_id(),
				    						get_stance_id(),
				    						eInputComment.text,	// コメント
				    						m_chatroom
				    						);
					_internal_state = INTERNAL_STATE.MAIN;
                }
                break;
			case INTERNAL_STATE.MAIN:
				{
					switch( eGuildScene.mMessanger.mStatusCode )//status code
					{
						case 0: 	 //success
							_next_state = STATE.COMPLETE;
							break;
                    }
                }
                break;
			case INTERNAL_STATE.TERM:
                {
                }
                break;
        }

    }

	private void proc_complete() {
        switch( _internal_state )
        {
            case INTERNAL_STATE.INIT:
			{
					m_dialog_result = -1;
					DialogManager.mInstance.CallAppliDialogBase(
						TextFormatter.Format(TextDataManager.Change("MSG_GUILD_D_GUILDBUILD2"), eInputGuildName.text),
						BaseDialog.ButtonType.Ok,
						CallBackDialogCommon);
					
					_internal_state = INTERNAL_STATE.MAIN;
                }
                break;
            case INTERNAL_STATE.MAIN:;
            {
					if(m_dialog_result == 0)// OK
					{
						eGuildScene.GoToCommon();
					}
                }
                break;
            case INTERNAL_STATE.TERM:;
            {
                }
                break;
        }
	}

	private void localize(){
		eTitleText.text = TextDataManager.Change("MSG_GUILD_T_TITLE_GUILDBUILD");
		eTitleTextGuildName.text = TextDataManager.Change("MSG_GUILD_T_GUILDNAMESPACETITLE");
		eTitleTextNationality.text = TextDataManager.Change("MSG_COMMON_T_COUNTRYOFCITIZENSHIP");
		eTitleTextLanguage.text = TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGESPACETITLE1");
		eTitleTextGuildStance.text = TextDataManager.Change("MSG_COMMON_T_GUILDSTANCESPACETITLE1");
		eTitleTextComment.text = TextDataManager.Change("MSG_COMMON_T_GUILDMESSAGESPACETITLE1");
		eBtnLaunchText.text = TextDataManager.Change("MSG_GUILD_B_BUILD");
	}

	private void campaign() {
		if ( eCampaign != null ) {
			eCampaign.AllClear();
			if (eCampaign.Count() < 1 && DataBase.ManagerBase<TextDataManager, TextData>.IsExistInstance) {
				eCampaign.AddString( TextDataManager.Change("MSG_GUILD_T_GUILDBUILDGUID") );
			}
			eCampaign.startTelop( 0 );
		}
	}

	private void create_nationality_box() {
		NationalityData[] nationalities = NationalityDataManager.MakeChoiceList();
		List<string> items_nationality = new List<string>();
		for ( int i = 0; i < nationalities.Length; i++ ) {
			items_nationality.Add( nationalities[i].name );
		}
		if ( eTextNationality != null ) {
			eTextNationality.text = items_nationality[m_select_nationality];
		}
	}

	private void create_language_box() {
		List<LanguageData> languages = LanguageDataManager.MakeList();
		List<string> items_language = new List<string>();
		for ( int i = 0; i < languages.Count; i++ ) {
			items_language.Add( languages[i].name );
		}
		items_language.Add( TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGE10") );
		if ( eTextLanguage != null ) {
			eTextLanguage.text = items_language[m_select_language];
		}
	}
	
	private void create_guild_stance_box() {
		List<GuildStanceData> stances = GuildStanceDataManager.MakeList();
		List<string> items_stance = new List<string>();
		for ( int i = 0; i < stances.Count; i++ ) {
			items_stance.Add( stances[i].text );
		}
		if ( eTextGuildStance != null ) {
			eTextGuildStance.text = items_stance[m_select_stance];
		}
	}

	private void create_emblem_window() {
		eGuildDesignWindow.Init(  "MSG_COMMON_T_TITLE_EMBLEMSET","MSG_COMMON_T_GUILDEMBLEMSETGUID",
									GuildDesignSelectWindow.MODE.EMBLEM, GUILD_ITEM_CATEGORY_EMBLEM, 0, m_select_emblem );
	}

	private void create_uniform_window() {
		switch ( m_select_uniform_player )
		{
		case PLAYER.FIELD:
			eGuildPartsWindow.Init( "MSG_COMMON_T_FIELDPLAYERGUID", m_select_field_shirt, m_select_field_pants, m_select_field_socks,
				GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 0, (int)m_select_uniform_player ), false );
			break;
		case PLAYER.KEEPER:
			eGuildPartsWindow.Init( "MSG_COMMON_T_GOALKEEPERGUID", m_select_keeper_shirt, m_select_keeper_pants, m_select_keeper_socks,
				GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 0, (int)m_select_uniform_player ), true );
			break;
		}
		// 展開済みの選択済みアイテム
		FieldGuildUniformItems field_uniform  = new FieldGuildUniformItems();
		KeeperGuildUniformItems keeper_uniform = new KeeperGuildUniformItems();
		field_uniform.shirt_guild_item_id = get_field_shirt_id();
		field_uniform.pants_guild_item_id = get_field_pants_id();
		field_uniform.socks_guild_item_id = get_field_socks_id();
		keeper_uniform.shirt_guild_item_id = get_keeper_shirt_id();
		keeper_uniform.pants_guild_item_id = get_keeper_pants_id();
		keeper_uniform.socks_guild_item_id = get_keeper_socks_id();

		eFootballerSet.Init(field_uniform, keeper_uniform, get_player_id(),
			(m_select_uniform_player == PLAYER.FIELD),
		    -1,		// 展開済み
		    true);			// Only uniform

		if ( eRectSetAvater != null ) {
			Vector3 rotation = new Vector3( 0f, 180f, 0f );
			eRectSetAvater.localRotation = Quaternion.Euler( rotation );
		}
	}

	private void create_uniform_window_detail() {
		switch ( m_select_uniform_parts ) {
		case PARTS.SHIRT:
			eGuildDesignWindow.Init(  "MSG_COMMON_T_TITLE_FPUNIFORMSET","MSG_COMMON_T_GUILDUNIFORMSETGUID",
				GuildDesignSelectWindow.MODE.SHIRT, GUILD_ITEM_CATEGORY_UNIFORM, (int)m_select_uniform_player,
				(m_select_uniform_player == PLAYER.FIELD)? m_select_field_shirt : m_select_keeper_shirt );
			break;
		case PARTS.PANTS:
			eGuildDesignWindow.Init(  "MSG_COMMON_T_TITLE_FPUNIFORMSET","MSG_COMMON_T_GUILDUNIFORMSETGUID",
				GuildDesignSelectWindow.MODE.PANTS, GUILD_ITEM_CATEGORY_UNIFORM, (int)m_select_uniform_player,
				(m_select_uniform_player == PLAYER.FIELD)? m_select_field_pants : m_select_keeper_pants );
			break;
		case PARTS.SOCKS:
			eGuildDesignWindow.Init(  "MSG_COMMON_T_TITLE_FPUNIFORMSET","MSG_COMMON_T_GUILDUNIFORMSETGUID",
				GuildDesignSelectWindow.MODE.SOCKS, GUILD_ITEM_CATEGORY_UNIFORM, (int)m_select_uniform_player,
				(m_select_uniform_player == PLAYER.FIELD)? m_select_field_socks : m_select_keeper_socks );
			break;
		}
		// 展開済みの選択済みアイテム
		FieldGuildUniformItems field_uniform  = new FieldGuildUniformItems();
		KeeperGuildUniformItems keeper_uniform = new KeeperGuildUniformItems();
		field_uniform.shirt_guild_item_id = get_field_shirt_id();
		field_uniform.pants_guild_item_id = get_field_pants_id();
		field_uniform.socks_guild_item_id = get_field_socks_id();
		keeper_uniform.shirt_guild_item_id = get_keeper_shirt_id();
		keeper_uniform.pants_guild_item_id = get_keeper_pants_id();
		keeper_uniform.socks_guild_item_id = get_keeper_socks_id();

		eFootballerCustom.Init(field_uniform, keeper_uniform, get_player_id(),
			(m_select_uniform_player == PLAYER.FIELD),
		    -1,		// 展開済み
		    true);			// Only uniform
		if ( eRectCustomAvater != null ) {
			Vector3 rotation = new Vector3( 0f, 180f, 0f );
			eRectCustomAvater.localRotation = Quaternion.Euler( rotation );
		}
	}

	private bool launch_check() {

		// ギルド名
		if(string.IsNullOrEmpty(eInputGuildName.text))
		{
			m_dialog_result = -1;
			DialogManager.mInstance.CallAppliDialogBase(
				TextFormatter.Format(TextDataManager.Change("MSG_GUILD_D_GUILDBUILD3")),
				BaseDialog.ButtonType.Ok,
				CallBackDialogCommon);
			return false;
		}
		if (!NgWordDataManager.IsValid(eInputGuildName.text.Replace("\r", string.Empty).Replace("\n", string.Empty)))
		{
			m_dialog_result = -1;
			DialogManager.mInstance.CallAppliDialogBase(
				TextFormatter.Format(TextDataManager.Change("MSG_GUILD_D_NGWORD")),
				BaseDialog.ButtonType.Ok,
				CallBackDialogCommon);
			return false;
		}

		// ギルドメッセージ
		if ( eInputComment.text != null
			&& eInputComment.text.Length > 0
			&& !NgWordDataManager.IsValid(eInputComment.text.Replace("\r", string.Empty).Replace("\n", string.Empty))) {
			m_dialog_result = -1;
			DialogManager.mInstance.CallAppliDialogBase(
				TextFormatter.Format(TextDataManager.Change("MSG_GUILD_D_NGWORD")),
				BaseDialog.ButtonType.Ok,
				CallBackDialogCommon);
			return false;
		}

		return true;
	}

	/*
     *  @brief Dialog呼び出し共通処理
     *  @param _dialog
     *  @param _result
     *
     */
    public static void CallBackDialogCommon(Dialog _dialog, int _result)
    {
        m_dialog_result = _result;
    }

	/**
	* NationalityIdの取得
	* 
	* @return int
	*/
	private int get_nationality_id() {
		NationalityData[] nationalities = NationalityDataManager.MakeChoiceList();
		if ( nationalities != null && nationalities.Length > m_select_nationality ) {
			return nationalities[m_select_nationality].id;
		}
		return 0;
	}

	/**
	* LanguageIdの取得
	* 
	* @return int
	*/
	private int get_language_id() {
		List<LanguageData> languages = LanguageDataManager.MakeList();
		if ( languages != null && languages.Count > m_select_language ) {
			return languages[m_select_language].id;
		}
		return 0;
	}
	
	/**
	* guild_stance_idの取得
	* 
	* @return int
	*/
	private int get_stance_id() {
		List<GuildStanceData> stances = GuildStanceDataManager.MakeList();
		if ( stances != null && stances.Count > m_select_stance ) {
			return stances[m_select_stance].id;
		}
		return 0;
	}

	/**
	* emblem_idの取得
	* 
	* @return int
	*/
	private int get_emblem_id(int id=-1) {
		id = (id == -1)? m_select_emblem : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_EMBLEM, 0, 0 );
		if ( stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	/**
	* shirt_guild_item_idの取得
	* 
	* @return int
	*/
	private int get_field_shirt_id(int id=-1) {
		id = (id == -1)? m_select_field_shirt : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 1, 0 );
		if ( stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	/**
	* pants_guild_item_idの取得
	* 
	* @return int
	*/
	private int get_field_pants_id(int id=-1) {
		id = (id == -1)? m_select_field_pants : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 2, 0 );
		if ( stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	/**
	* socks_guild_item_idの取得
	* 
	* @return int
	*/
	private int get_field_socks_id(int id=-1) {
		id = (id == -1)? m_select_field_socks : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 3, 0 );
		if ( stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	/**
	* shoes_guild_item_idの取得
	* 
	* @return int
	*/
	private int get_field_shoes_id(int id=-1) {
		id = (id == -1)? 0 : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 4, 0 );
		if ( stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	/**
	* gloves_guild_item_idの取得
	* 
	* @return int
	*/
	private int get_field_gloves_id(int id=-1) {
		id = (id == -1)? 0 : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 5, 0 );
		if ( stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	/**
	* shirt_guild_item_idの取得
	* 
	* @return int
	*/
	private int get_keeper_shirt_id(int id=-1) {
		id = (id == -1)? m_select_keeper_shirt : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 1, 1 );
		if (stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	/**
	* pants_guild_item_idの取得
	* 
	* @return int
	*/
	private int get_keeper_pants_id(int id=-1) {
		id = (id == -1)? m_select_keeper_pants : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 2, 1 );
		if ( stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	/**
	* socks_guild_item_idの取得
	* 
	* @return int
	*/
	private int get_keeper_socks_id(int id=-1) {
		id = (id == -1)? m_select_keeper_socks : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 3, 1 );
		if ( stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	/**
	* shoes_guild_item_idの取得
	* 
	* @return int
	*/
	private int get_keeper_shoes_id(int id=-1) {
		id = (id == -1)? 0 : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 4, 1 );
		if ( stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	/**
	* gloves_guild_item_idの取得
	* 
	* @return int
	*/
	private int get_keeper_gloves_id(int id=-1) {
		id = (id == -1)? 0 : id;
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_UNIFORM, 5, 1 );
		if ( stacks != null && stacks.Count > id ) {
			return stacks[id].guild_item_id;
		}
		return 0;
	}

	//!< emblem_idを探し、Positionを返す。
	private int find_emblem_index(int id) {
		List<GuildItemStack> stacks =
			GuildInitialItemStacksDataManager.MakeListForGuildItemStack( GUILD_ITEM_CATEGORY_EMBLEM, 0, 0 );
		if ( stacks != null ) {
			for ( int i = 0; i < stacks.Count; i++) {
				if ( id == stacks[i].guild_item_id ) {
					return i;
				}
			}
		}
		return 0;
	}

	//!< shirt_guild_item_id,pants_guild_item_id,socks_guild_item_idを探し、Positionを返す。
	private int find_uniform_index(int id, PARTS parts, PLAYER player) {
		if ( eGuildScene.mMessanger.mGuildItemStacks != null ) {
			int pos = 0;
			for ( int i = 0; i < eGuildScene.mMessanger.mGuildItemStacks.Count; i++) {
				GuildItemsData itemsData = GuildItemsDataManager.Get(eGuildScene.mMessanger.mGuildItemStacks[i].guild_item_id);
				if( itemsData.GetCategory() == GuildItemCategory.UNIFORM &&
					itemsData.GetPartsType() == PARTS_TYPE[(int)parts] &&
					itemsData.GetPlayerType() == PLAYER_TYPE[(int)player] ) {
					if ( id == eGuildScene.mMessanger.mGuildItemStacks[i].guild_item_id ) {
						return pos;
					} else {
						pos++;
					}
				}
			}
		}
		return 0;
	}

	private void uniform_update() {
		FieldGuildUniformItems field_uniform  = new FieldGuildUniformItems();
		KeeperGuildUniformItems keeper_uniform = new KeeperGuildUniformItems();
		field_uniform.shirt_guild_item_id = get_field_shirt_id();
		field_uniform.pants_guild_item_id = get_field_pants_id();
		field_uniform.socks_guild_item_id = get_field_socks_id();
		keeper_uniform.shirt_guild_item_id = get_keeper_shirt_id();
		keeper_uniform.pants_guild_item_id = get_keeper_pants_id();
		keeper_uniform.socks_guild_item_id = get_keeper_socks_id();
		if ( m_select_uniform_player == PLAYER.FIELD ) {
			if ( m_select_uniform_parts == PARTS.SHIRT ) {
				field_uniform.shirt_guild_item_id = get_field_shirt_id(m_selecting_item);
			} else if ( m_select_uniform_parts == PARTS.PANTS ) {
				field_uniform.pants_guild_item_id = get_field_pants_id(m_selecting_item);
			} else if ( m_select_uniform_parts == PARTS.SOCKS ) {
				field_uniform.socks_guild_item_id = get_field_socks_id(m_selecting_item);
			}
		} else if ( m_select_uniform_player == PLAYER.KEEPER ) {
			if ( m_select_uniform_parts == PARTS.SHIRT ) {
				keeper_uniform.shirt_guild_item_id = get_keeper_shirt_id(m_selecting_item);
			} else if ( m_select_uniform_parts == PARTS.PANTS ) {
				keeper_uniform.pants_guild_item_id = get_keeper_pants_id(m_selecting_item);
			} else if ( m_select_uniform_parts == PARTS.SOCKS ) {
				keeper_uniform.socks_guild_item_id = get_keeper_socks_id(m_selecting_item);
			}
		}
		eFootballerCustom.Init(field_uniform, keeper_uniform, get_player_id(),
			(m_select_uniform_player == PLAYER.FIELD),
		    -1,		// 展開済み
		    true);			// Only uniform
	}

	private int get_player_id() {
		return (m_select_uniform_player == PLAYER.FIELD)? m_field_player_id : m_goal_keeper_id;
	}
}
}
