/*
 * In-app purchase products with price, quantity, ordering and artwork, filtered by client edition,
 * division and region group. AfterSetup turns literal backslash-n sequences in the description
 * into line breaks. LoadIcon pulls the product artwork from a local shop bundle. The manager's
 * MakeList selects the products for one edition and division, ordered by seq.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class IapShopItemData : DataBasisRegionGroup
{

	#region member
	/** id */
	public readonly int id = 0;
	/** iapshopitemid */
	public readonly int item_id = 0;
	/** clientedition */
	public readonly int client_edition = 0;

	/// <summary>
	/// ユーザーDivisionID valueの場合はユーザーに合わせたアイテムが表示される
	/// </summary>
	public readonly int division_id = 0;
	/** product_type */
	public readonly string product_type = null;
	/** name */
	public readonly string name = null;
	/** description */
	public string description = null;
	/** price_tier */
	public readonly int price_tier = 0;
	/** price */
	public readonly int price = 0;
	/** quantity */
	public readonly int quantity = 0;
	/** seq */
	public readonly int seq = 0;
	/** image */
	public readonly string image = null;
	/** assetbundle_no */
	public readonly int assetbundle_no = 0;
	/// <summary>
	/// Excluded from both serialization paths, so it starts null and holds only what is assigned at
	/// runtime.
	/// </summary>
	[NonSerialized, JsonNonSerialized]
	public string price_str = null;

	#endregion member

	private static string NOT_FOR_SALE_INDICATOR;

	private IapShopItemData()
	{
	}
	
	protected IapShopItemData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// A product counts as not for sale when its image field holds the marker string instead of an
	/// asset name.
	/// </summary>
	public bool IsNotForSale
	{
		get
		{
			return image == "NOT_FOR_SALE";
		}
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
		
		// BackSlash
		if (this.description != null) {
			// Replaces the two characters backslash and n with a newline, so a stored "A\nB" is
			// shown on two lines.
			this.description = this.description.Replace("\\n", "\n");
		}
	}

	public Texture LoadIcon()
	{
		AssetBundle bundle = null;
		Texture icon = null;
		
		// The bundle name is ShopItemData.SHOP_BUNDLE_NAME formatted with assetbundle_no.
		bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(string.Format(ShopItemData.SHOP_BUNDLE_NAME, assetbundle_no));
		if (bundle != null) {
			Sprite sprite = bundle.LoadAsset(this.image, typeof(Sprite)) as Sprite;
			// Uses Unity's implicit bool check on the Sprite. When a sprite is found, only its
			// texture is kept and the sprite object is unloaded. Otherwise the same name is tried
			// as a plain Texture.
			if (sprite) {
				icon = sprite.texture;
				Resources.UnloadAsset(sprite);
			} else {
				// Fallback to texture
				icon = bundle.LoadAsset(this.image, typeof(Texture)) as Texture;
			}
		}

		return icon;
	}

	public enum Target
	{
		Any = 0,
		AppStore = 1,
		GooglePlay = 2,
		AuEasyPay = 3,
	}
}

public class IapShopItemDataManager
	: DataBase.ManagerBase<IapShopItemDataManager, IapShopItemData>
{
	public IapShopItemDataManager()
		: base("iap_shop_items", 2, false, true, true)
	{
	}

	/// <summary>
	/// データのリスト
	/// </summary>
	public static IapShopItemData[] MakeList(int _client_edition, int _division_id)
	{
		List<IapShopItemData> list = new List<IapShopItemData>();
		
		foreach( IapShopItemData data in IapShopItemDataManager.AllData ) {
			// A product is kept when its edition matches exactly, or when it is edition-neutral
			// (0) and its division is the user's or 0. For example, edition 2 and division 5 take
			// edition-2 rows of any division plus edition-0 rows of division 5 or 0. The region
			// group check must then also pass.
			if( (data.client_edition == _client_edition)
		       || (data.client_edition == 0 && (data.division_id == _division_id || data.division_id == 0)) ) {
				if( data.IsOkRegionGroup() ) {
					list.Add(data);
				}
			}
		}

		list.Sort(delegate(IapShopItemData a, IapShopItemData b){
			return a.seq - b.seq;
		});

		return list.ToArray();
	}
}
