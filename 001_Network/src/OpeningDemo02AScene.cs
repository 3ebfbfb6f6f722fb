/*
 * Registers itself as demo scene 02A, loads the championship animator and, on Start, ends the
 * introduction game and deletes scene 01. It also starts the DEMO_02A download when a downloader
 * exists and starts looping BGM with two sound effects. Each enable builds the stadium and matches
 * fog and ambient light to it.
 */
using UnityEngine;

public class OpeningDemo02AScene : OpeningDemoSceneBase
{
	public OpeningDemo02AScene() {
	}

	private void Awake() {
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.OPENING_DEMO_02A, this);

		PlayerModelLoad("opening_demo1", "animator_championship", true, true);
	}

	private void Start() {
		AsyncAssetBundleDownload.mInstance.EndIntroductionGame();

		SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.OPENING_DEMO_01);

		if(AsyncAssetBundleDownload.IsExistInstance()) {
			AsyncAssetBundleDownload.mInstance.DLStart(AsyncAssetBundleDownload.TUTORIAL.DEMO_02A);
		}

		Sound.Play(Sound.BGM.ID_002, true);
		Sound.Play(Sound.SE.ID_025);
		Sound.Play(Sound.SE.ID_026);
	}

	public void OnEnable() {
		int stadiumID = m_StadiumId;
		// The ID goes in by ref, and fog and light use whatever ID the call leaves in it.
		StadiumManager.InstantiateStadium(ref stadiumID);

		// スタジアムに合わせた霧の設定
		FogManager.mInstance.SetFogFromStadiumID(stadiumID);

		// スタジアムに合わせたAmbientLightの設定
		AmbientLightManager.mInstance.SetAmbientLightFromStadiumID(stadiumID);
	}
}
