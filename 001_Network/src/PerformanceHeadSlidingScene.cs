/*
 * Registers this cut scene with SceneChanger as PERFORMANCE_HEAD_SLIDING on Awake, then calls
 * ActivateScene(false, false).
 */
using UnityEngine;

public class PerformanceHeadSlidingScene : SceneBaseForCut 
{
public void Awake()
{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.PERFORMANCE_HEAD_SLIDING, this);
		ActivateScene(false, false);
	}
}
