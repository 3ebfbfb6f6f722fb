/*
 * A guild with its total point and ranking position.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GuildRanking
{
	
	public Guild guild;
	public int total_guild_get_point;
	public int ranking;
}
