/*
 * Finds the layout record for a formation id, and checks that its parsed layout holds at least 10
 * positions.
 */
using System;


public class ArenaFormationLayoutDataManager : DataBase.ManagerBase<ArenaFormationLayoutDataManager, ArenaFormationLayoutData>
{
	public static int MAX_FIELD_PLAYER;

	public ArenaFormationLayoutDataManager()
		: base("arena_formation_layouts", 1, false, false, false)
	{
	}

	/// <summary>フォーメーションIDから必要なマスターデータを取得する</summary>
	public static ArenaFormationLayoutData GetArenaFormationLayoutData(int formation_id)
	{
		// Returns the first record with a matching formation_id, or null if none matches.
		foreach (ArenaFormationLayoutData data in AllData) {
			if (data.formation_id == formation_id) return data;
		}
		return null;
	}

	/// <summary>FieldLayoutを適切に取得できているかどうか？</summary>
	public static bool IsValidFormationLayout(ArenaFormationLayoutData data)
	{
		// Any null along the chain, or fewer than 10 entries, counts as invalid. More than 10
		// entries is accepted.
		if (data == null
			|| data.arena_field_layout == null
			|| data.arena_field_layout.field_layout == null
			|| data.arena_field_layout.field_layout.Count < 10) return false;

		return true;
	}
}
