/*
 * An award id with its achievement time string, which stays null until set.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class SnsAwardList
{
	public int award_id;
	public string achieve_at;
	public SnsAwardList ()
	{
		award_id = 0;
		achieve_at = null;
	}
}
