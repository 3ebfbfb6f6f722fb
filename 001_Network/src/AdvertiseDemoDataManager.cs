/*
 * Filters demo advertisement records down to those usable for a division at the current time and
 * region group, and fills a uniform description from a footballer record's equipment ids.
 * GetDataList reads the manager's AllData each call. SettingUniformAvatarInfomation is a
 * standalone static helper and uses no manager state.
 */
using System.Collections.Generic;

/// <summary>デモ広告テキストのデータベースマネージャ</summary>
public class AdvertiseDemoDataManager : DataBase.ManagerBase<AdvertiseDemoDataManager, AdvertiseDemoData>
{
    public AdvertiseDemoDataManager() : base("advertise_demos", 1, false, false, false)
    {
    }

    ///<summary>そのディビジョンのサーバ時間を鑑みて取得可能デモ広告データリスト</summary>
    ///<param name="division_id">現在のdivision</param>
    public AdvertiseDemoData[] GetDataList(int division_id)
    {
        List<AdvertiseDemoData> data_new = new List<AdvertiseDemoData>();
        foreach (AdvertiseDemoData data_org in AllData)
        {
            // A record with division_id 0 matches every requested division, as well as records
            // whose division_id equals the argument.
            if (((division_id == data_org.division_id) || (data_org.division_id == 0)))
            {
                if (data_org.IsOkRegionGroup() && GameStateManager.IsWithinTheTime(data_org.time_zone_type, data_org.start_at, data_org.end_at))
                {
                    // SettingAdvertiseDemoData runs only on records that pass the division, region
                    // group and time checks, just before each is added to the result.
                    data_org.SettingAdvertiseDemoData();
                    data_new.Add(data_org);
                }
            }
        }
        // When nothing matches, the result is an empty array, never null.
        return data_new.ToArray();
    }

    /// <summary>
    /// Every colour id is set to 0 except the shoes colour, which is set to 5.
    /// </summary>
    public static void SettingUniformAvatarInfomation(ref UniformAvatarInfomation uniform, DataBase.Footballers footballers,
                            PlayerAvatarType type = PlayerAvatarType.FieldPlayer)
    {
        // A null uniform is left as is with no error. footballers is read only when uniform is
        // non-null, so a null footballers throws only in that case.
        if (uniform != null)
        {
            uniform.player_type = type;
            uniform.shirt_id = footballers.shirt_item_id;
            uniform.shirt_color_id = 0;
            uniform.pants_id = footballers.pants_item_id;
            uniform.pants_color_id = 0;
            uniform.socks_id = footballers.socks_item_id;
            uniform.socks_color_id = 0;
            uniform.shoes_id = footballers.shoes_item_id;
            uniform.shoes_color_id = 5;
            uniform.gloves_id = footballers.gloves_item_id;
            uniform.gloves_color_id = 0;
        }
    }

}
