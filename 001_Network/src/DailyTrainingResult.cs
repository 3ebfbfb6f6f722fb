/*
 * Plain data for one daily training outcome, filled from JSON.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class DailyTrainingResult
{

	public int earn_point;
	public int combo_count;
	public int evaluation;
	public int chance_ball;
	public int chance_ball_rate;

}
