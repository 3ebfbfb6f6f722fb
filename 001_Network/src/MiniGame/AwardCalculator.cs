/*
 * Declares the award grades for the result screen as an enum whose values count up from NONE at 0.
 */
namespace MiniGame
{
	/// <summary>
	/// 結果画面の賞（グレード演出の番号と同じ並び、MAXは最後に出した演出）
	/// </summary>
	public class AwardCalculator
	{
		public enum Award
		{
			NONE,
			BRONZE,
			SILVER,
			MAX,
		}
	}
}
