/*
 * Builds a championship result scene from inspector settings. On enable it loads save data and
 * master tables, then dresses each guild footballer in field and keeper uniforms. It also puts a
 * trophy on the first player when eRank is 1, gives every player a medal, and creates the stadium
 * with its fog and ambient light. Update then runs a small state machine: INIT, then MAIN waits
 * eTotalTime seconds and starts a fade-out, then FADE waits for the fader and pauses child tweens,
 * then TERM sets the flag IsEnd reports. OnDisable removes the stadium and this component only
 * once that flag is set.
 */
using UnityEngine;
using System;

public class EditChampionshipDefine
{
    [System.Serializable]
    // ユニフォーム情報
    public class UniformInfo
    {
        // "Shirt_ItemID"
        public int shirt_id;
        // "Shirt_ItemID_ColorID"
        public int shirt_color_id;
        // "Pants_ItemID"
        public int pants_id;
        // "Pants_ItemID_ColorID"
        public int pants_color_id;
        // "Socks_ItemID"
        public int socks_id;
        // "Socks_ItemID_ColorID"
        public int socks_color_id;
        // "Shoes_ItemID"
        public int shoes_id;
        // "Shoes_ItemID_ColorID"
        public int shoes_color_id;
        // "Gloves_ItemID"
        public int gloves_id;
        // "Gloves_ItemID_ColorID"
        public int gloves_color_id;
		// "Number_ItemID"
		public int number_id;

        /// <summary>
        /// Sets every field to 0, the same value an int field already has by default, so a new
        /// instance starts with all IDs at zero.
        /// </summary>
        public UniformInfo()
        {
            shirt_id = 0;
            shirt_color_id = 0;
            pants_id = 0;
            pants_color_id = 0;
            socks_id = 0;
            socks_color_id = 0;
            shoes_id = 0;
            shoes_color_id = 0;
            gloves_id = 0;
            gloves_color_id = 0;
            number_id = 0;
        }
    }

    /// <summary>
    /// 選手情報設定用の構造体です。
    /// </summary>
    /// <remarks>
    /// インスペクター上で設定できるよう、構造体として独立させます。
    /// </remarks>
    [Serializable]
    public struct FootballerInfo
    {
        // 選手ID
        public int footballer_id;

        // 背番号
        public int number;

        // フィールドプレイヤーか
        // true : フィールドプレイヤー、 false : キーパー
        public bool is_field_player;
    }
}

// 選手情報設定スクリプト。
public class EditChampionship_00_Scene : SceneBase
{
	/// <summary>
	/// 選手情報。インスペクタから直接編集できます。
	/// </summary>
	public EditChampionshipDefine.FootballerInfo[] eFootballer;

    #region フィールドプレイヤー用ユニフォーム

    // フィールドプレイヤー用Shirtのアイテム
    public int eFieldUniformShirtItemId;

    // フィールドプレイヤー用Pantsのアイテム
    public int eFieldUniformPantsItemId;

    // フィールドプレイヤー用Socksのアイテム
    public int eFieldUniformSocksItemId;

    // フィールドプレイヤー用Shoesのアイテム
    public int eFieldUniformShoesItemId;

    // フィールドプレイヤー用Glovesのアイテム
    public int eFieldUniformGlovesItemId;
    #endregion

    #region キーパー用ユニフォーム

    // キーパー用Shirtのアイテム
    public int eKeeperUniformShirtItemId;

    // キーパー用Pantsのアイテム
    public int eKeeperUniformPantsItemId;

    // キーパー用Socksのアイテム
    public int eKeeperUniformSocksItemId;

    // キーパー用Shoesのアイテム
    public int eKeeperUniformShoesItemId;

    // キーパー用Glovesのアイテム
    public int eKeeperUniformGlovesItemId;
    #endregion

    // 編集ユニフォーム
    public EditChampionshipDefine.UniformInfo eFieldUniform = new EditChampionshipDefine.UniformInfo();
    /// <summary>
    /// InitEdit reads only the color IDs and number_id from eFieldUniform and this object; the item
    /// IDs come from the separate e...ItemId fields, so the *_id fields here are not used for the
    /// avatar.
    /// </summary>
    public EditChampionshipDefine.UniformInfo eKeeperUniform = new EditChampionshipDefine.UniformInfo();

