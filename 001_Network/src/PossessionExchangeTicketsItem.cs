/*
 * Shows one owned exchange ticket as a selectable toggle with a live remaining-time display.
 * SetParam looks up the ticket's item, stores the menu data and selection callback, joins the
 * toggle group, shows the owned count and icon, and starts a once-per-second coroutine. The
 * coroutine shows or hides the timer and its background objects, depending on whether the ticket
 * is within its time window and whether the timer wants to be displayed. OnEnable and OnDisable
 * start and stop that coroutine, and OnValueChange reports the item id when the toggle turns on.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PossessionExchangeTicketsItem : MonoBehaviour
{
	/// <summary>
	/// Seconds between remaining-time refreshes.
	/// </summary>
	private static readonly float REMAINING_TIME_UPDATE_INTERVAL = 1f;

	public RemainingTime e_remainingTime;

	public GameObject e_onRemainingTimeBgObj;

	public GameObject e_offRemainingTimeBgObj;

	public Text e_ticketNam;

	public RawImage e_costIcon;

	public GameObject e_onBgObj;

	public GameObject e_offBgObj;

	public Toggle e_toggle;

	public LabelToggle e_labelToggle;

	public int m_ItemId;

	private Action<int> m_onSelectCallback;

	private ExchangeTicketsMenuData m_menuData;

	/// <summary>
	/// Keeps the running coroutine so that it, and not another one, can be stopped.
	/// </summary>
	private IEnumerator m_updateRemainTime;

	private void OnEnable()
	{
		this.startUpdateRemainingTime();
	}

	private void OnDisable()
	{
		this.stopUpdateRemainingTime();
	}

	private void startUpdateRemainingTime()
	{
		// Stops any running loop first, so enabling and calling SetParam never leave two loops
		// updating the same timer.
		this.stopUpdateRemainingTime();
		this.m_updateRemainTime = this.updateRemainingTime();
		base.StartCoroutine(this.m_updateRemainTime);
	}

	private void stopUpdateRemainingTime()
	{
		if (this.m_updateRemainTime != null)
		{
			base.StopCoroutine(this.m_updateRemainTime);
			this.m_updateRemainTime = null;
		}
	}

	private IEnumerator updateRemainingTime()
	{
		while (true)
		{
			// Before SetParam supplies data, the loop just waits and checks again.
			if (this.m_menuData == null)
			{
				yield return new WaitForSeconds(PossessionExchangeTicketsItem.REMAINING_TIME_UPDATE_INTERVAL);
				continue;
			}
			TimeSpan remainingTime;
			bool isWithinTime = GameStateManager.IsWithinTheTime(this.m_menuData.TimeZoneType, this.m_menuData.StartAt, this.m_menuData.EndAt, out remainingTime);
			// Outside the time window the timer is zeroed and hidden, and the loop breaks, ending
			// the coroutine until it is restarted by OnEnable or SetParam.
			if (!isWithinTime)
			{
				this.e_remainingTime.SetTimer(0, true);
				this.e_onRemainingTimeBgObj.SetActive(false);
				this.e_offRemainingTimeBgObj.SetActive(false);
				this.e_remainingTime.gameObject.SetActive(false);
			}
			else
			{
				DateTime targetTime = GameStateManager.GetCurrentTime().Add(remainingTime);
				// The current time is read twice, so the result can differ from the original
				// remainingTime by the time elapsed between the two reads.
				remainingTime = targetTime - GameStateManager.GetCurrentTime();
				this.e_remainingTime.SetTimer(remainingTime, true);
				bool isDisplay = this.e_remainingTime.IsDisplay(remainingTime);
				if (isDisplay)
				{
					// The three objects are switched together only when visibility changes, not on
					// every tick.
					if (!this.e_remainingTime.gameObject.activeSelf)
					{
						this.e_onRemainingTimeBgObj.SetActive(true);
						this.e_offRemainingTimeBgObj.SetActive(true);
						this.e_remainingTime.gameObject.SetActive(true);
					}
				}
				else if (!isDisplay && this.e_remainingTime.gameObject.activeSelf)
				{
					this.e_onRemainingTimeBgObj.SetActive(false);
					this.e_offRemainingTimeBgObj.SetActive(false);
					this.e_remainingTime.gameObject.SetActive(false);
				}
				yield return new WaitForSeconds(PossessionExchangeTicketsItem.REMAINING_TIME_UPDATE_INTERVAL);
				continue;
			}
			break;
		}
		yield break;
	}

	public void SetParam(ExchangeTicketsMenuData menuData, ToggleGroup toggleGroup, Action<int> onSelectCallback)
	{
		ItemData itemData = ItemDataManager.Get(menuData.ExchangeTicketItemId);
		if (itemData == null)
		{
			// An unknown item id leaves all earlier state and the display unchanged.
			return;
		}
		this.m_menuData = menuData;
		this.m_ItemId = itemData.id;
		this.m_onSelectCallback = onSelectCallback;
		this.e_toggle.group = toggleGroup;
		this.e_remainingTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.DAY_1);
		// The timer starts zeroed and hidden until the first coroutine tick decides whether to
		// show it.
		this.e_remainingTime.SetTimer(0, true);
		this.e_onRemainingTimeBgObj.SetActive(false);
		this.e_offRemainingTimeBgObj.SetActive(false);
		this.e_remainingTime.gameObject.SetActive(false);
		this.startUpdateRemainingTime();
		// The possession text is built from StackCnt as it stands when SetParam runs, and does not
		// update later.
		this.e_ticketNam.text = TextFormatter.Format(TextDataManager.Change("MSG_TICKET_T_TICKET_POSSESSION02"), new object[]
		{
			menuData.StackCnt.ToString()
		});
		this.e_costIcon.texture = itemData.LoadIcon();
	}

	public void OnValueChange(bool isOn)
	{
		// The callback fires only when the toggle turns on, but the on and off backgrounds swap on
		// every change.
		if (this.m_onSelectCallback != null && isOn)
		{
			this.m_onSelectCallback(this.m_ItemId);
		}
		this.e_onBgObj.SetActive(isOn);
		this.e_offBgObj.SetActive(!isOn);
		this.e_labelToggle.UpdateView();
	}

	public void SelectToggle()
	{
		// Setting isOn raises the toggle's value-changed event when the value actually changes;
		// inside a ToggleGroup the group can switch its other toggles off.
		this.e_toggle.isOn = true;
	}
}
