/*
 * Plays a three-block cut-in that reveals a training result, driven frame by frame from Update
 * through a small step machine. Awake writes the name caption, builds a five-slot step order from
 * the shared cut-in pattern and picks what the left, center and right blocks show, drawing random
 * miss symbols or a decoy block when needed. A block enters when its Animators are enabled, and
 * the step advances only after that block's AnimationControler reports m_IsFinish. Four-entry
 * patterns replay one block and swap its picture to mSecondPattern, and NEXT_SCENE waits one
 * second before asking EntireTraining to move on.
 */
using UnityEngine;
using UnityEngine.UI;

//============================================================================; 
//カットイン演出
//============================================================================; 
public class EntireTrainingCutinScene : EntireTrainingBaseScene
{
/*----------------------------------------------------------------------------*
 *	列挙体
 *----------------------------------------------------------------------------*/
	//チームのブロック
	//内部データ番号と違うので注意
	enum ZUGARA
	{
		/// <summary>
		/// Values double as indices into every three-slot per-block array here (mZugaraPlayerNo,
		/// mPlayerAnim, mPlayerZugara, mTexturePattern, eRenderTextureList) and as the ePlayer
		/// column through i % 3, so LEFT, CENTER and RIGHT must stay 0, 1 and 2.
		/// </summary>
		LEFT = 0,
		CENTER,
		RIGHT,

		NUM,
	}

		/// <summary>
		/// Each value indexes mTextureName and mCenterColor, so both arrays must list their entries
		/// in this same order.
		/// </summary>
		enum COLOR_TYPE
		{
		Red = 0,
		Blue,
		Green,
		Yellow,
		Normal,

		NUM,
		}

	/// <summary>
	/// Number of background images per block; it sizes the three water arrays and bounds the loop
	/// in SetWaterColor.
	/// </summary>
	static int WATER_NUM = 2;

	/// <summary>
	/// Resources paths loaded by SetWaterColor, one per COLOR_TYPE in the same order.
	/// </summary>
	public static string[] mTextureName = new string[]
	{
		"Scene/EntireTrainingscene/BaseRed",
		"Scene/EntireTrainingscene/BaseBlue",
		"Scene/EntireTrainingscene/BaseGreen",
		"Scene/EntireTrainingscene/BaseYellow",
		"Scene/EntireTrainingscene/BaseNormal",
	};

	/// <summary>
	/// Colors listed in COLOR_TYPE order, written as 0-255 channel values divided by 255 so each
	/// component lies in 0..1.
	/// </summary>
	public static UnityEngine.Color[] mCenterColor = new UnityEngine.Color[]
	{
		new UnityEngine.Color(200.0f / 255.0f, 130.0f / 255.0f, 20.0f / 255.0f), 		//Red
		new UnityEngine.Color(100.0f / 255.0f, 70.0f / 255.0f, 255.0f / 255.0f), 		//Blue
		new UnityEngine.Color(0, 160.0f / 255.0f, 0), 										//Green
		new UnityEngine.Color(255.0f / 255.0f, 180.0f / 255.0f, 0), 						//Yellow	
		new UnityEngine.Color(100.0f / 255.0f, 200.0f / 255.0f, 255.0f / 255.0f), 		//Normal
	};

	//ハズレストップ判定ブロック
	enum HAZURE_STOP_PATTERN
	{
		/// <summary>
		/// Letters show which blocks share a miss symbol, read left, center, right: A_B_C has all
		/// three differ, A_A_B makes left equal center, and A_B_A makes left equal right.
		/// </summary>
		A_B_C = 0,
		A_A_B,
		A_B_A,
	}

	//進行状況　ステップ進行用
	enum STEP
	{
		/// <summary>
		/// Each *_INIT step starts a block's animations in one frame and hands over to its paired
		/// step, which polls for completion; WAIT only fetches the first entry of mStepTbl, and END
		/// idles.
		/// </summary>
		WAIT = 0,

		//左から出てくる
		LEFT_IN_INIT,
		LEFT_IN,

		//右から出てくる
		RIGHT_IN_INIT,
		RIGHT_IN,

		//中央から出てくる
		CENTER_IN_INIT,
		CENTER_IN,

		//2回表示１
		RIGHT_2ND_IN_INIT,
		RIGHT_2ND_IN,

		//2回表示２
		CENTER_2ND_IN_INIT,
		CENTER_2ND_IN,
	
		//次のシーンへ
		NEXT_SCENE,

		//終了
		END,
	}
/*----------------------------------------------------------------------------*
 *	プライベート変数
 *----------------------------------------------------------------------------*/
	//残りタイマー
	float m_timer;
	/// <summary>
	/// Pause before a second entry replays its block, counted down in the *_2ND_IN steps while
	/// m_timer holds the short delay before the picture swap.
	/// </summary>
	float m_ReInTimerWait;

	//左
	public RawImage 	eLeftImage;					//左ブロック画像 
	/// <summary>
	/// Every block Animator and camera Animator is disabled in Start and enabled only when that
	/// block's step begins, so nothing plays before its turn.
	/// </summary>
	public Animator		eLeftAnim;					//左ブロックアニメ
	public AnimationControler	eLeftAnimCtrl;				//左アニメコントローラー

	public Animator		eLeftCameraAnim;				//左カメラアニメ
	/// <summary>
	/// Two background images per block; SetWaterColor sets their texture from the block's color and
	/// terminate clears them.
	/// </summary>
	public RawImage[]	eLeftWater = new RawImage[WATER_NUM];//左ブロック背景
	//中央
	public RawImage		eCenterImage;				//中央ブロック画像 
	public Animator		eCenterAnim;				//中央ブロックアニメ
	public AnimationControler	eCenterAnimCtrl;				//中央アニメコントローラー

	public Animator		eCenterCameraAnim;				//中央カメラアニメ
	public RawImage[]	eCenterWater = new RawImage[WATER_NUM];//中央ブロック背景
	//右
	public RawImage		eRightImage;				//右ブロック 
	public Animator		eRightAnim;					//右ブロックアニメ
	public AnimationControler	eRightAnimCtrl;				//右アニメコントローラー

	public Animator		eRightCameraAnim;				//右カメラアニメ
	public RawImage[]	eRightWater = new RawImage[WATER_NUM];//右ブロック背景
	//フラッシュ
	public Animator		eFlashAnim;					//フラッシュアニメ

	//リーチ
	public Animator		eChanceAnim;				//チャンスアニメ
	public RawImage    	eEntireTelop;				//チャンスアニメ画像

	//結果発表者名
	bool				mIsReach = false;			//リーチか否か
	/// <summary>
	/// Kept inactive from Start until a winning result that has a name caption (FW, MF, DF, GK or
	/// FOOTBALLER_EXPERIENCE) reaches its final step.
	/// </summary>
	public Animator		eShowingNameAnim;			//名前を表示するArimator
	public Text			eShowingText;				//名前表示用テキスト

	//テクスチャリスト
	public Texture[]	eTextureList = new Texture[10];///<結果用テクスチャリスト

