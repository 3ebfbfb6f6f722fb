/*
 * Models the skills table, one row per level of a skill, and gives lookups by skill_id, by
 * skill_id and level, and from a skill ball item through the skill ball table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

[Serializable]
public class SkillData : DataBase.DataBasis
{
	// コラム定義

	public readonly int id;
	public readonly int skill_id;
	public readonly int level;
	public readonly int next_skill_id;
	public readonly string name;
	public readonly string short_name;
	public readonly int possibility;
	public readonly int skill_logic_id;
	public readonly int skill_type;
	public readonly int item_id;
	public readonly int seq;
	public readonly int skill_text_id;

	//コンストラクタ
	private SkillData()
	{
	}
	protected SkillData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

//------------------------------------------------------------

public class SkillDataManager : DataBase.ManagerBase<SkillDataManager, SkillData>
{
	public SkillDataManager()
		: base("skills", 1, false, false, true)
	{
	}

	/// <summary>
	/// Collects every level row of one skill_id in table order; an unknown id gives an empty array.
	/// </summary>
	public static SkillData[] MakeList(int skillId)
	{
		List<SkillData> list = new List<SkillData>();
		
		foreach (SkillData data in AllData)
		{
			if (data.skill_id == skillId)
			{
				list.Add(data);
			}
		}

		return list.ToArray();
	}

	// スキルボールアイテムからスキルを検索します
	public static SkillData GetFormSkillBallItemId(int in_SkillBall_ItemId)
	{
		// Item id to item, item to skill ball, ball to skill via skill_primary_id; a miss at any
		// step returns null.
		ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get( in_SkillBall_ItemId );
		if (item == null)
		{
			return null;
		}
		return SkillDataManager.GetFromSkillBallItem( item );
	}

	// スキルボールアイテムからスキルを検索します
	public static SkillData GetFromSkillBallItem(ItemData item)
	{
		if (item == null)
		{
			return null;
		}
		SkillBallData sbd = SkillBallDataManager.GetFromSkillBallItemId(item.id);
		if (sbd == null)
		{
			return null;
		}
		return SkillDataManager.Get(sbd.skill_primary_id);
	}

	/// <summary>
	/// Scans both columns and returns the first row holding both values, or null.
	/// </summary>
	public static SkillData Get(int skill_id, int level)
	{
		foreach (SkillData data in AllData)
		{ 
			if (data.skill_id == skill_id && data.level == level)
			{
				return data;
			}
		}
		return null;
	}

	//スキルIDとレベルからデータ検索
	public static SkillData GetFromSkillIdAndLevel(int skill_id, int level)
	{
		// Builds the row id instead of scanning, e.g. skill 12 at level 3 gives 1203, so it finds
		// a row only when row ids follow that numbering.
		return Get(skill_id * 100 + level);
	}

}
