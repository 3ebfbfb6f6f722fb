/*
 * Shows a message in a scrolling pane and closes on OK or return, running the stored callback only
 * on OK. CallRegulationWindow puts a leading newline before the text, keeps the callback,
 * activates the object and then fits the text to the mask size captured in Awake. Vertical
 * scrolling and its scrollbar are turned on only when the text is taller than the mask. OnEnable
 * registers the object with BackButtonManager so Update can route the device back button to
 * OnClickReturn, and Close unregisters it before hiding.
 */
using UnityEngine;
using UnityEngine.UI;


namespace FormationMenu
{
	public class RegulationWindow : MonoBehaviour
	{
		public Text			eMessage;
		public GameObject	eScrollRect;
		public GameObject	eMask;
		public GameObject   eWindowScrollbar;

		/// <summary>
		/// The mask's size from Awake serves as the visible area: the text is never made wider than
		/// it, and taller text scrolls.
		/// </summary>
		private float		m_textWidth;
		private float		m_textHeight;

		public delegate void CallbackFunc();
		private CallbackFunc m_cbb;

		void Awake ()
		{
			RectTransform rt = eMask.GetComponent<RectTransform>();
			Vector2 size = rt.sizeDelta;
			m_textWidth = size.x;
			m_textHeight = size.y;
		}

		void OnEnable () {
			BackButtonManager.Instance.AddList(gameObject,false);
		}

		public void CallRegulationWindow ( string _str, CallbackFunc _cbb)
		{
			//表示前に改行挿入しとく.
			string msg = "\n";
			msg += _str;
			if(eMessage != null ) {
				eMessage.text = msg;
			}
			m_cbb = _cbb;
			// Runs after the window is shown, so that Awake has read the mask's size on the first call.
			gameObject.SetActive(true);
			adjustMessage();
		}

		private void adjustMessage()
		{
			RectTransform rt = eMessage.GetComponent<RectTransform>();
			Vector2 size = rt.sizeDelta;
			if(size.x > m_textWidth ) {
				size.x = m_textWidth;
			}
			size.y = eMessage.preferredHeight;
			rt.sizeDelta = size;

			ScrollRect sr = eScrollRect.GetComponent<ScrollRect>();
			//見えているサイズより大きくなったら上下スクロールをtrueに.
			if(sr != null && size.y > m_textHeight) {
                sr.vertical = true;
                eWindowScrollbar.SetActive (true);
			}else {
                sr.vertical = false;
                eWindowScrollbar.SetActive (false);
			}
		}

		private void Update () {
			//	iPhoneXの戻るデバイスボタンプロ.
			BackButtonManager.Instance.BackButtonProc(gameObject,OnClickReturn);
		}

		public void OnClickOk ()
		{
			Sound.PlayDecideSE();
			if(m_cbb != null) {
				m_cbb();
			}
			Close();
		}

		public void OnClickReturn ()
		{
			Sound.PlayCancelSE();
			Close();
		}

		public void Close()
		{
			BackButtonManager.Instance.DeleteList(gameObject);
			gameObject.SetActive(false);
		}
	}
}
