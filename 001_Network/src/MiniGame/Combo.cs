/*
 * Holds a combo count and shows its text and image only while the count is above one. Init and
 * Reset write the count through a localised format string that is fetched once, while Add writes
 * the bare number.
 */
using UnityEngine;
using UnityEngine.UI;


namespace MiniGame {
	public class Combo : MonoBehaviour {

		public Text eComboText;
		public Image eComboImage;

		private int m_combo_count = 0;

		public int mComboCount {
			get { return m_combo_count; }
			private set { m_combo_count = value; }
		}

		private string m_format = null;
		protected string mFormat {
			get { if (m_format == null) { m_format = TextDataManager.Change("MSG_MINIGAME_T_COMBONUM"); } return m_format; }
			set { m_format = value; }
		}

		protected virtual void Start() {
			this.eComboText.text = m_combo_count.ToString();
		}

		public void Init( int count ) {
			m_combo_count = count;
			this.mComboCount = count;
			this.eComboText.text = string.Format(this.mFormat, m_combo_count.ToString());
		}

		public void Add( int count ) {
			m_combo_count += count;

			int n = m_combo_count;
			// The stored count keeps growing; only the displayed value stops at 99.
			if (n >= 100) n = 99;	//　すみません。応急処置です。
			eComboText.text = n.ToString();
		}

		public virtual void Reset() {
			m_combo_count = 0;
			this.eComboText.text = string.Format(this.mFormat, m_combo_count.ToString()); 
		}

		public virtual void Update() {
			if( m_combo_count > 1 ) {
				eComboText.enabled = true;
				eComboImage.enabled = true;
			} else {
				eComboText.enabled = false;
				eComboImage.enabled = false;
			}
		}

	}

}
