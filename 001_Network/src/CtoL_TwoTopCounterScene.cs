/// <summary>
/// On Awake, registers with SceneChanger as CTOL_TWOTOP_COUNTER, then calls ActivateScene(false,
/// false).
/// </summary>
public class CtoL_TwoTopCounterScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CTOL_TWOTOP_COUNTER, this);
		ActivateScene(false, false);
	}
}
