/*
 * Shows one effect object and plays its sound on StartEffect, and hides the object again on Awake
 * and on ResetEffect.
 */
using UnityEngine;

public class GoalEffectManage : MonoBehaviour {

	public GameObject eEffect;
	public Sound.SE eEffectSE;

	void Awake () {
		Reset();
	}

	public void StartEffect() {
		eEffect.SetActive( true );
		Sound.Play( eEffectSE );
	}

	public void ResetEffect() {
		Reset();
	}

	void Reset() {
		eEffect.SetActive( false );
	}
}
