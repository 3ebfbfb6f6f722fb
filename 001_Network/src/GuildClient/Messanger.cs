/*
 * Keeps the client's cached guild state and runs every guild request against the server. Each
 * public request method stores its command in mCommand, builds a Network message that carries a
 * private callback, calls Send and then raises m_connect. When the reply arrives, the callback
 * records the status code, checks that the reply's id matches its command, copies any returned
 * lists or values into the cached properties on success, and lowers m_connect. Callers poll
 * IsConnect until the flag drops, then read mStatusCode and the properties. GUILD_NOT_BELONG and
 * GUILD_ALREADY_BELONGS replies flip mNotBelong and count as handled. The remaining methods derive
 * the current guild cup day, whether the cup is between days, and time limits from schedule master
 * data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GuildClient
{
    /// <summary>
    /// Holds no networking itself: all transport goes through the Network message classes, and this
    /// class only owns the state filled in by their callbacks. Only one m_connect flag exists, so
    /// two requests in flight at once share it, and whichever callback runs first lowers it.
    /// </summary>
    public class Messanger
    {
        // 検索用の列挙子
        public enum GUILD_SEARCH
        {
            FREE,           // 自由探し
            SCOUT           // SCOUT探し
        }

        /// <summary>
        /// Sent to the server as an int in GetGuildBoxItems, so the declared order fixes the wire
        /// values: NONE is 0, ALL is 1, ITEM is 2, PC_FOOTBALLER is 3 and ALL_FOOTBALLER is 4.
        /// Reordering or inserting members changes what is sent.
        /// </summary>
        public enum GUILD_BOX_FILTER_TYPE
        {
            NONE,
            ALL,                // 全て
            ITEM,               // アイテムのみ
            PC_FOOTBALLER,      // PC選手のみ
            ALL_FOOTBALLER,     // 全ての選手
            /// <summary>
            /// Comes after the last real member, so its value, 5, equals the number of members
            /// declared before it.
            /// </summary>
            NUM,
        }

        /// <summary>
        /// Cast to int and sent in GetGuildBoxHistories, so NONE is 0, RECIEVE is 1 and SEND is 2
        /// on the wire. The order must not change.
        /// </summary>
        public enum GUILD_BOX_HISTORY_TYPE
        {
            NONE,
            RECIEVE,            // 受け取り
            SEND,               // 送る
            NUM,
        }

        /// <summary>
        /// Cast to int in GetGuildUserProposals: NON is 0, APPLY is 1 and SCOUT is 2. These values
        /// reach the server as they are.
        /// </summary>
        public enum GUILD_PROPOSALS_TYPE
        {
            NON,
            APPLY,              // 入部申請
            SCOUT,              // スカウト
        }

        // メッセージに使うコマンド
         /// <summary> コマンド.</summary>
        private Network.Command m_command;
        /// <summary>
        /// Set by each request method just before its message is built. No callback clears it, so
        /// after a reply it still names the request that was just handled.
        /// </summary>
        public Network.Command mCommand
        {
            get { return m_command; }
            private set { m_command = value; }
        }

        /// <summary> サーバからのステータスコード.</summary>
        Network.StatusCode m_statusCode;
        /// <summary>
        /// Starts as BEFORE_SEND in the constructor. Each callback that receives a non-null message
        /// overwrites it, even when the reply failed or carried an unexpected id, so it always
        /// reflects the latest reply and not the latest success.
        /// </summary>
        public Network.StatusCode mStatusCode
        {
            get { return m_statusCode; }
            private set { m_statusCode = value; }
        }

        /// <summary>マスターデータ DLのフラグ</summary>
        bool m_masterDownload;
        /// <summary>
        /// Raised only by callbackGetGuild when the reply carries a versions list, after the master
        /// data setup has been started. MasterDownload reads it and lowers it once setup reports
        /// success.
        /// </summary>
        public bool mMasterDownload
        {
            get { return m_masterDownload; }
            private set { m_masterDownload = value; }
        }

        /// <summary> 通信中フラグ.</summary>
        bool m_connect;

        /// <summary> 未所属フラグ.</summary>
        bool m_notBelong;
        /// <summary>
        /// Set to true by the callbacks for GetGuild, SaveGuild, GetGuildUsers, GetGuildItemStacks,
        /// GetGuildAchievements and GetGuildNotices when the server answers GUILD_NOT_BELONG. Set
        /// to false by the sign-up, join, scout and proposal callbacks when the answer is
        /// GUILD_ALREADY_BELONGS. init resets it to false.
        /// </summary>
        public bool mNotBelong
        {
            get { return m_notBelong; }
            private set { m_notBelong = value; }
        }
        // ------------ここから下がすべてのレスポンスなどのメンバ変数--------------
        /// <summary> ギルド.</summary>
        Guild m_guild;
        /// <summary>
        /// Filled by callbackGetGuild, and only when the reply's guild is non-null. SaveGuild reads
        /// every field of it to fill in unchanged values, so GetGuild must have succeeded before
        /// SaveGuild is called. The save callback writes the saved values back into this same
        /// object.
        /// </summary>
        public Guild mGuild
        {
            get { return m_guild; }
            private set { m_guild = value; }
        }

        /// <summary> 加入申請中の人数.</summary>
        private int m_guildInvitingCount;
        /// <summary>
        /// Comes from two sources. callbackGetGuild takes the server's count as it is. The
        /// GetGuildUsers, accept and decline callbacks recount it from the length of the returned
        /// inviting list, so the last reply of either kind wins.
        /// </summary>
        public int mGuildInvitingCount
        {
            get { return m_guildInvitingCount; }
            private set { m_guildInvitingCount = value; }
        }

        /// <summary>現在のギルドカップの参加情報</summary>
        GuildCupResult m_currentGuildCupResult;
        /// <summary>
        /// Replaced only when a GET_GUILD reply contains a cup result. Otherwise the previous value
        /// stays until init runs, which GetGuild does only when called without a guild id.
        /// </summary>
        public GuildCupResult mCurrentGuildCupResult
        {
            get { return m_currentGuildCupResult; }
            private set { m_currentGuildCupResult = value; }
        }

        /// <summary>現在進行中のギルドカップのスケジュールID</summary>
        int? m_currentGuildCupScheduleId;
        /// <summary>
        /// Assigned from every successful GET_GUILD reply even when the reply holds null. This
        /// means it can become null while mCurrentGuildCupResult still holds an older result.
        /// </summary>
        public int? mCurrentGuildCupScheduleId
        {
            get { return m_currentGuildCupScheduleId; }
            private set { m_currentGuildCupScheduleId = value; }
        }

        /// <summary> ギルドメンバ.</summary>
        List<GuildMember> m_guildMembers;
        /// <summary>
        /// Replaced by callbackGetGuildUsers only when the reply's member list is non-null. A null
        /// list keeps the previous members.
        /// </summary>
        public List<GuildMember> mGuildMembers
        {
            get { return m_guildMembers; }
            private set { m_guildMembers = value; }
        }

        /// <summary> 部員申請中.</summary>
        List<GuildMember> m_guildInviting;
        /// <summary>
        /// Written by the GetGuildUsers, accept and decline callbacks. Each time it is written,
        /// mGuildInvitingCount is recomputed from it.
        /// </summary>
        public List<GuildMember> mGuildInviting
        {
            get { return m_guildInviting; }
            private set { m_guildInviting = value; }
        }

        /// <summary> 部員に誘われている.</summary>
        List<GuildMember> m_guildInvited;
        /// <summary>
        /// Written by the GetGuildUsers, propose-scout and withdraw-scout callbacks, and only when
        /// the reply's list is non-null.
        /// </summary>
        public List<GuildMember> mGuildInvited
        {
            get { return m_guildInvited; }
            private set { m_guildInvited = value; }
        }

        /// <summary> 入部候補.</summary>
        List<Guild> m_guildJoinCandidates;
        /// <summary>
        /// Assigned directly from a successful candidates reply without a null check, so it may
        /// become null. SearchInit and init also clear it.
        /// </summary>
        public List<Guild> mGuildJoinCandidates
        {
            get { return m_guildJoinCandidates; }
            private set { m_guildJoinCandidates = value; }
        }

        /// <summary> スカウト候補.</summary>
        List<GuildScoutUser> m_guildScoutCandidates;
        /// <summary>
        /// Replaced only when a scout candidates reply holds a non-null list. It is cleared by
        /// SearchInit and init.
        /// </summary>
        public List<GuildScoutUser> mGuildScoutCandidates
        {
            get { return m_guildScoutCandidates; }
            private set { m_guildScoutCandidates = value; }
        }

        /// <summary>入部状態.</summary>
        List<GuildStatus> m_guildStatuses;
        /// <summary>
        /// Shared by several flows. The join proposal, join withdrawal, user proposals and scout
        /// decline callbacks replace it when their list is non-null. A successful withdrawal of the
        /// scout condition sets it to null.
        /// </summary>
        public List<GuildStatus> mGuildStatuses
        {
            get { return m_guildStatuses; }
            private set { m_guildStatuses = value; }
        }

        /// <summary>スカウト条件.</summary>
        GuildScoutUser m_guildScoutUser;
        /// <summary>
        /// Assigned without a null check by the user proposals and scout condition setting
        /// callbacks. It is set to null when the scout condition is withdrawn.
        /// </summary>
        public GuildScoutUser mGuildScoutUser
        {
            get { return m_guildScoutUser; }
            private set { m_guildScoutUser = value; }
        }

        /// <summary>ギルドアイテム.</summary>
        List<GuildItemStack> m_guildItemStacks;
        /// <summary>
        /// Kept sorted by each item's master data seq value after every successful fetch, so
        /// readers see it in display order.
        /// </summary>
        public List<GuildItemStack> mGuildItemStacks
        {
            get { return m_guildItemStacks; }
            private set { m_guildItemStacks = value; }
        }

        /// <summary>
        /// Replaced only when an achievements reply holds a non-null list.
        /// </summary>
        List<GuildGetAchievement> m_guildGetAchievements;
        public List<GuildGetAchievement> mGuildGetAchievements
        {
            get { return m_guildGetAchievements; }
            private set { m_guildGetAchievements = value; }
        }

        /// <summary>
        /// Filled in the same reply as mGuildGetAchievements, but checked for null on its own, so
        /// one list can change while the other keeps an older value.
        /// </summary>
        List<GuildAchievementStatus> m_guildAchievementStatuses;
        public List<GuildAchievementStatus> mGuildAchievementStatuses
        {
            get { return m_guildAchievementStatuses; }
            private set { m_guildAchievementStatuses = value; }
        }

        /// <summary>
        /// Written by both GetGuild and GetGuildNotices. The most recent of the two replies wins.
        /// </summary>
        List<GuildNotice> m_guildNotice;
        public List<GuildNotice> mGuildNotice
        {
            get { return m_guildNotice; }
            private set { m_guildNotice = value; }
        }

        /// <summary>
        /// Paired with mGuildNotice. GetGuild updates it only when notices came with the guild,
        /// while GetGuildNotices updates it on every success.
        /// </summary>
        int m_noticeTotalCount;
        public int mNoticeTotalCount
        {
            get { return m_noticeTotalCount; }
            private set { m_noticeTotalCount = value; }
        }

        /// <summary>
        /// Holds the merged values from SaveGuild until its callback runs. On success they are
        /// copied into mGuild and this field is cleared. On failure mGuild is left as it was, and
        /// this field keeps the pending values until the next SaveGuild or init.
        /// </summary>
        Guild m_guild_temp;

        /// <summary> プレゼント.</summary>
        List<Gift> m_gifts;
        public List<Gift> mGifts
        {
            get { return m_gifts; }
            private set { m_gifts = value; }
        }

        /// <summary>アイテムリスト.</summary>
        List<GuildBox> m_items;
        /// <summary>
        /// Replaced only when a box items reply holds a non-null list. The total count beside it is
        /// updated regardless.
        /// </summary>
        public List<GuildBox> mItems
        {
            get { return m_items; }
            private set { m_items = value; }
        }

        /// <summary> アイテムの総数.</summary>
        int m_boxItemTotalCount;
        /// <summary>
        /// Assigned on every successful box items reply. It can therefore describe a newer reply
        /// than mItems when that reply's list was null.
        /// </summary>
        public int mBoxItemTotalCount
        {
            get { return m_boxItemTotalCount; }
            private set { m_boxItemTotalCount = value; }
        }

        /// <summary> 所持選手.</summary>
        Dictionary<long, OwnedFootballerData> m_ownedFootballers;
        /// <summary>
        /// Keyed by a long id. It is replaced only when a receive-box-item reply carries footballer
        /// data.
        /// </summary>
        public Dictionary<long, OwnedFootballerData> mOwnedFootballers
        {
            get { return m_ownedFootballers; }
            private set { m_ownedFootballers = value; }
        }

        /// <summary>  所持選手のチーム状況.</summary>
        List<TeamData> m_userTeams;
        /// <summary>
        /// Filled from the same receive-box-item reply as mOwnedFootballers, but checked for null
        /// separately.
        /// </summary>
        public List<TeamData> mUserTeams
        {
            get { return m_userTeams; }
            private set { m_userTeams = value; }
        }

        /// <summary>
        /// Page position from the last successful box history reply. It is 0 after init.
        /// </summary>
        int m_nowPage;
        public int mNowPage
        {
            get { return m_nowPage; }
            private set { m_nowPage = value; }
        }
        /// <summary>
        /// Highest page reported by the last history reply. It is 0 after init.
        /// </summary>
        int m_maxPage;
        public int mMaxPage
        {
            get { return m_maxPage; }
            private set { m_maxPage = value; }
        }
        /// <summary>
        /// Number of entries per page from the last history reply. It is 0 after init.
        /// </summary>
        int m_countPerPage;
        public int mCountPerPage
        {
            get { return m_countPerPage; }
            private set { m_countPerPage = value; }
        }

        List<UserBoxHistory> m_userBoxHistories;
        public List<UserBoxHistory> mUserBoxHistories
        {
            get { return m_userBoxHistories; }
            private set { m_userBoxHistories = value; }
        }

        /// <summary>
        /// Entry for the current user in mCurrentGuildCupResult, or null when the user is not
        /// listed. It is recomputed by SearchMineGuildCupMember.
        /// </summary>
        GuildCupMember m_mineGuildCupMember;
        public GuildCupMember mMineGuildCupMember
        {
            get { return m_mineGuildCupMember; }
            private set { m_mineGuildCupMember = value; }
        }

        // -----------------ここから下がすべての要求用--------------
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public Messanger()
        {
            // The status starts as BEFORE_SEND so callers can tell that no reply has been handled
            // yet. init then clears every cached value.
            mStatusCode = Network.StatusCode.BEFORE_SEND;
            m_connect = false;
            init();
        }

        /// <summary>
        /// コネクト中か返す
        /// </summary>
        /// <returns></returns>
        public bool IsConnect()
        {
            // When the flag is set and an error dialog is showing, the flag is lowered. A caller
            // polling this method then stops waiting even though no callback has lowered the flag.
            if (m_connect)
            {
                if (DialogManager.mInstance.IsExistErrorDialog)
                    m_connect = false;
            }

            // Returns false as soon as a callback has run, or once an error dialog has been seen,
            // and true while a request is still outstanding.
            return m_connect;
        }

        /// <summary>
        /// 検索結果の初期化.
        /// </summary>
        public void SearchInit()
        {
            // Clears only the two search result lists, so a new search screen starts empty. All
            // other cached state is kept.
            mGuildJoinCandidates = null;
            mGuildScoutCandidates = null;
        }

        /// <summary>
        /// サインアップリクエスト.
        /// </summary>
        public void GuildSignUp(string name, FieldGuildUniformItems field, KeeperGuildUniformItems keeper,int nationality, int language, int emblem, int stance, string comment, string chatroom)
        {
            // コマンドを登録
            mCommand = Network.Command.GUILD_SIGN_UP;

            // クラスを作成して、送る
            Network.MessageGuildSignUp m = new Network.MessageGuildSignUp(callbackGuildSignUp, name, field, keeper, nationality, language,  emblem, stance, comment, chatroom);
            // The flag is raised after Send returns, so the request counts as in progress from
            // this point until its callback lowers it.
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// サインアップのリクエストのとき.
        /// </summary>
        private bool callbackGuildSignUp(Network.MessageBase message)
        {
            // Returns true when sign-up succeeded, or when the server answered
            // GUILD_ALREADY_BELONGS, which is treated as handled. A null message returns false at
            // once and leaves m_connect and mStatusCode untouched, so the flag then stays set
            // until IsConnect sees an error dialog.
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GUILD_SIGN_UP)
            {
                // 成功のとき
                if (message.success)
                {
                    // データ保存
                    ret = true;
                }
                // 未所属じゃないとき
                else if(message.status_code == Network.StatusCode.GUILD_ALREADY_BELONGS)
                {
                    // An already-belongs answer proves that the user has a guild, so mNotBelong is
                    // cleared even though the sign-up itself failed.
                    mNotBelong = false;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            // Any other failure, or a reply whose id is not GUILD_SIGN_UP, returns false. The
            // status code recorded above remains available for the caller to inspect.
            return ret;
        }

        /// <summary>
        /// ギルドのリクエスト
        /// </summary>
        /// <param name="guild_id"></param>
        /// ギルドID
        public void GetGuild(int? guild_id = null)
        {
            // Serves two cases. Called without an id, it loads the user's own guild. Called with
            // an id, it loads that guild into the same mGuild field.
            mCommand = Network.Command.GET_GUILD;

            // 個人で開いた時はデータを初期化しておく
            if (guild_id == null)
            {
                // Only the call without an id wipes the whole cache first, so state left from
                // another guild or another user does not show through. A call with an id keeps the
                // cache, and a successful reply overwrites mGuild with the requested guild's data.
                init();
            }

            // Takes the master check list stored at that index and sends it with the request. The
            // reply can then carry a versions list, which callbackGetGuild uses to start a master
            // data update.
            List<string> masterCheckList = SceneDefine.m_MasterCheckList[16];

            // クラスを作成して、送る
            Network.MessageGetGuild m = new Network.MessageGetGuild(callbackGetGuild, guild_id, masterCheckList);
            // Built from the optional guild id and the check list. The callback below handles the
            // reply.
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドの取得のリクエストのとき.
        /// </summary>
        private bool callbackGetGuild(Network.Message message)
        {
            // Receives a Network.Message rather than a MessageBase, because it casts the reply to
            // MessageGetGuild once the id has been checked.
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GET_GUILD)
            {
                // The cast depends on the id check just above. A reply with this id is expected to
                // be a MessageGetGuild.
                Network.MessageGetGuild m = (Network.MessageGetGuild)message;

                // 成功のとき
                if (message.success)
                {
                    // nullじゃないとき
                    if (m.mGuild != null)
                    {
                        // 取得したデータをクラスに保存
                        mGuild = m.mGuild;
                    }
                    // ギルドと一緒に届いた決起ログ
                    if (m.mGuildNotice != null)
                    {
                        // Notices can come with the guild. The total count is copied only together
                        // with them, so a reply without notices leaves both the notices and the
                        // count unchanged.
                        mGuildNotice = m.mGuildNotice;
                        mNoticeTotalCount = m.mTotalCount;
                    }
                    // Both values are copied on every success, so a reply without a schedule id
                    // resets mCurrentGuildCupScheduleId to null.
                    mGuildInvitingCount = m.mGuildInvitingCount;
                    mCurrentGuildCupScheduleId = m.mCurrentGuildCupScheduleId;
                    if (m.mCurrentGuildCupResult != null)
                    {
                        mCurrentGuildCupResult = m.mCurrentGuildCupResult;
                        // Must run after the result is stored, because it searches
                        // mCurrentGuildCupResult for the current user. It runs only when a new
                        // result arrived.
                        SearchMineGuildCupMember();
                    }
                    ret = true;

                    // nullでないとき
                    if (m.mVersionsList != null)
                    {
                        // マスターデータ更新
                        GameTotalDataManager.mInstance.SetupAll(m.mVersionsList, true);
                        // Raised after SetupAll has been started with the received versions list.
                        // MasterDownload later checks this flag against setup success before
                        // showing its dialog.
                        mMasterDownload = true;
                    }
                }
                // 未所属のエラーのとき
                else if (message.status_code == Network.StatusCode.GUILD_NOT_BELONG)
                {
                    // A not-belong answer is recorded and treated as handled, so the caller can
                    // branch on mNotBelong instead of showing an error.
                    mNotBelong = true;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドの上書きのリクエスト
        /// </summary>
        public void SaveGuild(FieldGuildUniformItems field, KeeperGuildUniformItems keeper, int? nationality, int? language, int? emblem, int? stance, string comment, int? master_user_id = null, int? sub_master1_user_id = null, int? sub_master2_user_id = null)
        {
            // Requires mGuild to be loaded, because each field below falls back to mGuild's value.
            // A null parameter means "leave this field as it is".
            mCommand = Network.Command.SAVE_GUILD;

            // これから保存しようとしてるデータを保存(失敗したときのために。失敗したときはmGuildを取得)
            // null の項目は送らず、今の値のまま
            m_guild_temp = new Guild();
            // Each ?? picks the new value when one is given and otherwise the current one. For
            // example, with emblem null and mGuild.guild_emblem_guild_item_id equal to 3, the
            // pending copy gets 3 while the message still receives null.
            m_guild_temp.master_user_id = master_user_id ?? mGuild.master_user_id;
            m_guild_temp.sub_master1_user_id = sub_master1_user_id ?? mGuild.sub_master1_user_id;
            m_guild_temp.sub_master2_user_id = sub_master2_user_id ?? mGuild.sub_master2_user_id;
            // The same fallback applies to the uniform objects and the comment, which are
            // reference types. A null uniform keeps mGuild's object reference.
            m_guild_temp.field_guild_uniform_items = field ?? mGuild.field_guild_uniform_items;
            m_guild_temp.keeper_guild_uniform_items = keeper ?? mGuild.keeper_guild_uniform_items;
            m_guild_temp.nationality_id = nationality ?? mGuild.nationality_id;
            m_guild_temp.language_id = language ?? mGuild.language_id;
            m_guild_temp.guild_emblem_guild_item_id = emblem ?? mGuild.guild_emblem_guild_item_id;
            m_guild_temp.guild_stance_id = stance ?? mGuild.guild_stance_id;
            m_guild_temp.guild_comment = comment ?? mGuild.guild_comment;

            // クラスを作成して、送る
            Network.MessageSaveGuild m = new Network.MessageSaveGuild(callbackSaveGuild, field, keeper, nationality, language, emblem, stance, comment, master_user_id, sub_master1_user_id, sub_master2_user_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドの上書きのリクエストのとき.
        /// </summary>
        private bool callbackSaveGuild(Network.MessageBase message)
        {
            // Returns true on success or on GUILD_NOT_BELONG. mGuild changes only on success.
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.SAVE_GUILD)
            {
                // 成功のとき
                if (message.success)
                {
                    // 保存しようとしてるデータを保存
                    mGuild.master_user_id = m_guild_temp.master_user_id;
                    // Every field, including unchanged ones, is copied from the pending copy. The
                    // result is the same as applying only the supplied values.
                    mGuild.sub_master1_user_id = m_guild_temp.sub_master1_user_id;
                    mGuild.sub_master2_user_id = m_guild_temp.sub_master2_user_id;
                    mGuild.field_guild_uniform_items = m_guild_temp.field_guild_uniform_items;
                    mGuild.keeper_guild_uniform_items = m_guild_temp.keeper_guild_uniform_items;
                    mGuild.nationality_id = m_guild_temp.nationality_id;
                    mGuild.language_id = m_guild_temp.language_id;
                    mGuild.guild_emblem_guild_item_id = m_guild_temp.guild_emblem_guild_item_id;
                    mGuild.guild_stance_id = m_guild_temp.guild_stance_id;
                    mGuild.guild_comment = m_guild_temp.guild_comment;
                    // Cleared after the copy, so a late or repeated reply cannot apply stale
                    // values twice.
                    m_guild_temp = null;

                    // データ保存
                    ret = true;
                }
                // 未所属のエラーのとき
                else if (message.status_code == Network.StatusCode.GUILD_NOT_BELONG)
                {
                    // On a not-belong answer the guild is left untouched and the pending copy is
                    // kept.
                    mNotBelong = true;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドユーザ一覧
        /// </summary>
        /// <param name="guild_id"></param>
        /// ギルドID
        public void GetGuildUsers(int? guild_id = null)
        {
            // A null guild id is passed through to the message as it is. Unlike GetGuild, this
            // method does not reset the cache.
            mCommand = Network.Command.GET_GUILD_USERS;

            // クラスを作成して、送る
            Network.MessageGetGuildUsers m = new Network.MessageGetGuildUsers(callbackGetGuildUsers, guild_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドユーザ一覧のリクエストのとき.
        /// </summary>
        private bool callbackGetGuildUsers(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GET_GUILD_USERS)
            {
                // The cast depends on the id check above.
                Network.MessageGetGuildUsers m = (Network.MessageGetGuildUsers)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mGuildMembers != null)
                    {
                        // 取得したデータをクラスに保存
                        mGuildMembers = m.mGuildMembers;
                    }
                    // Refreshing the inviting list also recounts mGuildInvitingCount from it, so
                    // for example three pending entries give a count of 3, replacing the number
                    // GetGuild last reported.
                    if (m.mGuildInviting != null)
                    {
                        mGuildInviting = m.mGuildInviting;
                        mGuildInvitingCount = mGuildInviting.Count;
                    }
                    // The invited list is replaced only when present. A null list keeps the
                    // previous entries.
                    if (m.mGuildInvited != null)
                    {
                        mGuildInvited = m.mGuildInvited;
                    }

                    // データ保存
                    ret = true;
                }
                // 未所属のエラーのとき
                else if (message.status_code == Network.StatusCode.GUILD_NOT_BELONG)
                {
                    // A not-belong answer is recorded and treated as handled.
                    mNotBelong = true;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// 入部候補者一覧検索
        /// </summary>
        /// <param name="cnt"></param>
        /// 件数
        /// <param name="value"></param>
        /// パラメータ
        public void GetGuildCandidates(int? cnt, Network.MessageGetGuildCandidates.SEARCH_TYPE type, string value, GUILD_SEARCH search, int? own_nationality)
        {
            // Both enum arguments are sent as ints, and cnt and own_nationality may be null. The
            // reply's list replaces mGuildJoinCandidates.
            mCommand = Network.Command.GET_GUILD_CANDIDATES;

            // クラスを作成して、送る
            Network.MessageGetGuildCandidates m = new Network.MessageGetGuildCandidates(callbackGetGuildCandidates, cnt, (int)type, value, (int)search, own_nationality);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// 入部候補者一覧検索のリクエストのとき.
        /// </summary>
        private bool callbackGetGuildCandidates(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GET_GUILD_CANDIDATES)
            {
                Network.MessageGetGuildCandidates m = (Network.MessageGetGuildCandidates)message;

                // 成功のとき
                if (message.success)
                {
                    // Assigned without a null check, so a successful reply with no list clears any
                    // earlier results.
                    mGuildJoinCandidates = m.mGuildJoinCandidates;

                    // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// 入部申請
        /// </summary>
        /// <param name="guild_id"></param>
        /// ギルドID
        public void ProposeGuildJoins(int guild_id, string comment)
        {
            // Sends the target guild id and the comment. A successful reply refreshes the user's
            // guild statuses.
            mCommand = Network.Command.PROPOSE_GUILD_JOINS;

            // クラスを作成して、送る
            Network.MessageProposeGuildJoins m = new Network.MessageProposeGuildJoins(callbackProposeGuildJoins, guild_id, comment);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// 入部申請のリクエストのとき.
        /// </summary>
        private bool callbackProposeGuildJoins(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.PROPOSE_GUILD_JOINS)
            {
                Network.MessageProposeGuildJoins m = (Network.MessageProposeGuildJoins)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mGuildStatuses != null)
                    {
                        // Replaced only when the reply carries statuses.
                        mGuildStatuses = m.mGuildStatuses;
                    }

                    // データ保存
                    ret = true;
                }
                // 未所属じゃないとき
                else if (message.status_code == Network.StatusCode.GUILD_ALREADY_BELONGS)
                {
                    // An already-belongs answer clears mNotBelong and is treated as handled, so
                    // the caller can leave the join flow.
                    mNotBelong = false;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// 入部申請の取下げ
        /// </summary>
        /// <param name="guild_id"></param>
        /// 取下げ対象のギルドID
        public void WithdrawGuildJoinProposals(int guild_id)
        {
            // Sends the guild id whose join proposal is to be withdrawn.
            mCommand = Network.Command.WITHDRAW_GUILD_JOIN_PROPOSALS;

            // クラスを作成して、送る
            Network.MessageWithdrawGuildJoinProposals m = new Network.MessageWithdrawGuildJoinProposals(callbackWithdrawGuildJoinProposals, guild_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// 入部申請の取下げのリクエストのとき.
        /// </summary>
        private bool callbackWithdrawGuildJoinProposals(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.WITHDRAW_GUILD_JOIN_PROPOSALS)
            {
                Network.MessageWithdrawGuildJoinProposals m = (Network.MessageWithdrawGuildJoinProposals)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mGuildStatuses != null)
                    {
                        // The statuses from the reply replace the cached list, so the withdrawn
                        // proposal disappears from it.
                        mGuildStatuses = m.mGuildStatuses;
                    }

                    // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// 入部申請承認
        /// </summary>
        /// <param name="user_id"></param>
        /// ギルド入部-申請-承認対象-ユーザID
        public void AcceptGuildJoinProposals(int user_id)
        {
            // Sends the id of the applicant to accept. The reply's inviting list refreshes the
            // pending applicants.
            mCommand = Network.Command.ACCEPT_GUILD_JOIN_PROPOSALS;

            // クラスを作成して、送る
            Network.MessageAcceptGuildJoinProposals m = new Network.MessageAcceptGuildJoinProposals(callbackAcceptGuildJoinProposals, user_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// 入部申請承認のリクエストのとき.
        /// </summary>
        private bool callbackAcceptGuildJoinProposals(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.ACCEPT_GUILD_JOIN_PROPOSALS)
            {
                Network.MessageAcceptGuildJoinProposals m = (Network.MessageAcceptGuildJoinProposals)message;

                // 成功のとき
                if (message.success)
                {
                   // Replacing the list also recounts the pending number. One applicant accepted
                   // out of three would leave a list, and a count, of two.
                   if (m.mGuildInviting != null)
                    {
                        mGuildInviting = m.mGuildInviting;
                        mGuildInvitingCount = mGuildInviting.Count;
                    }

                    // データ保存
                    ret = true;
                }
                // 未所属じゃないとき
                else if (message.status_code == Network.StatusCode.GUILD_ALREADY_BELONGS)
                {
                    // An already-belongs answer is treated as handled and clears mNotBelong.
                    mNotBelong = false;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// 入部申請拒否
        /// </summary>
        /// <param name="user_id"></param>
        /// ギルド入部-申請-拒否対象-ユーザID
        public void DeclineGuildJoinProposals(int user_id)
        {
            // Sends the id of the applicant to decline. It updates the same inviting list and
            // count as the accept flow.
            mCommand = Network.Command.DECLINE_GUILD_JOIN_PROPOSALS;

            // クラスを作成して、送る
            Network.MessageDeclineGuildJoinProposals m = new Network.MessageDeclineGuildJoinProposals(callbackDeclineGuildJoinProposals, user_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// 入部申請拒否のリクエストのとき.
        /// </summary>
        private bool callbackDeclineGuildJoinProposals(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.DECLINE_GUILD_JOIN_PROPOSALS)
            {
                Network.MessageDeclineGuildJoinProposals m = (Network.MessageDeclineGuildJoinProposals)message;

                // 成功のとき
                if (message.success)
                {
                    // Recounts mGuildInvitingCount from the returned list, just as the accept
                    // callback does.
                    if (m.mGuildInviting != null)
                    {
                        mGuildInviting = m.mGuildInviting;
                        mGuildInvitingCount = mGuildInviting.Count;
                    }

                    // データ保存
                    ret = true;
                }
                // 未所属じゃないとき
                else if (message.status_code == Network.StatusCode.GUILD_ALREADY_BELONGS)
                {
                    // Handled in the same way as in the other proposal callbacks.
                    mNotBelong = false;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルド部員候補者キャンセル
        /// </summary>
        public void CancelGuildUsers()
        {
            // Carries no arguments, and its callback changes no cached data. Callers must refetch
            // whatever they display.
            mCommand = Network.Command.CANCEL_GUILD_USERS;

            // クラスを作成して、送る
            Network.MessageCancelGuildUsers m = new Network.MessageCancelGuildUsers(callbackCancelGuildUsers);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルド部員候補者キャンセルのリクエストのとき.
        /// </summary>
        private bool callbackCancelGuildUsers(Network.MessageBase message)
        {
            // Returns true only for a successful CANCEL_GUILD_USERS reply. There is no special
            // status case here.
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.CANCEL_GUILD_USERS)
            {
                // 成功のとき
                if (message.success)
                {
                    // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// 提案中ギルド一覧
        /// </summary>
        public void GetGuildUserProposals(GUILD_PROPOSALS_TYPE type)
        {
            // The proposal type is sent as its int value: 1 for APPLY and 2 for SCOUT.
            mCommand = Network.Command.GET_GUILD_USER_PROPOSALS;

            // クラスを作成して、送る
            Network.MessageGetGuildUserProposals m = new Network.MessageGetGuildUserProposals(callbackGetGuildUserProposals,(int)type);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// 提案中ギルド一覧のリクエストのとき.
        /// </summary>
        private bool callbackGetGuildUserProposals(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GET_GUILD_USER_PROPOSALS)
            {
                // The cast depends on the id check above.
                Network.MessageGetGuildUserProposals m = (Network.MessageGetGuildUserProposals)message;

                // 成功のとき
                if (message.success)
                {
                    // Statuses are replaced only when present.
                    if (m.mGuildStatuses != null)
                    {
                        mGuildStatuses = m.mGuildStatuses;
                    }
                    // The scout user is assigned without a null check, so a reply without one
                    // clears any earlier scout condition.
                    mGuildScoutUser = m.mGuildScoutUser;

                    // データ保存
                    ret = true;
                }
                // 未所属じゃないとき
                else if (message.status_code == Network.StatusCode.GUILD_ALREADY_BELONGS)
                {
                    // An already-belongs answer is handled like the other proposal callbacks.
                    mNotBelong = false;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// スカウト条件設定
        /// </summary>
        public void GuildScoutConditionSetting(int nationality_id, int guild_stance_id, int language_id, string message)
        {
            // Sends all four values as given. The reply's scout user replaces mGuildScoutUser.
            mCommand = Network.Command.GUILD_SCOUT_CONDITION_SETTING;

            // クラスを作成して、送る
            Network.MessageGuildScoutConditionSetting m = new Network.MessageGuildScoutConditionSetting(callbackGuildScoutConditionSetting, nationality_id, guild_stance_id, language_id, message);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// スカウト条件設定のリクエストのとき.
        /// </summary>
        private bool callbackGuildScoutConditionSetting(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GUILD_SCOUT_CONDITION_SETTING)
            {
                // The cast depends on the id check above.
                Network.MessageGuildScoutConditionSetting m = (Network.MessageGuildScoutConditionSetting)message;

                // 成功のとき
                if (message.success)
                {
                    // Assigned even if null, so the cached condition always matches the latest
                    // successful reply.
                    mGuildScoutUser = m.mGuildScoutUser;

                    // データ保存
                    ret = true;
                }
                // 未所属じゃないとき
                else if (message.status_code == Network.StatusCode.GUILD_ALREADY_BELONGS)
                {
                    // An already-belongs answer clears mNotBelong and is treated as handled.
                    mNotBelong = false;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// スカウト条件設定取下げ
        /// </summary>
        public void WithdrawGuildScoutConditionSetting()
        {
            // Takes no arguments. On success, both the scout condition and the cached statuses are
            // cleared.
            mCommand = Network.Command.WITHDRAW_GUILD_SCOUT_CONDITION_SETTING;

            // クラスを作成して、送る
            Network.MessageWithdrawGuildScoutConditionSetting m = new Network.MessageWithdrawGuildScoutConditionSetting(callbackWithdrawGuildScoutConditionSetting);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// スカウト条件設定取下げのリクエストのとき.
        /// </summary>
        private bool callbackWithdrawGuildScoutConditionSetting(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.WITHDRAW_GUILD_SCOUT_CONDITION_SETTING)
            {
                // 成功のとき
                if (message.success)
                {
                    // Both are set to null together, so screens that read either one see no scout
                    // state after a withdrawal.
                    mGuildStatuses = null;
                    mGuildScoutUser = null;
                    // データ保存
                    ret = true;
                }
                // 未所属じゃないとき
                else if (message.status_code == Network.StatusCode.GUILD_ALREADY_BELONGS)
                {
                    // An already-belongs answer is treated as handled.
                    mNotBelong = false;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドスカウト候補者一覧取得
        /// </summary>
        /// <param name="cnt"></param>
        /// 件数
        /// <param name="type"></param>
        /// 検索種別
        /// <param name="value"></param>
        /// パラメータ
        public void GetGuildScoutCandidates(int? cnt, Network.MessageGetGuildScoutCandidates.SEARCH_TYPE type, string value)
        {
            // Only the count, the search type as an int, and the value are chosen by the caller.
            // The constructor's last argument is always passed as null here.
            mCommand = Network.Command.GET_GUILD_SCOUT_CANDIDATES;

            // クラスを作成して、送る
            Network.MessageGetGuildScoutCandidates m = new Network.MessageGetGuildScoutCandidates(callbackGetGuildScoutCandidates, cnt, (int)type, value,null);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドスカウト候補者一覧取得のリクエストのとき.
        /// </summary>
        private bool callbackGetGuildScoutCandidates(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GET_GUILD_SCOUT_CANDIDATES)
            {
                // The cast depends on the id check above.
                Network.MessageGetGuildScoutCandidates m = (Network.MessageGetGuildScoutCandidates)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mGuildScoutCandidates != null)
                    {
                        // Replaced only when present, so a reply without a list keeps the previous
                        // search results.
                        mGuildScoutCandidates = m.mGuildScoutCandidates;
                    }

                    // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドスカウト申請
        /// </summary>
        /// <param name="user_id"></param>
        /// ギルド入部-申請-スカウト対象-ユーザID
        public void ProposeGuildScouts(int user_id, string comment)
        {
            // Sends the target user id and the comment. A successful reply refreshes the invited
            // list.
            mCommand = Network.Command.PROPOSE_GUILD_SCOUTS;

            // クラスを作成して、送る
            Network.MessageProposeGuildScouts m = new Network.MessageProposeGuildScouts(callbackProposeGuildScouts, user_id, comment);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドスカウト申請のリクエストのとき.
        /// </summary>
        private bool callbackProposeGuildScouts(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.PROPOSE_GUILD_SCOUTS)
            {
                // The cast depends on the id check above.
                Network.MessageProposeGuildScouts m = (Network.MessageProposeGuildScouts)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mGuildInvited != null)
                    {
                        // The invited list is replaced only when present.
                        mGuildInvited = m.mGuildInvited;
                    }

                    // データ保存
                    ret = true;
                }
                // 未所属じゃないとき
                else if (message.status_code == Network.StatusCode.GUILD_ALREADY_BELONGS)
                {
                    // An already-belongs answer is treated as handled.
                    mNotBelong = false;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドスカウト申請の取下げ
        /// </summary>
        /// <param name="user_id"></param>
        /// ギルド入部-申請-取下げ対象-ユーザID
        public void WithdrawGuildScoutProposals(int user_id)
        {
            // Sends the id of the user whose scout proposal is to be withdrawn.
            mCommand = Network.Command.WITHDRAW_GUILD_SCOUT_PROPOSALS;

            // クラスを作成して、送る
            Network.MessageWithdrawGuildScoutProposals m = new Network.MessageWithdrawGuildScoutProposals(callbackWithdrawGuildScoutProposals, user_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドスカウト申請の取下げのリクエストのとき.
        /// </summary>
        private bool callbackWithdrawGuildScoutProposals(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.WITHDRAW_GUILD_SCOUT_PROPOSALS)
            {
                Network.MessageWithdrawGuildScoutProposals m = (Network.MessageWithdrawGuildScoutProposals)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mGuildInvited != null)
                    {
                        // The refreshed invited list from the reply replaces the cached one.
                        mGuildInvited = m.mGuildInvited;
                    }

                    // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドスカウト申請承認
        /// </summary>
        /// <param name="guild_id"></param>
        /// スカウト元のギルドID
        public void AcceptGuildScoutProposals(int guild_id)
        {
            // Sends the scouting guild's id. Its callback only reports success and changes no
            // cache, so the caller must reload any guild data it needs afterwards.
            mCommand = Network.Command.ACCEPT_GUILD_SCOUT_PROPOSALS;

            // クラスを作成して、送る
            Network.MessageAcceptGuildScoutProposals m = new Network.MessageAcceptGuildScoutProposals(callbackAcceptGuildScoutProposals, guild_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドスカウト申請承認のリクエストのとき.
        /// </summary>
        private bool callbackAcceptGuildScoutProposals(Network.MessageBase message)
        {
            // Returns true only for a successful ACCEPT_GUILD_SCOUT_PROPOSALS reply.
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.ACCEPT_GUILD_SCOUT_PROPOSALS)
            {
                // 成功のとき
                if (message.success)
                {
                   // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドスカウト申請拒否
        /// </summary>
        /// <param name="guild_id"></param>
        /// スカウト元のギルドID
        public void DeclineGuildScoutProposals(int guild_id)
        {
            // Sends the scouting guild's id. A successful reply can refresh the cached statuses.
            mCommand = Network.Command.DECLINE_GUILD_SCOUT_PROPOSALS;

            // クラスを作成して、送る
            Network.MessageDeclineGuildScoutProposals m = new Network.MessageDeclineGuildScoutProposals(callbackDeclineGuildScoutProposals, guild_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドスカウト申請拒否のリクエストのとき.
        /// </summary>
        private bool callbackDeclineGuildScoutProposals(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.DECLINE_GUILD_SCOUT_PROPOSALS)
            {
                // The cast depends on the id check above.
                Network.MessageDeclineGuildScoutProposals m = (Network.MessageDeclineGuildScoutProposals)message;

                // 成功のとき
                if (message.success)
                {
                    if (m.mGuildStatuses != null)
                    {
                        // The statuses are replaced only when present.
                        mGuildStatuses = m.mGuildStatuses;
                    }
                    // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルド強制脱退申請
        /// </summary>
        /// <param name="user_id"></param>
        /// ユーザID
        public void ForcedWithdrawGuilds(int user_id)
        {
            // Sends the id of the member to remove. mGuildMembers is not changed here, so a later
            // GetGuildUsers is needed to see the new member list.
            mCommand = Network.Command.FORCED_WITHDRAW_GUILDS;

            // クラスを作成して、送る
            Network.MessageForcedWithdrawGuilds m = new Network.MessageForcedWithdrawGuilds(callbackForcedWithdrawGuilds, user_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルド強制脱退申請のリクエストのとき.
        /// </summary>
        private bool callbackForcedWithdrawGuilds(Network.MessageBase message)
        {
            // Returns true only for a successful FORCED_WITHDRAW_GUILDS reply.
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.FORCED_WITHDRAW_GUILDS)
            {
                // 成功のとき
                if (message.success)
                {
                    // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドアイテム一覧取得
        /// </summary>
        public void GetGuildItemStacks(int? category)
        {
            // The category is optional and is passed to the message as it is, including null.
            mCommand = Network.Command.GET_GUILD_ITEM_STACKS;

            // クラスを作成して、送る
            Network.MessageGetGuildItemStacks m = new Network.MessageGetGuildItemStacks(callbackGetGuildItemStacks, category);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドアイテム一覧取得のリクエストのとき.
        /// </summary>
        private bool callbackGetGuildItemStacks(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GET_GUILD_ITEM_STACKS)
            {
                // The cast depends on the id check above.
                Network.MessageGetGuildItemStacks m = (Network.MessageGetGuildItemStacks)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mItems != null)
                    {
                        // The received list is stored first and then sorted in place, so the sort
                        // order is what readers of mGuildItemStacks see.
                        mGuildItemStacks = m.mItems;
                        // 表示順に並び替え.
                        mGuildItemStacks.Sort((GuildItemStack a, GuildItemStack b) =>
                        {
                            // Each comparison looks up the master data for both item ids, so every
                            // item in the list needs an entry in GuildItemsDataManager.
                            var a_data = GuildItemsDataManager.Get(a.guild_item_id);
                            var b_data = GuildItemsDataManager.Get(b.guild_item_id);
                            // Subtracting seq values orders the list in ascending seq. For
                            // example, seq 5 against seq 2 gives 3, which is positive, so the
                            // second item comes first. List.Sort is not stable, so items with
                            // equal seq may appear in any order.
                            return a_data.seq - b_data.seq;
                        });
                    }

                    // データ保存
                    ret = true;
                }
                // 所属じゃないとき
                else if (message.status_code == Network.StatusCode.GUILD_NOT_BELONG)
                {
                    // A not-belong answer is recorded and treated as handled.
                    mNotBelong = true;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドボックスへアイテム送付
        /// </summary>
        public void SendGuildBoxes(int targetType, int targetId, int? cnt)
        {
            // Sends the target type, the target id and an optional count. Its callback changes no
            // cache, so box lists must be refetched afterwards.
            mCommand = Network.Command.SEND_GUILD_BOXES;

            // クラスを作成して、送る
            Network.MessageSendGuildBoxes m = new Network.MessageSendGuildBoxes(callbackSendGuildBoxes, targetType, targetId, cnt);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドボックスへアイテム送付のリクエストのとき.
        /// </summary>
        private bool callbackSendGuildBoxes(Network.MessageBase message)
        {
            // Returns true only for a successful SEND_GUILD_BOXES reply.
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.SEND_GUILD_BOXES)
            {
                // 成功のとき
                if (message.success)
                {
                   // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドボックスのアイテムリスト.
        /// </summary>
        public void GetGuildBoxItems(int? limit, GUILD_BOX_FILTER_TYPE filterType, int? offset)
        {
            // limit and offset may be null. The filter is sent as its int value, for example 2 for
            // ITEM.
            mCommand = Network.Command.GET_GUILD_BOX_ITEMS;

            // クラスを作成して、送る
            Network.MessageGetGuildBoxItems m = new Network.MessageGetGuildBoxItems(callbackGetGuildBoxItems ,limit, (int)filterType, offset);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドボックスのアイテムリストのリクエストのとき.
        /// </summary>
        private bool callbackGetGuildBoxItems(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GET_GUILD_BOX_ITEMS)
            {
                // The cast depends on the id check above.
                Network.MessageGetGuildBoxItems m = (Network.MessageGetGuildBoxItems)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mItems != null)
                    {
                        // The item list is replaced only when present.
                        mItems = m.mItems;
                    }

                    // The total is copied on every success, so a paging UI can use it even when
                    // this page's list is null.
                    mBoxItemTotalCount = m.mTotalCount;

                    // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドボックスのアイテム受け取り
        /// </summary>
        /// <param name="item_id"></param>
        /// id
        public void ReceiveGuildBoxItem(int item_id)
        {
            // Sends the box item id. A successful reply may return the user's updated footballers
            // and teams.
            mCommand = Network.Command.RECEIVE_GUILD_BOX_ITEM;

            // クラスを作成して、送る
            Network.MessageReceiveGuildBoxItem m = new Network.MessageReceiveGuildBoxItem(callbackReceiveGuildBoxItem, item_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドボックスのアイテム受け取りのリクエストのとき.
        /// </summary>
        private bool callbackReceiveGuildBoxItem(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.RECEIVE_GUILD_BOX_ITEM)
            {
                // The cast depends on the id check above.
                Network.MessageReceiveGuildBoxItem m = (Network.MessageReceiveGuildBoxItem)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mUserFootballers != null)
                    {
                        // 取得したデータをクラスに保存
                        mOwnedFootballers = m.mUserFootballers;
                    }
                    // Teams are checked apart from footballers, so either can be updated while the
                    // other keeps its older value.
                    if (m.mUserTeams != null)
                    {
                        mUserTeams = m.mUserTeams;
                    }

                    // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドボックスの送受歴一覧
        /// </summary>
        public void GetGuildBoxHistories(int page, GUILD_BOX_HISTORY_TYPE type)
        {
            // Sends the page and the history type as an int. Its callback stores only the paging
            // values from the reply.
            mCommand = Network.Command.GET_GUILD_BOX_HISTORIES;

            // クラスを作成して、送る
            Network.MessageGetGuildBoxHistories m = new Network.MessageGetGuildBoxHistories(callbackGetGuildBoxHistories, page, (int)type);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドボックスの送受歴一覧のリクエストのとき.
        /// </summary>
        private bool callbackGetGuildBoxHistories(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GET_GUILD_BOX_HISTORIES)
            {
                // The cast depends on the id check above.
                Network.MessageGetGuildBoxHistories m = (Network.MessageGetGuildBoxHistories)message;

                // 成功のとき
                if (message.success)
                {
                    // All three paging values are taken together from the same reply, so they
                    // always describe one response.
                    mNowPage = m.mNowPage;
                    mMaxPage = m.mMaxPage;
                    mCountPerPage = m.mCountPerPage;

                    // データ保存
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドアチーブメントの一覧取得
        /// </summary>
        public void GetGuildAchievements(int? guild_id = null)
        {
            // A null guild id is passed to the message as it is.
            mCommand = Network.Command.GET_GUILD_ACHIEVEMENTS;

            // クラスを作成して、送る
            Network.MessageGetGuildAchievements m = new Network.MessageGetGuildAchievements(callbackGetGuildAchievements, guild_id);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドアチーブメントの一覧取得のリクエストのとき.
        /// </summary>
        private bool callbackGetGuildAchievements(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GET_GUILD_ACHIEVEMENTS)
            {
                // The cast depends on the id check above.
                Network.MessageGetGuildAchievements m = (Network.MessageGetGuildAchievements)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mGuildGetAchievements != null)
                    {
                        // Replaced only when present.
                        mGuildGetAchievements = m.mGuildGetAchievements;
                    }
                    if (m.mGuildAchievementStatuses != null)
                    {
                        // Checked separately from the list above it.
                        mGuildAchievementStatuses = m.mGuildAchievementStatuses;
                    }

                    // データ保存
                    ret = true;
                }
                // 未所属のエラーのとき
                else if (message.status_code == Network.StatusCode.GUILD_NOT_BELONG)
                {
                    // A not-belong answer is recorded and treated as handled.
                    mNotBelong = true;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// ギルドお知らせの一覧取得
        /// </summary>
        public void GetGuildNotices(int? guild_id, int? limit = null, int? offset = null)
        {
            // The guild id is required here as a parameter but may be null. limit and offset
            // default to null.
            mCommand = Network.Command.GET_GUILD_NOTICES;

            // クラスを作成して、送る
            Network.MessageGetGuildNotices m = new Network.MessageGetGuildNotices(callbackGetGuildNotices, guild_id, limit, offset);
            m.Send();

            // 通信中を示す
            m_connect = true;
        }

        /// <summary>
        /// ギルドお知らせの一覧取得のリクエストのとき.
        /// </summary>
        private bool callbackGetGuildNotices(Network.MessageBase message)
        {
            bool ret = false;

            // エラーのとき
            if (message == null)
            {
                return ret;
            }

            // ステータスコードを取得
            mStatusCode = message.status_code;

            // コマンドのチェック
            if (message.id == Network.Command.GET_GUILD_NOTICES)
            {
                // The cast depends on the id check above.
                Network.MessageGetGuildNotices m = (Network.MessageGetGuildNotices)message;

                // 成功のとき
                if (message.success)
                {
                    // nullでないとき
                    if (m.mGuildNotice != null)
                    {
                        // The notice list is replaced only when present.
                        mGuildNotice = m.mGuildNotice;
                    }
                    // Unlike in callbackGetGuild, the total is updated on every success, even when
                    // the list was absent.
                    mNoticeTotalCount = m.mTotalCount;

                    // データ保存
                    ret = true;
                }
                // 未所属のエラーのとき
                else if (message.status_code == Network.StatusCode.GUILD_NOT_BELONG)
                {
                    mNotBelong = true;
                    ret = true;
                }
            }

            // 通信終了
            m_connect = false;

            return ret;
        }

        /// <summary>
        /// データの初期化
        /// </summary>
        private void init()
        {
            // Resets all cached reply data to null, zero or false. It does not touch mCommand,
            // mStatusCode, m_connect or mMasterDownload, so a request already in flight and a
            // pending master download survive a reset.
            mNotBelong = false;
            mGuild = null;
            mGuildInvitingCount = 0;
            // Writes the backing field directly, which has the same effect as using the private
            // setter.
            m_currentGuildCupResult = null;
            mCurrentGuildCupScheduleId = null;
            mGuildMembers = null;
            mGuildInviting = null;
            mGuildInvited = null;
            mGuildJoinCandidates = null;
            mGuildScoutCandidates = null;
            mGuildStatuses = null;
            mGuildScoutUser = null;
            mGuildItemStacks = null;
            mGuildGetAchievements = null;
            mGuildAchievementStatuses = null;
            mGuildNotice = null;
            mNoticeTotalCount = 0;
            m_guild_temp = null;
            mGifts = null;
            mItems = null;
            mBoxItemTotalCount = 0;
            mOwnedFootballers = null;
            mUserTeams = null;
            mNowPage = 0;
            mMaxPage = 0;
            mCountPerPage = 0;
            mMineGuildCupMember = null;
        }

        /// <summary>
        /// 自分のギルドカップ参加情報を探す
        /// </summary>
        public void SearchMineGuildCupMember()
        {
            // Cleared first, so a search that finds nothing leaves null instead of a match from an
            // earlier result.
            mMineGuildCupMember = null;

            // The current user's id is compared against each cup member below. Without user data,
            // nothing is searched.
            UserData userData = GameStateManager.mUserData.mValue;
            if (userData != null)
            {
                if (mCurrentGuildCupResult != null)
                {
                    if (mCurrentGuildCupResult.guild_cup_members != null)
                    {
                        // Each entry and its user are checked for null before comparing, so
                        // missing entries are skipped instead of failing.
                        for (int i = 0; i < mCurrentGuildCupResult.guild_cup_members.Count; i++)
                        {
                            if (mCurrentGuildCupResult.guild_cup_members[i] != null)
                            {
                                if (mCurrentGuildCupResult.guild_cup_members[i].user != null)
                                {
                                    // Stops at the first member whose user id matches. Later
                                    // duplicates are ignored.
                                    if (mCurrentGuildCupResult.guild_cup_members[i].user.user_id == userData.user_id)
                                    {
                                        mMineGuildCupMember = mCurrentGuildCupResult.guild_cup_members[i];
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 引数のスケジュールで今何日目か調べる
        /// </summary>
        /// <param name="schedule_id"></param>
        /// <returns></returns>
        public int GetGuildCupDay(int schedule_id)
        {
            // 準備中の時は初日
            if (schedule_id == 0) { return 1; }

            // Stays 0 when the schedule has no master data or the current time falls in none of
            // the windows below, for example before day 1 starts or after day 7 ends.
            int ret = 0;
            // The schedule's day boundaries come from master data. The time zone type is passed to
            // each time check along with them.
            GuildCupSchedulesData data = GuildCupSchedulesDataManager.Get(schedule_id);
            if (data != null)
            {
                // １日目
                if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_1_start_at, data.day_1_end_at))
                {
                    // Each day answers both for its own window and for the gap before the next day
                    // starts. For example, a time between day_2_end_at and day_3_start_at returns
                    // 2. Checks run in order, so at a shared boundary the earlier window wins.
                    ret = 1;
                }
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_1_end_at, data.day_2_start_at))
                {
                    // The gap after day 1 still counts as day 1 until day 2 starts.
                    ret = 1;
                }
                // ２日目
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_2_start_at, data.day_2_end_at))
                {
                    // Day 2 window.
                    ret = 2;
                }
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_2_end_at, data.day_3_start_at))
                {
                    // The gap after day 2 counts as day 2.
                    ret = 2;
                }
                // ３日目
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_3_start_at, data.day_3_end_at))
                {
                    // Day 3 window.
                    ret = 3;
                }
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_3_end_at, data.day_4_start_at))
                {
                    // The gap after day 3 counts as day 3.
                    ret = 3;
                }
                // ４日目
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_4_start_at, data.day_4_end_at))
                {
                    // Day 4 window.
                    ret = 4;
                }
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_4_end_at, data.day_5_start_at))
                {
                    // The gap after day 4 counts as day 4.
                    ret = 4;
                }
                // ５日目
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_5_start_at, data.day_5_end_at))
                {
                    // Day 5 window.
                    ret = 5;
                }
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_5_end_at, data.day_6_start_at))
                {
                    // The gap after day 5 counts as day 5.
                    ret = 5;
                }
                // ６日目
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_6_start_at, data.day_6_end_at))
                {
                    // Day 6 window.
                    ret = 6;
                }
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_6_end_at, data.day_7_start_at))
                {
                    // The gap after day 6 counts as day 6.
                    ret = 6;
                }
                // ７日目
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_7_start_at, data.day_7_end_at))
                {
                    // Day 7 has no following gap check, so time after day_7_end_at falls through
                    // and returns 0.
                    ret = 7;
                }
            }

            return ret;
        }

        /// <summary>
        /// 今がギルドカップの表示タイミングか(前日結果表示タイミングでTrue)
        /// </summary>
        /// <param name="schedule_id"></param>
        /// <returns></returns>
        public bool GetGuildCupInterval(int schedule_id)
        {
            // Walks the same windows as GetGuildCupDay but returns true only in the gaps between
            // days. In-day times, times outside all windows and a missing schedule all give false.
            // Unlike GetGuildCupDay, there is no special case for schedule id 0.
            bool ret = false;

            GuildCupSchedulesData data = GuildCupSchedulesDataManager.Get(schedule_id);
            if (data != null)
            {
                // １日目時間内は False
                if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_1_start_at, data.day_1_end_at))
                {
                    // A time inside day 1 gives false.
                    ret = false;
                }
                // それ以外の時間(間隔中はTrue)
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_1_end_at, data.day_2_start_at))
                {
                    // The gap between days 1 and 2 gives true.
                    ret = true;
                }
                // ２日目時間内は False
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_2_start_at, data.day_2_end_at))
                {
                    // A time inside day 2 gives false.
                    ret = false;
                }
                // それ以外の時間(間隔中はTrue)
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_2_end_at, data.day_3_start_at))
                {
                    // The gap between days 2 and 3 gives true.
                    ret = true;
                }
                // ３日目時間内は False
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_3_start_at, data.day_3_end_at))
                {
                    // A time inside day 3 gives false.
                    ret = false;
                }
                // それ以外の時間(間隔中はTrue)
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_3_end_at, data.day_4_start_at))
                {
                    // The gap between days 3 and 4 gives true.
                    ret = true;
                }
                // ４日目時間内は False
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_4_start_at, data.day_4_end_at))
                {
                    // A time inside day 4 gives false.
                    ret = false;
                }
                // それ以外の時間(間隔中はTrue)
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_4_end_at, data.day_5_start_at))
                {
                    // The gap between days 4 and 5 gives true.
                    ret = true;
                }
                // ５日目時間内は False
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_5_start_at, data.day_5_end_at))
                {
                    // A time inside day 5 gives false.
                    ret = false;
                }
                // それ以外の時間(間隔中はTrue)
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_5_end_at, data.day_6_start_at))
                {
                    // The gap between days 5 and 6 gives true.
                    ret = true;
                }
                // ６日目時間内は False
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_6_start_at, data.day_6_end_at))
                {
                    // A time inside day 6 gives false.
                    ret = false;
                }
                // それ以外の時間(間隔中はTrue)
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_6_end_at, data.day_7_start_at))
                {
                    // The gap between days 6 and 7 gives true.
                    ret = true;
                }
                // ７日目時間内は False
                else if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_7_start_at, data.day_7_end_at))
                {
                    // A time inside day 7 gives false. Nothing after day 7 is checked, so it stays
                    // false.
                    ret = false;
                }
            }

            // false is also returned when no master data exists for the schedule id.
            return ret;
        }

        /// <summary>
        /// 今日の終了時間/最終日の終了時間 を取る
        /// </summary>
        /// <param name="schedule_id"></param>
        /// <returns></returns>
        public TimeSpan GetLimitTime(int schedule_id, bool last = false)
        {
            // Stays a zero TimeSpan when the schedule is missing or when no case below matches.
            TimeSpan ret = new TimeSpan(0);
            GuildCupSchedulesData data = GuildCupSchedulesDataManager.Get(schedule_id);
            if (data != null)
            {
                // With last set, the end of day 7 is used whatever the current day. Otherwise the
                // end of the current day is used.
                if (last)
                {
                    // 最終日終了時間
                    GameStateManager.IsWithinTheTime(data.time_zone_type, null, data.day_7_end_at, out ret);
                }
                else
                {
                    // 今日の終了日付
                    GuildCupSchedulesData.DAY day = (GuildCupSchedulesData.DAY)GetGuildCupDay(schedule_id);
                    // Each case uses the overload with a null start and the day's end time. Its
                    // bool result is ignored, and only the TimeSpan it writes to ret is kept.
                    switch (day)
                    {
                        case GuildCupSchedulesData.DAY._1:
                            GameStateManager.IsWithinTheTime(data.time_zone_type, null, data.day_1_end_at, out ret);
                            break;
                        case GuildCupSchedulesData.DAY._2:
                            GameStateManager.IsWithinTheTime(data.time_zone_type, null, data.day_2_end_at, out ret);
                            break;
                        case GuildCupSchedulesData.DAY._3:
                            GameStateManager.IsWithinTheTime(data.time_zone_type, null, data.day_3_end_at, out ret);
                            break;
                        case GuildCupSchedulesData.DAY._4:
                            GameStateManager.IsWithinTheTime(data.time_zone_type, null, data.day_4_end_at, out ret);
                            break;
                        case GuildCupSchedulesData.DAY._5:
                            GameStateManager.IsWithinTheTime(data.time_zone_type, null, data.day_5_end_at, out ret);
                            break;
                        case GuildCupSchedulesData.DAY._6:
                            GameStateManager.IsWithinTheTime(data.time_zone_type, null, data.day_6_end_at, out ret);
                            break;
                        case GuildCupSchedulesData.DAY._7:
                            GameStateManager.IsWithinTheTime(data.time_zone_type, null, data.day_7_end_at, out ret);
                            break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// guild cupマスター自動ダウンロード後の挙動。ダウンロード成功でメッセージを出し強制タイトルへ。
        /// </summary>
        public void MasterDownload()
        {
            // Runs only after a GetGuild reply started a master update and setup reports success.
            // The flag is lowered at once, so the dialog below appears at most once per download.
            // If setup has not succeeded yet, the flag stays up and a later call tries again.
            if (mMasterDownload && GameTotalDataManager.mInstance.IsSetupSuccess()) {
                mMasterDownload = false;
                // データダウンロード成功
                if (GameTotalDataManager.mInstance.mIsDlAstMaster) {
                    // Shows an OK-only dialog with the localized version-up message. Its callback
                    // decides what happens next.
                    DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02"), BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result) {
                        // OK
                        if (result == 0) {
                            // A result of 0 from the OK button sends the game back to the title
                            // screen, which is how newly downloaded master data comes into use.
                            GameStateManager.GotoTitle(false, false);
                        }
                    }, true, null, false);
                }
            }
        }
    }
}
