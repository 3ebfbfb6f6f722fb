/*
 * Binds achievement rows to ManagerBase and, after its own setup, runs AfterSetup on every
 * non-null row so that each row's award JSON is expanded.
 */
using DataBase;

/// <summary>アチーブメントデータ管理</summary>
public class AchievementsDataManager : ManagerBase<AchievementsDataManager, AchievementsData>
{
	public AchievementsDataManager():base("achievements", 1, false, false, true){}

	/// <summary>導出用</summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		// base.AfterSetup runs first, so AllData is expected to hold the loaded rows by the time
		// this loop walks them.
		foreach(AchievementsData data in AllData)
		{
			if(data != null)
			{
				data.AfterSetup();
			}
		}
	}
}
