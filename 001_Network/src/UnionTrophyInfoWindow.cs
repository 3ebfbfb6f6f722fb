/*
 * Shows a trophy info message with an optional date and an OK button that finishes with result 0
 * and marks the dialog closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnionTrophyInfoWindow : Dialog
{
	public Text eTitleText;
	public Text eInfoText;
	public Text eDateText;
	public Text eBtnText;
	public GameObject eDateBaseObj;

	private void OnApplicationQuit()
	{
		Destroy(this);
	}

	public void OnButtonClickOk()
	{
		Sound.PlayDecideSE();
		Finish(0);
		SetClose(true);
	}

	public void SetData(string info, string date)
	{
		eInfoText.text = info;
		// The date row is shown only for a non-empty date; otherwise its earlier text is left as
		// it was.
		bool hasDate = false;
		if (string.IsNullOrEmpty(date) == false)
		{
			eDateText.text = date;
			hasDate = true;
		}
		if (eDateBaseObj != null)
		{
			eDateBaseObj.SetActive(hasDate);
		}

		eTitleText.text = TextDataManager.Change("MSG_GUILD_T_TROPHYGETINFO");
		eBtnText.text = TextDataManager.Change("MSG_COMMON_B_OK");
	}
}
