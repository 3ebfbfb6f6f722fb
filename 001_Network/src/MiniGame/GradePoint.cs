/*
 * Shows a point value in a text label through a localised format string that is fetched once, on
 * first use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame {
	public class GradePoint : MonoBehaviour {

		public Text eText = null;

		private string m_format = null;
		protected string format {
			get { if (m_format == null) { m_format = TextDataManager.Change("MSG_MINIGAME_T_GETPOINT"); } return m_format; }
		}

		public void Init() {
		}

		public void SetPoint( int point ) {
			if( eText != null ) {
				string str = string.Format(format, point.ToString() );
				eText.text = str;
			}
		}

		public void Reset() {
		}

	}
}
