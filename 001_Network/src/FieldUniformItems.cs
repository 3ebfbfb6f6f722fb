/*
 * Item ids for the five field uniform pieces, shirt through gloves.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class FieldUniformItems
{

	public int shirt_item_id;
	public int pants_item_id;
	public int socks_item_id;
	public int shoes_item_id;
	public int gloves_item_id;
}
