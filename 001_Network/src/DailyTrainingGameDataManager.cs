/*
 * Loads the daily_training_games table, finds a row by game type and setting type, copies all rows
 * into a list, and after setup has each row build its status array.
 */
using System.Collections.Generic;
public class DailyTrainingGameDataManager : DataBase.ManagerBase<DailyTrainingGameDataManager, DailyTrainingGameData>
{
	public DailyTrainingGameDataManager() : base("daily_training_games")
	{
	}

	/// <summary>
	/// Returns the first row in AllData order that matches both keys, or null when none does.
	/// </summary>
	public static DailyTrainingGameData GetGameSettingData(int game_type, int setting_type)
	{
		foreach (DailyTrainingGameData data in AllData)
		{
			if (data.daily_training_game_type == game_type
			&&	data.setting_type == setting_type)
			{
				return data;
			}
		}
		return null;
	}
	public static List<DailyTrainingGameData> MakeList()
	{
		List<DailyTrainingGameData> list = new List<DailyTrainingGameData>();

		foreach (DailyTrainingGameData data in AllData) 
		{
			list.Add(data);
		}
		return list;
	}
	/// <summary>
	/// セットアップ後
	/// </summary>
	public override void AfterSetup()
	{
		// Base setup runs first, then each non-null row fills its status array.
		base.AfterSetup();
		foreach (DailyTrainingGameData data in AllData) 
		{
			if (null != data )
			{
				data.AfterSetup();
			}
		}

	}
}
