/*
 * Holds a finished flag and two optional no-argument callbacks for one animation: OnAnimationStart
 * clears m_IsFinish and then fires the start callback, and OnAnimationFinish sets it and then
 * fires the finish callback. Both setters return this, so they can be chained, and passing null
 * turns that notification off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <para>タイムラインはエディターを使うので別スクリプトにします</para>
/// </summary>
public class AnimationControler : MonoBehaviour {
	/// <summary>アニメーション開始時に通知が必要な場合</summary>
	public delegate void OnAnimationStartCallback();
	OnAnimationStartCallback m_onAnimationStartCallback = null;
	/// <summary>アニメーション終了時に通知が必要な場合</summary>
	public delegate void OnAnimationFinishCallback();
	OnAnimationFinishCallback m_onAnimationFinishCallback	= null;
	/// <summary>アニメーションが終了したか</summary>
	public bool m_IsFinish				= false;
	// アニメーション開始時処理
	public void OnAnimationStart(){
		m_IsFinish = false;
		if (m_onAnimationStartCallback != null) {
			m_onAnimationStartCallback();
		}
	}
	// アニメーション終了時処理
	public void OnAnimationFinish(){
		// The flag is set before the callback runs, so a finish callback that reads m_IsFinish
		// already sees true.
		m_IsFinish = true;
		if (m_onAnimationFinishCallback != null) {
			m_onAnimationFinishCallback();
		}
	}
	/// <summary>開始コールバック設定</summary>
	public AnimationControler SetOnAnimationStartCalback( OnAnimationStartCallback onStart ){
		m_onAnimationStartCallback = onStart;
		return this;
	}
	/// <summary>終了コールバック設定</summary>
	public AnimationControler SetOnAnimationFinishCalback( OnAnimationFinishCallback onFinish ){
		m_onAnimationFinishCallback = onFinish;
		return this;
	}
}
