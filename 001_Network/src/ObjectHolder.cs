/*
 * Keeps Unity objects under a key of three ints, with the most recently added or fetched entry at
 * the front of a linked list. When a maximum count is set and reached, the entry at the back is
 * the one that gets replaced.
 */
using UnityEngine;
using System.Collections.Generic;


public class ObjectHolder {
	private struct Holder {
		public int m_id0;
		public int m_id1;
		public int m_id2;
		public UnityEngine.Object m_object;
		public Holder(UnityEngine.Object obj, int id0, int id1, int id2) {
			m_object = obj;
			m_id0 = id0;
			m_id1 = id1;
			m_id2 = id2;
		}

		public bool EqualHolder(int id0, int id1, int id2) {
			return (m_id0 == id0) && (m_id1 == id1) && (m_id2 == id2);
		}

		public override string ToString() {
			return string.Format("[{0},{1},{2},{3}]", m_object==null ? "null" : m_object.name,m_id0,m_id1,m_id2);
		}
	}

	/// <summary>
	/// Ordered from most to least recently used. The keys are not unique: adding the same triple
	/// again puts a second entry at the front.
	/// </summary>
	private LinkedList<Holder>	m_holders;
	private int					m_maxCount;

	public ObjectHolder(int maxCount = 0) {
		m_maxCount = maxCount;
		m_holders = new LinkedList<Holder>();
	}

	public void Clear() {
		m_holders.Clear();
	}

	/// <summary>
	/// Scans from the front, so with duplicate keys the newest matching entry wins. A hit moves
	/// that node to the front so it is evicted last. A miss returns null and changes nothing.
	/// </summary>
	public Object GetObject(int id0,int id1 = 0,int id2 = 0) {
		Object obj = null;
		for (LinkedListNode<Holder> node = m_holders.First; node != null; node = node.Next) {
			if (node.Value.EqualHolder(id0,id1,id2)) {
				m_holders.Remove(node);
				m_holders.AddFirst(node);
				obj = node.Value.m_object;
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// A maxCount of 0 means there is no limit. When full, the last node is unlinked, refilled with
	/// the new holder and relinked at the front, so the count stays at maxCount.
	/// </summary>
	public void AddObject(UnityEngine.Object obj,int id0,int id1 = 0,int id2 = 0) {
		var holder = new Holder(obj,id0,id1,id2);
		LinkedListNode<Holder> node = null;
		if (m_maxCount == 0 || m_holders.Count < m_maxCount) {
			node = new LinkedListNode<Holder>(holder);
		} else {
			node = m_holders.Last;
			m_holders.RemoveLast();
			node.Value = holder;
		}
		m_holders.AddFirst(node);
	}
}
