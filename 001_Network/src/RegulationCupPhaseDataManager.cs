/*
 * Finds phase records by schedule and phase number, or maps a phase id to its phase number.
 */
using DataBase;


public class RegulationCupPhaseDataManager : ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>
{
    public RegulationCupPhaseDataManager() : base("regulation_cup_phases", 1, false, false, false) {}

	/// <summary>
	/// 指定リーグ戦内の指定フィールドのデータを取得
	/// </summary>
	public static RegulationCupPhaseData GetData(int _regulation_cup_schedule_id, int _phase_number)
	{
		foreach (RegulationCupPhaseData _data in AllData)
		{
			// Returns the first match in AllData order, or null when no record matches.
			if (_data.regulation_cup_schedule_id == _regulation_cup_schedule_id && _data.phase_number == _phase_number)
			{
				return _data;
			}
		}
		return null;
	}

	/// <summary>
	/// 指定フィールドに該当する識別番号を取得
	/// </summary>
	public static int GetPhaseNumber(int id)
	{
		RegulationCupPhaseData _data = ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.Get(id);
		if (_data != null)
		{
			return _data.phase_number;
		}

		// An id that is not found falls back to phase number 1 rather than signalling failure.
		return 1;
	}
}
