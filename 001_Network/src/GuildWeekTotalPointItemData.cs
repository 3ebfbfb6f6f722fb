/// <summary>
/// ギルドカップの週間合計ポイント報酬（ポイントに達すると貰えるアイテム）
/// </summary>
public class GuildWeekTotalPointItemData
{
	public int week_total_point;
	/// <summary>
	/// Together with target_value and cnt, this names the award the same way AwardItem's fields do.
	/// </summary>
	public int target_type;
	public int target_value;
	public int cnt;
}
