// The start (not Unity): the run of a cut scene's paths. Paths, colliders and physics are not here, so the start
// enters the scene file's triggers as the run would: the camera's first trigger as the scene shows (it fades the
// black screen in, after which the skip button counts), the end trigger when the run is over.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.StandIn;

public class CutSceneRun : MonoBehaviour
{
    /// <summary>How long a cut scene's run lasts, from the scene showing to its end trigger.</summary>
    public const float RunSeconds = 1f;

    IEnumerator Start()
    {
        Type cut = Engine.FindType("CutScene");
        Component director = transform.parent.GetComponentInChildren(cut);
        // The director's Start sets the players on their marks first.
        yield return null;
        (cut.GetField("blackScreen").GetValue(director) as Component)?.SendMessage("FadeIn");
        yield return new WaitForSeconds(RunSeconds);
        transform.parent.Find("EndTrigger")?.SendMessage("OnTriggerEnter");
    }
}
