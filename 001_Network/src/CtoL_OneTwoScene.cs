/// <summary>
/// On Awake, registers with SceneChanger as CTOL_ONETWO, then calls ActivateScene(false, false).
/// </summary>
public class CtoL_OneTwoScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CTOL_ONETWO, this);
		ActivateScene(false, false);
	}
}
