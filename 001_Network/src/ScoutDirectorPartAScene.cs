/*
 * Plays a timed scout presentation with either a footballer avatar or a mob player, chosen by the
 * target type that Init stores. Init builds the first character, copies its model onto the rest,
 * then hides all of them; enabling the object runs initialize, which resets the timers and shows
 * the characters for the stored type. Update then steps INIT, MAIN, TERM and IDLE: INIT shows one
 * effect animator and dims the avatars, and MAIN rescales their colors at two set times and pauses
 * tweens at eTotalTime. Callers poll IsEnd, and a later SetActive(false) deletes the scene once
 * m_destroy is set.
 */
using UnityEngine;
using System.Collections;

public class ScoutDirectorPartAScene : SceneBaseInMenuCommon
{
	//--------------------------------------
	//	パブリック変数
	//--------------------------------------
	public Scout.Footballer[]	eFootballer		= null;
	public Scout.MobPlayer[]	eMobPlayer		= null;
	public Animator[]			eAnimator		= null;

	/// <summary>
	/// Seconds of m_time after which MAIN pauses all tweens and moves to TERM.
	/// </summary>
	public float				eTotalTime			= 5.5f;
	/// <summary>
	/// These two timings are compared against m_time; with the defaults the first rescale happens
	/// at 2.08 s and the second at 3.32 s.
	/// </summary>
	public float				eColorFullTiming	= 2.08f;
	public float				eColorHalfTiming	= 3.32f;

	/// <summary>
	/// Used directly as a color multiplier, and its reciprocal is AvatarHalfColorRatio; with the
	/// default 15, the reciprocal is about 0.0667. A value of 0 makes the reciprocal infinite.
	/// </summary>
	public float				eAvatarFallColorRatio	= 15.0f;

	public	GameObject			eTestData			= null;

	//--------------------------------------
	//	プライベート変数
	//--------------------------------------
	private	int									m_targetType			= 0;
	/// <summary>
	/// Target type selects the footballer or mob player branch in Init, initialize, procInit,
	/// procMain and SetActive; the value is passed to the footballer's Init.
	/// </summary>
	private	int									m_targetValue			= 1;

	/// <summary>
	/// Accumulated in every Update, IDLE included, and reset only by initialize.
	/// </summary>
	private	float								m_time					= 0.0f;
	private float								AvatarHalfColorRatio	{ get { return 1.0f / eAvatarFallColorRatio; } }

	private	State								m_state					= State.IDLE;

	/// <summary>
	/// Index into eAnimator, or -1 when no effect animator should be shown.
	/// </summary>
	private	int									m_effectNo				= ( int )Effect.NON;

	/// <summary>
	/// Allows SetActive(false) to delete the scene; Update sets it on every frame, as SuicidePermit
	/// does.
	/// </summary>
	private	bool								m_destroy				= false;
	private	bool								m_term					= false;

	/// <summary>
	/// One-shot guards so each timed color change runs only once per run; initialize clears them.
	/// </summary>
	private	bool								m_colorFullFlag			= false;
	private	bool								m_colorHalfFlag			= false;
	/// <summary>
	/// True only when procInit actually activated an effect animator, and it gates the shoes sound.
	/// </summary>
	private	bool								m_effectFlag			= false;

	//--------------------------------------
	//	動的SEの指定
	//--------------------------------------
	private readonly Sound.SE	SE_SHOES			= Sound.SE.ID_004;

	
	//--------------------------------------
	//	列挙型
	//--------------------------------------
	public	enum Effect
	{
		NON		= -1,

		NORMAL	= 0,
		SPECIAL	= 1,
	}

	private	enum State
	{
		IDLE = 0,
		INIT,
		MAIN,
		TERM,
	}

