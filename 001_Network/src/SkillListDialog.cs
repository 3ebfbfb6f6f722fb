/*
 * A pooled skill list. It keeps one SkillElementStatus per skill, holding position, height and
 * open flag, and reuses a fixed array of SkillListDetailsElement rows, binding them to the
 * statuses from the first visible one downward. Scrolling, and height changes of rows that are
 * opening or closing, raise a request that LateUpdate services with Rearrange, which recomputes
 * positions and the content height. Selecting a row locks the top index so rows are not rebound
 * during its animation; the open and close end events release that lock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/** スキル表示用のクラス.
 */
public class SkillListDialog : SkillDialog
{
	[Header ("スキルリスト")]
	/** リスト表示用のUI.	*/
	[SerializeField]
	[Tooltip ("表示用オブジェクト")]
	protected SkillListDetailsElement[]	m_ElementList;

	/** 再配列要求.	*/
	protected	bool	m_RearrangeRequest;

	/** ロックしておくスキルステータス.	*/
	protected	SkillElementStatus	m_SelectedLockStatus;

	/** 胃置遷位置を開放.	*/
	protected	bool	m_ReleaseLockPosition;

	protected	float	m_LockPosition;

	protected	bool	m_IsLockPosition;

	/** スキルステータス.	*/
	[SerializeField]
	[Tooltip ("スキルステータス")]
	protected List<SkillElementStatus>	m_SkillElementStatus = new List<SkillElementStatus> ();

	/** 閉じている時の大きさ.	*/
	[SerializeField]
	[Tooltip ("閉じている時のサイズ")]
	protected	float	m_ClosedElementSize = 80.0f;

	/** リストの一番上に表示しているスキルのインデックス.	*/
	protected	int		m_TopElementSkillIndex = -1;

	/** 表示リストを作成する.
	 */
	protected override void	setupSkillListDetails ()
	{
		// Appends one status per skill in the data manager's index order; each starts closed at
		// the closed size, and Rearrange fills in Position later.
		for (
			int i = 0;
			i < SkillTextsDataManager.GetSkillTextsCount ();
			i++)
		{
			int skillID = SkillTextsDataManager.IndexToSkillID (i);
			SkillTextsData	data = SkillTextsDataManager.GetSkillTextsData (skillID);
			SkillElementStatus		elementStatus = new SkillElementStatus ();

			elementStatus.ID = skillID;
			elementStatus.Name = data.name;
			elementStatus.Description = data.text;
			// Only a starting height: LateUpdate replaces it with the row's measured height once
			// the row is shown.
			elementStatus.Size = m_ClosedElementSize;

			m_SkillElementStatus.Add (elementStatus);
		}
	}

	/** リストを再配置する.
	 */
	public void	Rearrange ()
	{
		LayoutElement	layoutElement = m_ScrollRoot.GetComponent<LayoutElement> ();
		float	position = 0.0f;

		// 座標とサイズを計算する.
		foreach (SkillElementStatus status in m_SkillElementStatus)
		{
			// Positions accumulate. For example, sizes 80, 200 and 80 give positions 0, 80 and
			// 280, and a content height of 360.
			status.Position = position;
			position += status.Size;
		}
		// The content is sized for every skill even though only the pooled rows exist, so the
		// scroll range covers the whole list.
		layoutElement.preferredHeight = position;

		// メニュー部分の下部の座標を求める
		int		rootIndex = -1;

		if (m_SelectedLockStatus != null)
		{
			// While a selection is locked, the previous top index is kept so that no row changes
			// skill during its animation.
			rootIndex = m_TopElementSkillIndex;
		}
		else
		{
			float	viewPortY = m_ScrollRoot.transform.parent.GetComponent<RectTransform> ().anchoredPosition.y;

			for (int i = 0; i < m_SkillElementStatus.Count; i++)
			{
				SkillElementStatus status = m_SkillElementStatus[i];
				// The first status whose bottom edge reaches the viewport Y becomes the top row.
				// With the sizes above and a Y of 100, index 0 fails (0 + 80 < 100) and index 1 is
				// chosen (80 + 200 ≥ 100). If none matches, rootIndex stays -1 and every row is
				// hidden.
				if (status.Position + status.Size >= viewPortY)
				{
					rootIndex = i;
					break;
				}
			}
		}

		// 表示しているリストの座標を移動させる.
		for (int i = 0; i < m_ElementList.Length; i++)
		{
			SkillListDetailsElement	element = m_ElementList[i];
			// 表示位置が指定されていなかったら
			if (rootIndex < 0)
			{
				element.gameObject.SetActive (false);
				continue;
			}
			else if (i + rootIndex >= m_SkillElementStatus.Count)
			{
				element.gameObject.SetActive (false);
				continue;
			}
			else
			{
				element.gameObject.SetActive (true);
			}
			SkillElementStatus	elementStatus = m_SkillElementStatus[i + rootIndex];

			// Content is rebound only when the top index changes. Otherwise rows keep their status
			// and are only moved. On the first call the stored index is -1, so every row is bound.
			if (m_TopElementSkillIndex != rootIndex)
			{
				element.status = elementStatus;
				element.SkillID = elementStatus.ID;
				element.SkillName = elementStatus.Name;
				element.SkillDetails = elementStatus.Description;
				element.SetupDetails (elementStatus.IsOpen);
			}

			Vector2	pos = element.rectTransform.localPosition;
			// Rows sit downward from the top, so the y coordinate is the negated position.
			pos.y = -elementStatus.Position;
			element.rectTransform.localPosition = pos;
		}

		m_TopElementSkillIndex = rootIndex;
	}

