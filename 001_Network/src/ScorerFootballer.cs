/*
 * A scorer footballer id with an int time value.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class ScorerFootballer
{
	public int scorer_footballer_id;
	public int scorer_footballer_time;
	public ScorerFootballer ()
	{
	}
}
