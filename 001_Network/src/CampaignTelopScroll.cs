/*
 * Holds a list of campaign messages and shows them one at a time as a scrolling telop, looping
 * back to the first after the last. Messages are added directly or picked from the campaign
 * schedule data by division, active period and campaign type. startTelop then arms the state
 * machine that Update drives each frame. Each message slides in through the Animator, waits about
 * one second, scrolls left until it has fully passed the edge, and then the next index is started.
 * Entries flagged as timed also show a remaining-time string that is rebuilt once per second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// 開催中のイベントキャンペーンを流す
/// </summary>
public class CampaignTelopScroll : MonoBehaviour
{
	// テロップ管理定数
	public TelopManagerConstParam m_telopManagerConstParam = new TelopManagerConstParam();
	//テロップのマージン
	public float TELOP_MARGIN_OFFSET_START = 10.0f;
	// テロップ状態(通知)
	private TelopManagerConstParam.STATE m_telopState;

	//テロップ位置記憶
	private int m_index = 0;
	private float m_waitTime = 0;
	/// <summary>
	/// Left edge the text must pass in MOVE. It is set on leaving IN as minus the text width minus
	/// the end margin; for a 300-wide text and a margin of 20 it is -320.
	/// </summary>
	private float m_endPosX = 0;
	//位置座標
	private bool m_isDefault = false;
	/// <summary>
	/// Start position of the telop text, captured once on the first INIT: x is the background width
	/// and y keeps the text's own y. Every later INIT and every finished scroll reuses it, and
	/// AllClear resets to it.
	/// </summary>
	private Vector2 m_default_pos = new Vector2(0, 0);
	public Text e_TelopText = null;
	public RectTransform e_BgRect = null;
    public float TELOP_SLIDE_IN_TIME = 0.3f;
    public Animator e_TelopAnim = null;
    public AnimationControler e_TelopAnimCtrl = null;
    private static float UPDATE_TIME;
    /// <summary>
    /// Countdown in unscaled seconds until the timed text is rebuilt. It starts at 0, so the first
    /// UpdateTelop call refreshes at once.
    /// </summary>
    private float mUpdateTime;

	public class CampaignData
	{
		public string mText;
		public DateTime mEndTime;
		/// <summary>
		/// When true, mEndTime is the end of a countdown appended to the shown text; AddString
		/// always leaves it false.
		/// </summary>
		public bool mIsTime;

		public CampaignData()
		{
			mText = string.Empty;
			mEndTime = new DateTime();
			mIsTime = false;
		}
	}

	// キャンペーンテキストデータ
	private List<CampaignData> mCampaignData = new List<CampaignData>();

	// Update
	private void Update()
	{
		if (gameObject.activeInHierarchy == false)
		{
			return;
		}

		UpdateCampaignTelop();
	}

	/// <summary>
	/// 催事情報　文字列データを格納
	/// </summary>
	/// <param name="str"></param>
	public void AddString(string str)
	{
		CampaignData data = new CampaignData();
		data.mText = str;
		data.mEndTime = new DateTime();
		data.mIsTime = false;
		// Entries are only appended, so calling the Add methods again without AllClear keeps the
		// earlier ones and can repeat the same text.
		mCampaignData.Add(data);
	}

	/// <summary>
	/// リストクリア
	/// </summary>
	public void AllClear()
	{
		// NONE makes UpdateCampaignTelop do nothing. After the list is emptied, startTelop returns
		// early for every index until new entries are added.
		m_telopState = TelopManagerConstParam.STATE.NONE;
		e_TelopText.GetComponent<RectTransform>().anchoredPosition = m_default_pos;
		e_TelopText.text = string.Empty;
		mCampaignData.Clear();
	}

	/// <summary>
	/// 催事情報　CampaignData型を格納
	/// </summary>
	/// <param name="data"></param>
	public void AddData(CampaignData data)
	{
		mCampaignData.Add(data);
	}

	/// <summary>
	/// 催事情報　ID配列に一致するテキストを格納
	/// </summary>
	/// <param name="type_list"></param>
	public void AddType(string[] type_list)
	{
		// Both data managers must exist, otherwise nothing is added.
		if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.IsExistInstance == false ||
			DataBase.ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.IsExistInstance == false)
		{
			return;
		}

		CampaignSchedulesData[] data_array = CampaignSchedulesDataManager.AllDataToArray();
		if (data_array != null)
		{
			foreach (CampaignSchedulesData camp_sche_data in data_array)
			{
				if (camp_sche_data == null)
				{
					continue;
				}

				// A division_id of 0 applies to every division; any other value must match the
				// current user's division.
				if (camp_sche_data.division_id != 0 && camp_sche_data.division_id != GameStateManager.mUserData.mValue.division_id)
				{
					continue;
				}

				if (GameStateManager.IsWithinTheTime(camp_sche_data.time_zone_type, camp_sche_data.start_at, camp_sche_data.end_at) == false)
				{
					continue;
				}

				if (type_list != null)
				{
					foreach (string type in type_list)
					{
						// Each type name is looked up as a game constant to get its numeric
						// campaign type. The schedule is compared with the listed types until the
						// first match, and the break keeps one schedule from being added twice.
						int type_id = GameConstantDataManager.Get(type).intValue;
						if (camp_sche_data.campaign_type != type_id)
						{
							continue;
						}
						AddString(camp_sche_data.text);
						break;
					}
				}
				else
				{
					// A null type_list accepts every schedule that passed the division and period
					// checks.
					AddString(camp_sche_data.text);
				}
			}
		}
	}

	/// <summary>
	/// 催事情報　ID配列に一致するテキストを格納 (ENUM版)
	/// ENUMは CampaignSchedulesData.CAMPAIGN_TYPE
	/// </summary>
	/// <param name="type_list"></param>
	public void AddType(int[] type_list)
	{
		// Same filtering as the string overload, except that the types are compared as integers
		// with no constant lookup.
		if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.IsExistInstance == false ||
			DataBase.ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.IsExistInstance == false)
		{
			return;
		}

		CampaignSchedulesData[] data_array = CampaignSchedulesDataManager.AllDataToArray();
		if (data_array != null)
		{
			foreach (CampaignSchedulesData camp_sche_data in data_array)
			{
				if (camp_sche_data == null)
				{
					continue;
				}

				if (camp_sche_data.division_id != 0 && camp_sche_data.division_id != GameStateManager.mUserData.mValue.division_id)
				{
					continue;
				}

				if (GameStateManager.IsWithinTheTime(camp_sche_data.time_zone_type, camp_sche_data.start_at, camp_sche_data.end_at) == false)
				{
					continue;
				}

				if (type_list != null)
				{
					foreach (int type in type_list)
					{
						if (camp_sche_data.campaign_type != type)
						{
							continue;
						}
						AddString(camp_sche_data.text);
						break;
					}
				}
				else
				{
					AddString(camp_sche_data.text);
				}
			}
		}
	}

	public int Count()
	{
		int count = 0;
		if (mCampaignData != null)
		{
			count = mCampaignData.Count;
		}
		return count;
	}

    // テロップ開始
	public void startTelop(int index)
	{
		// インデックス値がおかしい
		if (index >= mCampaignData.Count)
		{
			return;
		}

		m_telopState = TelopManagerConstParam.STATE.INIT;
		// m_index must be set before the text is built, because AddTimeString reads m_index and
		// not the parameter.
		m_index = index;

		if (mCampaignData[m_index].mIsTime == false)
		{
			e_TelopText.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING_T_CAMPAIGN"), mCampaignData[index].mText);
		}
		else
		{
			e_TelopText.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING_T_CAMPAIGN"), mCampaignData[index].mText + AddTimeString());
		}
		// Kept hidden until the INIT step moves it to the start position and shows it, so the new
		// text never appears at its old position.
		e_TelopText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true only for a timed entry whose end time is already before the current game time.
	/// Out-of-range indices and untimed entries give false.
	/// </summary>
	private bool IsTimeEnd(int index)
	{
		bool ret = false;
		if (index < 0 || index >= mCampaignData.Count)
		{
			return ret;
		}
		
		if (mCampaignData[index].mIsTime == false)
		{
			return ret;
		}

		DateTime currentTime = GameStateManager.GetCurrentTime();

		if ((mCampaignData[index].mEndTime - currentTime).TotalSeconds < 0)
		{
			ret = true;
		}

		return ret;
	}

	private string AddTimeString()
	{
		string sTime = string.Empty;
		if (mCampaignData[m_index].mIsTime == false)
		{
			return sTime;
		}

		DateTime currentTime = GameStateManager.GetCurrentTime();
		TimeSpan span = mCampaignData[m_index].mEndTime - currentTime;
		if (span.TotalSeconds < 0)
		{
			// A past end time is clamped to zero, so the countdown reads zero and never goes
			// negative.
			span = new TimeSpan(0);
		}
		// The span is added to DateTime(0) so it can be formatted with a date-time pattern; the
		// hour field is replaced with the total hours so spans of a day or more are shown in full.
		string time_pattern = System.Text.RegularExpressions.Regex.Replace(GameCommonManager.GetElapsedHMS(), "H+", m => "'" + ((int)span.TotalHours).ToString(new string('0', m.Length)) + "'");
		// For a span of 1 day 2 hours, a run of two H becomes the literal '26', whereas the hour
		// field on its own would print 02.
		string time_text = new DateTime(0).Add(span).ToString(time_pattern);
		sTime = string.Format(TextDataManager.Change("MSG_GAME_B_EVENTTIME"), time_text);

		return sTime;
	}

	private void UpdateTelop()
	{
		if (mCampaignData[m_index].mIsTime == false)
		{
			return;
		}

		// Unscaled time keeps the countdown text refreshing even when Time.timeScale is 0.
		mUpdateTime -= Time.unscaledDeltaTime;

		if (mUpdateTime > 0)
		{
			return;
		}

		mUpdateTime = 1f;
		e_TelopText.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING_T_CAMPAIGN"), mCampaignData[m_index].mText) + AddTimeString();
	}

	// テロップ処理
	private void UpdateCampaignTelop()
	{
		switch (m_telopState)
		{
		case TelopManagerConstParam.STATE.NONE:
			break;
		case TelopManagerConstParam.STATE.INIT:
			m_telopState = TelopManagerConstParam.STATE.IN;
			//位置を退避
			if (m_isDefault == false)
			{
			    m_isDefault = true;
			    m_default_pos = new Vector2(e_BgRect.rect.width, e_TelopText.GetComponent<RectTransform>().anchoredPosition.y);
			}

			e_TelopText.GetComponent<RectTransform>().anchoredPosition = m_default_pos;
			e_TelopText.gameObject.SetActive(true);
            e_TelopAnim.enabled = true;
            e_TelopAnim.Play("In");
            // The IN state waits for the controller's m_IsFinish flag. It is cleared here so a
            // finish left over from the previous message cannot end the new slide-in at once.
            e_TelopAnimCtrl.m_IsFinish = false;
			break;
        case TelopManagerConstParam.STATE.IN:
            UpdateTelop();
            if (e_TelopAnimCtrl.m_IsFinish)
            {
                e_TelopAnim.Play("Wait");
                m_waitTime = m_telopManagerConstParam.TELOP_WAIT_TIME;
                m_telopState = TelopManagerConstParam.STATE.WAIT;
                // The end position is measured here, after the new text is shown, so it uses that
                // text's width.
                m_endPosX = -(e_TelopText.GetComponent<RectTransform>().sizeDelta.x + m_telopManagerConstParam.TELOP_MARGIN_OFFSET_END);
            }
            break;
		case TelopManagerConstParam.STATE.WAIT:
			UpdateTelop();
			// The wait starts at TELOP_WAIT_TIME and each frame loses TELOP_WAIT_TIME times the
			// frame time, so it ends after about one second of scaled time whatever the constant
			// is. For example, with a constant of 3 and one-second frames, 3 - 3 reaches 0 after
			// one second.
			m_waitTime -= m_telopManagerConstParam.TELOP_WAIT_TIME * Time.deltaTime;
			if (m_waitTime < 0)
			{
				m_telopState = TelopManagerConstParam.STATE.MOVE;
                // With the Animator disabled, only the MOVE step below moves the text from here
                // on.
                e_TelopAnim.enabled = false;
			}
			break;
		case TelopManagerConstParam.STATE.MOVE:
			UpdateTelop();
			// Moves the text left by TELOP_MOVE_WIDTH units per second of scaled time.
			e_TelopText.GetComponent<RectTransform>().anchoredPosition -= Vector2.right * m_telopManagerConstParam.TELOP_MOVE_WIDTH * Time.deltaTime;
			if (e_TelopText.GetComponent<RectTransform>().anchoredPosition.x < m_endPosX)
			{
				m_telopState = TelopManagerConstParam.STATE.NEXT_SETTING;
				// Puts the text back at the start position before the next message begins.
				e_TelopText.GetComponent<RectTransform>().anchoredPosition = m_default_pos;
			}
			break;
		case TelopManagerConstParam.STATE.NEXT_SETTING:
			// Wraps to 0 after the last entry. AllClear switches the state to NONE when it empties
			// the list, so this step is not reached after AllClear.
			m_index = (m_index + 1) % mCampaignData.Count; //リストループ
			startTelop(m_index);
			break;
		}
	}
}
