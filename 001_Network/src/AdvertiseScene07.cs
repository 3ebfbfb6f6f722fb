/*
 * Sets scene name ADVERTISE07 before base advertise initialization runs.
 */
using UnityEngine;

//!< 広告テスト07
public class AdvertiseScene07 : AdvertiseBase {

    public override void Awake() {
		// 広告シーン番号の設定
		m_sceneName = SceneChanger.SceneName.ADVERTISE07;
		base.Awake();
	}
}
