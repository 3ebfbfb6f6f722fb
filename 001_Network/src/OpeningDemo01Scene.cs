/*
 * Registers itself as opening demo scene 01 and clears the sounds held from the resources folder.
 * It then places a LockerRoom instance from the local "opening_demo1" bundle under itself and
 * loads the player model. Start removes scene 00. Clicks move the animation timeline on only while
 * it is waiting for input.
 */
using UnityEngine;

public class OpeningDemo01Scene : OpeningDemoSceneBase
{
	/// <summary>ロッカールームのPrefab名</summary>
	private static string PREFAB_LOCKER_ROOM;
	public OpeningDemo01Scene() {
	}

	private void Awake() {
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.OPENING_DEMO_01, this);

		// リソースフォルダの音声ファイルを削除する
		Sound.GetInstance().DeleteResourcesSound();

		// AssetBundleを読み込む
		AssetBundle asset = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal("opening_demo1");
		if(asset != null) {
			// AssetBundleから対象のPrefabを取得
			Object obj = asset.LoadAsset("LockerRoom", typeof(GameObject));
			GameObject prefab = obj as GameObject;
			// Each failed load step is skipped quietly; the scene then has no locker room, but the
			// player model is still loaded.
			if(prefab != null) {
				// Prefabからインスタンスを生成
				GameObject lockerRoom = Instantiate(prefab) as GameObject;
				if(lockerRoom != null) {
					// 生成したロッカールームを自身の下に配置
					lockerRoom.transform.SetParent(transform);
				}
			}
		}

		PlayerModelLoad("opening_demo1", "animator_openingdemo", false, false);
	}

	private void Start() {
		// Scene 00 is deleted only after this scene's Awake has registered it.
		SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.OPENING_DEMO_00);
	}

	public void OnClick() {
		// 次状態を入力を受け付けねばいけない状態であれば、次状態に変更する
		if(e_AnimatorTimelineEditorEvent.IsWaitInputAnim()) {
			// NextAnim is read and applied before ResetNextAnim is called.
			e_AnimatorTimelineEditorEvent.ChangeAnim(e_AnimatorTimelineEditorEvent.NextAnim());
			e_AnimatorTimelineEditorEvent.ResetNextAnim();
		}
	}
}
