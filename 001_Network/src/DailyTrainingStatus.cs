/*
 * Holds daily training games and results, each as one string.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class DailyTrainingStatus
{

	public string daily_training_games;
	public string daily_training_results;
}
