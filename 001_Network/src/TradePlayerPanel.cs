/*
 * Shows one footballer as a row in the trade screen and lets the user offer it for trade or read
 * why it cannot be traded. SetPlayer stores the footballer, the caller's selection lists, the
 * exchange box and the confirm callback, then fills the labels and images. It runs IsTrade, which
 * writes the blocking reason into m_reason. OnClickInfo turns that reason into a dialog, and
 * OnClickPanel opens a profile window whose profile flag is derived from it. The avatar is built
 * with the third CreateAvatar argument false, rebuilt with it true while the profile is open, and
 * built false again when the profile closes; m_avatarLoad records which kind is held.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

public class TradePlayerPanel : MonoBehaviour
{
	// 国旗.
	public RawImage eImageFlag = null;
	// ポジション.
	public RawImage eImagePosition = null;
	// 特性.
	public RawImage eImageSpeciality = null;
	// レアリティ.
	public RawImage eImageRarity = null;
	// レベル
	public Text eTextLevel = null;
	// レベル数字
	public Text eTextLevelNum = null;
	// 排出上限文字
	public Text eTextLimit = null;
	// 選手名
	public Text eTextPlayer = null;
	// 能力値
	public Text eTextParameter = null;
	// 覚醒レベル.
	public Text eTextAwake = null;
	// はい
	public Button eButtonYes = null;
	// はいボタンテキスト
	public Text eTextYesBtn = null;
	// 情報
	public Button eButtonInfo = null;

	// 呼び出し元
	private ProfileWindow.Type m_profileType = ProfileWindow.Type.TRADE;

	// アバターロードしてるか
	private bool m_avatarLoad = false;
	// 所持選手データ
	private OwnedFootballerData m_owned = null;
	// 選手
	private Player m_player = null;
	// アバター
	private PlayerAvatar.AvatarController m_avatar = null;
	// デッキ内の選手IDリスト
	private List<int> m_decklist;
	// 交換枠
	private UserBox m_box = null;
	// はい押したから呼び出しコールバック
	private Callback m_callback = null;
	// 理由.
	private REASON m_reason = REASON.NON;
	// トレード.
	private CanvasTrade m_canvasTrade = null;
	// 選択された選手.
	private List<OwnedFootballerData> m_selectOwneds = null;
	// 選択された枠.
	private List<UserBoxTradeFootballer> m_selectBoxes = null;

	// はい押したから呼び出しコールバック型
	public delegate void Callback(OwnedFootballerData player, UserBox box);

	/**
	 * 交換不可時の理由.
	 */
	public enum REASON
	{
		/// <summary>
		/// Blocking reasons, written by IsTrade. NON is the only value for which IsTrade returns
		/// true.
		/// </summary>
		NON,			// 無し(交換可能).
		SPECIALITY,		// 特性ガチャ選手.
		MINE,			// 所持不可(急成長,Webガチャ).
		RARITY,			// レアリティ.
		ABROAD,			// 海外派遣.
		DECK,			// デッキにはいっている.
		SELECTED,		// トレードにすでに出品されている.
		SELECT,			// トレードで選択されてしまっている.
		PROTECT,		// プロテクトされている
	};

	//--------------------------
	// Awake.
	//--------------------------
	private void Awake()
	{
		// Badges and both buttons start hidden and all labels start empty, so a panel shows
		// nothing until SetPlayer turns the parts it fills back on.
		if( eImageFlag != null ) eImageFlag.gameObject.SetActive( false );
		if( eImagePosition != null ) eImagePosition.gameObject.SetActive( false );
		if( eImageSpeciality != null ) eImageSpeciality.gameObject.SetActive( false );
		if( eImageRarity != null ) eImageRarity.gameObject.SetActive( false );
		if( eTextLevel != null ) eTextLevel.text = string.Empty;
		if( eTextLevelNum != null ) eTextLevelNum.text = string.Empty;
		if( eTextLimit != null ) eTextLimit.text = string.Empty;
		if( eTextPlayer != null ) eTextPlayer.text = string.Empty;
		if( eTextParameter != null ) eTextParameter.text = string.Empty;
		if( eTextAwake != null ) eTextAwake.text = string.Empty;
		if( eButtonYes != null ) eButtonYes.gameObject.SetActive( false );
		if( eButtonInfo != null ) eButtonInfo.gameObject.SetActive( false );
		return;
	}

	//--------------------------
	// OnEnable.
	//--------------------------
	void OnEnable()
	{
		if( eTextYesBtn != null )
		{
			// The confirm button label is set again each time the panel is enabled.
			eTextYesBtn.text = TextDataManager.Change( "MSG_TRADE_B_INVESTMENT" );
		}
		return;
	}

	//--------------------------
	// OnApplicationQuit.
	//--------------------------
	private void OnApplicationQuit()
	{
		// Removes only this component, not its GameObject.
		Destroy( this );
		return;
	}

	//--------------------------
	public void Clear( bool isOwned = true )
	{
		// Textures are dropped but the image objects keep their active state. SetPlayer switches
		// them on again.
		if( eImageFlag != null ) { eImageFlag.texture = null; }
		if( eImagePosition != null ) { eImagePosition.texture = null; }
		if( eImageSpeciality != null ) { eImageSpeciality.texture = null; }
		if( eImageRarity != null ) { eImageRarity.texture = null; }
		if( eTextLevel != null ) { eTextLevel.text = string.Empty; }
		if( eTextLevelNum != null ) { eTextLevelNum.text = string.Empty; }
		if( eTextLimit != null ) { eTextLimit.text = string.Empty; }
		if( eTextPlayer != null ) { eTextPlayer.text = string.Empty; }
		if( eTextParameter != null ) { eTextParameter.text = string.Empty; }
		if( eTextAwake != null ) { eTextAwake.text = string.Empty; }
		if( m_owned != null )
		{
			// With isOwned true the sub-data of the footballer object is cleared in place, so any
			// other holder of the same object also loses it. Pass false when the object is still
			// in use elsewhere.
			if( isOwned == true )
			{
				m_owned.pcData = null;
				m_owned.commonData = null;
				m_owned.dynamicData = null;
				m_owned.levelData = null;
			}
			m_owned = null;
		}
		if( m_player != null )
		{
			m_player = null;
		}
		if( m_avatar != null )
		{
			// The avatar is a child created by CreateAvatar, so it is destroyed here. A later
			// SetPlayer then builds a new one.
			Destroy( m_avatar.gameObject );
			m_avatar = null;
		}
		if( m_decklist != null ) { m_decklist = null; }
		if( m_box != null ) { m_box = null; }
		if( m_canvasTrade != null ) { m_canvasTrade = null; }
		// The selection lists belong to the caller. Only the references are dropped here, so the
		// caller's lists keep their contents.
		if( m_selectOwneds != null ) { m_selectOwneds = null; }
		if( m_selectBoxes != null ) { m_selectBoxes = null; }
	}

	//--------------------------
	// キャンバストレードインスタンスセット.
	//--------------------------
	public void SetCanvasTrade( CanvasTrade canvasTrade )
	{
		m_canvasTrade = canvasTrade;
	}

	//--------------------------
	// 選手のセット.
	// player			: 選手.
	// select_owneds	: 選択された選手.
	// select_boxes		: 選択された枠.
	// type				: 呼び出し元.
	// callback			: はいコールバック.
	// box				: 交換枠.
	//--------------------------
	public void SetPlayer( OwnedFootballerData player, List<OwnedFootballerData> select_owneds, List<UserBoxTradeFootballer> select_boxes, ProfileWindow.Type type, Callback callback = null, UserBox box = null )
	{
		m_owned = player;
		m_selectOwneds = select_owneds;
		m_selectBoxes = select_boxes;
		m_profileType = type;
		m_callback = callback;
		m_box = box;
		// The avatar, Player and deck list are built only when no Player is held yet. Later calls
		// without Clear keep the first avatar and its deck list, which IsTrade reads for its DECK
		// check.
		if( m_player == null )
		{
			if( m_owned != null )
			{
				if( m_avatar == null )
				{
					m_avatar = m_owned.CreateAvatar( this.transform, null, false, 117 );
					m_avatarLoad = false;
					if( m_avatar != null )
					{
						m_player = m_avatar.gameObject.GetComponent<Player>();
					}
				}
				if( m_player != null )
				{
					m_player.m_OwnedFootballerID = m_owned.id;
					// The deck list holds the ids of the teams that field this player. IsTrade and
					// OnClickInfo read it; for example, two ids give a DECK reason and a two-line
					// dialog.
					m_decklist = TeamManager.CheckStartingMemberPlayer( m_player );
				}
			}
		}
		if(m_owned != null)
		{
			if(m_owned.commonData != null)
			{
				// The GameObject is named with the same name format as the player label.
				gameObject.name = String.Format( TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), m_owned.commonData.name, m_owned.commonData.playing_year);
				if( eImageFlag != null )
				{
					eImageFlag.gameObject.SetActive( true );
					GameCommonManager.SetNationalityImage( eImageFlag.gameObject, m_owned.commonData.nationality_id, true );
				}
				if( eImagePosition != null )
				{
					eImagePosition.gameObject.SetActive( true );
					GameCommonManager.SetPositionImage( eImagePosition.gameObject, m_owned.commonData.position_id );
				}
				if( eImageSpeciality != null )
				{
					// The specialty badge appears only when the footballer's specialty id differs
					// from the configured "none" id.
					if( m_owned.commonData.other_pc_footballers_specialty_id != GameConstantDataManager.Get( GameCommonManager.SPECIALTIEY_ID_NONE ).intValue )
					{
						eImageSpeciality.gameObject.SetActive( true );
						GameCommonManager.SetRarityShortImage( eImageSpeciality.gameObject, m_owned.commonData.other_pc_footballers_specialty_id );
					}
					else
					{
						eImageSpeciality.gameObject.SetActive( false );
					}
				}
				if( eImageRarity != null )
				{
					eImageRarity.gameObject.SetActive( true );
					GameCommonManager.SetRareStarImage( eImageRarity.gameObject, m_owned.commonData.rarity_id );
				}
				if( eTextLevel != null )
				{
					eTextLevel.text = TextDataManager.Change("MSG_COMMON_T_LEVEL");
				}
				if( eTextLevelNum != null )
				{
					eTextLevelNum.text = String.Format( TextDataManager.Change( "MSG_COMMON_T_LEVELNUM" ), m_owned.level.ToString() );
				}
				if( eTextLimit != null )
				{
					// 「排出限界(+X)」の文になる
					eTextLimit.text = String.Format( TextDataManager.Change( "MSG_TRADE_T_LIMITUPPER" ), m_owned.limit_break.ToString() );
					// 処置変更により消したので、表示を行わないように変更
					eTextLimit.gameObject.SetActive( false );
				}
				if( eTextPlayer != null )
				{
					// A name set by the user takes priority over the common data name. The playing
					// year is appended in both cases.
					if(m_owned.other_user_footballer_name != null)
					{
						eTextPlayer.text = String.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), 
														 m_owned.other_user_footballer_name,
														 m_owned.commonData.playing_year);
					}
					else
					{
						eTextPlayer.text = String.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), 
				                         				 m_owned.commonData.name, 
				                         				 m_owned.commonData.playing_year);
					}
				}
				if( eTextParameter != null )
				{
					eTextParameter.text = String.Format( TextDataManager.Change( "MSG_TRADE_T_PLAYERPOWER" ), m_owned.GetTotal().ToString() );
				}
				if( eTextAwake != null )
				{
					eTextAwake.text = String.Format(TextDataManager.Change( "MSG_COMMON_T_PLAYER_AWAKE" ), m_owned.awake_level.ToString());
					// The awakening label is filled in any case but shown only when the level is
					// above 0.
					eTextAwake.gameObject.SetActive((m_owned.awake_level > 0));
				}
				// The selection lists passed in are also stored in fields, so the profile close
				// callback can run the same check later. Exactly one of the confirm and info
				// buttons ends up visible.
				if( IsTrade(ref m_reason, select_owneds, select_boxes) == true )
				{
					if( eButtonYes != null ) eButtonYes.gameObject.SetActive( true );
					if( eButtonInfo != null ) eButtonInfo.gameObject.SetActive( false );
				}
				else
				{
					if( eButtonYes != null ) eButtonYes.gameObject.SetActive( false );
					if( eButtonInfo != null ) eButtonInfo.gameObject.SetActive( true );
				}
			}
		}
		return;
	}

	//--------------------------
	// クリック.
	//--------------------------
	public void OnClickPanel()
	{
		// The first click after SetPlayer, or after the profile has closed, replaces the avatar
		// with one built with the third CreateAvatar argument true. The Player component is
		// fetched again from the new avatar and its id, names and deck list are set again.
		if( m_avatarLoad == false )
		{
			if( m_avatar != null )
			{
				PlayerAvatar.AvatarController avatar = m_owned.CreateAvatar( this.transform, null, true, 117 );
				Destroy( m_avatar.gameObject );
				m_avatar = avatar;
			}
			if( m_avatar != null )
			{
				m_player = m_avatar.gameObject.GetComponent<Player>();
			}
			if( m_player != null )
			{
				m_player.m_OwnedFootballerID = m_owned.id;
				m_player.mName = m_owned.commonData.name;
				m_player.mUserFootballerName = m_owned.other_user_footballer_name;
				m_decklist = TeamManager.CheckStartingMemberPlayer( m_player );
			}
			m_avatarLoad = true;
		}
		if( m_owned != null )
		{
			// Refreshes the Player's values from the owned data before the profile window reads
			// them.
			m_player.SetParameter( m_owned );
		}
		
		ProfileWindow window = ProfileWindow.InstantiateProfileWindow();
		window.Init( m_player, (Player _player) =>
		            {
						// When the profile returns a Player, its user-given name updates this
						// label and the owned data. It is also copied into every
						// TradeConditionPanel under the trade canvas's own scroll area whose owned
						// footballer has the same id, and each of those panels is redrawn.
						if(_player != null)
						{
							if(_player.mUserFootballerName != null)
							{
								eTextPlayer.text = String.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), 
																 _player.mUserFootballerName,
									                             _player.mPlayingYear);
							}
							else
							{
								eTextPlayer.text = String.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), 
								                                 _player.mName,
								                                 _player.mPlayingYear);
							}
							m_owned.other_user_footballer_name = _player.mUserFootballerName;
							if( m_canvasTrade != null )
							{
								int trade_panel_num = m_canvasTrade.e_ObjMyScrollArea.transform.childCount;
								for( int i = 0; i < trade_panel_num; i++ )
								{
									TradeConditionPanel trade_panel = m_canvasTrade.e_ObjMyScrollArea.transform.GetChild( i ).GetComponent<TradeConditionPanel>();
									if( trade_panel != null )
									{
										if( trade_panel.GetTradePlayer()  != null )
										{
											if( trade_panel.GetTradePlayer().IsOwnedFootballer() == true && trade_panel.GetTradePlayer().GetOwnedFootballerData().id == _player.m_OwnedFootballerID )
											{
												trade_panel.GetTradePlayer().GetOwnedFootballerData().other_user_footballer_name = _player.mUserFootballerName;
												trade_panel.SetTradeCondition( trade_panel.GetTradePlayer(), null, true );
											}
										}
									}
								}
							}
						}
						// The check runs again with the stored selection lists, because the
						// profile may have changed the footballer's state. m_reason is updated for
						// OnClickInfo.
						if( IsTrade(ref m_reason, m_selectOwneds, m_selectBoxes) == true )
						{
							if( eButtonYes != null ) eButtonYes.gameObject.SetActive( true );
							if( eButtonInfo != null ) eButtonInfo.gameObject.SetActive( false );
						}
						else
						{
							if( eButtonYes != null ) eButtonYes.gameObject.SetActive( false );
							if( eButtonInfo != null ) eButtonInfo.gameObject.SetActive( true );
						}
						ProfileWindow.DeleteProfileWindow( window );
						if( m_owned != null )
						{
							// Once the window is deleted, the avatar goes back to one built with
							// the argument false and m_avatarLoad is reset, so the next click
							// rebuilds it.
							PlayerAvatar.AvatarController avatar = m_owned.CreateAvatar( this.transform, null, false, 117 );
							m_avatarLoad = false;
							Destroy( m_avatar.gameObject );
							m_avatar = avatar;
							if( m_avatar != null )
							{
								m_player = m_avatar.gameObject.GetComponent<Player>();
							}
						}
		}, m_profileType, m_box, ( ( m_reason == REASON.SELECT ) && true ), null, null );
		Sound.PlayDecideSE();
		return;
	}

	//--------------------------
	// はい押した.
	//--------------------------
	public void OnClickYes()
	{
		if( m_callback != null )
		{
			// Hands the footballer and exchange box to the caller. The panel itself changes
			// nothing.
			m_callback( m_owned, m_box );
		}
		Sound.PlayDecideSE();
		return;
	}

	//--------------------------
	// 情報押した.
	//--------------------------
	public void OnClickInfo()
	{
		StringBuilder message = new StringBuilder();
		string message_dialog = string.Empty;
		// SPECIALITY, MINE and RARITY share one message key, and SELECTED and SELECT share
		// another. NON falls to default and leaves the message empty.
		switch( m_reason )
		{
		case REASON.SPECIALITY:		// スペシャル.
				message.Append( String.Format(TextDataManager.Change("MSG_TRADE_D_IMPOSSIBLE01")) );
				message_dialog = message.ToString();
				break;
		case REASON.MINE:		// 特別排出.
				message.Append( String.Format(TextDataManager.Change("MSG_TRADE_D_IMPOSSIBLE01")) );
				message_dialog = message.ToString();
				break;
		case REASON.RARITY:		// レアリティ.
				message.Append( String.Format(TextDataManager.Change("MSG_TRADE_D_IMPOSSIBLE01")) );
				message_dialog = message.ToString();
				break;
		case REASON.ABROAD:		// 海外派遣.
				message.Append( String.Format(TextDataManager.Change("MSG_TRADE_D_IMPOSSIBLE02")) );
				message_dialog = message.ToString();
				break;
		case REASON.DECK:		// デッキ内.
				// Adds one line per team id in the deck list. A team GetTeamData does not find is
				// formatted with an empty name.
				foreach( int id in m_decklist )
				{
					if( message.Length > 0 ) { message.AppendLine(); }
					string team_name = string.Empty;
					TeamData team = GameStateManager.GetTeamData( id );
					if( team != null ) { team_name = team.deck_name; }
					message.Append( String.Format(TextDataManager.Change("MSG_TRADE_D_IMPOSSIBLE03"), team_name) );
				}
				message_dialog = message.ToString();
				break;
		case REASON.SELECTED:	// すでに出品されている.
				message.Append( String.Format(TextDataManager.Change("MSG_TRADE_D_IMPOSSIBLE04")) );
				message_dialog = message.ToString();
				break;
		case REASON.SELECT:		// すでに選択されている.
				message.Append( String.Format(TextDataManager.Change("MSG_TRADE_D_IMPOSSIBLE04")) );
				message_dialog = message.ToString();
				break;
		case REASON.PROTECT:	// プロテクト中.
				message.Append( String.Format(TextDataManager.Change("MSG_TRADE_D_IMPOSSIBLE05")) );
				message_dialog = message.ToString();
				break;
		default:
			break;
		}
		// A dialog opens only when a reason produced text. The decide sound plays either way.
		if( message_dialog.Length > 0 )
		{
			DialogManager.mInstance.CallAppliDialogBase( message_dialog,
														 BaseDialog.ButtonType.Ok,
														 delegate( Dialog dialog, int result )
														 {
															return;
														 } );
		}
		Sound.PlayDecideSE();
		return;
	}

	//==========================
	// 各処理の詳細.
	//==========================
	/**
	 * トレードできるかどうか.
	 */
	public bool IsTrade( ref REASON reason, List<OwnedFootballerData> select_owneds, List<UserBoxTradeFootballer> select_boxes )
	{
		// Each check returns at its first failure, so only one reason is reported. For example, a
		// footballer that is both in a deck and protected reports DECK.
		int specialty_sp = GameConstantDataManager.Get( GameCommonManager.LIMIT_SPECIALTY_SP ).intValue;
		int trade_rarity = GameConstantDataManager.Get( GameCommonManager.LIMIT_TRADE_RARLITY ).intValue;
		PcFootballerSpecialtiesData specialty = PcFootballerSpecialtiesDataManager.Get(m_owned.commonData.other_pc_footballers_specialty_id);
		PcFootballerSpecialtiesData specialty_ignore = PcFootballerSpecialtiesDataManager.Get(GameConstantDataManager.Get( GameCommonManager.SPECIALTIEY_ID_SP ).intValue );
		// 特性ガチャ選手.
		if( ( ( specialty_sp == 0 ) && ( specialty != null ) && ( specialty_ignore != null ) && ( specialty.seq == specialty_ignore.seq ) ) )
		{
			reason = REASON.SPECIALITY;
			return ( false );
		}
		// 所持不可選手.
		if( m_owned.IsCanTrade() == false )
		{
			reason = REASON.MINE;
			return ( false );
		}
		// レアリティ.
		if( trade_rarity > 0 && m_owned.commonData.rarity_id > trade_rarity )
		{
			reason = REASON.RARITY;
			return ( false );
		}
		// 所持不可選手.
		if( GameCommonManager.IsCanTrade( m_owned ) == false )
		{
			// A failure of this shared trade check is also reported as RARITY.
			reason = REASON.RARITY;
			return ( false );
		}
		// 海外派遣不可選手.
		if( m_owned.IsAbroad() == true )
		{
			reason = REASON.ABROAD;
			return ( false );
		}
		// デッキにはいっている (a present box's footballer, id 0, is owned by no team: a team's empty slots read 0 too).
		if( m_owned.id != 0 && m_decklist != null && m_decklist.Count > 0 )
		{
			reason = REASON.DECK;
			return ( false );
		}
		// トレードにすでに乗っている.
		if( m_owned.IsTrade() == true )
		{
			reason = REASON.SELECTED;
			return ( false );
		}
		// 交換枠(選手)に入っている.
		// 交換枠(枠)に入っている.
		if( select_owneds != null || select_boxes != null )
		{
			// A footballer counts as already selected when any selected footballer has the same
			// id.
			if( select_owneds != null && select_owneds.Count > 0 )
			{
				foreach( OwnedFootballerData owned in select_owneds )
				{
					if( owned.id == m_owned.id )
					{
						reason = REASON.SELECT;
						return ( false );
					}
				}
			}
			if( select_boxes != null && select_boxes.Count > 0 )
			{
				foreach( UserBoxTradeFootballer user_box in select_boxes )
				{
					// A box counts as already selected when any selected trade entry carries this
					// panel's box id.
					if( user_box.user_box_id == m_box.id )
					{
						reason = REASON.SELECT;
						return ( false );
					}
				}
			}
		}
		// プロテクト中.
		if( m_owned.IsProtect() == true )
		{
			reason = REASON.PROTECT;
			return ( false );
		}
		reason = REASON.NON;
		return ( true );
	}
}
