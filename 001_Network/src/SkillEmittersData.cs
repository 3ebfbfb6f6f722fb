/*
 * Models the skill_emitters table: each row links a skill logic to an emit position and carries
 * prop values plus two groups of per-position columns. AfterSetup copies the field-player columns
 * of each group into arrays ordered like PropFieldPlayerEmitGroup, so a position enum cast to int
 * indexes them; the GK columns are left out of both arrays. GetBasePropType reads only the ones
 * digit of prop_type, e.g. 23 gives 3. The manager filters rows by emit position id or finds one
 * row by id.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System;
using System.Linq;
using MiniJSON;

[Serializable]
public class SkillEmittersData : DataBase.DataBasis
{
	//スカウト画面の魔法担当選手ごとのエミッター所属インデックス定義
	public enum PropFieldPlayerEmitGroup
	{
		/// <summary>
		/// The member order must match the array order in AfterSetup; Max is 18, the length of each
		/// array, and GK has no member.
		/// </summary>
		CB,
		LB,
		RB,
		DMF,
		CMF,
		LWB,
		RWB,
		LM,
		RM,
		LAM,
		RAM,
		CAM,
		SS,
		FW,
		LW,
		RW,
		CF,
		ST,
		Max,
	}

	//魔法エミッターの取得
	public static int PROP_TYPE_BASE = 1;		//ベース
	public static int PROP_TYPE_KICK = 2;		//キック専用
	public static int PROP_TYPE_HEAD = 3;		//ヘディング専用

	//スキル効果処理の効果先タイプ
	public enum PropType
	{
		/// <summary>
		/// Values run from 1 to 5, since later members follow Shot = 1.
		/// </summary>
		Shot = 1,
		AttackUp,
		Clear,
		Save,
		DefenceUp,
	}

	// コラム定義スタートーーー

	public readonly int id;
	public readonly int skill_logic_id;
	public readonly int skill_emit_position_id;
	public readonly int vs_keeper_priority;
	public readonly int intensity;
	public readonly int possibility_scale;
	public readonly int effect_ball;
	public readonly int effect_player;
	public readonly int prop_type;
	public readonly int prop_lead_to_shot;
	public readonly int prop_avoid_damage;
	public readonly int prop_give_damage;
	public readonly int prop_intercept;
	public readonly int prop_continuous_to;
	public readonly int prop_continuous_from;
	public readonly string prop_move_trigger;

	public readonly int group1_GK;
	public readonly int group1_CB;
	public readonly int group1_LB;
	public readonly int group1_RB;
	public readonly int group1_DMF;
	public readonly int group1_CMF;
	public readonly int group1_LWB;
	public readonly int group1_RWB;
	public readonly int group1_LM;
	public readonly int group1_RM;
	public readonly int group1_LAM;
	public readonly int group1_RAM;
	public readonly int group1_CAM;
	public readonly int group1_SS;
	public readonly int group1_FW;
	public readonly int group1_LW;
	public readonly int group1_RW;
	public readonly int group1_CF;
	public readonly int group1_ST;
	public readonly int group2_GK;
	public readonly int group2_CB;
	public readonly int group2_LB;
	public readonly int group2_RB;
	public readonly int group2_DMF;
	public readonly int group2_CMF;
	public readonly int group2_LWB;
	public readonly int group2_RWB;
	public readonly int group2_LM;
	public readonly int group2_RM;
	public readonly int group2_LAM;
	public readonly int group2_RAM;
	public readonly int group2_CAM;
	public readonly int group2_SS;
	public readonly int group2_FW;
	public readonly int group2_LW;
	public readonly int group2_RW;
	public readonly int group2_CF;
	public readonly int group2_ST;

	// コラム定義エンドーーー

	//派生コラムの管理用配列
	[NonSerialized]public int[] mPropFieldPlayerGroup1;
	/// <summary>
	/// Both arrays are not serialized and stay null until AfterSetup fills them from the group
	/// columns.
	/// </summary>
	[NonSerialized]public int[] mPropFieldPlayerGroup2;

	//コンストラクタ 
	public SkillEmittersData()	//仮免
	{	
		this.id=0; 
	}

	protected SkillEmittersData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	//初期化
	public override void AfterSetup()
	{
		//定義用配列に格納しておく
		mPropFieldPlayerGroup1 = new int[]
		{
			group1_CB,group1_LB,group1_RB,group1_DMF,group1_CMF,group1_LWB,group1_RWB,group1_LM,group1_RM,group1_LAM,group1_RAM,group1_CAM,group1_SS,group1_FW,group1_LW,group1_RW,group1_CF,group1_ST	
		};
		// Built in the same position order as group 1, e.g. index
		// (int)PropFieldPlayerEmitGroup.FW, which is 13, reads group2_FW.
		mPropFieldPlayerGroup2 = new int[]
		{
			group2_CB,group2_LB,group2_RB,group2_DMF,group2_CMF,group2_LWB,group2_RWB,group2_LM,group2_RM,group2_LAM,group2_RAM,group2_CAM,group2_SS,group2_FW,group2_LW,group2_RW,group2_CF,group2_ST	
		};
	}

	//スキル魔法効果処理の魔法タイプを取得する
	public int GetBasePropType()
	{
		//ベースは1の位で決定している
		return prop_type % 10;
	}

}

//------------------------------------------------------------

public class SkillEmittersDataManager : DataBase.ManagerBase<SkillEmittersDataManager, SkillEmittersData>
{
	public SkillEmittersDataManager()
		: base("skill_emitters", 1, false, false, false)
	{
	}

	public static SkillEmittersData[] GetSkillEmittersData( int emit_position_ID )
	{
		// Keeps every row of the emit position in table order, or returns null when none match.
		SkillEmittersData[] ret = AllData.Where(dto =>
		{
			if (dto.skill_emit_position_id != emit_position_ID) { return false; }
			return true;//全て通ったら
		})
		.ToArray();
		
		if (ret.Length == 0)
		{
			return null;
		}

		return ret;
	}

	// IDからデータを取得
	public static SkillEmittersData GetSkillEmittersDataFromID(int id)
	{
		// First row with the id, or null.
		foreach (SkillEmittersData data in AllData)
		{
			if (data.id == id)
			{
				return data;
			}
		}

		return null;
	}
}
