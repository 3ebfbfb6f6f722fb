/*
 * Five keeper uniform item ids, read by the converters in OtherUser and SnsFriend, which copy them
 * field by field.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class KeeperUniformItems
{
	public int shirt_item_id;
	public int pants_item_id;
	public int socks_item_id;
	public int shoes_item_id;
	public int gloves_item_id;
	public KeeperUniformItems ()
	{
	}
}
