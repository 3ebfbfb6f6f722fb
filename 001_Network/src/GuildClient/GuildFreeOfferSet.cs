/*
 * Lets the player register or withdraw guild scout conditions (nationality, language, stance and
 * message) through a two-level state machine run from Update. A move is requested by setting
 * m_next_state; Update then runs the current state's TERM step once and switches, restarting the
 * new state at INIT. IDLE reads eGuildScene.mMessanger.mGuildScoutUser: null leads to the INPUT
 * panel, otherwise to the CANCEL panel. Registering goes CHECK, ENTRY, COMPLETE and withdrawing
 * goes CONFIRM, DESTROY, COMPLETE. ENTRY and DESTROY send the request and open an OK dialog, and
 * CHECK and COMPLETE poll the dialog's stored result before moving on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

//----------------------------------------------
// ギルドスカウトの依頼設定
//----------------------------------------------
namespace GuildClient
{
	public class GuildFreeOfferSet : MonoBehaviour
	{
		void OnApplicationQuit()
		{
			Destroy(this);
		}

		// --------------------------------------------------
		// 参照用
		// --------------------------------------------------

        // ギルドシーン
		public GuildScene eGuildScene;

		// ギルドスカウト
		public GuildFreeOffer eGuildFreeOffer;
		public CampaignTelopScroll eCampaign;

		public Image eBaseWindow;

		// 入力、キャンセルオブジェクト
		public GameObject eCancel;
		public Text eCancelNationalityText;
		public Text eCancelLanguageText;
		public Text eCancelStanceText;
		public Text eCancelMessageText;
		public GameObject eInput;
		public Text eNationalityText;
		public Text eLanguageText;
		public Text eStanceText;
		public InputField eInputMessage;

		// 選択ウィンドウ
		public ChoiceOkWindow eSelectWindowPrefab;

		// 文言設定
		public Text eTitleText;
		public Text eTitleNationalityText;
		public Text eTitleLanguageText;
		public Text eTitleStanceText;
		public Text eTitleMessageText;
		public Text eBtnCancelText;
		public Text eBtnEntryText;

		// --------------------------------------------------
		// 内部用
		// --------------------------------------------------

		// ステート
		private enum STATE : int
		{
			/// <summary>
			/// The order of these values matters: OnButtonClickReturn treats the states below ENTRY
			/// that it has not already handled, which are CHECK and CONFIRM, as ones to step back
			/// from.
			/// </summary>
			IDLE = 0,
			INPUT,
			CANCEL,
			CHECK,
			CONFIRM,
			ENTRY,
			DESTROY,
			COMPLETE,

			NUM,
		};

		// 内部ステート
		private enum INTERNAL_STATE : int
		{
			/// <summary>
			/// Each STATE runs INIT once, then MAIN every frame until a move is requested, then
			/// TERM for one frame before the switch.
			/// </summary>
			INIT = 0,
			MAIN,
			TERM,

			NUM,
		};

		// 選択選ぶもの
		private enum SELECT : int
		{
			NATIONALITY = 0,
			LANGUAGE,
			STANCE,

			NUM,
		};

		// ステート
		private STATE m_now_state = STATE.IDLE;
		private STATE m_next_state = STATE.IDLE;
		/// <summary>
		/// Set at every switch; the back button returns CHECK or CONFIRM to this state.
		/// </summary>
		private STATE m_prev_state = STATE.IDLE;
		private INTERNAL_STATE m_internal_state = INTERNAL_STATE.INIT;

		// 選んでいるデータの番号
		private int m_select_nationality = 0;
		/// <summary>
		/// These three fields are indexes into the lists built by MakeChoiceList or MakeList, not
		/// ids; the get_*_id methods map them back to ids. For language, an index equal to the
		/// list's count stands for the extra no-language entry.
		/// </summary>
		private int m_select_language = 0;
		private int m_select_stance = 0;

		// 選んでいるモード
		private SELECT m_select_mode = SELECT.NATIONALITY;

		// 選択ウィンドウ
		private ChoiceOkWindow m_select_window = null;

        // ダイアログ用の結果
        private static int m_dialog_result = -1;

		/// <summary>
		/// Every enable resets the machine to IDLE at INIT; init() runs here and again at the first
		/// Update through proc_idle.
		/// </summary>
		void OnEnable()
		{
			localize();
			campaign();

			m_now_state = STATE.IDLE;
			m_next_state = STATE.IDLE;
			m_prev_state = STATE.IDLE;
			m_internal_state = INTERNAL_STATE.INIT;

			eBaseWindow.gameObject.SetActive(false);
			eCancel.SetActive(false);
			eInput.SetActive(false);

			init();
		}

		// 更新
		void Update()
		{
			// winodw更新
			if (m_select_window != null)
			{
				// While a choice window is open and not finished, Update returns here, so the
				// state machine and the back button wait for it.
				if (m_select_window.IsEnd())
				{
					// キャンセルしていなければ動作
					if (m_select_window.IsCancel() == false)
					{
						// 選択されたモードによって番号変えて表示切り替え
						switch (m_select_mode)
						{
							// The chosen index goes into the field for the mode set by the Click
							// method that opened the window, and that field's labels are rebuilt.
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
								create_guild_scout_stance_box();
								break;
						}
					}
					// The window is destroyed whether or not it was cancelled, which lets the next
					// Click method open a new one.
					Destroy(m_select_window.gameObject);
					m_select_window = null;
				}
				else
				{
					return;
				}
			}

			// The menu return callback is registered again every frame except during a TERM step,
			// and before the fade and connection checks, so those checks do not stop it.
			if (m_internal_state <= INTERNAL_STATE.MAIN)
			{
				MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickReturn);	// メニューの戻るを処理（外部から閉じれるように）
			}

			// On any frame with a fade running or the messenger reporting a connection, nothing
			// below runs, neither the back button nor the state machine.
			if (Fader.Instance.IsFade() || eGuildScene.mMessanger.IsConnect())
			{
				return;
			}
            BackButtonManager.Instance.BackButtonProc(this.gameObject, OnButtonClickReturn);

	        // ステートが終了しているかチェック
	        if (m_now_state != m_next_state)
	        {
		        // A pending move first turns MAIN into TERM so the current state gets its TERM
		        // call; a state still in INIT reaches MAIN first and switches a frame later.
		        if (m_internal_state == INTERNAL_STATE.MAIN)
		        {
			        m_internal_state = INTERNAL_STATE.TERM;
		        }
	        }

	        // ステートが終了していた場合終了処理、
	        switch (m_now_state)
	        {
		        case STATE.IDLE: 		proc_idle();		break;
		        case STATE.INPUT:		proc_input();		break;
		        case STATE.CANCEL:		proc_cancel();		break;
		        case STATE.CHECK:		proc_check();		break;
		        case STATE.CONFIRM:		proc_confirm();		break;
		        case STATE.ENTRY:		proc_entry();		break;
		        case STATE.DESTROY:		proc_destroy();		break;
		        case STATE.COMPLETE:	proc_complete();	break;
	        }

	        // ステートが終了していた場合、次の初期化をする
	        if (m_now_state != m_next_state)
	        {
		        // The switch happens only after TERM has run. A proc that sets TERM and a new
		        // m_next_state itself, as proc_check does after its dialog, switches within the
		        // same frame.
		        if (m_internal_state == INTERNAL_STATE.TERM)
		        {
			        m_prev_state = m_now_state;
			        m_now_state = m_next_state;
			        m_internal_state = INTERNAL_STATE.INIT;
		        }
	        }
		}

		// 国籍を選んだとき
		public void ClickNationality()
		{
			// クリックモードを付ける
			m_select_mode = SELECT.NATIONALITY;

			// 選択ウィンドウ作る
			NationalityData[] _data = NationalityDataManager.MakeChoiceList();

			// Names are added in the manager's order, so the window's selected index can be stored
			// directly as m_select_nationality.
			List<string> _list = new List<string>();
			for (int i = 0; i < _data.Length; i++)
			{
				_list.Add(_data[i].name);
			}

			// The current choice is preselected; Update reads the result once the window reports
			// it has ended.
			m_select_window = GameObject.Instantiate(eSelectWindowPrefab) as ChoiceOkWindow;
			m_select_window.OpenWindow();

			m_select_window.SetTitle(ChoiceOkWindow.TitleType.NATIONALITY);
            m_select_window.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_COUNTRYLIST"));
			m_select_window.SetInfoText(TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE"));
			m_select_window.Add(_list);
			m_select_window.Select(m_select_nationality, false);
		}

		// 言語を選んだとき
		public void ClickLanguage()
		{
			// クリックモードを付ける
			m_select_mode = SELECT.LANGUAGE;

			// 選択ウィンドウ作る
			List<LanguageData> _data = LanguageDataManager.MakeList();

			// This list has no no-language entry, so a choice made in this window always gives a
			// real language index.
			List<string> _list = new List<string>();

			for (int i = 0; i < _data.Count; i++)
			{
				_list.Add(_data[i].name);
			}

			m_select_window = GameObject.Instantiate(eSelectWindowPrefab) as ChoiceOkWindow;
			m_select_window.OpenWindow();

			m_select_window.SetTitle(ChoiceOkWindow.TitleType.LANGUAGE);
			m_select_window.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_LANGUAGELIST"));
			m_select_window.SetInfoText(TextDataManager.Change("MSG_COMMON_T_LANGUAGEGUIDE"));
			m_select_window.Add(_list);
			m_select_window.Select(m_select_language, false);
		}

		// ギルドスタンスを選んだとき
		public void ClickStance()
		{
			// クリックモードを付ける
			m_select_mode = SELECT.STANCE;

			// 選択ウィンドウ作る
			List<GuildScoutStanceData> _data = GuildScoutStanceDataManager.MakeList();

			List<string> _list = new List<string>();
			for (int i = 0; i < _data.Count; i++)
			{
				_list.Add(_data[i].text);
			}

			m_select_window = GameObject.Instantiate(eSelectWindowPrefab) as ChoiceOkWindow;
			m_select_window.OpenWindow();

			m_select_window.SetTitle(ChoiceOkWindow.TitleType.STANCE);
			m_select_window.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_STANCELIST"));
			m_select_window.SetInfoText(TextDataManager.Change("MSG_COMMON_T_STANCEGUIDE"));
			m_select_window.Add(_list);
			m_select_window.Select(m_select_stance, false);
		}

		// 所属するを押したとき
		public void ClickEntry()
		{
			// Only requests the move; entry starts with the NG-word check in CHECK.
			m_next_state = STATE.CHECK;
		}

		// 取りやめるを押したとき
		public void ClickCancel()
		{
			// CONFIRM asks nothing and passes straight on to DESTROY, so withdrawing starts at
			// once.
			m_next_state = STATE.CONFIRM;
		}

		// もどるボタンクリック
		public void OnButtonClickReturn()
		{
            // From the panels and from COMPLETE the back action leaves for the scout top; from
            // CHECK or CONFIRM it returns to the state before them; during ENTRY and DESTROY only
            // the sound plays.
            if (m_now_state == STATE.IDLE || m_now_state == STATE.INPUT || m_now_state == STATE.CANCEL || m_now_state == STATE.COMPLETE)
            {
                eGuildFreeOffer.GoToFreeOfferTop();
            }
            else if (m_now_state < STATE.ENTRY)
			{
                m_next_state = m_prev_state;
			}
			Sound.PlayCancelSE();
		}

		// 文言設定
		private void localize()
		{
            // 募集一覧から入ったか
            if (eGuildScene.mMessanger.mGuildScoutUser == null)
            {
                // The title depends on whether a scout request is already registered.
                eTitleText.text = TextDataManager.Change("MSG_GUILD_T_OFFERENTRY_TITLE");
            }
            else
            {
                eTitleText.text = TextDataManager.Change("MSG_GUILD_B_RECRUITING_INNFO_TITLE");
            }
            eTitleNationalityText.text = TextDataManager.Change("MSG_GUILD_T_HOPECOUNTRY");
            eTitleLanguageText.text = TextDataManager.Change("MSG_GUILD_T_HOPELANGUAGE");
            eTitleStanceText.text = TextDataManager.Change("MSG_GUILD_T_HOPEUSERSTANCE");
            eTitleMessageText.text = TextDataManager.Change("MSG_GUILD_T_COMMENT07");
            eBtnCancelText.text = TextDataManager.Change("MSG_COMMON_B_REQUESTCANCEL_UNION");
            eBtnEntryText.text = TextDataManager.Change("MSG_GUILD_B_RECRUITING");
		}

		// 左上のキャンペーン情報設定
		private void campaign()
		{
			if (eCampaign != null)
			{
				eCampaign.AllClear();
				if (eCampaign.Count() < 1)
				{
					// Guide text is added only when the text manager instance exists, and it
					// follows the same registered check as the title.
					if (DataBase.ManagerBase<TextDataManager, TextData>.IsExistInstance)
					{
						// 募集一覧から入った時も、募集中か判定
						if (eGuildScene.mMessanger.mGuildScoutUser == null)
						{
							eCampaign.AddString(TextDataManager.Change("MSG_GUILD_T_OFFERENTRYGUID"));
						}
						else
						{
							eCampaign.AddString(TextDataManager.Change("MSG_GUILD_T_OFFERCANCELGUID"));
						}
					}
				}
				// The telop is started even when no string was added.
				eCampaign.startTelop(0);
			}
		}

		// 待ち状態
		private void proc_idle()
		{
			switch (m_internal_state)
			{
				// 初期化
				case INTERNAL_STATE.INIT:
					{
						init();
						m_internal_state = INTERNAL_STATE.MAIN;
					}
					break;

				// 更新
				case INTERNAL_STATE.MAIN:
					{
                        // 募集一覧から入ったか
                        if (eGuildScene.mMessanger.mGuildScoutUser == null)
                        {
                            // IDLE only picks which panel comes next; the move happens on the
                            // following frame through TERM.
                            m_next_state = STATE.INPUT;
                        }
                        else
                        {
                            m_next_state = STATE.CANCEL;
                        }
					}
					break;

				// 終了
				case INTERNAL_STATE.TERM:
					{
					}
					break;
			}
		}

		// 入力
		private void proc_input()
		{
			switch (m_internal_state)
			{
				// 初期化
				case INTERNAL_STATE.INIT:
					{
						// Returning from CHECK after a failed check comes back through this INIT,
						// so the window is shown again here.
						eBaseWindow.gameObject.SetActive(true);
						eInput.SetActive(true);
						m_internal_state = INTERNAL_STATE.MAIN;
					}
					break;

				// 更新
				case INTERNAL_STATE.MAIN:
					{
					}
					break;

				// 終了
				case INTERNAL_STATE.TERM:
					{
					}
					break;
			}
		}

		// 解約
		private void proc_cancel()
		{
			switch (m_internal_state)
			{
				// 初期化
				case INTERNAL_STATE.INIT:
					{
						eBaseWindow.gameObject.SetActive(true);
						eCancel.SetActive(true);
						m_internal_state = INTERNAL_STATE.MAIN;
					}
					break;

				// 更新
				case INTERNAL_STATE.MAIN:
					{
					}
					break;

				// 終了
				case INTERNAL_STATE.TERM:
					{
					}
					break;
			}
		}

		// メッセージのチェック
		private void proc_check()
		{
			// In INIT a passing check jumps straight to TERM, whose branch requests ENTRY on the
			// next frame; a failing check has already opened the NG-word dialog and waits in MAIN.
			switch (m_internal_state)
			{
				// 初期化
				case INTERNAL_STATE.INIT:
					{
                        // 禁止ワードが入っているかチェック
                        if (offer_entry_check())
                        {
                            // 前提条件を満たしている場合は次の画面へ移動
		                    m_internal_state = INTERNAL_STATE.TERM;
                        }
                        else
                        {
		                    m_internal_state = INTERNAL_STATE.MAIN;
                        }
					}
					break;

				// 更新
				case INTERNAL_STATE.MAIN:
					{
                        // ダイアログが閉じられた
                        if (m_dialog_result == 0)
                        {
				            // Only result 0 returns to INPUT; any other value keeps waiting.
				            // Setting TERM here makes the switch happen in this same frame.
				            m_next_state = STATE.INPUT;
		                    m_internal_state = INTERNAL_STATE.TERM;
                        }
					}
					break;

				// 終了
				case INTERNAL_STATE.TERM:
					{
						// Requesting ENTRY while TERM is already set means Update switches right
						// after this call.
						m_next_state = STATE.ENTRY;
					}
					break;
			}
		}

		// 確認
		private void proc_confirm()
		{
			switch (m_internal_state)
			{
				// 初期化
				case INTERNAL_STATE.INIT:
					{
						m_internal_state = INTERNAL_STATE.MAIN;
					}
					break;

				// 更新
				case INTERNAL_STATE.MAIN:
					{
						// MAIN asks for DESTROY at once; the switch follows a frame later after
						// TERM.
						m_next_state = STATE.DESTROY;
					}
					break;

				// 終了
				case INTERNAL_STATE.TERM:
					{
					}
					break;
			}
		}

		// 所属するを押したとき
		private void proc_entry()
		{
			switch (m_internal_state)
			{
				// 初期化
				case INTERNAL_STATE.INIT:
					{
                        // メッセージ
                        eGuildScene.mMessanger.GuildScoutConditionSetting(get_nationality_id(), get_stance_id(), get_language_id(), eInputMessage.text);

                        // The request goes out once, from INIT; MAIN then moves to TERM, which
                        // opens the notice dialog.
                        m_internal_state = INTERNAL_STATE.MAIN;
					}
					break;

				// 更新
				case INTERNAL_STATE.MAIN:
					{
                        m_internal_state = INTERNAL_STATE.TERM;
					}
					break;

				// 終了
				case INTERNAL_STATE.TERM:
					{
                        // 送信ダイアログ
                        m_dialog_result = -1;
						// The result was reset just before opening, so proc_complete waits for
						// this dialog's own close and not an earlier one.
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT2"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true, null, false);

                        // COMPLETE starts at INIT within this frame, since the internal state is
                        // already TERM.
                        m_next_state = STATE.COMPLETE;
					}
					break;
			}
		}
        
		// 取りやめるを押したとき
		private void proc_destroy()
		{
			switch (m_internal_state)
			{
				// 初期化
				case INTERNAL_STATE.INIT:
					{
                        // メッセージ
                        eGuildScene.mMessanger.WithdrawGuildScoutConditionSetting();

                        // The withdrawal request is sent once here; TERM then opens the withdrawal
                        // notice and moves to COMPLETE.
                        m_internal_state = INTERNAL_STATE.MAIN;
					}
					break;

				// 更新
				case INTERNAL_STATE.MAIN:
					{
                        m_internal_state = INTERNAL_STATE.TERM;
					}
					break;

				// 終了
				case INTERNAL_STATE.TERM:
					{
                        // 送信ダイアログ
                        m_dialog_result = -1;
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_DFFERCANCEL"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true, null, false);

                        m_next_state = STATE.COMPLETE;
					}
					break;
			}
		}

		// 完了後の処理
		private void proc_complete()
		{
			switch (m_internal_state)
			{
				// 初期化
				case INTERNAL_STATE.INIT:
					{
						// COMPLETE then waits in MAIN for result 0 from the ENTRY or DESTROY
						// dialog before leaving for the scout top.
						m_internal_state = INTERNAL_STATE.MAIN;
					}
					break;

				// 更新
				case INTERNAL_STATE.MAIN:
					{
                        // ダイアログが閉じられた
                        if (m_dialog_result == 0)
                        {
					        // ギルドスカウトトップに戻る
					        eGuildFreeOffer.GoToFreeOfferTop();
                        }
					}
					break;

				// 終了
				case INTERNAL_STATE.TERM:
					{
					}
					break;
			}
		}

		// 初期化
		private void init()
		{
			// 画面全体
			eBaseWindow.gameObject.SetActive(true);
			// Both panels are hidden first, and only the one that fits the registered state is
			// shown below.
			eCancel.SetActive(false);
			eInput.SetActive(false);

			// 募集一覧から入ったか
			if (eGuildScene.mMessanger.mGuildScoutUser != null)
			{
				// データ入力
				NationalityData[] _nationality_data = NationalityDataManager.MakeChoiceList();
				List<LanguageData> _language_data = LanguageDataManager.MakeList();
				List<GuildScoutStanceData> _guild_scout_stance_data = GuildScoutStanceDataManager.MakeList();

				for (int i = 0; i < _nationality_data.Length; i++)
				{
					// The last matching entry wins; with no match m_select_nationality is left as
					// it was.
					if (_nationality_data[i].id == eGuildScene.mMessanger.mGuildScoutUser.hope_nationality_id)
					{
						m_select_nationality = i;
					}
				}

				// Starts one past the end (no language asked for) when no language matches;
				// create_language_box shows that entry.
				m_select_language = _language_data.Count;
				for (int i = 0; i < _language_data.Count; i++)
				{
					if (_language_data[i].id == eGuildScene.mMessanger.mGuildScoutUser.hope_language_id)
					{
						m_select_language = i;
					}
				}

				// With no match the first stance is used.
				m_select_stance = 0;
				for (int i = 0; i < _guild_scout_stance_data.Count; i++)
				{
					if (_guild_scout_stance_data[i].id == eGuildScene.mMessanger.mGuildScoutUser.hope_stance)
					{
						m_select_stance = i;
					}
				}

				// 表示をすべて反映
				eInputMessage.text = eGuildScene.mMessanger.mGuildScoutUser.message;;
				// The registered message is loaded into the input field, which is also the source
				// for the cancel panel's message copied at the end of init.
				eCancel.SetActive(true);
			}
			else
			{
				// データ入力
				var _user = GameStateManager.mUserData;
				NationalityData[] _nationality_data = NationalityDataManager.MakeChoiceList();
				List<LanguageData> _language_data = LanguageDataManager.MakeList();

                m_select_nationality = 0;
				for (int i = 0; i < _nationality_data.Length; i++)
				{
                    // Index 0 is used when the player's own nationality is not in the list.
                    if (_nationality_data[i].id == _user.mValue.nationality_id.Value)
                    {
					    m_select_nationality = i;
                    }
				}
				// Example: with 4 languages and no match the index stays 4, which
				// create_language_box shows as the no-language entry and get_language_id turns
				// into 0.
				m_select_language = _language_data.Count;
				for (int i = 0; i < _language_data.Count; i++)
				{
					if (_language_data[i].id == _user.mValue.language_id)
					{
						m_select_language = i;
					}
				}

				// A new request always starts with the first stance.
				m_select_stance = 0;

				// 表示をすべて反映
				eInputMessage.text = string.Empty;
				eInput.SetActive(true);
			}

			// The labels on both panels are set from the same indexes, so they always agree.
			create_nationality_box();
			create_language_box();
			create_guild_scout_stance_box();

			// Copied once here; edits to the input field afterwards do not update the cancel
			// panel's text.
			eCancelMessageText.text = eInputMessage.text;
		}

		// 国籍を作る
		private void create_nationality_box()
		{
			// m_select_nationality must be a valid index into this list, or the lookup below
			// throws.
			NationalityData[] _data = NationalityDataManager.MakeChoiceList();

			List<string> _list = new List<string>();
			for (int i = 0; i < _data.Length; i++)
			{
				_list.Add(_data[i].name);
			}

			// テキスト反映
			eCancelNationalityText.text = _list[m_select_nationality];
			eNationalityText.text = _list[m_select_nationality];
		}

		// 言語を作る
		private void create_language_box()
		{
			List<LanguageData> _data = LanguageDataManager.MakeList();

			List<string> _list = new List<string>();
			for (int i = 0; i < _data.Count; ++i)
			{
				_list.Add(_data[i].name);
			}
			// The extra entry sits at index Count and stands for the no-language choice used when
			// no language matched.
			_list.Add(TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGE10"));

			// 表示反映
			eCancelLanguageText.text = _list[m_select_language];
			eLanguageText.text = _list[m_select_language];
		}

		// ギルドスタンスを作る
		private void create_guild_scout_stance_box()
		{
			List<GuildScoutStanceData> _data = GuildScoutStanceDataManager.MakeList();

			List<string> _list = new List<string>();
			for (int i = 0; i < _data.Count; i++)
			{
				_list.Add(_data[i].text);
			}

			// 表示反映
			eCancelStanceText.text = _list[m_select_stance];
			eStanceText.text = _list[m_select_stance];
		}

        // メッセージ内の禁止ワードチェック、文字以外が無いかチェック
        private bool offer_entry_check()
        {
            var _check_text = eInputMessage.text;
            // A null or empty message passes. Line breaks are removed before the NG-word check,
            // and a failing message opens a dialog whose result proc_check waits for.
            if(_check_text != null && _check_text.Length > 0 && NgWordDataManager.IsValid( _check_text.Replace("\r", string.Empty).Replace("\n", string.Empty) ) == false )
            {
                m_dialog_result = -1;
                DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_NGWORD"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true, null, false);
                return false;
            }
            return true;
        }

		// 国籍IDを返す
		private int get_nationality_id()
		{
			// 国リスト取得
			NationalityData[] _data = NationalityDataManager.MakeChoiceList();

			// データ発見
			if (_data != null && _data.Length > m_select_nationality)
			{
				return _data[m_select_nationality].id;
			}

			// A null list or an out-of-range index gives 0 instead of throwing.
			return 0;
		}

		// 言語IDを返す
		private int get_language_id()
		{
			List<LanguageData> _data = LanguageDataManager.MakeList();

			// Example: with 5 languages, index 5 (no language) fails Count > 5, so 0 is sent as
			// the language id.
			if (_data != null && _data.Count > m_select_language)
			{
				return _data[m_select_language].id;
			}

			return 0;
		}

		// スタンスIDを返す
		private int get_stance_id()
		{
			List<GuildScoutStanceData> _data = GuildScoutStanceDataManager.MakeList();

			if (_data != null && _data.Count > m_select_stance)
			{
				return _data[m_select_stance].id;
			}

			return 0;
		}

        /// <summary>
        /// Every dialog here uses this callback. Because m_dialog_result is static, any instance
        /// shares it, and proc_check and proc_complete poll it for the button result.
        /// </summary>
        public static void CallBackDialogCommon(Dialog _dialog, int _result)
        {
            m_dialog_result = _result;
        }
	}
}
