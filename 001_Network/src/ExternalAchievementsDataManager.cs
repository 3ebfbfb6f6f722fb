/// <summary>
/// Loads the external_achievements table and runs each non-null row's AfterSetup after the base
/// one. It also finds the first row for an achievement id that has the fixed publisher code from
/// Common.MM_PUBLISHER and passes the OS check, returning null when no row matches.
/// </summary>
public class ExternalAchievementsDataManager : DataBase.ManagerBase<ExternalAchievementsDataManager, ExternalAchievementsData>
{
	public ExternalAchievementsDataManager() : base("external_achievements", 1, true, false, false)
	{
	}
	public override void AfterSetup()
	{
		base.AfterSetup();
		foreach (ExternalAchievementsData data in AllData) 
		{
			if (null != data )
			{
				data.AfterSetup();
			}
		}
	}
	
	public static ExternalAchievementsData GetWithAchievementsId(int achievementId)
	{
		int publisher = (int)Common.MM_PUBLISHER.GOLD_EXPERIENCE;
		
		foreach (ExternalAchievementsData data in AllData) 
		{
			if (data.publisher == publisher && data.achievement_id == achievementId && data.IsOkOsType())
			{
				return data;
			}
		}
		return null;
	}
}
