/*
 * Plays trick mode cut-in animations with game time stopped. StartCutIn sets timeScale to 0 and
 * shows every animator paired with a controller. It counts them in m_animCount. Each frame Update
 * hides the animators whose controller reports finished and lowers the count. At zero, Update
 * restores time, unless the minigame manager is missing or paused, and hides the cut-in.
 */
using UnityEngine;

public class TrickModeCutIn : MonoBehaviour {

	/// <summary>
	/// Paired with eAnimationCtr by index; StartCutIn walks eAnimator's length, so eAnimationCtr
	/// needs at least that many entries.
	/// </summary>
	public Animator[] eAnimator;				//アニメーター
	public AnimationControler[] eAnimationCtr;	//アニメーションコントローラー
	/// <summary>
	/// The number of cut-in animations still playing; it goes down by one for each finish flag
	/// seen.
	/// </summary>
	private int m_animCount;					//アニメーション用カウンター

	//カットインの初期化
	public void Init() {
		//アニメーションの数だけループ
		if(eAnimator != null) {
			// Null entries are skipped here and are never counted when a cut-in starts.
			foreach(Animator ani in eAnimator) {
				if(ani != null) {
					//アニメーションの対象のアニメーターを非表示に
					ani.gameObject.SetActive(false);
				}
			}
		}

		//アニメーションカウンターを初期化
		m_animCount = 0;
		//カットインの親も非表示に
		gameObject.SetActive(false);
	}

	//カットインを再生
	public void StartCutIn() {
		//時間を止めて
		Time.timeScale = 0.0f;
		//カットインの親を表示
		gameObject.SetActive(true);

		//アニメーター非nullでアニメーション再生
		if(eAnimator != null) {
			//アニメーションカウンターを初期化
			m_animCount = 0;
			//ループ
			for(int i=0;i<eAnimator.Length;i++) {
				//カットイン用アニメーター
				Animator ani = eAnimator[i];
				//アニメーションコントローラー
				AnimationControler aniCtr = eAnimationCtr[i];
				//アニメーターとアニメーションコントローラーが設定済みの場合
				if(ani != null && aniCtr != null) {
					//アニメーター表示
					ani.gameObject.SetActive(true);
					//アニメーター有効状態に
					ani.SetBool("TrickMode",true);
					//アニメーションコントローラーのアニメーション終了ステータスを初期化
					aniCtr.m_IsFinish = false;
					//カットインアニメーション再生中カウンターに加算
					m_animCount++;
				}
			}
		}
	}

	//更新
	void Update() {
		//カットインアニメーターと終了ステータスを保持するアニメーションコントローラーが設定済みの場合
		if(eAnimator != null && eAnimationCtr != null) {
			//ループ
			for(int i=0;i<eAnimationCtr.Length;i++) {
				//アニメーションコントローラー
				AnimationControler aniCtr = eAnimationCtr[i];
				//アニメーションコントローラーが設定済みで終了ステータスが終了の場合
				if(aniCtr != null && aniCtr.m_IsFinish) {
					//アニメーションコントローラーのアニメーション終了ステータス初期化
					eAnimationCtr[i].m_IsFinish = false;
					//カットインアニメーターを取得
					Animator ani = eAnimator[i];
					//アニメーター無効状態に
					ani.SetBool("TrickMode",false);
					//アニメーター非表示に
					ani.gameObject.SetActive(false);
					//カットインアニメーション再生中カウンターから減算
					m_animCount--;
				}
			}
		}

		// If StartCutIn counted no animators, the very next Update resumes time and hides the
		// cut-in.
		if(m_animCount <= 0) {
			// When the minigame manager is missing or paused, timeScale stays 0 and only the
			// cut-in is hidden.
			if(LiftingScene.GetMinigameManager() != null && !LiftingScene.GetMinigameManager().IsPause()) {
				//時間の停止を解除
				Time.timeScale = 1.0f;
			}
			//カットインの親を非表示に
			gameObject.SetActive(false);
		}
	}
}
