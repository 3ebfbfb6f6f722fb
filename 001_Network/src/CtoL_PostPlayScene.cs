/// <summary>
/// On Awake, registers with SceneChanger as CTOL_POSTPLAY, then calls ActivateScene(false, false).
/// </summary>
public class CtoL_PostPlayScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CTOL_POSTPLAY, this);
		ActivateScene(false, false);
	}
}
