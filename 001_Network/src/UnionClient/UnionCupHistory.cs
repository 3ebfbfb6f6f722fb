/*
 * Drives the union cup history screen as a per-frame state machine: Update dispatches on m_state
 * to an idle view built around a cup situation panel, a cup info panel, or a ranking panel. Each
 * of these has an INIT step that builds or shows its panel and a MAIN step that waits. Tabs for
 * the latest and the previous cup request results through UnionMessenger and set m_requestUpdate,
 * which the idle step consumes once the messenger no longer reports a connection, rebuilding the
 * situation panel. Back callbacks from the sub-panels return to IDLE with INIT, so the main canvas
 * and return callback are set up again. The second class is a selectable panel in a decoration
 * list that reports its index to its owning window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnionClient
{
	public class UnionCupHistory : MonoBehaviour
	{
		public Text eTitleText;
		
		private UnionCup.UnionCupSituation m_unionCupSituation;
		public UnityEngine.GameObject eUnionCupSituationPrefab;
		public Canvas eMainCanvas;
		
		private UnionCupInfo m_unionCupInfo;
		public UnityEngine.GameObject eUnionCupInfoPrefab;
		
		private UnionCup.UnionCupRanking m_uninCupRanking;
		public UnityEngine.GameObject eRankingPrefab;


		// 1つ前のシーンへ戻るためのコンポネント
		private UnionScene m_unionScene = null;

		private Guild m_guild;

		// 直近のギルドカップのスケジュールデータ
		private GuildCupSchedulesData m_lastTimeData;

		// 1つ前のギルドカップのスケジュールデータ
		private GuildCupSchedulesData m_beforeLastData;


		/// <summary>
		/// Starts on LAST_TIME, so a first click on the latest-cup tab does nothing beyond
		/// refreshing its label.
		/// </summary>
		private MODE m_mode = MODE.LAST_TIME;

		/// <summary>
		/// Set when a result request is sent; procIdle waits for the messenger to finish before
		/// re-initialising the situation panel.
		/// </summary>
		private bool m_requestUpdate = false;

		private STATE m_state;
		private INTERNAL_STATE m_internalState;
		
		[System.Serializable]
		public struct ToggleInfo
		{
			public Toggle toggle;
			public LockToggle locked;
			public LabelToggle label;
			public Text text;
		}

		public ToggleInfo eLastTimeToggle;
		public ToggleInfo eBeforeLastToggle;
		



		private void Update()
		{
			switch (m_state) {
			case STATE.IDLE:
				procIdle();
				break;
			case STATE.CUP_INFO:
				procCupInfo();
				break;
			case STATE.RANKING:
				procRanking();
				break;
			}
		}

		//---------------------------------------------------------------------------------------
		/*! @brief	ユニオンカップ履歴シーンの初期化
		 * 
		 * 		@param	scene	ユニオンシーンのコンポーネント
		 * 		@param	last_time	直近のギルドカップ情報
		 * 		@param	before_last	1つ前のユニオンカップの情報
		 */
		public void Init(UnionScene scene, Guild guild, int schedule_id, GuildCupResult result, GuildCupSchedulesData last_time, GuildCupSchedulesData before_last)
		{
			// Stored before the shorter Init runs, because that Init locks each tab whose data is
			// null.
			m_lastTimeData = last_time;
			m_beforeLastData = before_last;
			localize();
			Init(scene, guild, schedule_id, result);
		}

		//---------------------------------------------------------------------------------------
		/*! @brief	ユニオンカップ履歴シーンの初期化
		 * 
		 * 		@param	scene	呼び出し元のシーンのコンポーネント
		 */
		public void Init(UnionScene scene, Guild guild, int schedule_id, GuildCupResult result)
		{
			m_unionScene = scene;
			m_guild = guild;

			// Calling Init again replaces the situation panel instead of adding a second one.
			if (m_unionCupSituation != null) {
				GameObject.Destroy(m_unionCupSituation.gameObject);
				m_unionCupSituation = null;
			}

			GameObject obj = GameObject.Instantiate(eUnionCupSituationPrefab) as GameObject;
			if (obj != null) {
				if (eMainCanvas != null) {
					obj.transform.SetParent(eMainCanvas.transform, false);
				}
				m_unionCupSituation = obj.GetComponent<UnionCup.UnionCupSituation>();
				if (m_unionCupSituation != null) {
					m_unionCupSituation.gameObject.SetActive(true);
					m_unionCupSituation.Init(this, guild, schedule_id, result);
					m_requestUpdate = false;
				}
			}

			if (eLastTimeToggle.locked != null) {
				// A cup with no schedule data leaves its tab locked.
				eLastTimeToggle.locked.mLocked = (null == m_lastTimeData);
			}
			if (eBeforeLastToggle.locked != null) {
				eBeforeLastToggle.locked.mLocked = (null == m_beforeLastData);
			}
			
			// Paired with DeleteList in onClickBackButtonHistory.
			BackButtonManager.Instance.AddList(this.gameObject);
		}

		//---------------------------------------------------------------------------------------
		/*! @brief	直近のギルドカップボタンのクリックイベント */
		public void OnClickLastTime()
		{
			if( eLastTimeToggle.label != null) {
				eLastTimeToggle.label.UpdateView();
			}
			// Re-clicking the active tab only refreshes its label. When there is no data for this
			// cup, the mode still switches but no request is sent.
			if(m_mode != MODE.LAST_TIME) {
				m_mode = MODE.LAST_TIME;
				Sound.PlayDecideSE();
				if (null != m_lastTimeData) {
					UnionMessenger.Instance.GetGuildCupResults(m_guild.guild_id, m_lastTimeData.id);
					m_requestUpdate = true;
				}
			}
		}

		//---------------------------------------------------------------------------------------
		/*! @brief	1つ前のギルドカップボタンのクリックイベント */
		public void OnClickBeforeLast()
		{
			if( eBeforeLastToggle.label != null) {
				eBeforeLastToggle.label.UpdateView();
			}
			if(m_mode != MODE.BEFORE_LAST) {
				m_mode = MODE.BEFORE_LAST;
				Sound.PlayDecideSE();
				if (null != m_beforeLastData) {
					UnionMessenger.Instance.GetGuildCupResults(m_guild.guild_id, m_beforeLastData.id);
					m_requestUpdate = true;
				}
			}
		}

		public void ClickCupInfo()
		{
			// Cup info opens only with a live messenger and a nonzero schedule id; the sound plays
			// either way.
			if (UnionMessenger.IsInstance == true && UnionMessenger.Instance.mScheduleId != 0)
			{
				m_state = STATE.CUP_INFO;
				m_internalState = INTERNAL_STATE.INIT;
			}
			Sound.PlayDecideSE();
		}

		public void ClickRanking()
		{
			if (UnionMessenger.IsInstance == true)
			{
				// The rank request is sent first; the INIT step of procRanking then waits until
				// both messengers stop reporting a connection before it builds the panel.
				UnionCupDataManager.GetInstance().mMessanger.GetGuildCupRanks(UnionMessenger.Instance.mScheduleId);
				m_state = STATE.RANKING;
				m_internalState = INTERNAL_STATE.INIT;
			}
			Sound.PlayDecideSE();
		}

		private void procIdle()
		{
			// Runs on every idle frame, before the internal state switch.
			BackButtonManager.Instance.BackButtonProc(this.gameObject);

			switch (m_internalState) {
			case INTERNAL_STATE.INIT:
				if (eMainCanvas != null) {
					eMainCanvas.gameObject.SetActive(true);
				}
				// Done in INIT, which every back callback from a sub-panel resets to, so the
				// history screen's return handler is registered again after each sub-panel closes.
				MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(this.onClickBackButtonHistory));
				m_internalState = INTERNAL_STATE.MAIN;
				break;
				
			case INTERNAL_STATE.MAIN:
				// Waits until the result request has finished; the flag is cleared afterwards even
				// if the panel or messenger is missing, so each request triggers at most one
				// refresh.
				if (false == UnionMessenger.Instance.IsConnect() && true == m_requestUpdate) {
					if (m_unionCupSituation != null && UnionMessenger.IsInstance == true) {
						m_unionCupSituation.Init(this, m_guild, UnionMessenger.Instance.mScheduleId, UnionMessenger.Instance.mGuildCupResult);
						m_requestUpdate = false;
					}
					m_requestUpdate = false;
				}
				break;
				
			case INTERNAL_STATE.TERM:
				break;
			}

		}

		private void procCupInfo()
		{
			if (m_state != STATE.CUP_INFO) {
				return;
			}
			switch (m_internalState) {
			case INTERNAL_STATE.INIT:
				if (eMainCanvas != null) {
					eMainCanvas.gameObject.SetActive(false);
				}
				// The info panel is created once and reused; each visit re-activates it and
				// re-initialises it with the current schedule id.
				if (m_unionCupInfo == null) {
					GameObject obj = GameObject.Instantiate(eUnionCupInfoPrefab) as GameObject;
					if (obj != null) {
						obj.transform.SetParent(transform, false);
						m_unionCupInfo = obj.GetComponent<UnionCupInfo>();
					}
				}
				if (m_unionCupInfo != null) {
					m_unionCupInfo.gameObject.SetActive(true);
					m_unionCupInfo.Init(UnionMessenger.Instance.mScheduleId, onClickBackButtonInUnionCupInfo);
				}
				m_internalState = INTERNAL_STATE.MAIN;
				break;
				
			case INTERNAL_STATE.MAIN:
				break;
				
			case INTERNAL_STATE.TERM:
				break;
			}
		}


		private void procRanking()
		{
			// While the ranking panel is showing, back-button handling goes to it instead of to
			// this screen.
			if (m_uninCupRanking != null && m_uninCupRanking.gameObject.activeSelf)
			{
				BackButtonManager.Instance.BackButtonProc(m_uninCupRanking.gameObject);
			}

			if (m_state != STATE.RANKING) {
				return;
			}
			switch (m_internalState) {
			case INTERNAL_STATE.INIT:
				// Staying in INIT keeps the frame loop polling until both requests finish.
				if (UnionMessenger.Instance.IsConnect() == true) break;
				if (UnionCupDataManager.GetInstance().mMessanger.IsConnect() == true) break;

				if (eMainCanvas != null) {
					eMainCanvas.gameObject.SetActive(false);
				}
				if (m_uninCupRanking == null) {
					GameObject obj = GameObject.Instantiate(eRankingPrefab) as GameObject;
					if (obj != null) {
						obj.transform.SetParent(transform, false);
						m_uninCupRanking = obj.GetComponent<UnionCup.UnionCupRanking>();
					}
				}
				if (m_uninCupRanking != null) {
					// Panels are regenerated before the object is made visible.
					m_uninCupRanking.Init(onClickBackButtonInRanking);
					m_uninCupRanking.RegeneratePanels();
					m_uninCupRanking.gameObject.SetActive(true);
				}
				m_internalState = INTERNAL_STATE.MAIN;
				break;
				
			case INTERNAL_STATE.MAIN:
				break;
				
			case INTERNAL_STATE.TERM:
				break;
			}
		}

		// ユニオンカップ履歴画面から戻るボタンを押した時のコールバック
		private void onClickBackButtonHistory()
		{
			// Leaves the screen entirely: the situation panel is exited, the back-button entry is
			// removed and control returns to the union top.
			m_unionCupSituation.Exit();
			BackButtonManager.Instance.DeleteList(this.gameObject);

			if (m_unionScene != null) {
				m_unionScene.GoToUnionTop();
			}
		}

		// ユニオンカップ状態表示画面から戻るボタンを押した時のコールバック
		private void onClickBackButtonInUnionCupInfo()
		{
			// The info panel is not destroyed here, so the next ClickCupInfo reuses it; the INIT
			// step of procIdle shows the main canvas again.
			m_state = STATE.IDLE;
			m_internalState = INTERNAL_STATE.INIT;
		}
		
		// ユニオンカップランキング画面から戻るボタンを押した時のコールバック
		private void onClickBackButtonInRanking()
		{
			if (m_uninCupRanking != null) {
				// Unlike the info panel, the ranking panel is destroyed, so the next ClickRanking
				// builds a fresh one.
				GameObject.Destroy(m_uninCupRanking.gameObject);
				m_uninCupRanking = null;
			}

			m_state = STATE.IDLE;
			m_internalState = INTERNAL_STATE.INIT;
		}

		//---------------------------------------------------------------------------------------
		/*! @brief	表示テキストの初期化 */
		private void localize()
		{
			if (eTitleText != null) {
				eTitleText.text			= TextDataManager.Change("MSG_GUILDCUP_T_LOG_TITLE");
			}
			if (eLastTimeToggle.text != null) {
				eLastTimeToggle.text.text	= TextDataManager.Change("MSG_GUILD_B_LASTGAME");
			}
			if (eBeforeLastToggle.text != null) {
				eBeforeLastToggle.text.text	= TextDataManager.Change("MSG_GUILD_B_BEFORE_LASTGAME");
			}				
		}
		
		//=======================================================================================
		private enum MODE
		{
			LAST_TIME,		///< 直近
			BEFORE_LAST,	///< 1つ前
		}
		
		private enum STATE
		{
			IDLE,
			CUP_INFO,
			RANKING,
		}
		private enum INTERNAL_STATE
		{
			INIT,
			MAIN,
			TERM,
		}
	}

	// デコレーションの選択UI
	public class UnionDesignSelectPanel : MonoBehaviour 
	{
		public Text eText;
		public Image eSelect;
		public RawImage eItemImage;
		public Image eTelop;
		private UnionDesignSelectWindow m_window;
		/// <summary>
		/// Stays -1 until Init sets the index that OnClickPanel passes to the window.
		/// </summary>
		private int m_index = -1;

		private void OnApplicationQuit()
		{
			Object.Destroy(this);
		}
		
		public void OnClickPanel()
		{
			Sound.PlayDecideSE();
			if (m_window != null)
			{
				// The window handles the selection; the panel only forwards its own index.
				m_window.Select(m_index);
			}
		}
		
		public void Init(UnionDesignSelectWindow window, int id, int item_id, bool selected = false)
		{
			m_window = window;
			m_index = id;

			GuildItemsData data = GuildItemsDataManager.Get(item_id);
			// An unknown item id leaves the text and image as they were.
			if (data != null) {
				eText.text = data.name;
				eItemImage.texture = data.LoadImage();
			}

			// At setup the highlight and the telop both follow one flag; Select later lets them
			// differ.
			eSelect.gameObject.SetActive(selected);
			eTelop.gameObject.SetActive(selected);
		}

		public void Select(bool selecting = false, bool selected = false)
		{
			eSelect.gameObject.SetActive(selecting);
			eTelop.gameObject.SetActive(selected);
		}
	}

}
