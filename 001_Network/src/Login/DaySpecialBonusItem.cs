/*
 * Drives one day's slot in a special login-bonus row. SetParam stores the reward list, the day
 * number and the days left, then sets the label, the locked and unlocked images, the award icon
 * and the count text from those values. The slot's GameObject stays hidden unless setup succeeds.
 * A click on the slot opens a profile window, an item dialog or an award dialog, depending on how
 * many rewards there are and their target type. Coroutines play the unlock effects, and two
 * getters return image positions for effects placed elsewhere.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Login
{
	public class DaySpecialBonusItem : MonoBehaviourBase
	{
		[SerializeField]
		private Text e_dayText = null;
		[SerializeField]
		private GameObject e_dayBubbleLinkObj = null;
		[SerializeField]
		private Image e_dayBubbleLinkLockedImage = null;
		[SerializeField]
		private Image e_dayBubbleLinkUnlockedImage = null;
		[SerializeField]
		private RectTransform e_dayBubbleLinkUnlockedImageRect = null;
		[SerializeField]
		private Image e_dayBubbleLockedImage = null;
		[SerializeField]
		private Image e_dayBubbleUnlockedImage = null;
		[SerializeField]
		private Image e_dayBubbleLockedLightImage = null;
		[SerializeField]
		private Image e_checkImage = null;
		[SerializeField]
		private Image e_bonusItemLockedImage = null;
		[SerializeField]
		private Image e_bonusItemUnlockedImage = null;
		[SerializeField]
		private Button e_button = null;
		[SerializeField]
		private AwardIcon e_awardIcon = null;
		[SerializeField]
		private Text e_itemCntText = null;
		[SerializeField]
		private Image e_light = null;
		[SerializeField]
		private RectTransform e_lightRect = null;
		/// <summary>
		/// Kept by initUI so that a later click can rebuild the dialog from the same data;
		/// serialized, so it also shows in the Inspector.
		/// </summary>
		[SerializeField]
		private List<LoginItem> m_loginBonusList = null;
		[SerializeField]
		private int m_bonusDay = 0;
		/// <summary>
		/// Zero or less means the reward is already earned; a positive value is shown as the number
		/// of days still needed.
		/// </summary>
		[SerializeField]
		private int m_daysLeftBonus = 0;

		/// <summary>
		/// Returns false and leaves the slot hidden when the list is null or empty. Otherwise it
		/// returns true after making the slot visible again.
		/// </summary>
		private bool initUI(List<LoginItem> login_item_list, int bonus_day, int days_left_bonus, bool is_enable_button, bool is_done, bool is_done_next, bool is_disp_link)
		{
			// Hiding the slot first means an early return on an empty list leaves it invisible
			// rather than showing stale content.
			if (CachedG != null && CachedG.activeSelf)
			{
				CachedG.SetActive(false);
			}
			if (login_item_list == null || login_item_list.Count <= 0)
			{
				return false;
			}
			m_loginBonusList = login_item_list;
			// Only the first entry drives the icon and the count text, even when the list holds
			// several rewards.
			LoginItem loginItem = login_item_list[0];
			m_bonusDay = bonus_day;
			m_daysLeftBonus = days_left_bonus;
			if (e_dayText != null)
			{
				e_dayText.text = string.Format(TextDataManager.Change("MSG_LOGBO_T_DAY_NUM"), m_bonusDay);
			}
			if (e_dayBubbleLinkObj != null)
			{
				if (is_disp_link)
				{
					if (!e_dayBubbleLinkObj.activeSelf)
					{
						e_dayBubbleLinkObj.SetActive(true);
					}
				}
				else if (e_dayBubbleLinkObj.activeSelf)
				{
					e_dayBubbleLinkObj.SetActive(false);
				}
			}
			if (e_dayBubbleLinkLockedImage != null && e_dayBubbleLinkUnlockedImage != null)
			{
				// is_done_next drives the link image, while is_done drives the day bubble and the
				// item. A link can therefore unlock independently of its own day.
				if (is_done_next)
				{
					if (e_dayBubbleLinkLockedImage.enabled)
					{
						e_dayBubbleLinkLockedImage.enabled = false;
					}
					if (!e_dayBubbleLinkUnlockedImage.enabled)
					{
						e_dayBubbleLinkUnlockedImage.enabled = true;
					}
				}
				else
				{
					if (!e_dayBubbleLinkLockedImage.enabled)
					{
						e_dayBubbleLinkLockedImage.enabled = true;
					}
					if (e_dayBubbleLinkUnlockedImage.enabled)
					{
						e_dayBubbleLinkUnlockedImage.enabled = false;
					}
				}
			}
			// This block needs all three images. The locked light is always switched off here, and
			// FadeOutDayLight turns it on again for its effect.
			if (e_dayBubbleLockedImage != null && e_dayBubbleUnlockedImage != null && e_dayBubbleLockedLightImage != null)
			{
				if (is_done)
				{
					if (e_dayBubbleLockedImage.enabled)
					{
						e_dayBubbleLockedImage.enabled = false;
					}
					if (!e_dayBubbleUnlockedImage.enabled)
					{
						e_dayBubbleUnlockedImage.enabled = true;
					}
				}
				else
				{
					if (!e_dayBubbleLockedImage.enabled)
					{
						e_dayBubbleLockedImage.enabled = true;
					}
					if (e_dayBubbleUnlockedImage.enabled)
					{
						e_dayBubbleUnlockedImage.enabled = false;
					}
				}
				if (e_dayBubbleLockedLightImage.enabled)
				{
					e_dayBubbleLockedLightImage.enabled = false;
				}
			}
			// The check mark follows is_done together with the unlocked item image.
			// SetEnabledCheck can later change the check mark alone.
			if (e_checkImage != null && e_bonusItemLockedImage != null && e_bonusItemUnlockedImage != null)
			{
				if (is_done)
				{
					if (e_bonusItemLockedImage.enabled)
					{
						e_bonusItemLockedImage.enabled = false;
					}
					if (!e_bonusItemUnlockedImage.enabled)
					{
						e_bonusItemUnlockedImage.enabled = true;
					}
					if (!e_checkImage.enabled)
					{
						e_checkImage.enabled = true;
					}
				}
				else
				{
					if (!e_bonusItemLockedImage.enabled)
					{
						e_bonusItemLockedImage.enabled = true;
					}
					if (e_bonusItemUnlockedImage.enabled)
					{
						e_bonusItemUnlockedImage.enabled = false;
					}
					if (e_checkImage.enabled)
					{
						e_checkImage.enabled = false;
					}
				}
			}
			// The button's enabled flag is written only when it differs from the requested state.
			if (e_button != null && e_button.enabled != is_enable_button)
			{
				e_button.enabled = is_enable_button;
			}
			if (e_awardIcon != null)
			{
				// The icon is disabled before SetParam. If SetParam throws, the exception is
				// caught and the icon stays disabled instead of half set up.
				try
				{
					e_awardIcon.SetEnable(false);
					e_awardIcon.SetParam(loginItem);
				}
				catch (Exception)
				{
					e_awardIcon.SetEnable(false);
				}
			}
			if (e_itemCntText != null)
			{
				// Both footballer target types use the level format for cnt; every other type
				// shows cnt as an amount.
				if (loginItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue || loginItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
				{
					e_itemCntText.text = string.Format(TextDataManager.Change("MSG_LOGBO_T_REWARD_LEVEL"), loginItem.cnt);
				}
				else
				{
					e_itemCntText.text = string.Format(TextDataManager.Change("MSG_LOGBO_T_REWARD_NUM"), loginItem.cnt);
				}
			}
			// The light is off after setup; MoveLight shows it only while its sweep runs.
			if (e_light != null && e_light.enabled)
			{
				e_light.enabled = false;
			}
			if (CachedG != null && !CachedG.activeSelf)
			{
				CachedG.SetActive(true);
			}
			return true;
		}

		public bool SetParam(List<LoginItem> login_item_list, int bonus_day, int days_left_bonus, bool is_enable_button, bool is_done, bool is_done_next, bool is_disp_link)
		{
			return this.initUI(login_item_list, bonus_day, days_left_bonus, is_enable_button, is_done, is_done_next, is_disp_link);
		}

		public void OnClickButtonBonusItem()
		{
			this.showBonusItem();
		}

		/// <summary>
		/// Builds the sub-info line first: CHECKED with a done text when m_daysLeftBonus is 0 or
		/// less, otherwise DEFAULT with the day count inserted into the text.
		/// </summary>
		private void showBonusItem()
		{
			if (m_loginBonusList == null || m_loginBonusList.Count <= 0)
			{
				return;
			}
			AwardIcon.SubInfo subInfo = new AwardIcon.SubInfo();
			if (m_daysLeftBonus <= 0)
			{
				subInfo.m_Type = AwardIcon.SubInfoType.CHECKED;
				subInfo.m_InfoText = TextDataManager.Change("MSG_LOGBO_T_REWARD_DONE");
			}
			else
			{
				subInfo.m_Type = AwardIcon.SubInfoType.DEFAULT;
				subInfo.m_InfoText = string.Format(TextDataManager.Change("MSG_LOGBO_T_REWARD_NOT_DONE"), m_daysLeftBonus);
			}
			// Because an empty list returns earlier, this branch means exactly one reward.
			if (m_loginBonusList.Count <= 1)
			{
				LoginItem loginItem = m_loginBonusList[0];
				if (loginItem == null)
				{
					return;
				}
				if (!BelleVoUtility.IsValidAwardItem(loginItem))
				{
					return;
				}
				// Footballer rewards open a profile window that deletes itself from its own close
				// callback.
				if (loginItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue || loginItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
				{
					subInfo.m_Cnt = loginItem.cnt;
					ProfileWindow profile_window = ProfileWindow.InstantiateProfileWindow();
					if (profile_window != null)
					{
						profile_window.gameObject.SetActive(true);
						profile_window.Init(loginItem.target_type, loginItem.target_value, loginItem.cnt, delegate(Player _player)
						{
							ProfileWindow.DeleteProfileWindow(profile_window);
						}, ProfileWindow.Type.AWARD, false, (UserBox)null, subInfo);
					}
				}
				else if (loginItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
				{
					subInfo.m_Cnt = loginItem.cnt;
					ItemStack item = new ItemStack(loginItem.target_value, loginItem.cnt);
					DialogManager.mInstance.CallItemUseSell(ItemDialog.ButtonType.Ok, item, (Dialog dialog, int result) => { }, subInfo);
					Sound.PlayDecideSE();
				}
			}
			else
			{
				// Invalid entries are dropped. If none remain, nothing opens; otherwise the dialog
				// title names m_bonusDay.
				List<LoginItem> list = new List<LoginItem>();
				foreach (LoginItem item2 in m_loginBonusList)
				{
					if (BelleVoUtility.IsValidAwardItem(item2))
					{
						list.Add(item2);
					}
				}
				if (list.Count <= 0)
				{
					return;
				}
				DialogManager.mInstance.CallAwardDialog(TextDataManager.Change("MSG_LOGBO_T_SPECIAL_AWARD_DIALOG_TITLE"), string.Format(TextDataManager.Change("MSG_LOGBO_T_SPECIAL_AWARD_DIALOG_MESSAGE"), m_bonusDay), BelleVoUtility.GetItemParams(list), (Dialog dialog, int result) => { }, subInfo);
				Sound.PlayDecideSE();
			}
		}

		/// <summary>
		/// Vector3.zero when the image is missing, which cannot be told apart from a real world
		/// origin.
		/// </summary>
		public Vector3 GetBonusItemPosition()
		{
			if (e_bonusItemUnlockedImage == null)
			{
				return Vector3.zero;
			}
			return e_bonusItemUnlockedImage.rectTransform.position;
		}

		public Vector3 GetCheckPosition()
		{
			if (e_checkImage == null)
			{
				return Vector3.zero;
			}
			return e_checkImage.rectTransform.position;
		}

		public void SetEnabledCheck(bool is_enabled)
		{
			if (e_checkImage == null)
			{
				return;
			}
			if (e_checkImage.enabled != is_enabled)
			{
				e_checkImage.enabled = is_enabled;
			}
		}

		/// <summary>
		/// Puts the slot back at its parent's origin, for example after a move effect.
		/// </summary>
		public void ResetPosition()
		{
			if (CachedT == null)
			{
				return;
			}
			CachedT.localPosition = Vector3.zero;
		}

		/// <summary>
		/// Slides the unlocked link along x from -12 to 0 over duration seconds, keeping y. Each
		/// frame r = elapsed / duration. For example, with duration 0.5, 0.25 s in gives r = 0.5
		/// before easing. The final call with 1 lands exactly on the end value, because the last
		/// loop frame has r below 1. If duration is 0 or less, the loop is skipped and the image
		/// snaps to x = 0.
		/// </summary>
		public IEnumerator MoveUnlockBubbleLink(float duration, iTween.EaseType ease_type)
		{
			if (e_dayBubbleLinkUnlockedImage != null && e_dayBubbleLinkUnlockedImageRect != null)
			{
				float start_x = -12f;
				float end_x = 0f;
				Action<float> change_position = delegate(float r)
				{
					e_dayBubbleLinkUnlockedImageRect.anchoredPosition = new Vector2(iTweenUtility.GetEasingValue(ease_type, start_x, end_x, r), e_dayBubbleLinkUnlockedImageRect.anchoredPosition.y);
				};
				change_position(0f);
				if (!e_dayBubbleLinkUnlockedImage.enabled)
				{
					e_dayBubbleLinkUnlockedImage.enabled = true;
				}
				float begin_time = Time.time;
				float end_time = begin_time + duration;
				float scale = end_time - begin_time;
				float r2 = 0f;
				while (Time.time < end_time)
				{
					r2 = (Time.time - begin_time) / scale;
					change_position(r2);
					yield return null;
				}
				change_position(1f);
			}
		}

		/// <summary>
		/// Fades the unlocked item's alpha from 0 to 1 and keeps the RGB it had when the coroutine
		/// started. Setting alpha 0 before enabling the image avoids a one-frame flash at full
		/// opacity.
		/// </summary>
		public IEnumerator FadeInUnlockItem(float duration, iTween.EaseType ease_type)
		{
			if (e_bonusItemUnlockedImage != null)
			{
				Color item_color = e_bonusItemUnlockedImage.color;
				Action<float> change_color = delegate(float r)
				{
					item_color.a = iTweenUtility.GetEasingValue(ease_type, 0f, 1f, r);
					e_bonusItemUnlockedImage.color = item_color;
				};
				change_color(0f);
				if (!e_bonusItemUnlockedImage.enabled)
				{
					e_bonusItemUnlockedImage.enabled = true;
				}
				float begin_time = Time.time;
				float end_time = begin_time + duration;
				float scale = end_time - begin_time;
				float r2 = 0f;
				while (Time.time < end_time)
				{
					r2 = (Time.time - begin_time) / scale;
					change_color(r2);
					yield return null;
				}
				change_color(1f);
			}
		}

		/// <summary>
		/// Fades in the unlocked day bubble while the light sweeps its y from -100 to 100 with the
		/// same eased ratio. The light is disabled again once the sweep ends.
		/// </summary>
		public IEnumerator MoveLight(float duration, iTween.EaseType ease_type)
		{
			if (e_dayBubbleUnlockedImage != null && e_light != null && e_lightRect != null)
			{
				Color day_color = e_dayBubbleUnlockedImage.color;
				Action<float> change_day_color = delegate(float r)
				{
					day_color.a = iTweenUtility.GetEasingValue(ease_type, 0f, 1f, r);
					e_dayBubbleUnlockedImage.color = day_color;
				};
				float start_y = -100f;
				float end_y = 100f;
				Action<float> change_position = delegate(float r)
				{
					e_lightRect.anchoredPosition = new Vector2(e_lightRect.anchoredPosition.x, iTweenUtility.GetEasingValue(ease_type, start_y, end_y, r));
				};
				change_day_color(0f);
				change_position(0f);
				if (!e_dayBubbleUnlockedImage.enabled)
				{
					e_dayBubbleUnlockedImage.enabled = true;
				}
				if (!e_light.enabled)
				{
					e_light.enabled = true;
				}
				float begin_time = Time.time;
				float end_time = begin_time + duration;
				float scale = end_time - begin_time;
				float r2 = 0f;
				while (Time.time < end_time)
				{
					r2 = (Time.time - begin_time) / scale;
					change_day_color(r2);
					change_position(r2);
					yield return null;
				}
				change_day_color(1f);
				change_position(1f);
				if (e_light.enabled)
				{
					e_light.enabled = false;
				}
			}
		}

		/// <summary>
		/// Runs the fade from alpha 1 to 0 `times` times. Each pass restarts r at 0, so the light
		/// jumps back to full alpha, giving a blink.
		/// </summary>
		public IEnumerator FadeOutDayLight(float duration, iTween.EaseType ease_type, int times)
		{
			if (e_dayBubbleLockedLightImage != null)
			{
				Color light_color = e_dayBubbleLockedLightImage.color;
				Action<float> change_color = delegate(float r)
				{
					light_color.a = iTweenUtility.GetEasingValue(ease_type, 1f, 0f, r);
					e_dayBubbleLockedLightImage.color = light_color;
				};
				change_color(0f);
				if (!e_dayBubbleLockedLightImage.enabled)
				{
					e_dayBubbleLockedLightImage.enabled = true;
				}
				// With `times` at 0 or less, the loop is skipped: the light ends at alpha 0 and
				// disabled without visibly fading.
				for (int i = 0; i < times; i++)
				{
					float begin_time = Time.time;
					float end_time = begin_time + duration;
					float scale = end_time - begin_time;
					float r2 = 0f;
					while (Time.time < end_time)
					{
						r2 = (Time.time - begin_time) / scale;
						change_color(r2);
						yield return null;
					}
				}
				// Passes end on the last frame before r reaches 1, so this call forces the fully
				// faded value before the image is switched off.
				change_color(1f);
				if (e_dayBubbleLockedLightImage.enabled)
				{
					e_dayBubbleLockedLightImage.enabled = false;
				}
			}
		}
	}
}
