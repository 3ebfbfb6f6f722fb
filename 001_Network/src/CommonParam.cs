/// <summary>
/// 共通パラメータ
/// </summary>
public static class CommonParam
{
    /// <summary>
    /// ゲーム画面の基準サイズ（横持ち）
    /// </summary>
    public const int GAME_SCREEN_WIDTH = 1280;
    public const int GAME_SCREEN_HEIGHT = 720;

    /// <summary>
    /// 解像度設定（セーブデータに保存、アセット品質は値+1でサーバーに送る）
    /// </summary>
    public enum RESOLUTION
    {
        NORMAL_SPEC = 0,
        HIGH_SPEC = 1,
    }
}
