/*
 * Resolves assistant text keys to display text, with a fallback message type.
 */
using UnityEngine;

using DataBase;

public class AssistantTextsDataManager : ManagerBase<AssistantTextsDataManager, AssistantTextsData> 
{
	// コンストラクタ
	public AssistantTextsDataManager() : base("assistant_texts", 1, false, false, true){}

	/// <summary>
	/// Looks in two passes: first for a row whose message type equals _message_type, then for one
	/// equal to _message_base_type. If neither exists, the key itself is returned, so a missing
	/// text shows up as its key.
	/// </summary>
	public static string GetMessage(string _text_key, string _message_type, string _message_base_type)
	{
		foreach(AssistantTextsData data in AllDataToArray)
		{
			if(data.text_key == _text_key && data.message_type == _message_type)
			{
				return data.text;
			}
		}

		foreach(AssistantTextsData data in AllDataToArray)
		{
			if(data.text_key == _text_key && data.message_type == _message_base_type)
			{
				return data.text;
			}
		}

		return _text_key;
	}
}
