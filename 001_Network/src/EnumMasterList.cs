/// <summary>
/// マスターの値（ポジションなど）をまとめた名前
/// </summary>
public static class EnumMasterList
{
	public static class Position
	{
		public const A.u GoalKeeper = A.u.FB_GOALKEEPER;
	}
}
