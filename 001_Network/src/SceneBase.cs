/*
 * Base class for scene objects, with virtual hooks around activation. With is_call, ActivateScene
 * runs init before activating the object and afterInit after it, or exit before deactivating it.
 * Without is_call it only toggles activity.
 */
using UnityEngine;

public class SceneBase : MonoBehaviour
{
    public void ActivateScene(bool active, bool is_call = false)
    {
        if (active)
        {
            if (is_call) init();
        }
        else
        {
            if (is_call) exit();
        }

        SetActive(active);
        if (active && is_call) afterInit();
    }


    public bool InitWaitProc()
    {
        return waitInit();
    }


    public bool IsActiveScene()
    {
        return gameObject.activeSelf;
    }


    public void DestroyScene()
    {
        terminate();
        Object.Destroy(gameObject);
    }


    protected virtual void init()
    {

    }


    /// <summary>
    /// Overrides must call the base, or the global button lock is never released.
    /// </summary>
    protected virtual void afterInit()
    {
        ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
    }


    /// <summary>
    /// Polled through InitWaitProc; true means initialization is finished.
    /// </summary>
    protected virtual bool waitInit()
    {
        return true;
    }


    protected virtual void exit()
    {

    }


    protected virtual void terminate()
    {

    }


    public virtual void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
