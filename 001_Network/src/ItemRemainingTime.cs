/*
 * Shows the remaining time from a RemainingTime component as hours, minutes and seconds,
 * recomputed every frame. Once the three-minute warning is reached, it turns all digits and both
 * colons to the warning color. SetRemainingTime configures that component with the end time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// InGameTimer用ラベル表示
/// </summary>
public class ItemRemainingTime : MonoBehaviour
{
	public Text e_HourNumber = null;
	public Text e_MinuteNumber = null;
	public Text e_SecondNumber = null;
	public Image[] e_Colon = new Image[2];

	public RemainingTime m_RemainingTime = null;
	//--------------------------------
	void Start()
	{
	}

	//--------------------------------
	void Update()
	{
		if (m_RemainingTime == null)
		{
			return;
		}

		System.TimeSpan time = m_RemainingTime.GetRemainingTime();

		// Each negative part is shown as zero, so an end time that has passed reads 0, 00, 00.
		int day = 0;
		if (time.Days < 0)
		{
			day = 0;
		}
		else
		{
			day = time.Days;
		}
		int hour = 0;
		if (time.Hours < 0)
		{
			hour = 0;
		}
		else
		{
			hour = time.Hours;
		}
		int minute = 0;
		if (time.Minutes < 0)
		{
			minute = 0;
		}
		else
		{
			minute = time.Minutes;
		}
		int seconds = 0;
		if (time.Seconds < 0)
		{
			seconds = 0;
		}
		else
		{
			seconds = time.Seconds;
		}

		// Days are folded into the hour field, so 1 day 3 hours shows as 27. Minutes and seconds
		// are padded to two digits.
		e_HourNumber.text = "" + (hour + day * 24);
		e_MinuteNumber.text = (minute < 10 ? "0" : "") + minute;
		e_SecondNumber.text = (seconds < 10 ? "0" : "") + seconds;
		// Comparing against the current color means the colors are set only once. Nothing in this
		// class sets them back.
		if (e_HourNumber.color != m_RemainingTime.WARNING_TEXT_COLOR && m_RemainingTime.IsWarning(RemainingTime.WarningType.MINUTE_3))
		{
			//カウントダウンが終盤なら、色を変更
			Color color = m_RemainingTime.WARNING_TEXT_COLOR;
			e_HourNumber.color = color;
			e_MinuteNumber.color = color;
			e_SecondNumber.color = color;
			e_Colon[0].color = color;
			e_Colon[1].color = color;
		}
	}

	//--------------------------------
	public void SetRemainingTime(int _time_zone_type, string _end_time)
	{
		if (m_RemainingTime != null)
		{
			m_RemainingTime.SetType(RemainingTime.RemainingType.DETAIL_DAY_2, RemainingTime.WarningType.MINUTE_3);
			m_RemainingTime.SetTime(_time_zone_type, _end_time, false);
		}
	}
}
