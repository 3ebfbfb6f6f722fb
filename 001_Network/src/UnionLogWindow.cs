/*
 * Shows a paged list of guild notice entries as cloned panels in a scroll area. The caller
 * supplies a callback and a total count. Each arrow click turns the neighbouring page into an
 * entry offset using the GET_GUILD_NOTICE_NUMBER page size and hands it to the callback. The
 * caller answers by calling Renew with that page's entries, which rebuilds the panels, derives the
 * current page from the offset and refreshes the page indicator. A small state machine moves from
 * In to Normal on the first frame, routes the back button to close, and reports the chosen result
 * through Finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnionLogWindow : Dialog
{
	/// <summary>
	/// Ok and Close match the values 0 and 1 that the click handlers pass to Finish.
	/// </summary>
	public enum Result
	{
		Ok,
		Close,
		Back,
		Kind
	}

	private enum Status
	{
		None,
		In,
		Normal,
		Out
	}

	public GameObject e_ObjActiveLogPanel;
	public GameObject e_ObjScrollArea;
	public GridLayoutGroup e_LayoutScrollArea;
	public RectTransform e_RectTransScrollArea;
	public RectTransform e_RectTransScrollMask;
	public ScrollRect e_ScrollRect;
	public GameObject e_ObjScrollBar;
	public Text e_TextTitle;
	public Text e_TextSubTitle;
	public Text e_TextDateTitle;
	public GameObject e_ButtonOk;
	public Text e_ButtonOkText;
	public GameObject e_ButtonClose;
	public GameObject e_ObjPageParent;
	public GameObject e_ObjArrowLeft;
	public GameObject e_ObjArrowRight;
	public Text e_TextPageNum;
	public Text e_TextPageAllNum;

	private UnionLogWindow.Status state = UnionLogWindow.Status.None;
	private int mResult;

	/// <summary>
	/// Zero-based page index; the indicator shows it plus one.
	/// </summary>
	private int m_currentPage;

	/// <summary>
	/// Total entries across all pages, used to compute the page count.
	/// </summary>
	private int m_totalCount;

	/// <summary>
	/// Panels currently shown; Renew destroys and replaces them.
	/// </summary>
	private List<ActiveLogPanel> m_activeLogList = new List<ActiveLogPanel>();

	private Callback m_callback;

	public override void Start()
	{
		base.Start();
		Vector3 localPosition = base.transform.localPosition;
		localPosition.x = 0f;
		localPosition.y = 0f;
		base.transform.localPosition = localPosition;
		if (this.e_ButtonOkText != null)
		{
			this.e_ButtonOkText.text = TextDataManager.Change("MSG_COMMON_B_OK");
			this.e_TextSubTitle.text = TextDataManager.Change("MSG_GUILD_T_UNIONHISTORY");
			this.e_TextDateTitle.text = TextDataManager.Change("MSG_GUILD_T_UNIONHISTORYTIME");
		}
		this.state = UnionLogWindow.Status.In;
	}

	private void Update()
	{
		UnionLogWindow.Status status = this.state;
		if (status != UnionLogWindow.Status.In)
		{
			if (status != UnionLogWindow.Status.Normal)
			{
				if (status == UnionLogWindow.Status.Out)
				{
					// Reports the result; if the dialog wasn't already marked closed, it is marked
					// and the state drops back to Normal so the next frame does not report again.
					this.Finish(this.mResult);
					if (!this.GetClose())
					{
						this.SetClose(true);
						this.state = UnionLogWindow.Status.Normal;
					}
				}
			}
			else
			{
				// While idle, the back button acts like the close button.
				BackButtonManager.Instance.BackButtonProc(base.gameObject, delegate
				{
					this.OnButtonClickClose();
				});
			}
		}
		else
		{
			// In lasts a single frame after Start.
			this.state = UnionLogWindow.Status.Normal;
		}
	}

	private GameObject GetButton(UnionLogWindow.Result idnt)
	{
		switch (idnt)
		{
		case UnionLogWindow.Result.Ok:
			return this.e_ButtonOk;
		case UnionLogWindow.Result.Close:
			return this.e_ButtonClose;
		default:
			throw new Exception("wrong button idnt=" + idnt);
		}
	}

	private void SetResult(int result)
	{
		this.mResult = result;
		this.state = UnionLogWindow.Status.Out;
	}

	public void OnButtonClickOk()
	{
		Sound.PlayDecideSE();
		this.SetResult(0);
	}

	public void OnButtonClickClose()
	{
		Sound.PlayCancelSE();
		this.SetResult(1);
	}

	public void ClickButtonLogArrowLeft()
	{
		if (this.m_callback != null)
		{
			// Example: page size 10 and current page 2 give target page 1 and offset 10. The left
			// arrow is only shown from the second page on, so the offset stays non-negative.
			int perPage = GameConstantDataManager.Get("GET_GUILD_NOTICE_NUMBER").intValue;
			int targetPage = this.m_currentPage - 1;
			int offset = targetPage * perPage;
			this.m_callback(offset);
		}
		// The sound plays even when no callback is set.
		Sound.PlayDecideSE();
	}

	public void ClickButtonLogArrowRight()
	{
		if (this.m_callback != null)
		{
			int perPage = GameConstantDataManager.Get("GET_GUILD_NOTICE_NUMBER").intValue;
			int targetPage = this.m_currentPage + 1;
			int offset = targetPage * perPage;
			this.m_callback(offset);
		}
		Sound.PlayDecideSE();
	}

	public void SetTitle(string title_str)
	{
		if (this.e_TextTitle != null)
		{
			this.e_TextTitle.text = title_str;
		}
	}

	public void SetTotalCount(int total_count)
	{
		// Resets to the first page before redrawing the indicator.
		this.m_currentPage = 0;
		this.m_totalCount = total_count;
		this.setPage();
	}

	public void AddPanel(GuildNotice data)
	{
		if (data != null)
		{
			// Clones the template panel; passing false to SetParent keeps its local layout values
			// under the grid. Null entries are skipped.
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.e_ObjActiveLogPanel);
			gameObject.transform.SetParent(this.e_ObjScrollArea.transform, false);
			gameObject.SetActive(true);
			ActiveLogPanel component = gameObject.GetComponent<ActiveLogPanel>();
			component.SetAllText(data);
			this.m_activeLogList.Add(component);
			// Content height is recomputed after every single addition.
			this.updateScrollArea();
		}
	}

	private void updateScrollArea()
	{
		bool scrollable = true;
		// Example: cell height 100, spacing 10 and five panels give 550; against a 600-high mask
		// this is raised to 600 and the scroll bar is hidden.
		float contentHeight = (this.e_LayoutScrollArea.cellSize.y + this.e_LayoutScrollArea.spacing.y) * (float)this.m_activeLogList.Count;
		if (contentHeight <= this.e_RectTransScrollMask.sizeDelta.y)
		{
			contentHeight = this.e_RectTransScrollMask.sizeDelta.y;
			scrollable = false;
		}
		this.e_RectTransScrollArea.sizeDelta = new Vector2(this.e_RectTransScrollArea.sizeDelta.x, contentHeight);
		this.setEnableScroll(scrollable);
		// 1 scrolls the content back to the top.
		this.e_ScrollRect.verticalNormalizedPosition = 1f;
	}

	private void setEnableScroll(bool enable)
	{
		this.e_ObjScrollBar.SetActive(enable);
	}

	public void Renew(List<GuildNotice> list, int total_count, int offset)
	{
		// Destroys each existing panel object before the list is replaced.
		if (this.m_activeLogList != null)
		{
			for (int i = 0; i < this.m_activeLogList.Count; i++)
			{
				if (this.m_activeLogList[i] != null)
				{
					UnityEngine.Object.Destroy(this.m_activeLogList[i].gameObject);
					this.m_activeLogList[i] = null;
				}
			}
		}
		this.m_activeLogList = new List<ActiveLogPanel>();
		if (list != null && this.m_activeLogList != null)
		{
			for (int j = 0; j < list.Count; j++)
			{
				this.AddPanel(list[j]);
			}
		}
		// Integer division maps the offset to a page: offset 20 with page size 10 gives page 2,
		// shown as 3.
		int intValue = GameConstantDataManager.Get("GET_GUILD_NOTICE_NUMBER").intValue;
		this.m_currentPage = offset / intValue;
		this.m_totalCount = total_count;
		// Called again here so that an empty list still resets the content height and scroll bar.
		this.updateScrollArea();
		this.setPage();
	}

	public void SetCallback(Callback callback)
	{
		this.m_callback = callback;
	}

	private void setPage()
	{
		int perPage = GameConstantDataManager.Get("GET_GUILD_NOTICE_NUMBER").intValue;
		int pageNumber = this.m_currentPage + 1;
		if (pageNumber <= 0)
		{
			pageNumber = 1;
		}
		// Rounds up: 25 entries with page size 10 give (25 + 9) / 10 = 3 pages; zero entries give
		// 0, which is raised to 1.
		int pageCount = (this.m_totalCount + (perPage - 1)) / perPage;
		if (pageCount <= 0)
		{
			pageCount = 1;
		}
		if (this.e_TextPageNum != null)
		{
			this.e_TextPageNum.text = pageNumber.ToString();
		}
		if (this.e_TextPageAllNum != null)
		{
			this.e_TextPageAllNum.text = pageCount.ToString();
		}
		if (this.e_ObjArrowLeft != null)
		{
			// The left arrow appears only past page one, the right arrow only before the last
			// page.
			this.e_ObjArrowLeft.SetActive(pageNumber > 1);
		}
		if (this.e_ObjArrowRight != null)
		{
			this.e_ObjArrowRight.SetActive(pageNumber < pageCount);
		}
	}

	/// <summary>
	/// Receives the offset of the first entry to fetch.
	/// </summary>
	public delegate void Callback(int offset);
}
