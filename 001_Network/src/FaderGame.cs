/*
 * Creates a second fade singleton for the game screen, set up like Fader from the same
 * Common/Fader prefab. Its camera depth is 98, one below Fader's 99. It has no allow flag, it
 * exposes FadeChange for setting the state directly, and ForceDestroy tears it down so that the
 * next Instance access builds a new one.
 */
using UnityEngine;

/// <summary>
/// ゲーム画面専用のフェード
/// </summary>
public class FaderGame : MonoBehaviour
{
	/// フェード時のデフォルトカメラの深度
    public static float FADER_DEFAULT_DEPTH = 98.0f;

	/// デフォルトフェード時間
	public static float DEFAULT_FADE_TIME = 0.0f;

	private GameObject m_faderObject = null;		//!< フェードオブジェクト
	private FaderBase m_fader = null;				//!< フェードコンポーネント

	private static GameObject s_instanceObject = null;
	private static FaderGame s_instance = null;		//!< シングルトン化


	/// @brief インスタンス
	public static FaderGame Instance
	{
		get
		{
			if ( s_instance == null )
			{
				s_instanceObject = new GameObject( "FaderGame" );
				s_instance = s_instanceObject.AddComponent<FaderGame>();
                CommonObject.Instance.Attach(s_instanceObject);
			}
			return s_instance;
		}
	}
	
	//! @brief インスタンスがあるかどうか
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

	//! フェードの状態を直接変更する
	public void FadeChange( FaderBase.State state )
	{
		m_fader.FadeChange( state );
	}

	
	//! フェード開始
	/// fade_type   フェードタイプ
	/// sec         フェード時間（秒）
	/// flg			false の場合はフェード中に呼ばれても実行しない。
	public void FadeStart( Fader.Type fade_type, float sec = 0.25f, bool flg = false )
	{
		if ( m_fader == null )
		{ return; }

		m_fader.FadeStart( fade_type, sec, flg );
	}
	
	//! インスタンスを強制的に破棄する
	public static void ForceDestroy()
	{
		if( s_instance != null )
		{
			// Destroying the root also destroys the prefab copy parented under it. Clearing both
			// statics lets Instance create a fresh object afterwards.
			Destroy( s_instance.gameObject );

			s_instance = null;
			s_instanceObject = null;
		}
	}

}
