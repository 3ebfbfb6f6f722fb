/*
 * Runs the per-user screen of the union cup. On entry, init fills the rank, score, match-count,
 * remaining-time, pennant and next-award panels from the messenger's cached cup result and from
 * master data. After that, Update runs a two-level state machine each frame. Click handlers and
 * dialog callbacks request a mode by writing m_next_state, and Update switches to it only after
 * the running mode's phase reaches TERM, so each mode's INIT branch runs once per entry. Update
 * does nothing while a fade runs or the messenger reports IsConnect, so a mode that sends a
 * request in INIT reaches its MAIN status check only once that request has ended.
 */
using UnityEngine;
using UnityEngine.UI;


namespace UnionCup
{
    public class UnionCupUserMenu : SceneBaseInMenuCommon
	{
		/// <summary>
		/// Item id passed to ItemManager.ItemShop when the player agrees to buy the rematch item in
		/// openItemShopDialog.
		/// </summary>
		private static readonly int UNION_WHISTLE_ID = 33;

		private static string REMATCH_WHISTLE;

		/// <summary>
		/// Inspector-assigned UI references. init checks only eRemainingTime and e_HelpButton for
		/// null; init and localize dereference the others directly.
		/// </summary>
		public UnityEngine.UI.Text	eTitleText;
		public UnityEngine.UI.Text eSituationText;
		public UnityEngine.UI.Button e_HelpButton;
		public UnityEngine.UI.Text	eScorePanelTitleText;
		public UnityEngine.UI.Text	eBestScoreTitleText;
		public UnityEngine.UI.Text	eRankScoreText;
		public UnityEngine.UI.RawImage	eRankScoreTexture;
		public UnityEngine.UI.Text	eBestScoreText;
		public UnityEngine.UI.Text	eTodayBestScoreText;
		public UnityEngine.UI.Text	eBestScoreNotExistText;
		public UnityEngine.UI.Text	eCurrentScoreTitleText;
		public UnityEngine.UI.Text	eCurrentScoreText;
		public UnityEngine.UI.Text eMatchCountTitleText;
		public UnityEngine.UI.Text eMatchCountText;
		public UnityEngine.UI.Text	eAwardPanelTitleText;
		public UnityEngine.UI.Text	eTotalScoreTitleText;
		public UnityEngine.UI.Text eTotalScoreText;
		public UnityEngine.UI.Text	eTotalScoreNotExistText;
		public UnityEngine.UI.Text	eNextAwardTitleText;
		public UnityEngine.UI.Text 	eNextAwardText;
		public UnityEngine.UI.Text	eAwardDetailTitleText;
		public UnityEngine.UI.Text	eAwardDetailText;
		public UnityEngine.UI.Text	eAwardNotExistText;
		public UnityEngine.UI.Text  ePennantTitleText;
		public UnityEngine.UI.Text  ePennantText;
		public UnityEngine.UI.Image	eTimePanelImage;
		public UnityEngine.UI.Text  eTimePanelText;

		public GameObject			eAwardDetailBaseObj;
		public GameObject			eNextAwardBaseObj;
		public UnityEngine.UI.Text  eBtnAwardText;
		public UnityEngine.UI.Text  eBtnLobbyText;
		public UnityEngine.UI.Text  eBtnGetReadyText;
		public UnityEngine.UI.Text  eBtnFormationText;
		public UnityEngine.UI.Text  eBtnDispatchText;
		public UnityEngine.UI.Button eBtnReset;
		public UnityEngine.UI.Image  eBtnResetDisable;
		public UnityEngine.UI.Text  eBtnResetText;

		/// <summary>
		/// Phase inside a STATE. INIT runs once on entry and then moves itself to MAIN. MAIN
		/// repeats each frame. Update sets TERM for the frame in which a pending switch is carried
		/// out.
		/// </summary>
		private enum INTERNAL_STATE
		{
			INIT,
			MAIN,
			TERM,
			NUM,
		}

		/// <summary>
		/// Screen-level modes that Update dispatches to the proc_ methods; IDLE is the only mode in
		/// which most click handlers react.
		/// </summary>
		private enum STATE
		{
			IDLE,
			HELPER,
			DISPATCHER,
			RESET,
			RESET_SUCCESS,
			RESET_FAILURE,
			MATCHING,
			NUM,
		}

		/// <summary>
		/// m_now_state is the running mode and m_next_state the requested one; they differ only
		/// between a request and the switch made at the end of Update.
		/// </summary>
		STATE						m_now_state;
		STATE						m_next_state;
		private INTERNAL_STATE      m_internal_state;

		/// <summary>
		/// Written by the static CallBackDialogCommon and reset to -1 in the INIT phase of the
		/// result modes; being static, it is shared by every instance of this class.
		/// </summary>
		private static int m_dialog_result;

