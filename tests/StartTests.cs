using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The engine stand-in is one player per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The start: the player loads scene AppRoot, and the game's own AppRootScene and SceneChanger go
/// on to the Title scene.
/// </summary>
public class StartTests
{
    [Fact]
    public void AppRootAnswersThePermissionRequestAndChangesToTitle()
    {
        Runner runner = PlayerStart.Create(Directory.CreateTempSubdirectory("start").FullName, null);
        runner.Load(PlayerStart.FirstScene);
        Assert.NotNull(Object.FindObjectOfType<AppRootScene>());

        // AppRootScene's Start asks for the launch permissions; its Update loads Title once they
        // are answered, then SceneChanger fades over to it and AppRoot's object goes away.
        Assert.True(runner.RunUntil(isOnTitle, 30 * 60));

        Assert.Null(Object.FindObjectOfType<PermissionCheck>());
        Assert.Null(Object.FindObjectOfType<AppRootScene>());
        Assert.True(SceneChanger.Instance.IsActive(SceneChanger.SceneName.TITLE));
        Assert.NotNull(SceneChanger.Instance.GetScene(SceneChanger.SceneName.TITLE).GetComponent<TitleScene>());
    }

    private static bool isOnTitle()
    {
        return SceneChanger.IsInstance
            && SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.TITLE
            && !SceneChanger.Instance.IsSceneChanging
            && Object.FindObjectOfType<AppRootScene>() == null;
    }
}
