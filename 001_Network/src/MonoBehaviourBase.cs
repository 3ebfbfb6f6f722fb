/*
 * Gives Unity components cached gameObject and transform references. Each property reads the Unity
 * accessor on first use, or again whenever the cached reference compares equal to null, and then
 * reuses it.
 */
using UnityEngine;

/// <summary>
/// 画面部品の基底クラス
/// </summary>
public class MonoBehaviourBase : MonoBehaviour
{
	private GameObject m_cachedG;
	private Transform m_cachedT;

	/// <summary>自身の gameObject（一度引いたものを使い回す）</summary>
	public GameObject CachedG
	{
		get
		{
			if (m_cachedG == null)
			{
				m_cachedG = gameObject;
			}
			return m_cachedG;
		}
	}

	/// <summary>自身の transform（一度引いたものを使い回す）</summary>
	public Transform CachedT
	{
		get
		{
			if (m_cachedT == null)
			{
				m_cachedT = transform;
			}
			return m_cachedT;
		}
	}
}
