/*
 * On Awake, the scene registers with SceneChanger as RESULT_LOSE, then calls ActivateScene(false,
 * false).
 */
using UnityEngine;

public class ResultLoseScene : SceneBaseForCut
{
	public ResultLoseScene()
	{

	}

	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.RESULT_LOSE, this);

		ActivateScene(false, false);
	}
}
