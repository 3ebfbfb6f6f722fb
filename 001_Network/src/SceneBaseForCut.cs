/*
 * When deactivated during out-of-game playback, asks SceneChanger once to delete the current cut
 * scene instead of deactivating the object.
 */
using UnityEngine;

public class SceneBaseForCut : SceneBase {
	//破棄依頼があったか
	bool m_deleteRequest = false;

	public override void SetActive( bool active ){
		//ゲーム外の再生で非アクティブ化した場合
		if( CutScene.mChangeOutOfGame && !active ){
			//破棄依頼を出していない場合
			if( !m_deleteRequest ){
				//破棄依頼
				m_deleteRequest = true;
				SceneChanger.Instance.DeleteScene( CutScene.mScene );
			}
		}else{
			base.gameObject.SetActive( active );
		}
	}
}
