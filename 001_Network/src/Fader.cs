/*
 * Creates the screen-fade singleton on demand. The Instance getter makes a "Fader" GameObject,
 * adds this component and passes the object to CommonObject. Awake loads the Common/Fader prefab,
 * parents a copy under that object and sets its camera depth to 99. FadeStart, IsFade and GetState
 * forward to that copy's FaderBase, so if the load fails they do nothing, return false or return
 * FADE_NONE.
 */
using UnityEngine;

//! @brief 画面用フェードコンポーネントシステム
public class Fader : MonoBehaviour
{
	/// フェード無し時間
	public static float FADE_NO_TIME = 0;

	/// デフォルトフェード時間
	public static float DEFAULT_FADE_TIME = 0.25f;

	/// フェード時のデフォルトカメラの深度
    public static float FADER_DEFAULT_DEPTH = 99.0f;

	/// @brief フェードの種類
	public enum Type
	{
		FADE_IN,					//!< 画面フェードイン
		FADE_OUT,					//!< 画面フェードアウト
		FADE_IN_ALPHA_MAX			//!< デカイ前提の
	}

	private GameObject m_faderObject = null;		//!< フェードオブジェクト
	private FaderBase m_fader = null;				//!< フェードコンポーネント

	private static GameObject s_instanceObject = null;
	private static Fader s_instance = null;			//!< シングルトン化

	/// @brief 広告フェード画像名。
	public static string PREFAB_NAME = null;		//!< フェードで使われるプレファブの名前を決める。

	/// <summary>
	/// When false, FadeStart is ignored; IsFade and GetState still report the current fader.
	/// </summary>
	private bool m_allowsFade = true;				//!< フェードするかどうか

	//! @brief           フェードするかしないかのプロパティ
	//! @detail          フェードするかしないか
	public bool m_AllowsFade
	{
		get { return m_allowsFade; }
		set { m_allowsFade = value; }
	}

	/// @brief インスタンス
	public static Fader Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instanceObject = new GameObject("Fader");
				// AddComponent runs Awake before s_instance is assigned, so Awake finds s_instance
				// null and can parent under s_instanceObject, which is already set.
				s_instance = s_instanceObject.AddComponent<Fader>();
				CommonObject.Instance.Attach(s_instanceObject);
			}
			return s_instance;
		}
	}

	//! @brief 初期化されているかどうか
	public static bool IsInstance
	{
		get { return s_instance != null; }
	}

	//! @brief            起動時処理
	void Awake()
	{
		//- すでに生成されていたら、削除する
		if ( s_instance != null )
		{ Destroy ( this ); }

		//- リソースのロード
		GameObject fader_resource = Resources.Load( "Common/Fader" ) as GameObject;
		// When the prefab, its copy or its FaderBase is missing, m_fader stays null and every fade
		// call does nothing.
		if ( fader_resource == null )
		{ return; }

		//- コピー＆キャスト
		m_faderObject = Instantiate( fader_resource ) as GameObject;
		if ( m_faderObject == null )
		{ return; }

		m_fader = m_faderObject.transform.GetComponent<FaderBase>();
		if ( m_fader == null )
		{ return; }

		//- 親に設定
		m_faderObject.transform.SetParent( s_instanceObject.transform );

		//- フェードのカメラの深度を設定
        m_fader.SetCameraDepth( FADER_DEFAULT_DEPTH );
	}


	//! フェード開始
	/// fade_type   フェードタイプ
	/// sec         フェード時間（秒）
	/// flg			false の場合はフェード中に呼ばれても実行しない。
	public void FadeStart( Fader.Type fade_type, float sec = 0.25f, bool flg = false )
	{
		if ( m_fader == null || m_allowsFade == false)
		{ return; }

		m_fader.FadeStart( fade_type, sec, flg );
	}

	//! フェード中かどうか
	/// true: フェード中     false: 非フェード中
	public bool IsFade()
	{
		if ( m_fader != null && m_fader.IsFade() )
		{ return true; }

		return false;
	}


	public FaderBase.State GetState()
	{
		if ( m_fader != null )
		{ return m_fader.GetState();}

		return FaderBase.State.FADE_NONE;
	}
}
