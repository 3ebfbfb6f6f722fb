/// <summary>
/// エラーダイアログを開く時のエラー音
/// </summary>
public static class ResultSoundManager
{
    /// <summary>
    /// このステータスコードのエラーダイアログでエラー音を鳴らすか（どのステータスでも鳴らす）
    /// </summary>
    public static bool IsResultSound(Network.StatusCode statusCode)
    {
        return true;
    }
}
