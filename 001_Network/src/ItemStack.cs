/// <summary>
/// 所持アイテムの個数（カテゴリ付き）
/// </summary>
[JsonSerializable]
public class ItemStack
{
	public int item_id;
	public int category;
	public int cnt;

	/// <summary>
	/// Leaves every field at 0, for code that fills the fields afterwards.
	/// </summary>
	public ItemStack()
	{
	}

	/// <summary>
	/// Stores the category as given, without checking it against the item master.
	/// </summary>
	public ItemStack(int item_id, int category, int cnt)
	{
		this.item_id = item_id;
		this.category = category;
		this.cnt = cnt;
	}

	/// <summary>カテゴリはアイテムマスターから引く（マスターに無いアイテムは 0）</summary>
	public ItemStack(int item_id, int cnt)
	{
		ItemData data = ItemDataManager.Get(item_id);
		this.item_id = item_id;
		this.category = data != null ? (int)data.category : 0;
		this.cnt = cnt;
	}
}
