/*
 * Builds an AwardItem from the three values for the icon and writes the count as text. Either UI
 * element may be absent.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 報酬1つ分の枠（アイコンと個数）
/// </summary>
public class LeagueItemFrame : MonoBehaviour
{
	public AwardIcon eIcon;		// 報酬アイコン
	public Text eNumText;		// 個数

	public void SetData(int target_type, int target_value, int cnt)
	{
		AwardItem item = new AwardItem();
		item.target_type = target_type;
		item.target_value = target_value;
		item.cnt = cnt;
		if (eIcon != null)
		{
			eIcon.SetParam(item);
		}
		if (eNumText != null)
		{
			eNumText.text = cnt.ToString();
		}
	}
}
