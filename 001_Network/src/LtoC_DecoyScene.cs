/*
 * Registers this object with SceneChanger as the decoy scene on Awake, then calls
 * ActivateScene(false, false).
 */
using UnityEngine;
using UnityEngine.UI;

public class LtoC_DecoyScene : SceneBaseForCut {

	public void Awake()
	{
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LTOC_DECOY, this);
        ActivateScene(false, false);
	}



}
