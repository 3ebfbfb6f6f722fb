/*
 * Names the cup a user entered by type, schedule and phase, and can turn that into a CurrentCup.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class EntryCup
{

	public int cup_type;
	public int? target_schedule_value;
	public int? target_phase_id;

	public EntryCup() {
		cup_type = 0;
		target_schedule_value = null;
		target_phase_id = null;
	}

	/// <summary>
	/// Copies type, schedule and phase into a new CurrentCup and sets status to INVALID, is_halfway
	/// to null and is_login_api to false; rank_group keeps its default 0.
	/// </summary>
	public CurrentCup ConvertCurrentCup() {
		CurrentCup currentCup = new CurrentCup();
		currentCup.cup_type = cup_type;
		currentCup.target_schedule_value = target_schedule_value;
		currentCup.target_phase_id = target_phase_id;
		currentCup.is_halfway = null;
		currentCup.status = (int)CurrentCup.STATUS.INVALID;
		currentCup.is_login_api = false;
		return currentCup;
	}
}
