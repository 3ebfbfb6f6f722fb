/*
 * Inspector-assigned Text and icon references for one level-up row; no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpReportListItem : MonoBehaviour
{
	public Text viewName;
	public Text viewOldLevel;
	public Text viewLevelSpace;
	public Text viewNewLevel;

	public GameObject viewIcon;
	public Text viewLabel;
}
