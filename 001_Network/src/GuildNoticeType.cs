//////////////////////////////////////////////////////////////////
// [GuildNoticeType.cs] Created 2016/10/02.
//////////////////////////////////////////////////////////////////

public enum GuildNoticeType
{
	/// <summary>
	/// Numbering starts at 1 and no member is zero, so default(GuildNoticeType) has no name and
	/// ToString gives "0".
	/// </summary>
	ADMISSION = 1,	// ギルド加入通知.

	LEAVE = 2,		// ギルド脱退通知.

	MASTER_APPOINTED = 3,		// マスター任命通知.

	SUB_MASTER_APPOINTED = 4,	// サブマスター任命通知.

	MASTER_DISMISSAL = 5,		// マスター解任通知.

	SUB_MASTER_DISMISSAL = 6,	// サブマスター解任通知.

	GUILD_CUP_RESULT = 7,       // ギルドカップ結果通知.

	ACHIEVEMENT = 8,            // 称号更新通知.

	MESSAGE_CHANGE = 9,         // メッセージ変更通知.

	STANCE_CHANGE = 10,         // スタンス変更通知.

	UNIFORM_CHANGE = 11,        // ユニフォーム形状変更通知.

	EMBLEM_CHANGE = 12,         // エンブレム形状変更通知.
}
