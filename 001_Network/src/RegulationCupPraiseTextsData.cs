/*
 * Holds one praise text key for a phase and an inclusive rank range. A bound of -2 is filled in by
 * the manager from the caller's upper line.
 */
using DataBase;
using System;

[Serializable]
public class RegulationCupPraiseTextsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int phase_number;
	public readonly int rank_min;
	public readonly int rank_max;
	public readonly string text_key;


	private RegulationCupPraiseTextsData()
	{
	}

	protected RegulationCupPraiseTextsData(
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