    // プレーヤー
    public AdvertisePlayerSetting[] ePlayers;

    // トロフィー
    public GameObject eTrophy;

    // メダル
    public GameObject[] eMedal;

    // ステジアム識別ID
    public int eStadiumId = 7;

    // 順位
    public int eRank = 1;

    // 編集終了までの時間（仮実装）
    public float eTotalTime = 10.0f;

	// ユニフォーム編集結果
	public UnionClient.Footballer[] eGuildPlayers;
	
    //---------------------------
    // 内部
    //---------------------------
	private float m_delta_time = 0.0f;
	/// <summary>
	/// Seconds since initialize reset it; Update adds to it every frame in every state, and
	/// proc_main compares it with eTotalTime.
	/// </summary>
	private float m_time = 0.0f;

	/// <summary>
	/// End relies on the declaration order, since it tests m_state &lt; MAIN; reordering members
	/// changes which states End sends to IDLE.
	/// </summary>
	private enum STATE
    {
		IDLE = 0,
		INIT,
		MAIN,
        FADE,
		TERM,
	}
	private STATE m_state = EditChampionship_00_Scene.STATE.IDLE;
	/// <summary>
	/// Set by proc_term or Finish and returned by IsEnd; OnDisable destroys the stadium and this
	/// component only when it is true.
	/// </summary>
	private bool m_term = false;

