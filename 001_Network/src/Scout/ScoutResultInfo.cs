/*
 * Fills a gacha panel with a notice about what the next pull costs and how many pulls the player
 * can still make, along with the item icon and an optional ticket-use toggle. Enabling the
 * component or calling Refresh runs generate. generate clears old contents and looks up the
 * schedule and step for the user gacha at eScoutScene.mGachaId. It then either shows a retry
 * notice or hands off to dispCostText. dispCostText picks its message by trying useTicket and
 * useCurrency in an order set by the saved ticket preference, and those use the count helpers
 * below. ClickUseTicket saves the toggle's new state and, once the player confirms a dialog,
 * redraws the cost text.
 */
namespace Scout
{
	public class ScoutResultInfo : ScoutBase
	{
		// ガチャシーンのパーツ結果
		public ScoutScene eScoutScene;
		// アイコン
		public UnityEngine.UI.RawImage eIconImage;
		/// <summary>
		/// Shows the retry notice, or the cost notice when the ticket toggle does not apply;
		/// dispCostText hides it while eNoticeTextTicket carries the message.
		/// </summary>
		public UnityEngine.UI.Text eNoticeText;

		// チケット使用選択
		public UnityEngine.UI.Toggle eToggleTicket;
		public UnityEngine.UI.Text eCostTextTicket;
		/// <summary>
		/// Carries the cost notice instead of eNoticeText when the schedule has a ticket item and a
		/// non-ticket cost type, so the text sits beside the toggle.
		/// </summary>
		public UnityEngine.UI.Text eNoticeTextTicket;

		/// <summary>
		/// True only while generate copies the saved preference into eToggleTicket.isOn;
		/// ClickUseTicket does nothing while it is set, so that copy is not treated as a player
		/// choice and saved again.
		/// </summary>
		private bool m_isInitialize;

		private void OnEnable()
		{
			generate();
		}

		// 消去
		public override void SetActive(bool active)
		{
			base.SetActive(active);

			// Only deactivation clears here; contents are rebuilt by generate on enable or
			// Refresh.
			if (!active)
			{
				// 入っているものを消去
				clear();
			}
		}

		public void ClickUseTicket()
		{
			if (!m_isInitialize)
			{
				// Because && binds tighter than ||, the choice is reverted when the scene is in
				// neither DETAIL nor RESULT state, or when its internal state is not MAIN; the
				// toggle is reset to the saved value and nothing is saved.
				if (eScoutScene.GetNowState() != ScoutScene.State.DETAIL && eScoutScene.GetNowState() != ScoutScene.State.RESULT || eScoutScene.GetInternalState() != ScoutScene.InternalState.MAIN)
				{
					eToggleTicket.isOn = SaveDataManager.Data.m_ScoutUseTicket;
				}
				else
				{
					// Saving first lets dispCostText in the dialog callback, which reads
					// m_ScoutUseTicket, see the new preference.
					SaveDataManager.Data.m_ScoutUseTicket = eToggleTicket.isOn;
					SaveDataManager.Save();

					Sound.PlayDecideSE();

					//トグルが内部設定値と変わったら通知を出す。
					DialogManager.mInstance.CallAppliDialogBase(
						eToggleTicket.isOn ? TextDataManager.Change("MSG_GACHA_COST_PRIORITY_03") : TextDataManager.Change("MSG_GACHA_COST_PRIORITY_02"),
						 BaseDialog.ButtonType.Ok, delegate
					{
						// Runs when the dialog is confirmed and repeats generate's null and bounds
						// checks before indexing mUserGachas with mGachaId; the retry-notice check
						// in generate is not repeated here.
						Messanger _Messanger = eScoutScene.GetMessanger();
						if (_Messanger != null && _Messanger.mUserGachas != null && _Messanger.mUserGachas.Count > eScoutScene.mGachaId && _Messanger.mUserGachas[eScoutScene.mGachaId] != null)
						{
							GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(_Messanger.mUserGachas[eScoutScene.mGachaId].gacha_schedule_id);
							GachaStepsData step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(_Messanger.mUserGachas[eScoutScene.mGachaId].gacha_schedule_id, _Messanger.mUserGachas[eScoutScene.mGachaId].step);

							dispCostText(ref schedule, ref step, eScoutScene.m_IsSelectGachaDayFree);

							schedule = null;
							step = null;
						}
						_Messanger = null;
					}, true, null, false, UnityEngine.TextAnchor.UpperCenter);
				}
			}
		}