	//--------------------------------------
	//	パブリック呼び出し
	//--------------------------------------
	public IEnumerator Init( int target_type, int target_value, Effect effect = Effect.NON )
	{
		// Stores the target for the state methods, which only read it once the object is enabled.
		m_targetType	= target_type;
		m_targetValue	= target_value;

		m_effectNo		= ( int )Effect.NON;
		if ( effect != Effect.NON )
			m_effectNo	= ( int )effect;

		//--------------------------------------
		//	ライブガチャ排出人か、アイテム排出人か
		//--------------------------------------
		if ( GameConstantDataManager.IsExistInstance )
		{
			//--------------------------------------
			//	ライブガチャ排出人
			//--------------------------------------
			if ( ScoutScene.IsCategoryFootballer( m_targetType ) )
			{
				if ( eFootballer != null )
				{
					//----------------------------
					//	アバターのセットアップ
					//----------------------------
					if ( 0 < eFootballer.Length && eFootballer[ 0 ] != null )
					{
						// Footballer shoes texture is derived from the requested effect.
						Scout.Footballer.SHOES_TEX	shoes_tex	= ScoutDirectorController.SelectScoutEffectShoesTex( effect );

						// Only element 0 is built from data; the others receive a copy of its
						// avatar below.
						eFootballer[ 0 ].Init( m_targetValue, true, 0, null, shoes_tex, true );
					}

					//----------------------------
					//	アバターの複製
					//----------------------------
					yield return new WaitUntil( () => { return eFootballer[ 0 ].GetAvatar().IsBuiltModel; } );
					for ( int i = 1; i < eFootballer.Length; i++ )
					{
						if ( eFootballer[ i ] != null )
						{
							// Each remaining non-null footballer copies the avatar of element 0.
							eFootballer[ i ].CopyAvatar( eFootballer[ 0 ].GetAvatar() );
						}
					}
				}
			}
			//--------------------------------------
			//	アイテム排出人
			//--------------------------------------
			else
			if ( ScoutScene.IsCategoryItem( m_targetType ) )
			{
				if ( eMobPlayer != null )
				{
					//----------------------------
					//	アバターのセットアップ
					//----------------------------
					if ( 0 < eMobPlayer.Length && eMobPlayer[ 0 ] != null )
					{
						// Maps the effect to a shoes texture index: SPECIAL gives 2, NORMAL gives
						// 1, and NON gives 0.
						int	index	= effect == Effect.SPECIAL ? 2 : effect == Effect.NORMAL ? 1 : 0;

						eMobPlayer[ 0 ].Init( true, ( Scout.MobPlayer.SHOES_TEX )index, true );
					}

					//----------------------------
					//	アバターの複製
					//----------------------------
					yield return false;

					for ( int i = 1; i < eMobPlayer.Length; i++ )
					{
						if ( eMobPlayer[ i ] != null )
						{
							eMobPlayer[ i ].CopyModel( eMobPlayer[ 0 ].GetModel() );
						}
					}
				}
			}
		}

		//--------------------------------------
		//	不要となったキャラクターを抹消
		//--------------------------------------
		if ( eFootballer != null )
		{
			// Every character is hidden once setup ends; initialize shows the ones for the stored
			// type again when the object is enabled.
			for ( int i = 0; i < eFootballer.Length; i++ )
			{
				if ( eFootballer[ i ] != null )
				{
					eFootballer[ i ].gameObject.SetActive( false );
				}
			}
		}
		if ( eMobPlayer != null )
		{
			for ( int i = 0; i < eMobPlayer.Length; i++ )
			{
				if ( eMobPlayer[ i ] != null )
				{
					eMobPlayer[ i ].gameObject.SetActive( false );
				}
			}
		}
	}

	public bool IsEnd()
	{
		return m_term;
	}

	//--------------------------------------
	//	プライベート呼び出し
	//--------------------------------------
	private void Awake()
	{
		// Registers this object under SCOUT_DIRECTOR_A, the same name that SetActive later passes
		// to DeleteScene.
		SceneChanger.Instance.SetSceneObject( SceneChanger.SceneName.SCOUT_DIRECTOR_A, this );
		ActivateScene( false );

		//---------------------------
		// 削除
		//---------------------------
		if ( eTestData != null )
		{
			eTestData.SetActive( false );
		}

		if ( eMobPlayer != null )
		{
			for ( int i = 0; i < eMobPlayer.Length; i++ )
			{
				if ( eMobPlayer[ i ] != null )
				{
					// This calls MobPlayer's own SetActive, not the GameObject method used
					// elsewhere.
					eMobPlayer[ i ].SetActive( false );
				}
			}
		}
	}
	
	void Start ()
	{
	}
	
	void OnEnable()
	{
		// Each enable restarts the presentation from INIT with the time at zero.
		initialize();
	}

