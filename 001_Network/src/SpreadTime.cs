/*
 * Release time strings for spreading on Twitter, LINE and Facebook.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class SpreadTime
{
	public string twitter_spread_release_time;
	public string line_spread_release_time;
	public string facebook_spread_release_time;
	public SpreadTime ()
	{
	}
}
