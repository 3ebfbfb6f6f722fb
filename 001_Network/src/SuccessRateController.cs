/*
 * Drives the success-rate display. Activate turns on the base object, label and number and sets
 * the label text through TextDataManager. UpdateTheNumber forwards a rate only while the number
 * object is active in the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;


// 撃破成功度をコントロール
public class SuccessRateController : MonoBehaviour
{
	// 撃破成功度をコントロールオブジェクト
	public GameObject eSuccessRateBase;
	// 撃破成功度
	public Text eDegreeOfSuccessLabel;
	// 命中率数字
	public DegreesOfSuccess eDegreeOfSuccessRate;


    // ボスバトル開始時に呼ばれる
    public void Activate()
    {
		eSuccessRateBase.SetActive(true);
		eDegreeOfSuccessLabel.gameObject.SetActive(true);
		eDegreeOfSuccessRate.gameObject.SetActive(true);

		eDegreeOfSuccessLabel.text = TextDataManager.Change ("MSG_MATCH_NOW_T_SUCCESS");



	}

    // 撃破成功度更新
    public void UpdateTheNumber(int rate)
    {
		// Before Activate, or while any parent is inactive, the rate is dropped, not kept for
		// later.
		if (eDegreeOfSuccessRate.gameObject.activeInHierarchy)
		{
			eDegreeOfSuccessRate.UpdateTheNumber(rate);
		}
    }
}
