/*
 * Drives a step-by-step club registration form in the opening demo. The player picks an area, then
 * a hometown in that area, then types a club name and a short uppercase name, and each finished
 * step unmasks and enables the next. OnButtonClickOk validates the entries and opens a
 * confirmation dialog filled by DialogDraw. OnButtonYes saves the result through SignupNewUserData
 * and locks the form, while OnButtonNo or the back key returns to editing. Start loads any empty
 * lookup tables, and ReleaseData resets only the ones it loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using DataTable;

using UnityEngine.UI;
public class OpeningDemo06Scene : MonoBehaviour
{
	/// <summary>
	/// Animator state that OnButtonYes plays once registration is confirmed.
	/// </summary>
	private static string ANIME_BACK = "AWrittenOath_Out";		//!<書置きな事へ飛ぶアニメ

	public Text eTextCountryOfCitizenship = null;           //!< 国籍
	public Text eInputCityText = null;                      //!< 地域テキスト
	public Text eInputHomeTownText = null;                  //!< 出身地テキスト
	public Button eCityButton = null;                       //!< 地域ボタン
	public Button eHometownButton = null;                   //!< 出身地ボタン
	public InputField eInputClubNameText = null;			//!< クラブ名入力
	public InputField eInputChatNameText = null;			//!< 略名入力
	public Button eYesBtn = null;                           //!< はいボタン

	/// <summary>
	/// Moves only forward: InputCity, InputHometown, InputClub, InputChatName, ButtonWait. Each
	/// handler advances it one step only when it is at that handler's own step, so editing an
	/// earlier field later never rewinds it.
	/// </summary>
	private State mState = State.InputCity;                 //!< 状態遷移
	//ページ遷移してもデータを生存させておく為に必要な変数
	private int mAreaId = -1;								//!< 地域ID
	private int mHometownId = -1;							//!< 出身地ID
	private string mClubName = string.Empty;				//!< クラブ名
	private string mChatName = string.Empty;				//!< クラブ略名
    /// <summary>
    /// Set by Start only for tables it had to load itself, so ReleaseData resets just those and
    /// leaves tables loaded elsewhere in place.
    /// </summary>
    private bool mIsNationalityLoad = false;				//!< 国籍のロード
    private bool mIsAreaLoad = false;						//!< 地域ロード
    private bool mIsHometownLoad = false;					//!< 出身地ロード
	private bool mIsNgWordLoad = false;						//!< NGワード

	/// <summary>
	/// One cover for each step after the area choice, indexed by MaskPattern and sized by
	/// MaskPattern.Num, which gives three entries.
	/// </summary>
	public GameObject[] eMaskObj = new GameObject[(int)MaskPattern.Num];

	public GameObject eDialogObj = null;					//!< ダイアログオブジェクト
	public Text eDialogCountryOfCitizenshipText = null;		//!< ダイアログ国籍
	public Text eDialogCityText = null;		                //!< ダイアログ地域
	public Text eDialogHomeTownText = null;	                //!< ダイアログ出身地
	public Text eDialogClubNameText = null;	                //!< ダイアログクラブ名
	public Text eDialogChatNameText = null;                 //!< ダイアログクラブ略名
	/// <summary>
	/// Set by OnButtonYes; every input handler checks it first and returns, so the form stays
	/// frozen after sign-up.
	/// </summary>
	private bool mIsEnd = false;
	public Animator eAnime = null;

	/// <summary>
	/// ステータス取得.
	/// </summary>
	static readonly int STATUS_SIGNUP = 11;

    /// <summary>
    /// A table counts as unloaded when its Count is 0; Load(-1) is then called and the matching
    /// flag is set for ReleaseData.
    /// </summary>
    void Start()
    {
        // ロードチェック
        if (NationalityDataManager.Count == 0)
        {
            NationalityDataManager.Instance.Load(-1);
            mIsNationalityLoad = true;
        }

        if (AreaDataManager.Count == 0)
        {
            AreaDataManager.Instance.Load(-1);
            mIsAreaLoad = true;
        }

        if (HometownDataManager.Count == 0)
        {
            HometownDataManager.Instance.Load(-1);
            mIsHometownLoad = true;
        }
		if (NgWordDataManager.Count == 0)
		{
			NgWordDataManager.Instance.Load(-1);
			mIsNgWordLoad = true;
		}

		// A saved nationality id of 0 falls back to id 1; OnButtonClickCity and DialogDraw use the
		// same fallback.
		NationalityData national = null;
		int national_id = SaveDataManager.Data.nationality_id;
		if (national_id != 0)
		{
			national = (NationalityData)NationalityDataManager.Get(national_id);
		}
		else
		{
			national = (NationalityData)NationalityDataManager.Get(1);
		}
		if (national != null)
		{
			eTextCountryOfCitizenship.text = LanguageDataManager.Change(TextDataManager.Change("MSG_REGISTRATION_T_NATIONALITY_ABOUT"), new string[] { national.name });
		}
		// Covers the hometown, club-name and chat-name steps, so only the area button is usable at
		// first.
		for (MaskPattern i = MaskPattern.Hometown; i < MaskPattern.Num; ++i)
		{
			eMaskObj[(int)i].SetActive(true);
		}

		eYesBtn.gameObject.SetActive(false);
		eDialogObj.SetActive(false);
		eHometownButton.interactable = false;
		eInputClubNameText.interactable = false;
		eInputChatNameText.interactable = false;

		// Typed characters go through Trim4ByteValidateInput; OnInputTextClubNameEnd separately
		// passes the final text through Return4byteStringDelete.
		eInputClubNameText.onValidateInput = LanguageDataManager.Trim4ByteValidateInput;
    }

    void Update()
    {
		// While the confirmation dialog is showing, BackButtonProc is given OnButtonNo as the
		// handler for it.
		if (eDialogObj != null && eDialogObj.activeInHierarchy)
		{
			BackButtonManager.Instance.BackButtonProc(eDialogObj, OnButtonNo);
		}
    }
	/// <summary>
	/// True only when both ids are positive and both names are non-empty; every check runs, and any
	/// single failure makes the result false.
	/// </summary>
	private bool IsInputCheck()
	{
		bool ret = true;
		if (mAreaId <= 0)
		{
			ret = false;
		}
		if (mHometownId <= 0)
		{
			ret = false;
		}
		if (mClubName.Length <= 0)
		{
			ret = false;
		}
		if (mChatName.Length <= 0)
		{
			ret = false;
		}
		return ret;
	}
	/// <summary>
	/// Returns false when the whole string consists only of the two characters of one pair in sa.
	/// For example, "  _" mixes characters from different pairs and passes, while a string of
	/// spaces fails. An empty string also fails, because the inner loop never clears isFlag.
	/// </summary>
	private bool IsStringWordCheck(string str)
	{
		bool ret = true;
		// Read two at a time by the loop; the two entries of a pair count as the same character
		// for the all-filler test.
		string[] sa = { " ", "　", "_", "＿", ",", ",", ".", "." };
		for (int i = 0; i < sa.Length; i += 2)
		{
			bool isFlag = true;
			for (int j = 0; j < str.Length; ++j)
			{
				if (str.Substring(j, 1) != sa[i] && str.Substring(j, 1) != sa[i + 1])
				{
					isFlag = false;
					break;
				}
			}
			if (isFlag)
			{
				ret = false;
			}
		}
		return ret;
	}


	/// <summary>
	/// Lists the areas of the saved nationality, using id 1 when it is unset, preselects the
	/// current area, and applies the choice only on OK, which is result 0.
	/// </summary>
	public void OnButtonClickCity()
	{
		if (mIsEnd == true)
		{
			return;
		}
		//リストアイテム設定
		List<SelectWindowDialog.DataParam> items = new List<SelectWindowDialog.DataParam>();
		int national_id = SaveDataManager.Data.nationality_id;
		AreaData[] datas = null;
		if (national_id != 0)
		{
			datas = AreaDataManager.MakeList(national_id);
		}
		else
		{
			datas = AreaDataManager.MakeList(1);
		}
		for (int i = 0; i < datas.Length; ++i)
		{
			SelectWindowDialog.DataParam item = new SelectWindowDialog.DataParam();
			item.id = datas[i].id;
			item.name = LanguageDataManager.Change(TextDataManager.Change("MSG_DIVSELECT_T_04"), new string[] { datas[i].name });
			item.text = TextDataManager.Change("MSG_DIVSELECT_T_02");
			items.Add(item);
		}
		// Stays at index 0 when mAreaId is -1 or not in the list.
		int selectIdx = 0;
		for (int i = 0; i < items.Count; ++i)
		{
			if (items[i].id == mAreaId)
			{
				selectIdx = i;
				break;
			}
		}
		DialogManager.mInstance.CallSelectDialog(items.ToArray(), selectIdx, SelectWindowDialog.TitleType.City, SelectWindowDialog.ButtonType.OkClose,
		(Dialog dialog, int result) =>
		{
			if (result == 0)   //OK
			{
				SelectWindowDialog select = (SelectWindowDialog)dialog;
				// Choosing a different area invalidates the hometown, so its label and id are
				// reset, and a hometown must be chosen again before IsInputCheck passes.
				if (mAreaId != select.GetToggleId())
				{
					eInputHomeTownText.text = TextDataManager.Change("MSG_REGISTRATION_T_HOMETOWN");
					mHometownId = -1;
				}
				eHometownButton.interactable = true;
				mAreaId = select.GetToggleId();
				AreaData area = (AreaData)AreaDataManager.Get(mAreaId);
				eInputCityText.text = LanguageDataManager.Change(TextDataManager.Change("MSG_REGISTRATION_T_CITY_ABOUT"), new string[] { area.name });
				if (mState == State.InputCity)
				{
					mState = State.InputHometown;
					eMaskObj[(int)MaskPattern.Hometown].SetActive(false);
				}
			}
		});
	}
	/// <summary>
	/// Lists the hometowns of mAreaId; it can only be reached after an area is chosen, because
	/// eHometownButton starts non-interactable.
	/// </summary>
	public void OnButtonClickHometown()
	{
		if (mIsEnd == true)
		{
			return;
		}
		//リストアイテム設定
		List<SelectWindowDialog.DataParam> items = new List<SelectWindowDialog.DataParam>();
		HometownData[] datas = (HometownData[])HometownDataManager.MakeList(mAreaId);
		for (int i = 0; i < datas.Length; ++i)
		{
			SelectWindowDialog.DataParam item = new SelectWindowDialog.DataParam();
			item.id = datas[i].id;
			item.name = LanguageDataManager.Change(TextDataManager.Change("MSG_DIVSELECT_T_08"), new string[] { datas[i].name });
			item.text = TextDataManager.Change("MSG_DIVSELECT_T_06");
			items.Add(item);
		}
		int selectIdx = 0;
		for (int i = 0; i < items.Count; ++i)
		{
			if (items[i].id == mHometownId)
			{
				selectIdx = i;
				break;
			}
		}

		DialogManager.mInstance.CallSelectDialog(items.ToArray(), selectIdx, SelectWindowDialog.TitleType.Hometown, SelectWindowDialog.ButtonType.OkClose,
		(Dialog dialog, int result) =>
		{
			if (result == 0)   //OK
			{
				SelectWindowDialog select = (SelectWindowDialog)dialog;
				mHometownId = select.GetToggleId();
				HometownData home = (HometownData)HometownDataManager.Get(mHometownId);
				// A null lookup only leaves the label unchanged; the id is kept and the club field
				// is enabled either way.
				eInputClubNameText.interactable = true;
				if (home != null)
				{
					eInputHomeTownText.text = LanguageDataManager.Change(TextDataManager.Change("MSG_REGISTRATION_T_HOMETOWN_ABOUT"), new string[] { home.name });
				}
				if (mState == State.InputHometown)
				{
					mState = State.InputClub;
					eMaskObj[(int)MaskPattern.ClubName].SetActive(false);
				}
			}
		});
	}

	public void OnInputTextClubNameEnd()
	{
		if (mIsEnd == true)
		{
			return;
		}
		string clubName = LanguageDataManager.Return4byteStringDelete(eInputClubNameText.text);
		//クラブ名チェック
		clubName = clubName.Replace("\n", string.Empty);
		clubName = clubName.Replace(Environment.NewLine, string.Empty);
		eInputClubNameText.text = clubName;
		// The byte limit is twice LENGTH_CLUB_NAME. The loop drops the last character until
		// GetByteCount fits: with a limit of 16 and text counting 18, characters are removed until
		// the count is 16 or less.
		int clubLength = (int)GameConstantDataManager.Get("LENGTH_CLUB_NAME").intValue * 2;
		while (true)
		{
			int byteCount = LanguageDataManager.Instance.GetByteCount(eInputClubNameText.text);
			if (byteCount > clubLength)
			{
				eInputClubNameText.text = eInputClubNameText.text.Substring(0, eInputClubNameText.text.Length - 1);
			}
			else
			{
				break;
			}
		}
		// An empty result is still stored, but only a non-empty name unlocks the chat-name step.
		mClubName = eInputClubNameText.text;
		if (eInputClubNameText.text.Length > 0 && mState == State.InputClub)
		{
			mState = State.InputChatName;
			eMaskObj[(int)MaskPattern.ChatName].SetActive(false);
			eInputChatNameText.interactable = true;
		}
	}
	/// <summary>
	/// Uppercases the text, passes it through Return4byteStringDelete, then keeps only ASCII
	/// letters and digits, one character at a time, so "ab-1 c" becomes "AB1C". The Yes button
	/// appears only when the result is non-empty and the state is InputChatName.
	/// </summary>
	public void OnInputTextChatNameEnd()
	{
		if (mIsEnd == true)
		{
			return;
		}
		mChatName = LanguageDataManager.Return4byteStringDelete(eInputChatNameText.text.ToUpper());
		string setStr = string.Empty;
		for (int i = 0; i < mChatName.Length; ++i)
		{
			string str = mChatName.Substring(i, 1);
			if (Regex.IsMatch(str, "^[A-Za-z0-9]+$"))
			{
				setStr += str;
			}
		}
		mChatName = setStr;
		eInputChatNameText.text = mChatName;
		if (eInputChatNameText.text.Length > 0 && mState == State.InputChatName)
		{
			mState = State.ButtonWait;
			eYesBtn.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Checks run in order: completeness, NG words, then filler-only names. The first failure shows
	/// its message dialog and returns with the form unchanged. On success every input is disabled
	/// before the confirmation opens, and OnButtonNo re-enables them.
	/// </summary>
	public void OnButtonClickOk()
	{
		if (mIsEnd == true)
		{
			return;
		}
		Sound.PlayDecideSE();
		if (IsInputCheck() == false)
		{
			DialogManager.mInstance.CallAppliDialogBase(LanguageDataManager.Change(TextDataManager.Change("MSG_USERSETTINGS_D_ERROR"), new string[0]), BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) =>
				{
				});
			return;
		}
			//NGﾜｰﾄﾞﾁｪｯｸ
		string check_club = mClubName.Replace("\r", string.Empty).Replace("\n", string.Empty);
		string check_chat = mChatName.Replace("\r", string.Empty).Replace("\n", string.Empty);
		if (NgWordDataManager.IsValid(check_club) == false || NgWordDataManager.IsValid(check_chat) == false)
		{
			DialogManager.mInstance.CallAppliDialogBase(LanguageDataManager.Change(TextDataManager.Change("MSG_COMMON_NGWORD"), new string[0]), BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) =>
				{
				});
			return;
		}
		else if (IsStringWordCheck(mClubName) == false || IsStringWordCheck(mChatName) == false)
		{
			DialogManager.mInstance.CallAppliDialogBase(LanguageDataManager.Change(TextDataManager.Change("MSG_COMMON_D_NGWORD_02"), new string[0]), BaseDialog.ButtonType.Ok,
			(Dialog dialog, int result) =>
			{
			});
			return;
		}
		eCityButton.interactable = false;
		eHometownButton.interactable = false;
		eInputClubNameText.interactable = false;
		eInputChatNameText.interactable = false;
		DialogDraw();
	}

    /// <summary>
    /// Resets only the tables whose flag Start set, clearing each flag so that a second call does
    /// nothing.
    /// </summary>
    public void ReleaseData()
    {
        if (mIsNationalityLoad == true)
        {
            NationalityDataManager.Instance.Reset();
            mIsNationalityLoad = false;
        }
        if (mIsAreaLoad == true)
        {
            AreaDataManager.Instance.Reset();
            mIsAreaLoad = false;
        }
        if (mIsHometownLoad == true)
        {
            HometownDataManager.Instance.Reset();
            mIsHometownLoad = false;
        }
        if (mIsNgWordLoad == true)
        {
            NgWordDataManager.Instance.Reset();
            mIsNgWordLoad = false;
        }
    }
	/// <summary>
	/// Registers the dialog with BackButtonManager; OnButtonYes and OnButtonNo each remove it
	/// again.
	/// </summary>
	private void DialogDraw()
	{
		eDialogObj.SetActive(true);
		BackButtonManager.Instance.AddList(eDialogObj);
		NationalityData national = null;
		int national_id = SaveDataManager.Data.nationality_id;
		if (national_id != 0)
		{
			national = (NationalityData)NationalityDataManager.Get(national_id);
		}
		else
		{
			national = (NationalityData)NationalityDataManager.Get(1);
		}
		if (national != null)
		{
			eDialogCountryOfCitizenshipText.text = LanguageDataManager.Change(TextDataManager.Change("MSG_REGISTRATION_T_NATIONALITY_ABOUT"), new string[] { national.name });
		}

		AreaData area = (AreaData)AreaDataManager.Get(mAreaId);
		eDialogCityText.text = LanguageDataManager.Change(TextDataManager.Change("MSG_REGISTRATION_T_CITY_ABOUT"), new string[] { area.name });

		HometownData home = (HometownData)HometownDataManager.Get(mHometownId);
		if (home != null)
		{
			eDialogHomeTownText.text = LanguageDataManager.Change(TextDataManager.Change("MSG_REGISTRATION_T_HOMETOWN_ABOUT"), new string[] { home.name });
		}

		eDialogClubNameText.text = LanguageDataManager.Change(TextDataManager.Change("MSG_REGISTRATION_T_CLUBNAME_ABOUT"), new string[] { mClubName });
		eDialogChatNameText.text = LanguageDataManager.Change(TextDataManager.Change("MSG_REGISTRATION_T_CHATNAME_ABOUT"), new string[] { mChatName });

	}

	/// <summary>
	/// Saves the data before SetDemoSign and the animation. Unlike OnButtonNo, it turns the
	/// controls off with enabled = false and sets mIsEnd, so the form cannot be edited again.
	/// </summary>
	public void OnButtonYes()
	{
		Sound.PlayDecideSE();
		BackButtonManager.Instance.DeleteList(eDialogObj);
		eDialogObj.SetActive(false);
		SignupNewUserData();

		GameStateManager.GetInstance().SetDemoSign();
		if (eAnime)
		{
			eAnime.Play(ANIME_BACK);
		}
		mIsEnd = true;
		eCityButton.enabled = false;
		eHometownButton.enabled = false;
		eInputClubNameText.enabled = false;
		eInputChatNameText.enabled = false;
	}

	public void OnButtonNo()
	{
		Sound.PlayCancelSE();
		BackButtonManager.Instance.DeleteList(eDialogObj);
		eDialogObj.SetActive(false);
		eCityButton.interactable = true;
		eHometownButton.interactable = true;
		eInputClubNameText.interactable = true;
		eInputChatNameText.interactable = true;
	}

	public bool IsBackKey()
	{
		return BackButtonManager.Instance.IsBackKey(eDialogObj);
	}
	/// <summary>
	/// ユーザーデータサインアップ.
	/// </summary>
	public void SignupNewUserData()
	{
		// Only the hometown id is kept; the area id is not written to UserData. The nationality id
		// is copied from save data as stored, without the fallback to 1 used for display.
		UserData data = new UserData();
		data.club_name = mClubName;
		data.short_club_name = mChatName;
		data.hometown_id = mHometownId;
		data.nationality_id = SaveDataManager.Data.nationality_id;
		data.tutorial_status = STATUS_SIGNUP;

		GameStateManager.GetInstance().SetDemoUserData(data);
		SaveDataManager.Data.m_HometownId = mHometownId;
		SaveDataManager.Save();
	}


	/// <summary>
	/// Index into eMaskObj; Num is the count of masks, not a mask itself.
	/// </summary>
	private enum MaskPattern
	{
		Hometown = 0,
		ClubName,
		ChatName,
		Num,
	}
	private enum State
	{
		InputCity = 0,
		InputHometown,
		InputClub,
		InputChatName,
		ButtonWait,
	}
}
