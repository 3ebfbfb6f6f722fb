/*
 * On awake, registers itself with SceneChanger under its scene name, then calls ActivateScene with
 * both flags false.
 */
using UnityEngine;

public class RtoC_FourPlayersCounter : SceneBaseForCut {
	public void Awake(){
		//シーンオブジェクトを登録
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.RTOC_FOUR_PLAYERS_COUNTER, this);
		ActivateScene( false, false );
	}
}
