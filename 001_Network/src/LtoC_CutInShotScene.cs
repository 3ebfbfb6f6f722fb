/*
 * Registers this object with SceneChanger as the cut-in shot scene on Awake, then calls
 * ActivateScene(false, false).
 */
using UnityEngine;
using UnityEngine.UI;

public class LtoC_CutInShotScene : SceneBaseForCut {

	public void Awake()
	{
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LTOC_CUTINSHOT, this);
        ActivateScene(false, false);
	}



}
