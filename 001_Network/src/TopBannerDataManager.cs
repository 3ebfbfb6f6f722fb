/// <summary>
/// Rows are read from the "top_banners" table, filtered by region group.
/// </summary>
public class TopBannerDataManager : DataBase.ManagerBase<TopBannerDataManager, TopBannerData>
{
	public TopBannerDataManager() : base("top_banners", 1, false, true, false)
	{
	}
}
