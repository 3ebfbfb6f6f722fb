using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Linq;

/// <summary>
/// フッター表示に左から出てくるやつ
/// </summary>
public class FooterSubMenu : MonoBehaviour {

	#region property

	/// <summary>
	/// 表示位置計測用矩形情報
	/// </summary>
	public RectTransform		e_RectTransform;
	
	/// <summary>
	/// 出現開始Y
	/// </summary>
	public float				e_StartY;

	/// <summary>
	/// 出現終了Y
	/// </summary>
	public float				e_EndY;
	
	/// <summary>
	/// 出現にかける時間
	/// </summary>
	public float				e_AnimationTime;

	/// <summary>
	/// 出現時に与える遅延
	/// </summary>
	public float				e_delay;
	
	/// <summary>
	/// 出現時の背景演出用アルファアニメ
	/// </summary>
	public AlphaAnimationHelper	e_ShowAnimationHelper;
	
	/// <summary>
	/// 終了時の背景演出用アルファアニメ
	/// </summary>
	public AlphaAnimationHelper	e_HideAnimationHelper;
	
	/// <summary>
	/// 終了時のアニメーションイベント
	/// </summary>
	public iTweenEvent			e_HideAnimationTween;
	
	/// <summary>
	/// 通知バッジのプレハブ
	/// </summary>
	public GameObject			e_FooterSubMenuBadgePrefab;
	
	/// <summary>
	/// ButtonのobjectArray
	/// </summary>
	public GameObject[]			e_Buttons;
	
	/// <summary>
	/// CanvasGroup
	/// [out処理でネクストサブメニューが開くのを防ぐ為に利用している]
	/// </summary>
	public CanvasGroup			e_CanvasGroup;

	/// <summary>
	/// 通知バッジ
	/// </summary>
	protected FooterSubMenuBadge[]	m_badges;

	/// <summary>
	/// アニメーション中か否か
	/// </summary>
	protected bool					m_is_animation_running = false;

	private System.Action			m_onCloseAction;

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public Button				e_CloseButton;

	#endregion

	#region init

	/// <summary>
	/// 親で初期化する場合は、その親のAwakeの途中で呼ばなければならない。
	/// その分だけ背景が0.166秒ほど遅れてフェードするので注意すべき
	/// </summary>
	protected virtual void Awake() {
		// Badges are built in Awake, so e_Buttons and the badge prefab must be set before
		// activation.
		initBadge();
	}

	#endregion
	
	#region accessor

	/// <summary>
	/// アニメーション中か否かを取得する
	/// </summary>
	/// <value><c>true</c> if this instance is animation running; otherwise, <c>false</c>.</value>
	public bool IsAnimationRunning {
		get { return m_is_animation_running; }
	}

	#endregion
	
	#region method

	/// <summary>
	/// 出現アニメ
	/// </summary>
	public IEnumerator Show() {
		
		m_is_animation_running = true;
		
		gameObject.SetActive(true);
		
		e_ShowAnimationHelper.Play();
		
		// The tweens are taken before the slide, so the wait below covers only those started by
		// the show helper.
		var tweens = GetComponents<iTween>();
		
		var position = e_RectTransform.anchoredPosition;
		position.y = e_StartY;
		e_RectTransform.anchoredPosition = position;
		
		showBadgeNoAnimation();
		// The menu sits at the start Y during the delay, with no badge animation yet.
		yield return new WaitForSeconds(e_delay);
		
		float value = 0f;
		while(value < e_AnimationTime) {
			// Progress runs from 0 to just under 1; the final position is set exactly after the
			// loop.
			position.y = easingSubMenuIn(e_StartY, e_EndY, value / e_AnimationTime);
			e_RectTransform.anchoredPosition = position;
			yield return null;
			value += Time.deltaTime;
		}
		
		position.y = e_EndY;
		e_RectTransform.anchoredPosition = position;
		
		//アニメーション待つ
		yield return StartCoroutine(waitTween(tweens));
		
		// Animated badges are shown only after the slide and tweens end, and the running flag is
		// cleared after that.
		showBadge();
		m_is_animation_running = false;
	}
	
	/// <summary>
	/// 即時表示
	/// </summary>
	public void ForceShow(){
		gameObject.SetActive(true);
		showBadgeNoAnimation();
		showBadge();
	}

