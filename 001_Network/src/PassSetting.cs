/*
 * Runs a singleton dialog where the user sets a password for moving the account to another device.
 * The prefab is loaded from Resources on first access to Instance. Start fills the labels and
 * sizes the scrollable description. OnClickOk first checks the entered text locally. Only when
 * that check passes does it send a SaveUserPassword request, whose response is handled in
 * callbackMessage. That handler either shows the saved password or shows one of several error
 * dialogs, and closeDialog clears the field, hides the window and unregisters it from back-button
 * handling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class PassSetting : MonoBehaviour {
	// ========================================================================
	/* メンバ変数 */
	public GameObject		e_SettingWindow;	/* 警告ダイアログ */
	public InputField		e_InputField;		/* 入力フィールド */
	public RectTransform	e_RectTransform;	/* スクロールRectTransform */
	public ScrollRect		e_ScrollRect;		/* スクロールRect */
	public Scrollbar		e_Scrollbar;		/* スクロールバー */

	private enum TextList{
		HEAD_LINE = 0,				/* 監督PW管理 */
		DESCRIPTION,				/* 監督PW変更 */
		SUB_HEAD_LINE_SUPERVISER,	/* 監督 */
		SUB_HEAD_LINE_PASSWORD,		/* パスワード */
		ID,							/* ユーザーID */
		BUTTON_OK,					/* 変更 */
		BUTTON_CLOSE,				/* 戻る */
		ATTENTION,					/* 注意 */
		SUB_TITLE,					/* サブタイトル */
		ALL
	};
	/// <summary>
	/// The array is indexed by the TextList values, and ALL gives its length. Start writes every
	/// entry without a null check; only the DESCRIPTION resize is guarded.
	/// </summary>
	public	Text[]			e_TextList = new Text[(int)TextList.ALL];	/* テキスト */

	// ========================================================================
	/* インスタンスへのアクセス方法 */
	private static PassSetting	m_instance = null;
	private static readonly string	PREFAB_NAME = "Common/Others/PassSetting";

	/// <summary>
	/// Instantiates the prefab and keeps its PassSetting component. It does nothing when an
	/// instance already exists, and leaves m_instance null if the load yields no GameObject.
	/// </summary>
	public static void CreateInstance()
	{
		if(m_instance == null){
			GameObject	cloneObj = Instantiate(Resources.Load(PREFAB_NAME)) as GameObject;
			if(cloneObj != null){
				m_instance	=	cloneObj.GetComponent<PassSetting>();
			}
		}
	}

	public static void DeleteInstance()
	{
		if(m_instance != null){
			Destroy(m_instance.gameObject);
			m_instance	=	null;
		}
	}

	/// <summary>
	/// Reading this property creates the dialog when none exists. IsInstance tests for an instance
	/// without creating one.
	/// </summary>
	public static PassSetting Instance{
		get{
			if(m_instance == null){
				CreateInstance();
			}
			return m_instance;
		}
	}

	public static bool IsInstance{
		get{
			return m_instance != null;
		}
	}

	// ========================================================================
	// ---	Builtin
	// ========================================================================
	/*
	 *	@brief 初期化.
	 */
	public void Awake(){
	}

	/*
	 *	@brief 初期化.
	 */
	public void Start(){
		/* ユーザーデータ取得 */
		UserData userData = GameStateManager.mUserData.mValue;

		/* 説明文設定 */
		e_TextList[(int)TextList.HEAD_LINE].text					= TextDataManager.Change("MSG_SETTINGS_T_21");
		e_TextList[(int)TextList.DESCRIPTION].text					= TextDataManager.Change("MSG_SETTINGS_T_24");
		e_TextList[(int)TextList.SUB_HEAD_LINE_SUPERVISER].text		= TextDataManager.Change("MSG_SETTINGS_T_22");
		e_TextList[(int)TextList.SUB_HEAD_LINE_PASSWORD].text		= TextDataManager.Change("MSG_SETTINGS_T_23");
		e_TextList[(int)TextList.ID].text							= A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_T_USERNUMBER"), userData.invitation_id);
		e_TextList[(int)TextList.BUTTON_OK].text					= TextDataManager.Change("MSG_COMMON_B_OK");
		e_TextList[(int)TextList.BUTTON_CLOSE].text					= TextDataManager.Change("MSG_SETTINGS_B_08");
		e_TextList[(int)TextList.ATTENTION].text					= TextDataManager.Change("MSG_SETTINGS_T_SUPPLEMENT");
		e_TextList[(int)TextList.SUB_TITLE].text					= TextDataManager.Change("MSG_SETTINGS_T_MIGRATION_HEADLINE");

		/* テキストコンポーネント取得 */
		TextList description = TextList.DESCRIPTION;
		/* 説明文サイズ調整 */
		if(e_TextList[(int)description] != null) {
			// The height is set to the text's preferredHeight so the whole description fits, and
			// its anchored y is then reset to 0.
			e_TextList[(int)description].rectTransform.sizeDelta = new Vector2(e_TextList[(int)description].rectTransform.sizeDelta.x, e_TextList[(int)description].preferredHeight);
			e_TextList[(int)description].rectTransform.anchoredPosition = new Vector2(e_TextList[(int)description].rectTransform.anchoredPosition.x, 0);
			if(e_Scrollbar != null && e_RectTransform != null) {
				// The scrollbar appears only when the fitted text is taller than e_RectTransform.
				// A verticalNormalizedPosition of 1 scrolls to the top.
				if(e_TextList[(int)description].rectTransform.sizeDelta.y > e_RectTransform.sizeDelta.y) {
					e_Scrollbar.gameObject.SetActive(true);
					e_ScrollRect.verticalNormalizedPosition = 1.0f;
				}
				else {
					e_Scrollbar.gameObject.SetActive(false);
				}
			}
		}
	}

	private void OnEnable()
	{
		e_SettingWindow.SetActive(true);
		// Each enable resets the scroll and registers with the back-button list, which closeDialog
		// later removes.
		e_ScrollRect.verticalNormalizedPosition = 1.0f;

		BackButtonManager.Instance.AddList(gameObject,false);
	}


	private void OnApplicationQuit(){
		Destroy(this);
	}

	public void Update(){
		// Routes the back button to OnClickClose for this registered object.
		BackButtonManager.Instance.BackButtonProc(this.gameObject,OnClickClose);
	}

	/*
	 *	@brief ダイアログを閉じる.
	 */
	private void closeDialog() {
		e_InputField.text		= string.Empty;
		gameObject.SetActive(false);
		BackButtonManager.Instance.DeleteList(this.gameObject);
	}
	
	/*
	 *	@brief 閉じるボタンを押下した時の処理.
	 */
	public void OnClickClose(){
		closeDialog();
		if(Sound.mIsSoundLoad) {
			Sound.PlayCancelSE();
		}
	}

	/*
	 *	@brief パスワードと照らし合わせる正規表現関数
	 */
	private bool regexPattern(string str, string pattern) {
		// Wraps the pattern in a character class anchored at both ends, so a one-character string
		// matches only if that character is in the class.
		return Regex.Match(str,"^[" + pattern + "]+$").Success;
	}

	/*
	 *	@brief パスワード入力チェック
	 */
	private bool inputCheck() {
		bool passCheck			= true;	/* パス文字で問題なし */
		int aCount				= 0;	/* 小文字アルファベットの数 */
		int AChar				= 0;	/* 大文字アルファベットの数 */
		int numberCount			= 0;	/* 数字の数 */
		string str				= e_InputField.text;

		// Each character is classified separately. Anything other than a-z, A-Z or 0-9 shows the
		// format error dialog and is not counted, so one dialog appears per such character.
		for (int i = 0; i < str.Length; i++) {
			string checkText = str.Substring(i, 1);
			/* 小文字の確認 */
			if (regexPattern(checkText, "a-z")){
				aCount++;
			/* 大文字の確認 */
			} else if (regexPattern(checkText, "A-Z")) {
				AChar++;
			/* 数字かどうか */
			} else if (regexPattern(checkText, "0-9")) {
				numberCount++;
			/* 半角カナかどうか */
			} else if (regexPattern(checkText, "ｦ-ﾟ")) {
				/* 半角カナであることを知らせる */
				errorDialog("MSG_ERC_D_CHECK07", Network.StatusCode.USER_PASSWORD_FORMAT_ERROR);
				passCheck = false;
			/* 基礎アルファベットではない */
			} else {
				errorDialog("MSG_ERC_D_CHECK07", Network.StatusCode.USER_PASSWORD_FORMAT_ERROR);
				passCheck = false;
			}
		}
		// Length is judged on counted characters only. For example, abcD1234 gives 3+1+4=8 with
		// all three classes present and passes. abcdefgh also has 8 characters but no upper case
		// letter or digit, so the format error is shown. Seven valid characters give the length
		// error.
		int total = aCount + AChar + numberCount;
		if (total < 8 || total > 16) {
			errorDialog("MSG_ERC_D_CHECK06", Network.StatusCode.TERMINAL_CHANGE_USER_PASSWORD_NOT_SET);
			passCheck = false;
		/* 小文字、大文字、数字が入っていない */
		} else if (aCount == 0 || AChar == 0 || numberCount == 0) {
			errorDialog("MSG_ERC_D_CHECK07", Network.StatusCode.USER_PASSWORD_FORMAT_ERROR);
			passCheck = false;
		}

		return passCheck;
	}

	/*
	 *	@brief コールバック処理
	 */
	private bool callbackMessage(Network.Message message)
	{
		bool ret = false;
		switch(message.api) {
		/* パスワードメッセージ */
		case Network.MessageTypes.SaveUserPassword:
			// Only SaveUserPassword responses are handled here. The method returns true for the
			// cases it answers itself and false for any other status or message type.
			Network.MessageSaveUserPassword code	= (Network.MessageSaveUserPassword)message;
			/* 通信OK */
			if(code.IsSuccessful)
			{
				/* 設定できたので、保存のダイアログを呼び出す */
				successMessage();
				ret =true;
			/* 通信NG */
			} else {
				switch(code.statusCode) {
				case Network.StatusCode.USER_PASSWORD_FORMAT_ERROR:
					errorDialog("MSG_ERC_D_CHECK07", code.statusCode);
					ret =true;
					break;
				/* 引越し制限 */
				case Network.StatusCode.TERMINAL_CHANGE_USER_BANNED:
					// The terminal change time arrives as a date string, and
					// terminalChangeUsreBanned turns it into the remaining wait.
					terminalChangeUsreBanned(code.mTerminalChangedAt);
					ret =true;
					break;
				/* ブラックリスト */
				case Network.StatusCode.TERMINAL_CHANGE_BLACKLIST:
					// When the user confirms this error, the field is cleared, the dialog is
					// closed and the game returns to the title.
					DialogManager.mInstance.CallAppliDialogError(A.CommonUtil.Format(TextDataManager.Change("MSG_ERROR_94"), (int)Network.StatusCode.TERMINAL_CHANGE_BLACKLIST), BaseDialog.ButtonType.Ok, (Dialog dialog, int result)=>{
						e_InputField.text		= string.Empty;
						closeDialog();
						GameStateManager.GotoTitle(false,false);
					}, code.statusCode, true);
					ret =true;
					break;
				default:
					break;
				}
			}
			break;
		default:
			break;
		}
		return ret;
	}
	
	/*
	 *	@brief OKボタンを押下した時の処理.
	 */
	public void OnClickOk(){
		/* 入力検査 */
		if (!inputCheck()) {
			// Nothing is sent while inputCheck fails, so its error dialogs are the only response
			// to invalid input.
			return;
		}
		/* サーバへ送信して処理してもらう */
		new Network.MessageSaveUserPassword( callbackMessage, e_InputField.text).Send();

		/* SE再生 */
		if(Sound.mIsSoundLoad) {
			Sound.PlayDecideSE();
		}

	}

	/*
	 *	@brief 警告.
	 */
	private void errorDialog(string msg, Network.StatusCode statusCode = Network.StatusCode.SUCCESS) {
		// The callback is empty, so confirming just closes the message. The status code defaults
		// to SUCCESS when none is given.
		DialogManager.mInstance.CallAppliDialogError(TextDataManager.Change(msg), BaseDialog.ButtonType.Ok, (Dialog dialog, int result)=>{}, statusCode, true);
	}

	/*
	 *	@brief パスワードを表示させるメッセージ.
	 */
	private void valueMessage(string msg, string str) {
		DialogManager.mInstance.CallAppliDialogBase(A.CommonUtil.Format(TextDataManager.Change(msg), str), BaseDialog.ButtonType.Ok, (Dialog dialog, int result)=>{},true,null,false,TextAnchor.UpperCenter);
	}

	/*
	 *	@brief 成功後に出るダイアログ.
	 */
	private void successMessage() {
		// The entered password is shown before the field is cleared. Reversing these steps would
		// show an empty string.
		valueMessage("MSG_ERC_D_CHECK08", e_InputField.text);
		e_InputField.text		= string.Empty;
		closeDialog();
	}

	/*
	 *	@brief 引越し制限
	 */
	private void terminalChangeUsreBanned(string terminalMsg) {
		// The wait ends one hour after the terminal change time, measured against the current
		// JP-zone time. For example, a change at 10:00 with the time now 10:20 gives a limit of
		// 11:00, so 40 minutes are shown. The int cast drops fractions, so 39.9 minutes shows as
		// 39.
		DateTime formatDateTime	= DateTime.Parse(terminalMsg);
		DateTime limitTime		= formatDateTime.AddHours(1);
		DateTime currentTime	= GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.JP);
		TimeSpan ts				= limitTime - currentTime;
		int minute				= (int)ts.TotalMinutes;
		DialogManager.mInstance.CallAppliDialogBase(A.CommonUtil.Format(TextDataManager.Change("MSG_CHANGEUSERTERMINALERROR_D_009"), minute), BaseDialog.ButtonType.Ok, (Dialog dialog, int result)=>{},true,null,false,TextAnchor.UpperCenter);
	}

}
