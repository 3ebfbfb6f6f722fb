/*
 * Keeps the client's arena state in one MonoBehaviour singleton: the ticket count, the cached
 * opponent list and selected opponent, and a record of the last practice-match list request.
 * GetArenaInfo first refreshes master data versions and loads the arena tables, then asks the
 * Messenger for arena info. Most static queries below read that stored response and return false,
 * 0, None or default until it exists. Queries that depend on the player's class, and the filling
 * of NPC opponents, look up the current class in ArenaClassesDataManager, so they only give
 * results once both the arena info and the class table are loaded.
 */
using System;
using System.Linq;
using A;
using DataBase;
using UnityEngine;

namespace Arena
{
    /// <summary>
    /// アリーナデータを保持するデータマネージャクラス
    /// </summary>
    public class ArenaDataManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; Instance reads it and builds a new GameObject
        /// whenever it is null.
        /// </summary>
        private static ArenaDataManager s_instance;

        /// <summary>
        /// May be null when not assigned in the Inspector; read it through mMessenger, which
        /// creates one on demand.
        /// </summary>
        [SerializeField] private Messenger m_messenger;

        /// <summary>
        /// Only written by SetArenaTicket; HasRequiredArenaTicket compares it against the cost for
        /// a match type.
        /// </summary>
        [SerializeField] private int m_arenaTicket;

        /// <summary>
        /// Holds the fetched opponent list, the selected opponent, the league type and the ranking
        /// id. It is null until SetCachedOpponentData or one of the private list setters runs, and
        /// every reader below checks for null.
        /// </summary>
        [SerializeField] private CachedOpponentData m_cachedOpponentData;

        [SerializeField] private Opponent m_opponent;

        /// <summary>
        /// Null means no practice-match list has been recorded; ClearPracticeMatchOpponentsHistory
        /// sets it back to null, and the getters then return 0 or default.
        /// </summary>
        [SerializeField] private PracticeMatchOpponentsHistory m_practiceMatchOpponentsHistory;
        
        public static int MAX_CLASS_NEED_ARENA_CLASS_GUIDE = 0;

        public static ArenaDataManager Instance
        {
            get
            {
                // Returns the existing singleton when set. Otherwise it makes a new GameObject and
                // adds this component; Unity runs Awake during AddComponent, which stores the new
                // component in s_instance, so the value returned at the end is the component just
                // added.
                if (s_instance != null)
                {
                    return s_instance;
                }

                var go = new GameObject();
                var component = go.AddComponent<ArenaDataManager>();
                go.name = component.GetType().Name;
                CommonObject.Instance.Attach(go);

                return s_instance;
            }
        }

        public Messenger mMessenger
        {
            get
            {
                // Creates a Messenger on first access when none is assigned, so callers of this
                // property do not get null.
                if (m_messenger == null)
                {
                    m_messenger = new Messenger();
                }

                return m_messenger;
            }
            private set { m_messenger = value; }
        }

        public int mArenaTicket
        {
            get { return m_arenaTicket; }
            private set { m_arenaTicket = value; }
        }

        public void SetArenaTicket(int arena_ticket)
        {
            mArenaTicket = arena_ticket;
        }

        public CachedOpponentData mCachedOpponentData
        {
            get { return m_cachedOpponentData; }
            private set { m_cachedOpponentData = value; }
        }

        /// <summary>
        /// Call this after arena info has arrived: SetNpcCachedOpponent needs the player's class
        /// data, and without it NPC entries are left without an opponent.
        /// </summary>
        public void SetCachedOpponentData(CachedOpponentData cached_opponent_data)
        {
            mCachedOpponentData = cached_opponent_data;

            // NPCチーム情報をセットする
            SetNpcCachedOpponent(mCachedOpponentData);
        }

        public ArenaOpponentList mCachedOpponentList
        {
            get
            {
                if (mCachedOpponentData == null)
                {
                    return null;
                }

                return mCachedOpponentData.arena_opponent_list;
            }
            private set
            {
                // The setter creates an empty CachedOpponentData first, so it can store the list
                // even when nothing was cached yet.
                if (mCachedOpponentData == null)
                {
                    mCachedOpponentData = new CachedOpponentData();
                }

                mCachedOpponentData.arena_opponent_list = value;
            }
        }

