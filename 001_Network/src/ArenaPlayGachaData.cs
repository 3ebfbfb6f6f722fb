using System.Collections.Generic;

/// <summary>
/// アリーナスカウト（ガチャ）の実行結果
/// </summary>
public class ArenaPlayGachaData : ArenaGachaInfoData
{
	public List<GachaResult> mGachaResults;				// ガチャ結果
	public int mEffectType;								// 演出の種類
}
