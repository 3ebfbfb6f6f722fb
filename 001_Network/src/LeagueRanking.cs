/*
 * One league table row: an opponent's club identity plus its point, goal difference, rank and win,
 * loss and draw counts.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class LeagueRanking
{
	public int opponent_type;
	public int opponent_id;
	public string club_name;
	public int nationality_id;
	public int emblem_item_id;
	public int point;
	public int goal_diff;
	public int ranking;
	public int win;
	public int lose;
	public int draw;
	public LeagueRanking ()
	{
	}
}
