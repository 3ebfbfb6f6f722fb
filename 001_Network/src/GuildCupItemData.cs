/// <summary>
/// ギルドカップの報酬アイテム（参加報酬・キャンペーンドロップ）
/// </summary>
public class GuildCupItemData
{
	public int target_type;
	public int target_value;
	public int cnt;
}
