using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BatteryCheck : MonoBehaviour
{

	//--------------------------------------------------
	// @brief ReportText  レポートテキスト
	// @brief MemoryText  メモリテキスト
	// @brief FpsText     FPSテキスト
	//--------------------------------------------------
	public Text			ReportText;
	public Text			MemoryText;
	public Text			FpsText;

	public GameObject	e_CanvasObj;

	//--------------------------------------------------
	// @brief m_pluginObject バッテリー計測用の端末のJavaを使用する宣言
	//--------------------------------------------------
	AndroidJavaObject m_pluginObject;

	//--------------------------------------------------
	// @brief mReportLogs    レポートログ
	//--------------------------------------------------
	private List<string> mReportLogs = new List<string>();

	/// <summary>
	/// Sets up this instance.
	/// </summary>
	void Awake()
	{
		// Sets the starting rate that OnClickFpsButton switches between.
		Application.targetFrameRate = 60;
		// The whole object lives across scenes, so the plugin is loaded once.
		UnityEngine.Object.DontDestroyOnLoad( this.gameObject );

		//--------------------------------------------------
		//バッテリープルグインを読込
		//--------------------------------------------------
		initBattery();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		OnClickResetButton();
	}



	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{

	}

	/// <summary>
	/// Inits the battery.
	/// </summary>
	void initBattery()
	{
		// The plugin is created only once and then reused.
		if( m_pluginObject == null )
		{
			//--------------------------------------------------
			//アクティビティを取得してバッテリー測定用のプラグインを読み込む
			//--------------------------------------------------
			var activityObject = NativeUtility.GetUnityActivity();

			//--------------------------------------------------
			//バッテリー測定用のプラグイン用のJavaファイルから初期化
			//--------------------------------------------------
			m_pluginObject = new AndroidJavaObject("jp.co.miladex.bellevo.pluginproject.PluginProject");
			// The plugin is given the activity before anything else is called on it.
			m_pluginObject.Call( "Init" , activityObject );

		}

	}

	/// <summary>
	/// レポートログをクリアします
	/// </summary>
	public void OnClickResetButton()
	{
		mReportLogs.Clear();
	}
	
	/// <summary>
	/// Raises the click fps button event.
	/// </summary>
	public void OnClickFpsButton()
	{
		// Any rate other than 60, including an unset one, becomes 60; 60 becomes 30.
		Application.targetFrameRate = ( Application.targetFrameRate != 60 ) ? 60 : 30;
	}
	
	//--------------------------------------------------
	// @fn private float getBatteryLevel()
	// @brief バッテリーレベルを取得
	// @brief Android専用
	//--------------------------------------------------
	private float getBatteryLevel()
	{
		//--------------------------------------------------
		//バッテリー情報取得
		//--------------------------------------------------
		float BatteryLevel = 1.0f;

		if( m_pluginObject != null )
		{
			//--------------------------------------------------
			//Javaのメソッド「GetLevel」を発生します
			//--------------------------------------------------
			BatteryLevel = m_pluginObject.Call<int>( "GetLevel" );
		}

		return BatteryLevel;
	}

}
