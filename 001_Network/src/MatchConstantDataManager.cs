/*
 * Looks up match constants by name. GetConstantData scans the rows and returns null on a miss. Get
 * and GetFloatValue use the instance Dictionary; on a miss they fall back to a shared placeholder
 * row and report to DataBaseCheck.
 */
using System.Collections.Generic;

public class MatchConstantDataManager : DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>
{
	public MatchConstantDataManager():base("match_constants", 1, false, false, false, "name")
	{
		// The static field is already built when this runs, so this only sets its cached values.
		m_dummyData.SetDummy();
	}

	// ダミー

	private static MatchConstantData m_dummyData = new MatchConstantData();

	/// <summary>
	/// Linear scan returning the first row with an equal name, or null.
	/// </summary>
	public static MatchConstantData GetConstantData(string name)
	{
		MatchConstantData matchConstantData;
		
		foreach (var data in AllData)
		{
			if(data.name == name)
			{
				matchConstantData = data;
				return matchConstantData;
			}
		}

		return null;
	}

	private static MatchConstantData getInternal(string name)
	{
		var dic = MatchConstantDataManager.GetInstance().Dictionary;
		MatchConstantData val;
		dic.TryGetValue(name, out val);
		if (val == null)
		{
			val = m_dummyData;		// ダミー
			// A missing name still returns an object, so callers never get null, but Failed is
			// called on the DataBaseCheck instance.
			BellevoSingletonMonoBehaviour<DataBaseCheck>.Instance.Failed();
		}
		return val;
	}
	/// <summary>
	/// 文字列として取得する
	/// </summary>
	public static MatchConstantData Get(string name)
	{
		var matchConstantData = getInternal(name);
		return matchConstantData;
	}

	/// <summary>
	/// 単精度浮動少数として取得する
	/// </summary>
	public static float GetFloatValue(string name)
	{
		var v = getInternal(name);
		// For a missing name, this is the placeholder's 0.
		return v.floatValue;
	}
}
