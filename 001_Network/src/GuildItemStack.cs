/*
 * Count of one guild item id within a category.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GuildItemStack
{

	public int guild_item_id;
	public int category;
	public int cnt;
}
