/*
 * Shows one past-cup entry, filling in its rank display, cup name and start text through Generate,
 * and sends its m_ID to the owning selector when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CupOldRankSelectChallengePanel : MonoBehaviour
{
	public CupOldRankSelectChallenge m_Select;

	public int m_ID = -1;

	//アプリ終了時に呼ばれる
	public void OnApplicationQuit()
	{
		UnityEngine.Object.Destroy(this);
	}

	/// <summary>
	/// ボタン
	/// </summary>
	public void ClickButton()
	{
		// A panel with no m_Select ignores clicks.
		if (m_Select != null)
		{
			m_Select.ClickButton(m_ID);
		}
	}

	/// <summary>
	/// 生成
	/// </summary>
	public void Generate(int rank, string cup_name, string string_start)
	{
		// rank
		GameObject rankIconObj = transform.Find("RankIcon").gameObject;
		GameObject rankText = transform.Find("Text_Rank").gameObject;
		GameObject rankImage= transform.Find("Text_RankOut").gameObject;
		GameCommonManager.SetRankingIconImage(rankIconObj, rank);
		// Ranks 1 to 3 show only the icon, other non-zero ranks up to 100 show the number (57
		// shows "57"), and 0 or anything above 100 shows localized text.
		if (1 <= rank && rank <= 3)
		{
			rankText.SetActive(false);
			rankImage.SetActive(false);
		}
		else if (rank != 0 && rank <= 100)
		{
			string str = string.Empty + rank;
			rankText.GetComponent<Text>().text = str;
			rankText.SetActive(true);
			rankImage.SetActive(false);
		}
		else
		{
			string str = TextDataManager.Change("MSG_CHALLENGERECORDMENU_T_07");
			rankImage.GetComponent<Text>().text = str;
			rankText.SetActive(false);
			rankImage.SetActive(true);
		}

		// cup name
		transform.Find("Text_Name").GetComponent<Text>().text = cup_name;
		// start at
		transform.Find("Text_Stanp").GetComponent<Text>().text = string_start;
	}
}
