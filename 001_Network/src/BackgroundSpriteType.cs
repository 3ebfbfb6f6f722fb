/// <summary>
/// 背景画像の種類. ラベルは背景スプライトを置く Resources のフォルダ(BackgroundSpriteChanger が読み込む).
/// </summary>
public enum BackgroundSpriteType
{
	NONE = 0,
	[Label("Background/BG001")]
	BG001,
	[Label("Background/ARENA_BG03")]
	ARENA_BG03,
}
