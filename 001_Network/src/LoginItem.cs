/*
 * Reads login-bonus item arrays out of a parsed JSON dictionary, either as one flat array or as an
 * array of per-day arrays, and readItems converts the elements for both. Reading is all or
 * nothing: one unreadable element fails the whole call. Each result is built in a local list and
 * handed out only after every element has converted.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ログインボーナスで受け取るアイテム（レスポンスの [{"target_type":..,"target_value":..,"cnt":..}, ...]）
/// </summary>
[JsonSerializable]
[System.Serializable]
public class LoginItem : AwardItem
{
	/// <summary>
	/// keyのアイテム配列を読む（keyが無い、配列でない、要素が読めない時はfalse）
	/// </summary>
	public static bool JsonDeserializeArray(IDictionary data, string key, ref List<LoginItem> items)
	{
		IList list;
		List<LoginItem> result;
		if (!JsonUtility.GetData(data, key, out list) || !readItems(list, out result))
		{
			return false;
		}
		items = result;
		return true;
	}

	/// <summary>
	/// keyの日ごとのアイテム配列の配列を読む
	/// </summary>
	public static bool JsonDeserializeArrayLoginItems(IDictionary data, string key, out List<List<LoginItem>> days)
	{
		// days stays null on every failure path, because it is assigned only after the loop
		// finishes.
		days = null;
		IList list;
		if (!JsonUtility.GetData(data, key, out list) || list == null)
		{
			return false;
		}
		List<List<LoginItem>> result = new List<List<LoginItem>>();
		foreach (object element in list)
		{
			List<LoginItem> items;
			// A day entry that is not itself an array becomes null through the as cast, and
			// readItems rejects it, which fails the whole read.
			if (!readItems(element as IList, out items))
			{
				return false;
			}
			result.Add(items);
		}
		days = result;
		return true;
	}

	private static bool readItems(IList list, out List<LoginItem> items)
	{
		items = null;
		if (list == null)
		{
			return false;
		}
		List<LoginItem> result = new List<LoginItem>();
		foreach (object element in list)
		{
			LoginItem item;
			// An element that is not a dictionary, or that converts to null, stops the read, and
			// the partly filled result is thrown away.
			if (!JsonHelper.TryJsonToObject(out item, element as IDictionary) || item == null)
			{
				return false;
			}
			result.Add(item);
		}
		items = result;
		return true;
	}
}
