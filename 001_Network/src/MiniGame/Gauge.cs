/*
 * Fills a bar image to a 0..1 fraction of the frame's width and swaps its sprite as the value
 * passes thresholds listed in eDialList, with a marker placed along the frame for each threshold.
 * The current threshold index only rises, by one step per SetVal call, until Reset returns it to
 * zero and reloads the first sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace MiniGame {
	[System.SerializableAttribute]
	public class DialImage {
		[RangeAttribute(0.0f, 1.0f)]
		public float		eDial = 0.0f;
		public string		eTexName = null;
		public GameObject	eDialImage = null;
	}

	public class Gauge : MonoBehaviour {

		public Image		eGaugeImage = null;
		public string		eResourcePath = string.Empty;
		public DialImage[]	eDialList = null;

		int m_currentState;
		int m_dialCount;
		float m_frameWidth;
		float m_frameHeight;

		RectTransform m_gaugeTrans = null;


		public int AchieveState {
			get { return m_currentState; }
		}


		// Use this for initialization
		void Awake () {

			m_dialCount = eDialList.Length;

			RectTransform frameRectTransform = this.gameObject.GetComponent<RectTransform>();
			m_frameWidth = frameRectTransform.rect.width;
			m_frameHeight = frameRectTransform.rect.height;

			m_gaugeTrans = eGaugeImage.gameObject.GetComponent<RectTransform>();

			Reset();
		}

		void Start () {
			
			for(int i = 0; i < m_dialCount; i++  ) {
				
				GameObject dialObj = eDialList[i].eDialImage;
				if( dialObj != null ) {
					
					// A marker's x is its threshold times the frame width; for example, 0.5 on a
					// 300-wide frame gives 150.
					float pos = m_frameWidth * eDialList[i].eDial;
					RectTransform dialTrans = dialObj.GetComponent<RectTransform>();
					dialTrans.localPosition = new Vector2( pos, 0.0f );
				}

			}

		}
		
		public void SetVal(float _val) {
			m_gaugeTrans.sizeDelta = new Vector2(m_frameWidth * _val, m_frameHeight );

			int nextState = m_currentState + 1;
			// Only the next threshold is tested. Jumping from 0.1 to 0.9 past thresholds 0.5 and
			// 0.8 advances one state now and the next one on a later call.
			if (nextState < m_dialCount) {
				if (_val >= eDialList[nextState].eDial) {
					m_currentState = nextState;
					this.ChangeTexture();
				}
			}
		}		

		void ChangeTexture() {
			if (m_currentState < m_dialCount) {
				string sprPath = this.eResourcePath + eDialList[m_currentState].eTexName;
				Sprite spr = Resources.Load<Sprite>(sprPath);
				eGaugeImage.sprite = spr;
			}
		}


		public virtual void Reset() {
			m_currentState = 0;
			this.ChangeTexture();
			m_gaugeTrans.sizeDelta = new Vector2(0.0f, m_frameHeight );
		}


	}
}
