/*
 * On Awake, the scene registers with SceneChanger as RESULT_WIN, then calls ActivateScene(false,
 * false).
 */
using UnityEngine;

public class ResultWinScene : SceneBaseForCut
{
	public ResultWinScene()
	{

	}

	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.RESULT_WIN, this);

		ActivateScene(false, false);
	}
}
