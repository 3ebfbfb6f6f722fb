/*
 * Builds the comeback bonus reward rows from the comeback items in LoginBonusScene.mLoginBonusAll.
 * Init works out how many items go on each row and hides every sub-layout. It then creates one
 * BonusItem per item under the row's layout, turning on only the rows that get items. Clear
 * destroys the created items so Init can rebuild them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Login
{

	//==============================================================================
	/**
	 * ボーナスＵＩ
	 **/
	public class ComebackBonus : MonoBehaviour
	{
		// ログイン本体
		public LoginBonusScene eLoginBonusScene;
		// ログインボーナスウィンドウ
		public LoginBonusWindow eLoginBonusWindow;
		// ユニットのレイアウト
		public UnityEngine.UI.GridLayoutGroup eLayout = null;
		// ユニットのレイアウト2
		public UnityEngine.UI.GridLayoutGroup[] eSubLayout = new UnityEngine.UI.GridLayoutGroup[2];
		/// <summary>
		/// The Range attribute keeps the inspector value between 1 and 10; it is used as the
		/// divisor for row numbers below.
		/// </summary>
		[Range(1, 10)]
		public int eNextLineThreshold = 5;		// 次の行に表示を開始する値
		// ボーナス表示
		public BonusItem eBonusItem;

		private List<BonusItem>	m_items;

		private void OnApplicationQuit()
		{
			Destroy(this);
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

						Destroy(m_items[i].gameObject);
						m_items[i] = null;

					}
				}
				m_items = null;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(bool immediate = false)
		{
			if (LoginBonusScene.mLoginBonusAll != null &&
				LoginBonusScene.mLoginBonusAll.mComeback != null &&
				LoginBonusScene.mLoginBonusAll.mComeback.login_comeback_items != null)
			{
				int count = LoginBonusScene.mLoginBonusAll.mComeback.login_comeback_items.Count;

				//次の行に表示を開始する値
				int next_line_thrshold = eNextLineThreshold;
				// With at least eNextLineThreshold items, rows are split about evenly but capped
				// at the threshold. Example: 8 items with threshold 5 give (8+1)/2 = 4 per row, so
				// items 0-3 fill row 0 and 4-7 fill row 1. 3 items give 5 per row, all on row 0.
				if (eNextLineThreshold <= count)
				{
					next_line_thrshold = (count + 1) / 2;
					if (eNextLineThreshold < next_line_thrshold)
					{
						next_line_thrshold = eNextLineThreshold;
					}
				}

				//レイアウト通知は常時表示の欄だけにしたいので...
				if (eSubLayout != null)
				{
					for (int j = 0; j < eSubLayout.Length; ++j)
					{
						if (null != eSubLayout[j])
						{
							eSubLayout[j].gameObject.SetActive(false);
						}
					}
				}

				//アイテム作成
				m_items = new List<BonusItem>();
				for (int i = 0; i < count; i++)
				{
					//行数
					int current_line = i / next_line_thrshold;

					LoginItem award = LoginBonusScene.mLoginBonusAll.mComeback.login_comeback_items[i];
					// Items whose row index is beyond eSubLayout, or whose row slot is null, are
					// skipped, so at most eSubLayout.Length rows appear.
					if (award != null && null != eBonusItem && eSubLayout != null &&
						current_line < eSubLayout.Length && null != eSubLayout[current_line])
					{
						BonusItem item = Instantiate(eBonusItem) as BonusItem;
						if(null != item)
						{
							eSubLayout[current_line].gameObject.SetActive(true);
							item.transform.SetParent(eSubLayout[current_line].transform);
							item.gameObject.SetActive(true);
							// Each item is started with animation on, so it appears after
							// BonusItem's delay unless immediate is true.
							item.Init(award, true, true, immediate);
							m_items.Add(item);
						}
					}
				}
			}
		}
	}
}  // namespace Login
