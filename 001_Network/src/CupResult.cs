/*
 * Holds one player's standing in a cup as flat per-phase fields and turns them into display
 * values. Each of up to four phases has its own points, goal difference, ranking, win, loss and
 * draw counts and a result-viewed flag. Most methods switch on cup_type to choose which
 * master-data manager to query. Schedule and regulation cups resolve a phase record by
 * target_phase_id, while challenge cups resolve a schedule record by target_schedule_value.
 * GetCurrentPhase reads the phase number from that phase record, and each GetCurrent* wrapper
 * passes it to the matching per-phase getter. IsLost compares stored rankings against each phase's
 * upper_user_count, and IsResultView decides whether the current phase's ranking is tested yet.
 */
using Newtonsoft.Json;

/// <summary>
/// No field carries a name attribute, so under Newtonsoft.Json's default contract the field names
/// themselves are the JSON keys; renaming a field changes the serialized shape.
/// </summary>
[JsonSerializable]
public class CupResult
{
	/// <summary>
	/// LOSE is set to 1 explicitly, so C#'s implicit increment makes WIN 2 and WIN_BY_DEFAULT 3; no
	/// member has the value 0.
	/// </summary>
	public enum PASSED
	{
		LOSE = 1,
		WIN,
		WIN_BY_DEFAULT
	}

	/// <summary>
	/// Selects the branch in every CupType switch below. Reading .Value throws
	/// InvalidOperationException when the field is null, so those methods require it to be set.
	/// </summary>
	public int? cup_type;

	/// <summary>
	/// Schedule id. It is used directly for the cup name and for all challenge-cup data, and as the
	/// schedule key when isLost* fetches earlier phase records by phase number.
	/// </summary>
	public int? target_schedule_value;

	/// <summary>
	/// Phase record id for schedule and regulation cups. GetCurrentPhase takes the current phase
	/// number from the record this id identifies, not from the id itself.
	/// </summary>
	public int? target_phase_id;

	public int target_rank_group;

	/// <summary>
	/// The phase_N_* groups repeat for phases 1 to 4. Each per-phase getter maps a phase number
	/// onto one group and reads a null field as 0; IsResultView and isLost* treat null differently.
	/// </summary>
	public int? phase_1_point;

	public int? phase_1_goal_diff;

	/// <summary>
	/// A stored 0 counts as elimination in isLost*, while null does not. GetRanking returns 0 for
	/// both, so the two cannot be told apart through it.
	/// </summary>
	public int? phase_1_ranking;

	public int? phase_1_win;

	public int? phase_1_lose;

	public int? phase_1_draw;

	/// <summary>
	/// IsResultView counts only the value 1, or null, as viewed. Any other value, including the
	/// constructor's 0, counts as not viewed.
	/// </summary>
	public int? phase_1_result_viewed;

	public int? phase_2_point;

	public int? phase_2_goal_diff;

	public int? phase_2_ranking;

	public int? phase_2_win;

	public int? phase_2_lose;

	public int? phase_2_draw;

	public int? phase_2_result_viewed;

	public int? phase_3_point;

	public int? phase_3_goal_diff;

	public int? phase_3_ranking;

	public int? phase_3_win;

	public int? phase_3_lose;

	public int? phase_3_draw;

	public int? phase_3_result_viewed;

	public int? phase_4_point;

	public int? phase_4_goal_diff;

	public int? phase_4_ranking;

	public int? phase_4_win;

	public int? phase_4_lose;

	public int? phase_4_draw;

	public int? phase_4_result_viewed;

	/// <summary>
	/// Sets every nullable field to 0 rather than null. A freshly built object therefore reports 0
	/// counts, a ranking of 0 and an unviewed result for every phase. A deserializer that calls
	/// this constructor leaves any field absent from the input at 0.
	/// </summary>
	public CupResult()
	{
		cup_type = 0;
		target_schedule_value = 0;
		target_phase_id = 0;
		target_rank_group = 0;
		phase_1_point = 0;
		phase_1_goal_diff = 0;
		phase_1_ranking = 0;
		phase_1_win = 0;
		phase_1_lose = 0;
		phase_1_draw = 0;
		phase_1_result_viewed = 0;
		phase_2_point = 0;
		phase_2_goal_diff = 0;
		phase_2_ranking = 0;
		phase_2_win = 0;
		phase_2_lose = 0;
		phase_2_draw = 0;
		phase_2_result_viewed = 0;
		phase_3_point = 0;
		phase_3_goal_diff = 0;
		phase_3_ranking = 0;
		phase_3_win = 0;
		phase_3_lose = 0;
		phase_3_draw = 0;
		phase_3_result_viewed = 0;
		phase_4_point = 0;
		phase_4_goal_diff = 0;
		phase_4_ranking = 0;
		phase_4_win = 0;
		phase_4_lose = 0;
		phase_4_draw = 0;
		phase_4_result_viewed = 0;
	}

