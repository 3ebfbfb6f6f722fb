using System.Collections.Generic;

/// <summary>
/// Rows are read from the "tips" table.
/// </summary>
public class TipsDataManager : DataBase.ManagerBase<TipsDataManager, TipsData>
{
	public TipsDataManager() : base("tips")
	{
	}

	/// <summary>
	/// 種類 tips_type（と全画面共通の 0）のヒントを並びをばらして返す
	/// </summary>
	public static TipsData[] GetDataRandomList(int tips_type)
	{
		List<TipsData> list = new List<TipsData>();
		foreach (TipsData data in AllData)
		{
			if (data.tips_type == 0 || data.tips_type == tips_type)
			{
				list.Add(data);
			}
		}
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			TipsData tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
		return list.ToArray();
	}
}
