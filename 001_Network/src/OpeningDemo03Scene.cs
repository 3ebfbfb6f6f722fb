/*
 * Registers itself as demo scene 03, places a Corridor instance from the "opening_demo1" bundle
 * under itself and loads the player model. It then starts looping BGM ID_004 in Awake. Start
 * deletes both scene 02A and scene 02B. Each enable destroys the stadium, and clicks move the
 * timeline on while it waits for input.
 */
using UnityEngine;

public class OpeningDemo03Scene : OpeningDemoSceneBase
{
	/// <summary>シーンに配置するPrefab名</summary>
	private static string PREFAB_CORRIDOR_ROOM;
	public OpeningDemo03Scene() {
	}

	private void Awake() {
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.OPENING_DEMO_03, this);

		// AssetBundleを読み込む
		AssetBundle asset = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal("opening_demo1");
		if(asset != null) {
			// AssetBundleから対象のPrefabを取得
			Object obj = asset.LoadAsset("Corridor", typeof(GameObject));
			GameObject prefab = obj as GameObject;
			if(prefab != null) {
				// Prefabからインスタンスを生成
				GameObject corridor = Instantiate(prefab) as GameObject;
				if(corridor != null) {
					corridor.transform.SetParent(gameObject.transform);
				}
			}
		}

		// The model is loaded even when the corridor could not be created.
		PlayerModelLoad("opening_demo1", "animator_openingdemo", false, false);

		Sound.Play(Sound.BGM.ID_004, true);
	}

	private void Start() {
		SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.OPENING_DEMO_02A);
		SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.OPENING_DEMO_02B);
	}

	public void OnEnable() {
		// スタジアムを破棄する
		StadiumManager.DestroyStadium();
	}

	public void OnClick() {
		// Clicks at any other time do nothing and play no sound; an accepted click plays the
		// decide sound before the animation changes.
		if(e_AnimatorTimelineEditorEvent.IsWaitInputAnim()) {
			Sound.PlayDecideSE();
			e_AnimatorTimelineEditorEvent.ChangeAnim(e_AnimatorTimelineEditorEvent.NextAnim());
			e_AnimatorTimelineEditorEvent.ResetNextAnim();
		}
	}
}
