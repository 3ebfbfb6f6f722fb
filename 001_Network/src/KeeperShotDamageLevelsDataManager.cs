/*
 * Finds the damage row whose range band contains a given range.
 */
using Newtonsoft.Json;
using System.Linq;
using UnityEngine;

public class KeeperShotDamageLevelsDataManager : DataBase.ManagerBase<KeeperShotDamageLevelsDataManager, KeeperShotDamageLevelsData>
{
	public KeeperShotDamageLevelsDataManager() : base("keeper_shot_damage_levels")
	{
	}

	public static KeeperShotDamageLevelsData GetDataFromRange(int range)
	{
		foreach (var data in AllData)
		{
			// Bands are half-open: with rows 0–10 and 10–20, range 10 gets the second row. With no
			// match, a positive range falls back to the first row and zero or below to the last;
			// an empty table gives null.
			if (range >= data.range_min && range < data.range_max)
			{
				return data;
			}
		}

		if (0 < AllData.Count)
		{
			if (0 < range)
			{
				return AllData.First();
			}

			return AllData.Last(_ => true);
		}

		return null;
	}
}