	public override void SetActive( bool active )
	{
		gameObject.SetActive( active );

		//--------------------------------------
		//	ライブガチャ排出人か、アイテム排出人か
		//--------------------------------------
		bool	footballer	= false;
		bool	mobplayer	= false;
		// Characters not matching the current type are forced inactive even when the scene itself
		// is activated.
		if ( GameConstantDataManager.IsExistInstance )
		{
			//--------------------------------------
			//	ライブガチャ排出人
			//--------------------------------------
			if ( ScoutScene.IsCategoryFootballer( m_targetType ) )
			{
				// Footballers use the category test, while mob players below use an equality test
				// on TargetTypeItem, so the two checks are independent.
				footballer	= active;
			}
			//--------------------------------------
			//	アイテム排出人
			//--------------------------------------
			if ( m_targetType == ScoutScene.TargetTypeItem )
			{
				mobplayer	= active;
			}
		}

		//--------------------------------------
		//	フットボーラー
		//--------------------------------------
		if ( eFootballer != null )
		{
			for ( int i = 0; i < eFootballer.Length; i++ )
			{
				if ( eFootballer[ i ] != null )
				{
					eFootballer[ i ].gameObject.SetActive( footballer );
				}
			}
		}
		//--------------------------------------
		//	モブプレイヤー
		//--------------------------------------
		if ( eMobPlayer != null )
		{
			for ( int i = 0; i < eMobPlayer.Length; i++ )
			{
				if ( eMobPlayer[ i ] != null )
				{
					eMobPlayer[ i ].gameObject.SetActive( mobplayer );
				}
			}
		}

		//--------------------------------------
		//	削除
		//--------------------------------------
		if ( !active && m_destroy )
		{
			// Coroutines are stopped first, so an Init still waiting on the avatar build does not
			// continue.
			base.StopAllCoroutines();
			
			m_destroy	= false;
			SceneChanger.Instance.DeleteScene( SceneChanger.SceneName.SCOUT_DIRECTOR_A );
		}
	}

	public void SuicidePermit()
	{
		m_destroy	= true;
	}
	
	void Update ()
	{
		m_time += Time.deltaTime;

		// Because this is set on every frame, any SetActive(false) after the first Update deletes
		// the scene.
		m_destroy	= true;
		
		switch ( m_state )
		{
			case State.IDLE :	break;
			
			// Each handler runs at most once per frame; a state change takes effect on the next
			// Update.
			case State.INIT :	procInit();		break;
			case State.MAIN :	procMain();		break;
			case State.TERM :	procTerm();		break;
		}
	}

	//--------------------------------------
	//	初期化
	//--------------------------------------
	private	void	initialize()
	{
		//----------------------------
		//	変数
		//----------------------------
		m_time			= 0.0f;
		// INIT makes the next Update run procInit.
		m_state			= State.INIT;

		m_term			= false;
		
		m_colorFullFlag	= false;
		m_colorHalfFlag	= false;
		m_effectFlag	= false;

		//--------------------------------------
		//	ライブガチャ排出人か、アイテム排出人か
		//--------------------------------------
		if ( GameConstantDataManager.IsExistInstance )
		{
			//--------------------------------------
			//	ライブガチャ排出人
			//--------------------------------------
			if ( ScoutScene.IsCategoryFootballer( m_targetType ) )
			{
				//	オブジェクトを有効にする
				if ( eFootballer != null )
				{
					for ( int i = 0; i < eFootballer.Length; i++ )
					{
						if ( eFootballer[ i ] != null )
						{
							eFootballer[ i ].gameObject.SetActive( true );
							// Scale is reset to 1.0 on each enable.
							eFootballer[ i ].ChangeScale( 1.0f );
						}
					}
				}
			}
			else
			//--------------------------------------
			//	アイテム排出人
			//--------------------------------------
			if ( m_targetType == ScoutScene.TargetTypeItem )
			{
				//	オブジェクトを有効にする
				if ( eMobPlayer != null )
				{
					for ( int i = 0; i < eMobPlayer.Length; i++ )
					{
						if ( eMobPlayer[ i ] != null )
						{
							eMobPlayer[ i ].gameObject.SetActive( true );
						}
					}
				}
			}
		}
	}

