using UnityEngine;

/// <summary>
/// ゲーム共通の定義
/// </summary>
public static class GameDefine
{
	// パラメータ上昇分の文字色（TeamStatus、AwakeDialogの加算表示と同じ青）
	public static readonly Color RiseColor = new Color(0f, 100f / 255f, 1f, 1f);
}
