/*
 * Static helpers for reward items, player matching and content-unlock checks. A reward item is
 * resolved by comparing target_type with the item, PC footballer and max footballer constants from
 * GameConstantDataManager, then looking target_value up in the matching data manager. The max
 * footballer case takes a second hop through pc_footballer_id. IsValidAwardItem and
 * GetAwardItemName follow the same branches, so an item passes the check exactly when its name
 * lookup reaches a data record. GetItemParams turns reward or login lists into
 * AwardPanel.ITEM_PARAM arrays.
 */
using System.Collections.Generic;
using UnityEngine;


public class BelleVoUtility
{
	// 報酬アイテムの有効性を判定する
	public static bool IsValidAwardItem(AwardItem item)
	{
		if (item == null)
		{
			return false;
		}

		// アイテムの場合
		if (item.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
		{
			ItemData itemData = ItemDataManager.Get(item.target_value);
			if (itemData == null)
			{
				return false;
			}
			return true;
		}

		// PC選手の場合
		if (item.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
		{
			PcFootballerData data = PcFootballerDataManager.Get(item.target_value);
			if (data == null)
			{
				return false;
			}
			return true;
		}

		// 英雄の場合
		if (item.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
		{
			// target_valueがMaxFootBallerのIDで格納されている
			MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get(item.target_value);
			if (maxFootballerData == null)
			{
				return false;
			}
			PcFootballerData data = PcFootballerDataManager.Get(maxFootballerData.pc_footballer_id);
			if (data == null)
			{
				return false;
			}
			return true;
		}
		return false;
	}

	// 報酬アイテムからアイテム名を取得する
	public static string GetAwardItemName(AwardItem item)
	{
		if (item == null)
		{
			return string.Empty;
		}

		// アイテムの場合
		if (item.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
		{
			ItemData itemData = ItemDataManager.Get(item.target_value);
			if (itemData == null)
			{
				return string.Empty;
			}
			return itemData.name;
		}

		// PC選手の場合
		if (item.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
		{
			PcFootballerData data = PcFootballerDataManager.Get(item.target_value);
			if (data == null)
			{
				return string.Empty;
			}
			return data.name;
		}

		// 英雄の場合
		if (item.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
		{
			// target_valueがMaxFootBallerのIDで格納されている
			MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get(item.target_value);
			if (maxFootballerData == null)
			{
				return string.Empty;
			}
			PcFootballerData data = PcFootballerDataManager.Get(maxFootballerData.pc_footballer_id);
			if (data == null)
			{
				return string.Empty;
			}
			return data.name;
		}

		return string.Empty;
	}

	/// <summary>
	/// Copies type, value and count one to one, so a null list yields null and an empty list yields
	/// an empty array.
	/// </summary>
	public static AwardPanel.ITEM_PARAM[] GetItemParams(List<AwardItem> award_item_list)
	{
		if (award_item_list == null)
		{
			return null;
		}
		int itemCount = award_item_list.Count;

		AwardPanel.ITEM_PARAM[] item_params = new AwardPanel.ITEM_PARAM[itemCount];

		for (int i = 0; i < itemCount; i++)
		{
			item_params[i] = new AwardPanel.ITEM_PARAM();
			item_params[i].target_type = award_item_list[i].target_type;
			item_params[i].target_value = award_item_list[i].target_value;
			item_params[i].cnt = award_item_list[i].cnt;
		}

		return item_params;
	}

	public static AwardPanel.ITEM_PARAM[] GetItemParams(List<LoginItem> login_item_list)
	{
		if (login_item_list == null)
		{
			return null;
		}
		List<AwardItem> award_item_list = new List<AwardItem>();

		foreach (LoginItem item in login_item_list)
		{
			// Each login item is converted with an explicit cast to AwardItem, and the new list is
			// then passed to the overload above.
			award_item_list.Add((AwardItem)item);
		}

		return GetItemParams(award_item_list);
	}

	/// <summary>
	/// user_id と owned_footballer_id と Player変数を左に同じ条件か判定
	/// </summary>
	public static bool IsSamePlayer(int user_id, long owned_footballer_id, Player player)
	{

		if (player == null)
		{
			return false;
		}

		// The owned footballer is checked first, so a different footballer is rejected before any
		// user lookup.
		if (owned_footballer_id != player.m_OwnedFootballerID)
		{
			return false;
		}

		// This stays 0 when helper or user data is missing, and in that case only a user_id of 0
		// matches.
		int p_user_id = 0;

		// A helper belongs to another user, so its id comes from mHelperData.other_user; any other
		// player is taken to be the current user.
		if(player.IsHelper)
		{
			if(player.mHelperData != null && player.mHelperData.other_user != null)
			{
				p_user_id = player.mHelperData.other_user.user_id;
			}
		}
		else
		{
			if(GameStateManager.mUserData.mValue != null)
			{
				p_user_id = GameStateManager.mUserData.mValue.user_id;
			}
		}

		if (user_id != p_user_id)
		{
			return false;
		}

		return true;
	}
	//エリア：表示・非表示
	// 注意！！
	// HBMLの等号・不等号を見ると、IsLocked=「解放していない」
	// なので、表示する場合はIsLockedの逆の値で判定してやらないとダメ！！

	/// <summary>
	/// Youthcupのエリア表示再確認
	/// </summary>
	public static bool IsLockedCup()
	{
		// Each IsLocked helper maps one area to an unlock stage: cup to FINAL, union to STAGE_5,
		// arena to STAGE_4, abroad to STAGE_3 and event area to STAGE_2.
		return UnlockContentStageManager.IsLocked(UnlockContentStageManager.UnlockStage.FINAL);
	}

	/// <summary>
	/// バトルロワイヤルのエリア表示再確認
	/// </summary>
	public static bool IsLockedUnion()
	{
		return UnlockContentStageManager.IsLocked(UnlockContentStageManager.UnlockStage.STAGE_5);
	}

	/// <summary>
	/// プレミアムリーグのエリア表示再確認
	/// </summary>
	public static bool IsLockedArena()
	{
		return UnlockContentStageManager.IsLocked(UnlockContentStageManager.UnlockStage.STAGE_4);
	}

	/// <summary>
	/// ステージ3解放状態確認
	/// </summary>
	public static bool IsLockedAbroad()
	{
		return UnlockContentStageManager.IsLocked(UnlockContentStageManager.UnlockStage.STAGE_3);
	}

	/// <summary>
	/// ステージ2解放状態確認
	/// </summary>
	public static bool IsLockedEventArea()
	{
		return UnlockContentStageManager.IsLocked(UnlockContentStageManager.UnlockStage.STAGE_2);
	}
}
