/*
 * Holds one shop item row and prepares it after loading. AfterSetup parses the shop_item_contents
 * JSON into ShopItemContents entries and restores line breaks in description, which is why both
 * fields are writable. LoadIcon opens the shop asset bundle numbered by assetbundle_no and returns
 * the icon texture.
 */
using System.Collections;
using System.Collections.Generic;
using DataBase;
using UnityEngine;

[System.Serializable]
public class ShopItemData : DataBase.DataBasis
{
	public readonly int id;						//ID
	public readonly ShopItemCategoryId category_type;				//カテゴリID
	public readonly string name;					//表示名
	public string description;			//商品説明内容
	public readonly int cost_type;				//購入コスト種無償Ｇ有償Ｇプレミアム無償チケット
	public readonly int cost_target_value;				//購入必要コスト 値フットボーラーならポジションCP
	public readonly int cost_value;				//金額スタートG金額価格円
	public readonly int cost_sale_value;				//定価金額表示用に使用する
	public readonly int seq;						//並び順
	public readonly string image;					//アイコン画像名
	public readonly int assetbundle_no;			//アイコン画像アセットバンドルNo
	public readonly int limit_level;				//商品表示制限レベル
	public readonly int limit_number;				//商品表示制限スタートG金額付与制限枚数
	public string shop_item_contents;	//備考アイテムスタートG金額付与チケット
	public readonly int close_time;				//商品表示解禁-禁止スタートG金額付与制限時間時間基準の場合 TIME_ZONE_TYPE ４に対応するタイムゾーンでの時間
	public readonly int time_zone_type;			//タイムゾーンタイプ0 無し1 時間基準２ date 基準3 1 週間 date 基準
	public readonly string start_at;				//いつから
	public readonly string end_at;				//いつまで

	/// <summary>
	/// shop_item_contents データベース側のままでは表示が困る為別リスト化
	/// </summary>
	[System.NonSerialized, JsonNonSerialized]
	public List<ShopItemContents> shop_item_contents_list;

	private ShopItemData()
	{
	}

	protected ShopItemData(
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Formatted with assetbundle_no, so bundle number 3 gives item_shop3.
	/// </summary>
	public static readonly string SHOP_BUNDLE_NAME = "item_shop{0}";

	// データの構築
	public override void AfterSetup () {
		base.AfterSetup ();
		
		if (this.shop_item_contents != null) {
			this.shop_item_contents_list = new List<ShopItemContents> ();

			IList list = MiniJSON.Json.Deserialize (this.shop_item_contents) as IList;
			if (list != null) {
				// A null element stops the loop, and entries parsed before it stay in the list.
				foreach (IDictionary data in list) {
					if (data != null) {
						int? work_id = 0;
						ShopItemContents item_contents = new ShopItemContents ();
						work_id = 0;
						// A missing key returns from AfterSetup at once. The raw-string clearing
						// and the line-break step below then do not run.
						if( !JsonUtility.GetData( data, "target_type", out work_id ) )
						{
							return ;
						}
						
						// A lookup that succeeds with a null value stores 0.
						item_contents.target_type = work_id != null ? (int)work_id : 0;
						
						work_id = 0;
						if( !JsonUtility.GetData( data, "target_value", out work_id ) )
						{
							return ;
						}
						
						item_contents.target_value = work_id != null ? (int)work_id : 0;
						work_id = 0;
						if( !JsonUtility.GetData( data, "cnt", out work_id ) )
						{
							return ;
						}
						item_contents.cnt = work_id != null ? (int)work_id : 0;
						
						this.shop_item_contents_list.Add (item_contents);
					} else {
						// 一回でも失敗したらもう駄目
						break;
					}
				}
			}
			// キャッシュを削除する
			this.shop_item_contents = null;
		}

		// 改行コードを復帰
		if ( description != null ) {
			// Turns each literal backslash-n pair into a real line break.
			description = description.Replace( "\\n", "\n" );
		}
	}

	//icon
	public Texture	LoadIcon()
	{
		//アセットバンドルオープン
		AssetBundle	_ab =	null;
		Texture _icon = null;

		_ab =	AssetBundleLoader.mInstance.LoadAssetBundleFromLocal( string.Format( SHOP_BUNDLE_NAME, this.assetbundle_no ) );
		if( _ab != null )
		{
			// The image is tried as a Sprite first; if one is found, its texture is kept and the
			// sprite object is unloaded. Without a sprite, the image is loaded as a Texture.
			Sprite _icon_sprite =	_ab.LoadAsset( this.image, typeof(Sprite) ) as Sprite;
			if( _icon_sprite )
			{
				_icon = _icon_sprite.texture;
				Resources.UnloadAsset( _icon_sprite );
			}else{
				_icon	=	_ab.LoadAsset( this.image, typeof(Texture) ) as Texture;
			}
		}
		// Null when the bundle cannot be opened or the image is in neither form.
		return	_icon;
	}
}