        public ArenaOpponent mCachedSelectedOpponent
        {
            get
            {
                if (mCachedOpponentData == null)
                {
                    return null;
                }

                return mCachedOpponentData.selected_arena_opponent;
            }
            private set
            {
                // Same on-demand creation as the list setter, so the selected opponent can be
                // stored without any prior cached data.
                if (mCachedOpponentData == null)
                {
                    mCachedOpponentData = new CachedOpponentData();
                }

                mCachedOpponentData.selected_arena_opponent = value;
            }
        }

        public Messenger.ResponseArenaInfo mResponseArenaInfo
        {
            // Null until the messenger has stored an arena info response; HasArenaInfo tests
            // exactly this.
            get { return mMessenger.mResponseArenaInfo; }
        }

        public Opponent mOpponent
        {
            get { return m_opponent; }
            private set { m_opponent = value; }
        }

        /// <summary>
        /// Stores the opponent as given; nothing here checks it with IsEnableOpponent.
        /// </summary>
        public void SetOpponent(Opponent opponent)
        {
            mOpponent = opponent;
        }

        /// <summary>
        /// A plain auto-property with no [SerializeField] backing field, unlike the fields above,
        /// so the Inspector does not set it.
        /// </summary>
        public bool mIsFinishedCurrentRankingMatch { get; set; }

        public PracticeMatchOpponentsHistory mPracticeMatchOpponentsHistory
        {
            get { return m_practiceMatchOpponentsHistory; }
            private set { m_practiceMatchOpponentsHistory = value; }
        }

        /// <summary>
        /// 練習試合のプレイヤーリストを作成したときのランキング番号を返す
        /// プレイヤーリストを作成していない場合 0 を返す
        /// </summary>
        public static int GetPracticeMatchOpponentsHistoryArenaRankingId()
        {
            // Goes through Instance, so a call made before any manager exists creates one and then
            // returns 0.
            if (Instance.mPracticeMatchOpponentsHistory == null)
            {
                return 0;
            }

            return Instance.mPracticeMatchOpponentsHistory.m_ArenaRankingId;
        }
        
        /// <summary>
        /// 指定したランキング番号で練習試合のプレイヤーリストを作成したという記録をする
        /// </summary>
        public static void SetPracticeMatchOpponentsHistoryArenaRankingId(int arena_ranking_id)
        {
            // Either setter creates the history record on demand. A record set only through this
            // method keeps default search values, and one set only through the search-values
            // setter keeps ranking id 0.
            if (Instance.mPracticeMatchOpponentsHistory == null)
            {
                Instance.mPracticeMatchOpponentsHistory = new PracticeMatchOpponentsHistory();
            }

            Instance.mPracticeMatchOpponentsHistory.m_ArenaRankingId = arena_ranking_id;
        }
        
        /// <summary>
        /// 検索画面で決定した検索条件を返す
        /// プレイヤーリストを作成していない場合 default を返す
        /// </summary>
        public static ArenaOpponentSearchDialog.ResultSelectedValues GetPracticeMatchOpponentsHistorySearchResultSelectedValues()
        {
            if (Instance.mPracticeMatchOpponentsHistory == null)
            {
                return default(ArenaOpponentSearchDialog.ResultSelectedValues);
            }

            return Instance.mPracticeMatchOpponentsHistory.m_SearchResultSelectedValues;
        }

        /// <summary>
        /// 指定した検出条件で練習試合のプレイヤーリストを作成したという記録をする
        /// </summary>
        public static void SetPracticeMatchOpponentsHistorySearchResultSelectedValues(ArenaOpponentSearchDialog.ResultSelectedValues search_result_selected_values)
        {
            if (Instance.mPracticeMatchOpponentsHistory == null)
            {
                Instance.mPracticeMatchOpponentsHistory = new PracticeMatchOpponentsHistory();
            }

            Instance.mPracticeMatchOpponentsHistory.m_SearchResultSelectedValues = search_result_selected_values;
        }

        public static void ClearPracticeMatchOpponentsHistory()
        {
            // Writes the field directly rather than through the private setter; the effect is the
            // same.
            Instance.m_practiceMatchOpponentsHistory = null;
        }

