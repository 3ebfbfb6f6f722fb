/*
 * Tracks stamina and draws it as a bar whose width is the full width times the shown stamina over
 * eStaminaBase. The shown value trails the real one, stepping down by eReducedCount per frame.
 */
using UnityEngine;

namespace MiniGame {
	public class HardChaserStamina : MonoBehaviour {

		public GameObject eGauge;

		// スタミナ基本値
		public int eStaminaBase;
		public int eStamina;
		public int eStaminaDisp;
		public int eReducedCount = 1;	// 最大値-最小値を何フレームで減らすか

		// ゲージのサイズ
		private float m_gauge_size;

		// Use this for initialization
		void Start () {
			// The full width is captured only here, so a GaugeChange that runs before Start sizes
			// the bar to zero.
			if( m_gauge_size == 0 ) {
				RectTransform rt = eGauge.GetComponent< RectTransform >();
				m_gauge_size = rt.sizeDelta.x;
			}
		}

		public void Init() {
			this.Reset();
		}

		// Update is called once per frame
		public void Update () {
			// ゲージを減らす処理か、なんか
			int old = eStaminaDisp;
			
			// The shown value only falls; if eStamina rises above it, the bar stays put until
			// Reset.
			if( eStaminaDisp > eStamina ) {
				eStaminaDisp -= eReducedCount;
				if( eStaminaDisp <= eStamina ) {
					eStaminaDisp = eStamina;
				}
			}

			if( old != eStaminaDisp ) {
				GaugeChange();
			}

		}

		// eStaminaのサイズを表示する
		private void GaugeChange() {
			RectTransform gr = eGauge.GetComponent< RectTransform >();
			float per = (float)eStaminaDisp / (float)eStaminaBase;
			float w = m_gauge_size*per;
			float h = gr.sizeDelta.y;
			gr.sizeDelta = new Vector2( w, h );
		}

		// ハードチェーサトップから遷移してきた時に初期化に呼んでね
		public void Reset(){

			eStamina = eStaminaBase;
			eStaminaDisp = eStamina;

			GaugeChange();
		}


		public int SubStamina(int point){
			
			if( eStamina > 0 ){
				eStamina -= point;
				// Clamped at zero; for example, 5 minus 8 leaves 0.
				if( eStamina < 0 ) eStamina = 0;
			}

			return eStamina;
		}



		public int GetStamina() {
			return eStamina;
		}
	}

}
