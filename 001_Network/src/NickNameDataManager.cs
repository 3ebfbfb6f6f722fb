/*
 * Lookups over the nickname rows: a list copy of AllData, and a linear search by id that returns
 * null when nothing matches.
 */
using UnityEngine;
using DataBase;
using System.Collections.Generic;

public class NickNameDataManager : ManagerBase<NickNameDataManager, NickNameData>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NickNameDataManager()
		: base(
			"nicknames", 1, false, false, true
		)
	{
	}

	/// <summary>
	/// 一覧を返す
	/// </summary>
	public static List<NickNameData> MakeList()
	{
		List<NickNameData> list = new List<NickNameData>();

		foreach (NickNameData data in AllData)
		{
			list.Add(data);
		}

		// An empty table returns null instead of an empty list, so callers must check for null.
		return list.Count > 0 ? list : null;
	}

	/// <summary>
	/// idからデータ取得
	/// </summary>
	public static NickNameData Get(int id)
	{
		foreach (NickNameData temp in AllData)
		{
			if (temp.id == id) return temp;
		}
		return null;
	}

	
}
