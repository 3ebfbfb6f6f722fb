using UnityEngine;
using System;
using System.Runtime.Serialization;

using DataBase;

[Serializable]
public class BeginnerCupAwardData : DataBasis
{
	public enum SHOW_TOP
	{
		NONE = 0,
		LEFT,
		RIGHT,
	}


	public readonly int id;
	public readonly int group;
	public readonly int rank_min;
	public readonly int rank_max;
	public readonly string cup_award_items;
	public readonly int show_top;


    // CCCマスターデータジェネレータにより自動生成されました
    // ReSharper disable once UnusedMember.Local
    // This constructor is needed for serialization.
	private BeginnerCupAwardData(){}

	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected BeginnerCupAwardData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
