/// <summary>
/// Registers itself with SceneChanger under its scene name, then calls ActivateScene(false, false).
/// </summary>
public class LtoL_SideBackAttackScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LTOL_SIDEBACKATTACK, this);
		this.ActivateScene(false, false);
	}
}
