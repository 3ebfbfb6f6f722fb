/*
 * Runs a footer bar of menu buttons and a menu panel that can be expanded. A press records the
 * pressed button and moves a tap highlight to that button's height. Moving between buttons
 * retargets the press. On release, if MenuCommon allows the click, an iTween value tween
 * cross-fades the tap highlight into a selected highlight, and the index is passed to MenuCommon.
 * ToggleMenu starts open or close coroutines that play iTweenEvents and poll the panel's y scale,
 * and m_isAnimationRunning rejects toggles until they finish. Badges 1 and 2 come from cup,
 * union-cup and campaign schedules compared with saved last-entry, last-played and last-visit
 * values, and tutorial block data enables the individual buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// フッターのやつ
/// </summary>
public class MenuFooter : MonoBehaviour
{
	/// <summary>
	/// Indexed by FOOTER_MENUS value; only anchoredPosition.y is read, to line the highlight images
	/// up with a button's row.
	/// </summary>
	public RectTransform[] e_ButtonTransforms;

	public Image e_OnTapImage;

	public Image e_OnSelectedImage;

	/// <summary>
	/// Set by a pointer-down and cleared by the next pointer-up; enter, exit and up do nothing
	/// unless a press started on a footer button.
	/// </summary>
	private bool is_tap;

	/// <summary>
	/// The button the release will act on; exit resets it to NUM, meaning no button.
	/// </summary>
	private MenuCommon.FOOTER_MENUS m_lastFooterMenu;

	private bool m_isOpen;

	/// <summary>
	/// True from ToggleMenu until its coroutine ends; OpenMenu and CloseMenu clear it immediately.
	/// </summary>
	private bool m_isAnimationRunning;

	/// <summary>
	/// Made transparent while the panel is open and white while it is closed.
	/// </summary>
	public Image e_button_image;

	/// <summary>
	/// The menu panel; the coroutines poll its localScale.y to decide when to swap the button
	/// image.
	/// </summary>
	public RectTransform e_AnimationObjTransform;

	public iTweenEvent e_OpenTween;

	public iTweenEvent e_CloseTween;

	public AlphaAnimationHelper e_SelectedImageHideAnimation;

	public GameObject e_DisableObject;

	private static float MENU_BUTTON_VISIBLE_THRESHOLD;

	/// <summary>
	/// Only indices 1 (game) and 2 (training) are driven here.
	/// </summary>
	public GameObject[] e_badges;

	/// <summary>
	/// Trigger i corresponds to entry 12 + i of the tutorial block data.
	/// </summary>
	public EventTrigger[] e_EventTriggers;

	public GameObject[] e_TapCursor;

	public Button e_MenuOpenButton;

	public GameObject e_MenuTapCursor;

	public bool IsOpen
	{
		get
		{
			return m_isOpen;
		}
	}

	public bool IsAnimationRunning
	{
		get
		{
			return m_isAnimationRunning;
		}
	}

	private void Awake()
	{
		e_OnSelectedImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// While a press is held, sliding onto another button moves the tap highlight there and makes
	/// it the release target; ignored during a sub-menu animation.
	/// </summary>
	public void OnPointerEnterFooterMenu(int index)
	{
		if (!is_tap)
		{
			return;
		}
		if (MenuCommon.Instance.IsFooterSubMenuAnimation())
		{
			return;
		}
		m_lastFooterMenu = (MenuCommon.FOOTER_MENUS)index;
		e_OnTapImage.gameObject.SetActive(true);
		RectTransform rectTransform = e_OnTapImage.rectTransform;
		Vector2 anchoredPosition = rectTransform.anchoredPosition;
		// Only y is copied, so the highlight keeps its own x and changes only its row.
		anchoredPosition.y = e_ButtonTransforms[index].anchoredPosition.y;
		rectTransform.anchoredPosition = anchoredPosition;
	}

	public void OnPointerExitFooterMenu()
	{
		if (!is_tap)
		{
			return;
		}
		// An iTween left on this object by an earlier release is still fading; destroying it stops
		// the fade, and the selected image is set to the opaque end state.
		iTween component = GetComponent<iTween>();
		if (component != null)
		{
			e_OnSelectedImage.color = Color.white;
			UnityEngine.Object.Destroy(component);
		}
		e_OnTapImage.color = Color.white;
		e_OnTapImage.gameObject.SetActive(false);
		m_lastFooterMenu = MenuCommon.FOOTER_MENUS.NUM;
	}

	/// <summary>
	/// Unlike enter and up, this needs no prior is_tap; it sets is_tap only after the sub-menu
	/// animation check, so presses during that animation are ignored entirely.
	/// </summary>
	public void OnPointerDownFooterMenu(int index)
	{
		MenuCommon.FOOTER_MENUS footer_MENUS = (MenuCommon.FOOTER_MENUS)index;
		if (MenuCommon.Instance.IsFooterSubMenuAnimation())
		{
			return;
		}
		e_OnTapImage.gameObject.SetActive(true);
		RectTransform rectTransform = e_OnTapImage.rectTransform;
		Vector2 anchoredPosition = rectTransform.anchoredPosition;
		anchoredPosition.y = e_ButtonTransforms[index].anchoredPosition.y;
		rectTransform.anchoredPosition = anchoredPosition;
		is_tap = true;
		m_lastFooterMenu = footer_MENUS;
	}

	public void OnPointerUpFooterMenu()
	{
		if (!is_tap)
		{
			return;
		}
		// Cleared first so that a second up event for the same press does nothing.
		is_tap = false;
		if (!MenuCommon.Instance.IsClickEnable(m_lastFooterMenu))
		{
			// A refused click only hides the highlight, with no sound and no selection.
			e_OnTapImage.gameObject.SetActive(false);
			return;
		}
		Sound.PlayDecideSE();
		e_OnTapImage.gameObject.SetActive(true);
		// The selected image starts at alpha 0 and the tween drives 0 to 1 over 0.2 seconds
		// through crossFadeSelected. At 0.5 both images are half transparent.
		e_OnSelectedImage.color = new Color(1f, 1f, 1f, 0f);
		// iTween calls back by method name, so renaming crossFadeSelected or
		// onCompleteCloseFadeSelected stops the fade from updating or finishing.
		iTween.ValueTo(base.gameObject, iTween.Hash("time", 0.2f, "from", 0f, "to", 1f, "onupdate", "crossFadeSelected", "oncomplete", "onCompleteCloseFadeSelected", "easeType", iTween.EaseType.easeOutQuad));
		e_OnSelectedImage.gameObject.SetActive(true);
		int footerIndex = (int)m_lastFooterMenu;
		RectTransform rectTransform = e_OnSelectedImage.rectTransform;
		Vector2 anchoredPosition = rectTransform.anchoredPosition;
		anchoredPosition.y = e_ButtonTransforms[footerIndex].anchoredPosition.y;
		rectTransform.anchoredPosition = anchoredPosition;
		MenuCommon.Instance.OnButtonClickFooterMenu(footerIndex);
	}

	/// <summary>
	/// Shows the panel at once at full scale with no tween. The selected highlight moves to the
	/// menu's row, except for COMMUNITY, which keeps its previous row.
	/// </summary>
	public void OpenMenu(MenuCommon.FOOTER_MENUS menu)
	{
		e_OnSelectedImage.gameObject.SetActive(false);
		if (menu != MenuCommon.FOOTER_MENUS.COMMUNITY)
		{
			RectTransform rectTransform = e_OnSelectedImage.rectTransform;
			Vector2 anchoredPosition = rectTransform.anchoredPosition;
			anchoredPosition.y = e_ButtonTransforms[(int)menu].anchoredPosition.y;
			rectTransform.anchoredPosition = anchoredPosition;
		}
		e_OnSelectedImage.gameObject.SetActive(true);
		e_button_image.color = new Color(1f, 1f, 1f, 0f);
		m_isOpen = true;
		m_isAnimationRunning = false;
		e_AnimationObjTransform.localScale = Vector3.one;
		e_AnimationObjTransform.gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the panel at once and restores the button image, with no close tween.
	/// </summary>
	public void CloseMenu()
	{
		m_isOpen = false;
		m_isAnimationRunning = false;
		e_button_image.color = Color.white;
		e_AnimationObjTransform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays the hide alpha animation and deactivates the selected image only once it ends.
	/// </summary>
	public void HideSelectedImage()
	{
		StartCoroutine(hideSelectedImage());
	}

	private IEnumerator hideSelectedImage()
	{
		e_SelectedImageHideAnimation.Play();
		iTween tween = e_SelectedImageHideAnimation.GetComponent<iTween>();
		// Unity's == treats a destroyed component as null, so the loop ends when the iTween
		// removes itself.
		while (tween != null)
		{
			yield return null;
		}
		e_OnSelectedImage.gameObject.SetActive(false);
	}

	private void crossFadeSelected(float alpha)
	{
		// The two alphas always sum to 1; at 0.3 the tap image is at 0.7.
		e_OnTapImage.color = new Color(1f, 1f, 1f, 1f - alpha);
		e_OnSelectedImage.color = new Color(1f, 1f, 1f, alpha);
	}

	private void onCompleteCloseFadeSelected()
	{
		e_OnTapImage.color = Color.white;
		e_OnTapImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Repeats ToggleMenu's guards first so a sound plays only when a toggle will happen: cancel
	/// when closing, decide when opening.
	/// </summary>
	public void OnClickMenu()
	{
		if (m_isAnimationRunning)
		{
			return;
		}
		if (m_isOpen && isTutorial())
		{
			return;
		}
		if (m_isOpen)
		{
			Sound.PlayCancelSE();
		}
		else
		{
			Sound.PlayDecideSE();
		}
		ToggleMenu();
	}

	public void ToggleMenu()
	{
		if (m_isAnimationRunning)
		{
			return;
		}
		// While the tutorial disables buttons, an open menu cannot be closed, but a closed one can
		// still open.
		if (m_isOpen && isTutorial())
		{
			return;
		}
		// Set before the coroutine starts so that taps during the animation are rejected.
		m_isAnimationRunning = true;
		m_isOpen = !m_isOpen;
		if (m_isOpen)
		{
			StartCoroutine(startOpenAnimation());
		}
		else
		{
			StartCoroutine(startCloseAnimation());
		}
	}

	public void UpdateBadge()
	{
		updateTrainingBadge();
		updateGameBadge();
	}

	/// <summary>
	/// Badge 1 shows when any of four conditions holds; the cup checks are skipped while cups are
	/// locked, and the union check while union is locked.
	/// </summary>
	private void updateGameBadge()
	{
		bool cupAwardPending = false;
		bool registrationOpen = false;
		bool entryCupPhaseOpen = false;
		bool unionCupDayOpen = false;
		if (!BelleVoUtility.IsLockedCup())
		{
			cupAwardPending = isCupAward();
			registrationOpen = isRegistrationPeriod();
			entryCupPhaseOpen = isDisplayFooterBdageByOpeningEntryCup();
		}
		if (!BelleVoUtility.IsLockedUnion())
		{
			unionCupDayOpen = isDisplayFooterBadgeByOpeningUnionCup();
		}
		bool active = cupAwardPending || registrationOpen || entryCupPhaseOpen || unionCupDayOpen;
		e_badges[1].SetActive(active);
	}

	private bool isCupAward()
	{
		return GameStateManager.mUserBadge.is_cup_award == 1 || GameStateManager.mUserBadge.is_regulation_cup_award == 1;
	}

	/// <summary>
	/// Already being entered in a cup hides the registration badge, even when an entry flag is 1.
	/// </summary>
	private bool isRegistrationPeriod()
	{
		if (BelleVoUtility.IsLockedCup())
		{
			return false;
		}
		if (isCupEntry())
		{
			return false;
		}
		if (GameStateManager.mUserBadge.is_cup_entry_open == 1)
		{
			return true;
		}
		if (GameStateManager.mUserBadge.is_regulation_cup_entry_open == 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the saved entry type, schedule id and last played phase id. Schedule cups check the
	/// current schedule and then following ones: up to two more for JAPAN, one for ASIA, none for
	/// WORLD_CUP. Regulation cups scan their phases.
	/// </summary>
	private bool isDisplayFooterBdageByOpeningEntryCup()
	{
		if (BelleVoUtility.IsLockedCup())
		{
			return false;
		}
		CupType entryCupType = (CupType)SaveDataManager.Data.m_EntryCupType;
		int entryTargetScheduleValue = SaveDataManager.Data.m_EntryTargetScheduleValue;
		int cupLastPhaseId = SaveDataManager.Data.m_CupLastPhaseId;
		if (entryCupType == CupType.NONE || entryTargetScheduleValue == 0)
		{
			return false;
		}
		// A lost entry never shows this badge.
		if (SaveDataManager.Data.m_IsLostEntryCup)
		{
			return false;
		}
		if (entryCupType == CupType.SCHEDULE)
		{
			CupScheduleData cupScheduleData = CupScheduleDataManager.Get(entryTargetScheduleValue);
			if (cupScheduleData == null)
			{
				return false;
			}
			// Any other world_cup_type falls through to false.
			switch ((WorldCupType)cupScheduleData.world_cup_type)
			{
			case WorldCupType.JAPAN:
			{
				// Only the first JAPAN schedule uses the stricter is_lose_cup rule; the following
				// schedules accept any open phase.
				if (isDisplayFooterBdageByOpeningEntryCup(entryTargetScheduleValue, cupLastPhaseId, true))
				{
					return true;
				}
				CupScheduleData nextCup = CupScheduleDataManager.GetNextCup(cupScheduleData);
				if (nextCup == null)
				{
					return false;
				}
				if (isDisplayFooterBdageByOpeningEntryCup(nextCup.id, cupLastPhaseId))
				{
					return true;
				}
				CupScheduleData nextCup2 = CupScheduleDataManager.GetNextCup(nextCup);
				if (nextCup2 == null)
				{
					return false;
				}
				return isDisplayFooterBdageByOpeningEntryCup(nextCup2.id, cupLastPhaseId);
			}
			case WorldCupType.ASIA:
			{
				if (isDisplayFooterBdageByOpeningEntryCup(entryTargetScheduleValue, cupLastPhaseId))
				{
					return true;
				}
				CupScheduleData nextCup3 = CupScheduleDataManager.GetNextCup(cupScheduleData);
				if (nextCup3 == null)
				{
					return false;
				}
				return isDisplayFooterBdageByOpeningEntryCup(nextCup3.id, cupLastPhaseId);
			}
			case WorldCupType.WORLD_CUP:
				return isDisplayFooterBdageByOpeningEntryCup(entryTargetScheduleValue, cupLastPhaseId);
			}
		}
		else if (entryCupType == CupType.REGULATION)
		{
			RegulationCupScheduleData regulationCupScheduleData = RegulationCupScheduleDataManager.Get(entryTargetScheduleValue);
			if (regulationCupScheduleData != null)
			{
				// Phases 1..GetPhaseMax() are scanned. An open phase other than the last played
				// one shows the badge if it is phase 1 or directly follows the last played phase.
				// For example, with phase 2 last played, an open phase 3 returns true and an open
				// phase 4 does not.
				for (int i = 0; i < regulationCupScheduleData.GetPhaseMax(); i++)
				{
					int phaseNumber = i + 1;
					RegulationCupPhaseData data = RegulationCupPhaseDataManager.GetData(entryTargetScheduleValue, phaseNumber);
					if (data == null || !GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at))
					{
						continue;
					}
					if (data.id == cupLastPhaseId)
					{
						continue;
					}
					if (i == 0)
					{
						return true;
					}
					RegulationCupPhaseData regulationCupPhaseData = RegulationCupPhaseDataManager.Get(cupLastPhaseId);
					if (regulationCupPhaseData == null)
					{
						continue;
					}
					int lastPlayedPhaseNumber = regulationCupPhaseData.phase_number;
					if (lastPlayedPhaseNumber == phaseNumber - 1)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Scans phases 1..FINAL_PHASE_IN_COUNTRY of one schedule, skipping phases that are closed now
	/// or equal target_phase_id. Without is_lose_cup, any remaining phase shows the badge. With it,
	/// only phase 1 or the phase right after the last played one does.
	/// </summary>
	private bool isDisplayFooterBdageByOpeningEntryCup(int target_schedule_id, int target_phase_id, bool is_lose_cup = false)
	{
		for (int i = 0; i < CupScene.FINAL_PHASE_IN_COUNTRY; i++)
		{
			int phaseNumber = i + 1;
			CupPhaseData data = CupPhaseDataManager.GetData(target_schedule_id, phaseNumber);
			if (data == null || !GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at))
			{
				continue;
			}
			if (data.id == target_phase_id)
			{
				continue;
			}
			if (!is_lose_cup)
			{
				return true;
			}
			if (i == 0)
			{
				return true;
			}
			CupPhaseData cupPhaseData = CupPhaseDataManager.Get(target_phase_id);
			if (cupPhaseData == null)
			{
				continue;
			}
			int lastPlayedPhaseNumber = cupPhaseData.phase_number;
			if (lastPlayedPhaseNumber == phaseNumber - 1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Needs a guild. The badge shows when the open union cup's current day differs from the day
	/// the saved last-played time falls on; a missing or unparsable save also shows it.
	/// </summary>
	private bool isDisplayFooterBadgeByOpeningUnionCup()
	{
		UserData value = GameStateManager.mUserData.mValue;
		if (value.guild_id == 0)
		{
			return false;
		}
		int currentDay = 0;
		// GetOpeningData gives the current day of the opening union cup; zero means no day is open.
		GuildCupSchedulesData openingData = GuildCupSchedulesDataManager.GetOpeningData(value.division_id, out currentDay);
		if (openingData == null || currentDay == 0)
		{
			return false;
		}
		string m_UnionLastPlayed = SaveDataManager.Data.m_UnionLastPlayed;
		DateTime result;
		if (!string.IsNullOrEmpty(m_UnionLastPlayed) && DateTime.TryParse(m_UnionLastPlayed, out result))
		{
			int day = openingData.GetDay(result);
			return currentDay != day;
		}
		return true;
	}

	private bool isCupEntry()
	{
		// Counts as entered when a saved entry type is nonzero or the current cup list holds a
		// cup_type of 1 or 2; a null list yields false through the ?. and == true.
		return SaveDataManager.Data.m_EntryCupType != 0 || (GameStateManager.GetEntryCupData()?.Exists((CurrentCup data) => ((int)data.cup_type == 1 || (int)data.cup_type == 2)) == true);
	}

	/// <summary>
	/// Badge 2 shows for an open daily training campaign, or for an abroad campaign when abroad is
	/// unlocked; &amp;&amp; skips the abroad check while it is locked.
	/// </summary>
	private void updateTrainingBadge()
	{
		bool dailyTrainingCampaignOpen = isOpeningDailyTrainingCampaign();
		bool abroadUnlocked = !BelleVoUtility.IsLockedAbroad();
		bool abroadCampaignOpen = abroadUnlocked && isOpeningAbroadCampaign();
		bool active = abroadCampaignOpen || dailyTrainingCampaignOpen;
		e_badges[2].SetActive(active);
	}

	private bool isOpeningDailyTrainingCampaign()
	{
		var dailyTrainingNormalCampaignTypeList = CampaignSchedulesDataManager.GetDailyTrainingNormalCampaignTypeList();
		var dailyTrainingBeginnerCampaignTypeList = CampaignSchedulesDataManager.GetDailyTrainingBeginnerCampaignTypeList();
		return isOpeningCampaign(dailyTrainingNormalCampaignTypeList, dailyTrainingBeginnerCampaignTypeList, SaveDataManager.Data.m_DailTrainingLastVisited);
	}

	/// <summary>
	/// Beginner types are added only for beginner targets. A schedule counts if its region is
	/// allowed, its type is listed and it is running now. With a valid last visit, it must also
	/// have started after that visit, its start converted to UTC zero first. With no valid visit,
	/// any running campaign counts.
	/// </summary>
	private bool isOpeningCampaign(IEnumerable<int> normal_types, IEnumerable<int> begginer_types, string last_visited_str)
	{
		var campaing_types = new System.Collections.Generic.List<int>(normal_types);
		if(GameStateManager.IsBeginnerCampaignTarget()) {
			campaing_types.AddRange(begginer_types);
		}
		DateTime last_visited_at;
		last_visited_at = new DateTime();
		bool is_valid_last_visited = false;
		if (!string.IsNullOrEmpty(last_visited_str) && DateTime.TryParse(last_visited_str, out last_visited_at)) {
			is_valid_last_visited = true;
		}
		bool result = CampaignSchedulesDataManager.AllData.Any((CampaignSchedulesData data) => {

			if (!data.IsOkRegionGroup())
			{
				return false;
			}
			if(!campaing_types.Any(id => id == data.campaign_type)) {
				return false;
			}
			if (!GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at))
			{
				return false;
			}
			if (!is_valid_last_visited)
			{
				return true;
			}
			if (string.IsNullOrEmpty(data.start_at))
			{
				return false;
			}
			DateTime dateTime;
			dateTime = new DateTime();
			if (!DateTime.TryParse(data.start_at, out dateTime))
			{
				return false;
			}
			dateTime = GameStateManager.ConvertTimeToUTCZero(data.time_zone_type, dateTime);
			if (dateTime > last_visited_at)
			{
				return true;
			}
			return false;
		}
		);
		return result;
	}
	
	/// <summary>
	/// Same rules as isOpeningCampaign, but the type must lie in the half-open range from the first
	/// constant up to, not including, the second.
	/// </summary>
	private bool isOpeningAbroadCampaign()
	{
		int _start = GameConstantDataManager.Get("CAMPAIGN_TYPE_ABROAD_TIME_REDUCTION").intValue;
		int _end = GameConstantDataManager.Get("CAMPAIGN_TYPE_CAREER_CLUB_MONEY").intValue;
		string m_AbroadLastVisited = SaveDataManager.Data.m_AbroadLastVisited;
		DateTime last_visited_at;
		last_visited_at = new DateTime();
		bool is_valid_last_visited = false;
		if (!string.IsNullOrEmpty(m_AbroadLastVisited) && DateTime.TryParse(m_AbroadLastVisited, out last_visited_at)) {
			is_valid_last_visited = true;
		}
		bool result = CampaignSchedulesDataManager.AllData.Any((CampaignSchedulesData data) => {
			if (!data.IsOkRegionGroup())
			{
				return false;
			}
			bool flag = data.campaign_type >= _start && data.campaign_type < _end;
			if (!flag)
			{
				return false;
			}
			if (!GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at))
			{
				return false;
			}
			if (!is_valid_last_visited)
			{
				return true;
			}
			if (string.IsNullOrEmpty(data.start_at))
			{
				return false;
			}
			DateTime dateTime;
			dateTime = new DateTime();
			if (!DateTime.TryParse(data.start_at, out dateTime))
			{
				return false;
			}
			dateTime = GameStateManager.ConvertTimeToUTCZero(data.time_zone_type, dateTime);
			if (dateTime > last_visited_at)
			{
				return true;
			}
			return false;
		});
		return result;
	}
	
	/// <summary>
	/// Disabling shows the blocking overlay and closes the panel at once; enabling only removes the
	/// overlay and leaves the panel closed.
	/// </summary>
	public void UpdateEnable(bool flag)
	{
		e_DisableObject.SetActive(!flag);
		if (!flag)
		{
			CloseMenu();
		}
	}

	private IEnumerator startOpenAnimation()
	{
		e_AnimationObjTransform.gameObject.SetActive(true);
		e_OnSelectedImage.gameObject.SetActive(false);
		// The panel starts as (1, 0, 1), fully collapsed in y, and the open tween grows it.
		e_AnimationObjTransform.localScale = Vector3.right + Vector3.forward;
		e_OpenTween.Play();
		iTween tween = e_AnimationObjTransform.GetComponent<iTween>();
		// The button image is hidden once the panel is 90% open, before the tween has fully
		// finished.
		while (e_AnimationObjTransform.localScale.y < 0.9f)
		{
			yield return null;
		}
		e_button_image.color = new Color(1f, 1f, 1f, 0f);
		while (tween != null && tween.isRunning)
		{
			yield return null;
		}
		m_isAnimationRunning = false;
	}

	private IEnumerator startCloseAnimation()
	{
		e_CloseTween.Play();
		iTween tween = e_AnimationObjTransform.GetComponent<iTween>();
		// The button image returns once y drops below 0.9; the panel is deactivated only after the
		// tween ends.
		while (e_AnimationObjTransform.localScale.y >= 0.9f)
		{
			yield return null;
		}
		e_button_image.color = Color.white;
		while (tween != null && tween.isRunning)
		{
			yield return null;
		}
		e_AnimationObjTransform.gameObject.SetActive(false);
		m_isAnimationRunning = false;
	}

	/// <summary>
	/// With disp_flag the cursor whose index equals tap_cursor shows and all others hide; without
	/// it every cursor hides.
	/// </summary>
	public void DispTapCursor(MenuCommon.FOOTER_MENUS tap_cursor, bool disp_flag = false)
	{
		for (int i = 0; i < e_TapCursor.Length; i++)
		{
			GameObject gameObject = e_TapCursor[i];
			bool active = disp_flag && (int)tap_cursor == i;
			gameObject.SetActive(active);
		}
		bool active2 = false;
		// The menu-button cursor shows only for a real menu outside the TOP scene, with tutorial
		// entry 11 zero, the panel closed and idle, and the footer not disabled.
		if (disp_flag && tap_cursor != MenuCommon.FOOTER_MENUS.NUM && SceneChanger.IsInstance && !SceneChanger.Instance.IsActive(SceneChanger.SceneName.TOP) && TutorialManager.GetInstance().GetButtonDisableValue()[11] == 0 && !m_isAnimationRunning && !m_isOpen && !e_DisableObject.activeSelf)
		{
			active2 = true;
		}
		e_MenuTapCursor.SetActive(active2);
	}

	public void UpdateButtonEnableByDisableButtonData(int[] block_data)
	{
		if (block_data == null)
		{
			return;
		}
		int footer_index = 12;
		// A zero entry enables its trigger. With 15 entries and 4 triggers, entries 12 to 14 drive
		// triggers 0 to 2 and trigger 3 is left as it is.
		for (int data_index = footer_index; data_index < block_data.Length && data_index < footer_index + e_EventTriggers.Length; data_index++)
		{
			bool enabled = block_data[data_index] == 0;
			int triggerIndex = data_index - footer_index;
			e_EventTriggers[triggerIndex].enabled = enabled;
		}
		// Entry 11 is read unconditionally, so block_data must hold at least 12 entries.
		e_MenuOpenButton.enabled = (block_data[11] == 0);
	}

	public void DisableButtons()
	{
		for (int i = 0; i < e_EventTriggers.Count(); i++)
		{
			// Unity's bool conversion skips null or destroyed triggers; they come back only
			// through UpdateButtonEnableByDisableButtonData.
			if ((bool)e_EventTriggers[i])
			{
				e_EventTriggers[i].enabled = false;
			}
		}
	}

	private bool isTutorial()
	{
		TutorialManager instance = TutorialManager.GetInstance();
		return instance.IsButtonDisable();
	}
}