	//--------------------------------------
	//	INIT
	//--------------------------------------
	private void procInit()
	{
		//--------------------------------------
		//	エフェクト
		//--------------------------------------
		if ( eAnimator != null )
		{
			for ( int i = 0; i < eAnimator.Length; i++ )
			{
				if ( eAnimator[ i ] != null )
				{
					// All effect animators are hidden first, so at most one stays visible.
					eAnimator[ i ].gameObject.SetActive( false );
				}
			}
		}
		// NORMAL (0) shows eAnimator[0] and SPECIAL (1) shows eAnimator[1]; NON or an index past
		// the array end shows none.
		if ( m_effectNo != ( int )Effect.NON )
		{
			if ( eAnimator != null && m_effectNo < eAnimator.Length )
			{
				if ( m_effectNo < eAnimator.Length && eAnimator[ m_effectNo ] != null )
				{
					eAnimator[ m_effectNo ].gameObject.SetActive( true );
					m_effectFlag	= true;
				}
			}
		}

		//--------------------------------------
		//	ライブガチャ排出人か、アイテム排出人か
		//--------------------------------------
		if ( GameConstantDataManager.IsExistInstance )
		{
			//--------------------------------------
			//	ライブガチャ排出人
			//--------------------------------------
			if ( ScoutScene.IsCategoryFootballer( m_targetType ) )
			{
				if ( eFootballer != null )
				{
					for ( int i = 0; i < eFootballer.Length; i++ )
					{
						if ( eFootballer[ i ] != null )
						{
							GameObject	obj	= eFootballer[ i ].gameObject;
							// Starts the run with colors scaled by the reciprocal ratio; with the
							// default 15, a red of 0.6 becomes 0.04.
							setAvatarColor( ref obj, AvatarHalfColorRatio );
						}
					}
				}
			}
			//--------------------------------------
			//	アイテム排出人
			//--------------------------------------
			else
			if ( m_targetType == ScoutScene.TargetTypeItem )
			{
				if ( eMobPlayer != null )
				{
					for ( int i = 0; i < eMobPlayer.Length; i++ )
					{
						if ( eMobPlayer[ i ] != null )
						{
							GameObject	obj	= eMobPlayer[ i ].gameObject;
							setAvatarColor( ref obj, AvatarHalfColorRatio );
						}
					}
				}
			}
		}
		// INIT lasts a single frame.
		m_state	= State.MAIN;
	}

	//--------------------------------------
	//	MAIN
	//--------------------------------------
	private void procMain()
	{
		//	全て終了したとき
		if ( eTotalTime <= m_time )
		{
			// The end check runs before the color checks, so on the same frame the pending color
			// changes can still apply.
			allPause();
			m_state	= State.TERM;
		}

		//--------------------------------------
		//	ライブガチャ排出人か、アイテム排出人か
		//--------------------------------------
		if ( GameConstantDataManager.IsExistInstance )
		{
			//--------------------------------------
			//	ライブガチャ排出人
			//--------------------------------------
			if ( ScoutScene.IsCategoryFootballer( m_targetType ) )
			{
				if ( eFootballer != null )
				{
					//----------------------------
					//	アバター色が完全に落ちる
					//----------------------------
					if ( eColorFullTiming <= m_time && !m_colorFullFlag )
					{
						for ( int i = 0; i < eFootballer.Length; i++ )
						{
							if ( eFootballer[ i ] != null )
							{
								GameObject	obj	= eFootballer[ i ].gameObject;
								// setAvatarColor multiplies the current color, so the changes
								// compound: continuing the example, 0.04 times 15 gives 0.6 again.
								setAvatarColor( ref obj, eAvatarFallColorRatio );
							}
						}
						m_colorFullFlag	= true;

						if ( m_effectFlag )
						{
							// The shoes sound plays with the first color change only when an
							// effect animator is showing.
							Sound.Play( SE_SHOES );
						}
					}
					//----------------------------
					//	アバター色が半分に戻る
					//----------------------------
					if ( eColorHalfTiming <= m_time && !m_colorHalfFlag )
					{
						for ( int i = 0; i < eFootballer.Length; i++ )
						{
							if ( eFootballer[ i ] != null )
							{
								GameObject	obj	= eFootballer[ i ].gameObject;
								// Scales by the reciprocal again; 0.6 returns to 0.04.
								setAvatarColor( ref obj, AvatarHalfColorRatio );
							}
						}
						m_colorHalfFlag	= true;
					}
				}
			}
			//--------------------------------------
			//	アイテム排出人
			//--------------------------------------
			else
			if ( m_targetType == ScoutScene.TargetTypeItem )
			{
				if ( eMobPlayer != null )
				{
					//----------------------------
					//	アバター色が完全に落ちる
					//----------------------------
					if ( eColorFullTiming <= m_time && !m_colorFullFlag )
					{
						for ( int i = 0; i < eMobPlayer.Length; i++ )
						{
							if ( eMobPlayer[ i ] != null )
							{
								GameObject	obj	= eMobPlayer[ i ].gameObject;
								// The mob player branch repeats the footballer timings and color
								// factors on eMobPlayer.
								setAvatarColor( ref obj, eAvatarFallColorRatio );
							}
						}
						m_colorFullFlag	= true;

						if ( m_effectFlag )
						{
							Sound.Play( SE_SHOES );
						}
					}
					//----------------------------
					//	アバター色が半分に戻る
					//----------------------------
					if ( eColorHalfTiming <= m_time && !m_colorHalfFlag )
					{
						for ( int i = 0; i < eMobPlayer.Length; i++ )
						{
							if ( eMobPlayer[ i ] != null )
							{
								GameObject	obj	= eMobPlayer[ i ].gameObject;
								setAvatarColor( ref obj, AvatarHalfColorRatio );
							}
						}
						m_colorHalfFlag	= true;
					}
				}
			}
		}
	}

