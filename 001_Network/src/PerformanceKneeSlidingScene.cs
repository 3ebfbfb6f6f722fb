/*
 * Registers this cut scene with SceneChanger as PERFORMANCE_KNEE_SLIDING on Awake, then calls
 * ActivateScene(false, false).
 */
using UnityEngine;

public class PerformanceKneeSlidingScene : SceneBaseForCut 
{

public void Awake()
{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.PERFORMANCE_KNEE_SLIDING, this);
		ActivateScene(false, false);
	}
}
