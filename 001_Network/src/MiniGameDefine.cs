/// <summary>
/// ミニゲームの種類（MiniGameManagerのUI構成とボタンの文言を決める）
/// </summary>
public class MiniGameDefine
{
	public enum GameType
	{
		INVALID = -1,
		TYPE_360,			// シュートとパス
		TYPE_PITCH,			// パス
		TYPE_CHASER,		// ハードチェイサー
		TYPE_FLICK,			// フリーキック
		TYPE_LONG_FEED,		// ロングフィード
		TYPE_LIFT,			// リフティング
	}
}