	/// <summary>
	/// バッジの初期化
	/// </summary>
	protected virtual void initBadge() {
		// One badge per button, with matching indexes; derived classes index m_badges by menu
		// constants.
		m_badges = new FooterSubMenuBadge[e_Buttons.Length];
		var length = e_Buttons.Length;
		for (var i = 0; i < length; ++i) {
			var button = e_Buttons[i];
			var instance = Instantiate(e_FooterSubMenuBadgePrefab) as GameObject;
			instance.transform.SetParent(button.transform, false);
			var badge = instance.GetComponent<FooterSubMenuBadge>();
			m_badges[i] = badge;
			badge.Init();
		}
		// The prefab reference is cleared, so initBadge cannot run twice.
		e_FooterSubMenuBadgePrefab = null;
	}

	/// <summary>
	/// Badgeを表示する
	/// </summary>
	protected virtual void showBadge() {
	}

	/// <summary>
	/// Badgeを演出なしで表示する
	/// </summary>
	protected virtual void showBadgeNoAnimation() {
	}

	/// <summary>
	/// サブメニューのイージング
	/// </summary>
	/// <param name="start">Start.</param>
	/// <param name="end">End.</param>
	/// <param name="value">Value.</param>
	private float easingSubMenuIn(float start, float end, float value){
		var s = 1.3f;
		end -= start;
		// Back-out easing with overshoot 1.3: at value 0 it gives 0, at 1 it gives 1, and in
		// between it can pass 1.
		value -= 1;
		var overShoot = value * value * ((s + 1) * value + s) + 1;
		// PingPong folds any overshoot above 1 back below 1, so the menu never goes past e_EndY.
		overShoot = Mathf.PingPong(overShoot, 1f);
		return end * overShoot + start;
	}

	/// <summary>
	/// 終了アニメ
	/// </summary>
	/// <returns>The hide.</returns>
	public IEnumerator Hide() {
		
		m_is_animation_running = true;
		
		e_HideAnimationHelper.Play();
		e_HideAnimationTween.Play();
		
		// The menu is disabled only after every iTween on it has finished.
		yield return StartCoroutine(waitTween());
		
		hideBadge();
		m_is_animation_running = false;
		
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Badgeを非表示にする
	/// </summary>
	protected virtual void hideBadge() {
	}
	
	/// <summary>
	/// 即時終了
	/// </summary>
	public void HideForce() {
		hideBadge ();
		m_is_animation_running = false;
		// Alpha is reset to 1 so a forced hide mid-fade does not leave the menu transparent when
		// shown again.
		e_CanvasGroup.alpha = 1f;

		gameObject.SetActive(false);
	}

	/// <summary>
	/// 閉じるボタンが押されたときの挙動
	/// </summary>
	public void OnClickClose() {
		
		//アニメーション中は無視して良い
		if (IsAnimationRunning) return;
		
		Sound.PlayCancelSE();
		StartCoroutine(Hide());

		// The close action runs as soon as the hide starts, not when it finishes.
		if( m_onCloseAction != null )
		{
			m_onCloseAction();
		}
	}

	/// <summary>
	/// 閉じるときに実行される関数を設定
	/// </summary>
	/// <param name="on_close"></param>
	public void SetOnCloseSubMenu( Action on_close )
	{
		m_onCloseAction = on_close;
	}

	/// <summary>
	/// 情報の更新
	/// </summary>
	public virtual void UpdateLockInfo(){
		updateCloseButtonEnable ();
	}

	/// <summary>
	/// バッジの情報の更新
	/// </summary>
	public virtual void UpdateBadgeInfo(){
	}
	
	/// <summary>
	/// 演出待機
	/// </summary>
	/// <returns>The tween.</returns>
	protected IEnumerator waitTween() {
		var tweens = GetComponents<iTween>();
		yield return StartCoroutine(waitTween(tweens));
	}
	
	/// <summary>
	/// 演出待機
	/// </summary>
	/// <returns>The tween.</returns>
	protected IEnumerator waitTween(iTween[] tweens) {
		// Waiting ends once every tween is destroyed, since a finished iTween removes its
		// component.
		if (tweens == null) yield break;
		while (tweens.Any(tween => tween != null)) {
			yield return null;
		}
	}

	/// <summary>
	/// OutButtonの無効設定を見て、閉じるボタンの状態を調整する
	/// </summary>
	private void updateCloseButtonEnable()
	{
		var tm = TutorialManager.GetInstance ();
		var disable_button = tm.IsButtonDisable ();

		// The close button is turned off while the tutorial disables buttons.
		e_CloseButton.enabled = !disable_button;
	}
	#endregion
}
