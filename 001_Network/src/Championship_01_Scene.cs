/*
 * Runs a championship ceremony scene. InitChamp (regular data) or InitChampGuild (guild data)
 * dresses the players, pins ranking medals to their chests, toggles confetti, builds the stadium
 * and fills in the board texts. Update then drives a small state machine on a timer. Enabling the
 * object resets the timer and enters INIT. The first unpaused frame fires the enter callback and
 * starts a fade-in. MAIN shows the board after eBoardInTime and moves to TERM after eTotalTime.
 * TERM sets the flag that IsEnd reports. Hiding the object destroys the stadium only once that
 * flag is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using A;

public class Championship_01_Scene : SceneBaseInMenuCommon
{
    // ==========================================
    //      列挙（Enumeration）.
    // ==========================================
    enum STATE
    {
        /// <summary>
        /// The declared order matters: End compares against MAIN, so IDLE and INIT count as not yet
        /// started.
        /// </summary>
        IDLE = 0,
        INIT,
        MAIN,
        TERM,

    }

    // ==========================================
    //      定数（Constant）.
    // ==========================================
    static readonly string BOARD_ANIM_IN  = "ChampionshipBoardIn";

    // ==========================================
    //      変数（Variable）.
    // ==========================================
    public AdvertisePlayerSetting[] ePlayers;
    /// <summary>
    /// Indexed in step with ePlayers or eGuildPlayers, so it needs at least as many entries as
    /// whichever player array is used.
    /// </summary>
    public GameObject[] eMedal;

    public UnionClient.Footballer[] eGuildPlayers;

    /// <summary>
    /// Both times are in seconds, measured by m_time from the last OnEnable, so INIT frames count
    /// toward them too.
    /// </summary>
    public float eTotalTime = 10.0f;
    public float eBoardInTime = 1.0f;

    public GameObject eBoardObj;
    public GameObject eCupNameObj;
    public GameObject eClubNameObj;
    public GameObject eEmblemObj;
    public Animator eBoardAnim;

    /// <summary>
    /// Optional local offset applied after a medal is snapped to its chest bone; when null, the
    /// medal sits exactly on the bone.
    /// </summary>
    public ChampionshipController.ChampPosRotData eMedalPosRot;

    private float m_delta_time;
    private float m_time;
    private STATE m_state = STATE.IDLE;
    /// <summary>
    /// Set by proc_term or Finish; read by IsEnd and by SetActive to decide whether the stadium is
    /// destroyed.
    /// </summary>
    private bool m_term = false;

    public bool IsPause{ get; set; }
    private Action mEnterCallback = null;

// ===========================================
// パブリック関数.
// ===========================================
#region PUBLIC_METHODS

    /// <summary>
    /// 戻った時のコールバック
    /// </summary>
    /// <param name="callback"></param>
    public void SetEnterCallback( Action callback ) { mEnterCallback = callback; }

    public void Awake()
    {
        // Registers this instance with SceneChanger before switching it off, so it can be reached
        // while inactive.
        SceneChanger.Instance.SetSceneObject( SceneChanger.SceneName.CHAMPIONSHIP_01, this );

        this.ActivateScene( false, false );
    }

    /// 終了時.
    public void OnApplicationQuit()
    {
        StadiumManager.DestroyStadium();
        Destroy( this );
    }

    public void OnEnable()
    {
        this.initialize();
    }

    public override void SetActive( bool active )
    {
        // The previous activeSelf is captured so the hide logic runs only on a real change from
        // shown to hidden, not on repeated calls.
        var prev_active = this.gameObject.activeSelf;
        this.gameObject.SetActive( active );
        if( prev_active != active)
        {
            // 非表示になった時
            if( false == active )
            {
                this.term();

                // シーン破棄
                if ( true == m_term )
                {
                    // The stadium is torn down only if the scene finished, either by reaching TERM
                    // or through Finish; hiding it mid-ceremony keeps the stadium.
                    StadiumManager.DestroyStadium();
                }
            }
        }
    }

    public void Update()
    {
        m_delta_time = Time.deltaTime;
        // A zero delta while paused freezes m_time, which stalls both the board timer and the end
        // timer.
        if( IsPause == true ) { m_delta_time = 0.0f; }

        m_time += m_delta_time;

        switch( m_state )
        {
          case STATE.IDLE:
            break;

          case STATE.INIT:
            this.proc_init();
            break;

          case STATE.MAIN:
            this.proc_main();
            break;

          case STATE.TERM:
            this.proc_term();
            break;
        }
    }
    public void InitChamp(int ranking, int[] pos_array, int stadium_id, string cup_name)
    {
		// With a null pos_array nothing is set up, including stadium and texts.
		if (pos_array != null) 
		{
			for (int i = 0; i < ePlayers.Length; i++) {
				var player = ePlayers [i];
				// pos_array needs at least ePlayers.Length entries; a value of 0 marks the
				// goalkeeper slot, and any other value a field slot.
				player.e_PositionIndex = pos_array [i];
				var isField = player.e_PositionIndex != 0;
				player.SetPlayer (0, GameStateManager.mUserData.mValue.field_uniform, isField);
			}

			// If the bundle fails to load, players keep whatever animator controllers they already
			// had; Rebind restarts each animator on its new controller.
			var ab = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal (ChampionshipController.ANIMATOR_ASSET_NAME);
			if (ab != null) {
				for (int i = 0; i < ePlayers.Length; i++) {
					var p = ePlayers [i];

					var anim = ab.LoadAsset<RuntimeAnimatorController> (p.e_AnimationName);
					var animator = ePlayers [i].GetComponent<Animator> ();
					if (anim != null && animator != null) {
						animator.runtimeAnimatorController = anim;
						animator.Rebind ();
					}
				}
			}

			// Each medal is parented to its player's chest bone and snapped to it. Its texture
			// comes from TROPHY_MEDAL_TEX_NAME[ranking - 1], so ranking must be 1 or more; ranking
			// 1 uses entry 0.
			for (int i = 0; i < ePlayers.Length; i++) {
				var p = ePlayers [i];
				eMedal [i].transform.parent = p.m_Player.transform.Find ("PlayerAvatar/root/Upperbody/chest");
				eMedal [i].transform.position = eMedal [i].transform.parent.position;
				eMedal [i].transform.rotation = eMedal [i].transform.parent.rotation;

				if(eMedalPosRot != null)
				{
					eMedal [i].transform.localPosition = eMedalPosRot.position;
					eMedal [i].transform.localRotation = eMedalPosRot.rotation;
				}

				(eMedal [i].GetComponent<MeshRenderer> ().materials [0]).mainTexture = Resources.Load ("Scene/Championship/texture/" + ChampionshipController.TROPHY_MEDAL_TEX_NAME [ranking - 1]) as Texture;
                
                Championship_00_Scene.SetFaceLookChampPlayer( p );
			}

			// Confetti is switched on only for first place and switched off for every other
			// ranking.
			bool isChampion = (ranking == 1);
			this.gameObject.transform.Find ("Effects/ConfettiEffect01").gameObject.SetActive (isChampion);
			this.gameObject.transform.Find ("Effects/ConfettiEffect02").gameObject.SetActive (isChampion);
			this.gameObject.transform.Find ("Effects/ConfettiEffect03").gameObject.SetActive (isChampion);

            // stadium_id is passed by ref, so fog and ambient light use the id as it stands after
            // InstantiateStadium.
            StadiumManager.InstantiateStadium(ref stadium_id);
            FogManager.mInstance.SetFogFromStadiumID( stadium_id );
            AmbientLightManager.mInstance.SetAmbientLightFromStadiumID( stadium_id );

			if (eCupNameObj != null) {
				// The cup name is inserted into a localized format string, unlike the guild
				// variant, which shows it raw.
				eCupNameObj.GetComponent<Text> ().text = CommonUtil.Format (TextDataManager.Change ("MSG_CUP3D_T_06"), cup_name);
			}

			var userData = GameStateManager.mUserData.mValue;
			if (eClubNameObj != null) {
				eClubNameObj.GetComponent<Text> ().text = CommonUtil.Format (TextDataManager.Change ("MSG_CUP3D_T_05"), userData.club_name);
			}

			if (eEmblemObj != null) {
				GameCommonManager.SetEmblemItemImage (eEmblemObj, userData.emblem_item_id.Value, true);
			}
         
			// The board starts hidden; proc_main reveals it once eBoardInTime has passed.
			if (eBoardObj != null) {
				eBoardObj.SetActive (false);
			}
		}
    }

    // ギルド戦の場合はギルド用のデータからのInit.
    public void InitChampGuild(
        int ranking
    ,   int[] pos_array
    ,   int stadium_id
    ,   string cup_name
    ,   FieldGuildUniformItems field_guild_uniform
    ,   KeeperGuildUniformItems keeper_guild_uniform
    )
    {
        if (pos_array != null) 
        {
            // Player identities come from the current main deck; if that deck has no data, players
            // and animators are left as they are, while the medals below are still set.
            var deck_num = GameStateManager.GetCurrentMainDeckNum();
            var deck_data = GameStateManager.GetTeamData( deck_num );
            if ( deck_data != null )
            {
                for (int i = 0; i < eGuildPlayers.Length; i++) 
                {
                    var footballer = eGuildPlayers [i];
                    // A nonzero pos_array value is a 1-based field slot, e.g. 3 selects
                    // fieldPlayers[2]; 0 selects the deck's goalkeeper.
                    var isField = pos_array [i] != 0;

                    // 選手ユニークID.
                    var unique_id = isField == true ? deck_data.fieldPlayers[ pos_array [i] -1 ] : deck_data.goalKeeper;
                    // 選手ID.
                    var player_id = GameStateManager.mOwnedFootballerData.mValue[ unique_id ].footballer_id;
                    // セット.
                    footballer.Init(
                        field_guild_uniform
                    ,   keeper_guild_uniform
                    ,   player_id
                    ,   isField 
                    ,   -1  //greatestTranscendencePoint
                    );
                }

                // アニメーションセット.
                var ab = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(ChampionshipController.ANIMATOR_ASSET_NAME);
                if (ab != null) 
                {
                    for (int i = 0; i < eGuildPlayers.Length; i++) 
                    {
                        // The animation name is read from the AdvertisePlayerSetting component on
                        // the same object as the footballer.
                        var p = eGuildPlayers[i].GetComponent<AdvertisePlayerSetting>();

                        var anim = ab.LoadAsset<RuntimeAnimatorController> (p.e_AnimationName);
                        var animator = eGuildPlayers[i].GetComponent<Animator> ();
                        if (anim != null && animator != null) {
                            animator.runtimeAnimatorController = anim;
                            animator.Rebind ();
                        }
                    }
                }
            }

            // メダルセット.
            for (int i = 0; i < eGuildPlayers.Length; i++) 
            {
                var p = eGuildPlayers [i];

                // メダルセット.
                eMedal [i].transform.parent = p.GetPlayer().transform.Find ("PlayerAvatar/root/Upperbody/chest");
                eMedal [i].transform.position = eMedal [i].transform.parent.position;
                eMedal [i].transform.rotation = eMedal [i].transform.parent.rotation;

                if(eMedalPosRot != null)
                {
                    eMedal [i].transform.localPosition = eMedalPosRot.position;
                    eMedal [i].transform.localRotation = eMedalPosRot.rotation;
                }

                eMedal [i].GetComponent<MeshRenderer> ().materials [0].mainTexture = 
                    Resources.Load<Texture>( 
                        "Scene/Championship/texture/" + ChampionshipController.TROPHY_MEDAL_TEX_NAME [ranking - 1]
                    );
                
                // 目を変える.
                p.GetPlayer().MakeFaceLook( PlayerAvatar.AvatarDefine.FaceLookType.SMILE, 0.0f, 0.0f );
            }

            // 紙吹雪エフェクトオンオフ.
			bool isChampion = (ranking == 1);
            // Each confetti object is looked up and toggled only if found, so a missing effect is
            // skipped.
            Transform effect_trans;
            effect_trans = this.gameObject.transform.Find ("Effects/ConfettiEffect01");
            if( null != effect_trans )
            {
                effect_trans.gameObject.SetActive (isChampion);
            }
            effect_trans = this.gameObject.transform.Find ("Effects/ConfettiEffect02");
            if( null != effect_trans )
            {
                effect_trans.gameObject.SetActive (isChampion);
            }
            effect_trans = this.gameObject.transform.Find ("Effects/ConfettiEffect03");
            if( null != effect_trans )
            {
                effect_trans.gameObject.SetActive (isChampion);
            }

            // スタジアム.
            StadiumManager.InstantiateStadium(ref stadium_id);
            FogManager.mInstance.SetFogFromStadiumID( stadium_id );
            AmbientLightManager.mInstance.SetAmbientLightFromStadiumID( stadium_id );

            if (eCupNameObj != null) {
                // Shown as given, without a format string.
                eCupNameObj.GetComponent<Text> ().text = cup_name;
            }

			var guild = UnionCupDataManager.GetInstance().mMessanger.mGuild;
			if (eClubNameObj != null) {
				// With no guild loaded, the club name text is cleared to empty.
				eClubNameObj.GetComponent<Text> ().text = guild != null ? guild.guild_name : string.Empty;
			}

			if (eEmblemObj != null && guild != null) {
				GuildItemsData itemData = GuildItemsDataManager.Get( guild.guild_emblem_guild_item_id );
                if( itemData != null )
                {
                    var sprite = itemData.LoadImage();
                    var result = GameCommonManager.ChangeImage( eEmblemObj, sprite, false );
				    // The emblem stays visible only when ChangeImage reports success.
				    eEmblemObj.SetActive (result);
                }
			}
         
			if (eBoardObj != null) {
				eBoardObj.SetActive (false);
			}
		}
    }

    public void End() 
    {
        // Ending before MAIN drops to IDLE without setting m_term, so IsEnd stays false. From MAIN
        // onward it goes to TERM, and the next Update sets m_term.
        if( m_state < STATE.MAIN )
        {
            m_state = STATE.IDLE;
        }
        else
        {
            m_state = STATE.TERM;
        }
    }

    public bool IsEnd()
    {
        // True once the scene reached TERM or Finish was called; reset by the next OnEnable.
        return m_term;
    }

#endregion

// ===========================================
// プライベート関数.
// ===========================================
#region PRIVATE_METHODS

    //==============================================
    /// 初期化.
    private void initialize()
    {
        // Runs on every OnEnable, so re-showing the scene restarts the timer and the state machine
        // from INIT.
        m_delta_time = Time.deltaTime;
        m_time = 0.0f;
        m_state = STATE.INIT;
        m_term = false;

		// Shadows are cast only by ePlayers onto the object named "Field 1"; eGuildPlayers are not
		// registered here.
		PlaneShadow.changeLight ();
		PlaneShadow.setReceiver ("Field 1");
		for(int i = 0; i < ePlayers.Length; i++) {
			var p = ePlayers[i];
			PlaneShadow.setCaster ( p.gameObject );
		}
    }
    
    //============================================== 
    /// 終了処理.
    private void term(){ }

    //==============================================
    /// 初期処理.
    private void proc_init()
    {
        // While paused, INIT waits, so the enter callback and fade-in are delayed until the pause
        // is lifted.
        if( IsPause == true ) { return; }

        if( mEnterCallback != null ) { mEnterCallback(); }

        m_state = STATE.MAIN;

        // スタジアムをフェードイン.
        Fader.Instance.FadeStart( Fader.Type.FADE_IN, 0.25f );
    }
        
    //==============================================
    /// メイン.
    private void proc_main()
    {       
        // 土台アニメ.
        if( m_time >= eBoardInTime && null != eBoardObj && false == eBoardObj.activeSelf )
        {
            // The activeSelf check makes this fire once. For example, with eBoardInTime 1 and
            // eTotalTime 10, the board appears about one second in and the scene ends about nine
            // seconds later.
            eBoardObj.SetActive( true );
            if( null != eBoardAnim )
            {
                CommonUtil.PlayFromStart( eBoardAnim, BOARD_ANIM_IN );
            }
        }

        // 終了判定.
        if( m_time >= eTotalTime ) 
        {
            // The scene ends on the next frame through proc_term, not here.
            m_state = STATE.TERM;
        }

    }

    //==============================================
    /// 終了
    private void proc_term()
    {
        // proc_term runs for a single frame, then the machine idles until the next OnEnable.
        m_term = true;
        m_state = STATE.IDLE;
    }

    //==============================================
    /// ポーズ
    private void allPause()
    {        
        // Pauses every iTween on this object and its children, skipping null entries.
        iTween[] iTweens = this.gameObject.GetComponentsInChildren<iTween>();
        if (iTweens != null) {
            for (int j = 0; j < iTweens.Length; j++) {
                if (iTweens [j] != null) {
                    iTween.Pause (iTweens [j].gameObject);
                }
            }
        }
    }
       
    /// <summary> シーンを(Fade完了時に)形式的に終了させる </summary>
    public void Finish()
    {
        // Only the flag is set; m_state is left unchanged, so the state machine keeps running.
        m_term = true;
    }
#endregion

}
