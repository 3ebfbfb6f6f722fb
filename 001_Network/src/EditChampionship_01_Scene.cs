/*
 * Runs a championship result scene. On enable it loads the game data tables, dresses the club's
 * footballers in the field and keeper uniforms, attaches rank medals to their chests, builds the
 * stadium with its fog and ambient light, and fills in the cup name, club name and emblem. A
 * per-frame state machine then fades in, shows the board with its animation once eBoardInTime has
 * passed, and moves to termination at eTotalTime, after which IsEnd reports true. End and Finish
 * let callers cut the sequence short. Disabling the component after termination destroys the
 * stadium and the component.
 */
using UnityEngine;
using UnionClient;
using UnityEngine.UI;

public class EditChampionship_01_Scene : SceneBase
{
	public	EditChampionshipDefine.UniformInfo	eFieldUniform			= new EditChampionshipDefine.UniformInfo();
	public	EditChampionshipDefine.UniformInfo	eKeeperUniform			= new EditChampionshipDefine.UniformInfo();
	public	EditChampionshipDefine.FootballerInfo[]	eFootballer;
	public	int					eFieldUniformShirtItemId;
	public	int					eFieldUniformPantsItemId;
	public	int					eFieldUniformSocksItemId;
	public	int					eFieldUniformShoesItemId;
	public	int					eFieldUniformGlovesItemId;
	public	int					eKeeperUniformShirtItemId;
	public	int					eKeeperUniformPantsItemId;
	public	int					eKeeperUniformSocksItemId;
	public	int					eKeeperUniformShoesItemId;
	public	int					eKeeperUniformGlovesItemId;
	public	AdvertisePlayerSetting[]	ePlayers;
	public	int					eStadiumId				= 7;
	public	int					eRank					= 1;
	public	string				eClubName				= string.Empty;
	public	string				eCupName				= string.Empty;
	public	int					eEmblemItemId			= 60001;
	public	GameObject[]		eMedal;
	public	Footballer[]		eGuildPlayers;
	public	float				eTotalTime				= 10.0f;
	public float                eBoardInTime = 1.0f;
	public GameObject           eBoardObj   = null;
	public GameObject eCupNameObj = null;
	public GameObject eClubNameObj = null;
	public GameObject eEmblemObj = null;
	public Animator eBoardAnim = null;

	private	float						m_delta_time;
	private	float						m_time;
	private STATE				m_state;
	private	bool						m_term;