		// 更新
		public void Refresh()
		{
			generate();
		}

		// 作成
		private void generate()
		{
			// Clearing first means each early return below leaves an empty panel instead of stale
			// text.
			clear();

			// ガチャシーンがなければ終了
			if (eScoutScene == null)
			{
				return;
			}

			Messanger _Messanger = eScoutScene.GetMessanger();
			// メッセンジャーがあって結果があったら作成
			if (_Messanger != null && _Messanger.mUserGachas != null && _Messanger.mUserGachas.Count > eScoutScene.mGachaId && _Messanger.mUserGachas[eScoutScene.mGachaId] != null)
			{
				// mGachaId indexes mUserGachas, which the guard above protects with Count >
				// mGachaId; the schedule is looked up by that entry's gacha_schedule_id, and the
				// step by that id plus the entry's step.
				GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(_Messanger.mUserGachas[eScoutScene.mGachaId].gacha_schedule_id);
				GachaStepsData step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(_Messanger.mUserGachas[eScoutScene.mGachaId].gacha_schedule_id, _Messanger.mUserGachas[eScoutScene.mGachaId].step);
				if (schedule != null && step != null)
				{
					// With a transaction key present and either a retry status or mRetryNum below
					// retry_num, the panel shows the remaining retries and no cost. Example:
					// retry_num 3 and mRetryNum 1 display 2.
					if (_Messanger.mTransactionKey != null && (_Messanger.mRetryGachaStatus != null || _Messanger.mRetryNum < schedule.retry_num))
					{
						eNoticeText.gameObject.SetActive(true);
						eNoticeText.text = A.CommonUtil.Format(TextDataManager.Change("MSG_GACHARESULT_D_CHECK28"), (schedule.retry_num - _Messanger.mRetryNum));
						if (eIconImage != null)
						{
							eIconImage.gameObject.SetActive(false);
						}
					}
					else
					{
						if (eIconImage != null)
						{
							eIconImage.gameObject.SetActive(true);
						}

						// Same condition dispCostText uses to route its message to
						// eNoticeTextTicket, so toggle and ticket notice appear together.
						if (schedule.ticket_item_category != 0 && schedule.cost_type != ScoutScene.CostTypeTicket)
						{
							// チケット使用選択
							if (eToggleTicket != null)
							{
								m_isInitialize = true;
								eToggleTicket.isOn = SaveDataManager.Data.m_ScoutUseTicket;
								eToggleTicket.gameObject.SetActive(true);
								m_isInitialize = false;
							}
							if (eCostTextTicket != null)
							{
								eCostTextTicket.text = TextDataManager.Change("MSG_GACHA_COST_PRIORITY_01");
							}
						}
						else
						{
							if (eToggleTicket != null)
							{
								eToggleTicket.gameObject.SetActive(false);
							}
						}

						//ガチャの消費通貨テキスト表示
						dispCostText(ref schedule, ref step, eScoutScene.m_IsSelectGachaDayFree);
					}
				}
				schedule = null;
				step = null;
			}
			_Messanger = null;
		}

