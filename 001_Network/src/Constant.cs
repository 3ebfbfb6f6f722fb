/// <summary>
/// ビルドの定数
/// </summary>
public static class Constant
{
	// 本番用ビルドなら true（課金の公開鍵を本番用にする）
	public static bool mIsCorrectFlag = true;
}
