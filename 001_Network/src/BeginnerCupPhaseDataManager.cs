/*
 * Finds beginner cup phase rows by schedule id and phase number, or by phase number alone, and
 * maps a row id to its phase number.
 */
using UnityEngine;

using DataBase;

public class BeginnerCupPhaseDataManager : ManagerBase<BeginnerCupPhaseDataManager, BeginnerCupPhaseData> 
{
	// コンストラクタ
	public BeginnerCupPhaseDataManager() : base("beginner_cup_phases", 1, false, false, true){}

	public static BeginnerCupPhaseData GetData(int _beginner_cup_schedule_id, int _phase_number)
	{
		foreach(BeginnerCupPhaseData data in AllData)
		{
			if(data.beginner_cup_schedule_id == _beginner_cup_schedule_id && data.phase_number == _phase_number)
			{
				return data;				
			}
		}
		return null;
	}

	/// <summary>
	/// Ignores the schedule, so when several schedules are loaded the first row with that phase
	/// number wins.
	/// </summary>
	public static BeginnerCupPhaseData GetDataFromPhaseNumber(int _phase_number)
	{
		foreach(BeginnerCupPhaseData data in AllData)
		{
			if(data.phase_number == _phase_number)
			{
				return data;				
			}
		}
		return null;
	}
	
	/// <summary>
	/// An unknown id gives phase 1 rather than an error.
	/// </summary>
	public static int GetPhaseNumber(int id)
	{
		BeginnerCupPhaseData data = BeginnerCupPhaseDataManager.Get(id);
		if (data != null)
		{
			return data.phase_number;
		}
		
		return 1;
	}
}
