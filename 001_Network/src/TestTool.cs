/*
 * Provides named and default stopwatches plus logging for debugging, all static. Because of the
 * Conditional attribute, calls to them are compiled in only when TESTTOOL_ENABLE is defined. Named
 * timers live in s_timer, keyed by tag, from TimerStart until TimerEnd removes them. A second,
 * default timer tracks one run at a time with optional checkpoints. Starting either kind first
 * creates a single TestTool GameObject that persists across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// テスト用ツール.
/// </summary>
public class TestTool : MonoBehaviour
{
	
	/// <summary>
	/// ストップウォッチ.
	/// </summary>
	private class Watch
	{
		/// <summary>
		/// 計測開始時間.
		/// </summary>
		private float m_startTime;

		/// <summary>
		/// 計測固定時間.
		/// </summary>
		private float m_fixedTime;

		//---------------------------------------------
		// プロパティ
		//---------------------------------------------
		/// <summary>
		/// 計測時間取得.
		/// </summary>
		public float NowTime {
			get
			{
				float time = m_fixedTime;
				// A start time of zero means stopped, so elapsed real time is added only while
				// running; for example, a fixed 2.0, a start at 10.0 and a current time of 13.5
				// give 5.5.
				if( 0 < m_startTime )
				{
					time += Time.realtimeSinceStartup - m_startTime;
				}
				return time;
			}
		}
		
		//---------------------------------------------
		// メソッド
		//---------------------------------------------
		/// <summary>
		/// リセット.
		/// </summary>
		public void Reset()
		{
			m_startTime = 0.0f;
			m_fixedTime = 0.0f;
		}
		
		// スタート.
		public void Start()
		{
			// Start folds any running interval into m_fixedTime before restarting, so calling it
			// twice loses no time; after Reset it counts from zero.
			m_fixedTime = NowTime;
			m_startTime = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// ストップ.
		/// </summary>
		public void Stop()
		{
			// Stop keeps the total so far and marks the watch as stopped.
			m_fixedTime = NowTime;
			m_startTime = 0.0f;
		}
	}

	//---------------------------------------------
	// メンバ変数
	//---------------------------------------------
	/// <summary>
	/// ストップウォッチインスタンスのディクショナリ.
	/// </summary>
	private static Dictionary<string, Watch>	s_timer	= new Dictionary<string, Watch>(10);
	
	/// <summary>
	/// hoge デフォルト用ストップウォッチインスタンス.
	/// </summary>
	private static Watch	s_xtimer	= new Watch();
	
	/// <summary>
	/// hoge デフォルト用ストップウォッチ使用者識別子.
	/// </summary>
	private static string	s_xtimerTag;
	
	/// <summary>
	/// hoge デフォルト用ストップウォッチチェックポイント識別子.
	/// </summary>
	private static string	s_xtimerCheckpointTag;
	
	/// <summary>
	/// hoge デフォルト用ストップウォッチチェックポイント作成時間.
	/// </summary>
	private static float	s_xtimerCheckpointStartTime;

	/// <summary>
	/// 自身のインスタンス.
	/// </summary>
	private static TestTool s_instance;
	
	/// <summary>
	/// インスタンス作成.
	/// </summary>
	private static void CreateInstance()
	{
		// The null check keeps a single helper object, and DontDestroyOnLoad keeps it alive across
		// scene changes.
		if( s_instance == null )
		{
			GameObject go = new GameObject( "TestTool" );
			s_instance = go.AddComponent< TestTool >();
			DontDestroyOnLoad( go );
		}
	}

	// タイマー：スタート.デバッグビルドのみ.
	[System.Diagnostics.Conditional( "TESTTOOL_ENABLE" )]
	public static void TimerStart( string tag ) {
		CreateInstance();
		Watch watch;
		// Starting an existing tag reuses its watch, and the reset below restarts it from zero.
		if( s_timer.ContainsKey( tag ) )
		{
			watch = s_timer[tag];
		}
		else
		{
			watch = new Watch();
			s_timer.Add( tag, watch );
		}
		//	リセットしてからスタートする.
		watch.Reset();
		watch.Start();
	}
	

	// タイマー：ストップ.デバッグビルドのみ.
	[System.Diagnostics.Conditional( "TESTTOOL_ENABLE" )]
	public static void TimerEnd( string tag ) {
		// Ending stops the watch and drops it from the dictionary, so a later TimerStart with the
		// same tag creates a fresh one; an unknown tag is ignored.
		if( s_timer.ContainsKey( tag ) ) {
			Watch watch = s_timer[tag];
			watch.Stop();
			s_timer.Remove( tag );
		}
	}
	
	// デフォルトのタイマーインスタンスをスタート.デバッグビルドのみ.
	[System.Diagnostics.Conditional( "TESTTOOL_ENABLE" )]
	public static void XTimerStart( string tag = null )
	{
		CreateInstance();
		// With the default null tag, s_xtimerTag stays null, so XTimerCheckpoint and XTimerEnd do
		// nothing for that run.
		s_xtimerTag = tag;
		s_xtimer.Reset();
		s_xtimer.Start();
		s_xtimerCheckpointTag = null;
		s_xtimerCheckpointStartTime = 0.0f;
	}
	
	// デフォルトのタイマーインスタンスのチェックポイント作成.デバッグビルドのみ.
	[System.Diagnostics.Conditional( "TESTTOOL_ENABLE" )]
	public static void XTimerCheckpoint( string tag = null ) {
		// Checkpoints are recorded only while a default run with a tag is active; each one stores
		// its tag and the current elapsed time.
		if( s_xtimerTag != null )
		{
			if( s_xtimerCheckpointTag != null )
			{
				float elapsed = s_xtimer.NowTime - s_xtimerCheckpointStartTime;
			}
			s_xtimerCheckpointTag = tag;
			s_xtimerCheckpointStartTime = s_xtimer.NowTime;
		}
	}
	
	// デフォルトのタイマーインスタンスをストップ.デバッグビルドのみ.
	[System.Diagnostics.Conditional( "TESTTOOL_ENABLE" )]
	public static void XTimerEnd() {
		// Stopping keeps the measured total in s_xtimer and clears the tag, which ends
		// checkpointing until the next XTimerStart.
		if( s_xtimerTag != null )
		{
			s_xtimer.Stop();
			s_xtimerTag = null;
		}
	}
	
	// 文字列出力.デバッグビルドのみ.
	[System.Diagnostics.Conditional( "TESTTOOL_ENABLE" )]
	public static void Log( string msg )
	{
		Debug.Log(msg);
	}

	// ブレークポイントで停止させる.デバッグビルドのみ.
	[System.Diagnostics.Conditional( "TESTTOOL_ENABLE" )]
	public static void Pause()
	{
	}
}
