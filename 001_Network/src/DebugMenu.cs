/*
 * Holds process-wide debug settings as static members, plus the ParamName list of debug toggles.
 * Other debug components call its static setters and getters, either by name or by enum. In this
 * code every setter discards its argument and every getter returns a fixed value (false or 0).
 * Callers such as the nationality and setting buttons therefore always read those defaults. The
 * public static fields are plain shared state with inline defaults that any code can read or
 * overwrite.
 */
using UnityEngine;


public class DebugMenu : MonoBehaviour {
    /// <summary>
    /// Defaults apply when the type loads: stadium id 4, shadow strength 1 and shadow distance 15.
    /// The ranking and both shadow biases start at 0. Nothing in this class writes them afterwards.
    /// </summary>
    public static int carrer_stadium_id = 4;
    public static int cup_trophy_ranking;
    public static float shadow_strength = 1f;
    public static float shadow_bias;
    public static float shadow_normal_bias;
    public static float shadow_distance = 15.0f;

    /// <summary>
    /// Each member names one debug toggle. IsDebugEnable(ParamName) takes these values, while the
    /// string overload and SetDebugEnable take a name, which DebugSettingButton supplies from a
    /// GameObject name.
    /// </summary>
    public enum ParamName
    {
        Performance,
        Revision,
        Asset,
        Account,
        Timer,
        ApiList,
        ApiError,
        ReservePlayerAdd,
        UUID,
        RegulationCheck,
        ZipDlUseDebug,
        ZipDlUseThread,
        SaveDataReset,
        LanguageDataReset,
        DailyTrainingGame,
        CompulsoryNoticesTelopTest,
        RevisionRD,
        SceneName,
        DebugStringEnable,
        DeviceNationality,
        DisableOpenButton,
        BottomOpen,
        OutputDebugLog,
        FinishPattern0,
        FinishPattern1,
        FinishPattern2,
        FinishPattern3,
        FinishPattern4,
        IsSimulation,
        DebugEnergyEnable,
        DebugStadiumID,
        ConfirmationClubLevelUp,
        ConfirmationStadiumLevelUp,
        CupChampionship,
        FraudToolFlag,
        RootedFlag,
        GachaFootballer,
        GachaItem,
        UseShadowParam,
        ShadowStrength,
        ShadowBias,
        ShadowNormalBias,
        ShadowDistance,
        ActiveFolder,
        ChatError,
        ReadWriteTimeOut,
        OpenStreamTimeOut,
        TutorialEvent,
        TutorialEventP1,
        TutorialEventP8,
        TutorialFirst,
        BlackListTest,
        ApiUrlInfo,
        WebViewUrlInfo,
        MinigameGrade,
        ApiTimeoutNotice,
        ApiTimeout,
        ContinuousScoutTest,
        UnTradeableReason,
        AdvertiseOff,
        KeepSceneOff,
        PrintMemory,
        ResetMemory,
        FadeTime,
        TitleErrorRetry,
        ReturnToTitle,
        AutoPlay,
        BatteryCheck,
        ScenePreLoadOff,
        MemoryDisp,
        PlayerScaleCut,
        UseDummyAvatar,
        UseIrregularBody,
        OutputDebugLogFile,
        CommunicationDisconnect,
        CommunicationError,
        CommunicationErrorCode,
        AssetDlSplitSaveTest,
        AsyncAssetDlInfo,
        AssetDownLoadFailReason,
        OpeningDemoAllDL,
        FirstMasterPacks,
        LINEPostMessage,
        TwitterPostMessage,
        FacebookPostMessage,
        AutoPlayMatch,
        ConfirmPlayerProfile,
        ArenaLeagueUICheck,
        ValidateAssetBundles,
        Division,
        RematchTicket,
        Invite,
        Union,
        OptionOthers,
        YoungProtect,
        ShowSaveData,
        ReveiewPrompt,
        MaxTeamPowerInMemory,
        MaxTeamPowerInSaveData,

        /// <summary>
        /// Kept last so its integer value, 99 here, equals the number of toggles above it; new
        /// toggles belong above this entry.
        /// </summary>
        NameMax
    }
    public static void SetDebugEnable( string paramName, bool enable ) {
    }

    private static int m_paramNameMax;

    public static bool IsDebugEnable(string paramName)
    {
        return false;
    }
    public static bool IsDebugEnable(ParamName paramNo)
    {
        return false;
    }

    public static void TimeMeasurementReset()
    {
    }

    public static void TimeMeasurement()
    {
    }

    public static double SceneChangeTime
    {
        get
        {
            return 0;
        }
        set
        {
        }
    }

    public static void SetDebugNationNo(int param) {
    }

    /// <summary>
    /// Returns 0 whatever SetDebugNationNo received, so DebugNationalityButton's label resolves to
    /// index 0 of its name table.
    /// </summary>
    public static int GetDebugNationNo()
    {
        return 0;
    }

    public static void SetDebugLangNo(int param) {
    }

    public static int GetDebugLangNo() {
        return 0;
    }

    public static void SetDebugPlayDailyTraining(int param) {
    }

    public static int GetDebugPlayDailyTraining() {
        return 0;
    }
}
