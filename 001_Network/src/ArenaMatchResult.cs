/// <summary>
/// アリーナの試合結果
/// </summary>
public static class ArenaMatchResult
{
    /// <summary>
    /// 結果の種類（Noneはポイントダイアログを出さない）
    /// </summary>
    public enum ResultType
    {
        None,
        WIN,
        DRAW,
        LOSE,
    }
}
