/*
 * Sets scene name ADVERTISE03 before base advertise initialization runs.
 */
using UnityEngine;

//!< 広告テスト03
public class AdvertiseScene03 : AdvertiseBase {

    public override void Awake() {
		// 広告シーン番号の設定
		m_sceneName = SceneChanger.SceneName.ADVERTISE03;
		base.Awake();
	}
}
