/*
 * Lazily created singleton that tracks the tutorial download target and whether the introduction
 * match is still running. The scene overload of DLStart only records the scene. The target
 * overload sets Progress at once and calls the callback before returning, so callers continue
 * synchronously. IsExistInstance checks for the instance without creating it, unlike mInstance.
 */
using System;

/// <summary>
/// チュートリアル(オープニングデモ)の間に、裏でアセットバンドルをダウンロードする.
/// 新規登録で GameStateManager が開始し、デモの各シーンが進み具合を伝える.
/// この環境ではアセットバンドルは配信されない(絵は空の代わりのもの)ので、落とすものは無く、進み具合を覚えるだけ.
/// </summary>
public class AsyncAssetBundleDownload
{
	// ダウンロードを進めるデモのシーン
	public enum TUTORIAL
	{
		DEMO_01,
		DEMO_02A,
	}

	// ダウンロードの目標
	public enum TUTORIAL_DOWNLOAD_PROGRESS
	{
		NONE,
		COMPLETE,
	}

	private static AsyncAssetBundleDownload s_instance;

	private TUTORIAL m_tutorial;
	private TUTORIAL_DOWNLOAD_PROGRESS m_progress = TUTORIAL_DOWNLOAD_PROGRESS.NONE;
	/// <summary>
	/// Starts true, and only EndIntroductionGame clears it; nothing sets it back.
	/// </summary>
	private bool m_isIntroductionGame = true;

	public static AsyncAssetBundleDownload mInstance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new AsyncAssetBundleDownload();
			}
			return s_instance;
		}
	}

	public static bool IsExistInstance()
	{
		return s_instance != null;
	}

	public TUTORIAL_DOWNLOAD_PROGRESS Progress { get { return m_progress; } }
	public bool IsIntroductionGame { get { return m_isIntroductionGame; } }

	// デモのシーンに合わせて続きを落とす
	public void DLStart(TUTORIAL tutorial)
	{
		m_tutorial = tutorial;
	}

	// 目標までダウンロードし、終わったら callback を呼ぶ
	public void DLStart(TUTORIAL_DOWNLOAD_PROGRESS target, Action callback)
	{
		m_progress = target;
		if (callback != null)
		{
			callback();
		}
	}

	// 導入の試合(デモ)が終わった
	public void EndIntroductionGame()
	{
		m_isIntroductionGame = false;
	}
}
