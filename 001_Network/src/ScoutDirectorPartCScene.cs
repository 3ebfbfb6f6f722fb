/*
 * Plays scout results one after another, showing for each a 3D model or item icon, an optional
 * effect and a linked 2D scene. Callers run Init() to start an empty list, then run the Init(type,
 * value) coroutine once per result; each run builds a hidden model and appends its entry. Enabling
 * the object starts the state loop in Update. INIT shows the current entry and sets up the 2D
 * scene, MAIN waits on the clock to move to the next entry or finish, and TERM sets the flag read
 * by IsEnd. Deactivating through SetActive after a frame has run, or after SuicidePermit, destroys
 * the models and removes the scene from SceneChanger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DataBase;
using Scout;

/// <summary>
/// スカウト演出シーン.
/// </summary>
public class ScoutDirectorPartCScene : SceneBaseInMenuCommon
{
	//=========================================================================
	// 公開.
	//=========================================================================
	public enum PartC : int
	{
		/// <summary>
		/// Values below NUM also index PART_C_TABLE, so each needs a matching scene name there.
		/// </summary>
		NORMAL,		// 通常.
		RARE,		// レア.
		/// <summary>
		/// Has no table entry; Awake and SetActive index the table with ePartC, so ePartC must stay
		/// below this.
		/// </summary>
		NUM,
	}

	//=========================================================================
	// 非公開.
	//=========================================================================
	private enum State : int
	{
		/// <summary>
		/// IDLE does nothing per frame; only OnEnable (through initialize) or a loop advance in
		/// procMain returns the state to INIT.
		/// </summary>
		IDLE,
		INIT,
		MAIN,
		TERM,
	}
	
	//=========================================================================
	// 公開変数.
	//=========================================================================
	public PartC ePartC = PartC.NORMAL;		// PartCの種類.

	//=========================================================================
	// 非公開変数.
	//=========================================================================
	private readonly SceneChanger.SceneName[] PART_C_TABLE =
	{
		SceneChanger.SceneName.SCOUT_DIRECTOR_C_01_01,
		SceneChanger.SceneName.SCOUT_DIRECTOR_C_02_01,
	};
	
	//=========================================================================
	// 公開変数（Inspecterから入力）.
	//=========================================================================
	public ScoutModel	eModel;			// モデル.
	public Canvas		eCanvas;		// Canvas.
	public GameObject	eEffect;		// エフェクト.
	public RawImage		eImageItem;		// 画像のアイテム.
	public GameObject	eTestData;		// test

	/// <summary>
	/// Passed to the 2D scene's SetTime each time an entry starts.
	/// </summary>
	public float		e2dSetTime = 1.25f;		// 2Dのシーンを出すまでの時間
	/// <summary>
	/// Seconds an entry stays, plus mLoopExtendedTime, before the next one starts; used only while
	/// another entry remains.
	/// </summary>
	public float		eLoopTime = 2.25f;		// 出力タイミング
	/// <summary>
	/// Seconds on the last entry's clock before tweens pause and the run ends; with the defaults,
	/// three entries switch at 2.25 s, 2.25 s, then end at 4.5 s, 9 s in all.
	/// </summary>
	public float		eTotalTime = 4.5f;		// 終了タイミング

	//=========================================================================
	// 公開変数プロパティ.
	//=========================================================================
	public bool IsPause { get; set; }

	/// <summary> 加算するループ時間. </summary>
	public void SetLoopExtendedTime( float extend_time, bool to_end = false )
	{
		// Nothing resets the extension, so it holds for every later entry until set again.
		mLoopExtendedTime = extend_time;
		if ( to_end )
		{
			// Jumping the clock to eLoopTime makes procMain advance once the extension has passed:
			// with extend_time 0 on the next unpaused frame, with 1.5 after 1.5 more seconds.
			m_time = eLoopTime;
		}
	}

	/// <summary> 現在のループの選手のデータを取得. </summary>
	public Footballer CurrFootballer
	{
		get
		{
			// Null before Init(), after clear(), past the last entry, or when the current entry is
			// not a footballer.
			if ( m_resultDatas == null || m_resultDatas.Count <= m_loopCount )
			{
				return null;
			}
			return m_resultDatas[ m_loopCount ].footballer;
		}
	}

	//=========================================================================
	// 非公開変数.
	//=========================================================================
	private ScoutDirector2DScene	m_ScoutDirector2D;

	/// <summary>
	/// Seconds since the current entry started; reset by initialize and advanced by Update while
	/// not paused.
	/// </summary>
	private float					m_time;
	private int						m_loopCount;
	private State					m_state;
	/// <summary>
	/// When true, SetActive(false) frees the models and removes this scene; set by SuicidePermit
	/// and by every Update.
	/// </summary>
	private bool					m_destroy;
	/// <summary>
	/// Set by procTerm and reported by IsEnd; cleared by initialize.
	/// </summary>
	private bool					m_term;
	
	/// <summary>
	/// One queued result: at most one of footballer, mobPlayer, coach or trainer is filled, chosen
	/// by targetType and the item category; imageItem is set only for mob-player items.
	/// </summary>
	[Serializable]
	private class ResultData
	{
		public int			targetType;
		public int			targetValue;
		public Footballer	footballer;
		public MobPlayer	mobPlayer;
		public Coach		coach;
		public Trainer		trainer;
		public RawImage		imageItem;

		/// <summary> コンストラクタ. </summary>
		public ResultData( int type, int value )
		{
			targetType = type;
			targetValue = value;
			footballer = null;
			mobPlayer = null;
			coach = null;
			trainer = null;
			imageItem = null;
		}
	}
	/// <summary>
	/// Created only by Init(); while null, the Init coroutine still copies the model but does not
	/// keep the entry.
	/// </summary>
	private List<ResultData> m_resultDatas;
	private float mLoopExtendedTime;

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init()
	{
		// clear runs first, so models from an earlier run are destroyed before the list is
		// replaced.
		clear();
		m_loopCount = 0;
		m_resultDatas = new List<ResultData>();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public IEnumerator Init( int target_type, int target_value )
	{
		if ( eModel != null )
		{
			ResultData data = new ResultData( target_type, target_value );
			if ( data != null )
			{
				// Each result gets its own copy of the template; AddComponent then decides which
				// kind of character it becomes.
				GameObject model = Instantiate(eModel.gameObject);
				if ( model != null )
				{
					// eModelInfo slots are fixed by kind: 0 footballer, 1 mob player, 2 coach, 3
					// trainer.
					if ( ScoutScene.IsCategoryFootballer( data.targetType ) )
					{
						data.footballer = model.AddComponent<Footballer>();
						if ( data.footballer != null )
						{
							data.footballer.transform.SetParent( this.transform );
							data.footballer.eAnimator = model.GetComponent<Animator>();
							data.footballer.transform.position = eModel.eModelInfo[0].position;
							data.footballer.transform.eulerAngles = eModel.eModelInfo[0].rotation;
							data.footballer.eAnimationName = eModel.eModelInfo[0].animationName;
							data.footballer.eAssetName = eModel.eModelInfo[0].assetName;
							data.footballer.Init( data.targetValue, false, 0, null, Footballer.SHOES_TEX.NORMAL, true, -1 );
							data.footballer.gameObject.SetActive( false );
							// Waits frame by frame until the avatar is built, so the entry is
							// appended only once it can be shown.
							yield return new WaitUntil( () => data.footballer.GetAvatar().IsBuiltModel );
						}
					}
					else if ( ScoutScene.IsCategoryItem( data.targetType ) )
					{
						// With no item data, the entry is still queued with no model fields, so
						// procInit shows nothing for it.
						ItemData itemData = ItemDataManager.Get( data.targetValue );
						if ( itemData != null )
						{
							if (ScoutScene.IsCategoryCoach(ref itemData))
							{
								data.coach = model.AddComponent<Coach>();
								if ( data.coach != null )
								{
									data.coach.transform.SetParent( this.transform );
									data.coach.eAnimator = model.GetComponent<Animator>();
									data.coach.transform.position = eModel.eModelInfo[2].position;
									data.coach.transform.eulerAngles = eModel.eModelInfo[2].rotation;
									data.coach.eAnimationName = eModel.eModelInfo[2].animationName;
									data.coach.Init( data.targetValue );
									data.coach.gameObject.SetActive( false );
									// Yielding false waits one frame.
									yield return false;
								}
							}
							else if (ScoutScene.IsCategoryTrainer(ref itemData))
							{
								data.trainer = model.AddComponent<Trainer>();
								if ( data.trainer != null )
								{
									data.trainer.transform.SetParent( this.transform );
									data.trainer.eAnimator = model.GetComponent<Animator>();
									data.trainer.transform.position = eModel.eModelInfo[3].position;
									data.trainer.transform.eulerAngles = eModel.eModelInfo[3].rotation;
									data.trainer.eAnimationName = eModel.eModelInfo[3].animationName;
									data.trainer.Init( data.targetValue );
									data.trainer.gameObject.SetActive( false );
									yield return false;
								}
							}
							else
							{
								// Items that are neither coach nor trainer show as a mob player
								// together with the item's icon.
								data.mobPlayer = model.AddComponent<MobPlayer>();
								if ( data.mobPlayer != null )
								{
									data.mobPlayer.transform.SetParent( this.transform );
									data.mobPlayer.eAnimator = model.GetComponent<Animator>();
									data.mobPlayer.transform.position = eModel.eModelInfo[1].position;
									data.mobPlayer.transform.eulerAngles = eModel.eModelInfo[1].rotation;
									data.mobPlayer.eAnimationName = eModel.eModelInfo[1].animationName;
									data.mobPlayer.Init( false, MobPlayer.SHOES_TEX.NORMAL, false );
									// Unlike the other kinds, this model stays active here;
									// OnEnable hides every mob player again before playback.
									data.mobPlayer.gameObject.SetActive( true );
									yield return false;

									if( eImageItem != null && eCanvas != null )
									{
										// A copy of the template image goes under eCanvas at the
										// template's local position, and stays disabled when no
										// icon texture loads.
										data.imageItem = Instantiate(eImageItem);
										if( data.imageItem != null )
										{
											data.imageItem.transform.SetParent( eCanvas.transform );
											data.imageItem.texture = itemData.LoadIcon();
											data.imageItem.enabled = data.imageItem.texture != null;
											data.imageItem.transform.localPosition = eImageItem.transform.localPosition;
											data.imageItem.gameObject.SetActive( false );
										}
									}
									yield return false;
								}
							}
						}
					}
				}
			}

			if ( m_resultDatas != null )
			{
				m_resultDatas.Add( data );
			}
		}
	}

	/// <summary>
	/// 終わったか.
	/// </summary>
	public bool IsEnd()
	{
		return m_term;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	void Awake ()
	{
		// Registers under the name chosen by ePartC, the same key SetActive later deletes.
		SceneChanger.Instance.SetSceneObject( PART_C_TABLE[ (int)ePartC ], this );
		// 非表示状態で開始.
		ActivateScene( false, false );
		if ( eTestData != null )
        {
			eTestData.SetActive( false );
		}
		if ( eModel != null )
		{
			eModel.gameObject.SetActive( true );
		}
		if ( eImageItem != null )
		{
			eImageItem.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// 開始.
	/// </summary>
	void Start ()
	{
	}

	/// <summary>
	/// アクティブになるとき.
	/// </summary>
	void OnEnable ()
	{
		if ( eTestData != null )
		{
			eTestData.SetActive( false );
		}
		if ( eModel != null )
		{
			// The template stays hidden during playback; only the copies made by the Init
			// coroutine are shown.
			eModel.gameObject.SetActive( false );
		}
		if ( eImageItem != null )
		{
			eImageItem.gameObject.SetActive( false );
		}
		// Mob players start active, so they are hidden here and procInit shows only the current
		// one.
		if ( m_resultDatas != null )
		{
			for ( int i = 0; i < m_resultDatas.Count; i++ )
			{
				if ( m_resultDatas[ i ] != null )
				{
					if ( m_resultDatas[ i ].mobPlayer != null )
					{
						m_resultDatas[ i ].mobPlayer.gameObject.SetActive( false );
					}
				}
			}
		}

		// 初期化.
		initialize();
	}

	/// <summary>
	/// 表示設定.
	/// </summary>
	public override void SetActive( bool active )
	{
		base.gameObject.SetActive( active );

		// 初期化.
		if ( !active && m_destroy )
		{
			// Only deactivation with m_destroy set tears down; activating just shows the object,
			// and OnEnable restarts playback at the current m_loopCount.
			clear();

			// Cleared so a repeated deactivation deletes nothing until Update or SuicidePermit
			// sets the flag again.
			m_destroy = false;
			
			SceneChanger.Instance.DeleteScene( PART_C_TABLE[ (int)ePartC ] );
		}
	}

	/// <summary>
	/// 終了処理のスキップ.
	/// </summary>
	public void SuicidePermit()
	{
		// Lets SetActive(false) release the scene even before any Update has run.
		m_destroy = true;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update ()
	{
		if ( !IsPause )
		{
			// While paused the clock stands still, so neither the loop advance nor the end check
			// in procMain can fire.
			m_time += Time.deltaTime;
		}
		// Set every frame, so after the first Update any SetActive(false) releases the scene.
		m_destroy = true;

		// ステート処理.
		switch ( m_state )
		{
			case State.IDLE:
				
				break;

			case State.INIT:
				procInit();
				break;

			case State.MAIN:
				procMain();
				break;

			case State.TERM:
				procTerm();
				break;
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void initialize()
	{
		// Restarts the per-entry clock and the state loop; m_loopCount is left as is.
		m_time = 0.0f;
		m_state = State.INIT;
		m_term = false;

		if ( m_ScoutDirector2D == null )
		{
			// The 2D scene is looked up once and cached; if it is not registered yet, the next
			// initialize tries again.
			GameObject obj = SceneChanger.Instance.GetScene( SceneChanger.SceneName.SCOUT_DIRECTOR_2D );
			if ( obj != null )
			{
				m_ScoutDirector2D = obj.GetComponent<ScoutDirector2DScene>();
			}
		}
		if ( m_ScoutDirector2D != null )
		{
			m_ScoutDirector2D.Clear();
		}
		
		if ( eEffect != null )
		{
			// The effect stays off unless procInit finds a footballer whose selection is RARE.
			eEffect.SetActive( false );
		}
	}

	/// <summary>
	/// 初期化中.
	/// </summary>
	private void procInit()
	{
		// With no entries or an index past the end nothing is shown, yet the jingle still plays
		// and the state still moves to MAIN.
		if ( m_resultDatas != null && m_loopCount < m_resultDatas.Count )
		{
			ResultData data = m_resultDatas[ m_loopCount ] as ResultData;
			if ( data != null )
			{
				if ( data.footballer != null )
				{
					data.footballer.SetActive( true );
					data.footballer.ChangeScale(1.0f);
				}
				if ( data.mobPlayer != null )
				{
					data.mobPlayer.gameObject.SetActive( true );
				}
				if ( data.coach != null )
				{
					data.coach.SetActive( true );
				}
				if ( data.trainer != null )
				{
					data.trainer.SetActive( true );
				}
				if ( data.imageItem != null )
				{
					data.imageItem.gameObject.SetActive( true );
				}

				if ( m_ScoutDirector2D != null )
				{
					// Non-footballer results always use NORMAL; footballers build a temporary
					// owned record to pick the background.
					PartC partc = PartC.NORMAL;
					if ( ScoutScene.IsCategoryFootballer( data.targetType ) )
					{
						OwnedFootballerData od = null;
						if(data.targetType == ScoutScene.TargetTypePcFootballer)
						{
							// A plain footballer becomes an owned record at level 1 from its id.
							od = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, data.targetValue);
							od.SetupMyTeam(OwnedFootballerData.LEVEL_1);
						}
						else if(data.targetType == ScoutScene.TargetTypeMaxFootballer)
						{
							// A max footballer is looked up and built from its pc_footballer_id
							// and its own data; an unknown id leaves od null and the effect off.
							MaxFootballerData md = MaxFootballerDataManager.Get(data.targetValue);
							if(md != null){
								od = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, md.pc_footballer_id);
								od.SetupMaxFootballer( md );
								md = null;
							}
						}

						if(od != null) 
						{
							partc = ScoutDirectorController.SelectScoutEffectBgForPartC(od);

							od.pcData = null;
							od.commonData = null;
							od.dynamicData = null;
							od.levelData = null;
							od = null;
							if(eEffect != null)
							{
								eEffect.SetActive(partc == PartC.RARE);
							}
						}
					}

					// The 2D scene gets the type, the value and the chosen PartC as an int, then
					// e2dSetTime.
					m_ScoutDirector2D.Init( data.targetType, data.targetValue, (int)partc );
					m_ScoutDirector2D.SetTime( e2dSetTime );
				}
			}
		}

		Sound.Play( Sound.JINGLE.ID_005 );

		// ステート変更.
		m_state = State.MAIN;
	}

	/// <summary>
	/// メイン中.
	/// </summary>
	private void procMain()
	{
		// While another entry remains, only the loop time counts; on the last entry only
		// eTotalTime does, so a single entry skips straight to the 4.5 s end.
		if ( m_resultDatas != null && ( m_loopCount +1 ) < m_resultDatas.Count )
		{
			if ( !IsPause && m_time >= eLoopTime + mLoopExtendedTime )
			{
				// reset runs before the index moves because it hides the entry at m_loopCount.
				reset();
				m_loopCount ++;
				// initialize restarts the clock at 0 and clears the 2D scene; procInit shows the
				// new entry on the next frame.
				initialize();
				m_state = State.INIT;
			}
		}
		else if ( m_time >= eTotalTime )
		{
			// Tweens are paused, not stopped, freezing the animation where it is.
			allPause();
			m_state = State.TERM;
		}
	}

	/// <summary>
	/// 終了中.
	/// </summary>
	private void procTerm()
	{
		// 終了.
		m_term = true;

		// ステート変更.
		m_state = State.IDLE;
	}

	private void allPause()
	{
		// Covers the active children that carry an iTweenEvent.
		iTweenEvent[] iTweens = gameObject.GetComponentsInChildren<iTweenEvent>();
		if ( iTweens != null )
		{
			for ( int i = 0; i < iTweens.Length; i ++ )
			{
				if ( iTweens[ i ] != null )
				{
					iTween.Pause( iTweens[ i ].gameObject );
				}
			}
		}
	}

	private void reset()
	{
		// Restarts each active child's iTweenEvent and rewinds active particle systems to 0, then
		// hides the current entry's objects.
		iTweenEvent[] iTweens = gameObject.GetComponentsInChildren<iTweenEvent>();
		if ( iTweens != null )
		{
			for ( int i = 0; i < iTweens.Length; i ++ )
			{
				if ( iTweens[ i ] != null )
				{
					iTweens[ i ].Play();
				}
			}
		}
		ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
		if ( particles != null )
		{
			for ( int i = 0; i < particles.Length; i ++ )
			{
				if ( particles[ i ] != null )
				{
					particles[ i ].time = 0.0f;
				}
			}
		}
		if ( m_resultDatas != null && m_loopCount < m_resultDatas.Count )
		{
			ResultData data = m_resultDatas[ m_loopCount ] as ResultData;
			if ( data != null )
			{
				if ( data.footballer != null )
				{
					data.footballer.SetActive( false );
				}
				if ( data.mobPlayer != null )
				{
					data.mobPlayer.SetActive( false );
				}
				if ( data.coach != null )
				{
					data.coach.SetActive( false );
				}
				if ( data.trainer != null )
				{
					data.trainer.SetActive( false );
				}
				if ( data.imageItem != null )
				{
					data.imageItem.gameObject.SetActive( false );
				}
			}
		}
	}

	/// <summary>
	/// 解放.
	/// </summary>
	private void clear()
	{
		// Coroutines started on this component, such as Init runs, stop here, so none keeps
		// building while the list is torn down.
		StopAllCoroutines();

		if ( m_resultDatas != null )
		{
			for ( int i = 0; i < m_resultDatas.Count; i ++ )
			{
				if ( m_resultDatas[ i ] != null )
				{
					if ( m_resultDatas[ i ].footballer != null )
					{
						m_resultDatas[ i ].footballer.SetActive( true );
						Destroy( m_resultDatas[ i ].footballer.gameObject );
					}
					if ( m_resultDatas[ i ].mobPlayer != null )
					{
						m_resultDatas[ i ].mobPlayer.SetActive( true );
						Destroy( m_resultDatas[ i ].mobPlayer.gameObject );
					}
					if ( m_resultDatas[ i ].coach != null )
					{
						m_resultDatas[ i ].coach.SetActive( true );
						Destroy( m_resultDatas[ i ].coach.gameObject );
					}
					if ( m_resultDatas[ i ].trainer != null )
					{
						m_resultDatas[ i ].trainer.SetActive( true );
						Destroy( m_resultDatas[ i ].trainer.gameObject );
					}
					if ( m_resultDatas[ i ].imageItem != null )
					{
						m_resultDatas[ i ].imageItem.texture = null;
					}
				}
				m_resultDatas[ i ] = null;
			}
			// After this the list is null, so Init() must run again before new Init coroutines can
			// keep their entries.
			m_resultDatas = null;
		}
	}
}