	/** スクロールされたイベント.
	 */
	public void	OnScrolled (Vector2 v)
	{
		// Only sets a flag, so several scroll events within one frame lead to a single Rearrange
		// in LateUpdate.
		m_RearrangeRequest = true;
	}

	/** 項目が選択された.
	 */
	public void	OnSelectElement (SkillElement element)
	{
		SkillListDetailsElement element2 = element as SkillListDetailsElement;

		if (element2 == null)
		{
			element.SkillDetailsToggle ();
		}
		else
		{
			m_SelectedLockStatus = element2.status;

			// When the last skill is about to open, the scroll is pinned to the bottom (normalized
			// 0) so that its growing description stays in view.
			if (m_SelectedLockStatus == m_SkillElementStatus[m_SkillElementStatus.Count - 1] && m_SelectedLockStatus.IsOpen == false)
			{
				m_LockPosition = 0.0f;
				m_IsLockPosition = true;
			}

			SkillElementStatus	selected = element2.status;

			// 以前に開いていたか
			foreach (SkillElementStatus status in m_SkillElementStatus)
			{
				// Accordion behaviour: any other open skill is closed. A row that shows it
				// animates closed; a skill that is off screen only has its flag cleared.
				if (status != selected && status.IsOpen == true)
				{
					bool	found = false;

					foreach (SkillListDetailsElement elem in m_ElementList)
					{
						if (elem.status == status)
						{
							elem.CloseSkillDetails ();
							found = true;
							break;
						}
					}

					if (found == false)
					{
						status.IsOpen = false;
					}
				}
			}
			// Toggles the clicked row only after the others have been closed.
			element.SkillDetailsToggle ();
		}
	}

	/** 開くアニメーション終了.
	 */
	public void	OnOpenEndElement (SkillListDetailsElement element)
	{
		// Only marks the lock for release; the lock is cleared the next time LateUpdate services a
		// request.
		m_ReleaseLockPosition = true;
	}

	/** 閉じるアニメーション終了.
	 */
	public void	OnCloseEndElement (SkillListDetailsElement element)
	{
		m_ReleaseLockPosition = true;
	}

	public override void Start()
	{
		// リストを再配置する.
		Rearrange ();

		// Each pooled row is subscribed to clicks and to both animation end events.
		foreach (SkillListDetailsElement element in m_ElementList)
		{
			if (element != null)
			{
				element.OnClickEvent += OnSelectElement;
				element.OnOpenAnimeEndEvent += OnOpenEndElement;
				element.OnCloseAnimeEndEvent += OnCloseEndElement;
			}
		}
		base.Start ();
	}

	/**
	 * 遅いアップデートコールバック
	 */
	public override void LateUpdate()
	{
		// Starts from the scroll flag; the size checks below can raise the request as well.
		bool	request = m_RearrangeRequest;

		foreach (SkillListDetailsElement element in m_ElementList)
		{
			if (element.isActiveAndEnabled == true)
			{
				if (element.status != null)
				{
					ILayoutElement	layoutElement = element.layoutElement;

					// Uses a tolerance of one unit: a stored 80 against a preferredHeight of 80.5
					// is left alone, while 82 triggers an update. The compare uses the layout's
					// preferred height, but the value stored is the rect height.
					if (element.status.Size < layoutElement.preferredHeight - 1.0f || element.status.Size > layoutElement.preferredHeight + 1.0f)
					{
						element.status.Size = element.rectTransform.rect.height;
						request = true;
					}
				}
			}
		}

		if (request == true)
		{
			// While locked, velocity is zeroed so scroll inertia does not move the list while
			// heights change, and a pinned position is enforced.
			if (m_SelectedLockStatus != null)
			{
				if (m_IsLockPosition == true)
				{
					m_ScrollRect.verticalNormalizedPosition = m_LockPosition;
				}
				m_ScrollRect.velocity = Vector2.zero;
			}

			// リストを再配置する.
			Rearrange ();

			// The release happens after this Rearrange, so the frame in which the animation ends
			// still uses the locked index; the next Rearrange recomputes from the viewport.
			if (m_ReleaseLockPosition == true)
			{
				m_SelectedLockStatus = null;
				m_ReleaseLockPosition = false;
				m_IsLockPosition = false;
			}

			m_RearrangeRequest = false;
		}

		base.LateUpdate();
	}
}
