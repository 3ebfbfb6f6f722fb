/*
 * An award of a target type, value and count for a weekly total point.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class WeekTotalPointAward
{
	public int week_total_point;
	public int target_type;
	public int target_value;
	public int cnt;
	public WeekTotalPointAward ()
	{
	}
}
