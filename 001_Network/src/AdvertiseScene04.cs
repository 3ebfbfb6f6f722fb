/*
 * Sets scene name ADVERTISE04 before base advertise initialization runs.
 */
using UnityEngine;

//!< 広告テスト04
public class AdvertiseScene04 : AdvertiseBase {

    public override void Awake() {
		// 広告シーン番号の設定
		m_sceneName = SceneChanger.SceneName.ADVERTISE04;
		base.Awake();
	}
}
