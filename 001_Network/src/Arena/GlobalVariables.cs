/*
 * Process-wide holder that lets one screen set the player's team total cost and weight cap for
 * another screen to read. The single instance is created with the type, and both values start at
 * 0.
 */
namespace Arena
{
	/// <summary>
	/// 対戦相手確認で自チームと並べて出す値（コストの最大値・重量の上限）。
	/// 0 は上限なし（重量は NO_DATA 表示）。
	/// </summary>
	public class GlobalVariables
	{
		private static readonly GlobalVariables m_instance = new GlobalVariables();

		public static GlobalVariables Instance { get { return m_instance; } }

		public int MyTeamTotalCost { get; set; }
		public int MyTeamWeightCap { get; set; }
	}
}
