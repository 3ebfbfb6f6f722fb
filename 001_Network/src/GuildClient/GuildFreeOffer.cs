/*
 * Drives the guild free-offer top screen as a three-state machine (idle menu, entry, confirm) that
 * Update steps once per frame. The button handlers only set m_next_state and start a 0.25 s
 * fade-out. Update then waits until the fade and any messenger connection have finished, runs one
 * TERM pass for the old state, swaps states, and runs the new state's INIT on the next unblocked
 * frame. Idle shows the base window and refreshes the offer badge from the messenger's guild
 * statuses, entry shows the offer set, and confirm rebuilds and shows the offer list. The list
 * calls GoToFreeOfferTop to return to the state that was active before confirm.
 */
namespace GuildClient
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	
	//--------------------------------------------------------------
	public class GuildFreeOffer : MonoBehaviour
	{
		//--------------------------------------------------------------
		public enum PANEL
		{
			ENTRY,
			CONFIRM,

			NUM
		}

		//--------------------------------------------------------------
		// 内外参照
		public GuildScene			eGuildScene;
		public GuildFreeOfferSet	eGuildFreeOfferSet;
		public GuildFreeOfferList	eGuildFreeOfferList;
		public UnionClient.UnionPanelManager	eGuildPanelManager;
		public GameObject			eBaseWindow;
		public CampaignTelopScroll	eCampaign;
		public Button				eBtnOffer;
		public Button				eBtnConfirmation;
		public LockRawImageButton	eLockBtnConfirmation;
		public Image				eOfferIcon;
		public Text					eOfferIconText;
		public Animator				eAnimator;
		public RectTransform		eLayoutRectTransform;
		public Text					eTitleText;
		public Text					eBtnOfferTitleText;
		public Text					eBtnOfferText;
		public Text					eBtnConfirmationTitleText;
		public Text					eBtnConfirmationText;

		//--------------------------------------------------------------
		// 状態
		private enum STATE
		{
			IDLE,		// 待機
			ENTRY,		// エントリー
			CONFIRM,	// 確認

			NUM
		}

		/// <summary>
		/// Each STATE runs INIT once, then MAIN every frame, then one TERM pass after m_next_state
		/// changes; Update's checks depend on INIT, MAIN, TERM staying in this order.
		/// </summary>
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
		private void OnApplicationQuit()
		{
			GameObject.Destroy(this);
		}

		//--------------------------------------------------------------
		// 開始時に呼び出されます
		private void OnEnable()
		{
			eOfferIcon.gameObject.SetActive(false);
			localize();
			campaign();
			// ステート
			m_now_state = STATE.IDLE;
			m_next_state = STATE.IDLE;
			m_prev_state = STATE.IDLE;
			// Restarting in INIT makes proc_idle build the window on the first frame; m_prev_state
			// is IDLE here, so that first INIT skips the fade-in and the second "In" trigger.
			m_internal_state = INTERNAL_STATE.INIT;

			if(eAnimator != null)
			{
				eAnimator.SetTrigger("In");
			}
		}

		//--------------------------------------------------------------
		// 更新はフレーム毎に呼び出されます
		private void Update()
		{
			// Android端末のバックキー用
			if(m_internal_state <= INTERNAL_STATE.MAIN) {
				// Registered again every frame during INIT and MAIN so the shared menu return
				// button calls this screen's handler; it is skipped during TERM.
				MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickReturn);
			}

			// Freezes the state machine while fading or connecting; this is how a state change
			// waits for the fade-out started by a click handler.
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
			case STATE.IDLE:	proc_idle();	break;
			case STATE.ENTRY:	proc_entry();	break;
			case STATE.CONFIRM:	proc_confirm();	break;
			}

			// 初期化
			if(m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.TERM)
			{
				// Same frame as the TERM pass: the states swap and the new one starts in INIT on
				// the next unblocked frame. Example: ClickEntry in IDLE gives IDLE TERM (hide
				// window), then ENTRY INIT (fade in, show the set).
				m_prev_state = m_now_state;
				m_now_state = m_next_state;
				m_internal_state = INTERNAL_STATE.INIT;
			}
		}

		//--------------------------------------------------------------
		public void ClickEntry()
		{
			// Only requests the change; ENTRY begins once the fade-out has finished and Update is
			// unblocked.
			eGuildPanelManager.AutoScroll((int)PANEL.ENTRY);
			start_fade_out();
			m_next_state = STATE.ENTRY;

			Sound.PlayDecideSE();
		}

		//--------------------------------------------------------------
		public void ClickConfirmation()
		{
			eGuildPanelManager.AutoScroll((int)PANEL.CONFIRM);
			start_fade_out();
			m_next_state = STATE.CONFIRM;

			Sound.PlayDecideSE();
		}

		//--------------------------------------------------------------
		// 戻るボタンが押された時に呼び出される
		public void OnButtonClickReturn()
		{
			// Back only leaves the screen from IDLE; the other states ignore it, though the cancel
			// sound still plays.
			switch(m_now_state)
			{
			case STATE.IDLE:
				eGuildScene.GoToFreeTop();
				break;
			}
			Sound.PlayCancelSE();
		}

		//--------------------------------------------------------------
		public void GoToFreeOfferTop()
		{
			// Called by the offer list to leave CONFIRM; m_prev_state was set when CONFIRM was
			// entered, so this returns to the state before it.
			m_next_state = m_prev_state;
		}

		//--------------------------------------------------------------
		// 待機
		private void proc_idle()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				// Fade in and replay "In" only when coming back from another state; on the first
				// run OnEnable has already triggered "In".
				if(m_prev_state != STATE.IDLE)
				{
					start_fade_in();

					if(eAnimator != null)
					{
						eAnimator.SetTrigger("In");
					}
				}
				eBaseWindow.SetActive(true);
				eGuildScene.mMessanger.SearchInit();
				generate();
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				eBaseWindow.SetActive(false);
				break;
			}
		}

		//--------------------------------------------------------------
		// エントリー
		private void proc_entry()
		{
			switch(m_internal_state)
			{
			case INTERNAL_STATE.INIT:
				start_fade_in();
				eGuildFreeOfferSet.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				// The fade-out here also covers exits that started no fade of their own, such as
				// GoToFreeOfferTop.
				start_fade_out();
				eGuildFreeOfferSet.gameObject.SetActive(false);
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
				start_fade_in();
				// Panels are built before the list object is enabled; enabling it resets the
				// list's own machine to IDLE in its OnEnable.
				eGuildFreeOfferList.Generare();
				eGuildFreeOfferList.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			case INTERNAL_STATE.MAIN:
				break;
			case INTERNAL_STATE.TERM:
				start_fade_out();
				eGuildFreeOfferList.gameObject.SetActive(false);
				break;
			}
		}

		//--------------------------------------------------------------
		private void generate()
		{
			// The confirm button unlocks and the badge shows the offer count only when a scout
			// user exists and at least one guild status is present; 3 statuses show "3". Otherwise
			// the button locks and the badge is hidden and blanked.
			if(eGuildScene.mMessanger.mGuildScoutUser != null && eGuildScene.mMessanger.mGuildStatuses != null && eGuildScene.mMessanger.mGuildStatuses.Count > 0)
			{
				eLockBtnConfirmation.mLocked = false;
				eOfferIcon.gameObject.SetActive(true);
				eOfferIconText.text = eGuildScene.mMessanger.mGuildStatuses.Count.ToString();
			}
			else
			{
				eLockBtnConfirmation.mLocked = true;
				eOfferIcon.gameObject.SetActive(false);
				eOfferIconText.text = string.Empty;
			}
		}
		//--------------------------------------------------------------
		// ローカライズ
		private void localize()
		{
			if(eTitleText != null)
			{
				eTitleText.text = TextDataManager.Change("MSG_GUILD_D_OFFER_TITLE");
			}

			if(eBtnOfferTitleText != null)
			{
				eBtnOfferTitleText.text = TextDataManager.Change("MSG_GUILD_B_OFFERENTRY");
			}
			if(eBtnOfferText != null)
			{
				eBtnOfferText.text = TextDataManager.Change("MSG_GUILD_B_OFFERENTRY2");
			}
			if(eBtnConfirmationTitleText != null)
			{
				eBtnConfirmationTitleText.text = TextDataManager.Change("MSG_GUILD_B_OFFEROK");
			}
			if(eBtnConfirmationText != null)
			{
				eBtnConfirmationText.text = TextDataManager.Change("MSG_GUILD_B_OFFEROK2");
			}
		}

		//--------------------------------------------------------------
		// キャンペーン
		private void campaign()
		{
			if( eCampaign != null )
			{
				eCampaign.AllClear();
				// AllClear runs first, so the count is zero and the guide text is added whenever
				// the text manager exists; the telop then starts from entry 0.
				if( eCampaign.Count() < 1 && TextDataManager.IsExistInstance )
				{
					eCampaign.AddString( TextDataManager.Change("MSG_GUILD_T_GUILDSCOUTGUID") );
				}
				eCampaign.startTelop(0);
			}
		}

		private void start_fade_in()
		{
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
		}

		private void start_fade_out()
		{
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
		}
	}
}
