using UnityEngine;

/// <summary>
/// アプリ共通のユーティリティ
/// </summary>
public static class AppUtility
{
	/// <summary>
	/// ダウンロードしたアセットバンドルの保存先（末尾に / が付く）
	/// </summary>
	public static string GetAssetBundleSavePath()
	{
		return Application.persistentDataPath + "/AssetBundles/";
	}
}
