/*
 * Holds one master row of per-position ability allocation values. The row is restored through
 * SerializeHelper, and its seventeen ability fields are handed out as a fixed-order int array.
 */
using System;
using System.Runtime.Serialization;
using DataBase;

[Serializable]
/// <summary>ポジション別ability割合リストデータ</summary>
public class AbilityAllocationData : DataBasis
{
	/// <summary>
	/// Numbering starts at 1, so no member has the default value 0.
	/// </summary>
	public enum AbilityPosition
	{
		CB = 1,   
		LB = 2,
		RB = 3,
		DMF = 4,
		CMF = 5,
		LWB = 6, 
		RWB = 7,
		LM = 8,  
		RM = 9,
		LAM = 10, 
		RAM = 11, 
		CAM = 12, 
		SS = 13, 
		FW = 14,
		LW = 15, 
		RW = 16, 
		CF = 17, 
		ST = 18, 
		GK = 19, 
	}; 

	public readonly int id;
	public readonly int position_id;
	public readonly int ability_finish;
	public readonly int ability_heading; 
	public readonly int ability_control;
	public readonly int ability_assist;
	public readonly int ability_vision;
	public readonly int ability_deffense;
	public readonly int ability_tackle;
	public readonly int ability_kick_power;
	public readonly int ability_kick_accuracy;
	public readonly int ability_speed;
	public readonly int ability_toughness;
	public readonly int ability_stamina;
	public readonly int ability_saving;
	public readonly int ability_jump;
	public readonly int ability_positioning;
	public readonly int ability_reaction; 
	public readonly int ability_coaching;

	
	 //コンストラクタ 
	private AbilityAllocationData(){}
	
	// デシリアライズ
	protected AbilityAllocationData( SerializationInfo info, StreamingContext context )
	{
		// All of the row's fields, including the readonly ones, are filled by
		// SerializeHelper.Constructor.
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Abilityの各項目をint型で配列にして返す
	/// </summary>
	public int[] GetAbilityArray()
	{
		// Index order is fixed: 0 is finish, 1 is heading, and so on down to 16, which is
		// coaching. Any caller that reads the array by index depends on this order, so reordering
		// or inserting entries shifts every later index.
		int[] ability_array = 
		{
			this.ability_finish, 		this.ability_heading, 
			this.ability_control,   	this.ability_assist,
			this.ability_vision, 		this.ability_deffense, 
			this.ability_tackle, 		this.ability_kick_power, 
			this.ability_kick_accuracy, this.ability_speed, 
			this.ability_toughness, 	this.ability_stamina, 
			this.ability_saving, 		this.ability_jump, 
			this.ability_positioning, 	this.ability_reaction, 
			this.ability_coaching
		};
		// A new array is built on each call, so changing it does not touch the row.
		return ability_array;
	}
}
