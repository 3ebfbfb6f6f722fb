/*
 * Registers itself as demo scene 02B, loading the same bundle and animator as 02A but with the
 * last flag false. Start deletes scene 02A. Each enable builds the stadium and sets fog and
 * ambient light from the resulting ID.
 */
using UnityEngine;

public class OpeningDemo02BScene : OpeningDemoSceneBase
{
	public OpeningDemo02BScene() {
	}

	private void Awake() {
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.OPENING_DEMO_02B, this);

		PlayerModelLoad("opening_demo1", "animator_championship", true, false);
	}

	private void Start() {
		SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.OPENING_DEMO_02A);
	}

	public void OnEnable() {
		int stadiumID = m_StadiumId;
		StadiumManager.InstantiateStadium(ref stadiumID);

		// スタジアムに合わせた霧の設定
		FogManager.mInstance.SetFogFromStadiumID(stadiumID);

		// スタジアムに合わせたAmbientLightの設定
		AmbientLightManager.mInstance.SetAmbientLightFromStadiumID(stadiumID);
	}
}
