using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Study abroad, reached from the footer's training menu and used from the player's typed commands.</summary>
public class AbroadTests
{
    // The first slot's setting, the first footballer of the list, the trial course (the one selected, no ticket) started
    // and confirmed: he is abroad in that slot, and the slot shows him.
    [Fact]
    public void AFootballerPickedForASlotGoesAbroadOnTheTrialCourse()
    {
        string uuid = Session.KnownUser("FC Abroad");
        long id = SendAbroad(Session.StartAtTop(uuid: uuid));
        JsonObject abroad = (JsonObject)Session.Call("get_abroad_training", new JsonObject(), uuid)["user_abroads"][0];
        Assert.Equal((1, id, 1), ((int)abroad["abroad_slot"], (long)abroad["user_footballer_id"], (int)abroad["abroad_training_id"]));
    }

    /// <summary>Study abroad from the footer's training menu: the first slot's setting, the first footballer of the list picked,
    /// the course's toggle (from 1; none: the trial course, the one selected) and the start confirmed, until the slot shows him
    /// abroad; the footballer sent.</summary>
    internal static long SendAbroad(Runner runner, int course = 0)
    {
        long id = PickForAbroad(runner, course);
        Assert.True(runner.RunUntil(() => runner.Find("CanvasDialog/(Clone)/eButtonYes") != null, 30 * 5));
        runner.RunFrames(10);
        runner.Execute("click CanvasDialog/(Clone)/eButtonYes");

        Assert.True(runner.RunUntil(() => runner.Find("eAbroadPlayerPrefab(Clone)[1]/e_TimeCounter").activeInHierarchy, 30 * 10));
        return id;
    }

    /// <summary>The same up to the start button's tap; the footballer picked.</summary>
    internal static long PickForAbroad(Runner runner, int course = 0)
    {
        Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.TRAINING, "e_ButtonCache[3]");
        Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.STUDY_ABROAD), 30 * 30));
        runner.RunFrames(30);
        Assert.StartsWith("clicked", runner.Execute("click eAbroadPlayerPrefab(Clone)[1]/e_SettingButton"));
        runner.RunFrames(10);
        runner.Execute("click e_DataScript");
        Assert.True(runner.RunUntil(() => runner.Find("ePlayerObjectPrefab(Clone)[1]") != null, 30 * 5));
        runner.Execute("click ePlayerObjectPrefab(Clone)[1]");
        runner.RunFrames(30);
        long id = Object.FindObjectOfType<StudyAbroadScene>().e_PlayerId;
        if (course > 0)
        {
            Assert.StartsWith("clicked", runner.Execute("click e_SettingScript/e_ToggleBtn[" + course + "]"));
            TrainingSettingPanel courses = Object.FindObjectOfType<TrainingSettingPanel>();
            Assert.Same(courses.e_ToggleBtn[course - 1].gameObject, courses.e_LabelToggle[course - 1].gameObject);
            runner.RunFrames(10);
        }
        Assert.StartsWith("clicked", runner.Execute("click e_LockStartButton"));
        return id;
    }
}
