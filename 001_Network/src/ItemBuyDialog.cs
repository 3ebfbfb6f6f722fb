/*
 * Shows an item purchase confirmation with a title, a subtitle, a scrollable item list and a price
 * line, lets one of up to four buttons decide the outcome, and returns it through Finish. Start
 * sets the labels and enters In, and Update moves to Normal a frame later and forwards the back
 * button. A click in Normal stores the result and switches to Out, where Finish receives it.
 * SetButtonType chooses which buttons appear and whether the price area shows; SetMessage fills
 * the texts and picks the price caption from purchase_type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemBuyDialog : Dialog
{
	private enum STATUS
	{
		None,
		In,
		Normal,
		Out
	}

	public enum BUTTON_TYPE
	{
		SystemNotSet = -1,
		YesNoClose,
		YesNo,
		OkClose,
		Ok,
		Kind
	}

	public enum RESULT
	{
		Yes,
		No,
		Ok,
		Close,
		Kind
	}

	public GameObject e_ButtonYes;

	public GameObject e_ButtonNo;

	public GameObject e_ButtonOk;

	public GameObject e_ButtonClose;

	public Text e_TitleText;

	public Text e_SubTitleText;

	public Text e_ListText;

	public GameObject e_MoneyBase;

	public Text e_MoneyTitleText;

	public Text e_MoneyText;

	public Text e_YesText;

	public Text e_NoText;

	public Text e_OkText;

	public GameObject e_ScrollBar;

	public RectTransform e_ScrollRectTransform;

	private STATUS state;

	private BUTTON_TYPE m_buttonType = BUTTON_TYPE.SystemNotSet;

	private RESULT m_result = RESULT.Kind;

	public override void Start()
	{
		base.Start();
		Vector3 localPosition = base.transform.localPosition;
		localPosition.x = 0f;
		localPosition.y = 0f;
		base.transform.localPosition = localPosition;
		if (e_YesText != null)
		{
			e_YesText.text = TextDataManager.Change("MSG_COMMON_B_YES");
		}
		if (e_NoText != null)
		{
			e_NoText.text = TextDataManager.Change("MSG_COMMON_B_NO");
		}
		if (e_OkText != null)
		{
			e_OkText.text = TextDataManager.Change("MSG_COMMON_B_OK");
		}
		// The scroll bar is hidden when the viewport height already fits the list text: for
		// example, 300 against a preferred 250 hides it, while 400 keeps it. The check runs only
		// once in Start, so the list text must be set before then for the check to measure it.
		if (e_ScrollBar != null && e_ScrollRectTransform != null && e_ListText != null && e_ScrollRectTransform.sizeDelta.y >= e_ListText.preferredHeight)
		{
			e_ScrollBar.SetActive(false);
		}
		state = STATUS.In;
	}

	private void Update()
	{
		switch (state)
		{
		case STATUS.In:
			state = STATUS.Normal;
			break;
		case STATUS.Normal:
			BackButtonManager.Instance.BackButtonProc(base.gameObject, delegate
			{
				// Back acts as Close where a close button exists, as No for YesNo and as Ok for
				// the single-button type; SystemNotSet and Kind do nothing.
				switch (m_buttonType)
				{
				case BUTTON_TYPE.YesNoClose:
					OnButtonClickClose();
					break;
				case BUTTON_TYPE.YesNo:
					OnButtonClickNo();
					break;
				case BUTTON_TYPE.OkClose:
					OnButtonClickClose();
					break;
				case BUTTON_TYPE.Ok:
					OnButtonClickOk();
					break;
				}
			});
			break;
		case STATUS.Out:
			Finish((int)m_result);
			break;
		}
	}

	public void SetMessage(string title_str, string sub_title_str, string list_str, string money, int purchase_type)
	{
		// Only title, subtitle and list must be non-null; money is written as given.
		if (title_str != null && sub_title_str != null && list_str != null)
		{
			if (e_TitleText != null)
			{
				e_TitleText.text = title_str;
			}
			if (e_SubTitleText != null)
			{
				e_SubTitleText.text = sub_title_str;
			}
			if (e_ListText != null)
			{
				e_ListText.text = list_str;
			}
			if (e_MoneyText != null)
			{
				e_MoneyText.text = money;
			}
			// Without a caption label the method stops here, after the other texts have already
			// been set.
			if (e_MoneyTitleText == null)
			{
				return;
			}
			// purchase_type 1, 2 and 3 each pick their own caption; any other value, such as 0,
			// falls back to the generic price key.
			if (purchase_type == 1)
			{
				e_MoneyTitleText.text = TextDataManager.Change("MSG_SHOP_T_ITEMINFO_PRICE_CLUBMONEY");
			}
			else if (purchase_type == 2)
			{
				e_MoneyTitleText.text = TextDataManager.Change("MSG_SHOP_T_ITEMINFO_PRICE_BFBCOIN");
			}
			else if (purchase_type == 3)
			{
				e_MoneyTitleText.text = TextDataManager.Change("MSG_MEDAL_T_CHANGERATE");
			}
			else
			{
				e_MoneyTitleText.text = TextDataManager.Change("MSG_SHOP_T_ITEMINFO_PRICE");
			}
		}
	}

	public void SetButtonType(BUTTON_TYPE type)
	{
		m_buttonType = type;
		UpdateButtonType();
	}

	private void UpdateButtonType()
	{
		BUTTON_TYPE buttonType = m_buttonType;
		SetButtonTypeProcess(buttonType);
	}

	private void SetButtonTypeProcess(BUTTON_TYPE type)
	{
		if (e_ButtonYes != null)
		{
			e_ButtonYes.gameObject.SetActive(false);
		}
		if (e_ButtonNo != null)
		{
			e_ButtonNo.gameObject.SetActive(false);
		}
		if (e_ButtonOk != null)
		{
			e_ButtonOk.gameObject.SetActive(false);
		}
		if (e_ButtonClose != null)
		{
			e_ButtonClose.gameObject.SetActive(false);
		}
		// Every button is hidden above, so each case only turns on its own set; SystemNotSet and
		// Kind show none and leave e_MoneyBase as it was.
		switch (type)
		{
		default:
			break;
		case BUTTON_TYPE.SystemNotSet:
			break;
		case BUTTON_TYPE.YesNoClose:
			if (e_ButtonYes != null)
			{
				GetButton(RESULT.Yes).gameObject.SetActive(true);
			}
			if (e_ButtonNo != null)
			{
				GetButton(RESULT.No).gameObject.SetActive(true);
			}
			if (e_ButtonClose != null)
			{
				GetButton(RESULT.Close).gameObject.SetActive(true);
			}
			// Layouts with Yes and No show the price area; the OK layouts below hide it.
			if (e_MoneyBase != null)
			{
				e_MoneyBase.SetActive(true);
			}
			break;
		case BUTTON_TYPE.YesNo:
			if (e_ButtonYes != null)
			{
				GetButton(RESULT.Yes).gameObject.SetActive(true);
			}
			if (e_ButtonNo != null)
			{
				GetButton(RESULT.No).gameObject.SetActive(true);
			}
			if (e_MoneyBase != null)
			{
				e_MoneyBase.SetActive(true);
			}
			break;
		case BUTTON_TYPE.OkClose:
			if (e_ButtonOk != null)
			{
				GetButton(RESULT.Ok).gameObject.SetActive(true);
			}
			if (e_ButtonClose != null)
			{
				GetButton(RESULT.Close).gameObject.SetActive(true);
			}
			if (e_MoneyBase != null)
			{
				e_MoneyBase.SetActive(false);
			}
			break;
		case BUTTON_TYPE.Ok:
			if (e_ButtonOk != null)
			{
				GetButton(RESULT.Ok).gameObject.SetActive(true);
			}
			if (e_MoneyBase != null)
			{
				e_MoneyBase.SetActive(false);
			}
			break;
		}
	}

	private GameObject GetButton(RESULT idnt)
	{
		switch (idnt)
		{
		case RESULT.Yes:
			return e_ButtonYes;
		case RESULT.No:
			return e_ButtonNo;
		case RESULT.Ok:
			return e_ButtonOk;
		case RESULT.Close:
			return e_ButtonClose;
		default:
			// Kind has no button and throws.
			throw new Exception("wrong button idnt=" + idnt);
		}
	}

	private void SetResult(RESULT result)
	{
		// Finish later gets the int value: Yes 0, No 1, Ok 2, Close 3.
		m_result = result;
		state = STATUS.Out;
	}

	public void OnButtonClickYes()
	{
		if (state == STATUS.Normal)
		{
			Sound.PlayDecideSE();
			SetResult(RESULT.Yes);
		}
	}

	public void OnButtonClickNo()
	{
		if (state == STATUS.Normal)
		{
			Sound.PlayDecideSE();
			SetResult(RESULT.No);
		}
	}

	public void OnButtonClickOk()
	{
		if (state == STATUS.Normal)
		{
			Sound.PlayDecideSE();
			SetResult(RESULT.Ok);
		}
	}

	public void OnButtonClickClose()
	{
		if (state == STATUS.Normal)
		{
			// Close uses the cancel sound, while the other three use the decide sound.
			Sound.PlayCancelSE();
			SetResult(RESULT.Close);
		}
	}
}
