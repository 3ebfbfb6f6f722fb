/// <summary>
/// Registers itself as opening demo scene 00, creates the team manager, starts the DEMO_01 tutorial
/// download when a downloader exists, and fades in over 0.25 on init.
/// </summary>
public class OpeningDemo00Scene : OpeningDemoSceneBase
{
	// Use this for initialization
	private void Awake() {
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.OPENING_DEMO_00, this);
		// TeamManagerの生成と初期化
		TeamManager.GetInstance();
	}

	private void Start() {
		if(AsyncAssetBundleDownload.IsExistInstance()) {
			AsyncAssetBundleDownload.mInstance.DLStart(AsyncAssetBundleDownload.TUTORIAL.DEMO_01);
		}
	}

	// シーン固有の初期化処理
	protected override void init() {
		base.init();

		Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
	}
}