	/// <summary>
	/// Returns the name field of the schedule record that matches target_schedule_value, read
	/// through the manager for the cup's type. An unknown type or a missing record yields an empty
	/// string, never null.
	/// </summary>
	public string GetCupName()
	{
		string empty = string.Empty;
		// A value outside the three listed CupType members reaches no case, so the empty default
		// is returned.
		switch ((CupType)cup_type.Value)
		{
		case CupType.SCHEDULE:
		{
			CupScheduleData cupScheduleData = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(target_schedule_value.Value);
			if (cupScheduleData != null)
			{
				empty = cupScheduleData.name;
			}
			break;
		}
		case CupType.REGULATION:
		{
			RegulationCupScheduleData regulationCupScheduleData = DataBase.ManagerBase<RegulationCupScheduleDataManager, RegulationCupScheduleData>.Get(target_schedule_value.Value);
			if (regulationCupScheduleData != null)
			{
				empty = regulationCupScheduleData.name;
			}
			break;
		}
		case CupType.CHALLENGE:
		{
			ChallengeCupScheduleData challengeCupScheduleData = DataBase.ManagerBase<ChallengeCupScheduleDataManager, ChallengeCupScheduleData>.Get(target_schedule_value.Value);
			if (challengeCupScheduleData != null)
			{
				empty = challengeCupScheduleData.name;
			}
			break;
		}
		}
		return empty;
	}

	/// <summary>
	/// Schedule and regulation cups ask their phase record for its name. Challenge cups have no
	/// phase lookup here, so the phase name is the cup name itself.
	/// </summary>
	public string GetCupPhaseName()
	{
		string empty = string.Empty;
		switch ((CupType)cup_type.Value)
		{
		case CupType.SCHEDULE:
		{
			CupPhaseData cupPhaseData = DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>.Get(target_phase_id.Value);
			if (cupPhaseData != null)
			{
				empty = cupPhaseData.GetPhaseName();
			}
			break;
		}
		case CupType.REGULATION:
		{
			RegulationCupPhaseData regulationCupPhaseData = DataBase.ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.Get(target_phase_id.Value);
			if (regulationCupPhaseData != null)
			{
				empty = regulationCupPhaseData.GetPhaseName();
			}
			break;
		}
		case CupType.CHALLENGE:
			empty = GetCupName();
			break;
		}
		return empty;
	}

