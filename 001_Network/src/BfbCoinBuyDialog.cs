/*
 * Shows a purchase-complete message with two coin counts and one OK button, then returns the
 * choice through Finish. Start fills the fixed labels, re-centres the dialog and enters In. Update
 * moves In to Normal one frame later and sends the back button to the OK handler while Normal.
 * Once OK moves the state to Out, Update calls Finish with the stored result. SetMessage and
 * SetButtonType fill in the parts that vary; until SetButtonType(Ok) is called, no button shows
 * and the back button does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BfbCoinBuyDialog : Dialog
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
		Ok
	}

	public enum RESULT
	{
		Ok,
		Kind
	}

	public GameObject e_ButtonOk;

	public Text e_Text;

	public Text e_BfbText;

	public Text e_BfbNumText;

	public Text e_FreeText;

	public Text e_FreeNumText;

	public Text e_SubText;

	public Text e_OkText;

	private STATUS state;

	private BUTTON_TYPE m_buttonType = BUTTON_TYPE.SystemNotSet;

	private RESULT m_result = RESULT.Kind;

	public override void Start()
	{
		base.Start();
		// Only x and y are zeroed; z keeps the value the object already had.
		Vector3 localPosition = base.transform.localPosition;
		localPosition.x = 0f;
		localPosition.y = 0f;
		base.transform.localPosition = localPosition;
		if (e_BfbText != null)
		{
			e_BfbText.text = TextDataManager.Change("MSG_CLUBINFO_T_SPOINTS1");
		}
		if (e_FreeText != null)
		{
			e_FreeText.text = TextDataManager.Change("MSG_CLUBINFO_T_SPOINTS2");
		}
		if (e_SubText != null)
		{
			e_SubText.text = TextDataManager.Change("MSG_MONEY_D_BUYCOMPLETE_ATTENTION");
		}
		if (e_OkText != null)
		{
			e_OkText.text = TextDataManager.Change("MSG_COMMON_B_OK");
		}
		// Clicks are ignored until Update moves In to Normal on the following frame.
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
				BUTTON_TYPE buttonType = m_buttonType;
				if (buttonType == BUTTON_TYPE.Ok)
				{
					OnButtonClickOk();
				}
			});
			break;
		case STATUS.Out:
			// The result is sent as its int value, so OK arrives as 0.
			Finish((int)m_result);
			break;
		}
	}

	public void SetMessage(string text, string bfb_coin, string free_coin)
	{
		// All three strings must be non-null, otherwise no label changes; both coin numbers are
		// formatted with the same text key.
		if (text != null && bfb_coin != null && free_coin != null)
		{
			if (e_Text != null)
			{
				e_Text.text = A.CommonUtil.Format(TextDataManager.Change("MSG_MONEY_D_BUYCOMPLETE"), text);
			}
			if (e_BfbNumText != null)
			{
				e_BfbNumText.text = A.CommonUtil.Format(TextDataManager.Change("MSG_SHOP_T_PURCHASE6_BFBCOIN"), bfb_coin);
			}
			if (e_FreeNumText != null)
			{
				e_FreeNumText.text = A.CommonUtil.Format(TextDataManager.Change("MSG_SHOP_T_PURCHASE6_BFBCOIN"), free_coin);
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
		// The OK button is hidden first, so SystemNotSet leaves the dialog with no button at all.
		if (e_ButtonOk != null)
		{
			e_ButtonOk.gameObject.SetActive(false);
		}
		switch (type)
		{
		default:
			if (type == BUTTON_TYPE.Ok && e_ButtonOk != null)
			{
				GetButton(RESULT.Ok).gameObject.SetActive(true);
			}
			break;
		case BUTTON_TYPE.SystemNotSet:
			break;
		}
	}

	private GameObject GetButton(RESULT idnt)
	{
		// Only RESULT.Ok maps to a button; Kind throws.
		if (idnt != RESULT.Ok)
		{
			throw new Exception("wrong button idnt=" + idnt);
		}
		return e_ButtonOk;
	}

	private void SetResult(RESULT result)
	{
		m_result = result;
		state = STATUS.Out;
	}

	public void OnButtonClickOk()
	{
		// The Normal check makes a second click, or a click during In or Out, do nothing, so the
		// sound plays and the result is set only once.
		if (state == STATUS.Normal)
		{
			Sound.PlayDecideSE();
			SetResult(RESULT.Ok);
		}
	}
}
