/**
* Sound manager.
*/
using System.Collections;
using UnityEngine;

/**
* Sound.
*/
public class Sound : MonoBehaviour {
	/// <summary>
	/// Enum order sets the index into eBgmNameList and the clip arrays, so inserting or reordering
	/// members shifts which clip each ID plays; NUM is a count, not a playable ID.
	/// </summary>
	public enum BGM {
		ID_000	,
		ID_001	,
		ID_002	,
		ID_003	,
		ID_004	,
		ID_005	,
		ID_006	,
		ID_007	,
		ID_009	,
		ID_010	,
		ID_011	,
		ID_013	,
		ID_014	,

		NUM,
	}

	/// <summary>
	/// Values are positional indices into eSeNameList and the SE clip arrays; the numbered names
	/// have gaps, so a member's name does not equal its index.
	/// </summary>
	public enum SE {
		ID_000	,
		ID_001	,
		ID_002	,
		ID_003	,
		ID_004	,
		ID_006	,
		ID_007	,
		ID_008	,
		ID_009	,
		ID_010	,
		ID_011	,
		ID_012	,
		ID_013	,
		ID_014	,
		ID_015,
		ID_016,
		ID_017,
		ID_019,
		ID_021,
		ID_022,
		ID_023,
		ID_024,
		ID_025,
		ID_026,
		ID_027,
		ID_028,
		ID_029,
		ID_030,
		ID_031,
		ID_032,
		ID_033,
		ID_035,

		NUM,

	}

	/// <summary>
	/// Positional indices into eJingleNameList and eJingleList; NUM counts the members.
	/// </summary>
	public enum JINGLE {
		ID_000	,
		ID_001	,
		ID_002	,
		ID_003	,
		ID_004	,
		ID_005	,

		NUM,
	}
	public static Sound.SE DecideSE = SE.ID_000;
	public static Sound.SE CancelSE;
	
	/** Constant */
	private static readonly string MANAGER_PREFAB 	= "Common/Sound/SoundManager";
	private static readonly string IN_APP_SOUND_DATA_PATH = "Common/Sound/";
	
	/** Instance */
	private static Sound	mPlayer = null;
	
	/** フラグ */
	public static bool	mIsSoundLoad = false;		// 音のロードが終了したか

	/// <summary>
	/// Static so the enable flags outlive the manager instance and are read before one exists.
	/// </summary>
	private static bool m_enableBgm = true;
	private static bool m_enableSe = true;
	
	/// <summary>
	/// Turning BGM off stops the current track; turning it back on does not restart it, the caller
	/// must call PlayBgm again.
	/// </summary>
	public static bool mEnableBgm
	{
		get	{ return	m_enableBgm; }
		set	
		{
			m_enableBgm = value; 
			if (m_enableBgm == false)
			{
				StopBgm();
			}
		}
	}
	/// <summary>
	/// Turning SE off also stops jingles, but PlayJingleCore checks the BGM flag, so jingles stay
	/// playable while SE is off.
	/// </summary>
	public static bool mEnableSe
	{
		get	{ return	m_enableSe; }
		set
		{
			m_enableSe = value; 
			if (m_enableSe == false)
			{
				StopJingle();
				StopSe();
			}
		}
	}
	
	/** リソースからセットする形式のBGM名リスト */
	public string[] eBgmNameList;
	/** リソースからセットする形式のJINGLE名リスト */
	public string[] eJingleNameList;
	/** リソースからセットする形式のSE名リスト */
	public string[] eSeNameList;

	/** サウンドクリップ */
	public AudioClip[] eBgmList	 	= null;
	public AudioClip[] eJingleList	 	= null;
	public AudioClip[] eSeList	 	= null;
	
	/** StartUp時にリソースからロードしたサウンドを使用するか */
	private bool mIsStartUpSound   = false;

	/// <summary>
	/// Filled only by SetupLocalSound, and only at the BGM ID_000 slot; every other slot stays
	/// null.
	/// </summary>
	public AudioClip[] m_resourcesBgmList = null;
	private AudioClip[] m_resourcesSeList = null;
    
