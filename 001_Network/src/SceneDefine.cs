using DataBase;
using System.Collections.Generic;

/// <summary>
/// シーン定義
/// </summary>
/// <remarks>
/// シーン名＝シーン定数の文字列表記とすること！
/// 変更時はBuild実行時に書換えてあるので留意が必要
/// </remarks>
public class SceneDefine
{
    /// <summary>マスターテーブルチェック条件リスト</summary>
    public static readonly List<List<string>> m_MasterCheckList = new List<List<string>>
    {
        null,   // "SCENE_NONE"
        null,   // "SCENE_BOOT"
        null,   // "SCENE_TOP"

        // マスターテーブルチェック条件の設定
        GetCupSceneMasterCheckList(),                       // "SCENE_CUP"
        GetFriendlyMatchSceneMasterCheckList(),             // "SCENE_FRIENDLY_MATCH"
        GetDailyTrainingSceneMasterCheckList(),             // "SCENE_DAILY_TRAINING"
        GetCoachingSceneMasterCheckList(),                  // "SCENE_COACHING"
        GetStudyAbroadSceneMasterCheckList(),               // "SCENE_STUDY_ABROAD"
        GetFormationSceneMasterCheckList(),                 // "SCENE_FORMATION"
        GetStockyardSceneMasterCheckList(),                 // "SCENE_STOCKYARD"
        GetPlayerSellListSceneMasterCheckList(),            // "SCENE_PLAYER_SELL_LIST"
        GetPlayerListSceneMasterCheckList(),                // "SCENE_PLAYER_LIST"
        GetScoutSceneMasterCheckList(),                     // "SCENE_SCOUT"
        GetItemShopSceneMasterCheckList(),                  // "SCENE_ITEM_SHOP"
        GetMedalTradeSceneMasterCheckList(),                // "SCENE_MEDAL_TRADE"
        GetFriendSceneMasterCheckList(),                    // "SCENE_FRIEND"
        GetInviteSceneMasterCheckList(),                    // "SCENE_INVITE"
        GetTradeSceneMasterCheckList(),                     // "SCENE_TRADE"
        GetOtherSceneMasterCheckList(),                     // "SCENE_OTHER"
        null,                                               // "SCENE_STAGE"
        null,                                               // "SCENE_BATTLE"
        null,                                               // "SCENE_RESULT"
        GetCareerSceneMasterCheckList(),                    // "SCENE_CAREER"

        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,

        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,

        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,

        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,

        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,

        null,

        GetUserBoxSceneMasterCheckList(),
        GetItemSceneMasterCheckList(),

        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,

        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,

        GetGuildSceneMasterCheckList(),                             // "SCENE_GUILD"
        GetGuildEventSceneMasterCheckList(),                        // "SCENE_GUILD_EVENT"
        null,
        null,
        GetExchangeTicketsSceneMasterCheckList(),                   // "SCENE_EXCHANGE_TICKETS"
        GetArenaSceneMasterCheckList(),                             // "SCENE_ARENA"

        null,   // Prefab保管
        null,   // Prefab保管
        null,   // Prefab保管
        null,   // Prefab保管
        null,   // Prefab保管
        null,   // Prefab保管
    };

    /// <summary>Awake時のフレームレート固定値</summary>
    public static readonly int SAFE_FRAME_RATE_BASE = 20;
    
    /// <summary>セーフフレームレート設定リスト</summary>
    public static readonly List<int> m_SafeFrameRateList = new List<int>
    {
        SAFE_FRAME_RATE_BASE,                               // "SCENE_NONE"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_BOOT"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_TOP"

        // フレームレート安全化制御の設定
        SAFE_FRAME_RATE_BASE,                               // "SCENE_CUP"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_FRIENDLY_MATCH"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_DAILY_TRAINING"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_COACHING"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_STUDY_ABROAD"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_FORMATION"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_STOCKYARD"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_PLAYER_SELL_LIST"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_PLAYER_LIST"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_SCOUT"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_ITEM_SHOP"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_MEDAL_TRADE"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_FRIEND"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_INVITE"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_TRADE"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_OTHER"
        -1,                                                 // "SCENE_STAGE"
        -1,                                                 // "SCENE_BATTLE"
        -1,                                                 // "SCENE_RESULT"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_CAREER"
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,

        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,

        SAFE_FRAME_RATE_BASE,

        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,

        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,

        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,

        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,
        -1,

        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        -1,
        SAFE_FRAME_RATE_BASE,
        -1,
        -1,

        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,

        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,
        SAFE_FRAME_RATE_BASE,

        SAFE_FRAME_RATE_BASE,
        -1,
        SAFE_FRAME_RATE_BASE,                               // "SCENE_ARENA_MATCH_HISTORY"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_CAREER_BLANK"
        -1,                                                 // "SCENE_OPENING_DEMO_00"
        -1,                                                 // "SCENE_OPENING_DEMO_01"
        -1,                                                 // "SCENE_OPENING_DEMO_02A"
        -1,                                                 // "SCENE_OPENING_DEMO_02B"
        -1,                                                 // "SCENE_OPENING_DEMO_03"
        -1,                                                 // "SCENE_OPENING_DEMO_04"
        -1,                                                 // "SCENE_OPENING_DEMO_05"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_GUILD"
        SAFE_FRAME_RATE_BASE,                               // "SCENE_GUILD_EVENT"
    };

    #region SceneMasterCheckList
    /// <summary>ガチャ画面のマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetUserBoxSceneMasterVersions()
    {
        // The entries here are evaluated each time this method runs, so every call reads the
        // versions the managers report at that moment rather than a cached set. The order of the
        // initializer is the order the caller gets back.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                              // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                        // アプリ内通貨チェック時、必要
            ManagerBase<PresentReasonsDataManager, PresentReasonsData>.GetMasterVersionData(),                  // “報酬受け取り”時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // A fresh list is returned on every call, so a caller may add to or remove from it without
        // touching any other screen's list.
        return list;
    }

    /// <summary>
    /// Reduces the version records to their table names only. This is the form stored in the
    /// m_MasterCheckList slot that sits just after the long run of null slots.
    /// </summary>
    public static List<string> GetUserBoxSceneMasterCheckList()
    {
        // The version records are rebuilt here, so the names always come from the same set as
        // GetUserBoxSceneMasterVersions and stay in the same order.
        List<MasterVersion>  list = GetUserBoxSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Walks every record once, so the result has exactly as many names as there are records.
        // An empty source list gives an empty name list, not null.
        for (int i = 0; i < list.Count; i++)
        {
            // Only data_name is kept. Any other field of the record is dropped at this point.
            returnList.Add(list[i].data_name);
        }

        // The static initializer of m_MasterCheckList calls this once, when SceneDefine is first
        // used. The stored names therefore do not follow later changes in what the managers
        // report.
        return returnList;
    }

