/*
 * Guild item ids for the five field uniform pieces, shirt through gloves.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class FieldGuildUniformItems
{

	public int shirt_guild_item_id;
	public int pants_guild_item_id;
	public int socks_guild_item_id;
	public int shoes_guild_item_id;
	public int gloves_guild_item_id;
}
