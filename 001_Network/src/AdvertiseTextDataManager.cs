/*
 * Sorts the advertisement texts that are valid for a division, the region group and the current
 * time into two caller-supplied lists, one for random display and one for ordered display.
 */
using System.Collections.Generic;

/// <summary>広告テキストのデータベースマネージャ</summary>
public class AdvertiseTextDataManager : DataBase.ManagerBase<AdvertiseTextDataManager, AdvertiseTextData>
{
    public AdvertiseTextDataManager() : base("advertise_texts", 1, false, false, false)
    {
    }

    /// <summary>
    /// region_groupの適用などのついでに、時間切れのをふるい落とすメソッド
    /// </summary>
    /// <param name="division_id">ディビジョンID</param>       
    /// <param name="str_random_list">弾いた広告テキストデータのランダムメッセージの出力list</param>
    /// <param name="str_order_list">弾いた広告テキストデータの順番通りのメッセージの出力list</param>
    public static void GetMessageDataList(int division_id, ref List<string> str_random_list, ref List<string> str_order_list)
    {
        foreach (AdvertiseTextData data in AdvertiseTextDataManager.AllData)
        {
            // Records with division_id 0 apply to every division.
            if (division_id == data.division_id || data.division_id == 0)
            {
                if (!data.IsOkRegionGroup() || !GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at))
                    continue;
                // A seq of 0 goes to the random list and any other value goes to the ordered list.
                // Ordered texts are appended in AllData iteration order and are not sorted by seq.
                if (data.seq == 0)
                {
                    // Either list may be null to skip collecting that kind. The lists are appended
                    // to and never cleared, so any existing entries stay in front.
                    if (str_random_list != null)
                    {
                        str_random_list.Add(data.text);
                    }
                }
                else
                {
                    if (str_order_list != null)
                    {
                        str_order_list.Add(data.text);
                    }
                }
            }
        }
    }
}
