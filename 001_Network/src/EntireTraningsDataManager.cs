/*
 * Loads the entire_trainings table and exposes all of its rows as an array.
 */
using System.Collections.Generic;
public class EntireTraningsDataManager : DataBase.ManagerBase<EntireTraningsDataManager, EntireTraningsData>
{
	public EntireTraningsDataManager() : base("entire_trainings")
	{
	}
	/// <summary>
	/// Returns a new array in AllData order, so callers can change it without touching the table.
	/// </summary>
	public static EntireTraningsData[] MakeList()
	{
		List<EntireTraningsData> list = new List<EntireTraningsData>();

		foreach (EntireTraningsData data in AllData) 
		{
			list.Add(data);
		}
		return list.ToArray();
	}
}
