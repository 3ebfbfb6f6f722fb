/*
 * A skill list row that can expand to show its description. Opening or closing swaps the enabled
 * and disabled backgrounds and the name colour, plays an "Open" or "Close" clip on an Animator or,
 * failing that, on a legacy Animation, and records the new state in the SkillElementStatus that
 * the list dialog assigns through status. SetupDetails applies a stored open or closed state at
 * once, without animation, when the dialog rebinds the row to a skill. OnOpenAnimeEnd and
 * OnCloseAnimeEnd raise events that SkillListDialog subscribes to.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillListDetailsElement : SkillElement
{
	/** 開閉終了時に呼び出せされるイベントハンドラ.	*/
	public delegate void OnAnimeEndEventHandler (SkillListDetailsElement element);

	/** 状態が開いた状態に変更された後に呼び出されるイベント.	*/
	public event OnAnimeEndEventHandler OnOpenAnimeEndEvent;

	/** 状態が閉じた状態に変更された後に呼び出されるイベント.	*/
	public event OnAnimeEndEventHandler OnCloseAnimeEndEvent;

	/** 状態.	*/
	public SkillElementStatus	status { get; set; }

	[SerializeField]
	[Tooltip ("有効時背景オブジェクト")]
	private GameObject	m_EnabledBackground;

	/** 無効時の背景オブジェクト.	*/
	[SerializeField]
	[Tooltip ("無効時背景オブジェクト")]
	private GameObject	m_DisabledBackground;

	[Header ("開閉モード設定")]

	/** 有効である事を示す文字色.	*/
	[SerializeField]
	[Tooltip ("有効時スキル名文字色")]
	private Color		m_EnabledNameColor = Color.white;

	/** 無効である事を示す文字色.	*/
	[SerializeField]
	[Tooltip ("無効時スキル名文字色")]
	private Color		m_DisabledNameColor = Color.black;

	[SerializeField]
	private GameObject	m_SkillTextBase;

	/// <summary>
	/// Cache filled lazily by the rectTransform property on first access.
	/// </summary>
	private RectTransform	m_RectTransform;

	public RectTransform	rectTransform
	{
		get
		{
			if (m_RectTransform == null)
			{
				m_RectTransform = GetComponent<RectTransform> ();
			}
			return m_RectTransform;
		}
	}

	public ILayoutElement	layoutElement
	{
		// Not cached: each access calls GetComponent and returns the first ILayoutElement
		// component on the object.
		get { return GetComponent<ILayoutElement>();}
	}

	public float	nameAreaHeight
	{
		get
		{
			// Falls back in this order: the layout element's preferredHeight, then the name text's
			// rect height, and 0 when neither is assigned.
			if (m_SkillNameLayoutElement != null)
			{
				return m_SkillNameLayoutElement.preferredHeight;
			}
			else
			{
				if (m_SkillNameText != null)
				{
					return m_SkillNameText.rectTransform.rect.height;
				}
				else
				{
					return 0.0f;
				}
			}
		}
	}

	public float	textAreaHeight
	{
		get
		{
			// Same fallback order as nameAreaHeight, applied to the description area.
			if (m_SkillTextLayoutElement != null)
			{
				return m_SkillTextLayoutElement.preferredHeight;
			}
			else
			{
				if (m_SkillDetailsText != null)
				{
					return m_SkillDetailsText.rectTransform.rect.height;
				}
				else
				{
					return 0.0f;
				}
			}
		}
	}

	/** スキル説明の表示を変更する.
	 */
	public override void	SkillDetailsToggle ()
	{
		if (ElementType == SkillElementType.SkillListDetails)
		{
			if (m_SkillDetailsText != null)
			{
				// The toggle follows whether the description Text is active in the hierarchy, not
				// status.IsOpen, so what is on screen decides the direction.
				if (m_SkillDetailsText.isActiveAndEnabled == true)
				{
					CloseSkillDetails ();
				}
				else
				{
					OpenSkillDetails ();
				}
			}
		}
	}

	/** スキル説明を開く.
	 */
	public override void	OpenSkillDetails ()
	{
		if (ElementType == SkillElementType.SkillListDetails)
		{
			// The background swap runs only when both backgrounds are assigned; in that case
			// m_SkillNameText is assumed to be assigned as well.
			if (m_EnabledBackground != null && m_DisabledBackground != null)
			{
				m_EnabledBackground.SetActive (true);
				m_DisabledBackground.SetActive (false);
				m_SkillNameText.color = m_EnabledNameColor;
			}

			if (m_SkillDetailsText != null)
			{
				Animator	animator = GetComponent<Animator> ();

				if (animator != null)
				{
					// Layer 0 with normalized time 0 restarts the clip from its first frame even
					// if it is already playing.
					animator.Play ("Open", 0, 0.0f);
				}
				else
				{
					// A legacy Animation is used only when there is no Animator; with neither
					// component no clip plays, but IsOpen is still updated.
					Animation	animation = GetComponent<Animation> ();

					if (animation != null)
					{
						animation.Play ("Open", PlayMode.StopAll);
					}
				}

				// status must already be bound by the dialog's Rearrange; IsOpen changes only when
				// the description Text exists.
				status.IsOpen = true;
			}
		}
	}

	/** スキル説明を閉じる.
	 */
	public override void	CloseSkillDetails ()
	{
		if (ElementType == SkillElementType.SkillListDetails)
		{
			if (m_EnabledBackground != null && m_DisabledBackground != null)
			{
				m_EnabledBackground.SetActive (false);
				m_DisabledBackground.SetActive (true);
				m_SkillNameText.color = m_DisabledNameColor;
			}

			if (m_SkillDetailsText != null)
			{
				Animator	animator = GetComponent<Animator> ();

				if (animator != null)
				{
					animator.Play ("Close", 0, 0.0f);
				}
				else
				{
					Animation	animation = GetComponent<Animation> ();

					if (animation != null)
					{
						animation.Play ("Close", PlayMode.StopAll);
					}
				}

				status.IsOpen = false;
			}
		}
	}

	/** 状態を更新する.
	 * @param	isOpen	開いた状態.
	 */
	public void	SetupDetails (bool isOpen)
	{
		// Applies the state instantly. Opening activates the text base and resets the
		// ScalableSizeFilter element's scale to one, so the row appears fully expanded; this needs
		// m_SkillTextBase and that component to be present.
		if (isOpen == true)
		{
			if (m_EnabledBackground != null && m_DisabledBackground != null)
			{
				m_EnabledBackground.SetActive (true);
				m_DisabledBackground.SetActive (false);
				m_SkillNameText.color = m_EnabledNameColor;
			}
			m_SkillTextBase.SetActive (true);
			m_SkillTextBase.GetComponent<ScalableSizeFilter> ().ElementTransform.localScale = Vector3.one;
		}
		else
		{
			if (m_EnabledBackground != null && m_DisabledBackground != null)
			{
				m_EnabledBackground.SetActive (false);
				m_DisabledBackground.SetActive (true);
				m_SkillNameText.color = m_DisabledNameColor;
			}
			m_SkillTextBase.SetActive (false);
		}

		// Re-enables the button whatever the state, so the row can be clicked again after it is
		// rebound.
		GetComponent<Button> ().interactable = true;
	}

	/** 開かれるアニメーションが終了したら呼び出す.
	 */
	public void	OnOpenAnimeEnd ()
	{
		if (OnOpenAnimeEndEvent != null)
		{
			OnOpenAnimeEndEvent (this);
		}
	}

	/** 閉じられるアニメーションが終了したら呼び出す.
	 */
	public void	OnCloseAnimeEnd ()
	{
		if (OnCloseAnimeEndEvent != null)
		{
			OnCloseAnimeEndEvent (this);
		}
	}

	/// <summary>
	/// Every row starts in the closed look; this changes neither status nor the text base.
	/// </summary>
	private void	Start ()
	{
		if (m_EnabledBackground != null && m_DisabledBackground != null)
		{
			m_EnabledBackground.SetActive (false);
			m_DisabledBackground.SetActive (true);
			m_SkillNameText.color = m_DisabledNameColor;
		}
	}
}
