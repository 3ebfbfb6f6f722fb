/*
 * Runs the final office demo. Awake destroys the stadium, registers scene 05, places an Office
 * instance from the "opening_demo1" bundle and loads the player model. Start deletes scene 04 and
 * starts looping BGM ID_004. Update checks the timeline every frame, jumping to "Take01" on skip
 * and to "Take02" once the signature is done. It also saves the demo user data once when the next
 * animation is "End".
 */
using UnityEngine;

public class OpeningDemo05Scene : OpeningDemoSceneBase
{
	/// <summary>シーンに配置するPrefab名</summary>
	private static string PREFAB_OFFICE_ROOM;
	private static string FIRST_SCENE;
	private static string SKIP_SCENE;
	private static string SIGN_SCENE;
	private static string END_SCENE;
	/// <summary>
	/// These flags make the signature jump and the data registration run once each.
	/// </summary>
	private bool m_isSign;
	private bool m_isEnd;

	public OpeningDemo05Scene() {
	}

	private void Awake() {
		// スタジアム非表示
		StadiumManager.DestroyStadium();

		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.OPENING_DEMO_05, this);

		// AssetBundleを読み込む
		AssetBundle asset = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal("opening_demo1");
		if(asset != null) {
			// AssetBundleから対象のPrefabを取得
			Object obj = asset.LoadAsset("Office", typeof(GameObject));
			GameObject prefab = obj as GameObject;
			if(prefab != null) {
				// Prefabからインスタンスを生成
				GameObject office = Instantiate(prefab) as GameObject;
				if(office != null) {
					// 生成したオフィスルームを自身の下に配置
					office.transform.SetParent(gameObject.transform);
				}
			}
		}

		PlayerModelLoad("opening_demo1", "animator_openingdemo", false, false);
	}

	private void Start() {
		SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.OPENING_DEMO_04);

		// Unlike scene 03, the BGM starts in Start, after scene 04 is removed.
		Sound.Play(Sound.BGM.ID_004, true);
	}

	public override void Update() {
		base.Update();

		// デモスキップ処理
		if("BeforeSign" == e_AnimatorTimelineEditorEvent.NextAnim()) {
			if(GameStateManager.GetInstance().GetDemoSkip()) {
				// Queues "Take01" as the input-driven change, then switches to whatever NextAnim
				// reports.
				e_AnimatorTimelineEditorEvent.SetChangeAnimIfInput("Take01");
				e_AnimatorTimelineEditorEvent.ChangeAnim(e_AnimatorTimelineEditorEvent.NextAnim());
				e_AnimatorTimelineEditorEvent.ResetNextAnim();
			}
		}

		// サイン色紙が完成した処理
		if(false == m_isSign) {
			if(GameStateManager.GetInstance().GetDemoSign()) {
				e_AnimatorTimelineEditorEvent.SetChangeAnimIfInput("Take02");
				e_AnimatorTimelineEditorEvent.ChangeAnim(e_AnimatorTimelineEditorEvent.NextAnim());
				e_AnimatorTimelineEditorEvent.ResetNextAnim();
				m_isSign = true;
			}
		}

		// チュートリアル終了処理
		if(false == m_isEnd) {
			if("End" == e_AnimatorTimelineEditorEvent.NextAnim()) {
				// Called once, on the first frame in which "End" is the next animation.
				GameStateManager.GetInstance().RegisterDemoUserData();
				m_isEnd = true;
			}
		}
	}
}