        /// <summary>
        /// 練習試合のプレイヤーリスト作成履歴
        /// </summary>
        [Serializable]
        public class PracticeMatchOpponentsHistory
        {
            /// <summary>
            /// プレイヤーリストを作成したときのランキング番号
            /// </summary>
            public int m_ArenaRankingId;

            /// <summary>
            /// 検索画面で決定した検索条件
            /// </summary>
            public ArenaOpponentSearchDialog.ResultSelectedValues m_SearchResultSelectedValues;
        }

        private void Awake()
        {
            // Keeps the first instance. A later duplicate removes its own component with
            // Destroy(this), which leaves that duplicate's GameObject in place.
            if (s_instance == null)
            {
                s_instance = this;
            }
            else if (s_instance != this)
            {
                Destroy(this);
                return;
            }
        }

        void OnDestroy()
        {
            // Clearing the reference lets the next Instance access build a fresh manager instead
            // of returning a destroyed one.
            if (s_instance == this)
            {
                s_instance = null;
            }
        }
        
        /// <summary>
        /// アリーナ情報取得のメッセージを投げる
        /// </summary>
        public void GetArenaInfo(Messenger.CallbackAfterMessage callback)
        {
            var keys = SceneDefine.m_MasterCheckList[99];

            // On success the callback rebuilds all master data from the returned version list,
            // loads the arena tables, then sends the arena info request with the caller's callback.
            // Any other result returns false and no arena info request is made here.
            var api_method = new Network.MessageGetVersions(message => {
                if (message.IsSuccess())
                {
                    GameTotalDataManager.GetInstance().SetupAll(((Network.MessageGetVersions)message).mVersionsList);
                    masterDataSetup();
                    mMessenger.GetArenaInfo(callback);
                    return true;
                }
                return false;
            }, keys, false);

            // Only the version request is sent here. The arena info request is issued from inside
            // the callback above, so its result reaches the caller through callback and is not
            // ready when this method returns.
            api_method.Send();
        }

        public void masterDataSetup()
        {
            // Each of the four arena tables is loaded only if it is not set up yet, so repeated
            // calls skip tables already set up. ArenaClassesDataManager must be loaded here before
            // GetArenaClassData and SetNpcArenaOpponent can find class data.
            if (!ArenaClassesDataManager.IsSetup())
            {
                ArenaClassesDataManager.Instance.Load(-1);
            }

            if (!ArenaClassAwardsDataManager.IsSetup())
            {
                ArenaClassAwardsDataManager.Instance.Load(-1);
            }

            if (!ArenaFormationLayoutDataManager.IsSetup())
            {
                ArenaFormationLayoutDataManager.Instance.Load(-1);
            }

            if (!ArenaNpcClubDataManager.IsSetup())
            {
                ArenaNpcClubDataManager.Instance.Load(-1);
            }
        }

        /// <summary>
        /// アリーナ情報を持っているかどうか
        /// </summary>
        public static bool HasArenaInfo()
        {
            // Every query below that reads mResponseArenaInfo checks this first and returns its
            // fallback value when there is no response.
            return Instance.mMessenger.mResponseArenaInfo != null && true;
        }

        /// <summary>
        /// アリーナクラスデータを取得する
        /// </summary>
        public static ArenaClassData GetArenaClassData()
        {
            if (!HasArenaInfo())
            {
                return null;
            }

            // Looks up class data with the player's class level taken from the arena response as
            // the key.
            return ArenaClassesDataManager.GetDataByLevel(Instance.mResponseArenaInfo.m_Class);
        }

        /// <summary>
        /// ランキングクラスかどうか
        /// </summary>
        public static bool IsRankingClass()
        {
            var class_data = GetArenaClassData();
            if (class_data == null)
            {
                return false;
            }

            // The flags are stored as ints; any non-zero value counts as set, and missing class
            // data counts as not set.
            return class_data.ranking_flag != 0 && true;
        }

        /// <summary>
        /// 最高クラスかどうか
        /// </summary>
        public static bool IsTopClass()
        {
            var class_data = GetArenaClassData();
            if (class_data == null)
            {
                return false;
            }

            return class_data.top_level_flag != 0 && true;
        }