	/** AudioSource　*/
	public AudioSource eBgmAudio 		= null;	
	private static int INVALID_VALUE;	/** 不正値 */
	private int m_bgmId = -1; 
	private bool m_bgmLoop = true;
	public AudioSource eJingleAudio 	= null;	
	public AudioSource[] eSeAudio 	= null;
	/// <summary>
	/// Parallel to eSeAudio: the SE ID last started on each channel, or -1 once the channel has
	/// been stopped.
	/// </summary>
	private int[]      m_seId 		= null;		
	/// <summary>
	/// Round-robin cursor where the next free-channel search begins.
	/// </summary>
	private int m_nextPlaySeIndex = 0;

	/**
	* Get sound manager.
	*
	* @return Sound
	*/
	public static Sound	GetInstance()
	{
		/* 
		 * Create prefab
		 */
		if ( mPlayer == null ) {
			/* Create prefab */
			var obj = Resources.Load( MANAGER_PREFAB );	
			// If the prefab fails to load, mPlayer stays null and every static wrapper throws on
			// its next dereference.
			if ( obj != null )	
			{
				// The clone's Awake sets mPlayer synchronously, so it is non-null by the following
				// return.
				GameObject.Instantiate( obj );
			}
		}
		return mPlayer;
	}

	private void Awake()
	{
		/* Save instance */
		mPlayer	= this;
		// Keeps the manager and its playing audio alive across scene loads.
		DontDestroyOnLoad( this );

		CommonObject.Instance.Attach( this.gameObject );
       
		// Channel ID array is sized from the inspector-assigned sources; eSeAudio must be set in
		// the prefab before Awake runs.
		m_seId      = new int[eSeAudio.Length];
		m_nextPlaySeIndex = 0;
	}


	/**
	* Play a BGM.
	*
	* @param[in] nId		BGM ID
	* @param[in] is_loop	Is loop a sound
	* @return Nothing
	*	If the sound is unable to play, do nothing
	*/
	public static void	PlayBgm( int nId ,bool is_loop = true)
	{
		GetInstance();
		mPlayer.PlayBgmCore( nId ,is_loop);
	}

	/**
	* Stop BGM
	*
	* @return Nothing
	*/
	public static void	StopBgm()
	{
		GetInstance();
		mPlayer.StopBgmCore();
	}

	/**
	* 再生中チェック.
	* @return bool	True の場合再生中
	*/
	public static bool	IsPlayBgm()
	{
		GetInstance();
		return	mPlayer.IsPlayBgmCore();
	}


	/**
	* Play jingle.
	*
	* @param[in] nId	ジングルID
	* @return Nothing
	*	指定のジングルが無い場合は何もしない
	*/
	public static void	PlayJingle( int nId )
	{
		GetInstance();
		mPlayer.PlayJingleCore( nId );
	}

	/**
	* Stop jingle.
	*
	* @return Nothing
	*/
	public static void	StopJingle()
	{
		GetInstance();
		mPlayer.StopJingleCore();
	}

	/**
	* Check is play jingle.
	*
	* @return bool	1 is play jingle, 0 is stop jingle
	*/
	public static bool	IsPlayJingle()
	{
		GetInstance();
		return	mPlayer.IsPlayJingleCore();
	}

	/**
	* Play se.
	*
	* @param[in] nId	　SE ID
	* @return Nothing
	*	指定のSEが無い場合は何もしない
	*/
	public static void	PlaySe( int nId )
	{
		GetInstance();
		mPlayer.PlaySeCore( nId );
	}

	/**
	* Stop se.
	*
	* @return Nothing
	*/
	public static void	StopSe()
	{
		GetInstance();
		mPlayer.StopSeCore();
	}

	/**
	* Check is play se.
	*
	* @return bool	1 is play se, 0 is stop se
	*/
	public static bool	IsPlaySe()
	{
		GetInstance();
		return	mPlayer.IsPlaySeCore();
	}

