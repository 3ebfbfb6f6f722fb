/*
 * Keeps the BonusItem instances created for an upcoming bonus in m_items and tears them all down
 * in Clear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Login;
using UnityEngine.UI;
using PlayerAvatar;

namespace Login
{
	public class SpecialNextItem : MonoBehaviour{

		private static int LAYOUT_NUM;

		public LoginBonusScene eLoginBonusScene;
		public LoginBonusWindow eLoginBonusWindow;
		public GridLayoutGroup eLayout;
		public GridLayoutGroup[] eSubLayout = new GridLayoutGroup[2];
		public BonusItem eBonusItem;
		public Text eNextText;
		[Range (1, 10)] public int eNextLineThreshold = 3;

		private List<BonusItem> m_items;

		void OnApplicationQuit()
		{
			Destroy (this);
		}

		public void Clear()
		{
			if(m_items != null) {
				// Each non-null entry is cleared, its GameObject destroyed and its slot nulled
				// before the list is dropped, so a second Clear does nothing.
				for(int i=0; i<m_items.Count; i++) {
					if(m_items[i] != null) {
						m_items[i].Clear();
						Destroy(m_items[i].gameObject);
						m_items[i] = null;
					}
				}
				m_items = null;
			}
		}

		public void Init (int index, bool immediate = false)
		{
		}
	}
}
