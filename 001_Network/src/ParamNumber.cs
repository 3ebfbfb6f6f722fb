/*
 * Shows a parameter's base value, an optional bonus value in the rise colour, and an up or down
 * arrow. Awake finds the arrow objects under a child named Arrow and records the arrow scale.
 * setIcon reapplies that scale every time it runs, so a direction set by SetReverseIcon appears at
 * the next SetNumber.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamNumber : MonoBehaviour {
	private static string ARROW_BASE_OBJ;
	private static string ARROW_UP_OBJ;
	private static string ARROW_DOWN_OBJ;
	public Text eBasic;
	public Text eAdd;
	public GameObject ePlusIcon;
	private Text m_iconText;
	public enum Show {RISE, FALL, ALL}

	private GameObject m_iconParent = null;
	private GameObject[] m_icon = null;
	private Vector3 m_Scale = new Vector3(0.0f,0.0f,0.0f);

	#region MonoBehaviour Function
	private void Awake()
	{
		// +0 、 +1~10 という表記枠の矢印画像を操作するオブジェクトを設定する
		var guObj = this.gameObject.transform.Find("Arrow");
		if(guObj)
		{
			m_iconParent = guObj.gameObject;
			Transform up = guObj.Find("ArrowUP");
			Transform down = guObj.Find("ArrowDown");
			if(up && down )
			{
				// Index 0 is the up arrow and index 1 the down arrow, matching Show.RISE and
				// Show.FALL in setIcon.
				m_icon = new GameObject[2];
				m_icon[0] = up.gameObject;
				m_icon[0].SetActive(false);
				
				m_icon[1] = down.gameObject;
				m_icon[1].SetActive(false);

				m_Scale = m_icon[0].transform.localScale;
			}
		}

		if (this.ePlusIcon != null) {
			m_iconText = ePlusIcon.GetComponent<Text> ();
		}
	}
	#endregion MonoBehaviour Function	

	public void SetNumber(string _base, string _add, string _base_format, string _add_format, Show _show){
		eBasic.text = string.Format (_base_format, _base);
		setIcon (_show);
		// An empty bonus hides the plus icon and clears the bonus text.
		if (string.IsNullOrEmpty (_add)) {
			ePlusIcon.SetActive(false);
			eAdd.text = string.Empty;
		} else {
			ePlusIcon.SetActive(true);
			eAdd.text = string.Format (_add_format, _add);

			Color c = GameDefine.RiseColor;
			eAdd.color = c;
			if(m_iconText != null){
				m_iconText.color = c;
			}
		}
	}

	private void setIcon(Show _show){
		if (m_iconParent == null) {
			return;
		}

		// With Show.ALL, or when the arrow children were not found, the whole arrow group is
		// hidden.
		if (m_icon == null || _show == Show.ALL) {
			m_iconParent.SetActive (false);
			return;
		} else {
			m_iconParent.SetActive(true);
			for (int i = 0; i < 2; i++) {
				m_icon [i].transform.localScale = m_Scale;
				if (i == (int)_show) {
					m_icon [i].SetActive (true);
				} else {
					m_icon [i].SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// True makes the stored x scale negative and false makes it positive. The sign is flipped only
	/// when it differs, so repeated calls with the same flag leave it unchanged: an x of 1 becomes
	/// -1 on true and stays -1 on a second true.
	/// </summary>
	public void SetReverseIcon(bool _flag){
		if ((_flag && m_Scale.x > 0.0f) || (!_flag && m_Scale.x < 0.0f)) {
			m_Scale.x *= -1.0f;
		}
	}
}
