/*
 * Sends queued server messages one at a time from Unity's per-frame Update. The next message is
 * dequeued only once the current one has left the SENDING state. Run and Stop only turn this loop
 * on and off and leave the queue as it is.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サーバへのメッセージを順番に一つずつ送るキュー（前のメッセージの応答が来てから次を送る）
/// </summary>
public class MessageQueue : MonoBehaviour
{
	private Queue<Network.Message> m_queue = new Queue<Network.Message>();
	private Network.Message m_current;
	private bool m_isRunning;

	public void Enqueue( Network.Message message )
	{
		m_queue.Enqueue( message );
	}

	public void Run()
	{
		m_isRunning = true;
	}

	public void Stop()
	{
		m_isRunning = false;
	}

	void Update()
	{
		if( !m_isRunning )
		{
			return;
		}
		// 送信中のメッセージの応答待ち
		if( m_current != null && m_current.state == Network.Message.State.SENDING )
		{
			return;
		}
		// Any state other than SENDING counts as finished, so a failed message also lets the next
		// one go.
		m_current = null;
		if( m_queue.Count > 0 )
		{
			m_current = m_queue.Dequeue();
			m_current.Send();
		}
	}
}