	/// <summary>
	/// Precondition: eFootballer and eMedal need at least as many entries as eGuildPlayers.
	/// eGuildPlayers can hold at most 11 entries because of the transform-name table below, and
	/// eRank must be 1 to 3 to pick a medal texture.
	/// </summary>
	public void InitEdit()
	{
		// Item ids come from the separate ItemId fields, while colors and the number come from the
		// UniformInfo, so both must be set for each part.
		UniformAvatarInfomation field_uai = new UniformAvatarInfomation();
		field_uai.player_type		= PlayerAvatarType.FieldPlayer;
		field_uai.shirt_id			= eFieldUniformShirtItemId;
		field_uai.shirt_color_id	= eFieldUniform.shirt_color_id;
		field_uai.pants_id			= eFieldUniformPantsItemId;
		field_uai.pants_color_id	= eFieldUniform.pants_color_id;
		field_uai.socks_id			= eFieldUniformSocksItemId;
		field_uai.socks_color_id	= eFieldUniform.socks_color_id;
		field_uai.shoes_id			= eFieldUniformShoesItemId;
		field_uai.shoes_color_id	= eFieldUniform.shoes_color_id;
		field_uai.gloves_id			= eFieldUniformGlovesItemId;
		field_uai.gloves_color_id	= eFieldUniform.gloves_color_id;
		field_uai.number_id			= eFieldUniform.number_id;

		UniformAvatarInfomation keeper_uai = new UniformAvatarInfomation();
		keeper_uai.player_type		= PlayerAvatarType.GoalKeeper;
		keeper_uai.shirt_id			= eKeeperUniformShirtItemId;
		keeper_uai.shirt_color_id	= eKeeperUniform.shirt_color_id;
		keeper_uai.pants_id			= eKeeperUniformPantsItemId;
		keeper_uai.pants_color_id	= eKeeperUniform.pants_color_id;
		keeper_uai.socks_id			= eKeeperUniformSocksItemId;
		keeper_uai.socks_color_id	= eKeeperUniform.socks_color_id;
		keeper_uai.shoes_id			= eKeeperUniformShoesItemId;
		keeper_uai.shoes_color_id	= eKeeperUniform.shoes_color_id;
		keeper_uai.gloves_id		= eKeeperUniformGlovesItemId;
		keeper_uai.gloves_color_id	= eKeeperUniform.gloves_color_id;
		keeper_uai.number_id		= eKeeperUniform.number_id;

		for( int i = 0; i < eGuildPlayers.Length; i ++ )
		{
			Footballer fb = eGuildPlayers[ i ].GetComponent< Footballer >();
			// A footballer is initialized only when its id is found in PcFootballerDataManager,
			// which OnEnable loads before calling this method.
			PcFootballerData pfd = PcFootballerDataManager.Get( eFootballer[ i ].footballer_id );
			if( pfd != null )
			{
				fb.Init(
					field_uai,
					keeper_uai,
					eFootballer[ i ].footballer_id,
					eFootballer[ i ].number,
					eFootballer[ i ].is_field_player,
					null,
					null
				);
			}
		}
		string[] medal_tex_name = new string[]{ "TrophyGold", "TrophySilver", "TrophyBronze" };
		string[] AnimTransformName = new string[]{ "Main", "Sub00", "Sub01", "Sub02", "Sub03", "Sub04", "Sub05", "Sub06", "Sub07", "Sub08", "Sub09" };
		for( int i = 0; i < eGuildPlayers.Length; i ++ )
		{
			// Each medal's local pose is copied from a marker named medal{i} under the i-th debug
			// model; for example, index 1 uses allmodels_Sub00 and medal1.
			GameObject obj = transform.Find("Debug Players/allmodels_"+AnimTransformName[i]+"/root/Upperbody/chest/medal"+i).gameObject;
			Footballer fb = eGuildPlayers[ i ].GetComponent< Footballer >();
			
			eMedal[i].transform.parent = fb.GetPlayer().transform.Find("PlayerAvatar/root/Upperbody/chest");
			// The world snap is overridden by the local position and rotation set below, which
			// give the final pose relative to the chest bone.
			eMedal[i].transform.position = eMedal[i].transform.parent.position;
			eMedal[i].transform.rotation = eMedal[i].transform.parent.rotation;
			
			eMedal[i].transform.localPosition = obj.transform.localPosition;
			eMedal[i].transform.localRotation = obj.transform.localRotation;
			
			// Rank 1 loads TrophyGold, rank 2 TrophySilver and rank 3 TrophyBronze.
			eMedal[i].GetComponent<MeshRenderer>().materials[0].mainTexture = Resources.Load( "Scene/Championship/texture/"+medal_tex_name[eRank-1] ) as Texture;
		}
		// Confetti runs only for a first-place finish.
		bool active = eRank == 1 ? true : false;
		transform.Find("ConfettiEffect01").gameObject.SetActive( active );
		transform.Find("ConfettiEffect02").gameObject.SetActive( active );
		transform.Find("ConfettiEffect03").gameObject.SetActive( active );
		
		StadiumManager.DestroyStadium();
		// The id is passed by ref, so the fog and ambient light below use whatever value the
		// instantiation leaves in eStadiumId.
		StadiumManager.InstantiateStadium(ref eStadiumId );
		
		FogManager.mInstance.SetFogFromStadiumID(eStadiumId);
		AmbientLightManager.mInstance.SetAmbientLightFromStadiumID(eStadiumId);

        if (eCupNameObj != null)
        {
            eCupNameObj.GetComponent<Text>().text = eCupName;
        }

        if (eClubNameObj != null)
        {
            eClubNameObj.GetComponent<Text>().text = eClubName;
        }

        if(eEmblemObj != null)
        {
            GameCommonManager.SetEmblemItemImage(eEmblemObj, eEmblemItemId, true);
        }

        if (eBoardObj != null)
        {
            // The board starts hidden so that proc_main can reveal it and play its animation once.
            eBoardObj.SetActive(false);
        }

    }


	// 終了
	public void End()
	{
		// The comparison depends on the declaration order of STATE. Ending from IDLE or INIT goes
		// straight to IDLE without setting m_term, so IsEnd stays false. Ending from MAIN or TERM
		// passes through proc_term, which sets it.
		if( m_state < STATE.MAIN )
		{
			m_state = STATE.IDLE;
		}
		else
		{
			m_state = STATE.TERM;
		}
	}
	
