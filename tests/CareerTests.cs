using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The competition modes around matches, from the player on Top: the advertise demo, a cup entry
/// the regulation refuses, a career league and its raid.
/// </summary>
public class CareerTests
{
    private static readonly SceneChanger.SceneName[] s_advertiseScenes =
    {
        SceneChanger.SceneName.ADVERTISE01, SceneChanger.SceneName.ADVERTISE02, SceneChanger.SceneName.ADVERTISE03,
        SceneChanger.SceneName.ADVERTISE04, SceneChanger.SceneName.ADVERTISE05, SceneChanger.SceneName.ADVERTISE06,
        SceneChanger.SceneName.ADVERTISE07,
    };

    private static bool isShown(SceneChanger.SceneName name)
    {
        GameObject scene = SceneChanger.Instance.GetScene(name);
        return scene != null && scene.activeSelf;
    }

    // Some active Text on the screen shows the text.
    private static bool shows(string text)
    {
        return Object.FindObjectsOfType<UnityEngine.UI.Text>().Any(t => t.isActiveAndEnabled && t.text != null && t.text.Contains(text));
    }

    [Fact]
    public void AdvertiseScenesPlayInOrderAndEnd()
    {
        Runner runner = Session.StartAtTop("FC Advertise");
        var played = new List<SceneChanger.SceneName>();

        // The division's demos (advertise_demos: scenes 02, 01, 03 with seq 2, 1, 3) play one at a
        // time in seq order, then the demo ends with none shown.
        bool ended = runner.RunUntil(() =>
        {
            foreach (SceneChanger.SceneName name in s_advertiseScenes.Where(isShown))
            {
                if (played.Count == 0 || played[played.Count - 1] != name)
                    played.Add(name);
            }
            return played.Count > 0 && !s_advertiseScenes.Any(isShown);
        }, 30 * 60);

        Assert.True(ended);
        Assert.Equal(new[] { SceneChanger.SceneName.ADVERTISE01, SceneChanger.SceneName.ADVERTISE02, SceneChanger.SceneName.ADVERTISE03 }, played);
    }

    [Fact]
    public void CupEntryWithATeamBreakingTheRegulationIsRefused()
    {
        Runner runner = Session.StartAtTop("FC Regulation");

        // The game menu's cup: the cups open for entry, the regulation cup (Rookie Cup: footballers
        // of rarity 1 only) shown.
        MenuCommon.Instance.OnButtonClickGame((int)MenuCommon.SUBMENU_GAME_PANELS.CUP);
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.CUP), 30 * 30));
        Assert.Equal(CupType.REGULATION, GameStateManager.mCurrentCupData.cupType);

        // The starting line-up for the entry, then the entry with the club's starting team (its
        // field players are of rarity 2).
        Object.FindObjectOfType<CupScene>().OnButtonClickStartersSet();
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 30));
        Object.FindObjectOfType<FormationMenu.StartButton>().OnClickEntryBtn();
        runner.RunFrames(30);

        // Refused with the rule it breaks; nothing entered.
        string rule = TextFormatter.Format(TextDataManager.Change("MSG_ARENA_T_REGULATION_LIMIT_RARITY_MAX"), 1);
        Assert.True(shows(TextDataManager.Change("MSG_COMMON_D_REGULATION")));
        Assert.True(shows(rule));
        Assert.Equal((int)CupType.NONE, SaveDataManager.Data.m_EntryCupType);
        Assert.Null(GameStateManager.mCurrentCupData.next_game_info);
    }
}