    #region シーン制御
    /// <summary>
    /// 編集ユニフォームの適用
    /// </summary>
    public void InitEdit()
    {
        // One field template and one keeper template are built and passed to every footballer's
        // Init, which also receives whether that player is a field player.
        UniformAvatarInfomation field = new UniformAvatarInfomation();
        field.player_type = PlayerAvatarType.FieldPlayer;
        field.shirt_id = this.eFieldUniformShirtItemId;
        field.shirt_color_id = this.eFieldUniform.shirt_color_id;
        field.pants_id = this.eFieldUniformPantsItemId;
        field.pants_color_id = this.eFieldUniform.pants_color_id;
        field.socks_id = this.eFieldUniformSocksItemId;
        field.socks_color_id = this.eFieldUniform.socks_color_id;
        field.shoes_id = this.eFieldUniformShoesItemId;
        field.shoes_color_id = this.eFieldUniform.shoes_color_id;
        field.gloves_id = this.eFieldUniformGlovesItemId;
        field.gloves_color_id = this.eFieldUniform.gloves_color_id;
		field.number_id = this.eFieldUniform.number_id;

        UniformAvatarInfomation keeper = new UniformAvatarInfomation();
        keeper.player_type = PlayerAvatarType.GoalKeeper;
        keeper.shirt_id = this.eKeeperUniformShirtItemId;
        keeper.shirt_color_id = this.eKeeperUniform.shirt_color_id;
        keeper.pants_id = this.eKeeperUniformPantsItemId;
        keeper.pants_color_id = this.eKeeperUniform.pants_color_id;
        keeper.socks_id = this.eKeeperUniformSocksItemId;
        keeper.socks_color_id = this.eKeeperUniform.socks_color_id;
        keeper.shoes_id = this.eKeeperUniformShoesItemId;
        keeper.shoes_color_id = this.eKeeperUniform.shoes_color_id;
        keeper.gloves_id = this.eKeeperUniformGlovesItemId;
        keeper.gloves_color_id = this.eKeeperUniform.gloves_color_id;
		keeper.number_id = this.eKeeperUniform.number_id;

		// プレーヤーの初期化
		for(int i=0; i<eGuildPlayers.Length; i++){
			// eFootballer is indexed in step with eGuildPlayers, so it needs at least as many
			// entries; when the footballer ID has no PcFootballerData record the lookup gives null
			// and Init is skipped for that player.
			UnionClient.Footballer guild = eGuildPlayers[i].GetComponent<UnionClient.Footballer>();
			PcFootballerData footballer = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(eFootballer[i].footballer_id);
			if(footballer != null ){
				guild.Init(field, keeper, eFootballer[i].footballer_id, eFootballer[i].number, eFootballer[i].is_field_player, null, null);
			}
		}

        // Indexed by eRank-1, so eRank must be 1 to 3: for example eRank 2 gives "TrophySilver",
        // the texture used for the medals.
        string[] filename = { "TrophyGold", "TrophySilver", "TrophyBronze" };
        // トロフィー
        if (this.eRank == 1) // 1位の場合にトロフィーを表示する
        {
            // トロフィーが付くボーンを取得
			GameObject bone = this.transform.Find("Debug Players/allmodels_Main/root/Upperbody/chest/R_shoulder/R_uparm/R_forearm/R_hand/trophy01").gameObject;
			// The trophy always goes to the first guild player; the "Debug Players" bone above is
			// a reference pose whose local offset is reused on that player's hand.
			UnionClient.Footballer footballer = eGuildPlayers[0].GetComponent<UnionClient.Footballer>();
            // ボーンに割り当て
            this.eTrophy.transform.parent = footballer.GetPlayer().transform.Find("PlayerAvatar/root/Upperbody/chest/R_shoulder/R_uparm/R_forearm/R_hand");
            this.eTrophy.transform.position = eTrophy.transform.parent.position;
            this.eTrophy.transform.rotation = eTrophy.transform.parent.rotation;
            // After parenting to the player's hand, the reference bone's local position and
            // rotation are copied, so the trophy sits in the hand as it does in the reference
            // model.
            this.eTrophy.transform.localPosition = bone.transform.localPosition;
            this.eTrophy.transform.localRotation = bone.transform.localRotation;
            // 公開
            this.eTrophy.SetActive(true);

            // テクスチャの差し替え
            this.eTrophy.GetComponent<MeshRenderer>().materials[0].mainTexture =
                Resources.Load("Scene/Championship/texture/" + filename[eRank-1]) as Texture;
        }
        else
        {
            // Any rank other than 1 hides the trophy; medals are still attached below.
            eTrophy.SetActive(false);
        }

		// Eleven names, one per player slot, so at most 11 guild players can get medals, and
		// eMedal needs an entry for each guild player.
		string[] iconBoneName = { "Main","Sub00","Sub01","Sub02","Sub03","Sub04","Sub05","Sub06","Sub07","Sub08","Sub09",};
		// メダル
		for(int i=0; i<this.eGuildPlayers.Length; i++){
			// For example i = 2 finds "Debug Players/allmodels_Sub01/root/Upperbody/chest/medal2"
			// as the reference pose for the third medal.
			GameObject bone = this.transform.Find("Debug Players/allmodels_"+iconBoneName[i]+"/root/Upperbody/chest/medal"+i.ToString()).gameObject;
			UnionClient.Footballer footballer = eGuildPlayers[i].GetComponent<UnionClient.Footballer>();
			this.eMedal[i].transform.parent = footballer.GetPlayer().transform.Find("PlayerAvatar/root/Upperbody/chest");
			this.eMedal[i].transform.position = this.eMedal[i].transform.parent.position;
			this.eMedal[i].transform.rotation = this.eMedal[i].transform.parent.rotation;
			this.eMedal[i].transform.localPosition = bone.transform.localPosition;
			this.eMedal[i].transform.localRotation = bone.transform.localRotation;
			// テクスチャの差し替え
			this.eMedal[i].GetComponent<MeshRenderer>().materials[0].mainTexture =
				Resources.Load("Scene/Championship/texture/" + filename[eRank-1]) as Texture;
		}



        // The stadium ID is passed by ref, so the fog and ambient light calls use whatever value
        // is stored in eStadiumId after the stadium call.
        StadiumManager.InstantiateStadium(ref this.eStadiumId);
        FogManager.mInstance.SetFogFromStadiumID(eStadiumId);
        AmbientLightManager.mInstance.SetAmbientLightFromStadiumID(eStadiumId);
    }

    /// <summary>
    /// 終了処理の開始
    /// </summary>
    public void End()
    {
		// Before MAIN (IDLE or INIT) it returns to IDLE without setting m_term; from MAIN, FADE or
		// TERM it goes to TERM, skipping any remaining wait, and the next Update sets m_term.
		if(m_state < STATE.MAIN){
			m_state = STATE.IDLE;
		}else{
			m_state = STATE.TERM;
		}
	}

    /// <summary>
    /// 終了しているか
    /// </summary>
    /// <returns></returns>
    public bool IsEnd()
    {
        return this.m_term;
    }
    #endregion

	//---------------------------
	// 外部
	//---------------------------

