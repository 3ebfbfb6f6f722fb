/*
 * Shows a Unity screen that lists pending guild join proposals held by the scene's messenger. For
 * each proposal it builds one GuildWishUserPanel, and clicks on a panel come back here carrying
 * that panel's index. Update drives a two-level state machine: STATE picks the screen step, and
 * INTERNAL_STATE runs each step once in INIT, every frame in MAIN, and once in TERM before a
 * switch. Accepting or declining goes through a confirm step, then a messenger request, then a
 * completion dialog, and every path returns to IDLE. Dialog answers reach the machine through the
 * static m_dialog_result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GuildClient
{
	public class GuildWishUserList : MonoBehaviour
	{
		/// <summary>
		/// Phase within a STATE: INIT runs once on entry, MAIN repeats until another state is
		/// requested, and TERM runs one cleanup pass just before the switch.
		/// </summary>
		enum INTERNAL_STATE
		{
			INIT,
			MAIN,
			TERM,
			NUM
		}

		/// <summary>
		/// Apply runs APPLY_CONFIRM, APPLY, APPLY_COMPLETE and denial runs DENIAL_CONFIRM, DENIAL,
		/// DENIAL_COMPLETE; failed requests and closed confirms fall back to IDLE.
		/// </summary>
		enum STATE
		{
			IDLE,
			APPLY_CONFIRM,
			APPLY,
			APPLY_COMPLETE,
			DENIAL_CONFIRM,
			DENIAL,
			DENIAL_COMPLETE,
			NUM
		}

		public GuildScene eGuildScene;
		public GuildOrder eGuildOrder;
		public CampaignTelopScroll eCampaign;

		public Image eBaseWindow;

		public Text eMemberNowText;
		public Text eMemberMaxText;
		public Text eWishNumText;

		public Text ePageNowText;
		public Text ePageMaxText;
		public Button ePageArrowL;
		public Button ePageArrowR;

		public Scrollbar eScrollbar;

		public ScrollRect eScrollRect;
		public GridLayoutGroup eLayout;
		public GameObject eWishUserPanelObject;

		public Text eTitleText;
		public Text eInfoText;
		public Text eMemberText;
		public Text eWishText;
		public Text eWishListInfoText;

		/// <summary>
		/// One entry for each built panel, in mGuildInviting order; set to null by clear.
		/// </summary>
		private List<GuildWishUserPanel> m_panel;

		/// <summary>
		/// The requested state lives in m_next_state, and Update copies it here only after a TERM
		/// pass.
		/// </summary>
		private STATE m_now_state;
		private STATE m_next_state;
		/// <summary>
		/// The state left most recently; OnButtonClickReturn steps back to it.
		/// </summary>
		private STATE m_prev_state;
		private INTERNAL_STATE m_internal_state;
		/// <summary>
		/// When true, the next IDLE INIT rebuilds the panels; it is set on enable and after each
		/// completion dialog is closed.
		/// </summary>
		private bool m_refresh;

		/// <summary>
		/// Index into mGuildInviting of the entry last clicked; the confirm, request and dialog
		/// states all read that entry through it.
		/// </summary>
		private int m_select_index = -1;
		/// <summary>
		/// Captured in the confirm states so the completion dialogs can show the club name without
		/// reading the list again after the server call.
		/// </summary>
		private string m_name_backup;

		/// <summary>
		/// Static, so all instances share one value; it is set to -1 before a dialog opens and
		/// overwritten by CallBackDialogCommon, and the MAIN phases poll it.
		/// </summary>
		private static int m_dialog_result;

		// アプリケーション終了時.
		void OnApplicationQuit()
		{
			Destroy(this);
		}

		// 有効になった.
		void OnEnable()
		{
			// Stays hidden until generate has filled the list.
			eBaseWindow.gameObject.SetActive(false);

			m_now_state = STATE.IDLE;
			m_next_state = STATE.IDLE;
			m_prev_state = STATE.IDLE;

			m_internal_state = INTERNAL_STATE.INIT;

			// Makes the first IDLE INIT build the panels.
			m_refresh = true;

			localize();
		}

		// Update is called once per frame
		void Update()
		{
			// モーダル時の制御
			if (m_internal_state <= INTERNAL_STATE.MAIN) {
				// Registered again every frame during INIT and MAIN, but not during TERM.
				MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickReturn);
			}

			// Nothing below runs while a fade is in progress or a messenger request is in flight,
			// so proc_apply and proc_denial read mStatusCode only after the reply arrives.
			if (Fader.Instance.IsFade() || eGuildScene.mMessanger.IsConnect()) return;

			{
				BackButtonManager.Instance.BackButtonProc(this.gameObject, new BackButtonManager.Callback(this.OnButtonClickReturn));
			}

			// A request made during MAIN is handled on the next frame: this line sets TERM, the
			// proc runs its TERM branch, and the block below switches states. The new state's INIT
			// then runs the frame after that. A request made during INIT waits until that state
			// reaches MAIN.
			if (m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.MAIN) {
				m_internal_state = INTERNAL_STATE.TERM;
			}

			switch (m_now_state) {
				case STATE.IDLE:			proc_idle();				break;
				case STATE.APPLY_CONFIRM:	proc_apply_confirm();		break;
				case STATE.APPLY:			proc_apply();				break;
				case STATE.APPLY_COMPLETE:	proc_apply_complete();		break;
				case STATE.DENIAL_CONFIRM:	proc_denial_confirm();		break;
				case STATE.DENIAL:			proc_denial();				break;
				case STATE.DENIAL_COMPLETE:	proc_denial_complete();		break;
				default:					break;
			}

			if (m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.TERM) {
				m_prev_state = m_now_state;
				m_now_state = m_next_state;
				m_internal_state = INTERNAL_STATE.INIT;
			}
		}

		public void Clear()
		{
			clear();
		}

		/// <summary>
		/// Opens the club info window for the entry at index; ClickProfile does the same thing.
		/// </summary>
		public void ClickPanel(int index)
		{
			m_select_index = index;

			ClubInformation.CreateInstance();
			if (ClubInformation.IsInstance) {
				ClubInformation.Instance.SetActive(true);
				ClubInformation.Instance.SetOtherClubInfo(eGuildScene.mMessanger.mGuildInviting[m_select_index].other_user);
			}

			Sound.PlayDecideSE();
		}

		public void ClickProfile(int index)
		{
			m_select_index = index;

			ClubInformation.CreateInstance();
			if (ClubInformation.IsInstance) {
				ClubInformation.Instance.SetActive(true);
				ClubInformation.Instance.SetOtherClubInfo(eGuildScene.mMessanger.mGuildInviting[m_select_index].other_user);
			}

			Sound.PlayDecideSE();
		}

		/// <summary> 
		/// "申請"ボタン押下
		/// </summary>
		public void ClickOk(int index)
		{
			m_select_index = index;

			// This only requests the state; Update makes the switch.
			m_next_state = STATE.APPLY_CONFIRM;

			Sound.PlayDecideSE();
		}

		/// <summary> 
		/// "お断り"ボタン押下
		/// </summary>
		public void ClickCancel(int index)
		{
			m_select_index = index;

			m_next_state = STATE.DENIAL_CONFIRM;

			Sound.PlayDecideSE();
		}

		/// <summary> 
		/// 申請内容確認画面・"申請"ボタン押下
		/// </summary>
		public void ClickApplyOk()
		{
			m_next_state = STATE.APPLY;

			Sound.PlayDecideSE();
		}

		/// <summary> 
		/// 申請内容確認画面・"戻る"ボタン押下
		/// </summary>
		public void ClickApplyClose()
		{
			m_next_state = STATE.IDLE;

			Sound.PlayCancelSE();
		}

		/// <summary> 
		/// "ギルド画面へ戻る"ボタン押下
		/// </summary>
		public void OnButtonClickReturn()
		{
			// Outside IDLE this returns to the previous state, for example from APPLY_CONFIRM to
			// IDLE. The TERM pass of the current state does its cleanup, such as hiding
			// eGuildOrder.
			if (m_now_state == STATE.IDLE) {
				eGuildScene.GoToGuildInfo();
			} else {
				m_next_state = m_prev_state;
			}

			Sound.PlayCancelSE();
		}

		//---------------------------------------

		/// <summary> 
		/// ローカライズ
		/// </summary>
		private void localize()
		{
			eInfoText.text = TextDataManager.Change("MSG_GUILD_T_GUILDENTERGUID");
			eMemberText.text = TextDataManager.Change("MSG_GUILD_T_GUILDMEMBERNUM3");
			eWishText.text = TextDataManager.Change("MSG_GUILD_T_GUILDLISTNUM");
			eWishListInfoText.text = TextDataManager.Change("MSG_GUILD_T_SEARCHGUID");
		}

		/// <summary> 
		/// ギルド申請リスト画面状態処理
		/// </summary>
		private void proc_idle()
		{
			switch (m_internal_state) {
				case INTERNAL_STATE.INIT:
					// Panels are rebuilt only when m_refresh is set, so coming back to IDLE from a
					// cancelled confirm keeps the existing list.
					if (m_refresh) {
						generate();
						m_refresh = false;
					}

					m_internal_state = INTERNAL_STATE.MAIN;
					break;

				case INTERNAL_STATE.MAIN:
					break;

				case INTERNAL_STATE.TERM:
					break;
			}
		}

		/// <summary> 
		/// 申請内容確認画面状態処理
		/// </summary>
		private void proc_apply_confirm()
		{
			switch (m_internal_state) {
				case INTERNAL_STATE.INIT:
					// Save the name before the request, because the completion dialog needs it
					// later.
					m_name_backup = eGuildScene.mMessanger.mGuildInviting[m_select_index].other_user.club_name;

					// The order window stays open until this state's TERM hides it, which happens
					// on any transition out.
					eGuildOrder.Init(eGuildScene.mMessanger.mGuildInviting[m_select_index]);
					eGuildOrder.gameObject.SetActive(true);

					m_internal_state = INTERNAL_STATE.MAIN;
					break;

				case INTERNAL_STATE.MAIN:
					break;

				case INTERNAL_STATE.TERM:
					eGuildOrder.gameObject.SetActive(false);
					break;
			}
		}
		
		/// <summary> 
		/// ギルド申請リスト画面状態処理（申請用）
		/// </summary>
		private void proc_apply()
		{
			switch (m_internal_state) {
				case INTERNAL_STATE.INIT:
					// The reply status is read in MAIN; Update's early return holds MAIN back
					// while the messenger is connecting.
					eGuildScene.mMessanger.AcceptGuildJoinProposals(eGuildScene.mMessanger.mGuildInviting[m_select_index].other_user.user_id);

					m_internal_state = INTERNAL_STATE.MAIN;
					break;

				case INTERNAL_STATE.MAIN:
					// A status other than SUCCESS goes back to IDLE with no dialog here and
					// without refreshing the list.
					if (eGuildScene.mMessanger.mStatusCode == Network.StatusCode.SUCCESS) {
						m_next_state = STATE.APPLY_COMPLETE;
					} else {
						m_next_state = STATE.IDLE;
					}
					break;

				case INTERNAL_STATE.TERM:
					break;
			}
		}
		
		/// <summary> 
		/// 申請完了表示
		/// </summary>
		private void proc_apply_complete()
		{
			switch (m_internal_state) {
				case INTERNAL_STATE.INIT:
					// リセット.
					m_dialog_result = -1;

					// ダイアログの起動.
					DialogManager.mInstance.CallAppliDialogBase(
						string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO14"), m_name_backup),
						BaseDialog.ButtonType.Ok,
						CallBackDialogCommon);

					m_internal_state = INTERNAL_STATE.MAIN;
					break;

				case INTERNAL_STATE.MAIN:
					// The Ok dialog reports 0 here. Hiding the window and setting m_refresh makes
					// IDLE rebuild the list from the messenger's current data.
					if (m_dialog_result == 0) {
						eBaseWindow.gameObject.SetActive(false);
						m_refresh = true;

						m_next_state = STATE.IDLE;
					}
					break;

				case INTERNAL_STATE.TERM:
					break;
			}
		}
		
		/// <summary> 
		/// お断り確認画面状態処理
		/// </summary>
		private void proc_denial_confirm()
		{
			switch (m_internal_state) {
				case INTERNAL_STATE.INIT:
					m_name_backup = eGuildScene.mMessanger.mGuildInviting[m_select_index].other_user.club_name;

					// リセット.
					m_dialog_result = -1;

					// ダイアログの起動.
					DialogManager.mInstance.CallAppliDialogBase(
						string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO15"), m_name_backup),
						BaseDialog.ButtonType.YesNo,
						CallBackDialogCommon);

					m_internal_state = INTERNAL_STATE.MAIN;
					break;

				case INTERNAL_STATE.MAIN:
					// 1 moves on to the DENIAL request and 2 returns to IDLE; -1 means no answer
					// yet, so the state keeps waiting.
					if (m_dialog_result == 1) {
						m_next_state = STATE.DENIAL;
					} else if (m_dialog_result == 2) {
						m_next_state = STATE.IDLE;
					}
					break;

				case INTERNAL_STATE.TERM:
					break;
			}
		}
		
		/// <summary> 
		/// ギルド申請リスト画面状態処理（お断り用）
		/// </summary>
		private void proc_denial()
		{
			switch (m_internal_state) {
				case INTERNAL_STATE.INIT:
					eGuildScene.mMessanger.DeclineGuildJoinProposals(eGuildScene.mMessanger.mGuildInviting[m_select_index].other_user.user_id);

					m_internal_state = INTERNAL_STATE.MAIN;
					break;

				case INTERNAL_STATE.MAIN:
					if (eGuildScene.mMessanger.mStatusCode == Network.StatusCode.SUCCESS) {
						m_next_state = STATE.DENIAL_COMPLETE;
					} else {
						m_next_state = STATE.IDLE;
					}
					break;

				case INTERNAL_STATE.TERM:
					break;
			}
		}
		
		/// <summary> 
		/// お断り完了表示
		/// </summary>
		private void proc_denial_complete()
		{
			switch (m_internal_state) {
				case INTERNAL_STATE.INIT:
					// リセット.
					m_dialog_result = -1;

					// ダイアログの起動.
					DialogManager.mInstance.CallAppliDialogBase(
						string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO16"), m_name_backup),
						BaseDialog.ButtonType.Ok,
						CallBackDialogCommon);

					m_internal_state = INTERNAL_STATE.MAIN;
					break;

				case INTERNAL_STATE.MAIN:
					if (m_dialog_result == 0) {
						eBaseWindow.gameObject.SetActive(false);
						m_refresh = true;

						m_next_state = STATE.IDLE;
					}
					break;

				case INTERNAL_STATE.TERM:
					break;
			}
		}
		
		/// <summary> 
		/// パネルのクリア
		/// </summary>
		private void clear()
		{
			// Destroys each panel's whole GameObject. When m_panel is already null this does
			// nothing.
			if (m_panel != null) {
				for (int i = 0; i < m_panel.Count; i++) {
					Destroy(m_panel[i].gameObject);
				}

				m_panel = null;
			}
		}

		/// <summary> 
		/// ギルドパネルの生成
		/// </summary>
		private void generate()
		{
			// Every rebuild starts from an empty list.
			clear();

			m_panel = new List<GuildWishUserPanel>();

			if (eGuildScene.mMessanger.mGuildInviting != null && eGuildScene.mMessanger.mGuildInviting.Count > 0) {
				for (int i = 0; i < eGuildScene.mMessanger.mGuildInviting.Count; i++) {
					GameObject panel_obj = (GameObject)Instantiate(eWishUserPanelObject);
					if (panel_obj != null) {
						panel_obj.transform.SetParent(eLayout.transform);
						panel_obj.GetComponent<RectTransform>().localScale = Vector3.one;
						panel_obj.gameObject.SetActive(true);

						GuildWishUserPanel panel_script = panel_obj.GetComponent<GuildWishUserPanel>();
						if (panel_script != null) {
							// Passing i lets each panel's clicks map back to mGuildInviting[i].
							panel_script.Init(i, this, eGuildScene.mMessanger.mGuildInviting[i]);
							m_panel.Add(panel_script);
						}
					}
				}

				float layout_height = 0f;
				RectTransform layout_rect = eLayout.GetComponent<RectTransform>();
				RectTransform scroll_rect = eScrollRect.GetComponent<RectTransform>();
				if (layout_rect != null && scroll_rect != null) {
					// Height is the integer part of cellSize.y times the number of rows, rounded
					// up. With cellSize.y 120, 5 entries and constraintCount 2, that is 120 * ((5
					// + 1) / 2) = 360. The content is then centred by offsetting it down by half
					// its height.
					layout_height = (int)eLayout.cellSize.y * ((eGuildScene.mMessanger.mGuildInviting.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount);

					layout_rect.sizeDelta = new Vector2(layout_rect.sizeDelta.x, layout_height);
					layout_rect.localPosition = new Vector3(layout_rect.localPosition.x, -(layout_height / 2), layout_rect.localPosition.z);

					eScrollRect.vertical = true;
					// Content shorter than the viewport is stretched to the viewport height,
					// pinned at y 0, and vertical scrolling is turned off.
					if (layout_height < scroll_rect.sizeDelta.y) {
						layout_height = scroll_rect.sizeDelta.y;

						eScrollRect.vertical = false;

						layout_rect.sizeDelta = new Vector2(layout_rect.sizeDelta.x, layout_height);
						layout_rect.localPosition = new Vector3(layout_rect.localPosition.x, 0f, layout_rect.localPosition.z);
					}
				}

				// The scrollbar shows only when the content is taller than the viewport; after
				// stretching the two are equal, so it stays hidden.
				eScrollbar.gameObject.SetActive((eScrollRect.GetComponent<RectTransform>().sizeDelta.y < layout_height) && true);
				eWishListInfoText.gameObject.SetActive(false);

			} else {
				eScrollbar.gameObject.SetActive(false);
				eWishListInfoText.gameObject.SetActive(true);
			}

			eBaseWindow.gameObject.SetActive(true);

			// その他の要素.
			eMemberNowText.text = (eGuildScene.mMessanger.mGuildMembers != null ? eGuildScene.mMessanger.mGuildMembers.Count : 0).ToString();
			eMemberMaxText.text = GameConstantDataManager.Get("MAX_GUILD_USER").intValue.ToString();
			eWishNumText.text = (eGuildScene.mMessanger.mGuildInviting != null ? eGuildScene.mMessanger.mGuildInviting.Count : 0).ToString();
			// Paging always reads 1 / 1; all entries sit on one scrolling page.
			ePageNowText.text = 1.ToString();
			ePageMaxText.text = 1.ToString();
		}

		/// <summary>
		/// Static dialog callback that stores the button result for the MAIN phases to poll.
		/// </summary>
		public static void CallBackDialogCommon(Dialog _dialog, int _result)
		{
			m_dialog_result = _result;
		}
	}
}
