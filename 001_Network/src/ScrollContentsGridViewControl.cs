/*
 * Shows a list of contents in a GridLayoutGroup while keeping at most eLimitCount panel objects,
 * recycling them as the list scrolls. Add and AddPanel append contents and grow the content root
 * one row at a time. Contents beyond the panel pool are covered by extra bottom padding instead of
 * panels. Each Update compares the scroll position with the previous frame. When it has moved,
 * UpdateDisplay shifts whole rows of panels between the front and back of m_PanelList, gives them
 * new contents, and moves padding from one side to the other so each panel sits where its content
 * belongs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollContentsGridViewControl<PanelType, ContentType> : MonoBehaviour where PanelType : MonoBehaviour, IContentPanel<ContentType> where ContentType : class
{
	#region Serialize Field

	[Tooltip("GridLayoutGroupのコンテンツルート")]
	[SerializeField]
	protected GameObject eContentPanel;

	[Tooltip("スクロールバー")]
	[SerializeField]
	protected GameObject eScrollBar;

	[Tooltip("縦方向か")]
	[SerializeField]
	protected bool eVertical = true;

	[Tooltip("配置可能上限")]
	[SerializeField]
	protected int eLimitCount;

	#endregion

	#region Field

	protected RectTransform m_RectTransform;

	/// <summary>
	/// Index in m_ContentsList of the content shown by the first pooled panel. Recycling moves it
	/// by Layout.constraintCount, one row at a time.
	/// </summary>
	protected int m_CurrentItemNo;

	/// <summary>
	/// Value of m_CurrentItemNo the last time ajustOffset ran. The difference from the current
	/// value tells ajustOffset how far the padding must shift.
	/// </summary>
	protected int m_PreItemNo;

	/// <summary>
	/// Scroll distance already absorbed by recycled rows, changed by one ItemScale per row.
	/// UpdateDisplay measures the current position against it.
	/// </summary>
	protected float m_DiffPosition;

	/// <summary>
	/// Scroll position seen by the previous Update, so UpdateDisplay only runs on frames where it
	/// changed.
	/// </summary>
	protected float m_DiffPreFramePosition;

	protected bool m_Initialized;

	/// <summary>
	/// Top and bottom padding read in Awake. ajustOffset clamps padding to them and Reset restores
	/// them.
	/// </summary>
	protected int m_TopOffset;

	protected int m_BottomOffset;

	protected GridLayoutGroup m_Layout;

	/// <summary>
	/// Counted separately from m_ContentsList so the size methods can tell when a row starts or
	/// becomes empty.
	/// </summary>
	protected int m_ContentsCount;

	/// <summary>
	/// Set when the list changes; scrollBarCheckUpdate clears it on the next Update.
	/// </summary>
	protected bool m_Update;

	protected List<ContentType> m_ContentsList = new List<ContentType>();

	protected List<PanelType> m_PanelList = new List<PanelType>();

	/// <summary>
	/// -1 means not yet computed; the ItemScale getter fills it once.
	/// </summary>
	protected float m_ItemScale = -1f;

	#endregion

	#region Property

	/// <summary>
	/// 初期化済みか
	/// </summary>
	public bool Initialized
	{
		get { return m_Initialized; }
	}

	/// <summary>
	/// パネルリストを取得
	/// </summary>
	public List<PanelType> PanelList
	{
		get { return m_PanelList; }
	}

	/// <summary>
	/// 表示するコンテンツ数
	/// </summary>
	public int Count
	{
		get { return m_ContentsList == null ? 0 : m_ContentsList.Count; }
	}

	/// <summary>
	/// 根本のRect
	/// </summary>
	protected RectTransform RectTransform
	{
		get
		{
			// Cached on first use, which requires eContentPanel to be assigned.
			if (m_RectTransform == null)
				m_RectTransform = eContentPanel.GetComponent<RectTransform>();

			return m_RectTransform;
		}
	}

	/// <summary>
	/// スクロール位置を取得
	/// </summary>
	protected float AnchoredPosition
	{
		get
		{
			// On both axes the value falls as the list moves toward later rows, matching the sign
			// of m_DiffPosition.
			if (eVertical)
				return -RectTransform.anchoredPosition.y;

			return RectTransform.anchoredPosition.x;
		}
	}

	/// <summary>
	/// 1要素の大きさ
	/// </summary>
	public float ItemScale
	{
		get
		{
			// Row pitch along the scroll axis (cell size plus spacing), computed only once. For
			// example, cellSize.y 180 and spacing.y 20 give 200. Later layout changes are not
			// picked up.
			if (eContentPanel != null && m_ItemScale <= -1)
			{
				m_ItemScale = eVertical ? Layout.cellSize.y + Layout.spacing.y : Layout.cellSize.x + Layout.spacing.x;
			}
			return m_ItemScale;
		}
	}

	/// <summary>
	/// グリッドレイアウトを取得
	/// </summary>
	public GridLayoutGroup Layout
	{
		get
		{
			if (eContentPanel != null && m_Layout == null)
			{
				m_Layout = eContentPanel.GetComponent<GridLayoutGroup>();
			}
			return m_Layout;
		}
	}

	#endregion

	#region Display Function

	/// <summary>
	/// 動的配置更新
	/// </summary>
	public virtual void UpdateDisplay()
	{
		// Recycles one row per ItemScale scrolled past. With ItemScale 100, position -250 and
		// m_DiffPosition 0, the loop runs twice (diff -100, then -200) and stops at -50. Breaking
		// on a false return keeps the loops from spinning at either end of the list.
		while (AnchoredPosition - m_DiffPosition < -ItemScale)
		{
			if (replaceList(true) == false)
				break;
		}
		// Scrolling back: each pass brings one row from the back to the front until the position
		// is no longer ahead of m_DiffPosition.
		while (AnchoredPosition - m_DiffPosition > 0)
		{
			if (replaceList(false) == false)
				break;
		}
		// Padding is rebalanced once, after all rows have moved.
		ajustOffset();
	}

	/// <summary>
	/// 先頭の要素を最後方に
	/// </summary>
	/// <param name="top2down"></param>
	protected bool replaceList(bool top2down)
	{
        // 上から下
		if (top2down && Count <= m_CurrentItemNo + eLimitCount) return false;

        // 下から上
        if (!top2down && (m_CurrentItemNo == 0 || Count < eLimitCount)) return false;

		// The checks above refuse a forward move when the window already reaches the last content.
		// They refuse a backward move at the top, or when there are fewer contents than panels.
		// The false return is what ends UpdateDisplay's loops.
		if (top2down)
		{
			m_DiffPosition -= ItemScale;

			bool check = false;
			// Forward move: one panel per column goes to the end of the pool and takes the content
			// one window further on. For example, constraintCount 3, eLimitCount 12,
			// m_CurrentItemNo 0 and Count 14 give contents 12, 13 and null, and m_CurrentItemNo
			// becomes 3.
			for (int i = 0; i < Layout.constraintCount; i++)
			{
				PanelType panel = m_PanelList[0];
				m_PanelList.RemoveAt(0);
				m_PanelList.Add(panel);

				// Moves the first child transform to the end so the grid places this panel last,
				// matching its new place in m_PanelList.
				changeSibling(false);

				// Past the end of the list the panel gets null content.
				ContentType contents = null;
				int index = m_CurrentItemNo + eLimitCount + i;
				if (index < Count)
				{
					contents = m_ContentsList[index];
				}
				panel.Content = contents;
				updatePanel(panel);
				check = true;
			}

			if (check == true)
				m_CurrentItemNo += Layout.constraintCount;
		}
		else
		{
			m_DiffPosition += ItemScale;

			bool checkFlag = false;
			// Backward move: the last panel goes to the front and takes content m_CurrentItemNo-1,
			// then -2, and so on. Each is inserted at index 0, so the lowest index ends up first.
			for (int i = 0; i < Layout.constraintCount; i++)
			{
				int index = m_CurrentItemNo - i - 1;
				// Stops at the start of the list, so fewer than constraintCount panels may move.
				if (index < 0)
				{
					break;
				}

				// Always takes the last panel in m_PanelList, however many panels it holds.
				int lastIndex = m_PanelList.Count - 1;
				PanelType panel = m_PanelList[lastIndex];
				m_PanelList.RemoveAt(lastIndex);
				m_PanelList.Insert(0, panel);

				changeSibling(true);

				panel.Content = m_ContentsList[index];
				updatePanel(panel);
				checkFlag = true;
			}
			if (checkFlag)
			{
				m_CurrentItemNo -= Layout.constraintCount;
			}
		}

		return true;
	}

	/// <summary>
	/// 現在位置とリスト数からOffset調整
	/// </summary>
	protected void ajustOffset()
	{
		// Runs only when the window moved since the last call.
		if (m_CurrentItemNo != m_PreItemNo)
		{
			int constraintCount = Layout.constraintCount;
			int sub = (Count - eLimitCount);
			if (sub < 0)
				sub = 0;
            // 上下は最大何個あるか
			int maxJyougeNum = (int)ItemScale * (sub / constraintCount + (constraintCount - 1 + sub % constraintCount) / constraintCount);
			RectOffset padding = Layout.padding;
			int number = m_CurrentItemNo - m_PreItemNo;
            // 動かす長さ
			int moveOffset = (int)Mathf.Abs(ItemScale * number / constraintCount);

			// Moving forward takes padding from the bottom and adds it to the top, keeping their
			// sum. If the bottom would drop below m_BottomOffset, both sides are set to their
			// end-of-list values instead.
			if (number > 0)
			{
                // 下のオフセットが一定以上の場合
				int sc = padding.bottom - moveOffset;
				if (sc >= m_BottomOffset)
				{
					padding.bottom = sc;
					padding.top += moveOffset;
				}
				else
				{
					padding.bottom = m_BottomOffset;
					padding.top = maxJyougeNum + m_TopOffset;
				}
			}
			else
			{
				// Mirror case for moving back, clamped at m_TopOffset, with all spare rows placed
				// in the bottom padding.
				int sc = padding.top - moveOffset;
				if (sc >= m_TopOffset)
				{
					padding.top = sc;
					padding.bottom += moveOffset;
				}
				else
				{
					padding.top = m_TopOffset;
					padding.bottom = maxJyougeNum + m_BottomOffset;
				}
			}

			m_PreItemNo = m_CurrentItemNo;
		}
	}

	/// <summary>
	/// サイブリングか変更
	/// </summary>
	/// <param name="head"></param>
	protected void changeSibling(bool head)
	{
		// With head set, the last child moves to the front and a layout rebuild is requested.
		// Otherwise the first child is detached and reattached, which appends it as the last
		// child.
		if (head)
		{
			int num = RectTransform.childCount;
			Transform trans = RectTransform.GetChild(num - 1);
			trans.SetSiblingIndex(0);
			LayoutRebuilder.MarkLayoutForRebuild(RectTransform);
		}
		else
		{
			Transform trans = RectTransform.GetChild(0);
			trans.SetParent(null);
			trans.SetParent(RectTransform);
		}
	}

	/// <summary>
	/// スクロールバー更新チェック
	/// </summary>
	protected void scrollBarCheckUpdate()
	{
		// Acts once per change, so isNeedScrollBar is not evaluated every frame.
		if (m_Update)
		{
			if (eScrollBar)
				eScrollBar.SetActive(isNeedScrollBar());
			m_Update = false;
		}
	}

	/// <summary>
	/// content増
	/// </summary>
	protected void changeContentsSizeUp(bool addPanel)
	{
		m_ContentsCount++;
		// Grows only when a new row starts; with constraintCount 3 that is the 1st, 4th and 7th
		// content.
		if (Layout.constraintCount == 1 || m_ContentsCount % Layout.constraintCount == 1)
		{
			float v = RectTransform.sizeDelta.y;
			v += ItemScale;
			// Width is copied from this component's own RectTransform, not from the content root.
			RectTransform.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, v);

			// 表示範囲を超えてしまうときは、上記ではなくPaddingの操作で高さを増加させる
			if (addPanel == true)
				return;
			// With no panel for this content, bottom padding reserves the row's space instead.
			Layout.padding.bottom += (int)ItemScale;
		}
	}

	/// <summary>
	/// content減
	/// </summary>
	protected void changeContentsSizeDown()
	{
		m_ContentsCount--;
		// Shrinks only when a row becomes empty, e.g. going from 4 to 3 contents with
		// constraintCount 3.
		if (Layout.constraintCount == 1 || m_ContentsCount % Layout.constraintCount == 0)
		{
			// 領域が最大まで埋まっていて空きが無く、しかし下部Paddingがマイナス状態の場合リビルド
			bool isRebuild = (Layout.padding.bottom - (int)ItemScale) < m_BottomOffset;
			if (isRebuild)
				isRebuild = !((Layout.padding.top - (int)ItemScale) < m_TopOffset);

			float v = RectTransform.sizeDelta.y;
			v -= ItemScale;
			RectTransform.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, v);

			// 領域最大の状態なので下部Paddingの状態をリビルドしないと表示に穴が空く状態になる
			if (isRebuild)
			{
				// Pulls the window back one row from above and then rebalances padding.
				replaceList(false);
				ajustOffset();
			}
		}
	}

	/// <summary>
	/// スクロールバー必要か
	/// </summary>
	/// <returns></returns>
	protected bool isNeedScrollBar()
	{
		RectTransform thisRect = gameObject.GetComponent<RectTransform>();
		if (Count > 0)
		{
			// Rows are counted by integer division, so a partial last row is left out. For
			// example, Count 7 with constraintCount 3 gives 2 rows, and 2 × ItemScale is compared
			// with this object's height.
			int num = (Count / Layout.constraintCount);
			if (num * ItemScale > thisRect.rect.height)
				return true;
		}
		return false;
	}

	#endregion

	#region Base Function
	/// <summary>
	/// リセット
	/// </summary>
	public virtual void Reset()
	{
		// m_PanelList is null after OnDestroy, so Reset does nothing then.
		if (m_PanelList != null)
		{
			m_Initialized = false;
			// Panels are hidden and detached before Destroy, so they leave the layout before the
			// object is actually destroyed.
			for (int i = m_PanelList.Count - 1; i >= 0; i--)
			{
				MonoBehaviour panel = m_PanelList[i];
				panel.gameObject.SetActive(false);
				panel.transform.SetParent(null);
				Destroy(panel.gameObject);
			}

			m_PanelList.Clear();
			m_ContentsList.Clear();

			// Height returns to the two paddings alone, as in Awake.
			RectTransform.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, m_TopOffset + m_BottomOffset);
			Layout.padding.top = m_TopOffset;
			Layout.padding.bottom = m_BottomOffset;

			m_ContentsCount = 0;

			m_CurrentItemNo = 0;
			m_PreItemNo = 0;

			m_DiffPosition = 0.0f;
			m_DiffPreFramePosition = 0.0f;

			ResetPosition();
		}
	}

	/// <summary>
	/// スクロール位置をあわせる
	/// </summary>
	public void ResetPosition()
	{
		Vector3 pos = RectTransform.anchoredPosition;
		if (eVertical)
			pos.y = 0;
		else
			pos.x = 0;
		RectTransform.anchoredPosition = pos;
	}
	#endregion


	#region Panel Function
	/// <summary>
	/// パネルの更新
	/// </summary>
	/// <param name="panel"></param>
	protected virtual void updatePanel(PanelType panel)
	{
		if (panel != null)
		{
			panel.UpdateView();
		}
	}

	/// <summary>
	/// リストにソートしたもの設定
	/// </summary>
	/// <param name="list"></param>
	public void SetSortList(List<ContentType> list)
	{
		// Only a reordering of the same number of contents is accepted; null, empty or differently
		// sized lists are ignored.
		if (list == null || 0 == list.Count)
			return;

		if (m_ContentsList.Count != list.Count)
			return;

		m_ContentsList.Clear();
		m_ContentsList.AddRange(list);

		// Refills pooled panels from the window's current start, stopping at the pool size, the
		// end of the list or the first null panel. The scroll position is then zeroed, and the
		// next Update sees the change, so UpdateDisplay walks rows back toward the start.
		for (int i = 0; i < eLimitCount; i++)
		{
			if (i >= m_PanelList.Count)
				break;
			if (i + m_CurrentItemNo >= Count)
				break;
			if (m_PanelList[i] == null)
				break;

			PanelType panel = m_PanelList[i];
			panel.Content = m_ContentsList[i + m_CurrentItemNo];
			updatePanel(m_PanelList[i]);
		}

		// 表示位置調整
		ResetPosition();
	}

	/// <summary>
	/// インデックスで取得
	/// </summary>
	/// <param name="index"></param>
	public ContentType Get(int index)
	{
		// Out-of-range indexes give null instead of throwing.
		if (index < 0 || index >= Count)
			return null;

		return m_ContentsList[index];
	}

	/// <summary>
	/// IDのインデックスを取得
	/// </summary>
	public int GetIndex(ContentType content)
	{
		if (content != null)
		{
			// Linear search using ConetntEqual; returns -1 for null or no match.
			for (int i = 0; i < Count; i++)
			{
				if (ConetntEqual(m_ContentsList[i], content))
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// 追加
	/// </summary>
	/// <param name="content"></param>
	public virtual bool Add(ContentType content)
	{
		// Adds content without a panel, so changeContentsSizeUp(false) reserves its row through
		// bottom padding.
		if (content == null)
			return false;

		m_ContentsList.Add(content);
		changeContentsSizeUp(false);
		m_Update = true;

		return true;
	}
    
	/// <summary>
	/// 更新
	/// </summary>
	/// <param name="content"></param>
	public virtual bool Change(int index, ContentType content)
	{
		if (index < 0 || index >= Count)
			return false;

		if (content == null)
			return false;

		ContentType oldContent = m_ContentsList[index];
		m_ContentsList[index] = content;

		// Only the first panel showing the old content is refreshed; content not on a panel
		// changes in the list only.
		foreach (PanelType panel in m_PanelList)
		{
			if (panel.Content != null && ConetntEqual(panel.Content, oldContent))
			{
				panel.Content = content;
				updatePanel(panel);
				break;
			}
		}

		return true;
	}

	/// <summary>
	/// 削除
	/// </summary>
	/// <param name="content"></param>
	public virtual void Delete(ContentType content)
	{
		if (content == null)
			return;

		//全パネルチェック
		foreach(PanelType panel in m_PanelList)
		{
			if (panel.Content == null)
				continue;

			// Content shown on a panel goes through DeletePanel, which may recycle that panel. The
			// method returns at once because DeletePanel changes m_PanelList, which is being
			// enumerated.
			if(ConetntEqual(panel.Content,content))
			{
				DeletePanel(panel, false);
				return;
			}
		}

		// Otherwise only the first equal content in the list is removed.
		ContentType deleteContent = null;
		//リストチェック
		foreach (ContentType c in m_ContentsList)
		{
			if (ConetntEqual(c, content))
			{
				deleteContent = c;
				break;
			}
		}
		
		if (deleteContent != null)
		{
			m_ContentsList.Remove(deleteContent);
			changeContentsSizeDown();
		}
	}
	#endregion

	#region Panel Function
	/// <summary>
	/// パネルリミット超えたか
	/// </summary>
	/// <returns></returns>
	public bool IsPanelLimitOver()
	{
		// True once the pool holds eLimitCount panels; after that, AddPanel destroys each new
		// panel.
		if (m_PanelList.Count < eLimitCount)
			return false;
		return true;
	}

	/// <summary>
	/// パネルを取得
	/// </summary>
	/// <param name="index"></param>
	public PanelType GetPanel(int index)
	{
		if (index >= m_PanelList.Count)
			return null;
		return m_PanelList[index];
	}

	/// <summary>
	/// pnaelの追加
	/// </summary>
	/// <param name="panel"></param>
	public virtual void AddPanel(PanelType panel)
	{
		if (panel != null)
		{
			// The content is recorded even when the panel is destroyed, so the list can grow
			// longer than the pool.
			m_ContentsList.Add(panel.Content);
			if (m_PanelList.Count < eLimitCount)
			{
				// worldPositionStays false keeps the panel's local layout values under the grid.
				panel.transform.SetParent(RectTransform,false);
				m_PanelList.Add(panel);
			}
			else
			{
				Destroy(panel.gameObject);
				panel = null;
			}
			// Whether a panel was kept decides if the new row needs bottom padding.
			changeContentsSizeUp(panel != null);
			m_Update = true;
		}
	}

	/// <summary>
	/// panel削除
	/// </summary>
	/// <param name="panel"></param>
	public virtual void DeletePanel(PanelType panel, bool forceDelete = false)
	{
		if (panel != null)
		{
			m_ContentsList.Remove(panel.Content);
			m_PanelList.Remove(panel);

			// When enough content is left and no forced delete is asked, the freed panel is reused
			// at the end of the visible window rather than destroyed.
			if (!forceDelete && Count >= eLimitCount)
			{
				ContentType content = null;
				// The recycled panel takes the last slot of the window. For example,
				// m_CurrentItemNo 3 and eLimitCount 12 give index 14, or null past the end.
				int index = m_CurrentItemNo + eLimitCount - 1;
				if (index < Count)
				{
					content = m_ContentsList[index];
				}
				panel.Content = content;
				updatePanel(panel);
				m_PanelList.Add(panel);

				// Detaching and reattaching moves its transform to the last child, matching its
				// last place in m_PanelList.
				panel.transform.SetParent(null);
				panel.transform.SetParent(RectTransform);
			}

			// forceDelete or a short list destroys the panel instead of reusing it.
			if (forceDelete
				|| Count < eLimitCount)
			{
				panel.transform.SetParent(null);
				Destroy(panel.gameObject);
                LayoutRebuilder.MarkLayoutForRebuild(RectTransform);
			}
			// Runs after either branch, and flags the scroll bar for a recheck.
			changeContentsSizeDown();
			m_Update = true;
		}
	}
	#endregion


	#region Virtual

	/// <summary>
	/// コンテントの比較
	/// </summary>
	/// <param name="v1"></param>
	/// <param name="v2"></param>
	/// <returns></returns>
	public virtual bool ConetntEqual(ContentType v1,ContentType v2)
	{
		// With the class constraint this is reference equality; it can be overridden to compare by
		// value.
		return v1 == v2;
	}

	#endregion
	#region Monobehaviour

	protected virtual void Awake()
	{
        m_TopOffset = Layout.padding.top;
        m_BottomOffset = Layout.padding.bottom;
        // Starts empty, so the height is just the two paddings.
        RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, m_TopOffset + m_BottomOffset);
	}

	protected virtual void OnDestroy()
	{
		// Drops references; because m_PanelList becomes null, Reset does nothing afterwards.
		eContentPanel = null;
		eScrollBar = null;
		eVertical = true;
		m_PanelList = null;
		m_ContentsList = null;
	}

	/// <summary>
	/// アップデート毎に動的配置更新
	/// </summary>
	protected virtual void Update()
	{
		// Exact float comparison, so any movement triggers UpdateDisplay.
		if (AnchoredPosition.Equals(m_DiffPreFramePosition) == false)
		{
			m_DiffPreFramePosition = AnchoredPosition;
			UpdateDisplay();
		}

		// Called every frame, but it only acts when m_Update is set.
		scrollBarCheckUpdate();
	}

	#endregion
}
