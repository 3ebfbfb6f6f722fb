/*
 * Builds a scrolling grid of the item rewards in the messanger's gacha results. generate, run on
 * enable or Refresh, clears earlier slots and instantiates an AdditionItem copy under the grid for
 * each result whose target type is an item. It then sizes the grid to its row count and turns
 * scrolling and the scrollbar on only when the grid is taller than the viewport. clear destroys
 * the tracked slots when the panel is deactivated or rebuilt.
 */
using System.Collections.Generic;

namespace Scout
{
	public class ScoutResultItem : ScoutBase
	{
		// ガチャシーンのパーツ結果
		public ScoutScene eScoutScene;

		// スクロール
		public UnityEngine.UI.Scrollbar eScrollbar;
		public UnityEngine.UI.ScrollRect eScrollRect;

		//レイアウト
		public UnityEngine.UI.GridLayoutGroup eLayout;

		// 実際の内容をいれるアセット
		public AdditionItem eItemPanelObject;

		public UnityEngine.UI.Text eTitleText;

		// パネル管理
		List<AdditionItem> m_itemPanels;


		private void OnEnable()
		{
			generate();
		}

		// 消去
		public override void SetActive(bool active)
		{
			base.SetActive(active);

			if (!active)
			{
				// 入っているものを消去
				clear();
			}
		}

		// 更新
		public void Refresh()
		{
			generate();
		}

		// 作成
		private void generate()
		{
			clear();

			// ガチャシーンがなければ終了
			if (eScoutScene == null)
			{
				return;
			}
			Messanger _Messanger = eScoutScene.GetMessanger();
			// リスト作成
			m_itemPanels = new List<AdditionItem>();

			// メッセンジャーがあって結果があったら作成
			if (_Messanger != null && _Messanger.mGachaResults != null && m_itemPanels != null)
			{
				for (int i = 0; i < _Messanger.mGachaResults.Count; i++)
				{
					GachaResult _GachaResult = _Messanger.mGachaResults[i];

					if (_GachaResult != null)
					{
						if (_GachaResult.target_type == ScoutScene.TargetTypeItem)
						{
							// アイテムだったら表示
							AdditionItem _itemSlot = Instantiate<AdditionItem>(eItemPanelObject);

							if (_itemSlot != null)
							{
								// 親を指定
								_itemSlot.transform.SetParent(eLayout.transform);
								// SetParent keeps the world transform by default, so z and scale
								// are reset afterward to keep the slot flat and at unit scale in
								// the grid.
								UnityEngine.RectTransform _rect = _itemSlot.transform.GetComponent<UnityEngine.RectTransform>();
								// Z軸だけ0にする
								_rect.localPosition = new UnityEngine.Vector3(_rect.localPosition.x, _rect.localPosition.y, 0.0f);

								//スケール拡大縮小値を変更
								_rect.localScale = UnityEngine.Vector3.one;

								// アイテム情報を取得して中身追加
								ItemData _ItemData = ScoutScene.GetItemData(_GachaResult);
								if (_ItemData != null)
								{
									// Only slots with item data go into m_itemPanels, which the
									// height calculation below counts.
									_itemSlot.Init(ref _ItemData, _GachaResult.cnt);
									// 追加
									m_itemPanels.Add(_itemSlot);
								}
							}
						}
					}
				}

				// スクロールさせる高さ作成
				UnityEngine.RectTransform _scroll = eScrollRect.GetComponent<UnityEngine.RectTransform>();
				UnityEngine.RectTransform _layout = eLayout.GetComponent<UnityEngine.RectTransform>();
				float _height = 0.0f;
				// Rows are the panel count divided by constraintCount rounded up. Example: 7
				// panels in 3 columns make 3 rows; cell height 100, spacing 10 and padding 20 top
				// and bottom give 300 + 20 + 40 = 360.
				if (_layout != null && _scroll != null)
				{
					//行数から高さを計算
					_height = (int)(eLayout.cellSize.y) * ((m_itemPanels.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount);
					_height += (int)(eLayout.spacing.y) * (((m_itemPanels.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount) - 1);
					_height += eLayout.padding.top + eLayout.padding.bottom;
					_layout.sizeDelta = new UnityEngine.Vector2(_layout.sizeDelta.x, _height);

					// 背景の位置にあわせる
					UnityEngine.RectTransform _parentrect = _layout.parent.GetComponent<UnityEngine.RectTransform>();
					// Parent at y 0 with height 400 and pivot 0.5 gives 200, so the grid is placed
					// at y -200.
					float _basepos = _parentrect.anchoredPosition.y + _parentrect.sizeDelta.y * _parentrect.pivot.y;
					_layout.anchoredPosition = new UnityEngine.Vector2(_layout.anchoredPosition.x, -_basepos);

					// ここでスクロールするか選択
					eScrollRect.vertical = true;
					// A grid shorter than the viewport is stretched to the viewport height with
					// vertical scrolling off, so the scrollbar check below finds no overflow.
					if (_height < _scroll.sizeDelta.y)
					{
						// 必要な高さの方が低かった場合
						_height = _scroll.sizeDelta.y;
						eScrollRect.vertical = false;
						// 高さを再設定
						_layout.sizeDelta = new UnityEngine.Vector2(_layout.sizeDelta.x, _height);
					}

					// スクロール設定
					eScrollbar.gameObject.SetActive(_scroll.sizeDelta.y < _layout.sizeDelta.y && true);
				}
			}
			else
			{
				// Without results no slots exist, since clear ran first, and the scrollbar is
				// hidden.
				eScrollbar.gameObject.SetActive(false);
			}
			
			//ガチャLIST表示文字
			if (eTitleText != null)
			{
				eTitleText.text = TextDataManager.Change("MSG_GACHARESULT_T_CHECK_32");
			}
		}

		// 入っているものを消去
		private void clear()
		{
			if (eTitleText != null)
			{
				eTitleText.text = string.Empty;
			}

			// 入っているものを消去
			if (m_itemPanels != null)
			{
				// Each slot is deactivated, destroyed and nulled, then the list is dropped;
				// generate makes a new one after its scene check.
				for (int i = 0; i < m_itemPanels.Count; i++)
				{
					if (m_itemPanels[i] != null)
					{
						m_itemPanels[i].SetActive(false);
						UnityEngine.GameObject.Destroy(m_itemPanels[i].gameObject);
						m_itemPanels[i] = null;
					}
				}
				m_itemPanels = null;
			}
		}
	}
}
