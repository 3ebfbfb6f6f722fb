/*
 * Swaps which move-trigger groups are active by switching the branch objects on and the root
 * objects off. In scenes without a TheGame object, eDebugOn makes Start do the swap at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveTriggerSwitcher : MonoBehaviour {
	public List<GameObject> eRootMoveTriggers;		// 最初の一組。セットでの運用想定
	[HideInInspector] public List<GameObject> eBrunchMoveTriggers;	// 最初のグループをスルーして呼び出す2つ目以降のグループ
	public bool eDebugOn;	// 直接起動したとき、タイトルを介さずシーンを呼び出したときに
							// 最初からメインシーンをロードするかどうか
	
	void Start() {
		TheGame theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
		if(theGame == null && eDebugOn) {
			SwitchMoveTrigger();
		}
	}
	
	// switchの入れ替え
	public void SwitchMoveTrigger() {
		// Either list may be null and is then skipped.
		if(eBrunchMoveTriggers != null) {
			foreach(GameObject brunch in eBrunchMoveTriggers) {
				brunch.SetActive(true);
			}
			
		}
		
		if(eRootMoveTriggers != null) {
			foreach(GameObject root in eRootMoveTriggers) {
				root.SetActive(false);
			}
		}
	}
}
