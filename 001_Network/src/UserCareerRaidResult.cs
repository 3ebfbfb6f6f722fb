/*
 * A raid's level, win, loss and draw counts, stay time, match point cost and drops string.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserCareerRaidResult
{
	public int career_raid_id;
	public int raid_level;
	public int win;
	public int lose;
	public int draw;
	public string raid_stay_time;
	public int match_point_cost;
	public string raid_drops;
	public UserCareerRaidResult ()
	{
	}
}
