/*
 * One stats row with ten grade values, which AfterSetup copies into mGrade so they can be read by
 * position.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
[System.Serializable]
public class MatchStatsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly float count_1;
	public readonly float count_2;
	public readonly float count_3;
	public readonly float count_4;
	public readonly float count_5;
	public readonly float count_6;
	public readonly float count_7;
	public readonly float count_8;
	public readonly float count_9;
	public readonly float count_10;

	/// <summary>
	/// Index 0 holds count_1 and index 9 holds count_10; only AfterSetup sets this field.
	/// </summary>
	[System.NonSerializedAttribute][JsonNonSerializedAttribute] public float[]	mGrade;

	private MatchStatsData() {}

	protected MatchStatsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// float配列として持つ
		mGrade = new float[10] { this.count_1,
						  this.count_2,
						  this.count_3,
						  this.count_4,
						  this.count_5,
						  this.count_6,
						  this.count_7,
						  this.count_8,
						  this.count_9,
						  this.count_10,
		};
	}
}
