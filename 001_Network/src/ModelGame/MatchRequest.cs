namespace ModelGame
{
	/// <summary>
	/// The footballers a match is started with: ten field players, the keeper and seven on the
	/// bench, each a user footballer id or null.
	/// </summary>
	public class MatchRequest
	{
		public int? userFootballerId1;
		public int? userFootballerId2;
		public int? userFootballerId3;
		public int? userFootballerId4;
		public int? userFootballerId5;
		public int? userFootballerId6;
		public int? userFootballerId7;
		public int? userFootballerId8;
		public int? userFootballerId9;
		public int? userFootballerId10;
		public int? userFootballerIdKeeper;
		public int? userFootballerIdBench1;
		public int? userFootballerIdBench2;
		public int? userFootballerIdBench3;
		public int? userFootballerIdBench4;
		public int? userFootballerIdBench5;
		public int? userFootballerIdBench6;
		public int? userFootballerIdBench7;
	}
}
