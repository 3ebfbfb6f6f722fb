/*
 * A user's progress on one gacha schedule: current step and its end time, plays, per-rarity counts
 * and two daily free draw slots.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserGacha
{
	public int gacha_schedule_id;
	public int step;
	public string step_end_time;
	public int play_now_step;
	public int play_total;
	public int rare1_num;
	public int rare2_num;
	public int rare3_num;
	public int rare4_num;
	public int rare5_num;
	public int rare6_num;
	public int rare7_num;
	public int rare7s_num;
	public DayFreeGachaData day_free1;
	public DayFreeGachaData day_free2;
	public UserGacha ()
	{
	}
}
