/*
 * Registers this object with SceneChanger as the early cross scene on Awake, then calls
 * ActivateScene(false, false).
 */
using UnityEngine;
using UnityEngine.UI;

public class LtoC_EarlyCrossScene : SceneBaseForCut {

	public void Awake()
	{
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LTOC_EARLYCROSS, this);
        ActivateScene(false, false);
	}



}
