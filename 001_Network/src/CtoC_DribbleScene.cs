/*
 * On Awake, registers with SceneChanger under CTOC_DRIBBLE and starts inactive.
 */
using UnityEngine;

public class CtoC_DribbleScene : SceneBaseForCut
{
	public void Awake(){
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CTOC_DRIBBLE, this);
        ActivateScene(false, false);
	}
}
