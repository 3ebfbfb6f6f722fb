using UnityEngine;

using DataBase;

/// <summary>
/// Finds a banner row by id with a linear scan of the loaded table, returning the first match or
/// null.
/// </summary>
public class BannerTypesDataManager : ManagerBase<BannerTypesDataManager, BannerTypesData> 
{
	// コンストラクタ
	public BannerTypesDataManager() : base("banner_types", 1, false, false, false){}

	public static BannerTypesData GetBannerData(int in_banner_id)
	{
		foreach (BannerTypesData data in AllData)
		{
			if(data.id == in_banner_id)
			{
				return data;
			}
		}
		return null;
	}
}
