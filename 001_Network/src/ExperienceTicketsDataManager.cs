/*
 * Loads the experience_tickets table, lists all of its rows as an array, and finds a row by item
 * id.
 */
using System.Collections.Generic;
public class ExperienceTicketsDataManager : DataBase.ManagerBase<ExperienceTicketsDataManager, ExperienceTicketsData>
{
	public ExperienceTicketsDataManager() : base("experience_tickets")
	{
	}
	public static ExperienceTicketsData[] MakeList()
	{
		List<ExperienceTicketsData> list = new List<ExperienceTicketsData>();

		foreach (ExperienceTicketsData data in AllData) 
		{
			list.Add(data);
		}
		return list.ToArray();
	}
	/// <summary>
	/// Returns the first row in AllData order with this item_id, or null when none has it.
	/// </summary>
	public static ExperienceTicketsData GetItemId(int item_id)
	{
		foreach (ExperienceTicketsData data in AllData)
		{
			if(data.item_id == item_id)
				return data;

		}
		return null;
	}
}
