namespace Network
{
	/// <summary>
	/// Order of a custom team listing; the player sort reads NORMAL as ascending and REVERSE as
	/// descending.
	/// </summary>
	public class CustomTeamData
	{
		public enum CLASSIFICATION
		{
			NORMAL,
			REVERSE,
		}
	}
}
