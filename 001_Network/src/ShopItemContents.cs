/*
 * Reuses AwardItem's fields as a JSON-serializable shop contents entry.
 */
using MiniJSON;


[JsonSerializable]
public class ShopItemContents : AwardItem
{
}