	// 有効に
	void OnEnable()
    {
		// Save data and master tables are loaded before InitEdit because it looks up
		// PcFootballerData; initialize runs last so the timer starts at zero once the scene is
		// built.
		SaveDataManager.Load();
		ReviewNetwork.GetInstance();

		GameStateManager.GetInstance();
		DataBase.ManagerBase<AssetBundleDataManager, AssetBundleData>.Instance.Load();
		DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Instance.Load();
		DataBase.ManagerBase<GuildItemsDataManager, GuildItemsData>.Instance.Load();
		DataBase.ManagerBase<ItemDataManager, ItemData>.Instance.Load();
		DataBase.ManagerBase<LanguageDataManager, LanguageData>.Instance.Load();
		DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Instance.Load();
		DataBase.ManagerBase<FootballerLevelDataManager, FootballerLevelData>.Instance.Load();
		DataBase.ManagerBase<RarityDataManager, RarityData>.Instance.Load();
		DataBase.ManagerBase<SkillDataManager, SkillData>.Instance.Load();
		
		this.InitEdit();


		this.initialize();
	}

	// 無効に
	void OnDisable()
    {
		this.term();


		// Disabling before the scene has finished leaves the stadium and this component in place.
		if(this.m_term){
			StadiumManager.DestroyStadium();
			GameObject.Destroy(this);
		}

	}
		
	void Update()
    {
		// The timer advances even in IDLE, so a later initialize must reset it before MAIN uses
		// it.
		this.m_delta_time = Time.deltaTime;
		m_time += m_delta_time;
		
		switch(m_state){
		case STATE.IDLE:
			break;
		case STATE.INIT:
			proc_init();
			break;
		case STATE.MAIN:
			proc_main();
			break;
        case STATE.FADE:
            proc_fade();
            break;
		case STATE.TERM:
			proc_term();
			break;
		}
	}

	// 初期化処理
	private void initialize()
    {

		this.m_delta_time = Time.deltaTime;
		this.m_time = 0;
		
		this.m_state = STATE.INIT;
		this.m_term = false;

		// The field object "Field 1" receives shadows and each ePlayers object is registered as a
		// caster.
		PlaneShadow.changeLight();
		PlaneShadow.setReceiver("Field 1");
		for(int i=0; i<ePlayers.Length; i++){
			AdvertisePlayerSetting player = ePlayers[i].GetComponent<AdvertisePlayerSetting>();
			PlaneShadow.setCaster(player.gameObject);
		}
	}
	
	// 終了処理
	private void term(){

	}
	
	// 初期化処理
	private void proc_init()
    {
		// INIT lasts a single frame before MAIN.
		this.m_state = STATE.MAIN;
	}

	// 本処理
	private void proc_main()
    {
        // With eTotalTime 10, the first frame where m_time reaches 10 starts the fade; without a
        // Fader the state still moves to FADE, which then finishes at once.
        if(this.m_time >= this.eTotalTime)
        {
            if (Fader.IsInstance)
            {
                Fader.Instance.FadeStart(Fader.Type.FADE_OUT);
            }

            this.m_state = STATE.FADE;
        }
	}

    private void proc_fade()
    {
        // Waits until the fade reports done; with no Fader instance it pauses tweens and moves to
        // TERM on the same frame.
        if (Fader.IsInstance)
        {
            if (!Fader.Instance.IsFade())
            {
                allPause();

                this.m_state = EditChampionship_00_Scene.STATE.TERM;
            }
        }
        else
        {
            allPause();

            this.m_state = EditChampionship_00_Scene.STATE.TERM;
        }
    }

	// 終了処理
	private void proc_term()
    {
		// Sets the end flag once and parks in IDLE, so Update does nothing further.
		this.m_term = true;
		this.m_state = STATE.IDLE;
	}

	// 一時停止
	private void allPause()
    {
		// Pauses the tweens on each child object that has an iTween component; null entries are
		// skipped.
		iTween [] tweens = base.gameObject.GetComponentsInChildren<iTween>();
		
		if (tweens != null)
		{
			for (int i = 0; i < tweens.Length; ++i)
			{
				if (tweens[i] != null)
				{
					iTween.Pause(tweens[i].gameObject);
				}
			}
		}	
	}

	// 終了
	public void Finish()
    {
		// Sets the end flag directly without changing m_state, so the state machine keeps running.
		m_term = true;
	}

}
