/*
 * Holds the data manager types listed in DataDefine.AllManager and drives their load, decode,
 * setup, save and clear phases. InitAllManager must run first. It builds the manager lists, splits
 * them into boot and non-boot groups, and gives each manager a slot among eight worker slots per
 * group. The *OfMulti methods then run those slots through Sys.ThreadManager, and callers poll
 * Preparation, LoadPercent or IsSetupSuccess each frame. SetupAll chooses between a
 * one-manager-at-a-time coroutine and a packed path. The packed path downloads zip archives with
 * WWW, unzips them, records versions in SaveDataManager, then sets up boot slots before non-boot
 * slots and maps the counters onto the progress bar. Counters and flags are written by worker
 * threads and read by coroutines and Update.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Ionic.Zip;
using System.Collections;
using System.Linq;
using A;
using DataBase;

using UnityEngine;

/// <summary>
/// Singleton component that survives scene loads; a second instance destroys its own GameObject in
/// Awake.
/// </summary>
public class GameTotalDataManager : MonoBehaviour
{
	private bool							m_isLoading;
	private bool							m_isDecoding;
	private bool							m_isSaving;
	private bool							m_isSetuping;
	private bool							m_isReady;
	/// <summary>
	/// Cleared in Awake and at the start of SetupAll; read only through mIsDlAstMaster.
	/// </summary>
	private bool							m_isDlAstMaster;

	/// <summary>
	/// The download in flight. Update polls it for stalls, and the timeout branch,
	/// StartDownloadFile and OnDestroy dispose it and set it to null.
	/// </summary>
	private WWW								m_www;
	/// <summary>
	/// Current and previous-frame download progress; Update compares the two to detect a stalled
	/// transfer.
	/// </summary>
	private float							m_progress;
	private float							m_progressOld;
	private bool							m_is_download_progress_on;


	/// <summary>
	/// Seconds left before an unchanged download progress is declared TIMEOUT; restored to
	/// WAIT_LIMIT whenever progress moves.
	/// </summary>
	private float							m_waitTime;

	private int								m_loadCount;
	/// <summary>
	/// 1-based index of the archive being downloaded and the total archive count; Update uses both
	/// to give each archive its own slice of the download band.
	/// </summary>
	private int								m_zipDownLoadCount;
	private int								m_zipDownLoadMaxCount;

	/// <summary>
	/// Work items finished in the current decode or setup phase. Each dispatch method resets it to
	/// zero. DecodeOf adds a slot's whole count at the end, SetupOf adds one per item, and the
	/// progress loops divide it by the group size.
	/// </summary>
	private int								m_decodeCount;
	/// <summary>
	/// During InitAllManager this is the position in DataDefine.AllManager, and so the index into
	/// IsBootDB and IsStayDB; ReadyPercent uses it as the numerator.
	/// </summary>
	private int								m_readyCount;

    /// <summary>
    /// In SetupAllProcess this is the index of the current manager, used with IsStayDB. In the
    /// threaded path it mirrors m_decodeCount so callers can read progress through getSetupCount.
    /// </summary>
    private int                             m_setupCount;
    /// <summary>
    /// Set true before the threaded setup. Any SetupOf item that fails clears it, and the waiting
    /// loops then stop polling.
    /// </summary>
    private bool                            m_isSuccessSetup;
    /// <summary>
    /// When true, SetupAll takes the one-manager-at-a-time coroutine even if a pack list is passed.
    /// </summary>
    private bool                            m_isSuccessLoad;
    /// <summary>
    /// Item total of the threaded phase that is running (boot count, then non-boot count), paired
    /// with getSetupCount.
    /// </summary>
    private int                             m_setupNum;

	/// <summary>
	/// The PcFootballerDataManager instance, kept so IsLoginStart can report its IsReady.
	/// </summary>
	private DataBase.IManagerBase			m_pcFootBaller;
    public bool mIsDlAstMaster{
        get { return this.m_isDlAstMaster; }
        private set { this.m_isDlAstMaster = value; }
    }

	/// <summary>
	/// Every manager in DataDefine.AllManager order. The boot and non-boot lists are subsets of
	/// this list, so a boot manager appears in both m_totalList and m_bootList.
	/// </summary>
	private List<DataBase.IManagerBase>		m_totalList = new List<DataBase.IManagerBase>();
	private List<DataBase.IManagerBase>		m_bootList = new List<DataBase.IManagerBase>();
    /// <summary>
    /// One entry per worker slot (m_numThread of them), each holding the boot work items assigned
    /// in InitAllManager.
    /// </summary>
    private List<Thread>                    m_bootListThreads = new List<Thread>();   
	private List<DataBase.IManagerBase>		m_notBootList = new List<DataBase.IManagerBase>();
    /// <summary>
    /// Non-boot slots; slot 0 receives only PcFootballerDataManager, because round-robin assignment
    /// starts at slot 1.
    /// </summary>
    private List<Thread>                    m_notBootListThreads = new List<Thread>();

    /// <summary>
    /// Slot count used by ResetThread. The dispatch methods start slots 0 to 7 by literal index, so
    /// they assume this is 8.
    /// </summary>
    private int m_numThread = 8;
    /// <summary>
    /// Slot number for the nth boot manager in AllManager order. Boot managers beyond the 18
    /// entries of this table go to the last slot.
    /// </summary>
    private static readonly int[] bootThreadNo = new int[] {
        0, 3, 5, 1, 2, 2, 3, 4, 5, 6, 1, 4, 1, 3, 7, 5, 6, 7
    };

    public int getSetupCount() {
        return m_setupCount;
    }

    public int getSetupNum() {
        return m_setupNum;
    }

    /// <summary>
    /// Stored and returned for callers; nothing else in this class reads it.
    /// </summary>
    private bool m_rootBreak;
    public void setRootBreak(bool bRootBreak){m_rootBreak = bRootBreak;}
    public bool getRootBreak(){ return m_rootBreak; }

    /// <summary>
    /// One manager's work item in a slot. isNeed is passed to Decode, and id indexes the DataDefine
    /// arrays (-1 when default-constructed). enc_version holds the downloaded version, which
    /// SetupOf compares with MasterVersion, and db_time records the milliseconds SetupFromEnc took.
    /// </summary>
    private class ThreadData {
        public DataBase.IManagerBase body;
        public bool isNeed;
        public int id = -1;
        public int enc_version = -1;
        public long db_time = 0;

        public ThreadData() { }

        public ThreadData(DataBase.IManagerBase body_, bool isNeed_, int id_)
        {
            body = body_;
            isNeed = isNeed_;
            id = id_;
            enc_version = -1;
            db_time = 0;
        }

        public void SetEncVersion(int enc_version_) {
            this.enc_version = enc_version_;
        }
    }

    /// <summary>
    /// A work slot, not System.Threading.Thread. The worker sets working, the main thread may set
    /// cancel, and the worker checks cancel before each item.
    /// </summary>
    private class Thread {
        public bool working = false;
        public bool cancel = false;
        public List<ThreadData> dataList = new List<ThreadData>();

        public Thread() { }
    }

    /// <summary>
    /// Progress-bar value at the start of each ProgressState, indexed by the enum. Downloads fill 0
    /// to 30, boot setup fills 30 to 50, non-boot setup fills 50 to 100, and END shows 100.
    /// </summary>
    private int[] PROGRESS_TABLE = { 0, 30, 40, 50, 100, 100 };

    private enum ProgressState
    {
        START = 0,
        DOWNLOAD,
        UNZIP,
        BOOT_MASTER_SETUP,
        NON_BOOT_MASTER_SETUP,
        END
    }

	private string							m_storagePath;
	private bool							m_isProgressUpdate;

	protected static GameTotalDataManager	m_instance = null;

	/// <summary>
	/// Stall limit in seconds; StartDownloadFile overwrites it from AppInfo.GetDlTimeOut(), which
	/// it divides by 1000.
	/// </summary>
	private static float	WAIT_LIMIT = 30.0f;

	/// <summary>
	/// Download outcome read by the retry loops. INVALID starts or restarts a download, START means
	/// in flight, and SUCCESS or FAIL ends the loop.
	/// </summary>
	enum DL_STATE {
		INVALID = 0,
		START,
		SUCCESS,
		FAIL,
		TIMEOUT
	}

	private DL_STATE						m_dlState;

	/// <summary>
	/// Becomes SUCCESS only when a setup coroutine reaches its completion steps; IsSetupSuccess
	/// requires it.
	/// </summary>
	enum SETUP_STATE
	{
		INVALID = 0,
		SUCCESS,
	}

	private SETUP_STATE m_setupState;

    /// <summary>
    /// Same as GetInstance, so reading it creates the component on first access.
    /// </summary>
    public static GameTotalDataManager	mInstance
	{
        get { return GetInstance(); }
	}

	private bool mIsLoading
	{
		get { return this.m_isLoading; }
		set { this.m_isLoading = value; }
	}

	private bool mIsDecoding
	{
		get { return this.m_isDecoding; }
		set { this.m_isDecoding = value; }
	}

	private bool mIsSaving
	{
		get { return this.m_isSaving; }
		set { this.m_isSaving = value; }
	}

	private bool mIsReady
	{
		get { return this.m_isReady; }
		set { this.m_isReady = value; }
	}
	
	/// <summary>
	/// インスタンス取得
	/// </summary>
	public static GameTotalDataManager	GetInstance()
	{
		// Adding the component runs Awake at once, and Awake assigns m_instance, so the new
		// component is returned on the first call.
		if( m_instance == null )
		{
			GameObject dmanager = new GameObject();
			dmanager.AddComponent<GameTotalDataManager>();
			dmanager.name = "GameTotalDataManager";
		}

		return( m_instance );
	}	

	/// <summary>
	/// インスタンス破棄
	/// </summary>
	public void OnApplicationQuit()
	{
		// Destroys only the component; OnDestroy then clears the static reference.
		if( m_instance != null )
		{
			Destroy( m_instance );
		}
	}
	/// <summary>
	/// 起動
	/// </summary>
	public void Awake()
	{
		// インスタンス生成
		if( m_instance != null )
		{
			UnityEngine.Object.Destroy( this.gameObject );
			return;
		}

		DontDestroyOnLoad( this.gameObject );
		m_instance = this;
		CommonObject.Instance.Attach(this.gameObject);

		// セットアップのスレッドを回すマネージャー（シーンに置かれていない時はここで作る）
		if( Sys.ThreadManager.Instance == null )
		{
			GameObject thread_manager = new GameObject("ThreadManager");
			thread_manager.AddComponent<Sys.ThreadManager>();
			CommonObject.Instance.Attach(thread_manager);
		}

		mIsLoading			= false;
		mIsDecoding			= false;
		mIsSaving			= false;
        m_isSetuping        = false;
		mIsReady			= false;
		mIsDlAstMaster		= false;

		m_loadCount			= 0;
		m_decodeCount		= 0;
		m_readyCount		= 0;
        m_setupCount        = 0;
		m_setupNum        	= 0;

		m_dlState			= DL_STATE.INVALID;
		m_setupState		= SETUP_STATE.INVALID;

		m_storagePath = AppUtil.GetAppDataPath();
        m_isSuccessLoad = false;

    }

	/// <summary>
	/// 破棄
	/// </summary>
	public void OnDestroy()
	{
		// Only the registered instance clears the static, so destroying a duplicate does not
		// unregister the live one.
		if( m_instance == this )
		{
			if( m_www != null )
			{
				m_www.Dispose();
				m_www = null;
			}

			m_instance = null;
		}
	}


	/// <summary>
	/// Maps a 0..1 rate into the frame range offset..max, clamping out-of-range rates. For example,
	/// offset 30, max 50 and progress 0.5 give 30 + (int)(0.5 * 20) = 40.
	/// </summary>
	private void setProgress( int offset, int max, float progress )
	{
		float rate = progress;
		if( rate > 1.0f ) rate = 1.0f;
		if( rate < 0.0f ) rate = 0.0f;
		int range = max - offset;
		int frame = offset + (int)( rate * range );
		GameStateManager.GetInstance().SetProgress( frame );
	}


	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		// Only monitors while a download is in flight; after timeout m_www is null and the block
		// is skipped.
		if( m_www != null && m_dlState == DL_STATE.START )
		{
			m_progress = m_www.progress;

			if( m_is_download_progress_on )
			{
				// After one frame reports progress other than 0.5, the bar keeps being updated
				// until the next download resets m_isProgressUpdate.
				if( m_progress != 0.5f )
				{
					m_isProgressUpdate = true;
				}

				if( m_isProgressUpdate )
				{
                    // The download band is split per archive with integer division. With 3
                    // archives, 30 / 3 = 10, so archive 2 covers 10..20. With 4 archives, 30 / 4 =
                    // 7, so archive 4 covers 21..28.
                    setProgress(PROGRESS_TABLE[(int)ProgressState.DOWNLOAD] / m_zipDownLoadMaxCount * (m_zipDownLoadCount - 1),
                        PROGRESS_TABLE[(int)ProgressState.DOWNLOAD] / m_zipDownLoadMaxCount * m_zipDownLoadCount,
                        m_progress);
				}
			}

			if( m_progress != m_progressOld )
			{
				m_waitTime = WAIT_LIMIT;
			}
			else
			{
				m_waitTime -= Time.deltaTime;

				// On stall the state becomes TIMEOUT and the request is disposed;
				// StartDownloadFile then finds m_www null and leaves TIMEOUT for the retry loop.
				if( m_waitTime <= 0.0f )
				{
					m_dlState = DL_STATE.TIMEOUT;

					m_www.Dispose();
					m_www = null;
					GameStateManager.GetInstance().SetLoadingCircle(false, true);
				}
			}

			m_progressOld = m_progress;
		}
	}

	/// <summary>
	/// 全てのデータベース初期化
	/// </summary>
	public void InitAllManager()
	{
		// Clears the managers of the previous build before the lists are emptied; on the first
		// call the lists are empty and nothing is cleared.
		ClearAll();

		m_totalList.Clear();
		m_bootList.Clear();
        ResetThread(ref this.m_bootListThreads);
		m_notBootList.Clear();
        ResetThread(ref this.m_notBootListThreads);

		// Kept true for the duration of the loop so ReadyPercent reports partial progress.
		m_isReady			= true;
		m_readyCount		= 0;

		int bootNum = 0;
		int notBootNum = 0;
		foreach (Type type in DataDefine.AllManager)
		{
			try
			{
				DataBase.IManagerBase mg;

				// Each manager type has to expose a public static GetInstance. A null result is rethrown
				// below with the type name added.
				mg = type.InvokeMember("GetInstance", System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static, null, null, null) as DataBase.IManagerBase;
				if (mg == null)
				{
					throw new Exception("GameTotalDataManager generate fail null type=" + type);
				}

                if (type == typeof(PcFootballerDataManager))
                {
					m_pcFootBaller			= mg;
                }

				m_totalList.Add(mg);
				// IsBootDB and IsStayDB are indexed by AllManager position, so they must follow
				// the same order and have at least as many entries.
				if (DataDefine.IsBootDB[m_readyCount])
				{
					m_bootList.Add(mg);
                    var data = new ThreadData(mg, true, m_readyCount);
                    // bootNum counts boot managers only, so the table is indexed by position
                    // within the boot group.
                    if (bootNum < bootThreadNo.Length)
                    {
                        this.m_bootListThreads[bootThreadNo[bootNum]].dataList.Add(data);                        
                    }
                    else
                       this.m_bootListThreads[m_numThread - 1].dataList.Add(data);                    
                    data = null;
                    bootNum++;
                }
				else
				{
					m_notBootList.Add(mg);
                    var data = new ThreadData(mg, DataDefine.IsStayDB[m_readyCount], m_readyCount);

                    // スレッド分散振り分け
                    if (type == typeof(PcFootballerDataManager))
                    {
                        this.m_notBootListThreads[0].dataList.Add(data);
                    }
                    else if (type == typeof(CupScheduleDataManager))
                    {
                        this.m_notBootListThreads[1].dataList.Add(data);
                    }
                    else if (type == typeof(RegulationCupScheduleDataManager))
                    {
                        this.m_notBootListThreads[2].dataList.Add(data);
                    }
                    else if (type == typeof(RegulationCupPhaseDataManager))
                    {
                        this.m_notBootListThreads[3].dataList.Add(data);
                    }
                    else if (type == typeof(ChallengeCupScheduleDataManager))
                    {
                        this.m_notBootListThreads[4].dataList.Add(data);
                    }
                    else if (type == typeof(NpcClubDataManager))
                    {
                        this.m_notBootListThreads[5].dataList.Add(data);
                    }
                    else if (type == typeof(SkillEmittersDataManager))
                    {
                        this.m_notBootListThreads[6].dataList.Add(data);
                    }
                    else
                    {
                        // Round-robin over slots 1 to 7: with 8 slots, notBootNum 0 goes to slot
                        // 1, 6 to slot 7 and 7 back to slot 1.
                        var num = 1 + notBootNum % (m_notBootListThreads.Count -1);
                        this.m_notBootListThreads[num].dataList.Add(data);
                    }
                    data = null;
                    notBootNum++;
				}

				m_readyCount++;
			}
			catch (Exception e)
			{
               // Wraps the cause with the type name; the rest of the loop is abandoned.
               throw new Exception("GameTotalDataManager generate fail type=" + type + " e=" + e);
			}
		}

		m_isReady			= false;
	}

    /// <summary>
    /// Replaces the slots with new empty ones, dropping earlier work items and working/cancel
    /// flags.
    /// </summary>
    private void ResetThread(ref List<Thread> thread)
    {
        thread.Clear();
        for(int i = 0; i < m_numThread; i++)
        {
            thread.Add(new Thread());
        }
    }

	/// <summary>
	/// 全データベースの準備状況のパーセンテージ取得
	/// </summary>
	/// <returns>パーセンテージ</returns>
	public int	ReadyPercent()
	{
		if( mIsReady )
		{
			// For example, 50 of 200 managers gives 0.25, which is 25 percent; outside
			// InitAllManager it reports 100.
			float rate = (float)m_readyCount / (float)DataDefine.AllManager.Length;
			int percent = (int)( rate * 100 );
			return( percent );
		}

		return( 100 );
	}

	/// <summary>
	/// 全てのデータベースの処理中状態を取得
	/// </summary>
	/// <returns>true = 準備中, false = お休み中</returns>
	public bool	Preparation()
	{
		// True while any phase or any worker is active. PreparationSetupOther omits m_isSetuping
		// so the setup coroutine can start slot work while it is itself marked as setting up.
		return( mIsLoading || mIsDecoding || mIsSaving || m_isSetuping || IsWorkngBootOfMulti() || IsWorkngNotBootOfMulti());
	}
    public bool PreparationSetupOther()
    {        
        return (mIsLoading || mIsDecoding || mIsSaving || IsWorkngBootOfMulti() || IsWorkngNotBootOfMulti());
    }

	public bool IsLoginStart()
	{
		if(m_pcFootBaller != null){
			return m_pcFootBaller.IsReady;
		}
		return false;
	}

    private void PreCheckAll()
    {
        // Rejects a new phase while any other is running, so only one phase uses the shared
        // counters at a time.
        if (Preparation())
        {
            throw new Exception("PreProcessAll fail is already in progress");
        }
    }

    private void PreCheckSetupOther()
    {
        if (PreparationSetupOther())
        {
            throw new Exception("PreCheckSetupOther fail is already in progress");
        }
    }

	/// <summary>
	/// 全てのデータベース保存処理開始
	/// </summary>
	public void				SaveAll()
	{
		// Saves one manager per frame; mIsSaving stays true until the last one is done.
		PreCheckAll();

		mIsSaving = true;
		StartCoroutine(SaveAllProcess());
	}
	private IEnumerator		SaveAllProcess()
	{
        foreach (DataBase.IManagerBase mg in this.m_totalList)
        {
            mg.Save();
            yield return new WaitForEndOfFrame();
        }
        mIsSaving = false;
    }
	/// <summary>
	/// 全てのデータベース読み込み処理開始
	/// </summary>
	public void				LoadAll()
	{
		// Loads one manager per frame; mIsLoading stays true until the coroutine finishes.
		PreCheckAll();

		mIsLoading = true;
		StartCoroutine(LoadAllProcess());
	}
	private IEnumerator		LoadAllProcess()
	{
		foreach (DataBase.IManagerBase mg in m_totalList)
		{
			mg.LoadBinary();
			
			yield return new WaitForEndOfFrame();
		}

		mIsLoading = false;
	}

    private void DecodeOf(ref List<Thread> list, int thread_no)
    {
        // Runs on a worker. A slot already marked working is refused with an exception, which ends
        // that worker; runWorker still decrements the counter.
        if (list[thread_no].working)
        {
            throw new Exception("PreProcessAll fail is already in progress");
        }
        list[thread_no].working = true;
        list[thread_no].cancel = false;
        bool is_success = false;
        int cnt = 0;
        foreach (ThreadData dat in list[thread_no].dataList)
        {
            // Cancellation is seen only between items. The slot flags are cleared and the
            // exception ends the worker, so m_decodeCount gets nothing for this slot.
            if (list[thread_no].cancel)
            {
                WorkingEndOf(ref list, thread_no);
                throw new System.Exception("decode cancel.");
            }
            is_success = dat.body.Decode(dat.isNeed, dat.id);
            cnt++;
        }
        // The slot's items are added in one step after all of them finish, so decode progress
        // moves in slot-sized jumps.
        this.m_decodeCount += cnt;
        if (thread_no < list.Count)
        {
            list[thread_no].working = false;
        }
    }


    private void WorkingEndOf(ref List<Thread> list, int thread_no)
    {
        list[thread_no].working = false;
        list[thread_no].cancel = false;
    }    
    public void WorkngCancelNotBootOfMulti()
    {
        // Marks running non-boot slots for cancellation; they stop before their next item, and
        // MasterSaveLoadAsync then has its source data reset.
        WorkngCancelOfMulti(ref this.m_notBootListThreads);
    }
    private void WorkngCancelOfMulti(ref List<Thread> list)
    {
        foreach (Thread thi in list)
        {
            if (thi.working)
            {
                thi.cancel = true;
            }
        }
        MasterSaveLoadAsync.GetInstance().ResetSourceDatas();
    }
    private bool IsWorkngBootOfMulti()
    {
        return IsWorkingOfMulti(this.m_bootListThreads);        
    }
    private bool IsWorkngNotBootOfMulti()
    {
        return IsWorkingOfMulti(this.m_notBootListThreads);        
    }
    // 開始したワーカーのうち、まだ終わっていない数。スレッドが動き出す前（working が立つ前）も作業中と数える
    private int m_runningWorkers;

    private void runWorker(Action work)
    {
        // Counting before queueing makes IsWorkingOfMulti report busy even before the worker sets
        // its slot's working flag. The finally keeps the count right when work throws.
        System.Threading.Interlocked.Increment(ref m_runningWorkers);
        Sys.ThreadManager.Run(() =>
        {
            try
            {
                work();
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref m_runningWorkers);
            }
        });
    }

    private bool IsWorkingOfMulti(List<Thread> list)
    {
        // The counter covers workers of both groups, so this returns true for either list while
        // any worker is running.
        if (m_runningWorkers > 0)
        {
            return true;
        }
        foreach (Thread thi in list)
        {
            if (thi.working)
            {
                return true;
            }
        }
        return false;
    }

    // ブート時用（ロビーはbootの中からさらにステイでロード）
    public void LoadBinaryNotBoot()
    {
        // Runs synchronously despite the flag; LoadBinaryAllProcess clears mIsLoading before
        // returning.
        PreCheckAll();

        mIsLoading = true; ;
        LoadBinaryAllProcess(this.m_notBootList);

    }

    public void DecodeNotBootOfMulti()
    {     
        // Returns as soon as the eight workers are queued; callers poll Preparation and
        // m_decodeCount to see them finish.
        PreCheckAll();
        this.m_decodeCount = 0;
        runWorker(() => { DecodeOf(ref this.m_notBootListThreads, 0); });
        runWorker(() => { DecodeOf(ref this.m_notBootListThreads, 1); });
        runWorker(() => { DecodeOf(ref this.m_notBootListThreads, 2); });
        runWorker(() => { DecodeOf(ref this.m_notBootListThreads, 3); });
        runWorker(() => { DecodeOf(ref this.m_notBootListThreads, 4); });
        runWorker(() => { DecodeOf(ref this.m_notBootListThreads, 5); });
        runWorker(() => { DecodeOf(ref this.m_notBootListThreads, 6); });
        runWorker(() => { DecodeOf(ref this.m_notBootListThreads, 7); });
    }
    public void LoadBinaryBoot()
    {
        PreCheckAll();

        mIsLoading = true; ;
        LoadBinaryAllProcess(this.m_bootList);

    }
    public void DecodeBootOfMulti()
    {
        PreCheckAll();
        this.m_decodeCount = 0;
        runWorker(() => { DecodeOf(ref this.m_bootListThreads, 0); });
        runWorker(() => { DecodeOf(ref this.m_bootListThreads, 1); });
        runWorker(() => { DecodeOf(ref this.m_bootListThreads, 2); });
        runWorker(() => { DecodeOf(ref this.m_bootListThreads, 3); });
        runWorker(() => { DecodeOf(ref this.m_bootListThreads, 4); });
        runWorker(() => { DecodeOf(ref this.m_bootListThreads, 5); });
        runWorker(() => { DecodeOf(ref this.m_bootListThreads, 6); });
        runWorker(() => { DecodeOf(ref this.m_bootListThreads, 7); });
    }

    
    /// <summary>
    /// Loads every manager on the calling thread and returns the LoadBinary result of the last one,
    /// or false for an empty list.
    /// </summary>
    private bool LoadBinaryAllProcess(List<DataBase.IManagerBase> list)
	{
		bool is_success = false;
		m_loadCount = 0;
        foreach (DataBase.IManagerBase dat in list)
		{
            is_success = dat.LoadBinary();

			// Loadはスレッド化しない
			m_loadCount++;
		}

        mIsLoading = false;
        return is_success;
	}

    private void SetupOf(ref List<Thread> list, int thread_no)
    {    
        // Runs on a worker. Failures are recorded in m_isSuccessSetup, and the slot carries on
        // with its remaining items.
        if (list[thread_no].working)
        {
            throw new Exception("PreProcessAll fail is already in progress");
        }
        list[thread_no].working = true;
        list[thread_no].cancel = false;
        bool is_success = false;
        foreach (ThreadData dat in list[thread_no].dataList)
        {
            if (list[thread_no].cancel)
            {
                WorkingEndOf(ref list, thread_no);
                throw new System.Exception("setup cancel.");
            }
            //データベースを保存していたらセットアップをスキップ
            string file_name = dat.body.GetBaseNamePlus(false) + ".enc";
            // A manager whose MasterVersion already equals the downloaded enc_version is counted
            // as a success without decoding.
            if (dat.body.MasterVersion != dat.enc_version)
            {
                //デバッグ用
                System.Diagnostics.Stopwatch dbwatch = new System.Diagnostics.Stopwatch();
                dbwatch.Start();

                is_success = dat.body.SetupFromEnc(this.m_storagePath, file_name, dat.enc_version);

                dbwatch.Stop();
                dat.db_time = dbwatch.ElapsedMilliseconds;
                
                // After setup, managers not marked as staying in IsStayDB are reset to free
                // memory; id -1 skips this check.
                if (dat.id != -1)
                {
                    if (!DataDefine.IsStayDB[dat.id])
                    {
                        dat.body.Reset();
                    }
                }
            }
            else
            {
                is_success = true;
            }
            // The .enc file is deleted whether the item was decoded, skipped or failed.
            string file_path = this.m_storagePath + file_name;
            if (File.Exists(file_path))
            {
                File.Delete(file_path);
            }
            if (!is_success)
            {
                this.m_isSuccessSetup = false;
            }
            this.m_decodeCount++;
        }
        if (thread_no < list.Count)
        {
            list[thread_no].working = false;
        }
    }


    /// <summary>
    /// With is_act_0 false, slot 0, which holds only PcFootballerDataManager, is left alone; the
    /// other seven start.
    /// </summary>
    public void SetupNotBootOfMulti(bool is_act_0 = true)
    {
        //今の処理を実行するかどうか
        PreCheckSetupOther();        
        this.m_decodeCount = 0;
        if (is_act_0)
        {
            runWorker(() => { SetupOf(ref this.m_notBootListThreads, 0); });
        }
        runWorker(() => { SetupOf(ref this.m_notBootListThreads, 1); });
        runWorker(() => { SetupOf(ref this.m_notBootListThreads, 2); });
        runWorker(() => { SetupOf(ref this.m_notBootListThreads, 3); });
        runWorker(() => { SetupOf(ref this.m_notBootListThreads, 4); });
        runWorker(() => { SetupOf(ref this.m_notBootListThreads, 5); });
        runWorker(() => { SetupOf(ref this.m_notBootListThreads, 6); });
        runWorker(() => { SetupOf(ref this.m_notBootListThreads, 7); });
    }
    public void SetupBootOfMulti()
    {
        PreCheckSetupOther();
        this.m_decodeCount = 0;
        runWorker(() => { SetupOf(ref this.m_bootListThreads, 0); });
        runWorker(() => { SetupOf(ref this.m_bootListThreads, 1); });
        runWorker(() => { SetupOf(ref this.m_bootListThreads, 2); });
        runWorker(() => { SetupOf(ref this.m_bootListThreads, 3); });
        runWorker(() => { SetupOf(ref this.m_bootListThreads, 4); });
        runWorker(() => { SetupOf(ref this.m_bootListThreads, 5); });
        runWorker(() => { SetupOf(ref this.m_bootListThreads, 6); });
        runWorker(() => { SetupOf(ref this.m_bootListThreads, 7); });
    }

    /// <summary>
    /// 全てのデータベースの読み込みの進行状態のパーセンテージ取得
    /// </summary>
    /// <returns>パーセンテージ</returns>
    public int	LoadPercent()
	{
		if( mIsLoading || mIsDecoding )
		{
			// Each manager counts once for loading and once for decoding. For example, 20 managers
			// with 20 loaded and 10 decoded give 30 / 40, which is 75 percent.
			float rate = (float)(m_loadCount + m_decodeCount) / (float)( m_totalList.Count * 2 );
			int percent = (int)( rate * 100 );
			return( percent );
		}

		return( 100 );
 	}

	public bool FileExists()
	{
		// True only if every manager reports its file present; an empty list gives true.
		foreach (DataBase.IManagerBase mg in m_totalList)
		{
			if (mg.FileExists() == false)
			{
				return false;
			}
		}
		return true;
	}

	public bool FileExists(string db_name)
	{
		foreach (DataBase.IManagerBase mg in m_totalList)
		{
			// Only the first manager with that name is checked, using the path built from
			// SAVE_NAME and its base name.
			if (mg.DatabaseName == db_name)
			{
				string path = AppUtil.GetAppDataPath();
				path += AppUtil.Format(DataDefine.SAVE_NAME, mg.GetBaseNamePlus(false));
				return File.Exists(path);
			}
		}

		return false;
	}

	public bool AnyFileExists()
	{
		foreach (DataBase.IManagerBase mg in m_totalList)
		{
			if (FileExists(mg.DatabaseName))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 全てのデータベースの解放処理
	/// </summary>
	public void	ClearAll()
	{
		// Boot managers are also in m_totalList, so each of them is cleared twice.
		foreach (DataBase.IManagerBase mg in m_totalList)
		{
			mg.Clear();
		}
		foreach (DataBase.IManagerBase mg in m_bootList)
		{
			mg.Clear();
		}
	}

	/// <summary>
	/// 全てのデータベースのログ出力
	/// </summary>
	public void	DumpLogAll()
	{
		foreach (DataBase.IManagerBase mg in m_totalList)
		{
			mg.DumpLog();
		}
	}

	protected static bool CheckUpdate(int managerVersion, int newestVersion)
	{
		// In local mode no update is ever needed; otherwise any difference counts, whether older
		// or newer.
		if( DataDefine.IsUseLocal )
		{
			return( false );
		}

		// 互換性は有りの前提
		return( managerVersion != newestVersion );
	}

	/// <summary>
	/// マスターのバージョンチェック
	/// </summary>
	/// <param name="versions">通信で受けとったマスターバージョン情報</param>
	/// <returns>true = アップデート必要, false = アップデート不要</returns>
	public bool				CheckUpdate( List<Network.Versions> versions )
	{
		// マスターバージョンの更新チェック
		if( versions != null )
		{
			// Server entries with no matching manager are skipped; the first mismatch returns
			// true.
			foreach( Network.Versions ver in versions )
			{
				string databaseName = ver.data_name;
				int id = -1;
				if( ( id = m_totalList.FindIndex(x => x.DatabaseName == databaseName) ) == -1 )
				{
					continue;
				}

				if( CheckUpdate(m_totalList[id].MasterVersion, ver.version) )
				{
					return( true );
				}
			}
		}

		return( false );
	}
	/// <summary>
	/// マスターのバージョンチェック
	/// </summary>
	/// <param name="versions_sizes">通信で受けとったマスターバージョン情報と差分データの dict</param>
	public Dictionary<Network.Versions, int> CheckUpdateAll( Dictionary<Network.Versions, int> versions_sizes, bool useSavedata = false )
	{
        Dictionary<Network.Versions, int> return_versions = new Dictionary<Network.Versions, int>();
        if (versions_sizes != null)
        {
            List<Network.Versions> ver_arr = new List<Network.Versions>(versions_sizes.Keys);

            foreach (DataBase.IManagerBase mg in m_totalList)
            {
				string databaseName = mg.DatabaseName;
				int id = -1;
				if( ( id = ver_arr.FindIndex(x => x.data_name == databaseName) ) == -1 )
                {
                    continue;
                }
				int webV = ver_arr[id].version;

				int managerV;
				if (useSavedata) {
					//	セーブデータからマスターバージョンを取る
					managerV = SaveDataManager.GetInstance().GetMasterVersion(databaseName);
				} else {
					managerV = mg.MasterVersion;
				}

                if (CheckUpdate(managerV, webV) || !FileExists(databaseName))
                {
                    return_versions.Add(ver_arr[id], versions_sizes[ver_arr[id]]);
                }
            }
        }
        return return_versions;
    }
    /// <summary>
    /// データベース名からマスターのバージョンチェック
    /// </summary>
    /// <param name="versions">通信で受けとったマスターバージョン情報</param>
    /// <param name="checkDatabaseName">確認するデータベース名</param>
    /// <returns>true = アップデート 要, false = アップデート 不要</returns>
    public bool CheckUpdateFromDataBaseName(List<Network.Versions> versions, string checkDatabaseName, bool useSavedata = false )
	{
		// マスターバージョンの更新チェック
        if (versions != null )
		{
			foreach( DataBase.IManagerBase mg in m_totalList )
			{
				string databaseName = mg.DatabaseName;
                if (databaseName == checkDatabaseName)
				{
					int id = -1;
					// A table the server did not list counts as needing an update, unless local
					// mode is on.
					if( ( id = versions.FindIndex(x => x.data_name == databaseName) ) == -1 )
	                {
						if (!DataDefine.IsUseLocal)
						{
	                   		return true;
						}
						continue;
	                }
                    int webV = versions[id].version;

					int managerV;
					if (useSavedata) {
						//	セーブデータからマスターバージョンを取る
						managerV = SaveDataManager.GetInstance().GetMasterVersion(databaseName);
					} else {
						managerV = mg.MasterVersion;
					}

                    if (CheckUpdate(managerV, webV))
					{
						return( true );
					}
				}
			}
		}

		return( false );
	}
	/// <summary>
	/// セットアップ開始（全てのデータベースのソース書き出しと読み込みとデコード）
	/// </summary>
	/// <param name="versions">通信で受けとったマスターバージョン情報</param>
	/// <param name="is_ignore">ブートセットアップ中断</param>
	public void SetupAll(List<Network.Versions> versions, bool is_ignore = false, List<string> pack_dl_list = null)
	{
		// Three routes: no pack list, or an earlier successful load, uses the one-manager
		// coroutine; otherwise the packed path is used when AppInfo allows it.
		PreCheckAll();

		m_isSetuping		= true;
		mIsDlAstMaster		= false;

		m_setupState		= SETUP_STATE.INVALID;

		if(pack_dl_list == null )
		{
			GameStateManager.GetInstance().SetProgress( 0 );
			StartCoroutine(SetupAllProcess(versions, is_ignore));
		}
		else if(m_isSuccessLoad == true)
		{
			GameStateManager.GetInstance().SetProgress( 0 );
			StartCoroutine(SetupAllProcess(versions, is_ignore));
		}
		else
		{
			bool isUseNewadsZip = AppInfo.IsCopyNewadsZip();
			
			if (isUseNewadsZip)
			{
				// With no local files the packed flag in save data is cleared and the pack is
				// used. With files present and the pack already saved, the route falls back to the
				// one-manager coroutine.
				if (!mInstance.FileExists())
				{
					isUseNewadsZip = true;
                    if (SaveDataManager.Data.first_packboot_saved == true)
                    {
                        SaveDataManager.Data.first_packboot_saved = false;
                    }
                }
				else
				{
					if (SaveDataManager.Data.first_packboot_saved == true)
					{
						isUseNewadsZip = false;
					}
				}
			}
			
			if (isUseNewadsZip)
			{
				StartCoroutine(SetupAllProcessUseThread(versions, pack_dl_list));
			}
			else
			{
				StartCoroutine(SetupAllProcess(versions, is_ignore));
			}
		}
    }

	/// <summary>
	/// Sets up managers one at a time. Each setup runs on a worker while this coroutine polls
	/// mIsDecoding each frame, then moves on or stops at the first failure.
	/// </summary>
	private IEnumerator		SetupAllProcess(List<Network.Versions> versions, bool is_ignore = false, bool use_pack = false)
	{
		//パックドBootダウンロード済みであればパックド内容からロード処理自体を中断、AppInfo.IsCopyNewadsZip()にてパックドファイルが有効か判定
        if(use_pack)
        yield break;
        bool is_success = false;

        int mg_num = m_totalList.Count;

        m_setupCount = 0;
		foreach (DataBase.IManagerBase mg in m_totalList) {
			// Boot-only mode skips managers at or above BOOT_LEVEL_ALTERNATIVE but still advances
			// m_setupCount so IsStayDB indexing stays aligned.
			if (is_ignore && mg.BootLevel >= DataBase.DataDefine.BOOT_LEVEL_ALTERNATIVE)
			{
				m_setupCount++;
				continue;
			}

			// Localの時は強制的にデコードスキップしたくないので除外
			if (DataDefine.IsUseLocal == false)
			{
				if (m_decodeCount > 0)
				{
					if(mg.EncVersion != mg.MasterVersion)
					{
						float rate = (float)m_decodeCount / (float)mg_num;
						int progress = PROGRESS_TABLE[(int)ProgressState.START] + (int)(rate * (PROGRESS_TABLE[(int)ProgressState.DOWNLOAD] -1));

						GameStateManager.GetInstance().SetProgress(progress);
						m_isDecoding = false;
					}
				}
			}
			
            //データベースを保存していたらセットアップをスキップ
			bool is_set_decoding = false;
			int ver_num = -1;
			if (DataDefine.IsUseLocal == false)
			{
                // A clear.enc file in storage forces every manager to decode with is_need true,
                // whatever its versions.
                bool is_clearenc_exist = File.Exists(m_storagePath + "clear.enc");
                if (SaveDataManager.Data.first_packboot_saved || is_clearenc_exist)
				{
					mg.EncVersionAll = SaveDataManager.mInstance.EncVersionAll;
					
					if (versions != null && versions.Count > 0)
					{
						string databaseName = mg.DatabaseName;
						int ver_id = versions.FindIndex(x => x.data_name == databaseName);
						if (ver_id != -1)
						{
							ver_num = versions[ver_id].version;
						}
						if (ver_num != -1)
						{
							mg.EncVersion = ver_num;
						}

						if (mg.EncVersion != mg.MasterVersion || is_clearenc_exist)
						{
							bool is_need = is_clearenc_exist ? is_clearenc_exist : DataDefine.IsStayDB[m_setupCount];
							m_isDecoding = true;
							is_set_decoding = true;
							// The worker writes is_success and clears m_isDecoding; the wait loop
							// below reads both.
							Sys.ThreadManager.Run(() => {is_success = mg.SetupFromEnc(m_storagePath, mg.GetBaseNamePlus(false) + ".enc", ver_num, is_need); m_isDecoding = false;});
                        }

                        //データベースをセットアップし終わったら解放してメモリ調整する
                        //さらにステイフラグがついていない場合は解放
						if (!is_set_decoding && DataDefine.IsStayDB[m_setupCount] == false){
							mg.Reset();
						}
					}
					else
					{
						Debug.Log(versions != null ? versions.Count : 0);
						Debug.LogWarning(mg.DatabaseName + " は saveDatesから取得失敗.");
					}
                }
				else
				{
					// Without packed save data, the saved master version is loaded into the
					// manager before comparing it with EncVersion.
					mg.MasterVersion = SaveDataManager.GetInstance().GetMasterVersion(mg.DatabaseName);

                    //データベースを保存していたらセットアップをスキップ
                    if (mg.EncVersion != mg.MasterVersion || is_clearenc_exist)
					{
						bool is_need = is_clearenc_exist ? true : DataDefine.IsStayDB[m_setupCount];
						m_isDecoding = true;
						is_set_decoding = true;
                        Sys.ThreadManager.Run(() => { is_success = mg.SetupFromEnc(m_storagePath, mg.GetBaseNamePlus(false) + ".enc", mg.MasterVersion, is_need); m_isDecoding = false; });
                    }
				}
			}
			else
			{
				m_isDecoding = true;
				is_set_decoding = true;
                Sys.ThreadManager.Run(() => { is_success = mg.SetupFromSource(); m_isDecoding = false; });
			}
			
			// A table that received a server version is reset here unless it is marked as staying or
			// a worker is setting it up (the worker releases it after setup when it is not needed).
			if (ver_num != -1 && !is_set_decoding)
			{
				if (DataDefine.IsStayDB[m_setupCount] == false)
				{
					mg.Reset();
				}
			}

			yield return new WaitForEndOfFrame();

            int return_cnt = 0;
            // The wait ends when the worker clears the flag, when boot-only mode has decoded as
            // many items as there are boot managers, or after 1000 frames.
            while (mIsDecoding)
			{
                return_cnt++;
                // ブートセットアップ中断
                if (is_ignore && m_decodeCount >= m_bootList.Count)
				{
					break;
				}
				
				if (is_set_decoding)
				{
					//セットアップの進捗状態をプログレスに伝える
					float rate = (float)m_decodeCount / (float)mg_num;
					// For example, m_decodeCount 10 of mg_num 40 gives 0 + (int)(0.25 * 29) = 7;
					// the bar never drops below 1 while decoding.
					int progress = PROGRESS_TABLE[(int)ProgressState.START] + (int)(rate * (PROGRESS_TABLE[(int)ProgressState.DOWNLOAD]-1));
                    progress = Mathf.Max(progress, 1);
					GameStateManager.GetInstance().SetProgress(progress);
				}
				if (return_cnt > 1000)
                {
                    is_success = false;
                    mIsDecoding = false;
                    // Leaving here skips the completion steps below, so m_isSetuping stays true
                    // and IsSetupSuccess keeps returning false.
                    yield break;
                }
				yield return new WaitForEndOfFrame();
			}
            mIsDecoding = false;

                // A failure stops the loop; m_isSuccessSetup carries the result, and the
                // completion steps below still run.
                if (!is_success)
			{
				m_isSuccessSetup = is_success;
				break;
			}

            m_isSuccessSetup = is_success;

			m_setupCount++;

			mIsDecoding = false;
		}

        // 後回しにできるテーブルを飛ばした時も、セットアップはここで終わる
        m_setupState = SETUP_STATE.SUCCESS;

        m_isSetuping = false;

        GameStateManager.GetInstance().SetLoadingCircle(false, true);
		
		yield return new WaitForEndOfFrame();
	}
    
    /// <summary>
    /// One-archive-at-a-time packed variant: downloads and unzips each archive, records the server
    /// versions in save data, marks the pack as saved, and deletes the remaining .enc files.
    /// </summary>
    private IEnumerator SetupAllProcessUnuseThread(List<Network.Versions> versions, List<string> pack_dl_list)
    {
        if (pack_dl_list != null && pack_dl_list.Count > 0)
        {
            GameStateManager gmg = GameStateManager.GetInstance();
			gmg.SetProgressActive(true);
            gmg.SetProgress(0);
            gmg.SetLoadingCircle(true, true);

            //この辺りでPackedBundleのダウンロード
            m_zipDownLoadMaxCount = pack_dl_list.Count;
            for (int i = 0; i < pack_dl_list.Count; i++)
            {
                m_zipDownLoadCount = i + 1;

                // The local file name is the last '/'-separated segment of the URL.
                string[] filename_arry = pack_dl_list[i].Split('/');
                string file_name = filename_arry[filename_arry.Length - 1];
                string url = pack_dl_list[i];

                m_dlState = DL_STATE.INVALID;
                bool is_while_dl_loop = false;
                // Download state machine, one pass per frame. INVALID starts the download and
                // waits for it. TIMEOUT asks the user to retry, and confirming sets INVALID again.
                // SUCCESS or FAIL leave the loop.
                while (true)
                {
                    is_while_dl_loop = false;
                    switch (m_dlState)
                    {
                        case DL_STATE.INVALID:
                            yield return StartCoroutine(StartDownloadFile(url, file_name, true));
                            break;
                        case DL_STATE.TIMEOUT:
                            retryDownloadFromTimeout();
                            break;
                        case DL_STATE.SUCCESS:
                        case DL_STATE.FAIL:
                            is_while_dl_loop = true;
                            break;
                    }

                    if (is_while_dl_loop) break;
                    yield return null;
                }
                if (m_dlState == DL_STATE.FAIL)
                {
                    sceneChangeAfterDlFail();
                    m_isSetuping = false;
                    gmg.SetLoadingCircle(false, true);
                    yield break;
                }

                string zip_path = m_storagePath + file_name;
                //アンジップ処理
                unzipFile(zip_path, m_storagePath);
                if (File.Exists(zip_path))
                {
                    File.Delete(zip_path);
                }
            }
        }
        //DB_namesの中のファイル名で設定更新
        DataBase.IManagerBase[] mange = m_totalList.ToArray();
        // Only versions whose name matches one of the first AllManager.Length managers are written
        // to save data.
        foreach (Network.Versions ver in versions)
        {
            for (int i = 0; i < DataDefine.AllManager.Length; i++)
            {
                if (ver.data_name == mange[i].DatabaseName)
                {
                    SaveDataManager.mInstance.SetMasterVersion(ver.data_name, ver.version);
                    break;
                }
            }

        }
        SaveDataManager.Data.first_packboot_saved = true;
        SaveDataManager.Save();
        yield return StartCoroutine(SetupAllProcess(versions, false, true));

        //展開処理後にEncフォルダの中身の削除を行う
        string[] enc_file_list = Directory.GetFiles(m_storagePath , "*.enc");
        foreach( string file in enc_file_list )
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// Main packed route: downloads and unzips each archive, tags work items with their versions,
    /// then sets up the boot slots and afterwards the non-boot slots, mapping progress onto the
    /// bar.
    /// </summary>
    private IEnumerator SetupAllProcessUseThread(List<Network.Versions> versions, List<string> pack_dl_list)
    {
        // With nothing to download, setup is reported successful without touching any manager.
        if (pack_dl_list == null || pack_dl_list.Count == 0)
        {
            m_setupState = SETUP_STATE.SUCCESS;
            m_isSetuping = false;
            yield break;
        }

        GameStateManager gmg = GameStateManager.GetInstance();
        // The screen is kept awake for the whole route and restored on every exit below.
        UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
        m_setupCount = 0;
        gmg.SetProgressActive(true);
        gmg.SetProgress(0);
        gmg.SetLoadingCircle(true, true);

        //この辺りでPackedBundleのダウンロード
        m_zipDownLoadMaxCount = pack_dl_list.Count;
        for (int i = 0; i < pack_dl_list.Count; i++)
        {
            m_zipDownLoadCount = i + 1;

            string[] filename_arry = pack_dl_list[i].Split('/');
            string url = pack_dl_list[i];
            string file_name = filename_arry[filename_arry.Length - 1];
            string zip_path = m_storagePath + file_name;

            m_dlState = DL_STATE.INVALID;
            bool is_while_dl_loop = false;
            while (true)
            {
                is_while_dl_loop = false;
                switch (m_dlState)
                {
                    case DL_STATE.INVALID:
                        yield return StartCoroutine(StartDownloadFile(url, file_name, true));
                        break;
                    case DL_STATE.TIMEOUT:
                        retryDownloadFromTimeout();
                        break;
                    case DL_STATE.SUCCESS:
                    case DL_STATE.FAIL:
                        is_while_dl_loop = true;
                        break;
                }

                if (is_while_dl_loop) break;
                yield return null;
            }
            if (m_dlState == DL_STATE.FAIL)
            {
                sceneChangeAfterDlFail();
                m_isSetuping = false;
                m_is_download_progress_on = false;
                gmg.SetLoadingCircle(false, true);
                gmg.SetProgressActive(false);
                UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;
                yield break;
            }

            //アンジップ処理
            unzipFile(zip_path, m_storagePath);
            if (File.Exists(zip_path))
            {
                File.Delete(zip_path);
            }
        }

        // 各スレッドのデータにダウンロードしたバージョンを設定
        foreach (Network.Versions ver in versions)
        {
            int index = -1;
            foreach (Thread boot_thread in m_bootListThreads)
            {
                if ((index = boot_thread.dataList.FindIndex(x => x.body.DatabaseName == ver.data_name)) != -1)
                {
                    boot_thread.dataList[index].SetEncVersion(ver.version);
                    SaveDataManager.mInstance.SetMasterVersion(ver.data_name, ver.version);
                    break;
                }
            }
            foreach (Thread not_boot_thread in m_notBootListThreads)
            {
                if ((index = not_boot_thread.dataList.FindIndex(x => x.body.DatabaseName == ver.data_name)) != -1)
                {
                    not_boot_thread.dataList[index].SetEncVersion(ver.version);
                    SaveDataManager.mInstance.SetMasterVersion(ver.data_name, ver.version);
                    break;
                }
            }
        }

        m_isSuccessSetup = true;
        SaveDataManager.Data.first_packboot_saved = true;
        SaveDataManager.Save();

        // ブートデータのセットアップ
        SetupBootOfMulti();
        // One frame passes after queueing before the wait loop starts polling.
        yield return null;

        m_setupCount = 0;
        m_setupNum = m_bootList.Count;
        while (PreparationSetupOther())
        {
            // On failure every boot slot's flags are cleared and polling stops, so the non-boot
            // phase is skipped.
            if (!m_isSuccessSetup)
            {
                for (int i = 0; i < m_numThread; i++)
                {
                    WorkingEndOf(ref m_bootListThreads, i);
                }
                break;
            }
            // For example, 6 of 12 boot items give 0.5, and setProgress maps that into 30..50 as
            // 40.
            float boot_progress = (float)m_decodeCount / (float)m_bootList.Count;
            m_setupCount = m_decodeCount;
            if (boot_progress > 1.0f) boot_progress = 1.0f;
            setProgress(
                PROGRESS_TABLE[(int)ProgressState.DOWNLOAD],
                PROGRESS_TABLE[(int)ProgressState.BOOT_MASTER_SETUP],
                boot_progress);
            yield return null;
        }

        // ノンブートデータのセットアップ
        if (m_isSuccessSetup)
        {
            gmg.SetProgress(PROGRESS_TABLE[(int)ProgressState.BOOT_MASTER_SETUP]);
            SetupNotBootOfMulti(true);
            yield return null;

            m_setupCount = 0;
            m_setupNum = m_notBootList.Count;
            while (PreparationSetupOther())
            {
                if (!m_isSuccessSetup)
                {
                    for (int i = 0; i < m_numThread; i++)
                    {
                        WorkingEndOf(ref m_notBootListThreads, i);
                    }
                    break;
                }
                // Non-boot progress fills 50..100: 40 of 80 items gives 75.
                float not_boot_progress = (float)m_decodeCount / (float)m_notBootList.Count;
                m_setupCount = m_decodeCount;
                if (not_boot_progress > 1.0f) not_boot_progress = 1.0f;
                setProgress(
                    PROGRESS_TABLE[(int)ProgressState.BOOT_MASTER_SETUP],
                    PROGRESS_TABLE[(int)ProgressState.NON_BOOT_MASTER_SETUP],
                    not_boot_progress);
                yield return null;
            }
        }

        //展開処理後にEncフォルダの中身の削除を行う
        string[] enc_file_list = Directory.GetFiles(m_storagePath, "*.enc");
        foreach (string file in enc_file_list)
        {
            File.Delete(file);
        }

        if (!m_isSuccessSetup)
        {
            // On failure a dialog returns to the title when confirmed; m_setupState stays INVALID.
            string msg = AppUtil.Format(TextDataManager.Change("MSG_MASTERGET_D_ERROR_UNREADABLE"), 24000);
            DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
            {
                if (result == 0)
                {
                    GameStateManager.GotoTitle(false, false);
                }
            }, true, null, false, TextAnchor.UpperCenter);
            m_isSetuping = false;
            gmg.SetLoadingCircle(false, true);
            gmg.SetProgressActive(false);
            UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;
            yield break;
        }

        // END indexes 100 in the table; two frames pass so the full bar is shown before the flags
        // change.
        gmg.SetProgress(PROGRESS_TABLE[(int)ProgressState.END]);
        yield return null;
        yield return null;

        m_setupState = SETUP_STATE.SUCCESS;
        m_isSetuping = false;
        gmg.SetLoadingCircle(false, true);
        gmg.SetProgressActive(false);
        UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    private void retryDownloadFromTimeout()
	{
		// Called each frame while TIMEOUT lasts; checking for an open dialog keeps retry dialogs
		// from stacking.
		if (DialogManager.mInstance.IsExistDialogAll == false)
		{
			DialogManager.mInstance.CallAppliDialogError(TextDataManager.Change("MSG_TIMEOUT_D_AGAIN"), BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
			{
				if (result == 0)
				{
					// Confirming resets the state so the download loop starts the same file again
					// on its next pass.
					m_dlState = DL_STATE.INVALID;
					m_is_download_progress_on = false;

					GameStateManager.GetInstance().SetLoadingCircle(true, true);
				}
			}, Network.StatusCode.REQUEST_TIMEOUT, true, TextDataManager.Change("MSG_COMMON_B_RETRY"));
		}
	}
	
	private void sceneChangeAfterDlFail()
	{
		// The message shown and the next scene depend on whether the failure happened on the title
		// scene.
		if (SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.TITLE)
		{
			string msg_id_title = AppUtil.Format(TextDataManager.Change("MSG_MASTERGET_D_ERROR_TITLE"), 22000);
			DialogManager.mInstance.CallAppliDialogBase(msg_id_title, BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
			{
				if (result == 0)
				{
					GameStateManager.GotoTitle(false, false);
				}
			}, true, null, false, TextAnchor.UpperCenter);
		}
		else
		{
			string msg_id = AppUtil.Format(TextDataManager.Change("MSG_MASTERGET_D_ERROR_BASIC"), 23000);
			DialogManager.mInstance.CallAppliDialogBase(msg_id, BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
			{
				if (result == 0)
				{
					SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TOP, true);
				}
			}, true, null, false, TextAnchor.UpperCenter);
		}
	}

	private void unzipFile(string src_path, string dst_folder_path)
	{
		// The destination root is made absolute and ends with a separator, so the prefix test
		// below compares whole folder names.
		string base_path = Path.GetFullPath(string.IsNullOrEmpty(dst_folder_path) ? "." : dst_folder_path);
		if (!base_path.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			base_path += Path.DirectorySeparatorChar;
		}
		using (ZipFile zip = new ZipFile (src_path)) {
			zip.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
			foreach (ZipEntry entry in zip)
			{
				string entry_path = Path.GetFullPath(Path.Combine(base_path, entry.FileName));
				// Entries whose resolved path falls outside the destination, such as names
				// starting with "../", are skipped; other entries overwrite existing files.
				if (!entry_path.StartsWith(base_path, StringComparison.Ordinal))
				{
					continue;
				}
				entry.Extract(dst_folder_path, ExtractExistingFileAction.OverwriteSilently);
			}
		}
	}

	public bool IsSetupSuccess()
	{
		// True only after a setup coroutine reached its completion steps; a setup still running or
		// abandoned returns false.
		return( !m_isSetuping && m_setupState == SETUP_STATE.SUCCESS );
	}

	private IEnumerator StartDownloadFile(string url, string file_name, bool progress_on)
	{
		// START is set before yielding so Update begins stall monitoring; the timeout setting is
		// in milliseconds and is converted to seconds.
		m_dlState = DL_STATE.START;
		WAIT_LIMIT = AppInfo.GetDlTimeOut() / 1000.0f;
		m_waitTime = WAIT_LIMIT;
		m_isProgressUpdate = false;
		m_progress = 0.0f;
		m_is_download_progress_on = progress_on;

		m_www = new WWW( Uri.EscapeUriString( url ) );

		yield return m_www;

		// Null here means Update timed the request out meanwhile, so TIMEOUT is kept and nothing
		// is written.
		if( m_www != null )
		{
			if( m_www.error != null )
			{
				m_dlState = DL_STATE.FAIL;
				m_is_download_progress_on = false;
			}
			else
			{
				string path = m_storagePath;
				if( !Directory.Exists( path ) )
				{
					Directory.CreateDirectory( path );
				}

				// SUCCESS is set before writing and becomes FAIL if writing the bytes throws.
				m_dlState = DL_STATE.SUCCESS;
				m_is_download_progress_on = false;

				path += file_name;
				try
				{
					File.WriteAllBytes( path, m_www.bytes );
				}
				catch (Exception)
				{
					m_dlState = DL_STATE.FAIL;
					m_is_download_progress_on = false;
				}
			}

			m_www.Dispose();
			m_www = null;
		}
	}
}
