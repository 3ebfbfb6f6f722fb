/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
public class LimitBreakDataManager : DataBase.ManagerBase<LimitBreakDataManager,LimitBreakData>
{
	/// <summary>
	/// Passes "limit_breaks" to the base and adds no lookups.
	/// </summary>
	public LimitBreakDataManager() : base("limit_breaks")
	{
	}
}
