/*
 * Runs a scout result presentation made of up to three part scenes plus a shared 2D scene, driven
 * by a per-frame state machine. Init picks the A, B and C scene names from tables by result type
 * and rarity and starts loading them, Awake loads the 2D scene, and each enable resets the machine
 * to INIT. Update then starts the part init coroutines and waits for their flags. It fades in and
 * plays A (Part.A only), then B, then C (only with two or more results), and finally fades out and
 * calls endScene, which hides every part scene and fires the callback once. Taps, the skip button
 * and the back button all go through ClickSkipButton and End, which move the state forward, while
 * an SNS post pauses time and the B and C scenes until it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スカウト演出コントローラ.
/// </summary>
public class ScoutDirectorController : SceneBaseInMenuCommon
{
	/// <summary>
	/// コールバック.
	/// </summary>
	public delegate void Callback();

	/// <summary>演出のパート.</summary>
	public enum Part : int
	{
		/// <summary>
		/// Values 0 and 1 also index JINGLE_TBL and JINGLE_DELAY_TBL; C has no row there, so it is
		/// mapped to A's row before indexing.
		/// </summary>
		A = 0,
		B,
		C,
	}

	/// <summary>パートA演出分岐.</summary>
	private enum PartA : int
	{
		/// <summary>
		/// The only row of PART_A_TABLE, so every target gets the same A scene.
		/// </summary>
		COMMON = 0,

		NUM
	}

	/// <summary>パートB演出分岐.</summary>
	private enum PartB : int
	{
		/// <summary>
		/// NORMAL and RARE select the row of PART_B_TABLE; NUM sizes it.
		/// </summary>
		NORMAL = 0,
		RARE,

		NUM,
	}

	/// <summary>
	/// Chosen in Init from the PartB result (NORMAL gives NORMAL, anything else gives RARE) and
	/// used as the index into PART_C_TABLE.
	/// </summary>
	private enum PartC : int
	{
		NORMAL = 0,
		RARE,

		NUM,
	}

	/// <summary>ステート.</summary>
	private enum State : int
	{
		/// <summary>
		/// Declared order matters: End compares states with &lt; to decide whether to end at once,
		/// jump to OUT or jump to TERM, so a new state must be placed in its position in the
		/// sequence.
		/// </summary>
		IDLE = 0,
		INIT,
		IN,
		A_PART,
		B_PART,
		C_PART,
		OUT,
		TERM
	}

	/// <summary>スカウト対象の種類.</summary>
	private enum Target : int
	{
		/// <summary>
		/// Column index into PART_A_TABLE and PART_B_TABLE and second index of JINGLE_DELAY_TBL;
		/// NUM sizes those rows.
		/// </summary>
		FOOTBALLER = 0,
		ITEM,
		COACH,
		TRAINER,

		NUM
	}

	/// <summary>演出対象.</summary>
	private int m_targetValue = 1;
	/// <summary>チーム移動.</summary>
	private Vector3 m_teamMovePosion = Vector3.zero;
	/// <summary>チーム移動中の位置.</summary>
	private readonly Vector3 m_teamMovedPosion = new Vector3(10000.0f, 10000.0f, 10000.0f);
	/// <summary>対象オブジェクト.</summary>
	public GameObject eTestData = null;
	/// <summary>スキップオブジェクト.</summary>
	public GameObject eSkip = null;
	/// <summary>スキップボタン.</summary>
	public Button eSkipButton = null;
	/// <summary>スキップボタンのラベル.</summary>
	public Text eTextSkip = null;
	/// <summary>Part A のシーン.</summary>
	private ScoutDirectorPartAScene m_scoutPartA = null;
	/// <summary>Part B のシーン.</summary>
	private ScoutDirectorPartBScene m_scoutPartB = null;
	/// <summary>Part C のシーン.</summary>
	private ScoutDirectorPartCScene m_scoutPartC = null;
	/// <summary>スカウトの対象種類.</summary>
	private int m_targetType = 0;
	/// <summary>スカウトの結果.</summary>
	private List<GachaResult> m_results;

	/// <summary>PartA演出.</summary>
	private ScoutDirectorPartAScene.Effect m_arenaPartAEffect = ScoutDirectorPartAScene.Effect.NON;
	/// <summary>スカウトの対象.</summary>
	private Target m_target = Target.FOOTBALLER;
	/// <summary>コールバック.</summary>
	private Callback m_callback = null;
	/// <summary>チーム移動.</summary>
	private bool m_teamMove = false;
	/// <summary>PartA初期化終了.</summary>
	private bool m_initEndPartA = false;
	/// <summary>PartB初期化終了.</summary>
	private bool m_initEndPartB = false;
	/// <summary>PartC初期化終了.</summary>
	private bool m_initEndPartC = false;
	/// <summary>スキップ選択.</summary>
	private bool m_skip = false;
	/// <summary>デルタタイム.</summary>
	private float m_deltaTime = 0.0f;
	/// <summary>シーン時間.</summary>
	private float m_time = 0.0f;
	/// <summary>サウンドディレイ.</summary>
	private float m_soundDelayTime = 0.0f;
	/// <summary>ジングル再生リクエスト.</summary>
	private bool m_jingleRequest = false;
	/// <summary>ステート.</summary>
	private State m_state = State.IDLE;
	/// <summary>シーン破棄.</summary>
	private bool m_destroy = false;

	/// <summary>終了.</summary>
	private bool m_term = false;

	/// <summary>パート.</summary>
	private Part m_part = Part.A;

	/// <summary>
	/// Seconds of unpaused scene time (m_time, reset in initialize) before ClickSkipButton accepts
	/// a skip, so taps in the first second are ignored.
	/// </summary>
	private const float SKIP_WAIT_TIME = 1.0f;
	/// <summary>
	/// One row per PartA value and one column per Target; all four entries name the same scene.
	/// </summary>
	private readonly SceneChanger.SceneName[][] PART_A_TABLE = new SceneChanger.SceneName[(int)PartA.NUM][]{
		new SceneChanger.SceneName[(int)Target.NUM]{
			SceneChanger.SceneName.SCOUT_DIRECTOR_A,
			SceneChanger.SceneName.SCOUT_DIRECTOR_A,
			SceneChanger.SceneName.SCOUT_DIRECTOR_A,
			SceneChanger.SceneName.SCOUT_DIRECTOR_A
		}
	};
	/// <summary>
	/// Indexed [PartB][Target]. Only the footballer column differs between rows: a rare footballer
	/// gets SCOUT_DIRECTOR_B_02_01, while a rare coach (column 2) still gets
	/// SCOUT_DIRECTOR_B_01_03.
	/// </summary>
	private readonly SceneChanger.SceneName[][] PART_B_TABLE = new SceneChanger.SceneName[(int)PartB.NUM][]{
		new SceneChanger.SceneName[(int)Target.NUM]{
			SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_01,
			SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_02,
			SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_03,
			SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_04
		},
		new SceneChanger.SceneName[(int)Target.NUM]{
			SceneChanger.SceneName.SCOUT_DIRECTOR_B_02_01,
			SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_02,
			SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_03,
			SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_04
		}
	};
	/// <summary>
	/// Indexed by PartC only, so the target type does not affect the C scene.
	/// </summary>
	private readonly SceneChanger.SceneName[] PART_C_TABLE = new SceneChanger.SceneName[(int)PartC.NUM]
		{
			SceneChanger.SceneName.SCOUT_DIRECTOR_C_01_01,
			SceneChanger.SceneName.SCOUT_DIRECTOR_C_02_01
		};
	/// <summary>
	/// Indexed by 0 or 1, the value of Part.A or Part.B; Update maps every other part to the Part.A
	/// entry.
	/// </summary>
	private readonly Sound.JINGLE[] JINGLE_TBL = new Sound.JINGLE[2]
		{
			Sound.JINGLE.ID_000,
			Sound.JINGLE.ID_001
		};
	/// <summary>
	/// Indexed [part][Target] like JINGLE_TBL; the inner arrays are created without initializers,
	/// so each delay is 0 seconds and the jingle starts on the first frame the countdown runs.
	/// </summary>
	private readonly float[][] JINGLE_DELAY_TBL = new float[2][]{
		new float[(int)Target.NUM],
		new float[(int)Target.NUM]
	};
	/// <summary>演出終了時のサウンド.</summary>
	private readonly Sound.BGM BGM_DEFAULT = Sound.BGM.ID_000;
	/// <summary>スカウトの演出（通常）.</summary>
	private SceneChanger.SceneName m_partAScene = SceneChanger.SceneName.SCOUT_DIRECTOR_A;
	///<summary>AリーナーPartA で演出があるかどうか.</summary>
	private bool m_isArenaPartA = false;
	/// <summary>スカウトの演出（高レア）.</summary>
	private SceneChanger.SceneName m_partBScene = SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_01;
	/// <summary>スカウトの演出（レア確定）.</summary>
	private SceneChanger.SceneName m_partCScene = SceneChanger.SceneName.SCOUT_DIRECTOR_C_01_01;

	/// <summary>ロード中.</summary>
	private bool m_loadWait = false;

	/// <summary>
	/// Found among the children, inactive ones included, in Awake; it stays inactive until the
	/// player layout callback turns it on, and procOut turns it off again.
	/// </summary>
	private SNSPostTrigger mPostTrigger = null;
	/// <summary>
	/// Set by setPause; while true, Update advances no time, skips are refused and procOut waits.
	/// </summary>
	private bool mIsPause = false;
	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="target_type">スカウトの対象種類.</param>
	/// <param name="target_value">スカウトの値.</param>
	/// <param name="callback">コールバック.</param>
	/// <param name="part">パート.</param>
	public void Init(int target_type, int target_value, Callback callback, Part part = Part.A)
	{
		// 初期設定.
		PartA partA = PartA.COMMON;
		// These defaults remain when the target is neither a footballer nor an item, or its data
		// cannot be built, so the NORMAL rows are used.
		PartB partB = PartB.NORMAL;
		PartC partC = PartC.NORMAL;
		// Type and value are kept for the part scenes' init calls in initApart, initBpart and
		// procAPart.
		m_targetType = target_type;
		m_targetValue = target_value;
		// Invoked by endScene once the presentation finishes or is cut short.
		m_callback = callback;
		// Decides which parts run: isNeedAPart is true only for Part.A, and procIn starts directly
		// in B for Part.B.
		m_part = part;

		// 演出条件の取得.
		if (ScoutScene.IsCategoryFootballer(m_targetType) != false)
		{
			// サッカー選手.
			m_target = Target.FOOTBALLER;
			OwnedFootballerData playerData = null;
			// Regular footballers are built at level 1 from the target value; awakened ones are
			// looked up first and built from their pc_footballer_id.
			if (m_targetType == ScoutScene.TargetTypePcFootballer)
			{
				// 通常の対象データ.
				playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, m_targetValue);
				playerData.SetupMyTeam(OwnedFootballerData.LEVEL_1);
			}
			else if (m_targetType == ScoutScene.TargetTypeMaxFootballer)
			{
				// 覚醒後の対象データ.
				MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get(m_targetValue);
				playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, maxFootballerData.pc_footballer_id);
				playerData.SetupMaxFootballer(maxFootballerData);
			}
			// Any other footballer category leaves playerData null, so the NORMAL B row is kept.
			if (playerData != null)
			{
				partA = PartA.COMMON;
				// The background type from the effect master data picks the B row;
				// selectScoutEffectBgForPartB falls back to NORMAL.
				partB = selectScoutEffectBgForPartB(playerData);
				// Once the row is chosen, the temporary data's references are cleared; nothing
				// later reads them.
				playerData.pcData = null;
				playerData.commonData = null;
				playerData.dynamicData = null;
				playerData.levelData = null;
				playerData = null;
			}
		}
		else if (m_targetType == ScoutScene.TargetTypeItem)
		{
			// Set before the lookup so a missing item still uses the ITEM column.
			m_target = Target.ITEM;
			// アイテム.
			ItemData item = ItemDataManager.Get(m_targetValue);
			if (item != null)
			{
				// アイテムの種類.
				   if (ScoutScene.IsCategoryCoach(ref item)    != false) { m_target = Target.COACH   ; }
				else if (ScoutScene.IsCategoryTrainer(ref item) != false) { m_target = Target.TRAINER ; }
				else { m_target = Target.ITEM ; }
				partA = PartA.COMMON;
				// Items at or above the rarity threshold use the RARE row. Since only the
				// footballer column differs between B rows, a rare item keeps
				// SCOUT_DIRECTOR_B_01_02 and changes only the C scene through partC.
				partB = (item.rarity_id >= ScoutScene.DemoItemRarityThreshold) ? PartB.RARE : PartB.NORMAL;
			}
		}

		// Example: a rare coach gives partB RARE, so partC is RARE and m_partCScene becomes
		// SCOUT_DIRECTOR_C_02_01.
		partC = (PartB)partB == PartB.NORMAL ? PartC.NORMAL : PartC.RARE;

		SceneChanger sc = SceneChanger.Instance;
		// 演出シーンのロード.
		m_partAScene = PART_A_TABLE[(int)partA][(int)m_target];
		m_partBScene = PART_B_TABLE[(int)partB][(int)m_target];
		m_partCScene = PART_C_TABLE[(int)partC];
		// Only the B scene is loaded here; the list overload loads the C scene and Awake loads the
		// 2D scene.
		sc.SceneLoad(m_partBScene);
	}

	/// <summary>
	/// Entry point for a result list: the first result chooses the scenes through the other
	/// overload, and the remaining results are shown in Part C.
	/// </summary>
	public void Init(List<GachaResult> results, Callback callback, Part part = Part.A)
	{
		// 初期設定.
		int index = 0;

		m_results = results;

		// Only the first result reaches the other Init, which is also what stores the callback and
		// part; with a null or empty list, neither the scenes nor the callback are set.
		if (m_results != null && index < m_results.Count &&  m_results[index] != null)
		{
			Init(m_results[index].target_type, m_results[index].target_value, callback, part);
		}

		// 演出シーンのロード.
		if (isNeedCPart())
		{
			// Part C is loaded only when there are two or more results (isNeedCPart).
			SceneChanger.Instance.SceneLoad(m_partCScene);
		}

		// IsInitEnd clears this while any scene is still loading.
		m_loadWait = true;
	}

	/// <summary>
	/// 初期化終了判定.
	/// </summary>
	/// <returns></returns>
	public bool IsInitEnd()
	{
		// ロード完了判定.
		SceneChanger sc = SceneChanger.Instance;
		// A and C count as loaded when their part is not needed; B and the shared 2D scene are
		// always required.
		bool loadA = !isNeedAPart() || sc.IsLoaded(m_partAScene);
		bool loadB = sc.IsLoaded(m_partBScene);
		bool loadC = !isNeedCPart() || sc.IsLoaded(m_partCScene);
		bool load2 = sc.IsLoaded(SceneChanger.SceneName.SCOUT_DIRECTOR_2D);
		if (((loadA != true) || (loadB != true) || (loadC != true)) || (load2 != true))
		{
			// まだロード中である.
			if (m_loadWait != false)
			{
				// オーバーレイしない.
				m_loadWait = false;
			}
		}

		// 確認.
		return loadA && loadB && loadC && load2;
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public void End()
	{
		// 状態に応じてスキップ処理.
		if (m_state < State.IN)
		{
			// 初期化中の場合.
			endScene();
			// Before IN nothing has been shown, so endScene runs at once, firing the callback, and
			// the machine stops; later states take the normal fade-out path instead.
			m_state = State.IDLE;
		}
		else if (m_state < State.OUT)
		{
			// 入り～中演出の場合.
			m_state = State.OUT;
		}
		else if (m_state < State.TERM)
		{
			// 演出終了処理中の場合.
			m_state = State.TERM;
		}

		// スキップ可能.
		m_skip = true;
		// Clearing the arena override means the next run rolls its A effect unless
		// setArenaPartAEffect is called again.
		m_isArenaPartA = false;
		m_arenaPartAEffect = ScoutDirectorPartAScene.Effect.NON;
	}

	/// <summary>
	/// 終了判定.
	/// </summary>
	/// <returns></returns>
	public bool IsEnd()
	{
		// True from endScene until initialize runs again on the next enable.
		return m_term;
	}

	/// <summary>
	/// 開始.
	/// </summary>
	private void Awake()
	{
		SceneChanger sc = SceneChanger.Instance;
		// Registers this controller under its scene name, which SetActive later uses to delete it.
		sc.SetSceneObject(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER, this);
		ActivateScene(false, false);

		// スカウトの結果を初期化.
		m_results = null;

		// スカウト演出共通シーンのロード.
		sc.SceneLoad(SceneChanger.SceneName.SCOUT_DIRECTOR_2D);

		// デバッグオブジェクト表示OFF.
		if (eTestData != null)
		{
			eTestData.SetActive(false);
		}

		// スキップオブジェクト非表示.
		if (eSkip != null)
		{
			// The skip UI stays hidden until procIn shows it.
			eSkip.SetActive(false);
		}

		// スキップラベル.
		if (eTextSkip != null)
		{
			eTextSkip.text = TextDataManager.Change("MSG_GACHADETAIL_T_SKIP");
		}

		// Inactive children are included; the trigger starts inactive and only the layout callback
		// turns it on.
		mPostTrigger = GetComponentInChildren<SNSPostTrigger>(true);
		if (mPostTrigger != null)
		{
			mPostTrigger.IsActive = false;
		}

		// スカウトシーン以外では、演出専用のマスターデータが未準備ならローカルで準備する.
		if (sc != null && ! sc.IsActive(SceneChanger.SceneName.SCOUT) && !ScoutEffectDataManager.IsSetup())
		{
			// Outside the scout scene the effect master data may not be set up yet, so it is
			// prepared locally; OnDestroy resets it under the same scene condition.
			ScoutEffectDataManager.Instance.LocalSetup();
		}
	}

	private void OnDestroy()
	{
		SceneChanger sc = SceneChanger.Instance;
		// Reset only when not in the scout scene, matching the local setup in Awake.
		if (sc != null && ! sc.IsActive(SceneChanger.SceneName.SCOUT) && ScoutEffectDataManager.IsExistInstance)
		{
			ScoutEffectDataManager.Instance.Reset();
		}
	}

	private void Start()
	{
		// The SNS post trigger is hooked once, after the 2D scene becomes active.
		StartCoroutine(enterSNSPostTrigger());
	}

	private IEnumerator enterSNSPostTrigger()
	{
		SceneChanger sc = SceneChanger.Instance;
		if (sc != null)
		{
			// Where posting is not allowed, no callbacks are attached and the trigger stays
			// inactive.
			if (isSNSPostTriggerValid)
			{
				// Waits frame by frame for the 2D scene, then one extra frame before reading its
				// player.
				while (!sc.IsActive(SceneChanger.SceneName.SCOUT_DIRECTOR_2D))
				{
					yield return 0;
				}
				yield return 0;
				GameObject obj = sc.GetScene(SceneChanger.SceneName.SCOUT_DIRECTOR_2D);
				if (obj != null)
				{
					var scout_director_2d = obj.GetComponent<ScoutDirector2DScene>();
					if (scout_director_2d.ePlayer.gameObject.activeSelf)
					{
						// When the player reports it is laid out, the post trigger turns on and
						// the B and C loops are extended by EXTENDED_TIME_AT_POST_TRIGGER seconds;
						// otherwise the trigger turns off and the extension is set back to 0.
						scout_director_2d.ePlayer.SetLayoutedCallback((bool is_layouted) => {
							// After a skip the post trigger and loop times are left untouched.
							if (m_skip)
							{
								return;
							}

							mPostTrigger.IsActive = is_layouted;

							float extend_time = is_layouted ? EXTENDED_TIME_AT_POST_TRIGGER : 0.0f;
							// B and C are checked separately because their references are cleared
							// as the machine moves on: procCPart clears B, and endScene clears all
							// three.
							if (sc.GetScene(m_partBScene) != null && m_scoutPartB != null)
							{
								m_scoutPartB.SetLoopExtendedTime(extend_time);
								if (is_layouted && sc.IsActive(m_partBScene))
								{
									// Faces are synced only in the part currently shown.
									setFaceLookBPartPlayer(m_scoutPartB.eFootballer);
								}
							}
							if (sc.GetScene(m_partCScene) != null && m_scoutPartC != null)
							{
								m_scoutPartC.SetLoopExtendedTime(extend_time);
								if (is_layouted && sc.IsActive(m_partCScene))
								{
									setFaceLookCPartPlayer(m_scoutPartC.CurrFootballer);
								}
							}
						});

						// Starting a post pauses at once; finishing one unpauses a frame later and
						// gives B and C extra loop time.
						mPostTrigger.SetPostCallback((bool is_start) => {
							if (is_start)
							{
								setPause(is_start);
							}
							else
							{
								StartCoroutine(releasePause());
							}
						});
					}
				}
			}
		}
	}

	/// <summary>
	/// Seconds added to the B and C loops while the post trigger is laid out.
	/// </summary>
	static readonly float EXTENDED_TIME_AT_POST_TRIGGER = 2.0f;

	/// <summary>
	/// Makes the first footballer smile, then copies its body materials to the last footballer so
	/// both show the same face; with a single footballer both indexes point to the same one.
	/// </summary>
	void setFaceLookBPartPlayer(Scout.Footballer[] footballers)
	{
		if (footballers == null || footballers.Length <= 0)
		{
			return;
		}
		int src_index = 0;
		int dst_index = footballers.Length - 1;
		var src_footballer = footballers[src_index];
		var dst_footballer = footballers[dst_index];
		if (src_footballer == null || dst_footballer == null)
		{
			return;
		}

		SkinnedMeshRenderer src_body = src_footballer.GetComponentInChildren<SkinnedMeshRenderer>();
		SkinnedMeshRenderer dst_body = dst_footballer.GetComponentInChildren<SkinnedMeshRenderer>();
		// If either body is missing there is nothing to copy, so the face is not changed either.
		if (src_body == null || dst_body == null)
		{
			return;
		}

		// Materials are copied only when the first footballer has a Player to set the face on.
		Player src_player = src_footballer.GetComponentInChildren<Player>();
		if (src_player != null)
		{
			src_player.MakeFaceLook (
				PlayerAvatar.AvatarDefine.FaceLookType.SMILE,
				0.0f,
				PlayerAvatar.AvatarDefine.FACE_LOOK_ANIM_DURATION_SCOUT
			);

			dst_body.materials = src_body.materials;	// 表情のシンクロを済ませたので、AからBへとマテリアルのみ上書きする.
		}
	}

	/// <summary>
	/// C shows one current footballer, so only its face is set and no materials are copied.
	/// </summary>
	void setFaceLookCPartPlayer(Scout.Footballer footballer)
	{
		if (footballer == null)
		{
			return;
		}
		
		Player player = footballer.GetComponentInChildren<Player>();
		if (player != null)
		{
			player.MakeFaceLook (
					PlayerAvatar.AvatarDefine.FaceLookType.SMILE,
					0.0f,
					PlayerAvatar.AvatarDefine.FACE_LOOK_ANIM_DURATION_SCOUT
			);
		}
	}

	/// <summary>
	/// True in a career match only while an AwardDialog sits under the dialog manager, or in the
	/// scout scene; anywhere else it is false.
	/// </summary>
	bool isSNSPostTriggerValid
	{
		get
		{
			SceneChanger sc = SceneChanger.Instance;
			if (sc.IsActive(SceneChanger.SceneName.MATCH) && GameStateManager.mGameMode == GameStateManager.GameMode.Career)
			{
				var dialog = DialogManager.mInstance.gameObject.GetComponentInChildren<AwardDialog>();
				if (dialog != null)
				{
					return true;
				}
			}
			else if (sc.IsActive(SceneChanger.SceneName.SCOUT))
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Pauses or resumes B and C together and hides the skip UI while paused; extend_time is
	/// applied only when above 0, which only releasePause passes.
	/// </summary>
	void setPause(bool is_pause, float extend_time = 0.0f)
	{
		mIsPause = is_pause;
		eSkip.SetActive(!is_pause);

		SceneChanger sc = SceneChanger.Instance;
		if (sc.GetScene(m_partBScene) != null && m_scoutPartB != null)
		{
			m_scoutPartB.IsPause = is_pause;

			if (extend_time > 0) { m_scoutPartB.SetLoopExtendedTime(extend_time, true); }
		}

		if (sc.GetScene(m_partCScene) != null && m_scoutPartC != null)
		{
			m_scoutPartC.IsPause = is_pause;

			if (extend_time > 0) { m_scoutPartC.SetLoopExtendedTime(extend_time, true); }
		}
	}

	/// <summary>
	/// Extra loop time given to B and C when a post finishes.
	/// </summary>
	static readonly float WAIT_TIME_AFTER_SNS_POST = 2.0f;

	/// <summary>
	/// Waits one frame before unpausing.
	/// </summary>
	IEnumerator releasePause()
	{
		yield return 0;
		setPause(false, WAIT_TIME_AFTER_SNS_POST);
	}

	/// <summary>
	/// Each enable restarts the presentation from INIT; the skip flag is cleared first, because
	/// ClickSkipButton refuses input while it is set.
	/// </summary>
	private void OnEnable()
	{
		// 初期化.
		m_skip = false;

		Sound.StopBgm();

		initialize();
	}

	/// <summary>
	/// Hiding the controller clears the skip label and restores the team. The controller scene is
	/// deleted, with the jingle stopped and the default BGM started, only if Update has run since
	/// the last deletion, because Update sets m_destroy every frame.
	/// </summary>
	public override void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
		if (!active)
		{
			clear();
			term();

			if (m_destroy)
			{
				StopAllCoroutines();

				// ジングル停止.
				Sound.StopJingle ();

				Sound.Play(BGM_DEFAULT, true);

				m_destroy = false;
				SceneChanger.Instance.DeleteScene (SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
			}
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		// While paused, the frame counts as zero time, so m_time, the skip wait and the jingle
		// delay all stop.
		m_deltaTime = UnityEngine.Time.deltaTime;
		if (mIsPause)
		{
			m_deltaTime = 0.0f;
		}
		m_time += m_deltaTime;

		// 再利用チェック.
		m_destroy = true;

		// フェード中はリターン.
		if (Fader.Instance.IsFade())
		{
			// During a fade, the jingle countdown, the state machine and touch handling all wait.
			return;
		}

		// procIn requests the jingle and sets the delay from JINGLE_DELAY_TBL; it counts down
		// here.
		if (m_jingleRequest)
		{
			m_soundDelayTime -= m_deltaTime;
			if (m_soundDelayTime <= 0.0f)
			{
				// Parts other than Part.B use the Part.A entry of this two-entry table, as procIn
				// does for JINGLE_DELAY_TBL.
				Sound.Play(JINGLE_TBL[(int)(m_part == Part.B ? Part.B : Part.A)]);
				m_jingleRequest = false;
			}
		}

		// One step per frame, with each proc method setting the next state. Normal order: INIT,
		// IN, A_PART (Part.A only), B_PART, C_PART (two or more results only), OUT, TERM, then
		// IDLE.
		switch(m_state)
		{
		case State.IDLE:
			break;
		case State.INIT:
			procInit();
			break;
		case State.IN:
			procIn();
			break;
		case State.A_PART:
			procAPart();
			break;
		case State.B_PART:
			procBPart();
			break;
		case State.C_PART:
			procCPart();
			break;
		case State.OUT:
			procOut();
			break;
		case State.TERM:
			procTerm();
			break;
		}

		// タッチ処理.
		if (Input.touchCount > 0)
		{
			// Any tap that ends on the first touch requests a skip; ClickSkipButton applies the
			// once-only, wait and pause checks.
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				ClickSkipButton();
			}
		}
	}

	/// <summary>
	/// スキップボタンクリック.
	/// </summary>
	public void ClickSkipButton()
	{
		// 既にスキップしている.
		if (m_skip != false) { return; }

		// スキップウエイト中.
		if (m_time < SKIP_WAIT_TIME) { return; }

		// Skipping is refused while an SNS post has paused the presentation.
		if (mIsPause)
		{
			return;
		}
		// 終了処理.
		End();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void initialize()
	{
		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);

		// チーム移動.
		TeamManager tm = TeamManager.mInstance;
		// m_teamMove stops a second initialize from saving the already moved position before term
		// restores it.
		if (tm != null && m_teamMove == false)
		{
			// チームを画面の外に待避させる.
			m_teamMovePosion = tm.transform.localPosition;
			// The team is moved to 10000 on every axis to keep it out of view; term puts it back.
			tm.transform.localPosition = m_teamMovedPosion;
			m_teamMove = true;
		}

		m_time = 0.0f;

		// Clearing m_term lets endScene run and call the callback again for this run.
		m_state = State.INIT;
		m_term = false;
	}

	/// <summary>
	/// 終了.
	/// </summary>
	private void term()
	{
		// チーム戻し.
		TeamManager tm = TeamManager.mInstance;
		// Restores the team only if initialize moved it.
		if (tm != null && m_teamMove != false)
		{
			// チームを元の位置に戻す.
			tm.transform.localPosition = m_teamMovePosion;
			m_teamMovePosion = Vector3.zero;
			m_teamMove = false;
		}
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	private void procInit()
	{
		// Unity runs a coroutine up to its first yield inside StartCoroutine, so each needed
		// part's init flag is already false when the state moves to IN; parts that are not needed
		// are marked done here.
		if (isNeedAPart())
		{
			StartCoroutine(initApart());
		}
		else
		{
			m_initEndPartA	= true;	// Aパート演出がない場合は通過
		}

		// Bパート演出の初期化.
		StartCoroutine(initBpart());

		if (isNeedCPart())
		{
			StartCoroutine(initCpart());
		}
		else
		{
			m_initEndPartC	= true;	// Cパート演出がない場合は通過
		}

		// procIn polls the three flags, so the state moves on before the coroutines finish.
		m_state = State.IN;
	}

	/// <summary>
	/// IN演出処理.
	/// </summary>
	private void procIn()
	{
		// 初期化が終了するまで待つ.
		bool is_start = m_initEndPartA && m_initEndPartB && m_initEndPartC;
		// Waits until A, B and C all report their init done.
		if (is_start != true) { return; }
		
		// Part.C uses the Part.A delay row, because the table has only two rows.
		m_soundDelayTime = JINGLE_DELAY_TBL[(int)(m_part == Part.B ? Part.B : Part.A)][(int)m_target];
		m_jingleRequest =true;

		// フェードイン.
		Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);

		// 演出開始.
		switch(m_part)
		{
		// Part.C also falls here and starts in the A scene.
		case Part.A:
		default:
			SceneChanger.Instance.SceneSetActive(m_partAScene, true);
			m_state = State.A_PART;
			break;
		// For Part.B, isNeedAPart is false and initApart never ran, so B starts directly.
		case Part.B:
			SceneChanger.Instance.SceneSetActive(m_partBScene, true);
			m_state = State.B_PART;
			break;
		}

		// スキップ表示.
		if (eSkip != null)
		{
			eSkip.SetActive(true);
		}
	}

	/// <summary>
	/// Part A 演出の処理.
	/// </summary>
	private void procAPart()
	{
		// Besides waiting for A to end, this makes sure m_scoutPartB is set before the switch to
		// B.
		SceneChanger sc = SceneChanger.Instance;

		// Part B シーンの取得処理.
		if (!sc.IsLoaded(m_partBScene))
		{
			// Until B is loaded, A keeps playing and the back button is not hooked.
			return;
		}
		// initBpart has normally set this already, because procIn waits for it; this lookup runs
		// only if it is still null.
		if (m_scoutPartB == null)
		{
			// 演出シーン（SCOUT_DIRECTOR_B）のスクリプト（ScoutDirectorPartBScene）の取得.
			GameObject obj = sc.GetScene(m_partBScene);
			if (obj != null)
			{
				m_scoutPartB = obj.GetComponent<ScoutDirectorPartBScene>();
			}

			if (m_scoutPartB != null)
			{
				m_scoutPartB.Init(m_targetType, m_targetValue);
			}
		}

		// Moves to B when A reports it has ended; while A is missing or still running, the back
		// button acts as a skip.
		if (m_scoutPartA != null && m_scoutPartA.IsEnd())
		{
			// Bパートを表示する.
			if (!sc.IsActive(m_partBScene))
			{
				sc.SceneSetActive(m_partBScene, true);
			}
			m_state = State.B_PART;
		}
		else {
			BackButtonManager.Instance.BackButtonProc(gameObject, ClickSkipButton);
		}
	}

	/// <summary>
	/// Part B 演出の処理.
	/// </summary>
	private void procBPart()
	{
		// Part A のシーンが有効なら無効にする.
		SceneChanger sc = SceneChanger.Instance;
		// On the first frame in B, A is hidden and its reference dropped.
		if (sc.IsActive(m_partAScene))
		{
			sc.SceneSetActive(m_partAScene, false);
			m_scoutPartA = null;
		}

		// With two or more results, B hands over to C at its change timing instead of waiting for
		// its end; with one result, B runs to its end and goes to OUT.
		if (m_scoutPartB != null && m_scoutPartB.IsChangeTiming() && isNeedCPart())
		{
			// Bパート演出途中の演出挿入タイミングに来たらCパートシーンを有効にする.
			if (!sc.IsActive(m_partCScene))
			{
				sc.SceneSetActive(m_partCScene, true);
			}
			m_state = State.C_PART;
		}
		else if (m_scoutPartB != null && m_scoutPartB.IsEnd())
		{
			// Bパート演出終了.
			m_state = State.OUT;
		}
		else
		{
			BackButtonManager.Instance.BackButtonProc(gameObject, ClickSkipButton);
		}
	}

	/// <summary>
	/// Part C演出の処理.
	/// </summary>
	private void procCPart()
	{
		// Part B のシーンが有効なら無効にする.
		SceneChanger sc = SceneChanger.Instance;
		// B is hidden once C is shown, and its reference is cleared, so the SNS callbacks and
		// setPause stop touching it.
		if (sc.IsActive(m_partBScene))
		{
			sc.SceneSetActive(m_partBScene, false);
			m_scoutPartB = null;
		}

		// The presentation ends when C ends.
		if (m_scoutPartC != null && m_scoutPartC.IsEnd())
		{
			// Cパート演出終了.
			m_state = State.OUT;
		}
		else
		{
			BackButtonManager.Instance.BackButtonProc(gameObject, ClickSkipButton);
		}
	}

	/// <summary>
	/// OUT演出処理.
	/// </summary>
	private void procOut()
	{
		// The fade-out waits while an SNS post is in progress.
		if (mIsPause)
		{
			return;
		}

		// Posting is switched off once the presentation is leaving.
		if (mPostTrigger != null)
		{
			mPostTrigger.IsActive = false;
		}
		// フェードアウト.
		Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
		// Update returns while the fade runs, so TERM and endScene run only after the fade-out
		// finishes.
		m_state = State.TERM;
	}

	/// <summary>
	/// 終了.
	/// </summary>
	private void procTerm()
	{
		// 演出終了.
		endScene();

		m_state = State.IDLE;
	}

	/// <summary>
	/// PartA演出の初期化.
	/// </summary>
	private IEnumerator initApart()
	{
		// 初期化終了状態を無効.
		m_initEndPartA = false;

		SceneChanger sc = SceneChanger.Instance;

		// パートAのロードが完了するまで待つ.
		while (!sc.IsLoaded(m_partAScene))
		{
			// Polls once per frame until the A scene is loaded.
			yield return false;
		}

		// パートAのスクリプトと初期化処理.
		GameObject obj = sc.GetScene(m_partAScene);
		if (obj != null)
		{
			m_scoutPartA = obj.GetComponent<ScoutDirectorPartAScene>();
		}

		// パートＡが有効なら演出を設定して初期化する.
		if (m_scoutPartA != null)
		{
			ScoutDirectorPartAScene.Effect effect = ScoutDirectorPartAScene.Effect.NON;
			var eff_data_sets = new List<ScoutEffectDataSet>();

			// For each footballer result, an effect data set is collected from the effect master
			// data by rarity and specialty; results of other types add nothing.
			if (m_results != null)
			{
				for (int result_index = 0; result_index < m_results.Count; result_index++)
				{
					OwnedFootballerData player_data = null;
					if (m_results[result_index].target_type == ScoutScene.TargetTypePcFootballer)
					{
						player_data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, m_results[result_index].target_value);
						player_data.SetupMyTeam(OwnedFootballerData.LEVEL_1);
					}
					else if (m_results[result_index].target_type == ScoutScene.TargetTypeMaxFootballer)
					{
						MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get(m_results[result_index].target_value);
						if (maxFootballerData != null)
						{
							player_data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, maxFootballerData.pc_footballer_id);
							player_data.SetupMaxFootballer(maxFootballerData);
						}
						maxFootballerData = null;
					}

					ScoutDirectorPartAScene.Effect net_effect = ScoutDirectorPartAScene.Effect.NON;
					if (player_data != null)
					{
						if (player_data.commonData != null)
						{
							ScoutEffectData effect_data;
							// A footballer without matching effect data adds no set.
							if (ScoutEffectDataManager.TryGetScoutEffectData(player_data.commonData.rarity_id, player_data.commonData.other_pc_footballers_specialty_id, out effect_data))
							{
								eff_data_sets.Add(new ScoutEffectDataSet(player_data.footballer_id, effect_data));
							}
						}
						// The temporary data's references are cleared once the set is built.
						player_data.pcData = null;
						player_data.commonData = null;
						player_data.dynamicData = null;
						player_data.levelData = null;
						player_data = null;
					}

					if (effect < net_effect)
					{
						effect = net_effect;
					}
				}
			}

			// An arena effect set by setArenaPartAEffect replaces the roll; otherwise an effect is
			// rolled for each set and the best one is used.
			if (m_isArenaPartA)
			{
				effect = m_arenaPartAEffect;
			}
			else
			{
				effect = ScoutDirectorController.selectScoutEffect(eff_data_sets);
			}
			// The A scene's own init runs to completion before this coroutine continues.
			yield return StartCoroutine(m_scoutPartA.Init(m_targetType, m_targetValue, effect));
		}
		
		// パートAのシーンが有効なら、ここで非アクティブ処理を行う.
		if (sc.IsActive(m_partAScene))
		{
			// The scene stays hidden until procIn activates it.
			sc.SceneSetActive(m_partAScene, false);
		}
		
		// 初期化終了状態を有効.
		m_initEndPartA = true;
	}

	/// <summary>
	/// PartB演出の初期化.
	/// </summary>
	private IEnumerator initBpart()
	{
		// 初期化終了状態を無効.
		m_initEndPartB = false;

		SceneChanger sc = SceneChanger.Instance;

		// パートBのロードが完了するまで待つ.
		while (!sc.IsLoaded(m_partBScene))
		{
			yield return false;
		}

		// パートBのスクリプトと初期化処理.
		GameObject obj = sc.GetScene(m_partBScene);
		if (obj != null)
		{
			m_scoutPartB = obj.GetComponent<ScoutDirectorPartBScene>();
		}

		// パートＢが有効なら演出を設定して初期化する.
		if (m_scoutPartB != null)
		{
			// B is initialized with the first result's type and value.
			yield return StartCoroutine(m_scoutPartB.Init(m_targetType, m_targetValue));
		}

		// パートBのシーンが有効なら、ここで非アクティブ処理を行う.
		if (sc.IsActive(m_partBScene))
		{
			sc.SceneSetActive(m_partBScene, false);
		}

		// 初期化終了状態を有効.
		m_initEndPartB = true;
	}

	/// <summary>
	/// PartC演出の初期化.
	/// </summary>
	private IEnumerator initCpart()
	{
		// 初期化終了状態を無効.
		m_initEndPartC = false;

		SceneChanger sc = SceneChanger.Instance;

		// パートCのロードが完了するまで待つ.
		while (!sc.IsLoaded(m_partCScene))
		{
			yield return false;
		}

		// パートCのスクリプトと初期化処理.
		GameObject obj = sc.GetScene(m_partCScene);
		if (obj != null)
		{
			m_scoutPartC = obj.GetComponent<ScoutDirectorPartCScene>();
		}

		if (m_scoutPartC != null)
		{
			// The C scene is reset and given a frame, then initialized once for each result from
			// the second one on, each call running to completion before the next.
			m_scoutPartC.Init();
			yield return false;

			// パートＣが有効なら演出を設定して初期化する.
			for (int i = 1; i < m_results.Count; i++)
			{
				// Example: with 10 results, C gets 9 calls for indexes 1 to 9; index 0 is shown by
				// A and B.
				yield return StartCoroutine(m_scoutPartC.Init(m_results[i].target_type, m_results[i].target_value));
			}
		}

		// パートCのシーンが有効なら、ここで非アクティブ処理を行う.
		if (sc.IsActive(m_partCScene))
		{
			sc.SceneSetActive(m_partCScene, false);
		}

		// 初期化終了状態を有効.
		m_initEndPartC = true;
	}

	/// <summary>
	/// TERM演出処理.
	/// </summary>
	private void endScene()
	{
		SceneChanger sc = SceneChanger.Instance;
		// Runs only once per run: m_term blocks repeat calls from End and procTerm, and initialize
		// clears it.
		if (m_term != true)
		{
			// TERM演出.
			m_term = true;

			// パート演出シーンは状態にかかわらず終了させる.
			if (sc != null)
			{
				// For each scene, an active one is just hidden, while an inactive but existing one
				// first gets SuicidePermit and is then hidden.
				GameObject treturn = null;
				//Aパート演出.
				if (sc.IsActive(m_partAScene))
				{
					sc.SceneSetActive(m_partAScene, false);
				}
				else
				if ((treturn = sc.GetScene(m_partAScene)) != null)
				{
					ScoutDirectorPartAScene scene = treturn.GetComponent<ScoutDirectorPartAScene>();
					if (scene != null)
					{
						 scene.SuicidePermit();
					}
					sc.SceneSetActive(m_partAScene, false);
				}
				// References are dropped whether or not the scene existed.
				m_scoutPartA = null;

				//Bパート演出
				if (sc.IsActive(m_partBScene))
				{
					sc.SceneSetActive(m_partBScene, false);
				}
				else
				if ((treturn = sc.GetScene(m_partBScene)) != null)
				{
					ScoutDirectorPartBScene scene = treturn.GetComponent<ScoutDirectorPartBScene>();
					if (scene != null)
					{
						 scene.SuicidePermit();
					}
					sc.SceneSetActive(m_partBScene, false);
				}
				m_scoutPartB = null;

				//Cパート演出
				if (sc.IsActive(m_partCScene))
				{
					sc.SceneSetActive(m_partCScene, false);
				}
				else
				if ((treturn = sc.GetScene(m_partCScene)) != null)
				{
					ScoutDirectorPartCScene scene = treturn.GetComponent<ScoutDirectorPartCScene>();
					if (scene != null)
					{
						 scene.SuicidePermit();
					}
					sc.SceneSetActive(m_partCScene, false);
				}
				m_scoutPartC = null;


				// 一番大きいキャンパス.
				if (sc.IsActive(SceneChanger.SceneName.SCOUT_DIRECTOR_2D))
				{
					sc.SceneSetActive(SceneChanger.SceneName.SCOUT_DIRECTOR_2D, false);
				}
				else
				if ((treturn = sc.GetScene(SceneChanger.SceneName.SCOUT_DIRECTOR_2D)) != null)
				{
					ScoutDirector2DScene scene = treturn.GetComponent<ScoutDirector2DScene>();
					if (scene != null)
					{
						 scene.SuicidePermit();
					}
					sc.GetScene(SceneChanger.SceneName.SCOUT_DIRECTOR_2D).GetComponent<ScoutDirector2DScene>().SuicidePermit();
					sc.SceneSetActive(SceneChanger.SceneName.SCOUT_DIRECTOR_2D, false);
				}
			}

			// コールバック.
			if (m_callback != null)
			{
				// The callback runs after every part scene has been handled, and at most once per
				// run.
				m_callback();
			}
		}
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	private void clear()
	{
		// スキップラベルクリア.
		if (eTextSkip != null)
		{
			// Called when the controller is hidden.
			eTextSkip.text = string.Empty;
		}
	
	}

	/// <summary>
	/// Part A 演出が必要か？.
	/// </summary>
	/// <returns></returns>
	private bool isNeedAPart()
	{
		// Only Part.A plays the A scene.
		return m_part == Part.A;
	}

	/// <summary>
	/// Part C (結果) 演出が必要か？.
	/// </summary>
	/// <returns></returns>
	private bool isNeedCPart()
	{
		// The first result is shown in A and B, so C is needed only when there is a second result.
		return m_results != null && m_results.Count > 1;
	}

	/// <summary>
	/// Takes effect only if called before initApart picks the effect during the INIT step; End
	/// clears it.
	/// </summary>
	public void setArenaPartAEffect(ScoutDirectorPartAScene.Effect effect)
	{
		m_isArenaPartA = true;
		m_arenaPartAEffect = effect;
	}

	/// <summary>
	/// Returns NORMAL unless the footballer has effect data whose background type has a PartB
	/// entry.
	/// </summary>
	private static PartB selectScoutEffectBgForPartB(OwnedFootballerData player_data)
	{
		PartB profound_bg = PartB.NORMAL;

		ScoutEffectData effect_data;
		PartB good_bg;
		if (player_data != null && player_data.commonData != null &&
			ScoutEffectDataManager.TryGetScoutEffectData(
				player_data.commonData.rarity_id,
				player_data.commonData.other_pc_footballers_specialty_id,
				out effect_data) &&
			sScoutEffectBgTypeToPartB.TryGetValue(effect_data.bg_type, out good_bg))
		{
			profound_bg = good_bg;
		}

		return profound_bg;
	}

	/// <summary>
	/// BgType values that are not listed here keep the NORMAL fallback.
	/// </summary>
	private static readonly Dictionary<ScoutEffectData.BgType, PartB> sScoutEffectBgTypeToPartB =
		new Dictionary<ScoutEffectData.BgType, PartB>{
			{ ScoutEffectData.BgType.NORMAL, PartB.NORMAL },
			{ ScoutEffectData.BgType.RARE, PartB.RARE }
	};
	
	/// <summary>
	/// Same lookup as for Part B, but it returns the C scene's own enum.
	/// </summary>
	public static ScoutDirectorPartCScene.PartC SelectScoutEffectBgForPartC(OwnedFootballerData player_data)
	{
		ScoutDirectorPartCScene.PartC profound_bg = ScoutDirectorPartCScene.PartC.NORMAL;
		
		ScoutEffectData effect_data;
		ScoutDirectorPartCScene.PartC good_bg;
		if (player_data != null && player_data.commonData != null &&
		    ScoutEffectDataManager.TryGetScoutEffectData(
				player_data.commonData.rarity_id,
				player_data.commonData.other_pc_footballers_specialty_id,
				out effect_data) &&
		    sScoutEffectBgTypeToPartC.TryGetValue(effect_data.bg_type, out good_bg))
		{
			profound_bg = good_bg;
		}
		
		return profound_bg;
    }
    
    private static readonly Dictionary<ScoutEffectData.BgType, ScoutDirectorPartCScene.PartC> sScoutEffectBgTypeToPartC =
	new Dictionary<ScoutEffectData.BgType, ScoutDirectorPartCScene.PartC>{
		{ ScoutEffectData.BgType.NORMAL, ScoutDirectorPartCScene.PartC.NORMAL },
		{ ScoutEffectData.BgType.RARE, ScoutDirectorPartCScene.PartC.RARE }
	};

	/// <summary>
	/// Rolls a random effect for every set and stores it in that set. It then sorts the sets in
	/// descending order by effect, rarity, specialty priority (a missing specialty counts as
	/// int.MaxValue) and footballer id. Only the first entry's effect is returned, so the result is
	/// the largest rolled effect, or NON for an empty list.
	/// </summary>
	private static ScoutDirectorPartAScene.Effect selectScoutEffect(List<ScoutEffectDataSet> eff_data_sets)
	{
		// First, calculate 'effect' for all fetched effect parameters.
		ScoutDirectorPartAScene.Effect effect = ScoutDirectorPartAScene.Effect.NON;
		foreach (ScoutEffectDataSet set in eff_data_sets)
		{
			set.effect = ScoutDirectorController.testScoutEffect(set.eff_data);
		}
		
		// Then, sort the parameters and select the best one.
		List<ScoutEffectDataSet> sorted_sets = eff_data_sets
			.OrderByDescending(dto => dto.effect)
			.ThenByDescending(dto => dto.eff_data.rarity_id)
			.ThenByDescending(dto => {
				var pc_specialty = DataBase.ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.Get(dto.eff_data.pc_footballers_specialty_id);
				return pc_specialty == null ? int.MaxValue : pc_specialty.priority;
			})
			.ThenByDescending(dto => dto.pc_footballer_id)
			.ToList();
		if (sorted_sets != null && sorted_sets.Count > 0)
		{
			effect = sorted_sets[0].effect;
		}
		
		return effect;
    }
    
	/// <summary>
	/// Pairs a footballer id with its effect data; selectScoutEffect fills in effect before
	/// sorting.
	/// </summary>
	private class ScoutEffectDataSet
	{
		public ScoutDirectorPartAScene.Effect effect;
		public int pc_footballer_id;
		public ScoutEffectData eff_data;
		
		public ScoutEffectDataSet(int _pc_footballer_id, ScoutEffectData _eff_data,
		                                 ScoutDirectorPartAScene.Effect _effect = ScoutDirectorPartAScene.Effect.NON)
		{
			pc_footballer_id = _pc_footballer_id;
			eff_data = _eff_data;
			effect = _effect;
		}
	}
    
	/// <summary>
	/// Picks an effect type at random in proportion to its weight, walking the entries in the
	/// dictionary's enumeration order; with no weights, nothing matches and NON is returned.
	/// </summary>
	private static ScoutDirectorPartAScene.Effect testScoutEffect(ScoutEffectData eff_data)
	{
		ScoutDirectorPartAScene.Effect profound_effect = ScoutDirectorPartAScene.Effect.NON;
		
		int weight_sum = 0;
		foreach (int weight in eff_data.EffectWeights.Values)
		{
			weight_sum += weight;
		}
		// With int arguments Range excludes the upper bound, so rnd runs from 0 to weight_sum - 1.
		int rnd = UnityEngine.Random.Range(0, weight_sum);
		
		foreach (KeyValuePair<ScoutEffectData.EffectType, int> pair in eff_data.EffectWeights)
		{
			rnd -= pair.Value;
			// The first entry that takes rnd below zero wins. Example: weights 70, 25 and 5 give a
			// sum of 100; rnd 80 becomes 10 after the first entry and -15 after the second, so the
			// second type is chosen.
			if (rnd < 0)
			{
				ScoutDirectorPartAScene.Effect good_effect;
				// An effect type without a mapping yields NON but still ends the search.
				if (sScoutEffectTypeToPartAEffect.TryGetValue(pair.Key, out good_effect))
				{
					profound_effect = good_effect;
				}
				break;
			}
		}
		
		return profound_effect;
	}
	
	/// <summary>
	/// EffectType NORMAL maps to no effect, SILVER to NORMAL and GOLD to SPECIAL.
	/// </summary>
	private static readonly Dictionary<ScoutEffectData.EffectType, ScoutDirectorPartAScene.Effect> sScoutEffectTypeToPartAEffect =
		new Dictionary<ScoutEffectData.EffectType, ScoutDirectorPartAScene.Effect>
	{
		{ ScoutEffectData.EffectType.NORMAL, ScoutDirectorPartAScene.Effect.NON },
		{ ScoutEffectData.EffectType.SILVER, ScoutDirectorPartAScene.Effect.NORMAL },
		{ ScoutEffectData.EffectType.GOLD, ScoutDirectorPartAScene.Effect.SPECIAL }
	};

	/// <summary>
	/// Effects without an entry fall back to the NORMAL texture.
	/// </summary>
	public static Scout.Footballer.SHOES_TEX SelectScoutEffectShoesTex(ScoutDirectorPartAScene.Effect effect)
	{
		Scout.Footballer.SHOES_TEX profound_shoes_tex = Scout.Footballer.SHOES_TEX.NORMAL;

		Scout.Footballer.SHOES_TEX good_shoes_tex;
		if (sPartAEffectToShoesTex.TryGetValue(effect, out good_shoes_tex))
		{
			profound_shoes_tex = good_shoes_tex;
		}

		return profound_shoes_tex;
	}

	private static readonly Dictionary<ScoutDirectorPartAScene.Effect, Scout.Footballer.SHOES_TEX> sPartAEffectToShoesTex =
		new Dictionary<ScoutDirectorPartAScene.Effect, Scout.Footballer.SHOES_TEX>
	{
		{ ScoutDirectorPartAScene.Effect.NON, Scout.Footballer.SHOES_TEX.NORMAL },
		{ ScoutDirectorPartAScene.Effect.NORMAL, Scout.Footballer.SHOES_TEX.RARE },
		{ ScoutDirectorPartAScene.Effect.SPECIAL, Scout.Footballer.SHOES_TEX.SPECIAL }
	};
}
