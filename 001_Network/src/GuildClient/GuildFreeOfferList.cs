/*
 * Lists the guild scout offers held in the messenger's mGuildStatuses as instantiated panels and
 * lets the player view, decline or accept one. It runs the same frame-stepped machine as
 * GuildFreeOffer. Click handlers set m_next_state, and Update, which stalls while fading or while
 * the messenger is connecting, runs TERM for the old state and INIT for the new one. The selected
 * offer is an index into mGuildStatuses, kept in m_select_guild and set by ClickDetail or
 * ClickCancel. Yes/No and OK dialogs report back through the static CallBackDialogCommon, whose
 * result the CONFIRM and COMPLETE states poll each frame.
 */
namespace GuildClient
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	
	//--------------------------------------------------------------
	public class GuildFreeOfferList : MonoBehaviour
	{
		//--------------------------------------------------------------
		// 内外参照
		public GuildScene				eGuildScene;
		public GuildFreeOffer			eGuildFreeOffer;
		public GuildOffer				eGuildOffer;
		public GuildTrophyRoom			eTrophyRoom;
		public GuildTrophyInfo			eTrophyInfo;
		public GuildActiveLog			eActiveLog;
		public GuildMemberList			eGuildMemberList;
		public GuildFreeOfferWindow		eGuildFreeOfferWindow;
		public CampaignTelopScroll		eCampaign;
		public Image					eBaseWindow;
		public Text						eOfferNumText;
		public Scrollbar				eScrollbar;
		public ScrollRect				eScrollRect;
		public GridLayoutGroup			eLayout;
		public GameObject				eFreeOfferPanelObject;
		public Text						eTitleText;
		public Text						eSubTitleText;
		public Text						eOfferText;
		public Text						eListInfoText;
		public Text						eBtnDetailedText;

		//--------------------------------------------------------------
		// 状態
		private enum STATE
		{
			IDLE,
			DETAILED,
			DETAIL,

			TROPHY,
			ACTIVE_LOG,
			MEMBER,
			PERSON,
		
			/// <summary>
			/// Order matters: OnButtonClickReturn treats every state up to PERSON as a view that
			/// back closes, and the states from CONFIRM on as dialog-driven steps it ignores.
			/// </summary>
			CONFIRM,
			CANCEL,
			JOIN,
			COMPLETE,

			NUM
		}

		private enum INTERNAL_STATE
		{
			INIT,
			MAIN,
			TERM,

			NUM
		}

		//--------------------------------------------------------------
		private STATE			m_now_state;
		private STATE			m_next_state;
		private STATE			m_prev_state;
		private INTERNAL_STATE	m_internal_state;

		//--------------------------------------------------------------
		// リスト
		private List<GuildFreeOfferPanel>	m_panel				  = null;
		private int							m_view_guild_id;
		/// <summary>
		/// Index into mGuildStatuses; the detail, member, trophy, confirm, cancel and join steps
		/// index the list with it without a range check.
		/// </summary>
		private int							m_select_guild		  = -1;
		private string						m_name_backup;
		/// <summary>
		/// Static because the dialog callback is static; each dialog opens after -1 is stored, then
		/// CONFIRM polls for 1 or 2 and COMPLETE for 0.
		/// </summary>
		private static int					m_dialog_result;

		//--------------------------------------------------------------
		private void OnApplicationQuit()
		{
			GameObject.Destroy(this);
		}

		private void OnEnable()
		{
			localize();
			campaign();

			m_now_state = STATE.IDLE;
			m_next_state = STATE.IDLE;
			m_prev_state = STATE.IDLE;
			// Every enable restarts at IDLE in INIT, so the list opened by GuildFreeOffer always
			// begins on the plain list.
			m_internal_state = INTERNAL_STATE.INIT;
		}

		private void Update()
		{
			// Android端末のバックキー用
			if(m_internal_state <= INTERNAL_STATE.MAIN) {
				MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickReturn);
			}

			// While this returns, a state entered after a messenger request runs its INIT or MAIN
			// only once IsConnect is false again.
			if(Fader.Instance.IsFade() || eGuildScene.mMessanger.IsConnect()) {
				return;
			}

			// Android端末の戻る用
			BackButtonManager.Instance.BackButtonProc(gameObject, OnButtonClickReturn);

			// 終了
			if(m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.MAIN)
			{
				m_internal_state = INTERNAL_STATE.TERM;
			}

			switch(m_now_state)
			{
			case STATE.IDLE:			proc_idle();			break;
			case STATE.DETAILED:		proc_detailed();		break;
			case STATE.DETAIL:			proc_detail();			break;
			case STATE.TROPHY:			proc_trophy();			break;
			case STATE.ACTIVE_LOG:		proc_active_log();		break;
			case STATE.MEMBER:			proc_member();			break;
			case STATE.PERSON:			proc_person();			break;
			case STATE.CONFIRM:			proc_confirm();			break;
			case STATE.CANCEL:			proc_cancel();			break;
			case STATE.JOIN:			proc_join();			break;
			case STATE.COMPLETE:		proc_complete();		break;
			}

			// 初期化
			if(m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.TERM)
			{
				// A change takes a TERM pass for the old state on the frame it is noticed, then
				// this swap, with the new state's INIT on the next unblocked frame.
				m_prev_state = m_now_state;
				m_now_state = m_next_state;
				m_internal_state = INTERNAL_STATE.INIT;
			}
		}

		//--------------------------------------------------------------
		public void Generare()
		{
			// Generare runs again after a decline completes, so panels from the earlier build are
			// destroyed first.
			if(m_panel != null) {
				for(int i=0; i<m_panel.Count; i++) {
					if(m_panel[i] != null) {
						GameObject.Destroy(m_panel[i].gameObject);
					}
				}

				m_panel = null;
			}

			// Shows zero against the MAX_GUILD_USER_SCOUT constant first, so the count reads zero
			// when there are no statuses.
			eOfferNumText.text = A.CommonUtil.Format(
				TextDataManager.Change("MSG_GUILD_T_OFFERNUM"),
				0,
				GameConstantDataManager.Get("MAX_GUILD_USER_SCOUT").intValue
			);

			if(eGuildScene.mMessanger.mGuildStatuses != null && eGuildScene.mMessanger.mGuildStatuses.Count > 0) {
				m_panel	= new List<GuildFreeOfferPanel>();

				for(int i=0; i<eGuildScene.mMessanger.mGuildStatuses.Count; i++)
				{
					GameObject obj = Instantiate(eFreeOfferPanelObject);
					if(obj)
					{
						obj.transform.SetParent(eLayout.transform);
						obj.GetComponent<RectTransform>().localScale = Vector3.one;
						obj.gameObject.SetActive(true);
						GuildFreeOfferPanel panel = obj.GetComponent<GuildFreeOfferPanel>();
						if(panel)
						{
							// Each panel receives its index in mGuildStatuses, the same kind of
							// index that ClickDetail and ClickCancel take.
							panel.Init(i, this, eGuildScene.mMessanger.mGuildStatuses[i].guild);
							m_panel.Add(panel);
						}
					}
				}

				float height = 0;
				RectTransform layout = eLayout.GetComponent<RectTransform>();
				RectTransform rect   = eScrollRect.GetComponent<RectTransform>();
				if( layout != null && rect != null ) {
					// Rows, rounded up: 5 panels with a constraint count of 2 give (5 + 1) / 2 =
					// 3. With cell height 100, spacing 10 and padding 5 + 5, the content is 3 *
					// 100 + 3 * 10 + 10 = 340 high.
					int column = (m_panel.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount;
					height = (eLayout.cellSize.y * column) + eLayout.spacing.y * column + eLayout.padding.top + eLayout.padding.bottom;
					layout.sizeDelta = new Vector2(layout.sizeDelta.x, height);
					layout.localPosition = new Vector3(layout.localPosition.x, -height / 2f, layout.localPosition.z);
					eScrollRect.vertical = true;

					// A list shorter than the viewport is stretched to the viewport height, placed
					// at y 0 and made non-scrollable.
					if(height < rect.sizeDelta.y) {
						height = rect.sizeDelta.y;
						eScrollRect.vertical = false;
						layout.sizeDelta = new Vector2(layout.sizeDelta.x, height);
						layout.localPosition = new Vector3(layout.localPosition.x, 0, layout.localPosition.z);
					}
				}

				// After stretching, the heights match, so the scrollbar shows only for content
				// taller than the viewport; if either RectTransform was missing, height stays 0
				// and the bar is hidden.
				eScrollbar.gameObject.SetActive(eScrollRect.GetComponent<RectTransform>().sizeDelta.y < height);


				eOfferNumText.text = A.CommonUtil.Format(
					TextDataManager.Change("MSG_GUILD_T_OFFERNUM"),
					m_panel.Count,
					GameConstantDataManager.Get("MAX_GUILD_USER_SCOUT").intValue
				);

				eListInfoText.gameObject.SetActive(false);
			} else {
				eListInfoText.gameObject.SetActive(true);
			}

		}

		public void ClickDetailed()
		{
			m_next_state = STATE.DETAILED;
			Sound.PlayDecideSE();
		}

		public void ClickDetailedOk()
		{
			m_next_state = STATE.IDLE;
			Sound.PlayDecideSE();
		}

		//--------------------------------------------------------------
		public void ClickDetail(int index)
		{
			m_select_guild = index;
			// Requests the guild's members; because Update stalls while connecting, proc_detail's
			// INIT reads mGuildMembers only after IsConnect clears.
			eGuildScene.mMessanger.GetGuildUsers(eGuildScene.mMessanger.mGuildStatuses[m_select_guild].guild.guild_id);
			m_next_state = STATE.DETAIL;
			Sound.PlayDecideSE();
		}

		//--------------------------------------------------------------
		public void ClickCancel(int index)
		{
			// Pressed from the list, CONFIRM is reached without DETAIL, so m_prev_state is not
			// DETAIL and proc_confirm takes the decline path.
			m_select_guild = index;

			m_next_state = STATE.CONFIRM;
			Sound.PlayDecideSE();
		}

		//--------------------------------------------------------------
		public void ClickClose()
		{
			m_next_state = STATE.IDLE;
			Sound.PlayCancelSE();
		}

		//--------------------------------------------------------------
		public void ClickMember()
		{
			m_next_state = STATE.MEMBER;
			Sound.PlayDecideSE();
		}

		//--------------------------------------------------------------
		public void ClickTrophy()
		{
			// Stores the viewed guild's id; ClickActiveLog reuses this value instead of reading
			// m_select_guild.
			m_view_guild_id = eGuildScene.mMessanger.mGuildStatuses[m_select_guild].guild.guild_id;
			eGuildScene.mMessanger.GetGuildAchievements(m_view_guild_id);
			m_next_state = STATE.TROPHY;
			Sound.PlayDecideSE();
		}

		//--------------------------------------------------------------
		public void ClickActiveLog()
		{
			eGuildScene.mMessanger.GetGuildNotices(m_view_guild_id);
			m_next_state = STATE.ACTIVE_LOG;
			Sound.PlayDecideSE();
		}

		public void ClickOK()
		{
			// Pressed in DETAIL, the swap sets m_prev_state to DETAIL, so proc_confirm asks the
			// join question.
			m_next_state = STATE.CONFIRM;
			Sound.PlayDecideSE();
		}

		// 戻るボタンが押された時に呼び出される
		public void OnButtonClickReturn()
		{
			// IDLE and COMPLETE hand back to GuildFreeOffer. The views from DETAILED to PERSON
			// return to m_prev_state, which their INIT steps pin where they set it. CONFIRM,
			// CANCEL and JOIN ignore back.
			switch(m_now_state)
			{
			case STATE.IDLE:
			case STATE.COMPLETE:
				eGuildFreeOffer.GoToFreeOfferTop();
				break;
			default:
				if(m_now_state <= STATE.PERSON)
				{
					m_next_state = m_prev_state;
				}
				break;
			}
			Sound.PlayCancelSE();
		}

		//--------------------------------------------------------------
		// ローカライズ
		private void localize()
		{
			eTitleText.text = TextDataManager.Change("MSG_GUILD_T_OFFERCHECK_TITLE");
			eSubTitleText.text = TextDataManager.Change("MSG_GUILD_T_OFFERLIST02");
			eOfferText.text = TextDataManager.Change("オファー数");
			eListInfoText.text = TextDataManager.Change("オファーがない");
			eBtnDetailedText.text = TextDataManager.Change("MSG_GUILD_B_ENTRYCHECK");
		}

		//--------------------------------------------------------------
		// キャンペーン
		private void campaign()
		{
			if( eCampaign != null )
			{
				eCampaign.AllClear();
				if( eCampaign.Count() < 1 && TextDataManager.IsExistInstance )
				{
					eCampaign.AddString( TextDataManager.Change("MSG_GUILD_T_OFFERCHECKGUID") );
				}
				eCampaign.startTelop(0);
			}
		}

		//--------------------------------------------------------------
		// 待機
		private void proc_idle()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}

		//--------------------------------------------------------------
		// 詳細
		private void proc_detailed()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				eGuildFreeOfferWindow.gameObject.SetActive(true);
				m_prev_state = STATE.IDLE;
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				eGuildFreeOfferWindow.gameObject.SetActive(false);
				break;
			}
		}

		//--------------------------------------------------------------
		// 詳細
		private void proc_detail()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				eGuildOffer.Generate(eGuildScene.mMessanger.mGuildStatuses[m_select_guild].guild, eGuildScene.mMessanger.mGuildStatuses[m_select_guild], eGuildScene.mMessanger.mGuildMembers, GuildOffer.Type.Invite);
				eGuildOffer.gameObject.SetActive(true);
				// Pinned to IDLE because the swap may have left TROPHY or MEMBER here; back from
				// the detail view then reaches the list, not the view just closed.
				m_prev_state = STATE.IDLE;
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				eGuildOffer.gameObject.SetActive(false);
				break;
			}
		}

		//--------------------------------------------------------------
		// トロフィー
		private void proc_trophy()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				eTrophyRoom.gameObject.SetActive(true);
				eBaseWindow.gameObject.SetActive(false);
				// Back from the trophy room returns to DETAIL.
				m_prev_state = STATE.DETAIL;
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				eTrophyRoom.gameObject.SetActive(false);
				// The base window reappears only when returning to DETAIL; any other next state
				// leaves it hidden.
				if(m_next_state == STATE.DETAIL)
				{
					eBaseWindow.gameObject.SetActive(true);
				}
				break;
			}
		}
		
		//--------------------------------------------------------------
		// アクティブログ
		private void proc_active_log()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				eActiveLog.gameObject.SetActive(true);
				// No m_prev_state is pinned here, so back returns to the state the log was opened
				// from.
				eBaseWindow.gameObject.SetActive(false);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				eActiveLog.gameObject.SetActive(false);
				break;
			}
		}

		//--------------------------------------------------------------
		// メンバー
		private void proc_member()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				eGuildMemberList.Generate(GuildMemberList.Type.Member, eGuildScene.mMessanger.mGuildStatuses[m_select_guild].guild, eGuildScene.mMessanger.mGuildMembers);
				eGuildMemberList.gameObject.SetActive(true);
				eBaseWindow.gameObject.SetActive(false);
				m_prev_state = STATE.DETAIL;
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				eGuildMemberList.gameObject.SetActive(false);
				// Unlike the trophy room, the base window comes back whatever the next state is.
				eBaseWindow.gameObject.SetActive(true);
				break;
			}
		}
		
		//--------------------------------------------------------------
		// 詳細
		private void proc_person()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}

		//--------------------------------------------------------------
		// 確認
		private void proc_confirm()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				// Kept for the result dialogs shown later by CANCEL and JOIN.
				m_name_backup = eGuildScene.mMessanger.mGuildStatuses[m_select_guild].guild.guild_name;
				// Clears any earlier answer so MAIN waits for this dialog.
				m_dialog_result = -1;

				// Entering from DETAIL asks about joining (GUILDSCOUT3); any other origin asks
				// about declining (GUILDSCOUT5).
				if(m_prev_state == STATE.DETAIL) {
					DialogManager.mInstance.CallAppliDialogBase
					(
						A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT3"),m_name_backup),
						BaseDialog.ButtonType.YesNo,
						CallBackDialogCommon
					);
				} else {
					DialogManager.mInstance.CallAppliDialogBase
					(
						A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT5"),m_name_backup),
						BaseDialog.ButtonType.YesNo,
						CallBackDialogCommon
					);
				}
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				// 1 confirms: coming from DETAIL leads to JOIN, anything else to CANCEL.
				if(m_dialog_result == 1)
				{
					if(m_prev_state == STATE.DETAIL) {
						m_next_state = STATE.JOIN;
					}
					else {
						m_next_state = STATE.CANCEL;
					}
				} else if(m_dialog_result == 2)
				{
					// 2 returns to the state the confirm was opened from; any other value keeps
					// waiting.
					m_next_state = m_prev_state;
				}
				break;
			case INTERNAL_STATE.TERM:
				break;
			}
		}

		//--------------------------------------------------------------
		// キャンセル
		private void proc_cancel()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				// Sends the decline; MAIN then runs on a later frame when the messenger is not
				// connecting, and shows the result.
				eGuildScene.mMessanger.DeclineGuildScoutProposals(eGuildScene.mMessanger.mGuildStatuses[m_select_guild].guild.guild_id);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase
				(
					A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT6"),m_name_backup),
					BaseDialog.ButtonType.Ok,
					CallBackDialogCommon
				);
				// Sets TERM directly instead of changing m_next_state; the next TERM pass sets
				// COMPLETE, and the swap happens in that same Update.
				m_internal_state = INTERNAL_STATE.TERM;
				break;
			case INTERNAL_STATE.TERM:
				m_next_state = STATE.COMPLETE;
				break;
			}
		}

		//--------------------------------------------------------------
		// 加入
		private void proc_join()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				// Same pattern as proc_cancel, but it sends the accept and reports it with
				// GUILDSCOUT4.
				eGuildScene.mMessanger.AcceptGuildScoutProposals(eGuildScene.mMessanger.mGuildStatuses[m_select_guild].guild.guild_id);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase
				(
					A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT4"),m_name_backup),
					BaseDialog.ButtonType.Ok,
					CallBackDialogCommon
				);
				m_internal_state = INTERNAL_STATE.TERM;
				break;
			case INTERNAL_STATE.TERM:
				m_next_state = STATE.COMPLETE;
				break;
			}

		}

		//--------------------------------------------------------------
		// 完了
		private void proc_complete()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				// Waits for the OK dialog opened by CANCEL or JOIN to store 0.
				if(m_dialog_result == 0)
				{
					if(m_prev_state == STATE.JOIN) {
						// After joining, control passes to the scene's GoToCommon and this object
						// is disabled, so its Update stops running.
						eGuildFreeOffer.eGuildScene.GoToCommon();
						base.gameObject.SetActive(false);
					}
					else {
						// After declining, TERM rebuilds the list from the messenger's current
						// mGuildStatuses and returns to IDLE.
						m_internal_state = INTERNAL_STATE.TERM;
					}
				}
				break;
			case INTERNAL_STATE.TERM:
				Generare();
				m_next_state = STATE.IDLE;
				break;
			}
		}


		//--------------------------------------------------------------
		public static void CallBackDialogCommon(Dialog _dialog, int _result)
		{
			// Shared by every dialog here; it only stores the result, which the state procs read
			// on their next frame.
			m_dialog_result = _result;
		}
	}
}
