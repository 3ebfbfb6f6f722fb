/*
 * An item id with its category and count held.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserItemStack
{
	public int item_id;
	public int category;
	public int cnt;
	public UserItemStack ()
	{
	}
}
