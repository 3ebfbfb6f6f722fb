using UnityEngine;
using UnityEngine.UI;
using System;

public class HeaderStatus : MonoBehaviour {

	public Text e_TimeText;
	public Text e_TimeAMPMText;
	public Text e_BatteryText;
	public Image e_UtcBase;
	public Text e_RegionText;
	public Text e_DivText;
	public GameObject eDivBase;

	// 電波
	private const int		AIR_WAVES_WIFI_NUM = 5;

	public RawImage			e_Wifi;
	public Texture[]		e_WifiTextureList = new Texture[AIR_WAVES_WIFI_NUM * 2];
	public Texture[]		e_WifiTextureListForAndroid = new Texture[AIR_WAVES_WIFI_NUM * 2];


	private int airWaveLevel = 0;

	private AIR_WAVES_TYPE airWaveType = AIR_WAVES_TYPE.NONE;
	
	private enum AIR_WAVES_IMAGE_STATE : int {
		CARRIER_00 = 0,
		CARRIER_01,
		CARRIER_02,
		CARRIER_03,
		CARRIER_04,
		WIFI_00,
		WIFI_01,
		WIFI_02,
		WIFI_03,
		WIFI_04,
		NUM
	}

	private enum AIR_WAVES_TYPE : int {
		NONE = 0,
		CARRIER = 1,
		WIFI = 2
	}

#if UNITY_IOS || UNITY_ANDROID

	// バッテリー
	public Image		e_BatteryNormal;	
	public Image		e_BatteryRed;	
	// 通常(Android専用)
	public Sprite		e_BatteryNormalSpriteForAndroid;

	public Image		e_BatteryBg;	
	// バックボード(Android専用)
	public Sprite		e_BatteryBgSpriteForAndroid;

	private readonly float UPDATE_TIME = 1f;

	private float m_subUpdateTime;

	private static string TIME_ZONE_NAME_UTC = "UTC";
	private static int BATTERY_RED_THRESHOLD = 20;

	AndroidJavaObject pluginObject;
#endif

	private int m_CurrentDivision = 1;

	void Awake()
	{
#if UNITY_IOS || UNITY_ANDROID
		InitPlugin();
		InitBattery();
		InitNetworkLevel();
        InitDivision();
		UpdateRegion();
#endif
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if (this.gameObject.activeSelf) {
#if UNITY_IOS || UNITY_ANDROID
			SubUpdate();
#endif
		}
	}

#if UNITY_IOS || UNITY_ANDROID
	private void SubUpdate()
	{
		this.m_subUpdateTime -= Time.unscaledDeltaTime;

		if (this.m_subUpdateTime > 0f) {
			return;
		}

		this.m_subUpdateTime = UPDATE_TIME;

		//	時刻更新
		UpdateTime();
		
		//	バッテリー残量更新
		UpdateBattery();

		//	電波更新
		UpdateNetWorkLevel();

        UpdateDivision();
	}

	private void UpdateTime()
	{
		// 時刻
		var now = DateTime.Now;
		e_TimeText.text = TextDataManager.Change("MSG_HEADER_T_005").FormatWith(now.ToString("HH:mm"));

	}

	private void InitPlugin()
	{
		if (pluginObject == null)
		{
			AndroidJavaObject unityActivity = NativeUtility.GetUnityActivity();
			pluginObject = new AndroidJavaObject ("jp.co.miladex.bellevo.pluginproject.PluginProject");
			pluginObject.Call ("Init", unityActivity);
		}
	}

	private void InitBattery()
	{
		initBatteryForAndroid ();
	}

    [System.Diagnostics.Conditional("UNITY_ANDROID")]
    private void initBatteryForAndroid()
	{
		// 黄色（Android専用）
		e_BatteryRed.sprite = e_BatteryNormalSpriteForAndroid; 

		// 通常
		e_BatteryNormal.sprite = e_BatteryNormalSpriteForAndroid;

		// バックボード
		e_BatteryBg.sprite = e_BatteryBgSpriteForAndroid;
	}

