/*
 * On Awake, registers itself with SceneChanger as LTOC_GROUNDER_CROSS, then calls
 * ActivateScene(false, false).
 */
using UnityEngine;
using UnityEngine.UI;

public class LtoC_GrounderCrossScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LTOC_GROUNDER_CROSS, this);
		ActivateScene(false, false);
	}
}
