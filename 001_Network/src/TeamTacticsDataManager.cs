using System;

/// <summary>
/// Rows are read from the "team_tactics" table.
/// </summary>
public class TeamTacticsDataManager : DataBase.ManagerBase<TeamTacticsDataManager, TeamTacticsData>
{
	public TeamTacticsDataManager() : base("team_tactics")
	{
	}

	/// <summary>
	/// フォーメーション formation_id で役割 role_id を担うフィールドプレイヤー番号（無ければ空）
	/// </summary>
	public static int[] roleActorsNumbers(int formation_id, int role_id)
	{
		foreach (TeamTacticsData data in AllData)
		{
			if (data.formation_id == formation_id && data.role_id == role_id && !string.IsNullOrEmpty(data.actors))
			{
				return Array.ConvertAll(data.actors.Split(','), s => int.Parse(s.Trim()));
			}
		}
		return new int[0];
	}
}
