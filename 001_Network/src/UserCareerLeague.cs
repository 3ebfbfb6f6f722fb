/*
 * A career league id with evaluation and drop strings and its entry count.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserCareerLeague
{
	public int career_league_id;
	public string league_evaluations;
	public string league_drops;
	public int entry_league_num;
	public UserCareerLeague ()
	{
	}
}
