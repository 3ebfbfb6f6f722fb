using UnityEngine;
using System;
using System.Runtime.Serialization;

using DataBase;

[System.Serializable]
public class BeginnerCupPraiseTextsData : DataBasis
{

	/// <summary>
	/// Selects a praise text key by phase number and a rank range.
	/// </summary>
	public readonly int id;
	public readonly int phase_number;
	public readonly int rank_min;
	public readonly int rank_max;
	public readonly string text_key;

    // CCCマスターデータジェネレータにより自動生成されました
    // ReSharper disable once UnusedMember.Local
    // This constructor is needed for serialization.
	private BeginnerCupPraiseTextsData(){}
	
	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected BeginnerCupPraiseTextsData(SerializationInfo info, StreamingContext context) 
	{
		SerializeHelper.Constructor(this, info, context);		
	}
}
