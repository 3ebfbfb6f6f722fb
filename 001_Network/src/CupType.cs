/// <summary>
/// カップの種類（サーバーのcup_type、セーブデータのm_EntryCupType）
/// 版によって名前が違うので、同じ種類には同じ値の別名を置く
/// </summary>
public enum CupType
{
    NONE = 0,
    /// <summary>
    /// Aliases share one value, so a switch cannot list two names of the same value as separate
    /// cases, and ToString may return any one of the names.
    /// </summary>
    None = NONE,

    /// <summary>スケジュールカップ（代表戦、DECK_TYPE_CUP）</summary>
    SCHEDULE = 1,
    NORMAL = SCHEDULE,
    CHAMPION_CUP = SCHEDULE,
    Cup = SCHEDULE,
    Tactics = SCHEDULE,
    LevelCup = SCHEDULE,

    /// <summary>レギュレーションカップ（DECK_TYPE_REGULATION_CUP）</summary>
    REGULATION = 2,
    Regulation = REGULATION,
    RegulationCup = REGULATION,
    REGULATION_CUP = REGULATION,
    RankingCup = REGULATION,

    /// <summary>チャレンジカップ</summary>
    CHALLENGE = 3,
    CHALLENGE_CUP = CHALLENGE,
    EventCup = CHALLENGE,
}
