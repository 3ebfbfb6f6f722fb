using System.Collections.Generic;

/// <summary>
/// アリーナスカウト（ガチャ）の情報
/// </summary>
public class ArenaGachaInfoData
{
	public int mGachaScheduleId;	// ガチャスケジュールID
	public int mTicketId;			// チケットのアイテムID
	public int mTicketCost;			// 1回に使うチケット数
	public int mTicketHoldCount;	// 持っているチケット数
	public int mQuantity;			// 残り数
	public int mNewFlag;			// 新着（1）
	public int mBadgeCount;			// 新着スカウトバッジ数
	public List<ArenaGachaResult> mGachaAwardList;	// 景品一覧
}
