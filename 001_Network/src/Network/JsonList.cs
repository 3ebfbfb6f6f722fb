/*
 * Turns the JSON array under a key into a list of T. It fails when JsonUtility.GetData fails or
 * when any element fails to convert. An explicit null array counts as success and leaves the list
 * null, while an empty array gives an empty list.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 返信データの配列を JsonSerializable なクラスのリストにする（配列が null ならリストも null）
	/// </summary>
	public static class JsonList
	{
		public static bool Read<T>(IDictionary data, string key, out List<T> list)
		{
			list = null;
			List<object> array;
			if (!JsonUtility.GetData(data, key, out array))
			{
				return false;
			}
			if (array == null)
			{
				return true;
			}
			list = new List<T>();
			foreach (object item in array)
			{
				T value;
				if (!JsonHelper.TryJsonToObject(out value, item as IDictionary))
				{
					return false;
				}
				list.Add(value);
			}
			return true;
		}
	}
}
