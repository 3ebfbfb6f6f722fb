/*
 * On Awake, registers with SceneChanger under LTOC_CUTINDRIBBLE, then calls ActivateScene(false,
 * false).
 */
using UnityEngine;

public class LtoC_CutInDribbleScene : SceneBaseForCut {

	// Use this for initialization
	public void Awake() {
		SceneChanger.Instance.SetSceneObject (SceneChanger.SceneName.LTOC_CUTINDRIBBLE, this);
		ActivateScene (false, false);
	}
}
