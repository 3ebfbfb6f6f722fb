/*
 * Fades a UI element's alpha with an iTween value tween. Play applies the start value, then iTween
 * calls onUpdateAlpha with each interpolated value and onCompleteAlpha at the end, which fires
 * e_OnComplete. setAlpha writes to a CanvasGroup if the object has one, otherwise to a Graphic's
 * color. Start calls Play on its own when e_IsPlayAutomatically is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// アルファアニメーションヘルパー
/// </summary>
public class AlphaAnimationHelper : MonoBehaviour
{
	public bool    e_IsPlayAutomatically = true;

	public float   e_From;
	public float   e_To;
	public float   e_Time;
	public float   e_Delay;

	public iTween.EaseType e_EaseType = iTween.EaseType.linear;
	public iTween.LoopType e_LoopType;

	public UnityEvent e_OnComplete;

	private bool        m_isInit;
	private CanvasGroup m_canvasGroup;
	private Graphic     m_graphic;

	//============================================================================
	// Monobehaviourメソッド.
	//============================================================================

	private void Awake ()
	{
		initIfNeed( );
	}

	/// <summary>
	/// Caches the CanvasGroup and Graphic on this object. Play calls it too, so the caches are
	/// filled whenever Play runs.
	/// </summary>
	private void initIfNeed ()
	{
		if( m_isInit )
		{
			return;
		}

		m_canvasGroup = GetComponent<CanvasGroup>();
		m_graphic     = GetComponent<Graphic>();

		if( m_canvasGroup == null &&
			m_graphic     == null )
		{
			return;
		}
	}
	private void Start ()
	{
		if( e_IsPlayAutomatically )
		{
			Play( );
		}
	}

	//============================================================================
	// メソッド.
	//============================================================================

	/// <summary>
	/// アニメーション::再生.
	/// </summary>
	public void Play ()
	{
		initIfNeed( );

		// The start value is applied at once, so the element does not keep its old alpha while
		// e_Delay runs.
		setAlpha( e_From );

		Hashtable t_hash  = new Hashtable();
		
		t_hash.Add("from"     , e_From );
		t_hash.Add("to"       , e_To );
		t_hash.Add("time"     , e_Time );
		t_hash.Add("delay"    , e_Delay );
		t_hash.Add("easeType" , e_EaseType );
		t_hash.Add("looptype" , e_LoopType );

		// These are method names looked up on this gameObject, so renaming onUpdateAlpha or
		// onCompleteAlpha stops the callbacks.
		t_hash.Add("onupdate" , "onUpdateAlpha");
		t_hash.Add("oncomplete" , "onCompleteAlpha");
		
		iTween.ValueTo( gameObject , t_hash );
	}

	//============================================================================
	// 内部メソッド.
	//============================================================================

	private void setAlpha ( float alpha )
	{
		// A CanvasGroup wins over a Graphic. With neither component, the call does nothing.
		if( m_canvasGroup != null )
		{
			m_canvasGroup.alpha = alpha;
		}
		else
		if( m_graphic != null )
		{
			Color t_color   = m_graphic.color;
			t_color.a       = alpha;
			m_graphic.color = t_color;
		}
	}

	//============================================================================
	// メッセージ通知.
	//============================================================================

	private void onUpdateAlpha ( float alpha )
	{
		setAlpha( alpha );
	}

	private void onCompleteAlpha ()
	{
		if( e_OnComplete == null )
		{
			return;
		}

		e_OnComplete.Invoke( );
	}
}
