/*
 * Holds rows that pair a guild item id with a count. It builds filtered, ordered views of those
 * rows by joining each row to its GuildItemsData entry through GuildItemsDataManager.Get. MakeList
 * returns the matching rows themselves. MakeListForGuildItemStack copies each match into a new
 * GuildItemStack carrying the item id, the joined category and the count. Both methods filter and
 * sort on the joined item's fields, so the item table must be loaded before either is called.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GuildInitialItemStacksData : DataBase.DataBasis
{
	#region member
	public readonly int id = 0;
	public readonly int guild_item_id = 0;
	public readonly int cnt = 0;

	#endregion member
	
	
	public GuildInitialItemStacksData()
	{
	}

	protected GuildInitialItemStacksData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}
}

public class GuildInitialItemStacksDataManager
	: DataBase.ManagerBase<GuildInitialItemStacksDataManager, GuildInitialItemStacksData>
{
	public GuildInitialItemStacksDataManager()
		: base("guild_initial_item_stacks", 1, false, false, false)
	{
	}

	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Category -1 keeps every row. Otherwise the item's category must match, parts 0 accepts any
	/// part type, and the player type is checked only when category is 1. For example, category 1,
	/// parts 0, player 2 keeps category-1 items of player type 2 of any part, while category 2
	/// ignores player.
	/// </summary>
	public static List<GuildInitialItemStacksData> MakeList(int category = -1, int parts = 0, int player = 0)
	{
		List<GuildInitialItemStacksData> list = new List<GuildInitialItemStacksData>();
		
		foreach (GuildInitialItemStacksData data in GuildInitialItemStacksDataManager.AllData) {
			GuildItemsData igd = GuildItemsDataManager.Get(data.guild_item_id);
			if( category == -1 || (igd.category == category && (parts == 0 || igd.avatar_part_type == parts) && (category != 1 || igd.avatar_player_type == player))) {
				list.Add(data);
			}
		}

		// Orders ascending by the joined item's seq, looking both items up again on each
		// comparison. List.Sort is not stable, so rows with equal seq have no fixed order.
		list.Sort(delegate(GuildInitialItemStacksData a, GuildInitialItemStacksData b) {
			GuildItemsData a1 = GuildItemsDataManager.Get(a.guild_item_id);
			GuildItemsData b1 = GuildItemsDataManager.Get(b.guild_item_id);
			return a1.seq - b1.seq;
		});

		return list;
	}

	public static List<GuildItemStack> MakeListForGuildItemStack(int category = -1, int parts = 0, int player = 0)
	{
		List<GuildItemStack> list = new List<GuildItemStack>();
		
		foreach (GuildInitialItemStacksData data in GuildInitialItemStacksDataManager.AllData) {
			GuildItemsData igd = GuildItemsDataManager.Get(data.guild_item_id);
			if( category == -1 || (igd.category == category && (parts == 0 || igd.avatar_part_type == parts) && (category != 1 || igd.avatar_player_type == player))) {
				GuildItemStack item = new GuildItemStack();
				item.guild_item_id = data.guild_item_id;
				item.category = igd.category;
				item.cnt = data.cnt;
				list.Add(item);
			}
		}
		
		list.Sort(delegate(GuildItemStack a, GuildItemStack b) {
			GuildItemsData a1 = GuildItemsDataManager.Get(a.guild_item_id);
			GuildItemsData b1 = GuildItemsDataManager.Get(b.guild_item_id);
			return a1.seq - b1.seq;
		});
		
		return list;
	}

	/// <summary>
	/// Linear scan that returns the first row with this id, or null when none matches.
	/// </summary>
	public static GuildInitialItemStacksData Get(int id)
	{
		foreach( GuildInitialItemStacksData data in GuildInitialItemStacksDataManager.AllData ) {
			if (data.id == id) {
				return data;
			}
		}
		
		return null;
	}

}
