/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
public class MatchStatsDataManager : DataBase.ManagerBase<MatchStatsDataManager,MatchStatsData>
{
	public MatchStatsDataManager() : base("match_stats")
	{
	}
	
	
	/// <summary>
	/// ID参照から評価を返す
	/// </summary>
	/// <param name="id"></param>
	/// <param name="count">評価目安(1から10)</param>
	/// <returns></returns>
	public static float GetGradeFromID(int id, int count)
	{
		// count 1 to 10 maps to mGrade[count - 1], so count 3 reads count_3. An out-of-range count
		// or an unknown id gives 0.0f.
		if( count < 1 || count > 10 )
		{
			return 0.0f;
		}
		
		foreach(var data in AllData)
		{
			if( data.id == id )
			{
				// Needs the row's AfterSetup to have run, since mGrade is null before that.
				return data.mGrade[count-1];
			}
		}
		
		return 0.0f;
	}
}
