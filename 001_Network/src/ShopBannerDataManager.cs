using UnityEngine;


/// <summary>
/// Stored uncompressed with array data.
/// </summary>
public class ShopBannerDataManager : DataBase.ManagerBase<ShopBannerDataManager, ShopBannerData>
{
	public ShopBannerDataManager() : base (
		_table_name:"shop_banners", 
		_schema:1, 
		_is_multi_byte:false, 
		_has_array_data:true, 
		_is_gzip:false
	){}
}
