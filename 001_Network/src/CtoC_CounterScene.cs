/*
 * On Awake, registers itself with SceneChanger as the counter cut-scene object and starts
 * inactive.
 */
using UnityEngine;

public class CtoC_CounterScene : SceneBaseForCut
{
    public void Awake()
    {
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CTOC_COUNTER, this);
        ActivateScene(false, false);
    }
}
