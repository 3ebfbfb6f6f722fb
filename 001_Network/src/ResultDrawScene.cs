/*
 * On Awake, the scene registers with SceneChanger as RESULT_DRAW, then calls ActivateScene(false,
 * false).
 */
using UnityEngine;

public class ResultDrawScene : SceneBaseForCut
{
	public ResultDrawScene()
	{

	}

	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.RESULT_DRAW, this);

		ActivateScene(false, false);
	}
}
