/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
public class MatchStatsResultDataManager : DataBase.ManagerBase<MatchStatsResultDataManager,MatchStatsResultData>
{
	public MatchStatsResultDataManager() : base("match_stats_results")
	{
	}
	
	/// <summary>
	/// 結果に対応した補正値を手に入れる
	/// </summary>
	/// <param name="result">相手との結果</param>
	/// <returns>因数としての補正値(基準は1.0f)</returns>
	public static MatchStatsResultData GetGradeFromResult(int result)
	{
		// Results beyond ±10 give null before any scan. Otherwise it returns the first row whose
		// result equals the argument, or null.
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
