/// <summary>
/// ビルド毎の設定
/// </summary>
public static class AppConfig
{
	/// <summary>サポートページをテスト用の URL で開く</summary>
	public static bool is_demoUrl = false;

	/// <summary>URL に埋め込むクライアント種別（Android）</summary>
	public static int client_type = (int)DataBase.ClientType.ANDROID;

	/// <summary>URL のホストの前に付ける文字列（無し）</summary>
	public static string SCHEMA = string.Empty;
}
