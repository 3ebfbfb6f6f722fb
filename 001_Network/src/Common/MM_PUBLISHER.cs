namespace Common
{
    /// <summary>
    /// マスターの publisher 列の値（regions と同じ: 0 = Miladex）
    /// </summary>
    public enum MM_PUBLISHER
    {
        GOLD_EXPERIENCE = 0,
    }
}