	/// <summary>
	/// Returns the stored ranking for the given phase number. The result is 0 when that ranking is
	/// null or when the number matches none of the four phase cases.
	/// </summary>
	public int GetRanking(int phase_num)
	{
		int result = 0;
		switch ((PhaseDataManager.PhaseNumber)phase_num)
		{
		case PhaseDataManager.PhaseNumber.FIRST:
			if (phase_1_ranking.HasValue)
			{
				result = phase_1_ranking.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.SECOND:
			if (phase_2_ranking.HasValue)
			{
				result = phase_2_ranking.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.THIRD:
			if (phase_3_ranking.HasValue)
			{
				result = phase_3_ranking.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.FOURTH:
			if (phase_4_ranking.HasValue)
			{
				result = phase_4_ranking.Value;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// For a challenge cup GetCurrentPhase stays at its default of 1, so this wrapper and the other
	/// GetCurrent* wrappers read the phase 1 fields.
	/// </summary>
	public int GetCurrentRanking()
	{
		int currentPhase = GetCurrentPhase();
		return GetRanking(currentPhase);
	}

	/// <summary>
	/// Games played is win + lose + draw for the phase. If any of the three is null, the sum is
	/// skipped and 0 is returned. Example: 3 wins, 1 loss and 2 draws give 6.
	/// </summary>
	public int GetGames(int phase_num)
	{
		int result = 0;
		switch ((PhaseDataManager.PhaseNumber)phase_num)
		{
		case PhaseDataManager.PhaseNumber.FIRST:
			if (phase_1_win.HasValue && phase_1_lose.HasValue && phase_1_draw.HasValue)
			{
				result = phase_1_win.Value + phase_1_lose.Value + phase_1_draw.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.SECOND:
			if (phase_2_win.HasValue && phase_2_lose.HasValue && phase_2_draw.HasValue)
			{
				result = phase_2_win.Value + phase_2_lose.Value + phase_2_draw.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.THIRD:
			if (phase_3_win.HasValue && phase_3_lose.HasValue && phase_3_draw.HasValue)
			{
				result = phase_3_win.Value + phase_3_lose.Value + phase_3_draw.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.FOURTH:
			if (phase_4_win.HasValue && phase_4_lose.HasValue && phase_4_draw.HasValue)
			{
				result = phase_4_win.Value + phase_4_lose.Value + phase_4_draw.Value;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Builds the game number to display. By default one is added to the games played, then the
	/// value is capped at max_game_num. Example with a maximum of 5: 3 games played gives 4, and 5
	/// played gives 6, which is capped to 5. With increment_flag false, 3 gives 3.
	/// </summary>
	public int GetDispGameCount(int pahse_num, int max_game_num, bool increment_flag = true)
	{
		int gameCount = GetGames(pahse_num);
		if (increment_flag)
		{
			gameCount++;
		}
		if (gameCount > max_game_num)
		{
			gameCount = max_game_num;
		}
		return gameCount;
	}

	public int GetCurrentGames()
	{
		int currentPhase = GetCurrentPhase();
		return GetGames(currentPhase);
	}

	/// <summary>
	/// Uses the same mapping as GetRanking, applied to the phase's point total. A null value or an
	/// unmatched phase number gives 0.
	/// </summary>
	public int GetPoints(int phase_num)
	{
		int result = 0;
		switch ((PhaseDataManager.PhaseNumber)phase_num)
		{
		case PhaseDataManager.PhaseNumber.FIRST:
			if (phase_1_point.HasValue)
			{
				result = phase_1_point.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.SECOND:
			if (phase_2_point.HasValue)
			{
				result = phase_2_point.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.THIRD:
			if (phase_3_point.HasValue)
			{
				result = phase_3_point.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.FOURTH:
			if (phase_4_point.HasValue)
			{
				result = phase_4_point.Value;
			}
			break;
		}
		return result;
	}

	public int GetCurrentPoints()
	{
		int currentPhase = GetCurrentPhase();
		return GetPoints(currentPhase);
	}

	/// <summary>
	/// Goal difference may be negative. The result is 0 both for a real zero difference and for a
	/// null or unmatched phase.
	/// </summary>
	public int GetGoalDiff(int phase_num)
	{
		int result = 0;
		switch ((PhaseDataManager.PhaseNumber)phase_num)
		{
		case PhaseDataManager.PhaseNumber.FIRST:
			if (phase_1_goal_diff.HasValue)
			{
				result = phase_1_goal_diff.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.SECOND:
			if (phase_2_goal_diff.HasValue)
			{
				result = phase_2_goal_diff.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.THIRD:
			if (phase_3_goal_diff.HasValue)
			{
				result = phase_3_goal_diff.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.FOURTH:
			if (phase_4_goal_diff.HasValue)
			{
				result = phase_4_goal_diff.Value;
			}
			break;
		}
		return result;
	}

	public int GetCurrentGoalDiff()
	{
		int currentPhase = GetCurrentPhase();
		return GetGoalDiff(currentPhase);
	}

	/// <summary>
	/// Returns the stored win count for the phase, or 0 when it is null or the phase is unmatched.
	/// GetGames adds this to losses and draws only when all three are set.
	/// </summary>
	public int GetWin(int phase_num)
	{
		int result = 0;
		switch ((PhaseDataManager.PhaseNumber)phase_num)
		{
		case PhaseDataManager.PhaseNumber.FIRST:
			if (phase_1_win.HasValue)
			{
				result = phase_1_win.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.SECOND:
			if (phase_2_win.HasValue)
			{
				result = phase_2_win.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.THIRD:
			if (phase_3_win.HasValue)
			{
				result = phase_3_win.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.FOURTH:
			if (phase_4_win.HasValue)
			{
				result = phase_4_win.Value;
			}
			break;
		}
		return result;
	}

	public int GetCurrentWin()
	{
		int currentPhase = GetCurrentPhase();
		return GetWin(currentPhase);
	}

	/// <summary>
	/// Returns the phase's loss count with the same null-to-0 fallback as the other per-phase
	/// getters.
	/// </summary>
	public int GetLose(int phase_num)
	{
		int result = 0;
		switch ((PhaseDataManager.PhaseNumber)phase_num)
		{
		case PhaseDataManager.PhaseNumber.FIRST:
			if (phase_1_lose.HasValue)
			{
				result = phase_1_lose.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.SECOND:
			if (phase_2_lose.HasValue)
			{
				result = phase_2_lose.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.THIRD:
			if (phase_3_lose.HasValue)
			{
				result = phase_3_lose.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.FOURTH:
			if (phase_4_lose.HasValue)
			{
				result = phase_4_lose.Value;
			}
			break;
		}
		return result;
	}

	public int GetCurrentLose()
	{
		int currentPhase = GetCurrentPhase();
		return GetLose(currentPhase);
	}

	/// <summary>
	/// Returns the phase's draw count. The result is 0 when the count is null, which GetGames
	/// treats differently by abandoning the whole sum.
	/// </summary>
	public int GetDraw(int phase_num)
	{
		int result = 0;
		switch ((PhaseDataManager.PhaseNumber)phase_num)
		{
		case PhaseDataManager.PhaseNumber.FIRST:
			if (phase_1_draw.HasValue)
			{
				result = phase_1_draw.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.SECOND:
			if (phase_2_draw.HasValue)
			{
				result = phase_2_draw.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.THIRD:
			if (phase_3_draw.HasValue)
			{
				result = phase_3_draw.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.FOURTH:
			if (phase_4_draw.HasValue)
			{
				result = phase_4_draw.Value;
			}
			break;
		}
		return result;
	}

	public int GetCurrentDraw()
	{
		int currentPhase = GetCurrentPhase();
		return GetDraw(currentPhase);
	}

	/// <summary>
	/// Returns the raw flag. Unlike IsResultView, which turns it into a bool and treats null as
	/// viewed, this getter returns 0 for null.
	/// </summary>
	public int GetResultViewed(int phase_num)
	{
		int result = 0;
		switch ((PhaseDataManager.PhaseNumber)phase_num)
		{
		case PhaseDataManager.PhaseNumber.FIRST:
			if (phase_1_result_viewed.HasValue)
			{
				result = phase_1_result_viewed.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.SECOND:
			if (phase_2_result_viewed.HasValue)
			{
				result = phase_2_result_viewed.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.THIRD:
			if (phase_3_result_viewed.HasValue)
			{
				result = phase_3_result_viewed.Value;
			}
			break;
		case PhaseDataManager.PhaseNumber.FOURTH:
			if (phase_4_result_viewed.HasValue)
			{
				result = phase_4_result_viewed.Value;
			}
			break;
		}
		return result;
	}

	public int GetCurrentResultViewed()
	{
		int currentPhase = GetCurrentPhase();
		return GetResultViewed(currentPhase);
	}

	/// <summary>
	/// Schedule and regulation cups read the cost from the current phase record, while a challenge
	/// cup reads it from its schedule record. A missing record or an unknown type gives 0.
	/// </summary>
	public int GetCurrentMatchPointCost()
	{
		int result = 0;
		switch ((CupType)cup_type.Value)
		{
		case CupType.SCHEDULE:
		{
			CupPhaseData cupPhaseData = DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>.Get(target_phase_id.Value);
			if (cupPhaseData != null)
			{
				result = cupPhaseData.match_point_cost;
			}
			break;
		}
		case CupType.REGULATION:
		{
			RegulationCupPhaseData regulationCupPhaseData = DataBase.ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.Get(target_phase_id.Value);
			if (regulationCupPhaseData != null)
			{
				result = regulationCupPhaseData.match_point_cost;
			}
			break;
		}
		case CupType.CHALLENGE:
		{
			ChallengeCupScheduleData challengeCupScheduleData = DataBase.ManagerBase<ChallengeCupScheduleDataManager, ChallengeCupScheduleData>.Get(target_schedule_value.Value);
			if (challengeCupScheduleData != null)
			{
				result = challengeCupScheduleData.match_point_cost;
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Uses the same phase-or-schedule lookup as GetCurrentMatchPointCost and returns the record's
	/// time_zone_type unchanged, or 0 when nothing matches.
	/// </summary>
	public int GetCurrentTimeZoneType()
	{
		int result = 0;
		switch ((CupType)cup_type.Value)
		{
		case CupType.SCHEDULE:
		{
			CupPhaseData cupPhaseData = DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>.Get(target_phase_id.Value);
			if (cupPhaseData != null)
			{
				result = cupPhaseData.time_zone_type;
			}
			break;
		}
		case CupType.REGULATION:
		{
			RegulationCupPhaseData regulationCupPhaseData = DataBase.ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.Get(target_phase_id.Value);
			if (regulationCupPhaseData != null)
			{
				result = regulationCupPhaseData.time_zone_type;
			}
			break;
		}
		case CupType.CHALLENGE:
		{
			ChallengeCupScheduleData challengeCupScheduleData = DataBase.ManagerBase<ChallengeCupScheduleDataManager, ChallengeCupScheduleData>.Get(target_schedule_value.Value);
			if (challengeCupScheduleData != null)
			{
				result = challengeCupScheduleData.time_zone_type;
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Uses the same lookup and returns end_at as raw text. The result is null rather than empty
	/// when no record or type matches, so callers must check for null before using it.
	/// </summary>
	public string GetCurrentPhaseEndTimeStr()
	{
		string result = null;
		switch ((CupType)cup_type.Value)
		{
		case CupType.SCHEDULE:
		{
			CupPhaseData cupPhaseData = DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>.Get(target_phase_id.Value);
			if (cupPhaseData != null)
			{
				result = cupPhaseData.end_at;
			}
			break;
		}
		case CupType.REGULATION:
		{
			RegulationCupPhaseData regulationCupPhaseData = DataBase.ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.Get(target_phase_id.Value);
			if (regulationCupPhaseData != null)
			{
				result = regulationCupPhaseData.end_at;
			}
			break;
		}
		case CupType.CHALLENGE:
		{
			ChallengeCupScheduleData challengeCupScheduleData = DataBase.ManagerBase<ChallengeCupScheduleDataManager, ChallengeCupScheduleData>.Get(target_schedule_value.Value);
			if (challengeCupScheduleData != null)
			{
				result = challengeCupScheduleData.end_at;
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Reads max_games from the same record GetCurrentMatchPointCost uses and returns 0 when the
	/// record or type is missing.
	/// </summary>
	public int GetMatchMax()
	{
		int result = 0;
		switch ((CupType)cup_type.Value)
		{
		case CupType.SCHEDULE:
		{
			CupPhaseData cupPhaseData = DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>.Get(target_phase_id.Value);
			if (cupPhaseData != null)
			{
				result = cupPhaseData.max_games;
			}
			break;
		}
		case CupType.REGULATION:
		{
			RegulationCupPhaseData regulationCupPhaseData = DataBase.ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.Get(target_phase_id.Value);
			if (regulationCupPhaseData != null)
			{
				result = regulationCupPhaseData.max_games;
			}
			break;
		}
		case CupType.CHALLENGE:
		{
			ChallengeCupScheduleData challengeCupScheduleData = DataBase.ManagerBase<ChallengeCupScheduleDataManager, ChallengeCupScheduleData>.Get(target_schedule_value.Value);
			if (challengeCupScheduleData != null)
			{
				result = challengeCupScheduleData.max_games;
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Compares the games played in the current phase with max_games from the same record
	/// GetMatchMax reads. Reaching the limit counts: 10 games against a maximum of 10 gives true. A
	/// missing record gives false, whereas GetMatchMax returns 0.
	/// </summary>
	public bool IsMatchMax()
	{
		bool result = false;
		// GetCurrentPhase does its own lookup of the phase record, so the games count comes from
		// the phase number stored in that record.
		int currentPhase = GetCurrentPhase();
		int games = GetGames(currentPhase);
		switch ((CupType)cup_type.Value)
		{
		case CupType.SCHEDULE:
		{
			CupPhaseData cupPhaseData = DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>.Get(target_phase_id.Value);
			if (cupPhaseData != null)
			{
				int max_games2 = cupPhaseData.max_games;
				result = (games >= max_games2);
			}
			break;
		}
		case CupType.REGULATION:
		{
			RegulationCupPhaseData regulationCupPhaseData = DataBase.ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.Get(target_phase_id.Value);
			if (regulationCupPhaseData != null)
			{
				int max_games3 = regulationCupPhaseData.max_games;
				result = (games >= max_games3);
			}
			break;
		}
		case CupType.CHALLENGE:
		{
			ChallengeCupScheduleData challengeCupScheduleData = DataBase.ManagerBase<ChallengeCupScheduleDataManager, ChallengeCupScheduleData>.Get(target_schedule_value.Value);
			if (challengeCupScheduleData != null)
			{
				int max_games = challengeCupScheduleData.max_games;
				result = (games >= max_games);
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Delegates by cup type. Challenge cups, and any type not listed, are never reported as lost.
	/// </summary>
	public bool IsLost()
	{
		bool result = false;
		switch ((CupType)cup_type.Value)
		{
		case CupType.SCHEDULE:
			result = isLostNormalCup();
			break;
		case CupType.REGULATION:
			result = isLostRegulationCup();
			break;
		case CupType.CHALLENGE:
			break;
		}
		return result;
	}

	/// <summary>
	/// Checks whether the player is eliminated from a schedule cup. It runs only when both ids are
	/// set and both records exist; otherwise it returns false. Earlier phases are tested regardless
	/// of their viewed flag, while the current phase counts only once IsResultView reports it seen.
	/// A ranking is a loss when it is exactly 0 or above that phase's upper_user_count; a null
	/// ranking never is.
	/// </summary>
	private bool isLostNormalCup()
	{
		bool isLost = false;
		if (target_schedule_value.HasValue && target_phase_id.HasValue)
		{
			int value = target_schedule_value.Value;
			int phaseId = target_phase_id.Value;
			CupScheduleData cupScheduleData = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(value);
			// Any world_cup_type other than 1 skips every check and leaves the result false.
			if (cupScheduleData != null && cupScheduleData.world_cup_type == 1)
			{
				CupPhaseData cupPhaseData = DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>.Get(phaseId);
				if (cupPhaseData != null)
				{
					CupPhaseData cupPhaseData2 = null;
					CupPhaseData cupPhaseData3 = null;
					CupPhaseData cupPhaseData4 = null;
					CupPhaseData cupPhaseData5 = null;
					// The phase number from the current phase record decides how many preceding
					// phases are examined before the current one.
					switch ((PhaseDataManager.PhaseNumber)cupPhaseData.phase_number)
					{
					case PhaseDataManager.PhaseNumber.FIRST:
						// In the first phase only that phase's own ranking matters, and only after
						// its result has been viewed; until then the player is not counted as
						// lost.
						if (IsResultView(1))
						{
							cupPhaseData2 = CupPhaseDataManager.GetData(value, 1);
							int? rank1 = phase_1_ranking;
							// Example with upper_user_count 8: rank 9 loses, rank 8 survives, rank
							// 0 loses and a null rank survives.
							if ((rank1.GetValueOrDefault() == 0 && rank1.HasValue) || (rank1.HasValue && rank1.GetValueOrDefault() > cupPhaseData2.upper_user_count))
							{
								isLost = true;
							}
						}
						break;
					case PhaseDataManager.PhaseNumber.SECOND:
					{
						// Earlier phase records are fetched by schedule id and phase number,
						// because target_phase_id identifies only the current phase.
						cupPhaseData2 = CupPhaseDataManager.GetData(value, 1);
						int? rank1 = phase_1_ranking;
						if ((rank1.GetValueOrDefault() == 0 && rank1.HasValue) || (rank1.HasValue && rank1.GetValueOrDefault() > cupPhaseData2.upper_user_count))
						{
							isLost = true;
						}
						// Phase 2 is tested only when phase 1 passed and phase 2's own result has
						// been viewed.
						if (!isLost && IsResultView(2))
						{
							cupPhaseData3 = CupPhaseDataManager.GetData(value, 2);
							int? rank2 = phase_2_ranking;
							if ((rank2.GetValueOrDefault() == 0 && rank2.HasValue) || (rank2.HasValue && rank2.GetValueOrDefault() > cupPhaseData3.upper_user_count))
							{
								isLost = true;
							}
						}
						break;
					}
					case PhaseDataManager.PhaseNumber.THIRD:
					{
						cupPhaseData2 = CupPhaseDataManager.GetData(value, 1);
						cupPhaseData3 = CupPhaseDataManager.GetData(value, 2);
						int? rank1 = phase_1_ranking;
						if ((rank1.GetValueOrDefault() == 0 && rank1.HasValue) || (rank1.HasValue && rank1.GetValueOrDefault() > cupPhaseData2.upper_user_count))
						{
							isLost = true;
						}
						else
						{
							int? rank2 = phase_2_ranking;
							if ((rank2.GetValueOrDefault() == 0 && rank2.HasValue) || (rank2.HasValue && rank2.GetValueOrDefault() > cupPhaseData3.upper_user_count))
							{
								isLost = true;
							}
						}
						// The current phase is tested last, after all earlier phases passed, and
						// only once its result has been viewed.
						if (!isLost && IsResultView(3))
						{
							cupPhaseData4 = CupPhaseDataManager.GetData(value, 3);
							int? rank3 = phase_3_ranking;
							if ((rank3.GetValueOrDefault() == 0 && rank3.HasValue) || (rank3.HasValue && rank3.GetValueOrDefault() > cupPhaseData4.upper_user_count))
							{
								isLost = true;
							}
						}
						break;
					}
					case PhaseDataManager.PhaseNumber.FOURTH:
					{
						cupPhaseData2 = CupPhaseDataManager.GetData(value, 1);
						cupPhaseData3 = CupPhaseDataManager.GetData(value, 2);
						cupPhaseData4 = CupPhaseDataManager.GetData(value, 3);
						int? rank1 = phase_1_ranking;
						if ((rank1.GetValueOrDefault() == 0 && rank1.HasValue) || (rank1.HasValue && rank1.GetValueOrDefault() > cupPhaseData2.upper_user_count))
						{
							isLost = true;
						}
						else
						{
							int? rank2 = phase_2_ranking;
							if ((rank2.GetValueOrDefault() == 0 && rank2.HasValue) || (rank2.HasValue && rank2.GetValueOrDefault() > cupPhaseData3.upper_user_count))
							{
								isLost = true;
							}
							else
							{
								int? rank3 = phase_3_ranking;
								if ((rank3.GetValueOrDefault() == 0 && rank3.HasValue) || (rank3.HasValue && rank3.GetValueOrDefault() > cupPhaseData4.upper_user_count))
								{
									isLost = true;
								}
							}
						}
						// Phase 4 follows the same rule: it counts only after viewing and only if
						// no earlier phase already failed.
						if (!isLost && IsResultView(4))
						{
							cupPhaseData5 = CupPhaseDataManager.GetData(value, 4);
							int? rank4 = phase_4_ranking;
							if ((rank4.GetValueOrDefault() == 0 && rank4.HasValue) || (rank4.HasValue && rank4.GetValueOrDefault() > cupPhaseData5.upper_user_count))
							{
								isLost = true;
							}
						}
						break;
					}
					}
				}
			}
		}
		return isLost;
	}

	/// <summary>
	/// Applies the same rules as isLostNormalCup to regulation cups, through the regulation
	/// managers. There is no world_cup_type gate: it only needs both ids set and the current phase
	/// record to exist.
	/// </summary>
	private bool isLostRegulationCup()
	{
		bool isLost = false;
		if (target_schedule_value.HasValue && target_phase_id.HasValue)
		{
			int value = target_schedule_value.Value;
			int phaseId = target_phase_id.Value;
			RegulationCupPhaseData regulationCupPhaseData = DataBase.ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.Get(phaseId);
			if (regulationCupPhaseData != null)
			{
				RegulationCupPhaseData regulationCupPhaseData2 = null;
				RegulationCupPhaseData regulationCupPhaseData3 = null;
				RegulationCupPhaseData regulationCupPhaseData4 = null;
				RegulationCupPhaseData regulationCupPhaseData5 = null;
				// The current phase record's phase_number picks the case, and each case tests
				// phase 1 up to that phase in order.
				switch ((PhaseDataManager.PhaseNumber)regulationCupPhaseData.phase_number)
				{
				case PhaseDataManager.PhaseNumber.FIRST:
					if (IsResultView(1))
					{
						regulationCupPhaseData2 = RegulationCupPhaseDataManager.GetData(value, 1);
						int? rank1 = phase_1_ranking;
						if ((rank1.GetValueOrDefault() == 0 && rank1.HasValue) || (rank1.HasValue && rank1.GetValueOrDefault() > regulationCupPhaseData2.upper_user_count))
						{
							isLost = true;
						}
					}
					break;
				case PhaseDataManager.PhaseNumber.SECOND:
				{
					regulationCupPhaseData2 = RegulationCupPhaseDataManager.GetData(value, 1);
					int? rank1 = phase_1_ranking;
					if ((rank1.GetValueOrDefault() == 0 && rank1.HasValue) || (rank1.HasValue && rank1.GetValueOrDefault() > regulationCupPhaseData2.upper_user_count))
					{
						isLost = true;
					}
					if (!isLost && IsResultView(2))
					{
						regulationCupPhaseData3 = RegulationCupPhaseDataManager.GetData(value, 2);
						int? rank2 = phase_2_ranking;
						if ((rank2.GetValueOrDefault() == 0 && rank2.HasValue) || (rank2.HasValue && rank2.GetValueOrDefault() > regulationCupPhaseData3.upper_user_count))
						{
							isLost = true;
						}
					}
					break;
				}
				case PhaseDataManager.PhaseNumber.THIRD:
				{
					regulationCupPhaseData2 = RegulationCupPhaseDataManager.GetData(value, 1);
					regulationCupPhaseData3 = RegulationCupPhaseDataManager.GetData(value, 2);
					int? rank1 = phase_1_ranking;
					if ((rank1.GetValueOrDefault() == 0 && rank1.HasValue) || (rank1.HasValue && rank1.GetValueOrDefault() > regulationCupPhaseData2.upper_user_count))
					{
						isLost = true;
					}
					else
					{
						int? rank2 = phase_2_ranking;
						if ((rank2.GetValueOrDefault() == 0 && rank2.HasValue) || (rank2.HasValue && rank2.GetValueOrDefault() > regulationCupPhaseData3.upper_user_count))
						{
							isLost = true;
						}
					}
					// The current phase's ranking counts only after earlier phases passed and its
					// own result has been viewed.
					if (!isLost && IsResultView(3))
					{
						regulationCupPhaseData4 = RegulationCupPhaseDataManager.GetData(value, 3);
						int? rank3 = phase_3_ranking;
						if ((rank3.GetValueOrDefault() == 0 && rank3.HasValue) || (rank3.HasValue && rank3.GetValueOrDefault() > regulationCupPhaseData4.upper_user_count))
						{
							isLost = true;
						}
					}
					break;
				}
				case PhaseDataManager.PhaseNumber.FOURTH:
				{
					regulationCupPhaseData2 = RegulationCupPhaseDataManager.GetData(value, 1);
					regulationCupPhaseData3 = RegulationCupPhaseDataManager.GetData(value, 2);
					regulationCupPhaseData4 = RegulationCupPhaseDataManager.GetData(value, 3);
					int? rank1 = phase_1_ranking;
					if ((rank1.GetValueOrDefault() == 0 && rank1.HasValue) || (rank1.HasValue && rank1.GetValueOrDefault() > regulationCupPhaseData2.upper_user_count))
					{
						isLost = true;
					}
					else
					{
						int? rank2 = phase_2_ranking;
						if ((rank2.GetValueOrDefault() == 0 && rank2.HasValue) || (rank2.HasValue && rank2.GetValueOrDefault() > regulationCupPhaseData3.upper_user_count))
						{
							isLost = true;
						}
						else
						{
							int? rank3 = phase_3_ranking;
							if ((rank3.GetValueOrDefault() == 0 && rank3.HasValue) || (rank3.HasValue && rank3.GetValueOrDefault() > regulationCupPhaseData4.upper_user_count))
							{
								isLost = true;
							}
						}
					}
					if (!isLost && IsResultView(4))
					{
						regulationCupPhaseData5 = RegulationCupPhaseDataManager.GetData(value, 4);
						int? rank4 = phase_4_ranking;
						if ((rank4.GetValueOrDefault() == 0 && rank4.HasValue) || (rank4.HasValue && rank4.GetValueOrDefault() > regulationCupPhaseData5.upper_user_count))
						{
							isLost = true;
						}
					}
					break;
				}
				}
			}
		}
		return isLost;
	}

	/// <summary>
	/// Beginner-cup variant of the same check, covering two phases. A FIRST or SECOND phase number
	/// is handled, and any later phase number leaves the result false.
	/// </summary>
	private bool isLostBeginnerCup()
	{
		bool isLost = false;
		if (target_schedule_value.HasValue && target_phase_id.HasValue)
		{
			int value = target_schedule_value.Value;
			int phaseId = target_phase_id.Value;
			BeginnerCupPhaseData beginnerCupPhaseData = DataBase.ManagerBase<BeginnerCupPhaseDataManager, BeginnerCupPhaseData>.Get(phaseId);
			if (beginnerCupPhaseData != null)
			{
				BeginnerCupPhaseData beginnerCupPhaseData2 = null;
				BeginnerCupPhaseData beginnerCupPhaseData3 = null;
				// Records are read from the beginner-cup managers, with phase thresholds fetched
				// by schedule id and phase number as in the other variants.
				switch ((PhaseDataManager.PhaseNumber)beginnerCupPhaseData.phase_number)
				{
				case PhaseDataManager.PhaseNumber.FIRST:
					if (IsResultView(1))
					{
						beginnerCupPhaseData2 = BeginnerCupPhaseDataManager.GetData(value, 1);
						int? rank1 = phase_1_ranking;
						if ((rank1.GetValueOrDefault() == 0 && rank1.HasValue) || (rank1.HasValue && rank1.GetValueOrDefault() > beginnerCupPhaseData2.upper_user_count))
						{
							isLost = true;
						}
					}
					break;
				case PhaseDataManager.PhaseNumber.SECOND:
				{
					beginnerCupPhaseData2 = BeginnerCupPhaseDataManager.GetData(value, 1);
					int? rank1 = phase_1_ranking;
					if ((rank1.GetValueOrDefault() == 0 && rank1.HasValue) || (rank1.HasValue && rank1.GetValueOrDefault() > beginnerCupPhaseData2.upper_user_count))
					{
						isLost = true;
					}
					if (!isLost && IsResultView(2))
					{
						beginnerCupPhaseData3 = BeginnerCupPhaseDataManager.GetData(value, 2);
						int? rank2 = phase_2_ranking;
						if ((rank2.GetValueOrDefault() == 0 && rank2.HasValue) || (rank2.HasValue && rank2.GetValueOrDefault() > beginnerCupPhaseData3.upper_user_count))
						{
							isLost = true;
						}
					}
					break;
				}
				}
			}
		}
		return isLost;
	}

	/// <summary>
	/// Starts at 1 and replaces it with the phase record's phase_number for schedule and regulation
	/// cups. A challenge cup, an unknown type or a missing record stays at 1.
	/// </summary>
	public int GetCurrentPhase()
	{
		int result = 1;
		switch ((CupType)cup_type.Value)
		{
		case CupType.SCHEDULE:
		{
			CupPhaseData cupPhaseData = DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>.Get(target_phase_id.Value);
			if (cupPhaseData != null)
			{
				result = cupPhaseData.phase_number;
			}
			break;
		}
		case CupType.REGULATION:
		{
			RegulationCupPhaseData regulationCupPhaseData = DataBase.ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.Get(target_phase_id.Value);
			if (regulationCupPhaseData != null)
			{
				result = regulationCupPhaseData.phase_number;
			}
			break;
		}
		case CupType.CHALLENGE:
			break;
		}
		return result;
	}

	/// <summary>
	/// Defaults to true, so a null flag or a phase number outside the four cases counts as viewed.
	/// A set flag counts only when it equals 1. isLost* uses this to decide whether the current
	/// phase's ranking is tested.
	/// </summary>
	public bool IsResultView(int phase_num)
	{
		bool result = true;
		switch ((PhaseDataManager.PhaseNumber)phase_num)
		{
		case PhaseDataManager.PhaseNumber.FIRST:
			if (phase_1_result_viewed.HasValue)
			{
				result = (phase_1_result_viewed.Value == 1);
			}
			break;
		case PhaseDataManager.PhaseNumber.SECOND:
			if (phase_2_result_viewed.HasValue)
			{
				result = (phase_2_result_viewed.Value == 1);
			}
			break;
		case PhaseDataManager.PhaseNumber.THIRD:
			if (phase_3_result_viewed.HasValue)
			{
				result = (phase_3_result_viewed.Value == 1);
			}
			break;
		case PhaseDataManager.PhaseNumber.FOURTH:
			if (phase_4_result_viewed.HasValue)
			{
				result = (phase_4_result_viewed.Value == 1);
			}
			break;
		}
		return result;
	}
}
