/*
 * Shows lives as paired icons in eLifeObject and eBaseObject, whose count is fixed in Awake.
 * m_currentLife indexes the highest lit icon, and SetLife lights icons up to it. AddLife hides or
 * shows icons as that index moves. In timer mode AddLife does nothing and game over depends on the
 * time from Init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame
{
	//! LIFE管理
	public class Life : MonoBehaviour {
		public Image[] eLifeObject;
		public Image[] eBaseObject;
		int m_lifeNum;		// ライフオブジェクトの数
		/// <summary>
		/// Zero-based index of the last remaining life. Losing the last one takes it to -1.
		/// </summary>
		int m_currentLife;
		#region MonoBehaviour method
		void Awake ()
		{
			m_lifeNum = eLifeObject.Length;
		}
		// Use this for initialization
		void Start () {
		}
		#endregion

		#region Init
		bool m_timerFlag = false;
		float m_timer;
		//! 初期化メソッド
		public void Init(bool _timer, float _time){
			m_timerFlag = _timer;
			m_timer = _time;
		}
		#endregion
		#region Life
		//! GameOver条件
		public bool IsGameOver(){
			if(m_timerFlag){
				return m_timer <= 0.0f ? true : false;
			}
			// With 3 icons, full life is index 2, and three single losses reach -1, which means
			// game over.
			return m_currentLife < 0 ? true : false;
		}
		//! ライフの加算
		public void AddLife(int _add){
			if(m_timerFlag)
				return;
			// A loss hides only the life icon at the current index and leaves its base icon shown.
			if(_add < 0 && m_currentLife >= 0 && m_currentLife < eLifeObject.Length){
				eLifeObject[m_currentLife].gameObject.SetActive(false);
			}
			int prev = m_currentLife;
			m_currentLife += _add;
			// A gain shows icons from the old index + 1 up to the new one, within the array. For
			// example, index 0 plus 2 shows icons 1 and 2.
			for(int i = Mathf.Max(prev + 1, 0); i <= m_currentLife && i < eLifeObject.Length; ++i){
				eLifeObject[i].gameObject.SetActive(true);
				eBaseObject[i].gameObject.SetActive(true);
			}
		}

		public void SetLife(int startlife=0)
		{
			m_currentLife = m_lifeNum - 1;
			// A startlife outside 1..m_lifeNum-1 gives full life. With 4 icons, startlife 2 gives
			// index 1 and lights icons 0 and 1.
			if (startlife > 0 && startlife < m_lifeNum) {
				m_currentLife = startlife - 1;
			}
			for (int i = 0; i < m_lifeNum; ++i) {
				bool active = i <= m_currentLife ? true : false;
				eLifeObject[i].gameObject.SetActive(active);
				eBaseObject[i].gameObject.SetActive(active);
			}
		}
		#endregion

		#region Reset
		//! リセットメソッド.
		public void Reset(){
			SetLife();
		}
		#endregion
	}
}
