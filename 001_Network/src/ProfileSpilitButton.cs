/*
 * Drives a profile button's look: a row of limit-break pips and an enabled or dimmed state. Awake
 * hides every pip so none shows until SetLimitBreakImage runs. SetActive toggles the Button,
 * recolours the root Image and copies that colour onto every child Image and Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileSpilitButton : MonoBehaviour
{
    public Image[] eLimitBreakImages = new Image[0];

    private static readonly Color ACTIVE_COLOR = Color.white;
    private static readonly Color INACTIVE_COLOR = new Color(0.3f, 0.3f, 0.3f, 1.0f);

    private void Awake()
    {
        foreach (var img in eLimitBreakImages)
        {
            img.gameObject.SetActive(false);
        }
    }

    public void SetLimitBreakImage(int limit_break_count)
    {
        // Out-of-range counts return early and leave the pips as they were: with 5 pips, -1 or 6
        // changes nothing, while 5 shows them all.
        if (limit_break_count < 0 || limit_break_count > eLimitBreakImages.Length)
        {
            return;
        }

        int i;
        for (i = 0; i < limit_break_count; i++)
        {
            eLimitBreakImages[i].gameObject.SetActive(true);
        }

        // i carries on from the first loop: with 5 pips and a count of 2, pips 0 and 1 show and 2
        // to 4 are hidden.
        for (; i < eLimitBreakImages.Length; i++)
        {
            eLimitBreakImages[i].gameObject.SetActive(false);
        }
    }

    public void SetActive(bool is_active)
    {
        var button = GetComponent<Button>();
        var image = GetComponent<Image>();
        if (button == null || image == null)
        {
            return;
        }

        button.enabled = is_active;
        image.color = is_active ? ACTIVE_COLOR : INACTIVE_COLOR;

        // GetComponentsInChildren also returns this object's own Image and skips inactive
        // children, so hidden pips keep their old colour.
        var images = GetComponentsInChildren<Image>();
        if (images != null)
        {
            foreach (var img in images)
            {
                img.color = image.color;
            }
        }

        var texts = GetComponentsInChildren<Text>();
        if(texts != null)
        {
            foreach (var text in texts)
            {
                text.color = image.color;
            }
        }
    }
}