	// ゲーム終了確認
	public bool IsEnd()
	{
		return m_term;
	}
	
	private void OnApplicationQuit()
	{
		Destroy( this );
	}
	
	private void OnEnable()
	{
		// All data tables are loaded before InitEdit, whose footballer lookups need them;
		// initialize then resets the state machine to INIT.
		SaveDataManager.Load();

        AppearanceSituationDataManager.Instance.Preserve();
        GameStateManager.GetInstance();
        AssetBundleDataManager.Instance.Load(-1);
        GameConstantDataManager.Instance.Load(-1);
        GuildItemsDataManager.Instance.Load(-1);
        ItemDataManager.Instance.Load(-1);
        LanguageDataManager.Instance.Load(-1);
        PcFootballerDataManager.Instance.Load(-1);
        FootballerLevelDataManager.Instance.Load(-1);
        RarityDataManager.Instance.Load(-1);
        SkillDataManager.Instance.Load(-1);

        InitEdit();
        initialize();
    }
	
	private void OnDisable()
	{
		term();
		
		// The stadium and component are torn down only after the sequence has terminated;
		// disabling mid-sequence leaves them in place.
		if( m_term )
		{
			StadiumManager.DestroyStadium();

			Destroy( this );
		}
	}
	
	private void Update()
	{
		m_delta_time = Time.deltaTime;
		// m_time keeps growing in every state, including IDLE, and only initialize resets it.
		m_time += m_delta_time;
		
		switch( m_state )
		{
		case STATE.IDLE:
			{
				break;
			}
			
		case STATE.INIT:
			{
				proc_init();
				break;
			}
			
		case STATE.MAIN:
			{
				proc_main();
				break;
			}
			
		case STATE.TERM:
			{
				proc_term();
				break;
			}
		}
	}
	
	private void initialize()
	{
		m_delta_time			= Time.deltaTime;
		m_time					= 0.0f;
		m_state					= STATE.INIT;
		m_term					= false;
		PlaneShadow.changeLight();
		
		PlaneShadow.setReceiver( "Field 1" );
		// Each ePlayers entry's own GameObject is registered as a shadow caster onto the object
		// named Field 1.
		for( int i = 0; i < ePlayers.Length; i ++ )
		{
			AdvertisePlayerSetting aps = ePlayers[ i ].GetComponent< AdvertisePlayerSetting >();
			PlaneShadow.setCaster( aps.gameObject);
		}
		
		
	}

	private void term()
	{
	}

	private void proc_init()
	{
		// INIT lasts one frame: the first Update switches to MAIN and starts a 0.25-second
		// fade-in.
		m_state = STATE.MAIN;

        Fader.Instance.FadeStart( Fader.Type.FADE_IN, 0.25f, false);
    }
	
	private static readonly	string BOARD_ANIM_IN = "ChampionshipBoardIn";

	private void proc_main()
	{

		// With the defaults of 1 and 10 seconds, the board appears on the first frame at or past 1
		// second, and the scene enters TERM at 10.
		if (m_time >= eBoardInTime)
		{
			if (eBoardObj != null)
			{
				// The activeSelf check makes the reveal and the animation happen once, since the
				// board stays active afterwards.
				if (!eBoardObj.activeSelf)
				{
					eBoardObj.SetActive(true);

					if (eBoardAnim != null)
					{
						eBoardAnim.Play(BOARD_ANIM_IN);
					}
				}
			}
		}

		if( m_time >= eTotalTime )
		{
			m_state = STATE.TERM;
		}
	}
	
	
	private void proc_term()
	{
		// Setting m_term and returning to IDLE makes IsEnd true and stops further state
		// processing.
		m_term = true;
		m_state = STATE.IDLE;
	}
	
	private void allPause()
	{
		iTween[] childTween = base.gameObject.GetComponentsInChildren<iTween>();
		if ( childTween != null ) {
			for ( int i = 0; i < childTween.Length; i++ )
			{
				if ( childTween[i] != null )
				{
					iTween.Pause(childTween[i].gameObject);
				}
			}
		}
	}
	
	public void Finish()
	{
		// Finish marks the scene as ended without changing m_state, so the timed sequence keeps
		// running.
		m_term = true;
	}

	/// <summary>
	/// The order of these values matters, since End compares states with &lt;.
	/// </summary>
	private enum STATE
	{
		IDLE,
		INIT,
		MAIN,
		TERM,
	}
}
