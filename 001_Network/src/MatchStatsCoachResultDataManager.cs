/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
public class MatchStatsCoachResultDataManager : DataBase.ManagerBase<MatchStatsCoachResultDataManager,MatchStatsCoachResultData>
{
	public MatchStatsCoachResultDataManager() : base("match_stats_coach_results")
	{
	}
	
	/// <summary>
	/// 結果に対応したコーチの評価を手に入れる
	/// </summary>
	/// <param name="result">相手との結果</param>
	/// <returns>該当するコーチの結果</returns>
	public static MatchStatsCoachResultData GetGradeFromResult(int result)
	{
		// Results outside -10 to 10 return null without a scan. Inside that range, the first row
		// with an equal result is returned, or null if there is none.
		if(result > 10 || result < -10)
		{
			return null;
		}
		
		foreach(var data in AllData)
		{
			if (data.result == result)
			{
				return data;
			}
		}
		
		return null;
	}
}
