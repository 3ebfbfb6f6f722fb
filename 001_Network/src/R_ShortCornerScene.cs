/*
 * When Unity calls Awake, the scene registers itself with SceneChanger as R_SHORTCORNER, then
 * calls ActivateScene(false, false).
 */
using UnityEngine;

public class R_ShortCornerScene : SceneBaseForCut{
    public R_ShortCornerScene()
    {

    }

    public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.R_SHORTCORNER, this);

		ActivateScene(false, false);
	}
}
