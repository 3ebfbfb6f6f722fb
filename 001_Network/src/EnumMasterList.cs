/// <summary>
/// マスターの値（ポジションなど）をまとめた名前
/// </summary>
public static class EnumMasterList
{
	public static class Position
	{
		/// <summary>
		/// This is the same value that CommonFootballerData.IsGoalKeeper compares against.
		/// </summary>
		public const A.FootballerPosition GoalKeeper = A.FootballerPosition.FB_GOALKEEPER;
	}
}
