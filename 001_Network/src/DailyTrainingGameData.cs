/*
 * Holds one row of the daily training game table, keyed by game type and setting type, with ten
 * numbered status columns. After setup copies status1 to status10, in that order, into the status
 * array so callers can index them from 0. Until then the array holds ten zeros.
 */
using System;

[Serializable]
public class DailyTrainingGameData : DataBase.DataBasis
{
	//input from excel
	public readonly int id;
	public readonly int daily_training_game_type;
	public readonly int setting_type;

	public readonly int status1;
	public readonly int status2;
	public readonly int status3;
	public readonly int status4;
	public readonly int status5;
	public readonly int status6;
	public readonly int status7;
	public readonly int status8;
	public readonly int status9;
	public readonly int status10;

	/// <summary>
	/// Excluded from both serializers, so AfterSetup rebuilds it instead of it being stored.
	/// </summary>
	[NonSerialized][JsonNonSerialized]
	public int[] status = new int[10];

	DailyTrainingGameData(){}

	protected DailyTrainingGameData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
	{
		SerializeHelper.Constructor(this,info,context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
		
		this.status = new int[]{this.status1
							, this.status2
							, this.status3
							, this.status4
							, this.status5
							, this.status6
							, this.status7
							, this.status8
							, this.status9
							, this.status10};
	}
}
