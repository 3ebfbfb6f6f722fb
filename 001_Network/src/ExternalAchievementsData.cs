/*
 * Holds one external achievement row: a publisher code, external names, an achievement id and a
 * raw award string; the OS-type base class provides the platform check used by the manager.
 */
using System;

[Serializable]
public class ExternalAchievementsData : DataBasisOsType
{
	public readonly int id;
	public readonly int publisher;
	public readonly string external_name;
	public readonly string sta_external_name;
	public readonly int achievement_id;
	public readonly string external_achievement_award_items;

	public ExternalAchievementsData(){}

	protected ExternalAchievementsData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
	{
		SerializeHelper.Constructor(this,info,context);
	}

}
