/*
 * Drives the guild information screen. It shows the guild's name, member count, nationality,
 * language, stance, message, emblem and kits. The user can edit stance and message (their buttons
 * are shown only to a master or sub-master), emblem, and field and keeper kit parts, or leave or
 * disband the guild. Button handlers only set m_next_state; Update runs one proc_ method per
 * STATE, each split into INIT, MAIN and TERM phases, and swaps states once the TERM phase has run.
 * Edits live in working fields that select_set copies from the messenger's guild, pass an NG-word
 * check and a Yes/No dialog, and are sent in one SaveGuild call, while dialog answers arrive
 * through a static callback into m_dialog_result, which the MAIN phases poll each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GuildClient
{
	public class GuildInfo : MonoBehaviour
	{
		/// <summary>
		/// Each value maps to one proc_ method in Update's switch; NUM only counts the values and
		/// has no case there.
		/// </summary>
		enum STATE
		{
			IDLE			= 0,
			EMBLEM			,
			UNIFORM			,
			UNIFORM_DETAIL	,
			MESSAGE			,
			UPDATE_CHECK	,
			UPDATE_CONFIRM 	,
			UPDATE			,
			LEAVE_CONFIRM 	,
			LEAVE			,
			DISBAND_CONFIRM ,
			DISBAND			,
			NUM				,
		}
		/// <summary>
		/// Phase within a state: INIT runs once on entry, MAIN repeats each frame, TERM runs when
		/// leaving. Update turns MAIN into TERM only once m_next_state differs, and swaps state
		/// only while in TERM. A proc that jumps from INIT straight to TERM (proc_update_check)
		/// makes the swap wait for its own TERM branch to set the next state.
		/// </summary>
		enum INTERNAL_STATE
		{
			INIT			= 0,
			MAIN			,
			TERM			,
			NUM				,
		}
		/// <summary>
		/// Kit parts the design window edits; the values index PARTS_TYPE, so they must stay 0 to 2
		/// in the same order as its first three entries.
		/// </summary>
		enum PARTS
		{
			SHIRT			= 0,
			PANTS			,
			SOCKS			,
			NUM				,
		}
		/// <summary>
		/// Indexes PLAYER_TYPE and is also passed as an int to the design window, so FIELD must
		/// stay 0 and KEEPER 1 to match that array.
		/// </summary>
		enum PLAYER
		{
			FIELD			= 0,
			KEEPER			,
			NUM				,
		}
		public GuildScene					eGuildScene;
		public GuildPartsSelectWindow		eGuildPartsWindow;
		public GuildDesignSelectWindow		eGuildDesignWindow;
		public GuildMessageWindow			eGuildMessageWindow;
		public CampaignTelopScroll			eCampaign;
		public Button						eBtnOffer;
		public Button						eBtnOfferDisable;
		public Button						eBtnOrder;
		public Button						eBtnOrderDisable;
		public Button						eBtnLeave;
		public Button						eBtnDisband;
		public Image						eOrderIcon;
		public Text							eOrderText;
		public Text							eTextUnionName;
		public Text							eNowMemberNum;
		public Text							eMaxMemberNum;
		public Text							eTextNationality;
		public Text							eTextLanguage;
		public Button						eBtnStance;
		public Text							eTextBtnStance;
		public Button						eBtnMessage;
		public Text							eTextBtnMessage;
		public Text							eTextStance;
		public Text							eTextMessage;
		public RawImage						eImageEmblem;
		public RawImage						eImageField;
		public RawImage						eImageKeeper;
		public Footballer					eFootballerSet;
		public Footballer					eFootballerCustom;
		/// <summary>
		/// Degrees of avatar turn per pixel of horizontal flick: a 50-pixel drag at 0.2 turns the
		/// avatar 10 degrees.
		/// </summary>
		public float						eFlickMagnification		= 0.2f;
		public ChoiceOkWindow				eSelectWindowPrefab;
		public Text							eTextTitle;
		public Text							eBtnOfferText;
		public Text							eBtnOrderText;
		public Text							eBtnLeaveText;
		public Text							eBtnDisbandText;
		public Text							eTitleUnionName;
		public Text							eTitleMember;
		public Text							eTitleNationality;
		public Text							eTitleLanguage;
		public Text							eTitleStance;
		public Text							eTitleMessage;
		public Text							eBtnEmblemText;
		public Text							eBtnFieldText;
		public Text							eBtnKeeperText;
		public Flick 						eFlick;
		public RectTransform				eRectSetAvater;
		public RectTransform				eRectSetImage;
		public RectTransform				eRectCustomAvater;
		public RectTransform				eRectCustomImage;
		/// <summary>
		/// Footballer model used to preview kits; OnEnable overwrites these start values from team
		/// data or game constants.
		/// </summary>
		int									m_field_player_id		= 2663;
		int									m_goal_keeper_id		= 2663;
		/// <summary>
		/// m_now_state is the state whose proc runs, m_next_state the one handlers request, and
		/// m_prev_state the state left at the last swap, which the back button returns to.
		/// </summary>
		STATE								m_now_state;
		STATE								m_next_state;
		STATE								m_prev_state;
		INTERNAL_STATE						m_internal_state;
		/// <summary>
		/// Position of the chosen emblem as the design window uses it; get_emblem_id turns a
		/// position back into an item id.
		/// </summary>
		int									m_select_emblem;
		/// <summary>
		/// Positions of each kit part among the owned uniform items of the matching part and
		/// player, as counted by find_uniform_index; they seed the parts window and the design
		/// window's starting selection.
		/// </summary>
		int									m_select_field_shirt;
		int									m_select_field_pants;
		int									m_select_field_socks;
		int									m_select_keeper_shirt;
		int									m_select_keeper_pants;
		int									m_select_keeper_socks;
		/// <summary>
		/// A position in GuildStanceDataManager's list, not a stance id; get_guild_stance_id maps
		/// it back to an id for saving.
		/// </summary>
		int									m_select_stance;
		/// <summary>
		/// Working copy of the guild comment; SaveGuild sends it and select_set restores it from
		/// the guild.
		/// </summary>
		string								m_guild_message;
		PLAYER								m_select_uniform_player;
		PARTS								m_select_uniform_parts;
		/// <summary>
		/// Design window position currently shown on eFootballerCustom; when GetSelect differs from
		/// it, uniform_update rebuilds the preview.
		/// </summary>
		int									m_selecting_item;
		/// <summary>
		/// Open stance chooser; while it exists and has not ended, Update returns before doing
		/// anything else.
		/// </summary>
		ChoiceOkWindow						m_select_window;
		/// <summary>
		/// Working emblem item id that SaveGuild sends.
		/// </summary>
		int									m_emblem_id;
		/// <summary>
		/// Working kit copies; select_set builds them fresh from the guild, and ClickOK changes
		/// their shirt, pants and socks ids.
		/// </summary>
		FieldGuildUniformItems				m_field_uniform_items;
		KeeperGuildUniformItems				m_keeper_uniform_items;
		/// <summary>
		/// Text key for the confirmation dialog; null means no edit is pending, which ClickOK on
		/// the kit screen and proc_update_confirm both test.
		/// </summary>
		string								m_confirm_text;
		/// <summary>
		/// Static so the static CallBackDialogCommon can write it; each dialog call first sets it
		/// to -1 so an earlier answer is not read as the new one.
		/// </summary>
		static int							m_dialog_result;
		/// <summary>
		/// Category numbers passed to GetGuildItemStacks and to the design window's Init.
		/// </summary>
		readonly		int					GUILD_ITEM_CATEGORY_EMBLEM		= 2;
		readonly		int					GUILD_ITEM_CATEGORY_UNIFORM		= 1;
		
		/// <summary>
		/// Maps PLAYER to the item player type that get_uniform_item_id and find_uniform_index
		/// compare against.
		/// </summary>
		GuildItemAvatarPlayerType[] PLAYER_TYPE = new GuildItemAvatarPlayerType[] { 
			GuildItemAvatarPlayerType.FIELD_PLAYER,
			GuildItemAvatarPlayerType.GOAL_KEEPER 
		};
		
		/// <summary>
		/// Maps PARTS to item part types; only the first three entries are reached, since PARTS has
		/// three values.
		/// </summary>
		GuildItemAvatarPartsType[] PARTS_TYPE = new GuildItemAvatarPartsType[] { 
			GuildItemAvatarPartsType.SHIRT,
			GuildItemAvatarPartsType.PANTS,
			GuildItemAvatarPartsType.SOCKS,
			GuildItemAvatarPartsType.SHOES,
			GuildItemAvatarPartsType.GLOVES 
		};

		//=========================================================================================
		/// <summary>
		/// アプリケーション終了
		/// </summary>
		void OnApplicationQuit()
		{
			// Destroy(this) removes only this component; its GameObject stays.
			Destroy (this);
		}
		//=========================================================================================
		/// <summary>
		/// 始動時
		/// </summary>
		void OnEnable()
		{
			// Every enable starts at IDLE and INIT, so a state left from an earlier visit, such as
			// a pending dialog flow, is dropped.
			m_now_state		= STATE.IDLE;
			m_next_state	= STATE.IDLE;
			m_prev_state	= STATE.IDLE;
			m_internal_state= INTERNAL_STATE.INIT;
			localize();
			// The guild's stance id is turned into its position in the stance list, which Init
			// and select_set read as a list index.
			m_select_stance = find_stance_index(eGuildScene.mMessanger.mGuild.guild_stance_id);
			// Team slot 1's field and keeper ids index the owned footballer table, whose
			// footballer_id picks each preview model; without team data, game constants supply
			// both.
			TeamData team_data = GameStateManager.GetTeamData(1);
			if(team_data != null){
				m_field_player_id		= GameStateManager.mOwnedFootballerData.mValue[(int)team_data.user_footballer_id10.Value].footballer_id;
				m_goal_keeper_id		= GameStateManager.mOwnedFootballerData.mValue[(int)team_data.user_footballer_id_keeper.Value].footballer_id;
			}else{
				m_field_player_id		= GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_10").intValue;
				m_goal_keeper_id		= GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_11").intValue;
			}
		}
		//=========================================================================================
		// Update is called once per frame
		void Update()
		{
			// The stance chooser is modal to this screen: until IsEnd, the early return skips the
			// back button and the state machine.
			if( m_select_window != null ){
				if (m_select_window.IsEnd())
				{
					if (!m_select_window.IsCancel())
					{
						// Example: the guild's stance id sits at position 1; choosing position 2
						// differs, so the change needs confirming through UPDATE_CHECK, while
						// choosing 1 changes nothing. A cancel leaves m_select_stance as it was.
						m_select_stance = m_select_window.GetSelectedIndex();
						List<GuildStanceData> list = GuildStanceDataManager.MakeList();
						for(int i = 0; i < list.Count; i++)
						{
							if(list[i].id == eGuildScene.mMessanger.mGuild.guild_stance_id)
							{
								if(i != m_select_stance)
								{
									m_confirm_text = "MSG_GUILD_D_GUILDINF12";
									m_next_state = STATE.UPDATE_CHECK;
								}
								break;
							}
						}
					}
					// The window is destroyed on both OK and cancel, and clearing the field lets
					// the rest of Update run this same frame.
					Destroy(m_select_window.gameObject);
					m_select_window = null;
				}
				else
				{
					return;
				}
			}
			if(m_internal_state<=INTERNAL_STATE.MAIN)
			{
				MenuCommon.Instance.SetOnButtonClickReturnCallback( new MenuCommon.CallbackFunc(this.OnButtonClickReturn));
			}
			// While a fade runs or the messenger reports a connection, no back button handling or
			// state step runs. Each proc's next phase therefore runs only on a frame with no
			// request in progress; proc_update's INIT, for example, reads the guild only once
			// IsConnect is false.
			if( Fader.Instance.IsFade() || eGuildScene.mMessanger.IsConnect() ) return;
			BackButtonManager.Instance.BackButtonProc( gameObject, this.OnButtonClickReturn );
			// A handler sets m_next_state; on the next Update, MAIN becomes TERM, the current proc
			// runs its TERM cleanup, and the swap below puts the new state at INIT, whose INIT
			// branch runs on the following frame.
			if(m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.MAIN){
				m_internal_state = INTERNAL_STATE.TERM;
			}
			switch(m_now_state){
			case STATE.IDLE:				proc_idle();			break;
			case STATE.EMBLEM:				proc_emblem();			break;
			case STATE.UNIFORM:				proc_uniform();			break;
			case STATE.UNIFORM_DETAIL:		proc_uniform_detail();	break;
			case STATE.MESSAGE:				proc_message();			break;
			case STATE.UPDATE_CHECK:		proc_update_check();	break;
			case STATE.UPDATE_CONFIRM:		proc_update_confirm();	break;
			case STATE.UPDATE:				proc_update();			break;
			case STATE.LEAVE_CONFIRM:		proc_leave_confirm();	break;
			case STATE.LEAVE:				proc_leave();			break;
			case STATE.DISBAND_CONFIRM:		proc_disband_confirm();	break;
			case STATE.DISBAND:				proc_disband();			break;
			}
			// Swapping only in TERM makes sure the old state's cleanup has run first.
			if(m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.TERM){
				m_prev_state = m_now_state;
				m_now_state = m_next_state;
				m_internal_state = INTERNAL_STATE.INIT;
			}
		}
		//=========================================================================================
		/// <summary>
		/// 勧誘ボタン
		/// </summary>
		public void ClickOffer()
		{
			eGuildScene.ClickGuildOffer();

		}
		//=========================================================================================
		/// <summary>
		/// 依頼ボタン
		/// </summary>
		public void ClickOrder()
		{
			eGuildScene.ClickGuildOrder();
		}
		//=========================================================================================
		/// <summary>
		/// 脱退ボタン
		/// </summary>
		public void ClickLeave()
		{
			m_next_state = STATE.LEAVE_CONFIRM;
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// 解散ボタン
		/// </summary>
		public void ClickDisband()
		{
			m_next_state = STATE.DISBAND_CONFIRM;
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// スタンスボタン
		/// </summary>
		public void ClickStance()
		{
			// Rows follow GuildStanceDataManager's list order, so a row index is a stance
			// position, the same kind of index m_select_stance holds.
			List<GuildStanceData> list = GuildStanceDataManager.MakeList();
			List<string> string_list = new List<string>();
			for(int i = 0; i < list.Count; i++)
			{
				string_list.Add(list[i].text);
			}
			// A new window is instantiated on each click; Update reads its result and destroys it
			// once it ends.
			m_select_window = Instantiate(eSelectWindowPrefab);
			m_select_window.OpenWindow();
			m_select_window.SetTitle(ChoiceOkWindow.TitleType.STANCE);
			m_select_window.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_STANCELIST"));
			m_select_window.SetInfoText(TextDataManager.Change("MSG_COMMON_T_STANCEGUIDE"));
			m_select_window.Add(string_list);
			m_select_window.Select(m_select_stance,false);
		}
		//=========================================================================================
		/// <summary>
		/// メッセージボタン
		/// </summary>
		public void ClickMessage()
		{
			m_next_state = STATE.MESSAGE;
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// メッセージ更新
		/// </summary>
		public void ClickMessageUpdate(string text)
		{
			// Text equal to the working copy returns to IDLE with no dialog. A null text still
			// goes to UPDATE_CHECK but keeps the previous working message.
			if(text!= null && text.Equals(m_guild_message))
			{
				m_next_state = STATE.IDLE;
			}
			else
			{
				if(text!=null)
				{
					m_guild_message = text;
				}
				m_confirm_text = "MSG_GUILD_D_GUILDINFO5";
				m_next_state = STATE.UPDATE_CHECK;
			}
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// エンブレム変更ボタン
		/// </summary>
		public void ClickSelectEmblem()
		{
			// Emblem stacks are requested before the state changes. Update skips state steps while
			// IsConnect is true, so EMBLEM's INIT runs on a frame with no request in progress.
			eGuildScene.mMessanger.GetGuildItemStacks(GUILD_ITEM_CATEGORY_EMBLEM);
			m_next_state = STATE.EMBLEM;
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// フィールドプレイヤーユニフォーム変更ボタン
		/// </summary>
		public void ClickSelectUniformField()
		{
			eGuildScene.mMessanger.GetGuildItemStacks(GUILD_ITEM_CATEGORY_UNIFORM);
			// Both kit buttons request the same category; only the player stored here differs, and
			// it decides which selections the parts window and previews use.
			m_select_uniform_player = PLAYER.FIELD;
			m_next_state = STATE.UNIFORM;
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// キーパーユニフォーム変更ボタン
		/// </summary>
		public void ClickSelectUniformKeeper()
		{
			eGuildScene.mMessanger.GetGuildItemStacks(GUILD_ITEM_CATEGORY_UNIFORM);
			m_select_uniform_player = PLAYER.KEEPER;
			m_next_state = STATE.UNIFORM;
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// シャツボタン
		/// </summary>
		public void ClickShirt()
		{
			// The part chosen here sets the design window mode and decides which selection ClickOK
			// and ClickRESET touch.
			m_select_uniform_parts = PARTS.SHIRT;
			m_next_state = STATE.UNIFORM_DETAIL;
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// パンツボタン
		/// </summary>
		public void ClickPants()
		{
			m_select_uniform_parts = PARTS.PANTS;
			m_next_state = STATE.UNIFORM_DETAIL;
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// ソックスボタン
		/// </summary>
		public void ClickSocks()
		{
			m_select_uniform_parts = PARTS.SOCKS;
			m_next_state = STATE.UNIFORM_DETAIL;
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// OKボタン
		/// </summary>
		public void ClickOK()
		{
			// Every branch compares against this value, and the emblem and kit branches treat it
			// as a position, not an item id.
			int selected_item = eGuildDesignWindow.GetSelect();
			switch(m_now_state){
			case STATE.EMBLEM:
				// Example: stored position 1 with the window on 3 makes position 3 the new emblem
				// through get_emblem_id and queues a confirm; with the window still on 1, nothing
				// is saved and the screen returns to IDLE.
				if(m_select_emblem != selected_item)
				{
					m_select_emblem = selected_item;
					m_emblem_id = get_emblem_id();
					m_confirm_text = "MSG_GUILD_D_GUILDINFO4";
					m_next_state = STATE.UPDATE_CHECK;
				}
				else
				{
					m_next_state = STATE.IDLE;
				}
				break;
			case STATE.UNIFORM:
				// A non-null m_confirm_text here means at least one OK in UNIFORM_DETAIL changed a
				// part, so the queued kit edits go to the update check; otherwise nothing changed
				// and the screen returns to IDLE.
				if(m_confirm_text != null)
				{
					m_next_state = STATE.UPDATE_CHECK;
				}
				else
				{
					m_next_state = STATE.IDLE;
				}
				break;
			// A part changed here updates only the working copy and queues a confirm; saving waits
			// until OK is pressed on the kit screen.
			case STATE.UNIFORM_DETAIL:
				if(m_select_uniform_player == PLAYER.FIELD)
				{
					if(m_select_uniform_parts == PARTS.SHIRT)
					{
						if(m_select_field_shirt != selected_item)
						{
							m_select_field_shirt = selected_item;
							m_field_uniform_items.shirt_guild_item_id = get_uniform_item_id(selected_item,m_select_uniform_parts,m_select_uniform_player);
							m_confirm_text = "MSG_GUILD_D_GUILDINFO3";
						}
					}
					else if(m_select_uniform_parts == PARTS.PANTS)
					{
						if(m_select_field_pants != selected_item)
						{
							m_select_field_pants = selected_item;
							m_field_uniform_items.pants_guild_item_id = get_uniform_item_id(selected_item,m_select_uniform_parts,m_select_uniform_player);
							m_confirm_text = "MSG_GUILD_D_GUILDINFO3";
						}
					}
					else if(m_select_uniform_parts == PARTS.SOCKS)
					{
						if(m_select_field_socks != selected_item)
						{
							m_select_field_socks = selected_item;
							m_field_uniform_items.socks_guild_item_id = get_uniform_item_id(selected_item,m_select_uniform_parts,m_select_uniform_player);
							m_confirm_text = "MSG_GUILD_D_GUILDINFO3";
						}
					}
				}
				else if(m_select_uniform_player == PLAYER.KEEPER)
				{
					if(m_select_uniform_parts == PARTS.SHIRT)
					{
						if(m_select_keeper_shirt != selected_item)
						{
							m_select_keeper_shirt = selected_item;
							m_keeper_uniform_items.shirt_guild_item_id = get_uniform_item_id(selected_item,m_select_uniform_parts,m_select_uniform_player);
							m_confirm_text = "MSG_GUILD_D_GUILDINFO3";
						}
					}
					else if(m_select_uniform_parts == PARTS.PANTS)
					{
						if(m_select_keeper_pants != selected_item)
						{
							m_select_keeper_pants = selected_item;
							m_keeper_uniform_items.pants_guild_item_id = get_uniform_item_id(selected_item,m_select_uniform_parts,m_select_uniform_player);
							m_confirm_text = "MSG_GUILD_D_GUILDINFO3";
						}
					}
					else if(m_select_uniform_parts == PARTS.SOCKS)
					{
						if(m_select_keeper_socks != selected_item)
						{
							m_select_keeper_socks = selected_item;
							m_keeper_uniform_items.socks_guild_item_id = get_uniform_item_id(selected_item,m_select_uniform_parts,m_select_uniform_player);
							m_confirm_text = "MSG_GUILD_D_GUILDINFO3";
						}
					}
				}
				// Always returns to the kit screen, whether or not a part changed.
				m_next_state = STATE.UNIFORM;
				break;
			}
			// m_now_state still holds the old state, because the swap happens later in Update.
			// ClickRESET therefore re-highlights the stored position for EMBLEM and
			// UNIFORM_DETAIL, and does nothing in other states.
			ClickRESET();
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// リセットボタン
		/// </summary>
		public void ClickRESET()
		{
			// Moves the design window's highlight back to the stored position for the emblem or
			// the current kit part, undoing browsing without leaving the state.
			switch(m_now_state){
			case STATE.EMBLEM:
				eGuildDesignWindow.Select(m_select_emblem);
				break;
			case STATE.UNIFORM_DETAIL:
				if(m_select_uniform_player == PLAYER.FIELD)
				{
					if(m_select_uniform_parts == PARTS.SHIRT)
					{
						eGuildDesignWindow.Select(m_select_field_shirt);
					}
					else if(m_select_uniform_parts == PARTS.PANTS)
					{
						eGuildDesignWindow.Select(m_select_field_pants);
					}
					else if(m_select_uniform_parts == PARTS.SOCKS)
					{
						eGuildDesignWindow.Select(m_select_field_socks);
					}
				}
				else if(m_select_uniform_player == PLAYER.KEEPER)
				{
					if(m_select_uniform_parts == PARTS.SHIRT)
					{
						eGuildDesignWindow.Select(m_select_keeper_shirt);
					}
					else if(m_select_uniform_parts == PARTS.PANTS)
					{
						eGuildDesignWindow.Select(m_select_keeper_pants);
					}
					else if(m_select_uniform_parts == PARTS.SOCKS)
					{
						eGuildDesignWindow.Select(m_select_keeper_socks);
					}
				}
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public void ClickClose()
		{
			//アイテム詳細	→	ユニフォーム変更
			if(m_now_state == STATE.UNIFORM_DETAIL)
			{
				// Returns to the kit screen with pending part edits and m_confirm_text kept.
				m_next_state = STATE.UNIFORM;
			}
			else if(m_now_state == STATE.UNIFORM)
			{
				// Closing the kit screen discards every pending working edit, including stance and
				// message, by reloading them from the guild.
				select_set();
				m_confirm_text = null;
				m_next_state = STATE.IDLE;
			}
			else
			{
				m_next_state = STATE.IDLE;
			}
			Sound.PlayDecideSE ();
		}
		//=========================================================================================
		/// <summary>
		/// ユニオントップへ
		/// </summary>
		public void OnButtonClickReturn()
		{
			if(m_now_state == STATE.IDLE)
			{
				eGuildScene.GoToGuildTop();
			}
			else
			{
				// Back goes to the state recorded at the last transition, except that the kit
				// screen always returns to IDLE. For example, from UNIFORM_DETAIL that is usually UNIFORM.
				m_next_state = (m_now_state == STATE.UNIFORM) ? STATE.IDLE : m_prev_state;
			}
			Sound.PlayCancelSE ();
		}
		//=========================================================================================
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			// Nothing is filled when the messenger has no guild. Roles come from comparing the
			// user id with the master id and the two sub-master ids.
			UserData user_data = GameStateManager.mUserData.mValue;
			if(eGuildScene.mMessanger.mGuild != null)
			{
				bool isMaster = user_data.user_id == eGuildScene.mMessanger.mGuild.master_user_id;
				bool isSubmaster = user_data.user_id == eGuildScene.mMessanger.mGuild.sub_master1_user_id || user_data.user_id == eGuildScene.mMessanger.mGuild.sub_master2_user_id;
				bool isMasterOrSubmaster = isMaster || isSubmaster;
				// A master can leave only while someone else remains. A master of 3 members sees
				// Leave, a master alone sees Disband, and any non-master always sees Leave.
				bool isExitOk = ! isMaster || eGuildScene.mMessanger.mGuild.guild_member_count > 1;
				
				eTextUnionName.text = eGuildScene.mMessanger.mGuild.guild_name;
				eNowMemberNum.text = eGuildScene.mMessanger.mGuild.guild_member_count.ToString();
				eMaxMemberNum.text = GameConstantDataManager.Get("MAX_GUILD_USER").intValue.ToString();
				NationalityData nationalityData = NationalityDataManager.Get(eGuildScene.mMessanger.mGuild.nationality_id);
				if(nationalityData != null)
				{
					eTextNationality.text = nationalityData.name;
				}
				LanguageData languageData = LanguageDataManager.Get(eGuildScene.mMessanger.mGuild.language_id);
				if(languageData != null)
				{
					eTextLanguage.text = languageData.name;
				}
				else
				{
					// Language falls back to a fixed text key when no data is found, while
					// nationality text is left unchanged in that case.
					eTextLanguage.text = TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGE10");
				}
				List<GuildStanceData> stanceList = GuildStanceDataManager.MakeList();
				// Masters and sub-masters get buttons; other members get plain texts showing the
				// same values.
				eBtnStance.gameObject.SetActive(isMasterOrSubmaster);
				// OnEnable has already set m_select_stance, and an id missing from the list shows
				// the first stance.
				eTextBtnStance.text = stanceList[m_select_stance].text;
				eTextStance.gameObject.SetActive(! isMasterOrSubmaster);
				eTextStance.text = stanceList[m_select_stance].text;
				eBtnMessage.gameObject.SetActive(isMasterOrSubmaster);
				eTextBtnMessage.text = eGuildScene.mMessanger.mGuild.guild_comment;
				eTextMessage.gameObject.SetActive(! isMasterOrSubmaster);
				eTextMessage.text = eGuildScene.mMessanger.mGuild.guild_comment;
				// The disable overlays cover the offer and order buttons for ordinary members.
				eBtnOfferDisable.gameObject.SetActive(! isMasterOrSubmaster);
				eBtnOrderDisable.gameObject.SetActive(! isMasterOrSubmaster);
				// The badge shows only for a master or sub-master with an inviting count above
				// zero; the count text is set either way.
				eOrderIcon.gameObject.SetActive(isMasterOrSubmaster && eGuildScene.mMessanger.mGuildInvitingCount > 0);
				eOrderText.text = eGuildScene.mMessanger.mGuildInvitingCount.ToString();
				eBtnLeave.gameObject.SetActive(isExitOk);
				eBtnDisband.gameObject.SetActive(!isExitOk);
				// select_set must run before the two Footballer.Init calls, since it builds the
				// kit copies they receive.
				select_set();
				eFootballerSet.Init(m_field_uniform_items, m_keeper_uniform_items, get_player_id(),m_select_uniform_player == PLAYER.FIELD,-1,true);
				eFootballerCustom.Init(m_field_uniform_items, m_keeper_uniform_items, get_player_id(),m_select_uniform_player == PLAYER.FIELD,-1,true);
				// Both previews stay hidden until the MAIN phase of proc_uniform or
				// proc_uniform_detail turns them on.
				eFootballerSet.gameObject.SetActive(false);
				eFootballerCustom.gameObject.SetActive(false);
			}
		}
		//=========================================================================================
		/// <summary>
		/// ローカライズ
		/// </summary>
		void localize()
		{
			eTextTitle.text = TextDataManager.Change("MSG_GUILD_T_INFO_TITLE");
			eBtnOfferText.text = TextDataManager.Change("MSG_GUILD_B_OFFERCESCK");
			eBtnOrderText.text = TextDataManager.Change("MSG_GUILD_B_ENTER");
			eBtnLeaveText.text = TextDataManager.Change("MSG_GUILD_B_LEAVE");
			eBtnDisbandText.text = TextDataManager.Change("MSG_GUILD_B_BREAKUP");
			eTitleUnionName.text = TextDataManager.Change("MSG_COMMON_T_GUILDNAMESPACETITLE");
			eTitleMember.text = TextDataManager.Change("MSG_GUILD_T_GUILDMEMBERNUM3");
			eTitleNationality.text = TextDataManager.Change("MSG_COMMON_T_COUNTRYOFCITIZENSHIP");
			eTitleLanguage.text = TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGESPACETITLE1");
			eTitleStance.text = TextDataManager.Change("MSG_COMMON_T_GUILDSTANCESPACETITLE1");
			eTitleMessage.text = TextDataManager.Change("MSG_COMMON_T_GUILDMESSAGESPACETITLE1");
			eBtnEmblemText.text = TextDataManager.Change("MSG_COMMON_T_GUILDEMBLEMSPACE");
			eBtnFieldText.text = TextDataManager.Change("MSG_COMMON_B_FIELDPLAYER");
			eBtnKeeperText.text = TextDataManager.Change("MSG_COMMON_B_GOALKEEPER");
		}
		//=========================================================================================
		/// <summary>
		/// キャンペーン更新
		/// </summary>
		void campaign()
		{
			// Clears the telop; if it is then empty and the text manager exists, one line from
			// TextDataManager.Change is added, and scrolling starts at entry 0.
			if(eCampaign != null){
				eCampaign.AllClear();
				if( eCampaign.Count() <= 0 && DataBase.ManagerBase<TextDataManager, TextData>.IsExistInstance ){ eCampaign.AddString(TextDataManager.Change(string.Empty)); }
				eCampaign.startTelop(0);
			}
		}
		//=========================================================================================
		/// <summary>
		/// スタンスID取得
		/// </summary>
		int get_guild_stance_id()
		{
			// Example: stance ids [3, 5, 8] and position 1 give 5; a null list, or a position at
			// or past the count, gives -1.
			int ret = m_select_stance;
			List<GuildStanceData> list = GuildStanceDataManager.MakeList();
			if(list !=null && list.Count > ret)
			{
				return list[ret].id;
			}
			return -1;
		}
		//=========================================================================================
		/// <summary>
		/// スタンスIDをインデックスに直す
		/// </summary>
		int find_stance_index(int id)
		{
			// Linear search; an id absent from the list maps to 0, the first stance, rather than
			// to an error value.
			List<GuildStanceData> list = GuildStanceDataManager.MakeList();
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i].id == id)
				{
					return i;
				}
			}
			return 0;
		}
		//=========================================================================================
		/// <summary>
		/// 待機更新
		/// </summary>
		void proc_idle()
		{
			// IDLE has no setup or cleanup; INIT only moves to MAIN so that a later request can go
			// through TERM and trigger the swap.
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// エンブレム設定更新
		/// </summary>
		void proc_emblem()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				// The position is recomputed from m_emblem_id on every entry, so OK compares
				// against the emblem currently held in the working value.
				m_select_emblem = find_emblem_index();
				set_image_emblem();
				create_emblem_window();
				eGuildDesignWindow.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				// Redraws the emblem from m_emblem_id, which ClickOK may have just changed, before
				// the window is hidden and emptied.
				set_image_emblem();
				eGuildDesignWindow.gameObject.SetActive(false);
				eGuildDesignWindow.Clear();
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// ユニフォーム設定更新
		/// </summary>
		void proc_uniform()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				//現在の設定をインデックスに直す
				m_select_field_shirt	= find_uniform_index(m_field_uniform_items  .shirt_guild_item_id,PARTS.SHIRT,PLAYER.FIELD);
				// Positions come from the working kit copies, so part edits made in UNIFORM_DETAIL
				// and not yet saved survive a return to this screen.
				m_select_keeper_shirt	= find_uniform_index(m_keeper_uniform_items .shirt_guild_item_id,PARTS.SHIRT,PLAYER.KEEPER);
				m_select_field_pants	= find_uniform_index(m_field_uniform_items  .pants_guild_item_id,PARTS.PANTS,PLAYER.FIELD);
				m_select_keeper_pants	= find_uniform_index(m_keeper_uniform_items .pants_guild_item_id,PARTS.PANTS,PLAYER.KEEPER);
				m_select_field_socks	= find_uniform_index(m_field_uniform_items  .socks_guild_item_id,PARTS.SOCKS,PLAYER.FIELD);
				m_select_keeper_socks	= find_uniform_index(m_keeper_uniform_items .socks_guild_item_id,PARTS.SOCKS,PLAYER.KEEPER);
				set_image_feild();
				set_image_keeper();
				create_uniform_window();
				eGuildPartsWindow.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				//ユニフォーム表示切り替え
				if( ! eFootballerSet.gameObject.activeSelf )
				{
					eFootballerSet.gameObject.SetActive(true);
				}
				
				//フリック
				if(eRectSetImage != null)
				{
					// The pickup box's x is half the canvas width plus the image's local x plus
					// its rect x. For a 1280-wide canvas, local x 100 and rect x -150 give 590,
					// and the box is the rect's width of 300 across.
					Vector3 canvas_size = eFlick.GetCanvasSize();
					Vector3 temp_size_pos = eRectSetImage.localPosition;
					Rect temp_size = new Rect(canvas_size.x / 2 + temp_size_pos.x +eRectSetImage.rect.x,
					                          canvas_size.y / 2 + temp_size_pos.y +eRectSetImage.rect.y,eRectSetImage.rect.width,eRectSetImage.rect.height);

					//もしユニフォーム変更のスタートボタンで押されたら表示されているユニフォームをフリック変更する。
					if(eRectSetAvater != null && eFlick.IsTouching () && eFlick.IsPickupBox(temp_size) == true && eFlick.IsFlicking () == true)
					{
						// Only a touching flick inside the box turns the avatar, and only about Y.
						// A delta of 50 to the right at 0.2 gives -10 degrees, which is added to
						// the current Y angle while X and Z are zeroed.
						temp_size_pos = eFlick.GetDeltaPosition();
						float move_size = -temp_size_pos.x * eFlickMagnification;
						
						Vector3 local_euler_angles = eRectSetAvater.localEulerAngles;
						temp_size_pos.y = move_size + local_euler_angles.y;
						temp_size_pos.x = temp_size_pos.z = 0;
						eRectSetAvater.localRotation  = Quaternion.Euler(temp_size_pos);
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				// When going to UNIFORM_DETAIL, the set preview and parts window stay active
				// behind the detail screen; any other exit hides them.
				if(m_next_state != STATE.UNIFORM_DETAIL)
				{
					eFootballerSet.gameObject.SetActive(false);
					eGuildPartsWindow.gameObject.SetActive(false);
				}
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// ユニフォーム詳細設定更新
		/// </summary>
		void proc_uniform_detail()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				// create_uniform_window_detail sets the design window's starting position, so
				// GetSelect right after it gives the first previewed position.
				create_uniform_window_detail();
				eGuildDesignWindow.gameObject.SetActive(true);
				m_selecting_item = eGuildDesignWindow.GetSelect();
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				// The first MAIN frame shows the custom preview. Afterwards, a changed selection
				// hides it and rebuilds it through uniform_update, and the next frame shows it
				// again, so each rebuild costs one hidden frame.
				if(! eFootballerCustom.gameObject.activeSelf)
				{
					eFootballerCustom.gameObject.SetActive(true);
				}
				else if(m_selecting_item != eGuildDesignWindow.GetSelect())
				{
					eFootballerCustom.gameObject.SetActive(false);
					m_selecting_item = eGuildDesignWindow.GetSelect();
					uniform_update();
				}
				
				//フリック
				if(eRectCustomImage != null)
				{
					Vector3 canvas_size = eFlick.GetCanvasSize();
					Vector3 temp_size_pos = eRectCustomImage.localPosition;
					Rect temp_size = new Rect(canvas_size.x / 2 + temp_size_pos.x +eRectCustomImage.rect.x,
					                          canvas_size.y / 2 + temp_size_pos.y +eRectCustomImage.rect.y,eRectCustomImage.rect.width,eRectCustomImage.rect.height);
					
					//もしユニフォーム変更のスタートボタンで押されたら表示されているユニフォームをフリック変更する。
					if(eRectCustomAvater != null && eFlick.IsTouching () && eFlick.IsPickupBox(temp_size) == true && eFlick.IsFlicking () == true)
					{
						temp_size_pos = eFlick.GetDeltaPosition();
						float move_size = -temp_size_pos.x * eFlickMagnification;
						
						Vector3 local_euler_angles = eRectCustomAvater.localEulerAngles;
						temp_size_pos.y = move_size + local_euler_angles.y;
						temp_size_pos.x = temp_size_pos.z = 0;
						eRectCustomAvater.localRotation  = Quaternion.Euler(temp_size_pos);
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				// Kit thumbnails are redrawn from the working shirts, which ClickOK may have
				// changed. Both previews are hidden, and proc_uniform's MAIN shows the set preview
				// again on return.
				set_image_feild();
				set_image_keeper();
				eFootballerSet.gameObject.SetActive(false);
				eFootballerCustom.gameObject.SetActive(false);
				eGuildDesignWindow.gameObject.SetActive(false);
				eGuildDesignWindow.Clear();
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// メッセージ更新
		/// </summary>
		void proc_message()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				// Input starts from the working copy, not the saved guild comment, so an unsaved
				// edit is shown again.
				eGuildMessageWindow.eInputMessage.text = m_guild_message;
				eGuildMessageWindow.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				eGuildMessageWindow.gameObject.SetActive(false);
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// アップデートチェック更新
		/// </summary>
		void proc_update_check()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				// A passing check jumps straight to TERM with no MAIN phase; the swap happens on
				// the next frame, when the TERM branch sets UPDATE_CONFIRM. A failing check has
				// shown the NG-word dialog and waits in MAIN for its Ok.
				if(update_check())
				{
					m_internal_state = INTERNAL_STATE.TERM;
				}
				else
				{
					m_internal_state = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				if(m_dialog_result == (int)BaseDialog.Result.Ok)
				{
					// After the Ok, the screen returns to IDLE; the working edits are not reset
					// here.
					m_next_state = STATE.IDLE;
					m_internal_state = INTERNAL_STATE.TERM;
				}
				break;
			case INTERNAL_STATE.TERM:
				// Setting the next state in TERM both requests the swap and meets its condition
				// within the same Update.
				m_next_state = STATE.UPDATE_CONFIRM;
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// アップデート確認更新
		/// </summary>
		void proc_update_confirm()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				// With no confirm text, no dialog is shown and MAIN saves at once because of its
				// null test.
				if(m_confirm_text != null)
				{
					m_dialog_result = -1;
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(m_confirm_text), BaseDialog.ButtonType.YesNo, CallBackDialogCommon, true, null,false);
				}
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				// Yes, or no pending confirm, saves all working values together: kits, emblem id,
				// the stance id mapped from its position, the message, and the unchanged master
				// and sub-master ids.
				if(m_dialog_result == (int)BaseDialog.Result.Yes  || m_confirm_text == null)
				{
					eGuildScene.mMessanger.SaveGuild(m_field_uniform_items,
					                                 m_keeper_uniform_items,
					                                 null, null,		// 国籍と言語はこの画面では変えない
					                                 m_emblem_id,
					                                 get_guild_stance_id(),
					                                 m_guild_message,
					                                 eGuildScene.mMessanger.mGuild.master_user_id,
					                                 eGuildScene.mMessanger.mGuild.sub_master1_user_id,
					                                 eGuildScene.mMessanger.mGuild.sub_master2_user_id
					                                 );
					m_confirm_text = null;
					m_next_state = STATE.UPDATE;
				}
				else if(m_dialog_result == (int)BaseDialog.Result.No)
				{
					//リセット
					select_set();
					m_confirm_text = null;
					m_next_state = STATE.IDLE;
				}
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// アップデート更新
		/// </summary>
		void proc_update()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				// This INIT runs only on a frame where IsConnect is false, and select_set then
				// reloads the working values from the messenger's guild. Setting IDLE at once
				// means the next frame's MAIN-to-TERM step returns to IDLE.
				select_set();
				m_next_state = STATE.IDLE;
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				if(m_dialog_result == (int)BaseDialog.Result.Ok)
				{
					m_next_state = STATE.IDLE;
				}
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
			
		}
		//=========================================================================================
		/// <summary>
		/// 脱退確認更新
		/// </summary>
		void proc_leave_confirm()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				// Reset to -1 so only this dialog's Yes or No moves on; any other value keeps MAIN
				// waiting.
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_GUILDINFO2"), BaseDialog.ButtonType.YesNo, CallBackDialogCommon, true, null,false);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				if(m_dialog_result == (int)BaseDialog.Result.Yes)
				{
					// The request is sent on Yes; LEAVE's INIT then reads mStatusCode on a frame
					// with no connection in progress.
					eGuildScene.mMessanger.CancelGuildUsers();
					m_next_state = STATE.LEAVE;
				}
				else if(m_dialog_result == (int)BaseDialog.Result.No)
				{
					m_next_state = STATE.IDLE;
				}
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// 脱退更新
		/// </summary>
		void proc_leave()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				// Success shows an Ok dialog with the guild name, and MAIN waits for that Ok
				// before going to the common scene; any other status returns to IDLE with no
				// dialog.
				if(eGuildScene.mMessanger.mStatusCode == Network.StatusCode.SUCCESS)
				{
					m_dialog_result = -1;
					DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO7"),eGuildScene.mMessanger.mGuild.guild_name), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true, null,false);
				}
				else
				{
					m_next_state = STATE.IDLE;
				}
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				if(m_dialog_result == (int)BaseDialog.Result.Ok)
				{
					eGuildScene.GoToCommon();
				}
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// 解散確認更新
		/// </summary>
		void proc_disband_confirm()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				// Follows the same flow as leaving: Yes sends CancelGuildUsers and moves to
				// DISBAND, while No returns to IDLE.
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_GUILDINFO1"), BaseDialog.ButtonType.YesNo, CallBackDialogCommon, true, null,false);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				if(m_dialog_result == (int)BaseDialog.Result.Yes)
				{
					eGuildScene.mMessanger.CancelGuildUsers();
					m_next_state = STATE.DISBAND;
				}
				else if(m_dialog_result == (int)BaseDialog.Result.No)
				{
					m_next_state = STATE.IDLE;
				}
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// 解散更新
		/// </summary>
		void proc_disband()
		{
			switch(m_internal_state){
			case INTERNAL_STATE.INIT:
				// Mirrors proc_leave, using the disband text key for the success dialog.
				if(eGuildScene.mMessanger.mStatusCode == Network.StatusCode.SUCCESS)
				{
					m_dialog_result = -1;
					DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO6"),eGuildScene.mMessanger.mGuild.guild_name), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true, null,false);
				}
				else
				{
					m_next_state = STATE.IDLE;
				}
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				if(m_dialog_result == (int)BaseDialog.Result.Ok)
				{
					eGuildScene.GoToCommon();
				}
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}
		//=========================================================================================
		/// <summary>
		/// アップデートチェック
		/// </summary>
		bool update_check()
		{
			// A null or empty message skips the check. Line breaks are removed before
			// NgWordDataManager.IsValid, so a word split across lines is tested as one: "ab\r\ncd"
			// is checked as "abcd".
			if( m_guild_message !=null && (0 < m_guild_message.Length) )
			{
				if (!NgWordDataManager.IsValid(m_guild_message.Replace("\r", "").Replace("\n", "")))
				{
					m_dialog_result = -1;
					// On failure, one Ok dialog is shown and false is returned;
					// proc_update_check's MAIN then waits for that Ok.
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_NGWORD"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true, null,false);
					return false;
				}
			}
			return true;
		}
		//=========================================================================================
		/// <summary>
		/// エンブレムIDを求める
		/// </summary>
		int get_emblem_id()
		{
			// Emblem positions count only stacks whose item category is EMBLEM: for stacks
			// [uniform A, emblem X, emblem Y], position 1 gives Y. Null stacks, or a position past
			// the last emblem, give 0.
			if(eGuildScene.mMessanger.mGuildItemStacks != null)
			{
				int count = 0;
				for(int i = 0;i < eGuildScene.mMessanger.mGuildItemStacks.Count; i++)
				{
					GuildItemsData data = GuildItemsDataManager.Get(eGuildScene.mMessanger.mGuildItemStacks[i].guild_item_id);
					if(data.GetCategory() == GuildItemCategory.EMBLEM)
					{
						if(count == m_select_emblem)
						{
							return eGuildScene.mMessanger.mGuildItemStacks[i].guild_item_id;
						}
						else
						{
							count++;
						}
					}
				}
			}
			return 0;
		}
		//=========================================================================================
		/// <summary>
		/// 現在のエンブレムIDをインデックスに直す
		/// </summary>
		int find_emblem_index()
		{
			// Returns the index in the full stack list, counting items of every category, of the
			// first stack holding m_emblem_id; with no match or no stacks it gives 0.
			if(eGuildScene.mMessanger.mGuildItemStacks != null)
			{
				for(int i = 0;i < eGuildScene.mMessanger.mGuildItemStacks.Count; i++)
				{
					if(m_emblem_id == eGuildScene.mMessanger.mGuildItemStacks[i].guild_item_id)
					{
						return i;
					}
				}
			}
			return 0;
		}
		//=========================================================================================
		/// <summary>
		/// ユニフォームIDを求める
		/// </summary>
		int get_uniform_item_id(int id ,PARTS parts ,PLAYER player)
		{
			// Counting here filters by part and player type only. For field shirts S1 and S2 mixed
			// among other items, id 1 gives S2's item id; no match gives 0.
			if(eGuildScene.mMessanger.mGuildItemStacks != null)
			{
				int count = 0;
				for(int i = 0;i < eGuildScene.mMessanger.mGuildItemStacks.Count; i++)
				{
					GuildItemsData data = GuildItemsDataManager.Get(eGuildScene.mMessanger.mGuildItemStacks[i].guild_item_id);
					if(data.GetPartsType() == PARTS_TYPE[(int)parts] &&
					   data.GetPlayerType() == PLAYER_TYPE[(int)player])
					{
						if(count == id)
						{
							return eGuildScene.mMessanger.mGuildItemStacks[i].guild_item_id;
						}
						else
						{
							count++;
						}
					}
				}
			}
			return 0;
		}
		//=========================================================================================
		/// <summary>
		/// 現在のユニフォームIDをインデックスに直す
		/// </summary>
		int find_uniform_index(int id ,PARTS parts ,PLAYER player)
		{
			// Inverse of get_uniform_item_id that also requires the UNIFORM category: it returns
			// how many matching stacks come before the one holding id. An id not held maps to 0,
			// the same as the first item.
			if(eGuildScene.mMessanger.mGuildItemStacks != null)
			{
				int count = 0;
				for(int i = 0;i < eGuildScene.mMessanger.mGuildItemStacks.Count; i++)
				{
					GuildItemsData data = GuildItemsDataManager.Get(eGuildScene.mMessanger.mGuildItemStacks[i].guild_item_id);
					if(data.GetCategory() == GuildItemCategory.UNIFORM &&
					   data.GetPartsType() == PARTS_TYPE[(int)parts] &&
					   data.GetPlayerType() == PLAYER_TYPE[(int)player])
					{
						if(id == eGuildScene.mMessanger.mGuildItemStacks[i].guild_item_id)
						{
							return count;
						}
						else
						{
							count++;
						}
					}
				}
			}
			return 0;
		}
		//=========================================================================================
		/// <summary>
		/// 現在のエンブレムをセット
		/// </summary>
		void set_image_emblem()
		{
			// The texture changes only when item data exists; an unknown id leaves the previous
			// image.
			GuildItemsData data = GuildItemsDataManager.Get(m_emblem_id);
			if(data != null)
			{
				eImageEmblem.texture = data.LoadImage();
			}
		}
		//=========================================================================================
		/// <summary>
		/// 現在のフィールドユニフォームをセット
		/// </summary>
		void set_image_feild()
		{
			// The field thumbnail is drawn from the shirt item only.
			GuildItemsData data = GuildItemsDataManager.Get(m_field_uniform_items.shirt_guild_item_id);
			if(data != null)
			{
				eImageField.texture = data.LoadImage();
			}
		}
		//=========================================================================================
		/// <summary>
		/// 現在のキーパーユニフォームをセット
		/// </summary>
		void set_image_keeper()
		{
			GuildItemsData data = GuildItemsDataManager.Get(m_keeper_uniform_items.shirt_guild_item_id);
			if(data != null)
			{
				eImageKeeper.texture = data.LoadImage();
			}
		}
		//=========================================================================================
		/// <summary>
		/// エンブレムウィンドウを作る
		/// </summary>
		void create_emblem_window()
		{
			// The window starts on m_select_emblem; the fifth argument, which the kit windows fill
			// with the player, is 0 here.
			eGuildDesignWindow.Init("MSG_COMMON_T_TITLE_EMBLEMSET","MSG_GUILD_T_GUILDEMBLEMSETGUID",GuildDesignSelectWindow.MODE.EMBLEM,GUILD_ITEM_CATEGORY_EMBLEM ,0,m_select_emblem);
		}
		//=========================================================================================
		/// <summary>
		/// ユニフォームウィンドウを作る
		/// </summary>
		void create_uniform_window()
		{
			switch(m_select_uniform_player)
			{
			case PLAYER.FIELD:
				// The parts window receives the chosen player's three current positions and the
				// stacks it builds its rows from.
				eGuildPartsWindow.Init("MSG_GUILD_T_FIELDPLAYERGUID",m_select_field_shirt,m_select_field_pants,m_select_field_socks,eGuildScene.mMessanger.mGuildItemStacks,false);
				break;
			case PLAYER.KEEPER:
				eGuildPartsWindow.Init("MSG_GUILD_T_GOALKEEPERGUID",m_select_keeper_shirt,m_select_keeper_pants,m_select_keeper_socks,eGuildScene.mMessanger.mGuildItemStacks,false);
				break;
			}
			eFootballerSet.Init(m_field_uniform_items,m_keeper_uniform_items,get_player_id(),m_select_uniform_player==PLAYER.FIELD,-1,true);
			
			//初期向きに戻す
			if(eRectSetAvater != null)
			{
				// A Y angle of 180 returns the avatar to its starting direction each time the
				// window is built, undoing earlier flicks.
				Vector3 temp_rot = new Vector3(0,180,0);
				eRectSetAvater.localRotation = Quaternion.Euler(temp_rot);
			}
		}
		//=========================================================================================
		/// <summary>
		/// ユニフォームウィンドウ詳細を作る
		/// </summary>
		void create_uniform_window_detail()
		{
			switch(m_select_uniform_parts)
			{
			case PARTS.SHIRT:
				// All three parts use the same title and guide keys; the mode picks the part, and
				// the starting position comes from the field or keeper selection.
				eGuildDesignWindow.Init("MSG_COMMON_T_TITLE_FPUNIFORMSET","MSG_GUILD_T_GUILDUNIFORMSETGUID",GuildDesignSelectWindow.MODE.SHIRT,GUILD_ITEM_CATEGORY_UNIFORM ,(int)m_select_uniform_player,m_select_uniform_player==PLAYER.FIELD?m_select_field_shirt:m_select_keeper_shirt);
				break;
			case PARTS.PANTS:
				eGuildDesignWindow.Init("MSG_COMMON_T_TITLE_FPUNIFORMSET","MSG_GUILD_T_GUILDUNIFORMSETGUID",GuildDesignSelectWindow.MODE.PANTS,GUILD_ITEM_CATEGORY_UNIFORM ,(int)m_select_uniform_player,m_select_uniform_player==PLAYER.FIELD?m_select_field_pants:m_select_keeper_pants);
				break;
			case PARTS.SOCKS:
				eGuildDesignWindow.Init("MSG_COMMON_T_TITLE_FPUNIFORMSET","MSG_GUILD_T_GUILDUNIFORMSETGUID",GuildDesignSelectWindow.MODE.SOCKS,GUILD_ITEM_CATEGORY_UNIFORM ,(int)m_select_uniform_player,m_select_uniform_player==PLAYER.FIELD?m_select_field_socks:m_select_keeper_socks);
				break;
			}
			// The preview starts from the working kits; uniform_update replaces it when the
			// selection changes.
			eFootballerCustom.Init(m_field_uniform_items,m_keeper_uniform_items,get_player_id(),m_select_uniform_player==PLAYER.FIELD,-1,true);
			
			//初期向きに戻す
			if(eRectCustomAvater != null)
			{
				Vector3 temp_rot = new Vector3(0,180,0);
				eRectCustomAvater.localRotation = Quaternion.Euler(temp_rot);
			}
		}
		//=========================================================================================
		/// <summary>
		/// ユニフォーム更新
		/// </summary>
		void uniform_update()
		{
			// Builds fresh preview kits, so uniform_update never writes the working copies.
			FieldGuildUniformItems uniform_field = new FieldGuildUniformItems();
			KeeperGuildUniformItems uniform_keeper = new KeeperGuildUniformItems();
			uniform_field.shirt_guild_item_id = m_field_uniform_items.shirt_guild_item_id;
			uniform_field.pants_guild_item_id = m_field_uniform_items.pants_guild_item_id;
			uniform_field.socks_guild_item_id = m_field_uniform_items.socks_guild_item_id;
			// Shoes and gloves come from game constants rather than the working kits, so the
			// detail preview always wears those.
			uniform_field.shoes_guild_item_id = GameConstantDataManager.Get("INIT_FIELD_SHOES_ITEM_ID").intValue;
			uniform_field.gloves_guild_item_id = GameConstantDataManager.Get("INIT_FIELD_GLOVES_ITEM_ID").intValue;
			uniform_keeper.shirt_guild_item_id = m_keeper_uniform_items.shirt_guild_item_id;
			uniform_keeper.pants_guild_item_id = m_keeper_uniform_items.pants_guild_item_id;
			uniform_keeper.socks_guild_item_id = m_keeper_uniform_items.socks_guild_item_id;
			uniform_keeper.shoes_guild_item_id = GameConstantDataManager.Get("INIT_KEEPER_SHOES_ITEM_ID").intValue;
			uniform_keeper.gloves_guild_item_id = GameConstantDataManager.Get("INIT_KEEPER_GLOVES_ITEM_ID").intValue;
			
			// The browsed position becomes an item id with the same counting ClickOK uses, and it
			// replaces only the part being edited.
			int new_id = get_uniform_item_id(m_selecting_item ,m_select_uniform_parts ,m_select_uniform_player);
			if(m_select_uniform_player == PLAYER.FIELD)
			{
				if(m_select_uniform_parts == PARTS.SHIRT)
				{
					uniform_field.shirt_guild_item_id = new_id;
				}
				else if(m_select_uniform_parts == PARTS.PANTS)
				{
					uniform_field.pants_guild_item_id = new_id;
				}
				else if(m_select_uniform_parts == PARTS.SOCKS)
				{
					uniform_field.socks_guild_item_id = new_id;
				}
			}
			else if(m_select_uniform_player == PLAYER.KEEPER)
			{
				if(m_select_uniform_parts == PARTS.SHIRT)
				{
					uniform_keeper.shirt_guild_item_id = new_id;
				}
				else if(m_select_uniform_parts == PARTS.PANTS)
				{
					uniform_keeper.pants_guild_item_id = new_id;
				}
				else if(m_select_uniform_parts == PARTS.SOCKS)
				{
					uniform_keeper.socks_guild_item_id = new_id;
				}
			}
			eFootballerCustom.Init(uniform_field,uniform_keeper,get_player_id(),m_select_uniform_player==PLAYER.FIELD,-1,true);
		}
		//=========================================================================================
		/// <summary>
		/// 選手ID取得
		/// </summary>
		int get_player_id()
		{
			// m_select_uniform_player decides which model is dressed: the keeper model for keeper
			// kits, the field model for field kits.
			if(m_select_uniform_player == PLAYER.FIELD)
			{
				return m_field_player_id;
			}
			else
			{
				return m_goal_keeper_id;
			}
		}
		//=========================================================================================
		/// <summary>
		/// 現在の設定に戻す
		/// </summary>
		void select_set()
		{
			// Reverts every editable value to the guild held by the messenger, then recomputes
			// positions and thumbnails; m_emblem_id and the kit copies must be set before the
			// find_ calls that read them.
			List<GuildStanceData> stanceList = GuildStanceDataManager.MakeList();
			m_select_stance = find_stance_index(eGuildScene.mMessanger.mGuild.guild_stance_id);
			eTextBtnStance.text = stanceList[m_select_stance].text;
			eTextStance.text = stanceList[m_select_stance].text;
			m_guild_message = eGuildScene.mMessanger.mGuild.guild_comment;
			eTextBtnMessage.text = eGuildScene.mMessanger.mGuild.guild_comment;
			eTextMessage.text = eGuildScene.mMessanger.mGuild.guild_comment;
			m_emblem_id = eGuildScene.mMessanger.mGuild.guild_emblem_guild_item_id;
			// New objects are built so that later edits change only these copies, not the guild's
			// own kit objects.
			m_field_uniform_items = new FieldGuildUniformItems();
			m_field_uniform_items.shirt_guild_item_id = eGuildScene.mMessanger.mGuild.field_guild_uniform_items.shirt_guild_item_id;
			m_field_uniform_items.pants_guild_item_id = eGuildScene.mMessanger.mGuild.field_guild_uniform_items.pants_guild_item_id;
			m_field_uniform_items.socks_guild_item_id = eGuildScene.mMessanger.mGuild.field_guild_uniform_items.socks_guild_item_id;
			m_field_uniform_items.shoes_guild_item_id = eGuildScene.mMessanger.mGuild.field_guild_uniform_items.shoes_guild_item_id;
			m_field_uniform_items.gloves_guild_item_id = eGuildScene.mMessanger.mGuild.field_guild_uniform_items.gloves_guild_item_id;
			m_keeper_uniform_items = new KeeperGuildUniformItems();
			m_keeper_uniform_items.shirt_guild_item_id = eGuildScene.mMessanger.mGuild.keeper_guild_uniform_items.shirt_guild_item_id;
			m_keeper_uniform_items.pants_guild_item_id = eGuildScene.mMessanger.mGuild.keeper_guild_uniform_items.pants_guild_item_id;
			m_keeper_uniform_items.socks_guild_item_id = eGuildScene.mMessanger.mGuild.keeper_guild_uniform_items.socks_guild_item_id;
			m_keeper_uniform_items.shoes_guild_item_id = eGuildScene.mMessanger.mGuild.keeper_guild_uniform_items.shoes_guild_item_id;
			m_keeper_uniform_items.gloves_guild_item_id = eGuildScene.mMessanger.mGuild.keeper_guild_uniform_items.gloves_guild_item_id;
			m_select_emblem = find_emblem_index();
			m_select_field_shirt	= find_uniform_index(m_field_uniform_items  .shirt_guild_item_id,PARTS.SHIRT,PLAYER.FIELD);
			m_select_keeper_shirt	= find_uniform_index(m_keeper_uniform_items .shirt_guild_item_id,PARTS.SHIRT,PLAYER.KEEPER);
			m_select_field_pants	= find_uniform_index(m_field_uniform_items  .pants_guild_item_id,PARTS.PANTS,PLAYER.FIELD);
			m_select_keeper_pants	= find_uniform_index(m_keeper_uniform_items .pants_guild_item_id,PARTS.PANTS,PLAYER.KEEPER);
			m_select_field_socks	= find_uniform_index(m_field_uniform_items  .socks_guild_item_id,PARTS.SOCKS,PLAYER.FIELD);
			m_select_keeper_socks	= find_uniform_index(m_keeper_uniform_items .socks_guild_item_id,PARTS.SOCKS,PLAYER.KEEPER);
			set_image_emblem();
			set_image_feild();
			set_image_keeper();
		}
		//=========================================================================================
		///<summary>
		/// ダイアログコールバック共通
		///<summary>
		public static void CallBackDialogCommon(Dialog _dialog, int _result)
		{
			// Static so any dialog can report through it; the MAIN phases poll m_dialog_result
			// rather than being called back.
			m_dialog_result = _result;
		}
	}
}
