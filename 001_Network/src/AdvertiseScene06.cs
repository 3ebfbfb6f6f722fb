/*
 * Sets scene name ADVERTISE06 before base advertise initialization runs.
 */
using UnityEngine;

//!< 広告テスト06
public class AdvertiseScene06 : AdvertiseBase {

    public override void Awake() {
		// 広告シーン番号の設定
		m_sceneName = SceneChanger.SceneName.ADVERTISE06;
		base.Awake();
	}
}
