/*
 * TeamManager is a singleton MonoBehaviour that builds and keeps two Team GameObjects: the user's
 * own team and the current opponent, each filled with Player avatars. Start runs LoadPlayerTeam.
 * That coroutine reads the deck selected in mEditTeam and the owned-footballer table in
 * GameStateManager, then creates the goalkeeper, ten field players, up to seven bench players (cup
 * helpers can take the leading bench slots) and the reserves. It then assigns roles, positions,
 * uniform numbers and kits, and applies field effects and passive skills. InitOpposingTeam takes
 * the Team registered by InstantiateOpposingTeam or InstantiateNPCTeam and, through
 * LoadOpposingTeam, builds it from a user opponent's data or from NPC club master data. The
 * remaining members edit the reserve list, rearrange existing avatars when the deck changes
 * (SwitchPlayerTeam), and answer status queries about owned footballers. Position IDs follow one
 * layout throughout: field players 0 to 9, bench 10 to 16, reserves from 17.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using A;
using Arena;
using PlayerSort;
using PlayerAvatar;
using FormationMenu;
using DataBase;

public class TeamManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for mPlayerTeam. LoadPlayerTeam creates it on first use and reuses it
    /// afterwards, so later loads can reuse avatars already attached to it. DestroyManager resets
    /// and clears it.
    /// </summary>
    private Team m_playerTeam;
    /// <summary>
    /// Backing field for mOpposingTeam. InitOpposingTeam takes it from the static FindOpposingTeam,
    /// and DestroyOpposingTeam clears it.
    /// </summary>
    private Team m_opposingTeam;
    /// <summary>
    /// Team currently on display. ChangeFormation only acts while this is the player team, and
    /// DestroyOpposingTeam points it back to the player team when it was showing the opponent.
    /// </summary>
    private Team m_nowShowing;

    /// <summary>
    /// Static switch read by InitOpposingTeam: when no TheGame is passed and this is true, the
    /// opposing team is still loaded, so its club can be shown outside a match.
    /// </summary>
    public static bool mOtherClubInfo = false;

    public Transform eAnchor;
    public float eAdjuster;

    /// <summary>
    /// Body textures for the opponent's field players and keeper. LoadOpposingTeam fills them
    /// before any opposing avatar is created, and the LoadOpposing and LoadNPC methods copy them
    /// into each avatar's uniform info, so they must be set first.
    /// </summary>
    private Color32[] m_opponentFieldBodyTextures;
    private Color32[] m_opponentKeeperBodyTextures;

    /// <summary>
    /// Set by LoadPlayerTeam for cup-helper match types, from the count of own bench slots left
    /// unfilled plus any listed reserves. LoadOpposingTeam later passes the value it holds at that
    /// moment to NpcParamCorrection, so its effect depends on the player team being loaded first.
    /// </summary>
    public int m_NpcParamCorrectionSeed;

    /// <summary>
    /// Source of the TeamData used by LoadPlayerTeam, SwitchPlayerTeam and ApplyFieldEffect through
    /// m_CurrentTeamData; LoadDefaultPlayerTeam switches it back to the main deck.
    /// </summary>
    public EditTeamData     mEditTeam = new EditTeamData();

    /// <summary>
    /// Callback for LoadPlayer: it receives the created Player, or null when the footballer data or
    /// its common data is missing.
    /// </summary>
    public delegate void CallbackLoadPlayer(Player player);

    /// <summary>チームの枠（GK・フィールド10人・控え7人）。End がチームに入る人数</summary>
    public enum eTeamSlot
    {
        /// <summary>
        /// Values are start indices in an 18-slot layout: the keeper at 0, field players at 1 to 10
        /// and bench players at 11 to 17, so End equals 1 + 10 + 7.
        /// </summary>
        GoalKeeper = 0,
        FieldPlayer = 1,
        SubPlayer = 11,
        End = 18,
    }

    /// <summary>
    /// One entry in the lists LoadPlayerTeam builds. For bench entries, id is the bench slot index,
    /// and also the cup-helper index when friend is true. PlayerID is the owned footballer id, or
    /// -1 for a helper. helperData is only read for reserve entries.
    /// </summary>
    public class playerIdData
    {
        public int id;
        public long PlayerID;
        public bool friend;
        public bool reserves;
        public CupHelper helperData;
    }

    //----------------------------------------------------------------/
    //  TeamManagerのインスタンス
    private static TeamManager m_instance = null;

    /// <summary>
    /// Accessing this creates the manager on demand through GetInstance; use IsExistInstance to
    /// test without creating one.
    /// </summary>
    public static TeamManager mInstance
    {
        get
        {
            return GetInstance();
        }
    }

    public static bool IsExistInstance
    {
        get
        { return m_instance != null; }
    }

    //  インスタンスを返す
    public static TeamManager GetInstance()
    {
        // When no manager exists, a new GameObject gets the component. Unity runs Awake during
        // AddComponent on an active object, and Awake sets m_instance, so the return below sees
        // the new instance.
        if (m_instance == null)
        {
            GameObject obj = new GameObject();
            obj.AddComponent<TeamManager>();
            obj.name = "TeamManager";
        }

        return m_instance;
    }

    //  マネージャの破棄
    public static void DestroyManager()
    {
        // Returns at once when no manager exists, so a second call does nothing.
        if (m_instance == null)
            return;

        // The opponent is torn down first; this also moves mNowShowing back to the player team if
        // it was showing the opponent.
        m_instance.DestroyOpposingTeam();

        Team teamObj = m_instance.mPlayerTeam;

        if (teamObj != null)
        {
            // Players are reset before the reference is dropped, so their objects are released
            // while the Team can still reach them.
            teamObj.ResetTeamAndPlayers();
            m_instance.m_playerTeam = null;
        }

        //  フォーメーションの廃棄
        Formation.DestroyManager();

        //  スキルソートの廃棄
        SortSkills.DestroyManager();
        //  レアリティソートの廃棄
        SortRarelity.DestroyManager();

        SortNationalities.DestroyManager();

        // Unity defers Destroy to the end of the frame, but m_instance is cleared right away, so a
        // GetInstance call later in the same frame builds a new manager.
        Destroy(m_instance.gameObject);

        m_instance = null;
    }

    public Team mPlayerTeam
    {
        get
        {
            return m_playerTeam;
        }

        private set
        {
            m_playerTeam = value;
        }
    }

    public Team mOpposingTeam
    {
        get
        {
            return m_opposingTeam;
        }

        private set
        {
            m_opposingTeam = value;
        }
    }

    public Team mNowShowing
    {
        get
        {
            return m_nowShowing;
        }

        set
        {
            m_nowShowing = value;
        }
    }

    public void OnApplicationQuit()
    {
        // Runs at quit so the manager and its static team references are cleared.
        Destroy();
    }

    //  TeamManager廃棄
    public void Destroy()
    {
        // Both the GameObject and the component are destroyed only when an instance exists. The
        // static team references are cleared either way.
        if (m_instance != null)
        {
            Destroy(gameObject);
            Destroy(m_instance);
        }

        s_opposingTeamInstance = null;
        s_playerTeamInstance = null;
    }

    //  各変数初期化
    private void Awake()
    {
        // A second TeamManager destroys its own GameObject and leaves the first one as the
        // singleton.
        if (m_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        m_instance = this;

        // The finish flag stays false until Start has completed LoadPlayerTeam, and callers poll
        // it to wait for the team.
        GameStateManager.NoNeedCheckStatus = false;
        IsTeamManagerSettingFinish = false;
    }

    private bool m_isTeamManagerSettingFinish = false;
    /// <summary>
    /// Becomes true at the end of Start, after the player team has been loaded and set as the shown
    /// team.
    /// </summary>
    public bool IsTeamManagerSettingFinish
    {
        get
        { return m_isTeamManagerSettingFinish; }
        private set
        { m_isTeamManagerSettingFinish = value; }
    }

    /// <summary>
    /// Also waits for the shared AvatarGenerator, because the team data can be ready while avatar
    /// models are still being generated.
    /// </summary>
    public bool IsTeamManagerSettingFinishWithModel
    {
        get
        { return IsTeamManagerSettingFinish && AvatarGenerator.Instance.IsCompleted; }
    }

    // チームオブジェクトを生成
    private IEnumerator Start()
    {
        // Start runs as a coroutine. When a player team already exists the load is skipped, and
        // only the shown-team and finish flags are set.
        if (m_playerTeam == null)
        {
            yield return StartCoroutine(LoadPlayerTeam());
        }

        mNowShowing = mPlayerTeam;
        IsTeamManagerSettingFinish = true;
    }

    // 対戦チームオブジェクト生成
    public IEnumerator InitOpposingTeam(TheGame game)
    {
        // Builds only when no opponent is held yet. Before that, InstantiateOpposingTeam or
        // InstantiateNPCTeam must have registered a Team, because FindOpposingTeam only returns
        // that stored instance.
        if (mOpposingTeam == null)
        {
            if (game)
            {
                mOpposingTeam = FindOpposingTeam;
                // Both branches mark the opponent with the same team type, EU_TST_COMMU.
                mOpposingTeam.mTeamType = ConstValue.TeamStatusType.EU_TST_COMMU;

                // Win, draw, lose, point and advantage totals are copied from the opponent's match
                // data when both it and its result exist.
                var match_date = MatchSceneData.GetInstance().m_OpponentMatchData;
                if (match_date != null)
                {
                    var matchResult = match_date.m_Result;

                    if (matchResult != null)
                    {
                        mOpposingTeam.mResult.advantage_point = matchResult.m_AdvantagePoint;
                        mOpposingTeam.mResult.draw = matchResult.m_Draw;
                        mOpposingTeam.mResult.lose = matchResult.m_Lose;
                        mOpposingTeam.mResult.point = matchResult.m_Point;
                        mOpposingTeam.mResult.win = matchResult.m_Win;
                    }
                }

                // In the second half LoadOpposingTeam is skipped, and the Team is used with the
                // players it already holds.
                if (game.m_Is2ndHalf == false)
                {
                    yield return StartCoroutine(LoadOpposingTeam());
                }
            }
            else if (mOtherClubInfo)
            {
                {
                    mOpposingTeam = FindOpposingTeam;
                    mOpposingTeam.mTeamType = ConstValue.TeamStatusType.EU_TST_COMMU;
                    yield return StartCoroutine(LoadOpposingTeam());
                }
            }
        }

        // Field effects and passive skills are applied again on every call, even when the opponent
        // was already set. ApplyFieldEffect returns when game or team is null, and
        // ApplyPassiveSkill returns when team is null.
        TeamManager.ApplyFieldEffect(game, mOpposingTeam);
        {
            ApplyPassiveSkill(game, mOpposingTeam);
        }
        // Roles come from the opponent's user_team, then tactical positions, the captaincy bonus
        // and the active tactics skills are updated in that order.
        if (mOpposingTeam != null)
        {
            // フォーメーションなどの設定
            mOpposingTeam.SetupRole(mOpposingTeam.mTeamSource.user_team);
            GiveTactialPoints(mOpposingTeam);

            mOpposingTeam.UpdateCaptaincyBonus();

            mOpposingTeam.UpdateActiveTacticsSkillList();
        }
    }

    //----------------------------------------------------------------/
    //  オーバーフローリスト取り出し処理
    public List<OwnedFootballerData> CheckOutOfPlayer(List<OwnedFootballerData> _list)
    {
        // Returns the entries of _list whose id matches no keeper, field, bench or reserve player
        // of the player team, in their original order, or null when there is no player team.
        // Example: ids {5, 8} with 5 as the keeper give {8}. Every one of the ten field slots is
        // expected to hold a Player.
        Team _players = mPlayerTeam;
        if (_players == null) { return null; }

        List<OwnedFootballerData> result = new List<OwnedFootballerData>();

        foreach (OwnedFootballerData data in _list)
        {
            bool b = false;
            Player p = _players.mGoalKeeper.GetComponent<Player>();
            if (data.id == p.m_OwnedFootballerID)
            {
                b = true;
            }
            else
            {
                // The bench and reserve arrays are only searched when no earlier group matched;
                // null slots in them are skipped.
                for (int i = 0; i < 10; i++)
                {
                    p = _players.mFieldPlayers[i].GetComponent<Player>();
                    if (data.id == p.m_OwnedFootballerID)
                    {
                        b = true;
                        break;
                    }
                }
                if (!b && _players.mSubPlayers != null)
                {
                    for (int i = 0; i < _players.mSubPlayers.Length; i++)
                    {
                        if (_players.mSubPlayers[i] != null)
                        {
                            p = _players.mSubPlayers[i].GetComponent<Player>();
                            if (data.id == p.m_OwnedFootballerID)
                            {
                                b = true;
                                break;
                            }
                        }
                    }
                }
                if (!b && _players.mReserves != null)
                {
                    for (int i = 0; i < _players.mReserves.Length; i++)
                    {
                        if (_players.mReserves[i] == null) { continue; }
                        p = _players.mReserves[i].GetComponent<Player>();
                        if (data.id == p.m_OwnedFootballerID)
                        {
                            b = true;
                            break;
                        }
                    }
                }
            }
            if (!b)
            {
                result.Add(data);
            }
        }
        return result;
    }

    //----------------------------------------------------------------/
    //  PC選手のパラメータをリロードする
    public void ReloadPlayerTeamParameter()
    {
        // Refreshes keeper, field, bench and reserve players from the current owned-footballer
        // table, for example after their stats change; null arrays are skipped.
        if (mPlayerTeam == null) { return; }
        reloadPlayerParameter(mPlayerTeam.mGoalKeeper);
        if (mPlayerTeam.mFieldPlayers != null)
        {
            foreach (GameObject obj in mPlayerTeam.mFieldPlayers)
            {
                reloadPlayerParameter(obj);
            }
        }
        if (mPlayerTeam.mSubPlayers != null)
        {
            foreach (GameObject obj in mPlayerTeam.mSubPlayers)
            {
                reloadPlayerParameter(obj);
            }
        }
        if (mPlayerTeam.mReserves != null)
        {
            foreach (GameObject obj in mPlayerTeam.mReserves)
            {
                reloadPlayerParameter(obj);
            }
        }
    }

    //  パラメータのリロード 共通処理
    private void reloadPlayerParameter(GameObject _obj)
    {
        // Null objects, objects without a Player and helpers are left alone, since a helper's
        // footballer belongs to another user and is not in the owned table.
        if (_obj == null) { return; }
        Player pData = _obj.GetComponent<Player>();
        if (pData)
        {
            if (!pData.IsHelper)
            {
                try
                {
                // A KeyNotFoundException from this lookup is caught below, so a footballer no
                // longer owned keeps its old parameters.
                OwnedFootballerData data = GameStateManager.mOwnedFootballerData.mValue[pData.m_OwnedFootballerID];
                    pData.SetParameter(data);
                }
                catch (System.Collections.Generic.KeyNotFoundException)
                {
                    // 所持データが見つからない選手は更新しない
                }
            }
        }
    }

    //----------------------------------------------------------------/
    //  リザーブにプレイヤーを追加する
    public bool AddPlayerReserves(List<OwnedFootballerData> add_list)
    {
        // Returns false with no player team or an empty list; the list is then filtered so
        // footballers already on the team are not added twice.
        if (mPlayerTeam == null) { return false; }
        if (add_list == null || add_list.Count <= 0) { return false; }

        add_list = CheckOutOfPlayer(add_list);
        // If every candidate is already on the team, nothing is added and the result is false.
        if (add_list == null || add_list.Count <= 0) { return false; }

        int addLength = add_list.Count;

        int reservesLength = 0;
        if (mPlayerTeam.mReserves != null)
        {
            reservesLength = mPlayerTeam.mReserves.Length;
            // The array grows by the number of new entries; new slots stay null until their
            // LoadReserves coroutines fill them. Example: 3 reserves plus 2 new gives length 5,
            // loaded at indices 3 and 4 with position ids 20 and 21.
            Array.Resize(ref mPlayerTeam.mReserves, reservesLength + addLength);
        }
        else
        {
            mPlayerTeam.mReserves = new GameObject[addLength];
        }

        int index = reservesLength;
        UserData uData = GameStateManager.mUserData.mValue;
        foreach (OwnedFootballerData data in add_list)
        {
            // The coroutines are started without waiting, so true is returned before the avatars
            // exist. With tData null and a real id, LoadReserves never reads tData.
            StartCoroutine(LoadReserves(index, null, uData, null, data.id));
            index++;
        }
        return true;
    }

    //----------------------------------------------------------------/
    //  ベンチにプレイヤーを追加する
    private void addPlayerBench(List<OwnedFootballerData> add_list)
    {
        // Adds bench players into the slots after the current bench count, creating only those
        // slots that are empty.
        if (mPlayerTeam == null) { return; }
        if (add_list == null || add_list.Count <= 0) { return; }


        int benchLength = mPlayerTeam.GetBenchCount();
        int addLength = add_list.Count;
        // The whole batch is refused when it would go past seven bench players. Example: 5 on the
        // bench plus 3 new is 8, so none are added.
        if (benchLength + addLength > 7)
        {
            return;
        }

        UserData uData = GameStateManager.mUserData.mValue;

        for (int i = 0; i < addLength; i++)
        {
            int index = benchLength + i;
            if (mPlayerTeam.mSubPlayers[index] == null)
            {
                //----------------------------------------/
                //  ベンチメンバーの追加
                StartCoroutine(LoadSubPlayer(null, index, uData, add_list[i].id));
            }
        }
    }

    //----------------------------------------------------------------/
    //  リザーブからプレイヤーを削除する
    public bool RemovePlayerReserves(Player _del_player)
    {
        // Rebuilds the reserve array without the given player and without any helper. The kept
        // players are renumbered from 17 in their old order. Example: A(17), B(18), C(19) with B
        // removed gives A(17), C(18). The removed GameObject is not destroyed here.
        if (mPlayerTeam == null) { return false; }
        List<GameObject> add_list = new List<GameObject>();
        int index = 0;

        if (mPlayerTeam.mReserves != null)
        {
            for (int i = 0; i < mPlayerTeam.mReserves.Length; i++)
            {
                // Every reserve slot is expected to hold a Player, because GetComponent is called
                // without a null check.
                Player p = mPlayerTeam.mReserves[i].GetComponent<Player>();
                if (p.m_OwnedFootballerID != _del_player.m_OwnedFootballerID && !p.IsHelper)
                {
                    p.mPositionID = index + 17;
                    add_list.Add(p.gameObject);
                    index += 1;
                }
                mPlayerTeam.mReserves[i] = null;
            }
        }

        mPlayerTeam.mReserves = null;

        mPlayerTeam.mReserves = add_list.ToArray();

        return true;
    }


    //----------------------------------------------------------------/
    //  見えないところで 選手を削除すると アバの管理に支障をきたす
    public bool RemovePlayerReserves(long[] _list, bool _destroyObj=true)
    {
        // Keeps only the non-helper reserves whose owned id appears in _list, renumbered from 17
        // in their old array order. All others go to del_list and are destroyed when _destroyObj
        // is true. Example: reserves 10, 11, 12 with _list {12, 10} keep 10 at 17 and 12 at 18,
        // and 11 is destroyed.
        if (mPlayerTeam == null) { return false; }
        List<GameObject> add_list = new List<GameObject>();
        List<GameObject> del_list = new List<GameObject>();

        int index = 0;

        if (mPlayerTeam.mReserves != null)
        {
            for (int i = 0; i < mPlayerTeam.mReserves.Length; i++)
            {
                bool b = false;
                Player p = mPlayerTeam.mReserves[i].GetComponent<Player>();
                for (int j = 0; j < _list.Length; j++)
                {
                    long reserve_id = _list[j];
                    if (p.m_OwnedFootballerID == reserve_id && !p.IsHelper)
                    {
                        b = true;
                        p.mPositionID = index + 17;
                        add_list.Add(p.gameObject);
                        index += 1;
                        break;
                    }
                }
                if (!b)
                {
                    del_list.Add(p.gameObject);
                }
                mPlayerTeam.mReserves[i] = null;
            }
        }

        int del_list_count = del_list.Count;
        // Walks the list backwards and nulls each entry. Unity completes the destruction at the
        // end of the frame.
        for (int i = del_list_count - 1; i >= 0; --i)
        {
            GameObject obj = del_list[i];
            if (obj != null)
            {
                if (_destroyObj)
                {
                    GameObject.Destroy(obj);
                }
                del_list[i] = null;
            }
        }
        del_list.Clear();

        mPlayerTeam.mReserves = null;

        mPlayerTeam.mReserves = add_list.ToArray();

        return true;
    }


    //----------------------------------------------------------------/
    //  プレイヤーを リザーブに追加
    public bool AddPlayerReserves(GameObject _add_player)
    {
        // Appends the object after the existing reserves and gives it position id 17 plus the
        // previous count. Example: with 4 reserves it gets 21. Duplicates are not checked.
        if (mPlayerTeam == null) { return false; }
        List<GameObject> add_list = new List<GameObject>();

        if (mPlayerTeam.mReserves != null)
        {
            add_list.AddRange(mPlayerTeam.mReserves);
        }

        Player p = _add_player.GetComponent<Player>();
        p.mPositionID = add_list.Count + 17;
        add_list.Add(_add_player);
        mPlayerTeam.mReserves = null;
        mPlayerTeam.mReserves = add_list.ToArray();

        return true;
    }

    //----------------------------------------------------------------/
    //  IsEditingをfalseにしてプレイヤーチームをデフォルトの状態に戻す
    public void LoadDefaultPlayerTeam()
    {
        // Switches the edit deck back to the main deck, then reloads the team. The coroutine is
        // started without waiting, so the team is still loading when this returns.
        mEditTeam.m_IsEditing = false;
        mEditTeam.ChangeCurrentDeck(EditTeamData.SelectType.MAIN);
        StartCoroutine(LoadPlayerTeam());
    }

    //  自チームの生成
    public IEnumerator LoadPlayerTeam()
    {
        //  自チーム格納GameObject生成
        if (mPlayerTeam == null)
        {
            // The Team object is created only once. Later loads keep it so
            // CreateFieldPlayerAvatarAsync can reuse avatars of the same footballer.
            mPlayerTeam = createPlayerTeamObject();
        }

        // TeamSetUp stays false for the whole load and becomes true only after roles, positions
        // and uniforms are set near the end.
        mPlayerTeam.TeamSetUp = false;
        mNowShowing = mPlayerTeam;

        // Yields one frame before mEditTeam.AfterSetup prepares m_CurrentTeamData, which is read
        // right after.
        yield return true;

        //  データの取得
        mEditTeam.AfterSetup();

        TeamData tData = mEditTeam.m_CurrentTeamData;
        UserData uData = GameStateManager.mUserData.mValue;

        mPlayerTeam.mFormationID = tData.formation_id;
        mPlayerTeam.mTeamName = uData.club_name;
        mPlayerTeam.m_ShortTeamName = uData.short_club_name;
        // The emblem id is nullable, and Value is read directly.
        mPlayerTeam.mEmblermID = uData.emblem_item_id.Value;
        TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;

        mPlayerTeam.mFormationList = GameStateManager.mFomationData.mValue;

        // Formation ids are 1-based while mSelectableFormatons is 0-based. Example: id 3 marks
        // index 2.
        foreach (int id in mPlayerTeam.mFormationList)
        {
            mPlayerTeam.mSelectableFormatons[id - 1] = true;
        }

        // Uniform numbers are set up from the deck before any avatar is created, because each Load
        // method asks for a number by slot.
        mPlayerTeam.InitFieldAndSubUniformNumber(tData, false);

        //  自チームのポジション配置
        yield return StartCoroutine(LoadGoalKeeper(tData, uData));

        // The keeper, then each of the ten field players, is loaded in turn, and each waits for
        // its own coroutine. SetupRole runs only after all starters exist.
        for (int index = 0; index < 10; ++index)
        {
            yield return StartCoroutine(LoadFieldPlayer(index, tData, uData));
        }

        mPlayerTeam.SetupRole(tData);

        // reserve_list holds the bench entries in slot order, and id_list holds the entries that
        // become reserves.
        List<playerIdData> reserve_list = new List<playerIdData>();  // リザーブ先頭からの統合リスト
        List<playerIdData> id_list = new List<playerIdData>(); // 選手ID一覧
        bool is_cup_helper_setting = false;
        bool reserves_listed = false;

        if (game) 
        {
            if(game.m_CupHelpers != null)
            {
                if(game.m_MatchType == TheGame.MatchType.RepresentationGame
                || game.m_MatchType == TheGame.MatchType.GuildMatch 
                || game.m_MatchType == TheGame.MatchType.RegulationRepresentationGame
                || game.m_MatchType == TheGame.MatchType.CareerMatch)
                {
                    // For these four match types with cup helpers, helpers take the first bench
                    // slots, up to seven, and the user's own bench players follow after them.
                    const int OWN_SUB_PLAYER_NUM = 7;
                    int limited_sub_num = OWN_SUB_PLAYER_NUM;

                    int cup_helper_count = 0;
                    for (int i = 0; i < game.m_CupHelpers.Count; i++)
                    {
                        if(i >= OWN_SUB_PLAYER_NUM)
                        {
                            break;
                        }

                        playerIdData data = new playerIdData();
                        data.id = i;
                        data.PlayerID = -1;
                        data.reserves = false;
                        data.friend = true;
                        reserve_list.Add(data);
                        cup_helper_count++;
                    }

                    int self_player_count = 0;
                    // Own bench players fill the slots left after the helpers and stop at the
                    // first empty id. Example: 2 helpers and a full own bench add own subs 0 to 4
                    // as slots 2 to 6, leaving limited_sub_num at 2 and self_player_count at 5.
                    for(int i = 0, own_sub_limit = limited_sub_num - cup_helper_count; i < own_sub_limit; ++i)
                    {
                        if(i >= OWN_SUB_PLAYER_NUM)
                        {
                            break;
                        }

                        if (limited_sub_num <= 0)
                        {
                            break;
                        }

                        if (tData.subPlayers[i] == 0)
                        {
                            //  補欠メンバーが決定していないので、自チームのメンバーを追加しない
                            break;
                        }

                        playerIdData data = new playerIdData();
                        data.id = i + cup_helper_count;
                        data.PlayerID = tData.subPlayers[i];
                        data.reserves = false;
                        data.friend = false;
                        reserve_list.Add(data);
                        limited_sub_num -= 1;
                        self_player_count += 1;
                    }

                    int empty_sub_count = 0;
                    // Counts empty own bench ids from the first one not yet placed up to slot 6.
                    // Continuing the example with a full bench, slots 5 and 6 are filled, so the
                    // count is 0.
                    for (int i = self_player_count; i < OWN_SUB_PLAYER_NUM; ++i)
                    {
                        if(tData.subPlayers[i] == 0)
                        {
                            empty_sub_count += 1;
                        }
                    }

                    //-----------------------------------------------/

                    int total_player_count = GameStateManager.mOwnedFootballerData.mValue.Count;
                    // Counts owned footballers beyond the starting eleven, capped at seven minus
                    // the empty bench ids. The seed is limited_sub_num plus that count minus
                    // seven. Example: 2 helpers, a full bench and 30 owned give 7, so the seed is
                    // 2 + (7 - 7) = 2. With only 14 owned the count is 3 and the seed 2 - 4,
                    // clamped to 0 below.
                    int self_other_player_count = total_player_count - 11;
                    if(self_other_player_count >= OWN_SUB_PLAYER_NUM)
                    {
                        self_other_player_count = OWN_SUB_PLAYER_NUM - empty_sub_count;
                    }

                    //  補完されていない補欠メンバーの数を算出
                    m_NpcParamCorrectionSeed = limited_sub_num + (self_other_player_count - OWN_SUB_PLAYER_NUM);
                    if(m_NpcParamCorrectionSeed < 0) { m_NpcParamCorrectionSeed = 0; }

                    //-----------------------------------------------/
                    int self_member_head_idx = self_player_count;
                    long sub_player_id = -1;
                    CupHelper helper = null;
                    if(m_NpcParamCorrectionSeed > 0)
                    {
                        // One entry per seed step is sent to the reserves while helpers remain.
                        // These are the own bench players pushed off the bench by helpers. In the
                        // example, subPlayers[5] and subPlayers[6] become reserves, and the loop
                        // ends when the helper count reaches zero.
                        for (int i = 0; i < m_NpcParamCorrectionSeed; ++i)
                        {
                            sub_player_id = -1;
                            helper = null;
                            if(cup_helper_count > 0)
                            {
                                sub_player_id = tData.subPlayers[self_member_head_idx];

                            }
                            else
                            {
                                break;
                            }
                            playerIdData data = new playerIdData();
                            data.PlayerID = sub_player_id;
                            data.helperData = helper;
                            id_list.Add(data);

                            if (cup_helper_count > 0)
                            {
                                cup_helper_count--;
                                self_member_head_idx += 1;
                            }
                        }
                    }

                    //-----------------------------------------------/
                    //  通信対戦の待機メンバーはプレイヤーのメンバーを入れない
                    if (game.m_MatchType != TheGame.MatchType.GuildMatch)
                    {
                        // In a random-duel cup every deck reserve is listed here and added to the
                        // seed. reserves_listed then keeps the general step below from listing
                        // them a second time.
                        CupData cup_data = GameStateManager.mCurrentCupData;
                        CupType cup_type = cup_data.cup_type;
                        if((int)cup_type == (int)CUP_TYPE.CUP_TYPE_RANDOM_DUEL)
                        {
                            int cnt = tData.reserves.Length;
                            if (cnt > 0)
                            {
                                for (int i = 0; i < cnt; ++i)
                                {
                                    playerIdData data = new playerIdData();
                                    data.PlayerID = tData.reserves[i];
                                    data.helperData = null;
                                    id_list.Add(data);
                                }
                                m_NpcParamCorrectionSeed += cnt;
                                reserves_listed = true;
                            }
                        }
                    }

                    is_cup_helper_setting = true;
                }
            }
        }
        
        // Without the cup-helper layout, the bench is the deck's own subs in order, up to the
        // first empty id.
        if (!is_cup_helper_setting)
        {
            for (int i = 0; i < 7; ++i)
            {
                if (tData.subPlayers[i] == 0)
                {
                    //  補欠は空白が存在できない
                    break;
                }
                playerIdData data = new playerIdData();
                data.id = i;
                data.PlayerID = tData.subPlayers[i];
                data.reserves = false;
                data.friend = false;
                reserve_list.Add(data);
            }
        }

        // Deck reserves are listed here unless the random-duel branch has already listed them.
        if (tData.reserves.Length > 0 && !reserves_listed)
        {
            for(int i = 0; i < tData.reserves.Length; ++i)
            {
                playerIdData data = new playerIdData();
                data.PlayerID = tData.reserves[i];
                data.helperData = null;
                id_list.Add(data);
            }
        }

        // Bench slots past the end of reserve_list are emptied and their avatars destroyed. Each
        // entry's id equals its list index, so it is used directly as the bench slot to load.
        for (int i = 0; i < 7; ++i)
        {
            if(i >= reserve_list.Count)
            {
                GameObject obj = mPlayerTeam.mSubPlayers[i];
                mPlayerTeam.mSubPlayers[i] = null;
                if (obj != null)
                {
                    Destroy(obj);
                    obj = null;
                }
                continue;
            }
            playerIdData setting_player_info = reserve_list[i];
            if (setting_player_info != null)
            {
                // Each bench player is loaded in turn. Helpers are read from game.m_CupHelpers
                // when friend is set.
                yield return StartCoroutine(LoadSubPlayer(game, setting_player_info.id, uData, setting_player_info.PlayerID, setting_player_info.friend));
            }
            else
            {
                GameObject obj = mPlayerTeam.mSubPlayers[i];
                mPlayerTeam.mSubPlayers[i] = null;
                if (obj != null)
                {
                    Destroy(obj);
                    obj = null;
                }            
                break;
            }
        }

        // Reserves are sized and loaded from id_list; SetupReserve starts those loads without
        // waiting for them.
        yield return StartCoroutine(SetupReserve(tData, uData, id_list.Count, id_list));

        // Roles for the selected formation and pitch positions are set only once every starter and
        // bench player is in place.
        mPlayerTeam.DefineTheRole(mPlayerTeam.SelectedFormationIndex);
        mPlayerTeam.SetupPosition();

        // Uniform numbers are updated first, then kits, each step finishing before the next.
        yield return StartCoroutine(mPlayerTeam.UpdateFieldAndSubUniformNumber());
        yield return StartCoroutine(UpdateTeamUniform());

        mPlayerTeam.TeamSetUp = true;

        // Field effects and passive skills are applied last, because they read the finished
        // line-up. With no TheGame in the scene, ApplyFieldEffect returns at once.
        ApplyFieldEffect(game, mPlayerTeam);
        ApplyPassiveSkill(game, mPlayerTeam);

        yield return true;
    }

    //  リザーブ生成
    private IEnumerator SetupReserve(TeamData _tData, UserData _uData, int _reserve_length, List<playerIdData> _reserve_list)
    {
        // Makes the reserve array exactly _reserve_length long. Slots past that length are
        // destroyed from the end first. Example: 6 existing and 4 needed destroy indices 5 and 4,
        // then resize to 4.
        if (_reserve_length > 0)
        {
            if (mPlayerTeam.mReserves == null)
            {
                mPlayerTeam.mReserves = new GameObject[_reserve_length];
            }
            else
            {
                if (mPlayerTeam.mReserves.Length > _reserve_length)
                {
                    int length = mPlayerTeam.mReserves.Length;
                    for (int i = length - 1; i >= _reserve_length; --i)
                    {
                        GameObject obj = mPlayerTeam.mReserves[i];
                        GameObject.Destroy(obj);
                        mPlayerTeam.mReserves[i] = null;
                    }
                }
                // Array.Resize keeps the leading elements, so those existing avatars reach
                // LoadReserves and can be reused when the footballer matches.
                Array.Resize(ref mPlayerTeam.mReserves, _reserve_length);
            }

            for (int i = 0; i < _reserve_length; ++i)
            {
                // Loading stops at the end of the list or at the first null entry. Each load is
                // started without being awaited.
                if (i >= _reserve_list.Count)
                {
                    break;
                }

                playerIdData pData = _reserve_list[i];
                if (pData == null)
                {
                    break;
                }
                StartCoroutine(LoadReserves(i, _tData, _uData, pData.helperData, pData.PlayerID));
            }
        }
        else
        {
            // With no reserves wanted, every slot reference is cleared and the array dropped; only
            // the references are cleared here.
            if (_reserve_length == 0)
            {

                if (mPlayerTeam.mReserves != null)
                {
                    for (int index = 0; index < mPlayerTeam.mReserves.Length; index++)
                    {
                        mPlayerTeam.mReserves[index] = null;
                    }
                    mPlayerTeam.mReserves = null;
                }
            }
        }
        yield return true;
    }

    //----------------------------------------------------------------/
    //  プレイヤーのソートを行う
    public List<GameObject> Sort(PlayerSort.SettingData _data, bool _reserve_only = false)
    {
        // Reserves come first. Unless _reserve_only is set, the keeper, the field players and the
        // non-null bench players are appended before PlayerSort orders the list.
        List<GameObject> _player_list = mPlayerTeam.mReserves == null ? 
            new List<GameObject>() : new List<GameObject>(mPlayerTeam.mReserves);

        if(!_reserve_only)
        {
            _player_list.Add(mPlayerTeam.mGoalKeeper);
            List<GameObject> fp_list = new List<GameObject>(mPlayerTeam.mFieldPlayers);
            _player_list.AddRange(fp_list);
            List<GameObject> list = new List<GameObject>(mPlayerTeam.mSubPlayers);
            list.RemoveAll(item => item == null);
            _player_list.AddRange(list);
        }

        return PlayerSort.Sort.Get(_player_list, _data);
    }

    //  対戦相手ユニフォームテクスチャの生成
    private void LoadOpponendtUniformTexture(UniformAvatarInfomation _field, UniformAvatarInfomation _keeper)
    {
        // Converts the avatar uniform info to item sets, then builds field and keeper textures
        // through the shared builder.
        m_opponentFieldBodyTextures = LoadUniformTextureCommon(_field.ToItemSet(), true);
        m_opponentKeeperBodyTextures = LoadUniformTextureCommon(_keeper.ToItemSet(), false);
    }
    private void LoadOpponendtUniformTexture(UniformItemSet _field, UniformItemSet _keeper)
    {
        m_opponentFieldBodyTextures = LoadUniformTextureCommon(_field, true);
        m_opponentKeeperBodyTextures = LoadUniformTextureCommon(_keeper, false);
    }

    /// <summary>
    /// Starts from the user's own current body texture and passes only the item ids that differ
    /// from the user's uniform; matching parts are set to -1. Example: only a different shirt gives
    /// {-1, shirt, -1, -1, -1}.
    /// </summary>
    public static Color32[] FastCreateUserUniformTexture(UniformItemSet uniform, bool isFieldPlayer)
    {
        Color32[] dest;
        UniformItemSet src;

        if (isFieldPlayer)
        {
            dest = GameStateManager.GetInstance().GetFeildPlayerBodyTexture(false);
            src = GameStateManager.mUserData.mValue.field_uniform_items;
        }
        else
        {
            dest = GameStateManager.GetInstance().GetGoalKeeperBodyTexture(false);
            src = GameStateManager.mUserData.mValue.keeper_uniform_items;
        }

        int[] ids = new int[5] {
        (src.pants_item_id !=  uniform.pants_item_id ?  uniform.pants_item_id  : -1), //0 pants
        (src.shirt_item_id !=  uniform.shirt_item_id ?  uniform.shirt_item_id  : -1), //1 shirt
        (src.socks_item_id !=  uniform.socks_item_id ?  uniform.socks_item_id  : -1), //2 socks
        (src.shoes_item_id !=  uniform.shoes_item_id ?  uniform.shoes_item_id  : -1), //3 shoes
        (src.gloves_item_id != uniform.gloves_item_id ? uniform.gloves_item_id : -1)  //4 glove
        };

        // Field players never take the glove slot, whatever the item ids.
        if(isFieldPlayer) { ids[4]  = -1;} // フィールドプレイヤーの場合は手袋処理はしない
        return GameStateManager.AtlasBodyTex(ids, dest);
    }

    /// <summary>
    /// Builds a body texture for a uniform item set. Unlike FastCreateUserUniformTexture, it passes
    /// null as the base texture.
    /// </summary>
    public static Color32[] LoadUniformTextureCommon(UniformItemSet uniform, bool isFieldPlayer)
    {
        int fieldUniformShirtId = GameStateManager.mUserData.mValue.field_uniform_items.shirt_item_id;
        int keeperUniformShirtId = uniform.shirt_item_id;
        int keeperUniformPantsId = uniform.pants_item_id;

        // The clash check only applies to field kits and compares only the shirt id with the
        // user's field shirt. On a match, both shirt and pants switch to the configured away
        // items.
        if (isFieldPlayer && fieldUniformShirtId == keeperUniformShirtId)
        {
            // ユーザーとシャツの色が被った場合、アウェー用の決め打ちの色に置き換える
            keeperUniformShirtId = GameConstantDataManager.Get("AWAY_UNIFORM_FP_TEXTURE_SHIRT").intValue;
            keeperUniformPantsId = GameConstantDataManager.Get("AWAY_UNIFORM_FP_TEXTURE_PANTS").intValue;
        }

        int[] ids = new int[5] {
        keeperUniformPantsId, //0 pants
        keeperUniformShirtId, //1 shirt
        uniform.socks_item_id, //2 socks
        uniform.shoes_item_id, //3 shoes
        isFieldPlayer ? -1 : uniform.gloves_item_id //4 glove
        };
        return GameStateManager.AtlasBodyTex(ids, null);
    }

    //  対戦チームの生成
    private IEnumerator LoadOpposingTeam()
    {
        //  対戦チーム格納GameObject生成
        mOpposingTeam.TeamSetUp = false;
        // A user opponent (mTeamSource) takes precedence over an NPC club (mNpcTeamSource). With
        // neither, the coroutine ends and TeamSetUp stays false.
        if (mOpposingTeam.mTeamSource != null)
        {
            mOpposingTeam.mTeamName = mOpposingTeam.mTeamSource.user.club_name;
            mOpposingTeam.m_ShortTeamName = mOpposingTeam.mTeamSource.user.short_club_name;
            // ユニフォーム
            UniformItemSet keeperUniformSet;
            UniformItemSet fieldUniformSet;
            // Guild uniforms are checked against the user's own guild shirt; on a match, the
            // opponent's guild shirt and pants are replaced before the textures are generated.
            if(mOpposingTeam.mIsUseGuildUniform)
            {
                FieldGuildUniformItems uniform = UnionCupDataManager.mOpponentFieldGuildUniformItems;

                if (uniform.shirt_guild_item_id == GameStateManager.Instance.mFieldGuildUniform.shirt_guild_item_id)
                {
                    uniform.shirt_guild_item_id = GameConstantDataManager.Get("AWAY_UNION_UNIFORM_FP_TEXTURE_SHIRT").intValue;
                    uniform.pants_guild_item_id = GameConstantDataManager.Get("AWAY_UNION_UNIFORM_FP_TEXTURE_PANTS").intValue;
                }

                m_opponentFieldBodyTextures = GameStateManager.Instance.GenerateGuildUniform(mOpposingTeam.mTeamSource.user.field_uniform_items, uniform);
                m_opponentKeeperBodyTextures = GameStateManager.Instance.GenerateGuildUniform(mOpposingTeam.mTeamSource.user.keeper_uniform_items, UnionCupDataManager.mOpponentKeeperGuildUniformItems);
            }
            else
            {
                keeperUniformSet = mOpposingTeam.mTeamSource.user.keeper_uniform_items;
                fieldUniformSet = mOpposingTeam.mTeamSource.user.field_uniform_items;
                LoadOpponendtUniformTexture(fieldUniformSet, keeperUniformSet);
            }

            // GK
            OwnedFootballerData gkData = mOpposingTeam.mTeamSource.GetKeeperData();
            // Avatar info for the keeper and field kits; the textures built above are paired with
            // these.
            UniformAvatarInfomation keeperUniformSource = mOpposingTeam.mTeamSource.user.keeper_uniform;
            UniformAvatarInfomation fieldUniformSource = mOpposingTeam.mTeamSource.user.field_uniform;

            TeamData teamData = mOpposingTeam.mTeamSource.user_team;
            // Uniform numbers are taken from the opponent's deck only for user opponents.
            if (mOpposingTeam.mUserOrNPC == UserNPC_Flag.User)
            {
                mOpposingTeam.InitFieldAndSubUniformNumber(teamData, true);
            }

            // Opponent starters are created synchronously. A frame is yielded after each field
            // player, not after the keeper.
            LoadOpposingGoalKeeper(gkData, keeperUniformSource);

            // フィールドプレイヤー
            for (int i = 0; i < 10; ++i)
            {
                OwnedFootballerData fieldData = mOpposingTeam.mTeamSource.GetFieldPlayerData(i);
                LoadOpposingFieldPlayer(i, fieldData, fieldUniformSource);

                yield return null;
            }

            UserData uData = mOpposingTeam.mTeamSource.user;
            // Bench players are loaded only when both the deck and the user data exist, and empty
            // sub slots are skipped.
            if (teamData != null && uData != null)
            {
                //  ベンチメンバー
                for (int i = 0; i < 7; ++i)
                {
                    OwnedFootballerData subData = mOpposingTeam.mTeamSource.GetSubPlayerData(i);
                    if (subData != null)
                    {
                        LoadOpposingSubPlayer(i, subData);

                        yield return null;
                    }
                }
            }
        }
        else if (mOpposingTeam.mNpcTeamSource != null)
        {
            mOpposingTeam.mTeamName = mOpposingTeam.mNpcTeamSource.club_name;
            mOpposingTeam.m_ShortTeamName = mOpposingTeam.mNpcTeamSource.short_club_name;

            // Correction data is built from the career NPC club status, the club's total power,
            // its ten field and one keeper footballer ids and its skill levels.
            // SetNpcParamCorrection then fills it by ref, using the formation and
            // m_NpcParamCorrectionSeed.
            NpcParamCorrection.NpcParamCorrectionData correction = new NpcParamCorrection.NpcParamCorrectionData();
            NpcClubData npcClub = mOpposingTeam.mNpcTeamSource;

            OfficialGameNpcClubId status = null;
            status = CareerDataManager.Instance.GetNpcClubStatus();

            correction.ClubPower = status.club_power;
            correction.TeamPower = npcClub.GetTotalPower();

            correction.FootballerID = new int[] { npcClub.pc_footballer_id1, 
                                                  npcClub.pc_footballer_id2, 
                                                  npcClub.pc_footballer_id3, 
                                                  npcClub.pc_footballer_id4,
                                                  npcClub.pc_footballer_id5, 
                                                  npcClub.pc_footballer_id6, 
                                                  npcClub.pc_footballer_id7, 
                                                  npcClub.pc_footballer_id8, 
                                                  npcClub.pc_footballer_id9, 
                                                  npcClub.pc_footballer_id10 };

            correction.FootballerIDKeeper = npcClub.pc_footballer_id_keeper;
            correction.Skill1Level = status.skill1_level;
            correction.Skill2Level = status.skill2_level;
            correction.Skill3Level = status.skill3_level;
            correction.SetplaySkillLevel = status.setplay_skill_level;
            NpcParamCorrection nc = new NpcParamCorrection();
            nc.SetNpcParamCorrection(ref correction, npcClub.formation_id, m_NpcParamCorrectionSeed);

            if (mOpposingTeam.mIsUseGuildUniform)
            {
                FieldGuildUniformItems uniform = UnionCupDataManager.mOpponentFieldGuildUniformItems;

                if (uniform.shirt_guild_item_id == GameStateManager.Instance.mFieldGuildUniform.shirt_guild_item_id)
                {
                    uniform.shirt_guild_item_id = GameConstantDataManager.Get("AWAY_UNION_UNIFORM_FP_TEXTURE_SHIRT").intValue;
                    uniform.pants_guild_item_id = GameConstantDataManager.Get("AWAY_UNION_UNIFORM_FP_TEXTURE_PANTS").intValue;
                }

                // For NPC clubs with guild uniforms, the base items are the user's own uniform
                // items, since the NPC club data supplies no user kit.
                m_opponentFieldBodyTextures = GameStateManager.Instance.GenerateGuildUniform(GameStateManager.mUserData.mValue.field_uniform_items, uniform);
                m_opponentKeeperBodyTextures = GameStateManager.Instance.GenerateGuildUniform(GameStateManager.mUserData.mValue.keeper_uniform_items, UnionCupDataManager.mOpponentKeeperGuildUniformItems);
            }
            else
            {
                LoadOpponendtUniformTexture(mOpposingTeam.mNpcTeamSource.field_uniform, mOpposingTeam.mNpcTeamSource.keeper_uniform);
            }

            // The NPC keeper and ten field players are built from master data with the correction
            // applied, yielding a frame after each field player. NPC clubs get no bench here.
            LoadNPCGoalKeeper(mOpposingTeam.mNpcTeamSource, correction );
            for (int index = 0; index < 10; ++index)
            {
                LoadNPCFieldPlayerAsync(index, mOpposingTeam.mNpcTeamSource, correction );
                yield return null;
            }
        }
        else
        {
            yield break;
        }

        // Both sources end here: roles for the selected formation, tactical positions, and
        // TeamSetUp set to true.
        mOpposingTeam.DefineTheRole(mOpposingTeam.SelectedFormationIndex);
        GiveTactialPoints(mOpposingTeam);
        mOpposingTeam.TeamSetUp = true;
    }

    //  自チームGKの生成
    private IEnumerator LoadGoalKeeper(TeamData tData, UserData uData)
    {
        long owned_id = tData.goalKeeper;
        // The keeper is looked up by the deck's owned id; a deck keeper missing from the table is
        // not guarded here.
        OwnedFootballerData data = GameStateManager.mOwnedFootballerData.mValue[owned_id];

        Player p = null;
        // The current keeper is passed in so the avatar is reused when it is the same footballer.
        if (mPlayerTeam.mGoalKeeper != null)
        {
            p = m_playerTeam.mGoalKeeper.GetComponent<Player>();
        }

        CreatePlayerUniformInfo ui = new CreatePlayerUniformInfo();
        ui.number = mPlayerTeam.GetUniformNumberInit(0, false, false);
        ui.info = uData.keeper_uniform;
        ui.image = GameStateManager.Instance.GetGoalKeeperBodyTexture(mPlayerTeam.mIsUseGuildUniform);
        CreateFieldPlayerAvatarAsync(ref p, data, ui, mPlayerTeam, true);

        // Yields a frame after creation; the keeper is then shown and stored in the team.
        yield return null;

        p.ShowOrHide(true);
        mPlayerTeam.mGoalKeeper = p.gameObject;
    }

    //  自チームFPの生成
    private IEnumerator LoadFieldPlayer(int index, TeamData tData, UserData uData)
    {
        long owned_id = tData.fieldPlayers[index];
        OwnedFootballerData data = GameStateManager.mOwnedFootballerData.mValue[owned_id];

        Player p = null;
        if (mPlayerTeam.mFieldPlayers[index] != null)
        {
            p = m_playerTeam.mFieldPlayers[index].GetComponent<Player>();
        }

        CreatePlayerUniformInfo ui = new CreatePlayerUniformInfo();
        // Field player uniform numbers use slots 1 to 10, while the position id is the bare index
        // 0 to 9.
        ui.number = mPlayerTeam.GetUniformNumberInit(index + 1, false, false);
        ui.info = uData.field_uniform;
        ui.image = GameStateManager.Instance.GetFeildPlayerBodyTexture(mPlayerTeam.mIsUseGuildUniform);
        CreateFieldPlayerAvatarAsync(ref p, data, ui, mPlayerTeam, true);

        yield return null;

        p.mPositionID = index;
        p.ShowOrHide(true);
        mPlayerTeam.mFieldPlayers[index] = p.gameObject;
    }

    //  自チームベンチメンバーの生成
    private IEnumerator LoadSubPlayer(TheGame _game, int index, UserData uData, long playerID, bool friend = false)
    {
        CupHelper helper = null;
        OwnedFootballerData data = null;

        // Helpers come from the game's cup helper list at this index, and playerID is replaced by
        // the helper footballer's id. Own players are read from the owned table, and an id of 0
        // ends the coroutine.
        if (_game != null && friend)
        {
            //  サポートメンバーから取得
            if (_game.m_CupHelpers == null || _game.m_CupHelpers.Count <= index) { yield break; }
            helper = _game.m_CupHelpers[index];
            data = helper.user_footballer;
            playerID = data.id;
        }
        else
        {
            if (playerID == 0) { yield break; }
            data = GameStateManager.mOwnedFootballerData.mValue[playerID];
        }

        if (data == null) { yield break; }
        if (data.commonData == null) { yield break; }

        Player p = null;
        if (mPlayerTeam.mSubPlayers[index] != null)
        {
            p = mPlayerTeam.mSubPlayers[index].GetComponent<Player>();
        }

        CreatePlayerUniformInfo ui = new CreatePlayerUniformInfo();
        if (data.commonData.position_id == A.FootballerPosition.FB_GOALKEEPER)
        {
            // Bench uniform slots are index + 11, so bench slot 2 asks for slot 13. Keepers and
            // field players differ only in kit and texture.
            ui.number = mPlayerTeam.GetUniformNumberInit(index + 1 + 10, false, false);
            ui.info = uData.keeper_uniform;
            ui.image = GameStateManager.Instance.GetGoalKeeperBodyTexture(mPlayerTeam.mIsUseGuildUniform);
        }
        else
        {
            ui.number = mPlayerTeam.GetUniformNumberInit(index + 1 + 10, false, false);
            ui.info = uData.field_uniform;
            ui.image = GameStateManager.Instance.GetFeildPlayerBodyTexture(mPlayerTeam.mIsUseGuildUniform);
        }
        CreateFieldPlayerAvatarAsync(ref p, data, ui, mPlayerTeam, false);

        yield return null;

        // Bench position ids are index + 10, 10 to 16. mHelperData marks a helper, which later
        // code uses to skip the player.
        p.mPositionID = index + 10;
        p.m_OwnedFootballerID = playerID;
        p.mHelperData = helper;
        if (p.mTeamRoleIds == null)
        {
            p.mTeamRoleIds = new List<int>();
        }
        p.ShowOrHide(true);
        mPlayerTeam.mSubPlayers[index] = p.gameObject;
    }

    //  自チームリザーブメンバーの生成
    private IEnumerator LoadReserves(int index, TeamData tData, UserData uData, CupHelper helperData, long _playerID = -1)
    {
        // Reserve lookup order: a helper's footballer first, then tData.reserves[index] when
        // _playerID is -1, otherwise _playerID itself. An id of 0 ends the coroutine.
        long owned_id = 0;
        OwnedFootballerData data = null;

        //  リザーブメンバー領域外
        if (index < 0 || index >= mPlayerTeam.mReserves.Length) { yield break; }

        if (helperData != null)
        {
            data = helperData.user_footballer;
            owned_id = data.id;
        }
        else if (_playerID == -1)
        {
            owned_id = tData.reserves[index];
        }
        else
        {
            owned_id = _playerID;
        }

        if (owned_id == 0) { yield break; }

        if (helperData == null)
        {
            data = GameStateManager.mOwnedFootballerData.mValue[owned_id];
        }

        if (data == null) { yield break; }
        if (data.commonData == null) { yield break; }

        Player p = null;
        if (mPlayerTeam.mReserves[index] != null)
        {
            p = mPlayerTeam.mReserves[index].GetComponent<Player>();
        }

        CreatePlayerUniformInfo ui = new CreatePlayerUniformInfo();
        if (data.commonData.position_id == A.FootballerPosition.FB_GOALKEEPER)
        {
            // Reserve uniform slots are index + 18, so reserve 0 asks for slot 18.
            ui.number = mPlayerTeam.GetUniformNumberInit(index + 1 + 10 + 7, false, false);
            ui.info = uData.keeper_uniform;
            ui.image = GameStateManager.Instance.GetGoalKeeperBodyTexture(mPlayerTeam.mIsUseGuildUniform);
        }
        else
        {
            ui.number = mPlayerTeam.GetUniformNumberInit(index + 1 + 10 + 7, false, false);
            ui.info = uData.field_uniform;
            ui.image = GameStateManager.Instance.GetFeildPlayerBodyTexture(mPlayerTeam.mIsUseGuildUniform);
        }
        CreateFieldPlayerAvatarAsync(ref p, data, ui, mPlayerTeam, false);

        yield return null;

        p.mPositionID = index + 17;
        p.m_OwnedFootballerID = owned_id;
        p.mHelperData = helperData;
        if (p.mTeamRoleIds == null)
        {
            p.mTeamRoleIds = new List<int>();
        }
        // Reserves get position id index + 17 and are hidden, unlike bench players, which are
        // shown.
        p.ShowOrHide(false);
        mPlayerTeam.mReserves[index] = p.gameObject;
    }

    //  単体のプレイヤー生成（生成後にコールバックで通知）
    public IEnumerator LoadPlayer(UserData uData, OwnedFootballerData pData, CallbackLoadPlayer cb)
    {
        // Builds a single avatar under the player team that is not stored in any slot. Keepers ask
        // for uniform slot 0, others for slot 2 (field_index + 1). The position id is the first
        // reserve id, 17.
        int field_index = 1;
        int position_id = 17;

        if (pData == null || pData.commonData == null)
        {
            cb(null);
            yield break;
        }

        CreatePlayerUniformInfo ui = new CreatePlayerUniformInfo();
        if (pData.commonData.position_id == A.FootballerPosition.FB_GOALKEEPER)
        {
            ui.number = mPlayerTeam.GetUniformNumberInit(0, false, false);
            ui.info = uData.keeper_uniform;
            ui.image = GameStateManager.Instance.GetGoalKeeperBodyTexture(mPlayerTeam.mIsUseGuildUniform);
        }
        else
        {
            ui.number = mPlayerTeam.GetUniformNumberInit(field_index + 1, false, false);
            ui.info = uData.field_uniform;
            ui.image = GameStateManager.Instance.GetFeildPlayerBodyTexture(mPlayerTeam.mIsUseGuildUniform);
        }

        Player p = null;
        // No existing player is passed, so a new avatar is always created.
        CreateFieldPlayerAvatarAsync(ref p, pData, ui, mPlayerTeam, false);

        yield return null;

        p.mPositionID = position_id;
        p.mHelperData = null;
        cb(p);
    }

    //  対戦相手GKの生成
    private void LoadOpposingGoalKeeper(OwnedFootballerData keeper, UniformAvatarInfomation uniformInfo)
    {
        // The struct's fields are all assigned before use, which C# requires because it is
        // declared without new.
        CreatePlayerUniformInfo ui;
        if (mOpposingTeam.mIsUseGuildUniform)
        {
            ui.number = mOpposingTeam.GetUniformNumberInit(0, false, true);
        }
        else
        {
            ui.number = mOpposingTeam.GetUniformNumberInit(0, false, true);
        }
        ui.info = uniformInfo;
        ui.image = m_opponentKeeperBodyTextures;

        Player p = null;
        if (mOpposingTeam.mGoalKeeper != null)
        {
            p = mOpposingTeam.mGoalKeeper.GetComponent<Player>();
        }
        // Opposing avatars are created without a yield and hidden.
        CreateFieldPlayerAvatarAsync(ref p, keeper, ui, mOpposingTeam, true);
        p.ShowOrHide(false);
        mOpposingTeam.mGoalKeeper = p.gameObject;
    }

    //  対戦相手FPの生成
    private void LoadOpposingFieldPlayer(int index, OwnedFootballerData player_data, UniformAvatarInfomation uniformInfo)
    {
        CreatePlayerUniformInfo ui;
        // User opponents ask for uniform slot index + 1, NPC-flagged opponents for the bare index.
        if (mOpposingTeam.mUserOrNPC == UserNPC_Flag.User)
        {
            ui.number = mOpposingTeam.GetUniformNumberInit(index + 1, false, false);
        }
        else
        {
            ui.number = mOpposingTeam.GetUniformNumberInit(index, false, false);
        }

        ui.info = uniformInfo;
        ui.image = m_opponentFieldBodyTextures;

        Player p = null;
        if (mOpposingTeam.mFieldPlayers[index] != null)
        {
            p = mOpposingTeam.mFieldPlayers[index].GetComponent<Player>();
        }
        CreateFieldPlayerAvatarAsync(ref p, player_data, ui, mOpposingTeam, true);

        p.mPositionID = index;
        p.ShowOrHide(false);
        mOpposingTeam.mFieldPlayers[index] = p.gameObject;
    }

    //  対戦相手subの生成
    private void LoadOpposingSubPlayer(int index, OwnedFootballerData player_data)
    {
        // Kit info comes from the opponent's user data, so this is only reached for user
        // opponents.
        UserData data = mOpposingTeam.mTeamSource.user;

        Player p = null;
        if (mOpposingTeam.mSubPlayers[index] != null)
        {
            p = mOpposingTeam.mSubPlayers[index].GetComponent<Player>();
        }

        CreatePlayerUniformInfo ui;
        if (player_data.commonData.position_id == A.FootballerPosition.FB_GOALKEEPER)
        {
            ui.number = mOpposingTeam.GetUniformNumberInit(index + 1 + 10, false, false);
            ui.info = data.keeper_uniform;
            ui.image = m_opponentKeeperBodyTextures;
        }
        else
        {
            ui.number = mOpposingTeam.GetUniformNumberInit(index + 1 + 10, false, false);
            ui.info = data.field_uniform;
            ui.image = m_opponentFieldBodyTextures;
        }
        CreateFieldPlayerAvatarAsync(ref p, player_data, ui, mOpposingTeam, false);

        p.mPositionID = index + 10;
        // Opposing bench players are shown, while opposing starters are hidden when created.
        p.ShowOrHide(true);
        mOpposingTeam.mSubPlayers[index] = p.gameObject;
    }

    /// <summary>
    /// Linear search of the opponent's footballers by master footballer id; returns the first match
    /// or null.
    /// </summary>
    private OwnedFootballerData GetNpcOwnedFootballerData(int footballer_id)
    {
        OwnedFootballerData data = null;

        OwnedFootballerData[] footballer_data = mOpposingTeam.mTeamSource.user_footballers;
        foreach (OwnedFootballerData od_data in footballer_data)
        {
            if (footballer_id == od_data.footballer_id)
            {
                data = od_data;
                break;
            }
        }
        return data;
    }

    //  NPC GKの生成
    private void LoadNPCGoalKeeper(NpcClubData npcClub,NpcParamCorrection.NpcParamCorrectionData correction)
    {

        // The avatar is first parented to the manager by CreateNPCAvatarAsync, then moved under
        // the opposing team. It is tagged and layered as a keeper and gets corrected NPC
        // parameters.
        int footballerId = npcClub.pc_footballer_id_keeper;
        PcFootballerData pcData = PcFootballerDataManager.Get(footballerId);

        PlayerAvatar.AvatarController ctrl = CreateNPCAvatarAsync(mOpposingTeam.GetUniformNumberInit(0, false, true),pcData, npcClub.keeper_uniform, m_opponentKeeperBodyTextures);
        ctrl.name = pcData.name;
        ctrl.gameObject.tag = "Goal Keeper";
        ctrl.gameObject.transform.SetParent(mOpposingTeam.transform);
        ChangeTargetLayer(ctrl.gameObject.transform, "Goal Keeper");

        GoalKeeper gk = ctrl.gameObject.AddComponent<GoalKeeper>();
        gk.SetNPCParameter(pcData,correction);
        gk.mHisTeam = mOpposingTeam;
        mOpposingTeam.mGoalKeeper = ctrl.gameObject;
        AddCollider(ctrl.gameObject);
        gk.ShowOrHide(false);
    }

    //  NPC FPの生成
    private void LoadNPCFieldPlayerAsync(int index, NpcClubData npcData, NpcParamCorrection.NpcParamCorrectionData correction)
    {

        // Same as the NPC keeper, but for field slot index, with position id index and the field
        // kit.
        PcFootballerData pcData = PcFootballerDataManager.Get(npcData.GetPlayerId(index));
        UniformAvatarInfomation ui = npcData.field_uniform;
        PlayerAvatar.AvatarController ctrl = CreateNPCAvatarAsync(mOpposingTeam.GetUniformNumberInit(index, false, false),
            pcData, ui, m_opponentFieldBodyTextures);
        ctrl.name = pcData.name;
        ctrl.gameObject.tag = "Field Player";
        ctrl.gameObject.transform.SetParent(mOpposingTeam.transform);
        ChangeTargetLayer(ctrl.gameObject.transform, "Field Player");

        FieldPlayer fp = ctrl.gameObject.AddComponent<FieldPlayer>();
        fp.SetNPCParameter(pcData,correction, index);

        fp.mPositionID = index;
        //-------------------------
        fp.mHisTeam = mOpposingTeam;
        //-------------------------
        mOpposingTeam.mFieldPlayers[index] = ctrl.gameObject;
        AddCollider(ctrl.gameObject);
        fp.ShowOrHide(false);
    }

    //----------------------------------------------------------------/
    //  自チームのユニフォーム更新シーケンス
    public IEnumerator UpdateTeamUniform()
    {
        // Reapplies the user's current kits to every player, yielding a frame after each field,
        // bench and reserve slot but not after the keeper. mFieldPlayers must exist.
        Team team = mPlayerTeam;
        updatePlayerUniform(team.mGoalKeeper);
        for (int i = 0; i < team.mFieldPlayers.Length; i++)
        {
            updatePlayerUniform(team.mFieldPlayers[i]);
            yield return null;
        }

        if (team.mSubPlayers != null)
        {
            for (int i = 0; i < team.mSubPlayers.Length; i++)
            {
                updatePlayerUniform(team.mSubPlayers[i]);
                yield return null;
            }
        }
        if (team.mReserves != null)
        {
            for (int i = 0; i < team.mReserves.Length; i++)
            {
                updatePlayerUniform(team.mReserves[i]);
                yield return null;
            }
        }
    }

    // 共通処理
    private void updatePlayerUniform(GameObject _obj)
    {
        if (_obj == null) { return; }
        Player p = _obj.GetComponent<Player>();
        if (p == null) { return; }
        AvatarController ctrl = _obj.GetComponent<AvatarController>();
        if (ctrl != null)
        {
            UniformAvatarInfomation ui = null;
            Color32[] image = null;

            // The kit follows the player's position category, so any GK-category player gets the
            // keeper kit wherever they sit.
            if (p.mPositionCategory == (int)Player.Category.GK)
            {
                ui = GameStateManager.mUserData.mValue.keeper_uniform;
                image = GameStateManager.Instance.GetGoalKeeperBodyTexture(mPlayerTeam.mIsUseGuildUniform);
            }
            else
            {
                ui = GameStateManager.mUserData.mValue.field_uniform;
                image = GameStateManager.Instance.GetFeildPlayerBodyTexture(mPlayerTeam.mIsUseGuildUniform);
            }

            ctrl.UpdateUniform(ui, image);
        }
    }

    //----------------------------------------------------------------/
    //  編集中のデッキ番号がメインデッキと異なる場合はその番号を返す
    //  null  メインデッキから変わっていない
    public int? GetNewMainDeckNum()
    {
        // Example: main deck 1 and edit deck 3 return 3; equal numbers return null.
        var nowMainDeckNum = GameStateManager.GetCurrentMainDeckNum();
        var editDeckNum = mInstance.mEditTeam.GetCurrentEditDeckNum();
        if (nowMainDeckNum != editDeckNum)
        {
            return editDeckNum;
        }
        return null;
    }

    //----------------------------------------------------------------/
    //  チームを切り替える
    public void SwitchPlayerTeam()
    {
        // Rearranges the existing avatars to match the edit deck without reloading them.
        // mIsSwitchingTeamList is true while the keeper, ten field players and seven bench slots
        // are processed in that order, and roles are set last.
        if (m_playerTeam == null) { return; }
        TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
        TeamData tData = mEditTeam.m_CurrentTeamData;
        Team pTeam = mPlayerTeam;
        mPlayerTeam.mFormationID = tData.formation_id;

        // The flag marks that swaps are part of a deck switch. Roles are reset first because the
        // old deck's roles no longer apply.
        pTeam.mIsSwitchingTeamList = true;

        //  編成を切り替えたので、ロールのリセットから行う
        pTeam.ResetPlayerRole();

        DeckSetGoalKeeper(tData, pTeam);
        for (int i = 0; i < 10; ++i)
        {
            DeckSetFieldPlayer(i, tData, pTeam);
        }
        for (int i = 0; i < 7; ++i)
        {
            DeckSetBenchPlayer(game, i, tData, pTeam);
        }

        deckSetRole(tData, pTeam);

        pTeam.mIsSwitchingTeamList = false;
    }

    //----------------------------------------------------------------/
    //  ゴールキーパー位置を配置する 共通処理
    private void DeckSetGoalKeeper(TeamData tData, Team _team)
    {
        // Returns when the slot already holds the deck's keeper as an own player. Otherwise it
        // searches the team's children for a non-helper GoalKeeper with that owned id and swaps it
        // into the slot.
        long owned_id = tData.goalKeeper;
        Player pData = _team.mGoalKeeper.GetComponent<Player>();
        if (!pData.IsHelper && pData.m_OwnedFootballerID == owned_id) { return; }

        foreach (Transform team_player in _team.gameObject.transform)
        {
            GoalKeeper gk = team_player.gameObject.GetComponent<GoalKeeper>();
            if (gk != null)
            {
                if (gk.m_OwnedFootballerID == owned_id && !gk.IsHelper)
                {
                    pData = _team.mGoalKeeper.GetComponent<Player>();
                    mPlayerTeam.ChangePlayer(pData, gk, false);
                    // 対象一致で以降は終了
                    return;
                }
            }
        }
    }

    //  フィールドプレイヤー位置を配置する 共通処理
    private void DeckSetFieldPlayer(int _index, TeamData tData, Team _team)
    {
        long owned_id = tData.fieldPlayers[_index];
        Player pData = _team.mFieldPlayers[_index].GetComponent<Player>();
        if (!pData.IsHelper && pData.m_OwnedFootballerID == owned_id) { return; }

        foreach (Transform team_player in _team.gameObject.transform)
        {
            FieldPlayer fp = team_player.gameObject.GetComponent<FieldPlayer>();
            if (fp != null)
            {
                if (fp.m_OwnedFootballerID == owned_id && !fp.IsHelper)
                {
                    mPlayerTeam.ChangePlayer(pData, fp, false);
                    // 対象一致で以降は終了
                    return;
                }
            }
        }
    }

    //----------------------------------------------------------------/
    //  ベンチプレイヤー位置を配置する 共通処理
    private void DeckSetBenchPlayer(TheGame _game, int _index, TeamData tData, Team _team)
    {
        // The first cup-helper-count bench slots map to helpers, and later slots map to the deck's
        // subs shifted by that count. Example: 2 helpers and index 4 read subPlayers[2].
        int cup_helpers_count = 0;
        if (_game != null && _game.m_CupHelpers != null)
        {
            cup_helpers_count = _game.m_CupHelpers.Count;
        }

        long owned_id = 0;
        OwnedFootballerData off_data = null;
        int user_id = 0;

        if (_index < cup_helpers_count)
        {
            owned_id = _game.m_CupHelpers[_index].user_footballer.id;
            off_data = _game.m_CupHelpers[_index].user_footballer;
            if (_game.m_CupHelpers[_index].other_user != null)
                user_id = _game.m_CupHelpers[_index].other_user.user_id;
        }
        else
        {
            owned_id = tData.subPlayers[_index - cup_helpers_count];
            if (owned_id != 0)
                off_data = GameStateManager.mOwnedFootballerData.mValue[owned_id];
            user_id = GameStateManager.mUserData.mValue.user_id;
        }

        Player p = null;
        // Four cases: no footballer and an empty slot does nothing; a footballer and an empty slot
        // moves the matching player in; no footballer and a filled slot clears it; both present
        // swaps by position type.
        if (off_data == null && _team.mSubPlayers[_index] == null)
        {
            return;
        }

        if (off_data != null && _team.mSubPlayers[_index] == null)
        {
            foreach (Transform team_player in _team.gameObject.transform)
            {
                Player sub = team_player.gameObject.GetComponent<Player>();
                if (sub != null)
                {
                    // Players are matched on user id and owned id together, so a helper and an own
                    // player with the same owned id are told apart.
                    if (BelleVoUtility.IsSamePlayer(user_id, owned_id, sub))
                    {
                        mPlayerTeam.ChangePlayer(null, sub, false);
                        // 対象一致で以降は終了
                        return;
                    }
                }
            }
        }
        else if (off_data == null && _team.mSubPlayers[_index] != null)
        {
            p = _team.mSubPlayers[_index].GetComponent<Player>();
            mPlayerTeam.ChangePlayer(p, null, false);
            return;
        }


        // Keepers are searched among GoalKeeper components and others among FieldPlayer
        // components. The swap is skipped when the slot already holds that player.
        if (off_data.commonData.position_id == A.FootballerPosition.FB_GOALKEEPER)
        {
            foreach (Transform team_player in _team.gameObject.transform)
            {
                GoalKeeper gk = team_player.gameObject.GetComponent<GoalKeeper>();
                if (gk != null)
                {
                    if (BelleVoUtility.IsSamePlayer(user_id, owned_id, gk))
                    {
                        p = _team.mSubPlayers[_index].GetComponent<Player>();
                        if (!BelleVoUtility.IsSamePlayer(user_id, owned_id, p))
                        {
                            mPlayerTeam.ChangePlayer(p, gk, false);
                        }
                        // 対象一致で以降は終了
                        return;
                    }
                }
            }
        }
        else
        {
            foreach (Transform team_player in _team.gameObject.transform)
            {
                FieldPlayer fp = team_player.gameObject.GetComponent<FieldPlayer>();
                if (fp != null)
                {
                    if (BelleVoUtility.IsSamePlayer(user_id, owned_id, fp))
                    {
                        p = _team.mSubPlayers[_index].GetComponent<Player>();
                        if (!BelleVoUtility.IsSamePlayer(user_id, owned_id, p))
                        {
                            mPlayerTeam.ChangePlayer(p, fp, false);
                        }
                        // 対象一致で以降は終了
                        return;
                    }
                }
            }
        }
    }

    //----------------------------------------------------------------/
    //  ロールを設定する 共通処理
    private void deckSetRole(TeamData tData, Team _team)
    {
        _team.SetupRole(tData);
    }

    //  フィールドプレイヤーの生成
    private void CreateFieldPlayerAvatarAsync(ref Player player,OwnedFootballerData ofbData, CreatePlayerUniformInfo uniform , Team team, bool isGenerate,bool simple = false) 
    {

        // Reuse is decided by master footballer id. Any owned copy of the same footballer reuses
        // the avatar, which then keeps its existing component type. The avatar is regenerated only
        // when isGenerate is set and it is currently clean.
        bool isKeeper = ofbData.commonData.position_id == A.FootballerPosition.FB_GOALKEEPER;

        if (player != null && player.m_PcFootballerID == ofbData.footballer_id)
        {
            //  同じ選手がいる場合の更新
            player.ReuseReset();

            if (isGenerate && player.AvatarCtrl.IsClean(AvatarController.AccessFlag.Normal))
            {
                player.AvatarCtrl.Generate(true, AvatarController.AccessFlag.Normal);
            }
        }
        else
        {
            // Otherwise the old avatar is destroyed, and the ref parameter returns the newly
            // created Player to the caller.
            if (player != null)
            {
                Destroy(player.gameObject);
                player = null;
            }

            PersonAvatarInfomation personInfo = null;
            // Person appearance comes from PC data for PC footballers and from common data for NPC
            // ones; any other type gets default appearance info.
            if(ofbData.footballer_type == OwnedFootballerType.Pc)
            {
                personInfo = ofbData.pcData.GetPersonAvatarInfomation();
            }
            else if(ofbData.footballer_type == OwnedFootballerType.Npc)
            {
                personInfo = ofbData.commonData.GetPersonAvatarInfomation();
            }
            else
            {
                personInfo = new PersonAvatarInfomation();
            }

            AvatarController ctrl = CreateAvatarCommon(
                uniform.number,
                personInfo,
                uniform.info,
                uniform.image,
                team.transform,
                isGenerate,
                true);

            string layer_name;
            if (isKeeper)
            {
                layer_name = "Goal Keeper";
                player = ctrl.gameObject.AddComponent<GoalKeeper>();
            }
            else
            {
                layer_name = "Field Player";
                player = ctrl.gameObject.AddComponent<FieldPlayer>();
            }

            // 上書きしないとコンポーネント名になる事で、長い名前は見にくいので上書き
            ctrl.name = ofbData.commonData.name;
            ctrl.gameObject.tag = layer_name;
            player.AvatarCtrl = ctrl;

            // Simple avatars skip the layer change and the collider.
            if (!simple)
            {
                ChangeTargetLayer(ctrl.transform, layer_name);
                AddCollider(ctrl.gameObject );
            }            
                
        }
		// Parameters and the owning team are set on both the reuse and the new-avatar paths.
		player.SetParameter(ofbData);
        player.mHisTeam = team;
    }

    //----------------------------------------------------------------/
    //  プレイヤーアバター生成
    private PlayerAvatar.AvatarController CreateNPCAvatarAsync(int number, PcFootballerData pData, UniformAvatarInfomation uniform, Color32[] _bodyTextures)
    {
        // NPC avatars are generated asynchronously under the manager itself; the callers re-parent
        // them to the opposing team.
        return CreateAvatarCommon(
            number,
            pData.GetPersonAvatarInfomation(),
            uniform,
            _bodyTextures,
            gameObject.transform,
            true,
            true);
    }

    //----------------------------------------------------------------/
    //  プレイヤーアバター生成 共通処理
    public static PlayerAvatar.AvatarController CreateAvatarCommon(
        int number, PersonAvatarInfomation person, UniformAvatarInfomation uniform, Color32[] _bodyTextures, Transform parent,
        bool isGenerate, bool isAsync = false)
    {
        // Packs number, appearance and uniform, adds the body texture, and has AvatarController
        // create the avatar, generating it now or later and async when asked.
        PlayerAvatarInfomation playerInfo = new PlayerAvatarInfomation();

        playerInfo.number = number;
        playerInfo.person = person;
        playerInfo.uniform = uniform;

        AvatarInfomation source = new AvatarInfomation();
        source.SetInfomation(playerInfo, _bodyTextures);

        AvatarController ctrl = AvatarController.Create(source, isGenerate, isAsync);
        ctrl.transform.SetParent(parent);
        return ctrl;
    }

    //  プレイヤーオブジェクトにコライダーを追加
    private void AddCollider(GameObject player)
    {
        // A trigger box centred 1 unit up with height 2 spans local y from 0 to 2, covering a
        // standing figure from the ground.
        BoxCollider boxCollider = player.AddComponent<BoxCollider>();
        boxCollider.isTrigger = true;
        boxCollider.center = new Vector3(0, 1, 0);
        boxCollider.size = new Vector3(1, 2, 2);
    }

    //  レイヤーを変更する
    private void ChangeTargetLayer(Transform target, string layerName)
    {
        // NameToLayer returns -1 for a name not defined in the project's layers.
        ChangeTargetLayer(target, LayerMask.NameToLayer(layerName));
    }

    private void ChangeTargetLayer(Transform target, int layer)
    {
        target.gameObject.layer = layer;
        // Recursion gives every descendant the layer, not just direct children.
        foreach (Transform child in target)
        {
            child.gameObject.layer = layer;

            ChangeTargetLayer(child, layer);
        }
    }

    //  全ての選手達を演出用の状態に移行する
    public void ReadyForCutScene()
    {
        // Affects every active Player in the scene, including both teams and any standalone
        // avatar.
        Player[] all_players = FindObjectsOfType(typeof(Player)) as Player[];
        foreach (Player p in all_players)
        {
            p.ReadyForCutScene();
        }
    }

    //  全ての選手達を通常状態に移行する
    public void ReadyForNormalScene()
    {
        Player[] all_players = FindObjectsOfType(typeof(Player)) as Player[];
        foreach (Player p in all_players)
        {
            p.ReadyForNormalScene();
        }
    }

    // アニメーションステートをリセットする
    public void ResetAnimationState()
    {
        Player[] all_players = FindObjectsOfType(typeof(Player)) as Player[];
        foreach (Player p in all_players)
        {
            p.ResetAnimationState();
        }
    }

    //----------------------------------------------------------------/
    //  戦術ポイントを配置する
    private void GiveTactialPoints(Team team)
    {
        // Each of the ten field slots is expected to hold a FieldPlayer. Each takes the team's
        // selected formation index and then recomputes its position.
        for (int i = 0; i < 10; ++i)
        {
            FieldPlayer fp = team.mFieldPlayers[i].GetComponent<FieldPlayer>();
            fp.mFormationID = team.SelectedFormationIndex;
            fp.Positioning();
        }
    }

    //----------------------------------------------------------------/
    //  フォーメーションを変更させる
    public void ChangeFormation(int _formation_index)
    {
        FormationEditMenu formationEditMenu = null;
        formationEditMenu = FindObjectOfType(typeof(FormationEditMenu)) as FormationEditMenu;

        // Acts only while the player team is shown and the index differs from the current one. An
        // open FormationEditMenu takes over the change, and this method returns.
        if (mNowShowing == mPlayerTeam)
        {
            int now_formation = mNowShowing.SelectedFormationIndex;
            if (_formation_index != now_formation)
            {
                if (formationEditMenu != null)
                {
                    formationEditMenu.ChangeFormation(_formation_index, false);
                    return;
                }

                // The id is 1-based while the argument is a 0-based index. Example: index 2 stores
                // id 3.
                mNowShowing.mFormationID = _formation_index + 1;
                mNowShowing.DefineTheRole(_formation_index);
                mNowShowing.SetupPosition();
                mNowShowing.UpdateTheTotal();
            }
        }
    }

    //----------------------------------------------------------------/
    //  リザーブアバターのみ取り除く
    public bool ResetReserveAvatar()
    {
        // Cleans the avatar of each reserve on the shown team that is not already clean, and
        // returns true if any were cleaned. The GameObjects stay in the array.
        bool isClean = false;

        if (mNowShowing.mReserves != null)
        {
            for (int i = 0; i < mNowShowing.mReserves.Length; i++)
            {
                GameObject player = mNowShowing.mReserves[i];
                if (player != null)
                {
                    AvatarController ctrl = player.GetComponentInChildren<AvatarController>();
                    if (ctrl != null && !ctrl.IsClean(AvatarController.AccessFlag.Normal))
                    {
                        ctrl.CleanAvatar(AvatarController.AccessFlag.Normal);
                        isClean = true;
                    }
                }
            }
        }

        return isClean;
    }

    //----------------------------------------------------------------/
    //  ベンチメンバーが存在しているか
    private bool IsExistBenchMember()
    {
        // True as soon as any bench slot is non-null.
        foreach (GameObject obj in mPlayerTeam.mSubPlayers)
        {
            if (obj != null) { return true; }
        }
        return false;
    }

    private struct CreatePlayerUniformInfo
    {
        public int number;
        public UniformAvatarInfomation info;
        public Color32[] image;
    }

    //----------------------------------------------------------------/
    //  自チームローカルインスタンス生成
    //----------------------------------------------------------------/
    private static Team createPlayerTeamObject()
    {
        // Accessing mInstance here creates the manager if needed. The team is parented with local
        // values kept and recorded statically for FindPlayerTeam.
        GameObject obj = new GameObject("Player Team");
        obj.transform.SetParent(mInstance.transform, false);
        Team team = obj.AddComponent<Team>();

        //  自チームインスタンスを保存する
        s_playerTeamInstance = team;

        return team;
    }

    public static Team FindPlayerTeam
    {
        get
        {
            return s_playerTeamInstance;
        }
    }

    //----------------------------------------------------------------/
    //  対戦チームローカルインスタンス生成 共通部分
    //----------------------------------------------------------------/
    public static Team InstantiateOpposingTeam(OpponentData _oppData,UserNPC_Flag type ) //試合データ
    {
        // Creates a new opposing Team and overwrites s_opposingTeamInstance, which
        // InitOpposingTeam later reads. Emblem and nationality ids are nullable and read through
        // Value.
        Team team = createOpposingTeamObject();

        team.mTeamName = _oppData.user.club_name;
        team.m_ShortTeamName = _oppData.user.short_club_name;
        team.mTeamSource = _oppData;
        team.mUserOrNPC = type;
        team.mEmblermID = _oppData.user.emblem_item_id.Value;
        team.mNationalityID = _oppData.user.nationality_id.Value;
        team.mFormationID = _oppData.user_team.formation_id;

        return team;
    }

    public static Team InstantiateNPCTeam(NpcClubData _npcData, int _formation_id, int nationalityId = -1)
    {
        Team team = createOpposingTeamObject();

        team.mTeamName = _npcData.club_name;
        team.m_ShortTeamName = _npcData.short_club_name;
        team.mNpcTeamSource = _npcData;
        team.mUserOrNPC = UserNPC_Flag.NPC;
        team.mEmblermID = _npcData.emblem_item_id;
        
        int nation = _npcData.nationality_id;
        // -1 keeps the club's own nationality. Example: passing 5 gives 5, passing -1 gives the
        // club's value.
        if (nationalityId != -1)
        {
            nation = nationalityId;
        }
        
        team.mNationalityID = nation;
        team.mFormationID = _formation_id;

        return team;
    }

    //----------------------------------------------------------------/
    //  対戦チームローカルインスタンス生成 共通部分
    //----------------------------------------------------------------/
    private static Team createOpposingTeamObject()
    {
        GameObject obj = new GameObject("Opposing Team");
        obj.transform.SetParent(mInstance.transform, false);
        Team team = obj.AddComponent<Team>();

        //  対戦チームインスタンスを保存する
        s_opposingTeamInstance = team;

        return team;
    }

    public static Team FindOpposingTeam
    {
        get { return s_opposingTeamInstance; }
    }

    //  対戦チーム格納オブジェクト
    private static Team s_opposingTeamInstance;

    //  自チーム格納オブジェクト
    private static Team s_playerTeamInstance;

    public void DestroyOpposingTeam()
    {
        // The shown team falls back to the player team before the opponent reference is cleared;
        // the static instance's players are then reset.
        if (mOpposingTeam != null)
        {
            if (mNowShowing == mOpposingTeam)
            {
                mNowShowing = mPlayerTeam;
            }
            mOpposingTeam = null;
        }

        if (s_opposingTeamInstance != null)
        {
            s_opposingTeamInstance.ResetTeamAndPlayers();
            s_opposingTeamInstance = null;
        }

    }

    //----------------------------------------------------------------/
    //  スタメンメンバーに対象選手が選択されているかのチェック
    public static List<int> CheckStartingMemberPlayer(long _owned_id)
    {
        List<int> deck_num_list = new List<int>();
        // Scans normal decks 1 to MAX_DECK_NUM, then decks 101 to 105, and collects the deck_num
        // of each deck containing the owned id. Example: a footballer in decks 2 and 102 gives [2,
        // 102].
        for (int i = 1; i <= GameConstantDataManager.Get("MAX_DECK_NUM").intValue; ++i)
        {
            TeamData data = GameStateManager.GetTeamData(i);
            if (data != null)
            {
                if (data.IsPlayerInTeam(_owned_id))
                {
                    deck_num_list.Add(data.deck_num);
                }
            }
        }
        for (int i = 101; i <= 105; ++i)
        {
            TeamData data = GameStateManager.GetTeamData(i);
            if (data != null)
            {
                if (data.IsPlayerInTeam(_owned_id))
                {
                    deck_num_list.Add(data.deck_num);
                }
            }
        }

        // No match returns null rather than an empty list.
        if (deck_num_list.Count == 0)
        {
            deck_num_list = null;
        }

        return deck_num_list;
    }

    public static List<int> CheckStartingMemberPlayer(Player _player)
    {
        if (_player == null) { return null; }
        return CheckStartingMemberPlayer(_player.m_OwnedFootballerID);
    }

    public static bool IsTrading(Player _player, bool _ignore_clubhouse = true /*クラブハウスのBOXにあるフットボーラを交換中かどうかの判定を無視する*/)
    {
        if (_player != null)
        {
            // When the club-house check is not ignored, the footballer's own IsTrade result is
            // used if its data exists; otherwise the owned-id lookup decides.
            if (!_ignore_clubhouse)
            {
                OwnedFootballerData ofb_data = _player.GetOwnedFootballer();
                if (ofb_data != null)
                {
                    return ofb_data.IsTrade();
                }
            }
            return IsTrading(_player.m_OwnedFootballerID);
        }
        return false;
    }


	    public static bool IsStudyingAbroad(Player _player)
    {
        if (_player != null)
        {
            return IsStudyingAbroad(_player.m_OwnedFootballerID);
        }
        return false;
    }

    public static bool IsCanSell(Player _player)
    {
        if (_player != null)
        {            
            // Sellability is read from master data by the PC footballer id, not the owned id.
            return IsCanSell(_player.m_PcFootballerID);
        }
        return false;
    }

    public static bool IsProtect(Player _player)
    {
        if (_player != null)
        {
            OwnedFootballerData ofb_data = _player.GetOwnedFootballer();
            if (ofb_data != null)
            {
                return ofb_data.IsProtect();
            }
        }

        return false;
    }

    //----------------------------------------------------------------/
    //  UserFootballerIDで検索
    public static bool IsTrading(long _id)
    {
        // Unknown owned ids return false; any non-zero other_trade counts as trading.
        if (GameStateManager.mOwnedFootballerData.mValue.ContainsKey(_id))
        {
            OwnedFootballerData ofb_data = GameStateManager.mOwnedFootballerData.mValue[_id];
            if (ofb_data != null)
            {
                return ofb_data.other_trade == 0 ? false : true;
            }
        }
        return false;
    }


    public static bool IsStudyingAbroad(long _id)
    {
        // Any non-zero other_abroad counts as studying abroad.
        if (GameStateManager.mOwnedFootballerData.mValue.ContainsKey(_id))
        {
            OwnedFootballerData ofb_data = GameStateManager.mOwnedFootballerData.mValue[_id];
            if (ofb_data != null)
            {
                return ofb_data.other_abroad == 0 ? false : true;
            }
        }
        return false;
    }

    public static bool IsCanSell(int _id)
    {
        PcFootballerData ofb_data = PcFootballerDataManager.GetPcFootBaller(_id);
        if (ofb_data != null)
        {
            // Only the exact value 1 means sellable.
            return ofb_data.other_can_sell == 1 ? true : false;
        }
        return false;
    }

    //----------------------------------------------------------------/
    //  プレイヤーを非表示にする
    public static void HidePlayers()
    {
        // Uses m_instance directly, so it never creates a manager. Deactivating the team object
        // hides all its players.
        if (m_instance != null)
        {
            Team obj = m_instance.mPlayerTeam;
            if (obj != null)
            {
                obj.gameObject.SetActive(false);
            }
        }
    }

    //----------------------------------------------------------------/
    //  プレイヤーを表示にする
    public static void ShowPlayers()
    {
        if (m_instance != null)
        {
            Team obj = m_instance.mPlayerTeam;
            if (obj != null)
            {
                obj.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// フィールド効果の group_idを返す
    /// </summary>
    /// <returns>The field effect group identifier.</returns>
    public static int GetFieldEffectGroupId()
    {
        // Arena needs a cached opponent and schedule data for the cached ranking id. Career loads
        // the areas table if empty and reads the current area's group. Any other mode returns 0.
        int group_id = FieldEffectsData.NONEXISTENT_GROUP; // 0

        if (GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
        {
            if (!ArenaDataManager.HasCachedSelectedOpponent())
            {
                return group_id;
            }
            var schedule_data = DataBase.ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.
                Get(ArenaDataManager.GetCachedArenaRankingID());
            if (schedule_data == null)
            {
                return group_id;
            }
            group_id = schedule_data.field_effect_group;
        }
        else if (GameStateManager.mGameMode == GameStateManager.GameMode.Career)
        {
            // Careerの場合、まだ取得できてない可能性がある
            DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.LoadIfEmpty(-1);
            int current_area_id = CareerDataManager.Instance.GetAreaId();

            CareerAreasData cArea = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(current_area_id);
            if (cArea != null)
            {
                group_id = cArea.field_effect_group;
            }
        }

        return group_id;
    }

    /// <summary>
    /// フィールド効果をかける
    /// </summary>
    /// <param name="the_game">試合情報</param>
    /// <param name="team">対象チーム</param>
    public static void ApplyFieldEffect(TheGame the_game, Team team)
    {
        if (the_game == null || team == null) { return; }

        // フィールド効果解除
        ApplyFieldEffectToPlayers(team);

        // Each call first resets every player to 100, then applies effects only in Arena or Career
        // with a non-zero group id.
        if (IsFieldEffectValidGameMode == false) { return; }

        int group_id = GetFieldEffectGroupId();
        if (group_id == 0)
        {
            return;
        }

        if (FieldEffectConditionsDataManager.IsSetup() == false)
        {
            FieldEffectConditionsDataManager.Instance.Load(-1);
        }

        TeamData data = null;
        // In Arena the conditions use the cached opponent's deck. Otherwise they use the opposing
        // team's user_team, which is read even when the target is the player team.
        bool level_up = GameStateManager.mGameMode == GameStateManager.GameMode.Arena;
        if (level_up)
        {
            data = ArenaDataManager.Instance.mCachedSelectedOpponent.opponent.user_team;
        }
        else
        {
            data = TeamManager.mInstance.mOpposingTeam.mTeamSource.user_team;
        }

        var target_team_data = (team == TeamManager.mInstance.mPlayerTeam ? 
                                TeamManager.mInstance.mEditTeam.m_CurrentTeamData : data);
        
		var origin_team_data = target_team_data;
		
        // 条件が「フォーメーション」になってる物があるので、チーム情報を強制的に書き換える
        int origin_formation_id = origin_team_data.formation_id;
        // Formation conditions are checked against the team's live formation id. The deck's own id
        // is written back after the effects are applied.
        if (origin_team_data.formation_id != team.mFormationID)
        {
            origin_team_data.formation_id = team.mFormationID;
        }
                    
                
        ApplyFieldEffectToPlayers(team, origin_team_data, group_id);

        // 元に戻す
        origin_team_data.formation_id = origin_formation_id;
    }

    /// <summary>
    /// フィールド効果解除
    /// </summary>
    public static void ClearFieldEffect()
    {
        // Resets both teams to 100 only in Arena or Career.
        if (IsFieldEffectValidGameMode == true)
        {
            ApplyFieldEffectToPlayers(TeamManager.mInstance.mPlayerTeam);
            ApplyFieldEffectToPlayers(TeamManager.mInstance.mOpposingTeam);
        }
    } 

    /// <summary>
    /// プレイヤーにフィールド効果に該当するステータス増減値を渡す
    /// （team_dataがnullの場合は全員に１００を渡す）
    /// </summary>
    /// <param name="team"></param>
    /// <param name="team_data"></param>
    /// <param name="field_effect_group"></param>
    public static void ApplyFieldEffectToPlayers(Team team, TeamData team_data = null, int field_effect_group = 0)
    {
        if (team == null) { return; }

        // The keeper is passed as a single entry; each other group runs over its array length.
        setFieldEffectRateToPlayers(1, (int index) => { return team.GetGoalKeeperData(); }, team_data, field_effect_group);


        if (team.mFieldPlayers != null)
        {
            setFieldEffectRateToPlayers(team.mFieldPlayers.Length, (int index) => { return team.GetFieldPlayerData(index); }, team_data, field_effect_group);
        }
        if (team.mSubPlayers != null)
        {
            setFieldEffectRateToPlayers(team.mSubPlayers.Length, (int index) => { return team.GetSubPlayerData(index); }, team_data, field_effect_group);
        }
        if (team.mReserves != null)
        {
            setFieldEffectRateToPlayers(team.mReserves.Length, (int index) => { return team.GetReserveData(index); }, team_data, field_effect_group);
        }
    } 

    // フィールド効果が有効なゲームモードかどうか
    public static bool IsFieldEffectValidGameMode
    {
        get
        {
            // Only Arena and Career apply field effects.
            GameStateManager.GameMode[] valid_modes = {
                GameStateManager.GameMode.Arena,
                GameStateManager.GameMode.Career
            };

            for (int i = 0; i < valid_modes.Length; i++)
            {
                if (GameStateManager.mGameMode == valid_modes[i]) 
                { 
                    return true; 
                }
            }
            return false;
        }
    }

    /// <summary>
    /// フィールド効果に該当するステータス増減値を渡す（全員回すのでメソッド化しました）
    /// （team_dataがnullの場合は１００を渡す）
    /// </summary>
    /// <param name="plyaer_count">選手毎のループ回数</param>
    /// <param name="get_player_func">選手を取得するメソッド</param>
    /// <param name="team_data">チーム情報（nullの場合をフィールド効果を解除する仕様）</param>
    /// <param name="field_effect_group">フィールド効果群ID.</param>
    private static void setFieldEffectRateToPlayers(int plyaer_count, Func<int, Player> get_player_func, TeamData team_data, int field_effect_group)
    {
        // Missing players are skipped, and a null team_data sets 100.
        for (int i = 0; i < plyaer_count; i++)
        {
            var player = get_player_func(i);
            if (player == null) { continue; } // 選手が存在しない場合

            if (team_data == null)
            {
                player.SetFieldEffectRate(100);
                continue;
            }

            // PC選手IDが無い場合はNPC選手IDを使う
            int fbb_id = player.m_PcFootballerID;
            // Players without a PC id use their NPC id for the master lookup. Example: PC id 0 and
            // NPC id 7 look up 7.
            if (fbb_id == 0 && player.m_NpcFootballerID > 0) { fbb_id = player.m_NpcFootballerID; }

            var pc_data = PcFootballerDataManager.Get(fbb_id);
            if (pc_data == null || team_data == null) { continue; }

            // フィールド効果（効果の種類は１つしか取れない仕様なので、Positionに関わらずループ）
            var field_effects = FieldEffectsDataManager.GetEnableFieldEffects(field_effect_group, pc_data, team_data);
            // Only the PLAYER_POWER effect is applied; players with no matching effect keep the
            // 100 set by the earlier reset.
            if (field_effects == null || field_effects.Count == 0) { continue; }

            FieldEffectResultData result_data;
            if (field_effects.TryGetValue(FieldEffectsData.EffectType.PLAYER_POWER, out result_data))
            {
                player.SetFieldEffectRate(result_data.GetEffectSize());
            }
        }
    }

    public void ApplyPassiveSkill(TheGame the_game, Team team)
    {
        // Substitutes lose any boost first, so only players on the pitch can carry one afterwards.
        if( team == null) { return; }

        foreach (Player player in team.SubstitutePlayers())
        {
            PassiveSkill passive_skill = player.mPassiveSkill;
            passive_skill.Unboost();
        }

        // The query is deferred, so PlayersOnThePitch is evaluated again each time the sequence is
        // enumerated, including inside ApplyIfConditionsAreMet.
        IEnumerable<PassiveSkill> passive_skills
            = team.PlayersOnThePitch()
                  .Select(p => p.mPassiveSkill);

        foreach (PassiveSkill passive_skill in passive_skills)
        {
			// In the second half, a player counts as a substitute when their footballer id is
			// missing from the previous half's line-up. The player or opponent list is chosen by
			// team type.
			var is_in_2nd_half = GameStateManager.mFormationEditIs2ndHalf;

			bool is_substitute = false;
			if(is_in_2nd_half)
			{
				var isPlayer = team.mTeamType == ConstValue.TeamStatusType.EU_TST_PLAYER;
				var previous_half_members = isPlayer
					? the_game.PreviousHalfPlayerOwnedFootballerIDs
					: the_game.PreviousHalfOpponentOwnedFootballerIDs;
                is_substitute = !previous_half_members.Contains(passive_skill.OwnerFootballerID);
			}
			

			//----------------------------------------
			//  直前に行われた試合のスコア
			//----------------------------------------
			var score1 = the_game != null ? the_game.m_GameResult.m_HomeScore : 0;
			// Scores come from the last game result, or 0 without a game. Each skill sees all
			// on-pitch skills, the formation id, the substitute and half flags, and both scores.
			var score2 = the_game != null ? the_game.m_GameResult.m_AwayScore : 0;

            passive_skill.ApplyIfConditionsAreMet(passive_skills, team.mFormationID , is_substitute, is_in_2nd_half, score1, score2);
        }
    }
}
