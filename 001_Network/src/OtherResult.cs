/*
 * A ranking plus win, draw and loss counts and a score difference, with league-style points
 * derived from the counts.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class OtherResult
{
	public int ranking;
	public int win_count;
	public int lose_count;
	public int draw_count;
	public int score_diff;
	public OtherResult ()
	{
		ranking = -1;
		win_count = 0;
		lose_count = 0;
		draw_count = 0;
		score_diff = 0;
	}
	public OtherResult (int _ranking, int _win, int _draw, int _lose, int _diff)
	{
		ranking = _ranking;
		win_count = _win;
		lose_count = _lose;
		draw_count = _draw;
		score_diff = _diff;
	}
	/// <summary>
	/// Three points per win and one per draw, and losses add nothing: 4 wins, 2 draws and 1 loss
	/// give 4*3+2 = 14.
	/// </summary>
	public int GetPoints ()
	{
		return win_count * 3 + draw_count;
	}
}
