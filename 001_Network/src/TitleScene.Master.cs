/*
 * Prepares master data once per GameTotalDataManager instance before the title screen starts the
 * game. startMasterData starts a coroutine that loads any master saved on the device in two phases
 * and then requests the server's master packs. The callback stores the web view URLs and passes
 * versions and download URLs to SetupAll, and waitMasterSetup then waits for setup and the asset
 * bundle check. Only full success records the manager in s_masterReadyManager, which
 * checkMasterData reports; any failure sets TAP_WAIT so a tap retries from login.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// タイトル画面：ログイン後のマスターデータの準備
/// 端末に前回のマスターがあれば読み込んでから、サーバーのマスターパックとバージョンを取得して
/// GameTotalDataManager でセットアップし、アセットバンドルを揃える。準備は起動中に一度だけ。
/// </summary>
public partial class TitleScene
{
	// マスターデータの準備が済んだ GameTotalDataManager（起動ごとに作られるので、今の起動で済んだかが分かる）
	private static GameTotalDataManager s_masterReadyManager = null;

	private static bool isMasterReady
	{
		// Because this compares against the current mInstance, the flag turns false again whenever
		// a new manager replaces it.
		get { return s_masterReadyManager != null && s_masterReadyManager == GameTotalDataManager.mInstance; }
	}

	partial void startMasterData()
	{
		if (!isMasterReady)
		{
			StartCoroutine(masterDataProcess());
		}
	}

	partial void checkMasterData(ref bool ready)
	{
		ready = isMasterReady;
	}

	private IEnumerator masterDataProcess()
	{
		GameTotalDataManager manager = GameTotalDataManager.GetInstance();
		manager.InitAllManager();
		if (manager.FileExists())
		{
			// 前回保存したマスターを読み込む（ブート分、残り）
			manager.LoadBinaryBoot();
			manager.DecodeBootOfMulti();
			// The loop yields one frame for as long as Preparation returns true, so the non-boot
			// part is loaded only after the boot part has finished.
			while (manager.Preparation())
			{
				yield return null;
			}
			manager.LoadBinaryNotBoot();
			manager.DecodeNotBootOfMulti();
			while (manager.Preparation())
			{
				yield return null;
			}
		}
		new Network.MessageGetMasterPacks(callbackMasterPacks).Send();
	}

	private bool callbackMasterPacks(Network.MessageBase message)
	{
		var packs = (Network.MessageGetMasterPacks)message;
		if (!packs.IsSuccess())
		{
			// エラーダイアログは通信側で表示される。タップで再ログイン
			m_state = State.TAP_WAIT;
			return false;
		}
		// Web ビューの URL はセーブデータ経由で WebViewUrlDataManager が読む
		SaveDataManager.Data.m_WebViewUrls = packs.mWebViewUrls;
		SaveDataManager.Save();
		WebViewUrlDataManager.Instance.Reset();
		GameTotalDataManager.mInstance.SetupAll(packs.mVersionsList, false, packs.mPackDlUrlList);
		StartCoroutine(waitMasterSetup());
		return true;
	}

	private IEnumerator waitMasterSetup()
	{
		while (!GameTotalDataManager.mInstance.IsSetupSuccess())
		{
			yield return null;
		}

		// マスターのアセットバンドル一覧で、端末に無い・古いものをダウンロードする
		AssetBundleLoader.DownloadResult? result = null;
		AssetBundleLoader loader = AssetBundleLoader.mInstance;
		loader.CheckAssetBundles(r => result = r);
		while (result == null)
		{
			yield return null;
			// 1 件終わるごとに続きから再開する
			if (result == null && !loader.mIsDownload)
			{
				loader.CheckAssetBundles(r => result = r, false);
			}
		}
		if (result != AssetBundleLoader.DownloadResult.SUCCESS)
		{
			// タップでやり直す
			m_state = State.TAP_WAIT;
			yield break;
		}
		s_masterReadyManager = GameTotalDataManager.mInstance;
	}
}
