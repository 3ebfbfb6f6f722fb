/*
 * Marks an arena item as read on the server. The caller passes an int read type, whose known
 * values AlreadyReadType lists, and a target id. Both are posted unchanged, and only the success
 * flag of the reply is checked.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    // アリーナ既読API
    public class MessageSaveArenaInfoAlreadyRead : MessageBase
    {
        public enum AlreadyReadType
        {
            RankingAwards = 1, // ランキング報酬
            RankingEntryAwards = 2, // ランキングサマリ報酬
            ArenaScoutInfo = 3,// アリーナスカウト
        }

        /// <summary>
        /// Uses the base overload that also takes an error-dialog callback; because the type
        /// arrives as a plain int, a value outside the enum is sent as given.
        /// </summary>
        public MessageSaveArenaInfoAlreadyRead(Callback callback, CallbackErrorDialog callbackErrorDialog, int already_read_type, int target_id
                                    ) : base(API.SAVE_ARENA_INFO_ALREADY_READ, callback, callbackErrorDialog)
        {
            m_AlreadyReadType = already_read_type;
            m_TargetId = target_id;
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrl(m_domain);
            data = GetPostData();
            if (data != null)
            {
                data.Add("already_read_type", m_AlreadyReadType);
                data.Add("target_id", m_TargetId);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success) return false;
            return true;
        }

        public int m_AlreadyReadType = 0;
        public int m_TargetId = 0;

    }
}
