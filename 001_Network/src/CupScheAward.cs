/// <summary>
/// JSON-serializable pair of int fields: a rank group and a cup award group.
/// </summary>
[JsonSerializable()]
public struct CupScheAward
{
	public int rank_group;
	public int cup_award_group;
}
