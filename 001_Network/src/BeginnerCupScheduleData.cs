/*
 * A schedule row for a beginner cup. The serialization constructor fills its readonly fields from
 * the data table, and AfterSetup then adjusts the description once the base setup has run.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class BeginnerCupScheduleData : DataBasisRegionGroup
{
	public readonly int id;
	public readonly int division_id;
	public readonly string name;
	public string description;
	public readonly int beginner_cup_award_group;
	public readonly int time_zone_type;
	public readonly string start_at;
	public readonly string end_at;

	//シリアライズ前提の為publicにしています

	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	BeginnerCupScheduleData() { }

	//GameDataManagerで利用する
	//readonlyを使いたいのでSerializableの仕様を使わずにこの方法に決ました
	protected BeginnerCupScheduleData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// ---  カップ名    --- ///
	public string GetCupName()
	{
		return name;
	}

	/// <summary>
	/// メモリ展開時処理
	/// </summary>
	public override void AfterSetup()
	{
		//親クラスの実行
		base.AfterSetup();
		//エスケープ対象物を変換する
		if (description != null)
		{
			// Turns each two-character backslash-n sequence stored in the table into a real line
			// break, so text typed as Line1\nLine2 shows as two lines. description is not
			// readonly, which is what allows this rewrite after loading.
			description = description.Replace("\\n", "\n");
		}
	}
}
