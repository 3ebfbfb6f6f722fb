/*
 * Drives the scout selection screen. On enable it clears old state, sets the title and starts a
 * coroutine that, one frame later, turns each user gacha entry from the scene's Messanger into a
 * ScoutContentHolder, fills the dynamic scroll list and scrolls to a start index. Each Update asks
 * the scroller which child is nearest the center. When that index changes, the old panel fades
 * out, the new one fades in, and one shared center panel copies its content, refreshes the cost
 * display and restarts a one-second remaining-time coroutine. Clicks on the center panel or the
 * Go, Detail and History buttons pass the current center index to ScoutScene, and static jump
 * state lets a later build start at a chosen panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scout
{
	public class ScoutTop : ScoutBase
	{
		public	ScoutScene		eScoutScene;		//	親クラス	編入時に任意紐付け禁止、推奨:ScoutSceneにて連携
		/*------------------------------------------------------------------------------------------*/
		public	CampaignTelopScroll	eCampaign;	//	連携佐賀にインスペクタで設定/アセットで動かすのでコード連携しない
		/*------------------------------------------------------------------------------------------*/
		public	Text			eTitleText;			//	連携佐賀にインスペクタで設定/アセットで動かすのでコード連携しない
		/*------------------------------------------------------------------------------------------*/
		public	ScrollRect		eScrollRect;		//	連携佐賀にインスペクタで設定/アセットで動かすのでコード連携しない
		/*------------------------------------------------------------------------------------------*/
		public	GameObject		ePanelLayout;		//	連携佐賀にインスペクタで設定/アセットで動かすのでコード連携しない
		/*------------------------------------------------------------------------------------------*/
		public PanelButton eScoutButton;			//	editorビルド前にコード連携するので必須
		public	PanelButton		eHistoryButton;		//	連携佐賀にインスペクタで設定/アセットで動かすのでコード連携しない
		/*------------------------------------------------------------------------------------------*/
		public float ePanelSpacing;			//	連携佐賀にインスペクタで設定/アセットで動かすのでコード連携しない
		/*------------------------------------------------------------------------------------------*/
		public	LockButton		eHelpLockButton;	//	連携佐賀にインスペクタで設定/アセットで動かすのでコード連携しない
		/*------------------------------------------------------------------------------------------*/
		/*------------------------------------------------------------------------------------------*/
		public	GameObject		eTimerRoot;			//	連携佐賀にインスペクタで設定/アセットで動かすのでコード連携しない
		public	RemainingTime	eTimerText;			//	連携佐賀にインスペクタで設定/アセットで動かすのでコード連携しない
		/*------------------------------------------------------------------------------------------*/

		public static readonly int		HISTORY_ID = -1;
		public static readonly int		NOT_GACHA_ID = -2;
		/// <summary>
		/// Static, so a jump target outlives this instance; generateNew reads it once and then
		/// resets it to NOT_GACHA_ID, making each jump one-shot.
		/// </summary>
		static     int			s_jumpGachaId = NOT_GACHA_ID;
		/// <summary>
		/// Set by ApplyScroll and cleared again by applyScroll after it runs.
		/// </summary>
		static     bool			s_jumpGacha = false;
		/// <summary>
		/// Used as a divisor in updateScroll, so each call moves one tenth of the starting distance
		/// and the glide takes ten calls, not ten seconds.
		/// </summary>
		static readonly float	AUTO_SCROLL_TIME = 10.0f;
		static readonly float	REMAINING_TIME_UPDATE_INTERVAL = 1.0f;
		/// <summary>
		/// Last index passed to ClickScoutButton or ClickDetailButton; generateNew starts the list
		/// there when it is neither sentinel.
		/// </summary>
		int						m_selectGachaId = NOT_GACHA_ID;	//	連携済
		/// <summary>
		/// -1 means no panel is centered yet, so the first real center index always counts as a
		/// change.
		/// </summary>
		int						m_currentCenterIndex = -1;

		private RectTransform			m_rect;
		/// <summary>
		/// State of the stepwise glide in updateScroll: whether one is running, the distance still
		/// to cover and the step per call.
		/// </summary>
		private	bool					m_requestedScroll;
		private	float					m_deltaScrollX;
		private	float					m_scrollSpeed;
		/// <summary>
		/// Every method that reads this list checks it for null first, and clear destroys its
		/// buttons and sets it back to null.
		/// </summary>
		private List<PanelButton>		m_buttonArray = null;			//	PanelButtonにてCSV演出の個別ボタンを一つ一つ紐づけて保持していたグループとして使う時に使うリスト


		void Awake()
		{
			m_buttonArray = null;
		}
		/// <summary>
		/// Polled every frame; updateCenterPanel does real work only when the centered index
		/// changes.
		/// </summary>
		void Update()
		{
			updateCenterPanel();
		}

		/// <summary>
		/// Stops the remaining-time coroutine started by startRemainTime.
		/// </summary>
		void OnDisable()
		{
			if (m_updateRemainTime != null)
			{
				StopCoroutine(m_updateRemainTime);
			}
		}

		private void updateCenterPanel()
		{
			Transform closeTrans = e_Scroller.GetCloseChild();
			if (closeTrans == null)
			{
				return;
			}
			TopButton close = closeTrans.GetComponent<TopButton>();
			// The index is unchanged, so skipping here avoids replaying the fade effects and
			// restarting the timer every frame.
			if (m_currentCenterIndex == close.m_Index)
			{
				return;
			}

			// Looks up the previously centered panel by index so it can fade out; on the first
			// switch the index is -1 and nothing matches.
			TopButton current = m_panels.Find(
				(TopButton panel) =>
			{
				return (panel.m_Index == m_currentCenterIndex);
			}
			);
			if (current != null)
			{
				current.EffectOut();
			}
			close.EffectIn();

			m_currentCenterIndex = close.m_Index;

			// Copies the fields into the one shared holder, then replaces its click handler, so
			// tapping the center panel scrolls and starts the scout, while list panels only
			// scroll.
			m_centerPanelContent.ApplyContentHolder(close.Content);
			m_centerPanelContent.m_OnClick = this.onClickCenterPanel;

			m_centerPanel.EffectIn();
			m_centerPanel.UpdateView(m_centerPanelContent);
			m_centerPanel.gameObject.SetActive(true);

			// Both calls take the schedule of the new center panel, so the cost slots and the
			// timer follow the selection.
			updateUserItem(close.Content.m_ScheduleData);
			startRemainTime(close.Content.m_ScheduleData);
		}

		/// <summary>
		/// Fills the bottom slots in order. A ticket category other than 0 takes slot 0, and the
		/// balance for the cost type takes the next slot. A money-cost schedule with a ticket shows
		/// the ticket in slot 0 and the money in slot 1, and without a ticket the money goes to
		/// slot 0.
		/// </summary>
		private void updateUserItem(GachaSchedulesData schedule)
		{
			// A null schedule returns before the slots are hidden, so they keep what they showed
			// last.
			if (schedule == null)
			{
				return;
			}
			foreach (UserItemInfo info in e_InfoArray)
			{
				info.e_RootObject.SetActive(false);
			}

			ScoutScene ss = eScoutScene;
			if (ss == null)
			{
				return;
			}
			Messanger message = ss.GetMessanger();
			if (message == null)
			{
				return;
			}

			int infoIndex = 0;
			if (schedule.ticket_item_category != 0)
			{
				ItemData ticketItem = ScoutScene.GetCostItemData(schedule.ticket_item_category);
				int ticketNum = ss.GetTicketNum(schedule.ticket_item_category);
				// e_InfoArray must hold two entries when a schedule shows both a ticket and a
				// cost.
				UserItemInfo ticketInfo = e_InfoArray[infoIndex++];
				ticketInfo.e_RootObject.SetActive(true);
				ticketInfo.e_Image.texture = ticketItem.LoadIcon();
				ticketInfo.e_Text.text = ticketNum.ToString();
			}

			// Ticket-cost schedules show only the ticket slot.
			if (schedule.cost_type == ScoutScene.CostTypeTicket)
			{
				return;
			}

			UserData user = GameStateManager.mUserData.mValue;
			if (user == null)
			{
				return;
			}

			ItemData costItem = null;
			int costNum = 0;
			if (schedule.cost_type == ScoutScene.CostTypeGamePoint)
			{
				costNum = user.game_point;
				costItem = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryGamePoint);
			}
			else if (schedule.cost_type == ScoutScene.CostTypeMoney)
			{
				// Money shows as free plus toll money; for example, 100 free and 50 toll display
				// 150.
				costNum = user.free_money + user.toll_money;
				costItem = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryTollMoney);
			}
			else if (schedule.cost_type == ScoutScene.CostTypeMedal)
			{
				costNum = user.medal;
				costItem = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryMedal);
			}

			// A cost type other than the three handled leaves costItem null, so no cost slot is
			// shown.
			if (costItem == null)
			{
				return;
			}

			UserItemInfo costInfo = e_InfoArray[infoIndex];
			costInfo.e_RootObject.SetActive(true);
			costInfo.e_Image.texture = costItem.LoadIcon();
			costInfo.e_Text.text = costNum.ToString();
		}

		void OnDestroy()
		{
			clear();
		}

		/// <summary>
		/// Clears leftovers first, then sets the title from a text key and rebuilds the list.
		/// </summary>
		void OnEnable()
		{
			clear();
			if (this.eTitleText != null)
			{
				this.eTitleText.text = TextDataManager.Change("MSG_GACHAMENU_T_BADGE09");
			}
			generate();
		}

		/// <summary>
		/// Deactivation also clears the title and any created buttons.
		/// </summary>
		public override void SetActive(bool active)
		{
			base.SetActive(active);
			if (!active)
			{
				clear();
			}
		}

		//	下部に追加されたUI
		[Serializable]
		public class UserItemInfo
		{
			public GameObject e_RootObject;
			public RawImage e_Image;
			public Text e_Text;
		}
		/// <summary>
		/// Slots filled in order by updateUserItem and hidden at the start of each of its calls
		/// that has a schedule.
		/// </summary>
		public	UserItemInfo[]	e_InfoArray;

		public RectTransform	e_CenterPanelParent;
		public DynamicScrollList e_ScrollList;
		public ScoutScroller e_Scroller;
		public GameObject e_CenterUIParentObject;
		public GameObject e_UpArrow;
		public GameObject e_DownArrow;
		public GameObject e_TutorialMask;

		/// <summary>
		/// TopButton components of the scroll items, rebuilt by generateNew; updateCenterPanel
		/// searches them for the panel to fade out.
		/// </summary>
		private List<TopButton> m_panels;
		/// <summary>
		/// Data for one panel. m_Index is the position in message.mUserGachas, and skipped entries
		/// are not added, so m_Index can differ from the position in the built list.
		/// </summary>
		public class ScoutContentHolder
		{
			public int m_Index;
			public GachaSchedulesData m_ScheduleData;
			public GachaStepsData m_StepData;
			public Texture m_Texture;
			public int m_Count;
			public Action<ScoutContentHolder> m_OnClick;

			public bool m_IsDayFree;
			public int m_DayFreeIndex;
			public string m_DayFreeText;
			public bool m_IsNextDayFree;

			public ScoutContentHolder()
			{
			}

			public ScoutContentHolder(
				int index,
				GachaSchedulesData schedule,
				GachaStepsData step,
				Texture texture,
				int count,
				bool is_day_free,
				int day_free_index,
				string day_free_text,
				bool is_next_day_free,
				Action<ScoutContentHolder> on_click)
			{
				m_Index = index;
				m_ScheduleData = schedule;
				m_StepData = step;
				m_Texture = texture;
				m_Count = count;

				m_IsDayFree = is_day_free;
				m_DayFreeIndex = day_free_index;
				m_DayFreeText = day_free_text;
				m_IsNextDayFree = is_next_day_free;

				m_OnClick = on_click;
			}

			/// <summary>
			/// Copies every field, including the click delegate.
			/// </summary>
			public void ApplyContentHolder(ScoutContentHolder content)
			{
				this.m_Index = content.m_Index;
				this.m_ScheduleData = content.m_ScheduleData;
				this.m_StepData = content.m_StepData;
				this.m_Texture = content.m_Texture;
				this.m_Count = content.m_Count;
				this.m_IsDayFree = content.m_IsDayFree;
				this.m_DayFreeIndex = content.m_DayFreeIndex;
				this.m_DayFreeText = content.m_DayFreeText;
				this.m_IsNextDayFree = content.m_IsNextDayFree;
				this.m_OnClick = content.m_OnClick;
			}
		}
		/// <summary>
		/// Keeps the center panel to a single instance across repeated enables.
		/// </summary>
		private bool m_isInit = false;
		private TopButton m_centerPanel;
		private ScoutContentHolder m_centerPanelContent;

		/// <summary>
		/// Clones eScoutButton once as the center panel. m_isInit is set before the clone, so a
		/// clone that is not a TopButton is not retried on later calls.
		/// </summary>
		private void initCenterPanel()
		{
			if (m_isInit)
			{
				return;
			}
			m_isInit = true;

			m_centerPanel = Instantiate(eScoutButton) as TopButton;
			if (m_centerPanel == null)
			{
				return;
			}
			// Parents without keeping world position so the prefab's local layout applies; the
			// panel stays hidden until updateCenterPanel first shows it.
			m_centerPanel.transform.SetParent(e_CenterPanelParent, false);
			m_centerPanel.SetScale(Vector3.one);
			m_centerPanel.gameObject.SetActive(false);
		}
	
		/// <summary>
		/// Touching any list panel halts the scroller's current motion.
		/// </summary>
		private void onPointerDownPanel()
		{
			e_Scroller.Stop();
		}

		/// <summary>
		/// Resumes one frame after generate starts it, then builds the holders, fills the list and
		/// wires up the panels.
		/// </summary>
		private IEnumerator generateNew()
		{
			yield return null;

			ScoutScene ss = eScoutScene;
			Messanger message = ss.GetMessanger();
			List<ScoutContentHolder> contentDataList = new List<ScoutContentHolder>();
			// With no gachas the list is built empty and the center UI stays hidden, because
			// generate turned it off.
			if (message == null || message.mUserGachas == null || message.mUserGachas.Count == 0)
			{
				e_ScrollList.Create(contentDataList.ToArray());
				e_Scroller.UpdateBounds(contentDataList.Count);
			}
			else
			{
				for (int i = 0; i < message.mUserGachas.Count; i++)
				{
					if (message.mUserGachas[i] == null)
					{
						continue;
					}

					GachaSchedulesData sd = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(message.mUserGachas[i].gacha_schedule_id);
					GachaStepsData st = GachaStepsDataManager.GetGachaStepsDataWithGroupId(message.mUserGachas[i].gacha_schedule_id, message.mUserGachas[i].step);
					// Entries whose schedule or step data cannot be found are left out of the
					// list.
					if (sd == null || st == null)
					{
						sd = null;
						st = null;

						continue;
					}
					else
					{
						int dayFreeIndex = eScoutScene.GetDayFreeIndex(message.mUserGachas[i]);
						bool isDayFree = eScoutScene.IsDayFree(message.mUserGachas[i], dayFreeIndex);
						string dayFreeTime = eScoutScene.GetDayFreeGachaTime(message.mUserGachas[i], isDayFree, dayFreeIndex);

						bool isNextDayFree = false;
						// The next day's free status is checked only when dayFreeIndex is not 0.
						if (dayFreeIndex != 0)
						{
							isNextDayFree = eScoutScene.IsDayFree(message.mUserGachas[i], dayFreeIndex + 1);
						}

						bool err;
						int count = eScoutScene.GetCount(i, isDayFree, true, out err);

						Texture tex = sd.LoadTexture();
						ScoutContentHolder holder = new ScoutContentHolder(
							i,
							sd,
							st,
							tex,
							count,
							isDayFree,
							dayFreeIndex,
							dayFreeTime,
							isNextDayFree,
							this.onClickPanel
						);
						contentDataList.Add(holder);

						sd = null;
						st = null;
					}
				}
				// The start index defaults to 0, is replaced by m_selectGachaId and then by
				// s_jumpGachaId, each only when it is not a sentinel. For example, select 2 and
				// jump 4 start at 4.
				int initData = 0;
				if (m_selectGachaId != NOT_GACHA_ID && m_selectGachaId != HISTORY_ID)
				{
					initData = m_selectGachaId;
				}

				if (s_jumpGachaId != NOT_GACHA_ID && s_jumpGachaId != HISTORY_ID)
				{
					initData = s_jumpGachaId;
				}
				s_jumpGachaId = NOT_GACHA_ID;

				e_ScrollList.Create(contentDataList.ToArray(), initData);
				e_Scroller.UpdateBounds(contentDataList.Count);
				e_Scroller.ScrollTo(initData, false);

				// Resets the center state so the panel found by the next updateCenterPanel is
				// treated as new.
				m_centerPanelContent = new ScoutContentHolder();
				m_currentCenterIndex = -1;
				m_panels = new List<TopButton>();
				LinkedList<RectTransform> panels = e_ScrollList.ScrollItemList;
				foreach (RectTransform rect in panels)
				{
					TopButton button = rect.GetComponent<TopButton>();
					button.SetEvent(this.onPointerDownPanel, null);
					m_panels.Add(button);
				}

				e_CenterUIParentObject.SetActive(true);
				// Called here so the center panel appears at once instead of waiting for the next
				// Update.
				updateCenterPanel();
			}
		}
			
		/// <summary>
		/// Hides the center UI until generateNew has filled the list, and resets the scene's
		/// day-free selection before building.
		/// </summary>
		private void generate()
		{
			ScoutScene ss = eScoutScene;
			initCenterPanel();
			e_CenterUIParentObject.SetActive(false);

			e_Scroller.SetArrow(e_UpArrow, e_DownArrow);
		
			if (ss == null)
			{
				return;
			}
			eScoutScene.m_IsSelectGachaDayFree = false;
			eScoutScene.m_SelectGachaDayFreeIndex = 0;

			StartCoroutine(generateNew());
		}

		public void AllButtonEnable()
		{
			setAllButton(true);
		}

		public void AllButtonDisable()
		{
			setAllButton(false);
		}

		/// <summary>
		/// Turns the center panel's component on or off; its GameObject stays active.
		/// </summary>
		private void setAllButton(bool flag)
		{
			ScoutScene ss = eScoutScene;
			Messanger message = ss.GetMessanger();

			if (m_buttonArray != null)
			{
				for (int i = 0; i < m_buttonArray.Count; ++i)
				{
					PanelButton button = m_buttonArray[i];
					if (button != null && message.mUserGachas != null && i < message.mUserGachas.Count)
					{
					}
				}
			}
			if (m_centerPanel != null)
			{
				if (!flag)
				{
					m_centerPanel.enabled = false;
				}
				else
				{
					m_centerPanel.enabled = true;
				}
			}
		}

		/// <summary>
		/// Runs from OnEnable, OnDestroy and SetActive(false). It empties the title and destroys
		/// each button in m_buttonArray before dropping the list.
		/// </summary>
		private void clear()
		{
			if (this.eTitleText != null)
			{
				this.eTitleText.text = string.Empty;
			}

			m_rect = null;

			//	PanelButtonの紐づけで生成の場合は外観だけ非表示にして、生成済みのオブジェクトを削除して次回の為に場所を開ける
			if (m_buttonArray != null)
			{
				for (int i = 0; i < m_buttonArray.Count; ++i)
				{
					if (m_buttonArray[i] != null)
					{
						m_buttonArray[i].SetActive(false);
						Destroy(m_buttonArray[i].gameObject);
					}
					m_buttonArray[i] = null;
				}
				m_buttonArray = null;
			}
		}

		/// <summary>
		/// HISTORY_ID is ignored, so a pending jump target is kept when the history button is
		/// chosen.
		/// </summary>
		public static void SetJumpGachaId(int id)
		{
			if (id == HISTORY_ID)
			{
				return;
			}
			s_jumpGachaId = id;
		}

		public static void ApplyScroll()
		{
			s_jumpGacha = true;
		}

		/// <summary>
		/// Runs only after ApplyScroll. It moves the panel layout so the target button sits at the
		/// center, with the offset clamped to half the width difference, and clears both statics
		/// whether or not it moved.
		/// </summary>
		private void applyScroll()
		{
			//アニメーション終了時ガチャIDがはいっていればスクロール処理をおこなう
			if (s_jumpGacha)
			{
				// HISTORY_ID (-1) passes the upper-bound check and is mapped to the last button
				// below.
				if(s_jumpGachaId != NOT_GACHA_ID && m_buttonArray != null && s_jumpGachaId < m_buttonArray.Count)
				{
					int target = s_jumpGachaId;

					//履歴ボタンの場合、count-1番目のボタンにスクロールする。
					if (s_jumpGachaId == HISTORY_ID)
					{
						target = m_buttonArray.Count - 1;
					}
					
					// Half the width difference is the clamp limit; for example, a scroll width of
					// 800 and a layout width of 1200 give 200, so a posX of -350 becomes -200.
					float max = -((this.eScrollRect.gameObject.GetComponent<RectTransform>().sizeDelta.x - this.ePanelLayout.GetComponent<RectTransform>().sizeDelta.x) / 2);

					//スクロール座標をX軸で算出する。
					float posX = -m_buttonArray[target].transform.localPosition.x;

					//スクロール座標のY座標
					float posY = this.ePanelLayout.transform.localPosition.y;

					//スクロール座標、最小値を超えないようにする。
					posX = (Mathf.Abs(posX) < max) ? posX : (posX < 0) ? -max : max;

					//スクロールを座標値適用
					ePanelLayout.transform.localPosition = new Vector2(posX, posY);	
				}
				s_jumpGachaId = NOT_GACHA_ID;
				s_jumpGacha = false;
			}
		}

		/// <summary>
		/// Glides the scroll content toward the target button by m_scrollSpeed per call, and the
		/// last step covers only what remains. For example, content x 0 and target x 500 give a
		/// distance of 500 and a step of 50, so ten calls reach -500. With init the content jumps
		/// there at once.
		/// </summary>
		private void updateScroll(bool init = false)
		{
			if (m_buttonArray != null)
			{
				// HISTORY_ID maps to the last button; NOT_GACHA_ID maps to the first only when
				// init is true.
				int target = m_selectGachaId;
				if (m_selectGachaId == NOT_GACHA_ID && init)
				{
					target = 0;
				}
				else if (m_selectGachaId == HISTORY_ID)
				{
					target = m_buttonArray.Count - 1;
				}

				// Sets up the glide only once per request; later calls just keep stepping.
				if (!m_requestedScroll && target >= 0 && target < m_buttonArray.Count && m_buttonArray[target] != null)
				{
					m_requestedScroll = true;
					m_rect = eScrollRect.content.gameObject.GetComponent<RectTransform>();
					float objX = -m_buttonArray[target].transform.localPosition.x;
					if (m_rect != null)
					{
						m_deltaScrollX = m_rect.localPosition.x - objX;
						m_scrollSpeed = m_deltaScrollX / AUTO_SCROLL_TIME;

						if (init)
						{
							objX = m_rect.localPosition.x - m_deltaScrollX;
							m_rect.localPosition = new Vector3(objX, m_rect.localPosition.y, m_rect.localPosition.z);
							m_deltaScrollX = 0;
						}
					}
				}

				if (m_requestedScroll && m_rect != null)
				{
					float offset = (Mathf.Abs(m_deltaScrollX) < Mathf.Abs(m_scrollSpeed)) ? m_deltaScrollX : m_scrollSpeed;
					float objX = offset;
					objX = m_rect.localPosition.x - objX;
					m_rect.localPosition = new Vector3(objX, m_rect.localPosition.y, m_rect.localPosition.z);

					if (Mathf.Abs(m_deltaScrollX) < Mathf.Abs(m_scrollSpeed))
					{
						m_deltaScrollX = 0;
					}
					else
					{
						m_deltaScrollX -= m_scrollSpeed;
					}
				}

				// When the distance reaches 0 the selection and glide state reset, so the next
				// request starts fresh.
				if (m_deltaScrollX == 0)
				{
					m_selectGachaId = NOT_GACHA_ID;
					m_requestedScroll = false;
					m_rect = null;
				}
			}
		}

		/// <summary>
		/// Rebuilds the campaign telop from two campaign type lists; if they add nothing, one text
		/// from a text key is shown, but only when TextDataManager exists.
		/// </summary>
		private void applyCampaign()
		{
			if (null != eCampaign)
			{
				//	キャンペーン内容の引き直し命令に関しては下記の連携で行う
				eCampaign.AllClear();
				eCampaign.AddType(ScoutScene.CAMPAIGN_TYPE_0800_LIST);
				eCampaign.AddType(ScoutScene.CAMPAIGN_TYPE_2800_LIST);
				if (0 >= eCampaign.Count())
				{
					if (DataBase.ManagerBase<TextDataManager, TextData>.IsExistInstance == true)
					{
						eCampaign.AddString(TextDataManager.Change("MSG_GACHAMENU_T_BADGE10"));
					}
				}
				eCampaign.startTelop(0);
			}
		}

		/// <summary>
		/// Records the index so that generateNew starts at this panel when the screen is rebuilt.
		/// </summary>
		public void ClickScoutButton(int kind)
		{
			m_selectGachaId = kind;
			eScoutScene.ClickScoutButton(kind, true);
		}
		/// <summary>
		/// Taps on list panels only bring that panel to the center.
		/// </summary>
		private void onClickPanel(ScoutContentHolder content)
		{
			e_Scroller.ScrollTo(content.m_Index);
		}
		private void onClickCenterPanel(ScoutContentHolder content)
		{
			int index = content.m_Index;
			e_Scroller.ScrollTo(index);
			ClickScoutButton(index);
		}

		public virtual void ClickDetailButton(int kind)
		{
			m_selectGachaId = kind;
			eScoutScene.ClickDetailButton(kind);
		}

		/// <summary>
		/// Scrolls back to the centered panel before acting, in case the list has drifted.
		/// </summary>
		public void OnClickDetailButton()
		{
			e_Scroller.ScrollTo(m_currentCenterIndex);
			ClickDetailButton(m_currentCenterIndex);
		}

		public void OnClickGoButton()
		{
			e_Scroller.ScrollTo(m_currentCenterIndex);
			ClickScoutButton(m_currentCenterIndex);
		}

		/// <summary>
		/// Stores the current center as the jump target so that the list starts at this panel on
		/// its next build.
		/// </summary>
		public void ClickHistoriesButton()
		{
			ScoutTop.SetJumpGachaId(m_currentCenterIndex);
			e_Scroller.ScrollTo(m_currentCenterIndex);
			eScoutScene.ClickHistoriesButton();
		}

		private	IEnumerator 					m_updateRemainTime;
		/// <summary>
		/// Stops any previous timer first, so only one coroutine updates the timer.
		/// </summary>
		private void startRemainTime(GachaSchedulesData data)
		{
			if (m_updateRemainTime != null)
			{
				StopCoroutine(m_updateRemainTime);
			}
			m_updateRemainTime = updateRemainTime(data);
			StartCoroutine(m_updateRemainTime);
		}

		/// <summary>
		/// Refreshes the timer once per second. Outside the schedule's time window it shows 0 and
		/// ends.
		/// </summary>
		private IEnumerator updateRemainTime(GachaSchedulesData data)
		{
			while (true)
			{
				eTimerText.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.DAY_1);

				TimeSpan remains;
				bool result = GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at, out remains);
				if (!result)
				{
					eTimerText.SetTimer(0, true);
					yield break;
				}

				DateTime nowPlusRemainTime = GameStateManager.GetCurrentTime().Add(remains);
				remains = nowPlusRemainTime - GameStateManager.GetCurrentTime();
				eTimerText.SetTimer(remains, true);
				eTimerText.gameObject.SetActive(true);
				// The timer root is shown only when IsDisplay accepts the remaining time.
				eTimerRoot.SetActive(eTimerText.IsDisplay(remains));

				yield return new WaitForSeconds(REMAINING_TIME_UPDATE_INTERVAL);
			}
		}

		//指定ガチャのボタンをロックする
		public void Lock(int gacha_id)
		{
			// Locks each button whose matching entry in message.mUserGachas has a
			// gacha_schedule_id equal to gacha_id, and hides its tap icon.
			Messanger message = eScoutScene.GetMessanger();

			if (m_buttonArray != null)
			{
				for (int i = 0; i < m_buttonArray.Count; ++i)
				{
					PanelButton button = m_buttonArray[i];
					// Button i is paired with entry i of mUserGachas, and each null check guards
					// one step of that lookup.
					if (button != null && message != null && message.mUserGachas != null && i < message.mUserGachas.Count && message.mUserGachas[i] != null && gacha_id == message.mUserGachas[i].gacha_schedule_id)
					{
						if (button.eLockButton != null)
						{
							button.eLockButton.mLocked = true;
						}
						if (button.eLockThemeImage != null)
						{
							button.eLockThemeImage.mLocked = true;
						}
						button.SetActiveTapIcon(false);
					}
					button = null;
				}
			}
		}
	}
}
