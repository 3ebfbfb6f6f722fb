/*
 * Runs one round of a training slot: it checks and spends training points through a slot request
 * to the server, turns the server's answer into a result pattern, then loads and plays a fixed
 * sequence of scenes for that pattern. A single instance, made from a Resources prefab and kept
 * across scene loads, holds the shared state: the selected cost id, the caller's callbacks, the
 * scene per step, the step cursor and the state that Update polls. The calls run in order:
 * SendApi, then CallbackMessage, which calls SetPattern to start loading scenes, then Update
 * driving InitProc or master setup, then StartScene, then NextScene or DirectorCallback for each
 * later step. Error codes from the server branch into item use, dialogs or a master version check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataBase;

/// <summary>
/// Lives as a lazily created singleton that survives scene loads; much of its code goes through
/// GetInstance() rather than this, so the fields it reads are those of the live instance.
/// </summary>
public class EntireTraining : MonoBehaviour
{
    public static readonly string ASSET_BUNDLE_PATH = "animator_entiretraining";

    static EntireTraining s_instance = null;
    /// <summary>
    /// Resources path of the prefab that GetInstance instantiates when no instance exists yet.
    /// </summary>
    static readonly string PREFAB_NAME = "Scene/EntireTraining/EntireTrainingManager";
    public static readonly string RESOURCES_PATH = "Scene/EntireTrainingscene/Sprite/";
    public ResultPattern resultPattern;
    /// <summary>
    /// Slot outcomes as numbered by the server's slot_result; CallbackMessage and SetPattern cast
    /// the raw int straight to this enum, so the order of members must not change. MAX is the
    /// count, 10, which matches the ten entries of mTelopTextureNameList.
    /// </summary>
    public enum ResultPattern
    {
        HAZURE = 0,
        FW,
        MF,
        DF,
        GK,
        COACH,
        MEDAL,
        FOOTBALLER_EXPERIENCE,
        FOOTBALLER_GET,
        GACHA,
        MAX
    }

    public int mSlotUserFootballerId;
    public int mSelectCost;
    int mStadiumId;
    public State mState;
    public CutinPattern cutinPattern;
    /// <summary>
    /// SetPattern picks one of these at random for each round; a miss always gets L_C_R, a hit any
    /// value below MAX.
    /// </summary>
    public enum CutinPattern
    {
        L_C_R = 0,
        L_R_C,
        R_C_L,
        L_C_R_R,
        L_R_C_C,
        MAX
    }

    public ScoutDirectorController mDirector;
    public Step step;
    /// <summary>
    /// Indexes sceneList and sceneObject, and serves as the cursor that GetNextSceneID moves
    /// forward; MAX means no scene is left.
    /// </summary>
    public enum Step
    {
        Start = 0,
        Cutin,
        AtariResult,
        Result,
        MAX,
    }

    /// <summary>
    /// Cleared by SetPattern and set at the end of sceneLoad once every scene of the round is
    /// loaded; StartScene waits on it.
    /// </summary>
    bool m_sceneLoadFlg;
    /// <summary>
    /// 一時保存
    /// </summary>
    public GameObject[] sceneObject = new GameObject[(int)Step.MAX];
    /// <summary>
    /// Scene id for each Step, stored as the int value of SceneChanger.SceneName and filled by
    /// SetPattern; -1 marks a step with no scene, which loading, deleting and stepping all skip.
    /// </summary>
    int[] sceneList = new int[(int)Step.MAX];
    /// <summary>
    /// Experience gains worked out by slotResultExpCheck for the current slot result.
    /// </summary>
    public long mUpExp;
    public long mOtherExp;
    public string mFootballerName = string.Empty;
    public string mPlayingYear = string.Empty;
    /// <summary>
    /// mOldUserData is taken by sceneLoad from the state before the request, mNewUserData from the
    /// slot response.
    /// </summary>
    public UserData mOldUserData;
    public UserData mNewUserData;
    public Dictionary<long, OwnedFootballerData> mUser_footballers;
    public List<GetItem> mGet_item;

    /// <summary>
    /// Update acts only on InitWait and MasterSetup; the other values mark the request as idle,
    /// waiting, done or failed and are never polled.
    /// </summary>
    public enum State
    {
        Wait = 0,
        ApiWait,
        ApiOk,
        InitWait,
        MasterSetup,
        Error,
    }

    //キャンペーンリスト
    public enum CAMPAIGN
    {
        PROBABILITY_FW,
        PROBABILITY_MF,
        PROBABILITY_DF,
        PROBABILITY_GK,
        PROBABILITY_PLAYER,
        PROBABILITY_COACH,
        PROBABILITY_MEDAL,
        PROBABILITY_GET_PLAYER,
        PROBABILITY_ITEM,
        COST_HALF,
        CLUB_UNDER_10_COST_0,
        CLUB_UNDER_10_PROBABILITY_ALL,
        POINT_UP,
        UNION_POINT_UP,
        NUM,
    }
    /// <summary>
    /// Game constant key for each CAMPAIGN value, in the same order: 14 keys for the 14 values
    /// before NUM. GetCampaignFlg indexes it by the enum, so a new campaign needs a key here at the
    /// matching position.
    /// </summary>
    public static readonly string[] mCampaignTypeTbl =
    {
        "CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_FW",
        "CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_MF",
        "CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_DF",
        "CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_GK",
        "CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_SP",
        "CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_COACH",
        "CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_MEDAL",
        "CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_FOOTBALLER",
        "CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_ITEM",
        "CAMPAIGN_TYPE_TACTICAL_TRAINING_POINT_HALF",
        "CAMPAIGN_TYPE_TACTICAL_TRAINING_NO_POINT",
        "CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_ALL",
        "CAMPAIGN_TYPE_TACTICAL_FOOTBALLER_EXP_UP",
        "CAMPAIGN_TYPE_TACTICAL_GUILD_POINT_UP" 
    };

    public delegate void Callback();
    /// <summary>
    /// The callback given to SendApi; it is fired and cleared when the player declines a recovery
    /// item, and cleared without firing on several server errors.
    /// </summary>
    Callback mCallback;

    public delegate void StartSceneCallback(bool flg);
    /// <summary>
    /// Told true once all scenes of the round are loaded, or false when the request fails, and then
    /// set to null so it fires at most once per request.
    /// </summary>
    StartSceneCallback m_startSceneCallback;

    /// <summary>
    /// image切り替え用のAssetBundle
    /// </summary>
    public static readonly string mImageAssetBundleFileName = "language_entiretraining";

    /// <summary>
    /// Ten names, one for each ResultPattern value before MAX and in the same order; several
    /// patterns share a texture name.
    /// </summary>
    public static readonly List<string> mTelopTextureNameList = new List<string>
    {
        "TelopChance",
        "TelopExp",
        "TelopExp",
        "TelopExp",
        "TelopExp",
        "TelopCoach",
        "TelopItem",
        "TelopExp",
        "TelopPlayer",
        "TelopItem",
    };

    /// <summary>
    /// Instance
    /// </summary>
    public static EntireTraining Instance
    {
        // Creates the instance on first use, so reading Instance can load and instantiate the
        // prefab.
        get
        {
            if (s_instance == null)
            {
                GetInstance();
            }
            return s_instance;
        }
    }

    public static EntireTraining GetInstance()
    {
        if (s_instance == null)
        {
            // Unity runs Awake on an active new object inside Instantiate, so s_instance is
            // already set when the next line returns it; the clone returned by Instantiate is not
            // kept here.
            var obj = Resources.Load(PREFAB_NAME);
            Instantiate(obj);
        }
        return s_instance;
    }

    ///<summary>
    ///初期化
    ///</summary>
    public void Awake()
    {
        // A second copy destroys itself, so the first one stays the only instance.
        if (s_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        // The object outlives scene changes, so the round's state and its running coroutines
        // survive the scenes it loads and unloads.
        DontDestroyOnLoad(this.gameObject);
        s_instance = this;
        CommonObject.Instance.Attach(this.gameObject);

        step = Step.Start;
    }

    /// <summary>
    /// Polls only two states: InitWait waits for the director setup and MasterSetup waits for the
    /// master data setup; each one moves the state on when it is done.
    /// </summary>
    void Update()
    {
        switch (mState)
        {
        case State.InitWait:
            {
                //お膳立てをしている最中はボタン操作は出来ないので、待つこともある
                InitProc();
            }
            break;
        case State.MasterSetup:
            {
                MasterSetupUpdateProc();
            }
            break;
        }
    }

    /// <summary>
    /// シーンの進行状況を返す
    /// </summary>
    /// <returns></returns>
    public int GetStep()
    {
        return (int)step;
    }

    /// <summary>
    /// 総集編用のシーンを返す
    /// </summary>
    /// <returns></returns>
    public int GetAllSkipSceneID()
    {
        // Jumps the cursor straight to Result, returns that scene id and leaves step at MAX, so
        // any later GetNextSceneID returns -1.
        int sceneID = -1;
        step = Step.Result;
        sceneID = sceneList[(int)step];
        ++step;

        return sceneID;
    }

    /// <summary>
    /// シーン削除
    /// </summary>
    public void DeleteScene()
    {
        //シーンの削除
        for (int i = 0; i < (int)Step.MAX; ++i)
        {
            if (-1 != sceneList[i])
            {
                SceneChanger.Instance.DeleteScene((SceneChanger.SceneName)sceneList[i]);
            }
        }

        mDirector = null;
        // Also hides the stadium that SetStadium put in place.
        StadiumManager.SetActive(false);
    }

    /// <summary>
    /// Works like DeleteScene but keeps the background and result scenes loaded and leaves the
    /// stadium as it is.
    /// </summary>
    public void ReTryDeleteScene()
    {
        //シーンの削除
        for (int i = 0; i < (int)Step.MAX; ++i)
        {
            if (-1 != sceneList[i]
                 && (int)SceneChanger.SceneName.ENTIRE_TRAINING_BACKGROUND != sceneList[i] //Backgroundは削除しないで よそ行きまで引き継がれる。
                 && (int)SceneChanger.SceneName.ENTIRE_TRAINING_RESULT != sceneList[i])
            {
                SceneChanger.Instance.DeleteScene((SceneChanger.SceneName)sceneList[i]);
            }
        }

        mDirector = null;
    }

    /// <summary>
    ///  次のシーン
    /// </summary>
    /// <returns></returns>
    public int GetNextSceneID()
    {
        // Returns the scene of the current step and moves the cursor on. It always skips Cutin,
        // and skips AtariResult when that slot is -1, so the Cutin scene is loaded but never
        // returned. A miss, for example, starts at Start: the first call returns the background id
        // and step goes to Cutin, then to AtariResult, then to Result because that slot is -1. The
        // second call returns the result id and leaves step at MAX, and every call after that
        // returns -1.
        int sceneID = -1;
        if ((int)step < (int)Step.MAX)
        {
            sceneID = sceneList[(int)step];
            ++step;

            //リザルト演出とリザルトは同時に演出する
            if (step == Step.Cutin)
            {
                ++step;
            }

            //当たり演出と獲得リソースを同時に演出する
            if (step == Step.AtariResult && sceneList[(int)step] == -1)
            {
                ++step;
            }
        }
        return sceneID;
    }

    /// <summary>
    /// True whenever SetPattern stored a scene for the hit step.
    /// </summary>
    public bool IsAtariResult()
    {
        //当たり演出があるかどうか
        if (sceneList[(int)Step.AtariResult] != -1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets the cursor and the load flag, fills sceneList for the pattern, then starts sceneLoad.
    /// It has to run after mSlotUserFootballerId is set, because the FOOTBALLER_EXPERIENCE case
    /// reads that field to pick the chance scene by the footballer's position.
    /// </summary>
    public void SetPattern(int pattern)
    {
        step = Step.Start;
        m_sceneLoadFlg = false;

        //リザルトのシーンと、リザルト演出のシーンを選代入する
        if (pattern == (int)ResultPattern.HAZURE)
        {
            resultPattern = ResultPattern.HAZURE;
            //リザルト演出のパターン
            cutinPattern = (CutinPattern)UnityEngine.Random.Range(0, 1);
        }
        else
        {
            resultPattern = (ResultPattern)pattern;
            //リザルト演出のパターン
            cutinPattern = (CutinPattern)UnityEngine.Random.Range(0, (int)CutinPattern.MAX);
        }

        mDirector = null;

        sceneList[(int)Step.Start] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_BACKGROUND;
        sceneList[(int)Step.Cutin] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_START;

        //リザルト(当たり演出)
        switch (pattern)
        {
        case (int)ResultPattern.HAZURE:
            sceneList[(int)Step.AtariResult] = -1;
            break;
        case (int)ResultPattern.FW:
            sceneList[(int)Step.AtariResult] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_CHANCE_FW;
            break;
        case (int)ResultPattern.MF:
            sceneList[(int)Step.AtariResult] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_CHANCE_MF;
            break;
        case (int)ResultPattern.DF:
            sceneList[(int)Step.AtariResult] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_CHANCE_DF;
            break;
        case (int)ResultPattern.GK:
            sceneList[(int)Step.AtariResult] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_CHANCE_GK;
            break;
        case (int)ResultPattern.FOOTBALLER_EXPERIENCE:
            // Picks the chance scene from the position of the footballer with id
            // mSlotUserFootballerId; for this pattern CallbackMessage stores a footballer_id in
            // that field.
            CommonFootballerData data =  PcFootballerDataManager.Get(mSlotUserFootballerId);
            if (data != null)
            {
                switch (data.position_id)
                {
                case PositionId.FW:
                    sceneList[(int)Step.AtariResult] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_CHANCE_FW;
                    break;
                case PositionId.MF:
                    sceneList[(int)Step.AtariResult] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_CHANCE_MF;
                    break;
                case PositionId.DF:
                    sceneList[(int)Step.AtariResult] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_CHANCE_DF;
                    break;
                case PositionId.GK:
                    sceneList[(int)Step.AtariResult] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_CHANCE_GK;
                    break;
                }
            }
            break;
        case (int)ResultPattern.FOOTBALLER_GET:
            // InitProc checks for this scene in the hit slot and sets up the
            // ScoutDirectorController before the round starts.
            sceneList[(int)Step.AtariResult] = (int)SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER;
            break;
        case (int)ResultPattern.GACHA:
            sceneList[(int)Step.AtariResult] = -1;
            break;
        //よそ行き
        case (int)ResultPattern.COACH:
        case (int)ResultPattern.MEDAL:
            sceneList[(int)Step.AtariResult] = -1;
            break;
        }

        sceneList[(int)Step.Result] = (int)SceneChanger.SceneName.ENTIRE_TRAINING_RESULT;

        // Started by method name, the form of StartCoroutine that StopCoroutine with a string can
        // also stop.
        StartCoroutine("sceneLoad");
    }

    /// <summary>
    /// Waits for any fade to end, then loads the scenes one at a time from Result back to Start. It
    /// asks SceneChanger to load a scene only when that scene is neither loaded nor loading, and
    /// yields a frame between checks.
    /// </summary>
    public IEnumerator sceneLoad()
    {
        while (Fader.Instance.IsFade()) { yield return false; }

        for (int i = (int)Step.Result; 0 <= i; --i)
        {
            if (-1 == sceneList[i])
            {
                continue;
            }

            while (!SceneChanger.Instance.IsLoaded((SceneChanger.SceneName)sceneList[i]))
            {
                if (!SceneChanger.Instance.IsLoading((SceneChanger.SceneName)sceneList[i]))
                {
                    SceneChanger.Instance.SceneLoad((SceneChanger.SceneName)sceneList[i]);
                }
                yield return false;
            }
        }

        // Keeps the user data from before this request next to mNewUserData from the response.
        GetInstance().mOldUserData = GameStateManager.mUserData.mPrevValue;

        if (m_startSceneCallback != null)
        {
            m_startSceneCallback(true);
            m_startSceneCallback = null;
        }

        // Set last, so StartScene begins only after the callback has fired and the old data is
        // recorded.
        m_sceneLoadFlg = true;
        yield return true;
    }

    public void SetStadium()
    {
        //スタジアム設置
        ClubLevelData clubLevelData = ClubLevelDataManager.Get(GameStateManager.mUserData.mValue.level);
        // The stadium type comes from the club level master row for the user's current level.
        int stadiumID = clubLevelData.stadium_type;
        if (mStadiumId != stadiumID)
        {
            mStadiumId = stadiumID;
        }
        // InstantiateStadium takes the id by ref, so it may change the local copy; mStadiumId
        // keeps the value read before the call.
        StadiumManager.InstantiateStadium(ref stadiumID);
    }

    /// <summary>
    /// 習得トレーニングからコストIdを受け取りコストを返す
    /// </summary>
    /// <param name="costId"></param>
    /// <returns></returns>
    public int GetCostNum(int costId)
    {
        // Looks the entry up by its position in the master list; an index past the end gives a
        // cost of 0.
        EntireTraningsData[] entireTrainData = EntireTraningsDataManager.MakeList();

        if (entireTrainData.Length <= costId)
        {
            return 0;
        }

        int cost = entireTrainData[costId].training_point_cost;
        int level = 0;

        GameStateParam<UserData> userParam = GameStateManager.mUserData;
        // Missing user data also yields a cost of 0.
        if (userParam == null) { return 0; }
        UserData userdata = userParam.mValue;
        if (userdata == null) { return 0; }

        level = userdata.level;
        CampaignSchedulesData data;
        //コストによるキャンペーン補正
        if (GetCampaignFlg(CAMPAIGN.COST_HALF, out data))
        {
            // Halves the cost and rounds up: 7 becomes 7/2 + 7%2 = 3 + 1 = 4.
            cost = cost / 2 + cost % 2;
        }
        //新人キャンペーン期間内のレベル10以下補正
        if (level <= GameConstantDataManager.Get("ROOKIE_LIMIT_CLUB_LEVEL").intValue)
        {
            if (GetCampaignFlg(CAMPAIGN.CLUB_UNDER_10_COST_0, out data))
            {
                cost = 0;
            }
        }
        return cost;
    }

    /// <summary>
    /// Returns true only when the slot request was sent. It returns false when user data is missing
    /// or points are short; in the second case it starts the recovery item flow. It stores costId
    /// and the callbacks first, so a retry after an item is used can reuse them.
    /// </summary>
    public bool SendApi(int costId, Callback callback = null, StartSceneCallback start_scene_callback = null)
    {


        bool ret = false;
        GetInstance().mSelectCost = costId;
        mCallback = callback;
        m_startSceneCallback = start_scene_callback;

        int point = 0;

        GameStateParam<UserData> userParam = GameStateManager.mUserData;
        if (userParam == null) { return false; }
        UserData userData = userParam.mValue;
        if (userData == null) { return false; }

        point = userData.training_point;
        EntireTraningsData[] entireTrainData = EntireTraningsDataManager.MakeList();
        int cost = GetCostNum(costId);
        if (cost <= point)
        {
            ret = true;
            mState = State.ApiWait;

            // Cached master versions for the three tables this round reads; a response that
            // carries masters is set up in CallbackMessage.
            List<MasterVersion> cache_master_versions = new List<MasterVersion>
            {
                EntireTraningsDataManager.GetMasterVersionData()
                , CampaignSchedulesDataManager.GetMasterVersionData()
                , ExperienceTicketsDataManager.GetMasterVersionData()
            };

            List<int> campaign_ids = new List<int>();
            // Sends the schedule id of every CAMPAIGN that is running now; an empty list is sent
            // as null.
            for (int i = 0; i < (int)CAMPAIGN.NUM; ++i)
            {
                CampaignSchedulesData data;
                if (GetInstance().GetCampaignFlg((CAMPAIGN)i, out data))
                {
                    campaign_ids.Add(data.id);
                }
            }
            if (campaign_ids.Count == 0)
            {
                campaign_ids = null;
            }

            // Each boost item id is sent only while its effect time is still running, and as 0
            // otherwise; the server can still report it as expired, which the *_ITEM_TIME_OVER
            // branches handle.
            int club_exp_item_id = GameStateManager.mUserData.mValue.club_exp_item_id;
            if (!GameStateManager.IsWithinTheTime(0, string.Empty, GameStateManager.mUserData.mValue.club_exp_up_time))
            {
                club_exp_item_id = 0;
            }
            int footballer_exp_item_id = GameStateManager.mUserData.mValue.footballer_exp_item_id;
            if (!GameStateManager.IsWithinTheTime(0, string.Empty, GameStateManager.mUserData.mValue.footballer_exp_up_time))
            {
                footballer_exp_item_id = 0;
            }
            int guild_point_item_id = GameStateManager.mUserData.mValue.guild_point_item_id;
            if (!GameStateManager.IsWithinTheTime(0, string.Empty, GameStateManager.mUserData.mValue.guild_point_up_time))
            {
                guild_point_item_id = 0;
            }

            // The response arrives in CallbackMessage; the request sends the master row id of the
            // chosen entry, not costId itself.
            N.EntireTraining_SlotRequest request = new N.EntireTraining_SlotRequest(
                CallbackMessage
                , entireTrainData[costId].id
                , club_exp_item_id
                , footballer_exp_item_id
                , guild_point_item_id
                , cache_master_versions
                , campaign_ids
                , SceneDefine.m_MasterCheckList[(int)SceneChanger.SceneName.ENTIRE_TRAINING]
                );
            request.SendAndRecv();
        }
        //トレーニングポイントの不足チェック
        else
        {
            // Points are short: it fetches the training item stacks, and GetItemStack goes on only
            // when the fetch reports true.
            ItemManager.mInstance.GetItemStacks(ItemCategoryId.FOR_TRAINING, GetItemStack);
        }

        return ret;
    }

    public void GetItemStack(bool flg)
    {
        if (flg)
        {
            LowCostDialog();
        }
    }

    /// <summary>
    /// Offers a training recovery item. If one is used, it calls SendApi again with the same cost
    /// id and callbacks, which checks the points again; otherwise it fires and clears mCallback so
    /// the caller can go on.
    /// </summary>
    void LowCostDialog()
    {
        int costId = GetInstance().mSelectCost;
        ItemManager.mInstance.ItemUseCategory(ItemCategoryId.FOR_TRAINING,
           flg =>
           {
               if (flg)
               {
                   //costを消費しない自動回復アイテム使用
                   GetInstance().SendApi(costId, mCallback, m_startSceneCallback);
               }
               else
               {
                   if (mCallback != null)
                   {
                       mCallback();
                       mCallback = null;
                   }
               }
           }
       );
    }

    /// <summary>
    /// Returns true when the result can stand: either it is not FW to GK, or the response holds at
    /// least one footballer of that position. It returns false for a null dictionary or when no
    /// such footballer exists, and CallbackMessage then turns the result into HAZURE.
    /// </summary>
    bool isSlotResultNonePosition(int slot_result, Dictionary<long, OwnedFootballerData> user_footballers)
    {
        if (user_footballers == null)
        {
            return false;
        }
        bool has_position = true;
        PositionId position_id = PositionId.NONE;
        switch (slot_result)
        {
        case (int)ResultPattern.FW:
            position_id = PositionId.FW;
            break;
        case (int)ResultPattern.MF:
            position_id = PositionId.MF;
            break;
        case (int)ResultPattern.DF:
            position_id = PositionId.DF;
            break;
        case (int)ResultPattern.GK:
            position_id = PositionId.GK;
            break;
        }
        if (position_id != PositionId.NONE)
        {
            has_position = false;
            foreach (var item in user_footballers.Values)
            {
                if (item.commonData.position_id == position_id)
                {
                    has_position = true;
                    break;
                }
            }
        }
        return has_position;
    }
    /// <summary>
    /// Returns true when a hit gave no experience, which makes CallbackMessage treat it as a miss.
    /// For FW to GK it takes the largest positive gain among footballers of that position found
    /// both in the response and in the stored owned data. For FOOTBALLER_EXPERIENCE it takes the
    /// gain of the footballer whose footballer_id matches the slot footballer. Patterns without an
    /// experience check, and a null dictionary, give false. For example, two FW footballers going
    /// 100 to 100 and 50 to 80 give 30, so the result is false.
    /// </summary>
    bool isAtariResultExpCheckZero(int slot_result, int slot_user_footballer_id, Dictionary<long, OwnedFootballerData> user_footballers)
    {
        if (user_footballers == null)
        {
            return false;
        }
        switch (slot_result)
        {
        case (int)ResultPattern.HAZURE:
        case (int)ResultPattern.COACH:
        case (int)ResultPattern.MEDAL:
        case (int)ResultPattern.FOOTBALLER_GET:
        case (int)ResultPattern.GACHA:
            return false;
        }
        bool isZero = false;
        int before_footballer_id = 0;
        // Turns the owned id from the server into a footballer_id by looking it up in the stored
        // owned data.
        if (slot_result == (int)ResultPattern.FOOTBALLER_EXPERIENCE)
        {
            if (GameStateManager.mOwnedFootballerData.mValue != null)
            {
                foreach (OwnedFootballerData item in GameStateManager.mOwnedFootballerData.mValue.Values)
                {
                    if (item.id == slot_user_footballer_id)
                    {
                        before_footballer_id = item.footballer_id;
                    }
                }
            }
        }
        PositionId position_id = PositionId.NONE;
        switch (slot_result)
        {
        case (int)ResultPattern.FW:
            position_id = PositionId.FW;
            break;
        case (int)ResultPattern.MF:
            position_id = PositionId.MF;
            break;
        case (int)ResultPattern.DF:
            position_id = PositionId.DF;
            break;
        case (int)ResultPattern.GK:
            position_id = PositionId.GK;
            break;
        }
        // The owned footballer data held in GameStateManager is read here as the state before the
        // slot and compared with the response.
        Dictionary<long, OwnedFootballerData> before_user_footballers = GameStateManager.mOwnedFootballerData.mValue;
        long compare_player_exp = 0;
        foreach (OwnedFootballerData footballer in user_footballers.Values)
        {
            // Footballers that are new in the response have no earlier value, so they are skipped.
            if (!before_user_footballers.ContainsKey(footballer.id))
            {
                continue;
            }
            OwnedFootballerData before = before_user_footballers[footballer.id];
            if (before == null)
            {
                continue;
            }
            if(position_id != PositionId.NONE)
            {
                if (footballer.commonData.position_id == position_id)
                {
                    if (footballer.experience - before.experience > compare_player_exp)
                    {
                        compare_player_exp = footballer.experience - before.experience;
                    }
                }
            }else if(before_footballer_id != 0)
            {
                if (before_footballer_id == before.footballer_id)
                {
                    // The first matching footballer's gain is taken as it is, and the loop ends.
                    compare_player_exp = footballer.experience - before.experience;
                    break;
                }
            }
        }
        // If nothing matched, the gain stays 0 and counts as no experience, for example when the
        // slot footballer is missing from the stored data.
        if(compare_player_exp == 0)
        {
            isZero = true;
        }
        return isZero;
    }
    /// <summary>
    /// Resets the gain fields and the name fields, then fills them from the gains between the
    /// stored and the response footballer data. For a position hit, mUpExp is the largest gain in
    /// that position and mOtherExp the largest gain elsewhere. For FW hit gains of 20 and 35 and a
    /// GK gain of 10, that gives mUpExp 35 and mOtherExp 10. In other cases, a footballer whose
    /// footballer_id equals slot_user_footballer_id sets mUpExp, the name and the year, and all
    /// others feed mOtherExp.
    /// </summary>
    void slotResultExpCheck(int slot_result, int slot_user_footballer_id, Dictionary<long, OwnedFootballerData> user_footballers)
    {
        if (user_footballers == null)
        {
            return;
        }
        PositionId position_id = PositionId.NONE;
        switch (slot_result)
        {
        case (int)ResultPattern.FW:
            position_id = PositionId.FW;
            break;
        case (int)ResultPattern.MF:
            position_id = PositionId.MF;
            break;
        case (int)ResultPattern.DF:
            position_id = PositionId.DF;
            break;
        case (int)ResultPattern.GK:
            position_id = PositionId.GK;
            break;
        }
        Dictionary<long, OwnedFootballerData> before_user_footballers = GameStateManager.mOwnedFootballerData.mValue;
        mUpExp = 0;
        mOtherExp = 0;
        mFootballerName = string.Empty;
        mPlayingYear = string.Empty;
        foreach (OwnedFootballerData footballer in user_footballers.Values)
        {
            if (!before_user_footballers.ContainsKey(footballer.id))
            {
                continue;
            }
            OwnedFootballerData before = before_user_footballers[footballer.id];
            if (before == null)
            {
                continue;
            }

            if(position_id != PositionId.NONE)
            {
                if (footballer.commonData.position_id == position_id)
                {
                    if (footballer.experience - before.experience > mUpExp)
                    {
                        mUpExp = footballer.experience - before.experience;
                    }
                }
                else
                {
                    if (footballer.experience - before.experience > mOtherExp)
                    {
                        mOtherExp = footballer.experience - before.experience;
                    }
                }
            }else if(slot_user_footballer_id != 0 && slot_user_footballer_id == before.footballer_id)
            {
                mUpExp = footballer.experience - before.experience;
                mFootballerName = before.commonData.name;
                mPlayingYear = before.commonData.playing_year;
            }
            else
            {
                if (footballer.experience - before.experience > mOtherExp)
                {
                    mOtherExp = footballer.experience - before.experience;
                }
            }
        }
    }

    /// <summary>
    /// Handles the slot response. On success it may downgrade the result to HAZURE, picks a
    /// footballer id for display, sets up masters if any were sent, starts a fade out and prepares
    /// the round for playing. On failure each handled status code has its own path. It returns
    /// false only for other tags and for unhandled error codes.
    /// </summary>
    bool CallbackMessage(Message message)
    {
        bool ret = false;
        switch ((RequestTag)message.tag)
        {
        case RequestTag.TAG_ENTIRETRAINING_SLOT:
            {
                var recv_msg = (N.EntireTraining_SlotRequest)message;
                if (recv_msg.isSuccess)
                {
                    //API整形
                    int nextSceneId = recv_msg.slot_result;
                    int SlotUserFootballerID = 0;

                    //該当ポジションの選手がいない、または経験値が増えていない場合ははずれ扱いにする
                    if ((int)ResultPattern.HAZURE != nextSceneId)
                    {
                        if (!isSlotResultNonePosition(nextSceneId, recv_msg.user_footballers))
                        {
                            nextSceneId = 0;
                        }
                        if (isAtariResultExpCheckZero(nextSceneId,recv_msg.slot_user_footballer_id, recv_msg.user_footballers))
                        {
                            nextSceneId = 0;
                        }
                        // For the experience hit, the owned id from the server becomes a
                        // footballer_id, the form SetPattern and slotResultExpCheck expect.
                        if (nextSceneId == (int)ResultPattern.FOOTBALLER_EXPERIENCE)
                        {
                            if (GameStateManager.mOwnedFootballerData.mValue != null)
                            {
                                foreach (OwnedFootballerData item in GameStateManager.mOwnedFootballerData.mValue.Values)
                                {
                                    if (item.id == recv_msg.slot_user_footballer_id)
                                    {
                                        SlotUserFootballerID = item.footballer_id;
                                    }
                                }
                            }
                        }
                        else if (nextSceneId == (int)ResultPattern.FOOTBALLER_GET)
                        {
                            // Uses the target_value of the first item; with no items the id stays
                            // 0.
                            if (recv_msg.get_items.Count > 0)
                            {
                                SlotUserFootballerID = recv_msg.get_items[0].target_value;
                            }
                        }
                        else
                        {
                            SlotUserFootballerID = 0;
                            switch (nextSceneId)
                            {
                            case (int)ResultPattern.FW:
                            case (int)ResultPattern.MF:
                            case (int)ResultPattern.DF:
                            case (int)ResultPattern.GK:
                                {
                                    // Collects owned footballers of the hit position, leaving out
                                    // those for which IsAbroad is true; it compares positions by
                                    // casting the pattern number straight to PositionId, so these
                                    // four values must match in both enums.
                                    List<int> footballer_list = new List<int>();
                                    foreach (var item in GameStateManager.mOwnedFootballerData.mValue.Values)
                                    {
                                        if (item.IsAbroad())
                                            continue;

                                        if (item.commonData.position_id == (PositionId)nextSceneId)
                                            footballer_list.Add(item.footballer_id);
                                    }
                                    if (footballer_list.Count > 0)
                                    {
                                        // An int Random.Range excludes its upper bound, so the
                                        // index is 0 to Count-1.
                                        SlotUserFootballerID = footballer_list[UnityEngine.Random.Range(0, footballer_list.Count)];
                                    }
                                    else
                                    {
                                        // With no candidate, each position falls back to a fixed
                                        // footballer id from the game constants.
                                        switch (nextSceneId)
                                        {
                                        case (int)ResultPattern.FW: SlotUserFootballerID = GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_10").intValue; break;
                                        case (int)ResultPattern.MF: SlotUserFootballerID = GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_5").intValue; break;
                                        case (int)ResultPattern.DF: SlotUserFootballerID = GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_1").intValue; break;
                                        case (int)ResultPattern.GK: SlotUserFootballerID = GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_11").intValue; break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // When the response carries masters, they are set up first;
                    // MasterSetupUpdateProc then switches to InitWait once setup succeeds, unless
                    // an asset master was downloaded.
                    if (recv_msg.masters != null)
                    {
                        GameTotalDataManager.mInstance.SetupAll(recv_msg.masters, true);
                        mState = State.MasterSetup;
                    }
                    else
                    {
                        mState = State.InitWait;
                    }

                    // sceneLoad and StartScene both wait for this fade to finish before loading
                    // and switching scenes.
                    Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);

                    // The footballer id is set before SetPattern, which reads it for the
                    // experience hit.
                    GetInstance().mSlotUserFootballerId = SlotUserFootballerID;
                    GetInstance().SetPattern(nextSceneId);
                    GetInstance().mNewUserData = recv_msg.user_data;
                    GetInstance().mUser_footballers = recv_msg.user_footballers;
                    GetInstance().mGet_item = recv_msg.get_items;

                    // Runs with the adjusted result, so a downgraded hit fills the gains as a
                    // non-position result.
                    slotResultExpCheck(nextSceneId, SlotUserFootballerID, recv_msg.user_footballers);
                    ret = true;
                }
                else
                {
                    // The server reports short points even though the client checked: the same
                    // recovery path as in SendApi.
                    if (recv_msg.statusCode == Network.StatusCode.NOT_ENOUGH_TRAINING_POINT)
                    {
                        ItemManager.mInstance.GetItemStacks(ItemCategoryId.FOR_TRAINING, GetItemStack);
                        ret = true;
                    }
                    //クラブ経験値アップアイテム効果切れ
                    else if (recv_msg.statusCode == Network.StatusCode.CLUB_EXP_UP_ITEM_TIME_OVER)
                    {
                        string message2 = TextDataManager.Change("クラブ経験値アップアイテム効果切れ");
                        DialogManager.mInstance.CallAppliDialogError(
                            message2,
                            BaseDialog.ButtonType.Ok,
                            (dialog, result) =>
                            {
                                // The round goes on through NextScene only if the caller's
                                // callback is still set; it is cleared first so this happens once.
                                if (mCallback != null)
                                {
                                    mCallback = null;
                                    GetInstance().NextScene();
                                }
                            },
                            recv_msg.statusCode, true);
                        ret = true;
                    }
                    //選手経験値アップアイテム効果切れ
                    else if (recv_msg.statusCode == Network.StatusCode.FOOTBALLER_EXP_UP_ITEM_TIME_OVER)
                    {
                        string message2 = TextDataManager.Change("選手経験値アップアイテム効果切れ");
                        DialogManager.mInstance.CallAppliDialogError(
                            message2,
                            BaseDialog.ButtonType.Ok,
                            (dialog, result) =>
                            {
                                if (mCallback != null)
                                {
                                    mCallback = null;
                                    GetInstance().NextScene();
                                }
                            },
                            recv_msg.statusCode, true);
                        ret = true;
                    }
                    //ユニオンポイントアップアイテム効果切れ
                    else if (recv_msg.statusCode == Network.StatusCode.GUILD_POINT_UP_ITEM_TIME_OVER)
                    {
                        string message2 = TextDataManager.Change("ユニオンポイントアップアイテム効果切れ");
                        DialogManager.mInstance.CallAppliDialogError(
                            message2,
                            BaseDialog.ButtonType.Ok,
                            (dialog, result) =>
                            {
                                if (mCallback != null)
                                {
                                    mCallback = null;
                                    GetInstance().NextScene();
                                }
                            },
                            recv_msg.statusCode, true);
                        ret = true;
                    }
                    //マスタが違った
                    else if (recv_msg.statusCode == Network.StatusCode.ENTIRE_TRAINING_MASTER_NOT_MATCH)
                    {
                        //コールバックをnullにクリア
                        if (mCallback != null)
                        {
                            mCallback = null;
                        }
                        if (m_startSceneCallback != null)
                        {
                            m_startSceneCallback = null;
                        }

                        //マスタ状況チェックへ
                        N.MasterStateCheckRequest request = new N.MasterStateCheckRequest(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[(int)SceneChanger.SceneName.ENTIRE_TRAINING]);
                        request.SendAndRecv();
                        ret = true;
                    }
                    //キャンペーン判定
                    else if (recv_msg.statusCode == Network.StatusCode.CAMPAIGN_EXPIRED)
                    {
                        string message2 = TextDataManager.Change("MSG_ERROR_08");
                        DialogManager.mInstance.CallAppliDialogError(
                            message2,
                            BaseDialog.ButtonType.Ok,
                            (dialog, result) =>
                            {
                                // Close unloads this round's scenes before the menu returns to its
                                // default screen.
                                Close();
                                MenuCommon.Instance.DefaultOnButtonClickReturn();
                            },
                            recv_msg.statusCode, true);
                        ret = true;
                    }
                    else
                    {
                        // Any other code plays a sound, sets Error and leaves ret false.
                        Sound.Play(Sound.SE.ID_002);
                        mState = State.Error;
                    }

                    // Every failure path except the master mismatch tells the start callback false
                    // here.
                    if (m_startSceneCallback != null)
                    {
                        m_startSceneCallback(false);
                        m_startSceneCallback = null;
                    }
                }
            }
            break;
        }
        return ret;
    }

    /// <summary>
    /// マスタ状況チェック
    /// </summary>
    /// <param name="message"></param>
    /// <returns>受信したか</returns>
    bool CallbackMessageMasterCheck(Message message)
    {
        // If the server lists versions to update, it marks the mismatch, switches to MasterSetup
        // and starts the setup, and MasterSetupUpdateProc later shows the mismatch dialog. With no
        // list it returns to the training menu. The return value is whether the request succeeded.
        var recv_msg = (N.MasterStateCheckRequest)message;
        if (recv_msg.isSuccess)
        {
            if (recv_msg.mVersionsList != null)
            {
                m_isMasterNotMatch = true;
                mState = State.MasterSetup;
                GameTotalDataManager.mInstance.SetupAll(recv_msg.mVersionsList, true);
            }
            else
            {
                //メニューに戻る
                MenuCommon.Instance.OnButtonClickTraining(2);
            }
            return true;
        }
        return false;
    }
    bool m_isMasterNotMatch = false;

    public IEnumerator StartScene()
    {
        // Waits until all scenes are loaded and no fade is running, then switches to the first
        // scene, the background; the GetNextSceneID call also moves the cursor to the hit or
        // result step.
        while (!m_sceneLoadFlg || Fader.Instance.IsFade()) { yield return false; }

        int sceneID = GetInstance().GetNextSceneID();
        SceneChanger.Instance.SceneChange(((SceneChanger.SceneName)sceneID), true, 0f, 0.25f);

        yield return true;
    }


    ///<summary>
    ///次のシーンに進める
    ///</summary>
    public void NextScene()
    {
        // Moves one step forward and plays that scene; past the last step the id is -1, and
        // PlayResultScene goes back to ENTIRE_TRAINING.
        int sceneID = GetInstance().GetNextSceneID();
        StartCoroutine(PlayResultScene(sceneID));
    }


    /// <summary>
    /// リザルトシーン
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayResultScene(int sceneID)
    {
        // -1 maps to ENTIRE_TRAINING. The scout director scene is not switched to: sceneLoad has
        // already loaded it, so it is made active while the stadium, the start scene and the cutin
        // scene are hidden. Every other id goes through SceneChange.
        SceneChanger.SceneName scene = SceneChanger.SceneName.ENTIRE_TRAINING;
        if (sceneID == -1)
        {
            scene = SceneChanger.SceneName.ENTIRE_TRAINING;
        }
        else
        {
            scene = ((SceneChanger.SceneName)sceneID);
        }
        if (SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER != scene)
        {
            SceneChanger.Instance.SceneChange(scene, true);
        }
        else
        {
            StadiumManager.SetActive(false);
            SceneChanger.Instance.SceneSetActive(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER, true);
            GameObject obj = SceneChanger.Instance.GetScene(SceneChanger.SceneName.ENTIRE_TRAINING_START);
            obj.SetActive(false);
            obj = SceneChanger.Instance.GetScene(SceneChanger.SceneName.CUTIN);
            obj.SetActive(false);
        }
        yield return true;
    }

    /// <summary>
    /// シーンのコールバック
    /// </summary>
    public void DirectorCallback()
    {
        // Handed to ScoutDirectorController.Init in InitProc; it moves the round on in the same
        // way as NextScene.
        int sceneID = GetInstance().GetNextSceneID();
        StartCoroutine(PlayResultScene(sceneID));
    }

    /// <summary>
    /// 指定キャンペーンが開催中かチェック
    /// </summary>
    /// <param name="campaign"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool GetCampaignFlg(CAMPAIGN campaign, out CampaignSchedulesData data)
    {
        bool ret = false;

        // Maps the campaign to a constant key, the key to a campaign id and the id to schedule
        // data; non-null schedule data means the campaign is running, and data is that schedule or
        // null.
        int campaignId = GameConstantDataManager.Get(mCampaignTypeTbl[(int)campaign]).intValue;
        CampaignSchedulesData campain = CampaignSchedulesDataManager.GetSchduleData(campaignId);
        data = campain;
        if (campain != null)
        {
            ret = true;
        }

        return ret;
    }

    //--------------------------------------------------
    /// <summary>
    /// InitWait時の処理
    /// </summary>
    void InitProc()
    {
        // Index 2 is the AtariResult step. For a footballer get it returns each frame until the
        // director scene is loaded and the director has finished Init, which it calls once with
        // the slot footballer id; if no controller is found, it goes on without waiting.
        if ((int)SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER == sceneList[2])
        {
            if (!SceneChanger.Instance.IsLoaded(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER))
            {
                return;
            }
            if (null == GetInstance().mDirector)
            {
                GameObject director_controller = SceneChanger.Instance.GetScene(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
                if (null != director_controller)
                {
                    GetInstance().mDirector = director_controller.GetComponent<ScoutDirectorController>();
                    if (null != GetInstance().mDirector)
                    {
                        GetInstance().mDirector.Init(GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue, GetInstance().mSlotUserFootballerId, DirectorCallback, ScoutDirectorController.Part.B);
                    }
                }
            }
            if (null != GetInstance().mDirector && !GetInstance().mDirector.IsInitEnd())
            {
                return;
            }
        }
        MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);
        // ApiOk stops Update from calling InitProc again, so StartScene starts only once.
        mState = State.ApiOk;
        StartCoroutine("StartScene");
    }

    /// <summary>
    /// マスタチェック時の処理
    /// </summary>
    void MasterSetupUpdateProc()
    {
        // Keeps polling each frame until setup succeeds; until then the state stays MasterSetup.
        // Setting Wait before each dialog stops Update from coming back here while the dialog is
        // open, and the asset master dialog goes to the title on result 0.
        if (GameTotalDataManager.mInstance.IsSetupSuccess())
        {
            if (GameTotalDataManager.mInstance.mIsDlAstMaster)
            {
                mState = State.Wait;
                DialogManager.mInstance.CallAppliDialogBase(
                   TextDataManager.Change("MSG_COMMON_D_VER_UP_02")
                   , BaseDialog.ButtonType.Ok
                   , (d, r) => { if (r == 0) GameStateManager.GotoTitle(false, false); }
                   , true
                   );
            }
            else if (m_isMasterNotMatch)
            {
                mState = State.Wait;
                m_isMasterNotMatch = false;
                string text_value = TextDataManager.Change("MSG_MASTER_CHECK_ENTIRE_TRAINING");
                DialogManager.mInstance.CallAppliDialogBase(
                    text_value
                    , BaseDialog.ButtonType.Ok
                    , ((result_dialog, result) =>
                    {
                        mState = State.Wait;
                        //メニューに戻る
                        MenuCommon.Instance.OnButtonClickTraining(2);
                    })
                    , true);
            }
            else
            {
                // A normal setup goes on with the round through InitProc.
                mState = State.InitWait;
            }
        }
    }

    //--------------------------------------
    /// <summary>
    /// よそいき終了用
    /// トレーニングTOPからよそ行きを開始していったん別シーンに飛んだ時に
    /// よそ行きを消して再度トレーニングTOPを開始できるように
    /// </summary>
    public static void Close()
    {
        // Does nothing when no instance exists; otherwise it unloads every scene of the round,
        // hides the stadium and shows the team players again.
        if(null != s_instance)
        {
            GetInstance().DeleteScene();
            TeamManager.ShowPlayers();
        }
    }
}
