/*
 * A Unity form that walks the user through signing up a new account. Nationality is read from
 * saved data, and the user must then pick a city, then a hometown inside that city; after that the
 * club-name and chat-name fields unlock and are filled with default text. Start loads any of four
 * master-data tables that are still empty and records which ones it loaded. OK validates the
 * inputs and opens a confirmation dialog. Yes builds a UserData, sends a signup message, and the
 * message callback saves the division, connects chat and finally sets IsSignedUp. Once Yes sets
 * mIsEnd, the city, hometown, name-edit-end and OK handlers return at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class RegistrationForm : MonoBehaviour
{
    // ここから各入力欄
    [SerializeField]
    public Text eTextCountryOfCitizenship;
    [SerializeField]
    public Text eInputCityText;

    [SerializeField]
    public Text eInputHomeTownText;


    [SerializeField]
    public Button eCityButton;
    [SerializeField]
    public Button eHometownButton;

    [SerializeField]
    public InputField eInputClubNameText;

    [SerializeField]
    public InputField eInputChatNameText;

    [SerializeField]
    public Button eYesBtn;

    [SerializeField]
    public string eClubNameDefault;

    [SerializeField]
    public string eChatNameDefault;

    //========================================================================
    // Private
    private int mAreaId = -1;
    /// <summary>
    /// Both ids start at -1, and IsInputCheck treats any value of 0 or below as not yet chosen.
    /// </summary>
    private int mHometownId = -1;
    /// <summary>
    /// Hold the converted names from inputClubNameDefault and inputChatNameDefault; an empty string
    /// counts as not entered.
    /// </summary>
    private string mClubName = string.Empty;
    private string mChatName = string.Empty;
    private State mState = RegistrationForm.State.InputCity;
    /// <summary>
    /// Each flag is true only if Start itself loaded that table, so ReleaseData resets just those
    /// tables and leaves tables loaded elsewhere in place.
    /// </summary>
    bool mIsNationalityLoad = false;
    bool mIsAreaLoad = false;
    bool mIsHometownLoad = false;
    bool mIsNgWordLoad = false;
    /// <summary>
    /// Indexed by MaskPattern and sized by MaskPattern.Num, giving three masks. Start shows all of
    /// them, and they are hidden as the city and hometown steps complete.
    /// </summary>
    public GameObject[] eMaskObj = new GameObject[(int)MaskPattern.Num];

    // ダイアログ
    public GameObject eDialogObj;
    public Text eDialogCountryOfCitizenshipText;
    public Text eDialogCityText;
    public Text eDialogHomeTownText;
    public Text eDialogClubNameText;
    public Text eDialogChatNameText;

    //　終了処理フラグ
    private bool mIsEnd = false;

    public Animator eAnime;

    /// <summary>
    /// Num is not a mask; it is the count that sizes eMaskObj and bounds the loop in Start.
    /// </summary>
    private enum MaskPattern
    {
        Hometown,
        ClubName,
        ChatName,
        Num
    }

	// この情報でユーザの初期化を行う
	UserData mDemoUserData;

	// 新規登録成功判定
	public bool IsSignedUp { get; private set; }

    //========================================================================
    // Unity Function

    private void Start()
    {
        // A table is loaded only when its count is 0, and the matching flag is then set so
        // ReleaseData can undo the load.
        if (NationalityDataManager.Count == 0)
        {
            NationalityDataManager.Instance.Load();
            mIsNationalityLoad = true;
        }

        if (AreaDataManager.Count == 0)
        {
            AreaDataManager.Instance.Load();
            mIsAreaLoad = true;
        }

        if (HometownDataManager.Count == 0)
        {
            HometownDataManager.Instance.Load();
            mIsHometownLoad = true;
        }

        if (NgWordDataManager.Count == 0)
        {
            NgWordDataManager.Instance.Load();
            mIsNgWordLoad = true;
        }
        NationalityData lData = null;

        // A saved nationality id of 0 is treated as unset and falls back to id 1;
        // OnButtonClickCity and DialogDraw use the same fallback.
        int nationalityId = SaveDataManager.Data.nationality_id;

        if (nationalityId != 0)
        {
            lData = NationalityDataManager.Get(nationalityId);
        }
        else
        {
            lData = NationalityDataManager.Get(1);
        }
        // If no nationality record is found, the label keeps whatever text the scene gave it.
        if (lData != null)
        {
            eTextCountryOfCitizenship.text = string.Format(TextDataManager.Change("MSG_REGISTRATION_T_NATIONALITY_ABOUT"), lData.name);
        }


        // ここからマスク設定
        for (int i = (int)MaskPattern.Hometown; i < (int)MaskPattern.Num; i++)
        {
            eMaskObj[i].SetActive(true);
        }

        // 決定ボタン(YES)
        eYesBtn.gameObject.SetActive(false);

        // ダイアログ
        eDialogObj.SetActive(false);


        // 入力ボタンの無効化
        eHometownButton.interactable = false;
        // The city button is left untouched, so picking a city is the only step open at start; the
        // hometown and name inputs stay locked until the earlier steps are done.
        eInputClubNameText.interactable = false;
        eInputChatNameText.interactable = false;

        eInputClubNameText.onValidateInput = LanguageDataManager.Trim4ByteValidateInput;
        eInputChatNameText.keyboardType = TouchScreenKeyboardType.EmailAddress;

        // The defaults are treated as text keys and replaced with their looked-up strings only
        // when TextDataManager has entries; otherwise the serialized values are used as they are.
        if (TextDataManager.Count > 0)
        {
            eClubNameDefault = TextDataManager.Change(eClubNameDefault);
            eChatNameDefault = TextDataManager.Change(eChatNameDefault);
        }
    }

    /// <summary>
    /// Polled every frame because the dialog can be shown or hidden from outside; while it is
    /// visible, the back button is routed to OnButtonNo.
    /// </summary>
    private void Update()
    {
        // アクティブ設定変更が外部からなのでUpdateでチェック
        if (eDialogObj != null && eDialogObj.activeInHierarchy)
        {
            BackButtonManager.Instance.BackButtonProc(eDialogObj, OnButtonNo);
        }
    }

    /// <summary>
    /// Returns true only when both ids are positive and both names are non-empty. Every check runs,
    /// with no early exit.
    /// </summary>
    private bool IsInputCheck()
    {
        bool lRet = true;

        if (mAreaId <= 0)
        {
            lRet = false;
        }

        if (mHometownId <= 0)
        {
            lRet = false;
        }

        if (mClubName.Length <= 0)
        {
            lRet = false;
        }

        if (mChatName.Length <= 0)
        {
            lRet = false;
        }

        return lRet;
    }


    /// <summary>
    /// 市のボタン
    /// </summary>
    public void OnButtonClickCity()
    {
        if(mIsEnd)
        {
            return;
        }
        // One select-dialog row is built per area of the nationality, using the same fallback to
        // id 1 as Start.
        List<SelectWindowDialog.DataParam> lParamList = new List<SelectWindowDialog.DataParam>();

        int nationalityId = SaveDataManager.Data.nationality_id;
        AreaData[] lAreaList = null;
        
        if (nationalityId != 0)
        {
            lAreaList = AreaDataManager.MakeList(nationalityId);
        }  
        else
        {
            lAreaList = AreaDataManager.MakeList(1);
        }
           

        for (int i = 0; i < lAreaList.Length; i++)
        {
            var param = new SelectWindowDialog.DataParam();

            param.id = lAreaList[i].id;
            param.name = string.Format(TextDataManager.Change("MSG_DIVSELECT_T_04"), lAreaList[i].name);
            param.text = TextDataManager.Change("MSG_DIVSELECT_T_02");

            lParamList.Add(param);
        }

        // Preselects the row whose id equals mAreaId, or row 0 when none matches. On the first
        // open mAreaId is -1, so row 0 is chosen.
        int index = 0;
        for (int i = 0; i < lParamList.Count; i++)
        {
            if (lParamList[i].id == mAreaId)
            {
                index = i;
                break;
            }
        }

        DialogManager.mInstance.CallSelectDialog(
            lParamList.ToArray(),
            index,
            SelectWindowDialog.TitleType.City,
            SelectWindowDialog.ButtonType.OkClose,
            (dialog, result) => {
                // Only a result of 0 is handled as a confirmed choice; any other result leaves the
                // form unchanged.
                if (result == 0)
                {
                    SelectWindowDialog lDialog = (SelectWindowDialog)dialog;
                    // The check runs before mAreaId is overwritten. Moving to a different city
                    // clears the hometown label and id, because the hometown list depends on the
                    // area; picking the same city again keeps them.
                    if(mAreaId != lDialog.GetToggleId())
                    {
                        eInputHomeTownText.text = TextDataManager.Change("MSG_REGISTRATION_T_HOMETOWN");
                        mHometownId = -1;
                    }
                    eHometownButton.interactable = true;
                    mAreaId = lDialog.GetToggleId();
                    var tempAreaData = AreaDataManager.Get(mAreaId);

                    eInputCityText.text = string.Format(TextDataManager.Change("MSG_REGISTRATION_T_CITY_ABOUT"), tempAreaData.name);

                    // The state only moves forward. If the city is changed later, from ButtonWait,
                    // the state stays ButtonWait and no mask is shown again.
                    if (mState == State.InputCity)
                    {
                        mState = State.InputHometown;
                        eMaskObj[(int)MaskPattern.Hometown].SetActive(false);
                    }

                }
            });
    }

    /// <summary>
    /// 出身地のボタン
    /// </summary>
    public void OnButtonClickHometown()
    {
        if (mIsEnd)
        {
            return;
        }
        List<SelectWindowDialog.DataParam> lParamList = new List<SelectWindowDialog.DataParam>();

        // The list is filtered by the chosen area. The hometown button only becomes interactable
        // after a city is confirmed, so mAreaId is set here.
        var lHometownList = HometownDataManager.MakeList(mAreaId);
        for (int i = 0; i < lHometownList.Length; i++)
        {
            var param = new SelectWindowDialog.DataParam();

            param.id = lHometownList[i].id;
            param.name = string.Format(TextDataManager.Change("MSG_DIVSELECT_T_08"), lHometownList[i].name);
            param.text = TextDataManager.Change("MSG_DIVSELECT_T_06");

            lParamList.Add(param);
        }
        int index = 0;
        for (int i = 0; i < lParamList.Count; i++)
        {
            // Same preselect rule as the city dialog: the matching hometown row, else row 0.
            if (lParamList[i].id == mHometownId)
            {
                index = i;
                break;
            }
        }

        DialogManager.mInstance.CallSelectDialog(lParamList.ToArray(), index, SelectWindowDialog.TitleType.Hometown, SelectWindowDialog.ButtonType.OkClose,
            (dialog, result) => {
                if (result == 0)
                {
                    SelectWindowDialog lDialog = (SelectWindowDialog)dialog;
                    mHometownId = lDialog.GetToggleId();
                    var hometownData = HometownDataManager.Get(mHometownId);

                    // The club field is enabled on every confirmed pick. The chat field is enabled
                    // only inside the first-pass branch below.
                    eInputClubNameText.interactable = true;

                    if (hometownData != null)
                    {
                        eInputHomeTownText.text = string.Format(TextDataManager.Change("MSG_REGISTRATION_T_HOMETOWN_ABOUT"), hometownData.name);
                    }

                    // On the first hometown pick, both name masks are hidden and YES is shown.
                    // Both names are filled through the default helpers, which also set mClubName
                    // and mChatName, so IsInputCheck can pass even if the user never types.
                    if (mState == State.InputHometown)
                    {
                        mState = State.ButtonWait;
                        eMaskObj[(int)MaskPattern.ClubName].SetActive(false);
                        eMaskObj[(int)MaskPattern.ChatName].SetActive(false);
                        eYesBtn.gameObject.SetActive(true);

                        inputClubNameDefault();
                        inputChatNameDefault();
                        eInputChatNameText.interactable = true;
                    }
                }
            });
    }

    /// <summary>
    /// Runs when club-name editing ends: an empty field reverts to the default, and the stored
    /// value is normalized.
    /// </summary>
    public void OnInputTextClubNameEnd()
    {
        if (mIsEnd)
        {
            return;
        }

        inputClubNameDefault();
    }

    public void OnInputTextChatNameEnd()
    {
        if (mIsEnd)
        {
            return;
        }

        inputChatNameDefault();
    }

    public void OnButtonClickOk()
    {
        if (mIsEnd)
        {
            return;
        }

        // Checks run in order: presence, then the NG-word list (checked with CR and LF stripped),
        // then IsStringWordCheck. The first failure shows an error dialog and returns with the
        // inputs still editable.
        Sound.PlayDecideSE();

        if (IsInputCheck() == false)
        {
            DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_USERSETTINGS_D_ERROR")),
                BaseDialog.ButtonType.Ok,
                (dialog, result) => { });
            return;
        }

        if (NgWordDataManager.IsValid(mClubName.Replace("\r", string.Empty).Replace("\n", string.Empty)) == false ||
            NgWordDataManager.IsValid(mChatName.Replace("\r", string.Empty).Replace("\n", string.Empty)) == false)
        {
            DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_COMMON_NGWORD")),
                BaseDialog.ButtonType.Ok,
                (dialog, result) => { });
            return;
        }

        if (GameCommonManager.IsStringWordCheck(mClubName) == false || GameCommonManager.IsStringWordCheck(mChatName) == false)
        {
            DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_COMMON_D_NGWORD_02")),
                BaseDialog.ButtonType.Ok,
                (dialog, result) => { });
            return;
        }

        // After all checks pass, the inputs are locked while the confirmation dialog is open;
        // OnButtonNo makes them interactable again.
        eCityButton.interactable = false;
        eHometownButton.interactable = false;
        eInputClubNameText.interactable = false;
        eInputChatNameText.interactable = false;

  

        DialogDraw();
    }

    /// <summary>
    /// オートアタッチから解放するデータを解放する
    /// </summary>
    public void ReleaseData()
    {
        // Each flag is cleared after its reset, so a second call does nothing.
        if(mIsNationalityLoad)
        {
            NationalityDataManager.Instance.Reset();
            mIsNationalityLoad = false;
        }
        if(mIsAreaLoad)
        {
            AreaDataManager.Instance.Reset();
            mIsAreaLoad = false;
        }
        if(mIsHometownLoad)
        {
            HometownDataManager.Instance.Reset();
            mIsHometownLoad = false;
        }
        if(mIsNgWordLoad)
        {
            NgWordDataManager.Instance.Reset();
            mIsNgWordLoad = false;
        }
    }

    //========================================================================
    // ダイアログ

    private void DialogDraw()
    {
        // ダイアログ表示
        eDialogObj.SetActive(true);
        // Registers the dialog with the back-button handling; OnButtonYes and OnButtonNo remove it
        // again with DeleteList.
        BackButtonManager.Instance.AddList(eDialogObj, false);

        NationalityData lData = null;

        // The confirmation shows the same values as the form, including the nationality fallback
        // to id 1.
        int nationalityId = SaveDataManager.Data.nationality_id;
        if (nationalityId != 0)
        {
            lData = NationalityDataManager.Get(nationalityId);
        }
        else
        {
            lData = NationalityDataManager.Get(1);
        }

        if (lData != null)
        {
            eDialogCountryOfCitizenshipText.text = string.Format(TextDataManager.Change("MSG_REGISTRATION_T_NATIONALITY_ABOUT"), lData.name);
        }

        var tempAreaData = AreaDataManager.Get(mAreaId);
        eDialogCityText.text = string.Format(TextDataManager.Change("MSG_REGISTRATION_T_CITY_ABOUT"), tempAreaData.name);

        var tempHometownData = HometownDataManager.Get(mHometownId);
        if (tempHometownData != null)
        {
            eDialogHomeTownText.text = string.Format(TextDataManager.Change("MSG_REGISTRATION_T_HOMETOWN_ABOUT"), tempHometownData.name);
        }

        eDialogClubNameText.text = string.Format(TextDataManager.Change("MSG_REGISTRATION_T_CLUBNAME_ABOUT"), mClubName);
        eDialogChatNameText.text = string.Format(TextDataManager.Change("MSG_REGISTRATION_T_CHATNAME_ABOUT"), mChatName);
    }

    public void OnButtonYes()
    {
        // Set first, so the guarded handlers ignore any input from this point on.
        mIsEnd = true;

        Sound.PlayDecideSE();

        // 決定処理
        BackButtonManager.Instance.DeleteList(eDialogObj);
        eDialogObj.SetActive(false);

        // ボタンを無効
        eCityButton.enabled = false;
        // These use enabled rather than interactable, so the interactable changes in OnButtonNo do
        // not turn the controls back on.
        eHometownButton.enabled = false;
        eInputClubNameText.enabled = false;
        eInputChatNameText.enabled = false;

        // 初期選手含めた、新規登録できるデータを用意する
		SignupNewUserData();

		// 登録
		var lMessage = new Network.MessageSignUp( callbackMessage,mDemoUserData );
		// The request is sent with callbackMessage as its handler, and the outcome is handled
		// there.
		lMessage.Send();
    }

    /// <summary>
    /// Called from the No button, and also from Update when the back key is pressed while the
    /// dialog is visible.
    /// </summary>
    public void OnButtonNo()
    {
        Sound.PlayCancelSE();

        // キャンセル処理
        BackButtonManager.Instance.DeleteList(eDialogObj);
        eDialogObj.SetActive(false);

        // ボタンを有効
        eCityButton.interactable = true;
        eHometownButton.interactable = true;
        eInputClubNameText.interactable = true;
        eInputChatNameText.interactable = true;
    }

    public bool IsBackKey()
    {
        // Delegates to BackButtonManager, scoped to the confirmation dialog.
        return BackButtonManager.Instance.IsBackKey(eDialogObj);
    }

	public void SignupNewUserData()
	{
		// ユーザデータを新規登録用に再構築
		mDemoUserData = new UserData();
        // short_club_name takes the chat name. The nationality id is copied as saved, even when it
        // is 0; the fallback to 1 only affects what is displayed.
        mDemoUserData.club_name = mClubName;
        mDemoUserData.short_club_name = mChatName;
        mDemoUserData.hometown_id = mHometownId;
        mDemoUserData.nationality_id = SaveDataManager.Data.nationality_id;

        mDemoUserData.v260_tutorial_status = TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_SIGN_UP.ToID();
        // The hometown is also written to save data and saved before the signup message is sent.
        SaveDataManager.Data.m_HometownId = mHometownId;
        SaveDataManager.Save();
	}
    //========================================================================
    // Private Function
    private enum State
    {
        /// <summary>
        /// Only InputCity, InputHometown and ButtonWait are assigned in this class.
        /// </summary>
        InputCity,
        InputHometown,
        InputClub,
        InputChatName,
        ButtonWait
    }

    /// <summary>
    /// チーム名に入力待受
    /// </summary>
    private void inputClubNameDefault()
    {
        // An empty field takes the default. The converted string is then written back to both
        // mClubName and the field, so the field shows exactly what will be sent.
        if (string.IsNullOrEmpty(eInputClubNameText.text))
        {
            eInputClubNameText.text = eClubNameDefault;
        }

        mClubName = GameCommonManager.ConvertClubNameString(eInputClubNameText.text);
        eInputClubNameText.text = mClubName;
    }

    /// <summary>
    /// チャット名に入力待受
    /// </summary>
    private void inputChatNameDefault()
    {
        // Same flow as the club name, but using the chat-name conversion.
        if (string.IsNullOrEmpty(eInputChatNameText.text))
        {
            eInputChatNameText.text = eChatNameDefault;
        }

        mChatName = GameCommonManager.ConvertChatNameString(eInputChatNameText.text);
        eInputChatNameText.text = mChatName;
    }

    /// <summary>
    /// チーム名入力欄をクリック
    /// </summary>
    public void DeleteClubNameDefault()
    {
        // Clears the field only while it still holds the default, so text the user typed is kept.
        // mClubName stays empty until editing ends and inputClubNameDefault runs again.
        if (eInputClubNameText.text == eClubNameDefault)
        {
            mClubName = string.Empty;
            eInputClubNameText.text = string.Empty;
        }
    }

    /// <summary>
    /// チャット名入力欄をクリック
    /// </summary>
    public void DeleteChatNameDefault()
    {
        if (eInputChatNameText.text == eChatNameDefault)
        {
            mChatName = string.Empty;
            eInputChatNameText.text = string.Empty;
        }
    }

	// ゲームの設定データを作成
	// シーン遷移を行う
	bool callbackMessage( Network.Message message )
	{
		// Returns false when the message is not COMPLETE or the signup is not valid. In that case
		// nothing is saved and IsSignedUp stays false.
		if (message.state != Network.Message.State.COMPLETE)
			return false;

		Network.MessageSignUp sign_up = message as Network.MessageSignUp;

		if ( sign_up.isValid == false )
			return false;

		// Saving happens before InitializeUserDataOnSignUp below runs.
		SaveDataManager.Data.first_boot_saved = true;
		// 新規登録が成功しているので、以下データ補正前に取得して保存する
		SaveDataManager.Data.division_id = sign_up.getDivision.division_id;
		SaveDataManager.Save();

        // タイトルシーンでのダイアログ表示用
        if (GameStateManager.Instance.mTitleScene)
        {
            // The title-scene hand-off and game-state setup run only when a title scene object is
            // present.
            TitleScene ts = GameStateManager.Instance.mTitleScene.GetComponent<TitleScene>();
            ts.SetStartGameData(sign_up);

            // ゲームの開始設定
            GameStateManager.InitializeUserDataOnSignUp( sign_up );
        }

        // Chat connect and event tracking run whether or not a title scene is present.
        ChatManager.Instance.Connect();

		// アジャスト
		AdjustManager<BelleVoAdjustManager>.s_Instance.TrackEvent(BelleVoAdjustEvents.CREATE_CLUB);

        // 新規登録終了演出
        if(eAnime)
        {
            // With an animator, IsSignedUp becomes true only when the exit animation's finish
            // callback fires, so anything polling it waits for the animation.
            eAnime.Play("AWrittenOath_Out");
            AnimationControler lControler = eAnime.GetComponent<AnimationControler>();
            lControler.SetOnAnimationFinishCalback(() =>
            {
                IsSignedUp = true;
            });
        }
        else
        {
            // Without an animator there is no exit animation to wait for.
            IsSignedUp = true;
        }

        // Returns true once the signup is accepted, even before the exit animation ends.
        return true;
	}
}
