/*
 * Extends the help toggle so that, when switched on, a vertical layout's bottom padding grows to
 * fit the toggles under eToggleChildObj. A second layout is shifted back by about the same amount.
 */
using UnityEngine;

public class HelpMidVerticalController : HelpToggleButton
{
	public GameObject eToggleChildObj;
	public int eBottomDefault;
	public UnityEngine.UI.VerticalLayoutGroup eLayout;
	public UnityEngine.UI.VerticalLayoutGroup eCollapseLayout;

	public int eToggleSize = 113;
	public int mPadding = 30;
	public int mLS_Padding;

	// Use this for initialization
	void Start () {
		this.initArrow(this.eToggleChildObj.transform.childCount);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick()
	{
		if( this.eToggle != null && this.eToggleChildObj != null && this.eLayout != null ) 
		{ 
			OnValueChanged();

			if( this.eToggle.isOn == true ) 
			{  
				UnityEngine.UI.Toggle[] tm_toggles = this.eToggleChildObj.GetComponentsInChildren<UnityEngine.UI.Toggle>();
				if( tm_toggles.Length > 0 ) 
				{ 
					// With 3 child toggles, eToggleSize 113 and mPadding 30 this is 3*113+30 =
					// 369, while the collapse layout gets -339+30+mLS_Padding.
					this.eLayout.padding.bottom = (eToggleSize * tm_toggles.Length) + this.mPadding;
					this.eCollapseLayout.padding.bottom = -(eToggleSize * tm_toggles.Length) + this.mPadding + this.mLS_Padding;
				}
				else
				{ 
					// With no child toggles, or with the toggle off, both paddings return to their
					// defaults.
					this.eLayout.padding.bottom = eBottomDefault;
					this.eCollapseLayout.padding.bottom = 0;
				}
			}
			else
			{ 
				this.eLayout.padding.bottom = eBottomDefault;
				this.eCollapseLayout.padding.bottom = 0;
			}
		}
	}

}