        /// <summary>
        /// 表示が必要か
        /// </summary>
        public static bool IsNeedArenaClassGuideClass()
        {
            if (!HasArenaInfo())
            {
                // Without arena info this answers true, so the guide counts as needed. Otherwise
                // classes 2 and below need it: class 1 or 2 gives true, class 3 gives false.
                return true;
            }

            return (Instance.mResponseArenaInfo.m_Class <= 2) && true;
        }

        /// <summary>
        /// ランキングを開催しているかどうか
        /// </summary>
        public static bool IsOpenRanking()
        {
            if (!HasArenaInfo())
            {
                return false;
            }

            // A ranking id of 0 or below means no ranking is being held.
            return Instance.mMessenger.mResponseArenaInfo.m_CurrentRankingId > 0 && true;
        }

        /// <summary>
        /// 次回ランキングの参加可能期間かどうか
        /// </summary>
        public static bool IsNextRankingEntryPeriod()
        {
            if (!HasArenaInfo())
            {
                return false;
            }

            // As with the class flags, any non-zero value means the entry period is open.
            return Instance.mMessenger.mResponseArenaInfo.m_NextRankingEntryPeriodFlag != 0 && true;
        }

        /// <summary>
        /// 次回ランキングのIDを持っているかどうか
        /// </summary>
        public static bool HasNextRanking()
        {
            if (!HasArenaInfo())
            {
                return false;
            }

            return Instance.mMessenger.mResponseArenaInfo.m_NextRankingId > 0 && true;
        }

        /// <summary>
        /// ランキングマッチにエントリーできるか
        /// </summary>
        public static bool CanEntryRankingMatch()
        {
            if (!HasArenaInfo())
            {
                return false;
            }

            // The two entry checks read separate int flags from the response; non-zero means entry
            // is allowed.
            return Instance.mMessenger.mResponseArenaInfo.m_CanEntryRanking != 0 && true;
        }

        /// <summary>
        /// 昇格マッチにエントリーできるか
        /// </summary>
        public static bool CanEntryPromotionMatch()
        {
            if (!HasArenaInfo())
            {
                return false;
            }

            return Instance.mMessenger.mResponseArenaInfo.m_CanEntryPromotion != 0 && true;
        }

        /// <summary>
        /// 昇格必須ポイントを返す
        /// </summary>
        public static int GetPromotionNeedPoint()
        {
            if (!HasArenaInfo())
            {
                return 0;
            }

            var class_data = GetArenaClassData();
            if (class_data == null)
            {
                return 0;
            }

            // Example: need_point 100 and league point 40 give 60. League point 130 gives -30,
            // which Mathf.Max raises to 0, so a player already past the threshold never sees a
            // negative value.
            var need_point = class_data.need_point - Instance.mResponseArenaInfo.m_LeaguePoint;
            return Mathf.Max(0, need_point);
        }

        /// <summary>
        /// 指定したリーグ種別に必要なアリーナチケット数
        /// </summary>
        public static int GetRequiredArenaTicket(GameStateManager.ArenaMatchType arena_match_type)
        {
            // Practice is free. League and Ranking cost the current class's cost. Any other match
            // type, or missing class data, needs 0 tickets.
            switch (arena_match_type)
            {
                case GameStateManager.ArenaMatchType.Practice:
                    return 0;
                case GameStateManager.ArenaMatchType.League:
                case GameStateManager.ArenaMatchType.Ranking:
                    var class_data = GetArenaClassData();
                    if (class_data == null)
                    {
                        return 0;
                    }

                    return class_data.cost;
            }
            
            return 0;
        }

