/*
 * Chooses the player's nationality and stores it with the region and resolution in the save data.
 * While in INIT, Update runs Init, which reads the device locale country through an Android plugin
 * and requests the IP-based country. The network callback then builds the choice list from both
 * country codes. No choices shows an error, exactly one is saved at once, and several open a
 * selection dialog whose Ok saves the pick. mResult tells the caller whether the window closed
 * normally or with an error.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 国籍選択ウィンドウ
/// </summary>
public class NationalityWindow : MonoBehaviour
{
	/// <summary>
	/// 0 means nothing is selected, and CheckNationality rejects it.
	/// </summary>
	public int mSelectNationalityID  = 0;
	[HideInInspector]
	public RESULT mResult = RESULT.NONE;

	public enum RESULT
	{
		NONE,
		CLOSE,
		ERROR,
	}

	private enum STATE
	{
		INIT,
		WAIT,
		ERROR,
	}

	private STATE mState;
	private AndroidJavaObject pluginObject = null;
	private static Dialog.Callback closeCallback;

	private string mDeviceCountry   = "";
	private string mAPICountry      = "";

	private void Awake()
	{

	}
	
	private void InitPlugin()
	{
		// The plugin object is created once and reused if Init runs again after SetInit.
		if(pluginObject == null)
		{
			AndroidJavaObject activity = NativeUtility.GetUnityActivity();
			pluginObject = new AndroidJavaObject("jp.co.miladex.bellevo.pluginproject.PluginProject");
			pluginObject.Call("Init", activity);
		}
	}

	private RegionData[] GetRegion(string str)
	{
		return RegionDataManager.GetArrayFromCountryCode(str);
	}

	// Use this for initialization
	void Start ()
	{
		mState = STATE.INIT;
	}

	public void SetInit()
	{
		mState = STATE.INIT;
	}

	private void Init()
	{
		// プラグインの初期化とか色々
		InitPlugin();

		// 端末の設定言語から国コードを取得
		string device_language = "";
		// Without a plugin the device country stays empty.
		if(pluginObject != null)
		{
			device_language = pluginObject.Call<System.String>("GetLocaleDefaultCountry");
		}

		mDeviceCountry = device_language;


		new Network.MessageGetIpCountry(CallbackMessage).Send();

		// Update does nothing in WAIT, so the request is sent once per INIT.
		mState = STATE.WAIT;
	}

	private void CallSelectNationality()
	{
		List<SelectWindowDialog.DataParam> nationalityList = new List<SelectWindowDialog.DataParam>();
		// Device country entries come first. The IP country adds only nationalities not already
		// listed, so matching codes give the same entries as the device code alone.
		AddNationalList(mDeviceCountry, ref nationalityList);
		AddNationalList(mAPICountry, ref nationalityList);

		if(nationalityList.Count == 0)
		{
			CheckErrorDialog();
			mState = STATE.ERROR;
		}
		else if(nationalityList.Count == 1)
		{
			// 選択肢は1つしか表示されてないので、そこで決定。
			mSelectNationalityID = nationalityList[0].id;
			// A single entry is saved without asking, unless its id is 0.
			if(CheckNationality(mSelectNationalityID))
			{
				//　所属リージョン取得
				SaveDataManager.Data.nationality_id = mSelectNationalityID;
				SaveDataManager.Data.region_id = NationalityDataManager.GetRegionId(mSelectNationalityID);
				if(RegionDataManager.IsHighSpecResolution(SaveDataManager.Data.region_id) == true)
				{
					SaveDataManager.Data.m_Resolution = CommonParam.RESOLUTION.HIGH_SPEC;
				}
				else
				{
					SaveDataManager.Data.m_Resolution = CommonParam.RESOLUTION.NORMAL_SPEC;
				}

				SaveDataManager.Save();
				gameObject.SetActive(false);
				mResult = RESULT.CLOSE;
			}
			else
			{
				CheckErrorDialog();
				mState = STATE.ERROR;
			}
		}
		else {
			// ダイアログ呼び出し
			DialogManager.mInstance.CallSelectDialog(
				nationalityList.ToArray(),
				0,
				SelectWindowDialog.TitleType.Nationality,
				SelectWindowDialog.ButtonType.Ok,
				delegate (Dialog dialog, int result)
				{
					// Result 2 is the X button, which asks whether to quit the app, and an answer
					// of 1 quits. Any other answer saves nothing and leaves the window active.
					if(result == 2)
					{
						// XButtonで終了を選ばれたらアプリ終了してしまう
						string title = TextDataManager.Change("MSG_TITLE_01_01");
						DialogManager.mInstance.CallAppliDialogBase(
							string.Format(TextDataManager.Change("MSG_COMMON_D_CLOSE"), title),
							BaseDialog.ButtonType.YesNo,
							delegate (Dialog dialog_2, int result_2) {
								if (result_2 == 1)
								{
									Application.Quit();
								}
							});
					}
					else
					{
						SelectWindowDialog windon = (SelectWindowDialog)(dialog);
						// okButtonが押された
						mSelectNationalityID = windon.GetToggleId();
						SaveDataManager.Data.nationality_id = mSelectNationalityID;
						SaveDataManager.Data.region_id = NationalityDataManager.GetRegionId(mSelectNationalityID);
						if(RegionDataManager.IsHighSpecResolution(SaveDataManager.Data.region_id) == true)
						{
							SaveDataManager.Data.m_Resolution = CommonParam.RESOLUTION.HIGH_SPEC;
						}
						else
						{
							SaveDataManager.Data.m_Resolution = CommonParam.RESOLUTION.NORMAL_SPEC;
						}


						SaveDataManager.Save();
						gameObject.SetActive(false);
						mResult = RESULT.CLOSE;
					}

				}
			);
		}
	}

	private void AddNationalList(string country_code , ref List<SelectWindowDialog.DataParam> list)
	{
		// Publisher value 2 stands alongside Miladex as the only publishers whose nationalities
		// are listed.
		int publisher_ios = 2;
		var regionArray = RegionDataManager.GetArrayFromCountryCode(country_code);
		if(regionArray != null && regionArray.Length > 0)
		{
			foreach(var r in regionArray)
			{
				//　主国を表示
				var array = NationalityDataManager.GetArrayFromRegionId(r.id);
				// For each region of the country, each nationality of that region is added once.
				// Ids already in the list, from this call or an earlier one, are skipped.
				foreach(var n in array)
				{
					bool add_flg = false;
					if(list.Count > 0)
					{
						// 主国を表示
						add_flg = true;
						foreach(var l in list)
						{
							if(l.id == (int)n.id)
							{
								// 表示されていたら表示しない
								add_flg = false;
								break;
							}
						}
					}
					else
					{
						add_flg = true;
					}

					// 表示しない条件
					// 1. 主国が 0:Miladex  2:apple  以外にも関わらず 50:Miladex android  の場合
					if(r.publisher != (int)RegionData.PublisherType.Miladex && r.publisher != publisher_ios)
					{
						// Androidなので表示しない
						add_flg = false;
					}

					if(add_flg == true)
					{
						SelectWindowDialog.DataParam data1		= new SelectWindowDialog.DataParam ();
						data1.id	= (int)n.id;
						data1.name	= string.Format( TextDataManager.Change("MSG_REGIONSELECT_T_003"), n.name );
						data1.text  = TextDataManager.Change("MSG_REGIONSELECT_T_001");
						list.Add( data1 );
					}
				}
			}
		}
	}

	/// <summary>
	/// Only a completed message that succeeded or failed with IP_GEOLOCATION_ERROR continues to the
	/// choice list and returns true. Other outcomes return false and leave the window in WAIT.
	/// </summary>
	private bool CallbackMessage(Network.Message message)
	{
		bool flag1 = false;
		Network.Message.State type = message.state;

		if (type == Network.Message.State.COMPLETE)
		{
			Network.MessageGetIpCountry message2 = (Network.MessageGetIpCountry)message;
			if (message2.IsSuccess())
			{
				mAPICountry = message2.mCountryCode;
				CallSelectNationality();
				flag1 = true;
			}
			else if (message2.statusCode == Network.StatusCode.IP_GEOLOCATION_ERROR)
			{
				mAPICountry = "";
				CallSelectNationality();
				flag1 = true;
			}
		}
		return flag1;
	}

	// Update is called once per frame
	void Update ()
	{
		switch(mState)
		{
		case STATE.INIT:
			Init();
			break;
		case STATE.WAIT:
			// 通信待ち
			break;
		case STATE.ERROR:
			// エラー
			break;
		}
	}

	private void Destroy()
	{

	}

	/// <summary>
	/// The window hides and reports ERROR only once the error dialog is dismissed.
	/// </summary>
	private void CheckErrorDialog()
	{
		string message = "";
		message = TextDataManager.Change("MSG_REGIONSELECTERROR_D_001");

		// ダイアログ呼び出し
		DialogManager.mInstance.CallAppliDialogBase(
			message,
			BaseDialog.ButtonType.Ok,
			delegate (Dialog dialog, int result)
			{
				gameObject.SetActive(false);
				mResult = RESULT.ERROR;
			}
		);
	}

	/// <summary>
	/// IDの有効性を判定
	/// </summary>
	/// <param name="id">Identifier.</param>
	private bool CheckNationality(int id)
	{
		bool isValid = false;
		if(id != 0)
		{
			isValid = true;
		}
		else
		{
			isValid = false;
		}

		return isValid;
	}


	/// <summary>
	/// Writes the nationality, region and resolution but does not call SaveDataManager.Save itself.
	/// </summary>
	public void OnButtonClickOk()
	{
		if(mSelectNationalityID != 0)
		{
			if(CheckNationality(mSelectNationalityID))
			{
				//　所属リージョン取得
				SaveDataManager.Data.nationality_id = mSelectNationalityID;
				SaveDataManager.Data.region_id = NationalityDataManager.GetRegionId(mSelectNationalityID);

				if(RegionDataManager.IsHighSpecResolution(SaveDataManager.Data.region_id) == true)
				{
					SaveDataManager.Data.m_Resolution = CommonParam.RESOLUTION.HIGH_SPEC;
				}
				else
				{
					SaveDataManager.Data.m_Resolution = CommonParam.RESOLUTION.NORMAL_SPEC;
				}

				// セーブは最後に一回でよい
				gameObject.SetActive(false);
				mResult = RESULT.CLOSE;
			}
			else
			{
				CheckErrorDialog();
			}
		}
		else
		{
			CheckErrorDialog();
		}
	}
}
