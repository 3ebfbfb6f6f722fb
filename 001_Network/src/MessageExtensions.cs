/// <summary>
/// 文言の拡張
/// </summary>
public static class MessageExtensions
{
    /// <summary>
    /// ダイアログに出す文言の書式を解く（{{ }} を { } に）。ギルド側が string.Format(文言) でする事と同じ
    /// </summary>
    public static string ReplaceMessage(this string message)
    {
        return string.Format(message);
    }
}
