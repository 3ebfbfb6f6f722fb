/*
 * Loads avatar motion data through AvatarController.LoadMotion2 when the component awakes.
 * PlayTheScene runs the same load as a one-step coroutine that callers can yield on.
 */
using UnityEngine;
using System.Collections;
using PlayerAvatar;

public class LoadMotionScene : MonoBehaviour {
    public void Awake()
    {
        AvatarController.LoadMotion2();
    }

    //--------------------------------------------------
    public void OnDestroy()
    {
    }

    //--------------------------------------------------
    public void Start()
    {
    }

    //--------------------------------------------------
    public void Update()
    {
    }

    //--------------------------------------------------
    public static IEnumerator PlayTheScene()
    {
        // デバッグ
        AvatarController.LoadMotion2();
        // The load call has already returned before this single yield.
        yield return true;
    }
}
