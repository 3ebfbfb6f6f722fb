/*
 * Lays out the reward items of one consecutive-login bonus entry, read from the static
 * LoginBonusScene.mLoginBonusAll data, across the row grids in eSubLayout, and shows its day count
 * in eContinuesText. Init splits the items into rows, clones eBonusItem for each shown item and
 * keeps the clones in m_items; Clear destroys them and drops the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Login
{
	public class ContinuesBonus : MonoBehaviour
	{
		public LoginBonusScene eLoginBonusScene;

		public LoginBonusWindow eLoginBonusWindow;

		public GridLayoutGroup eLayout;
		public BonusItem eBonusItem;

		public Text eContinuesText;

		private List<BonusItem> m_items = null;

		/// <summary>
		/// One grid per row: the clone for item j goes under element j / perRow, so the array
		/// length caps how many rows can be filled.
		/// </summary>
		public GridLayoutGroup[] eSubLayout = new GridLayoutGroup[2];



		[Range(1f, 10f)]
		public int eNextLineThreshold = 5;

		private static int LAYOUT_NUM;

		private void OnApplicationQuit()
		{
			Object.Destroy(this);
		}

		public void Clear()
		{
			if (m_items != null)
			{
				for (int i = 0; i < m_items.Count; i++)
				{
					if (m_items[i] != null)
					{
						m_items[i].Clear();
						Object.Destroy(m_items[i].gameObject);
						m_items[i] = null;
					}
				}
				m_items = null;
			}
		}

		/// <summary>
		/// Returns without doing anything when the data chain is missing or index is outside
		/// login_continues; m_items is replaced, not cleared, so earlier clones stay in the scene
		/// until Clear runs.
		/// </summary>
		public void Init(int index, bool immediate = false)
		{
			bool hasItems = LoginBonusScene.mLoginBonusAll != null && LoginBonusScene.mLoginBonusAll.mContinue != null && LoginBonusScene.mLoginBonusAll.mContinue.login_continues != null && index < LoginBonusScene.mLoginBonusAll.mContinue.login_continues.Count && LoginBonusScene.mLoginBonusAll.mContinue.login_continues[index] != null && LoginBonusScene.mLoginBonusAll.mContinue.login_continues[index].login_continue_items != null;
			if (hasItems)
			{
				int count = LoginBonusScene.mLoginBonusAll.mContinue.login_continues[index].login_continue_items.Count;
				int perRow = this.eNextLineThreshold;
				// Below the threshold all items fit in one row; otherwise they are halved,
				// rounding up, and capped at the threshold. With threshold 5, 7 items give 4 per
				// row (4 + 3), while 12 items give 5 per row and items 10 and 11 fall in row 2.
				if (this.eNextLineThreshold <= count)
				{
					perRow = (count + 1) / 2;
					if (this.eNextLineThreshold < perRow)
					{
						perRow = this.eNextLineThreshold;
					}
				}
				if (this.eSubLayout != null)
				{
					for (int i = 0; i < this.eSubLayout.Length; i++)
					{
						if (this.eSubLayout[i] != null)
						{
							this.eSubLayout[i].gameObject.SetActive(false);
						}
					}
				}
				this.m_items = new List<BonusItem>();
				for (int j = 0; j < count; j++)
				{
					// Row index for this item. Items whose row index reaches the number of rows
					// are skipped, so only perRow × rows items can be shown.
					int row = j / perRow;
					LoginItem loginItem = LoginBonusScene.mLoginBonusAll.mContinue.login_continues[index].login_continue_items[j];
					if (loginItem != null && this.eBonusItem != null && this.eSubLayout != null && row < this.eSubLayout.Length && this.eSubLayout[row] != null)
					{
						BonusItem bonusItem = Object.Instantiate<BonusItem>(this.eBonusItem);
						if (bonusItem != null)
						{
							this.eSubLayout[row].gameObject.SetActive(true);
							bonusItem.transform.SetParent(this.eSubLayout[row].transform);
							bonusItem.gameObject.SetActive(true);
							bonusItem.Init(loginItem, true, true, immediate);
							this.m_items.Add(bonusItem);
						}
					}
				}
				if (this.eContinuesText != null)
				{
					this.eContinuesText.text = A.CommonUtil.Format(TextDataManager.Change("MSG_LOGBO_T_CONTINUATION_DAYS"), new object[]
					{
						LoginBonusScene.mLoginBonusAll.mContinue.login_continues[index].continue_day.ToString()
					});
				}
			}
		}
	}
}