        /// <summary>
        /// 指定したリーグ種別に必要なアリーナチケットを所有しているか
        /// </summary>
        public static bool HasRequiredArenaTicket(GameStateManager.ArenaMatchType arena_match_type)
        {
            // Example: 3 tickets against a cost of 5 gives false. When 0 tickets are required, any
            // count of 0 or more passes.
            if (Instance.mArenaTicket < GetRequiredArenaTicket(arena_match_type))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 取得済み対戦相手リストを持っている
        /// </summary>
        public static bool HasCachedOpponentList()
        {
            // An empty list counts the same as a missing one.
            if (Instance.mCachedOpponentList == null || Instance.mCachedOpponentList.arena_opponents == null ||
                Instance.mCachedOpponentList.arena_opponents.Count <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 取得済み選択した対戦相手を持っている
        /// </summary>
        public static bool HasCachedSelectedOpponent()
        {
            // An NPC selection only counts once SetNpcArenaOpponent has filled its opponent,
            // because IsEnableOpponent rejects a null opponent.
            if (Instance.mCachedSelectedOpponent == null ||
                !IsEnableOpponent(Instance.mCachedSelectedOpponent.opponent))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ランキング確定時報酬を持っている
        /// </summary>
        public static bool HasLastRankingAwards()
        {
            if (!HasArenaInfo())
            {
                return false;
            }

            // Only the presence of the award object matters; its contents are not inspected here.
            if (Instance.mMessenger.mResponseArenaInfo.m_LastRankingAwards == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// クラス確定時報酬を持っている
        /// </summary>
        public static bool HasLastEntryAwards()
        {
            if (!HasArenaInfo())
            {
                return false;
            }

            if (Instance.mMessenger.mResponseArenaInfo.m_LastEntryAwards == null)
            {
                return false;
            }

            return true;
        }

        public static GameStateManager.ArenaMatchType CastArenaMatchType(int arena_match_type)
        {
            // Values not defined in ArenaMatchType become None rather than an out-of-range enum
            // value, so the switches that use the result fall to their default branch.
            if (!Enum.IsDefined(typeof(GameStateManager.ArenaMatchType), arena_match_type))
            {
                return GameStateManager.ArenaMatchType.None;
            }

            return (GameStateManager.ArenaMatchType)arena_match_type;
        }

        /// <summary>
        /// 取得済みリーグ種別を返す
        /// </summary>
        public static GameStateManager.ArenaMatchType GetCachedLeagueType()
        {
            if (Instance.mCachedOpponentData == null)
            {
                return GameStateManager.ArenaMatchType.None;
            }

            // league_type is stored as an int; passing it through CastArenaMatchType makes unknown
            // values read as None.
            return CastArenaMatchType(Instance.mCachedOpponentData.league_type);
        }

        /// <summary>
        /// 取得済みランキングアリーナIDを返す
        /// </summary>
        public static int GetCachedArenaRankingID()
        {
            if (Instance.mCachedOpponentData == null)
            {
                return 0;
            }

            return Instance.mCachedOpponentData.arena_ranking_id;
        }

        /// <summary>
        /// 対戦相手
        /// </summary>
        public static bool IsEnableArenaOpponent(ArenaOpponent arena_opponent)
        {
            // Stricter than IsEnableOpponent: the entry also needs a match_result.
            if (arena_opponent == null || !IsEnableOpponent(arena_opponent.opponent) ||
                arena_opponent.match_result == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 対戦相手
        /// </summary>
        public static bool IsEnableOpponent(Opponent opponent)
        {
            // All four parts must be present; any null part makes the opponent unusable.
            if (opponent == null || opponent.other_user == null || opponent.user_team == null ||
                opponent.user_footballers == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors the int status in mArenaRankingData; NONE stands for missing ranking data or an
        /// unknown status.
        /// </summary>
        public enum ArenaRankingStatus
        {
            NONE = -1,
            OPEN = 0,
            COUNTING = 1,
        }

        public static bool HasArenaRankingData()
        {
            return Instance.mMessenger.mArenaRankingData != null && true;
        }

        /// <summary>
        /// 今日の対戦成績を返す
        /// </summary>
        public static int GetTotalTodayMatchResult()
        {
            if (!HasArenaInfo())
            {
                return 0;
            }

            if (Instance.mMessenger.mResponseArenaInfo.m_TodayMatchResult == null)
            {
                return 0;
            }

            // Example: 2 wins, 1 loss and 0 draws give 3 matches played today.
            return Instance.mMessenger.mResponseArenaInfo.m_TodayMatchResult.win +
                   Instance.mMessenger.mResponseArenaInfo.m_TodayMatchResult.lose +
                   Instance.mMessenger.mResponseArenaInfo.m_TodayMatchResult.draw;
        }

        /// <summary>
        /// Compared against the int opponent_type field of ArenaOpponent; only NPC entries get
        /// their opponent built locally.
        /// </summary>
        public enum ArenaOpponentType
        {
            /// <summary>
            /// プレイヤー
            /// </summary>
            PC = 1,

            /// <summary>
            /// NPC
            /// </summary>
            NPC = 2,
        }

        /// <summary>
        /// NPCチームをセットする
        /// </summary>
        public static void SetNpcCachedOpponent(CachedOpponentData cached_opponent_data)
        {
            if (cached_opponent_data == null)
            {
                return;
            }

            // Both the list and the selected opponent are handled, since either may hold NPC
            // entries that arrive without opponent details.
            if (cached_opponent_data.arena_opponent_list != null &&
                cached_opponent_data.arena_opponent_list.arena_opponents != null)
            {
                // 敵チームリスト
                foreach (var arena_opponent in cached_opponent_data.arena_opponent_list.arena_opponents)
                {
                    SetNpcArenaOpponent(arena_opponent);
                }
            }

            // 選択中の敵チーム
            if (cached_opponent_data.selected_arena_opponent != null)
            {
                SetNpcArenaOpponent(cached_opponent_data.selected_arena_opponent);
            }
        }

        /// <summary>
        /// NPCチームをセットする
        /// </summary>
        public static void SetNpcArenaOpponent(ArenaOpponent arena_opponent)
        {
            // Class data is checked first. Without arena info or class data nothing is filled, and
            // a later call can fill the entry once they exist.
            var arena_class_data = GetArenaClassData();
            if (arena_class_data == null)
            {
                return;
            }

            // 敵チーム情報
            if (arena_opponent == null || arena_opponent.opponent_type != (int)ArenaOpponentType.NPC)
            {
                return;
            }

            // An opponent that is already set is left alone, so running SetNpcCachedOpponent
            // again, or reaching an entry that is both listed and selected, does not rebuild it.
            if (arena_opponent.opponent != null)
            {
                return;
            }

            // The NPC team is built from the player's current class and the entry's opponent_id,
            // so it reflects the class at the time of this call.
            arena_opponent.opponent = ArenaClassesDataManager.GetOpponent(arena_class_data,
                ArenaClassesDataManager.ArenaNpcType.Npc, arena_opponent.opponent_id);
        }

        /// <summary>
        /// ランキング確定時報酬または確定時報酬が発行されている地域か
        /// ランキングが開催中の地域はLast系の情報を保持してないためfalseを返す
        /// </summary>
        public static bool IsTargetConfirmEntryAward()
        {
            // Each check returns false early: no arena info, not a ranking class, outside the next
            // ranking entry period, an entry award ranking id equal to the next ranking id, or a
            // cached league type other than Practice or League.
            if (!HasArenaInfo())
            {
                return false;
            }

            var res = Instance.mMessenger.mResponseArenaInfo;
            if (!IsRankingClass())
            {
                return false;
            }

            if (!IsNextRankingEntryPeriod())
            {
                return false;
            }

            // Equal ids, for example both 5, give false.
            if (res.m_LastEntryAwardRankingId == res.m_NextRankingId)
            {
                return false;
            }

            // With no cached opponent data the league type is None, which falls to the default
            // branch and gives false.
            switch (GetCachedLeagueType())
            {
                case GameStateManager.ArenaMatchType.Practice:
                case GameStateManager.ArenaMatchType.League:
                    break;
                default:
                    return false;
            }

            return true;
        }

        public static ArenaRankingStatus GetArenaRankingStatus()
        {
            if (!HasArenaRankingData())
            {
                return ArenaRankingStatus.NONE;
            }

            // Any status other than 0 or 1 maps to NONE, the same result as having no ranking
            // data.
            switch (Instance.mMessenger.mArenaRankingData.status)
            {
                case (int)ArenaRankingStatus.OPEN:
                    return ArenaRankingStatus.OPEN;
                case (int)ArenaRankingStatus.COUNTING:
                    return ArenaRankingStatus.COUNTING;
                default:
                    return ArenaRankingStatus.NONE;
            }
        }
    }
}
