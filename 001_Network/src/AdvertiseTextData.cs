/*
 * Read-only advertisement text record filled through SerializeHelper. AdvertiseTextDataManager
 * routes a seq of 0 to its random list and any other seq to its ordered list.
 */
using System;


[Serializable]
public class AdvertiseTextData : DataBasisRegionGroup
{
    public readonly int id;           //id
    public readonly int division_id;  //divisionid
    public readonly int seq;          //表示順
    public readonly string text;      //テキスト
    public readonly int time_zone_type;  // masterdata上の時間タイムゾーン
    public readonly string start_at;  // masterdata上の時間
    public readonly string end_at;    // masterdata上の時間

    private AdvertiseTextData() { }
    protected AdvertiseTextData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }

}
