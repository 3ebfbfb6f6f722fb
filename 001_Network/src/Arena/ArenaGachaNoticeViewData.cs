namespace Arena
{
	/// <summary>
	/// アリーナスカウトのお知らせの表示
	/// </summary>
	public class ArenaGachaNoticeViewData
	{
		// 既読にする種類（SaveArenaInfoAlreadyRead の already_read_type）
		public enum ViewType
		{
			ARENA_SCOUT_DEPEND_AREA = 3,	// エリアごとのアリーナスカウト
		}
	}
}
