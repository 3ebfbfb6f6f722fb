/*
 * Keeps items in a ring buffer tracked by a head index and a count. When the buffer is full, it
 * doubles the capacity and unrolls the items so they start at index 0.
 */
namespace System.Collections.Generic
{
	/// <summary>
	/// 両端キュー（NumSelectWindow の表示スロットの回転に使う）。
	/// リングバッファで前後どちらにも出し入れでき、Get は先頭からの位置で読む
	/// </summary>
	public class Deque<T>
	{
		private T[] m_buffer = new T[8];
		private int m_head;
		private int m_count;

		public int Count
		{
			get { return m_count; }
		}

		public void Clear()
		{
			Array.Clear(m_buffer, 0, m_buffer.Length);
			m_head = 0;
			m_count = 0;
		}

		public void AddFront(T item)
		{
			grow();
			// Steps the head back with wraparound: with 8 slots, head 0 becomes 7.
			m_head = (m_head + m_buffer.Length - 1) % m_buffer.Length;
			m_buffer[m_head] = item;
			m_count++;
		}

		public void AddBack(T item)
		{
			grow();
			m_buffer[(m_head + m_count) % m_buffer.Length] = item;
			m_count++;
		}

		public T RemoveFront()
		{
			// On an empty deque, Get throws ArgumentOutOfRangeException before any field changes,
			// so both removes leave the deque untouched.
			T item = Get(0);
			// The vacated slot is reset to default, so the buffer keeps no reference to the
			// removed item.
			m_buffer[m_head] = default(T);
			m_head = (m_head + 1) % m_buffer.Length;
			m_count--;
			return item;
		}

		public T RemoveBack()
		{
			T item = Get(m_count - 1);
			m_buffer[(m_head + m_count - 1) % m_buffer.Length] = default(T);
			m_count--;
			return item;
		}

		public T Get(int index)
		{
			if (index < 0 || index >= m_count)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			return m_buffer[(m_head + index) % m_buffer.Length];
		}

		private void grow()
		{
			if (m_count < m_buffer.Length)
			{
				return;
			}
			T[] buffer = new T[m_buffer.Length * 2];
			for (int i = 0; i < m_count; i++)
			{
				buffer[i] = m_buffer[(m_head + i) % m_buffer.Length];
			}
			m_buffer = buffer;
			m_head = 0;
		}
	}
}
