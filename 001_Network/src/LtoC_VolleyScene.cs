/*
 * On Awake, registers itself with SceneChanger as LTOC_VOLLEY, then calls ActivateScene(false,
 * false).
 */
using UnityEngine;
using UnityEngine.UI;

public class LtoC_VolleyScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LTOC_VOLLEY, this);
		ActivateScene(false, false);
	}
}
