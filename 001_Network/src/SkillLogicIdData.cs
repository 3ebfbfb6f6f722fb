/*
 * Models the skill_logics table, giving a seq and name per logic id; GetSeqFromID scans for the id
 * and returns its seq, or 0 when the id is absent, which callers cannot tell apart from a stored
 * seq of 0.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class SkillLogicIdData : DataBase.DataBasis
{
	// コラム定義

	public readonly int id;
	public readonly int seq;
	public readonly string name;

	//コンストラクタ 
	public SkillLogicIdData()	//仮免
	{	
		this.id=0; 
		this.seq=0; 
	}
	protected SkillLogicIdData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

//------------------------------------------------------------

public class SkillLogicIdDataManager : DataBase.ManagerBase<SkillLogicIdDataManager, SkillLogicIdData>
{
	public SkillLogicIdDataManager()
		: base("skill_logics", 1, false, false, true)
	{
	}

	//スキルロジックIDからSEQを取得します
	public static int GetSeqFromID(int skill_rogic_id)
	{
		foreach (SkillLogicIdData data in AllData)
		{
			if(data.id ==skill_rogic_id)
			{
				return data.seq;
			}
		}

		//見つからない
		return 0;
	}
}
