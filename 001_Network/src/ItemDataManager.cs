/*
 * Static queries over all item rows. Most are linear scans of AllData in stored order: counting or
 * summing by category, picking the nth or first row of a category, listing a category, and finding
 * the avatar item for a body part, player type, design and color. CheckIconData and
 * CheckTextureData try to load each item's icon or avatar texture. For every one that is missing,
 * they build a numbered line of text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Ionic.Zip;
using PlayerAvatar;


public class ItemDataManager : DataBase.ManagerBase<ItemDataManager, ItemData>
{
	public ItemDataManager() : base("items", 1, false, false, true)
	{
	}

	/// <summary>
	/// Empty override: this manager does no extra processing after setup.
	/// </summary>
	public override void AfterSetup()
	{
	}

	//アイコンチェック
	public static void CheckIconData()
	{
		int nNoDataCnt = 0;

		var sbERROR = string.Empty;

		foreach (var data in AllData)
		{
			// Calls LoadIcon for every row, so every item's icon bundle is requested during the
			// check.
			var texture = data.LoadIcon();

			//アイコンテクスチャにエラーがないかを確認
			if (texture == null)
			{
				// Lines are numbered from 0 in the order misses are found, e.g. "0 No IconData
				// id:…" then "1 No IconData id:…".
				sbERROR += nNoDataCnt + " No IconData " + "id:" + data.id + " item name: " + data.name + " file name: " + data.image + "\n";
				nNoDataCnt++;
			}

		}
	}

	//テクスチャチェック
	public static void CheckTextureData()
	{
		int nNoDataCnt = 0;
		var sbERROR	= string.Empty;

		foreach (var data in AllData)
		{
			// Only avatar categories are checked; part types outside the five leave the name
			// empty, and those rows are skipped.
			if (data.category == ItemCategoryId.AVATAR || data.category == ItemCategoryId.SCOUT_AVATAR)
			{
				var textureFileName = string.Empty;
				
				switch(data.avatar_part_type)
				{
				case ItemAvatarPartType.SHIRT:
					// The file name comes from the body part's name format for the player type,
					// filled with the design id and the color id.
					textureFileName		= PlayerAvatar.BodyPart.Shirt.GetNameFormat((PlayerAvatar.PlayerType)data.avatar_player_type).Fmt(data.avatar_shirt_id, data.avatar_shirt_color_id);
					break;
				case ItemAvatarPartType.TROUSERS:
					textureFileName		= PlayerAvatar.BodyPart.Pants.GetNameFormat((PlayerAvatar.PlayerType)data.avatar_player_type).Fmt(data.avatar_pants_id, data.avatar_pants_color_id);
					break;
				case ItemAvatarPartType.SOCKS:
					textureFileName		= PlayerAvatar.BodyPart.Socks.GetNameFormat((PlayerAvatar.PlayerType)data.avatar_player_type).Fmt(data.avatar_socks_id, data.avatar_socks_color_id);
					break;
				case ItemAvatarPartType.SHOES:
					textureFileName		= PlayerAvatar.BodyPart.Shoes.GetNameFormat((PlayerAvatar.PlayerType)data.avatar_player_type).Fmt(data.avatar_shoes_id, data.avatar_shoes_color_id);
					break;
				case ItemAvatarPartType.GLOVE:
					textureFileName		= PlayerAvatar.BodyPart.Gloves.GetNameFormat((PlayerAvatar.PlayerType)data.avatar_player_type).Fmt(data.avatar_gloves_id, data.avatar_gloves_color_id);
					break;
				}

				if (!string.IsNullOrEmpty(textureFileName))
				{
					// Loads from the Resources folder under Character/Textures/, not from an asset
					// bundle.
					var path = "Character/Textures/" + textureFileName;
					var data2d = Resources.Load(path) as Texture2D;
					if (data2d == null)
					{
						sbERROR += nNoDataCnt + " No TextureData " + "id:" + data.id + " item name: " + data.name + " file name: " + textureFileName + "\n";
						nNoDataCnt++;
					}
				}
			}
		}
	}


	public static int GetItemCountFromCategoryID(ItemCategoryId eItemCategoryID)
	{
		var dataNum = 0;
		foreach (var data in AllData)
		{
			if (data.category == eItemCategoryID)
			{
				dataNum++;
			}
		}
		return dataNum;
	}

	public static int GetItemCountMaxFromCategoryID(ItemCategoryId id)
	{
		// Adds max_stack over every row of the category, so rows with 99 and 10 give 109. LINQ's
		// int Sum is checked, so a total past int.MaxValue throws OverflowException.
		return AllData.Sum(d => d.category == id ? d.max_stack : 0);
	}

	/// <summary>
	/// カテゴリと個数からアイテムを返す
	/// </summary>
	/// <param name="eItemCategoryID"></param>
	/// <returns></returns>
	public static ItemData GetItemFromCategoryID(ItemCategoryId eItemCategoryID, int nIndex)
	{
		int nItemNum = 0;
		foreach (var data in AllData)
		{
			if (data.category == eItemCategoryID)
			{
				// nIndex is zero-based within the category, in AllData order: index 1 returns the
				// second matching row. A negative or too large index returns null.
				if (nItemNum == nIndex)
				{
					return data;
				}
				nItemNum++;
			}
		}

		return null;
	}

	/// <summary>
	/// カテゴリから１つ見つけ返す
	/// </summary>
	/// <param name="eItemCategoryID"></param>
	/// <returns></returns>
	public static ItemData GetItemFromCategoryID(ItemCategoryId eItemCategoryID, bool is_my_gacha_ticket)
	{
		// The flag is compared as 1 or 0, so a row whose is_my_gacha_ticket holds any other value
		// never matches.
		var n_is_my_gacha_ticket = is_my_gacha_ticket ? 1 : 0;

		foreach (var data in AllData)
		{
			if (data.category == eItemCategoryID && data.is_my_gacha_ticket == n_is_my_gacha_ticket)
			{
				return data;
			}
		}

		return null;
	}

	/// <summary>
	/// カテゴリからアイテムを全て返す
	/// </summary>
	/// <param name="eItemCategoryID"></param>
	/// <returns></returns>
	public static List<ItemData> GetItemListFromCategoryID(ItemCategoryId eItemCategoryID)
	{
		List<ItemData> list = new List<ItemData>();
		if (list != null)
		{
			foreach (var data in AllData)
			{
				// Null rows are skipped; with no match the result is an empty list, not null.
				if (data != null && data.category == eItemCategoryID)
				{
					list.Add(data);
				}
			}
		}
		return list;
	}

	public static ItemData GetAvatarItemData(PlayerAvatar.BodyPart _part, PlayerAvatar.PlayerType _playerType, int _design_id, int _color_id)
	{
		foreach (var data in AllData)
		{
			// The item's part and player type are compared with the avatar enums by numeric value,
			// and the category is not checked.
			if (_part == (PlayerAvatar.BodyPart)data.avatar_part_type
				&& (int)_playerType == (int)data.avatar_player_type)
			{
				// Each part compares its own design and color ids. A part that matches none of the
				// five branches returns null at once instead of scanning further.
				if (_part == PlayerAvatar.BodyPart.Shirt)
				{
					if (_design_id == data.avatar_shirt_id && _color_id == data.avatar_shirt_color_id)
					{
						return data;
					}
				}
				else if (_part == PlayerAvatar.BodyPart.Pants)
				{
					if (_design_id == data.avatar_pants_id && _color_id == data.avatar_pants_color_id)
					{
						return data;
					}
				}
				else if (_part == PlayerAvatar.BodyPart.Socks)
				{
					if (_design_id == data.avatar_socks_id && _color_id == data.avatar_socks_color_id)
					{
						return data;
					}
				}
				else if (_part == PlayerAvatar.BodyPart.Shoes)
				{
					if (_design_id == data.avatar_shoes_id && _color_id == data.avatar_shoes_color_id)
					{
						return data;
					}
				}
				else if (_part == PlayerAvatar.BodyPart.Gloves)
				{
					if (_design_id == data.avatar_gloves_id && _color_id == data.avatar_gloves_color_id)
					{
						return data;
					}
				}
				else
				{
					return null;
				}

			}
		}
		return null;
	}
}
