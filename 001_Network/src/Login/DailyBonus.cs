/*
 * Shows one day of the daily login bonus: a localized day label, highlighted when it is today, and
 * clones of eBonusItem for that day's reward items under eLayout. Init fills the view and m_items,
 * and Clear destroys the clones and blanks the label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Login
{
	public class DailyBonus : MonoBehaviour
	{
		public GridLayoutGroup eLayout;

		public Text eDayText;

		public BonusItem eBonusItem;

		public int eBonusItemCount = 2;

		private List<BonusItem> m_items = null;

		/// <summary>
		/// Text keys looked up by the days argument; indices 0 and 1 both give the day-one key, and
		/// days at or beyond the length leave the label unchanged.
		/// </summary>
		private readonly string[] LOGBO_DAYS = new string[]
		{
			"MSG_LOGBO_DAY_1",
			"MSG_LOGBO_DAY_1",
			"MSG_LOGBO_DAY_2",
			"MSG_LOGBO_DAY_3",
			"MSG_LOGBO_DAY_4",
			"MSG_LOGBO_DAY_5"
		};

		private void OnApplicationQuit()
		{
			Object.Destroy(this);
		}

		public void Clear()
		{
			if (this.m_items != null)
			{
				for (int i = 0; i < this.m_items.Count; i++)
				{
					if (this.m_items[i] != null)
					{
						this.m_items[i].Clear();
						Object.Destroy(this.m_items[i].gameObject);
						this.m_items[i] = null;
					}
				}
				this.m_items = null;
			}
			if (this.eDayText != null)
			{
				this.eDayText.text = string.Empty;
			}
		}

		public void Init(LoginBonusDaily daily, int days, bool today = false, bool visible = true, bool anime = false, bool immediate = false)
		{
			if (this.eDayText != null && this.LOGBO_DAYS != null && this.LOGBO_DAYS.Length > days)
			{
				this.eDayText.text = TextDataManager.Change(this.LOGBO_DAYS[days]);
				this.eDayText.color = ((!today) ? Color.white : Color.yellow);
			}
			RectTransform component = base.GetComponent<RectTransform>();
			if (component != null)
			{
				// Resets z depth and scale while keeping the x and y position.
				component.localPosition = new Vector3(component.localPosition.x, component.localPosition.y, 0f);
				component.localScale = Vector3.one;
			}
			if (daily != null && daily.login_bonus_item != null)
			{
				this.m_items = new List<BonusItem>();
				for (int i = 0; i < daily.login_bonus_item.Count; i++)
				{
					LoginItem loginItem = daily.login_bonus_item[i];
					if (loginItem != null && loginItem != null && this.eBonusItem != null)
					{
						BonusItem bonusItem = Object.Instantiate<BonusItem>(this.eBonusItem);
						if (bonusItem != null)
						{
							if (this.eLayout != null)
							{
								bonusItem.transform.SetParent(this.eLayout.transform);
							}
							bonusItem.gameObject.SetActive(true);
							bonusItem.Init(loginItem, visible, anime, immediate);
							this.m_items.Add(bonusItem);
						}
						// Stops once eBonusItemCount clones exist, so with the default of 2 a day
						// listing 5 items shows only the first 2.
						if (this.m_items.Count >= this.eBonusItemCount)
						{
							break;
						}
					}
				}
			}
		}
	}
}
