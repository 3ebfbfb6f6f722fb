using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class AgreementWindow : MonoBehaviour
{
	/*
	 *  メンバ　
	 */
	public ScrollRect eScroll;
	public Text eTitleText;
	public Text eDocumentText;
	public Text eAgreementText;
	public GameObject eCanvas;
	public Text eYexText;
	public Text eNoText;
	public GameObject	e_TextPrefab;

	private STATE mState = STATE.INIT;

	// 結果判定用　外部から変更する分定義
	public enum RESULT
	{
		NONE = 0,
		OK = 1,
		CANCEL = 2,
	}
	[HideInInspector] public AgreementWindow.RESULT mResult = RESULT.NONE;

	public enum STATE
	{
		INIT = 0,
		IN,
		WAIT,
		OUT,
	}

	private List<Text>			m_textList = new List<Text>();
	private List<RectTransform>	m_textRectTransformList = new List<RectTransform>();
	/*
	 *  初期化
	 */
	void Awake ()
	{
	}

	/*
	 *  初期化2
	 */
	void Start ()
	{
		SetInit();
	}
	private void OnEnable()
	{
		// 戻るボタンでウィンドウを閉じる設定
#if UNITY_ANDROID
		BackButtonManager.Instance.AddList(gameObject, false);
#endif
	}

	void OnDisable()
	{
		// 戻るボタンでウィンドウを閉じる設定の削除
#if UNITY_ANDROID
		BackButtonManager.Instance.DeleteList(gameObject);
#endif
	}

	public void SetInit()
	{
		eCanvas.SetActive(true);

		mResult = RESULT.NONE;
		mState = STATE.INIT;

		string YayoiTitleStr = TextDataManager.Change("MSG_TITLE_01_01");

		if (eTitleText != null)
		{
			eTitleText.text = TextDataManager.Change("MSG_USERPOLICY_T_TITLE");
		}
		if (eYexText != null)
		{
			eYexText.text = TextDataManager.Change("MSG_USERPOLICY_B_AGREE");
		}
		if (eNoText != null)
		{
			eNoText.text = TextDataManager.Change("MSG_USERPOLICY_B_DISAGREE");
		}

		// 使用許諾契約書 本文
		eDocumentText.text = TextDataManager.HyphenationString(string.Format(TextDataManager.Change("MSG_USERPOLICY_T_TEXT"), YayoiTitleStr), eDocumentText.gameObject);
		// 使用許諾契約書 本文
		DataBase.ManagerBase<UseAgreementDataManager, UseAgreementData>.Instance.Load();
		List<string> useAgreementList = UseAgreementDataManager.GetStrList();

		int totalAgreementCnt = useAgreementList.Count;
		int agreementIndex = 0;
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < m_textList.Count; i++)
		{
			Text text = m_textList[i];
			Destroy(text.gameObject);
		}
		m_textList.Clear();
		m_textRectTransformList.Clear();
		float posY = 0;
		// 見出しの生成
		GameObject pre = Instantiate(e_TextPrefab) as GameObject;
		Text text01 = pre.GetComponent<Text>();
		sb.Append("\n");
		sb.Append(TextDataManager.Change("MSG_USERPOLICY_T_INSIDETITLE"));
		sb.Append("\n");
		sb.Append("\n");
		text01.text = TextDataManager.HyphenationString(sb.ToString(), text01.gameObject);
		m_textList.Add(text01);

		RectTransform rt = pre.GetComponent<RectTransform>();
		m_textRectTransformList.Add(rt);
		pre.transform.SetParent(eScroll.content.transform, false);
		rt.sizeDelta = new Vector2(rt.sizeDelta.x, text01.preferredHeight);
		rt.anchoredPosition3D = new Vector3(rt.anchoredPosition3D.x, -posY, 0);
		posY += text01.preferredHeight;

		for (int i = 0; i < useAgreementList.Count; i++)
		{
			string str = useAgreementList[i];

			// 項目
			GameObject pre2 = Instantiate(e_TextPrefab) as GameObject;
			Text text = pre2.GetComponent<Text>();

			agreementIndex++;
			sb = new StringBuilder();
			sb.Append(str);

			if (agreementIndex == totalAgreementCnt)
			{
				sb.Append("\n");
			}
			
			text.text = TextDataManager.HyphenationString(sb.ToString(), text.gameObject);
			m_textList.Add(text);

			RectTransform rt2 = pre2.GetComponent<RectTransform>();
			m_textRectTransformList.Add(rt2);
			pre2.transform.SetParent(eScroll.content.transform, false);

			rt2.sizeDelta = new Vector2(rt2.sizeDelta.x, text.preferredHeight);
			rt2.anchoredPosition3D = new Vector3(rt2.anchoredPosition3D.x, -posY, 0);
			posY += text.preferredHeight;
		}

		eAgreementText.gameObject.SetActive(false);
	}

	/*
	 *  アップデート
	 */
	void Update ()
	{
		switch (mState)
		{
			case STATE.INIT:
				mState = STATE.IN;
				eCanvas.SetActive(true);
				break;

			case STATE.IN:
				RectTransform rtc = (RectTransform)eScroll.content.GetComponent<RectTransform>();
				float posY = 0f;
				for (int i = 0; i < m_textList.Count; i++)
				{
					Text text = m_textList[i];
					RectTransform rt = m_textRectTransformList[i];

					rt.sizeDelta = new Vector2(rt.sizeDelta.x, text.preferredHeight);
					rt.anchoredPosition3D = new Vector3(rt.anchoredPosition3D.x, -posY, 0);
					posY += text.preferredHeight;
				}
				
				rtc.sizeDelta = new Vector2(rtc.sizeDelta.x, posY + 1.0f);
				rtc.anchoredPosition = new Vector2(rtc.anchoredPosition.x, 0f);

				// 移動ベクトルの初期化
				eScroll.velocity = new Vector2(0f, 0f);

				mState = STATE.WAIT;
				break;
				
			case STATE.WAIT:
#if UNITY_ANDROID
				BackButtonManager.Instance.BackButtonProc(this.gameObject, delegate(){OnButtonClickCancel();});
#endif
				break;

			case STATE.OUT:
				break;
		}
	}

	private void Destroy ()
	{
		for (int i = 0; i < m_textList.Count; i++)
		{
			Text text = m_textList[i];
			Destroy(text.gameObject);
		}
		m_textList.Clear();
		m_textRectTransformList.Clear();
	}

	/*
	 *  OKボタンクリック
	 */
	public void OnButtonClickOk ()
	{
		Sound.PlayDecideSE();

		mState = STATE.OUT;
		mResult = RESULT.OK;
		Destroy();
		gameObject.SetActive(false);
		eCanvas.SetActive(false);
	}

	/*
	 *  CANCELボタンクリック
	 */
	public void OnButtonClickCancel ()
	{
		Sound.PlayCancelSE();

		mState = STATE.OUT;
		mResult = RESULT.CANCEL;
		eCanvas.SetActive(false);

		string YayoiTitleStr = TextDataManager.Change("MSG_TITLE_01_01");
		string wariTxt = string.Empty;
		wariTxt = string.Format(TextDataManager.Change("MSG_NOTAGREE_D_001"), YayoiTitleStr);

		DialogManager.mInstance.CallAppliDialogBase(wariTxt, BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
		{
			gameObject.SetActive(false);
		}, true);
	}
}
