using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Master data and save data: the managers set up from the server stand-in's tables, answer look-ups by
/// id, refuse tables their loader can't read, and the save data outlives a restart.
/// </summary>
[Collection("engine")]
public class DataTests
{
    [Fact]
    public void ManagersHoldTheServedMasterRowsAndAnswerLookUpsById()
    {
        StartFresh();
        SaveDataManager.Data.first_packboot_saved = true;

        // What a master pack leaves in the storage folder: one .enc a table, the CSV as a MessagePack
        // string. GameTotalDataManager then sets every registered table up from it, as after a master
        // update.
        var versions = new List<Network.Versions>();
        GameTotalDataManager.mInstance.InitAllManager();
        foreach (Type type in DataBase.DataDefine.AllManager)
        {
            var manager = (DataBase.IManagerBase)type.GetMethod("GetInstance", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy).Invoke(null, null);
            string name = manager.GetBaseNamePlus(false);
            File.WriteAllBytes(AppUtil.GetAppDataPath() + name + ".enc", Enc(File.ReadAllText(Path.Combine(MasterDir(), name + ".csv"))));
            versions.Add(new Network.Versions(manager.DatabaseName, string.Empty, 3));
        }
        GameTotalDataManager.mInstance.SetupAll(versions);
        for (int frame = 0; frame < 300 && !GameTotalDataManager.mInstance.IsSetupSuccess(); frame++)
        {
            Engine.RunFrame(1f / 30f);
        }
        Assert.True(GameTotalDataManager.mInstance.IsSetupSuccess());

        Assert.Equal("Taro Yamada", PcFootballerDataManager.Get(1001).name);
        Assert.True(PcFootballerDataManager.Get(1001).IsGoalKeeper);
        Assert.Equal("Scout ticket", ItemDataManager.Get(2).name);
        Assert.Equal("London", AreaDataManager.Get(3).name);
        Assert.Equal("Retry", TextDataManager.Change("MSG_COMMON_B_RETRY"));
        Assert.Equal(3, ItemDataManager.GetMasterVersion());
        Assert.Equal(3, SaveDataManager.mInstance.GetMasterVersion("items"));

        // A missing id: the managers give null, the text table gives the id back.
        Assert.Null(PcFootballerDataManager.Get(9999));
        Assert.Null(ItemDataManager.Get(9999));
        Assert.Equal("MSG_NOT_IN_TABLE", TextDataManager.Change("MSG_NOT_IN_TABLE"));
    }

    [Fact]
    public void TablesTheLoaderCannotReadAreRefusedAndTheHeldRowsStay()
    {
        StartFresh();
        var areas = AreaDataManager.Instance;
        Assert.True(areas.Setup("id,nationality_id,name\n1,1,Kanto\n@ a comment row\n2,1,Kansai", 1));
        Assert.Equal(2, AreaDataManager.Count);

        // A column the data class needs is missing; an id given twice.
        Assert.False(areas.Setup("id,name\n3,London", 2));
        Assert.False(areas.Setup("id,nationality_id,name\n3,2,London\n3,2,Leeds", 2));
        Assert.Equal(2, AreaDataManager.Count);
        Assert.Equal("Kansai", AreaDataManager.Get(2).name);
        Assert.Equal(1, AreaDataManager.GetMasterVersion());

        // A downloaded file too short to hold a table.
        File.WriteAllBytes(AppUtil.GetAppDataPath() + "areas_short.enc", Enc("id,nationality_id,name\n3,2,London"));
        Assert.False(areas.SetupFromEnc(AppUtil.GetAppDataPath(), "areas_short.enc", 4, true));
        Assert.Equal(2, AreaDataManager.Count);
    }

    [Fact]
    public void SaveDataWrittenBeforeARestartIsReadBack()
    {
        StartFresh();
        string dataDir = Application.persistentDataPath;
        SaveDataManager.Data.region_id = 2;
        SaveDataManager.Data.m_LanguageID = DataBase.Language.EN;
        SaveDataManager.Data.m_HometownId = 3;
        SaveDataManager.Data.mYoungProtect.SetBirth(2000, 4, 26);
        SaveDataManager.mInstance.SetMasterVersion("items", 5);
        SaveDataManager.UpdateBundleVersion(10, 2);
        Assert.True(SaveDataManager.Save());

        // The restart: the engine's objects and the game's statics are gone, PlayerPrefs is read
        // again from its file.
        Engine.Reset();
        SaveDataManager.Data = null;
        Application.persistentDataPath = dataDir;

        Assert.True(SaveDataManager.Load());
        Assert.Equal(2, SaveDataManager.Data.region_id);
        Assert.Equal(DataBase.Language.EN, SaveDataManager.Data.m_LanguageID);
        Assert.Equal(3, SaveDataManager.Data.m_HometownId);
        Assert.True(SaveDataManager.Data.mYoungProtect.mIsAdault);
        Assert.Equal(5, SaveDataManager.mInstance.GetMasterVersion("items"));
        Assert.Equal("[10]", SaveDataManager.GetAssetbundleId());
        Assert.Equal(2, SaveDataManager.GetBundleVersion(10));
        Assert.NotNull(SaveDataManager.Data.m_TutorialEventData);

        // A first start finds nothing saved.
        Application.persistentDataPath = NewDataDir();
        SaveDataManager.Data = null;
        Assert.False(SaveDataManager.Load());
        Assert.Null(SaveDataManager.Data);
    }

    private static void StartFresh()
    {
        Engine.Reset();
        Application.persistentDataPath = NewDataDir();
        SaveDataManager.Data = new SaveData().InitialSetup();
        SaveDataManager.Data.m_LanguageID = DataBase.Language.EN;
    }

    private static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "datatests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    private static byte[] Enc(string csv)
    {
        var stream = new MemoryStream();
        new MsgPack.ObjectPacker().Pack(stream, csv);
        return stream.ToArray();
    }

    private static string MasterDir()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
            {
                return Path.Combine(dir.FullName, "stubs", "GameServer", "data", "master");
            }
        }
        throw new DirectoryNotFoundException("Game.csproj");
    }
}
