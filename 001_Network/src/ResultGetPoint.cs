/*
 * Points earned from each part of a match, one int each: joining, result, score, goal difference,
 * possession, streaks and level difference.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class ResultGetPoint
{
	public int match_join;
	public int match_result;
	public int match_score;
	public int match_goal_diff;
	public int match_possession;
	public int match_consecutive_victory;
	public int match_consecutive_defeats;
	public int match_consecutive_score;
	public int match_consecutive_scoreless;
	public int match_level_diff;
	public ResultGetPoint ()
	{
	}
}
