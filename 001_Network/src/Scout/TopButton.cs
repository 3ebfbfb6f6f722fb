/*
 * Drives one scout entry button on the scout top screen. Init fills it from separate arguments and
 * returns the button width. UpdateView fills it from a content holder and also stores the click
 * callback. Both first clear the texts, then set in turn the notice badge, the day-free badge, the
 * remaining count, the unlocked state, the title and up to two cost slots. The private set*Badge
 * helpers keep remembered visibility flags in step with the objects. Lock saves and hides those
 * objects and Unlock restores them. Pointer events tint the theme image and forward to callbacks
 * registered through SetEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Scout
{
	/// <summary>
	/// スカウトトップボタン.
	/// </summary>
	public class TopButton : PanelButton, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		[SerializeField]
		public GameObject	eObjectNotice;	// スカウト通知メッセージオブジェクト.
		[SerializeField]
		public	Text		eTextNotice;	// スカウト通知メッセージテキスト.
		[SerializeField]
		public GameObject	eObjectNumber;	// スカウト残り回数表示用オブジェクト.
		[SerializeField]
		public	Text		eTextNumber;	// スカウト残り回数表示用テキスト.
		/// <summary>
		/// Cost slots in order: the ticket cost, if any, takes slot 0 and the normal cost takes the
		/// next slot. eImageCostIcon and eTextCostValue are indexed by the same slot number.
		/// </summary>
		[SerializeField]
		public GameObject[]	eObjectCost;	// 消費アイテム表示用オブジェクト.
		[SerializeField]
		public	RawImage[]	eImageCostIcon;	// 消費アイテムのアイコン.
		[SerializeField]
		public	Text[]		eTextCostValue;	// 消費アイテムの数.
		/// <summary>
		/// Label placed between two cost slots; it is filled whenever present, even when only one
		/// slot is shown.
		/// </summary>
		[SerializeField]
		public	Text		eTextCostOr;	// 消費アイテム間に表示する「or」の待遇表示テキスト.
		[SerializeField]
		public GameObject	eObjectDayFree;	// 1日１回無料表示用オブジェクト.
		[SerializeField]
		public	Text		eTextDayFree;	// 1日１回無料表示用テキスト.
		/// <summary>
		/// Used by SetScale without a null check, so it must be assigned in the inspector.
		/// </summary>
		[SerializeField]
		public	RectTransform e_ScaleTransform;	// 拡大縮小する対象.
		/// <summary>
		/// Applied to the theme image while pressed; release resets it to white, not to the colour
		/// it had before.
		/// </summary>
		[SerializeField]
		public	Color		e_PressedColor;	// タップ時の画像色.

		/// <summary>
		/// ScoutコンテンツData.
		/// </summary>
		public ScoutTop.ScoutContentHolder Content { get { return m_content; } }

		/// <summary>
		/// Remembered visibility and lock states; Unlock restores the objects from these flags.
		/// </summary>
		private bool		m_noticeBadge;
		private bool		m_numberBadge;
		private bool		m_lockButton;
		private bool		m_lockThemeImage;
		private bool		m_dayFreeBadge;
		/// <summary>
		/// Callbacks registered through SetEvent, run after the press tint changes.
		/// </summary>
		private System.Action m_onPointerDown;
		private System.Action m_onPointerUp;
		/// <summary>
		/// Set only by UpdateView and passed back to m_onClick on click.
		/// </summary>
		private ScoutTop.ScoutContentHolder	m_content;
		/// <summary>
		/// Assigned only in UpdateView, so a button filled only through Init keeps whatever
		/// callback an earlier UpdateView set, or none.
		/// </summary>
		private System.Action<ScoutTop.ScoutContentHolder> m_onClick;

		/// <summary>
		/// 表示設定.
		/// </summary>
		/// <param name="active"></param>
		public override void SetActive(bool active)
		{
			base.SetActive(active);

			if(active == false)
			{
				// Hiding empties the texts and icons so stale costs are not shown when the button
				// is reused.
				clear();
			}
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="index">表示上の位置情報(左から).</param>
		public float Init(
			int								index, 
			ref GachaSchedulesData			schedule, 
			ref GachaStepsData				step, 
			ref Texture						texture, 
			int								count, 
			bool							is_day_free, 
			int								day_free_index, 
			string							day_free_text, 
			bool							is_next_day_free
		)
		{
			// Clearing first removes texts and icons left from the previous schedule.
			clear();

			base.Init();

			// 戻り値生成
			float rect_x = 0.0f;

			// ファイルが見つからなかった場合
			if(schedule == null || step == null)
			{
				// With missing data the caller receives width 0 and the button keeps only the
				// cleared state.
				return rect_x;
			}

			if(eRectTransform != null)
			{
				// The width returned is the RectTransform's sizeDelta.x.
				rect_x = eRectTransform.sizeDelta.x;
			}

			// 表示位置情報ｎ記録.
			m_Index = index;

			// テクスチャ設定.
			if(texture != null && eThemeImage != null)
			{
				eThemeImage.texture = texture;
			}

			// お知らせテキスト有効.
			if(eTextNotice != null && eObjectNotice != null)
			{
				bool is_displayed = false;
				// Badge priority: a day-free message wins when day_free_index is non-zero and
				// today or the next day is free, then the step's badge text, then the campaign
				// weight-up message, else the badge is hidden. With day_free_index 0 and
				// is_day_free true, it falls through to the badge text.
				if (day_free_index != 0) {
					if (is_day_free) {
						is_displayed = true;
					}
					else if (is_next_day_free) {
						is_displayed = true;
					}
				}
				if (is_displayed) {
					eTextNotice.text = TextDataManager.Change("MSG_SCOUT_MENU_T_004");
					setEnableNoticeBadge();
				}
				else if (step.badge_text != null && step.badge_text.Length > 0)
				{
					eTextNotice.text = step.badge_text;
					setEnableNoticeBadge();
				}
				else if(CampaignSchedulesDataManager.IsGachaWeightUp(schedule.id))
				{
					eTextNotice.text = TextDataManager.Change("MSG_SCOUT_MENU_T_002");
					setEnableNoticeBadge();
				}
				else
				{
					eTextNotice.text = string.Empty;
					setDisableNoticeBadge();
				}
			}

			// １日１回無料テキスト有効.
			if(eTextDayFree != null && eObjectDayFree != null)
			{
				// Needs both a non-zero index and non-empty text; either missing hides the
				// day-free badge.
				if (day_free_index != 0 && !string.IsNullOrEmpty(day_free_text))
				{
					eTextDayFree.text = day_free_text;
					setEnableDayFreeBadge();
				}
				else
				{
					eTextDayFree.text = string.Empty;
					setDisableDayFreeBadge();
				}
			}

			// 本日の残り回数をセット.
			if(eTextNumber != null)
			{
				eTextNumber.text = count.ToString();
			}

			if(eObjectNumber != null)
			{
				// With count 0 the text still reads 0, but the object holding it is hidden.
				eObjectNumber.SetActive(count > 0);
				m_numberBadge = eObjectNumber.activeSelf;
			}

			// ロック処理をすべて解除.
			if(eLockButton != null)
			{
				// The locked flags are recorded as false so Unlock returns the button to the
				// unlocked state.
				eLockButton.mLocked = false;
				m_lockButton = eLockButton.mLocked;
			}

			if(eLockThemeImage != null)
			{
				eLockThemeImage.mLocked = false;
				m_lockThemeImage = eLockThemeImage.mLocked;
			}

			// スカウト名称をセット.
			if(eTextScoutTitle != null)
			{
				eTextScoutTitle.text = string.Format(TextDataManager.Change("MSG_GACHAHISTORY_T_10"), schedule.name);
			}

			// スカウトのコストに利用されるアイテムデータ.
			int item_count = 0;
			// A non-zero ticket category fills slot 0 with step.ticket_value.
			if(schedule.ticket_item_category != 0)
			{
				ItemData item_data = ScoutScene.GetCostItemData(schedule.ticket_item_category);
				setCostInfo(true, item_count, ref item_data, ref schedule, ref step);
				item_data = null;

				item_count += 1;
			}

			// ノーマルのコストはチケットじゃなかったら.
			if(schedule.cost_type != ScoutScene.CostTypeTicket)
			{
				ItemData item_data = null;
				// Maps the cost type to its item category. A cost type outside these three leaves
				// item_data null, so setCostInfo writes nothing, yet the slot is counted and stays
				// visible with its cleared text.
				if(schedule.cost_type == ScoutScene.CostTypeGamePoint)
				{
					item_data = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryGamePoint);
				}
				else if(schedule.cost_type == ScoutScene.CostTypeMoney)
				{
					item_data = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryTollMoney);
				}
				else if(schedule.cost_type == ScoutScene.CostTypeMedal)
				{
					item_data = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryMedal);
				}
				setCostInfo(false, item_count, ref item_data, ref schedule, ref step);
				item_data = null;

				item_count += 1;
			}

			if(eObjectCost != null)
			{
				// Every slot is reactivated first so that a slot hidden by an earlier call can show
				// again; slots past the last used cost are then hidden.
				foreach(GameObject obj in eObjectCost)
				{
					if(obj == null)
					{
						continue;
					}
					obj.SetActive(true);
				}

				// Continues from the number of used slots. Example: three slots, ticket and
				// game-point costs give item_count 2, so only slot 2 is hidden; a ticket-only
				// schedule hides slots 1 and 2.
				for(; item_count < eObjectCost.Length; item_count++)
				{
					if(eObjectCost[item_count] != null)
					{
						eObjectCost[item_count].SetActive(false);
					}
				}
			}
			
			// コスト間のor表示.
			if(eTextCostOr != null)
			{
				eTextCostOr.text = TextDataManager.Change("MSG_GACHAMENU_T_ICON_04");
			}

			return rect_x;
		}

		/// <summary>
		/// 情報を更新.
		/// </summary>
		/// <param name="content">括り.</param>
		public void UpdateView(ScoutTop.ScoutContentHolder content)
		{
			// m_content is stored before the data check, while m_onClick is replaced only after
			// it, so an early return keeps the previous callback.
			clear();
			m_content = content;
			var schedule = content.m_ScheduleData;
			var step = content.m_StepData;

			// ファイルが見つからなかった場合
			if(schedule == null || step == null)
			{
				return;
			}

			// 情報を取得.
			m_Index = content.m_Index;
			var texture = content.m_Texture;
			int day_free_index = content.m_DayFreeIndex;
			bool is_day_free = content.m_IsDayFree;
			bool is_next_day_free = content.m_IsNextDayFree;
			string day_free_text = content.m_DayFreeText;
			int count = content.m_Count;
			m_onClick = content.m_OnClick;

			// テクスチャ設定.
			if(texture != null && eThemeImage != null)
			{
				eThemeImage.texture = texture;
			}

			// お知らせテキスト有効.
			if(eTextNotice != null && eObjectNotice != null)
			{
				bool is_displayed = false;
				if (day_free_index != 0) {
					if (is_day_free) {
						is_displayed = true;
					}
					else if (is_next_day_free) {
						is_displayed = true;
					}
				}
				if (is_displayed) {
					eTextNotice.text = TextDataManager.Change("MSG_SCOUT_MENU_T_004");
					setEnableNoticeBadge();
				}
				else if(step.badge_text != null && step.badge_text.Length > 0)
				{
					eTextNotice.text = step.badge_text;
					setEnableNoticeBadge();
				}
				else if(CampaignSchedulesDataManager.IsGachaWeightUp(schedule.id))
				{
					eTextNotice.text = TextDataManager.Change("MSG_SCOUT_MENU_T_002");
					setEnableNoticeBadge();
				}
				else
				{
					eTextNotice.text = string.Empty;
					setDisableNoticeBadge();
				}
			}

			// １日１回無料テキスト有効.
			if(eTextDayFree != null && eObjectDayFree != null)
			{
				if (day_free_index != 0 && !string.IsNullOrEmpty(day_free_text))
				{
					eTextDayFree.text = day_free_text;
					setEnableDayFreeBadge();
				}
				else
				{
					eTextDayFree.text = string.Empty;
					setDisableDayFreeBadge();
				}
			}

			// 本日の残り回数をセット.
			if(eTextNumber != null)
			{
				// Step-up schedules (step_num above PLANE_STEP) show the step-up text instead of
				// the count, but the count badge still follows count > 0.
				if(content.m_ScheduleData != null && content.m_ScheduleData.step_num > GachaStepsData.PLANE_STEP)
				{
					eTextNumber.text = TextDataManager.Change("MSG_GACHA_T_STEPUP_ENABLE");
				}
				else
				{
					eTextNumber.text = count.ToString();
				}
			}

			if(eObjectNumber != null)
			{
				eObjectNumber.SetActive(count > 0);
				m_numberBadge = eObjectNumber.activeSelf;
			}

			// ロック処理をすべて解除.
			if(eLockButton != null)
			{
				eLockButton.mLocked = false;
				m_lockButton = eLockButton.mLocked;
			}

			if(eLockThemeImage != null)
			{
				eLockThemeImage.mLocked = false;
				m_lockThemeImage = eLockThemeImage.mLocked;
			}

			// スカウト名称をセット.
			if(eTextScoutTitle != null)
			{
				eTextScoutTitle.text = string.Format(TextDataManager.Change("MSG_GACHAHISTORY_T_10"), schedule.name);
			}

			// スカウトのコストに利用されるアイテムデータ.
			int item_count = 0;
			if(schedule.ticket_item_category != 0)
			{
				ItemData item_data = ScoutScene.GetCostItemData(schedule.ticket_item_category);
				setCostInfo(true, item_count, ref item_data, ref schedule, ref step);
				item_data = null;

				item_count += 1;
			}

			// ノーマルのコストはチケットじゃなかったら.
			if(schedule.cost_type != ScoutScene.CostTypeTicket)
			{
				ItemData item_data = null;
				if(schedule.cost_type == ScoutScene.CostTypeGamePoint)
				{
					item_data = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryGamePoint);
				}
				else if(schedule.cost_type == ScoutScene.CostTypeMoney)
				{
					item_data = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryTollMoney);
				}
				else if(schedule.cost_type == ScoutScene.CostTypeMedal)
				{
					item_data = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryMedal);
				}
				setCostInfo(false, item_count, ref item_data, ref schedule, ref step);
				item_data = null;

				item_count += 1;
			}

			if(eObjectCost != null)
			{
				// Every slot is reactivated first so that a slot hidden for an earlier campaign
				// can show again before the unused ones are hidden.
				foreach(GameObject obj in eObjectCost)
				{
					if(obj == null)
					{
						continue;
					}
					obj.SetActive(true);
				}

				for(; item_count < eObjectCost.Length; item_count++)
				{
					if(eObjectCost[item_count] != null)
					{
						eObjectCost[item_count].SetActive(false);
					}
				}
			}

			// コスト間のor表示.
			if(eTextCostOr != null)
			{
				eTextCostOr.text = TextDataManager.Change("MSG_GACHAMENU_T_ICON_04");
			}
		}

		/// <summary>
		/// クリックしたらClickイベントを起こさせる.
		/// </summary>
		public override void ClickScoutButton()
		{
			// Does nothing until UpdateView has supplied a callback.
			if(m_onClick == null) return;
			m_onClick(m_content);
		}

		/// <summary>
		/// 拡大比率を設定する.
		/// </summary>
		/// <param name="scale">拡大比率.</param>
		public void SetScale(Vector3 scale)
		{
			e_ScaleTransform.localScale = scale;
		}

		/// <summary>
		/// コスト情報のセット.
		/// </summary>
		/// <param name="isCostTicket">コストがチケットかどうか.</param>
		/// <param name="index">番目.</param>
		/// <param name="item_data">アイテムデータ.</param>
		/// <param name="schedule">ガチャスケジュールデータ.</param>
		/// <param name="step">ガチャステップデータ.</param>
		private void setCostInfo(bool isCostTicket, int index, ref ItemData item_data, ref GachaSchedulesData schedule, ref GachaStepsData step)
		{
			// On early return the slot keeps the empty icon and text left by clear().
			if(item_data == null || schedule == null || step == null)
			{
				return;
			}

			// チケットアイテム.
			if(eImageCostIcon[index] != null)
			{
				// index must be within the icon and value arrays; they are indexed without a
				// length or null check.
				eImageCostIcon[index].texture = item_data.LoadIcon();
			}
			if(eTextCostValue[index] != null)
			{
				int cost = 0;
				if(isCostTicket)
				{
					// Ticket slots show the step's ticket amount and other slots its normal cost
					// amount.
					cost = step.ticket_value;
				}
				else
				{
					cost = step.cost_value;
				}
				// The cost is passed as both format arguments, so the message may use either {0}
				// or {1}.
				eTextCostValue[index].text = string.Format(TextDataManager.Change("MSG_GACHAMENU_T_ICON_03"), cost, cost);
			}
		}

		/// <summary>
		/// ロック処理時に必要なオブジェクトを非アクティブにする.
		/// </summary>
		public override void Lock(bool enabled = false)
		{
			// With enabled false the base lock runs and the count badge is hidden. With true the
			// base lock is skipped and the count badge is forced visible. The notice and day-free
			// badges are hidden in both cases after their state is saved.
			if (!enabled) base.Lock();

			// 通知メッセージ.
			if(eObjectNotice != null)
			{
				m_noticeBadge = eObjectNotice.activeSelf;
				eObjectNotice.SetActive(false);
			}

			// 残り回数.
			if(eObjectNumber != null)
			{
				if (!enabled)
				{
					m_numberBadge = eObjectNumber.activeSelf;
					eObjectNumber.SetActive(false);
				}
				else
				{
					// The state before forcing is saved, so Unlock can hide the badge again if it
					// was hidden.
					m_numberBadge = eObjectNumber.activeSelf;
					eObjectNumber.SetActive(true);
				}
			}

			// １日１回無料.
			if(eObjectDayFree != null)
			{
				m_dayFreeBadge = eObjectDayFree.activeSelf;
				eObjectDayFree.SetActive(false);
			}
		}

		/// <summary>
		/// ロック解除時に必要なオブジェクトを表示状態に戻す.
		/// </summary>
		public override void Unlock()
		{
			// Restores the lock flags recorded in Init or UpdateView and the visibility saved by
			// Lock or the badge helpers; without a prior Lock it restores the last values written
			// by those methods.
			base.Unlock();

			// ロック状態を戻す.
			if(eLockButton != null)
			{
				eLockButton.mLocked = m_lockButton;
			}
			if(eLockThemeImage != null)
			{
				eLockThemeImage.mLocked = m_lockThemeImage;
			}

			// 通知メッセージ.
			if(eObjectNotice != null)
			{
				eObjectNotice.SetActive(m_noticeBadge);
			}

			// 残り回数.
			if(eObjectNumber != null)
			{
				eObjectNumber.SetActive(m_numberBadge);
			}

			// １日１回無料.
			if(eObjectDayFree != null)
			{
				eObjectDayFree.SetActive(m_dayFreeBadge);
			}
		}

		/// <summary>
		/// 通知メッセージバッチ表示状態をONにする.
		/// </summary>
		private void setEnableNoticeBadge()
		{
			// Callers check eObjectNotice for null before calling.
			eObjectNotice.SetActive(true);
			// The flag is read back from activeSelf rather than set to the requested value.
			m_noticeBadge = eObjectNotice.activeSelf;
		}

		/// <summary>
		/// 通知メッセージバッチ表示状態をOFFにする.
		/// </summary>
		private void setDisableNoticeBadge()
		{
			eObjectNotice.SetActive(false);
			m_noticeBadge = eObjectNotice.activeSelf;
		}

		/// <summary>
		/// 1日1回無料バッチ表示状態をONにする.
		/// </summary>
		private void setEnableDayFreeBadge()
		{
			eObjectDayFree.SetActive(true);
			m_dayFreeBadge = eObjectDayFree.activeSelf;
		}

		/// <summary>
		/// 1日1回無料バッチ表示状態をOFFにする.
		/// </summary>
		private void setDisableDayFreeBadge()
		{
			eObjectDayFree.SetActive(false);
			m_dayFreeBadge = eObjectDayFree.activeSelf;
		}

		/// <summary>
		/// テキストを初期化する.
		/// </summary>
		protected override void clear()
		{
			// Empties only texts and icons; badge objects and cost slots keep their active state
			// until Init or UpdateView sets them.
			base.clear();

			if(eTextNotice != null)
			{
				eTextNotice.text = string.Empty;
			}
			if(eTextNumber != null)
			{
				eTextNumber.text = string.Empty;
			}
			if(eImageCostIcon != null)
			{
				for(int i = 0; i < eImageCostIcon.Length; i++)
				{
					if(eImageCostIcon[i] != null)
					{
						eImageCostIcon[i].texture = null;
					}
				}
			}
			if(eTextCostValue != null)
			{
				for(int i = 0; i < eTextCostValue.Length; i++)
				{
					if(eTextCostValue[i] != null)
					{
						eTextCostValue[i].text = string.Empty;
					}
				}
			}
			if (eTextCostOr != null)
			{
				eTextCostOr.text = string.Empty;
			}
		}

		/// <summary>
		/// 演出イン.
		/// </summary>
		public void EffectIn()
		{
			// eEffectAnimator is used without a null check.
			eEffectAnimator.SetTrigger("IN");
		}

		/// <summary>
		/// 演出アウト.
		/// </summary>
		public void EffectOut()
		{
			eEffectAnimator.SetTrigger("OUT");
		}

		//----------------------------------------------------------------
		// IPointerDownHandler, IPointerUpHandler, IPointerClickHandler

		public void OnPointerClick(PointerEventData event_data)
		{
			// Same forwarding as ClickScoutButton, run by the event system on a click.
			if(m_onClick != null) m_onClick(m_content);
		}

		/// <summary>
		/// PointerDown、Upのイベント登録
		/// </summary>
		public void SetEvent(System.Action on_pointer_down, System.Action on_pointer_up)
		{
			m_onPointerDown = on_pointer_down;
			m_onPointerUp = on_pointer_up;
		}

		public void OnPointerDown(PointerEventData event_data)
		{
			if(eThemeImage != null)
			{
				// The theme image keeps the pressed tint until OnPointerUp sets it to white.
				eThemeImage.color = e_PressedColor;
			}
			if(m_onPointerDown != null) m_onPointerDown();
		}

		public void OnPointerUp(PointerEventData event_data)
		{
			if(eThemeImage != null)
			{
				eThemeImage.color = Color.white;
			}
			if(m_onPointerUp != null) m_onPointerUp();
		}

		/// <summary>
		/// Empty override, so the base class's LateUpdate body does not run for this button.
		/// </summary>
		protected override void LateUpdate()
		{
		}

	}
}
