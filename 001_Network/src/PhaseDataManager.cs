/// <summary>
/// カップのフェーズの種類と番号
/// </summary>
public static class PhaseDataManager
{
    /// <summary>フェーズを持つカップの種類 (カップの cup_type と同じ値)</summary>
    public enum PhaseType
    {
        CUP_PHASE = 1,
        REGULATION = 2,
        CHALLENGE = 3,
    }

    /// <summary>フェーズ番号 (1 始まり)</summary>
    public enum PhaseNumber
    {
        FIRST = 1,
        SECOND = 2,
        THIRD = 3,
        FOURTH = 4,
    }
}
