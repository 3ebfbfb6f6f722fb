/*
 * Drives a guild scouting screen: a per-frame state machine lists scout candidates from a search
 * or the users already invited, builds one panel per entry, and runs the apply, delete and cancel
 * flows through dialogs and network requests. Button handlers only record the next step and the
 * selected index. Update advances the current step through INIT, MAIN and TERM phases and switches
 * steps only from TERM. Network results are read from the shared messenger's status code and
 * lists, and dialog answers arrive through a static callback field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace GuildClient {
	/// <summary>
	/// Inspector fields are dereferenced without null checks, so each must be assigned on the
	/// screen object.
	/// </summary>
	public class GuildOfferList : MonoBehaviour {

		#region enum

		/// <summary>
		/// Screen steps, each run by one proc_ method from Update; the apply and delete groups go
		/// window, confirm, request, completion dialog, and the cancel group goes confirm, request,
		/// completion dialog.
		/// </summary>
		private enum STATE {
			IDLE = 0,

			OFFER_LIST,			// 勧誘リスト取得
			SEARCH_SET,			// 検索条件設定
			SEARCH,				// 検索

			OFFER_APPLY_WINDOW,
			OFFER_APPLY_CHECK,
			OFFER_APPLY_CONFIRM,
			OFFER_APPLY,
			OFFER_APPLY_COMPLETE,

			OFFER_DELETE_WINDOW,
			OFFER_DELETE_CONFIRM,
			OFFER_DELETE,
			OFFER_DELETE_COMPLETE,

			CANCEL_CONFIRM,
			CANCEL,
			CANCEL_COMPLETE,

			NUM
		}
		/// <summary>
		/// Phase within a step: INIT runs on entry, MAIN repeats each frame, and a pending step
		/// change is applied only while the phase is TERM.
		/// </summary>
		private enum INTERNAL_STATE {
			INIT = 0,
			MAIN,
			TERM,
			NUM
		}

		#endregion enum


		#region property

		public GuildScene eGuildScene;
		public GuildSearchSet eGuildSearchSet;
		public GuildUserScout eUserScout;
		public Image eBaseWindow;
		public Text eMemberNowText;
		public Text eMemberMaxText;
		public Text eOfferNumText;
		public Button eBtnSetting;
		public Text eSearchText;
		public Text ePageNowText;
		public Text ePageMaxText;
		public Button eBtnOfferList;
		public Button ePageArrowL;
		public Button ePageArrowR;
		public Scrollbar eScrollbar;
		public ScrollRect eScrollRect;
		public GridLayoutGroup eLayout;
		public GameObject eOfferPanelObject;
		public Text eInfoText;
		public Text eMemberText;
		public Text eOfferText;
		public Text eBtnSettingText;
		public Text eSearchTitle;
		public Text eOfferListInfoText;
		public Text eBtnOfferListText;

		/// <summary>
		/// Panels for the current list; each is initialised with its position in the source list,
		/// which comes back as the index of the click handlers. Null after clear.
		/// </summary>
		private List<GuildOfferPanel> m_panel;

		// state
		private STATE m_now_state;
		/// <summary>
		/// Step requested by handlers; differs from m_now_state while a change is pending.
		/// </summary>
		private STATE m_next_state;
		/// <summary>
		/// Step left at the last switch; the return button requests it again.
		/// </summary>
		private STATE m_prev_state;
		private INTERNAL_STATE m_internal_state;

		/// <summary>
		/// Set after a successful search, apply or delete so the next IDLE entry rebuilds the
		/// candidate panels.
		/// </summary>
		private bool m_refresh;     // リフレッシュフラグ
		/// <summary>
		/// True while panels show the invited list, false while they show search candidates;
		/// ClickPanel and ClickProfile pick their source list by it.
		/// </summary>
		private bool m_offer_list;  // 表示状態

		/// <summary>
		/// Index of the clicked panel, read by the later steps of the chosen flow; -1 until the
		/// first click.
		/// </summary>
		private int m_select_index = -1;
		/// <summary>
		/// Club name saved before a withdraw so the completion dialog shows the same name.
		/// </summary>
		private string m_name_backup;

		/// <summary>
		/// Static so the static dialog callback can write it; set to -1 before each dialog so a
		/// MAIN phase waits for a new button press. Shared by every instance of this class.
		/// </summary>
		private static int m_dialog_result;

		#endregion property


		#region mono

		private void OnApplicationQuit(){
			Destroy(this);
		}

		#endregion mono

		#region operator

		/// <summary>
		/// Each enable restarts at IDLE in INIT and destroys panels from the last visit; m_refresh
		/// is cleared, so IDLE builds nothing until a later step sets it.
		/// </summary>
		private void OnEnable() {
			m_now_state = STATE.IDLE;
			m_next_state = STATE.IDLE;
			m_prev_state = STATE.IDLE;
			m_internal_state = INTERNAL_STATE.INIT;

			clear();

			m_refresh = false;

			localize();
		}

		/// <summary>
		/// Public entry for destroying the panels from outside.
		/// </summary>
		public void Clear() {
			clear();
		}

		#endregion operator

		/// <summary>
		/// Runs the state machine once per frame. A requested change first turns a MAIN phase into
		/// TERM, the current step then runs its TERM branch, and the switch happens after it. A
		/// step that sets TERM itself in the same frame as requesting a change switches without
		/// running its TERM branch.
		/// </summary>
		private void Update() {
			// メニュー共通シーンから呼ばれた処理
			if( m_internal_state <= INTERNAL_STATE.MAIN ) {
				// The menu's return button is pointed at this screen every frame while the phase
				// is INIT or MAIN.
				MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickReturn);
			}

			// フェードチェック.ネット中チェック.
			if( Fader.Instance.IsFade() || eGuildScene.mMessanger.IsConnect() ) {
				// No step runs during a fade or while a request is in flight, so a MAIN phase that
				// reads mStatusCode sees the finished result.
				return;
			}

			// 物理バックボタン登録
			BackButtonManager.Instance.BackButtonProc(gameObject, OnButtonClickReturn);

			// 状態遷移
			if( m_now_state != m_next_state ) {
				// A change requested while in INIT is held until the step reaches MAIN.
				if( m_internal_state == INTERNAL_STATE.MAIN ) {
					m_internal_state = INTERNAL_STATE.TERM;
				}
			}

			// 現在の状態処理
			switch(m_now_state){
			case STATE.IDLE:
				proc_idle();
				break;
			case STATE.OFFER_LIST:
				proc_offer_list();
				break;
			case STATE.SEARCH_SET:
				proc_search_set();
				break;
			case STATE.SEARCH:
				proc_search();
				break;
			case STATE.OFFER_APPLY_WINDOW:
				proc_offer_apply_window();
				break;
			case STATE.OFFER_APPLY_CHECK:
				proc_offer_apply_check();
				break;
			case STATE.OFFER_APPLY_CONFIRM:
				proc_offer_apply_confirm();
				break;
			case STATE.OFFER_APPLY:
				proc_offer_apply();
				break;
			case STATE.OFFER_APPLY_COMPLETE:
				proc_offer_apply_complete();
				break;
			case STATE.OFFER_DELETE_WINDOW:
				proc_offer_delete_window();
				break;
			case STATE.OFFER_DELETE_CONFIRM:
				proc_offer_delete_confirm();
				break;
			case STATE.OFFER_DELETE:
				proc_offer_delete();
				break;
			case STATE.OFFER_DELETE_COMPLETE:
				proc_offer_delete_complete();
				break;
			case STATE.CANCEL_CONFIRM:
				proc_cancel_confirm();
				break;
			case STATE.CANCEL:
				proc_cancel();
				break;
			case STATE.CANCEL_COMPLETE:
				proc_cancel_complete();
				break;
			}

			// 状態遷移
			if( m_now_state != m_next_state ) {
				// The new step starts in INIT; m_prev_state keeps the step just left.
				if( m_internal_state == INTERNAL_STATE.TERM ) {
					m_prev_state = m_now_state;
					m_now_state = m_next_state;
					m_internal_state = INTERNAL_STATE.INIT;
				}
			}
		}

		#region click_function

		/// <summary>
		/// The handlers below only request a step and play a sound; the step itself runs on a later
		/// Update.
		/// </summary>
		public void ClickSearchSet() {
			m_next_state = STATE.SEARCH_SET;
			Sound.PlayDecideSE();
		}
		public void ClickOfferList() {
			m_next_state = STATE.OFFER_LIST;
			Sound.PlayDecideSE();
		}

		/// <summary>
		/// Opens the club information view for the clicked entry, taken from the invited list when
		/// m_offer_list is set and from the search candidates otherwise; the state machine is not
		/// touched.
		/// </summary>
		public void ClickPanel(int index) {
			m_select_index = index;

			OtherUser other_user    = null;
			if( m_offer_list ) {
				other_user = eGuildScene.mMessanger.mGuildInvited[m_select_index].other_user;
			
			}else{
				other_user = eGuildScene.mMessanger.mGuildScoutCandidates[m_select_index].other_user;
			}

			ClubInformation.CreateInstance();					// 生成
			if( ClubInformation.IsInstance ) {
				ClubInformation.Instance.SetActive(true);		// ON
				ClubInformation.Instance.SetOtherClubInfo(other_user);
			}

			Sound.PlayDecideSE();
		}
		/// <summary>
		/// Same lookup and view as ClickPanel, for the profile element of a panel.
		/// </summary>
		public void ClickProfile(int index) {
			m_select_index = index;

			OtherUser other_user    = null;
			if( m_offer_list ) {
				other_user = eGuildScene.mMessanger.mGuildInvited[m_select_index].other_user;
			}else{
				other_user = eGuildScene.mMessanger.mGuildScoutCandidates[m_select_index].other_user;
			}

			ClubInformation.CreateInstance();					// 生成
			if( ClubInformation.IsInstance ) {
				ClubInformation.Instance.SetActive(true);		// ON
				ClubInformation.Instance.SetOtherClubInfo(other_user);
			}

			Sound.PlayDecideSE();
		}

		/// <summary>
		/// The panel's check image chooses the flow: visible leads to the delete window, hidden to
		/// the apply window. Both later read the candidate list at this index.
		/// </summary>
		public void ClickOffer(int index) {
			if( m_panel[index].eImageCheck.gameObject.activeSelf ) {
				m_next_state = STATE.OFFER_DELETE_WINDOW;
			}else{
				m_next_state = STATE.OFFER_APPLY_WINDOW;
			}
			m_select_index = index;

			Sound.PlayDecideSE();
		}	

		/// <summary>
		/// Starts the cancel flow for an entry of the invited list.
		/// </summary>
		public void ClickCancel(int index) {
			m_next_state = STATE.CANCEL_CONFIRM;
			m_select_index = index;

			Sound.PlayDecideSE();
		}	
	
		/// <summary>
		/// Leaving SEARCH_SET runs its TERM branch, which hides the settings window, before SEARCH
		/// sends the request with the chosen conditions.
		/// </summary>
		public void ClickOK() {
			m_next_state = STATE.SEARCH;
			Sound.PlayDecideSE();
		}
		public void ClickClose() {
			m_next_state = STATE.IDLE;
			Sound.PlayDecideSE();
		}
		/// <summary>
		/// Hides the scout window here because the window steps have no TERM cleanup.
		/// </summary>
		public void ClickOfferClose() {
			eUserScout.gameObject.SetActive(false);
			m_next_state = STATE.IDLE;
			Sound.PlayDecideSE();
		}
		/// <summary>
		/// The typed message is checked for NG words before the confirmation dialog.
		/// </summary>
		public void ClickOfferApply() {
			m_next_state = STATE.OFFER_APPLY_CHECK;
			Sound.PlayDecideSE();
		}
		public void ClickOfferDelete() {
			m_next_state = STATE.OFFER_DELETE_CONFIRM;
			Sound.PlayDecideSE();
		}

		// メニュー共通戻る.
		public void OnButtonClickReturn() {
			// In IDLE the screen is left; in any other step the previous step is requested, e.g.
			// SEARCH_SET entered from IDLE returns to IDLE.
			if( m_now_state == STATE.IDLE ) {
				eGuildScene.GoToGuildInfo();
			}else{
				m_next_state = m_prev_state;
			}
			Sound.PlayCancelSE();
		}

		#endregion click_function

		#region private_function

		/**
		 * @brief ローカライズ
		 */
		private void localize() {
			// Fixed labels from text keys; eSearchText starts as the nothing text until a list is
			// built.
			eInfoText.text = TextDataManager.Change("MSG_GUILD_T_GUILDOFFERGUID");
			eMemberText.text = TextDataManager.Change("MSG_GUILD_T_GUILDMEMBERNUM3");
			eOfferText.text = TextDataManager.Change("MSG_GUILD_T_GUILDLISTNUM");
			eBtnSettingText.text = TextDataManager.Change("MSG_COMMON_B_SEARCHCONDITIONSETTING");
			eSearchTitle.text = TextDataManager.Change("MSG_FOLLOWSEARCH_B_PULLDOWN1");
			eSearchText.text = TextDataManager.Change("MSG_COMMON_T_NOTHING");
			eOfferListInfoText.text = TextDataManager.Change("MSG_GUILD_T_SEARCHGUID");
			eBtnOfferListText.text = TextDataManager.Change("MSG_GUILD_B_OFFERLIST");
		}

		/**
		 * @brief 何もしていない状態
		 */
		private void proc_idle() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// Panels are rebuilt from the search candidates only after a step set m_refresh,
				// and the shown list then becomes the candidate list.
				if( m_refresh ) {				// リフレッシュ
					generate_search();
					generate_common();
					m_offer_list = false;
					m_refresh = false;
				}
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン

				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}
		/**
		 * @brief 勧誘リスト
		 */
		private void proc_offer_list() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// The invited list is fetched only when panels show candidates; when it is already
				// shown no request is sent, and MAIN reads the status left by the previous
				// request.
				if( !m_offer_list ) {
					eGuildScene.mMessanger.GetGuildUsers();
				}
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				// On failure the switch to IDLE happens this frame from TERM, so the TERM branch
				// and its panel build are skipped.
				if( eGuildScene.mMessanger.mStatusCode == Network.StatusCode.SUCCESS ) {
					eBaseWindow.gameObject.SetActive(false);
				}else{
					m_next_state = STATE.IDLE;
				}
				m_internal_state = INTERNAL_STATE.TERM;
				break;

			case INTERNAL_STATE.TERM:			// 終了
				// Reached one frame later on success: panels are rebuilt from the invited list,
				// which is marked as shown.
				generate_offer();
				generate_common();
				m_offer_list = true;
				m_next_state = STATE.IDLE;

				break;
			}
		}


		/**
		 * @brief 検索条件設定
		 */
		private void proc_search_set() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// The settings window opens in scout mode and stays open until the step is left;
				// TERM hides it.
				eGuildSearchSet.SetMode(GuildSearchSet.MODE.SCOUT);
				eGuildSearchSet.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン

				break;

			case INTERNAL_STATE.TERM:			// 終了
				eGuildSearchSet.gameObject.SetActive(false);
				break;
			}
		}
		/**
		 * @brief 検索
		 */
		private void proc_search() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// Search type and value come from the settings window; the first argument is
				// passed as null.
				eGuildScene.mMessanger.GetGuildScoutCandidates(null, get_search_type(), get_search_value());
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				// Any other status keeps this step in MAIN.
				if( eGuildScene.mMessanger.mStatusCode == Network.StatusCode.SUCCESS ) {
					eBaseWindow.gameObject.SetActive(false);
					m_refresh = true;
					m_next_state = STATE.IDLE;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}

		/**
		 * @brief 勧誘条件窓
		 */
		private void proc_offer_apply_window() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// Opens the scout window in apply mode for the selected search candidate.
				eUserScout.Init(eGuildScene.mMessanger.mGuildScoutCandidates[m_select_index], GuildUserScout.MODE.APPLY);
				eUserScout.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン

				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}
		/**
		 * @brief 勧誘実施チェック
		 */
		private void proc_offer_apply_check() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// A passing message goes straight to TERM, whose branch requests the confirm step
				// on the next frame; a rejected one waits in MAIN for the NG dialog.
				if( offer_apply_check() ) {
					m_internal_state = INTERNAL_STATE.TERM;
				}else{
					m_internal_state = INTERNAL_STATE.MAIN;
				}
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				// After OK the apply window step is requested and the switch happens this frame,
				// skipping the TERM branch, so the confirm step is not reached.
				if( m_dialog_result == (int)Dialog.SELECT_BUTTON.OK ) {
					m_next_state = STATE.OFFER_APPLY_WINDOW;
					m_internal_state = INTERNAL_STATE.TERM;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				m_next_state = STATE.OFFER_APPLY_CONFIRM;
				break;
			}
		}
		/**
		 * @brief 勧誘の確認
		 */
		private void proc_offer_apply_confirm() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// Cleared so MAIN waits for this dialog's answer rather than an earlier one.
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(
					string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO10"),
					              	eGuildScene.mMessanger.mGuildScoutCandidates[m_select_index].other_user.club_name),
					BaseDialog.ButtonType.YesNo,
					CallBackDialogCommon
				);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				// YES hides the scout window and goes on to send; NO reopens the window; while the
				// result is -1 the step keeps waiting.
				if( m_dialog_result == (int)Dialog.SELECT_BUTTON.YES ) {
					eUserScout.gameObject.SetActive(false);
					m_next_state = STATE.OFFER_APPLY;
				}else if( m_dialog_result == (int)Dialog.SELECT_BUTTON.NO ) {
					m_next_state = STATE.OFFER_APPLY_WINDOW;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}

		/**
		 * @brief 勧誘実施
		 */
		private void proc_offer_apply() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// Sends the candidate's user id with the message typed in the scout window, which
				// is hidden by now but still holds its text.
				eGuildScene.mMessanger.ProposeGuildScouts(eGuildScene.mMessanger.mGuildScoutCandidates[m_select_index].other_user.user_id, eUserScout.eInputField.text);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				// Failure returns to IDLE without setting m_refresh, so the panels are not
				// rebuilt.
				if( eGuildScene.mMessanger.mStatusCode == Network.StatusCode.SUCCESS ) {
					m_next_state = STATE.OFFER_APPLY_COMPLETE;
				}else{
					m_next_state = STATE.IDLE;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}
		/**
		 * @brief 勧誘完了
		 */
		private void proc_offer_apply_complete() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(
					string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO13"),
					              eGuildScene.mMessanger.mGuildScoutCandidates[m_select_index].other_user.club_name),
					BaseDialog.ButtonType.Ok,
					CallBackDialogCommon
				);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				// After OK the base window is hidden and, with m_refresh set, IDLE rebuilds the
				// candidate panels.
				if( m_dialog_result == (int)Dialog.SELECT_BUTTON.OK ) {
					eBaseWindow.gameObject.SetActive(false);
					m_refresh = true;
					m_next_state = STATE.IDLE;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}

		/**
		 * @brief 勧誘条件窓
		 */
		private void proc_offer_delete_window() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// Same window in delete mode for the selected candidate.
				eUserScout.Init(eGuildScene.mMessanger.mGuildScoutCandidates[m_select_index], GuildUserScout.MODE.DELETE);
				eUserScout.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン

				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}
		/**
		 * @brief 勧誘確認ダイアログ
		 */
		private void proc_offer_delete_confirm() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// The name is saved here so the completion dialog formats it without reading the
				// list again.
				m_name_backup = eGuildScene.mMessanger.mGuildScoutCandidates[m_select_index].other_user.club_name;
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(
					string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO8"),
					              m_name_backup),
					BaseDialog.ButtonType.YesNo,
					CallBackDialogCommon
				);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				if( m_dialog_result == (int)Dialog.SELECT_BUTTON.YES ) {
					eUserScout.gameObject.SetActive(false);
					m_next_state = STATE.OFFER_DELETE;
				}else if( m_dialog_result == (int)Dialog.SELECT_BUTTON.NO ) {
					m_next_state = STATE.OFFER_DELETE_WINDOW;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}
		/**
		 * @brief 勧誘削除
		 */
		private void proc_offer_delete() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// Withdraws the proposal for the selected candidate's user id.
				eGuildScene.mMessanger.WithdrawGuildScoutProposals(eGuildScene.mMessanger.mGuildScoutCandidates[m_select_index].other_user.user_id);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				if( eGuildScene.mMessanger.mStatusCode == Network.StatusCode.SUCCESS ) {
					m_next_state = STATE.OFFER_DELETE_COMPLETE;
				}else{
					m_next_state = STATE.IDLE;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}
		/**
		 * @brief 勧誘削除完了
		 */
		private void proc_offer_delete_complete() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(
					string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO11"),
					              m_name_backup),
					BaseDialog.ButtonType.Ok,
					CallBackDialogCommon
				);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				if( m_dialog_result == (int)Dialog.SELECT_BUTTON.OK ) {
					eBaseWindow.gameObject.SetActive(false);
					m_refresh = true;
					m_next_state = STATE.IDLE;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}

		/**
		 * @brief キャンセル確認ダイアログ
		 */
		private void proc_cancel_confirm() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// The cancel flow reads the invited list at the selected index, while the delete
				// flow reads the candidates.
				m_name_backup = eGuildScene.mMessanger.mGuildInvited[m_select_index].other_user.club_name;
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(
					string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO8"),
					              m_name_backup),
					BaseDialog.ButtonType.YesNo,
					CallBackDialogCommon
				);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				// NO returns to IDLE instead of to a window step.
				if( m_dialog_result == (int)Dialog.SELECT_BUTTON.YES ) {
					m_next_state = STATE.CANCEL;
				}else if( m_dialog_result == (int)Dialog.SELECT_BUTTON.NO ) {
					m_next_state = STATE.IDLE;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}
		/**
		 * @brief 招待キャンセル
		 */
		private void proc_cancel() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				// Uses the same withdraw request as the delete flow, with the invited user's id.
				eGuildScene.mMessanger.WithdrawGuildScoutProposals(eGuildScene.mMessanger.mGuildInvited[m_select_index].other_user.user_id);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				if( eGuildScene.mMessanger.mStatusCode == Network.StatusCode.SUCCESS ) {
					m_next_state = STATE.CANCEL_COMPLETE;
				}else{
					m_next_state = STATE.IDLE;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}
		/**
		 * @brief 招待キャンセル完了
		 */
		private void proc_cancel_complete() {
			switch(m_internal_state) {
			case INTERNAL_STATE.INIT:			// 初期化
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(
					string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO11"),
					              m_name_backup),
					BaseDialog.ButtonType.Ok,
					CallBackDialogCommon
				);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:			// メイン
				// After OK the invited list is shown again; if m_offer_list is still set,
				// OFFER_LIST sends no fetch and builds from mGuildInvited as held.
				if( m_dialog_result == (int)Dialog.SELECT_BUTTON.OK ) {
					m_next_state = STATE.OFFER_LIST;
				}
				break;

			case INTERNAL_STATE.TERM:			// 終了
				break;
			}
		}

		/**
		 * @brief 開放
		 */
		private void clear() {
			// Destroys each panel object and drops the list; does nothing when the list is already
			// null.
			if( m_panel != null ) {
				for(int i = 0;i < m_panel.Count;i++) {
					Destroy(m_panel[i].gameObject);
				}
				m_panel = null;
			}
		}
		/**
		 * @brief 検索パネル生成
		 */
		private void generate_search(){
			// Replaces the panels with one per search candidate under the grid, then sizes the
			// grid to fit them.
			clear();

			m_panel = new List<GuildOfferPanel>();

			if( eGuildScene.mMessanger.mGuildScoutCandidates != null && eGuildScene.mMessanger.mGuildScoutCandidates.Count > 0 ) {
				for(int i = 0;i < eGuildScene.mMessanger.mGuildScoutCandidates.Count;i++) {
					GameObject panel = (GameObject)Instantiate(eOfferPanelObject);
					if( panel != null ) {
						panel.transform.SetParent(eLayout.transform);
						panel.GetComponent<RectTransform>().localScale = Vector3.one;
						panel.gameObject.SetActive(true);
						GuildOfferPanel panel_script = panel.GetComponent<GuildOfferPanel>();
						if( panel_script != null ) {
							// The panel receives its list position, which the click handlers get
							// back as index.
							panel_script.Init(i, this, eGuildScene.mMessanger.mGuildScoutCandidates[i]);
							m_panel.Add(panel_script);
						}
					}
				}

				float height = 0f;
				RectTransform layout_panel = eLayout.GetComponent<RectTransform>();
				RectTransform scroll_panel = eScrollRect.GetComponent<RectTransform>();
				if( layout_panel != null && scroll_panel != null ) {
					// Rows are the count divided by constraintCount rounded up, times the cell
					// height cut to an int: 5 entries, 2 per row and cell 120.5 give 120 * 3 =
					// 360. The grid's y is set to minus half that height.
					height = (int)eLayout.cellSize.y * ((eGuildScene.mMessanger.mGuildScoutCandidates.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount);
					layout_panel.sizeDelta = new Vector2(layout_panel.sizeDelta.x, height);
					layout_panel.localPosition = new Vector3(layout_panel.localPosition.x, -(height / 2f), layout_panel.localPosition.z);
					eScrollRect.vertical = true;
					// Content shorter than the viewport takes the viewport height at y 0 with
					// vertical scrolling off; e.g. 360 in a 400 viewport becomes 400.
					if( height < scroll_panel.sizeDelta.y ) {
						height = scroll_panel.sizeDelta.y;
						eScrollRect.vertical = false;
						layout_panel.sizeDelta = new Vector2(layout_panel.sizeDelta.x, height);
						layout_panel.localPosition = new Vector3(layout_panel.localPosition.x, 0f, layout_panel.localPosition.z);
					}
				}

				// The scrollbar shows only when the content is taller than the viewport: after the
				// clamp both heights are equal and it stays hidden, while 9 entries (5 rows, 600)
				// in 400 show it. If either RectTransform is null, height stays 0 and the bar
				// hides.
				eScrollbar.gameObject.SetActive(eScrollRect.GetComponent<RectTransform>().sizeDelta.y < height && true);
				eOfferListInfoText.gameObject.SetActive(false);
			}else{
				eScrollbar.gameObject.SetActive(false);
				// A null or empty list shows the guide text instead of panels.
				eOfferListInfoText.text = TextDataManager.Change("MSG_GUILD_T_SEARCHGUID");
				eOfferListInfoText.gameObject.SetActive(true);
			}

			eOfferNumText.text = eGuildScene.mMessanger.mGuildScoutCandidates != null ? eGuildScene.mMessanger.mGuildScoutCandidates.Count.ToString() : "0";
			// The search label comes from the text key table indexed by the current search type.
			eSearchText.text = TextDataManager.Change(Network.MessageGetGuildScoutCandidates.TEXT_KEY[(int)eGuildSearchSet.GetScoutSearchType()]);
			ePageNowText.text = "1";
			ePageMaxText.text = "1";
		}
		/**
		 * @brief 勧誘パネル生成
		 */
		private void generate_offer(){
			// Same build and sizing as generate_search, taken from the invited list; the search
			// label still shows the current search type.
			clear();

			m_panel = new List<GuildOfferPanel>();

			if( eGuildScene.mMessanger.mGuildInvited != null && eGuildScene.mMessanger.mGuildInvited.Count > 0 ) {
				for(int i = 0;i < eGuildScene.mMessanger.mGuildInvited.Count;i++) {
					GameObject panel = (GameObject)Instantiate(eOfferPanelObject);
					if( panel != null ) {
						panel.transform.SetParent(eLayout.transform);
						panel.GetComponent<RectTransform>().localScale = Vector3.one;
						panel.gameObject.SetActive(true);
						GuildOfferPanel panel_script = panel.GetComponent<GuildOfferPanel>();
						if( panel_script != null ) {
							panel_script.Init(i, this, eGuildScene.mMessanger.mGuildInvited[i]);
							m_panel.Add(panel_script);
						}
					}
				}

				float height = 0f;
				RectTransform layout_panel = eLayout.GetComponent<RectTransform>();
				RectTransform scroll_panel = eScrollRect.GetComponent<RectTransform>();
				if( layout_panel != null && scroll_panel != null ) {
					height = (int)eLayout.cellSize.y * ((eGuildScene.mMessanger.mGuildInvited.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount);
					layout_panel.sizeDelta = new Vector2(layout_panel.sizeDelta.x, height);
					layout_panel.localPosition = new Vector3(layout_panel.localPosition.x, -(height / 2f), layout_panel.localPosition.z);
					eScrollRect.vertical = true;
					if( height < scroll_panel.sizeDelta.y ) {
						height = scroll_panel.sizeDelta.y;
						eScrollRect.vertical = false;
						layout_panel.sizeDelta = new Vector2(layout_panel.sizeDelta.x, height);
						layout_panel.localPosition = new Vector3(layout_panel.localPosition.x, 0f, layout_panel.localPosition.z);
					}
				}

				eScrollbar.gameObject.SetActive(eScrollRect.GetComponent<RectTransform>().sizeDelta.y < height && true);
				eOfferListInfoText.gameObject.SetActive(false);
			}else{
				eScrollbar.gameObject.SetActive(false);
				eOfferListInfoText.text = TextDataManager.Change("MSG_GUILD_T_SEARCHGUID");
				eOfferListInfoText.gameObject.SetActive(true);
			}

			eOfferNumText.text = eGuildScene.mMessanger.mGuildInvited != null ? eGuildScene.mMessanger.mGuildInvited.Count.ToString() : "0";
			eSearchText.text = TextDataManager.Change(Network.MessageGetGuildScoutCandidates.TEXT_KEY[(int)eGuildSearchSet.GetScoutSearchType()]);
			ePageNowText.text = "1";
			ePageMaxText.text = "1";
		}

		/**
		 * @brief 共通生成
		 */
		private void generate_common(){
			// Shows the base window with the current and maximum member counts; a null member list
			// counts as 0.
			eBaseWindow.gameObject.SetActive(true);
			eMemberNowText.text = eGuildScene.mMessanger.mGuildMembers != null ? eGuildScene.mMessanger.mGuildMembers.Count.ToString() : "0";
			eMemberMaxText.text = GameConstantDataManager.Get("MAX_GUILD_USER").intValue.ToString();
		}

		/**
		 * @brief 検索タイプ取得
		 */
		private Network.MessageGetGuildScoutCandidates.SEARCH_TYPE get_search_type() {
			return eGuildSearchSet.GetScoutSearchType();
		}
		/**
		 * @brief 検索値取得
		 */
		private string get_search_value() {
			// CLUB_LEVEL and USER_ID send the raw input text, the other types their selection's
			// ToString; a type not listed leaves null.
			string value = null;

			switch(eGuildSearchSet.GetScoutSearchType()) {
			case Network.MessageGetGuildScoutCandidates.SEARCH_TYPE.LANGUAGE:	// 言語
				value = eGuildSearchSet.GetLanguage().ToString();
				break;
			case Network.MessageGetGuildScoutCandidates.SEARCH_TYPE.NATIONALITY:	// 国籍
				value = eGuildSearchSet.GetNationality().ToString();
				break;
			case Network.MessageGetGuildScoutCandidates.SEARCH_TYPE.STANCE:		// スタンス
				value = eGuildSearchSet.GetStance().ToString();
				break;
			case Network.MessageGetGuildScoutCandidates.SEARCH_TYPE.CLUB_LEVEL:	// クラブレベル
				value = eGuildSearchSet.eInputField.text;
				break;
			case Network.MessageGetGuildScoutCandidates.SEARCH_TYPE.HOMETOWN:	// ホームタウン
				value = eGuildSearchSet.GetHometown().ToString();
				break;
			case Network.MessageGetGuildScoutCandidates.SEARCH_TYPE.USER_ID:      // ユーザーID
				value = eGuildSearchSet.eInputField.text;
				break;
			}

			return value;
		}

		/**
		 * @brief NGワードチェック
		 */
		private bool offer_apply_check() {
			bool ret = true;

			string offer = eUserScout.eInputField.text;
			// A null or empty message passes; otherwise line breaks are removed before the NG word
			// check, so a message split over two lines is checked as one joined string.
			if( offer != null && offer.Length > 0 ) {
				string offerValue = offer.Replace("\r", string.Empty).Replace("\n", string.Empty);
				if( !NgWordDataManager.IsValid(offerValue) ) {
					// Reset so the caller's MAIN waits for this dialog's OK.
					m_dialog_result = -1;
					DialogManager.mInstance.CallAppliDialogBase(
						TextDataManager.Change("MSG_GUILD_D_NGWORD"),
						BaseDialog.ButtonType.Ok,
						CallBackDialogCommon
					);
					ret = false;
				}
			}

			return ret;
		}

		#endregion private_function

		/// <summary>
		/// Shared dialog callback; stores the pressed button in the static result that the MAIN
		/// phases poll.
		/// </summary>
		public static void CallBackDialogCommon(Dialog _dialog, int _result) {
			m_dialog_result = _result;
		}
	}
}
