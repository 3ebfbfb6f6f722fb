/*
 * Builds arrays of area records from the manager's AllData, either all of them or only those
 * belonging to one nationality id.
 */
using System.Collections.Generic;

/// <summary>地域データのデータベースマネージャ</summary>
public class AreaDataManager : DataBase.ManagerBase<AreaDataManager, AreaData>
{
    public AreaDataManager() : base("areas", 1, false, false, false)
    {
    }
    ///<summary>全てのList</summary>
    public static AreaData[] MakeList()
    {
        // A new array is built on every call, so changing the result leaves the manager's
        // collection unchanged.
        List<AreaData> list = new List<AreaData>();
        foreach (AreaData data in AreaDataManager.AllData)
        {
            list.Add(data);
        }
        return list.ToArray();
    }
    ///<summary>国籍から地域リストを引く</summary>
    public static AreaData[] MakeList(int national)
    {
        // A nationality id that matches no area yields an empty array rather than null.
        List<AreaData> list = new List<AreaData>();
        foreach (AreaData data in AreaDataManager.AllData)
        {
            if (data.nationality_id == national)
            {
                list.Add(data);
            }
        }
        return list.ToArray();
    }
}
