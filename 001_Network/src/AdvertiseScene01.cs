/*
 * Sets scene name ADVERTISE01 before base advertise initialization runs.
 */
using UnityEngine;

//!< 広告テスト
public class AdvertiseScene01 : AdvertiseBase {

    public override void Awake() {
		m_sceneName = SceneChanger.SceneName.ADVERTISE01;
		base.Awake();
	}
}