	//止まるパターンを保存
	private int[]	mZugaraPlayerNo = new int[3];
	/// <summary>
	/// Entry order filled by SetCutinPattern; Update reads the slot at mStepNo and then increments
	/// mStepNo, so WAIT takes slot 0 and each finished entry takes the next slot.
	/// </summary>
	private STEP[] mStepTbl = new STEP[5];
	private STEP mStep;
	private int mStepNo = 0;//!< 現在の演出
	/// <summary>
	/// Player Animator shown in each block, stored and disabled by SetTexture so the figure stays
	/// still until the block's *_INIT step enables it.
	/// </summary>
	private Animator[] mPlayerAnim = new Animator[3];//!< 選手のアニメーション

	/// <summary>
	/// One render target per block; SetTexture puts the block's entry on its RawImage for position
	/// and footballer results.
	/// </summary>
	public UnityEngine.RenderTexture[]	eRenderTextureList = new RenderTexture[3];

	/// <summary>
	/// Fifteen player slots: a position result at a block uses slot (pattern - 1) * 3 + block, and
	/// footballer results use RESERVE_OFFSET + block, that is 12, 13 or 14.
	/// </summary>
	public EntireTrainingPlayer[]	ePlayer = new EntireTrainingPlayer[PLAYER_ATARI_NUM];
	/// <summary>
	/// The ePlayer slot currently active in each block, whose SetAnimationStart is called when that
	/// block enters.
	/// </summary>
	private EntireTrainingPlayer[]	mPlayerZugara = new EntireTrainingPlayer[3];

	/// <summary>
	/// Symbol number per block, written by the win branch of SetTexturePattern.
	/// </summary>
	private int[] mTexturePattern = new int[3];

	//リスタート時の上書きデータ用
	private int mSecondPattern = -1;

	/// <summary>
	/// Deactivated in Awake when it is assigned.
	/// </summary>
	public GameObject eDisableObject;	//無効にするオブジェクト

	//セーフエリア用の子
	public Canvas   eCanvasObject;
	/// <summary>
	/// Must be at least RESERVE_OFFSET + 3 so the three reserve slots 12 to 14 exist in ePlayer.
	/// </summary>
	private static readonly int PLAYER_ATARI_NUM = 15;
	/// <summary>
	/// First of the three reserve slots that show the user's own footballer, one per block.
	/// </summary>
	private static readonly int RESERVE_OFFSET = 12;

    #region filterData
    /// <summary>
    /// Sprite references here are cleared in terminate.
    /// </summary>
    public UnityEngine.UI.Image[] e_MaskImage;
    public UnityEngine.UI.Image[] e_MaskFrameImage;
    #endregion

    /*----------------------------------------------------------------------------*
	 *	コード
	 *----------------------------------------------------------------------------*/
    void Awake()
	{
		// Registers this scene with SceneChanger, hides it and publishes its GameObject in
		// EntireTraining.sceneObject before Start runs. It then writes the caption for the result
		// patterns that have one, leaving eShowingText untouched for the rest, and fixes the step
		// order and each block's picture from the shared cutinPattern and resultPattern.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CUTIN, this);
		ActivateScene(false, false);

		//自身をグローバルなデータへ記録
		EntireTraining.GetInstance().sceneObject[(int)SceneChanger.SceneName.CUTIN] = this.gameObject;

		//無効にするオブジェクトを非アクティブ
		if (eDisableObject != null)
		{
			eDisableObject.SetActive(false);
		}

		switch(EntireTraining.GetInstance().resultPattern)
		{
		case EntireTraining.ResultPattern.FW :
			eShowingText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_POSITIONEFFECT").Fmt(TextDataManager.Change("MSG_COMMON_T_POSITION1"));
			break;
		case EntireTraining.ResultPattern.MF :
			eShowingText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_POSITIONEFFECT").Fmt(TextDataManager.Change("MSG_COMMON_T_POSITION2"));
			break;
		case EntireTraining.ResultPattern.DF :
			eShowingText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_POSITIONEFFECT").Fmt(TextDataManager.Change("MSG_COMMON_T_POSITION3"));
			break;
		case EntireTraining.ResultPattern.GK :
			eShowingText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_POSITIONEFFECT").Fmt(TextDataManager.Change("MSG_COMMON_T_POSITION4"));
			break;

		case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE :
			{
				// The caption uses the name and playing_year of the footballer in
				// mSlotUserFootballerId, the same id the win branch of SetTexturePattern places in
				// all three blocks.
				int footballerID = EntireTraining.GetInstance().mSlotUserFootballerId;
				//派生選手設定
				CommonFootballerData data = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(footballerID);
				eShowingText.text = TextDataManager.Change("MSG_COMMON_T_PLAYERNAME").Fmt(data.name, data.playing_year);
			}
			break;
		}

		//パターンセット
		SetCutinPattern(EntireTraining.GetInstance().cutinPattern);
		// SetTexturePattern reads EntireTraining cutinPattern again for its reach check, which
		// matches the value passed here.
		SetTexturePattern(EntireTraining.GetInstance().resultPattern, EntireTraining.GetInstance().cutinPattern);
	}

	/// <summary>
	/// Disables every Animator so Update can start each one explicitly, hides the name animation,
	/// chance telop and explanation telop, and turns the canvas on. The 3.0 written to m_timer is
	/// replaced with 1.0 whenever a block finishes, which happens before NEXT_SCENE reads it in
	/// every order SetCutinPattern builds.
	/// </summary>
	void Start () 
	{
		mScene = SceneChanger.SceneName.CUTIN;

		m_timer = 3.0f;

		//Animatorを制御可能にする
		eLeftAnim.enabled = false;
		eLeftCameraAnim.enabled = false;

		eCenterAnim.enabled = false;
		eCenterCameraAnim.enabled = false;

		eRightAnim.enabled = false;
		eRightCameraAnim.enabled = false;

		eFlashAnim.enabled = false;

		eShowingNameAnim.enabled = false;
		eShowingNameAnim.gameObject.SetActive(false);//立ち絵が表示されるので、最初非表示にする

		if(eCanvasObject != null)
		{
			if(eCanvasObject.enabled == false)
				eCanvasObject.enabled = true;
		}

		if(eChanceAnim != null)
		{
			eChanceAnim.gameObject.SetActive(false);
			eChanceAnim.enabled = false;
		}

		if(e_ExplantionTelop != null)
		{
			e_ExplantionTelop.gameObject.SetActive(false);
		}

	}

