/*
 * Orders UserGacha entries by the seq of the schedule looked up from each entry's
 * gacha_schedule_id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class UserGachaComparer : IComparer<UserGacha>
{
	public UserGachaComparer ()
	{
	}
	/// <summary>
	/// Null entries, and pairs where neither schedule is found, compare equal. An entry with a
	/// schedule sorts before one without. Otherwise the lower seq comes first; for example, seq 3
	/// against seq 5 returns -1.
	/// </summary>
	public int Compare (UserGacha a, UserGacha b)
	{
		if (a != null && b != null) {
			GachaSchedulesData schedule_a = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId (a.gacha_schedule_id);
			GachaSchedulesData schedule_b = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId (b.gacha_schedule_id);
			if (schedule_a == null && schedule_b == null) {
				return 0;
			}
			if (schedule_a != null && schedule_b == null) {
				return -1;
			}
			if (schedule_a == null && schedule_b != null) {
				return 1;
			}
			if (schedule_a.seq < schedule_b.seq) {
				return -1;
			}
			if (schedule_a.seq > schedule_b.seq) {
				return 1;
			}
		}
		return 0;
	}
}
