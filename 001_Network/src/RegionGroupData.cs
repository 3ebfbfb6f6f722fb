using DataBase;
using System;

//独自ローカルにて仕込んだデータ
[Serializable]
public class RegionGroupData : DataBasis
{
	public readonly int id;				//一意の ID
	/// <summary>
	/// Several rows may share one group, so a region can belong to more than one group.
	/// </summary>
	public readonly int region_group;	//リージョングループID　KOだけ　net と com は単一で
	public readonly int region_id;		//該当リージョンID

	private RegionGroupData()
	{
	}

	protected RegionGroupData(
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
