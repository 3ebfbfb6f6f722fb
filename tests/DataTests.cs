using System;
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
    public void AfterLogInTheManagersHoldTheServedRowsAndAnswerLookUpsById()
    {
        // The title's log-in downloads the server stand-in's master pack and sets every table up.
        Session.StartAtTop("FC Data");

        Assert.Equal("Taro Yamada", PcFootballerDataManager.Get(1001).name);
        Assert.Equal(60, PcFootballerDataManager.Get(1002).ability_kick_power);
        Assert.Equal("Scout ticket", ItemDataManager.Get(2).name);
        Assert.Equal("London", AreaDataManager.Get(3).name);
        Assert.Equal("Retry", TextDataManager.Change("MSG_COMMON_B_RETRY"));
        Assert.Equal(1, ItemDataManager.GetMasterVersion());
        // The club's footballers are read against the served rows.
        Assert.All(GameStateManager.mOwnedFootballerData.mValue.Values, footballer => Assert.NotNull(footballer.commonData));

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
        SaveDataManager.Data.m_HometownId = 3;
        SaveDataManager.Data.mYoungProtect.SetBirth(2000, 4, 26);
        SaveDataManager.mInstance.SetMasterVersion("items", 5);
        SaveDataManager.UpdateBundleVersion(10, 2);
        Assert.True(SaveDataManager.Save());

        // The restart: a fresh player on the same data folder; the first use of the save data
        // reads it back from PlayerPrefs' file.
        new UnityEngine.StandIn.Runner(dataDir);
        Assert.Equal(2, SaveDataManager.Data.region_id);
        Assert.Equal(DataBase.Language.EN, SaveDataManager.Data.m_LanguageID);
        Assert.Equal(3, SaveDataManager.Data.m_HometownId);
        Assert.True(SaveDataManager.Data.mYoungProtect.mIsAdault);
        Assert.Equal(5, SaveDataManager.mInstance.GetMasterVersion("items"));
        Assert.Equal("[10]", SaveDataManager.GetAssetbundleId());
        Assert.Equal(2, SaveDataManager.GetBundleVersion(10));

        // A first start finds nothing saved and begins from the initial values.
        new UnityEngine.StandIn.Runner(NewDataDir());
        Assert.False(SaveDataManager.Load());
        Assert.Equal(0, SaveDataManager.Data.region_id);
        Assert.Equal(DataBase.Language.Kind, SaveDataManager.Data.m_LanguageID);
        Assert.NotNull(SaveDataManager.Data.m_TutorialEventData);
    }

    [Fact]
    public void BgmTurnedOffInTheOptionsStaysOffAfterARestart()
    {
        UnityEngine.StandIn.Runner runner = Session.StartAtTop("FC Quiet");
        string dataDir = Application.persistentDataPath;
        // The Options' BGM off.
        PlatformTests.OpenOptions(runner);
        runner.Execute("click Others/e_Toggle[2]");
        Assert.False(Sound.mEnableBgm);
        // BGM on and off are one toggle group: on has turned off.
        Assert.False(runner.Get<UnityEngine.UI.Toggle>("Others/e_Toggle[1]").isOn);

        // The next start of the app on this device.
        Assert.True(PlayerStart.Boot(PlayerStart.Create(dataDir, Session.Url), 30 * 60));
        Assert.False(Sound.mEnableBgm);
        Assert.True(Sound.mEnableSe);
    }

    [Fact]
    public void TheScoutFindsNoMasterUpdateAfterARestart()
    {
        // The first start downloads the masters; the next ones, on the same device, read them from their cache (the language
        // table among them, while other tables' names are made from it: a race, hence several starts).
        Session.StartAtTop("FC Cached");
        string uuid = PlayerPrefs.GetString("UUID"), dataDir = Application.persistentDataPath;
        for (int start = 2; start <= 6; start++)
        {
            UnityEngine.StandIn.Runner runner = Session.StartAtTop(uuid: uuid, dataDir: dataDir);

            // The scout's check of its masters (get_master_versions) finds them as the server has them: the scout's question,
            // the draw, and no update.
            Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.SCOUT);
            ScoutScene scene = null;
            Assert.True(runner.RunUntil(() => (scene = UnityEngine.Object.FindObjectOfType<ScoutScene>()) != null && scene.GetNowState() == ScoutScene.State.TOP
                && scene.GetInternalState() == ScoutScene.InternalState.MAIN, 30 * 600));
            runner.RunFrames(60);
            Assert.StartsWith("clicked", runner.Execute("click e_CenterPanelParent/eScoutButton(Clone)"));
            Assert.True(runner.RunUntil(() => scene.GetNowState() == ScoutScene.State.DETAIL && scene.GetInternalState() == ScoutScene.InternalState.MAIN && !Fader.Instance.IsFade(), 30 * 600));
            runner.RunFrames(60);
            Assert.StartsWith("clicked", runner.Execute("click eButtonScout"));
            Assert.True(runner.RunUntil(() => runner.Find("CanvasDialog/(Clone)/eButtonYes") != null, 30 * 30), "start " + start);
            runner.RunFrames(10);
            Assert.StartsWith("clicked", runner.Execute("click CanvasDialog/(Clone)/eButtonYes"));
            Assert.True(runner.RunUntil(() => scene.IsScoutResult(), 30 * 600), "start " + start);
            Assert.False(scene.GetMessanger().mMasterDownload, "start " + start);
        }
    }

    private static void StartFresh()
    {
        new UnityEngine.StandIn.Runner(NewDataDir());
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
}
