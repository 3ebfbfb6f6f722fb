/// <summary>
/// カップの分類. 番号は CupType(サーバーの cup_type)と同じ
/// </summary>
public enum CUP_CATEGORY
{
    NONE = CupType.NONE,
    WORLD = CupType.SCHEDULE,
    REGULATION = CupType.REGULATION,
    CHALLENGE = CupType.CHALLENGE,
}
