/*
 * Scrolls a notice message across a masked strip, hiding a given object while it runs and showing
 * it again on Exit. SetNoticesTelopMessage is the entry point: it sizes the mask, parses the
 * message, ends the current run when the text changes, and calls Init then Start to arm a new run.
 * An owner must call Update every frame, which steps the state flow INIT, IN, WAIT, MOVE and back
 * to INIT, so the message loops until Exit. Pause only freezes Update, and ReStart either lifts
 * the pause or rearms the run with the stored object.
 */
using UnityEngine;
using UnityEngine.UI;

// ---------------------------------------------------------------------
// メニュー強制通知メッセージテロップ管理
// ---------------------------------------------------------------------
[System.Serializable]
public class CompulsoryNoticesTelopManager {
	public		Text					e_TelopText;			// 表示テロップ
	public		Animator				e_Anim;					// 表示アニメ
	public		AnimationControler		e_AnimCtrl;				// アニメコントローラー
	public		RectTransform			e_MaskTransform;		// マスク
	public 		float					e_TextMarginX;			// テキストの移動開始位置に与えるマージン
	public		TelopManagerConstParam	m_telopManagerConstParam	= new TelopManagerConstParam();
	public		float 					speed = 100;			// テキストスクロール速度
	/// <summary>
	/// Read by Update each frame; NONE keeps the text idle, and MOVE falls back to INIT, so the
	/// scroll repeats until Exit or a new message sets NONE.
	/// </summary>
	private		TelopManagerConstParam.STATE m_state;			// ステートフロー
	private		RectTransform 			m_telopTransform;		// テロップ矩形情報
	/// <summary>
	/// Captured once by firstInit, then replaced by SetNoticesTelopMessage with the right-edge
	/// start point; Start, Exit and moveProc all snap the text back to it.
	/// </summary>
	private		Vector2 				m_defaultPos;			// テロップ初期位置
	private		float 					m_waitTime;				// 待機時間
	private		float 					m_endPosX;				// テロップ移動終了点
	private		GameObject				m_hideObject;			// メニュー非表示にするオブジェクト
	private		AlphaAnimationHelper 	m_blinkAnimation;		// 点滅アニメーション
	private 	string					m_noticeTelopMessage;	// 通知メッセージ
	private		bool 					m_isFirstInit;			// 初期化終了フラグ
	private		bool					m_isPause;				// 一時停止フラグー
	private		static	float TARGET_X;

	// ---------------------------------------------------------------------
	// 初期化
	// ---------------------------------------------------------------------
	public void Init() {
		
		m_state = TelopManagerConstParam.STATE.NONE;
		
		firstInit();
		
		e_TelopText.enabled = true;
	}

	// ---------------------------------------------------------------------
	// 初回のみ行われる初期化
	// ---------------------------------------------------------------------
	private void firstInit() {
		
		// Guarded so later Init calls keep m_defaultPos as SetNoticesTelopMessage set it, instead
		// of re-reading a possibly mid-scroll position.
		if (m_isFirstInit) return;

		m_telopTransform = e_TelopText.rectTransform;

		m_defaultPos = m_telopTransform.anchoredPosition;

		m_isFirstInit = true;
	}

	// ---------------------------------------------------------------------
	// テロップを一時停止中か否かを取得する
	// ---------------------------------------------------------------------
	public bool IsPause() {
		return m_isPause;
	}

	// ---------------------------------------------------------------------
	// Pause
	// ---------------------------------------------------------------------
	public void Pause(bool isPause) {
		
		m_isPause = isPause;
	}

	// ---------------------------------------------------------------------
	// Pause解放
	// ---------------------------------------------------------------------
	public void ReStart() {

		// A paused run resumes where it stopped; otherwise the run starts over with the object
		// last passed to Start.
		if (m_isPause) {
			Pause(false);
		}
		else {
			Init();
			Start(m_hideObject);
		}
	}

	// ---------------------------------------------------------------------
	// 終了
	// ---------------------------------------------------------------------
	public void Exit() {
		
		m_state = TelopManagerConstParam.STATE.NONE;
		
		// アニメ停止
		e_Anim.enabled = true;
		e_Anim.Play("Normal");
		
		// テキスト位置初期化
		e_TelopText.rectTransform.anchoredPosition = m_defaultPos;
		
		// 非表示にしておいたオブジェクトを再表示する
		if (m_hideObject) {
			m_hideObject.SetActive(true);
		}
		
		// 点滅アニメーション終了
		destroyBlinkAnimation();
		
		// テキストを非表示に
		e_TelopText.enabled = false;

		m_isPause = false;
	}

	// ---------------------------------------------------------------------
	//	メニュー強制通知テロップ
	// ---------------------------------------------------------------------
	public void SetNoticesTelopMessage(string str, GameObject hide_object, float width, AlphaAnimationHelper blink_animation = null) {
		
		// マスクのサイズを設定
		Vector2 size = e_MaskTransform.sizeDelta;
		size.x = width;
		e_MaskTransform.sizeDelta = size;
		
		// The old blink helper is stopped and its colour reset when none is passed or a different
		// one is passed; passing the same helper again keeps it running.
		if (blink_animation == null || m_blinkAnimation != blink_animation) {
			destroyBlinkAnimation();
		}
		
		var before_message = m_noticeTelopMessage;
		
		if (!string.IsNullOrEmpty(str)) {
			// Stored after tag parsing, so the comparison below is made against parsed text, not
			// the raw input.
			m_noticeTelopMessage = StringTagAnalyzer.TagAnalyze(str);
		}
		else {
			m_noticeTelopMessage = null;
		}

		// Exit runs only on a cleared or changed message; an identical message leaves the running
		// scroll untouched.
		if (m_noticeTelopMessage == null || m_noticeTelopMessage != before_message) {
			Exit();
		}

		if (hide_object != null && m_noticeTelopMessage != null) {
			// && binds tighter than ||, so the last test is state NONE together with the text
			// object being active in the hierarchy, which rearms an idle telop.
			if (hide_object != m_hideObject || m_noticeTelopMessage != before_message || m_state == TelopManagerConstParam.STATE.NONE && e_TelopText.gameObject.activeInHierarchy) {
				// Start point just past the mask's right edge; for example, width 600 and margin
				// 20 put the text at x 620.
				m_defaultPos = Vector2.right * (width + e_TextMarginX);
				e_TelopText.rectTransform.anchoredPosition = m_defaultPos;
				m_blinkAnimation = blink_animation;

				if (m_blinkAnimation != null) {
					// A helper that already carries an iTween component is treated as playing and
					// is not played again.
					var iTween = m_blinkAnimation.GetComponent<iTween>();
					if (iTween == null) {
						m_blinkAnimation.Play();
					}
				}

				Init();
				Start(hide_object);
			}
		}
	}

