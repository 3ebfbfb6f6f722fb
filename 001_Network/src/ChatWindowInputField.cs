/*
 * Sets a localized hint text on enable, and on each value change or end of edit passes the field's
 * text through LanguageDataManager.Return4byteStringDelete and writes the result back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatWindowInputField : MonoBehaviour
{
	public InputField e_InputField;

	public Text e_InputText;

	public Text e_DescText;

	private void OnEnable()
	{
		e_DescText.text = TextDataManager.Change("MSG_CHAT_B_MSGINPUT");
	}

	public void InputFieldValueChanged()
	{
		delete4byteString();
	}

	public void InputFieldEndEdit()
	{
		delete4byteString();
	}

	private void delete4byteString()
	{
		e_InputField.text = LanguageDataManager.Return4byteStringDelete(e_InputField.text);
	}
}
