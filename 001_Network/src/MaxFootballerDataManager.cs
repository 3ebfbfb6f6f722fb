/*
 * Linear lookups of max footballer rows by row id or by footballer id.
 */
using Newtonsoft.Json;
using Ionic.Zip;

public class MaxFootballerDataManager : DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>
{
	public MaxFootballerDataManager() : base("max_footballers")
	{
	}

	/// <summary>
	/// Empty override: no extra processing after setup.
	/// </summary>
	public override void AfterSetup()
	{
	}

	public static MaxFootballerData Get(int id)
	{
		foreach (var data in DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>.AllData)
		{
			if (data.id == id)
			{
				return data;
			}
		}

		return null;
	}

	public static MaxFootballerData GetFromFootballerId(int footballer_id)
	{
		// Returns the first row for the footballer in AllData order, so a later row with the same
		// footballer id is never returned; null when none matches.
		foreach (var data in DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>.AllData)
		{
			if (data.pc_footballer_id == footballer_id)
			{
				return data;
			}
		}
		return null;
	}
}
