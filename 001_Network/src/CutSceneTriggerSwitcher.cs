/*
 * At start, a Reverse switcher can deactivate its object: the object stays active only when the
 * result's reverse flag XOR the computed reverse equals IsSwitch, and the computed value counts
 * only on objects with a CameraTrigger.
 */
using UnityEngine;

public class CutSceneTriggerSwitcher : MonoBehaviour {

	public	Kind	FlagKind = Kind.None;
	public	bool	IsSwitch;		// OnかoffでもてればTrueでTrueで切り替えなどTrueでFalse

	public enum Kind{
		None = -1
		,Reverse	// ボールよりなら切り替えたいトリガー
	}
	void Start () {
		bool active = this.gameObject.activeSelf;
		CutScene cutScene = GameObject.FindObjectOfType(typeof(CutScene)) as CutScene;
		if(FlagKind == Kind.Reverse){
			bool reverse = (cutScene.is2ndHalf)^(cutScene.team != cutScene.theResult.m_PlayerTeam);	// 節電がキーパー入替判定と同じ
			if(this.GetComponent<CameraTrigger>()==null){ // camera triggerはブロック当てて撮影する事が多いが、撮影してる方以外からブロックする事もあるので。
				reverse = false;
			}
			if((cutScene.theResult.m_ReverseFlag ^ reverse)!=IsSwitch)active=false;
		}
		if (this.gameObject.activeSelf != active) {
			this.gameObject.SetActive (active);
		}
	}
	
}
