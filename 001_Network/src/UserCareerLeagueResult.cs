/*
 * Career league standing. The standing values are nullable so they stay null when absent, unlike
 * the play and streak ints.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserCareerLeagueResult
{
	public int? point;
	public int? goal_diff;
	public int? ranking;
	public int? win;
	public int? lose;
	public int? draw;
	public int play_now_league;
	public int consecutive_victory;
	public UserCareerLeagueResult ()
	{
	}
}