	//カットインパターン設定
	void SetCutinPattern(EntireTraining.CutinPattern pattern)
	{
		// Restarts from slot 0 and writes all five slots; three-entry orders pad slots 3 and 4
		// with NEXT_SCENE, while the two four-entry orders put the replay in slot 3 and end at
		// slot 4. Trace for L_C_R_R: WAIT takes LEFT (mStepNo 1), then CENTER (2), RIGHT (3),
		// RIGHT_2ND (4), NEXT_SCENE (5).
		mStepNo = 0;

		switch(pattern)
		{
		case EntireTraining.CutinPattern.L_C_R :
			mStepTbl[0] = STEP.LEFT_IN_INIT;
			mStepTbl[1] = STEP.CENTER_IN_INIT;
			mStepTbl[2] = STEP.RIGHT_IN_INIT;
			mStepTbl[3] = STEP.NEXT_SCENE;
			mStepTbl[4] = STEP.NEXT_SCENE;
			break;
		case EntireTraining.CutinPattern.L_R_C :
			mStepTbl[0] = STEP.LEFT_IN_INIT;
			mStepTbl[1] = STEP.RIGHT_IN_INIT;
			mStepTbl[2] = STEP.CENTER_IN_INIT;	
			mStepTbl[3] = STEP.NEXT_SCENE;
			mStepTbl[4] = STEP.NEXT_SCENE;
			break;
		case EntireTraining.CutinPattern.R_C_L :
			mStepTbl[0] = STEP.RIGHT_IN_INIT;
			mStepTbl[1] = STEP.CENTER_IN_INIT;
			mStepTbl[2] = STEP.LEFT_IN_INIT;		
			mStepTbl[3] = STEP.NEXT_SCENE;
			mStepTbl[4] = STEP.NEXT_SCENE;
			break;
		case EntireTraining.CutinPattern.L_C_R_R :
			mStepTbl[0] = STEP.LEFT_IN_INIT;
			mStepTbl[1] = STEP.CENTER_IN_INIT;
			mStepTbl[2] = STEP.RIGHT_IN_INIT;
			mStepTbl[3] = STEP.RIGHT_2ND_IN_INIT;
			mStepTbl[4] = STEP.NEXT_SCENE;
			break;
		case EntireTraining.CutinPattern.L_R_C_C :
			mStepTbl[0] = STEP.LEFT_IN_INIT;
			mStepTbl[1] = STEP.RIGHT_IN_INIT;
			mStepTbl[2] = STEP.CENTER_IN_INIT;
			mStepTbl[3] = STEP.CENTER_2ND_IN_INIT;
			mStepTbl[4] = STEP.NEXT_SCENE;
			break;
		}
	}

	//ポジションをobjのカラーに変換
	private COLOR_TYPE PatternToColor(ZUGARA zugara, EntireTraining.ResultPattern pattern)
	{
		// Maps a result to a block background color: fixed colors for the four positions, Normal
		// for the non-player results, and for the two footballer results the color of the position
		// of the footballer already stored in mZugaraPlayerNo for that block. An unknown
		// footballer or another position keeps Normal, so mZugaraPlayerNo must be set before this
		// is called.
		COLOR_TYPE returnType = COLOR_TYPE.Normal;
		switch(pattern)
		{
		case EntireTraining.ResultPattern.FW :
			returnType = COLOR_TYPE.Red;
			break;
		case EntireTraining.ResultPattern.MF :
			returnType = COLOR_TYPE.Yellow;
			break;
		case EntireTraining.ResultPattern.DF :
			returnType = COLOR_TYPE.Blue;
			break;
		case EntireTraining.ResultPattern.GK :
			returnType = COLOR_TYPE.Green;
			break;
		case EntireTraining.ResultPattern.HAZURE :
		case EntireTraining.ResultPattern.COACH :
		case EntireTraining.ResultPattern.MEDAL :
		case EntireTraining.ResultPattern.GACHA :
			returnType = COLOR_TYPE.Normal;
			break;

		case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE :
		case EntireTraining.ResultPattern.FOOTBALLER_GET :
			//ユーザーの絵表示
			{
				int footballerID = mZugaraPlayerNo[(int)zugara];
				//派生選手設定
				CommonFootballerData data = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(footballerID);
				if(data != null)
				{
					switch((PositionId)data.position_id)
					{
					case PositionId.FW :
						returnType = COLOR_TYPE.Red;
						break;
					case PositionId.MF :
						returnType = COLOR_TYPE.Yellow;
						break;
					case PositionId.DF :
						returnType = COLOR_TYPE.Blue;
						break;
					case PositionId.GK :
						returnType = COLOR_TYPE.Green;
						break;
					}
				}
			}
			break;
		}

		return returnType;
	}

	private void SetWaterColor(ZUGARA zugara, COLOR_TYPE type)
	{
		// Loads the texture synchronously from Resources on each call and assigns it to both
		// background images of the chosen block; null image slots are skipped, and a failed load
		// assigns null because the as-cast yields null.
		Texture texture = Resources.Load(mTextureName[(int)type]) as Texture;

		switch(zugara)
		{
		case ZUGARA.LEFT :
			for(int i=0; i<WATER_NUM; i++ )
			{
				if(eLeftWater[i] != null)
				{
					eLeftWater[i].texture = texture;
				}
			}

			break;
		case ZUGARA.CENTER :
			for(int i=0; i<WATER_NUM; i++ )
			{
				if(eCenterWater[i] != null)
				{
					eCenterWater[i].texture = texture;
				}
			}
			break;
		case ZUGARA.RIGHT :
			for(int i=0; i<WATER_NUM; i++ )
			{
				if(eRightWater[i] != null)
				{
					eRightWater[i].texture = texture;
				}
			}
			break;
		}
	}

