/*
 * Age-gate dialog: the player enters a birth year and month, confirms the computed age, and if
 * under 20 is asked for parental consent. Awake hides every sub-panel and seeds both pickers with
 * the current year and month. Start finishes at once when the save already shows an adult or both
 * confirmations, and otherwise opens the panel for the first missing step. mStep and m_isError
 * decide what OnClose does, and each confirmed answer is written to SaveDataManager and saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class YoungProtectDialog : Dialog
{
	/// <summary>
	/// OnClose branches on this, so it has to match the panel currently shown.
	/// </summary>
	public enum Step
	{
		AGE_INPUT = 1,		// 生年月日入力
		AGE_CONFIRM = 2,	// 生年月日確認
		PARENT_CONFIRM1 = 3,// 保護者確認1
		PARENT_CONFIRM2 = 4,// 保護者確認2・拒否時
	}
	public enum Result
	{
		COMPLETE = 1,		// 完了時
		INCOMPLETE = 2,		// 未完了時（閉じるボタン押下）
		ERROR = 3,
	}
	public Step mStep;			// 現在の状態
	public NumSelectWindow eYearSelectWin;	// 年入力ウィンドウ
	public NumSelectWindow eMonthSelectWin;	// 月入力ウィンドウ
	public GameObject eAgeInputDialog;		// 生年月日入力ダイアログ
	public GameObject eAgeConfirmDialog;	// 生年月日確認ダイアログ
	public GameObject eParentConfirmDialog1;// 保護者確認1ダイアログ
	public GameObject eParentConfirmDialog2;// 保護者確認2ダイアログ
	public GameObject eErrorDialog;
	public Text eBirthText0;			// 生年月日確認文字列
	public Text eBirthText1;			// 生年月日確認文字列
	public Text eAgeNumText;			// 年齢確認文字列
	/// <summary>
	/// Lowest year the year picker offers; the highest and initial value is the current year.
	/// </summary>
	public int eYearStart;				// 年設定開始数
	/// <summary>
	/// The default age format is replaced in Awake when localized text exists; the two birth
	/// formats have no default and come only from text data.
	/// </summary>
	private static string AGE_FORMAT = "{0}歳";
	private static string BIRTH_FORMAT;
	private static string BIRTH_FORMAT2;


	public Text eErrorMsg;
	/// <summary>
	/// True while the error panel is shown, so OnClose dismisses it instead of moving between
	/// steps.
	/// </summary>
	private bool m_isError;

	// 年齢
	private int m_ageYear;
	private int m_ageMonth;
	private int m_ageNum;

	void Awake()
	{
		mStep = Step.AGE_INPUT;
		eAgeInputDialog.SetActive(false);
		eAgeConfirmDialog.SetActive(false);
		eParentConfirmDialog1.SetActive(false);
		eParentConfirmDialog2.SetActive(false);
		eErrorDialog.SetActive(false);

		m_isError = false;

		// 生年月日表記フォーマットの取得
		if (TextDataManager.ContainsId("MSG_COMPLIANCE_AGE_BIRTH_FORMAT")) {
			BIRTH_FORMAT = TextDataManager.Change("MSG_COMPLIANCE_AGE_BIRTH_FORMAT");
		}
		// 生年月日確認フォーマットの取得
		if (TextDataManager.ContainsId("MSG_COMPLIANCE_CONFIRM_AGE_BIRTH_DAY")) {
			BIRTH_FORMAT2 = TextDataManager.Change("MSG_COMPLIANCE_CONFIRM_AGE_BIRTH_DAY");
		}
		// 年齢確認フォーマットの取得
		if (TextDataManager.ContainsId("MSG_COMPLIANCE_CONFIRM_AGE_OLD_NUM")) {
			AGE_FORMAT = TextDataManager.Change("MSG_COMPLIANCE_CONFIRM_AGE_OLD_NUM");
		}

		// テキストの作成
		System.DateTime localTime = GameStateManager.GetCurrentTime();
		// 年設定初期値は端末時間の年
		int year = localTime.Year;
		// 年設定開始年は外部で設定
		int yearStart = eYearStart;
		// 月設定初期月は端末時間の月
		int month = localTime.Month;
		// 年月入力ウィンドウ初期化
		eYearSelectWin.init( yearStart, year, year );
		// Month picker spans 1 to 12 and starts at the current month.
		eMonthSelectWin.init( 1, 12, month );
		// 入力生年確認文字設定
		eBirthText0.text = string.Format( BIRTH_FORMAT, year.ToString(), month.ToString() );
		// 入力年月計算設定
		m_ageYear = year;
		m_ageMonth = month;

		// 表示更新コールバック設定
		eYearSelectWin.mOnNumValueChange = OnYearNumChange;
		eMonthSelectWin.mOnNumValueChange = OnMonthNumChange;
	}

	// 年齢確認：OK
	public void OnAgeInputOK()
	{
		// 入力年月確同期
		m_ageYear = eYearSelectWin.getSelectNum();
		m_ageMonth = eMonthSelectWin.getSelectNum();
		
		// 入力年月から年齢を算出
		System.DateTime localTime = GameStateManager.GetCurrentTime();
		// If the current month is 6 and the birth year is 30 years back, month 3 gives 30 - 1 + 1
		// = 30, and months 6 and 9 both give 29, since the current month doesn't count as passed.
		m_ageNum = localTime.Year - m_ageYear - 1 + (localTime.Month>m_ageMonth?1:0);
		// The formula would give -1 for the current year and month, so it is pinned to 0.
		if( (localTime.Year == m_ageYear) && (localTime.Month == m_ageMonth) ) {
			// 同月の場合は生誕月なので0歳
			m_ageNum = 0;
		}
		// A later month of the current year or any later year gives a negative age; the error
		// panel opens over the input panel and is registered so back closes it.
		if( m_ageNum < 0 ) {
			// エラー外部テキストを表示
			eErrorDialog.SetActive(true);
			string changedText = TextDataManager.Change( "MSG_COMPLIANCE_ERROR_1" );
			eErrorMsg.text = changedText;
			m_isError = true;
			BackButtonManager.Instance.AddList(eErrorDialog, false);
			return;
		}
		eAgeInputDialog.SetActive(false);
		eAgeConfirmDialog.SetActive(true);
		// テキスト選択してもらった年齢を確認する
		eBirthText1.text = string.Format( BIRTH_FORMAT2, m_ageYear, m_ageMonth );
		eAgeNumText.text = string.Format( AGE_FORMAT, m_ageNum.ToString() );
		
		mStep = Step.AGE_CONFIRM;
		Sound.PlayDecideSE();
		return;
	}

	// 年齢確認：完了
	public void OnAgeConfirmOK()
	{
		// Replaces any earlier record with a fresh one holding birth year, month and age, and
		// saves before branching.
		SaveDataManager.Data.mYoungProtect = new SaveData.YoungProtect();
		SaveDataManager.Data.mYoungProtect.SetBirth( m_ageYear, m_ageMonth, m_ageNum );
		SaveDataManager.Save ();
		// At 20 or over the dialog completes without asking for parental consent.
		if (m_ageNum >= 20)
		{
			Finish((int)Result.COMPLETE);
			Sound.PlayDecideSE();
			return;
		}
		// 20歳未満の場合次の保護者確認へ
		eAgeConfirmDialog.SetActive(false);
		eParentConfirmDialog1.SetActive(true);
		mStep = Step.PARENT_CONFIRM1;
		Sound.PlayDecideSE();
		return;
	}

	// 保護者確認1：OK
	public void OnParentConfirmOK()
	{
		// ここに来るのは20歳未満のみ
		SaveDataManager.Data.mYoungProtect.SetParentAgree(true);
		// Consent is saved before finishing, whether the record came from OnAgeConfirmOK or from
		// the save that Start loaded.
		SaveDataManager.Save ();
		Finish ((int)Result.COMPLETE);
		Sound.PlayDecideSE();
		return;
	}

	// 保護者確認2：閉じる
	public void OnClose()
	{
		if (m_isError) {
			// An error during input only closes the error panel and returns to input; on any other
			// step it ends the dialog as ERROR.
			if (mStep == Step.AGE_INPUT) {
				// 年齢入力画面週まった場合はエラー後年齢入力へ
				BackButtonManager.Instance.DeleteList(eErrorDialog);
				eErrorDialog.SetActive(false);
				m_isError = false;
			} else {
				// それ以外の画面ではエラー未完
				Finish ((int)Result.ERROR);
			}
			Sound.PlayDecideSE();
			return;
		}
		if (mStep == Step.PARENT_CONFIRM1) {
			// 保護者確認1の場合は不同意を保存しておく
			SaveDataManager.Data.mYoungProtect.SetParentAgree(false);
			// The refusal is saved at once, and the second parental panel follows; closing that
			// panel finishes as INCOMPLETE.
			SaveDataManager.Save ();
			// 保護者確認2へ
			eParentConfirmDialog1.SetActive(false);
			eParentConfirmDialog2.SetActive(true);
			mStep = Step.PARENT_CONFIRM2;
		} else if (mStep == Step.AGE_CONFIRM) {
			// 年齢確認の場合は年齢入力へ
			eAgeConfirmDialog.SetActive(false);
			eAgeInputDialog.SetActive(true);
			mStep = Step.AGE_INPUT;
		} else {
			// 保護者確認2の場合は未完了で終了
			Finish( (int)Result.INCOMPLETE );
		}
		Sound.PlayDecideSE();
		return;
	}
	
	void Update()
	{
		// Both the dialog and the error panel are offered to the back button; both route to
		// OnClose, which uses m_isError to tell them apart.
		BackButtonManager.Instance.BackButtonProc(gameObject, OnClose);
		BackButtonManager.Instance.BackButtonProc(eErrorDialog, OnClose);
	}

	// 年数字変更対象
	public void OnYearNumChange( int num )
	{
		m_ageYear = num;
		// Only the on-screen text changes here; OnAgeInputOK rereads both pickers before computing
		// the age.
		eBirthText0.text = string.Format( BIRTH_FORMAT, m_ageYear, m_ageMonth );
	}

	// 月数字変更対象
	public void OnMonthNumChange( int num )
	{
		m_ageMonth = num;
		eBirthText0.text = string.Format( BIRTH_FORMAT, m_ageYear, m_ageMonth );
	}

	// 起動時の処理
	public override void Start()
	{
		// Registered before any early Finish so the back button reaches this dialog from the first
		// frame.
		BackButtonManager.Instance.AddList(gameObject, false);

		SaveData.YoungProtect yp = SaveDataManager.Data.mYoungProtect;
		if( yp.mIsAdault || ((yp.mHasAgeConfirm && yp.mHasParentConfirm)) ) {
			// 20歳以上または完了済みの場合はスルー
			Finish((int)Result.COMPLETE);
			return;
		}
		// A saved age without consent resumes at the first parental panel, skipping age entry.
		if( !yp.mHasAgeConfirm ) {
			// 年齢入力未完了の場合は年齢入力からスタート
			mStep = Step.AGE_INPUT;
			eAgeInputDialog.SetActive(true);
		} else if( !yp.mHasParentConfirm ) {
			// 保護者確認未完了
			mStep = Step.PARENT_CONFIRM1;
			eParentConfirmDialog1.SetActive(true);
		}
	}

}
