/*
 * Resizes a dialog every frame to fit its text. Width is the text's preferred width clamped
 * between eTextWidthLow and eTextWidthHigh. Height is the preferred height plus 10, clamped
 * between eTextHeightLow and eTextHeightHigh. Above the high height, the scrollbar and vertical
 * scrolling are switched on. Start caches the rect transforms and the field's padding, runs the
 * first adjustment and resets the scrollbar. SetInputFieldEnable only takes effect if it is called
 * before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogResizeManager : MonoBehaviour
{
	public static float TEXT_MARGIN_Y;

	public GameObject eDialog;
	public GameObject eFeald;
	public ScrollRect eScrollRect;
	public Text		  eText;
	public GameObject eWindowScrollbar;

	private bool	isInputField;

	public float eTextWidthLow = 590f;
	public float eTextWidthHigh = 1088f;

	public float eTextHeightLow = 86f;
	public float eTextHeightHigh = 400f;

	private RectTransform mDialogRect;
	private RectTransform mTextRect;

	private float mDiffWidth;
	private float mDiffHeight;

	private float InputFieldHeight = 125f;

	private void Start()
	{
		RectTransform rect = eFeald.GetComponent<RectTransform>();
		if(isInputField == true)
		{
			// With an input field, the field's bottom edge moves up by 125 to leave room below it.
			// This happens before the padding is measured, so the padding includes the shift.
			rect.offsetMin = new Vector2(rect.offsetMin.x,rect.offsetMin.y+InputFieldHeight);
		}

		// Left offset minus right offset gives the total horizontal padding later added to the
		// dialog width. For example, offsetMin.x 20 and offsetMax.x -20 give 40.
		mDiffWidth = rect.offsetMin.x - rect.offsetMax.x;
		mDiffHeight = rect.offsetMin.y - rect.offsetMax.y;


		if(eDialog != null )
		{
			mDialogRect = eDialog.GetComponent<RectTransform>();
		}

		if(eText != null )
		{
			mTextRect = eText.GetComponent<RectTransform>();
		}

		AdjustMessageWindow();

		Scrollbar scroll = eWindowScrollbar.GetComponent<Scrollbar>();
		// A vertical scrollbar value of 1 is the top, so long text starts at its first line.
		scroll.value = 1.0f;

	}
	
	private void Update()
	{
		AdjustMessageWindow();
	}

	private void AdjustMessageWindow()
	{
		// Until both rects are cached, Update returns here each frame and nothing is resized.
		if(mDialogRect == null || mTextRect == null )
		{
			return;
		}

		Vector2 textSize = mTextRect.sizeDelta;
		if(textSize.x > eTextWidthHigh)
		{
			textSize.x = eTextWidthHigh;
		}

		// The text rect's width is only capped at eTextWidthHigh and is never raised. Its height
		// follows the content with 10 units to spare.
		textSize.y = eText.preferredHeight;
		textSize.y += 10f;

		mTextRect.sizeDelta = textSize;

		Vector2 dialog = mDialogRect.sizeDelta;

		float w = mDiffWidth;
		float h = mDiffHeight;

		dialog.x = eText.preferredWidth;
		if(dialog.x < eTextWidthLow)
		{
			dialog.x = eTextWidthLow;
		}
		if(dialog.x > eTextWidthHigh)
		{
			dialog.x = eTextWidthHigh;
		}

		dialog.y = eText.preferredHeight;
		dialog.y += 10f;
		if(dialog.y < eTextHeightLow)
		{
			dialog.y = eTextHeightLow;
		}
		if(dialog.y > eTextHeightHigh)
		{
			dialog.y = eTextHeightHigh;

			// The field's ScrollRect is only touched when the scrollbar's active state actually
			// changes.
			if(eWindowScrollbar.activeInHierarchy == false)
			{
				eWindowScrollbar.SetActive(true);

				ScrollRect scroll = eFeald.GetComponent<ScrollRect>();
				scroll.vertical = true;
			}
			eScrollRect.enabled = true;
		}
		else
		{
			if(eWindowScrollbar.activeInHierarchy == true)
			{
				ScrollRect scroll = eFeald.GetComponent<ScrollRect>();
				scroll.vertical = false;

				eWindowScrollbar.SetActive(false);
			}
			eScrollRect.enabled = false;
		}

		// Width gets the text rect's own horizontal padding plus the field padding w, and height
		// gets only h. For example, preferred width 400 is clamped to 590, then 0 text padding and
		// w of 40 give 630.
		dialog.x += mTextRect.offsetMin.x - mTextRect.offsetMax.x;
		dialog.x += w;
		dialog.y += h;

		mDialogRect.sizeDelta = dialog;
	}

	public void SetInputFieldEnable(bool enable)
	{
		isInputField = enable;
	}
}
