/*
 * Extends the training experience window with cost, time and rate lines for one study abroad
 * choice. Awake fills the fixed labels from text keys. SetParam stores new values and redraws, and
 * ResetParam clears everything back to the placeholder state. For each line, SetDispParam shows
 * either the plain text or its blinking counterpart, colored red or yellow by the flags. Whenever
 * the player id is zero, the placeholder is shown instead of any values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class StudyAbroadExpWindow : TrainingExpWindow
{
	//素質UP判定
	public Text   e_CostText;
	public Text	 e_TimeText;
	public Text	 e_RateText;
	public Text	 e_RateLabelText;
	public Text	 e_RateLabelAnimeText;
	public Text	 e_ExpLabelText;

	public GameObject e_CostBlinkObject;
	public GameObject e_TimeBlinkObject;
	public GameObject e_RateBlinkObject;

	public Text	 e_CostBlinkText;
	public Text	 e_TimeBlinkText;
	public Text	 e_RateBlinkText;

	/// <summary>
	/// Zero means no player is set, and SetDispParam then shows only the placeholder text.
	/// </summary>
	private long m_PlayerId;
	private bool m_IsEnoughCost;
	private int m_Cost;
	private int m_TimeMin;
	private int m_Rate;
	/// <summary>
	/// Each special flag switches its line to the yellow blinking form.
	/// </summary>
	private bool m_IsSpecialCost;
	private bool m_IsSpecialTime;
	private bool m_IsSpecialRate;

	public override void Awake()
	{
		base.Awake();
		
		string str = string.Empty;

		//RATEラベル
		if (e_RateLabelText != null) {
			str = "MSG_STUDYABROAD_T_RATE";
			str = TextDataManager.Change (str);
			e_RateLabelText.text = str;
		}
	
		//EXPラベル
		if (e_ExpLabelText != null) {
			str = "MSG_COMMON_T_GETEXP";
			str = TextDataManager.Change (str);
			e_ExpLabelText.text = str;
		}
		
		//RATEラベル
		if (e_RateLabelAnimeText != null) {
			// The animated rate label uses the same key as the plain rate label.
			str = "MSG_STUDYABROAD_T_RATE";
			str = TextDataManager.Change (str);
			e_RateLabelAnimeText.text = str;
		}
	}

	public void ResetParam()
	{
		// Clears the base window's player and exp as well. Because m_PlayerId becomes 0, the
		// redraw shows the placeholder branch.
		SetExpWindowValue(0, 0);
		m_PlayerId = 0;
		m_Cost = -1;
		m_TimeMin = 0;
		m_Rate = 0;
		SetDispParam();
	}

	public void SetParam(long playerid, int expval, int cost, int time, int rate, bool isEnoughCost, 
		bool isSpecialCost, bool isSpecialTime, bool isSpecialRate)
	{
		// The base window gets the player id and exp first. SetDispParam is called last so that it
		// sees every new field.
		SetExpWindowValue(playerid, expval);
		m_PlayerId = playerid;
		m_IsEnoughCost = isEnoughCost;
		m_Cost = cost;
		m_TimeMin = time;
		m_Rate = rate;
		m_IsSpecialCost = isSpecialCost;
		m_IsSpecialTime = isSpecialTime;
		m_IsSpecialRate = isSpecialRate;
		SetDispParam ();
	}

	private void SetDispParam()
	{
		// The placeholder branch writes one string into the cost, time, rate and exp texts, shows
		// the plain texts and hides all three blink objects.
		if (m_PlayerId == 0) {
			string dummy_str = TextDataManager.Change ("MSG_COMMON_T_GAMEPOINT4");	// ----
			e_CostText.text = dummy_str;
			e_TimeText.text = dummy_str;
			e_RateText.text = dummy_str;
			e_ExpText.text = dummy_str;
			
			e_CostText.gameObject.SetActive (true);
			e_TimeText.gameObject.SetActive (true);
			e_RateText.gameObject.SetActive (true);
			e_CostBlinkObject.SetActive (false);
			e_TimeBlinkObject.SetActive (false);
			e_RateBlinkObject.SetActive (false);

			return;
		}


		if (e_CostText != null) {
			string cost_str = A.CommonUtil.Format (TextDataManager.Change("MSG_STUDYABROAD_T_USETICKET_NUM"), m_Cost);
			// Enough cost takes priority over special cost and shows in red. In the special-cost
			// branch, the plain cost text keeps whatever active state it already had.
			if (m_IsEnoughCost) {
				e_CostBlinkObject.SetActive (true);
				e_CostText.gameObject.SetActive (false);
				e_CostBlinkText.text = cost_str;
				e_CostBlinkText.color = GameCommonManager.TRAINING_TEXT_COLOR_RED;
			} else if (m_IsSpecialCost) {
				e_CostBlinkObject.SetActive (true);
				e_CostBlinkText.text = cost_str;
				e_CostBlinkText.color = GameCommonManager.TRAINING_TEXT_COLOR_YELLOW;
			} else {
				e_CostBlinkObject.SetActive (false);
				e_CostText.gameObject.SetActive (true);
				e_CostText.text = cost_str;
			}
		}
		
		if (e_TimeText != null) {
			string time_str = string.Empty;
			// Zero or negative minutes leave the time string empty for the format. For example, 90
			// minutes becomes a 1:30 TimeSpan, formatted with the ALWAYS type.
			if (m_TimeMin > 0) {
				TimeSpan time = TimeSpan.FromMinutes(m_TimeMin);
				time_str = RemainingTime.GetString(RemainingTime.RemainingType.ALWAYS, time, null, null, null);
			}
			string time_str2 = A.CommonUtil.Format (TextDataManager.Change ("MSG_STUDYABROAD_T_TIMELIMIT_NUM"), time_str);
			// Time and rate have only a yellow special form, with no red case.
			if (m_IsSpecialTime) {
				e_TimeBlinkObject.SetActive (true);
				e_TimeText.gameObject.SetActive (false);
				e_TimeBlinkText.text = time_str2;
				e_TimeBlinkText.color = GameCommonManager.TRAINING_TEXT_COLOR_YELLOW;
			} else {
				e_TimeBlinkObject.SetActive (false);
				e_TimeText.gameObject.SetActive (true);
				e_TimeText.text = time_str2;
			}
		}
		
		if (e_RateText != null) {
			// Same plain-or-blink choice as the time line, driven by m_IsSpecialRate alone.
			string rate_str = A.CommonUtil.Format (TextDataManager.Change ("MSG_STUDYABROAD_T_RATENUM"), m_Rate);
			if (m_IsSpecialRate) {
				e_RateBlinkObject.SetActive (true);
				e_RateText.gameObject.SetActive (false);
				e_RateBlinkText.text = rate_str;
				e_RateBlinkText.color = GameCommonManager.TRAINING_TEXT_COLOR_YELLOW;
			} else {
				e_RateBlinkObject.SetActive (false);
				e_RateText.gameObject.SetActive (true);
				e_RateText.text = rate_str;
			}
		}
	}

}
