/*
 * A guild with a comment and propose time string.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GuildStatus
{
	public Guild guild;
	public string comment;
	public string propose_time;
}
