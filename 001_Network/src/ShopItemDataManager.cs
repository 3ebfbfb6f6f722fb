/*
 * Queries the shop item table. MakeList returns one category ordered by seq. Three checks scan the
 * items inside their display period against the current user's level to decide whether level,
 * count or time limits apply.
 */
using System.Collections.Generic;
using DataBase;
using System;

public class ShopItemDataManager : DataBase.ManagerBase<ShopItemDataManager, ShopItemData>
{
	public ShopItemDataManager() : base("shop_items", 1, false, false, false){}

	/// <summary>
	/// Empty override, so no base setup runs for this manager.
	/// </summary>
	public override void AfterSetup()
	{
	}

	public static ShopItemData[] MakeList(ShopItemCategoryId category)
	{
		List<ShopItemData> _list = new List<ShopItemData>();

		foreach (var data in AllData)
		{
			if (category == data.category_type)
			{
				_list.Add(data);
			}
		}

		// Sorts ascending by seq. List.Sort is unstable, so items with equal seq can come out in
		// any order.
		_list.Sort(delegate(ShopItemData a, ShopItemData b){
			return a.seq - b.seq;
		});

		return _list.ToArray();
	}

	// UserDataからレベルが低いからダイヤモンドプレゼント商品が存在しているかどうかを判定する関数
	public static bool IsLimitLevel()
	{
		// 下限レベル制限があるかどうか
		bool retval = false;

		foreach(ShopItemData _shop_item_data in AllData)
		{
			// 表示制限内かどうか
			if(GameStateManager.IsWithinTheTime(_shop_item_data.time_zone_type, _shop_item_data.start_at, _shop_item_data.end_at) == true)
			{
				// True when any current item's limit_level is positive and at least the user's
				// level. A limit of 10 returns true for user level 8, but not for user level 11.
				if( _shop_item_data.limit_level > 0 && 
			    	_shop_item_data.limit_level >=  GameStateManager.mUserData.mValue.level )
				{
					// リストに含まれるうちの一つでもクリアしていたら、もう条件に含まれている商品は見せない
					retval = true;
					break;
				}
			}
		}
		return retval;
	}

	// UserDataからお試しプレゼントした数が超えて存在しているかどうかを判定する関数
	public static bool IsLimitNumber()
	{
		// 上限回数制限があるかどうか
		bool retval = false;

		foreach(ShopItemData _shop_item_data in AllData)
		{
			// 表示制限内かどうか
			if(GameStateManager.IsWithinTheTime(_shop_item_data.time_zone_type, _shop_item_data.start_at, _shop_item_data.end_at) == true)
			{
				// Items whose positive limit_level is below the user's level are skipped. Any
				// other current item with a positive limit_number returns true.
				if( _shop_item_data.limit_level > 0 && _shop_item_data.limit_level < GameStateManager.mUserData.mValue.level )
				{
					// 下限レベルを規定しているものがあり、レベルが超えているから却下
					continue;
				}
				else
				{
					// リストに含まれるうちの一つでもクリアしていたら、もう条件に含まれている商品は見せない
					if(_shop_item_data.limit_number > 0 )
					{ 
						retval = true;
						break;
					}
				}
			}
		}
		return retval;
	}

	// 有効期間があるかどうか
	public static bool IsLimitTime()
	{
		bool retval = false;
		TimeSpan time_span_from = new TimeSpan(0);
		foreach(ShopItemData _shop_item_data in AllData)
		{
			// This overload also outputs a time span. IsInLimitTime tests that span for items that
			// pass the same level filter as IsLimitNumber.
			if(GameStateManager.IsWithinTheTime(_shop_item_data.time_zone_type, _shop_item_data.start_at, _shop_item_data.end_at,out time_span_from) == true)
			{
				if( _shop_item_data.limit_level > 0 && _shop_item_data.limit_level < GameStateManager.mUserData.mValue.level )
				{
					// 下限レベルを規定しているものがあり、レベルが超えているから却下
					continue;
				}
				else
				{
					// リストに含まれるうちの一つ = 商品で一人でも時間制限必要な商品があったらClose表記
					if(GameStateManager.IsInLimitTime(time_span_from) == true)
					{
						retval = true;
						break;
					}
				}
			}
		}
		return retval;
	}
}
