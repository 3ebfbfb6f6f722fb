/*
 * Large-category accordion toggle. On click it runs the base OnValueChanged, then resizes its
 * LayoutElement to fit its child toggles while on, or to eBottomDefault otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpLargeVerticalController : HelpToggleButton
{
    public static readonly int PADDING = 20;

    public int eToggleSize = 138;

    public GameObject eToggleChildObj;

    public int eBottomDefault;

    public LayoutElement eLayout;

    void Start()
    {
        this.initArrow(this.eToggleChildObj.transform.childCount);
    }

    public void OnClick()
    {
        // If any of these three references is unset, the click does nothing, not even
        // OnValueChanged.
        if (this.eToggle != null
            && this.eToggleChildObj != null
            && this.eLayout != null)
        {
            this.OnValueChanged();
            if (this.eToggle.isOn)
            {
                var child_toggles = eToggleChildObj.GetComponentsInChildren<Toggle>();
                if (child_toggles.Length > 0)
                {
                    // Open height is one eToggleSize per Toggle component plus PADDING; 3 toggles
                    // at 138 give 434. Toggles on the container's child objects are counted.
                    eLayout.preferredHeight = eToggleSize * child_toggles.Length + PADDING;
                }
                else
                {
                    // When open with no child toggles, it falls back to the closed height.
                    eLayout.preferredHeight = eBottomDefault;
                }
            }
            else
            {
                eLayout.preferredHeight = eBottomDefault;
            }
        }
    }
}
