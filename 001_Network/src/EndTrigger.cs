/*
 * When something enters the trigger, this waits an optional delay, fades the cut scene's black
 * screen out, then runs free-kick coroutines for any foul components on the CutScene object. After
 * that it picks the next-scene coroutine from the shot result. The static SceneSkipButton.pushed
 * flag is shared with other code, so only the first entry proceeds; later entries stop after their
 * delay.
 */
using UnityEngine;
using System.Collections;

public class EndTrigger : MonoBehaviour {
	public float waitTime;
	public Color gizmoColor;
	CutScene cutScene;
	
	private const float GAME_END_FADE_OUT_TIME = 0.25f;

	void Awake() {
		// Looked up once; every later step goes through this CutScene, so one must exist in the
		// scene.
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}

	IEnumerator OnTriggerEnter() {
		if(waitTime > 0) {
			yield return new WaitForSeconds(waitTime);
		}

		// 多重で呼ばれないようにする
		if(!SceneSkipButton.pushed) {	// 完全にシーンが開始するまでは、再生が始まらないように処理する
			SceneSkipButton.pushed = true;

			bool isKemariEnd = (cutScene.gameMaster.m_CutSceneIndex == 5);
			// Index 5 doubles the fade to 0.5 s instead of 0.25 s, so the wait below becomes 0.65
			// s instead of 0.4 s.
			float gameEndFadoOutTime = (isKemariEnd) ? (GAME_END_FADE_OUT_TIME * 2.0f) : GAME_END_FADE_OUT_TIME;

			cutScene.blackScreen.FadeOut(gameEndFadoOutTime);
			yield return new WaitForSeconds(gameEndFadoOutTime + 0.15f);	// フェードアウト後にスキルトリガーが発動するようnフレーム分待つ
		}
		else {
			yield break;
		}

		if(cutScene.GetComponent<FoulNearPenaltyArea>() != null) {	// ペナルティエリア付近で反則を検出したかどうか
			yield return StartCoroutine(cutScene.ShortRangeFK());
		}
		
		if(cutScene.GetComponent<Foul>() != null) {	// 反則を検出したかどうか
			yield return StartCoroutine(cutScene.LongRangeFK());
		}
		
		if(cutScene.levelOfSuccess == FinishPattern.Result.Goaled) {
			if(!CutScene.isGoalScene) {	// ゴールスキル遷移始めは、
				yield return StartCoroutine(cutScene.RunningAfterGoal());
			}
			else {	// ゴールスキル遷移後は、
				yield return StartCoroutine(cutScene.GoToNextScene());
			}
		}
		
		else if(cutScene.levelOfSuccess == FinishPattern.Result.Fouled) {
			yield return goToNextSceneInFouled();
		}
		
		else {	// シュート結果がミス、もしくはカット数オーバー
			yield return StartCoroutine(cutScene.GoToNextScene());
		}
	}

	void OnDrawGizmos() {
		// Needs a BoxCollider on this object; the cube takes that collider's size and is centred
		// on the transform position.
		Vector3 size = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(transform.position, size);
	}

	IEnumerator goToNextSceneInFouled() {
		if(!CutScene.isGoalScene) {
			if(cutScene.CanTransitToPenaltyKickScene()) {
				yield return StartCoroutine(cutScene.StartPK());
			}
			else if(cutScene.CanTransitToIndirectFreeKickScene()) {
				yield return StartCoroutine(cutScene.StartIndirectFreeKick());
			}
			else {
				yield return StartCoroutine(cutScene.GoToNextScene());
			}
		}
		else {
			yield return StartCoroutine(cutScene.GoToNextScene());
		}
	}
}
