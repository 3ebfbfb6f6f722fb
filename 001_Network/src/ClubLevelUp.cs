/*
 * Shows the club level-up effect for eShowTime seconds from Unity's Start coroutine, then passes
 * itself to the callback.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// クラブレベルアップの演出：表示し終えたらコールバックを呼ぶ
/// </summary>
public class ClubLevelUp : MonoBehaviour
{
	public delegate void Callback(ClubLevelUp instance);

	// 演出の表示時間（秒）
	public float eShowTime = 2.0f;

	private Callback m_callback;

	public void SetCallback(Callback _callback)
	{
		m_callback = _callback;
	}

	IEnumerator Start()
	{
		yield return new WaitForSeconds(eShowTime);
		// A callback set after the wait ends is never called, and with none set the effect simply
		// stays.
		if (m_callback != null)
		{
			m_callback(this);
		}
	}
}
