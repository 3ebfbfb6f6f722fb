/*
 * A career area id with its evaluations as a raw string and the total number of leagues entered.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserCareerArea
{
	public int career_area_id;
	public string area_evaluations;
	public int total_entry_league_num;
	public UserCareerArea ()
	{
	}
}
