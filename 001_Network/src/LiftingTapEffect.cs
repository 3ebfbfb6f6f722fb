/*
 * Clones a template tap effect and plays each clone until its AnimationControler reports the end,
 * then destroys it. Start hides the template. StartTapEffect first calls LookTo to move the
 * template to where the target object appears through the target camera. It then instantiates the
 * template, reparents the clone under the template's own parent and hands it to the UpdateEffect
 * coroutine. Each tap gets its own clone and coroutine, so several effects can play at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LiftingTapEffect : MonoBehaviour{
	public GameObject eTargetObj;				//カメラの正面から覗くべきものを指定する
	public Camera eTargetCamera;				//↑の平行のみを観測する

	public GameObject eTapEffect;				//タップエフェクト配置位置

	//タップエフェクトを止める
	void Start() {
		// The template stays hidden so that only clones are seen; a clone of an inactive object
		// also starts inactive until UpdateEffect shows it.
		if(eTapEffect != null) {
			eTapEffect.SetActive(false);
		}
	}

	//タップエフェクトスタート
	public void StartTapEffect() {
		LookTo();
		GameObject obj = Instantiate(eTapEffect);
		if(obj == null) {
			return;
		}
		var effectMainTrans = eTapEffect.transform;
		var effectTrans = obj.transform;
		// worldPositionStays is false, so the clone keeps its local values under the template's
		// parent.
		effectTrans.SetParent(effectMainTrans.parent,false);
		StartCoroutine(UpdateEffect(obj));
	}

	//タップエフェクト更新
	IEnumerator UpdateEffect(GameObject obj) {
		if(obj != null) {
			AnimationControler ctr = obj.GetComponent<AnimationControler>();
			// A clone without an AnimationControler is never shown and is destroyed on the first
			// coroutine step.
			if(ctr != null) {
				ctr.m_IsFinish = false;
				obj.SetActive(true);
				// Waits one frame per loop until the controller sets m_IsFinish.
				while(!ctr.m_IsFinish) {
					yield return false;
				}
			}
			Destroy(obj);
			yield return false;
		}
	}

	//カメラのビュー座標にオブジェクトを移す
	void LookTo() {
		if(eTargetCamera != null && eTargetObj != null && eTapEffect != null) {
			//エフェクトのx y を設定(this座標とtarget座標を適用する）
			Vector3 viewPos = eTargetCamera.WorldToViewportPoint(eTargetObj.transform.position);
			// Viewport coordinates run from 0 to 1, so subtracting 0.5 makes the centre the
			// origin: a viewport x of 0.75 gives 0.25 times GAME_SCREEN_WIDTH to the right of
			// centre.
			Vector2 thisPos = new Vector2((viewPos.x - 0.5f) * CommonParam.GAME_SCREEN_WIDTH,(viewPos.y - 0.5f) * CommonParam.GAME_SCREEN_HEIGHT);
			Vector3 setPos = new Vector3(thisPos.x,thisPos.y,1.0f);
			eTapEffect.transform.localPosition = setPos;
		}
	}
}
