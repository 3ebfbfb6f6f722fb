/*
 * When Unity calls Awake, the scene registers itself with SceneChanger as R_CORNERKICK, then calls
 * ActivateScene(false, false).
 */
using UnityEngine;

public class R_CornerKickScene : SceneBaseForCut{
    public R_CornerKickScene()
    {

    }

    public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.R_CORNERKICK, this);

		ActivateScene(false, false);
	}
}
