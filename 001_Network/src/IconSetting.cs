/*
 * Shows one sprite from a list by index. SetIcon returns false, changing nothing, for an
 * out-of-range index.
 */
using UnityEngine;
using UnityEngine.UI;


public class IconSetting : MonoBehaviour {

	public Image eIcon;
	public Sprite[] eSpriteList;

	private int m_length;

	// Use this for initialization
	void Awake () {
		// With no list, m_length stays 0, so every SetIcon call fails.
		if (eSpriteList != null) {
			m_length = eSpriteList.Length;
		}
	}

	public bool SetIcon(int _id){
		if (_id < 0 || _id >= m_length) {
			return false;
		}

		eIcon.sprite = eSpriteList [_id];

		return true;
	}
}
