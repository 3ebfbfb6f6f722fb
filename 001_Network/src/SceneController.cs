/// <summary>
/// シーン制御のデバッグ
/// </summary>
public static class SceneController
{
    /// <summary>
    /// シーン関連のデバッグログ
    /// </summary>
    public static void DebugSceneLog(object message)
    {
        Debug.Log(message);
    }
}