		//ガチャチケット枚数取得
		// schedule : ガチャスケジュール
		// step : ガチャステップ
		private int getTicketCount(ref GachaSchedulesData schedule, ref GachaStepsData step) 
		{
			// Whole pulls covered by the total ticket stock, by integer division: 25 tickets at
			// ticket_value 10 give 2. No ticket item, or a ticket_value of 0, gives 0 rather than
			// dividing.
			int ret = 0;
			if (schedule != null && step != null && schedule.ticket_item_category != 0)
			{
				if (step.ticket_value != 0)
				{
					ret += eScoutScene.GetTicketNum(schedule.ticket_item_category) / step.ticket_value;
				}
			}
			return ret;
		}

		//ガチャ所持チケット枚数取得
		// schedule : ガチャスケジュール
		// step : ガチャステップ
		private int getMyTicketCount(ref GachaSchedulesData schedule, ref GachaStepsData step)
		{
			int ret = 0;
			if (schedule != null && step != null && schedule.ticket_item_category != 0)
			{
				if (step.ticket_value != 0)
				{
					// Counts whole pulls from GetMyTicketNum, then adds one when a remainder is
					// left and the rest of the total stock exceeds it. Example: total 25, own 13,
					// ticket_value 10 gives 1, remainder 3, rest 12 > 3, so 2.
					int myTicketNum = eScoutScene.GetMyTicketNum(schedule.ticket_item_category);
					ret += myTicketNum / step.ticket_value;
					int surplus = myTicketNum % step.ticket_value;//余り
					int chargeTicketNum = eScoutScene.GetTicketNum(schedule.ticket_item_category) - myTicketNum;//無償の数
					//余りかつ無償の数が余りより大きい場合+1
					if (surplus > 0 && chargeTicketNum > surplus)
					{
						ret++;
					}
				}
			}
			return ret;
		}

		//ガチャ通貨回数取得
		// schedule : ガチャスケジュール
		// step : ガチャステップ
		// is_day_free : 毎日一回無料かどうか
		private int getPointCount(ref GachaSchedulesData schedule, ref GachaStepsData step, bool is_day_free)
		{
			int ret = 0;
			if (schedule != null && step != null)
			{
				UserData _UserData = GameStateManager.mUserData.mValue;
				if (_UserData != null)
				{
					// Game points and money are divided by cost_value, money summing free_money
					// and toll_money; medals add the raw medal count without division. Example:
					// 350 game points at cost_value 100 give 3.
					if (schedule.cost_type == ScoutScene.CostTypeGamePoint)
					{
						if (step.cost_value != 0)
						{
							ret += _UserData.game_point / step.cost_value;
						}
					}
					else if (schedule.cost_type == ScoutScene.CostTypeMoney)
					{
						if (step.cost_value != 0)
						{
							ret += (_UserData.free_money + _UserData.toll_money) / step.cost_value;
						}
					}
					else if (schedule.cost_type == ScoutScene.CostTypeMedal)
					{
						ret += _UserData.medal;
					}

					// Adds one for the daily free pull whatever the cost type, so the example
					// above becomes 4.
					if (is_day_free)
					{
						ret += 1;//1日1回無料のため+1
					}
				}
				_UserData = null;
			}
			return ret;
		}

		//消費通貨テキスト
		// schedule : ガチャスケジュール
		// step : ガチャステップ
		// is_day_free : 毎日一回無料かどうか
		private void dispCostText(ref GachaSchedulesData schedule, ref GachaStepsData step, bool is_day_free)
		{
			if (schedule != null && step != null)
			{
				string notice_text = null;//メッセージ

				//1日1回無料で無料の場合
				if (is_day_free)
				{
					// On a free day the icon follows the cost type, falling back to the ticket
					// item for any other type, and the fixed free-pull message goes to eNoticeText
					// with the toggle and ticket notice hidden, regardless of the saved
					// preference.
					ItemData itemData = null;
					if (schedule.cost_type == ScoutScene.CostTypeGamePoint)
					{
						itemData = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryGamePoint);
					}
					else if (schedule.cost_type == ScoutScene.CostTypeMoney)
					{
						itemData = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryTollMoney);
					}
					else if (schedule.cost_type == ScoutScene.CostTypeMedal)
					{
						itemData = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryMedal);
					}
					else
					{
						itemData = ScoutScene.GetCostItemData(schedule.ticket_item_category);
					}

