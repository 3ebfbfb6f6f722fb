using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The tests' way to the game after log-in: the game server stand-in in this process on a free
/// loopback port, a user it knows, and the player started with that device and logged in.
/// </summary>
public static class Session
{
    private static GameServer.Server s_server;

    /// <summary>The server stand-in's address (started on first use).</summary>
    public static string Url
    {
        get
        {
            if (s_server == null)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                s_server = new GameServer.Server(port, Path.Combine(AppContext.BaseDirectory, "data"));
                s_server.Start();
            }
            return "http://127.0.0.1:" + s_server.Port;
        }
    }

    /// <summary>The server forgets every log-in's session, as a restart of it does.</summary>
    public static void ForgetSessions()
    {
        s_server.ForgetSessions();
    }

    /// <summary>One call of the server as a client sends it; the answer.</summary>
    public static JsonObject Call(string endpoint, JsonObject request, string uuid = null)
    {
        using (var client = new HttpClient())
        {
            var content = new StringContent(request.ToJsonString(), Encoding.UTF8, "application/json");
            if (uuid != null)
                content.Headers.Add("Uuid", uuid);
            return (JsonObject)JsonNode.Parse(client.PostAsync(Url + "/" + endpoint, content).Result.Content.ReadAsStringAsync().Result);
        }
    }

    /// <summary>A device the server knows (a new one unless given): signed up earlier with the tutorial done and every content open (the last content stage).</summary>
    public static string KnownUser(string clubName, string uuid = null)
    {
        uuid = uuid ?? Guid.NewGuid().ToString();
        Assert.Equal(0, (int)Call("sign_up", new JsonObject { ["club_name"] = clubName, ["short_club_name"] = clubName }, uuid)["status_code"]);
        // The tutorial step the server's master data numbers as the last one.
        string step = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "master", "tutorials_o0_r0_all.csv"))
            .First(line => line.Contains(",V260_TUTORIAL_STATUS_COMPLETE,"));
        int complete = int.Parse(step.Substring(0, step.IndexOf(',')));
        Assert.Equal(0, (int)Call("save_user", new JsonObject { ["v260_tutorial_status"] = complete, ["content_status"] = (int)UnlockContentStageManager.UnlockStage.FINAL }, uuid)["status_code"]);
        return uuid;
    }

    /// <summary>
    /// Each test's player is another device's first launch, but this process outlives them: what lives
    /// as long as the device (the store's purchases) starts over as it would there. The app's own
    /// process state starts over with each player (PlayerStart.Create).
    /// </summary>
    public static void NewDevice()
    {
        const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
        foreach (FieldInfo field in new[] { typeof(GoogleIAB).GetField("s_owned", statics), typeof(GoogleIABManager).GetField("s_answers", statics) })
            field.FieldType.GetMethod("Clear").Invoke(field.GetValue(null), null);
    }

    public static bool IsActive(SceneChanger.SceneName name)
    {
        return SceneChanger.IsInstance && SceneChanger.Instance.IsActive(name) && !SceneChanger.Instance.IsSceneChanging;
    }

    /// <summary>
    /// The player started with the device of a known user (a new one unless given; its data folder
    /// when given, as a restart), logged in from the title with a tap, the news the log-in screens open closed with its button, and on Top.
    /// </summary>
    public static Runner StartAtTop(string clubName = "FC Session", string uuid = null, string dataDir = null)
    {
        uuid = uuid ?? KnownUser(clubName);
        NewDevice();
        TitleScene.IsOpeningEnd = false;
        Runner runner = PlayerStart.Create(dataDir ?? Directory.CreateTempSubdirectory("session").FullName, Url);
        PlayerPrefs.SetString("UUID", uuid);
        Assert.True(PlayerStart.Boot(runner, 30 * 60));
        Assert.True(runner.RunUntil(() => IsActive(SceneChanger.SceneName.TITLE), 30 * 60));
        runner.RunFrames(30);
        runner.Execute("click eStartButton");
        Assert.True(runner.RunUntil(() => IsActive(SceneChanger.SceneName.TOP) || DialogManager.mInstance.IsExistWebViewDialog, 30 * 600));
        if (DialogManager.mInstance.IsExistWebViewDialog)
        {
            // Once it has opened.
            runner.RunFrames(30);
            runner.Execute("click WebViewDialog/eButtonClose");
        }
        Assert.True(runner.RunUntil(() => IsActive(SceneChanger.SceneName.TOP), 30 * 600));
        return runner;
    }

    /// <summary>
    /// A footer menu tapped (its button, MenuFooter's EventTrigger in MenuCommon.FOOTER_MENUS order; the community's is Top's
    /// own, wired to OnButtonClickWeb) and, for a menu that opens its sub-menu, the sub-menu's entry once shown (e_ButtonCache[K]
    /// or e_Buttons[K]: the K-th of its panels).
    /// </summary>
    public static void OpenFromFooter(Runner runner, MenuCommon.FOOTER_MENUS menu, string entry = null)
    {
        string slot = "[" + ((int)menu + 1) + "]", subMenu = "e_FooterSubMenuParent/e_SubMenuPrefabs(Clone)" + slot;
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute(menu == MenuCommon.FOOTER_MENUS.COMMUNITY ? "click Community_Btn" : "click MenuFooter(Clone)/e_EventTriggers" + slot));
        if (entry == null)
            return;
        Assert.True(runner.RunUntil(() => runner.Find(subMenu).activeInHierarchy, 30 * 5));
        runner.RunFrames(15);
        Assert.StartsWith("clicked", runner.Execute("click " + subMenu + "/" + entry));
    }

    /// <summary>The exceptions the game logs while the player does what the taps do.</summary>
    public static System.Collections.Generic.List<string> ExceptionsWhile(Action taps)
    {
        var thrown = new System.Collections.Generic.List<string>();
        Application.LogCallback keep = (text, trace, type) => { if (type == LogType.Exception) thrown.Add(text); };
        Application.logMessageReceived += keep;
        try { taps(); }
        finally { Application.logMessageReceived -= keep; }
        return thrown;
    }

    /// <summary>
    /// A help button tapped: the help window opens at the button's topic, its title and its texts (help_menus, help_texts) shown;
    /// back closes it. The window, for more taps first where asked (back then left to the caller).
    /// </summary>
    public static HelpCategoryManager HelpShows(Runner runner, string button, HelpDefine.HelpID topic, bool keepOpen = false)
    {
        Assert.StartsWith("clicked", runner.Execute("click " + button));
        HelpCategoryManager help = null;
        string title = HelpMenuDataManager.GetData((int)topic).text;
        Assert.True(runner.RunUntil(() => (help = UnityEngine.Object.FindObjectOfType<HelpCategoryManager>()) != null && help.eTitleText.text == title, 30 * 10));
        runner.RunFrames(2);
        Assert.Equal(HelpTextDataManager.GetHelpTextDataList((int)topic).Select(text => text.text), help.eTextWindowObj.GetComponentsInChildren<UnityEngine.UI.Text>().Select(text => text.text));
        if (keepOpen)
            return help;
        runner.Execute("back");
        Assert.True(runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<HelpCategoryManager>() == null, 30 * 5));
        return null;
    }

    /// <summary>A tap on the formation's start button, once the menu is up.</summary>
    public static void PressStart(Runner runner)
    {
        runner.RunFrames(60);
        Assert.StartsWith("clicked", runner.Execute("click FormationMenu/eTacticalList/eStartBtn/eButtons[2]"));
    }
}
