/*
 * Once per instance, this trigger records the entering object and hands timing to
 * PlayerTriggerBase. When afterWaiting runs, it moves the object along a named iTween path, spins
 * it, plays an animation and starts the commentary and parameter displays. The cut scene's
 * reverseFlag flips the rotation direction and can also switch the animation clip. Movement and
 * rotation need a Rigidbody plus a box or sphere collider on the object.
 */
using UnityEngine;
using System.Collections;

public class MoveTrigger : PlayerTriggerBase {
	
	public	string					pathName;	// MovePath名
	public	bool					animationPlay;			// アニメーションするフラグ
	public	bool					useReverseAnimation;	// 逆カメアングルのアニメーションを使うか
	public	bool					isPlayBackwords;	// 逆再生フラグ
	public	PlayerAvatar.AnimationId	animationID;			// 再生するアニメーション
	public	PlayerAvatar.AnimationId	revAnimationID;	// 逆カメアングル用のアニメ
	public	float					revAnimWait;	// 逆カメアングル用のアニメーションまでのウエイト
	public	float					crossFadeTime;			// フェーズの時間。省略した場合、かかるように再生
	public	float					speed;				// 移動するときの速度
	public	iTween.EaseType			easeType;			// イージングタイプ
	public	bool					moveToPath;	// スタート値がスプライン上にズレがあるか補正するか
	public	bool					orientToPath = true;	// 進行方向に向かせるか
	
	// 回転（スピンのみ対応）
	public	bool rotationOn;				// 回転するかどうのフラグ
	public Vector3 rotateTo;	// x,y,zでどの軸で回転するか指定
	public float rotationTime;			// 回転しきるまでの所要時間
	public iTween.EaseType rotationEaseType;	// イージングタイプを指定
	public iTween.LoopType loop;			// ループするかどうか。　iTweenAttribute.LoopType.noneで戻さない
	public double m_LookTime = -1.0;
	
	
	void Start() {
		base.Start();
	}

	
	/// <summary>
	/// True only when the target has a Rigidbody and at least one of a BoxCollider or
	/// SphereCollider; any other collider type fails.
	/// </summary>
	bool CheckColliderAndRigidBody(GameObject target) {
		BoxCollider boxCollider = target.GetComponent<BoxCollider>();
		SphereCollider sphereCollider = target.GetComponent<SphereCollider>();
		Rigidbody rigidbody = target.GetComponent<Rigidbody>();
		if((boxCollider == null && sphereCollider == null) || rigidbody == null) {
			return false;
		}
		
		return true;
	}
	
	
	public override IEnumerator OnTriggerEnter(Collider target) {
		// m_isEnter blocks later entries, so only the first object to enter is stored and moved.
		if(!m_isEnter) {
			m_isEnter = true;
			m_targetObj = target.gameObject;
			
			// The base routine runs on its own; this coroutine yields once and ends without
			// waiting for it.
			StartCoroutine(base.OnTriggerEnter(target));
			yield return true;
		}
	}
	
	
	// 待ちた後の処理
	protected override void afterWaiting() {
		base.afterWaiting();	// PlayerTriggerBaseの関数を呼び出し、移動処理を起動
		
		// mIsReturnBreak is checked only after the base call, so the base step has already run
		// before this early return.
		if(mIsReturnBreak) {	// 待ちの途中で生存フラグをFalseにしたら、ここで返ってもらう
			return;
		}
		
		canStart = false;	// スイッチ棒から一度起動したら、2回目は起動しない
		
		if((pathName.Length != 0) && (m_targetObj != null)) {	// pathが入力されている＆衝突して来たオブジェクトがあるなら
			if(CheckColliderAndRigidBody(m_targetObj)) {
				// 移動処理
				if(m_LookTime < 0.0f) {
					iTween.MoveTo(m_targetObj, iTween.Hash("path", iTweenPath.GetPath(pathName), "speed", speed, "easetype", easeType, "movetopath", moveToPath, "orienttopath", orientToPath));
				}
				else {
					iTween.MoveTo(m_targetObj, iTween.Hash("path", iTweenPath.GetPath(pathName), "speed", speed, "easetype", easeType, "movetopath", moveToPath, "orienttopath", orientToPath, "looktime", m_LookTime));
				}
			}
		}
		
		// 回転の処理
		if(rotationOn && m_targetObj != null) {
			if(CheckColliderAndRigidBody(m_targetObj)) {
				if(cutScene.reverseFlag) {
					// The field itself is negated, so the new sign stays in rotateTo for any later
					// use.
					rotateTo.y = -(rotateTo.y);
				}
				iTween.RotateAdd(m_targetObj, iTween.Hash("amount", rotateTo, "time", rotationTime, "easetype", rotationEaseType, "looptype", loop));	// iTween
			}
		}
		
		// アニメーションの処理
		if(animationPlay && m_targetObj != null) {
			StartCoroutine(PlayAnimation(m_targetObj));
		}
		
		// 吹き出しの表示
		if(m_targetObj != null) {
			StartCoroutine(ShowCommentary());
		}
		
		if(m_targetObj != null) {
			StartCoroutine(ShowParameter(m_targetObj));
		}
	}
	
	
	IEnumerator PlayAnimation(GameObject target) {
		if(cutScene.reverseFlag && useReverseAnimation) {
			if(revAnimWait > 0) {
				yield return new WaitForSeconds(revAnimWait);
			}
			// Overwrites the field, so later plays of this trigger also use the reverse clip.
			animationID = revAnimationID;
		}
		
		if(target != null) {
			// 選手アバターの場合の処理
			PlayerAvatar.AvatarController avatarController = target.GetComponentInChildren<PlayerAvatar.AvatarController>();
			if(avatarController == null) {
				// アニメーションデータの逆再生。符号が逆だとアニメーションが無視されるので、ここで正にする
				float animationSpeed = target.GetComponentInChildren<Animation>()[animationID.GetLabel()].speed;
				target.GetComponentInChildren<Animation>()[animationID.GetLabel()].speed = (isPlayBackwords ? -Mathf.Abs(animationSpeed) : Mathf.Abs(animationSpeed));

				// アニメーションの再生
				target.GetComponentInChildren<Animation>().CrossFade(animationID.GetLabel(), crossFadeTime);
			}
			else {
				// Avatars get the backwards flag directly; StopSameLayer stops other animations on
				// the same layer.
				avatarController.CrossFadeAnimation(animationID, isPlayBackwords, crossFadeTime, PlayMode.StopSameLayer);
			}
			yield return true;
		}
	}
}
