/*
 * Holds one shop banner: image and asset bundle names, a display period with its time zone type, a
 * division id and a display target. Region-group data comes from DataBasisRegionGroup.
 */
using UnityEngine;


[System.Serializable]
public class ShopBannerData : DataBasisRegionGroup
{
	/** 表示先の区別 */
	public enum DisplayType
	{
		NONE = 0,
		SHOP = 1,
		ITEM = 2,
	}
	/** ID */
	public readonly int id;
	/** アセットバンドル名 */
	public readonly string assetbundle;
	/** 画像名 */
	public readonly string image;
	/** いつから */
	public readonly string start_at;
	/** いつまで */
	public readonly string end_at;
	/** 部ID */
	public readonly int division_id;
	public readonly int time_zone_type;
	/** 将来用、現在はShopから行くショップバナーはSHOP固定で */
	public readonly DisplayType display_type;

	private ShopBannerData()
	{
	}
}
