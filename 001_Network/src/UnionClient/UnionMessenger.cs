/*
 * Extends the guild messenger with a separate cup-result messenger and a few values shared by the
 * union screens, all kept in one lazily created static instance. Screens send requests through it
 * and poll IsConnect until both channels are idle before reading results such as mGuildCupResult
 * or mGuildStatuses. DestroyInstance drops the instance, so the next Instance access starts over
 * with no schedule id, focus panel or scout guild.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace UnionClient
{
    /// <summary>
    /// 連盟画面の通信.
    /// ギルドの通信（GuildClient.Messanger）に、連盟カップの勝敗表（UnionCup.Messanger）と
    /// 連盟画面だけで使う状態を加え、画面をまたいで一つのインスタンスを使う.
    /// </summary>
    public class UnionMessenger : GuildClient.Messanger
    {
        // 検索の種類（GuildClient.Messanger.GUILD_SEARCH と同じ並び）
        public enum UnionSearchMode
        {
            FREE_SEARCH,    // 自由探し
            SCOUT,          // スカウト探し
        }

        private static UnionMessenger s_instance;

        /// <summary>
        /// インスタンス（なければ作る）
        /// </summary>
        public static UnionMessenger Instance
        {
            get
            {
                // Created on first access; after DestroyInstance, a new and empty instance is
                // made.
                if (s_instance == null)
                {
                    s_instance = new UnionMessenger();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// インスタンスがあるか
        /// </summary>
        public static bool IsInstance
        {
            get { return s_instance != null; }
        }

        /// <summary>
        /// インスタンスの破棄
        /// </summary>
        public static void DestroyInstance()
        {
            s_instance = null;
        }

        /// <summary> 連盟カップの勝敗表の通信.</summary>
        private UnionCup.Messanger m_cupMessanger = new UnionCup.Messanger();

        /// <summary> 勝敗表を取得したカップのスケジュールID（未取得は0）.</summary>
        public int mScheduleId { get; private set; }

        /// <summary> 取得した勝敗表.</summary>
        public GuildCupResult mGuildCupResult
        {
            get { return m_cupMessanger.mGuildCupResult; }
        }

        /// <summary> 未所属画面で選ばれているパネル.</summary>
        public int mFreeForcusPanel { get; private set; }

        /// <summary> スカウト・オファーを見ている連盟.</summary>
        public Guild mScoutGuildData { get; private set; }

        /// <summary> 連盟情報ウィンドウで見ている連盟の決起ログ（最後に取得したもの）.</summary>
        public List<GuildNotice> mGuildNoticeOther
        {
            // This aliases the base mGuildNotice, so any later notice request replaces what it
            // returns.
            get { return mGuildNotice; }
        }

        /// <summary> その決起ログの総数.</summary>
        public int mNoticeTotalCountOther
        {
            get { return mNoticeTotalCount; }
        }

        /// <summary>
        /// コネクト中か返す（ギルドの通信か勝敗表の通信のどちらか）
        /// </summary>
        public new bool IsConnect()
        {
            // This method hides the base one rather than overriding it, so a call through a
            // GuildClient.Messanger reference sees only the guild connection.
            bool guild = base.IsConnect();
            bool cup = m_cupMessanger.IsConnect();
            return guild || cup;
        }

        /// <summary>
        /// 連盟カップの勝敗表の取得
        /// </summary>
        public void GetGuildCupResults(int guild_id, int schedule_id)
        {
            // The schedule id is recorded as soon as the request is sent, before any result
            // arrives.
            mScheduleId = schedule_id;
            m_cupMessanger.GetGuildCupResults(guild_id, schedule_id);
        }

        /// <summary>
        /// 連盟の検索
        /// </summary>
        public void GetGuildCandidates(int? cnt, int type, string value, UnionSearchMode mode, int? own_nationality)
        {
            // The integer type and the mode are cast straight to the base enums, so FREE_SEARCH
            // sends the base member numbered 0 and SCOUT the one numbered 1.
            GetGuildCandidates(cnt, (Network.MessageGetGuildCandidates.SEARCH_TYPE)type, value, (GUILD_SEARCH)mode, own_nationality);
        }

        public void SetFreeForcusPanel(int panel)
        {
            mFreeForcusPanel = panel;
        }

        public void SetScoutGuildData(Guild guild)
        {
            mScoutGuildData = guild;
        }

        /// <summary>
        /// 持っている連盟データが自分の連盟のものか
        /// </summary>
        public bool IsMyGuildData()
        {
            // False when no guild is loaded; otherwise true only if its id equals the user's
            // guild_id.
            return mGuild != null && mGuild.guild_id == GameStateManager.mUserData.mValue.guild_id;
        }

        /// <summary>
        /// スカウト候補の検索結果の初期化
        /// </summary>
        public void SearchUserInit()
        {
            SearchInit();
        }

        /// <summary>
        /// 申請・スカウトの一覧取得（種類はマスター定数 GUILD_USER_PROPOSAL_TYPE_* の値）
        /// </summary>
        public void GetGuildUserProposals(int type)
        {
            // The integer is cast directly to GUILD_PROPOSALS_TYPE, so its values must match that
            // enum's numbering.
            GetGuildUserProposals((GUILD_PROPOSALS_TYPE)type);
        }
    }
}