					//ガチャで使うアイテムのアイコン
					if (itemData != null && eIconImage != null)
					{
						eIconImage.texture = itemData.LoadIcon();
					}
					itemData = null;

					//メッセージ取得
					notice_text = TextDataManager.Change("MSG_GACHARESULT_T_CHECK28");

					//チケット使用トグルを消す
					if (eToggleTicket != null)
					{
						eToggleTicket.gameObject.SetActive(false);
					}
					if (eNoticeTextTicket != null)
					{
						eNoticeTextTicket.gameObject.SetActive(false);
					}

					//残り回数表示
					if (eNoticeText != null)
					{
						eNoticeText.text = notice_text;
						eNoticeText.gameObject.SetActive(true);
					}
				}
				//それ以外の場合
				else
				{
					//チケット使用設定の場合はチケットを優先して表示
					if (SaveDataManager.Data.m_ScoutUseTicket == true)
					{
						// Tries from strictest to loosest: preferred resource with a cost check,
						// the other with a cost check, then each again without the check, so an
						// affordable resource beats an unaffordable preferred one. The first
						// non-null text wins, and the call that returns it also set the icon.
						notice_text = useTicket(ref schedule, ref step);
						if (notice_text == null)
						{
							notice_text = useCurrency(ref schedule, ref step, is_day_free, true);
						}
						if (notice_text == null)
						{
							notice_text = useTicket(ref schedule, ref step, false);
						}
						if (notice_text == null)
						{
							notice_text = useCurrency(ref schedule, ref step, is_day_free, false);
						}
					}
					//通貨使用設定の場合は通貨を優先して表示
					else
					{
						// Same ladder, starting from currency.
						notice_text = useCurrency(ref schedule, ref step, is_day_free, true);
						if (notice_text == null)
						{
							notice_text = useTicket(ref schedule, ref step);
						}
						if (notice_text == null)
						{
							notice_text = useCurrency(ref schedule, ref step, is_day_free, false);
						}
						if (notice_text == null)
						{
							notice_text = useTicket(ref schedule, ref step, false);
						}
					}

					// The chosen text goes beside the toggle when the toggle applies, otherwise
					// into eNoticeText; it may still be null if every attempt returned null.
					if (schedule.ticket_item_category != 0 && schedule.cost_type != ScoutScene.CostTypeTicket)
					{
						// チケット使用選択
						if (eToggleTicket != null)
						{
							eToggleTicket.gameObject.SetActive(true);
						}
						if (eNoticeTextTicket != null)
						{
							//残り回数表示
							eNoticeTextTicket.text = notice_text;
							eNoticeTextTicket.gameObject.SetActive(true);
						}
						if (eNoticeText != null)
						{
							eNoticeText.gameObject.SetActive(false);
						}
					}
					else
					{
						//チケット使用選択
						if (eToggleTicket != null)
						{
							eToggleTicket.gameObject.SetActive(false);
						}
						if (eNoticeTextTicket != null)
						{
							eNoticeTextTicket.gameObject.SetActive(false);
						}

						//残り回数表示
						if (eNoticeText != null)
						{
							eNoticeText.text = notice_text;
							eNoticeText.gameObject.SetActive(true);
						}
					}
				}
			}
		}
		//チケット使用時の表示テキストを返す
		private string useTicket(ref GachaSchedulesData schedule, ref GachaStepsData step, bool is_cost_check = true)
		{
			string notice_text = null;
			if (schedule != null && step != null)
			{
				int ticketCount = getTicketCount(ref schedule, ref step);
				int myTicketCount = getMyTicketCount(ref schedule, ref step);
				//チケットが設定されている場合
				if (schedule.ticket_item_category != 0)
				{
					//費用が満たない場合はスキップ
					if (is_cost_check == false || (ticketCount > 0 || myTicketCount > 0 ||
						(schedule.cost_type != ScoutScene.CostTypeGamePoint && schedule.cost_type != ScoutScene.CostTypeMoney && schedule.cost_type != ScoutScene.CostTypeMedal)))
					{
						//ガチャのチケットアイテムの情報を取得
						ItemData itemData = ScoutScene.GetCostItemData(schedule.ticket_item_category);
						// Missing item data returns null and leaves the icon unchanged.
						if (itemData != null)
						{
							// Category 200 uses a message that also shows myTicketCount; other
							// ticket items show their name and the total-based count.
							if (schedule.ticket_item_category == 200)
							{
								notice_text = A.CommonUtil.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK26"), step.ticket_value.ToString(), ticketCount.ToString(), myTicketCount.ToString());
							}
							else
							{
								notice_text = A.CommonUtil.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK27"), itemData.name, step.ticket_value.ToString(), ticketCount.ToString());
							}

							//ガチャで使うアイテムのアイコン
							if (eIconImage != null)
							{
								eIconImage.texture = itemData.LoadIcon();
							}
						}
						itemData = null;
					}
				}
			}
			return notice_text;
		}

		//通貨使用時の表示テキストを返す
		// schedule : ガチャスケジュール
		// step : ガチャステップ
		// is_day_free : 今日の無料回数が引けるかどうか
		// is_cost_check : 費用が満たない場合に除外するかどうか
		private string useCurrency(ref GachaSchedulesData schedule, ref GachaStepsData step, bool is_day_free, bool is_cost_check)
		{
			string notice_text = null;//戻り値
			Messanger _Messanger = eScoutScene.GetMessanger();
			if (schedule != null && step != null)
			{
				//通貨情報取得
				int costNum = eScoutScene.GetCostNum(schedule.cost_type);
				//アイテム情報取得
				ItemData itemData = null;
				if (schedule.cost_type == ScoutScene.CostTypeGamePoint)
				{
					itemData = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryGamePoint);
					if (itemData != null)
					{
						//費用が満たない場合はスキップ
						if (is_cost_check == false || costNum >= step.cost_value)
						{
							//引ける回数を取得
							int result = getPointCount(ref schedule, ref step, is_day_free);

							//cost_value=0の時は最大回数
							if (step.cost_value == 0)
							{
								// A step costing 0 shows BADGE_MAX_NUMBER, since getPointCount
								// skips division when cost_value is 0.
								result = eScoutScene.BADGE_MAX_NUMBER;
							}

							//ガチャスケジュールの制限回数が0でなく、ガチャスケジュールの制限回数よりガチャが可能な場合
							if (schedule.limit_number != 0 && schedule.limit_number <= result)
							{
								//ユーザーガチャチェック
								//現在のガチャスケジュールから選択しているガチャスケジュールを取得し、そのガチャスケジュールの制限回数が
								//ガチャを何回引いていてあと何回引けるかを取得して引けるガチャ回数を確定させる
								foreach (UserGacha userGacha in _Messanger.mUserGachas)
								{
									if (userGacha.gacha_schedule_id == schedule.id)
									{
										// When the schedule has a pull limit no higher than the
										// affordable count, the limit minus this schedule's
										// play_total replaces it, and the last matching entry
										// wins. Example: limit 10, affordable 12, play_total 7
										// gives 3; play_total 12 gives -2, clamped to 0. With no
										// match the affordable count stays.
										result = schedule.limit_number - userGacha.play_total;
									}
								}
								if (result < 0)
								{
									result = 0;
								}
							}
							notice_text = A.CommonUtil.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK24"), step.cost_value.ToString(), result.ToString());
						}
					}
				}
				else if (schedule.cost_type == ScoutScene.CostTypeMoney)
				{
					itemData = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryTollMoney);
					if (itemData != null)
					{
						//費用が満たない場合はスキップ
						if (is_cost_check == false || costNum >= step.cost_value)
						{
							//引ける回数を取得
							int result = getPointCount(ref schedule, ref step, is_day_free);

							//cost_value=0の時は最大回数
							if (step.cost_value == 0)
							{
								result = eScoutScene.BADGE_MAX_NUMBER;
							}

							//ガチャスケジュールの制限回数が0でなく、ガチャスケジュールの制限回数よりガチャが可能な場合
							if (schedule.limit_number != 0 && schedule.limit_number <= result)
							{
								//ユーザーガチャチェック
								//現在のガチャスケジュールから選択しているガチャスケジュールを取得し、そのガチャスケジュールの制限回数が
								//ガチャを何回引いていてあと何回引けるかを取得して引けるガチャ回数を確定させる
								foreach (UserGacha userGacha in _Messanger.mUserGachas)
								{
									if (userGacha.gacha_schedule_id == schedule.id)
									{
										result = schedule.limit_number - userGacha.play_total;
									}
								}
								if (result < 0)
								{
									result = 0;
								}
							}
							notice_text = A.CommonUtil.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK25"), step.cost_value.ToString(), result.ToString());
						}
					}
				}
				else if (schedule.cost_type == ScoutScene.CostTypeMedal)
				{
					itemData = ScoutScene.GetCostItemData(ScoutScene.ItemCategoryMedal);
					if (itemData != null)
					{
						//費用が満たない場合はスキップ
						if (is_cost_check == false || costNum >= step.cost_value)
						{
							//引ける回数を取得
							int result = getPointCount(ref schedule, ref step, is_day_free);

							//cost_value=0の時は最大回数
							if (step.cost_value == 0)
							{
								result = eScoutScene.BADGE_MAX_NUMBER;
							}

							//ガチャスケジュールの制限回数が0でなく、ガチャスケジュールの制限回数よりガチャが可能な場合
							if (schedule.limit_number != 0 && schedule.limit_number <= result)
							{
								//ユーザーガチャチェック
								//現在のガチャスケジュールから選択しているガチャスケジュールを取得し、そのガチャスケジュールの制限回数が
								//ガチャを何回引いていてあと何回引けるかを取得して引けるガチャ回数を確定させる
								foreach (UserGacha userGacha in _Messanger.mUserGachas)
								{
									if (userGacha.gacha_schedule_id == schedule.id)
									{
										result = schedule.limit_number - userGacha.play_total;
									}
								}
								if (result < 0)
								{
									result = 0;
								}
							}
							// Medals show the cost item's name from GetCostName, using the message
							// key useTicket uses for non-200 tickets.
							notice_text = A.CommonUtil.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK27"), ScoutScene.GetCostName(ref itemData), step.cost_value.ToString(), result.ToString());
						}
					}
				}

				//通貨のアイコン
				if (itemData != null)
				{
					//費用が満たない場合はスキップ
					if (is_cost_check == false || costNum >= step.cost_value)
					{
						//ガチャで使うアイテムのアイコン
						if (eIconImage != null)
						{
							// The icon is set under the same conditions that produced the text; a
							// ticket cost type matches no branch, so text stays null and the icon
							// is untouched.
							eIconImage.texture = itemData.LoadIcon();
						}
					}
				}
				itemData = null;
			}
			return notice_text;
		}

		// 入っているものを消去
		private void clear()
		{
			// Only contents are reset; visibility of the toggle, texts and icon is left to
			// generate and dispCostText, and the toggle state is not touched.
			if (eIconImage != null)
			{
				eIconImage.texture = null;
			}
			if (eNoticeText != null)
			{
				eNoticeText.text = string.Empty;
			}

			if (eCostTextTicket != null)
			{
				eCostTextTicket.text = string.Empty;
			}
			if (eNoticeTextTicket != null)
			{
				eNoticeTextTicket.text = string.Empty;
			}
		}
	}
}
