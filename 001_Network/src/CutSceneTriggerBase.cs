/*
 * Gates a cut-scene action behind a collider entering, the cut scene's result matching and,
 * optionally, a progress stage plus a delay. OnTriggerEnter records the target and either calls
 * afterWaiting at once or arms FixedUpdate. FixedUpdate counts the delay and calls afterWaiting
 * once. Subclasses put their action in that override.
 */
using UnityEngine;
using System.Collections;

public abstract class CutSceneTriggerBase : Triggers {
	public Color gizmoColor;
	
	public	CutScene.Progress whenStart;
	public	FinishPattern.Result levelOfSuccess;		// リプレイ再生の結果パターン
	public 	bool ignoreLevelOfSuccess;
	public 	bool reverseTheFlag;
	
	public	bool useFlag;							// Flag管理を使うかどうか
	protected bool	canStart;							// リプレイ再生可能かどうか
	
	public	float waitTime;							// 再生可能以降の待ち時間
	private bool m_waitStart;						// 待ち始めるかどうか
	private float m_nowWaitTime;					// 現在の待ち時間
	protected bool mIsReturnBreak;					// OnTriggerEnter中に「スルーしてよし」と判断したときはある程度降りてくたらを終了しちゃう
	protected bool m_isEnter;						// 重複OnTriggerEnterしないように。
	protected GameObject m_targetObj;
	
	// Use this for initialization
	protected virtual void Start () {
		cutScene = GameObject.FindObjectOfType(typeof(CutScene)) as CutScene;
	}
	
	public virtual IEnumerator OnTriggerEnter(Collider target){		// SphereColliderに当たったら始める
		m_targetObj = target.gameObject;
		
		if(! CheckLevelOfSuccess()){
			mIsReturnBreak =true;
			yield break;
		}
		
		if(!useFlag) {		// FlagをUserしない時に実行
			if( waitTime == 0f ){
				afterWaiting();
			}else{
				m_waitStart =true;
			}
		}else {
			m_waitStart =true;
		}
		
		yield break;
	}


	protected IEnumerator WaitForGoSign()
	{
		while ( !canStart ) {
			if (cutScene.progress == whenStart) {
				canStart = true;	// 一度trueになると変わらない。
			}

			yield return null;
		}
	}
	
	protected void OnDrawGizmos()
	{
		BoxCollider area = this.gameObject.GetComponent<BoxCollider>();
		
		Vector3 size = area.size;
		
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(this.transform.position, size);
	}
	
	/// <summary>
	/// With reverseTheFlag the test inverts: a trigger set to one result fires for every other
	/// result.
	/// </summary>
	protected bool CheckLevelOfSuccess(){
		if(!ignoreLevelOfSuccess){
			if(!reverseTheFlag){
				// Levelが違ったら不発動
				if(cutScene.levelOfSuccess != levelOfSuccess){
					return false;
				}
			}else{
				// Revers時Reversを呼ぶので逆パターンを判定
				if(cutScene.levelOfSuccess == levelOfSuccess){
					return false;
				}
			}
		}
		return true;
	}
	
	protected void FixedUpdate(){
		if( m_waitStart ){
			if(useFlag && !canStart){
				// Until progress reaches whenStart no time is counted, so the delay is measured
				// from that stage.
				if(cutScene.progress != whenStart) return;
				canStart =true;
			}
			
			// Time.deltaTime inside FixedUpdate is the fixed step; a waitTime of 1 with a 0.25
			// step fires on the fourth step.
			m_nowWaitTime += Time.deltaTime;
			if( m_nowWaitTime >= waitTime ){
				afterWaiting();
				m_waitStart = false;
			}
		}
	}
	
	protected virtual void afterWaiting(){
	}
}