	//--------------------------------------
	//	TERM
	//--------------------------------------
	private void procTerm()
	{
		// IsEnd becomes true one frame after MAIN reaches eTotalTime; the state then stays IDLE
		// until the object is enabled again.
		m_term	= true;
		m_state	= State.IDLE;
	}

	//--------------------------------------
	//	全部一時停止
	//--------------------------------------
	private void allPause()
	{
		// Pauses each GameObject that carries an iTween component in this hierarchy; as Unity's
		// default GetComponentsInChildren does, it skips inactive objects.
		iTween[]	tweens	= gameObject.GetComponentsInChildren<iTween>();
		if ( tweens != null )
		{
			for ( int i = 0; i < tweens.Length; i++ )
			{
				if ( tweens[ i ] != null )
				{
					iTween.Pause( tweens[ i ].gameObject );
				}
			}
		}
	}

	//--------------------------------------
	//	アバター色の変更
	//--------------------------------------
	private void setAvatarColor( ref GameObject obj, float ratio )
	{
		// Scales the RGB of every material on each skinned mesh under obj and keeps alpha
		// unchanged; each call multiplies the current values, so results depend on earlier calls.
		SkinnedMeshRenderer[]	skins	= obj.GetComponentsInChildren<SkinnedMeshRenderer>();
		if ( skins != null )
		{
			for ( int i = 0; i < skins.Length; i++ )
			{
				if ( skins[ i ] != null )
				{
					// Renderer.materials gives this renderer its own material instances, so the
					// change does not alter the shared material assets.
					Material[]	materials	= skins[ i ].materials;
					for ( int j = 0; j < materials.Length; j++ )
					{
						if ( materials[ j ] != null )
						{
							float r = materials[ j ].color.r * ratio;
							float g = materials[ j ].color.g * ratio;
							float b = materials[ j ].color.b * ratio;
							float a = materials[ j ].color.a;
							materials[ j ].color	= new Color( r, g, b, a );
							
							// Materials using the hair shader also have their _EmissionColor
							// scaled by the same ratio, so emission dims together with the base
							// color.
							if ( materials[ j ].shader.name == PlayerAvatar.AvatarDefine.HAIR_SHADER_NAME )
							{
								Color	emission_color	= materials[ j ].GetColor( "_EmissionColor" );
								r	= emission_color.r * ratio;
								g	= emission_color.g * ratio;
								b	= emission_color.b * ratio;
								a	= emission_color.a;
								materials[ j ].SetColor( "_EmissionColor", new Color( r, g, b, a ) );
							}
						}
					}
				}
			}
		}
	}
}
