/*
 * On Awake, registers with SceneChanger under LTOC_CROSS_BACKPASS, then calls ActivateScene(false,
 * false).
 */
using UnityEngine;

public class LtoC_Cross_backpassScene : SceneBaseForCut {

	// Use this for initialization
	public void Awake() {
		SceneChanger.Instance.SetSceneObject (SceneChanger.SceneName.LTOC_CROSS_BACKPASS, this);
		ActivateScene (false, false);
	}
}
