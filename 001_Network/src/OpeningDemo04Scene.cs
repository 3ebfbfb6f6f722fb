/// <summary>
/// Registers itself as opening demo scene 04 and deletes scene 03 on Start; it loads no assets.
/// </summary>
public class OpeningDemo04Scene : OpeningDemoSceneBase
{
	public OpeningDemo04Scene() {
	}

	private void Awake() {
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.OPENING_DEMO_04, this);
	}

	private void Start() {
		SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.OPENING_DEMO_03);
	}

	public void OnEnable() {
	}
}
