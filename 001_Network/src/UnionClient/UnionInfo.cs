/*
 * Drives a Unity settings screen for the current union, built from UnionMessenger's mGuild data.
 * It shows the union's name, nationality, stance, comment, language, member count, search number,
 * emblem and uniform items, and lets users who pass UnionUtility.IsGuildEdit change them or leave
 * or disband the union. Start fills the screen once. Button handlers only set m_state and reset
 * m_internalState to INIT. Update then runs the matching proc method one step per frame: INIT
 * opens a window, dialog or request, MAIN polls it until it ends, and TERM hands on. Every edit
 * ends in procUpdate, which may ask for confirmation, calls SaveGuild, waits until IsConnect is
 * false and reloads the screen. Dialog answers arrive in m_dialog_result through
 * CallBackDialogCommon and are polled there.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ClubInfoClient;

namespace UnionClient
{
	/// <summary>
	/// Runs one flow at a time: m_state picks which proc method Update calls and m_internalState is
	/// that method's current step, so every entry point sets both together.
	/// </summary>
	public class UnionInfo : MonoBehaviour
	{
		// 定数宣言
		// 文字列テーブル
		static readonly string[] m_ImageBtnChangeTextTable =
		{
			"MSG_CLUBINFO_B_CLUBSETTING9",		// エンブレム設定
			"MSG_CLUBINFO_B_CLUBSETTING2",		// FP PLAYER シャツ設定
			"MSG_CLUBINFO_B_CLUBSETTING3",		// FP PLAYER パンツ設定
			"MSG_CLUBINFO_B_CLUBSETTING4",		// FP PLAYER ソックス設定
			"MSG_CLUBINFO_B_CLUBSETTING5",		// KP PALYER シャツ設定
			"MSG_CLUBINFO_B_CLUBSETTING6",		// KP PLAYER パンツ設定
			"MSG_CLUBINFO_B_CLUBSETTING7",		// KP PLAYER ソックス設定
		};

		// 列挙型宣言
		// 状態
		private enum STATE
		{
			/// <summary>
			/// In IDLE, Update does nothing but clear and hide a footballer preview that is still
			/// active; every flow returns here when it finishes or is cancelled.
			/// </summary>
			IDLE,
			NATIONALITY,
			STANCE,
			COMMENT,
			LANGUAGE,
			EMBLEM,
			SHIRT_FP,
			PANTS_FP,
			SOCKS_FP,
			SHIRT_GK,
			PANTS_GK,
			SOCKS_GK,
			/// <summary>
			/// UPDATE is entered from the TERM step of every edit state and is the only state that
			/// calls SaveGuild.
			/// </summary>
			UPDATE,
			/// <summary>
			/// The confirm states only show a dialog and branch on m_dialog_result; the LEAVE and
			/// DISBAND states send the request and show the result.
			/// </summary>
			LEAVE_CONFIRM,
			LEAVE,
			DISBAND_CONFIRM,
			DISBAND,
		}
		// 内部状態
		private enum INTERNAL_STATE
		{
			/// <summary>
			/// The proc methods treat these as steps: INIT sets up a window or request once, MAIN
			/// polls it every frame, and TERM finishes and moves m_state on.
			/// </summary>
			INIT,
			MAIN,
			TERM,
		}
		// 入力ボタン
		private enum ImageBtn
		{
			/// <summary>
			/// Order matches m_ImageBtnChangeTextTable, whose entry ii titles e_ImageButton[ii];
			/// NUM (7) sizes the default array and bounds the loops over the slots.
			/// </summary>
			EMBLEM,
			SHIRT_FP,
			PANTS_FP,
			SOCKS_FP,
			SHIRT_GK,
			PANTS_GK,
			SOCKS_GK,
			NUM,
		}

		/// <summary>
		/// Title and value pair for read-only rows such as the member count and the union number.
		/// </summary>
		[System.Serializable]public struct InfoText
		{
			public Text title;
			public Text text;
		}

		/// <summary>
		/// Row whose value is written to both text and buttonText; textDataUpdate shows or hides
		/// the button object according to IsGuildEdit.
		/// </summary>
		[System.Serializable]public struct ButtonText
		{
			public Text title;
			public Text text;
			public Button button;
			public Text buttonText;
		}

		/// <summary>
		/// One design slot: image holds the item's texture, text holds the tap hint for editors
		/// only, and button is enabled only for editors.
		/// </summary>
		[System.Serializable]public struct ImageButton
		{
			public Text title;
			public RawImage image;
			public Text text;
			public Button button;
		}

		public Text e_TitleSceneNameText;
		public Text e_TitleUnionNameText;
		public RawImage e_TitleNationality;
		public ButtonText e_Nationality;
		public ButtonText e_Stance;
		public ButtonText e_Comment;
		public ButtonText e_Language;
		public InfoText e_Member;
		public InfoText e_UnionId;
		public Button e_OKButton;
		public Text e_OKButtonText;
		public Button e_LeaveButton;
		public Text e_LeaveButtonText;
		public Button e_DisbandButton;
		/// <summary>
		/// Start sets its mLocked from the member count, and OnClickDisband reads it to refuse
		/// disbanding.
		/// </summary>
		public LockImage e_DisbandLockImage;
		public Text e_DisbandButtonText;

		/// <summary>
		/// Unity's serializer replaces this initializer with the inspector's array, so its length
		/// can differ from NUM; clear and setupImageButtonText check Length, but the
		/// imageDataUpdate methods index it directly and need at least NUM entries.
		/// </summary>
		public ImageButton[] e_ImageButton = new ImageButton[(int)ImageBtn.NUM];

		public UnionMessageWindow e_UnionMessageWindow;
		public UnionDesignSelectWindow e_UnionDesignWindow;
		public Footballer e_Footballer;
		/// <summary>
		/// Touch input for footballerRotate; rotation runs only when this, e_RectImage and
		/// e_RectAvater are all assigned.
		/// </summary>
		public Flick e_Flick;
		public RectTransform e_RectAvater;
		public RectTransform e_RectImage;
		/// <summary>
		/// Degrees of Y rotation per unit of horizontal flick delta; footballerRotate shows a
		/// worked value.
		/// </summary>
		public float e_FlickMagnification = 0.2f;

		/// <summary>
		/// Model ids for the preview, read once in Start; the field-player flows pass
		/// m_fieldPlayerId to e_Footballer.Init and the keeper flows pass m_goalKeeperId.
		/// </summary>
		int m_fieldPlayerId;
		int m_goalKeeperId;

		/// <summary>
		/// Working uniform sets fed to e_Footballer while previewing; each uniform flow reloads its
		/// set from the guild in INIT and then writes the item under the cursor into it whenever
		/// the selection changes.
		/// </summary>
		FieldGuildUniformItems       m_fieldUniformItems;
		KeeperGuildUniformItems      m_keeperUniformItems;

		public ChoiceOkWindow e_SelectWindowPrefab;
		/// <summary>
		/// List window instantiated from e_SelectWindowPrefab for nationality, stance and language;
		/// it exists only from INIT until the end of MAIN, when it is destroyed and set back to
		/// null.
		/// </summary>
		ChoiceOkWindow m_selectWindow;

		UnionScene m_unionScene;
		STATE m_state;
		INTERNAL_STATE m_internalState;

		/// <summary>
		/// Working copies of the guild settings: getId loads them from mGuild, a confirmed choice
		/// overwrites one of them, and procUpdate sends all of them in a single SaveGuild call.
		/// </summary>
		int m_nationalityId = 0;
		int m_stanceId = 0;
		string m_comment;
		int m_languageId = 0;
		int m_emblemId = 0;
		int m_shirtFpId = 0;
		int m_pantsFpId = 0;
		int m_socksFpId = 0;
		int m_shirtGkId = 0;
		int m_pantsGkId = 0;
		int m_socksGkId = 0;

		/// <summary>
		/// Text key for the confirmation dialog of the next procUpdate; null means save without
		/// asking, which the emblem and uniform flows use.
		/// </summary>
		string m_confirm_text = null;
		/// <summary>
		/// Last dialog answer stored by CallBackDialogCommon; -1 means no answer yet, and each flow
		/// resets it to -1 before opening a dialog so an older answer is not read as the new one.
		/// </summary>
		int m_dialog_result = -1;
		/// <summary>
		/// Union name captured before a leave or disband request, for the result message shown
		/// afterwards.
		/// </summary>
		string m_unionName = null;

		void Awake(){}

		/// <summary>
		/// Fills the screen in a fixed order: clear blanks every field first, and getId must run
		/// before textDataUpdate and the image updates because they read the working ids it loads.
		/// </summary>
		void Start()
		{
			// 初期設定
			m_state = STATE.IDLE;
			m_internalState = INTERNAL_STATE.INIT;
			m_confirm_text = null;

			// フットボーラーのIDを取得する
			m_fieldPlayerId = ClubInfoDesignSelectWindow.GetPreviewFootballerID(true);
			m_goalKeeperId = ClubInfoDesignSelectWindow.GetPreviewFootballerID(false);

			// 初期化処理
			clear();

			// IDの取得
			getId();

			// テキストセットアップ
			setupText();

			// 入力ボタンの説明文のセットアップ
			setupImageButtonText();

			// ユニオン参加時の措置
			UserData userData = GameStateManager.mUserData.mValue;
			// Buttons are switched only when both a messenger and user data exist; otherwise they
			// keep the active state set up in the scene.
			if (UnionMessenger.IsInstance == true && userData != null)
			{
				UnionMessenger unionMessenger = UnionMessenger.Instance;
				if (e_OKButton != null)
				{
					e_OKButton.gameObject.SetActive(true);
				}

				if (e_LeaveButton != null)
				{
					// UnionUtility decides from the guild and the user id whether each of the
					// leave and disband buttons is offered.
					bool canLeave = UnionUtility.IsLeave( unionMessenger.mGuild, userData.user_id );
					e_LeaveButton.gameObject.SetActive(canLeave);
				}

				if (e_DisbandButton != null)
				{
					bool canDisband = UnionUtility.IsDisband( unionMessenger.mGuild, userData.user_id );
					e_DisbandButton.gameObject.SetActive(canDisband);
				}

				if (e_DisbandLockImage != null)
				{
					// A member count of 1 leaves disband unlocked and 2 or more locks it;
					// OnClickDisband then shows a refusal instead of asking for confirmation.
					e_DisbandLockImage.mLocked = ( unionMessenger.mGuild.guild_member_count > 1 ); 
				}
			}

			// テキストデータ更新
			textDataUpdate();

			// 各種イメージ更新
			imageDataUpdateEmblem();
			imageDataUpdateShirtFP();
			imageDataUpdatePantsFP();
			imageDataUpdateSocksFP();
			imageDataUpdateShirtGK();
			imageDataUpdatePantsGK();
			imageDataUpdateSocksGK();

			// 各種ウィンドウの非表示
			if (e_UnionMessageWindow != null)
			{
				// The message window, design window and footballer preview start hidden; the proc
				// methods open them when needed.
				e_UnionMessageWindow.gameObject.SetActive(false);
			}

			if(e_UnionDesignWindow != null)
			{
				e_UnionDesignWindow.gameObject.SetActive(false);
			}

			// フットボーラー関連の非表示
			if(e_Footballer != null)
			{
				e_Footballer.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Advances the current flow by one step per frame; a flow that is waiting on an open
		/// window, a request or an unanswered dialog returns at once and is polled again on the
		/// next frame.
		/// </summary>
		void Update()
		{
			switch(m_state)
			{
			case STATE.IDLE:
				// フットボーラーの非表示
				if(e_Footballer != null && e_Footballer.gameObject.activeSelf == true)
				{
					// Clears and hides a preview left active when a uniform flow ended; the
					// activeSelf check makes this run once rather than on every idle frame.
					e_Footballer.Clear();
					e_Footballer.gameObject.SetActive(false);
				}
				break;
			case STATE.NATIONALITY:		procNationality();		break;
			case STATE.STANCE:			procStance();			break;
			case STATE.COMMENT:			procComment();			break;
			case STATE.LANGUAGE:		procLanguage();			break;
			case STATE.EMBLEM:			procEmblem();			break;
			case STATE.SHIRT_FP:		procShirtFP();			break;
			case STATE.PANTS_FP:		procPantsFP();			break;
			case STATE.SOCKS_FP:		procSocksFP();			break;
			case STATE.SHIRT_GK:		procShirtGK();			break;
			case STATE.PANTS_GK:		procPantsGK();			break;
			case STATE.SOCKS_GK:		procSocksGK();			break;
			case STATE.UPDATE:			procUpdate();			break;
			case STATE.LEAVE_CONFIRM:	procLeaveConfirm();		break;
			case STATE.LEAVE:			procLeave();			break;
			case STATE.DISBAND_CONFIRM:	procDisbandConfirm();	break;
			case STATE.DISBAND:			procDisband();			break;
			}
		}

		/// <summary>
		/// Must be called by the owning scene; without it OK does nothing and the leave and disband
		/// flows drop back to IDLE instead of changing screens.
		/// </summary>
		public void Init( UnionScene scene )
		{
			m_unionScene = scene;
		}

		// ボタンの処理
		public void OnClickNationality()
		{
			Sound.PlayDecideSE();

			// Resetting the internal step to INIT with the new state makes the next Update open
			// the chooser from its first step, even if another flow was partway through.
			m_state = STATE.NATIONALITY;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickStance()
		{
			Sound.PlayDecideSE();

			m_state = STATE.STANCE;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickComment()
		{
			Sound.PlayDecideSE();

			m_state = STATE.COMMENT;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickLanguage()
		{
			Sound.PlayDecideSE();

			m_state = STATE.LANGUAGE;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickEmblem()
		{
			Sound.PlayDecideSE();

			//クラブアイテムリストの取得
			UnionMessenger unionMessenger = UnionMessenger.Instance;
			// Starts the item list request; procEmblem's INIT waits while IsConnect reports true,
			// so the design window opens only after this request ends.
			unionMessenger.GetGuildItemStacks( 2 );

			m_state = STATE.EMBLEM;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickShirtFP()
		{
			Sound.PlayDecideSE();

			//クラブアイテムリストの取得
			UnionMessenger unionMessenger = UnionMessenger.Instance;
			// Each uniform button sends the same request with argument 1, and its proc waits on
			// IsConnect before opening the design window.
			unionMessenger.GetGuildItemStacks( 1 );

			m_state = STATE.SHIRT_FP;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickPantsFP()
		{
			Sound.PlayDecideSE();

			//クラブアイテムリストの取得
			UnionMessenger unionMessenger = UnionMessenger.Instance;
			unionMessenger.GetGuildItemStacks( 1 );

			m_state = STATE.PANTS_FP;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickSocksFP()
		{
			Sound.PlayDecideSE();

			//クラブアイテムリストの取得
			UnionMessenger unionMessenger = UnionMessenger.Instance;
			unionMessenger.GetGuildItemStacks( 1 );

			m_state = STATE.SOCKS_FP;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickShirtGK()
		{
			Sound.PlayDecideSE();

			//クラブアイテムリストの取得
			UnionMessenger unionMessenger = UnionMessenger.Instance;
			unionMessenger.GetGuildItemStacks( 1 );

			m_state = STATE.SHIRT_GK;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickPantsGK()
		{
			Sound.PlayDecideSE();

			//クラブアイテムリストの取得
			UnionMessenger unionMessenger = UnionMessenger.Instance;
			unionMessenger.GetGuildItemStacks( 1 );

			m_state = STATE.PANTS_GK;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickSocksGK()
		{
			Sound.PlayDecideSE();

			//クラブアイテムリストの取得
			UnionMessenger unionMessenger = UnionMessenger.Instance;
			unionMessenger.GetGuildItemStacks( 1 );

			m_state = STATE.SOCKS_GK;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickOK()
		{
			Sound.PlayDecideSE();

			// TOPへ戻る
			if (m_unionScene != null)
			{
				// Nothing is saved here; each edit is already sent when its flow passes through
				// procUpdate.
				m_unionScene.GoToUnionTop();
			}
		}

		public void OnClickLeave()
		{
			Sound.PlayDecideSE();

			// Only starts the confirmation; nothing is sent until procLeaveConfirm receives answer
			// 1.
			m_state = STATE.LEAVE_CONFIRM;
			m_internalState = INTERNAL_STATE.INIT;
		}

		public void OnClickDisband()
		{
			Sound.PlayDecideSE();

			// Example: with 3 members, Start set mLocked, so this shows the refusal dialog with an
			// empty callback and returns, leaving m_state unchanged.
			if( e_DisbandLockImage.mLocked == true )
			{
				DialogManager.mInstance.CallAppliDialogBase( A.CommonUtil.Format( TextDataManager.Change( "MSG_GUILD_D_CANNOTDISBAND" )), BaseDialog.ButtonType.Ok, (Dialog dialog, int result) => {} );
				return;
			}
			
			m_state = STATE.DISBAND_CONFIRM;
			m_internalState = INTERNAL_STATE.INIT;
		}
		
		// 画面の初期化
		private void clear()
		{
			// Blanks every text and texture so that rows the later steps skip, for example when no
			// guild is loaded, stay empty instead of showing prefab text; each target is
			// null-checked because any of them may be unassigned in the inspector.
			if (e_TitleUnionNameText != null)
			{
				e_TitleUnionNameText.text = string.Empty;
			}

			if (e_TitleNationality != null)
			{
				e_TitleNationality.texture = null;
			}

			if (e_Nationality.text != null)
			{
				e_Nationality.text.text = string.Empty;
			}

			if (e_Nationality.buttonText != null)
			{
				e_Nationality.buttonText.text = string.Empty;
			}

			if (e_Stance.text != null)
			{
				e_Stance.text.text = string.Empty;
			}

			if (e_Stance.buttonText != null)
			{
				e_Stance.buttonText.text = string.Empty;
			}

			if (e_Comment.text != null)
			{
				e_Comment.text.text = string.Empty;
			}

			if (e_Comment.buttonText != null)
			{
				e_Comment.buttonText.text = string.Empty;
			}

			if (e_Language.text != null)
			{
				e_Language.text.text = string.Empty;
			}

			if (e_Language.buttonText != null)
			{
				e_Language.buttonText.text = string.Empty;
			}

			if (e_Member.text != null)
			{
				e_Member.text.text = string.Empty;
			}

			if (e_UnionId.text != null)
			{
				e_UnionId.text.text = string.Empty;
			}

			// Bounded by both NUM and the array length, so a shorter inspector array is skipped
			// rather than indexed out of range.
			for (int ii = 0; ii < (int)ImageBtn.NUM; ++ii)
			{
				if (ii < e_ImageButton.Length)
				{
					if (e_ImageButton[ii].title != null)
					{
						e_ImageButton[ii].title.text = string.Empty;
					}

					if (e_ImageButton[ii].image != null)
					{
						e_ImageButton[ii].image.texture = null;
					}

					if (e_ImageButton[ii].text != null)
					{
						e_ImageButton[ii].text.text = string.Empty;
					}
				}
			}
		}
		
		//IDの取得
		void getId()
		{
			// Without a messenger or guild the working ids keep their current values (0 on the
			// first run); the three uniform ids of a set also stay unchanged when that set is
			// null.
			if (UnionMessenger.IsInstance == true)
			{
				UnionMessenger unionMessenger = UnionMessenger.Instance;
				if (unionMessenger.mGuild != null)
				{
					m_nationalityId = unionMessenger.mGuild.nationality_id;
					m_stanceId = unionMessenger.mGuild.guild_stance_id;
					m_comment = unionMessenger.mGuild.guild_comment;
					m_languageId = unionMessenger.mGuild.language_id;
					m_emblemId = unionMessenger.mGuild.guild_emblem_guild_item_id;

					if (unionMessenger.mGuild.field_guild_uniform_items != null)
					{
						m_shirtFpId = unionMessenger.mGuild.field_guild_uniform_items.shirt_guild_item_id;
						m_pantsFpId = unionMessenger.mGuild.field_guild_uniform_items.pants_guild_item_id;
						m_socksFpId = unionMessenger.mGuild.field_guild_uniform_items.socks_guild_item_id;
					}

					if (unionMessenger.mGuild.keeper_guild_uniform_items != null)
					{
						m_shirtGkId = unionMessenger.mGuild.keeper_guild_uniform_items.shirt_guild_item_id;
						m_pantsGkId = unionMessenger.mGuild.keeper_guild_uniform_items.pants_guild_item_id;
						m_socksGkId = unionMessenger.mGuild.keeper_guild_uniform_items.socks_guild_item_id;
					}
				}
			}
		}

		// テキストのセットアップ
		private void setupText()
		{
			// Writes only fixed labels, so Start calls it once and it is not repeated after saves,
			// unlike textDataUpdate.
			string text = string.Empty;

			// シーン名
			if (e_TitleSceneNameText != null)
			{
				text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILDCUP_T_UNIONSTATES"));
				e_TitleSceneNameText.text = text;
			}

			// 国
			if (e_Nationality.title != null)
			{
				text = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_T_COUNTRYOFCITIZENSHIP"));
				e_Nationality.title.text = text;
			}

			// スタンス
			if (e_Stance.title != null)
			{
				text = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_T_GUILDSTANCESPACETITLE1"));
				e_Stance.title.text = text;
			}

			// コメント欄
			if (e_Comment.title != null)
			{
				text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_T_COMMENT04"));
				e_Comment.title.text = text;
			}

			// 通話言語
			if (e_Language.title != null)
			{
				text = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGESPACETITLE1"));
				e_Language.title.text = text;
			}

			// 所属人数
			if (e_Member.title != null)
			{
				text = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_T_UNIONMEMBERNUM"));
				e_Member.title.text = text;
			}

			// ユニオンID
			if (e_UnionId.title != null)
			{
				text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_B_UNIONSEARCH"));
				e_UnionId.title.text = text;
			}

			// OKボタン
			if (e_OKButtonText != null)
			{
				text = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_B_OK"));
				e_OKButtonText.text = text;
			}

			// ユニオンから脱出ボタン
			if (e_LeaveButtonText != null)
			{
				text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_B_LEAVE"));
				e_LeaveButtonText.text = text;
			}

			// ユニオンを解除ボタン
			if (e_DisbandButtonText != null)
			{
				text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_B_BREAKUP"));
				e_DisbandButtonText.text = text;
			}
		}

		// テキストのセットアップ(イメージボタン)
		private void setupImageButtonText()
		{
			string title = string.Empty;
			// The tap hint is formatted once and shared by all seven slots.
			string text = A.CommonUtil.Format(TextDataManager.Change("MSG_CLUBINFO_T_TAPCHANGE"));

			UserData userData = GameStateManager.mUserData.mValue;
			if (UnionMessenger.IsInstance == true && userData != null)
			{
				UnionMessenger unionMessenger = UnionMessenger.Instance;
				// canEdit both sets the hint and enables the slot buttons, so users who fail
				// IsGuildEdit see the images with no hint and cannot open the design windows.
				bool canEdit = UnionUtility.IsGuildEdit( unionMessenger.mGuild, userData.user_id );

				for (int ii = 0; ii < (int)ImageBtn.NUM; ++ii)
				{
					if (ii < e_ImageButton.Length)
					{
						//タイトル
						if (e_ImageButton[ii].title != null)
						{
							// Table entry ii titles slot ii, which depends on the table and
							// ImageBtn keeping the same order.
							title = A.CommonUtil.Format(TextDataManager.Change(m_ImageBtnChangeTextTable[ii]));
							e_ImageButton[ii].title.text = title;
						}

						//説明
						if( canEdit )
						{
							if (e_ImageButton[ii].text != null)
							{
								e_ImageButton[ii].text.text = text;
							}
						}
						else
						{
							if( e_ImageButton[ii].text != null )
							{
								e_ImageButton[ii].text.text = string.Empty;
							}
						}


						//ボタン
						if (e_ImageButton[ii].button != null)
						{
							// Sets the Button component's enabled flag rather than hiding the
							// object, so the image stays visible to non-editors.
							e_ImageButton[ii].button.enabled = canEdit;
						}
					}
				}
			}
		}

		// 各テキストの更新
		private void textDataUpdate()
		{
			string text = string.Empty;

			// Rebuilds the value texts from the working fields, except the name, member count and
			// search number, which come straight from mGuild; Start calls it, and procUpdate calls
			// it again after each save or decline.
			UserData userData = GameStateManager.mUserData.mValue;
			if (UnionMessenger.IsInstance == true && userData != null)
			{
				UnionMessenger unionMessenger = UnionMessenger.Instance;
				bool canEdit = UnionUtility.IsGuildEdit( unionMessenger.mGuild, userData.user_id );

				if (unionMessenger.mGuild != null)
				{
					// ユニオン名
					if (e_TitleUnionNameText != null)
					{
						text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_T_GUILDNAME"), unionMessenger.mGuild.guild_name);
						e_TitleUnionNameText.text = text;
					}

					// 国
					NationalityData nationalityData = NationalityDataManager.Get(m_nationalityId);
					// When the id has no entry, the nationality row and icon keep their previous
					// contents and the button's visibility is left unchanged; stance behaves the
					// same way below.
					if( nationalityData != null )
					{
						// アイコン
						if(e_TitleNationality != null)
						{
							e_TitleNationality.texture = nationalityData.LoadIcon();
						}

						// テキスト
						text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_T_GUILDCOUNTRY"), nationalityData.name);
						if (e_Nationality.text != null)
						{
							e_Nationality.text.text = text;
						}

						if (e_Nationality.buttonText != null)
						{
							e_Nationality.buttonText.text = text;
						}

						// 主催権限があるかどうか
						if( e_Nationality.button != null )
						{
							e_Nationality.button.gameObject.SetActive(canEdit);
						}
					}

					// スタンス
					GuildStanceData guildStanceData = GuildStanceDataManager.Get(m_stanceId);
					if (guildStanceData != null)
					{
						text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_T_GUILDSTANCE"), guildStanceData.text);

						if (e_Stance.text != null)
						{
							e_Stance.text.text = text;
						}

						if (e_Stance.buttonText != null)
						{
							e_Stance.buttonText.text = text;
						}

						// 主催権限があるかどうか
						if( e_Stance.button != null )
						{
							e_Stance.button.gameObject.SetActive(canEdit);
						}
					}

					// コメント
					text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_T_GUILDMESSAGE"), m_comment);
					// The comment row has no lookup, unlike nationality and stance, so it is
					// always refreshed.
					if (e_Comment.text != null)
					{
						e_Comment.text.text = text;
					}

					if (e_Comment.buttonText != null)
					{
						e_Comment.buttonText.text = text;
					}

					// 主催権限があるかどうか
					if( e_Comment.button != null )
					{
						e_Comment.button.gameObject.SetActive(canEdit);
					}

					// 通話言語
					text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_T_GUILDLANGUAGE"), UnionUtility.GetUnionLanguageName(m_languageId));

					if (e_Language.text != null)
					{
						e_Language.text.text = text;
					}

					if (e_Language.buttonText != null)
					{
						e_Language.buttonText.text = text;
					}

					// 主催権限があるかどうか
					if( e_Language.button != null )
					{
						e_Language.button.gameObject.SetActive(canEdit);
					}

					// ユニオン人数
					if (e_Member.text != null)
					{
						// The two format arguments are the current count and the MAX_GUILD_USER
						// constant; for example, 12 members with a constant of 30 fill them with
						// 12 and 30.
						text = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_B_GUILDMEMBERS_NUM"), unionMessenger.mGuild.guild_member_count, GameConstantDataManager.Get("MAX_GUILD_USER").intValue);
						e_Member.text.text = text;
					}

					// ユニオンID
					if (e_UnionId.text != null)
					{
						text = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_T_UNIONNUMBER"), unionMessenger.mGuild.guild_search_no);
						e_UnionId.text.text = text;
					}
				}
			}
		}

		// イメージデータの更新(表彰)
		void imageDataUpdateEmblem()
		{
			// Each of the seven image loaders looks up its working id and replaces the slot
			// texture only when the item exists; an unknown id leaves the previous texture, which
			// is null after clear on the first run.
			GuildItemsData data = GuildItemsDataManager.Get(m_emblemId);
			if (data != null)
			{
				e_ImageButton[(int)ImageBtn.EMBLEM].image.texture = data.LoadImage();
			}
		}

		// イメージデータの更新(FP シャツ)
		void imageDataUpdateShirtFP()
		{
			GuildItemsData data = GuildItemsDataManager.Get(m_shirtFpId);
			if (data != null)
			{
				e_ImageButton[(int)ImageBtn.SHIRT_FP].image.texture = data.LoadImage();
			}
		}

		// イメージデータの更新(FP パンツ)
		void imageDataUpdatePantsFP()
		{
			GuildItemsData data = GuildItemsDataManager.Get(m_pantsFpId);
			if (data != null)
			{
				e_ImageButton[(int)ImageBtn.PANTS_FP].image.texture = data.LoadImage();
			}
		}

		// イメージデータの更新(FP ソックス)
		void imageDataUpdateSocksFP()
		{
			GuildItemsData data = GuildItemsDataManager.Get(m_socksFpId);
			if (data != null)
			{
				e_ImageButton[(int)ImageBtn.SOCKS_FP].image.texture = data.LoadImage();
			}
		}

		// イメージデータの更新(KP シャツ)
		void imageDataUpdateShirtGK()
		{
			GuildItemsData data = GuildItemsDataManager.Get(m_shirtGkId);
			if (data != null)
			{
				e_ImageButton[(int)ImageBtn.SHIRT_GK].image.texture = data.LoadImage();
			}
		}
		
		// イメージデータの更新(KP パンツ)
		void imageDataUpdatePantsGK()
		{
			GuildItemsData data = GuildItemsDataManager.Get(m_pantsGkId);
			if (data != null)
			{
				e_ImageButton[(int)ImageBtn.PANTS_GK].image.texture = data.LoadImage();
			}
		}
		
		// イメージデータの更新(KP ソックス)
		void imageDataUpdateSocksGK()
		{
			GuildItemsData data = GuildItemsDataManager.Get(m_socksGkId);
			if (data != null)
			{
				e_ImageButton[(int)ImageBtn.SOCKS_GK].image.texture = data.LoadImage();
			}
		}

		// 処理：国の変更
		private void procNationality()
		{
			// INIT builds and opens the chooser, MAIN waits for it to end, and TERM hands over to
			// procUpdate with the country confirmation text.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					//真ん中の要素座標を取得
					int index = 0;

					//国リスト作成
					List<NationalityData> nationalityDataList = new List<NationalityData>();
					// The choice list is copied so that names can be paired with ids;
					// getNationalityId later calls MakeChoiceList again and relies on it returning
					// the same order.
					nationalityDataList.AddRange( NationalityDataManager.MakeChoiceList() );

					//カーソル位置探してリスト作成
					List<string> list = new List<string>();
					// index starts at 0, so the cursor rests on the first entry when
					// m_nationalityId is not in the list; with ids [5, 8, 12] and m_nationalityId
					// 8, index becomes 1, the list count taken before that name is added.
					index = list.Count;
					for( int ii = 0; ii < nationalityDataList.Count; ++ii )
					{
						if( m_nationalityId == nationalityDataList[ii].id )
						{
							index = list.Count;
						}
						
						list.Add( nationalityDataList[ii].name );
					}

					//ウィンドウを開く
					m_selectWindow = Instantiate(e_SelectWindowPrefab);
					m_selectWindow.OpenWindow(null);
					m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.NATIONALITY);
					m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_REGIONSELECT_T_002"));
					m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE"));
					m_selectWindow.Add(list);
					// Select is given the position in the list just added, and SetScrollPosition
					// follows it so the view starts at that entry.
					m_selectWindow.Select( index, false );
					m_selectWindow.SetScrollPosition();
					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				// IsEnd is polled every frame; the window is destroyed on both confirm and cancel,
				// and m_selectWindow is set to null so this check fails until a new window is
				// made.
				if(m_selectWindow != null && m_selectWindow.IsEnd() == true)
				{
					if(m_selectWindow.IsCancel() == false)
					{
						// The chosen position is mapped back to an id; the new id stays local
						// until procUpdate saves it.
						m_nationalityId = getNationalityId( m_selectWindow.GetSelectedIndex() );
						m_internalState = INTERNAL_STATE.TERM;
					}
					else
					{
						// IDLEに戻す
						m_state = STATE.IDLE;
						m_internalState = INTERNAL_STATE.INIT;
					}

					Destroy(m_selectWindow.gameObject);
					m_selectWindow = null;
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					// A non-null m_confirm_text makes procUpdate ask before saving.
					m_confirm_text = "MSG_GUILD_D_GUILDINFO12_COUNTRY";
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：スタンスの変更
		private void procStance()
		{
			// Follows the same INIT, MAIN, TERM steps as procNationality and uses
			// GuildStanceDataManager.MakeList both for the names here and inside getStanceId.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					//真ん中の要素座標を取得
					int index = 0;

					//リスト作成
					List<GuildStanceData> stanceDataList = GuildStanceDataManager.MakeList();

					//カーソル位置探してリスト作成
					List<string> list = new List<string>();
					// The cursor falls back to 0 when m_stanceId is not found in the list.
					index = list.Count;
					for( int ii = 0; ii < stanceDataList.Count; ++ii )
					{
						if( m_stanceId == stanceDataList[ii].id )
						{
							index = list.Count;
						}
						list.Add( stanceDataList[ii].text );
					}

					//ウィンドウ開く
					m_selectWindow = Instantiate(e_SelectWindowPrefab);
					m_selectWindow.OpenWindow(null);
					m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.STANCE);
					m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_STANCELIST"));
					m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_STANCEGUIDE"));
					m_selectWindow.Add(list);
					m_selectWindow.Select( index, false );
					m_selectWindow.SetScrollPosition();

					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				if(m_selectWindow != null && m_selectWindow.IsEnd() == true)
				{
					if(m_selectWindow.IsCancel() == false)
					{
						m_stanceId = getStanceId( m_selectWindow.GetSelectedIndex() );
						m_internalState = INTERNAL_STATE.TERM;
					}
					else
					{
						// IDLEに戻す
						m_state = STATE.IDLE;
						m_internalState = INTERNAL_STATE.INIT;
					}

					Destroy(m_selectWindow.gameObject);
					m_selectWindow = null;
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					m_confirm_text = "MSG_GUILD_D_GUILDINFO12";
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：コメントの変更
		private void procComment()
		{
			// Uses the scene's e_UnionMessageWindow instead of an instantiated list; when that
			// window is unassigned the flow goes straight back to IDLE.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					if(e_UnionMessageWindow != null)
					{
						if (e_UnionMessageWindow.e_InputMessage != null)
						{
							// The input is prefilled with the current comment passed through the
							// MSG_GUILD_T_GUILDMESSAGE format, the same way textDataUpdate
							// displays it.
							e_UnionMessageWindow.e_InputMessage.text = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_T_GUILDMESSAGE"), m_comment);
						}

						e_UnionMessageWindow.Open();
						m_internalState = INTERNAL_STATE.MAIN;
					}
					else
					{
						// IDLEに戻す
						m_state = STATE.IDLE;
						m_internalState = INTERNAL_STATE.INIT;
					}
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					if (e_UnionMessageWindow != null && e_UnionMessageWindow.IsEnd() == true)
					{
						// ウィンドウをしまう前に代入を行う
						if (e_UnionMessageWindow.IsCancel() == false)
						{
							// The typed text becomes m_comment as entered, and textDataUpdate
							// formats it again for display after the save.
							m_comment = e_UnionMessageWindow.e_InputMessage.text;
							m_internalState = INTERNAL_STATE.TERM;
						}
						else
						{
							// IDLEに戻す
							m_state = STATE.IDLE;
							m_internalState = INTERNAL_STATE.INIT;
						}

						// Close runs for both outcomes; the window stays in the scene and is
						// reused by the next comment edit.
						e_UnionMessageWindow.Close();
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					m_confirm_text = "MSG_GUILD_D_GUILDINFO5";
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：通話言語の変更
		private void procLanguage()
		{
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					//真ん中の要素座標を取得
					int index = 0;
					
					//リスト作成
					List<LanguageData> languageList = LanguageDataManager.MakeList();
					
					//カーソル位置探してリスト作成
					List<string> list = new List<string>();
					// If m_languageId matches no entry, index stays 0, which is the entry for
					// language id 0.
					index = list.Count;
					// Entry 0 is an extra item for language id 0 placed ahead of the data list, so
					// every list position is one more than its languageList index. Example: with
					// languages A (id 3) and B (id 7), the list is [name for 0, A, B],
					// m_languageId 7 puts the cursor at 2, and getLanguageId(2) returns
					// languageList[1].id, which is 7.
					list.Add( UnionUtility.GetUnionLanguageName( 0 ) );
					for( int ii = 0; ii < languageList.Count; ++ii )
					{
						if( m_languageId == languageList[ii].id )
						{
							index = list.Count;
						}
						list.Add( languageList[ii].name );
					}
					
					//ウィンドウ開く
					m_selectWindow = Instantiate(e_SelectWindowPrefab);
					m_selectWindow.OpenWindow(null);
					m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.LANGUAGE);
					m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_LANGUAGELIST"));
					m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_LANGUAGEGUIDE"));
					m_selectWindow.Add(list);
					m_selectWindow.Select( index, false );
					m_selectWindow.SetScrollPosition();
					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					if(m_selectWindow != null && m_selectWindow.IsEnd() == true)
					{
						if(m_selectWindow.IsCancel() == false)
						{
							// getLanguageId undoes the shift of one that the extra first entry
							// adds.
							m_languageId = getLanguageId( m_selectWindow.GetSelectedIndex() );
							m_internalState = INTERNAL_STATE.TERM;
						}
						else
						{
							// IDLEに戻す
							m_state = STATE.IDLE;
							m_internalState = INTERNAL_STATE.INIT;
						}
						
						Destroy(m_selectWindow.gameObject);
						m_selectWindow = null;
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					m_confirm_text = "MSG_GUILD_D_GUILDINFO12_LANGUAGE";
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：エンブレムの変更
		private void procEmblem()
		{
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					//通信中の場合何もしない
					if( UnionMessenger.Instance.IsConnect() == true )
					{
						// While the request started in OnClickEmblem is still in flight, this
						// leaves the switch and stays in INIT, so the step is retried on the next
						// frame.
						break;
					}

					if (e_UnionDesignWindow != null)
					{
						// デザイン用ウィンドウのオープン
						e_UnionDesignWindow.Init("MSG_COMMON_T_TITLE_EMBLEMSET", "MSG_CLUBINFO_T_EMBLEMSELECT", "MSG_GUILD_D_GUILDINFO4", UnionDesignSelectWindow.MODE.EMBLEM, 0, -1);
						// The window is first set up in emblem mode, then given the current id
						// with SelectId, then initialised again with its own GetSelect result;
						// every design flow uses this same order.
						e_UnionDesignWindow.SelectId(m_emblemId);
						e_UnionDesignWindow.Init(e_UnionDesignWindow.GetSelect());
						e_UnionDesignWindow.Open();
					}

					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					if (e_UnionDesignWindow != null && e_UnionDesignWindow.IsEnd() == true)
					{
						if (e_UnionDesignWindow.IsCancel() == false)
						{
							m_emblemId = e_UnionDesignWindow.GetSelectedId();
							m_internalState = INTERNAL_STATE.TERM;
						}
						else
						{
							// IDLEに戻す
							m_state = STATE.IDLE;
							m_internalState = INTERNAL_STATE.INIT;
						}

						e_UnionDesignWindow.Close();
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					// Emblems need no confirmation, so procUpdate saves as soon as it reaches
					// MAIN.
					m_confirm_text = null;
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：FPシャツの変更
		private void procShirtFP()
		{
			// Works like procEmblem, but also shows a rotating footballer preview that follows the
			// item under the cursor before it is confirmed.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					//通信中の場合何もしない
					if( UnionMessenger.Instance.IsConnect() == true )
					{
						break;
					}

					if (e_UnionDesignWindow != null)
					{
						// デザイン用ウィンドウのオープン
						e_UnionDesignWindow.Init("MSG_COMMON_T_TITLE_FPUNIFORMSET", "MSG_CLUBINFO_T_UNIFORMSELECT", "MSG_GUILD_D_GUILDINFO3", UnionDesignSelectWindow.MODE.UNIFORM_SHIRT, 0, 0);
						e_UnionDesignWindow.SelectId(m_shirtFpId);
						e_UnionDesignWindow.Init(e_UnionDesignWindow.GetSelect());
						e_UnionDesignWindow.Open();
					}

					// フットボーラー関係の取得(FP)
					if (UnionMessenger.IsInstance == true)
					{
						UnionMessenger unionMessenger = UnionMessenger.Instance;
						if (unionMessenger.mGuild != null)
						{
							// The working field set is reloaded from the guild each time the flow
							// starts, so the preview begins from the saved uniform and not from an
							// earlier preview.
							m_fieldUniformItems = unionMessenger.mGuild.field_guild_uniform_items;
						}
					}

					// フットボーラーのセットを行う(FP)
					if(e_Footballer != null)
					{
						// The preview uses the field player id with true; the keeper flows pass
						// m_goalKeeperId with false.
						e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_fieldPlayerId, true, -1, true);
					}

					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					// Rotation is applied on every MAIN frame before the window is checked.
					footballerRotate();

					// フットボーラーの表示(FP)
					if (e_Footballer.gameObject.activeSelf == false)
					{
						// Shows the model here, one frame after any Init, because the change
						// branch below hides it before reinitialising.
						e_Footballer.gameObject.SetActive(true);
					}

					if (e_UnionDesignWindow != null)
					{
						if (e_UnionDesignWindow.IsEnd() == true)
						{
							if (e_UnionDesignWindow.IsCancel() == false)
							{
								// GetSelectedId supplies the confirmed id for the working field,
								// while the preview set below is fed from GetSelectId.
								m_shirtFpId = e_UnionDesignWindow.GetSelectedId();
								m_internalState = INTERNAL_STATE.TERM;
							}
							else
							{
								// IDLEに戻す
								m_state = STATE.IDLE;
								m_internalState = INTERNAL_STATE.INIT;
							}
							
							e_UnionDesignWindow.Close();

							// フットボーラーの更新(FP)
							m_fieldUniformItems.shirt_guild_item_id = e_UnionDesignWindow.GetSelectId();
							e_Footballer.gameObject.SetActive(false);
						}
						else
						{
							int itemId = e_UnionDesignWindow.GetSelectId();

							// フットボーラーの更新(FP)
							if (m_fieldUniformItems.shirt_guild_item_id != itemId)
							{
								e_Footballer.gameObject.SetActive(false);
								m_fieldUniformItems.shirt_guild_item_id = itemId;
								e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_fieldPlayerId, true, -1, true);
							}
						}
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					m_confirm_text = null;
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：FPパンツの変更
		private void procPantsFP()
		{
			// Same steps as procShirtFP, using UNIFORM_PANTS, m_pantsFpId and pants_guild_item_id.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					//通信中の場合何もしない
					if( UnionMessenger.Instance.IsConnect() == true )
					{
						break;
					}

					if (e_UnionDesignWindow != null)
					{
						// デザイン用ウィンドウのオープン
						e_UnionDesignWindow.Init("MSG_COMMON_T_TITLE_FPUNIFORMSET", "MSG_CLUBINFO_T_UNIFORMSELECT", "MSG_GUILD_D_GUILDINFO3", UnionDesignSelectWindow.MODE.UNIFORM_PANTS, 0, 0);
						e_UnionDesignWindow.SelectId(m_pantsFpId);
						e_UnionDesignWindow.Init(e_UnionDesignWindow.GetSelect());
						e_UnionDesignWindow.Open();
					}

					// フットボーラー関係の取得(FP)
					if (UnionMessenger.IsInstance == true)
					{
						UnionMessenger unionMessenger = UnionMessenger.Instance;
						if (unionMessenger.mGuild != null)
						{
							m_fieldUniformItems = unionMessenger.mGuild.field_guild_uniform_items;
						}
					}

					// フットボーラーのセットを行う(FP)
					if(e_Footballer != null)
					{
						e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_fieldPlayerId, true, -1, true);
					}

					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					footballerRotate();

					// フットボーラーの表示(FP)
					if (e_Footballer.gameObject.activeSelf == false)
					{
						e_Footballer.gameObject.SetActive(true);
					}

					if (e_UnionDesignWindow != null)
					{
						if (e_UnionDesignWindow.IsEnd() == true)
						{
							if (e_UnionDesignWindow.IsCancel() == false)
							{
								m_pantsFpId = e_UnionDesignWindow.GetSelectedId();
								m_internalState = INTERNAL_STATE.TERM;
							}
							else
							{
								// IDLEに戻す
								m_state = STATE.IDLE;
								m_internalState = INTERNAL_STATE.INIT;
							}

							e_UnionDesignWindow.Close();

							// フットボーラーの更新(FP)
							m_fieldUniformItems.pants_guild_item_id = e_UnionDesignWindow.GetSelectId();
							e_Footballer.gameObject.SetActive(false);
						}
						else
						{
							int itemId = e_UnionDesignWindow.GetSelectId();

							// フットボーラーの更新(FP)
							if (m_fieldUniformItems.pants_guild_item_id != itemId)
							{
								e_Footballer.gameObject.SetActive(false);
								m_fieldUniformItems.pants_guild_item_id = itemId;
								e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_fieldPlayerId, true, -1, true);
							}
						}
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					m_confirm_text = null;
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：FPソックスの変更
		private void procSocksFP()
		{
			// Same steps as procShirtFP, using UNIFORM_SOCKS, m_socksFpId and socks_guild_item_id.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					//通信中の場合何もしない
					if( UnionMessenger.Instance.IsConnect() == true )
					{
						break;
					}

					if (e_UnionDesignWindow != null)
					{
						// デザイン用ウィンドウのオープン
						e_UnionDesignWindow.Init("MSG_COMMON_T_TITLE_FPUNIFORMSET", "MSG_CLUBINFO_T_UNIFORMSELECT", "MSG_GUILD_D_GUILDINFO3", UnionDesignSelectWindow.MODE.UNIFORM_SOCKS, 0, 0);
						e_UnionDesignWindow.SelectId(m_socksFpId);
						e_UnionDesignWindow.Init(e_UnionDesignWindow.GetSelect());
						e_UnionDesignWindow.Open();
					}

					// フットボーラー関係の取得(FP)
					if (UnionMessenger.IsInstance == true)
					{
						UnionMessenger unionMessenger = UnionMessenger.Instance;
						if (unionMessenger.mGuild != null)
						{
							m_fieldUniformItems = unionMessenger.mGuild.field_guild_uniform_items;
						}
					}

					// フットボーラーのセットを行う(FP)
					if(e_Footballer != null)
					{
						e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_fieldPlayerId, true, -1, true);
					}

					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					footballerRotate();

					// フットボーラーの表示(FP)
					if (e_Footballer.gameObject.activeSelf == false)
					{
						e_Footballer.gameObject.SetActive(true);
					}

					if (e_UnionDesignWindow != null)
					{
						if (e_UnionDesignWindow.IsEnd() == true)
						{
							if (e_UnionDesignWindow.IsCancel() == false)
							{
								m_socksFpId = e_UnionDesignWindow.GetSelectedId();
								m_internalState = INTERNAL_STATE.TERM;
							}
							else
							{
								// IDLEに戻す
								m_state = STATE.IDLE;
								m_internalState = INTERNAL_STATE.INIT;
							}

							e_UnionDesignWindow.Close();

							// フットボーラーの更新(FP)
							m_fieldUniformItems.socks_guild_item_id = e_UnionDesignWindow.GetSelectId();
							e_Footballer.gameObject.SetActive(false);
						}
						else
						{
							int itemId = e_UnionDesignWindow.GetSelectId();

							// フットボーラーの更新(FP)
							if (m_fieldUniformItems.socks_guild_item_id != itemId)
							{
								e_Footballer.gameObject.SetActive(false);
								m_fieldUniformItems.socks_guild_item_id = itemId;
								e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_fieldPlayerId, true, -1, true);
							}
						}
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					m_confirm_text = null;
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：シャツ
		private void procShirtGK()
		{
			// Keeper version of procShirtFP: it reloads m_keeperUniformItems and previews with
			// m_goalKeeperId and false, and its design window Init call differs from the field one
			// only in the fifth argument.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					//通信中の場合何もしない
					if( UnionMessenger.Instance.IsConnect() == true )
					{
						break;
					}

					if (e_UnionDesignWindow != null)
					{
						// デザイン用ウィンドウのオープン
						e_UnionDesignWindow.Init("MSG_COMMON_T_TITLE_FPUNIFORMSET", "MSG_CLUBINFO_T_UNIFORMSELECT", "MSG_GUILD_D_GUILDINFO3", UnionDesignSelectWindow.MODE.UNIFORM_SHIRT, 1, 0);
						e_UnionDesignWindow.SelectId(m_shirtGkId);
						e_UnionDesignWindow.Init(e_UnionDesignWindow.GetSelect());
						e_UnionDesignWindow.Open();
					}

					// フットボーラー関係の取得(GK)
					if (UnionMessenger.IsInstance == true)
					{
						UnionMessenger unionMessenger = UnionMessenger.Instance;
						if (unionMessenger.mGuild != null)
						{
							m_keeperUniformItems = unionMessenger.mGuild.keeper_guild_uniform_items;
						}
					}

					// フットボーラーのセットを行う(GK)
					if(e_Footballer != null)
					{
						e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_goalKeeperId, false, -1, true);
					}

					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					footballerRotate();

					// フットボーラーの表示(GK)
					if (e_Footballer.gameObject.activeSelf == false)
					{
						e_Footballer.gameObject.SetActive(true);
					}

					if (e_UnionDesignWindow != null)
					{
						if (e_UnionDesignWindow.IsEnd() == true)
						{
							if (e_UnionDesignWindow.IsCancel() == false)
							{
								m_shirtGkId = e_UnionDesignWindow.GetSelectedId();
								m_internalState = INTERNAL_STATE.TERM;
							}
							else
							{
								// IDLEに戻す
								m_state = STATE.IDLE;
								m_internalState = INTERNAL_STATE.INIT;
							}
							
							e_UnionDesignWindow.Close();

							// フットボーラーの更新(GK)
							m_keeperUniformItems.shirt_guild_item_id = e_UnionDesignWindow.GetSelectId();
							e_Footballer.gameObject.SetActive(false);
						}
						else
						{
							int itemId = e_UnionDesignWindow.GetSelectId();

							// フットボーラーの更新(GK)
							if (m_keeperUniformItems.shirt_guild_item_id != itemId)
							{
								e_Footballer.gameObject.SetActive(false);
								m_keeperUniformItems.shirt_guild_item_id = itemId;
								e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_goalKeeperId, false, -1, true);
							}
						}
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					m_confirm_text = null;
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：パンツの変更
		private void procPantsGK()
		{
			// Same keeper steps as procShirtGK, using UNIFORM_PANTS, m_pantsGkId and
			// pants_guild_item_id.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					//通信中の場合何もしない
					if( UnionMessenger.Instance.IsConnect() == true )
					{
						break;
					}

					if (e_UnionDesignWindow != null)
					{
						// デザイン用ウィンドウのオープン
						e_UnionDesignWindow.Init("MSG_COMMON_T_TITLE_FPUNIFORMSET", "MSG_CLUBINFO_T_UNIFORMSELECT", "MSG_GUILD_D_GUILDINFO3", UnionDesignSelectWindow.MODE.UNIFORM_PANTS, 1, 0);
						e_UnionDesignWindow.SelectId(m_pantsGkId);
						e_UnionDesignWindow.Init(e_UnionDesignWindow.GetSelect());
						e_UnionDesignWindow.Open();
					}

					// フットボーラー関係の取得(GK)
					if (UnionMessenger.IsInstance == true)
					{
						UnionMessenger unionMessenger = UnionMessenger.Instance;
						if (unionMessenger.mGuild != null)
						{
							m_keeperUniformItems = unionMessenger.mGuild.keeper_guild_uniform_items;
						}
					}

					// フットボーラーのセットを行う(GK)
					if(e_Footballer != null)
					{
						e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_goalKeeperId, false, -1, true);
					}

					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					footballerRotate();

					// フットボーラーの表示(GK)
					if (e_Footballer.gameObject.activeSelf == false)
					{
						e_Footballer.gameObject.SetActive(true);
					}

					if (e_UnionDesignWindow != null)
					{
						if (e_UnionDesignWindow.IsEnd() == true)
						{
							if (e_UnionDesignWindow.IsCancel() == false)
							{
								m_pantsGkId = e_UnionDesignWindow.GetSelectedId();
								m_internalState = INTERNAL_STATE.TERM;
							}
							else
							{
								// IDLEに戻す
								m_state = STATE.IDLE;
								m_internalState = INTERNAL_STATE.INIT;
							}

							e_UnionDesignWindow.Close();

							// フットボーラーの更新(GK)
							m_keeperUniformItems.pants_guild_item_id = e_UnionDesignWindow.GetSelectId();
							e_Footballer.gameObject.SetActive(false);
						}
						else
						{
							int itemId = e_UnionDesignWindow.GetSelectId();

							// フットボーラーの更新(GK)
							if (m_keeperUniformItems.pants_guild_item_id != itemId)
							{
								e_Footballer.gameObject.SetActive(false);
								m_keeperUniformItems.pants_guild_item_id = itemId;
								e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_goalKeeperId, false, -1, true);
							}
						}
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					m_confirm_text = null;
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：ソックスの変更
		private void procSocksGK()
		{
			// Same keeper steps as procShirtGK, using UNIFORM_SOCKS, m_socksGkId and
			// socks_guild_item_id.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					//通信中の場合何もしない
					if( UnionMessenger.Instance.IsConnect() == true )
					{
						break;
					}

					if (e_UnionDesignWindow != null)
					{
						// デザイン用ウィンドウのオープン
						e_UnionDesignWindow.Init("MSG_COMMON_T_TITLE_FPUNIFORMSET", "MSG_CLUBINFO_T_UNIFORMSELECT", "MSG_GUILD_D_GUILDINFO3", UnionDesignSelectWindow.MODE.UNIFORM_SOCKS, 1, 0);
						e_UnionDesignWindow.SelectId(m_socksGkId);
						e_UnionDesignWindow.Init(e_UnionDesignWindow.GetSelect());
						e_UnionDesignWindow.Open();
					}

					// フットボーラー関係の取得(GK)
					if (UnionMessenger.IsInstance == true)
					{
						UnionMessenger unionMessenger = UnionMessenger.Instance;
						if (unionMessenger.mGuild != null)
						{
							m_keeperUniformItems = unionMessenger.mGuild.keeper_guild_uniform_items;
						}
					}

					// フットボーラーのセットを行う(GK)
					if(e_Footballer != null)
					{
						e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_goalKeeperId, false, -1, true);
					}

					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					footballerRotate();

					// フットボーラーの表示(GK)
					if (e_Footballer.gameObject.activeSelf == false)
					{
						e_Footballer.gameObject.SetActive(true);
					}

					if (e_UnionDesignWindow != null)
					{
						if (e_UnionDesignWindow.IsEnd() == true)
						{
							if (e_UnionDesignWindow.IsCancel() == false)
							{
								m_socksGkId = e_UnionDesignWindow.GetSelectedId();
								m_internalState = INTERNAL_STATE.TERM;
							}
							else
							{
								// IDLEに戻す
								m_state = STATE.IDLE;
								m_internalState = INTERNAL_STATE.INIT;
							}
							
							e_UnionDesignWindow.Close();

							// フットボーラーの更新(GK)
							m_keeperUniformItems.socks_guild_item_id = e_UnionDesignWindow.GetSelectId();
							e_Footballer.gameObject.SetActive(false);
						}
						else
						{
							int itemId = e_UnionDesignWindow.GetSelectId();

							// フットボーラーの更新(GK)
							if (m_keeperUniformItems.socks_guild_item_id != itemId)
							{
								e_Footballer.gameObject.SetActive(false);
								m_keeperUniformItems.socks_guild_item_id = itemId;
								e_Footballer.Init(m_fieldUniformItems, m_keeperUniformItems, m_goalKeeperId, false, -1, true);
							}
						}
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					m_confirm_text = null;
					m_state = STATE.UPDATE;
					m_internalState = INTERNAL_STATE.INIT;
				}
				break;
			}
		}

		// 処理：更新
		private void procUpdate()
		{
			// Shared save step for every edit flow: INIT may ask for confirmation, MAIN sends
			// SaveGuild or gives up, and TERM waits for the messenger and then reloads the screen.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					m_dialog_result = -1;
					// Without a confirm text no dialog is shown, and MAIN proceeds on its first
					// frame because a null m_confirm_text counts as consent.
					if (m_confirm_text != null)
					{
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(m_confirm_text), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon);
					}
					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					// Answer 1, or no confirmation at all, leads to a save; answers 2 and 3 skip
					// it; -1 keeps waiting while the dialog is open.
					if (m_dialog_result == 1 || m_confirm_text == null)
					{
						if (UnionMessenger.IsInstance == true)
						{
							UnionMessenger unionMessenger = UnionMessenger.Instance;
							if (unionMessenger.mGuild != null)
							{
								// フットボーラー関係の取得
								FieldGuildUniformItems field_guild_uniform_items = unionMessenger.mGuild.field_guild_uniform_items;
								if (field_guild_uniform_items != null)
								{
									// The working uniform ids are copied into the guild's own
									// uniform objects, which are then passed to SaveGuild along
									// with the other working fields.
									field_guild_uniform_items.shirt_guild_item_id = m_shirtFpId;
									field_guild_uniform_items.pants_guild_item_id = m_pantsFpId;
									field_guild_uniform_items.socks_guild_item_id = m_socksFpId;
								}

								KeeperGuildUniformItems keeper_guild_uniform_items = unionMessenger.mGuild.keeper_guild_uniform_items;
								if (keeper_guild_uniform_items != null)
								{
									keeper_guild_uniform_items.shirt_guild_item_id = m_shirtGkId;
									keeper_guild_uniform_items.pants_guild_item_id = m_pantsGkId;
									keeper_guild_uniform_items.socks_guild_item_id = m_socksGkId;
								}

								unionMessenger.SaveGuild( field_guild_uniform_items, keeper_guild_uniform_items, m_nationalityId, m_languageId, m_emblemId, m_stanceId, m_comment );
							}
						}
						m_internalState = INTERNAL_STATE.TERM;
					}
					else if(m_dialog_result == 2 || m_dialog_result == 3)
					{
						// A declined save still goes through TERM, where getId reloads the guild
						// values and so discards the local choice.
						m_internalState = INTERNAL_STATE.TERM;
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					// サーバーと通信中でなければ
					if (UnionMessenger.Instance.IsConnect() == false)
					{
						// Reloading starts only once IsConnect reports false, so the flow stays in
						// TERM while a save is still in progress.
						m_confirm_text = null;

						// IDを取得する
						getId();

						// 各種テキストのデータを設定する
						textDataUpdate();

						// 各種イメージのデータを設定する
						imageDataUpdateEmblem();
						imageDataUpdateShirtFP();
						imageDataUpdatePantsFP();
						imageDataUpdateSocksFP();
						imageDataUpdateShirtGK();
						imageDataUpdatePantsGK();
						imageDataUpdateSocksGK();

						// 初期状態へ戻す
						m_state = STATE.IDLE;
						m_internalState = INTERNAL_STATE.INIT;
					}
				}
				break;
			}
		}

		// 処理：脱退確認
		private void procLeaveConfirm()
		{
			// Asks once in INIT and then waits: answer 1 moves to LEAVE, 2 or 3 returns to IDLE,
			// and any other value keeps waiting.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					m_dialog_result = -1;
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_GUILDINFO2"), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon);
					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					if(m_dialog_result == 1)
					{
						m_state = STATE.LEAVE;
						m_internalState = INTERNAL_STATE.INIT;
					}
					else if(m_dialog_result == 2 || m_dialog_result == 3)
					{
						// 初期状態へ戻す
						m_state = STATE.IDLE;
						m_internalState = INTERNAL_STATE.INIT;
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}

		// 処理：脱退
		private void procLeave()
		{
			// INIT keeps the union name and sends CancelGuildUsers, MAIN waits for IsConnect to be
			// false and shows the result dialog, and TERM waits for answer 0.
			switch( m_internalState )
			{
			case INTERNAL_STATE.INIT:
				{
					// メッセージ用に、ユニオン名取得
					if( UnionMessenger.IsInstance == true )
					{
						UnionMessenger unionMessenger = UnionMessenger.Instance;
						if( unionMessenger.mGuild != null )
						{
							// Read before the request is sent so the result message can still name
							// the union once the request has run.
							m_unionName = unionMessenger.mGuild.guild_name;
						}
						unionMessenger.CancelGuildUsers();
					}

					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					if( UnionMessenger.Instance.IsConnect() == false )
					{
						m_dialog_result = -1;
						DialogManager.mInstance.CallAppliDialogBase(A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO7"), m_unionName), BaseDialog.ButtonType.Ok, CallBackDialogCommon);
						m_internalState = INTERNAL_STATE.TERM;
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					// Only answer 0 is acted on; until it arrives, the flow stays in TERM.
					if( m_dialog_result == 0 )
					{
						if (m_unionScene != null)
						{
							// With a scene the screen changes; without one, because Init was never
							// called, the flow returns to IDLE.
							m_unionScene.GoToFreeTop();
						}
						else
						{
							m_state = STATE.IDLE;
							m_internalState = INTERNAL_STATE.INIT;
						}
					}
				}
				break;
			}
		}

		// 処理：解散確認
		private void procDisbandConfirm()
		{
			// Same confirmation pattern as procLeaveConfirm, using the disband text and leading to
			// DISBAND on answer 1.
			switch(m_internalState)
			{
			case INTERNAL_STATE.INIT:
				{
					m_dialog_result = -1;
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_GUILDINFO1"), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon);
					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					if(m_dialog_result == 1)
					{
						m_state = STATE.DISBAND;
						m_internalState = INTERNAL_STATE.INIT;
					}
					else if(m_dialog_result == 2 || m_dialog_result == 3)
					{
						// 初期状態へ戻す
						m_state = STATE.IDLE;
						m_internalState = INTERNAL_STATE.INIT;
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}

		// 処理：解散
		private void procDisband()
		{
			// Same sequence as procLeave, including the same CancelGuildUsers request, but showing
			// the disband result message.
			switch( m_internalState )
			{
			case INTERNAL_STATE.INIT:
				{
					// メッセージ用に、ユニオン名取得
					if( UnionMessenger.IsInstance == true )
					{
						UnionMessenger unionMessenger = UnionMessenger.Instance;
						if( unionMessenger.mGuild != null )
						{
							m_unionName = unionMessenger.mGuild.guild_name;
						}
						unionMessenger.CancelGuildUsers();
					}

					m_internalState = INTERNAL_STATE.MAIN;
				}
				break;
			case INTERNAL_STATE.MAIN:
				{
					if( UnionMessenger.Instance.IsConnect() == false )
					{
						m_dialog_result = -1;
						DialogManager.mInstance.CallAppliDialogBase(A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO6"), m_unionName), BaseDialog.ButtonType.Ok, CallBackDialogCommon);
						m_internalState = INTERNAL_STATE.TERM;
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				{
					if( m_dialog_result == 0 )
					{
						if (m_unionScene != null)
						{
							m_unionScene.GoToFreeTop();
						}
						else
						{
							m_state = STATE.IDLE;
							m_internalState = INTERNAL_STATE.INIT;
						}
					}
				}
				break;
			}
		}

		// 国IDの取得
		private int getNationalityId(int index)
		{
			// Rebuilds the choice list and maps a window position to an id; a position at or past
			// the end returns 0. Example: ids [5, 8, 12] give 12 for index 2 and 0 for index 3.
			NationalityData[] nationalityTable = NationalityDataManager.MakeChoiceList();
			if(index < nationalityTable.Length)
			{
				return nationalityTable[index].id;
			}

			return 0;
		}

		// スタンスIDの取得
		private int getStanceId(int index)
		{
			// Uses the same mapping as getNationalityId, over GuildStanceDataManager.MakeList.
			List<GuildStanceData> stanceTable = GuildStanceDataManager.MakeList();
			if(index < stanceTable.Count)
			{
				return stanceTable[index].id;
			}

			return 0;
		}

		// 通話言語IDの取得
		private int getLanguageId(int index)
		{
			//リスト
			if( index == 0 )
			{
				// Index 0 is the extra entry procLanguage puts first, and it maps to id 0.
				return 0;
			}
			List<LanguageData> languageTable = LanguageDataManager.MakeList();
			if(index - 1 < languageTable.Count)
			{
				// Subtracting one undoes that extra entry, so index 1 reads languageTable[0]; an
				// index greater than the table's count returns 0.
				return languageTable[index-1].id;
			}
			
			return 0;
		}

		// フットボーラーの回転
		private void footballerRotate()
		{
			// Turns the preview only while a flick that lies inside e_RectImage is in progress.
			if( e_Flick != null && e_RectImage != null && e_RectAvater != null )
			{
				// キャンバスのサイズを取得
				Vector3 canvasSizeHalf = e_Flick.GetCanvasSize();

				// ピックアップする領域の作成
				Vector3 pickupCenter = e_RectImage.localPosition;
				// Adds each ancestor's localPosition to the image's own to get its offset from the
				// root; only positions are summed, so parent scale and rotation are not applied.
				Transform parentTran = e_RectImage.transform;
				while ( parentTran.parent != null )
				{
					parentTran = parentTran.parent;
					pickupCenter += parentTran.localPosition;
				}
				Rect pickupRect = e_RectImage.rect;
				// Builds the touch area by adding half of GetCanvasSize to the summed offset and
				// the rect origin. Example: GetCanvasSize (1280, 720), offset (100, -50) and rect
				// origin (-150, -200) with size 300 by 400 give Rect(590, 110, 300, 400).
				pickupRect = new Rect(
					canvasSizeHalf.x / 2f + pickupCenter.x + pickupRect.x,
					canvasSizeHalf.y / 2f + pickupCenter.y + pickupRect.y,
					pickupRect.width,
					pickupRect.height );

				// 回転を行う
				if (e_RectAvater != null && e_Flick.IsTouching() == true && e_Flick.IsPickupBox(pickupRect) == true && e_Flick.IsFlicking() == true)
				{
					Vector3 eular = e_Flick.GetDeltaPosition();
					// The new Y angle is the current one minus the horizontal delta times
					// e_FlickMagnification: delta.x 50 at 0.2 with a current Y of 30 gives 20
					// degrees, and X and Z are zeroed so only Y turns.
					eular.y = -eular.x * e_FlickMagnification + e_RectAvater.localEulerAngles.y;
					eular.x = eular.z = 0;
					e_RectAvater.localRotation = Quaternion.Euler(eular);
				}
			}
		}

		// 共通コールバック
		public void CallBackDialogCommon(Dialog _dialog, int _result)
		{
			// Passed to every dialog call here except the disband refusal; it only stores the
			// answer, and the proc methods read m_dialog_result on their next Update.
			m_dialog_result = _result;
		}
	}
}
