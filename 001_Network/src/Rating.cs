/*
 * A footballer's rate, nullable so an absent value stays null instead of reading as 0.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class Rating
{
	public int footballer_id;
	public string footballer_name;
	public float? rate;
	public int is_starting;
	public Rating ()
	{
	}
}
