/*
 * One row of the division list. SetParam fills the flag, emblem, team name, club level, division
 * image and text, and last play time from a DivisionPanelParam, hiding parts whose value is -1.
 * The button passes the stored division id back to the owning DivisionSelectDialog, which SetParam
 * must have set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DivisionSelectPanel : MonoBehaviour
{
	private DivisionSelectDialog	mDivisionSelectDialog;

	public GameObject eImageFlag;
	public GameObject eImageEmblem;
	public UnityEngine.UI.Text		  eTextTeamName;
	public UnityEngine.UI.Text		  eTextOS;
	public UnityEngine.UI.Text		  eTextClubLV;
	public GameObject eDivision;
	public UnityEngine.UI.Text		  eTextDiv;
	public GameObject eBaseText;
	public UnityEngine.UI.Text		  eTextLastTime;
	public UnityEngine.UI.Text		  eTextLastTimeNumber;

	public LockLabelButton eChangeBtn;
	
	private int mDivisionId;
	
	/// <summary>
	/// Plain data carrier; -1 in flag, emblem or club level marks a division without user data.
	/// </summary>
	public class DivisionPanelParam
	{
		public int mFlagId;
		public int mEmblemId;
		public string mTeamName;
		public int mOsId;
		public int mClubLevel;
		public int mDivisionId;
		public string mLastPlayTime;
	}

	// Use this for initialization
	private void Start ()
	{
	
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}

	public void SetParam(DivisionSelectDialog dialog, DivisionPanelParam param)
	{
		// A null param leaves the dialog link unset, so OnButtonClick then does nothing.
		if (param == null)
		{
			return;
		}

		mDivisionSelectDialog = dialog;

		if (param.mFlagId != -1)
		{
			GameCommonManager.SetNationalityImage(eImageFlag, param.mFlagId, true);
		}
		else
		{
			eImageFlag.gameObject.SetActive(false);
		}

		if (param.mEmblemId != -1)
		{
			GameCommonManager.SetEmblemItemImage(eImageEmblem, param.mEmblemId, true);
		}
		else
		{
			eImageEmblem.gameObject.SetActive(false);
		}

		if (eTextTeamName != null)
		{
			string teamName = "";
			teamName = TextDataManager.Change("MSG_DIVSELECT_T_003").FormatWith(param.mTeamName);
			eTextTeamName.text = teamName;
		}

		if (eTextOS != null)
		{
			eTextOS.text = string.Empty;
		}

		if (eTextClubLV != null)
		{
			string clubLevel;
			if (param.mClubLevel == -1)
			{
				eTextClubLV.text = TextDataManager.Change("MSG_DIVSELECT_T_NODATA_02");
			}
			else
			{
				clubLevel = TextDataManager.Change("MSG_DIVSELECT_T_004");
				clubLevel = clubLevel.FormatWith(param.mClubLevel.ToString());
				eTextClubLV.text = clubLevel;
			}
		}

		GameCommonManager.SetDivisionImage(eDivision,param.mDivisionId);

		mDivisionId = param.mDivisionId;

		if (eTextDiv != null)
		{
			string divisionText = "";
			divisionText = TextDataManager.Change("MSG_COMMON_T_DIVISION");
			divisionText = divisionText.FormatWith(mDivisionId.ToString());
			eTextDiv.text = divisionText;
		}

		// The base text is hidden only for rows whose emblem is -1, which are the placeholder
		// rows.
		if (eBaseText != null && param.mEmblemId == -1)
		{
			eBaseText.SetActive(false);
		}

		if (eTextLastTime != null)
		{
			eTextLastTime.text = TextDataManager.Change("MSG_DIVSELECT_T_009");
		}

		if (eTextLastTimeNumber != null)
		{
			string dayString = string.Empty;
			string timeString = string.Empty;

			System.DateTime playedAt;
			// If parsing fails, for example on a placeholder's empty string, day and time stay
			// empty but the label is still formatted.
			if (System.DateTime.TryParse(param.mLastPlayTime, out playedAt))
			{
				// The parsed time is converted to local time, then split into date and time text
				// using the shared year-month-day and hour-minute-second patterns, joined by one
				// space.
				playedAt = LocalTimeZone.ConvertToLocalTime(playedAt);
				dayString = playedAt.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL));
				timeString = playedAt.ToString(GameCommonManager.GetHMS(false));
			}

			eTextLastTimeNumber.text =  TextDataManager.Change("MSG_DIVSELECT_T_009_DAY").FormatWith(dayString,
			                                                                                         " ",
			                                                                                         timeString);
		}
	}

	public void OnButtonClick()
	{
		if (mDivisionSelectDialog != null)
		{
			mDivisionSelectDialog.OnButtonClickSelect(mDivisionId);
		}
	}

	public void SetButtonActive(bool isActive)
	{
		if (eChangeBtn != null)
		{
			// Hides the whole button object rather than only disabling it.
			eChangeBtn.gameObject.SetActive(isActive);
		}

	}
}
