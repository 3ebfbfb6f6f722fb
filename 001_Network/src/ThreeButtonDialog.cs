/*
 * Shows a single three-button dialog from a Resources prefab, fading it in and out with an
 * Animator and destroying it after the fade-out. Show loads and caches the prefab, refuses to
 * create a second dialog while the static s_IsExistDialog flag is set, then instantiates a copy
 * and calls Init on it. Update drives a state machine: IN or OUT keeps playing the matching fade
 * until InAnimation advances it, OutAnimation ends the fade, and DESTROY removes the object.
 * Button clicks reach the caller's callback only after the fade-in has finished.
 */
using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------
// クラス定義:3ボタンダイアログ.
//----------------------------------------------
public class ThreeButtonDialog : MonoBehaviour
{
	/// <summary>
	/// The state starts at IN because that is the default value of m_state. The flow is IN,
	/// FADE_IN, NONE, and after a closing click OUT, FADE_OUT, DESTROY.
	/// </summary>
	private enum DialogState
	{
		IN = 0,
		FADE_IN = 1,
		OUT = 2,
		FADE_OUT = 3,
		NONE = 4,
		DESTROY = 5,
	}

	/// <summary>
	/// Receives the clicked index, or -1 for cancel; returning true starts the fade-out and
	/// returning false leaves the dialog open.
	/// </summary>
	public delegate bool ButtonClickCallback(int idx);

	public struct stThreeButtonDialogParam
	{
		public stThreeButtonDialogParam(string title, string info, string btn1, string btn2, string btn3, bool tapWait, ButtonClickCallback callback) : this()
		{
			this.callback = callback;
			this.title = title;
			this.info = info;
			this.btn1 = btn1;
			this.btn2 = btn2;
			this.btn3 = btn3;
			this.tapWait = tapWait;
		}

		public ButtonClickCallback callback { get; private set; }
		public string title { get; private set; }
		public string info { get; private set; }
		public string btn1 { get; private set; }
		public string btn2 { get; private set; }
		public string btn3 { get; private set; }
		public bool tapWait { get; private set; }
	}

	public Animator e_anim;
	private DialogState m_state;
	private stThreeButtonDialogParam m_param;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy or when the DESTROY state is handled; Show uses it to
	/// allow only one dialog at a time.
	/// </summary>
	public static bool s_IsExistDialog;
	private bool m_waitScreenTap;
	public GameObject e_ScreenButton;
	public Text e_textInfo;
	public Text e_textBtn1;
	public Text e_textBtn2;
	public Text e_textBtn3;

	private static ThreeButtonDialog s_prefab;

	void Awake()
	{
		s_IsExistDialog = true;
	}

	void OnDestroy()
	{
		s_IsExistDialog = false;
	}

	void Update()
	{
		if (m_state == DialogState.NONE)
		{
			return;
		}

		switch (m_state)
		{
			case DialogState.IN:
				// 画面タップ待ち中はフェードインしない
				if (m_waitScreenTap)
				{
					return;
				}
				e_anim.enabled = true;
				e_anim.Play("FadeInAlpha");
				break;
			case DialogState.OUT:
				e_anim.enabled = true;
				e_anim.Play("FadeOutAlpha");
				break;
			case DialogState.FADE_IN:
			case DialogState.FADE_OUT:
				break;
			case DialogState.DESTROY:
				m_state = DialogState.NONE;
				s_IsExistDialog = false;
				Destroy(gameObject);
				break;
		}
	}

	//----------------------------------------------
	// アニメーション開始時に呼ばれる.
	//----------------------------------------------
	public void InAnimation()
	{
		if (m_state == DialogState.IN)
		{
			m_state = DialogState.FADE_IN;
		}
		else if (m_state == DialogState.OUT)
		{
			m_state = DialogState.FADE_OUT;
		}
	}

	//----------------------------------------------
	// アニメーション終了時に呼ばれる.
	//----------------------------------------------
	public void OutAnimation()
	{
		if (m_state == DialogState.FADE_IN)
		{
			m_state = DialogState.NONE;
		}
		else if (m_state == DialogState.FADE_OUT)
		{
			m_state = DialogState.DESTROY;
		}
	}

	//----------------------------------------------
	// ダイアログを表示します.
	//----------------------------------------------
	public static void Show(stThreeButtonDialogParam param)
	{
		if (s_prefab == null)
		{
			s_prefab = Resources.Load<ThreeButtonDialog>("Common/Dialog/Prefab/ThreeButtonDialog");
		}

		if (s_IsExistDialog)
		{
			return;
		}

		Instantiate<ThreeButtonDialog>(s_prefab).Init(param).gameObject.SetActive(true);
	}

	public ThreeButtonDialog Init(stThreeButtonDialogParam param)
	{
		m_param = param;
		e_textInfo.text = param.info;
		e_textBtn1.text = param.btn1;
		e_textBtn2.text = param.btn2;
		e_textBtn3.text = param.btn3;
		m_waitScreenTap = param.tapWait;
		e_ScreenButton.SetActive(m_waitScreenTap);
		return this;
	}

	public void OnButtonClick(int idx)
	{
		if (m_state != DialogState.NONE)
		{
			return;
		}

		bool isClose = m_param.callback(idx);
		if (isClose)
		{
			m_state = DialogState.OUT;
		}
	}

	public void OnButtonClickCancel()
	{
		OnButtonClick(-1);
	}

	public void OnButtonClickScreen()
	{
		m_waitScreenTap = false;
		e_ScreenButton.SetActive(false);
	}
}
