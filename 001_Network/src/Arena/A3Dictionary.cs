/*
 * Reads typed values out of MiniJSON dictionaries for arena code. Each wrapper forwards to
 * JsonUtility.GetData for one value type (int, nested dictionary or list) and returns its success
 * flag unchanged, with the value in the out parameter.
 */
using System.Collections;
using System.Collections.Generic;

namespace Arena
{
	/// <summary>
	/// JSON（MiniJSON の辞書）から型を確かめて値を取り出す（JsonUtility.GetData と同じ規則）。
	/// 戻り値：true=有効 false=無効
	/// </summary>
	public static class A3Dictionary
	{
		public static bool GetValueInt(IDictionary data, object key, out int value)
		{
			return JsonUtility.GetData(data, key, out value);
		}

		public static bool GetValueIDictionary(IDictionary data, object key, out IDictionary value)
		{
			return JsonUtility.GetData(data, key, out value);
		}

		public static bool GetValueList(IDictionary data, object key, out List<object> value)
		{
			return JsonUtility.GetData(data, key, out value);
		}
	}
}
