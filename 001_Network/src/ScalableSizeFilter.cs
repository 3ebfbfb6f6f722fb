/*
 * Reports another transform's layout sizes multiplied by that transform's local scale, so a parent
 * layout group sizes a scaled child by its scaled size. Width values use scale x and height values
 * use scale y. With no target, or no layout element on the target, every value is 0. The calculate
 * methods do nothing. Each frame, the nearest parent LayoutGroup is disabled and re-enabled so
 * that it rebuilds with the current scaled values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScalableSizeFilter : MonoBehaviour, ILayoutElement
{
	[SerializeField][Tooltip("監視対象のレイアウト要素")]
	protected Transform m_ElementTransform = null;

	public Transform ElementTransform { get { return this.m_ElementTransform; }}

	public int layoutPriority { get { return 0; }}
	public float flexibleHeight { get { return (this.ElementTransform != null && this.ElementTransform.GetComponent<ILayoutElement>() != null) ? (this.ElementTransform.GetComponent<ILayoutElement>().flexibleHeight * this.ElementTransform.localScale.y) : 0; } }
	public float flexibleWidth  { get { return (this.ElementTransform != null && this.ElementTransform.GetComponent<ILayoutElement>() != null) ? (this.ElementTransform.GetComponent<ILayoutElement>().flexibleWidth  * this.ElementTransform.localScale.x) : 0; } }
	public float minHeight      { get { return (this.ElementTransform != null && this.ElementTransform.GetComponent<ILayoutElement>() != null) ? (this.ElementTransform.GetComponent<ILayoutElement>().minHeight      * this.ElementTransform.localScale.y) : 0; } }
	public float minWidth       { get { return (this.ElementTransform != null && this.ElementTransform.GetComponent<ILayoutElement>() != null) ? (this.ElementTransform.GetComponent<ILayoutElement>().minWidth       * this.ElementTransform.localScale.x) : 0; } }
	/// <summary>
	/// For example, a target with preferred height 100 at scale y 0.5 reports 50.
	/// </summary>
	public float preferredHeight{ get { return (this.ElementTransform != null && this.ElementTransform.GetComponent<ILayoutElement>() != null) ? (this.ElementTransform.GetComponent<ILayoutElement>().preferredHeight* this.ElementTransform.localScale.y) : 0; } }
	public float preferredWidth { get { return (this.ElementTransform != null && this.ElementTransform.GetComponent<ILayoutElement>() != null) ? (this.ElementTransform.GetComponent<ILayoutElement>().preferredWidth * this.ElementTransform.localScale.x) : 0; } }
		
	public void CalculateLayoutInputHorizontal()
	{
		// 再計算しない。
	}

	public void CalculateLayoutInputVertical()
	{
		// 再計算しない。
	}
	
	public void Update()
	{
		// いい方法がない＿￣｜○
		LayoutGroup layoutGroup = this.GetComponentInParent<LayoutGroup>();
		if (layoutGroup != null)
		{
			// Toggling enabled makes the group mark its layout for rebuild, which picks up the
			// scaled sizes read above.
			layoutGroup.enabled = false;
			layoutGroup.enabled = true;
		}
	}
}
