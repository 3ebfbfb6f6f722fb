/*
 * Captures the flagged local position, scale and Graphic color in Awake and writes them back each
 * time the object is enabled, or whenever Revert is called. Changes made by animations while the
 * object was shown are undone on re-show. The flags choose which values are stored and restored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 初期化情報を持っている
/// </summary>
public class ParamCache : MonoBehaviour
{
	private Transform m_cachedTransform;

	private Graphic m_cachedGraphic;

	public bool e_IsScale;

	public bool e_IsPosition;

	public bool e_IsColor;

	private Vector3 m_cachedScale;

	private Vector3 m_cachedPosition;

	private Color m_cachedColor;

	private void Awake()
	{
		cacheTransformIfNeed();
		cacheGrapicIfNeed();
	}

	private void cacheTransformIfNeed()
	{
		if (e_IsPosition || e_IsScale)
		{
			m_cachedTransform = GetComponent<Transform>();
			if (e_IsPosition)
			{
				m_cachedPosition = m_cachedTransform.localPosition;
			}
			if (e_IsScale)
			{
				m_cachedScale = m_cachedTransform.localScale;
			}
		}
	}

	private void cacheGrapicIfNeed()
	{
		if (e_IsColor)
		{
			m_cachedGraphic = GetComponent<Graphic>();
			if (m_cachedGraphic == null)
			{
				// Without a Graphic, no color is cached and Revert skips color.
				return;
			}
			m_cachedColor = m_cachedGraphic.color;
		}
	}

	private void OnEnable()
	{
		Revert();
	}

	/// <summary>
	/// Restores the values captured in Awake, not values from any later time.
	/// </summary>
	public void Revert()
	{
		if (e_IsPosition)
		{
			m_cachedTransform.localPosition = m_cachedPosition;
		}
		if (e_IsScale)
		{
			m_cachedTransform.localScale = m_cachedScale;
		}
		if (e_IsColor && m_cachedGraphic != null)
		{
			m_cachedGraphic.color = m_cachedColor;
		}
	}
}
