/*
 * Holds five keeper guild uniform item ids as public fields that Newtonsoft.Json fills by matching
 * field names.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class KeeperGuildUniformItems
{
	public int shirt_guild_item_id;
	public int pants_guild_item_id;
	public int socks_guild_item_id;
	public int shoes_guild_item_id;
	public int gloves_guild_item_id;
	public KeeperGuildUniformItems ()
	{
	}
}
