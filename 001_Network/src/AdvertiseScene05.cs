/*
 * Sets scene name ADVERTISE05 before base advertise initialization runs.
 */
using UnityEngine;

//!< 広告テスト05
public class AdvertiseScene05 : AdvertiseBase {

    public override void Awake() {
		// 広告シーン番号の設定
		m_sceneName = SceneChanger.SceneName.ADVERTISE05;
		base.Awake();
	}
}
