/*
 * Current value for one guild achievement type.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GuildAchievementStatus
{
	public int guild_achievement_type;
	public int value;
}