	// ---------------------------------------------------------------------
	// 開始
	// ---------------------------------------------------------------------
	public void Start(GameObject hide_object) {

		if (m_noticeTelopMessage == null) {
			e_TelopText.enabled = false;
			return;
		}
		
		// While paused, Start only clears the pause, so the run keeps its position and state.
		if (m_isPause) {
			Pause(false);
			return;
		}

		// The object hidden for the previous run is shown again when the caller switches to
		// another one.
		if (m_hideObject != null) {
			if (hide_object != m_hideObject) {
				m_hideObject.SetActive(true);
			}
		}
		
		m_state = TelopManagerConstParam.STATE.INIT;
		e_TelopText.enabled = true;
		
		e_TelopText.text = m_noticeTelopMessage;
		e_TelopText.rectTransform.anchoredPosition = m_defaultPos;
		m_hideObject = hide_object;
	}

	// ---------------------------------------------------------------------
	// 更新
	// ---------------------------------------------------------------------
	public void Update() {
		
		if (m_isPause) return;
		
		switch (m_state) {
		case TelopManagerConstParam.STATE.NONE:
			break;
		case TelopManagerConstParam.STATE.INIT:
			initProc();
			break;
		case TelopManagerConstParam.STATE.IN:
			inProc();
			break;
		case TelopManagerConstParam.STATE.WAIT:
			waitProc();
			break;
		case TelopManagerConstParam.STATE.MOVE:
			moveProc();
			break;
		default:
			break;
		}
	}
	
	// ---------------------------------------------------------------------
	// 初期化
	// ---------------------------------------------------------------------
	private void initProc() {
		m_state = TelopManagerConstParam.STATE.IN;
		// The end point is the text's own width plus a margin past the left edge; for example,
		// width 400 and offset 50 give -450, so the whole string leaves the strip before the loop
		// restarts.
		m_endPosX = -e_TelopText.rectTransform.sizeDelta.x - m_telopManagerConstParam.TELOP_MARGIN_OFFSET_END;

		if (m_hideObject) {
			m_hideObject.SetActive(false);
		}
	}
	
	// ---------------------------------------------------------------------
	/// 画面内への移動
	// ---------------------------------------------------------------------
	private void inProc() {
		
		e_Anim.enabled = false;
		
		Vector2 pos = m_telopTransform.anchoredPosition;
		
		pos.x += -speed * Time.deltaTime;
		
		m_telopTransform.anchoredPosition = pos;
		
		// テキストがストップする点
		if (26f >= pos.x) {			
			pos.x = 26f;
			m_telopTransform.anchoredPosition = pos;
			m_waitTime = m_telopManagerConstParam.TELOP_WAIT_TIME;
			m_state = TelopManagerConstParam.STATE.WAIT;
		}
	}
	
	// ---------------------------------------------------------------------
	//	待機処理
	// ---------------------------------------------------------------------
	private void waitProc() {

		// The countdown starts at TELOP_WAIT_TIME and drops by that same amount per second, so the
		// wait lasts about one second whatever the value; for example, 3 counts down at 3 per
		// second.
		m_waitTime -= m_telopManagerConstParam.TELOP_WAIT_TIME * Time.deltaTime;

		if (m_waitTime < 0) {
			m_state = TelopManagerConstParam.STATE.MOVE;
			e_Anim.enabled = false;
		}
	}
	
	// ---------------------------------------------------------------------
	/// 点滅アニメーションの破棄
	// ---------------------------------------------------------------------
	private void destroyBlinkAnimation() {
		if (m_blinkAnimation == null) return;
		
		// Removing the iTween stops the blink, and the graphic is then set to plain white.
		var ltween = m_blinkAnimation.gameObject.GetComponent<iTween>();
		if (ltween != null) {
			Object.Destroy(ltween);
		}
		var image = m_blinkAnimation.GetComponent<Graphic>();
		if (image != null) {
			image.color = Color.white;
		}
		m_blinkAnimation = null;
	}
	
	// ---------------------------------------------------------------------
	/// 移動
	// ---------------------------------------------------------------------
	private void moveProc() {
		// Once the text passes left of m_endPosX, it jumps back to the start and returns to INIT,
		// which hides the object again and scrolls the text back in.
		if (m_endPosX > e_TelopText.rectTransform.anchoredPosition.x) {
			m_state = TelopManagerConstParam.STATE.INIT;
			e_TelopText.rectTransform.anchoredPosition = m_defaultPos;
		}
		else {
			m_telopTransform.anchoredPosition -= Vector2.right * m_telopManagerConstParam.TELOP_MOVE_WIDTH * Time.deltaTime;
		}
	}
}
