/*
 * Downloads, caches and loads Unity AssetBundles from one persistent component. A single instance
 * is created from a Resources prefab and reached through mInstance. CheckAssetBundles takes the
 * bundle list from AssetBundleDataManager and hands it to DownloadData, which walks the list by
 * m_index, or by name through m_downloadList. For each bundle it compares the version in the file
 * name with the saved version and decides whether to download, delete or skip it. DownloadFile
 * starts a WWW transfer, DownloadCoroutine writes the result to the save path, and
 * CallbackDownloadFile records the version and moves the position on, while LateUpdate fails a
 * transfer whose progress stalls. Saved bundles are opened, synchronously or through coroutines,
 * into the one current bundle held in m_currentBundle, and assets are loaded from it
 * asynchronously.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleLoader : MonoBehaviour
{
	//=============================================
	// 共通コールバック型
	//=============================================
	public delegate void DownloadCallback(DownloadResult _result);
	
	//=============================================
	// 共通：列挙子定義
	//=============================================
	public enum DownloadResult {
		/// <summary>
		/// Both DownloadCallback and SetupCallback receive these values, and SUCCESS is the only
		/// one after which CallbackDownloadFile stores a bundle version and advances.
		/// </summary>
		[Label("SUCCESS")]      SUCCESS = 0,        //   正常終了
		[Label("FAIL_NETWORK")] FAIL_NETWORK = 1,   //   ネットワーク通信失敗
		[Label("FAIL_WRITE")]  FAIL_WRITE = 2,      //   書き込み失敗
	}

	//=============================================
	// 共通：定数定義
	//=============================================
	private static readonly string PREFAB_NAME = "Common/AssetBundleLoader/AssetBundleLoader";
	/// <summary>
	/// GetURL joins these segments in a fixed order after the server root: RES_FOLDER, AST_FOLDER,
	/// PLATFORM_URL, a language or common folder, then a resolution folder. Each segment ends in a
	/// slash, so plain concatenation yields a directory path.
	/// </summary>
	private static readonly string RES_FOLDER = "resources/";
	private static readonly string AST_FOLDER = "ast/";
	private static readonly string NORMAL_FOLDER = "normal/";
	private static readonly string HIGH_FOLDER = "high/";
	private static readonly string COMMON_FOLDER = "common/";
	private static readonly string PLATFORM_URL = "android/";
	/// <summary>
	/// EXTENSION_URL is appended to remote file names and EXTENSION_SAVE to local ones, so the same
	/// bundle is named differently on the server and on disk.
	/// </summary>
	public static readonly string EXTENSION_URL = ".unity3d";
	public static readonly string EXTENSION_SAVE = ".ast";
	/// <summary>
	/// A response with this status makes DownloadCoroutine retry once from the common-folder URL
	/// instead of failing at once.
	/// </summary>
	public static readonly int FILE_FORBIDDEN_ERROR_CODE = 403;

	//=============================================
	// 共通：シングルトン
	//=============================================
	private static AssetBundleLoader m_instance = null;	// インスタンス化したクラスを確保する
	/// <summary>
	/// When no instance exists, the getter instantiates the prefab and relies on that object's
	/// Awake running during Instantiate to set m_instance. If the prefab carried no
	/// AssetBundleLoader, the getter would still return null.
	/// </summary>
	public static AssetBundleLoader mInstance {		// 外部から参照する場合はこちらのプロパティを使用する
		get {
			if(m_instance == null)
			{
				UnityEngine.Object res_object = Resources.Load(PREFAB_NAME);
				UnityEngine.Object.Instantiate(res_object);
			}
			return m_instance;
		}
	}
	private static bool m_isCloning = false;	// Clone中はAwakeで破棄しない
	/// <summary>
	/// Returns an extra, independent copy of the singleton. m_isCloning is raised only around
	/// Instantiate so the copy's Awake keeps it alive, and the finally block lowers the flag even
	/// if Instantiate throws. The copy never replaces m_instance.
	/// </summary>
	public static AssetBundleLoader Clone() {
		AssetBundleLoader source = mInstance;
		m_isCloning = true;
		try
		{
			return Instantiate<AssetBundleLoader>( source );
		}
		finally
		{
			m_isCloning = false;
		}
	}

	//=============================================
	// Unity標準関数
	//=============================================
	public void Awake()
	{		
		// The first instance becomes the singleton. Any later copy not made by Clone destroys its own GameObject.
		if(m_instance == null)
		{
			// The singleton's GameObject is handed to CommonObject before any download starts.
			m_instance = this;
			CommonObject.Instance.Attach( this.gameObject );
		}
		else if(!m_isCloning)
		{
			Destroy(this.gameObject);
		}
	}

	//---------------------------------------------
	// オブジェクト破棄
	//---------------------------------------------
	public void OnDestroy()
	{
		// Only the singleton tears down shared state, so destroying a clone leaves the singleton's
		// transfer and loaded bundle untouched.
		if( m_instance == this ){
			if( m_www != null ){
				m_www.Dispose();
				m_www = null;
			}
			UnLoadCurrentAssetBundle();
			m_instance = null;
		}
	}

	//---------------------------------------------
	// オブジェクト毎フレーム更新
	//---------------------------------------------
	public void LateUpdate()
	{
		// LateUpdate acts as a stall watchdog for the active download.
		if(m_isDownload)
		{
			if( m_www != null || m_bytes != null)
			{
				if( m_www != null) {
					m_progress = m_www.progress;
					if( m_www.isDone ){
						if( !string.IsNullOrEmpty(m_www.error) ){
							// When the transfer ends with an error, progress is forced to 0.
							m_progress = 0f;
						}
					}
				}
				else if( m_bytes != null) {
					// While split write data is pending, the timer is held at its limit, so a
					// write in progress is never counted as a stall.
					m_waitTime = WAIT_LIMIT;
				}

				// Any change in progress, or a finished transfer, restarts the countdown. For
				// example, with WAIT_LIMIT at 30, progress stuck at 0.4 for 30 seconds of frames
				// ends the download with FAIL_NETWORK.
				if( m_progress != m_progressOld || (m_www != null && m_www.isDone) ){
					// 通信中
					m_waitTime = WAIT_LIMIT;
				}
				else{
					// The countdown uses frame time, so it only advances while the game is
					// updating.
					m_waitTime -=  Time.deltaTime;
					if( m_waitTime <= 0f ){
						// 通信効果なし
						m_www.Dispose();
						m_www = null;

						// ダウンロード終了
						m_isDownload = false;
						if(m_dcallback!=null)
						{
							m_result = DownloadResult.FAIL_NETWORK;
							m_dcallback(m_result);
						}
					}
				}
				m_progressOld = m_progress;
			}
		}
	}

	/// <summary>
	/// Builds the remote directory for a bundle and returns null when no data is given.
	/// force_common replaces the language folder with the common folder, which is how the retry URL
	/// is built.
	/// </summary>
	public string GetURL(DataBase.Language _language,AssetBundleData _asset_data,bool force_common = false)
	{
		if(_asset_data != null)
		{
			string language_folder;
			if(force_common)
			{
				language_folder = COMMON_FOLDER;
			}
			else
			{
				language_folder = _asset_data.GetLanguageFolderName(_language) + "/";
			}
			// Example: with m_Resolution 0 the result is ResourceUrl followed by
			// "resources/ast/android/", the language folder and "high/". Callers append the
			// download file name and EXTENSION_URL.
			return string.Format("{0}{1}{2}{3}{4}{5}",NetworkManager.ConnectInfo.ResourceUrl,RES_FOLDER,AST_FOLDER,PLATFORM_URL,language_folder,GetResolutionPattern());
		}
		return null;
	}
	
	//--------------------------------------------
	// ローカルにキャッシュされたアセットバンドルを
	// ロードします
	//--------------------------------------------
	public AssetBundle LoadAssetBundleFromLocal(string _filename)
	{
		// A bundle counts as already loaded only when both a name and a live bundle object are
		// recorded and the name matches.
		bool is_same_bundle = false;
		if(!string.IsNullOrEmpty(m_currentBundleName))
		{
			if(m_currentBundle != null)
			{
				is_same_bundle = ( m_currentBundleName == _filename);
			}
		}

		// The missing-file check comes before any unload, so a missing file returns null and
		// leaves the current bundle loaded.
		if(!IsExistFile(_filename))
		{
			return null;
		}

		// Only one bundle is held at a time, so loading a different name first unloads the
		// previous one.
		if(!is_same_bundle)
		{
			UnLoadCurrentAssetBundle();

			string path = AppUtility.GetAssetBundleSavePath();
			path = path + _filename + EXTENSION_SAVE;

			m_stopWatchLoad.Reset();
			m_stopWatchLoad.Start();
			// The stopwatch only measures this synchronous load, and its value is not read in this
			// class.
			m_currentBundle = AssetBundle.LoadFromFile(path);
			m_currentBundleName = _filename;
			m_stopWatchLoad.Stop();
		}

		return m_currentBundle;
	}

	//--------------------------------------------
	// ローカルにキャッシュされたアセットバンドルを
	// アンロードします
	//--------------------------------------------
	public static void UnLoadCurrentAssetBundle()
	{
		if(m_instance != null)
		{
			// The static wrapper does nothing when the singleton does not exist, so it never
			// creates one.
			m_instance.UnLoadAssetBundle();
		}
	}
	public void UnLoadAssetBundle()
	{
		m_currentBundleName = null;
		if(m_currentBundle != null)
		{
			// Unload(false) frees the bundle's file data but keeps assets already loaded from it
			// alive.
			m_currentBundle.Unload( false );	//	 trueだと落ちるときがあるのでfalseに変更
			Destroy(m_currentBundle);
		}
		m_currentBundle = null;
		// Clearing both requests makes the IsDone queries below return false until a new load
		// starts.
		m_asyncCreateRequest = null;
		m_asyncRequest = null;
	}

	/// <summary>
	/// The check uses the same path rule as the download's save name: save folder, bundle file
	/// name, then EXTENSION_SAVE.
	/// </summary>
	public bool IsExistFile(string _filename)
	{
		string path = AppUtility.GetAssetBundleSavePath();
		path = path + _filename + EXTENSION_SAVE;
		return File.Exists(path);

	}
	public void DeleteFile(string _filename)
	{
		string path = AppUtility.GetAssetBundleSavePath();
		// No extension is added here, so callers must pass the full saved name, as DownloadData
		// does by appending EXTENSION_SAVE.
		path = path + _filename;
		File.Delete(path);
	}

	//--------------------------------------------
	// ファイルのダウリードを実施します
	//--------------------------------------------

	public void DownloadFile( string _download_url , string _save_name , DownloadCallback _callback ){

		// debugLog has an empty body, so this call and every other debugLog call produce no
		// output.
		debugLog ("DownloadFile: " + _download_url);

		//	コールバック
		m_dcallback = _callback;

		//	待ち時間設定
		WAIT_LIMIT = CompatibilityMethod.GetDownloadTimeout()/1000.0f;
		m_waitTime = WAIT_LIMIT;
	
		//	通信開始
		m_www = new WWW(Uri.EscapeUriString(_download_url));

		//	ダウンロード中に設定
		m_isDownload = true;

		//	保存エラーの初期化 2016.1.25
		m_splitSaveError = false;

		//	ディレクトリの作成
		StartCoroutine( DownloadCoroutine( _save_name ) );
	}

	// ダウンロード中断
	public void Abort()
	{
		// Stops the transfer without calling any callback, so the caller learns nothing through
		// DownloadCallback or SetupCallback.
		if(m_www != null)
		{
			m_www.Dispose();
			m_www = null;
			m_isDownload = false;
		}
	}

	// ダウンロードを中断状態に設定
	public void Suspend()
	{
		// Suspending only has an effect while a bundle list is in progress. The flag is checked by
		// DownloadData before it starts the next file, so a transfer already running continues.
		if(m_bundleData.Length == 0)
		{
			return;
		}
		if(m_index >= m_bundleData.Length)
		{
			return;
		}
		// 一時停止中
		m_suspendFlag = true;
	}

	// 中断状態を解除
	public void Resume()
	{
		if(m_bundleData.Length == 0)
		{
			return;
		}
		if(m_index >= m_bundleData.Length)
		{
			return;
		}
		// 一時停止中
		m_suspendFlag = false;

		// Restarts the walk only when no transfer is active. Otherwise the running download
		// finishes through its callback.
		if(m_www == null)
		{
			// ダウンロード再開
			DownloadData();
		}
	}
	// 中断状態を問い合わせ
	public bool IsSuspend()
	{
		return m_suspendFlag;
	}

	//=======================================================
	// 指定したURLからダウンロードします
	//=======================================================
	private IEnumerator DownloadCoroutine( string _save_name )
	{
		// Yielding the WWW suspends the coroutine until the transfer completes or fails.
		yield return m_www;
		DownloadResult result = DownloadResult.FAIL_NETWORK;

		m_isDownload = false;

		// While split write data exists or a write error is flagged, the coroutine returns without
		// calling back.
		if(m_bytes != null || m_splitSaveError)
		{
			yield break;
		}

		// m_www becomes null when the LateUpdate watchdog or Abort disposes it mid-transfer, and
		// this branch then reports FAIL_NETWORK.
		if( m_www == null ){
			if(m_dcallback!=null)
			{
				m_result = DownloadResult.FAIL_NETWORK;
				m_dcallback( m_result );
			}
			yield break;
		}

		// 通信エラー
		if( m_www.error != null ){
			string str = m_www.error;
			string dl_url = m_www.url;

			// 不正リクエスト403地図に設定されているのでもう一度違うURLからのリクエスト
			int statusCode =  getResponseCode(m_www);
			// The status code is read from the response headers. A 403 disposes the request and,
			// when a common-folder URL is set, starts a new download for it with the same
			// callback.
			if( statusCode == FILE_FORBIDDEN_ERROR_CODE) {

				m_www.Dispose();
				m_www = null;
				
				if(m_commonRetryDlUrl!=null)
				{
					DownloadFile(m_commonRetryDlUrl,_save_name,m_dcallback);
					// The retry URL is cleared right after the new download starts, so each bundle
					// is retried from the common folder at most once. The new coroutine is already
					// waiting on its WWW, so it never sees the old value.
					m_commonRetryDlUrl = null;
				}
				else
				{
					m_result = DownloadResult.FAIL_NETWORK;
					if(m_dcallback!=null)
					{
						m_dcallback( m_result );
					}
				}

				yield break;
			}

			// Any other error disposes the request and reports FAIL_NETWORK.
			m_www.Dispose();
			m_www = null;

			m_result = DownloadResult.FAIL_NETWORK;

			if(m_dcallback!=null)
			{
				m_dcallback( m_result );
			}

			yield break;
		}

		// 通信完了
		if( m_www.isDone ){
			string str = m_www.text;
			string dl_url = m_www.url;
			
			// ファイルが壊れてるかの確認 2015.9.30
			if(!string.IsNullOrEmpty(str))
			{
				// A non-empty response that lacks the UnityFS header text is treated as a broken
				// file and gets the same single common-folder retry as a 403.
				if(!str.Contains("UnityFS"))
				{
					if( m_www != null ) {
						m_www.Dispose();
						m_www = null;
					}
					
					if(m_commonRetryDlUrl!=null)
					{
						DownloadFile(m_commonRetryDlUrl,_save_name,m_dcallback);
						m_commonRetryDlUrl = null;
					}
					else
					{
						m_result = DownloadResult.FAIL_NETWORK;
						if(m_dcallback!=null)
						{
							m_dcallback( m_result );
						}
					}
					yield break;
				}
			}

			// ディレクトリの確認
			string path = AppUtility.GetAssetBundleSavePath();
			// The save directory is created on first use so the write below does not fail for a
			// missing folder.
			if( !Directory.Exists( path ) ) {
				Directory.CreateDirectory( path );
			}
			result = DownloadResult.SUCCESS;

			// ファイルパスの作成
			path  = path + _save_name;

			m_splitSaveError = false;
			try
			{
				// The whole response is written in one call. Any exception turns the result into
				// FAIL_WRITE, and the callback still runs.
				File.WriteAllBytes( path, m_www.bytes );
			}
			catch(Exception e)
			{
				result = DownloadResult.FAIL_WRITE;
			}

			// 分割書き込みの場合
			if(m_splitSaveError)
			{
				// The split-write flag was just reset above, so it only changes the result if
				// something sets it during this step.
				result = DownloadResult.FAIL_WRITE;
			}

			if( m_www != null ){
				m_www.Dispose();
				m_www = null;
			}

			debugLog(_save_name+"ダウンロード終了 ");
			m_result = result;
			if(m_dcallback!=null)
			{
				m_dcallback( m_result );
			}

			yield break;
		}
	}

	//------------------------------------------------
	// ファイルの書き込み 2015.9.2
	// UnityFS以降大容量ファイルが読み込めないため、
	// 一定ブロック毎にちょっとずつ書き込む
	//------------------------------------------------
	private IEnumerator fileWrite(string path)
	{
		// Writes m_bytes to a file in chunks of WRITE_BUFF_SIZE bytes, yielding a frame after each
		// chunk. Null data or an empty path sets m_splitSaveError and stops at once.
		m_splitSaveError = false;
		if(m_bytes == null || string.IsNullOrEmpty(path))
		{
			m_splitSaveError = true;
			yield break;
		}

		yield return m_bytes;

		int writeSize = 0;
		int curIndex = 0;
		int workMultiByte = m_bytes.Length;
		FileStream fs = File.OpenWrite(path);

		yield return m_bytes;

		if(fs!=null)
		{
			// Example: 70000 bytes are written as 32768, 32768 and 4464 bytes, and m_saveProgress
			// goes to about 0.468, about 0.936 and then 1.
			while(workMultiByte>0)
			{
				writeSize = WRITE_BUFF_SIZE;
				try
				{
					int sureWriteSize=0;

					// 書き込みバッファサイズ取得
					if(workMultiByte>=writeSize)
					{
						sureWriteSize = writeSize;
					}
					else
					{
						sureWriteSize = workMultiByte;
					}
					
					fs.Write(m_bytes,curIndex,sureWriteSize);
					
					curIndex = curIndex + sureWriteSize;
					workMultiByte = workMultiByte - sureWriteSize;
				}
				catch(Exception e)
				{
					// A failed write sets the error flag and leaves the loop, and the stream is
					// still closed below.
					m_splitSaveError = true;
					break;
				}

				m_saveProgress = 0;
				if(curIndex >= m_bytes.Length)
				{
					m_saveProgress = 1f;
				}
				else if( curIndex > 0 )
				{
					m_saveProgress = (float)curIndex/(float)m_bytes.Length;
				}

				yield return m_bytes;
			}
			fs.Close();
			fs.Dispose();

			yield return m_bytes;
		}
		fs = null;

		// Clearing m_bytes ends the pending-write state that CheckAssetBundles, LateUpdate and
		// GetSavedPercent check.
		m_bytes = null;
	}
	static int m_splitSaveSizeInGame;
	
	//--------------------------------------------
	// ダウンロード中かどうか
	//--------------------------------------------
	public bool mIsDownload
	{
		get {
			return m_isDownload;
		}
	}
	public int Index
	{
		get {
			return m_index;
		}
		set {
			m_index = value;
		}
	}
	public int DownloadNum
	{
		get {
			return m_downloadNum;
		}
		set {
			m_downloadNum = value;
		}
	}
	public bool mIsDownloadSound
	{
		get {
			return m_isDownloadSound;
		}
		set {
			m_isDownloadSound = value;
		}
	}
	public bool mIsDownloadLoadingBg
	{
		get {
			return m_isDownloadLoadingBg;
		}
		set {
			m_isDownloadLoadingBg = value;
		}
	}

	//------------------------------------------------
	// Resolutionパターンを返す
	//------------------------------------------------
	private string GetResolutionPattern()
	{
		// A resolution setting of 0 selects the high folder, and any other value selects the
		// normal folder.
		string pattern = NORMAL_FOLDER;
		if ( SaveDataManager.Data.m_Resolution == 0 )
		{
			pattern = HIGH_FOLDER;
		}
		else
		{
			pattern = NORMAL_FOLDER;
		}

		return pattern;
	}
	//------------------------------------------------
	// DBのアセット情報をチェックしてダウンロードする
	//------------------------------------------------
	public void CheckAssetBundles(SetupCallback _callback,bool is_start=true,string[] _list=null)
	{
		// ダウンロード中はスキップ
		if(m_isDownload)
		{
			// A call made while a download or write is pending is ignored, and the callback is
			// neither stored nor called.
			return;
		}
		if(m_bytes!=null)
		{
			return;
		}

		m_scallback = _callback;
		m_downloadList = _list;

		// is_start true restarts from the first bundle with a fresh list and unloads the current
		// bundle. A later call with false keeps m_index and m_downloadListNo, so the walk
		// continues from the same position.
		if(is_start)
		{
			m_index = 0;
			m_downloadListNo = 0;
			m_bundleData = AssetBundleDataManager.AllDataToArray;

			// アンロード
			UnLoadAssetBundle();
		}
		// A null bundle array is reported as FAIL_NETWORK through the setup callback.
		if(m_bundleData!=null)
		{
			m_downloadNum = m_bundleData.Length;
			// ダウンロード実行
			DownloadData();
		}
		else
		{
			if(m_scallback!=null)
			{
				m_result = DownloadResult.FAIL_NETWORK;
				m_scallback(m_result);
			}
		}
	}

	//------------------
	//	終了コールバック
	//------------------
	public void CallbackDownloadFile(DownloadResult _result)
	{
		//	成功処理
		if(_result == DownloadResult.SUCCESS)
		{
			// On success, the version parsed from the current bundle's file name is saved under
			// its id before the position moves on.
			int versionId = 0;
			versionId = GetVersionId(m_bundleData[m_index]);

			SaveDataManager.UpdateBundleVersion(m_bundleData[m_index].id, versionId);

			SaveDataManager.Save();

			// In list mode, the position is the index into m_downloadList. DownloadData turns it
			// back into m_index on its next call.
			if(m_downloadList!=null)
			{
				m_downloadListNo++;
			}
			else
			{
				m_index++;
			}
		}
		else  //	アセットFailコールバック
		{
			// A failure goes to the setup callback without advancing, so the next DownloadData
			// call retries the same bundle.
			if(m_scallback!=null)
			{
				m_result = _result;
				m_scallback(m_result);
			}
		}
	}
	public string GetDownloadFileName(AssetBundleData data)
	{
		if(data != null)
		{
			return data.GetDownloadFileName( SaveDataManager.Data.m_LanguageID ,false);
		}
		return null;
	}
	//--------------------------------------------
	// アセットバンドルのファイルIDを取得します
	//--------------------------------------------
	public int GetVersionId(AssetBundleData data)
	{
		// The return value -1 marks a bundle to delete, and -2 marks a name whose version cannot
		// be read.
		int versionID = data.appli_version;
		
		// バージョンに-1が入っていたらアプリから削除指定
		if(versionID == -1)
		{
			return -1;
		}

		if(data != null)
		{
			string str = data.GetDownloadFileName( SaveDataManager.Data.m_LanguageID ,false);
			if(str!=null)
			{
				// The version is the number after the last underscore. For example, "chara_12"
				// gives 12, while "chara_" or "chara" gives -2, and so does "chara_x" because it
				// does not parse.
				int work = str.LastIndexOf('_');
				if(work == -1)
				{
					return -2;
				}
				int indexStart = work + 1;
				if(str.Length <= indexStart)
				{
					return -2;
				}
				string number = str.Substring(work+1);
				
				int res;
				if(int.TryParse(number, out res))
				{
					return res;
				}
			}
		}
		return -2;
	}
	
	//------------------------------------------------
	// バージョンチェックして、
	// アセットを更新
	// DB連携
	//------------------------------------------------
	public void DownloadData()
	{
		// 指定したリストのダウンロード
		if(m_downloadList!=null)
		{
			// In list mode, m_index first points past the end and is moved only if the current
			// list name matches a bundle's file name. An unknown name or a used-up list therefore
			// ends the walk with SUCCESS.
			m_index = m_bundleData.Length;
			if(m_downloadListNo < m_downloadList.Length)
			{
				for (int i = 0; i < m_bundleData.Length; i++)
				{
					if(m_downloadList[m_downloadListNo] == m_bundleData[i].file_name)
					{
						m_index = i;
						break;
					}
				}
			}
		}

		if(m_index<m_bundleData.Length)
		{
			AssetBundleData assetBundleData = m_bundleData[m_index];
			if(assetBundleData!=null)
			{
				// A suspended walk returns here without any callback, and Resume calls
				// DownloadData again.
				if(m_suspendFlag)
				{
					// 中断
					return;
				}

				// ダウンロード時のファイル名
				string file_name = assetBundleData.GetDownloadFileName( SaveDataManager.Data.m_LanguageID ,false);

				// アセットバンドルファイルバージョン
				int asset_version = GetVersionId(assetBundleData);

				// Each bundle is handled in order of checks. A missing file is downloaded unless
				// it is marked for deletion. A present file marked -1 is deleted and -1 is saved.
				// A version that differs from the saved one, including -2, is downloaded. A
				// language change reloads bundles that are not common.
				bool download_flag = false;
				// アプリ内のアセット情報バージョン
				int save_asset_version = SaveDataManager.GetBundleVersion( assetBundleData.id );


				// ファイルがインストール内に無いので判定
				if(!IsExistFile(assetBundleData.file_name))
				{
					if(asset_version == -1)
					{
						// 削除指定
						download_flag = false;
					}
					else
					{
						// ファイルが無いので強制的にダウンロードする
						download_flag = true;
						debugLog("ファイルが無いため"+assetBundleData.file_name+"をダウンロードします");
					}
				}
				else
				if(asset_version == -1)
				{
					// 削除指定
					debugLog("削除指定されているので"+assetBundleData.file_name+"を削除します");
					DeleteFile(assetBundleData.file_name + EXTENSION_SAVE);
					
					// ダウンロードを行ってたかのバージョンNOをセーブデータに登録
					SaveDataManager.UpdateBundleVersion(m_bundleData[m_index].id, asset_version);
					// Saving -1 makes the next pass see a matching version, which, together with
					// the missing file, keeps the bundle skipped.
					SaveDataManager.Save();
				}
				else
				if(save_asset_version != asset_version)
				{
					if(asset_version == -2)
					{
						// バージョン情報が取得出来なかったので強制的にダウンロードする
						debugLog("バージョンが取得出来ませんが"+assetBundleData.file_name+"をダウンロードしますsave:"+save_asset_version+", asset_bundles:"+asset_version);
					}
					else
					{
						// バージョン情報が異なるので強制的にダウンロードする
						debugLog("バージョンが異なるため"+assetBundleData.file_name+"をダウンロードしますsave:"+save_asset_version+", asset_bundles:"+asset_version);
					}
					download_flag = true;
				}
				else if(SaveDataManager.Data.m_ChangeLanguage&&!assetBundleData.IsCommonLanguage()){
					debugLog("言語変更が入ったので強制的に"+assetBundleData.file_name+"をダウンロードします");
					download_flag = true;
				}

				if(download_flag)
				{
					// The primary URL uses the language folder and the non-common download name.
					string dl_url = GetURL( SaveDataManager.Data.m_LanguageID , assetBundleData ,false);
					dl_url = dl_url + file_name + EXTENSION_URL;

					m_commonRetryDlUrl = null;
					// A common-folder fallback URL is prepared only for bundles whose language
					// folder is not already the common folder, so common bundles get no retry.
					if(assetBundleData.GetLanguageFolderName( SaveDataManager.Data.m_LanguageID ) + "/" != COMMON_FOLDER)
					{
						file_name = assetBundleData.GetDownloadFileName( SaveDataManager.Data.m_LanguageID ,true);
						string retry_commondl = GetURL( SaveDataManager.Data.m_LanguageID , assetBundleData,true);
						retry_commondl = retry_commondl + file_name + EXTENSION_URL;
						m_commonRetryDlUrl = retry_commondl;
					}

					// BGM、LoadingBGの場合はサイズが大きいのでフラグをセット
					if(assetBundleData.file_name == AssetBundleData.GetAssetFileName(AssetBundleData.ASSET_TYPE.SOUND))
					{
						// サウンドのダウンロードフラグをセット
						m_isDownloadSound = true;
					}
					else if(assetBundleData.file_name == AssetBundleData.GetAssetFileName(AssetBundleData.ASSET_TYPE.LOADING_BG))
					{
						// ローディング背景のダウンロードフラグをセット
						m_isDownloadLoadingBg = true;
					}
					else if(assetBundleData.file_name.StartsWith(AssetBundleData.GetAssetFileName(AssetBundleData.ASSET_TYPE.CAMPAIGN)))
					{
						// キャンペーンアセット更新フラグ 2016.3.14
						SaveDataManager.Data.m_CampaignAssetUpdate = true;
						SaveDataManager.Save();
					}
					
					// Files are saved under the bundle's file name plus EXTENSION_SAVE, the same
					// name IsExistFile checks. CallbackDownloadFile receives the result.
					DownloadFile(dl_url , assetBundleData.file_name+EXTENSION_SAVE , new DownloadCallback(CallbackDownloadFile));
				}
				else
				{
					if(m_downloadList!=null)
					{
						m_downloadListNo++;
					}
					else
					{
						m_index++;
					}
					// Skipped bundles advance and recurse at once, so a run of skipped bundles is
					// handled within this single call.
					DownloadData();
				}
			}
			else
			{
				if(m_scallback!=null)
				{
					m_result = DownloadResult.FAIL_NETWORK;
					m_scallback(m_result);
				}
			}
		}
		else{
			// テキストサーバーへの通信は成功だが詳細なデータが取れない
			if(m_scallback!=null)
			{
				// Running past the end of the list is reported as SUCCESS, which is how a finished
				// walk ends.
				m_result = DownloadResult.SUCCESS;
				m_scallback(m_result);
			}
		}
	}

	//--------------------------------------------
	// 指定したログ出力
	//--------------------------------------------
	private void debugLog(string text)
	{
	}


	//========================================
	// ダウンロード
	//========================================
	private int getResponseCode(WWW response)
	{
		// The status code is 0 when there are no headers or no STATUS entry, so such responses
		// never match the 403 check.
		int statuseCode = 0;
		if (response.responseHeaders == null) {
			return statuseCode;
		}

		if (!response.responseHeaders.ContainsKey("STATUS")) {
			return statuseCode;
		}

		statuseCode = parseStatusCode(response.responseHeaders["STATUS"]);

		return statuseCode;
	}
	
	private int parseStatusCode(string status)
	{
		int statuseCode = 0;
		// Example: "HTTP/1.1 403 Forbidden" splits into three parts and gives 403. A line with
		// fewer than three parts, or a non-numeric second part, gives 0.
		string[] components = status.Split(' ');
		if (components.Length < 3) {
			return statuseCode;
		}
		
		if (!Int32.TryParse(components[1], out statuseCode)) {
			return statuseCode;
		}
		return statuseCode;
	}


	/// <summary>
	/// WAIT_LIMIT is overwritten by every DownloadFile call, so 30 seconds applies only before the
	/// first download.
	/// </summary>
	private float				WAIT_LIMIT = 30f;
	private const int 			WRITE_BUFF_SIZE = 0x8000;
	private System.Diagnostics.Stopwatch	m_stopWatchLoad = new System.Diagnostics.Stopwatch();

	//***************************************
	// DLコールバック	
	//***************************************	
	public delegate void SetupCallback(DownloadResult _result);
	
	//***************************************
	// ファイルのダウンロード
	//***************************************
	private WWW					m_www = null;

	//***************************************
	// 分割ファイルの書き込み
	//***************************************
	private byte[]				m_bytes = null;         // 書き込みデータ
	/// <summary>
	/// When this is set, DownloadCoroutine returns without calling back, and DownloadFile clears it
	/// before each transfer.
	/// </summary>
	private bool				m_splitSaveError;       // 書き込み失敗
	private float				m_saveProgress;         // 書き込み進行状況

	//***************************************
	// ファイルのコールバック
	//***************************************
	private DownloadCallback	m_dcallback = null;
	private SetupCallback		m_scallback = null;
	private DownloadResult		m_result = DownloadResult.FAIL_NETWORK;	
	/// <summary>
	/// m_index is the position in m_bundleData. The walk has finished when it equals the array
	/// length.
	/// </summary>
	private int					m_index = 0;			// dbデータ配列のインデックスNo
	private AssetBundleData[]	m_bundleData = null;	// DBのデータ配列
	private bool				m_isDownload = false;	// ダウンロード中
	private int					m_downloadNum = 0;		// ダウンロードするファイル数

	//***************************************
	// ファイルの進行状態チェック
	//***************************************	
	private float				m_progress = 0;
	private float				m_progressOld = 0;
	private float				m_waitTime = 0;

	//***************************************
	// ローディング用
	//***************************************		
	private float				m_dlPercent=0.0f;	// ダウンロード進捗率
	
	//***************************************
	// ローカルへのキャッシュ
	//***************************************
	private string					m_currentBundleName = null;	// 現在読み込んでいるAssetBundle
	private AssetBundle				m_currentBundle = null;		// 現在読み込んでいるAssetBundle
	
	//***************************************
	// その他フラグ
	//***************************************
	private bool				m_suspendFlag = false;			// 一時停止状態
	private bool				m_isDownloadSound = false;		// 音楽のダウンロードを行ったか
	private bool				m_isDownloadLoadingBg = false;	// ローディング背景ののダウンロードを行ったか
	/// <summary>
	/// Holds the common-folder URL for the current bundle. DownloadCoroutine consumes it on a 403
	/// or a broken file.
	/// </summary>
	private string				m_commonRetryDlUrl = null;		// 失敗したらやり直すcommonフォルダからのURL

	/// <summary>
	/// m_downloadList is an optional set of file names that limits the walk. When it is set,
	/// m_downloadListNo counts progress through it instead of m_index.
	/// </summary>
	private string[]			m_downloadList = null;
	private int					m_downloadListNo = 0;

	private static int ASSET_BUNDLE_DELETE_ID;		// 削除するIDデフォルト
	private static int ASSET_BUNDLE_VERSION_ERROR;	// バンドルのバージョンが取得出来ない
	
	
	//***************************************
	// 非同期ロード
	//***************************************
	private AssetBundleCreateRequest	m_asyncCreateRequest = null;
	private AssetBundleRequest			m_asyncRequest = null;

	//===============================================////
	//===============================================//// 関数定義
	//===============================================////

	public int GetDownloadPercent()
	{
		// In list mode, the percentage counts finished names. For example, one of four gives 25,
		// and a used-up or empty list gives 100.
		if(m_downloadList!=null)
		{
			if(0 < m_downloadList.Length && m_downloadListNo<m_downloadList.Length)
			{
				return (int)((float)m_downloadListNo*100.0f/(float)m_downloadList.Length);
			}
			else
			{
				return 100;
			}

		}

		// Otherwise the percentage counts finished bundles. For example, index 3 of 10 gives 30,
		// and a count of zero gives 100.
		if(0 < m_downloadNum)
		{
			if(m_index < m_downloadNum )
			{
				m_dlPercent = (float)m_index/(float)m_downloadNum;
				if( m_dlPercent > 1.0f )
				{
					m_dlPercent = 1.0f;
				}
			}
			else
			{
				m_dlPercent = 1.0f;
			}
		}
		else
		{
			m_dlPercent = 1.0f;
		}

		return (int)(m_dlPercent*100.0f);
	}

	//------------------------------------------------
	// ファイルのセーブ率を取得 2015.9.15
	//------------------------------------------------
	public int GetSavedPercent()
	{
		// m_saveProgress matters only while split write data is pending. At any other time the
		// save counts as 100 percent.
		if(m_bytes != null)
		{
			return (int)(m_saveProgress*100.0f);
		}
		return 100;
	}

	//--------------------------------------------
	// アセットバンドルのDLを終了したかどうかを返す
	//--------------------------------------------
	public bool IsAllAssetDl()
	{
		// Because list mode sets m_index to the array length once its names are used up, this is
		// true there as well.
		return ( m_index == m_bundleData.Length );
	}

	//--------------------------------------------
	// ダウンロード状態をリセット
	//--------------------------------------------
	public void ResetDownloadPercent()
	{
		m_dlPercent = 0.0f;
	}

	public AssetBundle GetcurrentBundle()
	{
		return m_currentBundle;
	}




	//=================================================
	// 非同期アセットバンドルロード
	//=================================================

	//--------------------------------------------
	//--------------------------------------------
	public void LoadAssetBundleFromLocalAsync(string _filename)
	{
		bool is_same_bundle = false;
		if(string.IsNullOrEmpty(m_currentBundleName))
		{
			if(m_currentBundle!=null || m_asyncCreateRequest!=null)
			{
				is_same_bundle = (m_currentBundleName == _filename);
			}
		}

		// The previous bundle is unloaded before the asynchronous load starts.
		if(!is_same_bundle)
		{
			UnLoadCurrentAssetBundle();
			string path = AppUtility.GetAssetBundleSavePath();
			path = path + _filename + EXTENSION_SAVE;
			
			StartCoroutine(loadAssetBundleFromLocalAsync(path));

			// StartCoroutine runs the coroutine up to its first yield before returning, so the
			// create request already exists when the name is recorded.
			m_currentBundleName = _filename;
		}
	}

	//--------------------------------------------
	//--------------------------------------------
	// アセットバンドルの非同期読み込みコルーチン
	private IEnumerator loadAssetBundleFromLocalAsync(string _filename)
	{
		// The bundle becomes current only after the request completes, so GetcurrentBundle returns
		// null until then.
		m_stopWatchLoad.Reset();
		m_stopWatchLoad.Start();
		m_asyncCreateRequest = AssetBundle.LoadFromFileAsync(_filename);

		yield return new WaitUntil( () => m_asyncCreateRequest != null );
		yield return new WaitUntil( () => m_asyncCreateRequest.isDone );
		m_stopWatchLoad.Stop();
		
		m_currentBundle = m_asyncCreateRequest.assetBundle;
	}
	//--------------------------------------------
	// アセットバンドルの非同期読み込み コルーチン呼び出し
	//--------------------------------------------
	public IEnumerator CoroutineLoadAssetBundleFromLocalAsync(string _filename)
	{
		// Acts like LoadAssetBundleFromLocalAsync, but the caller can yield on it to wait until
		// the bundle is loaded. The name is recorded only after loading.
		bool is_same_bundle = false;
		if(string.IsNullOrEmpty(m_currentBundleName))
		{
			if(m_currentBundle!=null || m_asyncCreateRequest!=null)
			{
				is_same_bundle = (m_currentBundleName == _filename);
			}
		}
		
		if(!is_same_bundle)
		{
			UnLoadCurrentAssetBundle();

			string path = AppUtility.GetAssetBundleSavePath();
			path = path + _filename + EXTENSION_SAVE;

			m_stopWatchLoad.Reset();
			m_stopWatchLoad.Start();
			m_asyncCreateRequest = AssetBundle.LoadFromFileAsync(path);

			yield return new WaitUntil( () => m_asyncCreateRequest != null );
			yield return new WaitUntil( () => m_asyncCreateRequest.isDone );
			m_stopWatchLoad.Stop();

			m_currentBundle = m_asyncCreateRequest.assetBundle;
			m_currentBundleName = _filename;
		}
	}
	//--------------------------------------------
	// アセットバンドルの非同期読み込み中？
	//--------------------------------------------
	public bool IsLoadAssetBundleFromLocalAsync()
	{
		// Returns true only once a request exists and has finished, so it gives the same result as
		// IsDoneLoadAssetBundleFromLocalAsync.
		if(m_asyncCreateRequest!=null)
		{
			if(m_asyncCreateRequest.isDone)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	//--------------------------------------------
	// アセットバンドルの非同期読み込み完了？
	//--------------------------------------------
	public bool IsDoneLoadAssetBundleFromLocalAsync()
	{
		// UnLoadAssetBundle clears the request, so this returns false again after an unload.
		if(m_asyncCreateRequest!=null && m_asyncCreateRequest.isDone)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	//--------------------------------------------
	// アセットバンドルからアセットの非同期読み込み
	//--------------------------------------------
	public void LoadAssetAsync(string _filename)
	{
		// No load starts when no bundle is current, and the asset requests keep their previous
		// state.
		if(m_currentBundle != null)
		{
			StartCoroutine( loadAssetAsync(_filename) );
		}
	}
	//--------------------------------------------
	// アセットバンドルからアセットの非同期読み込みコルーチン
	//--------------------------------------------
	private IEnumerator loadAssetAsync(string _filename)
	{
		if(m_currentBundle != null)
		{
			m_stopWatchLoad.Reset();
			m_stopWatchLoad.Start();
			// The finished asset stays in m_asyncRequest until the bundle is unloaded or another
			// asset load starts, and GetObjectFromLoadAssetAsync reads it from there.
			m_asyncRequest = m_currentBundle.LoadAssetAsync(_filename);
			
			yield return new WaitUntil( () => m_asyncRequest != null );
			yield return new WaitUntil( () => m_asyncRequest.isDone );
			m_stopWatchLoad.Stop();

		}
	}
	//--------------------------------------------
	// アセットバンドルからアセットの非同期読み込み コルーチン呼び出し
	//--------------------------------------------
	public IEnumerator CoroutineLoadAssetAsync(string _filename)
	{
		if(m_currentBundle != null)
		{
			m_stopWatchLoad.Reset();
			m_stopWatchLoad.Start();
			// Same as loadAssetAsync, but public, so a caller can yield on it and read the asset
			// as soon as it resumes.
			m_asyncRequest = m_currentBundle.LoadAssetAsync(_filename);
			
			yield return new WaitUntil( () => m_asyncRequest != null );
			yield return new WaitUntil( () => m_asyncRequest.isDone );
			m_stopWatchLoad.Stop();
			
		}
	}
	//--------------------------------------------
	// アセットバンドルのアセットの非同期読み込み中？
	//--------------------------------------------
	public bool IsLoadAssetAsync()
	{
		// Like IsDoneLoadAssetAsync, this returns true only after the asset request has finished.
		if(m_asyncRequest!=null)
		{
			if(m_asyncRequest.isDone)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	//--------------------------------------------
	// アセットバンドルのアセットの非同期読み込み完了？
	//--------------------------------------------
	public bool IsDoneLoadAssetAsync()
	{
		if(m_asyncRequest!=null && m_asyncRequest.isDone)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	//--------------------------------------------
	// アセットバンドルのアセットの非同期読み込み完了品を取得
	//--------------------------------------------
	public UnityEngine.Object GetObjectFromLoadAssetAsync()
	{
		// Returns the asset of the last request, and null when no request exists.
		if(m_asyncRequest!=null)
		{
			return m_asyncRequest.asset;
		}

		return null;
	}
}
