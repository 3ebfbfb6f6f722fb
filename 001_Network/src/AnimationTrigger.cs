/*
 * Plays an animation on the object that entered the trigger, switching to revAnimationID when the
 * cut scene's reverse flag is set and useReverseAnimation is on. afterWaiting chooses the
 * animation and then either plays it at once or starts a countdown that FixedUpdate advances until
 * PlayAnimation runs.
 */
using UnityEngine;
using System.Collections;

using PlayerAvatar;

public class AnimationTrigger : PlayerTriggerBase
{
	public AnimationId animationID;
	public bool useReverseAnimation;
	public AnimationId revAnimationID;

	//逆アニメーションを再生するまでの待機時間
	public float revAnimWait = 0;

	//アニメーションが切り替わる時間
	public float crossFadeTime;

	private float m_nowRevAnimWait = 0;	//虹フラグの待機時間
	private bool m_isRevWaitStart = false;	//虹フラグの待機時間を開始したかどうか

	public override IEnumerator OnTriggerEnter(Collider target)
	{		
		// m_isEnter lets only the first entering collider run the base enter routine.
		if( !m_isEnter ){
			m_isEnter = true;

			Coroutine corutin = StartCoroutine(base.OnTriggerEnter( target ));
			if( corutin != null ){
				yield return corutin;
			}else{
				yield return true;
			}
		}
	}
	
	void FixedUpdate()
	{
		base.FixedUpdate();
		//虹フラグの再生に時間がかかる場合
		if( m_isRevWaitStart ){
			// Example: revAnimWait 0.5 with 0.02 s fixed steps plays the animation after about 25
			// steps.
			m_nowRevAnimWait += Time.fixedDeltaTime;
			//待機時間を超えた場合
			if( m_nowRevAnimWait >= revAnimWait ){
				PlayAnimation( m_targetObj );
				m_isRevWaitStart = false;
			}
		}
	}

	void PlayAnimation( GameObject target ){
		base.afterWaiting();

		if (target == null) return;
		var androController = target.GetComponentInChildren<AvatarController>();
		// Without an AvatarController, the legacy Animation component plays the clip named by the
		// ID's label.
		if (androController == null) {
			target.GetComponentInChildren<Animation>().CrossFade(animationID.GetLabel(), crossFadeTime);
		}
		else {
			androController.CrossFadeAnimation(animationID, false, crossFadeTime);
		}
		if (mIsReturnBreak)
			return;
		if(m_targetObj != null){
			StartCoroutine(ShowCommentary());
		}
		if(m_targetObj != null){
			StartCoroutine(ShowParameter(m_targetObj));
		}
	}

	protected override void afterWaiting(){
		//虹フラグをたてた場合
		if( cutScene.reverseFlag && useReverseAnimation ){
			animationID = revAnimationID;

			//遅延がある場合
			if( revAnimWait > 0 ){
				//遅延スタート
				m_isRevWaitStart = true;
				return;	//アニメーションを再生しない
			}
		}

		PlayAnimation( m_targetObj );
	}
}
