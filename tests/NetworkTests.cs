using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Log-in and the server: the player reaches the game's server stand-in (started as its own
/// process on a free loopback port) through its --server setting; the title signs a new device
/// up, logs a known user in, and a refused call shows the game's error dialog.
/// </summary>
public class NetworkTests : IDisposable
{
    private readonly Process m_server;
    private readonly string m_url;
    private readonly string m_dataDir = Directory.CreateTempSubdirectory("network").FullName;

    public NetworkTests()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        m_url = "http://127.0.0.1:" + port;

        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.csproj")))
            root = Path.GetDirectoryName(root);
        var start = new ProcessStartInfo("dotnet", "run --project " + Path.Combine(root, "stubs", "GameServer") + " -- --port " + port)
        {
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        m_server = Process.Start(start);
        m_server.BeginOutputReadLine();
        for (int i = 0; i < 1200 && !answers("get_application_status", new JsonObject(), null); i++)
            System.Threading.Thread.Sleep(100);
    }

    public void Dispose()
    {
        m_server.Kill(true);
    }

    // One call of the server, as a client sends it; its status_code (-1 when it does not answer).
    private int call(string endpoint, JsonObject request, string uuid)
    {
        try
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(request.ToJsonString(), Encoding.UTF8, "application/json");
                if (uuid != null)
                    content.Headers.Add("Uuid", uuid);
                string text = client.PostAsync(m_url + "/" + endpoint, content).Result.Content.ReadAsStringAsync().Result;
                return (int)JsonNode.Parse(text)["status_code"];
            }
        }
        catch (Exception)
        {
            return -1;
        }
    }

    private bool answers(string endpoint, JsonObject request, string uuid)
    {
        return call(endpoint, request, uuid) == 0;
    }

    private Runner startOnTitle()
    {
        TitleScene.IsOpeningEnd = false;
        Runner runner = PlayerStart.Create(m_dataDir, m_url);
        Assert.True(PlayerStart.Boot(runner, 30 * 60));
        Assert.True(runner.RunUntil(() => SceneChanger.Instance.IsActive(SceneChanger.SceneName.TITLE)
            && !SceneChanger.Instance.IsSceneChanging, 30 * 60));
        return runner;
    }

    private static bool isActive(SceneChanger.SceneName name)
    {
        return SceneChanger.Instance.IsActive(name) && !SceneChanger.Instance.IsSceneChanging;
    }

    [Fact(Skip = "not run to the end yet: the initial registration throws on the blank avatar placeholders (RegistrationForm.Start, AvatarGenerator.Generate)")]
    public void NewUserSignsUpAndTheGameStarts()
    {
        Runner runner = startOnTitle();

        // The server does not know this device: the title's log-in leads to the initial
        // registration, where the form signs the club up.
        runner.RunFrames(30);
        runner.Execute("click eStartButton");
        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.INITIAL_REGISTRATION), 30 * 60));

        RegistrationForm form = UnityEngine.Object.FindObjectOfType<RegistrationForm>();
        form.eInputClubNameText.text = "FC Network";
        form.OnInputTextClubNameEnd();
        form.eInputChatNameText.text = "Net";
        form.OnInputTextChatNameEnd();
        form.OnButtonYes();
        string uuid = PlayerPrefs.GetString("UUID");
        Assert.True(runner.RunUntil(() => answers("login", new JsonObject { ["uuid"] = uuid }, null), 30 * 30));

        // The registration done, the title logs in without a tap and the game starts.
        TitleScene.IsOpeningEnd = true;
        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TITLE);
        Assert.True(runner.RunUntil(() => NetworkManager.Instance.IsLoggedIn, 30 * 60));
        Assert.Equal("FC Network", GameStateManager.mUserData.mValue.club_name);
        Assert.True(runner.RunUntil(() => !isActive(SceneChanger.SceneName.TITLE), 30 * 60));
    }

    [Fact(Skip = "not run to the end yet: after the log-in the game does not reach Top or the log-in bonus on the stand-in")]
    public void KnownUserLogsInAgainWithTheKeptData()
    {
        // An earlier session of this device signed up and finished the tutorial.
        string uuid = Guid.NewGuid().ToString();
        Assert.True(answers("sign_up", new JsonObject { ["club_name"] = "FC Kept", ["short_club_name"] = "Kept" }, uuid));
        int complete = EventFlagExtensions.ToID(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_COMPLETE);
        Assert.True(answers("save_user", new JsonObject { ["v260_tutorial_status"] = complete }, uuid));

        TitleScene.IsOpeningEnd = false;
        Runner runner = PlayerStart.Create(m_dataDir, m_url);
        PlayerPrefs.SetString("UUID", uuid);
        Assert.True(PlayerStart.Boot(runner, 30 * 60));
        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.TITLE), 30 * 60));
        runner.RunFrames(30);
        runner.Execute("click eStartButton");

        Assert.True(runner.RunUntil(() => isActive(SceneChanger.SceneName.TOP) || isActive(SceneChanger.SceneName.LOGIN_BONUS), 30 * 60));
        Assert.True(NetworkManager.Instance.IsLoggedIn);
        Assert.Equal("FC Kept", GameStateManager.mUserData.mValue.club_name);
        Assert.Equal(complete, GameStateManager.TutorialStatus);
    }

    [Fact]
    public void RefusedCallShowsTheErrorDialog()
    {
        Runner runner = startOnTitle();
        Network.MessageBase answered = null;

        // Not logged in and unknown to the server: saving is refused.
        new Network.MessageSaveUser(message => { answered = message; return true; }, null, 1L).Send();
        Assert.True(runner.RunUntil(() => answered != null, 30 * 30));

        Assert.Equal(Network.StatusCode.USER_NOT_FOUND, answered.statusCode);
        Assert.False(answered.IsSuccess());
        Assert.True(DialogManager.mInstance.IsExistErrorDialog);
    }
}