    /// <summary>キャリアシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetCareerSceneMasterVersions()
    {
        // Career screen tables. Many entries are marked for debug use, but they are checked in
        // every build exactly like the rest, because nothing here filters them out.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<WebViewUrlDataManager, WebViewUrlData>.GetMasterVersionData(),                              // “告知”時、必要
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<ClubPhraseDataManager, ClubPhraseData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // セーブデータ情報表示時、キャンペーン確認時、必要
            ManagerBase<MatchConstantDataManager, MatchConstantData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<MatchStatsDataManager, MatchStatsData>.GetMasterVersionData(),                              // デバッグ用
            ManagerBase<MatchStatsResultDataManager, MatchStatsResultData>.GetMasterVersionData(),                  // デバッグ用
            ManagerBase<MatchStatsCoachResultDataManager, MatchStatsCoachResultData>.GetMasterVersionData(),        // デバッグ用
            ManagerBase<TeamTacticsDataManager, TeamTacticsData>.GetMasterVersionData(),                            // デバッグ用
            ManagerBase<TipsDataManager, TipsData>.GetMasterVersionData(),                                          // デバッグ用
            ManagerBase<FinishPatternPlayerSelectionManager, FinishPatternPlayerSelection>.GetMasterVersionData(),  // デバッグ用
            ManagerBase<FinishPatternCutScenesDataManager, FinishPatternCutScenesData>.GetMasterVersionData(),      // デバッグ用
            ManagerBase<FinishPatternsDataManager, FinishPatternsData>.GetMasterVersionData(),                      // デバッグ用
            ManagerBase<SkillEmitPositionsDataManager, SkillEmitPositionsData>.GetMasterVersionData(),              // デバッグ用
            ManagerBase<SkillEmittersDataManager, SkillEmittersData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<SkillLogicIdDataManager, SkillLogicIdData>.GetMasterVersionData(),                          // デバッグ用
            ManagerBase<KeeperShotDamageLevelsDataManager, KeeperShotDamageLevelsData>.GetMasterVersionData(),      // デバッグ用
            ManagerBase<FormationDataManager, FormationData>.GetMasterVersionData(),
            ManagerBase<PositionBonusDataManager, PositionBonusData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<CareerModesDataManager, CareerModeData>.GetMasterVersionData(),                             // キャリア開始直後に使用する昇格試合関数の実行に必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.GetMasterVersionData(),                        // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<NpcClubDataManager, NpcClubData>.GetMasterVersionData(),                    
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<RegulationDataManager, RegulationData>.GetMasterVersionData(),                              // 告知画面表示時、必要
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),                // カップ情報表示時、必要
            ManagerBase<NickNameDataManager, NickNameData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
            ManagerBase<FieldEffectsDataManager, FieldEffectsData>.GetMasterVersionData(),                          // キャリア
            ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.GetMasterVersionData(),        // キャリア
        };

        // A new list on each call. The Career slot in m_MasterCheckList holds the names taken from
        // one such call.
        return list;
    }

    /// <summary>
    /// Feeds the "SCENE_CAREER" slot, which is the last named entry before the unnamed null block.
    /// Moving this call to another position would attach these tables to a different scene.
    /// </summary>
    public static List<string> GetCareerSceneMasterCheckList()
    {
        // Always built from GetCareerSceneMasterVersions, so the names and the version records
        // cannot drift apart.
        List<MasterVersion>  list = GetCareerSceneMasterVersions();
        List<string> returnList = new List<string>();

        // A plain index loop that keeps the record order, one name per record.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The returned list is owned by the caller. The copy stored in m_MasterCheckList is shared
        // by every reader of that static field.
        return returnList;
    }

    /// <summary>カップシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetCupSceneMasterVersions()
    {
        // The Cup list is the widest here. It adds the Regulation, Challenge and Beginner cup
        // tables that the cup start refresh needs, on top of the common player, item and shop
        // tables.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<AreaDataManager, AreaData>.GetMasterVersionData(),
            ManagerBase<HometownDataManager, HometownData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<ClubPhraseDataManager, ClubPhraseData>.GetMasterVersionData(),
            ManagerBase<FormationDataManager, FormationData>.GetMasterVersionData(),
            ManagerBase<NpcClubDataManager, NpcClubData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),        // シリアルコードによる付与アイテム取得時、必要
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // シリアルコードによる付与アイテム取得時、必要
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<LanguageDataManager, LanguageData>.GetMasterVersionData(),
            ManagerBase<NickNameDataManager, NickNameData>.GetMasterVersionData(),
            ManagerBase<WebViewUrlDataManager, WebViewUrlData>.GetMasterVersionData(),                              // “告知”時、必要
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),
            ManagerBase<CupAwardDataManager, CupAwardData>.GetMasterVersionData(),
            ManagerBase<CupPraiseTextsDataManager, CupPraiseTextsData>.GetMasterVersionData(),
            ManagerBase<RegulationCupScheduleDataManager, RegulationCupScheduleData>.GetMasterVersionData(),        // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.GetMasterVersionData(),              // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<RegulationCupAwardDataManager, RegulationCupAwardData>.GetMasterVersionData(),              // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<RegulationCupPraiseTextsDataManager, RegulationCupPraiseTextsData>.GetMasterVersionData(),  // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<ChallengeCupScheduleDataManager, ChallengeCupScheduleData>.GetMasterVersionData(),          // カップ開始時のカップ情報更新関数実行時、必要(初心者カップ)
            ManagerBase<ChallengeCupAwardsDataManager,ChallengeCupAwardsData>.GetMasterVersionData(),               // カップ開始時のカップ情報更新関数実行時、必要(初心者カップ)
            ManagerBase<ChallengeCupPraiseTextsDataManager, ChallengeCupPraiseTextsData>.GetMasterVersionData(),    //                           必要(初心者カップ)
            ManagerBase<BeginnerCupScheduleDataManager, BeginnerCupScheduleData>.GetMasterVersionData(),            //                           必要(初心者カップ)
            ManagerBase<BeginnerCupPhaseDataManager, BeginnerCupPhaseData>.GetMasterVersionData(),                  // カップ情報表示時、必要
            ManagerBase<BeginnerCupAwardDataManager, BeginnerCupAwardData>.GetMasterVersionData(),                  // カップ情報表示時、必要
            ManagerBase<BeginnerCupPraiseTextsDataManager, BeginnerCupPraiseTextsData>.GetMasterVersionData(),      // カップ情報表示時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // カップ情報表示時、キャンペーン確認時、必要
            ManagerBase<MatchConstantDataManager, MatchConstantData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<PositionBonusDataManager, PositionBonusData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<TeamTacticsDataManager, TeamTacticsData>.GetMasterVersionData(),                            // デバッグ用
            ManagerBase<DivisionDataManager, DivisionData>.GetMasterVersionData(),                                  // デバッグ用
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),                          
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<RegulationDataManager, RegulationData>.GetMasterVersionData(),                              // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<PhasesDataManager, PhasesData>.GetMasterVersionData(),                                      // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<PhaseGroupsDataManager, PhaseGroupsData>.GetMasterVersionData(),                            // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ExperienceTicketsDataManager, ExperienceTicketsData>.GetMasterVersionData(),
            ManagerBase<FinishPatternPlayerSelectionManager, FinishPatternPlayerSelection>.GetMasterVersionData(),  // デバッグ用
            ManagerBase<SkillEmitPositionsDataManager, SkillEmitPositionsData>.GetMasterVersionData(),              // デバッグ用
            ManagerBase<SkillEmittersDataManager, SkillEmittersData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<FinishPatternCutScenesDataManager, FinishPatternCutScenesData>.GetMasterVersionData(),      // デバッグ用
            ManagerBase<FinishPatternsDataManager, FinishPatternsData>.GetMasterVersionData(),                      // デバッグ用
            ManagerBase<SkillLogicIdDataManager, SkillLogicIdData>.GetMasterVersionData(),                          // デバッグ用
            ManagerBase<ClientEditionGroupsDataManager, ClientEditionGroupsData>.GetMasterVersionData(),            // 本編更新確認時、必要
            ManagerBase<TipsDataManager, TipsData>.GetMasterVersionData(),                                          // デバッグ用
            ManagerBase<MatchStatsDataManager, MatchStatsData>.GetMasterVersionData(),                              // デバッグ用
            ManagerBase<MatchStatsResultDataManager, MatchStatsResultData>.GetMasterVersionData(),                  // デバッグ用
            ManagerBase<MatchStatsCoachResultDataManager, MatchStatsCoachResultData>.GetMasterVersionData(),        // デバッグ用
            ManagerBase<KeeperShotDamageLevelsDataManager, KeeperShotDamageLevelsData>.GetMasterVersionData(),      // デバッグ用
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),    
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
            ManagerBase<FieldEffectsDataManager, FieldEffectsData>.GetMasterVersionData(),                          // キャリア
            ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.GetMasterVersionData(),        // キャリア
        };

        // Returned uncached, so each call asks every listed manager again.
        return list;
    }

    /// <summary>
    /// Used for the "SCENE_CUP" slot, the first non-null entry in m_MasterCheckList after the three
    /// leading null scenes.
    /// </summary>
    public static List<string> GetCupSceneMasterCheckList()
    {
        // Same source as GetCupSceneMasterVersions, so adding a table there is enough to have it
        // checked for this scene.
        List<MasterVersion>  list = GetCupSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Copies names in order. If a table were listed twice in the initializer, its name would
        // appear twice here too, because no de-duplication is done.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The list built for the static table is created once, during type initialization.
        return returnList;
    }

       /// <summary>ギルドイベントシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetGuildEventSceneMasterVersions()
    {
        // The Guild Event list is the cup-style set plus the guild item, stance, achievement and
        // guild cup text tables that the event screen shows.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<AreaDataManager, AreaData>.GetMasterVersionData(),
            ManagerBase<HometownDataManager, HometownData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<ClubPhraseDataManager, ClubPhraseData>.GetMasterVersionData(),
            ManagerBase<FormationDataManager, FormationData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),        // シリアルコードによる付与アイテム取得時、必要
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // シリアルコードによる付与アイテム取得時、必要
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<LanguageDataManager, LanguageData>.GetMasterVersionData(),
            ManagerBase<NickNameDataManager, NickNameData>.GetMasterVersionData(),
            ManagerBase<WebViewUrlDataManager, WebViewUrlData>.GetMasterVersionData(),                              // “告知”時、必要
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // カップ情報表示時、必要
            ManagerBase<MatchConstantDataManager, MatchConstantData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<PositionBonusDataManager, PositionBonusData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<TeamTacticsDataManager, TeamTacticsData>.GetMasterVersionData(),                            // デバッグ用
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),                          
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<PhasesDataManager, PhasesData>.GetMasterVersionData(),                                      // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<PhaseGroupsDataManager, PhaseGroupsData>.GetMasterVersionData(),                            // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<GuildItemsDataManager, GuildItemsData>.GetMasterVersionData(),                              // ギルドイベント情報表示時、必要
            ManagerBase<GuildInitialItemStacksDataManager, GuildInitialItemStacksData>.GetMasterVersionData(),      // ギルドイベント情報表示時、必要
            ManagerBase<GuildAchievementDataManager, GuildAchievementData>.GetMasterVersionData(),                  // ギルドイベント情報表示時、必要
            ManagerBase<GuildStanceDataManager, GuildStanceData>.GetMasterVersionData(),                            // ギルドイベント情報表示時、必要
            ManagerBase<GuildScoutStanceDataManager, GuildScoutStanceData>.GetMasterVersionData(),                  // ギルドイベント情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),                // カップ情報表示時、必要
            ManagerBase<GuildCupPraiseTextsDataManager, GuildCupPraiseTextsData>.GetMasterVersionData(),            // カップ情報表示時、必要
            ManagerBase<FinishPatternPlayerSelectionManager, FinishPatternPlayerSelection>.GetMasterVersionData(),  // デバッグ用
            ManagerBase<SkillEmitPositionsDataManager, SkillEmitPositionsData>.GetMasterVersionData(),              // デバッグ用
            ManagerBase<SkillEmittersDataManager, SkillEmittersData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<FinishPatternCutScenesDataManager, FinishPatternCutScenesData>.GetMasterVersionData(),      // デバッグ用
            ManagerBase<FinishPatternsDataManager, FinishPatternsData>.GetMasterVersionData(),                      // デバッグ用
            ManagerBase<SkillLogicIdDataManager, SkillLogicIdData>.GetMasterVersionData(),                          // デバッグ用
            ManagerBase<TipsDataManager, TipsData>.GetMasterVersionData(),                                          // デバッグ用
            ManagerBase<MatchStatsDataManager, MatchStatsData>.GetMasterVersionData(),                              // デバッグ用
            ManagerBase<MatchStatsResultDataManager, MatchStatsResultData>.GetMasterVersionData(),                  // デバッグ用
            ManagerBase<MatchStatsCoachResultDataManager, MatchStatsCoachResultData>.GetMasterVersionData(),        // デバッグ用
            ManagerBase<KeeperShotDamageLevelsDataManager, KeeperShotDamageLevelsData>.GetMasterVersionData(),      // デバッグ用
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),    
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
            ManagerBase<FieldEffectsDataManager, FieldEffectsData>.GetMasterVersionData(),                          // キャリア
            ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.GetMasterVersionData(),        // キャリア
        };

        // A new list per call, built in initializer order.
        return list;
    }

    /// <summary>
    /// Fills the "SCENE_GUILD_EVENT" slot, which directly follows "SCENE_GUILD" near the end of
    /// m_MasterCheckList.
    /// </summary>
    public static List<string> GetGuildEventSceneMasterCheckList()
    {
        // Takes the records from GetGuildEventSceneMasterVersions so both views of this screen
        // stay in step.
        List<MasterVersion>  list = GetGuildEventSceneMasterVersions();
        List<string> returnList = new List<string>();

        // One name per record, in order. An empty source yields an empty list.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The name list shares nothing with the record list it came from.
        return returnList;
    }

    /// <summary>親善試合シーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetFriendlyMatchSceneMasterVersions()
    {
        // The Friendly Match list includes ClientEditionGroups and Division for the main update
        // check, and Phases and PhaseGroups to fetch friendly match info, on top of the common
        // tables.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),
            ManagerBase<ClientEditionGroupsDataManager, ClientEditionGroupsData>.GetMasterVersionData(),            // 本編更新確認時、必要
            ManagerBase<DivisionDataManager, DivisionData>.GetMasterVersionData(),                                  // 本編更新確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<AreaDataManager, AreaData>.GetMasterVersionData(),
            ManagerBase<HometownDataManager, HometownData>.GetMasterVersionData(),
            ManagerBase<PhasesDataManager, PhasesData>.GetMasterVersionData(),                                      // 親善試合情報取得時、必要
            ManagerBase<PhaseGroupsDataManager, PhaseGroupsData>.GetMasterVersionData(),                            // 親善試合情報取得時、必要
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<MatchConstantDataManager, MatchConstantData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<MatchStatsDataManager, MatchStatsData>.GetMasterVersionData(),                              // デバッグ用
            ManagerBase<MatchStatsResultDataManager, MatchStatsResultData>.GetMasterVersionData(),                  // デバッグ用
            ManagerBase<MatchStatsCoachResultDataManager, MatchStatsCoachResultData>.GetMasterVersionData(),        // デバッグ用
            ManagerBase<TeamTacticsDataManager, TeamTacticsData>.GetMasterVersionData(),                            // デバッグ用
            ManagerBase<FinishPatternPlayerSelectionManager, FinishPatternPlayerSelection>.GetMasterVersionData(),  // デバッグ用
            ManagerBase<FinishPatternCutScenesDataManager, FinishPatternCutScenesData>.GetMasterVersionData(),      // デバッグ用
            ManagerBase<FinishPatternsDataManager, FinishPatternsData>.GetMasterVersionData(),                      // デバッグ用
            ManagerBase<SkillEmitPositionsDataManager, SkillEmitPositionsData>.GetMasterVersionData(),              // デバッグ用
            ManagerBase<SkillEmittersDataManager, SkillEmittersData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<SkillLogicIdDataManager, SkillLogicIdData>.GetMasterVersionData(),                          // デバッグ用
            ManagerBase<FormationDataManager, FormationData>.GetMasterVersionData(),
            ManagerBase<PositionBonusDataManager, PositionBonusData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<RegulationDataManager, RegulationData>.GetMasterVersionData(),                              // 告知画面表示時、必要
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<FriendMatchDataManager, FriendMatchData>.GetMasterVersionData(),
            ManagerBase<NickNameDataManager, NickNameData>.GetMasterVersionData(),
            ManagerBase<AchievementsDataManager, AchievementsData>.GetMasterVersionData(),
            ManagerBase<ExternalAchievementsDataManager, ExternalAchievementsData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<PresentReasonsDataManager, PresentReasonsData>.GetMasterVersionData(),                      // “報酬受け取り”時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
            ManagerBase<FieldEffectsDataManager, FieldEffectsData>.GetMasterVersionData(),                          // キャリア
            ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.GetMasterVersionData(),        // キャリア
        };

        // Built fresh on each call, so no list instance is shared between calls.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_FRIENDLY_MATCH" slot, the second non-null entry after the three leading
    /// nulls.
    /// </summary>
    public static List<string> GetFriendlyMatchSceneMasterCheckList()
    {
        // Reuses GetFriendlyMatchSceneMasterVersions as the only source of truth for this scene.
        List<MasterVersion>  list = GetFriendlyMatchSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Keeps the order of the version list, one entry each.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The static table calls this once at class initialization.
        return returnList;
    }

    /// <summary>毎日トレーニングシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetDailyTrainingSceneMasterVersions()
    {
        // The Daily Training list adds the schedule, game and advertise tables for training. It
        // carries none of the debug-only match tables.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<DailyTrainingScheduleDataManager, DailyTrainingScheduleData>.GetMasterVersionData(),
            ManagerBase<DailyTrainingGameDataManager, DailyTrainingGameData>.GetMasterVersionData(),
            ManagerBase<DailyTrainingAdvertisesDataManager, DailyTrainingAdvertisesData>.GetMasterVersionData(),    // 告知時、必要
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // Each call returns a separate instance.
        return list;
    }

    /// <summary>
    /// Used for the "SCENE_DAILY_TRAINING" slot.
    /// </summary>
    public static List<string> GetDailyTrainingSceneMasterCheckList()
    {
        // Names come only from GetDailyTrainingSceneMasterVersions.
        List<MasterVersion>  list = GetDailyTrainingSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Preserves order and count.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The caller receives its own list.
        return returnList;
    }
    
    /// <summary>コーチングシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetCoachingSceneMasterVersions()
    {
        // The Coaching list adds CoachesData and ExperienceTickets to the common set.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<AreaDataManager, AreaData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),                
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<CoachesDataManager, CoachesData>.GetMasterVersionData(),
            ManagerBase<ExperienceTicketsDataManager, ExperienceTicketsData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // A new list every call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_COACHING" slot.
    /// </summary>
    public static List<string> GetCoachingSceneMasterCheckList()
    {
        // Derived from GetCoachingSceneMasterVersions so that edits there carry over.
        List<MasterVersion>  list = GetCoachingSceneMasterVersions();
        List<string> returnList = new List<string>();

        // One name per record, in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // Returned uncached.
        return returnList;
    }
    
    /// <summary>海外修行シーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetStudyAbroadSceneMasterVersions()
    {
        // The Study Abroad list adds AbroadTraining and ExperienceTickets to the common set.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<AreaDataManager, AreaData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<AbroadTrainingDataManager, AbroadTrainingData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<ExperienceTicketsDataManager, ExperienceTicketsData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // A fresh list per call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_STUDY_ABROAD" slot.
    /// </summary>
    public static List<string> GetStudyAbroadSceneMasterCheckList()
    {
        // Source records for this scene's names.
        List<MasterVersion>  list = GetStudyAbroadSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Copies every data_name in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The caller owns the result.
        return returnList;
    }

    /// <summary>編成シーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetFormationSceneMasterVersions()
    {
        // The Formation list combines the cup refresh tables (Regulation and RegulationCup*) with
        // the debug match tables, because formation changes can touch cup and match data.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<FormationDataManager, FormationData>.GetMasterVersionData(),
            ManagerBase<NpcClubDataManager, NpcClubData>.GetMasterVersionData(),             // パケ追加
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<RegulationCupScheduleDataManager, RegulationCupScheduleData>.GetMasterVersionData(),        // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.GetMasterVersionData(),              // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // カップ情報表示時、キャンペーン確認時、必要
            ManagerBase<MatchConstantDataManager, MatchConstantData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<PositionBonusDataManager, PositionBonusData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<TeamTacticsDataManager, TeamTacticsData>.GetMasterVersionData(),                            // デバッグ用
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.GetMasterVersionData(),                    
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<RegulationDataManager, RegulationData>.GetMasterVersionData(),                              // カップ開始時のカップ情報更新関数実行時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<FinishPatternPlayerSelectionManager, FinishPatternPlayerSelection>.GetMasterVersionData(),  // デバッグ用
            ManagerBase<SkillEmitPositionsDataManager, SkillEmitPositionsData>.GetMasterVersionData(),              // デバッグ用
            ManagerBase<SkillEmittersDataManager, SkillEmittersData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<FinishPatternCutScenesDataManager, FinishPatternCutScenesData>.GetMasterVersionData(),      // デバッグ用
            ManagerBase<FinishPatternsDataManager, FinishPatternsData>.GetMasterVersionData(),                      // デバッグ用
            ManagerBase<SkillLogicIdDataManager, SkillLogicIdData>.GetMasterVersionData(),                          // デバッグ用
            ManagerBase<TipsDataManager, TipsData>.GetMasterVersionData(),                                          // デバッグ用
            ManagerBase<MatchStatsDataManager, MatchStatsData>.GetMasterVersionData(),                              // デバッグ用
            ManagerBase<MatchStatsResultDataManager, MatchStatsResultData>.GetMasterVersionData(),                  // デバッグ用
            ManagerBase<MatchStatsCoachResultDataManager, MatchStatsCoachResultData>.GetMasterVersionData(),        // デバッグ用
            ManagerBase<KeeperShotDamageLevelsDataManager, KeeperShotDamageLevelsData>.GetMasterVersionData(),      // デバッグ用
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
            ManagerBase<FieldEffectsDataManager, FieldEffectsData>.GetMasterVersionData(),                          // キャリア
            ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.GetMasterVersionData(),        // キャリア
        };

        // Returned new each time.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_FORMATION" slot.
    /// </summary>
    public static List<string> GetFormationSceneMasterCheckList()
    {
        // Names always mirror GetFormationSceneMasterVersions.
        List<MasterVersion>  list = GetFormationSceneMasterVersions();
        List<string> returnList = new List<string>();

        // One pass, in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // Built once for the static table at type initialization.
        return returnList;
    }

    /// <summary>ストック一覧シーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetStockyardSceneMasterVersions()
    {
        // The Stockyard list is the common set plus Formation, with TeamTactics and PositionBonus
        // marked for debug use.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<TeamTacticsDataManager, TeamTacticsData>.GetMasterVersionData(),                            // デバッグ用
            ManagerBase<FormationDataManager, FormationData>.GetMasterVersionData(),
            ManagerBase<PositionBonusDataManager, PositionBonusData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // A new instance per call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_STOCKYARD" slot.
    /// </summary>
    public static List<string> GetStockyardSceneMasterCheckList()
    {
        // Source for this scene's names.
        List<MasterVersion>  list = GetStockyardSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Preserves the order of the records.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // Returned to the caller uncached.
        return returnList;
    }

    /// <summary>アイテムシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetItemSceneMasterVersions()
    {
        // The Item screen list is the common set plus ExperienceTickets. In this list the
        // substitute tables are commented as required for name lookup, not only as a fallback.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名取得に必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名取得に必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<ExperienceTicketsDataManager, ExperienceTicketsData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // Built fresh on every call.
        return list;
    }

    /// <summary>
    /// Fills the slot directly after the UserBox slot, in the pair that follows the long null block
    /// of m_MasterCheckList. That position decides which scene it serves.
    /// </summary>
    public static List<string> GetItemSceneMasterCheckList()
    {
        // Names come from GetItemSceneMasterVersions.
        List<MasterVersion>  list = GetItemSceneMasterVersions();
        List<string> returnList = new List<string>();

        // One name per record.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The caller owns the list.
        return returnList;
    }

    /// <summary>放出リスト画面のマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetPlayerSellListSceneMasterVersions()
    {
        // The Player Sell List set. It matches the Player List set below entry for entry except
        // for the comment on CampaignSchedules.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<FormationDataManager, FormationData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // カップ情報表示時、キャンペーン確認時、必要
            ManagerBase<PositionBonusDataManager, PositionBonusData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<TeamTacticsDataManager, TeamTacticsData>.GetMasterVersionData(),                            // デバッグ用
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),                          
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),   
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // A new list per call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_PLAYER_SELL_LIST" slot.
    /// </summary>
    public static List<string> GetPlayerSellListSceneMasterCheckList()
    {
        // Taken from GetPlayerSellListSceneMasterVersions.
        List<MasterVersion>  list = GetPlayerSellListSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Copies names in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // Not cached here. The static table keeps its own copy.
        return returnList;
    }

    /// <summary>放出リスト画面のマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetPlayerListSceneMasterVersions()
    {
        // The Player List set. The summary above repeats the sell-list wording, but this method
        // serves "SCENE_PLAYER_LIST".
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<FormationDataManager, FormationData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<PositionBonusDataManager, PositionBonusData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<TeamTacticsDataManager, TeamTacticsData>.GetMasterVersionData(),                            // デバッグ用
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),                          
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),   
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // A new instance every call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_PLAYER_LIST" slot, which directly follows the sell list slot.
    /// </summary>
    public static List<string> GetPlayerListSceneMasterCheckList()
    {
        // Names come only from GetPlayerListSceneMasterVersions.
        List<MasterVersion>  list = GetPlayerListSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Keeps order and count.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The caller gets its own list.
        return returnList;
    }

    /// <summary>スカウトシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetScoutSceneMasterVersions()
    {
        // The Scout list adds the three Gacha tables needed for draws, plus CoachesData.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<FormationDataManager, FormationData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<GachaSchedulesDataManager, GachaSchedulesData>.GetMasterVersionData(),                      // ガチャ時、必要
            ManagerBase<GachaStepsDataManager, GachaStepsData>.GetMasterVersionData(),                              // ガチャ時、必要
            ManagerBase<GachaUnitsDataManager, GachaUnitsData>.GetMasterVersionData(),                              // ガチャ時、必要
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // カップ情報表示時、キャンペーン確認時、必要
            ManagerBase<PositionBonusDataManager, PositionBonusData>.GetMasterVersionData(),                        // デバッグ用
            ManagerBase<TeamTacticsDataManager, TeamTacticsData>.GetMasterVersionData(),                            // デバッグ用
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),                          
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<CoachesDataManager, CoachesData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // Built fresh on each call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_SCOUT" slot.
    /// </summary>
    public static List<string> GetScoutSceneMasterCheckList()
    {
        // Source records for the scout scene.
        List<MasterVersion>  list = GetScoutSceneMasterVersions();
        List<string> returnList = new List<string>();

        // One name per record, in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // Returned uncached.
        return returnList;
    }

    /// <summary>アイテムショップのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetItemShopSceneMasterVersions()
    {
        // The Item Shop list adds IapShopItemAdditions and both exchange tables (medal and
        // tickets) to the common set.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<CoachesDataManager, CoachesData>.GetMasterVersionData(),
            ManagerBase<ExperienceTicketsDataManager, ExperienceTicketsData>.GetMasterVersionData(),
            ManagerBase<IapShopItemAdditionsDataManager, IapShopItemAdditionsData>.GetMasterVersionData(),
            ManagerBase<ExchangeMedalDataManager, ExchangeMedalData>.GetMasterVersionData(),                        // アイテム名が取得できない時、必要
            ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>.GetMasterVersionData(),                    // アイテム名が取得できない時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // A new list per call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_ITEM_SHOP" slot.
    /// </summary>
    public static List<string> GetItemShopSceneMasterCheckList()
    {
        // Taken from GetItemShopSceneMasterVersions.
        List<MasterVersion>  list = GetItemShopSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Preserves record order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The caller owns the result.
        return returnList;
    }

    /// <summary>メダルトレードシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetMedalTradeSceneMasterVersions()
    {
        // Medal Trade. This set has the same tables as the ticket exchange set below, but
        // ExchangeMedal and ExchangeTickets appear in the opposite order. Any consumer that
        // depends on order would see the two scenes differently.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<CoachesDataManager, CoachesData>.GetMasterVersionData(),
            ManagerBase<ExperienceTicketsDataManager, ExperienceTicketsData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<ExchangeMedalDataManager, ExchangeMedalData>.GetMasterVersionData(),                        // アイテム名が取得できない時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
            ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>.GetMasterVersionData(),                    // アイテム名が取得できない時、必要
        };

        // A new list on each call.
        return list;
    }

    /// <summary>チケット交換シーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetExchangeTickesSceneMasterVersions()
    {
        // Ticket exchange set. It is read by GetExchangeTicketsSceneMasterCheckList even though
        // the method name is spelled differently.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<CoachesDataManager, CoachesData>.GetMasterVersionData(),
            ManagerBase<ExperienceTicketsDataManager, ExperienceTicketsData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>.GetMasterVersionData(),                    // アイテム名が取得できない時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
            ManagerBase<ExchangeMedalDataManager, ExchangeMedalData>.GetMasterVersionData(),                        // アイテム名が取得できない時、必要
        };

        // Built fresh each time.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_MEDAL_TRADE" slot and reads GetMedalTradeSceneMasterVersions.
    /// </summary>
    public static List<string> GetMedalTradeSceneMasterCheckList()
    {
        // Names mirror the medal trade records.
        List<MasterVersion>  list = GetMedalTradeSceneMasterVersions();
        List<string> returnList = new List<string>();

        // One name each, in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The caller gets a separate list.
        return returnList;
    }

    /// <summary>
    /// Backs the "SCENE_EXCHANGE_TICKETS" slot, two entries after "SCENE_GUILD_EVENT" with two null
    /// slots between them.
    /// </summary>
    public static List<string> GetExchangeTicketsSceneMasterCheckList()
    {
        // Calls GetExchangeTickesSceneMasterVersions by its exact name, so renaming that method
        // means updating this line.
        List<MasterVersion>  list = GetExchangeTickesSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Copies names in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // Returned uncached.
        return returnList;
    }

    /// <summary>ギルドシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetGuildSceneMasterVersions()
    {
        // The Guild list has the guild item, stance, achievement and scout stance tables plus
        // Phases and PhaseGroups, but not the guild cup praise texts that the event list carries.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<AreaDataManager, AreaData>.GetMasterVersionData(),
            ManagerBase<HometownDataManager, HometownData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<ClubPhraseDataManager, ClubPhraseData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),                                  
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<LanguageDataManager, LanguageData>.GetMasterVersionData(),
            ManagerBase<NickNameDataManager, NickNameData>.GetMasterVersionData(),
            ManagerBase<WebViewUrlDataManager, WebViewUrlData>.GetMasterVersionData(),                              // “告知”時、必要
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // カップ情報表示時、キャンペーン確認時、必要                   
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),                          
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),                            // BGM再生確認時、必要
            ManagerBase<PhasesDataManager, PhasesData>.GetMasterVersionData(),                                      // ギルド情報表示時、必要
            ManagerBase<PhaseGroupsDataManager, PhaseGroupsData>.GetMasterVersionData(),                            // ギルド情報表示時、必要
            ManagerBase<GuildItemsDataManager, GuildItemsData>.GetMasterVersionData(),                              // ギルド情報表示時、必要
            ManagerBase<GuildInitialItemStacksDataManager, GuildInitialItemStacksData>.GetMasterVersionData(),      // ギルド情報表示時、必要
            ManagerBase<GuildAchievementDataManager, GuildAchievementData>.GetMasterVersionData(),                  // ギルド情報表示時、必要
            ManagerBase<GuildStanceDataManager, GuildStanceData>.GetMasterVersionData(),                            // ギルドイベント情報表示時、必要
            ManagerBase<GuildScoutStanceDataManager, GuildScoutStanceData>.GetMasterVersionData(),                  // ギルド情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),   
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // A new list per call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_GUILD" slot, the first entry after the short null run near the end of
    /// m_MasterCheckList.
    /// </summary>
    public static List<string> GetGuildSceneMasterCheckList()
    {
        // Names come from GetGuildSceneMasterVersions.
        List<MasterVersion>  list = GetGuildSceneMasterVersions();
        List<string> returnList = new List<string>();

        // One pass over every record, in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The caller owns the list.
        return returnList;
    }

    /// <summary>フレンドリストシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetFriendSceneMasterVersions()
    {
        // The Friend list includes ClientEditionGroups and Division for the update check, and
        // PresentReasons for claiming rewards.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),
            ManagerBase<ClientEditionGroupsDataManager, ClientEditionGroupsData>.GetMasterVersionData(),            // 本編更新確認時、必要
            ManagerBase<DivisionDataManager, DivisionData>.GetMasterVersionData(),                                  // 本編更新確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<AreaDataManager, AreaData>.GetMasterVersionData(),
            ManagerBase<HometownDataManager, HometownData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<ClubPhraseDataManager, ClubPhraseData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),                
            ManagerBase<NickNameDataManager, NickNameData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<PresentReasonsDataManager, PresentReasonsData>.GetMasterVersionData(),                      // “報酬受け取り”時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // Built fresh on each call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_FRIEND" slot.
    /// </summary>
    public static List<string> GetFriendSceneMasterCheckList()
    {
        // Source records for the friend scene.
        List<MasterVersion>  list = GetFriendSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Keeps order and count.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // Returned uncached.
        return returnList;
    }

    /// <summary>アリーナシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetArenaSceneMasterVersions()
    {
        // The Arena list is the only scene set with the Arena* tables and SimpleTutorials. It
        // leaves out NgWord and the shop tables that most other scenes check.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),                          
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                              // セーブ情報表示時、プレイヤー情報表示時、選手情報表示時、必要
            ManagerBase<SimpleTutorialsDataManager, SimpleTutorialsData>.GetMasterVersionData(),                              
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),                                                                          
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),                                                            
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示画面    スケジュールメニュー表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<NickNameDataManager, NickNameData>.GetMasterVersionData(),
            ManagerBase<ArenaClassesDataManager, ArenaClassData>.GetMasterVersionData(),
            ManagerBase<ArenaClassAwardsDataManager, ArenaClassAwardsData>.GetMasterVersionData(),
            ManagerBase<ArenaFormationLayoutDataManager, ArenaFormationLayoutData>.GetMasterVersionData(),
            ManagerBase<ArenaNpcClubDataManager, ArenaNpcClubData>.GetMasterVersionData(),
            ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.GetMasterVersionData(),
            ManagerBase<ArenaRankingAwardsDataManager, ArenaRankingAwardsData>.GetMasterVersionData(),
            ManagerBase<ArenaBannerTypesDataManager, ArenaBannerTypesData>.GetMasterVersionData(),
            ManagerBase<FieldEffectsDataManager, FieldEffectsData>.GetMasterVersionData(),                          // キャリア
            ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.GetMasterVersionData(),        // キャリア
        };

        // A new list per call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_ARENA" slot, which follows "SCENE_EXCHANGE_TICKETS" and comes just before
    /// the trailing null slots.
    /// </summary>
    public static List<string> GetArenaSceneMasterCheckList()
    {
        // Names come only from GetArenaSceneMasterVersions.
        List<MasterVersion>  list = GetArenaSceneMasterVersions();
        List<string> returnList = new List<string>();

        // One name per record.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The caller owns the result.
        return returnList;
    }
    
    /// <summary>フレンドリストシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetInviteSceneMasterVersions()
    {
        // Invite set. The summary carries the friend-list wording, but this method serves
        // "SCENE_INVITE" and has no update-check or reward tables.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // Built fresh each call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_INVITE" slot.
    /// </summary>
    public static List<string> GetInviteSceneMasterCheckList()
    {
        // Taken from GetInviteSceneMasterVersions.
        List<MasterVersion>  list = GetInviteSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Copies names in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // Returned uncached.
        return returnList;
    }

    /// <summary>フレンドリストシーンのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetTradeSceneMasterVersions()
    {
        // Trade set. It matches the Friend set, with FieldEffects and FieldEffectConditions added
        // at the end.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),
            ManagerBase<ClientEditionGroupsDataManager, ClientEditionGroupsData>.GetMasterVersionData(),            // 本編更新確認時、必要
            ManagerBase<DivisionDataManager, DivisionData>.GetMasterVersionData(),                                  // 本編更新確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<AreaDataManager, AreaData>.GetMasterVersionData(),
            ManagerBase<HometownDataManager, HometownData>.GetMasterVersionData(),
            ManagerBase<ClubLevelDataManager, ClubLevelData>.GetMasterVersionData(),
            ManagerBase<ClubPhraseDataManager, ClubPhraseData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),                
            ManagerBase<NickNameDataManager, NickNameData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<PresentReasonsDataManager, PresentReasonsData>.GetMasterVersionData(),                      // “報酬受け取り”時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
            ManagerBase<FieldEffectsDataManager, FieldEffectsData>.GetMasterVersionData(),                          // キャリア
            ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.GetMasterVersionData(),        // キャリア
        };

        // A new list per call.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_TRADE" slot.
    /// </summary>
    public static List<string> GetTradeSceneMasterCheckList()
    {
        // Names mirror GetTradeSceneMasterVersions.
        List<MasterVersion>  list = GetTradeSceneMasterVersions();
        List<string> returnList = new List<string>();

        // One name each, in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The caller gets its own list.
        return returnList;
    }

    /// <summary>その他のマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetOtherSceneMasterVersions()
    {
        // The catch-all Other set: the common tables plus NickName.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),         
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<NickNameDataManager, NickNameData>.GetMasterVersionData(),
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // Built fresh each time.
        return list;
    }

    /// <summary>
    /// Backs the "SCENE_OTHER" slot, the last entry before the three match scenes that have null.
    /// </summary>
    public static List<string> GetOtherSceneMasterCheckList()
    {
        // Source records for the other scene.
        List<MasterVersion>  list = GetOtherSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Preserves order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // Returned uncached.
        return returnList;
    }

    /// <summary>ヘルプウィンドウのマスターバージョン確認リスト</summary>
    public static List<MasterVersion> GetHelpWindowMasterVersions()
    {
        // The help window set. It is not placed in m_MasterCheckList, so it is checked only where
        // a caller asks for it directly.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<RegionDataManager, RegionData>.GetMasterVersionData(),                      // BGM再生確認時、必要
            ManagerBase<RegionGroupDataManager, RegionGroupData>.GetMasterVersionData(),            // BGM再生確認時、必要
            ManagerBase<GameConstantDataManager, GameConstantData>.GetMasterVersionData(),
            ManagerBase<NgWordDataManager, NgWordData>.GetMasterVersionData(),
            ManagerBase<TextDataManager, TextData>.GetMasterVersionData(),
            ManagerBase<CheatAppDataManager, CheatAppData>.GetMasterVersionData(),
            ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>.GetMasterVersionData(),          // 選手名が取得できない時、必要
            ManagerBase<SubstituteItemDataManager, SubstituteItemData>.GetMasterVersionData(),                      // アイテム名が取得できない時、必要
            ManagerBase<AssetBundleDataManager, AssetBundleData>.GetMasterVersionData(),
            ManagerBase<TutorialsDataManager, TutorialsData>.GetMasterVersionData(),                                // 告知、セーブ画面等のキルバトルでの世界名、国名を扱うのに必要
            ManagerBase<NationalityDataManager, NationalityData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData(),                // キャンペーン確認時、必要
            ManagerBase<CareerAreasDataManager, CareerAreasData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<CareerRaidsDataManager, CareerRaidsData>.GetMasterVersionData(),                            // キャリア
            ManagerBase<HelpMenuDataManager, HelpMenuData>.GetMasterVersionData(),
            ManagerBase<HelpTextDataManager, HelpTextData>.GetMasterVersionData(),         
            ManagerBase<FootballerLevelDataManager, FootballerLevelData>.GetMasterVersionData(),
            ManagerBase<PcFootballerDataManager, PcFootballerData>.GetMasterVersionData(),
            ManagerBase<MaxFootballerDataManager, MaxFootballerData>.GetMasterVersionData(),
            ManagerBase<RarityDataManager, RarityData>.GetMasterVersionData(),
            ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.GetMasterVersionData(),
            ManagerBase<SkillDataManager, SkillData>.GetMasterVersionData(),
            ManagerBase<CupScheduleDataManager, CupScheduleData>.GetMasterVersionData(),                            // カップ情報表示時、必要
            ManagerBase<CupPhaseDataManager, CupPhaseData>.GetMasterVersionData(),                                  // カップ情報表示時、必要
            ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>.GetMasterVersionData(),
            ManagerBase<ItemDataManager, ItemData>.GetMasterVersionData(),
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),     
            ManagerBase<ShopItemDataManager, ShopItemData>.GetMasterVersionData(),                                  // アプリ内通貨チェック時、必要
            ManagerBase<IapShopItemDataManager, IapShopItemData>.GetMasterVersionData(),                            // アプリ内通貨チェック時、必要
            ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.GetMasterVersionData(),
            ManagerBase<LimitBreakDataManager, LimitBreakData>.GetMasterVersionData(),
            ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>.GetMasterVersionData(),
        };

        // A new list per call.
        return list;
    }

    /// <summary>
    /// Name form of the help window set. It is not part of the per-scene table.
    /// </summary>
    public static List<string> GetHelpWindowMasterCheckList()
    {
        // Names come from GetHelpWindowMasterVersions.
        List<MasterVersion>  list = GetHelpWindowMasterVersions();
        List<string> returnList = new List<string>();

        // One name per record.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // The caller owns the list.
        return returnList;
    }

    #region TOPSceneBannerDisplay
    /// <summary>
    /// Tables for the top screen banners and assistant. The "SCENE_TOP" slot in m_MasterCheckList
    /// is null, so this set is checked only through direct calls.
    /// </summary>
    public static List<MasterVersion> GetTopSceneMasterVersions()
    {
        // Five tables only. UnlockContentDataManager is paired with UnlockConditonData, spelled as
        // it stands.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<AssistantDataManager, AssistantData>.GetMasterVersionData(),
            ManagerBase<AssistantTextsDataManager, AssistantTextsData>.GetMasterVersionData(),
            ManagerBase<SimpleTutorialsDataManager, SimpleTutorialsData>.GetMasterVersionData(),
            ManagerBase<TopBannerDataManager, TopBannerData>.GetMasterVersionData(),
            ManagerBase<UnlockContentDataManager, UnlockConditonData>.GetMasterVersionData(),
        };
        
        // Built fresh each call.
        return list;
    }

    /// <summary>
    /// Name form of the top screen set. It is not stored in m_MasterCheckList.
    /// </summary>
    public static List<string> GetTopSceneMasterCheckList()
    {
        // Taken from GetTopSceneMasterVersions.
        List<MasterVersion>  list = GetTopSceneMasterVersions();
        List<string> returnList = new List<string>();

        // Copies names in order.
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].data_name);
        }

        // Returned uncached.
        return returnList;
    }
    #endregion

    #region MessageContentMasterVer
    /// <summary>
    /// The tables a message needs before it starts daily training. It is a subset of the Daily
    /// Training scene set, plus CampaignSchedules.
    /// </summary>
    public static List<MasterVersion> GetMessageStartDailyTrainingMasterVersions()
    {
        // The last entry has no trailing comma, so a new table must be added with a comma before
        // it.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<DailyTrainingScheduleDataManager, DailyTrainingScheduleData>.GetMasterVersionData(),
            ManagerBase<DailyTrainingGameDataManager, DailyTrainingGameData>.GetMasterVersionData(),
            ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>.GetMasterVersionData()
        };

        // A new list per call. No name-only form is provided for this set.
        return list;
    }

    /// <summary>
    /// The single table a coach-use message needs, the same CoachesData that the Coaching scene
    /// checks.
    /// </summary>
    public static List<MasterVersion> GetMessageUseCoachMasterVersions()
    {
        // One element. Adding another needs a comma after the current entry.
        List<MasterVersion> list = new List<MasterVersion>
        {
            ManagerBase<CoachesDataManager, CoachesData>.GetMasterVersionData()
        };

        // Returned fresh each time. Only the record form exists for this set.
        return list;
    }
    #endregion
    #endregion
}
