/*
 * An abroad slot with its footballer, training id and end time string.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserAbroad
{
	public int abroad_slot;
	public int user_footballer_id;
	public int abroad_training_id;
	public string abroad_end_time;
	public UserAbroad ()
	{
	}
}
