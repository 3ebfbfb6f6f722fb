/*
 * Lists the kinds of match start, save, give-up and finish messages. Constructors such as
 * MessageGiveUpCareerMatch's assign one of them to mMessageKind.
 */
namespace Network
{
    /// <summary>
    /// 試合の開始・保存・終了メッセージの種類. 応答を受けた TheGame が mMessageKind で振り分ける.
    /// </summary>
    public enum MessageKind
    {
        /// <summary>
        /// Only None is numbered explicitly and the rest count up from it, so GiveUpCareerMatch is
        /// 15. Inserting a member shifts every later value.
        /// </summary>
        None = 0,
        CareerStatus,
        CareerLeagueResult,
        StartFriendlyMatch,
        StartFriendlyMatchServer,
        StartArenaMatch,
        SaveArenaMatch,
        SaveCareerFirstHalf,
        SaveCareerFirstHalfServer,
        SaveCareerRaidFirstHalf,
        SaveCareerRaidFirstHalfServer,
        SaveCupFirstHalf,
        SaveCupFirstHalfServer,
        SaveGuildFirstHalf,
        SaveGuildFirstHalfServer,
        GiveUpCareerMatch,
        GiveUpCareerRaidMatch,
        FinishCareerMatch,
        FinishCareerMatchServer,
        FinishCareerRaidMatch,
        FinishCareerRaidMatchServer,
        FinishCupMatch,
        FinishCupMatchServer,
        FinishGuildMatch,
        FinishGuildMatchServer,
        FinishFriendlyMatch,
        FinishFriendlyMatchServer,
    }
}
