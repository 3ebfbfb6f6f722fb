/*
 * Subtype of AwardItem that adds no members of its own.
 */
using Newtonsoft.Json;

//とったアイテムクラス
[JsonSerializable]
public class IapShopItemAddition : AwardItem
{
	public IapShopItemAddition() : base() {}
}
