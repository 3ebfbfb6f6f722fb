/*
 * Drives the login bonus panel. InitBonus hides every sub-panel, shows the one for the chosen
 * BONUS mode, and fills the secretary window with a message built from
 * LoginBonusScene.mLoginBonusAll. It then sets a title image picked by the mode's enum value. The
 * message is an intro line, a page break, then one line per reward item, split into pages of
 * ePageLineCount lines. The window and the secretary window register with BackButtonManager, and a
 * back press or secretary tap runs OnButtonClickAreaSecretary, which sets a flag that callers poll
 * with IsClickAreaSecretary and reset with ClearClickAreaSecretary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace Login
{
	public class LoginBonusWindow : MonoBehaviour {
		public LoginBonusScene		eLoginBonusScene;
		public ComebackBonus		eComebackBonus;
		public NormalBonus			eNormalBonus;
		public SpecialBonus			eSpecialBonus;
		public SpecialNextBonus		eSpecialNextBonus;
		public ContinuesBonus		eContinuesBonus;

		public Text					eTextSpecialDays;
		public Text					eTextSpecial;
		public SecretaryWindow		eSecretaryWindow;
		public RawImage				eImageTitle;


		/// <summary>
		/// Set by OnButtonClickAreaSecretary and stays true until ClearClickAreaSecretary resets
		/// it; InitBonus does not touch it.
		/// </summary>
		private bool				m_secretary_clicked				= false;

		/// <summary>
		/// Number of reward lines per secretary page; it is the modulus in
		/// setStringBuilderLoginItems, so it must stay at least 1.
		/// </summary>
		[Range(1, 6)]
		public int					ePageLineCount					= 4;

		/// <summary>
		/// The values double as indexes into TITLE_TEXTURE_NAME; NUM equals the number of real
		/// modes and gets no title.
		/// </summary>
		public enum BONUS {
			COMEBACK = 0,
			NORMAL,
			SPECIAL,
			CONTINUES,

			NUM,
		}


		private BONUS				m_bonus_mode					= BONUS.NORMAL;


		/// <summary>
		/// Indexed by BONUS value: COMEBACK uses the first name, NORMAL the second, SPECIAL the
		/// third and CONTINUES the fourth, so reordering either the enum or this array changes
		/// which title each mode shows.
		/// </summary>
		private readonly string[]	TITLE_TEXTURE_NAME				= { "LoginTitle02", "LoginTitle00", "LoginTitle01", "LoginTitle03" };


		/// <summary>
		/// Destroys only this component, not its GameObject.
		/// </summary>
		private void OnApplicationQuit() {
			Destroy( this );
		}


		/// <summary>
		/// Each enable registers the window for back-button handling and starts with every panel
		/// hidden and cleared.
		/// </summary>
		private void OnEnable() {
			BackButtonManager.Instance.AddList(gameObject,false);
			all_screen_off();
		}

		public void 
		Exit()
		{
			// Undoes the AddList from OnEnable; only the window itself is removed here, not the
			// secretary window.
			BackButtonManager.Instance.DeleteList(gameObject);
		}	
		private void Update()
		{
			// Each frame lets BackButtonManager route a back press for this window to the same
			// handler as a secretary tap.
			BackButtonManager.Instance.BackButtonProc(gameObject,OnButtonClickAreaSecretary);
		}	


		///	ボーナス初期化
		public void InitBonus( BONUS bonus_mode, int index, bool immediate = false ) {
			// The mode is stored and every panel hidden before the chosen one is shown, so the
			// previous mode's panel never stays visible.
			m_bonus_mode = bonus_mode;

			all_screen_off();
			// SPECIAL and NUM match no case, so for them only the hiding and the title step run;
			// index is read only for CONTINUES.
			switch( m_bonus_mode ) {
				case BONUS.COMEBACK:	init_comeback( immediate );			break;
				case BONUS.NORMAL:		init_normal( immediate );			break;
				case BONUS.CONTINUES:	init_continues( index, immediate );	break;
			}
			// Guards the array index: NUM (4), or any cast value past the array, skips the title
			// and leaves the image as it was.
			if( m_bonus_mode < (BONUS)TITLE_TEXTURE_NAME.Length ) {
				set_title_texture( TITLE_TEXTURE_NAME[(int)m_bonus_mode] );
			}
		}

		///	クリア
		public void Clear() {
			// Unlike all_screen_off, this empties content without hiding anything, and it also
			// clears eSpecialNextBonus, both texts and the title texture.
			if( eComebackBonus != null ) {
				eComebackBonus.Clear();
			}
			if( eNormalBonus != null ) {
				eNormalBonus.Clear();
			}
			if( eSpecialBonus != null ) {
				eSpecialBonus.Clear();
			}
			if( eSpecialNextBonus != null ) {
				eSpecialNextBonus.Clear();
			}
			if( eContinuesBonus != null ) {
				eContinuesBonus.Clear();
			}
			if( eTextSpecialDays != null ) {
				eTextSpecialDays.text = string.Empty;
			}
			if( eTextSpecial != null ) {
				eTextSpecial.text = string.Empty;
			}
			if( eImageTitle != null ) {
				eImageTitle.texture = null;
			}
		}



		///	一旦すべて非表示
		private void all_screen_off() {
			// The four bonus panels other than eSpecialNextBonus are hidden and then cleared;
			// eSpecialNextBonus is only hidden, and the secretary window is hidden.
			if( eSecretaryWindow != null ) {
				eSecretaryWindow.gameObject.SetActive( false );
			}
			if( eComebackBonus != null ) {
				eComebackBonus.gameObject.SetActive( false );
				eComebackBonus.Clear();
			}
			if( eNormalBonus != null ) {
				eNormalBonus.gameObject.SetActive( false );
				eNormalBonus.Clear();
			}
			if( eSpecialBonus != null ) {
				eSpecialBonus.gameObject.SetActive( false );
				eSpecialBonus.Clear();
			}
			if( eSpecialNextBonus != null ) {
				eSpecialNextBonus.gameObject.SetActive( false );
			}
			if( eContinuesBonus != null ) {
				eContinuesBonus.gameObject.SetActive( false );
				eContinuesBonus.Clear();
			}
		}


		///	カムバックログインボーナス初期化
		private void init_comeback( bool immediate = false ) {
			// The three init routines share one pattern: activate the panel and pass immediate
			// through, build the secretary text, then wire the callback and start the animation.
			// Each call pushes the secretary window onto BackButtonManager, and only
			// OnButtonClickAreaSecretary removes it.
			if( eComebackBonus != null ) {
				eComebackBonus.gameObject.SetActive( true );
				eComebackBonus.Init( immediate );
			}
			if( eSecretaryWindow != null ) {
				eSecretaryWindow.gameObject.SetActive( true );

				StringBuilder builder = new StringBuilder();
				builder.Append( A.CommonUtil.Format( GameStateManager.GetAssistantMessage( "MSG_LOGBO_S_COMEBACK_GETITEMS" ) ) );
				// The page break keeps the intro message on its own page, so reward lines start on
				// the next one.
				builder.Append( SecretaryManager.CODE_NEW_PAGE );

				setStringBuilderLoginItems( LoginBonusScene.mLoginBonusAll.mComeback.login_comeback_items, ePageLineCount, ref builder );

				eSecretaryWindow.SetAwardItemData( null );
				eSecretaryWindow.SetMessage( builder.ToString() );
				eSecretaryWindow.SetCallback( OnButtonClickAreaSecretary );
				eSecretaryWindow.StartAnimation();
				eSecretaryWindow.gameObject.SetActive( true );
				BackButtonManager.Instance.AddList(eSecretaryWindow.gameObject,false);
			}
			if( eTextSpecialDays != null ) {
				eTextSpecialDays.gameObject.SetActive( false );
			}
		}

		///	通常ログインボーナス初期化
		private void init_normal( bool immediate = false ) {
			if( eNormalBonus != null ) {
				eNormalBonus.gameObject.SetActive( true );
				eNormalBonus.Init( immediate );
			}
			if( eSecretaryWindow != null ) {
				eSecretaryWindow.gameObject.SetActive( true );

				StringBuilder builder = new StringBuilder();
				builder.Append( A.CommonUtil.Format( GameStateManager.GetAssistantMessage( "MSG_LOGBO_S_NORMAL_GETITEMS" ) ) );
				builder.Append( SecretaryManager.CODE_NEW_PAGE );

				// get_normal_index picks the entry for today's login day and falls back to entry
				// 0.
				setStringBuilderLoginItems( LoginBonusScene.mLoginBonusAll.mNormal.login_bonus_five_days[get_normal_index()].login_bonus_item, ePageLineCount, ref builder );

				eSecretaryWindow.SetAwardItemData(null);
				eSecretaryWindow.SetMessage( builder.ToString() );
				eSecretaryWindow.SetCallback( OnButtonClickAreaSecretary );
				eSecretaryWindow.StartAnimation();
				eSecretaryWindow.gameObject.SetActive( true );
				BackButtonManager.Instance.AddList(eSecretaryWindow.gameObject,false);
			}
			if( eTextSpecialDays != null ) {
				eTextSpecialDays.gameObject.SetActive( false );
			}
		}

		///	連続ログインボーナス初期化
		private void init_continues( int index, bool immediate = false ) {
			// 連続ログインボーナスが取得可能な場合
			if( eContinuesBonus != null ) {
				eContinuesBonus.gameObject.SetActive( true );
				eContinuesBonus.Init( index, immediate );
			}
			if( eSecretaryWindow != null ) {
				eSecretaryWindow.gameObject.SetActive( true );

				StringBuilder builder = new StringBuilder();
				// index selects the login_continues entry; its continue_day fills the message's
				// format argument, and the same entry supplies the items listed below.
				builder.Append( A.CommonUtil.Format( GameStateManager.GetAssistantMessage( "MSG_LOGBO_S_CONTINUATION_GETITEMS" ), LoginBonusScene.mLoginBonusAll.mContinue.login_continues[index].continue_day ) );
				builder.Append( SecretaryManager.CODE_NEW_PAGE );

				setStringBuilderLoginItems( LoginBonusScene.mLoginBonusAll.mContinue.login_continues[index].login_continue_items, ePageLineCount, ref builder );

				eSecretaryWindow.SetAwardItemData(null);
				eSecretaryWindow.SetMessage( builder.ToString() );
				eSecretaryWindow.SetCallback( OnButtonClickAreaSecretary );
				eSecretaryWindow.StartAnimation();
				eSecretaryWindow.gameObject.SetActive( true );
				BackButtonManager.Instance.AddList(eSecretaryWindow.gameObject,false);
			}
			if( eTextSpecialDays != null ) {
				eTextSpecialDays.gameObject.SetActive( false );
			}
		}


		///	タイトルテクスチャ表示
		private void set_title_texture( string title_image ) {
			Texture	texture	= null;

			// A null or empty name hides the image. Otherwise the image is shown even if loading
			// returns null, and in that case it keeps whatever texture it already had.
			if( string.IsNullOrEmpty( title_image ) ) {
				if( eImageTitle != null ) {
					eImageTitle.gameObject.SetActive( false );
				}
			} else {
				texture	= LoginBonusScene.LoadLanguageTexture( title_image );
				if( eImageTitle != null ) {
					if( texture != null ) {
						eImageTitle.texture = texture;
					}
					eImageTitle.gameObject.SetActive( true );
				}
			}
		}


		///	テキストに表示するログインアイテム情報を取得する
		private static void setStringBuilderLoginItems( List< LoginItem > items, int page_count, ref StringBuilder builder ) {
			// is_valid turns true after the first non-null item, so no separator comes before the
			// first written line. Before each later index, a page break goes in when i is a
			// multiple of page_count and a newline otherwise. With page_count 4 and six items,
			// items 1–3 get newlines, item 4 a page break and item 5 a newline. i counts every
			// slot, and once is_valid is set a separator is written even for a null slot or an
			// unmatched target_type.
			bool					is_valid			= false;

			for( int i = 0; i < items.Count; i++ ) {
				if( is_valid ) {
					if( i % page_count == 0 ) {
						builder.Append( SecretaryManager.CODE_NEW_PAGE );
					} else {
						builder.AppendLine();
					}
				}
				if( items[i] != null ) {
					//	ＰＣ選手
					if( items[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue ) {
						OwnedFootballerData	player	= new OwnedFootballerData( 0, 0, OwnedFootballerType.Pc, items[i].target_value );
						player.SetupMyTeam( items[i].cnt );
						if( player != null ) {
							setStringBuilderPlayerInfo( player, ref builder );
						}
					//	アイテム
					} else if( items[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue ) {
						ItemData	item	= ItemDataManager.Get( items[i].target_value );
						if( item != null ) {
							setStringBuilderItemInfo( item, items[i].cnt, ref builder );
						}
					//	限定選手
					} else if( items[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue ) {
						// A MaxFootballerData entry is shown through its pc_footballer_id with the
						// data applied, so it uses the same message formats as a PC player.
						MaxFootballerData	player	= MaxFootballerDataManager.Get( items[i].target_value );
						if( player != null ) {
							OwnedFootballerData	footballer	= new OwnedFootballerData( 0, 0, OwnedFootballerType.Pc, player.pc_footballer_id );
							footballer.SetupMaxFootballer( player );
							if( footballer != null ) {
								setStringBuilderPlayerInfo( footballer, ref builder );
							}
						}
					}
					is_valid = true;
				}
			}
		}

		///	テキストに表示する選手情報を取得する
		private static void setStringBuilderPlayerInfo( OwnedFootballerData player, ref StringBuilder builder ) {
			// Uses the SP message (specialty, name, playing year) when a specialty with a non-null
			// name is found, and otherwise the NOSP message with name and playing year only.
			PcFootballerSpecialtiesData	specialty	= PcFootballerSpecialtiesDataManager.Get( player.commonData.other_pc_footballers_specialty_id );

			if( player != null ) {
				if( specialty != null && specialty.name != null ) {
					builder.Append( A.CommonUtil.Format( GameStateManager.GetAssistantMessage( "MSG_LOGBO_S_REWARD_PLAYER_SP" ), specialty.name , player.commonData.name, player.commonData.playing_year ) );
				} else {
					builder.Append( A.CommonUtil.Format( GameStateManager.GetAssistantMessage( "MSG_LOGBO_S_REWARD_PLAYER_NOSP" ), player.commonData.name, player.commonData.playing_year ) );
				}
			}
		}

		///	テキストに表示するアイテム情報を取得する
		private static void setStringBuilderItemInfo( ItemData item, int count, ref StringBuilder builder ) {
			if( item != null ) {
				// count is converted to text before formatting, so the message receives it as a
				// string.
				builder.Append( A.CommonUtil.Format( GameStateManager.GetAssistantMessage( "MSG_LOGBO_S_REWARD_ITEM" ), item.name, count.ToString() ) );
			}
		}


		///	本日の通常ログインボーナスの prefabファイルデータの配列添え字を取得する
		private int get_normal_index() {
			// Returns the first entry whose login_day equals get_login_bonus_day and which has at
			// least one reward item, or 0 if none matches. For example, with entries for days 1–5
			// in order and get_login_bonus_day 3, it returns 2.
			for( int i = 0; i < LoginBonusScene.mLoginBonusAll.mNormal.login_bonus_five_days.Count; i++ ) {
				if( LoginBonusScene.mLoginBonusAll.mNormal.login_bonus_five_days[i] != null && LoginBonusScene.mLoginBonusAll.mNormal.login_bonus_five_days[i].login_day == LoginBonusScene.mLoginBonusAll.mNormal.get_login_bonus_day && 0 < LoginBonusScene.mLoginBonusAll.mNormal.login_bonus_five_days[i].login_bonus_item.Count ) {
					return i;
				}
			}
			return 0;
		}


		//	指定したプレゼント画面を非表示する
		public void ScreenOff( BONUS bonus_mode ) {
			// Hides and clears a single panel. Unlike all_screen_off, it leaves the secretary
			// window and eSpecialNextBonus alone, and NUM does nothing.
			switch( bonus_mode ) {
				case BONUS.COMEBACK:
					if( eComebackBonus != null ) {
						eComebackBonus.gameObject.SetActive( false );
						eComebackBonus.Clear();
					}
					break;
				case BONUS.NORMAL:
					if( eNormalBonus != null ) {
						eNormalBonus.gameObject.SetActive( false );
						eNormalBonus.Clear();
					}
					break;
				case BONUS.SPECIAL:
					if( eSpecialBonus != null ) {
						eSpecialBonus.gameObject.SetActive( false );
						eSpecialBonus.Clear();
					}
					break;
				case BONUS.CONTINUES:
					if( eContinuesBonus != null ) {
						eContinuesBonus.gameObject.SetActive( false );
						eContinuesBonus.Clear();
					}
					break;
			}
		}


		//	秘書エリアをクリックしたか
		public bool IsClickAreaSecretary() {
			return m_secretary_clicked;
		}

		//	秘書エリアのクリック情報をクリアする
		public void ClearClickAreaSecretary() {
			m_secretary_clicked = false;
		}

		//	秘書エリアをクリックした
		private void OnButtonClickAreaSecretary() {
			// Removes the secretary window from the back-button list that the init routines added
			// it to; callers see the click through IsClickAreaSecretary.
			m_secretary_clicked = true;
			BackButtonManager.Instance.DeleteList(eSecretaryWindow.gameObject);
		}

		//	未受取報酬があるか
		public bool IsUnclaimedPrize() {
			// True only when the scene reference is set and it reports today's first play.
			if( eLoginBonusScene != null && eLoginBonusScene.IsTodayFirstPlay() ) {
				return true;
			}
			return false;
		}
	}
}
