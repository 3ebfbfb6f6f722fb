/// <summary>
/// ゲーム定数(GameConstantDataManager)の名前.
/// </summary>
public static class GameConstantDefineType
{
	// キーパーの戦術ボーナスの上限
	public const string GK_MAX_TACTICAL_BONUS = "GK_MAX_TACTICAL_BONUS";
}
