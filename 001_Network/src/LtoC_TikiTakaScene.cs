/*
 * On Awake, registers itself with SceneChanger as LTOC_TIKITAKA, then calls ActivateScene(false,
 * false).
 */
using UnityEngine;
using UnityEngine.UI;

public class LtoC_TikiTakaScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LTOC_TIKITAKA, this);
		ActivateScene(false, false);
	}
}
