/*
 * Holds one row of the arena ranking schedule table: entry limits, award group ids, and the entry,
 * per-day and end times of a schedule.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

using DataBase;

[System.Serializable]
public class ArenaRankingScheduleData : DataBasis
{

	public readonly int id;
	public readonly int minimum_arena_class_id;
	public readonly string name;
	public readonly int pitch_limit_rarity_max;
	public readonly int pitch_limit_total_rarity_max;
	public readonly int pitch_limit_total_weight_max;
	public readonly int field_effect_group;
	public readonly int ranker_award_group;
	public readonly int games_award_group;
	public readonly int wins_award_group;
	public readonly int entry_award_group;
	/// <summary>
	/// Times stay as strings and nothing in this class parses them, so any format check happens
	/// wherever they are read.
	/// </summary>
	public readonly string entry_start_at;
	public readonly string day1_start_at;
	public readonly string day2_start_at;
	public readonly string day3_start_at;
	public readonly string day4_start_at;
	public readonly string day5_start_at;
	public readonly string day6_start_at;
	public readonly string end_at;
	

    // CCCマスターデータジェネレータにより自動生成されました
    // ReSharper disable once UnusedMember.Local
    // This constructor is needed for serialization.
	private ArenaRankingScheduleData(){}
	
	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected ArenaRankingScheduleData(SerializationInfo info, StreamingContext context) 
	{
		SerializeHelper.Constructor(this, info, context);		
	}

}
