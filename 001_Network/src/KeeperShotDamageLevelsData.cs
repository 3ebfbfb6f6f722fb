/*
 * One damage-level row: a range band with its minimum and maximum damage. The public constructor
 * zeroes every field, and the protected one lets SerializeHelper.Constructor fill them.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

[System.Serializable]
public class KeeperShotDamageLevelsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int range_min;
	public readonly int range_max;
	public readonly int damage_min;
	public readonly int damage_max;

	public KeeperShotDamageLevelsData()
	{
		this.id = 0;
		this.range_min = 0;
		this.range_max = 0;
		this.damage_min = 0;
		this.damage_max = 0;
	}

	protected KeeperShotDamageLevelsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
