/*
 * Holds one row of gacha_steps, the per-step settings of a stepped gacha schedule. AfterSetup
 * parses two JSON text columns into a list of group numbers and a list of bonus items, and clears
 * each text once it is parsed. The manager finds a step by scanning AllData for its schedule id
 * and step number.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using DataBase;
using MiniJSON;

#region GachaAdditionItem
/// <summary>
/// Element type of addition_item_data; its target_type, target_value and cnt fields come from
/// AwardItem.
/// </summary>
[JsonSerializable()]
public class GachaAdditionItem : AwardItem
{
    public GachaAdditionItem() { }
}
#endregion

#region GachaStepsData
[Serializable]
public class GachaStepsData : DataBasis
{
    public readonly Int32 id;
    public readonly Int32 gacha_schedule_id;
    public readonly Int32 step;
    public readonly Int32 gacha_group;
    public readonly Int32 cost_value;
    public readonly Int32 ticket_value;
    public readonly Int32 continue_num;
    public readonly Int32 gacha_eleven_id;
    public readonly Int32 eleven_gacha_rare_group;
    public readonly Int32 step_time;
    /// <summary>
    /// Not readonly like the other columns, because AfterSetup clears it after parsing; the same
    /// holds for specified_gacha_groups.
    /// </summary>
    public string addition_items;
    public readonly String badge_text;
    public readonly String text;
    public string specified_gacha_groups;

    public GachaStepsData() : base() { }
    protected GachaStepsData(SerializationInfo info, StreamingContext context) : base(info, context) { SerializeHelper.Constructor(this, info, context); }

    [NonSerialized]
    public List<GachaAdditionItem> addition_item_data;
    [NonSerialized]
    public List<int> specified_gacha_groups_Data;

    // Step1固定表示フラグ
    public static readonly int PLANE_STEP = 1;
    // 確定ガチャの候補表示フラグ
    public static readonly int CANDIDATE_DISPLAY_STEP = 1;

    /// <summary>
    /// specified_gacha_groups is parsed first. A null element there returns from the whole method,
    /// so addition_items is then not parsed and both texts remain set.
    /// </summary>
    public override void AfterSetup()
    {
        // 指定ガチャ集合情報
        if (this.specified_gacha_groups != null)
        {
            this.specified_gacha_groups_Data = new List<int>();
            IList dstList = (IList)MiniJSON.Json.Deserialize(this.specified_gacha_groups);
            if (dstList != null)
            {
                foreach (object src in dstList)
                {
                    if (src == null) return;
                    // Convert.ToInt32 accepts whichever numeric type the JSON parser produced for
                    // the element.
                    this.specified_gacha_groups_Data.Add(Convert.ToInt32(src));
                }
            }
            this.specified_gacha_groups = null;
        }
        // アイテムデータ
        if (this.addition_items != null)
        {
            this.addition_item_data = new List<GachaAdditionItem>();
            IList dstList = (IList)MiniJSON.Json.Deserialize(this.addition_items);
            if (dstList != null)
            {
                int? tempInt = 0;

                // Each element must be an object with target_type, target_value and cnt. A missing
                // key returns with the items read so far kept and addition_items still set.
                foreach (IDictionary src in dstList)
                {
                    var dst = new GachaAdditionItem();
                    if (src == null) return;

                    tempInt = 0;
                    if (!JsonUtility.GetData(src, "target_type", out tempInt)) return; dst.target_type = tempInt ?? default(int);
                    tempInt = 0;
                    if (!JsonUtility.GetData(src, "target_value", out tempInt)) return; dst.target_value = tempInt ?? default(int);
                    tempInt = 0;
                    if (!JsonUtility.GetData(src, "cnt", out tempInt)) return; dst.cnt = tempInt ?? default(int);

                    this.addition_item_data.Add(dst);
                }
            }
            this.addition_items = null;
        }
    }

    /// <summary>
    /// Any step that draws more than one at a time counts: continue_num 10 gives true, and 1 gives
    /// false.
    /// </summary>
    public bool IsElevenGacha()
    {
        return this.continue_num>1;
    }

    /// <summary>
    /// Turns each literal backslash-n pair in text into a real line break; null stays null.
    /// </summary>
    public string GetStepText()
    {
        if (this.text == null)
        {
            return null;
        }
        else
        {
            // ※改行文字"\\n"を置き換える（リソース参照）
            return this.text.Replace("\\n", "\n");
        }
    }
}

public class GachaStepsDataManager : ManagerBase<GachaStepsDataManager, GachaStepsData>
{
    public GachaStepsDataManager() : base("gacha_steps", 1, false, false, true) { }

    public override void AfterSetup()
    {
    }

    /// <summary>
    /// Both the schedule id and the step number must match; returns the first hit in AllData order,
    /// or null.
    /// </summary>
    public static GachaStepsData GetGachaStepsDataWithGroupId(int id, int step)
    {
        foreach (GachaStepsData gachaSchedulesData in GachaStepsDataManager.AllData)
        {
            if (gachaSchedulesData.gacha_schedule_id == id && gachaSchedulesData.step==step)
            {
                return gachaSchedulesData;
            }
        }
        return null;
    }    
}
#endregion GachaStepsData
