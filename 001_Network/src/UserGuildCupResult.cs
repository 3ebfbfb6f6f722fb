/*
 * A user's guild cup points over seven days, each with daily point detail, max and total. It adds
 * the weekly max, the day of that max, the weekly total and the in-guild rank.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserGuildCupResult
{
	public DailyGetPoint day_1_get_points;
	/// <summary>
	/// The point values are nullable, so a day without data stays null rather than 0.
	/// </summary>
	public int? day_1_max_point;
	public int? day_1_total_point;
	public DailyGetPoint day_2_get_points;
	public int? day_2_max_point;
	public int? day_2_total_point;
	public DailyGetPoint day_3_get_points;
	public int? day_3_max_point;
	public int? day_3_total_point;
	public DailyGetPoint day_4_get_points;
	public int? day_4_max_point;
	public int? day_4_total_point;
	public DailyGetPoint day_5_get_points;
	public int? day_5_max_point;
	public int? day_5_total_point;
	public DailyGetPoint day_6_get_points;
	public int? day_6_max_point;
	public int? day_6_total_point;
	public DailyGetPoint day_7_get_points;
	public int? day_7_max_point;
	public int? day_7_total_point;
	public int? week_max_point;
	public int? week_max_get_day;
	public int? week_total_point;
	public int? in_guild_ranking;
	public UserGuildCupResult ()
	{
	}
}
