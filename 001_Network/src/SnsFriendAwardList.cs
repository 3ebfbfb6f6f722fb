/*
 * One award line of result code, target type, target value and count, all starting at 0.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class SnsFriendAwardList
{
	public int get_result;
	public int target_type;
	public int target_value;
	public int cnt;
	public SnsFriendAwardList ()
	{
		get_result = 0;
		target_type = 0;
		target_value = 0;
		cnt = 0;
	}
}
