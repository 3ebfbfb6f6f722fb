/*
 * One row of ability values for a footballer at a level, found by id or by pc_footballer_id.
 * Unlike the other rows, its fields are writable, and the protected constructor hands filling to
 * SerializeHelper.Constructor.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

[JsonSerializable]
public class MaxFootballerData : DataBase.DataBasis
{
	public int id;
	public int pc_footballer_id;
	public int level;
	public int ability_finish;

	public int ability_heading;
	public int ability_control;
	public int ability_assist;
	public int ability_vision;

	public int ability_deffense;
	public int ability_tackle;

	public int ability_kick_power;
	public int ability_kick_accuracy;
	public int ability_speed;
	public int ability_toughness;
	public int ability_stamina;

	public int ability_saving;
	public int ability_jump;
	public int ability_positioning;
	public int ability_reaction;

	public int ability_coaching;

	private MaxFootballerData() { }

	protected MaxFootballerData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
