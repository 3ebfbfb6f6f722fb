/*
 * Resets a static pushed flag on Awake; its coroutine fades the black screen, waits 0.4 seconds,
 * then runs the cut scene replay.
 */
using UnityEngine;
using System.Collections;

public class ReplayButton : MonoBehaviour
{

	public CutScene cutScene;
    public static bool pushed = false;

    void Awake()
    {
        pushed = false;
    }

	IEnumerator ReplayAllScenes()
	{
		cutScene.blackScreen.FadeOut ();
		yield return new WaitForSeconds (0.4f);
		yield return StartCoroutine (cutScene.Replay ());
		yield return true;
	}

}
