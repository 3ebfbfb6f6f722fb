/*
 * Declares which master data sets each scene needs and exposes their names for version checks.
 * GetClubInformationSceneMasterVersions gathers each data manager's version entry in a fixed,
 * grouped order. GetClubInformationSceneMasterCheckList reduces that list to the data names in the
 * same order. m_MasterCheckList holds one such name list per scene.
 */
using System.Collections.Generic;

/// <summary>
/// その他のマスターデータ管理定義
/// </summary>
public class OtherMasterDefine
{
    /// <summary>
    /// Each value serves as the index of its scene's list in m_MasterCheckList, so the enum order
    /// and the list order must match.
    /// </summary>
    public enum MASTER_NAME
    {
        // クラブインフォメないシーン
        CLUB_INFORMATION = 0,
    }


    /// <summary>
    /// Built during static initialization, so the data managers are queried the first time this
    /// class is used, and the names stay fixed after that.
    /// </summary>
    public static readonly List<List<string>> m_MasterCheckList = new List<List<string>>
    {
        // クラブインフォメーションシーン
        GetClubInformationSceneMasterCheckList(),
    };


    public static List<MasterVersion> GetClubInformationSceneMasterVersions()
    {
        // A new list is built on every call; adding a manager here also adds its name to the check
        // list.
        List<MasterVersion> input = new List<MasterVersion>
        {
            // クラブインフォメーション
            GameConstantDataManager.GetMasterVersionData(),
            TextDataManager.GetMasterVersionData(),
            CheatAppDataManager.GetMasterVersionData(),
            AssetBundleDataManager.GetMasterVersionData(),
            NationalityDataManager.GetMasterVersionData(),
            ClubPhraseDataManager.GetMasterVersionData(),
            HelpMenuDataManager.GetMasterVersionData(),
            HelpTextDataManager.GetMasterVersionData(),
            FootballerLevelDataManager.GetMasterVersionData(),
            PcFootballerDataManager.GetMasterVersionData(),
            MaxFootballerDataManager.GetMasterVersionData(),
            RarityDataManager.GetMasterVersionData(),
            SkillDataManager.GetMasterVersionData(),

            // ギルド関連
            GuildStanceDataManager.GetMasterVersionData(),
            GuildScoutStanceDataManager.GetMasterVersionData(),
            GuildItemsDataManager.GetMasterVersionData(),
            GuildInitialItemStacksDataManager.GetMasterVersionData(),
            GuildAchievementDataManager.GetMasterVersionData(),
            
            // 称号関連
            NickNameDataManager.GetMasterVersionData(),
            AchievementsDataManager.GetMasterVersionData(),
            ExternalAchievementsDataManager.GetMasterVersionData(),
            
            // 達成率関連
            ExchangeMedalDataManager.GetMasterVersionData()
        };

        return input;
    }


    /// <summary>
    /// 各数宅のチェックリスト取得(MasterVersion取得のためのリスト)
    /// </summary>
    /// <returns>The club information scene master check list.</returns>
    public static List<string> GetClubInformationSceneMasterCheckList()
    {
        List<MasterVersion> input = GetClubInformationSceneMasterVersions();
        
        List<string> ret = new List<string>();
        // One name per version entry, in the same order, with duplicates kept.
        for( int ii = 0; ii < input.Count; ++ii ){
            ret.Add( input[ii].data_name );
        }

        return ret;
    }
}
