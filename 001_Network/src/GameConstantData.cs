/*
 * Holds named constants from game_constants as text, and AfterSetup parses each one into string,
 * long, int and float forms. Get looks a name up in the manager's Dictionary. On a miss it hands
 * back the shared m_dummyData and reports the failure to DataBaseCheck. GetConstantData scans
 * AllData instead and returns null on a miss.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using DataBase;

#region GameConstant

[Serializable]
public class GameConstantData : DataBasis
{
    public readonly Int32 id;
    public readonly string name;
    public readonly string value;

    [NonSerialized]
    public string stringValue;
    [NonSerialized]
    public int intValue;
    [NonSerialized]
    public long longValue;
    [NonSerialized]
    public float floatValue;

    public GameConstantData() : base() {
        this.id = 0;
        this.name = "dummy";
        this.value = "0";
    
    }
    protected GameConstantData(SerializationInfo info, StreamingContext context) : base(info, context) { SerializeHelper.Constructor(this, info, context); }

    /// <summary>
    /// long is parsed first and then narrowed with checked. "3000000000" sets longValue, but the
    /// overflow leaves intValue at 0. Text that is not a whole number, such as "1.5", leaves both
    /// at 0 and sets only floatValue.
    /// </summary>
    public override void AfterSetup()
    {
        this.stringValue = this.value;

        try
        {
            this.longValue = long.Parse(this.stringValue);
            this.intValue = checked((int)this.longValue);
        }
        catch (System.Exception) { }

        try
        {
            // Invariant culture makes "1.5" parse the same way whatever the device locale.
            this.floatValue = float.Parse(this.stringValue, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (System.Exception) { }
    }

    public void SetDummy()
    {
        this.stringValue = "dummyValue";
        this.intValue = 0;
        this.longValue = 0;
        this.floatValue = 0;
    }
}

public class GameConstantDataManager : ManagerBase<GameConstantDataManager, GameConstantData>
{
    /// <summary>
    /// m_dummyData is static, so its initializer has already run when this constructor applies
    /// SetDummy to it.
    /// </summary>
    public GameConstantDataManager() : base("game_constants", 1, false, false, false, "name")
    {
        m_dummyData.SetDummy();
    }

    static private GameConstantData m_dummyData = new GameConstantData();

    // 探す。
    public static GameConstantData GetConstantData(string name)
    {
        foreach (var d in GameConstantDataManager.AllData)
        {
            if (d.name == name)
            {
                return d;
            }
        }
        return null;
    }

    static GameConstantData getInternal(string name)
    {
        var cliasData = GameConstantDataManager.GetInstance().Dictionary;
        GameConstantData data;
        cliasData.TryGetValue(name, out data);
        return data;
    }

    /// <summary>
    /// Never returns null: a missing name yields m_dummyData, with all numbers 0 and stringValue
    /// "dummyValue", after flagging DataBaseCheck.
    /// </summary>
    public static GameConstantData Get(string name)
    {
        GameConstantData data = getInternal(name);
        if (data == null)
        {
            data = m_dummyData;
            BellevoSingletonMonoBehaviour<DataBaseCheck>.Instance.Failed();
        }
        return data;
    }
}

#endregion //GameConstant
