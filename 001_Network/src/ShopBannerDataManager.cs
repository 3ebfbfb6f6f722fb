/*
 * Registers the shop banner table without extra queries.
 */
using UnityEngine;


public class ShopBannerDataManager : DataBase.ManagerBase<ShopBannerDataManager, ShopBannerData>
{
	public ShopBannerDataManager() : base("shop_banners", 1, false, false, false){}
}