		public RemainingTime eRemainingTime;
		public AwardIcon eAwardIcon;
		public UnityEngine.UI.Button eNextGameButton;
		public LockImage eResetLockImage;
		public LockImage eNextGameLockImage;
		/// <summary>
		/// Rematch item stack looked up in CallbackMessageItemStack; proc_reset_success later reads
		/// its item_id and cnt to build the result message.
		/// </summary>
		private ItemStack m_useWhistle;
		/// <summary>
		/// Replaced in init by the GUILD_CUP_DAY_MAX_GAME constant; ClickReset and ClickNextGame
		/// compare the day's match count against it.
		/// </summary>
		private int m_matchCountMax = 10;

		/// <summary>
		/// Registers this object with SceneChanger under UNION_CUP_USER_MENU and starts it inactive
		/// until the scene is entered.
		/// </summary>
		private void Awake()
		{
			SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.UNION_CUP_USER_MENU, this);
			ActivateScene(false);
		}

		private void Update()
		{
			// While fading or connecting, no mode advances, so the phase and the pending state
			// stay frozen until both report false.
			if( Fader.Instance.IsFade() ||
				UnionCupDataManager.GetInstance().mMessanger.IsConnect() )
			{
				return;
			}
			
			// Only a MAIN phase is turned into TERM. For example, ClickHelper in IDLE/MAIN sets
			// HELPER, this line sets TERM, proc_idle's TERM does nothing, and the block below
			// switches to HELPER/INIT. A request made while the phase is still INIT waits until
			// that mode has moved to MAIN.
			if( m_now_state != m_next_state &&
				m_internal_state == INTERNAL_STATE.MAIN )
			{
				m_internal_state = INTERNAL_STATE.TERM;
			}

			switch( m_now_state )
			{
			case STATE.IDLE:			proc_idle();			break;
			case STATE.HELPER:			proc_helper();			break;
			case STATE.DISPATCHER:		proc_dispatcher();		break;
			case STATE.RESET:			proc_reset();			break;
			case STATE.RESET_SUCCESS:	proc_reset_success();	break;
			case STATE.RESET_FAILURE:	proc_reset_failure();	break;
			case STATE.MATCHING:		proc_get_matching();	break;
			}

			if( m_now_state != m_next_state &&
				m_internal_state == INTERNAL_STATE.TERM )
			{
				m_now_state = m_next_state;
				m_internal_state = INTERNAL_STATE.INIT;
				// The help button is clickable only while the screen is IDLE, so it cannot open
				// over a running helper, reset or matching flow.
				if(m_now_state == STATE.IDLE)
				{
					this.e_HelpButton.enabled = true;
				}
				else
				{
					this.e_HelpButton.enabled = false;
				}
			}
		}