    /**
    * Play a BGM.
    *
    * @param[in] nId		BGM ID
    * @param[in] bLoop	Is loop a sound
    * @return Nothing
    *	If the sound is unable to play, do nothing
    */
    private void	PlayBgmCore( int nId, bool bLoop )
    {
        if(m_enableBgm == false)
        {
            return;
        }

		if(nId < 0 || nId >= eBgmNameList.Length)
		{
			return;
		}

		// Which clip table is live depends on the last setup coroutine to finish: local resources
		// or the asset bundle.
		if( mIsStartUpSound )
		{
			if(m_resourcesBgmList[nId] == null )
			{
				return;
			}
		}
		else
		{
			if(eBgmList[nId] == null )
			{
				return;
			}
		}

        if( nId >= 0 ) {
			// Asking for the track already playing with the same loop flag is a no-op, so repeated
			// calls do not restart music.
			if( m_bgmId == nId && m_bgmLoop == bLoop)
			{
				return;
			}

			if( mIsStartUpSound )
			{
				eBgmAudio.clip = m_resourcesBgmList[ nId ];
			}else
			{
				eBgmAudio.clip = eBgmList[ nId ];
			}
			eBgmAudio.loop = bLoop;
			eBgmAudio.Play();
			m_bgmId = nId;
			m_bgmLoop = bLoop;
		}		
	}
	
	/**
	* Stop BGM
	*
	* @return Nothing
	*/
	private void	StopBgmCore()
	{
		eBgmAudio.Stop();
		// Clearing the ID lets the same track be started again after a stop.
		m_bgmId = -1;
		eBgmAudio.clip = null;
	}
	
	/**
	* 再生中チェック.
	* @return bool	True の場合再生中
	*/
	private bool	IsPlayBgmCore()
	{
		return eBgmAudio.isPlaying;
	}

	
	/**
	* Play jingle.
	*
	* @param[in] nId	ジングルID
	* @return Nothing
	*	指定のジングルが無い場合は何もしない
	*/
	private void	PlayJingleCore( int nId )
	{
		// Jingles are gated by the BGM flag, not the SE flag.
		if(m_enableBgm == false)
		{
			return;
		}

		if(nId < 0 || nId >= eJingleNameList.Length)
		{
			return;
		}
		
		// eJingleList is filled only by SetupSound; in local-resource mode this dereferences a
		// null array unless the inspector supplied it.
		if(eJingleList[nId] == null)
		{
			return;
		}
		
		if( nId >= 0 ) {
			eJingleAudio.clip = eJingleList[ nId ];
			eJingleAudio.loop = false;
			eJingleAudio.Play();
		}
	}
	
	/**
	* Stop jingle.
	*
	* @return Nothing
	*/
	private void	StopJingleCore()
	{
		eJingleAudio.Stop();
		eJingleAudio.clip = null;
	}
	
	/**
	* Check is play jingle.
	*
	* @return bool	1 is play jingle, 0 is stop jingle
	*/
	private bool	IsPlayJingleCore()
	{
		return	eJingleAudio.isPlaying;
	}
	
	/**
	* Play se.
	*
	* @param[in] nId		SE ID
	* @return Nothing
	*	指定のSEが無い場合は何もしない
	*/
	private void	PlaySeCore( int nId )
	{
		if(m_enableSe == false)
		{
			return;
		}

		if(nId < 0 || nId >= eSeNameList.Length)
		{
			return;
		}
		
		if( mIsStartUpSound )
		{
			if(m_resourcesSeList[nId] == null )
			{
				return;
			}
		}
		else
		{
			if(eSeList[nId] == null )
			{
				return;
			}
		}

		if(nId >= 0)
		{
			// Search order: first idle channel, or a channel already playing this same ID,
			// starting at the cursor; after a full lap with neither, the channel at the cursor is
			// overwritten. Example with 4 channels, cursor 2, all busy with other IDs: checks
			// 2,3,0,1 then uses 2.
			int index = m_nextPlaySeIndex;
			int start_index = m_nextPlaySeIndex;

			for(;;)
			{
				if(eSeAudio[index].isPlaying == false )
				{
					//SEの再生状態がfalseなら使用可能
					break;
				}
				else if(nId == m_seId[index])
				{
					//今から再生するSEIDが再生中のIDと同じでも使用可能
					break;
				}
				else
				{
					//次のIndexを取得
					index = getNextSeIndex(index);
					if(start_index == index)
					{
						//一周しても使用可能なものが無いときは強制的に上書き
						index = start_index;
						break;
					}
				}
			}

			m_seId[index] = nId;
			
		    if( mIsStartUpSound ) 
			{
				eSeAudio[index].clip = m_resourcesSeList[nId];
				eSeAudio[index].loop = false;
				eSeAudio[index].PlayOneShot( m_resourcesSeList[nId] );
			}else
			{
				eSeAudio[index].clip = eSeList[nId];
				eSeAudio[index].loop = false;
				eSeAudio[index].PlayOneShot( eSeList[nId] );
			}

		    // Advance past the used channel so consecutive sounds spread over the pool.
		    m_nextPlaySeIndex = getNextSeIndex(index);
		}
	}

