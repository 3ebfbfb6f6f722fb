/*
 * One coach result row with a result key, an add value and min and max bounds; GetGradeFromResult
 * matches on result.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
[System.Serializable]
public class MatchStatsCoachResultData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int result;
	public readonly float add_value;
	public readonly float min;
	public readonly float max;

	private MatchStatsCoachResultData() {}

	protected MatchStatsCoachResultData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
