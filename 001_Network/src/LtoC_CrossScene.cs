/*
 * On Awake, registers with SceneChanger under LTOC_CROSS, then calls ActivateScene(false, false).
 */
using UnityEngine;

public class LtoC_CrossScene : SceneBaseForCut {

	// Use this for initialization
	public void Awake() {
		SceneChanger.Instance.SetSceneObject (SceneChanger.SceneName.LTOC_CROSS, this);
		ActivateScene (false, false);
	}
}