	int getNextSeIndex(int index)
	{
		++index;
		// Wraps at the pool size; with 4 channels, index 3 goes to 0.
		if(index >= m_seId.Length)
		{
			index = 0;
		}
		return index;
	}
	
	/**
	* Stop se.
	*
	* @return Nothing
	*/
	private void	StopSeCore( int nId = -1 ,bool is_base_se_stop = true)
	{
		for( int i = 0; i < m_seId.Length; i++ )
		{
			bool is_se_stop = true;
		
			// nId -1 matches every channel.
			if( m_seId[i] == nId || nId == -1)
			{
				// When false, channels playing SE ID_000 or ID_001 are kept and all others stop.
				if(is_base_se_stop == true)
				{
					//アプリケーション側のソースコードから停止
					is_se_stop = true;
				}
				else
				{
					//アプリケーション内部の仕込みSEからの停止
					if((m_seId[i] == (int)SE.ID_000) || (m_seId[i] == (int)SE.ID_001) )
					{
						//仕込みSEは停止対象から外す
						is_se_stop = false;
					}
					else
					{
						//仕込みSE以外は停止対象となる
						is_se_stop = true;
					}
				}
			}
			else
			{
				//停止対象IDと再生中のSEIDが異なる
				is_se_stop = false;
			}


			if(is_se_stop == true)
			{
				eSeAudio[i].Stop();
				eSeAudio[i].clip = null;
				m_seId[i] = -1;
			}
		}
	}
	
	/**
	* Check is play se.
	*
	* @return bool	1 is play se, 0 is stop se
	*/
	private bool	IsPlaySeCore(int nId = -1)
	{
		bool is_se_play = false;

		for( int i = 0; i < m_seId.Length; i++ )
		{
			if( m_seId[i] == nId || nId == -1)
			{
				is_se_play = eSeAudio[i].isPlaying;
				// For a specific ID the result reflects the last matching channel only, not any of
				// them.
				if(nId == -1)
				{
					if(is_se_play == true)
					{
						//何か１つでも再生中のSEがあればそれでOK
						return true;
					}
				}
			}
		}

		return is_se_play;
	}