	private void UpdateBattery()
	{

		int battery = 0;
		if (pluginObject != null) {
			battery = pluginObject.Call<int>("GetLevel");
		}
		e_BatteryText.text = TextDataManager.Change("MSG_HEADER_T_006").FormatWith(battery);

		bool isRed = battery <= BATTERY_RED_THRESHOLD;

		e_BatteryNormal.gameObject.SetActive (!isRed);
		e_BatteryRed.gameObject.SetActive (isRed);

		Image image = isRed ? e_BatteryRed : e_BatteryNormal;
		image.fillAmount = (float)battery / 100;
	}


	private void InitNetworkLevel()
	{
		e_Wifi.texture = getWifiTexture (AIR_WAVES_IMAGE_STATE.CARRIER_00);

	}

	// 電波
	private void UpdateNetWorkLevel()
	{
		bool updateImage = false;
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			if (airWaveType != AIR_WAVES_TYPE.NONE) {
				updateImage = true;
			}

			airWaveType = AIR_WAVES_TYPE.NONE;
			airWaveLevel = 0;
		} else {
			AIR_WAVES_TYPE netType = AIR_WAVES_TYPE.NONE;
			if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {// キャリアデータ
				netType = AIR_WAVES_TYPE.CARRIER;
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {// Wi-Fi
                
                    netType = AIR_WAVES_TYPE.WIFI;                
			
			}

			int newLevel = 4;
            
            newLevel = pluginObject.Call<int> ("GetNetworkLevel", netType == AIR_WAVES_TYPE.CARRIER
                ? true
                : false);
			
			if (netType != airWaveType) {
				updateImage = true;
				airWaveType = netType;
			}
			if (newLevel != airWaveLevel) {
				updateImage = true;
				airWaveLevel = newLevel;
			}
		}

		if (updateImage == false) {
			return;
		}

		AIR_WAVES_IMAGE_STATE patternIndex = AIR_WAVES_IMAGE_STATE.CARRIER_00;
		switch (airWaveType) {
		case AIR_WAVES_TYPE.NONE:
			patternIndex = AIR_WAVES_IMAGE_STATE.CARRIER_00;
			break;
		case AIR_WAVES_TYPE.CARRIER:
			patternIndex = (AIR_WAVES_IMAGE_STATE)airWaveLevel;
			break;
		case AIR_WAVES_TYPE.WIFI:
			patternIndex = (AIR_WAVES_IMAGE_STATE)(AIR_WAVES_WIFI_NUM + airWaveLevel);
			break;
		}

		e_Wifi.texture = getWifiTexture (patternIndex);
	}

	private Texture getWifiTexture(AIR_WAVES_IMAGE_STATE pattern)
	{

            return e_WifiTextureListForAndroid[(int)pattern];
	}


    private void InitDivision()
    {
		// レイド期間中かどうか確認
		if (GameStateManager.IsInEventRaid) {

			// レイド期間中は表示しない
			if (eDivBase != null)
			{
				eDivBase.SetActive(false);
			}
			e_DivText.text = string.Empty;

		} else {

			string divText = string.Empty;
			UserData userData = GameStateManager.mUserData.mValue;
			m_CurrentDivision = userData != null ? userData.division_id : 1;
			if (userData != null)
			{
				divText = TextDataManager.Change("MSG_COMMON_T_DIVISION").FormatWith(userData.division_id);
			}
			else
			{
				divText = TextDataManager.Change("MSG_COMMON_T_DIVISION").FormatWith(1);
			}
			
			if (eDivBase != null)
			{
				eDivBase.SetActive(true);
			}
			e_DivText.text = divText;

		}


    }

    private void UpdateDivision()
    {
        if (GameStateManager.mUserData.mValue != null)
        {
            if (m_CurrentDivision != GameStateManager.mUserData.mValue.division_id)
            {
                InitDivision();
            }
        }
    }

	private void UpdateRegion()
	{
		string name = LocalTimeZone.GetTimeZoneName();
		if (name == TIME_ZONE_NAME_UTC || name.Length == 0)
		{
			name = TIME_ZONE_NAME_UTC;
			e_RegionText.color = Color.black;
			if (e_UtcBase != null)
			{
				e_UtcBase.gameObject.SetActive(true);
			}
		}
		else
		{
			e_RegionText.color = Color.white;
			if (e_UtcBase != null)
			{
				e_UtcBase.gameObject.SetActive(false);
			}
		}

		e_RegionText.text = TextDataManager.Change("MSG_HEADER_T_004").FormatWith(name);
	}
#endif
}
