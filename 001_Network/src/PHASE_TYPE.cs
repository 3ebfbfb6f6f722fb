internal enum PHASE_TYPE
{
	/// <summary>
	/// Numbering starts at 1, so a default value of 0 names no phase.
	/// </summary>
	PHASE_1 = 1, // カットインアニメーション再生前
	PHASE_2 = 2, // カットインアニメーション再生
	PHASE_3 = 3, // パラメーター表示アニメーション再生(取得経験値 / 解放パッシブ) / 称号解放
	PHASE_4 = 4, // 獲得アイテム
	PHASE_5 = 5
}
