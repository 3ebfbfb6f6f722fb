/*
 * A guild achievement id with the time it was achieved.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GuildGetAchievement
{

	public int guild_achievement_id;
	public string achievement_at;
}
