/*
 * Writes the row captions for the field-player and goalkeeper label groups and switches between
 * the two groups. Captions come from the field or keeper list of the parent StatusSet, followed by
 * its skill list.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelSet : MonoBehaviour {
	private Text[] eFieldPlayerText;
	private Text[] eGoalKeeperText;

	public StatusSet eParent;

	public GameObject eField;
	public GameObject eKeeper;
	public bool eIsOneByte;

	// Use this for initialization
	void Start () {
		PlayerInformationText.SetTextData ();
		if (eParent != null) {
			// These lengths decide where parameter captions end and skill captions begin.
			int fplen = eParent.mFiledList.Length;
			int glen = eParent.mKeeperList.Length;
			eFieldPlayerText = new Text[fplen];
			eGoalKeeperText = new Text[glen];

			string key = "Content{0:D2}";
			// Children are found by the names Content00, Content01 and so on. With 8 field entries
			// and 3 skills, Content00 to Content07 get parameter captions, Content08 to Content10
			// get skill captions, and Content11 is hidden, which ends the loop. A missing child is
			// skipped.
			Transform child = (Transform)eField.gameObject.transform;
			int childcount = child.childCount;
			// The caption array is reallocated to match the child count, replacing the one sized
			// from the list.
			eFieldPlayerText = new Text[childcount];
			for (int i=0; i<child.childCount; i++) {
				string name = string.Format (key, i);
				Transform obj = child.Find (name);
				if (obj != null) {
					eFieldPlayerText [i] = obj.gameObject.GetComponent<Text> ();
					int type = 0;
					if (i < fplen) {
						type = (int)PlayerParameterDefine.GetLabelType (eParent.mFiledList [i]);
					} else {
						int index = i - fplen;
						if (index < eParent.mSkillList.Length) {
							type = (int)eParent.mSkillList [i - fplen];
						} else {
							obj.gameObject.SetActive (false);
							break;
						}
					}
					eFieldPlayerText [i].text = PlayerInformationText.GetText (type, eIsOneByte);
				}
			}

			// The keeper group follows the same naming and ordering, using the keeper list length
			// as the split point.
			child = (Transform)eKeeper.gameObject.transform;
			childcount = child.childCount;
			eGoalKeeperText = new Text[childcount];
			for (int i=0; i<child.childCount; i++) {
				string name = string.Format (key, i);
				Transform obj = child.Find (name);
				if (obj != null) {
					eGoalKeeperText [i] = obj.gameObject.GetComponent<Text> ();
					int type = 0;
					if (i < glen) {
						type = (int)PlayerParameterDefine.GetLabelType (eParent.mKeeperList [i]);
					} else {
						int index = i - glen;
						if (index < eParent.mSkillList.Length) {
							type = (int)eParent.mSkillList [i - glen];
						} else {
							obj.gameObject.SetActive (false);
							break;
						}
					}
					eGoalKeeperText [i].text = PlayerInformationText.GetText ((int)type, eIsOneByte);
				}
			}
		}
	}

	/// <summary>
	/// True shows the keeper captions and hides the field captions, and false does the opposite.
	/// </summary>
	public void SetView(bool _keeper){
		eKeeper.SetActive (_keeper);
		eField.SetActive (!_keeper);
	}
}
