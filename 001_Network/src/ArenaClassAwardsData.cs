/*
 * Award master record filled through SerializeHelper. ArenaClassesDataManager gets lists of these
 * from ArenaClassAwardsDataManager, passing an award group number taken from an ArenaClassData
 * record.
 */
using System;


[Serializable]
public class ArenaClassAwardsData : DataBase.DataBasis
{
    public readonly int id;
    public readonly int group;
    public readonly int type;
    public readonly int limit;
    public readonly int target_type;
    public readonly int target_value;
    public readonly int cnt;
    public readonly int show_top;

    private ArenaClassAwardsData() { }
    protected ArenaClassAwardsData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }
}