		/// <summary>
		/// Builds the whole screen from cached data and then hands control to Update in IDLE/INIT.
		/// Values default to zero or "no data" texts when the user's cup result is null.
		/// </summary>
		protected override void init()
		{
			base.init();

			// Resetting both states on every entry makes sure a re-entered screen, for example
			// after the reset success dialog reloads it, starts idle.
			m_now_state		= STATE.IDLE;
			m_next_state	= STATE.IDLE;
			m_internal_state= INTERNAL_STATE.INIT;

			localize();

			// データの取得
			int schedule_id = UnionCupDataManager.GetInstance().mMessanger.mCurrentGuildCupScheduleId??0;
			UnionCupDataManager.GetInstance().mMessanger.GetGuildCupDay(schedule_id);
			GuildCupSchedulesData scheduleData = GuildCupSchedulesDataManager.Get(schedule_id);
			UserData userData = GameStateManager.mUserData.mValue;
			// Read before the result block because the no-result branch below formats the match
			// count with m_matchCountMax.
			m_matchCountMax = GameConstantDataManager.Get("GUILD_CUP_DAY_MAX_GAME").intValue;

			UserGuildCupResult guildCupData = UnionCupDataManager.GetInstance().mMessanger.mCurrentUserGuildCupResult;

			// ユーザーの順位(最大スコアタグ)
			eTitleText.text = TextFormatter.Format( TextDataManager.Change("MSG_GUILDCUP_T_CUPTITLE_2"));
			// When the cached result is null, this whole block is skipped and the rank text and
			// icon keep whatever active state they already had.
			if(guildCupData != null)
			{
				int guildRank = guildCupData.in_guild_ranking ?? 0;
				if (guildCupData.in_guild_ranking != null)
				{
					// A rank from 1 up to RANKING_ICON_BASE_BORDER shows only the icon. A larger
					// rank also shows the number with its ordinal ending from GetRankEndString.
					if(guildRank <= GameCommonManager.RANKING_ICON_BASE_BORDER)
					{
						this.eRankScoreText.gameObject.SetActive(false);
					}
					else
					{
						this.eRankScoreText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_GUILDRANK6"), guildRank.ToString() + GameCommonManager.GetRankEndString(guildRank));
						this.eRankScoreText.gameObject.SetActive(true);
					}
					this.eRankScoreTexture.gameObject.SetActive(true);
					GameCommonManager.SetRankingIconImage(eRankScoreTexture.gameObject, guildRank);
				}
				else
				{
					this.eRankScoreText.gameObject.SetActive(false);
					this.eRankScoreTexture.gameObject.SetActive(false);
				}
			}

			eNextGameLockImage.InitColor( Color.white );
			eResetLockImage.InitColor( Color.white );

			// Reads the same messenger field as guildCupData, so both blocks see the same object.
			UserGuildCupResult current_user_result = UnionCupDataManager.GetInstance().mMessanger.mCurrentUserGuildCupResult;
			if(current_user_result != null)
			{
				// 対戦相手(文言)
				eSituationText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE2"),
				                            scheduleData!=null?scheduleData.name:string.Empty,
				                            UnionCupDataManager.GetInstance().mMessanger.GetGuildCupDay(schedule_id));

				//データが存在する場合
				if(current_user_result.week_max_point != null)
				{
					// 最大得点(スコア)
					this.eBestScoreNotExistText.gameObject.SetActive(false);
					// week_max_point having a value is the signal that the player has played this
					// week; otherwise both score texts are hidden and the no-data text is shown.
					this.eBestScoreText.gameObject.SetActive(true);
					eBestScoreText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE"), current_user_result.week_max_point.ToString());
					// 本日の最大得点(スコア)
					this.eTodayBestScoreText.gameObject.SetActive(true);
					// The day's best comes from the messenger, not from current_user_result, and
					// is shown only alongside the weekly best.
					int today_best_score = UnionCupDataManager.GetInstance().mMessanger.GetGuildCupTodayMaxScore();
					eTodayBestScoreText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_TODAYSCORE"), today_best_score.ToString());
				}
				else
				{
					// 最大得点(スコア)
					this.eBestScoreNotExistText.gameObject.SetActive(true);
					this.eBestScoreText.gameObject.SetActive(false);
					this.eTodayBestScoreText.gameObject.SetActive(false);
					eBestScoreNotExistText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILD_T_NO_GAMEPLAY_DATA"));
				}

				// 現在の週間獲得点
				int currentGetPoint = UnionCupDataManager.GetInstance().mMessanger.GetCurrentGetPoint(GuildCupSchedulesData.DAY.NONE);
				eCurrentScoreText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), currentGetPoint.ToString());

				//本日の試合
				int matchCount = UnionCupDataManager.GetInstance().mMessanger.GetMatchCount();
				int matchCountMax = GameConstantDataManager.Get("GUILD_CUP_DAY_MAX_GAME").intValue;
				// The reset button unlocks only when the count equals the maximum exactly. With a
				// maximum of 10, a count of 10 locks "next game" and unlocks reset, and a count of
				// 9 does the opposite. This uses the constant directly rather than
				// m_matchCountMax, reading the same key.
				if (matchCount == matchCountMax )
				{
					eNextGameLockImage.mLocked = true;	//ロック
					eResetLockImage.mLocked = false;	//ロック解除
				}
				else
				{
					eNextGameLockImage.mLocked = false;	//ロック解除
					eResetLockImage.mLocked = true;		//ロック
				}

				// 本日の試合
				eMatchCountText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_TODAYGAMENUM"), matchCount.ToString(), matchCountMax.ToString());

				//累計情報
				if(current_user_result.week_total_point != null)
				{
					// 現在の獲得点
					this.eTotalScoreText.gameObject.SetActive(true);
					this.eTotalScoreNotExistText.gameObject.SetActive(false);
					eTotalScoreText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), current_user_result.week_total_point.ToString());
				}
				else
				{
					this.eTotalScoreText.gameObject.SetActive(false);
					this.eTotalScoreNotExistText.gameObject.SetActive(true);
					eTotalScoreNotExistText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILD_T_NO_GAMEPLAY_DATA"));
				}
			}
			else
			{
				//データが存在しない場合
				int BestScore = 0;
				// Placeholder zeros for a player without a result; the visibility of
				// eBestScoreText and eTotalScoreText is not changed in this branch.
				eBestScoreText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE"), BestScore.ToString());

				// 現在の週間獲得点
				int currentGetPoint = 0;
				eCurrentScoreText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), currentGetPoint.ToString());

				// 本日の試合
				int matchCount = 0;
				// Shows "0 of the daily maximum" using the value loaded into m_matchCountMax
				// above.
				eMatchCountText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_TODAYGAMENUM"), matchCount.ToString(), m_matchCountMax.ToString());

				// 現在の獲得点
				int TotalScore = 0;
				eTotalScoreText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT"), TotalScore.ToString());


				//本日の試合
				eNextGameLockImage.mLocked = false;	//ロック解除
				// Without a result, the next game stays open and reset stays locked, matching the
				// count-below-maximum case.
				eResetLockImage.mLocked = true;		//ロック
			}

			eNextAwardText.text = string.Empty;
			// 次の報酬条件(ペナント)
			eNextAwardText.text = string.Empty;
			// 次の報酬(アイコン、内容)
			if(scheduleData != null)
			{
				// The countdown needs both a schedule and an assigned eRemainingTime; without a
				// schedule, the time panel is hidden instead.
				if( this.eRemainingTime != null )
				{
					this.eRemainingTime.SetType( RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1 );
					this.eRemainingTime.SetTimer( UnionCupDataManager.GetInstance().mMessanger.GetLimitTime(schedule_id), true );
				}
			}
			else
			{
				this.eTimePanelImage.gameObject.SetActive(false);
			}

			//ユーザーペナント
			if(userData != null)
			{
				// Uses the same format key as the match count, filled with the user's guild_point
				// and the MAX_GUILD_POINT constant.
				ePennantText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_TODAYGAMENUM"), userData.guild_point.ToString(), GameConstantDataManager.Get("MAX_GUILD_POINT").intValue);
			}

			// 戻る際の挙動
			MenuCommon.Instance.SetOnButtonClickReturnCallback(onClickBackButton);
			// The back button is routed to onClickBackButton while this screen is shown; exit
			// restores MENU_TYPE.OTHER.
			MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER_NOFOOTER );

			// WebViewURL情報をDBから取得
			if(WebViewUrlDataManager.Count == 0)
			{
				// The URL table is loaded here only when empty and is reset in exit, so ClickAward
				// always reads a table loaded for this screen.
				WebViewUrlDataManager.Instance.Load();
			}

			//次の報酬の
			GuildCupSchedulesData schedule = scheduleData;
			int? point = current_user_result != null ? current_user_result.week_total_point : null;
			// A null result means no award is left above the player's total, or there is no
			// schedule, and the award panel switches to its "no item" text.
			GuildWeekTotalPointItemData nextDate = get_next_award(schedule, point);

			//AwardItem データ　なくならないよーに保持.
			//両者両方のパラメータを渡したいので、それぞれアイテムが必要になる。

			if(nextDate != null){
				// The icon gets the substituted id from GetSubsutituteID. The FOOTBALLER and ITEM
				// branches below also look up that substituted id, while STATUS_FOOTBALLER looks
				// up MaxFootballerData with the raw nextDate.target_value.
				AwardItem st1StageItem = new AwardItem( );
				st1StageItem.target_type = nextDate.target_type;
				st1StageItem.target_value = GameCommonManager.GetSubsutituteID(nextDate.target_type, nextDate.target_value);	//subsutituteItemId
				st1StageItem.cnt = nextDate.cnt;
				
				eAwardIcon.SetParam(st1StageItem);
				eAwardIcon.gameObject.SetActive(true);
				eNextAwardBaseObj.SetActive(true);
				eAwardDetailBaseObj.SetActive(true);
				eAwardNotExistText.gameObject.SetActive(false);

				//表示
				switch(((TARGET_TYPE)nextDate.target_type))
				{
				case TARGET_TYPE.FOOTBALLER:
					// A temporary footballer is built only to read its display name, playing year
					// and specialty; SetupMyTeam receives the award count.
					OwnedFootballerData data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, st1StageItem.target_value);
					data.SetupMyTeam(nextDate.cnt);
					if(data != null){
						PcFootballerSpecialtiesData spe = PcFootballerSpecialtiesDataManager.Get(data.commonData.other_pc_footballers_specialty_id);
						if(spe != null && spe.name != null){
							eAwardDetailText.text = TextFormatter.Format(TextDataManager.Change("MSG_ACHIEVEMENT_D_GETPLAYER"), spe.name, data.commonData.name, data.commonData.playing_year);
						}else{
							eAwardDetailText.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), data.commonData.name, data.commonData.playing_year);
						}
					}

					break;
				case TARGET_TYPE.ITEM:
					ItemData item = ItemDataManager.Get(st1StageItem.target_value);
					if(item != null){
						eAwardDetailText.text = TextFormatter.Format(TextDataManager.Change("MSG_ACHIEVEMENT_D_GETITEM"), item.name, nextDate.cnt.ToString());
					}
					break;
				case TARGET_TYPE.STATUS_FOOTBALLER:
					MaxFootballerData maxdata = MaxFootballerDataManager.Get(nextDate.target_value);
					if(maxdata != null){
						OwnedFootballerData ofdata = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, st1StageItem.target_value);
						ofdata.SetupMaxFootballer(maxdata);
						if(ofdata != null){
							PcFootballerSpecialtiesData spe = PcFootballerSpecialtiesDataManager.Get(ofdata.commonData.other_pc_footballers_specialty_id);
							if(spe != null){
								eAwardDetailText.text = TextFormatter.Format(TextDataManager.Change("MSG_ACHIEVEMENT_D_GETPLAYER"), spe.name, ofdata.commonData.name, ofdata.commonData.playing_year);
							}else{
								eAwardDetailText.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), ofdata.commonData.name, ofdata.commonData.playing_year);
							}
						}
					}
					break;
				}
				
				// 報酬までのあと○○ポイント取る
				int needPoint = nextDate.week_total_point - (current_user_result != null ? (current_user_result.week_total_point??0) : 0);
				eNextAwardText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_NEXTTOTALPOINT2"), needPoint.ToString());
			}else{
				eAwardIcon.gameObject.SetActive(false);
				eNextAwardBaseObj.SetActive(false);
				eAwardDetailBaseObj.SetActive(false);
				eAwardNotExistText.gameObject.SetActive(true);
				eAwardNotExistText.text = TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_T_GUILD_ACHIEVEMENTNOITEM"));
			}
			
			// Re-enables help after init, in line with the IDLE rule applied in Update.
			if(this.e_HelpButton != null)
			{
				this.e_HelpButton.enabled = true;
			}
		}

		/// <summary>
		/// Undoes what init set globally: the footer-less menu type and the loaded web-view URL
		/// table.
		/// </summary>
		protected override void exit()
		{
			base.exit();

			MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER );


			if(WebViewUrlDataManager.Count > 0)
			{
				WebViewUrlDataManager.Instance.Reset();
			}
		}
		
		/// <summary>
		/// Does not check for IDLE, unlike the other click handlers. A cup day of 0 shows an error
		/// and returns to the scene the cup was entered from. At the daily maximum, it fetches the
		/// rematch item stacks and continues in CallbackMessageItemStack. Below the maximum, it
		/// only explains how many matches must be played first.
		/// </summary>
		public void ClickReset()
		{
			// Cleared first so a stack from an earlier attempt is not reused if the fetch fails.
			m_useWhistle = null;
			Sound.PlayDecideSE();
			int dayNum = UnionCupDataManager.GetInstance().GetGuildCupDay();
			if(dayNum == 0)
			{
				DialogManager.mInstance.CallAppliDialogBase(
					TextDataManager.Change("MSG_ERROR_97"),
					BaseDialog.ButtonType.Ok,
					(Dialog dialog, int result) => {
						SceneChanger.Instance.SceneChange(UnionCupDataManager.mUnionCupTopMenuFromScene, true);
					});
				return;
			}
			
			// Reset is only offered once the day's matches are used up, the same equality test
			// that unlocks eResetLockImage in init.
			int matchCount = UnionCupDataManager.GetInstance().mMessanger.GetMatchCount();
			if(matchCount == m_matchCountMax)
			{
				int rematchWhistle = GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_UNION_REMATCH_WHISTLE").intValue;
				ItemManager.mInstance.GetItemStacks(
					(ItemCategoryId)rematchWhistle,
					CallbackMessageItemStack);
			}
			else
			{
				DialogManager.mInstance.CallAppliDialogBase(
					TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN4"), m_matchCountMax.ToString()),
					BaseDialog.ButtonType.Ok, null);
				return;
			}
		}
		
		/// <summary>
		/// アイテム情報取得コールバック.
		/// </summary>
		private void CallbackMessageItemStack(bool is_success)
		{
			// Runs when the item-stack request finishes. The mode returns to IDLE right away; the
			// confirmation dialog opened here later requests RESET on YES.
			if(is_success == true)
			{
				int rematchWhistle = GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_UNION_REMATCH_WHISTLE").intValue;
				m_useWhistle = ItemManager.GetInstance().GetUseItemCategory((ItemCategoryId)rematchWhistle);
				// A stack with a positive count leads to the use confirmation; a null or empty
				// stack leads to the shop offer instead.
				if(m_useWhistle != null && m_useWhistle.cnt > 0){
					openUseItemDialog();
				}else{
					openItemShopDialog();
				}
				m_next_state = STATE.IDLE;
			}
			else
			{
				//※取得失敗
				m_next_state = STATE.IDLE;
			}
		}
		
		/// <summary>
		/// Shows the item name (empty if master data lacks it), the daily maximum and the owned
		/// count. YES moves to RESET, which sends the rematch request.
		/// </summary>
		private void openUseItemDialog(){
			ItemData item = ItemDataManager.Get(m_useWhistle.item_id);
			string itemName = ((item!=null)?item.name:string.Empty);
			DialogManager.mInstance.CallAppliDialogBase(
			    TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN1"), itemName, m_matchCountMax, m_useWhistle.cnt),
				BaseDialog.ButtonType.YesNo,
				(Dialog dialog, int result) => {
				if(result == (int)BaseDialog.SELECT_BUTTON.YES)
				{
					m_next_state = STATE.RESET;
				}
				else
				{
					m_next_state = STATE.IDLE;
				}
			});
		}

		/*報酬一覧*/
		public void ClickAward()
		{
			// Only from IDLE. Builds the individual-award URL from the user's division, region
			// group and the configured URL type, with the schedule id appended by GetURL. The
			// decide sound plays even when no URL entry is found.
			if(m_now_state != STATE.IDLE)
			{
				return;
			}
			
			WebViewUrlData data = WebViewUrlDataManager.GetUrlFromUrlType(GameStateManager.mUserData.mValue.division_id, GameStateManager.mUserRegionGroup, GameConstantDataManager.Get("URL_WEBVIEW_TYPE_GUILD_CUP_INDIVIDUAL_AWARD").intValue, true);
			if(data != null)
			{
				int schedule_id = UnionCupDataManager.GetInstance().mMessanger.mCurrentGuildCupScheduleId??0;
				string url = data.GetURL(schedule_id);

				DialogManager.mInstance.CallWebViewDialog(WebViewDialog.ButtonType.Close, 
				                                          TextDataManager.Change("MSG_COMMON_B_REWARDLIST"), 
				                                          string.Empty,
				                                          url,
				                                          false,
				                                          (Dialog dialog, int result)=>{});
			}
			Sound.PlayDecideSE();
		}

		//　クラブハウスに戻る
		public void ClickLobby()
		{
			// Leaves for the union scene; only reacts while idle.
			if(m_now_state != STATE.IDLE)
			{
				return;
			}
			Sound.PlayDecideSE();
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.UNION, true);
		}
		
		//　助っ人一覧
		public void ClickHelper()
		{
			if(m_now_state != STATE.IDLE)
			{
				return;
			}

			// Starts loading the rental-player scene now; proc_helper's INIT waits on IsLoaded
			// before showing it.
			RentalPlayer.SceneLoad();
			m_next_state = STATE.HELPER;
			Sound.PlayDecideSE();
		}

		//　応援団
		public void ClickDispatcher()
		{
			if(m_now_state != STATE.IDLE)
			{
				return;
			}

			// Same flow as ClickHelper, but proc_dispatcher opens the GUILD window instead of
			// HELPER.
			RentalPlayer.SceneLoad();
			m_next_state = STATE.DISPATCHER;
			Sound.PlayDecideSE();
		}

		/*次の試合に挑む！*/
		public void ClickNextGame()
		{
			if(m_now_state != STATE.IDLE)
			{
				return;
			}
			
			int matchCount = UnionCupDataManager.GetInstance().mMessanger.GetMatchCount();
			// At the daily maximum, only a dialog is shown; otherwise MATCHING is requested, and
			// its INIT plays the decide sound and checks the cup day.
			if(matchCount == m_matchCountMax)
			{
				//1日の試合数終了しました。
				DialogManager.mInstance.CallAppliDialogBase(
					TextDataManager.Change("MSG_GUILDCUP_D_10GAMEFINISH"),
					BaseDialog.ButtonType.Ok, null
					);
			}
			else
			{
				m_next_state = STATE.MATCHING;
			}
		}

		/*次の試合用　スターティングメンバー*/
		public void ClickStartingMember()
		{
			// Opens the formation scene directly without going through a mode; only reacts while
			// idle.
			if(m_now_state != STATE.IDLE)
			{
				return;
			}

			Sound.PlayDecideSE();
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.FORMATION, true);
		}

		// 待機状態からの処理
		private void proc_idle()
		{
			// IDLE never requests another mode itself; switches come from click handlers and
			// callbacks.
			switch( m_internal_state )
			{
			case INTERNAL_STATE.INIT:
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:
				// The back button is handled only when no dialog is open, so it does not act under
				// a dialog.
				if( DialogManager.mInstance.IsExistDialogAll == false )
				{
					BackButtonManager.Instance.BackButtonProc(this.gameObject);
				}
				break;

			case INTERNAL_STATE.TERM:
				break;
			}
		}
		
		// 助っ人一覧からの処理
		private void proc_helper()
		{
			// INIT is repeated each frame until the rental-player scene has loaded, then activates
			// and initialises it with the HELPER window unless it is already active. MAIN returns
			// to IDLE once that scene has gone inactive.
			switch( m_internal_state )
			{
			case INTERNAL_STATE.INIT:
				if( RentalPlayer.IsLoaded()==false )
				{
					break;
				}
				
				if( RentalPlayer.IsActive()==false )
				{
					RentalPlayer.SceneSetActive( true );
					RentalPlayer.GetScene().Init( RentalPlayer.WINDOW.HELPER, true );
				}

				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:
				if( RentalPlayer.IsActive()==false )
				{
					m_next_state = STATE.IDLE;
				}
				break;

			case INTERNAL_STATE.TERM:
				break;
			}
		}

		// 応援団からの処理
		private void proc_dispatcher()
		{
			// Same as proc_helper except for the GUILD window.
			switch( m_internal_state )
			{
			case INTERNAL_STATE.INIT:
				if( RentalPlayer.IsLoaded()==false )
				{
					break;
				}

				if( RentalPlayer.IsActive()==false )
				{
					RentalPlayer.SceneSetActive( true );
					RentalPlayer.GetScene().Init( RentalPlayer.WINDOW.GUILD, true );
				}

				m_internal_state = INTERNAL_STATE.MAIN;
				break;
				
			case INTERNAL_STATE.MAIN:
				if( RentalPlayer.IsActive()==false )
				{
					m_next_state = STATE.IDLE;
				}
				break;
				
			case INTERNAL_STATE.TERM:
				break;
			}
		}
		
		/*大会リセット要求受付*/
		private void proc_reset()
		{
			// INIT sends the rematch request once. Because Update skips frames while the messenger
			// is connecting, MAIN reads mStatusCode only after the response has arrived.
			switch( m_internal_state )
			{
			case INTERNAL_STATE.INIT:
				
				UnionCupDataManager.GetInstance().mMessanger.UseRematchGuildCup();
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
				
			case INTERNAL_STATE.MAIN:
				// SUCCESS leads to the result dialog in proc_reset_success.
				if(UnionCupDataManager.GetInstance().mMessanger.mStatusCode == Network.StatusCode.SUCCESS)
				{
					m_next_state = STATE.RESET_SUCCESS;
				}
				else
				{
					// Any status code other than the two listed moves to RESET_FAILURE, which
					// shows the failure dialog.
					switch(UnionCupDataManager.GetInstance().mMessanger.mStatusCode)
					{
					case Network.StatusCode.GUILD_CUP_NOT_USE_REVENGE_TICKET:
						m_next_state = STATE.IDLE;
						break;

					case Network.StatusCode.NOT_ENOUGH_REVENGE_TICKET:
						// Lacking the rematch item offers the shop, and the mode returns to IDLE
						// whatever the player answers.
						openItemShopDialog();
						m_next_state = STATE.IDLE;
						break;

					default:
						m_next_state = STATE.RESET_FAILURE;
						break;
					}
				}
				break;


				
			case INTERNAL_STATE.TERM:
				break;
			}
		}
		
		
		/*成功時の処理*/
		private void proc_reset_success()
		{
			// Shows the owned count before and after use (cnt and cnt - 1), taken from the stack
			// fetched before the request. OK reloads this scene, so init runs again and the screen
			// shows the reset figures.
			switch( m_internal_state )
			{
			case INTERNAL_STATE.INIT:
				m_dialog_result = -1;
				
				//※大会リセットを行います。（これまでの試合結果はリセットされます）
				//使用権利はこのくらいよ、回数は残りこんだけよ
				ItemData itemdata = ItemDataManager.Get(m_useWhistle.item_id);
				// Without item master data, no dialog is shown and IDLE is requested.
				if(itemdata!=null)
				{
					DialogManager.mInstance.CallAppliDialogBase(
						TextFormatter.Format(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN2"), m_useWhistle.cnt.ToString(),(m_useWhistle.cnt-1).ToString(), itemdata.name),
						BaseDialog.ButtonType.Ok,
						(Dialog dialog, int result) => {
							SceneChanger.Instance.SceneChange(SceneChanger.SceneName.UNION_CUP_USER_MENU, true);
						});
					m_internal_state = INTERNAL_STATE.MAIN;
				}
				else
				{
					m_next_state = STATE.IDLE;
				}
				break;
				
			case INTERNAL_STATE.MAIN:
				if( m_dialog_result == (int)BaseDialog.SELECT_BUTTON.OK)
				{
					m_next_state = STATE.IDLE;
				}
				break;
				
			case INTERNAL_STATE.TERM:
				break;
			}
		}
		
		/// <summary>
		/// Shows the failure text and waits in MAIN until CallBackDialogCommon stores OK in
		/// m_dialog_result, then returns to IDLE.
		/// </summary>
		private void proc_reset_failure()
		{
			switch( m_internal_state )
			{
			case INTERNAL_STATE.INIT:
				// Set to -1 before the dialog opens so an OK left over from an earlier dialog does
				// not end MAIN at once.
				m_dialog_result = -1;

				// 失敗時の処理	※●●●が足りません
				DialogManager.mInstance.CallAppliDialogBase(
					TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN4"),
					BaseDialog.ButtonType.Ok,
					CallBackDialogCommon);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
				
			case INTERNAL_STATE.MAIN:
				if( m_dialog_result == (int)BaseDialog.SELECT_BUTTON.OK)
				{
					m_next_state = STATE.IDLE;
				}
					
				break;
				
			case INTERNAL_STATE.TERM:
				break;
			}
		}

		/// <summary>
		/// Returns the first non-null entry, in list order, whose threshold is strictly above the
		/// total. For thresholds 100, 300 and 600 with a total of 300, the result is 600. A null
		/// total returns the first non-null entry. A null schedule, an empty list or a total at or
		/// above every threshold returns null.
		/// </summary>
		private GuildWeekTotalPointItemData get_next_award(GuildCupSchedulesData schedule, int? week_total_point){
			//報酬一覧が存在する場合
			if(schedule != null && schedule.mWeekTotalPointAwardItems != null && schedule.mWeekTotalPointAwardItems.Count > 0)
			{
				for(int i = 0; i < schedule.mWeekTotalPointAwardItems.Count; i++)
				{
					if(schedule.mWeekTotalPointAwardItems[i] != null)
					{
						if(!week_total_point.HasValue || week_total_point.Value < schedule.mWeekTotalPointAwardItems[i].week_total_point){
							return schedule.mWeekTotalPointAwardItems[i];
						}
					}
				}
			}//報酬一覧が存在しない場合
			return null;
		}

		/// <summary>
		/// Localize this instance.
		/// </summary>
		private void localize()
		{
			// スコアTOP
			eTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_CUPTITLE_2");

			// スコア
			eScorePanelTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_PLAYERSCORE");

			// 最大得点
			eBestScoreTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_PLAYERRANKING");

			// 現在の獲得点
			eCurrentScoreTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_NOWSCORE");

			// 本日の試合
			eMatchCountTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_TODAYGAMENUM2");

			//報酬
			eAwardPanelTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_NEXTREASURE");
			
			//現在の新一スコア
			eTotalScoreTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALSCOREINGAME");

			//次の報酬まで
			eNextAwardTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_NEXTTOTALPOINTNEED");
			
			// 報酬中身	
			eAwardDetailTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_PRIZEITEM");
			
			// Static titles and button labels only; the value texts are filled in by init after
			// this call.
			ePennantTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_UNIONPENNANT");
			
			//報酬一覧
			eBtnAwardText.text = TextDataManager.Change("MSG_COMMON_B_REWARDLIST");
			//クラブハウスに戻る
			eBtnLobbyText.text = TextDataManager.Change("MSG_GUILDCUP_B_GUILDLOBBY01");
			//ｺﾝﾊﾟ(次の試合に挑む)
			eBtnGetReadyText.text = TextDataManager.Change("MSG_COMMON_B_NEXTGAME");
			//スタメン
			eBtnFormationText.text = TextDataManager.Change("MSG_CLUBHOUSE_B_FORMATION");
			//助っ人一覧
			eBtnDispatchText.text = TextDataManager.Change("MSG_COMMON_B_UNIONPLAYER");
			//リセット
			eBtnResetText.text = TextDataManager.Change("MSG_GUILDCUP_B_RESET");
		}

		/// <summary>
		/// Static so it can be passed as a dialog callback; it only records the pressed button for
		/// the MAIN phase to poll.
		/// </summary>
		public static void CallBackDialogCommon(Dialog _dialog, int _result)
		{
			m_dialog_result = _result;
		}

		/// <summary>
		/// INIT checks the cup day and sends the opponent request. MAIN waits for the connection to
		/// end, then calls GoToMatch on SUCCESS or returns to IDLE on any other status.
		/// </summary>
		private void proc_get_matching()
		{
			UnionCupDataManager unionCupManager = UnionCupDataManager.GetInstance();
			
			switch( m_internal_state )
			{
			case INTERNAL_STATE.INIT:
				Sound.PlayDecideSE();
				
				int dayNum = unionCupManager.GetGuildCupDay();
				if(dayNum == 0)
				{
					DialogManager.mInstance.CallAppliDialogBase(
						TextDataManager.Change("MSG_ERROR_97"),
						BaseDialog.ButtonType.Ok,
						(Dialog dialog, int result) => {
						SceneChanger.Instance.SceneChange(UnionCupDataManager.mUnionCupTopMenuFromScene, true);
					});
					// Setting MAIN together with IDLE lets Update turn the phase into TERM on the
					// next frame and carry out the switch; the error dialog's callback then leaves
					// the scene.
					m_internal_state = INTERNAL_STATE.MAIN;
					m_next_state = STATE.IDLE;
				}
				else
				{
					// ギルド対抗戦の対戦相手取得API
					UnionCupDataManager.GetInstance().mMessanger.GetGuildCupMatchOpponent();
					m_internal_state = INTERNAL_STATE.MAIN;
				}
				
				break;
				
			case INTERNAL_STATE.MAIN:
				if(!UnionCupDataManager.GetInstance().mMessanger.IsConnect())
				{
					if(UnionCupDataManager.GetInstance().mMessanger.mStatusCode == Network.StatusCode.SUCCESS)
					{
						// m_next_state stays equal to the running mode, so no switch happens while
						// GoToMatch moves on.
						m_next_state = STATE.MATCHING;
						UnionCupDataManager.GetInstance().GoToMatch();
						
					}
					else
					{
						m_next_state = STATE.IDLE;
					}
				}
				break;
			}
		}

		/*戻る遷移に挙動をあてがう*/
		private void onClickBackButton()
		{
			// The back button always goes to the union cup top menu, whatever mode is running.
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.UNION_CUP_TOP_MENU, true);
		}

		/*アイテムショップを呼び出す*/
		private void openItemShopDialog(){
			// The name comes from the first item in the UNION_WHISTLE category and stays empty if
			// none exists. YES opens the item shop on UNION_WHISTLE_ID with a callback that
			// ignores its result, and NO requests IDLE.
			ItemData itemData = ItemDataManager.GetItemFromCategoryID(ItemCategoryId.UNION_WHISTLE, 0);
			string itemName = string.Empty;
			if(itemData != null)
			{
				itemName = itemData.name;
			}
			
			string message = TextDataManager.Change("MSG_MATCH_BEFORE_D_USE_ITEM_CHECK2");
			message = TextFormatter.Format(message, itemName);
			
			DialogManager.mInstance.CallAppliDialogBase( 
				                                message,
				                                BaseDialog.ButtonType.YesNo,
				                                (Dialog dialog, int result) => {
							if(result == (int)BaseDialog.SELECT_BUTTON.YES)
							{
								ItemManager.mInstance.ItemShop(
									ItemShopDialog.DrawType.ITEM,
									UNION_WHISTLE_ID,
									(bool flg) =>{}
									);
							}
							else
							{
								m_next_state = STATE.IDLE;
							}
						} );
		}
    }
}
