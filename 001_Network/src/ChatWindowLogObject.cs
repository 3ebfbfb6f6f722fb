/*
 * Holds the view parts of one chat log row and serves both as a per-type template and as the
 * pooled object that displays a record. CopySettings gives a pooled object a template's look by
 * copying its rect layout, visibility flags, colours and layout-group settings. The caller fills
 * in the text, emblem image, position and height afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatWindowLogObject : MonoBehaviour {

	// パラメータ
	[SerializeField]
	public RectTransform e_LogRect;
	[SerializeField]
	public RectTransform e_ClubNameRect;
	[SerializeField]
	public Text e_ClubNameText;
	[SerializeField]
	public RectTransform e_TimeStampRect;
	[SerializeField]
	public Text e_TimeStampText;
	[SerializeField]
	public RectTransform e_EmblemRect;
	[SerializeField]
	public RectTransform e_BalloonRootRect;
	[SerializeField]
	public HorizontalLayoutGroup e_BalloonRootLayoutGroup;
	[SerializeField]
	public VerticalLayoutGroup e_BalloonBodyLayoutGroup;
	[SerializeField]
	public LayoutElement e_BalloonBodyLayoutElement;
	[SerializeField]
	public RectTransform e_BalloonImageRect;
	[SerializeField]
	public Image e_BalloonImageImage;
	[SerializeField]
	public GameObject e_NewIconObj;
	[SerializeField]
	public RectTransform e_CommentRect;
	[SerializeField]
	public Text e_CommentText;

	/// <summary>
	/// Set by the owner when a row is unread; the owner's blink timer shows the new icon only while
	/// this is true.
	/// </summary>
	public bool m_IsViewNewIcon;

	#region Public Functions

	/// <summary>
	/// ソースからパラメータを丸写しする
	/// </summary>
	/// <param name="src">Source.</param>
	public void CopySettings(ChatWindowLogObject src)
	{
		// そのほかコピー
		this.applyRectTransform(src.e_LogRect, e_LogRect);
		// Each part's visibility comes from the template, so one object can switch between row
		// types whose templates hide different parts.
		e_EmblemRect.gameObject.SetActive(src.e_EmblemRect.gameObject.activeSelf);
		this.applyRectTransform(src.e_EmblemRect, e_EmblemRect);
		e_ClubNameRect.gameObject.SetActive(src.e_ClubNameRect.gameObject.activeSelf);
		this.applyRectTransform(src.e_ClubNameRect, e_ClubNameRect);
		// Only colours and alignment are copied from the texts; their content stays as it was
		// until the caller overwrites it.
		e_ClubNameText.color = src.e_ClubNameText.color;
		e_TimeStampRect.gameObject.SetActive(src.e_TimeStampRect.gameObject.activeSelf);
		this.applyRectTransform(src.e_TimeStampRect, e_TimeStampRect);
		e_TimeStampText.color = src.e_TimeStampText.color;
		e_TimeStampText.alignment = src.e_TimeStampText.alignment;

		// ポジションをコピー
		this.applyRectTransform(src.e_BalloonRootRect, e_BalloonRootRect);
		this.e_BalloonRootLayoutGroup.childAlignment = src.e_BalloonRootLayoutGroup.childAlignment;
		this.e_BalloonBodyLayoutGroup.childAlignment = src.e_BalloonBodyLayoutGroup.childAlignment;
		this.e_BalloonBodyLayoutElement.minWidth = src.e_BalloonBodyLayoutElement.minWidth;
		this.e_BalloonBodyLayoutElement.minHeight = src.e_BalloonBodyLayoutElement.minHeight;
		this.applyRectTransform(src.e_BalloonImageRect, e_BalloonImageRect);
		this.e_BalloonImageImage.color = src.e_BalloonImageImage.color;
		// The new icon's active state is copied as well, and the owner sets it again after filling
		// the row.
		this.e_NewIconObj.gameObject.SetActive(src.e_NewIconObj.gameObject.activeSelf);
		e_CommentRect.gameObject.SetActive(src.e_CommentRect.gameObject.activeSelf);
		this.applyRectTransform(src.e_CommentRect, e_CommentRect);
		this.e_CommentText.color = src.e_CommentText.color;
	}

	#endregion

	#region Private Functions

	/// <summary>
	/// Copies every transform and rect setting from one RectTransform onto another.
	/// </summary>
	private void applyRectTransform(RectTransform src, RectTransform dst)
	{
		dst.localPosition = src.localPosition;
		dst.localRotation = src.localRotation;
		dst.localScale = src.localScale;
		dst.sizeDelta = src.sizeDelta;
		dst.anchoredPosition = src.anchoredPosition;
		dst.pivot = src.pivot;
		// Anchors and pivot are written before the offsets, so the final offsetMin and offsetMax
		// are applied relative to the copied anchors.
		dst.anchorMin = src.anchorMin;
		dst.anchorMax = src.anchorMax;
		dst.offsetMin = src.offsetMin;
		dst.offsetMax = src.offsetMax;
	}
	#endregion
}
