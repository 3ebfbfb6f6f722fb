/// <summary>
/// カップの段階 (予選・決勝・成績発表)
/// </summary>
public enum CupStep
{
    QUALIFIED,      // 予選
    FINAL,          // 決勝
    PERFORMANCE,    // 成績発表
}
