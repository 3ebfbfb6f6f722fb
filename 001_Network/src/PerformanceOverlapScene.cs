/*
 * Registers this cut scene with SceneChanger as PERFORMANCE_OVERLAP on Awake, then calls
 * ActivateScene(false, false).
 */
using UnityEngine;

public class PerformanceOverlapScene : SceneBaseForCut 
{

public void Awake()
{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.PERFORMANCE_OVERLAP, this);
		ActivateScene(false, false);
	}
}
