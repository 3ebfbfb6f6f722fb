/*
 * Fills a club-information dialog from a GuildScoutUser in one of two modes, and handles its close
 * and accept buttons. SetData writes the club details both modes share, then SetApproValData
 * (INVITATION) or SetOfferData (OFFER) switches the matching panel on, the other off, and sets the
 * button labels. In OFFER mode a comment field is prefilled with a default text and trimmed to a
 * byte limit whenever it changes. Closing after the comment was changed asks for confirmation, and
 * accepting first checks the comment against the NG-word list. SetData must run before either
 * click handler, since both read m_DispType and the comment field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnionInvitationWindow : Dialog
{
	public enum Type
	{
		INVITATION,
		OFFER,
		NUM
	}

	public Text e_TitleText;

	public Text e_InfomationText;

	public Text e_ClubInfoTitleText;

	public Text e_ClubNameText;

	public RawImage e_NationalityImage;

	public RawImage e_ClubEmblemImage;

	public Text e_ChatNameText;

	public Text e_ClubLevelText;

	public Text e_HomeTownTitleText;

	public Text e_HomeTownNameText;

	public Text e_ClubIdTitleText;

	public Text e_ClubIdText;

	public Text e_InfoPanelTitleText;

	public GameObject e_InfoOfferBase;

	public Text e_InfoOfferNationalityTitle;

	public Text e_InfoOfferNationalityName;

	public Text e_InfoOfferLanguageTitle;

	public Text e_InfoOfferLanguageName;

	public Text e_InfoOfferStanceTitle;

	public Text e_InfoOfferStanceName;

	public Text e_InfoOfferMessageTitle;

	public Text e_InfoOfferMessageName;

	public Text e_InfoOfferCommentTitle;

	public Text e_InfoOfferHoldCommentName;

	public GameObject e_InfoOfferInputCommentBase;

	public Text e_InfoOfferInputCommentTitle;

	public InputField e_InfoOfferInputCommentField;

	public GameObject e_InfoApprovalBase;

	public Text e_InfoApprovalMessageTitle;

	public Text e_InfoApprovalMessageName;

	public Text e_NoButtonText;

	public Text e_YesButtonText;

	/// <summary>
	/// Byte budget for the offer comment, passed to SetInputFieldParam by SetOfferData.
	/// </summary>
	private static readonly int INPUT_STR_LIMIT = 80;

	/// <summary>
	/// Chosen by SetData; decides which panel is shown and whether the click handlers look at the
	/// comment field.
	/// </summary>
	private Type m_DispType;

	private GuildScoutUser m_UserData;

	/// <summary>
	/// Limit used by InputLimitText; zero or less turns trimming off.
	/// </summary>
	private int m_inputStringLen;

	/// <summary>
	/// Set by InputValueChange and cleared by SetData and SetOfferData; lets ClickClose ask for
	/// confirmation even when the text was edited back to the default.
	/// </summary>
	private bool m_edit;

	private void OnApplicationQuit()
	{
		Object.Destroy(this);
	}

	/// <summary>
	/// Runs every frame, so the device back button routes to ClickClose, including its confirmation
	/// prompt, while this dialog's GameObject is registered with BackButtonManager.
	/// </summary>
	private void Update()
	{
		BackButtonManager.Instance.BackButtonProc(base.gameObject, delegate
		{
			ClickClose();
		});
	}

	public void SetData(Type type, GuildScoutUser data)
	{
		// A null user leaves every field and m_DispType as they were, so the dialog keeps showing
		// earlier data.
		if (data == null)
		{
			return;
		}
		m_UserData = data;
		m_DispType = type;
		m_edit = false;
		OtherUser other_user = data.other_user;
		// Static title texts are written first; the mode-specific methods below only set values,
		// panels and buttons.
		SetBaseString();
		string text = string.Empty;
		if (e_ClubNameText != null)
		{
			text = StringUtil.Format(TextDataManager.Change("MSG_CLUBINFO_T_CLUBNAME"), other_user.club_name);
			e_ClubNameText.text = text;
		}
		if (e_NationalityImage != null)
		{
			GameCommonManager.SetNationalityImage(e_NationalityImage.gameObject, other_user.nationality_id, true);
		}
		if (e_ClubEmblemImage != null)
		{
			GameCommonManager.SetEmblemItemImage(e_ClubEmblemImage.gameObject, other_user.emblem_item_id, true);
		}
		if (e_ChatNameText != null)
		{
			text = StringUtil.Format(TextDataManager.Change("MSG_CLUBINFO_T_CHATNAME"), other_user.short_club_name);
			e_ChatNameText.text = text;
		}
		if (e_ClubLevelText != null)
		{
			text = StringUtil.Format(TextDataManager.Change("MSG_COMMON_T_LEVELNUM"), other_user.level);
			e_ClubLevelText.text = text;
		}
		if (e_HomeTownNameText != null)
		{
			HometownData hometownData = HometownDataManager.Get(other_user.hometown_id);
			// An unknown hometown id leaves the previous hometown text in place instead of
			// clearing it.
			if (hometownData != null)
			{
				text = StringUtil.Format(TextDataManager.Change("MSG_CLUBINFO_T_HOMENAME"), hometownData.name);
				e_HomeTownNameText.text = text;
			}
		}
		if (e_ClubIdText != null)
		{
			text = StringUtil.Format(TextDataManager.Change("MSG_GUILD_T_OFFERMESSAGE"), other_user.invitation_id);
			e_ClubIdText.text = text;
		}
		// Any value other than INVITATION, including NUM, takes the offer path.
		if (m_DispType == Type.INVITATION)
		{
			SetApproValData();
		}
		else
		{
			SetOfferData();
		}
	}

	/// <summary>
	/// Uses m_UserData, so it relies on SetData having stored the user first.
	/// </summary>
	public void SetApproValData()
	{
		string text = string.Empty;
		if (e_TitleText != null)
		{
			text = TextDataManager.Change("MSG_GUILD_T_GUILDENTERGUID_TITLE");
			e_TitleText.text = text;
		}
		if (e_InfomationText != null)
		{
			text = TextDataManager.Change("MSG_GUILD_T_GUILDENTERGUID2");
			e_InfomationText.text = text;
		}
		if (e_InfoOfferBase != null)
		{
			e_InfoOfferBase.SetActive(false);
		}
		if (e_InfoApprovalBase != null)
		{
			e_InfoApprovalBase.SetActive(true);
		}
		if (e_InfoApprovalMessageName != null)
		{
			text = StringUtil.Format(TextDataManager.Change("MSG_GUILD_T_OFFERMESSAGE"), m_UserData.message);
			e_InfoApprovalMessageName.text = text;
		}
		if (e_NoButtonText != null)
		{
			text = TextDataManager.Change("MSG_COMMON_B_CANCEL");
			e_NoButtonText.text = text;
		}
		if (e_YesButtonText != null)
		{
			text = TextDataManager.Change("MSG_GUILD_B_ENTER2");
			e_YesButtonText.text = text;
		}
	}

	/// <summary>
	/// Also relies on m_UserData from SetData; fills the wished nationality, language and stance
	/// and prepares the editable comment.
	/// </summary>
	public void SetOfferData()
	{
		string text = string.Empty;
		if (e_TitleText != null)
		{
			text = TextDataManager.Change("MSG_GUILD_T_OFFERTERM_TITLE");
			e_TitleText.text = text;
		}
		if (e_InfomationText != null)
		{
			text = TextDataManager.Change("MSG_GUILD_T_OFFERREQUEST");
			e_InfomationText.text = text;
		}
		if (e_InfoOfferBase != null)
		{
			e_InfoOfferBase.SetActive(true);
		}
		if (e_InfoOfferNationalityName != null)
		{
			NationalityData nationalityData = NationalityDataManager.Get(m_UserData.hope_nationality_id);
			text = StringUtil.Format(TextDataManager.Change("MSG_GUILD_T_GUILDCOUNTRY"), nationalityData.name);
			e_InfoOfferNationalityName.text = text;
		}
		if (e_InfoOfferLanguageName != null)
		{
			text = StringUtil.Format(TextDataManager.Change("MSG_GUILD_T_GUILDLANGUAGE"), UnionUtility.GetUnionLanguageName(m_UserData.hope_language_id));
			e_InfoOfferLanguageName.text = text;
		}
		if (e_InfoOfferStanceName != null)
		{
			GuildScoutStanceData guildScoutStanceData = GuildScoutStanceDataManager.Get(m_UserData.hope_stance);
			text = StringUtil.Format(TextDataManager.Change("MSG_GUILD_T_GUILDSTANCE"), guildScoutStanceData.text);
			e_InfoOfferStanceName.text = text;
		}
		if (e_InfoOfferMessageName != null)
		{
			text = StringUtil.Format(TextDataManager.Change("MSG_GUILD_T_ENTRYMESSAGESPACE"), m_UserData.message);
			e_InfoOfferMessageName.text = text;
		}
		if (e_InfoOfferHoldCommentName != null)
		{
			e_InfoOfferHoldCommentName.text = text;
		}
		if (e_InfoOfferInputCommentTitle != null)
		{
			e_InfoOfferInputCommentTitle.text = text;
		}
		// The field is refilled with the default comment each time, so an earlier edit is
		// discarded.
		if (e_InfoOfferInputCommentField != null)
		{
			text = getDefaultInputText();
			SetInputFieldParam(text, INPUT_STR_LIMIT);
		}
		if (e_InfoApprovalBase != null)
		{
			e_InfoApprovalBase.SetActive(false);
		}
		if (e_NoButtonText != null)
		{
			text = TextDataManager.Change("MSG_COMMON_B_CANCEL");
			e_NoButtonText.text = text;
		}
		if (e_YesButtonText != null)
		{
			text = TextDataManager.Change("MSG_GUILD_B_REQUEST");
			e_YesButtonText.text = text;
		}
		// Cleared after the field is filled, so filling in the default does not leave the dialog
		// marked as edited even if that fill raised the change handler.
		m_edit = false;
	}

	public void SetBaseString()
	{
		string text = string.Empty;
		if (e_ClubInfoTitleText != null)
		{
			text = TextDataManager.Change("MSG_CLUBINFO_T_TITLE");
			e_ClubInfoTitleText.text = text;
		}
		if (e_HomeTownTitleText != null)
		{
			text = TextDataManager.Change("MSG_COMMON_T_HOMETOWN");
			e_HomeTownTitleText.text = text;
		}
		if (e_ClubIdTitleText != null)
		{
			text = TextDataManager.Change("MSG_COMMON_T_USERID");
			e_ClubIdTitleText.text = text;
		}
		if (e_InfoPanelTitleText != null)
		{
			text = TextDataManager.Change("MSG_GUILD_T_GUILD_DESIREDCONDITION");
			e_InfoPanelTitleText.text = text;
		}
		if (e_InfoOfferNationalityTitle != null)
		{
			text = TextDataManager.Change("MSG_COMMON_T_HOPECOUNTRYSPACETITLE");
			e_InfoOfferNationalityTitle.text = text;
		}
		if (e_InfoOfferLanguageTitle != null)
		{
			text = TextDataManager.Change("MSG_COMMON_T_HOPELANGUAGESPACETITLE");
			e_InfoOfferLanguageTitle.text = text;
		}
		if (e_InfoOfferStanceTitle != null)
		{
			text = TextDataManager.Change("MSG_COMMON_T_HOPESTANCESPACETITLE");
			e_InfoOfferStanceTitle.text = text;
		}
		if (e_InfoOfferMessageTitle != null)
		{
			text = TextDataManager.Change("MSG_GUILD_T_OFFERMESSAGE2");
			e_InfoOfferMessageTitle.text = text;
		}
		if (e_InfoOfferCommentTitle != null)
		{
			text = TextDataManager.Change("MSG_GUILD_T_COMMENT07");
			e_InfoOfferCommentTitle.text = text;
		}
		if (e_InfoApprovalMessageTitle != null)
		{
			text = TextDataManager.Change("MSG_GUILD_T_OFFERMESSAGE2");
			e_InfoApprovalMessageTitle.text = text;
		}
	}

	/// <summary>
	/// Close result is 2. In OFFER mode, a comment that differs from the default or was touched at
	/// all opens a Yes/No dialog, and the window closes only when that dialog returns 1; otherwise
	/// it stays open.
	/// </summary>
	public void ClickClose()
	{
		Sound.PlayCancelSE();
		if (m_DispType == Type.OFFER)
		{
			string text = e_InfoOfferInputCommentField.text;
			if (!string.Equals(text, getDefaultInputText()) || m_edit)
			{
				DialogManager.mInstance.CallAppliDialogBase(StringUtil.Format(TextDataManager.Change("MSG_COMMON_D_WINDOWCLOSE")), BaseDialog.ButtonType.YesNoClose, delegate(Dialog dialog, int result)
				{
					if (result == 1)
					{
						Finish(2);
						SetClose(true);
					}
				});
				return;
			}
		}
		Finish(2);
		SetClose(true);
	}

	public void ClickAccept()
	{
		Sound.PlayDecideSE();
		if (m_DispType == Type.OFFER)
		{
			string text = e_InfoOfferInputCommentField.text;
			// CR and LF are removed first so that line breaks do not affect the NG-word match; on
			// failure an OK dialog is shown and the window stays open.
			if (!NgWordDataManager.IsValid(text.Replace("\r", string.Empty).Replace("\n", string.Empty)) || !NgWordDataManager.IsValid(text.Replace("\r", string.Empty).Replace("\n", string.Empty)))
			{
				DialogManager.mInstance.CallAppliDialogBase(StringUtil.Format(TextDataManager.Change("MSG_COMMON_NGWORD")), BaseDialog.ButtonType.Ok, null);
				return;
			}
		}
		// Accept result is 1, paired with the 2 that ClickClose passes.
		Finish(1);
		SetClose(true);
	}

	/// <summary>
	/// Assumes e_InfoOfferInputCommentField is assigned and has a child named "Placeholder" with a
	/// Text component; the placeholder is blanked so only the default text shows. A stringlen of 0
	/// means no trimming.
	/// </summary>
	public void SetInputFieldParam(string defaultText, int stringlen = 0)
	{
		e_InfoOfferInputCommentField.gameObject.SetActive(true);
		InputField obj = e_InfoOfferInputCommentField;
		obj.text = defaultText;
		obj.transform.Find("Placeholder").gameObject.GetComponent<Text>().text = string.Empty;
		m_inputStringLen = stringlen;
	}

	private string getDefaultInputText()
	{
		return TextDataManager.Change("MSG_GUILD_T_INVITATIONCOMMENT");
	}

	public string GetInputText()
	{
		InputField inputField = e_InfoOfferInputCommentField;
		return inputField.text;
	}

	/// <summary>
	/// Removes 4-byte characters, then applies the byte limit on every change, and marks the dialog
	/// as edited so that ClickClose will prompt.
	/// </summary>
	public void InputValueChange()
	{
		InputField inputField = e_InfoOfferInputCommentField;
		string text = LanguageDataManager.Return4byteStringDelete(inputField.text);
		inputField.text = InputLimitText(text);
		m_edit = true;
	}

	/// <summary>
	/// Repeats the cleanup when editing ends, scrolls back to the start, and copies the result into
	/// the child "Text" label if the label shows something different.
	/// </summary>
	public void InputEndEdit()
	{
		InputField inputField = e_InfoOfferInputCommentField;
		string text = LanguageDataManager.Return4byteStringDelete(inputField.text);
		inputField.text = InputLimitText(text);
		inputField.MoveTextStart(shift: false);
		if (inputField.text != inputField.transform.Find("Text").gameObject.GetComponent<Text>().text)
		{
			inputField.transform.Find("Text").gameObject.GetComponent<Text>().text = inputField.text;
		}
	}

	/// <summary>
	/// Drops one trailing character at a time until StringUtil.GetByteLength fits m_inputStringLen.
	/// For example, with a limit of 80, a text measuring 83 is cut from the end until its length is
	/// 80 or less. With a limit of zero, the text is returned unchanged.
	/// </summary>
	public string InputLimitText(string text)
	{
		if (m_inputStringLen > 0)
		{
			while (StringUtil.GetByteLength(text) > m_inputStringLen)
			{
				text = text.Substring(0, text.Length - 1);
			}
		}
		return text;
	}
}
