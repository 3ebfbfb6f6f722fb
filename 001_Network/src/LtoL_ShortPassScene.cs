/// <summary>
/// Registers itself with SceneChanger under its scene name, then calls ActivateScene(false, false).
/// </summary>
public class LtoL_ShortPassScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LTOL_SHORTPASS, this);
		this.ActivateScene(false, false);
	}
}
