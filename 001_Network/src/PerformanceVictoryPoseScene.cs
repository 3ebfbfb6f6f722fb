/*
 * Registers this cut scene with SceneChanger as PERFORMANCE_VICTORY_POSE on Awake, then calls
 * ActivateScene(false, false).
 */
using UnityEngine;

public class PerformanceVictoryPoseScene : SceneBaseForCut 
{

public void Awake()
{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.PERFORMANCE_VICTORY_POSE, this);
		ActivateScene(false, false);
	}
}
