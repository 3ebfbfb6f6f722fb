/*
 * Holds guild achievement rows and looks them up by id or by type. The trophy helpers find an
 * achievement's position among all achievements of its own type, which gives a 0-based ID and a
 * 1-based number.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataBase;

[Serializable]
public class GuildAchievementData : DataBasis
{
    public readonly Int32 id;
    public readonly Int32 guild_achievement_type;
    public readonly Int32 value1;
    public readonly Int32 value2;
    public readonly Int32 value3;
    public readonly String name;

    public GuildAchievementData() : base() { }
    protected GuildAchievementData(SerializationInfo info, StreamingContext context) : base(info, context) { SerializeHelper.Constructor(this, info, context); }
}

public class GuildAchievementDataManager : ManagerBase<GuildAchievementDataManager, GuildAchievementData>
{
    public GuildAchievementDataManager() : base("guild_achievements", 1, false, false, true) { }

    /// <summary>
    /// Copies AllData into a new list; returns null rather than an empty list when there are no
    /// rows.
    /// </summary>
    public static List<GuildAchievementData> MakeList()
    {
        List<GuildAchievementData> list = new List<GuildAchievementData>();
        foreach (var data in GuildAchievementDataManager.AllData)
        {
            list.Add(data);
        }
        if(0 < list.Count)
        {
            return list;
        }
        return null;
    }

    public static GuildAchievementData Get(int id)
    {
        foreach(var data in GuildAchievementDataManager.AllData)
        {
            if(id == data.id)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps AllData order, which the trophy position depends on; returns null when the type has no
    /// rows.
    /// </summary>
    public static List<GuildAchievementData> GetTypeList(int type)
    {
        List<GuildAchievementData> list = new List<GuildAchievementData>();
        foreach (var data in GuildAchievementDataManager.AllData)
        {
            if (type == data.guild_achievement_type)
            {
                list.Add(data);
            }
        }
        if (0 < list.Count)
        {
            return list;
        }
        return null;
    }

    // トロフィー口上番号取得
    public static int GetTrophyNumber(int id)
    {
        // Shifts the 0-based position to 1-based, and maps an unknown id (-1) to 0.
        int ret = GetTrophyID(id);
        if (ret < 0)
        {
            // paserr
            return 0;
        }
        return ret + 1;
    }

    // トロフィーのIDを0オリジンにしたもの
    public static int GetTrophyID(int id)
    {
        GuildAchievementData data = GuildAchievementDataManager.Get(id);
        if (data == null)
        {
            // paserr
            return -1;
        }
        // Never null here, because the type list always holds data itself. With type rows of ids
        // 10, 12 and 15, id 12 gives 1, so GetTrophyNumber returns 2.
        List<GuildAchievementData> list = GuildAchievementDataManager.GetTypeList((int)data.guild_achievement_type);
        for(int i = 0; i < list.Count; ++i)
        {
            GuildAchievementData d = list[i];
            if (data.id == d.id)
            {
                return i;
            }
        }
        // paserr
        return -1;
    }
}
