/*
 * Base behaviour for an expandable help entry. On each value change it rotates an arrow, flips an
 * animator flag or refreshes a label, and reports the help id (or top when closed) to a callback.
 */
using UnityEngine;

public class HelpToggleButton : MonoBehaviour
{
	public UnityEngine.UI.Toggle eToggle;
	public LabelToggle eLabelToggle;
	public UnityEngine.UI.Text eText;

	public Animator		eAnimator;
	public GameObject	eActiveTexObj;
	public Color		eWhiteColor;
	public Color		eBlackColor;

	public AnimationControler eOpenAnimationController;

	public GameObject e_arrow;
    private static readonly float ARROW_ANIMATION_TIME = 0.083f;

	public HelpDefine.HelpID mHelpID;
	public GameObject mVerticalObj;

	public delegate void UpdateTextView(HelpDefine.HelpID mHelpID);
	public UpdateTextView callback;

	protected void initArrow(int childCount)
	{
		if (this.e_arrow == null)
		{
			return;
		}

		if (this.mVerticalObj == null)
		{
			e_arrow.SetActive(false);
		}
		else
		{ 
			// The arrow appears only when a vertical object is assigned and the caller reports at
			// least one child.
			e_arrow.SetActive(childCount != 0);
		}
	}

	private void updateArrow()
	{
		if (this.e_arrow == null)
		{
			return;
		}

		Vector3 euler = eToggle.isOn ? (Vector3.forward * 90f) : Vector3.zero;

		iTween.RotateTo(e_arrow, euler, HelpToggleButton.ARROW_ANIMATION_TIME);
	}

	public void OnValueChanged()
	{
		updateArrow();

		if( eAnimator != null ) {
			// Flips Open from its current value, so each call reverses the state instead of
			// following eToggle.isOn.
			A.CommonUtil.SetAnimatorBool( eAnimator.gameObject, "Open", !eAnimator.GetBool("Open") );
		}
		else if( eLabelToggle!=null ) {
			eLabelToggle.UpdateView();
		}

		if( callback != null && eToggle.isOn==true ) {
			callback( this.mHelpID );
		}
		else {
			if( callback != null ) {
				callback( HelpDefine.HelpID.top );	// Top初期化用
			}
			Resources.UnloadUnusedAssets();		// アセットリソースを開放
		}
	}

}