	/**
	* Setup sound.
	*
	* @return IEnumerator
	*/
	public IEnumerator	SetupSound( AssetBundle _bundle )
	{
	    // With a null bundle nothing loads and mIsSoundLoad is left unchanged.
	    if( _bundle != null ) {
	        /*
	         * BGM
	         */
	        eBgmList	= new AudioClip[ eBgmNameList.Length ];
	        for( int i=0; i<eBgmList.Length; i++ ) {
	            eBgmList[ i ] = _bundle.LoadAsset( eBgmNameList[ i ], typeof(AudioClip) ) as AudioClip;
				// Yields one frame per clip to spread the load over frames.
				yield return 0;
	        }
	        
	        /*
	         * JINGLE
	         */
	        eJingleList	 = new AudioClip[ eJingleNameList.Length ];
	        for( int i=0; i<eJingleList.Length; i++ ) {
	            eJingleList[ i ] = _bundle.LoadAsset( eJingleNameList[ i ], typeof(AudioClip) ) as AudioClip;
				yield return 0;
	        }
	        
	        /*
	         * SE
	         */
	        eSeList	 = new AudioClip[ eSeNameList.Length ];
	        for( int i=0; i<eSeList.Length; i++ ) {
				int nIndex = i;
				
	            eSeList[ nIndex ] = _bundle.LoadAsset( eSeNameList[ nIndex ], typeof(AudioClip) ) as AudioClip;
				yield return 0;
	        }
				
			// Switches playback to bundle clips; resource clips are not released here.
			mIsSoundLoad = true;
			mIsStartUpSound = false;
	    }
	}
	
	
	/**
	* 起動時にリソースからサウンドをロードしてセットアップ
	* @return IEnumerator
	*/
	public IEnumerator	SetupLocalSound()
	{
		/*
		* BGM
		*/
		int id = 0;
        // Only BGM ID_000 is preloaded from Resources for startup.
        string soundName = IN_APP_SOUND_DATA_PATH + eBgmNameList[id];

		m_resourcesBgmList = new AudioClip[eBgmNameList.Length];
  
		m_resourcesBgmList[ id ] = Resources.Load( soundName, typeof(AudioClip) ) as AudioClip;
		yield return 0;


		/*
		* SE
		*/
		int[] ids = new int[] { (int)Sound.SE.ID_000,
		                        (int)Sound.SE.ID_001,
		                        (int)Sound.SE.ID_002,
								(int)Sound.SE.ID_026};

		m_resourcesSeList = new AudioClip[eSeNameList.Length];
		
		for( int i=0; i<ids.Length; i++ )
		{
			int nIndex = ids[ i ];
			
			m_resourcesSeList[ nIndex ] = Resources.Load( IN_APP_SOUND_DATA_PATH + eSeNameList[ nIndex ], typeof( AudioClip ) ) as AudioClip;
			yield return 0;
		}
		
		mIsSoundLoad = true;
		// Local-resource mode stays active until SetupSound finishes or DeleteResourcesSound runs.
		mIsStartUpSound = true;
	}

	/**
	* Play Decide SE.
	*
	* @return Nothing
	*/
	public static void	PlayDecideSE()
	{
		// Before any setup finishes, these calls are silently dropped.
		if( mIsSoundLoad ) {
			PlaySe( (int)Sound.SE.ID_000 );
		}
	}

	/**
	* Play Cancel SE.
	*
	* @return Nothing
	*/
	public static void	PlayCancelSE()
	{
		if( mIsSoundLoad ) {
			PlaySe( (int)Sound.SE.ID_001 );
		}
	}

   
	/**
	* Play a music.
	*
	* @param[in] id			SOUND ID
	* @param[in] is_loop	Is loop a sound
	* @return Nothing
	*/
	public static void	Play( BGM id ,bool is_loop = true)
	{
		if( mIsSoundLoad ) {
			PlayBgm( (int)id ,is_loop);
		}
	}
	
	/**
	* Play jingle.
	*
	* @param[in] id	ジングルID
	* @return Nothing
	*/
	public static void	Play( JINGLE id )
	{
		if( mIsSoundLoad ) {
			PlayJingle( (int)id );
		}
	}

	/**
	* Play a se.
	*
	* @param id			SE ID
	* @return Nothing
	*/
	public static void	Play( SE id )
	{
		if( mIsSoundLoad ) {
			PlaySe( (int)id );
		}
	}	

	/**
	* SEをストップする（外部から呼び出し用）
	*
	* @return Nothing
	*/
	public static void StopSe( bool is_base_se_stop )
	{
		GetInstance();
		mPlayer.StopSeCore( -1 ,is_base_se_stop);
	}
	
	/**
	* Delete music.
	*
	* @return Nothing
	*/
	public void DeleteSound()
	{
		if( mIsSoundLoad ) {
			StopBgm();
			StopJingle();
			StopSe();
		}
		// Destroy is deferred to frame end, so the fields cleared next are still on a live object.
		GameObject.Destroy( this.gameObject );

		DeleteResourcesSound();
	}
	
	/**
	* リソースからロードされたオーディオクリップを削除
	* @return Nothing
	*/
	public void DeleteResourcesSound()
	{
		m_resourcesBgmList = null;
		m_resourcesSeList = null;
		mIsStartUpSound = false;
	}
	
	/**
	* アセットバンドルからロードされたオーディオクリップを削除
	* @return Nothing
	*/
	public void DeleteAssetsSound()
	{
		eBgmList = null;
		eJingleList = null;
		eSeList = null;
	}
}
