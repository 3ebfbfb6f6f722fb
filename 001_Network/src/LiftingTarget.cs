/*
 * Poses two ball animators frozen at chosen normalized times of the current and next motion, and
 * places a tap target icon between the two balls on the canvas. Init must supply the
 * LiftingMotionManager before SetTarget is called, because SetTarget reads fade data from it. Disp
 * only records a show or hide request. LateUpdate applies that request once, after the frame's
 * animation has posed the balls, so the icon is placed from their updated positions.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ターゲットの位置を合わせるクラス
/// </summary>
public class LiftingTarget : MonoBehaviour {
	public GameObject eTargetIcon;				//ボール回収タップターゲット
	public Animator eBallAnimator;				//ボールオブジェクトコンポーネント
	public Animator eBall2Animator;				//ボールオブジェクトコンポーネント
	public Camera eBallCamera;					//ボール回収タップターゲットをカメラにそろえる
	public GameObject eTargetTapEffect;			//エフェクト用
	public RectTransform eCanvasRect;			//キャンバスのサイズ

	private RectTransform m_targetRect;
	private GameObject m_targetball;			//ボール回収タップターゲットをカメラにそろえる
	private GameObject m_targetball2;			//ボール回収タップターゲットをカメラにそろえる2
	private Lifting.PlayerAnim m_anim;
	private Lifting.PlayerAnim m_nextAnim;
	private LiftingMotionManager m_manager;
	/// <summary>
	/// Stays -1 until Start looks up "Blend Layer"; GetLayerIndex also returns -1 when no layer has
	/// that name.
	/// </summary>
	private int m_fadelayer = -1;
	/// <summary>
	/// Pending request written by Disp; if Disp is called more than once before LateUpdate, the
	/// last value wins.
	/// </summary>
	private bool m_requestDisp = false;
	private bool m_requestDispVal = false;
	private float m_cursol_time;					//次の動作アイコンを表示する時間

	public TargetRing eCursolRing;					//円形アイコン

	void Start() {
		m_targetball = eBallAnimator.gameObject;
		m_targetball2 = eBall2Animator.gameObject;
		eTargetIcon.SetActive(false);
		m_fadelayer = eBallAnimator.GetLayerIndex("Blend Layer");
	}

	public void Init(LiftingMotionManager _manager) {
		m_manager = _manager;
	}

	void LateUpdate() {
		if(m_requestDisp) {
			// Showing places the icon first, then starts the ring for m_cursol_time; hiding also
			// ends the ring.
			if(m_requestDispVal) {
				LookTo();
				eTargetIcon.SetActive(true);
				eCursolRing.StartTargetRing(eTargetIcon,m_cursol_time);
			}
			else {
				eTargetIcon.SetActive(false);
				eCursolRing.EndTargetRing();
			}

			// Clearing the flag makes each request run once instead of every frame.
			m_requestDisp = false;
		}
	}

	public void SetTarget(Lifting.PlayerAnim _anim,Lifting.PlayerAnim _nextAnim,float _cursol_time = 0.0f) {
		m_anim = _anim;
		m_nextAnim = _nextAnim;
		m_cursol_time = _cursol_time;

		Lifting.CrossFadeInfo fade = m_manager.GetFadeInfo(_anim,_nextAnim);

		//現在の動作を書き込む
		Lifting.AnimData mot = LiftingDefineManager.MotionList[(int)m_anim];
		// The first ball shows the current motion at the fade's hit time on layer 0, and speed 0
		// holds it there.
		eBallAnimator.Play(mot.mStateName,0,fade.mHit);
		eBallAnimator.speed = 0.0f;

		mot = LiftingDefineManager.MotionList[(int)m_nextAnim];
		float baseL = 1.0f,blendL = 0.0f,off = fade.mOffset;
		// Only the offset from setBlend is used here, as the start time of the next motion on the
		// second ball.
		setBlend(fade,ref baseL,ref blendL,ref off);
		eBall2Animator.Play(mot.mStateName,0,off);
		eBall2Animator.speed = 0.0f;
	}

	/// <summary>
	/// Waits one frame, then puts the next motion on the first ball's blend layer with the weight
	/// and offset from setBlend.
	/// </summary>
	IEnumerator setNextMotion() {
		yield return false;

		Lifting.CrossFadeInfo fade = m_manager.GetFadeInfo(m_anim,m_nextAnim);
		Lifting.AnimData mot = LiftingDefineManager.MotionList[(int)m_nextAnim];
		float baseL = 1.0f,blendL = 0.0f,off = fade.mOffset;
		setBlend(fade,ref baseL,ref blendL,ref off);
		eBallAnimator.SetLayerWeight(m_fadelayer,blendL);
		eBallAnimator.Play(mot.mStateName,m_fadelayer,off);
		eBallAnimator.speed = 0.0f;
		yield return false;
	}

	/// <summary>
	/// Gets the blend ratio as (mHit - mStart) * mTime divided by mFadeTime * the next fade's
	/// mTime. The next fade is looked up from the next motion's mNextMark with RightFoot. Example:
	/// hit 0.6, start 0.4, mTime 2 gives 0.4; mFadeTime 0.5 and a next mTime of 1.6 give 0.8. The
	/// ratio is then 0.5, which makes base 0.5 and blend 0.5 and adds 0.25 to the offset.
	/// </summary>
	void setBlend(Lifting.CrossFadeInfo _fade,ref float _base,ref float _blend,ref float _offset) {
		float time = _fade.mHit - _fade.mStart;
		// With no time between start and hit, there is no blend and the offset is left unchanged.
		if(time <= 0.0f) {
			_base = 1.0f;
			_blend = 0.0f;
			return;
		}

		Lifting.AnimData mot = LiftingDefineManager.MotionList[(int)m_nextAnim];
		Lifting.PlayerAnim anim = LiftingDefineManager.GetPlayAnim(mot.mNextMark,Lifting.Mark.RightFoot);
		Lifting.CrossFadeInfo nextFade = m_manager.GetFadeInfo(m_nextAnim,anim);

		float nextTime = _fade.mFadeTime * nextFade.mTime;
		float nextBlend = time * _fade.mTime;
		if(nextTime <= 0.0f) {
			_base = 1.0f;
			_blend = 0.0f;
			return;
		}

		float blend = nextBlend / nextTime;
		// A ratio of 1 or more means a full blend, and the offset is not advanced.
		if(blend >= 1.0f) {
			_base = 0.0f;
			_blend = 1.0f;
		}
		else {
			_blend = blend;
			_base = 1.0f - blend;
			_offset = _offset + blend * _fade.mFadeTime;
		}

		return;
	}

	public void Disp(bool _disp) {
		m_requestDisp = true;
		m_requestDispVal = _disp;
	}

	//カメラのビュー座標にオブジェクトを移す
	void LookTo() {
		if(eBallCamera != null && m_targetball != null && m_targetball2) {
			//Canvasの座標をスクリーンポジションに変換
			Vector3 viewPos = eBallCamera.WorldToViewportPoint(m_targetball.transform.position);
			// Converts viewport to canvas units centred on the canvas: a viewport x of 0.7 on a
			// canvas 1000 wide gives 200.
			Vector2 canvasPos = new Vector2((viewPos.x - 0.5f) * eCanvasRect.sizeDelta.x,(viewPos.y - 0.5f) * eCanvasRect.sizeDelta.y);
			Vector3 viewPos2 = eBallCamera.WorldToViewportPoint(m_targetball2.transform.position);
			Vector2 canvasPos2 = new Vector2((viewPos2.x - 0.5f) * eCanvasRect.sizeDelta.x,(viewPos2.y - 0.5f) * eCanvasRect.sizeDelta.y);

			if(m_targetRect == null) {
				m_targetRect = eTargetIcon.GetComponent<RectTransform>();
			}
			// The midpoint of the two balls: canvas x values of 0 and 200 put the icon at 100.
			m_targetRect.anchoredPosition = (canvasPos + canvasPos2) / 2.0f;
		}
	}
}
