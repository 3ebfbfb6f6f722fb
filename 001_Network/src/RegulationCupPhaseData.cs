/*
 * Holds one phase of a league schedule. The phase is linked to its schedule by
 * regulation_cup_schedule_id and ordered by phase_number, along with its reward groups, costs and
 * period. GetPhaseName fills the name's placeholders from a phase record chosen by the current
 * user's hometown.
 */
using DataBase;
using System;


[Serializable]
public class RegulationCupPhaseData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int regulation_cup_schedule_id;
	public readonly int phase_number;
	public readonly string name;
	public readonly int max_games;
	public readonly int group_user_count;
	public readonly int stadium_type;
	public readonly int upper_user_count;
	public readonly int regulation_cup_phase_award_group;
	public readonly int cup_all_games_campaign_award_group;
	public readonly int match_point_cost;
	public readonly int award_win_footballer_exp;
	public readonly int award_lose_footballer_exp;
	public readonly int award_draw_footballer_exp;
	public readonly int time_zone_type;
	public readonly string start_at;
	public readonly string end_at;

	private RegulationCupPhaseData()
	{
	}


	protected RegulationCupPhaseData(
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	//NAME
	public string GetPhaseName()
	{
		string _phase_name = name;
		// A null or empty name, or missing user data, returns the name unchanged with its
		// placeholders still in it.
		if (!string.IsNullOrEmpty(_phase_name))
		{
			UserData _user_data = GameStateManager.mUserData.mValue;
			if (_user_data != null)
			{
				// The phase number and the user's hometown id select a phase-group id, which then
				// keys the PhasesData lookup.
				int _group_id = PhaseGroupsDataManager.GetPhaseId(phase_number, _user_data.hometown_id);
				PhasesData _phase_data = DataBase.ManagerBase<PhasesDataManager, PhasesData>.Get(_group_id);

				// All three placeholders are replaced by the same PhasesData name.
				_phase_name = _phase_name.Replace("$hometown_name", _phase_data.name);	//地域名
				_phase_name = _phase_name.Replace("$area_name", _phase_data.name);		//エリア名
				_phase_name = _phase_name.Replace("$block_name", _phase_data.name);		//ブロック名
			}
		}
		return _phase_name;
	}
}
