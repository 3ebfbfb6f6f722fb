/*
 * Fills a cup info panel with the main winning award of one cup schedule and switches between that
 * award view and three tabs that show pages in embedded web views. SetInfo reads the schedule and
 * its main award for the given CupType, stores the type and schedule id, clears every web-view
 * init flag and lays out either the footballer or the item display. The toggle handlers record the
 * current tab in m_currentBtnType, hide the award window and call setInfoWebView. setInfoWebView
 * builds a URL from cup type, schedule id, region and round, hides every web view and shows the
 * one for the current tab. CloseInfoWebviewAll, ReopenWebView and IsOpenWebView let callers hide
 * the active web view, restore it and ask whether it is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CupInfoPanel : MonoBehaviour {
	public GameObject[] e_TextObjAll;
	public GameObject[] e_AwardChild;
	public GameObject e_MenuWindow;
	public GameObject e_AwardWindow;
	public GameObject e_TitleBase;
	public GameObject e_WebviewWindow;

	public Toggle e_ButtonMainAward;
	public Toggle e_ButtonCupSchedule;
	public Toggle e_ButtonAwardList;
	public Toggle e_ButtonCampaign;
	/// <summary>
	/// One LabelToggle per INFO_BTN value; updateToggleButtonLabels calls UpdateView on every
	/// element without a null check, so each slot must be assigned.
	/// </summary>
	public LabelToggle[] e_ToggleLabels = new LabelToggle[(int)CupInfoPanel.INFO_BTN.MAX];

	private CupType m_cupType;
	private int m_cupScheduleId = -1;

	/// <summary>
	/// Tab currently shown, starting at MAIN_AWARD; the handlers compare against it so that
	/// selecting the same tab again skips reloading, and setInfoWebView uses it to index
	/// e_InfoWebViewObjects and m_isInfoWebObjInit.
	/// </summary>
	private INFO_BTN m_currentBtnType;

	/// <summary>
	/// Set true when setInfoWebView or ReopenWebView shows a web view and false by
	/// CloseInfoWebviewAll; IsOpenWebView reports it.
	/// </summary>
	private bool m_isOpenWebView;

	public enum AWARD_CHILD {
		PLAYER_IMAGE = 0,
		ITEM_IMAGE,
		NATIONALITY,
		POSITION_IMAGE,
		RARE_STAR,
		SPECIALITY,
		NAME_TEXT,
		ITEM_TEXT,
		AWARD_TEXT
	}

	/// <summary>
	/// Values index e_ToggleLabels, e_InfoWebViewObjects and m_isInfoWebObjInit, and MAX is their
	/// length; setInfoWebView and ReopenWebView skip MAIN_AWARD, so its web-view slot is never
	/// shown.
	/// </summary>
	private enum INFO_BTN {
		MAIN_AWARD = 0,
		SCHEDULE,
		AWARD_LIST,
		CAMPAIGN,
		MAX,
	}
	/// <summary>
	/// Values index e_TextObjAll; SetInfo writes AWARD_TITLE and the tab handlers write
	/// WEBVIEW_TITLE.
	/// </summary>
	public enum TEXT {
		AWARD_TITLE = 0,
		AWARD_NAME,
		AWARD_ITEM,
		AWARD_AWARD,
		WEBVIEW_TITLE,
	}

	[System.Serializable]
	public class InfoWebObj
	{
		public WebViewObject web_obj;
		public string url;
	}

	public InfoWebObj[] e_InfoWebViewObjects  = new InfoWebObj[(int)INFO_BTN.MAX];
	/// <summary>
	/// Per-tab flag recording that the web view has had Init, SetMargins and its first LoadURL;
	/// SetInfo clears all of them so each web view is set up again the next time it is shown.
	/// </summary>
	private bool[] m_isInfoWebObjInit  = new bool[(int)INFO_BTN.MAX];

	private void Awake()
	{
		// Blanks every assigned text before SetInfo fills the title, so labels that are never
		// filled show nothing.
		initText();
	}

	private void initText()
	{
		for (int i = 0; i < e_TextObjAll.Length; i++) {
			if (e_TextObjAll[i] != null) {
				e_TextObjAll[i].GetComponent<Text>().text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Must run before the tabs are used, because setInfoWebView and CompareCupTypeAndScheduleId
	/// read the m_cupType and m_cupScheduleId stored here. The schedule lookups are dereferenced
	/// without a null check, so cup_id must exist for the given type.
	/// </summary>
	public void SetInfo(CupType cup_type, int cup_id, Camera camera)
	{
		base.gameObject.GetComponent<Canvas>().worldCamera = camera;
		// Clearing the flags makes each web view run Init again and recompute its margins, which
		// depend on the camera just assigned.
		for (int i = 0; i < m_isInfoWebObjInit.Length; ++i) {
			m_isInfoWebObjInit[i] = false;
		}

		m_cupType = cup_type;
		m_cupScheduleId = cup_id;
		e_AwardWindow.SetActive(true);
		e_ButtonMainAward.isOn = true;
		e_ButtonCupSchedule.isOn = false;
		e_ButtonAwardList.isOn = false;
		e_ButtonCampaign.isOn = false;
		updateToggleButtonLabels();
		string name = string.Empty;
		AwardImage.ITEM_PARAM excellence_award = null;

		// Only these three cup types set a name and an award; any other type leaves name empty and
		// excellence_award null, and that hides every award child below.
		switch (m_cupType)
		{
		case CupType.CHAMPION_CUP:
			CupScheduleData schedule_data = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(m_cupScheduleId);
			name = schedule_data.name;
			// チャンピオンズカップ優勝報酬
			CupAwardData data = CupAwardDataManager.GetMainAward(schedule_data.GetMainAwardGroupId());
			if (data != null) {
				excellence_award = new AwardImage.ITEM_PARAM(data.cup_award_items, true);
			}
			break;
		case CupType.REGULATION_CUP:
			RegulationCupScheduleData reg_schedule_data = DataBase.ManagerBase<RegulationCupScheduleDataManager, RegulationCupScheduleData>.Get(m_cupScheduleId);
			name = reg_schedule_data.name;
			// リーグ優勝報酬
			RegulationCupAwardData reg_data = RegulationCupAwardDataManager.GetMainAward(reg_schedule_data.regulation_cup_award_group);
			if (reg_data != null) {
				excellence_award = new AwardImage.ITEM_PARAM(reg_data.cup_award_items, true);
			}
			break;
		case CupType.CHALLENGE_CUP:
			ChallengeCupScheduleData challenge_schedule_data = DataBase.ManagerBase<ChallengeCupScheduleDataManager, ChallengeCupScheduleData>.Get(m_cupScheduleId);
			name = challenge_schedule_data.name;
			//チャレカ優勝報酬
			ChallengeCupAwardsData chg_data = ChallengeCupAwardsDataManager.GetMainAward(challenge_schedule_data.challenge_cup_award_group);
			if (chg_data != null) {
				excellence_award = new AwardImage.ITEM_PARAM(chg_data.cup_award_items, true);
			}

			BellevoFlurryManager.FlurryLogCup((int)CupType.CHALLENGE_CUP, 0, true);
			break;
		}
		string main_award_title = StringUtil.Format(TextDataManager.Change("MSG_CUPMENUDETAILS_T_01"), new object[]{name});
		e_TextObjAll[(int)TEXT.AWARD_TITLE].GetComponent<Text>().text = main_award_title;
		e_TextObjAll[(int)TEXT.AWARD_TITLE].SetActive(true);

		{
			// The menu window must have a child named Disable, since the result of Find is used
			// directly.
			GameObject menu_disable = e_MenuWindow.transform.Find("Disable").gameObject;
			menu_disable.SetActive(false);

			GameObject footballerImage = e_AwardChild[(int)AWARD_CHILD.PLAYER_IMAGE];
			GameObject itemImage = e_AwardChild[(int)AWARD_CHILD.ITEM_IMAGE];
			GameObject position = e_AwardChild[(int)AWARD_CHILD.POSITION_IMAGE];
			GameObject rareStar = e_AwardChild[(int)AWARD_CHILD.RARE_STAR];
			GameObject nationality = e_AwardChild[(int)AWARD_CHILD.NATIONALITY];
			GameObject speciality = e_AwardChild[(int)AWARD_CHILD.SPECIALITY];
			GameObject nameText = e_AwardChild[(int)AWARD_CHILD.NAME_TEXT];
			GameObject itemText = e_AwardChild[(int)AWARD_CHILD.ITEM_TEXT];
			GameObject awardText = e_AwardChild[(int)AWARD_CHILD.AWARD_TEXT];
			// Set when the award, its item name or its footballer data can't be resolved;
			// NotActiveAwardChild then hides every child and overrides the visibility set in the
			// branches.
			bool is_not_active_all = false;

			if (excellence_award != null) {
				// Item award: target_value is replaced through SubstituteItemDataManager first,
				// and that substituted id is used for both the name and the image.
				if (!AwardImage.IsFootballer(excellence_award)) {
					// 選手以外はアイテムイメージを表示する
					{
						footballerImage.SetActive(false);
						position.SetActive(false);
						rareStar.SetActive(false);
						nationality.SetActive(false);
						speciality.SetActive(false);
						nameText.SetActive(false);
						itemImage.SetActive(true);
						itemText.SetActive(true);
						awardText.SetActive(true);
					}
					excellence_award.target_value = SubstituteItemDataManager.Substitute(excellence_award.target_value);
					string item_name = GameCommonManager.GetItemName(excellence_award.target_value);
					// A null name leaves the image and texts unset, and every child is hidden at
					// the end.
					if (item_name == null) {
						is_not_active_all = true;
					} else {
						CupScene.SetAwardImage(itemImage, excellence_award, RenderPlayer.CameraType.ICON, "StatusStandC", RenderPlayer.ResolutionSize.SIZE_256);
						itemText.GetComponent<Text>().text = StringUtil.Format(TextDataManager.Change("MSG_CUPMENUDETAILS_T_06"), new object[]{item_name});
						awardText.GetComponent<Text>().text = TextDataManager.Change("MSG_CUPMENUDETAILS_T_03");
					}
				} else {
					// 選手の場合は選手関連のオブジェクトもすべて表示
					{
						itemImage.SetActive(false);
						footballerImage.SetActive(true);
						position.SetActive(true);
						rareStar.SetActive(true);
						nationality.SetActive(true);
						awardText.SetActive(true);
						speciality.SetActive(true);
						nameText.SetActive(true);
						itemImage.SetActive(false);
						itemText.SetActive(false);
					}

					// target_value is replaced before both the render and the data lookup, so the
					// image and the details describe the same substituted footballer.
					excellence_award.target_value = SubstituteFootballerDataManager.Substitute(excellence_award.target_value);
					CupScene.SetAwardImage(footballerImage, excellence_award, RenderPlayer.CameraType.CUP_AWARD1, "StatusStandC", RenderPlayer.ResolutionSize.SIZE_512);
					CommonFootballerData footballer_data = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(excellence_award.target_value);
					if (footballer_data == null)
					{
						is_not_active_all = true;
					} else {
						GameCommonManager.SetPositionImage(position, footballer_data.position_id);
						RarityData data = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(footballer_data.rarity_id);
						GameCommonManager.SetRareStarImage(rareStar, data.id);
						GameCommonManager.SetNationalityImage(nationality, footballer_data.nationality_id);
						// The specialty image is set only when the id differs from the game
						// constant for no specialty; otherwise the speciality object turned on
						// above is hidden again.
						if (footballer_data.other_pc_footballers_specialty_id != GameConstantDataManager.Get(GameCommonManager.SPECIALTIEY_ID_NONE).intValue) {
							GameCommonManager.SetRarityShortImage(speciality, footballer_data.other_pc_footballers_specialty_id);
						} else {
							speciality.SetActive(false);
						}
						nameText.GetComponent<Text>().text = StringUtil.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), new object[] { footballer_data.name, footballer_data.playing_year});
					}
					// 表彰台
					awardText.GetComponent<Text>().text = TextDataManager.Change("MSG_CUPMENUDETAILS_T_04");

				}

			} else {
				is_not_active_all = true;
			}

			if (is_not_active_all == true) {
				NotActiveAwardChild();
			}


		}

		
	}

	/// <summary>
	/// With is_force_proc the toggle is switched on and the hierarchy check is skipped, so the
	/// award tab can be restored while the panel is inactive; otherwise a call on an inactive panel
	/// does nothing. The view changes only when the tab changes, but the decide sound plays on
	/// every call that finds the toggle on.
	/// </summary>
	public void ClickInfoToggleButtonAward(bool is_force_proc = false)
	{
		if (is_force_proc) {
			e_ButtonMainAward.isOn = true;
		} else if (!base.gameObject.activeInHierarchy) {
			return;
		}
		if (e_ButtonMainAward.isOn) {
			if (m_currentBtnType != INFO_BTN.MAIN_AWARD) {
				m_currentBtnType = INFO_BTN.MAIN_AWARD;
				e_AwardWindow.SetActive(true);
				CloseInfoWebviewAll();
				updateToggleButtonLabels();
			}
			Sound.PlayDecideSE();
		}
	}

	/// <summary>
	/// Acts only while its toggle is on, so the call made when the toggle turns off is ignored. The
	/// URL type comes from the named game constant, combined with the user's division and region
	/// group.
	/// </summary>
	public void ClickInfoToggleButtonCupSchedule()
	{
		if (!base.gameObject.activeInHierarchy) {
			return;
		} 
		if (e_ButtonCupSchedule.isOn) {
			if (m_currentBtnType != INFO_BTN.SCHEDULE) {
				m_currentBtnType = INFO_BTN.SCHEDULE;
				e_AwardWindow.SetActive(false);
				updateToggleButtonLabels();
				e_TextObjAll[(int)TEXT.WEBVIEW_TITLE].GetComponent<Text>().text = TextDataManager.Change("MSG_CUPMENUDETAILS_T_09");

				WebViewUrlData url = WebViewUrlDataManager.GetUrlFromUrlType (
					GameStateManager.mUserData.mValue.division_id,
					GameStateManager.mUserRegionGroup,
					GameConstantDataManager.Get("URL_WEBVIEW_TYPE_CUP_INFO").intValue
				);
				// If the lookup returns null, setInfoWebView does nothing, and the award window
				// stays hidden with no web view shown.
				setInfoWebView(url);
			}
			Sound.PlayDecideSE();
		}
	} 

	/// <summary>
	/// Same flow as ClickInfoToggleButtonCupSchedule, with the award-list title and URL type.
	/// </summary>
	public void ClickInfoToggleButtonAwardList()
	{
		if (!base.gameObject.activeInHierarchy) {
			return;
		} 
		if (e_ButtonAwardList.isOn) {
			if (m_currentBtnType != INFO_BTN.AWARD_LIST) {
				m_currentBtnType = INFO_BTN.AWARD_LIST;
				e_AwardWindow.SetActive(false);
				updateToggleButtonLabels();
				e_TextObjAll[(int)TEXT.WEBVIEW_TITLE].GetComponent<Text>().text = TextDataManager.Change("MSG_CUPMENUDETAILS_T_10");

				WebViewUrlData url = WebViewUrlDataManager.GetUrlFromUrlType (
					GameStateManager.mUserData.mValue.division_id,
					GameStateManager.mUserRegionGroup,
					GameConstantDataManager.Get("URL_WEBVIEW_TYPE_CUP_AWARD").intValue
				);
				setInfoWebView(url);
			}
			Sound.PlayDecideSE();
		}
	} 

	/// <summary>
	/// Same flow as ClickInfoToggleButtonCupSchedule, with the campaign title and URL type.
	/// </summary>
	public void ClickInfoToggleButtonCampaign()
	{
		if (!base.gameObject.activeInHierarchy) {
			return;
		} 
		if (e_ButtonCampaign.isOn) {
			if (m_currentBtnType != INFO_BTN.CAMPAIGN) {
				m_currentBtnType = INFO_BTN.CAMPAIGN;
				e_AwardWindow.SetActive(false);
				updateToggleButtonLabels();
				e_TextObjAll[(int)TEXT.WEBVIEW_TITLE].GetComponent<Text>().text = TextDataManager.Change("MSG_CUPMENUDETAILS_T_11");

				WebViewUrlData url = WebViewUrlDataManager.GetUrlFromUrlType (
					GameStateManager.mUserData.mValue.division_id,
					GameStateManager.mUserRegionGroup,
					GameConstantDataManager.Get("URL_WEBVIEW_TYPE_CUP_CAMPAIGN").intValue
				);
				setInfoWebView(url);
			}
			Sound.PlayDecideSE();
		}
	} 
	
	/// <summary>
	/// True when the last SetInfo used this type and schedule id; before any SetInfo,
	/// m_cupScheduleId is -1.
	/// </summary>
	public bool CompareCupTypeAndScheduleId(CupType cup_type, int schedule_id)
	{
		return ((m_cupType == cup_type) && (schedule_id == m_cupScheduleId));
	}

	/// <summary>
	/// Hides every assigned award child so that no player or item display from an earlier SetInfo
	/// remains visible.
	/// </summary>
	public void NotActiveAwardChild()
	{
		for (int i = 0; i < e_AwardChild.Length; i++) {
			if (e_AwardChild[i] != null) {
				e_AwardChild[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Does nothing unless url_data exists, a web tab is current and that tab has a web view. For
	/// champion cups, region and round come from the user's current cups and the schedule's entry
	/// periods; for other cup types, region stays 1 and round falls back to 1.
	/// </summary>
	private void setInfoWebView(WebViewUrlData url_data) 
	{
		if (url_data != null && m_currentBtnType != INFO_BTN.MAIN_AWARD
		    && e_InfoWebViewObjects[(int)m_currentBtnType] != null && e_InfoWebViewObjects[(int)m_currentBtnType].web_obj != null) {
			int region = 1;
			int round = -1;
			if(m_cupType == CupType.CHAMPION_CUP) {
				CupScheduleData schedule_data = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(m_cupScheduleId);
				// A matching current cup sets region to its rank_group. The loop stops only at a
				// match that has a phase, whose phase_number becomes round, so a match without a
				// phase keeps scanning and a later match can overwrite region.
				List<CurrentCup> currentCupData = GameStateManager.mCurrentCupData.value.current_cups;
				bool isFindParticipatedCup = false;

				//参加してるカップなら現在開催中のカップページを状況に沿って
				if (currentCupData != null)
				{
					for (int i = 0; i < currentCupData.Count; i++ )
					{
						if(currentCupData[i].cup_type == (int)m_cupType && currentCupData[i].target_schedule_value.Value == m_cupScheduleId)
						{
							region = currentCupData[i].rank_group;
							isFindParticipatedCup = true;

							if(currentCupData[i].target_phase_id.HasValue)
							{
								CupPhaseData phase_data = DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>.Get(currentCupData[i].target_phase_id.Value);
								round = phase_data.phase_number;
								break;
							}
						}
					}

				}

				//大陸・世界共通のチャンピオンスの時は未参加かつ優勝者未確定で
				if (!isFindParticipatedCup)
				{
					if (GameStateManager.IsWithinTheTime(schedule_data.time_zone_type, schedule_data.entry_start_at, schedule_data.entry_end_at))
					{					
						//エントリー期間なのでエントリーフェイズ中
						if (schedule_data.world_cup_type == 2)
						{
							//大陸ならエントリーコンチFP中
							region = 6;
						}
						else if (schedule_data.world_cup_type == 3)
						{
							//世界ならエントリー世界FP中
							region = 7;
						}
					} else 
					{
						//エントリー期間じゃないのでエントリー外ページ
						if (schedule_data.world_cup_type == 2)
						{
							//コンチならエントリー外コンチページ
							region = 7;
						}
						else if (schedule_data.world_cup_type == 3)
						{
							//世界ならエントリー外世界ページ
							region = 8;
						}
					}
				}
					
				
				//優勝者未確定時にregion0が入ることがあるので適当配置
				if (region == 0)
				{
					if (schedule_data.world_cup_type == 2)
					{
						//コンチならエントリー外コンチページ
						region = 7;
					}
					else if (schedule_data.world_cup_type == 3)
					{
						//世界ならエントリー外世界ページ
						region = 8;
					}
				}

				//コンチ・世界なら
				if (schedule_data.world_cup_type == 2 || schedule_data.world_cup_type == 3)
				{
					if (!GameStateManager.IsWithinTheTime(schedule_data.time_zone_type, schedule_data.middle_entry_start_at, schedule_data.middle_entry_end_at))
					{
						if(round != -1 && round != CupScene.FINAL_PHASE_WORLD)
						{
							region--;
						}
					}
				}



				//それ以降エントリー時でないなら決勝が存在するかを基準に
				if (!GameStateManager.IsBeforeTime(schedule_data.time_zone_type, schedule_data.middle_entry_start_at))
				{
					//エントリー後なので決勝フェイズ中
					if(schedule_data.world_cup_type == 2)
					{
						//コンチならコンチ決勝FP中
						round = CupScene.FINAL_PHASE_CONTINENT;
					}
					else if (schedule_data.world_cup_type == 3)
					{
						//世界なら世界決勝FP中
						round = CupScene.FINAL_PHASE_WORLD;
					}
				}

				//意図しない値が入ると不具合になるのでとりあえず世界に送っておく
				if (region == 0)
				{
					region = 1;
				}
			}

			// Cups without a found phase, including every non-champion cup, use round 1.
			if (round == -1)
			{
				round = 1;

			}


			string url = url_data.GetURL((int)m_cupType, m_cupScheduleId, region, round);
			// Hides every web view, which also clears m_isOpenWebView; the flag is set true again
			// after the current tab's view is shown.
			CloseInfoWebviewAll();
			WebViewObject obj = e_InfoWebViewObjects[(int)m_currentBtnType].web_obj;
			bool is_url_chenged = false;
			if (e_InfoWebViewObjects[(int)m_currentBtnType].url != url) {
				e_InfoWebViewObjects[(int)m_currentBtnType].url = url;
				is_url_chenged = true;
			}
			// On the first show since SetInfo, the web view is initialised, given margins and
			// always loaded. Later shows reload only when the URL changed, so returning to a tab
			// keeps its page.
			if (m_isInfoWebObjInit[(int)m_currentBtnType] == false) {
				obj.Init(null, true);
				float retioX = ((float)Screen.width / (float)CommonParam.GAME_SCREEN_WIDTH);
				float retioY = ((float)Screen.height / (float)CommonParam.GAME_SCREEN_HEIGHT);
				// Both ratios become the smaller one, so the rect scales uniformly. Example:
				// ratios of 1.5 and 1.2 both become 1.2, and an 800 by 400 rect becomes 960 by
				// 480.
				if (retioX < retioY) {
					retioY = retioX;
				}
				if (retioX > retioY) {
					retioX = retioY;
				}
				RectTransform windows_rect = obj.gameObject.GetComponent<RectTransform>();
				Canvas canvas_info = gameObject.GetComponent<Canvas>();
				// Margins are in screen pixels around the rect's screen center. right and top
				// are measured from the far edges.
				Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(canvas_info.worldCamera, windows_rect.position);
				float windows_rect_sizeX = windows_rect.sizeDelta.x * retioX;
				float halfWidth = windows_rect_sizeX / 2;
				float windows_rect_sizeY = windows_rect.sizeDelta.y * retioY;
				float halfHeight = windows_rect_sizeY / 2;
				// Continuing the example on a 1920 by 1080 screen with the centre at (960, 540):
				// left 480, top 300, right 480, bottom 300.
				int left = (int)(screenPos.x - halfWidth);
				int top = (int)(Screen.height - (screenPos.y + halfHeight));
				int right = (int)(Screen.width - (screenPos.x + halfWidth));
				int bottom = (int)(screenPos.y - halfHeight);
				obj.SetMargins(left, top, right, bottom);
				m_isInfoWebObjInit[(int)m_currentBtnType] = true;
				obj.LoadURL(url);
			} else {
				if (is_url_chenged) {
					obj.LoadURL(url);
				}
			}
			obj.SetVisibility(true);
			m_isOpenWebView = true;
		}
	}

	/// <summary>
	/// Hides each visible web view and clears m_isOpenWebView. Init flags and cached URLs are kept,
	/// so ReopenWebView or a later tab switch can show the same page without reloading it.
	/// </summary>
	public void CloseInfoWebviewAll()
	{
		m_isOpenWebView = false;
		for (int i = 0; i < e_InfoWebViewObjects.Length; ++i) {
			if (e_InfoWebViewObjects[i] != null && e_InfoWebViewObjects[i].web_obj != null) {
				if (e_InfoWebViewObjects[i].web_obj.GetVisibility()) {
					e_InfoWebViewObjects[i].web_obj.SetVisibility(false);
				}
			}
		}
	}

	/// <summary>
	/// Marks the view as open before any check, so IsOpenWebView returns true after this call even
	/// on the award tab; the current tab's web view is shown only if it was hidden.
	/// </summary>
	public void ReopenWebView()
	{
		m_isOpenWebView = true;
		if (m_currentBtnType != INFO_BTN.MAIN_AWARD) {
			if (e_InfoWebViewObjects[(int)m_currentBtnType] != null) {
				WebViewObject obj = e_InfoWebViewObjects[(int)m_currentBtnType].web_obj;
				if (obj != null) {
					if (obj.GetVisibility() == false) {
						obj.SetVisibility(true);
						m_isOpenWebView = true;
					}
				}
			}
		}
	}

	public bool IsOpenWebView()
	{
		return m_isOpenWebView;
	}

	private void updateToggleButtonLabels()
	{
		for (int i = 0; i < e_ToggleLabels.Length; ++i) {
			e_ToggleLabels[i].UpdateView();
		}
	}
}