	//テクスチャセット
	private void SetTexture(RawImage image, EntireTraining.ResultPattern pattern, ZUGARA zugara)
	{
		// Decides what one block shows for one symbol. Position and footballer results hide every
		// slot in the block's column, activate one player in ePlayer and show the block's render
		// texture at 1.5 scale; coach, medal and gacha show a fixed picture from eTextureList at
		// 1.0 scale. HAZURE is drawn exactly like FW, and each branch also sets the block's
		// background color.
		switch(pattern)
		{
		case EntireTraining.ResultPattern.HAZURE :
			SetTexture(image, EntireTraining.ResultPattern.FW, zugara);
			break;
		case EntireTraining.ResultPattern.FW :
		case EntireTraining.ResultPattern.MF :
		case EntireTraining.ResultPattern.DF :
		case EntireTraining.ResultPattern.GK :
			//同じ位置の選手を非表示
			for(int i=0; i<ePlayer.Length; i++)
			{
				// i % 3 selects the column: for CENTER it hides slots 1, 4, 7, 10 and 13, so only
				// the slot activated below stays visible in that block.
				if((i % 3) == (int)zugara)
					ePlayer[i].gameObject.SetActive(false);
			}

			//色を設定
			SetWaterColor(zugara, PatternToColor(zugara, pattern));

			{
				//ポジションと位置で絵を参照
				int index = (((int)pattern - 1) * 3) + (int)zugara;
				// The slot is (pattern - 1) * 3 + block; for example a pattern value of 3 at RIGHT
				// gives (3 - 1) * 3 + 2 = 8. The footballer id must already be in mZugaraPlayerNo.
				int footballerID = mZugaraPlayerNo[(int)zugara];
				// The third Init argument is true only for the GK result.
				bool clumsy = (pattern == EntireTraining.ResultPattern.GK)? true : false;
				ePlayer[index].Init(footballerID, 0, clumsy, false);
				ePlayer[index].gameObject.SetActive(true);
				// The Animator is disabled right after activation so the figure waits for the
				// block's *_INIT step to enable it and call SetAnimationStart.
				mPlayerAnim[(int)zugara] = ePlayer[index].GetComponent<Animator>();
				if(mPlayerAnim[(int)zugara] != null)
					mPlayerAnim[(int)zugara].enabled = false;
				mPlayerZugara[(int)zugara] = ePlayer[index];
			}

			image.texture	= eRenderTextureList[(int)zugara];

			{
				//表示サイズ異常を修正
				var rect = image.GetComponent<RectTransform>();
				rect.localScale = new Vector3(1.5f, 1.5f, 1.0f);
			}
			break;
		case EntireTraining.ResultPattern.COACH :
		case EntireTraining.ResultPattern.MEDAL :
		case EntireTraining.ResultPattern.GACHA :
			//色を設定
			SetWaterColor(zugara, PatternToColor(zugara, pattern));
			// eTextureList is indexed by the raw pattern value, so it needs entries at the COACH,
			// MEDAL and GACHA values.
			image.texture	= eTextureList[(int)pattern];

			{
				//表示サイズ異常を修正
				var rect = image.GetComponent<RectTransform>();
				rect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
			break;
		case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE :
		case EntireTraining.ResultPattern.FOOTBALLER_GET :
			//同じ位置の選手を非表示
			for(int i=0; i<ePlayer.Length; i++)
			{
				if((i % 3) == (int)zugara)
					ePlayer[i].gameObject.SetActive(false);
			}

			//色を設定
			SetWaterColor(zugara, PatternToColor(zugara, pattern));
			//ユーザーの絵表示
			{
				// Uses reserve slot 12 + block; here the third Init argument comes from the
				// footballer's own position, so the data lookup below must find the id.
				int footballerID = mZugaraPlayerNo[(int)zugara];
				//予備の絵を参照
				int index = RESERVE_OFFSET + (int)zugara;
				//派生選手設定
				CommonFootballerData data = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(footballerID);	
				bool clumsy = ((PositionId)data.position_id == PositionId.GK)? true : false;
				ePlayer[index].Init(footballerID, 0, clumsy, false);
				ePlayer[index].gameObject.SetActive(true);
				mPlayerAnim[(int)zugara] = ePlayer[index].GetComponent<Animator>();
				if(mPlayerAnim[(int)zugara] != null)
					mPlayerAnim[(int)zugara].enabled = false;
				mPlayerZugara[(int)zugara] = ePlayer[index];
			}
			image.texture	= eRenderTextureList[(int)zugara];

			{
				//表示サイズ異常を修正
				var rect = image.GetComponent<RectTransform>();
				rect.localScale = new Vector3(1.5f, 1.5f, 1.0f);
			}
			break;
		}
	}

	//ハズレ置き換え不可能な数字か
	private bool IsZugaraCheck(int no)
	{
		// Returns true for the five results that may not stand in as a random miss or decoy
		// symbol; every other value in the draw range counts as replaceable.
		if(no == (int)EntireTraining.ResultPattern.COACH)
			return true;
			
		if(no == (int)EntireTraining.ResultPattern.MEDAL)
			return true;

		if(no == (int)EntireTraining.ResultPattern.GACHA)
			return true;

		if(no == (int)EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE)
			return true;

		if(no == (int)EntireTraining.ResultPattern.FOOTBALLER_GET)
			return true;

		return false;
	}

	//ハズレ設定
	private int RandHazureNo()
	{
		// Random.Range with int arguments excludes its upper bound, so the + 1 makes GACHA
		// reachable; rejected values are redrawn, so the loop ends only if the FW..GACHA range
		// holds at least one accepted value.
		int no = 0;
		while(true)
		{
			no = Random.Range((int)EntireTraining.ResultPattern.FW, (int)EntireTraining.ResultPattern.GACHA + 1);
			if(!IsZugaraCheck(no))
				break;
		}
		return no;
	}

	//ハズレストップパターン
	private void HazureStopPattern(HAZURE_STOP_PATTERN pattern, out int leftNo, out int centerNo, out int rightNo)
	{
		// Outs are zeroed first so every path assigns them, as out parameters require.
		leftNo = 0;
		centerNo = 0;
		rightNo = 0;

        switch (pattern)
        {
            // Center and right are redrawn together until all three differ, which needs at least
            // three accepted values in the draw range.
            case HAZURE_STOP_PATTERN.A_B_C:
                {
                    //1 かぶり
                    leftNo = RandHazureNo();
                    while (true)
                    {
                        centerNo = RandHazureNo();
                        rightNo = RandHazureNo();
                        if (leftNo != centerNo && centerNo != rightNo && leftNo != rightNo)
                            break;
                   }
                }
                break;
            // Center copies left, and only right is redrawn until it differs.
            case HAZURE_STOP_PATTERN.A_A_B:
                {
                    //2 かぶり
                    leftNo = RandHazureNo();
                    centerNo = leftNo;
                    while (true)
                    {
                        rightNo = RandHazureNo();
                        if (leftNo != rightNo)
                            break;
                    }
                }
                break;
            // Right copies left, and only center is redrawn until it differs.
            case HAZURE_STOP_PATTERN.A_B_A:
                {
                    //2 かぶり
                    leftNo = RandHazureNo();
                    rightNo = leftNo;
                    while (true)
                    {
                        centerNo = RandHazureNo();
                        if (leftNo != centerNo)
                            break;
                    }
                }
                break;
        }
    }

	//少年団設定
	//ポジションから選手のidを取得
	private int GetPositionPlayer(PositionId position_id)
	{
		// Returns the first owned footballer whose position matches, in the enumeration order of
		// the owned-footballer collection, or 0 when none matches.
		int returnId = 0;

		//所属選手から現在一覧を取ってくる
		foreach(OwnedFootballerData data in GameStateManager.mOwnedFootballerData.mValue.Values)
		{
			if(position_id == data.commonData.position_id)
			{
				returnId = data.footballer_id;
				break;
			}
		}

		return returnId;
	}

	//少年団設定
	//ポジションから選手のidをランダムで所持しているランダムで画像表示用リス取得
	//首情報出ない場合初期選手
	private int GetPositionPlayerRandom(PositionId position_id, int footballer_id = 0)
	{
		// Draws a random owned footballer of the given position, avoiding footballer_id when
		// another candidate exists; with no owned footballer of that position it returns a fixed
		// starting footballer read from GameConstantDataManager.
		int returnId = 0;

		System.Collections.Generic.List<OwnedFootballerData> footballerList = new System.Collections.Generic.List<OwnedFootballerData>();
		//所属選手から現在一覧を取ってくる
		foreach(OwnedFootballerData data in GameStateManager.mOwnedFootballerData.mValue.Values)
		{
			if(position_id == data.commonData.position_id)
			{
				footballerList.Add(data);
			}
		}

		// Trace: owned [A, B] with footballer_id A, drawing A retries and drawing B returns B.
		// With only [A], A comes back even though it equals footballer_id, and footballer_id 0
		// accepts the first draw.
		while(true)
		{
			//そのポジションの所持選手がいないなら初期選手
			if(footballerList.Count == 0)
			{
				// footballer_id is overwritten here; a position outside the four cases leaves it
				// as passed in, so the caller's own id is returned.
				switch((PositionId)position_id)
				{
				case PositionId.GK :
					footballer_id = GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_11").intValue;
					break;
				case PositionId.DF :
					footballer_id = GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_1").intValue;
					break;
				case PositionId.MF :
					footballer_id = GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_5").intValue;
					break;
				case PositionId.FW :
					footballer_id = GameConstantDataManager.Get("INIT_PC_FOOTBALLER_ID_10").intValue;
					break;
				}
				returnId = footballer_id;
				break;
			}

			int positionIndex = Random.Range(0, footballerList.Count);
			returnId = footballerList[positionIndex].footballer_id;

			//指定の選手と同じでなければ確定
			//選手が一名しかいない場合は確定(初期選手は再抽選)
			if((footballer_id == 0) || (returnId != footballer_id) || (footballerList.Count <= 1))
				break;
		}

		return returnId;
	}
	//畳みこみ絵柄の設定
	void SetTexturePattern(EntireTraining.ResultPattern resultPattern, EntireTraining.CutinPattern cutinPattern)
	{
		// Fills mZugaraPlayerNo before calling SetTexture for each block, because SetTexture and
		// PatternToColor read the block's footballer id. It also sets mIsReach when the first two
		// blocks to enter share a symbol, and sets mSecondPattern for the four-entry orders.
		switch(resultPattern)
		{
		case EntireTraining.ResultPattern.HAZURE :
			{
				int leftNo = 0;
				int centerNo = 0;
				int rightNo = 0;

				//タイプ選択
				switch(cutinPattern)
				{
				case EntireTraining.CutinPattern.L_C_R :		//おもに左右リーチ
					{
						// Random.Range(1, 7) yields 1 to 6, so 4 draws in 6 give all-different
						// symbols and 2 in 6 give left equal to center.
						if(Random.Range(1, 6 + 1) <= 4)
							HazureStopPattern(HAZURE_STOP_PATTERN.A_B_C, out leftNo, out centerNo, out rightNo);
						else
							HazureStopPattern(HAZURE_STOP_PATTERN.A_A_B, out leftNo, out centerNo, out rightNo);
					}
					break;
				case EntireTraining.CutinPattern.L_R_C :		//おもに中央リーチ
					HazureStopPattern(HAZURE_STOP_PATTERN.A_B_A, out leftNo, out centerNo, out rightNo);
					break;
				case EntireTraining.CutinPattern.L_C_R_R :		//右リーチ限定
					HazureStopPattern(HAZURE_STOP_PATTERN.A_A_B, out leftNo, out centerNo, out rightNo);
					break;
				case EntireTraining.CutinPattern.L_R_C_C :		//中央リーチ限定
					HazureStopPattern(HAZURE_STOP_PATTERN.A_B_A, out leftNo, out centerNo, out rightNo);
					break;
				}
				// The miss symbol is used as a PositionId here and as a ResultPattern in
				// SetTexture, so both enums must number the four positions alike; a block with no
				// owned footballer of that position gets 0.
				mZugaraPlayerNo[(int)ZUGARA.LEFT] = GetPositionPlayer((PositionId)leftNo);
				mZugaraPlayerNo[(int)ZUGARA.CENTER] = GetPositionPlayer((PositionId)centerNo);
				mZugaraPlayerNo[(int)ZUGARA.RIGHT] = GetPositionPlayer((PositionId)rightNo);
				//ずがら反映
				SetTexture(eLeftImage, (EntireTraining.ResultPattern)leftNo, ZUGARA.LEFT);
				SetTexture(eCenterImage, (EntireTraining.ResultPattern)centerNo, ZUGARA.CENTER);
				SetTexture(eRightImage, (EntireTraining.ResultPattern)rightNo, ZUGARA.RIGHT);

				//リーチ確定
				switch(EntireTraining.GetInstance().cutinPattern)
				{
				// A reach means the first two blocks in entry order match: left and center for the
				// L_C_R orders, left and right for the L_R_C orders, right and center for R_C_L;
				// Update shows the chance telop when that second block finishes.
				case EntireTraining.CutinPattern.L_C_R :
				case EntireTraining.CutinPattern.L_C_R_R :
					if(leftNo == centerNo)
						mIsReach = true;
					break;
				case EntireTraining.CutinPattern.L_R_C :
				case EntireTraining.CutinPattern.L_R_C_C :
					if(leftNo == rightNo)
						mIsReach = true;
					break;
				case EntireTraining.CutinPattern.R_C_L :
					if(rightNo == centerNo)
						mIsReach = true;
					break;
				}

				//リスタート用の2つ目のやり直しデータ
				switch(cutinPattern)
				{
				// Update swaps the replayed block to this value, which is the same miss symbol it
				// already showed, while its footballer id becomes mSlotUserFootballerId.
				case EntireTraining.CutinPattern.L_C_R_R :		//右リーチ限定
					mSecondPattern = rightNo;
					break;
				case EntireTraining.CutinPattern.L_R_C_C :		//中央リーチ限定
					mSecondPattern = centerNo;
					break;
				}
			}
			break;
		case EntireTraining.ResultPattern.FW :
		case EntireTraining.ResultPattern.MF :
		case EntireTraining.ResultPattern.DF :
		case EntireTraining.ResultPattern.GK :
		case EntireTraining.ResultPattern.COACH :
		case EntireTraining.ResultPattern.MEDAL :
		case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE:
		case EntireTraining.ResultPattern.FOOTBALLER_GET:
		case EntireTraining.ResultPattern.GACHA:
			{
				// All three blocks start on the winning result with the slot user's footballer;
				// the four-entry orders then turn one block into a decoy that breaks the line
				// until its second entry.
				int leftNo = (int)resultPattern;
				int centerNo = (int)resultPattern;
				int rightNo = (int)resultPattern;

				int leftID = EntireTraining.GetInstance().mSlotUserFootballerId;
				int centerID = EntireTraining.GetInstance().mSlotUserFootballerId;
				int rightID = EntireTraining.GetInstance().mSlotUserFootballerId;

				switch(cutinPattern)
				{
				case EntireTraining.CutinPattern.L_C_R_R :		//右リーチ限定
					//右側抽選のチームからランダム抽選
					while(true)
					{
						// The decoy must differ from left, pass IsZugaraCheck, and its random
						// footballer must play a different position from the footballer in rightID
						// (first the slot user's); leftPlayer holds the newly drawn footballer.
						rightNo = Random.Range((int)EntireTraining.ResultPattern.FW, (int)EntireTraining.ResultPattern.GACHA + 1);
						if(rightNo != leftNo && !IsZugaraCheck(rightNo))//置き換え不可能でなければ確定
						{
							//ランダムな選手を拾ってくる
							int footballerID = GetPositionPlayerRandom((PositionId)rightNo, rightID);
							//左と比較(違うなら再抽性確定ループ再抜け)
							CommonFootballerData leftPlayer = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(footballerID);
							CommonFootballerData rightPlayer = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(rightID);
							if(leftPlayer.position_id != rightPlayer.position_id)//ちがう
							{
								rightID = footballerID;
								break;
							}
						}
					}

					//リスタート用の2つ目のやり直しデータ
					mSecondPattern = leftNo;//リスタート時に入れ替え演出可能なデータ（Lにしておく予期せぬ動作防止 Rでも同じ
					break;
				case EntireTraining.CutinPattern.L_R_C_C :		//中央リーチ限定
					//中央抽選のチームからランダム抽選
					while(true)
					{
						// Same decoy draw for the center block, compared against the right block's
						// symbol and against the footballer held in centerID.
						centerNo = Random.Range((int)EntireTraining.ResultPattern.FW, (int)EntireTraining.ResultPattern.GACHA + 1);
						if(centerNo != rightNo && !IsZugaraCheck(centerNo))//置き換え不可能でなければ確定
						{
							//ランダムな選手を拾ってくる
							int footballerID = GetPositionPlayerRandom((PositionId)centerNo, centerID);
							//左と比較(違うなら再抽性確定ループ再抜け)
							CommonFootballerData leftPlayer = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(footballerID);
							CommonFootballerData centerPlayer = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(centerID);
							if(leftPlayer.position_id != centerPlayer.position_id)//ちがう
							{
								centerID = footballerID;
								break;
							}
						}
					}

					//リスタート用の2つ目のやり直しデータ
					mSecondPattern = rightNo;//リスタート時に入れ替え演出可能なデータ（Lにしておく予期せぬ動作防止 Rでも同じ
					break;
				}
				// Written only on the win path; the miss path leaves these at 0.
				mTexturePattern[(int)ZUGARA.LEFT] = leftNo;
				mTexturePattern[(int)ZUGARA.CENTER] = centerNo;
				mTexturePattern[(int)ZUGARA.RIGHT] = rightNo;

				//リーチか否か確定
				switch(EntireTraining.GetInstance().cutinPattern)
				{
				// Left and center both hold the result in L_C_R_R, and left and right both hold it
				// in L_R_C_C, so those two orders always reach here.
				case EntireTraining.CutinPattern.L_C_R :
				case EntireTraining.CutinPattern.L_C_R_R :
					if(leftNo == centerNo)
						mIsReach = true;
					break;
				case EntireTraining.CutinPattern.L_R_C :
				case EntireTraining.CutinPattern.L_R_C_C :
					if(leftNo == rightNo)
						mIsReach = true;
					break;
				case EntireTraining.CutinPattern.R_C_L :
					if(rightNo == centerNo)
						mIsReach = true;
					break;
				}
				// Ids are stored after the decoy draw, so the decoy block gets its drawn
				// footballer while the others keep the slot user's.
				mZugaraPlayerNo[(int)ZUGARA.LEFT] = leftID;
				mZugaraPlayerNo[(int)ZUGARA.CENTER] = centerID;
				mZugaraPlayerNo[(int)ZUGARA.RIGHT] = rightID;

				SetTexture(eLeftImage, (EntireTraining.ResultPattern)leftNo, ZUGARA.LEFT);
				SetTexture(eCenterImage, (EntireTraining.ResultPattern)centerNo, ZUGARA.CENTER);
				SetTexture(eRightImage, (EntireTraining.ResultPattern)rightNo, ZUGARA.RIGHT);
			}
			break;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		//一時無効かのチェック
		if(!this.gameObject.activeInHierarchy)
			return;

		// Runs one step per frame; the *_IN steps wait across frames for their block, and leaving
		// one reads the next table slot.
		switch(mStep)
		{
		// WAIT costs one frame; no step sets it again afterward.
		case STEP.WAIT :
			//mStepNoなので飛ばしをしても次のはステップを実行可能
			mStep = mStepTbl[mStepNo];
			mStepNo ++;
			break;
		case STEP.LEFT_IN_INIT :
			// The block, camera and player Animators are enabled together, and m_IsFinish is
			// cleared before the next frame polls it.
			eLeftAnim.enabled = true;
			eLeftAnim.Play("In", -1, float.NegativeInfinity);
			eLeftAnimCtrl.m_IsFinish = false;

			eLeftCameraAnim.enabled = true;
			eLeftCameraAnim.Play("Cutin@CameraLeft", -1, float.NegativeInfinity);

            Sound.Play(Sound.SE.ID_007);

			if(mPlayerAnim[(int)ZUGARA.LEFT] != null)
				mPlayerAnim[(int)ZUGARA.LEFT].enabled = true;
			if(mPlayerZugara[(int)ZUGARA.LEFT] != null)
				mPlayerZugara[(int)ZUGARA.LEFT].SetAnimationStart();
			mStep = STEP.LEFT_IN;
			break;
		case STEP.LEFT_IN :
			// m_IsFinish is reset after playing Wait so the same flag can signal this block's next
			// animation.
			if(eLeftAnimCtrl.m_IsFinish == true)
			{
				eLeftAnim.enabled = true;
				eLeftAnim.Play("Wait", -1, float.NegativeInfinity);
				eLeftAnimCtrl.m_IsFinish = false;
				mStep = mStepTbl[mStepNo];
				mStepNo ++;
				// Gives NEXT_SCENE a one-second hold after the last block lands.
				m_timer = 1.0f;

				//次に演出なしなら、演出開始
				if(mStep == STEP.NEXT_SCENE && EntireTraining.GetInstance().resultPattern != EntireTraining.ResultPattern.HAZURE)
				{
					// When the table ends and the result is not a miss, the result telop, sound,
					// flash and, for captioned results, the name animation all start in the frame
					// the last block lands.
					SetChanceAnimTelopType(false);

                    Sound.Play(Sound.SE.ID_033);

					eFlashAnim.enabled = true;

					//立ち絵が必要な演出
					switch(EntireTraining.GetInstance().resultPattern)
					{
					case EntireTraining.ResultPattern.FW :
					case EntireTraining.ResultPattern.MF :
					case EntireTraining.ResultPattern.DF :
					case EntireTraining.ResultPattern.GK :
					case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE:
						//立ち絵演出
						eShowingNameAnim.enabled = true;
						eShowingNameAnim.gameObject.SetActive(true);
						break;
					}
				}
			}
			break;
		case STEP.RIGHT_IN_INIT :
			eRightAnim.enabled = true;
			eRightAnim.Play("In", -1, float.NegativeInfinity);
			eRightAnimCtrl.m_IsFinish = false;

			eRightCameraAnim.enabled = true;
			eRightCameraAnim.Play("Cutin@CameraRight", -1, float.NegativeInfinity);

            Sound.Play(Sound.SE.ID_007);

			if(mPlayerAnim[(int)ZUGARA.RIGHT] != null)
				mPlayerAnim[(int)ZUGARA.RIGHT].enabled = true;
			if(mPlayerZugara[(int)ZUGARA.RIGHT] != null)
				mPlayerZugara[(int)ZUGARA.RIGHT].SetAnimationStart();

			mStep = STEP.RIGHT_IN;
			break;
		case STEP.RIGHT_IN :
			if(eRightAnimCtrl.m_IsFinish == true)
			{
				eRightAnim.enabled = true;
				eRightAnim.Play("Wait", -1, float.NegativeInfinity);
				eRightAnimCtrl.m_IsFinish = false;

				//チャンス発生！
				if(mStepNo == 2 && mIsReach == true)
				{		
					if(eChanceAnim != null)
					{
						SetChanceAnimTelopType(true);

						eChanceAnim.gameObject.SetActive(true);
						eChanceAnim.enabled = true;
						eChanceAnim.Play("EntireTlopIn", -1, float.NegativeInfinity);
					}
				}					

				mStep = mStepTbl[mStepNo];
				mStepNo ++;
				m_timer = 1.0f;

				//次に演出なしなら、演出開始
				if(mStep == STEP.NEXT_SCENE && EntireTraining.GetInstance().resultPattern != EntireTraining.ResultPattern.HAZURE)
				{
					SetChanceAnimTelopType(false);

                    Sound.Play(Sound.SE.ID_033);

					eFlashAnim.enabled = true;


					//立ち絵が必要な演出
					switch(EntireTraining.GetInstance().resultPattern)
					{
					case EntireTraining.ResultPattern.FW :
					case EntireTraining.ResultPattern.MF :
					case EntireTraining.ResultPattern.DF :
					case EntireTraining.ResultPattern.GK :
					case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE:
						//立ち絵演出
						eShowingNameAnim.enabled = true;
						eShowingNameAnim.gameObject.SetActive(true);
						break;
					}
				}
			}
			break;
		case STEP.CENTER_IN_INIT :
			eCenterAnim.enabled = true;
			eCenterAnim.Play("In", -1, float.NegativeInfinity);
			eCenterAnimCtrl.m_IsFinish = false;


			eCenterCameraAnim.enabled = true;
			eCenterCameraAnim.Play("Cutin@CameraCenter", -1, float.NegativeInfinity);

            Sound.Play(Sound.SE.ID_007);

			if(mPlayerAnim[(int)ZUGARA.CENTER] != null)
				mPlayerAnim[(int)ZUGARA.CENTER].enabled = true;
			if(mPlayerZugara[(int)ZUGARA.CENTER] != null)
				mPlayerZugara[(int)ZUGARA.CENTER].SetAnimationStart();

			mStep = STEP.CENTER_IN;
			break;
		case STEP.CENTER_IN :
			if(eCenterAnimCtrl.m_IsFinish == true)
			{
				eCenterAnim.enabled = true;
				eCenterAnim.Play("Wait", -1, float.NegativeInfinity);
				eCenterAnimCtrl.m_IsFinish = false;

				//チャンス発生！
				if(mStepNo == 2 && mIsReach == true)
				{
					if(eChanceAnim != null)
					{
						SetChanceAnimTelopType(true);

						eChanceAnim.gameObject.SetActive(true);
						eChanceAnim.enabled = true;
						eChanceAnim.Play("EntireTlopIn", -1, float.NegativeInfinity);
					}
				}
				mStep = mStepTbl[mStepNo];
				mStepNo ++;

				m_timer = 1.0f;
				//次に演出なしなら、演出開始
				if(mStep == STEP.NEXT_SCENE && EntireTraining.GetInstance().resultPattern != EntireTraining.ResultPattern.HAZURE)
				{
					SetChanceAnimTelopType(false);

                    Sound.Play(Sound.SE.ID_033);

					eFlashAnim.enabled = true;


					switch(EntireTraining.GetInstance().resultPattern)
					{
					case EntireTraining.ResultPattern.FW :
					case EntireTraining.ResultPattern.MF :
					case EntireTraining.ResultPattern.DF :
					case EntireTraining.ResultPattern.GK :
					case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE:
						//立ち絵演出
						eShowingNameAnim.enabled = true;
						eShowingNameAnim.gameObject.SetActive(true);
						break;
					}
				}
			}
			break;
		// Arms a one-second pause before the replay and a 0.05 second delay, counted from the
		// replay start, before the picture swap.
		case STEP.RIGHT_2ND_IN_INIT :
			mStep = STEP.RIGHT_2ND_IN;
			m_timer = 0.05f;
			m_ReInTimerWait = 1.0f;
			break;
		// Phase one counts m_ReInTimerWait down and starts ReIn when it runs out, then forces it
		// to exactly 0 so phase two runs from the next frame.
		case STEP.RIGHT_2ND_IN :
			//リーチでない場合やり直し演出はしない
			if(m_ReInTimerWait > 0.0f)
			{
				//やり直し待ち
				m_ReInTimerWait -= Time.deltaTime;
				if(m_ReInTimerWait <= 0.0f)
				{
					eRightAnim.enabled = true;
					eRightAnim.Play("ReIn", -1, float.NegativeInfinity);
					eRightAnimCtrl.m_IsFinish = false;

					eRightCameraAnim.enabled = true;
					eRightCameraAnim.Play("Cutin@CameraRight", -1, float.NegativeInfinity);
					m_ReInTimerWait = 0.0f;

                    Sound.Play(Sound.SE.ID_007);
				}
			}
			else
			{
				// Phase two: once 0.05 s have passed after ReIn started, the block switches to
				// mSecondPattern with the slot user's footballer, so the picture changes during
				// the ReIn animation rather than after it.
				if(m_timer > 0.0f)
				{
					m_timer -= Time.deltaTime;
					if(m_timer < 0.0f)
					{
						// Must be set before SetTexture, because SetTexture and PatternToColor
						// read this id.
						mZugaraPlayerNo[(int)ZUGARA.RIGHT] = EntireTraining.GetInstance().mSlotUserFootballerId;

						// In the win branch of L_C_R_R mSecondPattern is the winning result, so
						// the right block now matches left and center.
						SetTexture(eRightImage, (EntireTraining.ResultPattern)mSecondPattern, ZUGARA.RIGHT);
						if(mPlayerAnim[(int)ZUGARA.RIGHT] != null)
							mPlayerAnim[(int)ZUGARA.RIGHT].enabled = true;
						if(mPlayerZugara[(int)ZUGARA.RIGHT] != null)
							mPlayerZugara[(int)ZUGARA.RIGHT].SetAnimationStart();
					}
				}
			
				// Completion is polled in the same frames as the swap countdown, and the step ends
				// only when ReIn reports m_IsFinish.
				if(eRightAnimCtrl.m_IsFinish == true)
				{
					eRightAnim.enabled = true;
					eRightAnim.Play("Wait", -1, float.NegativeInfinity);
					eRightAnimCtrl.m_IsFinish = false;
					mStep = mStepTbl[mStepNo];
					mStepNo ++;
					m_timer = 1.0f;

					//次に演出なしなら、演出開始
					if(mStep == STEP.NEXT_SCENE && EntireTraining.GetInstance().resultPattern != EntireTraining.ResultPattern.HAZURE)
					{
						SetChanceAnimTelopType(false);

                        Sound.Play(Sound.SE.ID_033);

						eFlashAnim.enabled = true;

						switch(EntireTraining.GetInstance().resultPattern)
						{
						case EntireTraining.ResultPattern.FW :
						case EntireTraining.ResultPattern.MF :
						case EntireTraining.ResultPattern.DF :
						case EntireTraining.ResultPattern.GK :
						case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE:
							//立ち絵演出
							eShowingNameAnim.enabled = true;
							eShowingNameAnim.gameObject.SetActive(true);
							break;
						}
					}
				}
				break;
			}
			break;
		case STEP.CENTER_2ND_IN_INIT :
			mStep = STEP.CENTER_2ND_IN;
			m_timer = 0.05f;
			m_ReInTimerWait = 1.0f;
			break;
		// Mirrors the right-block replay for the center block.
		case STEP.CENTER_2ND_IN :
			//リーチでない場合やり直し演出はしない
			if(m_ReInTimerWait > 0.0f)
			{
				//やり直し待ち
				m_ReInTimerWait -= Time.deltaTime;
				if(m_ReInTimerWait <= 0.0f)
				{
					eCenterAnim.enabled = true;
					eCenterAnim.Play("ReIn", -1, float.NegativeInfinity);
					eCenterAnimCtrl.m_IsFinish = false;

					eCenterCameraAnim.enabled = true;
					eCenterCameraAnim.Play("Cutin@CameraCenter", -1, float.NegativeInfinity);
					m_ReInTimerWait = 0.0f;

                    Sound.Play(Sound.SE.ID_007);
				}
			}
			else
			{
				if(m_timer > 0.0f)
				{
					m_timer -= Time.deltaTime;
					if(m_timer < 0.0f)
					{
						mZugaraPlayerNo[(int)ZUGARA.CENTER] = EntireTraining.GetInstance().mSlotUserFootballerId;

						// In the win branch of L_R_C_C mSecondPattern is the winning result, so
						// the center block completes the line.
						SetTexture(eCenterImage, (EntireTraining.ResultPattern)mSecondPattern, ZUGARA.CENTER);
						if(mPlayerAnim[(int)ZUGARA.CENTER] != null)
							mPlayerAnim[(int)ZUGARA.CENTER].enabled = true;
						if(mPlayerZugara[(int)ZUGARA.CENTER] != null)
							mPlayerZugara[(int)ZUGARA.CENTER].SetAnimationStart();
					}
				}
			
				if(eCenterAnimCtrl.m_IsFinish == true)
				{
					eCenterAnim.enabled = true;
					eCenterAnim.Play("Wait", -1, float.NegativeInfinity);
					eCenterAnimCtrl.m_IsFinish = false;
					mStep = mStepTbl[mStepNo];
					mStepNo ++;
					m_timer = 1.0f;

					//次に演出なしなら、演出開始
					if(mStep == STEP.NEXT_SCENE && EntireTraining.GetInstance().resultPattern != EntireTraining.ResultPattern.HAZURE)
					{
						SetChanceAnimTelopType(false);

                        Sound.Play(Sound.SE.ID_033);

						eFlashAnim.enabled = true;


						switch(EntireTraining.GetInstance().resultPattern)
						{
						case EntireTraining.ResultPattern.FW :
						case EntireTraining.ResultPattern.MF :
						case EntireTraining.ResultPattern.DF :
						case EntireTraining.ResultPattern.GK :
						case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE:
							//立ち絵演出
							eShowingNameAnim.enabled = true;
							eShowingNameAnim.gameObject.SetActive(true);
							break;
						}
					}
				}
				break;
			}
			break;
		// m_timer holds 1.0 from the last block's completion; the scene changes once it falls
		// below zero unless mIsAllSkip is set, and END keeps NextScene from being called twice.
		case STEP.NEXT_SCENE :
			//いずれかの場合、切り替え
			m_timer -= Time.deltaTime;

            if (m_timer < 0.0f && !mIsAllSkip)
			{
				EntireTraining.GetInstance().NextScene();

				mStep = STEP.END;
			}
			break;
		case STEP.END :
			break;
		}
	}

#region clearData
    /// <summary>
    /// Drops the sprite and texture references of the mask and background images and empties their
    /// array slots, then lets the base class finish; each water slot must be assigned here, because
    /// these loops index them without a null check.
    /// </summary>
    protected override void terminate()
    {
		for (int i = 0; i < e_MaskFrameImage.Length; i++)
		{
			if (e_MaskFrameImage[i] != null)
			{
				e_MaskFrameImage[i].sprite = null;
				e_MaskFrameImage[i] = null;
			}
		}

		for (int i = 0; i < e_MaskImage.Length; i++)
		{
			if (e_MaskImage[i] != null)
			{
				e_MaskImage[i].sprite = null;
				e_MaskImage[i] = null;
			}
		}
		//結果演出再生時シーンを消すことが多く
		//結果演出用データの解放は別のUnityResourcesの仕組みに任せます。

		for (int i = 0; i < eLeftWater.Length; i++)
		{
			eLeftWater[i].texture = null;
			eLeftWater[i] = null;
		}
		for (int i = 0; i < eCenterWater.Length; i++)
		{
			eCenterWater[i].texture = null;
			eCenterWater[i] = null;
		}
		for (int i = 0; i < eRightWater.Length; i++)
		{
			eRightWater[i].texture = null;
			eRightWater[i] = null;
		}
		base.terminate();
	}
#endregion

	//テロップタイプによってテキスチャーを切り替え
	private void SetChanceAnimTelopType(bool isReach)
	{
		// The reach telop uses the HAZURE entry of mTelopTextureNameList, otherwise the entry for
		// the current result. The texture comes from the local asset bundle, and Resources under
		// RESOURCES_PATH is tried only when the bundle loads but lacks the asset; with no loader
		// instance, no bundle file or a failed load, eEntireTelop keeps its current texture.
		string name = string.Empty;
		if(isReach)
			name = EntireTraining.mTelopTextureNameList[(int)EntireTraining.ResultPattern.HAZURE];
		else
			name = EntireTraining.mTelopTextureNameList[(int)EntireTraining.GetInstance().resultPattern];

		if(AssetBundleLoader.mInstance)
		{
			string filePath = EntireTraining.mImageAssetBundleFileName;
			if( AssetBundleLoader.mInstance.IsExistFile( filePath ) )
			{
				AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal( filePath );
				if( bundle != null )
				{
					Texture2D tex = bundle.LoadAsset( name, typeof(Texture2D) ) as Texture2D;
					if(tex != null)
					{
						eEntireTelop.texture = tex;
					}
					else
					{
						string path = EntireTraining.RESOURCES_PATH + name;
						tex = Resources.Load(path) as Texture2D;
						if(tex != null)
						{
							eEntireTelop.texture = tex;
						}
					}
				}
			}
		}
	}
}
