/*
 * Controls a row of toggles that act as a single-choice group, plus labelled text entries.
 * UpdateToggleStatus turns on and locks the chosen toggle, releases any other active toggle that
 * was on, and records the choice for GetSelectToggle. ClickToggleButton is the user-facing entry
 * point and also plays a sound. The remaining setters change text, colour and visibility by index,
 * and each index-based setter ignores out-of-range indexes.
 */
#pragma warning disable 0108

using UnityEngine;
using UnityEngine.UI;

public class TrainingSettingPanel : MonoBehaviour {
	/// <summary>
	/// e_ToggleBtn and e_LabelToggle are paired by index.
	/// </summary>
	public Toggle[] e_ToggleBtn;
	public LabelToggle[] e_LabelToggle;
	public GameObject[] e_TextBaseObj;
	public CanvasGroup e_CanvasGroup;
	public Text e_SubTitle;
	/// <summary>
	/// Stays true while toggles are being changed, so nested clicks return early.
	/// </summary>
	private bool m_is_toggle = false;
	/// <summary>
	/// Holds -1 until a toggle has been selected.
	/// </summary>
	private int m_SelectToggle = -1;

	public void SetSubTitle(string str) {
		if (e_SubTitle != null) {
			e_SubTitle.text = str;
		}
	}

	public void ClickToggleButton(int ofs)
	{
		// Assigning Toggle.isOn raises its value-changed event, so any handler that calls back
		// here during UpdateToggleStatus returns without re-entering.
		if (m_is_toggle) {
			return;
		}
		m_is_toggle = true;
		UpdateToggleStatus(ofs);
        Sound.PlayDecideSE();
	}

	public void UpdateToggleStatus(int selectofs) {
		m_SelectToggle = selectofs;
		m_is_toggle = true;
		for (int idx = 0; idx < e_ToggleBtn.Length; idx++) {
			// Hidden toggles are skipped, even when one is the selected index.
			if (e_ToggleBtn[idx].gameObject.activeSelf) {
				if (idx == selectofs) {
					// The chosen toggle is disabled after being turned on, so the user can't
					// switch it off again.
					SetToggleControl(idx, true);
				} else if (e_ToggleBtn[idx].isOn) {
					// Only toggles that are currently on get reset, which also re-enables them.
					SetToggleControl (idx, false);
				}
			}
		}
		// This also clears the flag set by ClickToggleButton.
		m_is_toggle = false;
	}

	public int GetSelectToggle() {
		return m_SelectToggle;
	}

	public void SetToggleText(int ofs,string str) {
		if (ofs < 0 || ofs >= e_LabelToggle.Length) {
			return;
		}

		if (e_LabelToggle [ofs].view != null) {
			e_LabelToggle [ofs].view.text = str;
		}
	}

	public void SwitchToggleButton(bool flag) {
		if (e_CanvasGroup != null) {
			// Turning off raycast blocking makes every toggle under the group ignore pointer input
			// without changing how they look.
			e_CanvasGroup.blocksRaycasts = flag;
        }
	}


	public void SetToggleDisp(int ofs, bool flag) {
		if (ofs < 0 || ofs >= e_ToggleBtn.Length) {
			return;
		}

		e_ToggleBtn [ofs].gameObject.SetActive (flag);
	}

	public void SetToggleControl(int ofs, bool is_on) {
		// The index must be valid for both arrays, because the paired label view is refreshed too.
		if (ofs < 0 || ofs >= e_ToggleBtn.Length || ofs >= e_LabelToggle.Length) {
			return;
		}

		if (is_on) {
			e_ToggleBtn [ofs].isOn = true;
			e_ToggleBtn [ofs].enabled = false;
			e_LabelToggle [ofs].UpdateView ();
		} else {
			e_ToggleBtn [ofs].isOn = false;
			e_ToggleBtn [ofs].enabled = true;
			e_LabelToggle [ofs].UpdateView ();
		}
	}

	public void SetTextBaseDisp(int ofs, bool flag) {
		if (ofs < 0 || ofs >= e_TextBaseObj.Length) {
			return;
		}

		e_TextBaseObj [ofs].SetActive (flag);
	}

	public void SetTextBaseNumText(int ofs, string str) {
		if (ofs < 0 || ofs >= e_TextBaseObj.Length) {
			return;
		}
		// Each text setter looks up a fixed child name under the entry: Num here, and Title and
		// colon in the methods below.
		GameObject obj = e_TextBaseObj [ofs].transform.Find ("Num").gameObject;
		if (obj != null) {
			Text text = obj.GetComponent<Text> ();
			if (text != null) {
				text.text = str;
			}
		}
	}

	public void SetTextBaseNumColor(int offset, Color color) {
		if (offset < 0 || offset >= e_TextBaseObj.Length) {
			return;
		}
		GameObject obj = e_TextBaseObj[offset].transform.Find ("Num").gameObject;
		if (obj != null) {
			Text text = obj.GetComponent<Text> ();
			if (text != null) {
				text.color = color;
			}
		}
	}

	public void SetTextBaseTitleText(int ofs, string str) {
		if (ofs < 0 || ofs >= e_TextBaseObj.Length) {
			return;
		}

		GameObject obj = e_TextBaseObj [ofs].transform.Find ("Title").gameObject;
		if (obj != null) {
			Text text = obj.GetComponent<Text> ();
			if (text != null) {
				text.text = str;
			}
		}
	}

	public void SetTextBaseColonText(int ofs, string str) {
		if (ofs < 0 || ofs >= e_TextBaseObj.Length) {
			return;
		}

		GameObject obj = e_TextBaseObj [ofs].transform.Find ("colon").gameObject;
		if (obj != null) {
			Text text = obj.GetComponent<Text> ();
			if (text != null) {
				text.text = str;
			}
		}
	}
}
