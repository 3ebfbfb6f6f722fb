/*
 * Runs a flick-to-shoot free kick mini-game as a per-frame state machine. Update dispatches on
 * m_state through idle, flick, kick, performance, result, fade-out, fade-in and end. A swipe
 * becomes an impulse on the ball's Rigidbody, and later swipes bend the ball in flight. The public
 * Miss, Goal, Good, Great and Exellent methods raise the shot's grade, which goto_result turns
 * into combo, life and score calls on the MiniGameManager. Difficulty lives in weighted lottery
 * tables indexed by m_level; SetupMasterTable overwrites them from master data on every enable,
 * before initialize places the kicker, keepers, camera and target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniGame;

/* フリーキックミニゲームのシーン */
public class FreeKickScene : SceneBaseInMenuCommon
{
	/* プレハブやオブジェクトへの参照 */
	public FreeKick.Ball e_Ball;
	public FreeKick.Keeper e_Keeper;
	public FreeKick.Kicker e_Kicker;
	public FreeKick.Target e_Target;
	public FreeKick.HitMark e_HitMark;
	/// <summary>
	/// Fallback keeper footballer ids for the S, M and L slots. initialize replaces them with
	/// advertised goalkeepers, or with randomly chosen owned ones, when any exist.
	/// </summary>
	public int e_KeeperS_FootballerId;
	public int e_KeeperM_FootballerId;
	public int e_KeeperL_FootballerId;

	/* 状態定義 */
	[NonSerialized]
	STATE m_state = STATE.IDLE;

	/* 変数定義 */
	GameObject m_ball = null;						      // ボールオブジェクトへの参照
	/// <summary>
	/// Effect child under the ball. It is shown from launch until a result or obstacle hit, and its
	/// parent's name is what PlaneShadow receives as the ball caster.
	/// </summary>
	GameObject m_ball_effect = null;				    // ボールエフェクトオブジェクトへの参照
	Renderer m_ball_renderer = null;				    // ボール画像のレンダー
	Camera m_main_camera = null;					      // メインカメラのコンポーネントへの参照
	MiniGameManager m_minigame_manager = null;	  // ミニゲーム管理オブジェクトのコンポーネントへの参照
	/// <summary>
	/// Current kick spot, used as an index into e_BallPosition. OnValidate falls back to it when
	/// the inspector value is out of range.
	/// </summary>
	VARIATION m_variation = 0;						      // バリエーションナンバー
	/// <summary>
	/// Launch impulse computed by flick_judgment: a unit direction times e_BallSpeed. The keeper's
	/// Move receives it too, and it is zeroed before each new flick.
	/// </summary>
	Vector3 m_ball_distnation = Vector3.zero;		  // ボールが飛ぶ方向ベクトル
	/// <summary>
	/// SmoothDamp velocity state for the camera's Euler angles during KICK. It must persist between
	/// frames and is zeroed for each shot.
	/// </summary>
	Vector3 m_camera_velocity = Vector3.zero;		  // カメラが動く速さ
	/// <summary>
	/// Row index into every lottery table and into e_TargetBaseSpeed. It rises by one per scored
	/// hit and is pulled back when it passes the end of a table.
	/// </summary>
	int m_level = 0;								              // 難易度レベル
	/// <summary>
	/// Only ever assigned 0 here; it is cast to Kicker.PreferredFoot for Init and SetPreferredFoot.
	/// </summary>
	int m_preferred_foot = 0;						        // キッカーの利き足
	TrainingCommon.TrainingDefine.Grade m_grade = TrainingCommon.TrainingDefine.Grade.None;					    // パフォーマンスの評価
	/// <summary>
	/// Grade already scored for the current shot. goto_result applies combo, life and score only
	/// when m_grade differs from it, so a repeated call with the same grade is not counted twice.
	/// </summary>
	TrainingCommon.TrainingDefine.Grade m_grade_old = TrainingCommon.TrainingDefine.Grade.None;				  // パフォーマンスの評価（一世代前）
	Flick m_flick = null;							          // フリックへの参照
	FreeKick.FlickLocus m_flick_locus = null;		  // フリックの軌跡への参照
	readonly string FLICK_LOCUS_PREFAB = "Scene/Minigame/FreeKick/Prefab/FlickLocus";

	/// <summary>
	/// Column picked from CHANCE_BALL_LOTTERY; nonzero marks a chance ball. It also indexes
	/// e_BallMaterial and CHANCE_MAGNIFICATION_TBL.
	/// </summary>
	int m_chance_ball = 0;							        // チャンスボールかどうか
	/// <summary>
	/// Set from e_TargetMove by the size lottery. While true, the target is told to Move on every
	/// FLICK frame.
	/// </summary>
	bool m_target_move = false;						      // ターゲットを動かすかどうか
	/// <summary>
	/// Lets swipe_curve bend the ball. It is set at launch and cleared by TouchObstacle.
	/// </summary>
	bool m_curve = false;							          // ボールがカーブするかどうか
	/// <summary>
	/// Set by Goal. Without it, goto_result counts the shot as a miss even after a target hit.
	/// </summary>
	bool m_goal = false;							          // ゴールしたかどうか
	/// <summary>
	/// Raised by proc_fade_out so that proc_fade_in re-rolls the layout exactly once, on its first
	/// frame after the fade-out ends.
	/// </summary>
	bool m_request_set = false;						      // リセットの要請
	readonly string MINIGAME_MANAGER_PREFAB = "Scene/Minigame/MiniGameManager";
	readonly string MINIGAME_MANAGER_NAME = "MiniGameManager";
	readonly string GAME_NAME = "Game";
	readonly string BALL_EFFECT_NAME = "Ball/Effect Emitter BallEffect";
	readonly string BALL_NAME = "Ball";
	readonly string MAIN_CAMERA_NAME = "FreeKickMainCamera";
	readonly string FIELD_NAME = "Field 1";
	/// <summary>
	/// Frame time captured at the top of Update and reused by flick_judgment.
	/// </summary>
	float m_delta_time = 0.0f;						        // 経過時間
	/// <summary>
	/// Time spent in the current state. Each transition sets it to 0, and Update stops adding to it
	/// while a fade runs or time is paused.
	/// </summary>
	float m_proc_time = 0.0f;						        // 進行時間
	/// <summary>
	/// Time spent mid-swipe, compared against e_FlickTimeLimit.
	/// </summary>
	float m_flick_time = 0.0f;						        // 経過時間
	/// <summary>
	/// Set true by every Update and false at the end of initialize, so exitScene destroys the scene
	/// only if at least one frame has run since the last initialize.
	/// </summary>
	bool m_destroy = false;						        // シーン終了時に破棄するかどうか

	/* 定数定義 */
	/* 音 */
	public static Sound.SE SE_WHISTLE_START = Sound.SE.ID_012;    // ミニゲームスタート
	public static Sound.SE SE_WHISTLE_END = Sound.SE.ID_013;      // ミニゲーム終了
	public static Sound.SE SE_SHOOT = Sound.SE.ID_014;            // フリックキック開始
	public static Sound.SE SE_BOUND_POST = Sound.SE.ID_019;       // ポスト跳ね返り音
	public static Sound.SE SE_HIT_TARGET = Sound.SE.ID_029;	      // 命中
	public static Sound.SE SE_SAVING = Sound.SE.ID_032;           // キーパー方向へ行った
	public static Sound.SE SE_BOUND = Sound.SE.ID_032;            // バウンド
	public static Sound.SE SE_MARVELLOUS = Sound.SE.ID_033;       // すばらしい命中

	// ゴールの位置
	public Vector3 e_GoalPosition = new Vector3(52.45f, 0.0f, 0.0f);

	// ボールの速さ
	public float e_BallSpeed = 15.5f;

	/* EDITORから設定できる変数 */
	public int e_StadiumId = 12;					      // 使用するスタジアムのID
	/// <summary>
	/// Seconds a swipe may last before it is judged. It is also the span over which the flick
	/// trail's progress runs from 0 to 1.
	/// </summary>
	[Range(0.2f, 1.0f)]
	[SerializeField]
	public float e_FlickTimeLimit = 0.2f;			    // フリック可能な時間
	/// <summary>
	/// Upper bound, in degrees, on the value Flick.GetFlickAngle returns for a swipe to be
	/// accepted.
	/// </summary>
	[Range(45.0f, 90.0f)]
	[SerializeField]
	public float e_FlickAngleLimit = 75.0f;			    // フリック有効と判定するフリックの角度
	/// <summary>
	/// Passed with the ball's screen point to Flick.IsPickupCircle to accept a swipe, and used for
	/// both the width and the height of the touch ring.
	/// </summary>
	public float e_BallRange = 256.0f;				      // ボールからどれだけの範囲でフリックを検出するか
	/// <summary>
	/// Divided by the camera's field of view to shrink the sideways part of a swipe. At a 60 degree
	/// view, 72 gives 1.2, so the swipe's x is divided by 1.2.
	/// </summary>
	[Range(45, 180)]
	[SerializeField]
	public float e_FlickPerspective = 72.0f;		      // フリック方向を補正する割合（遠近感を強めたい場合は小さくする）
	/// <summary>
	/// Smooth time passed to Vector3.SmoothDamp while the camera turns toward the ball during KICK.
	/// </summary>
	[Range(0.0f, 1.5f)]
	[SerializeField]
	public float e_ApproachSmoothTime = 1.05f;		    // カメラがボールにスムーズに近づいていくときの移動速度
	/// <summary>
	/// Keeper-to-ball distance, in local coordinates, under which proc_performance calls Jump on
	/// each frame.
	/// </summary>
	[Range(5.0f, 10.0f)]
	[SerializeField]
	public float e_KeeperResponseNear = 7.5f;		     // キーパーが動作を起こす距離
	/// <summary>
	/// Seconds in PERFORMANCE before the shot is forced to a miss.
	/// </summary>
	[Range(1.0f, 3.5f)]
	[SerializeField]
	public float e_PerformanceTime = 1.5f;			    // カメラ固定＆チャンス演出を行う時間
	/// <summary>
	/// Seconds spent in RESULT before moving on to END or FADE_OUT.
	/// </summary>
	[Range(1.0f, 3.5f)]
	[SerializeField]
	public float e_ResultTime = 1.5f;				       // 結果を見る時間
	/// <summary>
	/// Divisor for the variable curve force: a swipe delta distance of 98 gives a force scale of 98
	/// / 19.6 = 5.
	/// </summary>
	public float e_BallCurveFactor = 19.6f;			    // バナナシュートの曲がり具合の係数
	/// <summary>
	/// When true, each curve swipe pushes with e_CurvePower. When false, the push scales with the
	/// swipe distance.
	/// </summary>
	public bool e_CurvePowerFixed = true;			      // バナナシュートの曲がりの強さは固定か
	public float e_CurvePower = 30.0f;				      // バナナシュートの曲がりの強さ（固定にするなら）
	/// <summary>
	/// Wait after the fade-out finishes and before the fade-in starts and swiping resumes.
	/// </summary>
	[Range(0.0f, 1.0f)]
	[SerializeField]
	public float e_FadeBlankTime = 0.5f;		      // 強制遷移：遷移完了してから開始するまでの間隔
	/// <summary>
	/// With ON, every set_level call applies e_Variation instead of drawing a kick spot.
	/// </summary>
	public enum CUSTOM_MODE { OFF, ON, }
	public CUSTOM_MODE e_Custom = CUSTOM_MODE.OFF;	      // ボールコースのカスタマイズのON/OFF
	public VARIATION e_Variation = VARIATION.CENTER;	  // ボールコース
	/// <summary>
	/// Inspector request: the next unforced set_level call re-rolls the layout and clears this
	/// flag.
	/// </summary>
	public bool e_Reset = false;					      // 難度の再設定の要請
	[NonSerialized]
	public DailyTrainingAdvertisesData ADVERTISE_DATA = null; // デイリー用（絆用を含む）・広告差し替え用
	/// <summary>
	/// Advertised goalkeepers. This is left untouched when none are found, so a list from an
	/// earlier load can remain.
	/// </summary>
	public List<DataBase.Footballers> ADVERTISE_KEEPER = null;
	/// <summary>
	/// Holds at most one advertised kicker, chosen by GetFootBallerDataIndex(false). Like the
	/// keeper list, it is not cleared when nothing is found.
	/// </summary>
	public List<DataBase.Footballers> ADVERTISE_KICKER = null;
	[SerializeField]
	public ColliderInfo[] COLLIDER_INFO;

	[Serializable]
	public class ColliderInfo
	{
		public string name;
		public bool sphere;
		public Vector3 center;
		public float radius;
	}

	/// <summary>
	/// Shot flow: IDLE, FLICK, KICK, PERFORMANCE, RESULT, then FADE_OUT and FADE_IN back to FLICK,
	/// or END when the manager reports game over. NUM is not a state.
	/// </summary>
	enum STATE
	{
		IDLE,
		FLICK,
		KICK,
		PERFORMANCE,
		RESULT,
		FADE_OUT,
		FADE_IN,
		END,
		NUM,
	}

	/// <summary>
	/// Kick spots. Each value indexes e_BallPosition, and the order matches the columns of
	/// BALL_POS_LOTTERY.
	/// </summary>
	public enum VARIATION
	{
        CENTER,         // 真ん中
        HALF_LEFT,      // 半分左
        HALF_RIGHT,     // 半分右
        LEFT,           // 左
        RIGHT,          // 右
        NUM,
    }
	/// <summary>
	/// Target base speed per level, applied by Update on every running frame. Its length also caps
	/// m_level in goto_result.
	/// </summary>
	public readonly float[] e_TargetBaseSpeed = { 0.0f, 0.0f, 0.001f, 0.002f, 0.005f };
	/// <summary>
	/// Ball spot per VARIATION; the left and right pairs mirror each other on z.
	/// </summary>
	public readonly Vector3[] e_BallPosition =
	{
		new Vector3(15.00f, 0.1f, 0.00f),
		new Vector3(16.25f, 0.1f, -7.50f),
		new Vector3(16.25f, 0.1f, 7.50f),
		new Vector3(17.50f, 0.1f, -15.00f),
		new Vector3(17.50f, 0.1f, 15.00f),
	};
	/// <summary>
	/// Ball material per chance-ball column: index 0 for a normal ball, 1 for a chance ball.
	/// </summary>
	public Material[] e_BallMaterial = new Material[2];
	public float e_CameraOffset = 15.0f;			       // カメラのボールからの距離
	public float e_CameraHeight = 2.0f;				       // カメラのボールからの高さ
	public bool e_FollowCamera = true;				       // カメラがボールを追うかどうか
	public readonly Vector3 e_TargetPosition = new Vector3(52.4f, 1.175f, 0.0f);
	/// <summary>
	/// Target size per column of TARGET_SIZE_LOTTERY. The fourth column repeats SMALL and pairs
	/// with the true entry in e_TargetMove, giving a small moving target.
	/// </summary>
	public readonly FreeKick.Target.Size[] e_TargetSize =
	{
		FreeKick.Target.Size.LARGE,
		FreeKick.Target.Size.MIDDLE,
		FreeKick.Target.Size.SMALL,
		FreeKick.Target.Size.SMALL,
	};
	public readonly bool[] e_TargetMove = { false, false, false, true };
	/// <summary>
	/// Height that a full swipe maps to before normalising: a swipe spanning all the space above
	/// its start gives this launch height.
	/// </summary>
	public float e_KickerGoalBarHeight = 12.25f;			 // キッカーから見たゴールバーの高さ
	private int MINIGAME_TYPE_FREE_KICK = 4;                 // ミニゲーム種別：FreeKick
	/// <summary>
	/// Setting ids passed as int to DailyTrainingGameDataManager.GetGameSettingData, together with
	/// minigame type 4.
	/// </summary>
	enum SETTING_TYPE
    {
        CHANCE_LOTTERY = 1,                      // シュートチャンス排出率
        CHANCE_MAGNIFICATION = 2,                // シュートチャンス倍率
        POINT = 4,                               // ポイント
        COMBO_POINT = 5,                         // ポイント
        KEERPER_S_LEVEL_LOW = 114,               // シュートＧＫ：初～中級
        KEERPER_S_LEVEL_MIDDLE = 115,            // シュートＧＫ：中～上級
        KEERPER_S_LEVEL_HIGH = 116,              // シュートＧＫ：上級
        KEERPER_L_LEVEL_LOW = 117,               // 長身ＧＫ：中級
        KEERPER_L_LEVEL_HIGH = 118,              // 長身ＧＫ：上級
        TARGET_SIZE_LARGE_RATE = 119,            // 大きさ大
        TARGET_SIZE_MIDDLE_RATE = 120,           // 大きさ中
        TARGET_SIZE_SMALL_RATE = 121,            // 大きさ小
        TARGET_SIZE_SMALL_MOVE_RATE = 122,       // 大きさ超小
        TARGET_HEIGHT_LOW_RATE = 123,            // 左右高さ：低
        TARGET_HEIGHT_MIDDLE_RATE = 124,         // 左右高さ：中
        TARGET_HEIGHT_HIGH_RATE = 125,           // 左右高さ：高
        KICK_POINT_CENTER = 126,                 // 配置：中央
        KICK_POINT_CENTER_LEFT = 127,            // 配置：中央-左
        KICK_POINT_CENTER_RIGHT = 128,           // 配置：中央-右
        KICK_POINT_LEFT = 129,                   // 配置：左寄り
        KICK_POINT_RIGHT = 130,                  // 配置：右寄り
    }
    /// <summary>
    /// Lottery table with one row per level and one column per option; each weight is a percentage
    /// of a 0–99 draw. This table picks the target size, with columns matching e_TargetSize.
    /// </summary>
    public int[][] TARGET_SIZE_LOTTERY = new[] {
		new[] { 100, 0, 0 },
		new[] { 60, 40, 0 },
		new[] { 0, 100, 0 },
		new[] { 0, 80, 20 },
		new[] { 0, 0, 100 }
	};
	/// <summary>
	/// Per-level weights for target speed, in FreeKick.Target.Speed order. Master data does not
	/// replace this table.
	/// </summary>
	public readonly int[][] TARGET_SPEED_LOTTERY = new[] {
		new[] { 100, 0, 0 },
		new[] { 70, 30, 0 },
		new[] { 0, 100, 0 },
		new[] { 0, 75, 25 },
		new[] { 0, 0, 100 }
	};
	/// <summary>
	/// Per-level weights for the target area, in FreeKick.Target.Area order, filled from the low,
	/// middle and high height settings.
	/// </summary>
	public int[][] TARGET_POS_LOTTERY = new[] {
		new[] { 100, 0, 0 },
		new[] { 70, 30, 0 },
		new[] { 0, 100, 0 },
		new[] { 0, 65, 35 },
		new[] { 0, 0, 100 }
	};
	/// <summary>
	/// Weights for a normal ball (index 0) versus a chance ball (index 1).
	/// </summary>
	public int[] CHANCE_BALL_LOTTERY = new[] { 90, 10 };
	/// <summary>
	/// Per-level weights for kick spots, in VARIATION order.
	/// </summary>
	public int[][] BALL_POS_LOTTERY = new[] {
		new[] { 100, 0, 0, 0, 0 },
		new[] { 50, 25, 25, 0, 0 },
		new[] { 0, 50, 50, 0, 0 },
		new[] { 0, 20, 20, 30, 30 },
		new[] { 0, 0, 0, 50, 50 }
	};
	/// <summary>
	/// Per-level weights filled by SetupMasterTable from the five goalkeeper settings.
	/// </summary>
	public int[][] KEEPER_LEVEL_LOTTERY = new[] {
		new[] { 100, 0, 0, 0, 0 },
		new[] { 0, 100, 0, 0, 0 },
		new[] { 0, 0, 100, 0, 0 },
		new[] { 0, 0, 0, 100, 0 },
		new[] { 0, 0, 0, 0, 100 }
	};
	/// <summary>
	/// Score multiplier per chance-ball column, passed to CalcDailyTrainingScore.
	/// </summary>
	public int[] CHANCE_MAGNIFICATION_TBL = new[] { 1, 2 };
	/// <summary>
	/// Base points, indexed in goto_result: 0 for a plain miss, 1 for a goal that missed the
	/// target, and each hit grade's enum value plus one.
	/// </summary>
	public int[] FREE_KICK_POINT_TBL = new[] { 0, 1, 5, 10, 20 };
	/// <summary>
	/// Bonus points per combo count, read at combo - 1. It is filled from master data, so its
	/// length must cover the largest combo reached.
	/// </summary>
	public int[] FREE_KICK_COMBO_POINT_TBL = new int[5];

	/* MasterTableロード */
	public void SetupMasterTable()
	{
		// Loads advertised footballers and difficulty tables from master data. Each manager's data
		// is loaded only when empty and released afterwards. A single-row setting that is not
		// found leaves its inline default. The per-level tables are rebuilt regardless, and any
		// setting not found leaves its column at zero.
		if(DailyTrainingAdvertisesDataManager.Count == 0)
		{
			DailyTrainingAdvertisesDataManager.Instance.Load();
		}

		ADVERTISE_DATA = null;
		// The campaign schedule decides which advertising set applies. Without a schedule or
		// matching data, ADVERTISE_DATA stays null and no footballers are replaced.
		int campaignId = GameConstantDataManager.Get("CAMPAIGN_TYPE_DAILY_TIE_UP_HURDLE").intValue;
		CampaignSchedulesData scheduleData = CampaignSchedulesDataManager.GetSchduleData(campaignId);
		if(scheduleData != null)
		{
			ADVERTISE_DATA = DailyTrainingAdvertisesDataManager.GetGameSettingData(scheduleData.target_value);
			if(ADVERTISE_DATA != null)
			{
				// 選手をポジション別に振り分け
				List<DataBase.Footballers> otherFootballers = new List<DataBase.Footballers>();
				List<DataBase.Footballers> keepeFootballers = new List<DataBase.Footballers>();
				
				if(keepeFootballers != null && otherFootballers != null && ADVERTISE_DATA.pc_footballers != null)
				{
					for(int i = 0; i < ADVERTISE_DATA.pc_footballers.Count; i++)
					{
						// Each advertised id is built into a temporary owned footballer only to
						// read its position. Goalkeepers and outfield players with a known
						// position are sorted apart; others are dropped.
						OwnedFootballerData temp = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, ADVERTISE_DATA.pc_footballers[i].pc_footballer_id);
						if(temp != null)
						{
							temp.SetupMyTeam(1);
							if(temp.commonData.IsGoalKeeper)
							{
								keepeFootballers.Add(ADVERTISE_DATA.pc_footballers[i]);

							}
							else if(temp.commonData.position_id != A.FootballerPosition.NONE) // 格納ポジション不明
							{
								otherFootballers.Add(ADVERTISE_DATA.pc_footballers[i]);
							}
						}
					}
				}
				
				if(keepeFootballers.Count > 0)
				{
					ADVERTISE_KEEPER = keepeFootballers;
				}

				// キッカーが取得できたらリストに追加
				if(otherFootballers != null && otherFootballers.Count > 0)
				{
					ADVERTISE_KICKER = new List<DataBase.Footballers>();
					if(ADVERTISE_KICKER != null)
					{
						// Only one kicker is kept, chosen by the data's own index lookup. A result
						// of -1 means none and leaves the list empty.
						int kickerIndex = ADVERTISE_DATA.GetFootBallerDataIndex(false);
						if(kickerIndex != -1)
						{
							ADVERTISE_KICKER.Add(ADVERTISE_DATA.pc_footballers[kickerIndex]);
						}
					}
				}
			}
		}

		// 差し替え用のマスタデータはすぐに使われることのないデータな為、メモリ解放
		if(DailyTrainingAdvertisesDataManager.IsExistInstance)
		{
			DailyTrainingAdvertisesDataManager.Instance.Reset();
		}


		// 難度管理マスタ取得
		if(DailyTrainingGameDataManager.Count == 0)
		{
			DailyTrainingGameDataManager.Instance.Load();
		}

		DailyTrainingGameData[] settingDatas = null;

		settingDatas = new DailyTrainingGameData[1];
		if(settingDatas != null)
		{
			// Single-row settings copy the status array as is. The chance lottery must list the
			// normal weight and then the chance weight.
			settingDatas[0] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.CHANCE_LOTTERY);
			if(settingDatas[0] != null)
			{
				CHANCE_BALL_LOTTERY = settingDatas[0].status;
			}
		}

		settingDatas = new DailyTrainingGameData[1];
		if(settingDatas != null)
		{
			settingDatas[0] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.CHANCE_MAGNIFICATION);
			if(settingDatas[0] != null)
			{
				CHANCE_MAGNIFICATION_TBL = settingDatas[0].status;
			}
		}

		settingDatas = new DailyTrainingGameData[1];
		if(settingDatas != null)
		{
			settingDatas[0] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.POINT);
			if(settingDatas[0] != null)
			{
				FREE_KICK_POINT_TBL = settingDatas[0].status;
			}
		}

		// コンボボーナスポイント
		settingDatas = new DailyTrainingGameData[1];
		if(settingDatas != null)
		{
			settingDatas[0] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.COMBO_POINT);
			if(settingDatas[0] != null)
			{
				FREE_KICK_COMBO_POINT_TBL = settingDatas[0].status;
			}
		}
		
		// Multi-row settings are transposed: each setting type is one column, and its status array
		// holds one value per level, so status[i] becomes row i. Each status therefore needs at
		// least five entries. For example, if KEERPER_S_LEVEL_MIDDLE has status {0, 40, ...},
		// level 1's second weight becomes 40.
		settingDatas = new DailyTrainingGameData[5];
		if(settingDatas != null)
		{
			settingDatas[0] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.KEERPER_S_LEVEL_LOW);
			settingDatas[1] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.KEERPER_S_LEVEL_MIDDLE);
			settingDatas[2] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.KEERPER_S_LEVEL_HIGH);
			settingDatas[3] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.KEERPER_L_LEVEL_LOW);
			settingDatas[4] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.KEERPER_L_LEVEL_HIGH);
			
			KEEPER_LEVEL_LOTTERY = new int[5][];
			if(KEEPER_LEVEL_LOTTERY != null)
			{
				for(int i = 0; i < KEEPER_LEVEL_LOTTERY.Length; i++)
				{
					KEEPER_LEVEL_LOTTERY[i] = new int[settingDatas.Length];
					for(int j = 0; j < settingDatas.Length; j++)
					{
						if(settingDatas[j] != null)
						{
							KEEPER_LEVEL_LOTTERY[i][j] = settingDatas[j].status[i];
						}
					}
				}
			}
		}
		
		settingDatas = new DailyTrainingGameData[3];
		if(settingDatas != null)
		{
			settingDatas[0] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.TARGET_HEIGHT_LOW_RATE);
			settingDatas[1] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.TARGET_HEIGHT_MIDDLE_RATE);
			settingDatas[2] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.TARGET_HEIGHT_HIGH_RATE);
			
			TARGET_POS_LOTTERY = new int[5][];
			if(TARGET_POS_LOTTERY != null)
			{
				for(int i = 0; i < TARGET_POS_LOTTERY.Length; i++)
				{
					TARGET_POS_LOTTERY[i] = new int[settingDatas.Length];
					if(TARGET_POS_LOTTERY[i] != null)
					{
						for(int j = 0; j < settingDatas.Length; j++)
						{
							if(settingDatas[j] != null)
							{
								TARGET_POS_LOTTERY[i][j] = settingDatas[j].status[i];
							}
						}
					}
				}
			}
		}
		
		// Four size settings give four columns, so master data can select the small moving target
		// that the three-column default never reaches.
		settingDatas = new DailyTrainingGameData[4];
		if(settingDatas != null)
		{
			settingDatas[0] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.TARGET_SIZE_LARGE_RATE);
			settingDatas[1] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.TARGET_SIZE_MIDDLE_RATE);
			settingDatas[2] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.TARGET_SIZE_SMALL_RATE);
			settingDatas[3] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.TARGET_SIZE_SMALL_MOVE_RATE);
			
			TARGET_SIZE_LOTTERY = new int[5][];
			if(TARGET_SIZE_LOTTERY != null)
			{
				for(int i = 0; i < TARGET_SIZE_LOTTERY.Length; i++)
				{
					TARGET_SIZE_LOTTERY[i] = new int[settingDatas.Length];
					if(TARGET_SIZE_LOTTERY[i] != null)
					{
						for(int j = 0; j < settingDatas.Length; j++)
						{
							if(settingDatas[j] != null)
							{
								TARGET_SIZE_LOTTERY[i][j] = settingDatas[j].status[i];
							}
						}
					}
				}
			}
		}
		
		settingDatas = new DailyTrainingGameData[5];
		if(settingDatas != null)
		{
			settingDatas[0] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.KICK_POINT_CENTER);
			settingDatas[1] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.KICK_POINT_CENTER_LEFT);
			settingDatas[2] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.KICK_POINT_CENTER_RIGHT);
			settingDatas[3] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.KICK_POINT_LEFT);
			settingDatas[4] = getGameSettingData(MINIGAME_TYPE_FREE_KICK, SETTING_TYPE.KICK_POINT_RIGHT);
			
			BALL_POS_LOTTERY = new int[5][];
			if(BALL_POS_LOTTERY != null)
			{
				for(int i = 0; i < BALL_POS_LOTTERY.Length; i++)
				{
					BALL_POS_LOTTERY[i] = new int[settingDatas.Length];
					if(BALL_POS_LOTTERY[i] != null)
					{
						for(int j = 0; j < settingDatas.Length; j++)
						{
							if(settingDatas[j] != null)
							{
								BALL_POS_LOTTERY[i][j] = settingDatas[j].status[i];
							}
						}
					}
				}
			}
		}

		// メモリ解放
		if(DailyTrainingGameDataManager.IsExistInstance)
		{
			DailyTrainingGameDataManager.Instance.Reset();
		}
	}


	// ミニゲーム設定データの取得
	private DailyTrainingGameData getGameSettingData(int minigame_type, SETTING_TYPE setting_type)
	{
		// Looks up one setting row by minigame type and setting id. A null result leaves the
		// caller's defaults in place.
		return DailyTrainingGameDataManager.GetGameSettingData(minigame_type, (int)setting_type);
	}




	/* Unityイベントを補足 */
	void Awake()
	{
		// Creates or finds the MiniGameManager child first, because initialize later parents the
		// flick trail under that child by name. The scene then registers with SceneChanger.
		InitMiniGameManager();
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.FREE_KICK, this);
		ActivateScene(false);
	}

	/// <summary>
	/// Each frame sets m_destroy. While a fade runs or time is frozen, everything pauses, and in
	/// IDLE or FLICK the flick trail is cleared so a half-drawn swipe is not kept.
	/// </summary>
	void Update()
	{
		m_destroy = true;
		m_delta_time = Time.deltaTime;

		if(Fader.Instance.IsFade() || Time.timeScale == 0.0f)
		{
			if(m_flick_locus != null)
			{
				if(m_state == STATE.IDLE || m_state == STATE.FLICK)
				{
					m_flick_locus.Reset();
				}
			}
			return;
		}

		// 時間を更新
		m_proc_time += m_delta_time;

		// 難度テーブル
		if(e_Target != null)
		{
			// Guarded so that a level beyond the speed table keeps the last applied speed.
			if(e_TargetBaseSpeed.Length > m_level)
			{
				e_Target.SetBaseSpeed(e_TargetBaseSpeed[m_level]);
			}
		}

		// 状態処理
		switch(m_state)
		{
			case STATE.IDLE:	proc_idle();		break;
			case STATE.FLICK:	proc_flick();		break;
			case STATE.KICK:	proc_kick();		break;
			case STATE.PERFORMANCE:	proc_performance();	break;
			case STATE.RESULT:	proc_result();		break;
			case STATE.FADE_OUT:	proc_fade_out();	break;
			case STATE.FADE_IN:	proc_fade_in();		break;
			case STATE.END:		proc_end();		break;
		}
	}

	void OnApplicationQuit()
	{
		Destroy(this);
	}

	/// <summary>
	/// Master tables are read before initialize, because initialize and its reset use
	/// ADVERTISE_KEEPER, ADVERTISE_KICKER and the lottery tables.
	/// </summary>
	void OnEnable()
	{
		SetupMasterTable();
		initialize();

		// 霧の状態をセットアップ
		FogManager.mInstance.SetFogFromStadiumID(e_StadiumId);
		AmbientLightManager.mInstance.SetAmbientLightFromStadiumID(e_StadiumId);
	}

	/// <summary>
	/// Deactivating restores fog and ambient light and tears the scene down through exitScene. It
	/// then tells the manager to drop its back-button registration.
	/// </summary>
	public override void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
		if(!active)
		{
			// 霧の状態をデフォルトに戻す
			FogManager.mInstance.SetDefault();
			AmbientLightManager.mInstance.SetDefault();

			exitScene();
			if(m_minigame_manager != null)
			{
				m_minigame_manager.BackBtnManDeleteRegObj(active);
			}
		}
	}

	/// <summary>
	/// Keeps the inspector kick spot within CENTER to RIGHT; an out-of-range value is replaced by
	/// the current m_variation.
	/// </summary>
	void OnValidate()
	{
		if((int)e_Variation < 0 || (int)e_Variation >= (int)VARIATION.NUM)
		{
			e_Variation = m_variation;
		}
	}




	/* 初期化 */
	void initialize()
	{
		// Builds a fresh round: resets state, creates the flick trail, spawns the stadium, dresses
		// the kicker and keepers, and sets up shadows and the target. It then hooks reset into the
		// manager and ends with reset and the manager's Reset. It runs on every enable, so each
		// activation instantiates a new flick trail, which exitScene destroys.
		PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = false;

		// ツールバーなどを非表示に
		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);

		/* 状態 */
		m_proc_time = 0.0f;
		m_state = STATE.IDLE;
		m_grade = TrainingCommon.TrainingDefine.Grade.None;
		m_grade_old = TrainingCommon.TrainingDefine.Grade.None;

		/* 変数 */
		m_variation = VARIATION.CENTER;
		m_level = 0;
		m_preferred_foot = 0;
		m_ball_distnation = Vector3.zero;
		m_camera_velocity = Vector3.zero;

		GameObject flick_locus_original = Instantiate(Resources.Load(FLICK_LOCUS_PREFAB)) as GameObject;
		if(flick_locus_original != null)
		{
			m_flick_locus = flick_locus_original.GetComponent<FreeKick.FlickLocus>();
			if(m_flick_locus != null)
			{
				m_flick = m_flick_locus.eFlick;
				if(m_flick != null)
				{
					m_flick.Init(true);
				}
				m_flick_locus.Reset();
				// Parenting needs the MiniGameManager child that InitMiniGameManager created in
				// Awake.
				m_flick_locus.transform.SetParent(transform.Find(MINIGAME_MANAGER_NAME).gameObject.transform, false);
				m_flick_locus.gameObject.SetActive(true);
			}
		}

		// オブジェクトの参照を取得**************
		GameObject gameObj = transform.Find(GAME_NAME).gameObject;
		if(gameObj != null)
		{
			// e_StadiumId is passed by reference, so the stadium manager may change it. The fog
			// and light calls in OnEnable use whatever value it holds afterwards.
			StadiumManager.InstantiateStadium(ref e_StadiumId);

			m_ball_effect = gameObj.transform.Find(BALL_EFFECT_NAME).gameObject;
			if(m_ball_effect != null)
			{
				m_ball_effect.SetActive(false);
			}
			m_ball = gameObj.transform.Find(BALL_NAME).gameObject;
			m_main_camera = gameObj.transform.Find(MAIN_CAMERA_NAME).GetComponent<Camera>();
			m_ball_renderer = m_ball.transform.GetComponent<Renderer>();
		}
		// **************オブジェクトの参照を取得

		if(e_Kicker != null)
		{
			// An advertised kicker brings its footballer id and full uniform; otherwise the kicker
			// keeps its default look.
			if(ADVERTISE_KICKER != null && ADVERTISE_KICKER.Count > 0)
			{
				UniformItemSet uniform = new UniformItemSet();
				uniform.shirt_item_id = ADVERTISE_KICKER[0].shirt_item_id;
				uniform.pants_item_id = ADVERTISE_KICKER[0].pants_item_id;
				uniform.socks_item_id = ADVERTISE_KICKER[0].socks_item_id;
				uniform.shoes_item_id = ADVERTISE_KICKER[0].shoes_item_id;
				uniform.gloves_item_id = ADVERTISE_KICKER[0].gloves_item_id;
				e_Kicker.Init((FreeKick.Kicker.PreferredFoot)m_preferred_foot, ADVERTISE_KICKER[0].pc_footballer_id, uniform);

			}
			else
			{
				e_Kicker.Init((FreeKick.Kicker.PreferredFoot)m_preferred_foot);
			}
			e_Kicker.gameObject.SetActive(true);

		}


		if(e_Keeper != null)
		{
			// Three keeper slots in S, M, L order, starting from the inspector ids.
			int[] keeper_ids = new int[] { e_KeeperS_FootballerId, e_KeeperM_FootballerId, e_KeeperL_FootballerId };

			if(ADVERTISE_KEEPER != null && ADVERTISE_KEEPER.Count > 0)
			{
				List<UniformItemSet> uniformItemData = new List<UniformItemSet>();
				int index = 0;
				int registIndex = 0;

				// registIndex advances with the slots until it reaches the last advertised keeper.
				// One advertised keeper therefore fills all three slots, and two fill them as A,
				// B, B. An entry with id 0 keeps its slot's default id and adds no uniform, so the
				// uniform array can be shorter than the id array.
				for(; index < keeper_ids.Length; index++)
				{
					if(ADVERTISE_KEEPER[registIndex].pc_footballer_id != 0)
					{
						// 更新ユニフォームデータ生成
						UniformItemSet settingUniformItemData = new UniformItemSet();

						settingUniformItemData.shirt_item_id = ADVERTISE_KEEPER[registIndex].shirt_item_id;
						settingUniformItemData.pants_item_id = ADVERTISE_KEEPER[registIndex].pants_item_id;
						settingUniformItemData.socks_item_id = ADVERTISE_KEEPER[registIndex].socks_item_id;
						settingUniformItemData.shoes_item_id = ADVERTISE_KEEPER[registIndex].shoes_item_id;
						settingUniformItemData.gloves_item_id = ADVERTISE_KEEPER[registIndex].gloves_item_id;

						uniformItemData.Add(settingUniformItemData);

						keeper_ids[index] = ADVERTISE_KEEPER[registIndex].pc_footballer_id;
					}
					// GKは３人必要なので必ず３人になる様に補充
					if(registIndex < ADVERTISE_KEEPER.Count - 1)
					{
						registIndex++;
					}
				}

				e_Keeper.Init(keeper_ids, uniformItemData.ToArray());
			}
			else
			{
				// 手持ちの中から選択
				if(GameStateManager.mOwnedFootballerData != null)
				{
					List<int> gkFootballers = new List<int>();

					if(gkFootballers != null)
					{
						// Fallback: collect every owned goalkeeper id.
						foreach(OwnedFootballerData data in GameStateManager.mOwnedFootballerData.mValue.Values)
						{
							if(data != null)
							{
								if(data.commonData != null)
								{
									if(data.commonData.IsGoalKeeper)
									{
										gkFootballers.Add(data.footballer_id);
									}
								}
							}
						}

						if(gkFootballers.Count > 0)
						{
							// Each slot draws at random, and a drawn id is removed only while the
							// pool holds three or more. With four keepers the pool goes 4, 3, 2,
							// so all three slots differ. With three or fewer, later slots can
							// repeat a keeper. With no owned keeper, the inspector ids stay.
							for(int i = 0; i < keeper_ids.Length; i++)
							{
								int randomIndex = UnityEngine.Random.Range(0, gkFootballers.Count);
								keeper_ids[i] = gkFootballers[randomIndex];

								if(gkFootballers.Count >= keeper_ids.Length)
								{
									gkFootballers.Remove(keeper_ids[i]);
								}
							}
						}

						gkFootballers = null;
					}
				}

				e_Keeper.Init(keeper_ids);
			}

			e_Keeper.gameObject.SetActive(true);

		}

		// Shadows are projected onto the field object found by name, cast by the ball, the kicker
		// and the keeper.
		PlaneShadow.changeLight();
		PlaneShadow.setReceiver(FIELD_NAME);
		if(m_ball_effect != null)
		{
			PlaneShadow.setBallCaster(m_ball_effect.transform.parent.name);
		}
		if(e_Kicker != null)
		{
			PlaneShadow.setCaster(e_Kicker.gameObject);
		}
		if(e_Keeper != null)
		{
			PlaneShadow.setCaster(e_Keeper.gameObject);
		}

		// ターゲットのリセット
		if(e_Target != null)
		{
			e_Target.SetBasePosition(e_TargetPosition);
			e_Target.Reset();
		}

		// Looks the manager up again, creating it only if the child is missing.
		InitMiniGameManager();
		
		if(m_minigame_manager != null)
		{
			// Hands reset to the manager as its reset callback.
			m_minigame_manager.SetResetCallback(new MiniGameManager.OnResetCallback(reset));
			m_minigame_manager.SetMenuType(MiniGameDefine.GameType.TYPE_FLICK, true);
		}

		// リセット
		reset();
		
		// ミニゲーム管理のリセット
		if(m_minigame_manager != null)
		{
			m_minigame_manager.Reset();
		}

		// Clearing this last means that a teardown before the first Update after initialize keeps
		// the scene object alive.
		m_destroy = false;
	}

    private void InitMiniGameManager()
    {
        // Finds the child named MiniGameManager, or instantiates the prefab. A new instance is
        // renamed so later lookups by name find it, and parented under this scene without keeping
        // its world position.
        Transform mini_game_manager = this.gameObject.transform.Find(MINIGAME_MANAGER_NAME);
        if(mini_game_manager == null)
        {
            GameObject manager_obj = Instantiate(Resources.Load(MINIGAME_MANAGER_PREFAB)) as GameObject;
            if(manager_obj != null)
            {
                manager_obj.name = MINIGAME_MANAGER_NAME;
                MiniGameManager manager = manager_obj.GetComponent<MiniGameManager>();
                m_minigame_manager = manager;
            }

            if(m_minigame_manager != null)
            {
                m_minigame_manager.gameObject.transform.SetParent(this.gameObject.transform, false);
            }
        }
        else
        {
            m_minigame_manager = mini_game_manager.gameObject.GetComponent<MiniGameManager>();
        }
    }

	// 状態を復帰
	void reset()
	{
		// 進行時間
		m_proc_time = 0.0f;

		// 状態
		m_state = STATE.IDLE;

		// フリック
		m_minigame_manager.ResetFlick();

		// パフォーマンスの評価
		m_grade = TrainingCommon.TrainingDefine.Grade.None;
		// reset returns the round to IDLE at level 0 with no grade. Because set_level is forced, a
		// new kick spot and target are drawn even when e_Reset is off. m_minigame_manager must
		// already be set, since ResetFlick is called on it without a check.
		m_grade_old = TrainingCommon.TrainingDefine.Grade.None;

		// レベル
		m_level = 0;
		set_level(true);

		// エフェクト
		if(m_minigame_manager != null)
		{
			m_minigame_manager.ResetGradeEffect();
			m_minigame_manager.ResetGoalEffect();
			m_minigame_manager.SetVisibleTouchRing(false);
			// The touch ring uses e_BallRange for both width and height, the same value
			// flick_judgment passes to IsPickupCircle.
			m_minigame_manager.SetSizeTouchRing(new Vector2(e_BallRange, e_BallRange));
		}

		// タッチリング
		if(m_minigame_manager != null)
		{
			GameObject ball = m_ball;
			Camera camera = m_main_camera;
			if(ball != null && camera != null)
			{
				// The ring starts only when initialize found both the ball and the camera.
				m_minigame_manager.StartTouchRing(ball.gameObject, camera);
			}

			// コンボの初期化
			m_minigame_manager.InitCombo();
		}

		// シュートマーク
		if(e_HitMark != null)
		{
			e_HitMark.Reset();
		}
	}

	/// <summary>
	/// Always hides the stadium, removes the flick trail and every PlaneShadow under the scene, and
	/// re-enables avatar generation. Full destruction, including leaving the menu and unregistering
	/// from SceneChanger, happens only when m_destroy is set.
	/// </summary>
	void exitScene()
	{
		StadiumManager.SetActive(false);

		if(m_flick_locus != null)
		{
			UnityEngine.Object.Destroy(m_flick_locus.gameObject);
			m_flick_locus = null;
		}

		PlaneShadow.terminate();
		PlaneShadow[] shadows = transform.GetComponentsInChildren<PlaneShadow>(true);
		if(shadows != null)
		{
			for(int i = 0; i < shadows.Length; i++)
			{
				UnityEngine.Object.Destroy(shadows[i].gameObject);
			}
		}

		PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = true;

		if(m_destroy)
		{
			m_destroy = false;

			BackButtonManager.Instance.DeleteList(this.gameObject);
			MenuCommon.Instance.ExitMenu();
			SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.FREE_KICK);
			UnityEngine.Object.Destroy(this);
		}

	}

	/* 以下に進行処理 */
	void proc_idle()
	{
		// Waits at least one second in IDLE, with no fade and with the manager's common start
		// finished, before opening the swipe window with a whistle.
		if(m_minigame_manager != null && !Fader.Instance.IsFade() && !m_minigame_manager.IsCommonStart() && m_proc_time >= 1.0f)
		{
			m_minigame_manager.SetVisibleTouchRing(true);

			// フリック初期化
			if(m_flick != null)
			{
				m_flick.Init(true);
			}

			// 状態を遷移
			m_state = STATE.FLICK;

			// UI表示
			m_minigame_manager.FlickBarIn();

			// フリック経過時間の初期化
			m_flick_time = 0.0f;

			Sound.Play(SE_WHISTLE_START);
		}
	}

	/// <summary>
	/// Runs every frame while the player can swipe. It moves the target when the lottery chose a
	/// moving one and lets set_level react to e_Reset or custom mode. On an accepted flick, it
	/// starts the kicker's wind-up and locks the trail.
	/// </summary>
	void proc_flick()
	{
		if(m_flick != null && m_minigame_manager != null)
		{
			// フリックの軌道をスワイプに合わせて進める
			m_flick.LocusLockFree();


			// パーフェクトの表示をリセット
			m_minigame_manager.ResetGradePoint();

			// ターゲットが動く設定なら
			if(m_target_move && e_Target != null)
			{
				// ランダムで動かし始める
				e_Target.Move();
			}

			// Unforced, so it re-rolls only when e_Reset was set in the inspector. While custom
			// mode is ON, it re-applies e_Variation on every frame, which also puts the ball back
			// on its spot.
			set_level();
			// 入力判定
			if(flick_judgment())
			{

				if(m_minigame_manager != null)
				{
					m_minigame_manager.SetVisibleTouchRing(false);
				}

				// キッカーの予備動作
				if(e_Kicker != null)
				{
					e_Kicker.Kick();
				}

				// 状態を遷移
				m_proc_time = 0.0f;
				m_state = STATE.KICK;

				// UI表示
				m_minigame_manager.FlickBarOut();
				m_flick.LocusLock();
			}
		}

	}

	/// <summary>
	/// While the kicker winds up, the camera eases toward the ball. A throwaway copy of the camera
	/// transform is pointed at the ball to get target angles, and SmoothDamp moves the real camera
	/// toward them.
	/// </summary>
	void proc_kick()
	{
		Transform ball_trans = m_ball.GetComponent<Transform>();

		// カメラ移動
		if(e_FollowCamera)
		{
			Transform camera_trans = m_main_camera.gameObject.GetComponent<Transform>();
			Transform camera_copy = Instantiate(camera_trans);
			camera_copy.LookAt(ball_trans);
			camera_trans.localEulerAngles = Vector3.SmoothDamp(camera_trans.localEulerAngles, camera_copy.localEulerAngles, ref m_camera_velocity, e_ApproachSmoothTime);
			Destroy(camera_copy.gameObject);
		}

		// キックの予備動作が終了したかどうか
		if(e_Kicker != null && e_Kicker.IsKick())
		{
			// Launch waits until the kicker reports its kick done. The impulse and a spin torque,
			// the normalised (y, -x, z) of the launch vector, are applied in one frame; the follow
			// camera then takes over, and the keeper receives the same vector.
			if(m_ball_effect != null)
			{
				m_ball_effect.SetActive(true);
			}

			// 状態を遷移
			m_proc_time = 0.0f;
			m_state = STATE.PERFORMANCE;

			// UI表示
			m_minigame_manager.FlickHandIn();

			// パフォーマンスの評価を初期化
			m_grade = TrainingCommon.TrainingDefine.Grade.None;
			m_grade_old = TrainingCommon.TrainingDefine.Grade.None;

			// ボール動かす
			m_curve = true;
			m_goal = false;
			Rigidbody ball_rigidbody = m_ball.GetComponent<Rigidbody>();
			ForceMode force_mode = ForceMode.Impulse;
			ball_rigidbody.AddForce(m_ball_distnation, force_mode);
			Vector3 spin = new Vector3(m_ball_distnation.y, -m_ball_distnation.x, m_ball_distnation.z);
			ball_rigidbody.AddTorque(Vector3.Normalize(spin), force_mode);
			Sound.Play(SE_SHOOT);

			// キックして飛距離が伸びるのでカメラ移動
			if(e_FollowCamera)
			{
				GameObject camera = m_main_camera.gameObject;
				if(camera != null)
				{
					camera.gameObject.GetComponent<FreeKick.FollowCamera>().Enable();
				}
			}

			// フリック初期化
			if(m_flick != null)
			{
				m_flick.Init(false);
			}

			// キーパーの動作を起こす
			if(e_Keeper != null)
			{
				e_Keeper.Move(m_ball_distnation);
			}

		}
	}

	/// <summary>
	/// Runs each frame during flight. After e_PerformanceTime the shot becomes a Miss. A Miss or a
	/// recorded goal ends the flight through goto_result; otherwise later swipes bend the ball, and
	/// the keeper jumps once the ball comes within e_KeeperResponseNear.
	/// </summary>
	void proc_performance()
	{
		// 制限時間がきた場合シュートをミスにする
		if(m_proc_time > e_PerformanceTime)
		{
            // Miss overwrites any hit grade, so a hit with no goal by the time limit scores as a
            // plain miss.
            Miss();
		}


		// 軌道が外れた場合、もしくはゴールした場合
		if(m_grade == TrainingCommon.TrainingDefine.Grade.Miss || m_goal)
		{
			goto_result();
			// UI非表示
			m_minigame_manager.FlickHandOut();
		}
		else
		{
			// 変化球
			swipe_curve();

			Transform ball_trans = m_ball.GetComponent<Transform>();

			// キーパーのジャンプ
			if(e_Keeper != null)
			{

				Transform keeper_trans = e_Keeper.GetComponent<Transform>();
				float dist = Vector3.Distance(keeper_trans.localPosition, ball_trans.localPosition);

				// Checked every frame, so Jump is called on each frame the ball stays within
				// range.
				if(dist < e_KeeperResponseNear)
				{
					e_Keeper.Jump();
				}
			}
		}
	}

	/// <summary>
	/// After e_ResultTime, ends with a whistle when the manager reports game over; otherwise it
	/// starts the fade cycle toward the next shot.
	/// </summary>
	void proc_result()
	{
		if(m_minigame_manager != null)
		{
			if(m_proc_time > e_ResultTime)
			{
				if(m_minigame_manager.IsGameOver())
				{
					m_minigame_manager.FinishCut();

					// 状態を遷移
					m_proc_time = 0.0f;
					m_state = STATE.END;

					Sound.Play(SE_WHISTLE_END);
				}
				else
				{
					// 状態を遷移
					m_proc_time = 0.0f;
					m_state = STATE.FADE_OUT;
				}
			}
		}

	}

	/// <summary>
	/// Runs for one frame: starts a 0.25 s fade-out and moves on. Update then skips all states
	/// until the fade ends, so FADE_IN begins only once the screen is dark.
	/// </summary>
	void proc_fade_out()
	{
		Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);

		// 状態を遷移
		m_proc_time = 0.0f;
		m_state = STATE.FADE_IN;

		// リセット要請
		m_request_set = true;
	}

	/// <summary>
	/// Re-rolls the layout once behind the dark screen, then waits e_FadeBlankTime, counted from
	/// the end of the fade-out. It then clears the launch vector, camera velocity and flick, starts
	/// a 0.25 s fade-in and reopens swiping.
	/// </summary>
	void proc_fade_in()
	{
		if(m_minigame_manager != null)
		{
			// FadeOutし切った直後に、シュートの位置をセット
			if(m_request_set)
			{
				set_level(true);

				// パフォーマンスの評価を初期化
				m_grade = TrainingCommon.TrainingDefine.Grade.None;
				m_grade_old = TrainingCommon.TrainingDefine.Grade.None;

				// エフェクト削除
				m_minigame_manager.ResetGradeEffect();
				m_minigame_manager.ResetGoalEffect();

				// シュートマーク
				if(e_HitMark != null)
				{
					e_HitMark.Reset();
				}

				// リセット要請を止める
				m_request_set = false;
			}

			// FadeOutして、FadeInしかけした時、タッチフリック出来るようになるまでに「待機時間」を設定する
			if(m_proc_time < e_FadeBlankTime)
			{
				return;
			}

			if(m_ball_effect != null)
			{
				m_ball_effect.SetActive(false);
			}
			m_ball_distnation = Vector3.zero;
			m_camera_velocity = Vector3.zero;

			// フリック初期化
			if(m_flick != null)
			{
				m_flick.Init(true);
				m_flick_locus.Reset();
			}

			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			m_minigame_manager.SetVisibleTouchRing(true);

			// 状態を遷移
			m_proc_time = 0.0f;
			m_state = STATE.FLICK;

			// UI表示
			m_minigame_manager.FlickBarIn();

			// パフォーマンスの評価を初期化
			m_grade = TrainingCommon.TrainingDefine.Grade.None;
			m_grade_old = TrainingCommon.TrainingDefine.Grade.None;

			Sound.Play(SE_WHISTLE_START);
		}
	}

	/// <summary>
	/// Terminal state: each frame it only keeps the ball effect hidden.
	/// </summary>
	void proc_end()
	{
		if(m_ball_effect != null)
		{
			m_ball_effect.SetActive(false);
		}
	}




	/* 以下に汎用メソッド */
	void set_level(bool forced = false)
	{
		// Custom mode always wins. Otherwise the layout is re-rolled only when forced or when
		// e_Reset is set, and e_Reset is cleared. The kick spot draw takes a number from 0 to 99
		// and subtracts the current level's weights in order until the result goes negative. At
		// level 1 with {50, 25, 25, 0, 0}, a draw of 60 gives 10 and then -15, so HALF_LEFT. If
		// the weights sum below 100 and the draw exceeds them, the previous m_variation is kept.
		if(e_Custom == CUSTOM_MODE.ON)
		{
			apply_difficulty(e_Variation);
			return;
		}

		// 外部からの指示でのみ呼ばれるときは外部から
		// そうでない場合、自分自身でリセットフラグを見る。
		if(!forced && !e_Reset)
		{
			return;
		}

		e_Reset = false;


		int free_kick_lottery = UnityEngine.Random.Range(0, 100);
		if(BALL_POS_LOTTERY.Length > m_level)
		{
            for(int i = 0; i < BALL_POS_LOTTERY[m_level].Length; i++)
            {
                free_kick_lottery -= BALL_POS_LOTTERY[m_level][i];
                if(free_kick_lottery < 0)
                {
                    VARIATION variation = (VARIATION)i;
                    if(variation >= (VARIATION)0 || variation <= (VARIATION)4)
                    {
                        m_variation = variation;
                    }
                    else
                    {
                        // var variationは0～4までしか指定できない
                        Debug.Assert(false, "var variationは0～4までしか指定できない");
                    }
                    break;
                }
            }
		}
		
		apply_difficulty(m_variation);
	}

	/* 難度を適用 */
	void apply_difficulty(VARIATION variation)
	{
		// Applies a layout. It draws the target options, puts the ball on its spot facing the goal
		// with all motion cleared, and places the camera behind it with follow mode off. Kicker,
		// target, keeper and hit mark are then reset for the current level.
		m_variation = variation;

		target_lottery();

		// ボール
		Vector3 ball_distance;
		Transform ball_trans = m_ball.GetComponent<Transform>();
		ball_trans.localPosition = e_BallPosition[(int)variation];
		ball_trans.LookAt(e_GoalPosition);
		e_Ball.Reset();
		Rigidbody ball_rigidbody = m_ball.GetComponent<Rigidbody>();
		ball_rigidbody.velocity = Vector3.zero;
		ball_rigidbody.angularVelocity = Vector3.zero;

		// カメラ
		Transform camera_temp = Instantiate(ball_trans);
		camera_temp.LookAt(e_GoalPosition);
		camera_temp.localPosition = Vector3.zero;
		camera_temp.Translate(Vector3.forward * -e_CameraOffset);
		ball_distance = ball_trans.localPosition + camera_temp.localPosition;
		ball_distance = new Vector3(ball_distance.x, e_CameraHeight, ball_distance.z);
		Destroy(camera_temp.gameObject);
		Transform camera_trans = m_main_camera.gameObject.GetComponent<Transform>();
		camera_trans.localPosition = ball_distance;
		camera_trans.LookAt(e_GoalPosition);
		GameObject camera = m_main_camera.gameObject;
		if(camera != null)
		{
			camera.gameObject.GetComponent<FreeKick.FollowCamera>().Disable();
		}

		// キッカーのリセット
		if(e_Kicker != null)
		{
			e_Kicker.SetPreferredFoot((FreeKick.Kicker.PreferredFoot)m_preferred_foot);
			e_Kicker.Reset();
		}

		// ターゲットのリセット
		if(e_Target != null)
		{
			e_Target.SetInternalState(m_level);
			e_Target.Reset();
		}

		// キーパーのリセット
		if(e_Keeper != null)
		{
			e_Keeper.SetInternalState(m_level);
			e_Keeper.Reset();
		}

		// シュートマーク
		if(e_HitMark != null)
		{
			e_HitMark.Reset();
		}
	}

	/// <summary>
	/// Four separate 0–99 draws, using the same subtract-until-negative scheme as set_level: chance
	/// ball and its material, then target size with its move flag, then speed and area for the
	/// current level. A draw past the sum of a row's weights changes nothing for that option.
	/// </summary>
	void target_lottery()
	{
		int random = UnityEngine.Random.Range(0, 100);
		for(int i = 0; i < CHANCE_BALL_LOTTERY.Length; i++)
		{
			random -= CHANCE_BALL_LOTTERY[i];
			if(random < 0)
			{
				m_chance_ball = i;
				// The material swap is skipped when no material exists for that column.
				if(m_ball_renderer != null && m_chance_ball < e_BallMaterial.Length && e_BallMaterial[m_chance_ball] != null)
				{
					m_ball_renderer.material = e_BallMaterial[m_chance_ball];
				}
				break;
			}
		}

		random = UnityEngine.Random.Range(0, 100);
		if(TARGET_SIZE_LOTTERY.Length > m_level)
		{
			for(int i = 0; i < TARGET_SIZE_LOTTERY[m_level].Length; i++)
			{
				random -= TARGET_SIZE_LOTTERY[m_level][i];
				if(random < 0)
				{
					if(i < e_TargetSize.Length)
					{
						FreeKick.Target.Size size = e_TargetSize[i];
						if((int)size >= 0 || (int)size <= 2)
						{
							if(e_Target != null)
							{
								e_Target.SetSize(size);
							}
						}
						else
						{
							// var size は 0～2までしか指定できない
							Debug.Assert(false, "var size は 0～2までしか指定できない");
						}
					}
					if(i < e_TargetMove.Length)
					{
						m_target_move = e_TargetMove[i];
					}
					break;
				}
			}
		}

		random = UnityEngine.Random.Range(0, 100);
		if(TARGET_SPEED_LOTTERY.Length > m_level)
		{
			for(int i = 0; i < TARGET_SPEED_LOTTERY[m_level].Length; i++)
			{
				random -= TARGET_SPEED_LOTTERY[m_level][i];
				if(random < 0)
				{
					FreeKick.Target.Speed speed = (FreeKick.Target.Speed)i;
					if((int)speed >= 0 || (int)speed <= 2)
					{
						if(e_Target != null)
						{
							e_Target.SetSpeed(speed);
						}
					}
					else
					{
						// var speed は 0～2までしか指定できない
						Debug.Assert(false, "var speed は 0～2までしか指定できない");
					}
					break;
				}
			}
		}

		random = UnityEngine.Random.Range(0, 100);
		if(TARGET_POS_LOTTERY.Length > m_level)
		{
			for(int i = 0; i < TARGET_POS_LOTTERY[m_level].Length; i++)
			{
				random -= TARGET_POS_LOTTERY[m_level][i];
				if(random < 0)
				{
					FreeKick.Target.Area area = (FreeKick.Target.Area)i;
					if((int)area >= 0 || (int)area <= 2)
					{
						if(e_Target != null)
						{
							e_Target.SetArea(area);
						}
					}
					else
					{
						Debug.Assert(false, "var area は 0～2までしか指定できない");
						// var area は 0～2までしか指定できない
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns true once per accepted swipe, after storing the launch vector in m_ball_distnation.
	/// A swipe is judged when the flick reports done or e_FlickTimeLimit has passed. It must end
	/// upward, stay under e_FlickAngleLimit and pass IsPickupCircle around the ball's screen point.
	/// </summary>
	bool flick_judgment()
	{
		if(m_flick != null)
		{
			// 始動
			{
				float time;
				if(m_flick_time < e_FlickTimeLimit)
				{
					// Trail progress: 0.05 s into a 0.2 s limit shows 0.25.
					time = m_flick_time / e_FlickTimeLimit;
				}
				else
				{
					time = 1.0f;
				}

				m_flick_locus.SetProgress(time);
			}

			if(m_flick.IsFlicked() || m_flick_time >= e_FlickTimeLimit)
			{
				Camera camera = m_main_camera;
				Vector3 temp_flick_pos = m_flick.GetFlickPosition();
				float flick_angle = m_flick.GetFlickAngle();
				Transform ball_trans = m_ball.GetComponent<Transform>();
				Vector3 ball_dist = camera.WorldToScreenPoint(ball_trans.localPosition);

				// スワイプの終点がボールに合格しているかどうか
				if(temp_flick_pos.y > 0 && flick_angle < e_FlickAngleLimit && m_flick.IsPickupCircle(ball_dist, e_BallRange))
				{
					Transform ball_trans_source = Instantiate(ball_trans);
					Transform ball_trans_end = Instantiate(ball_trans);
					ball_trans_end.localPosition = e_GoalPosition;


					// The swipe direction becomes a ground direction relative to the ball-to-goal
					// line. Swipe x becomes sideways movement, reduced by the perspective factor,
					// and swipe y becomes forward movement.
					float perspective = e_FlickPerspective / camera.fieldOfView;
					ball_trans_source.LookAt(ball_trans_end);
					Vector3 temp_flick_pos_ball_dist = Vector3.Normalize(m_flick.GetFlickPosition());
					temp_flick_pos_ball_dist = new Vector3(temp_flick_pos_ball_dist.x / perspective, 0, temp_flick_pos_ball_dist.y);
					temp_flick_pos_ball_dist = ball_trans_source.TransformDirection(temp_flick_pos_ball_dist);
					float ball_dist_length = Vector3.Distance(ball_trans.localPosition, ball_trans_end.localPosition);

					float vertical_length = m_flick.GetCanvasSize().y - m_flick.GetFlickStartPosition().y;
					float ball_dist_height = temp_flick_pos.y;
					if(e_Kicker != null)
					{
						// Height scales the swipe's y by the space above where the swipe began. A
						// swipe ending halfway up that space gives 12.25 × 0.5 = 6.125.
						ball_dist_height = e_KickerGoalBarHeight * (ball_dist_height / vertical_length);

					}
					// The ground direction is stretched to the ball-to-goal distance, about 37.45
					// for the centre spot, before the height is set, so the launch angle comes
					// from height over distance. The result is then normalised and scaled by
					// e_BallSpeed.
					temp_flick_pos_ball_dist *= ball_dist_length;
					temp_flick_pos_ball_dist = new Vector3(temp_flick_pos_ball_dist.x, ball_dist_height, temp_flick_pos_ball_dist.z);
					temp_flick_pos_ball_dist = Vector3.Normalize(temp_flick_pos_ball_dist);
					m_ball_distnation = temp_flick_pos_ball_dist * e_BallSpeed;


					Destroy(ball_trans_end.gameObject);
					Destroy(ball_trans_source.gameObject);
					m_flick.Init(false);
					m_flick_time = 0.0f;


					// キック成功
					return true;
				}
				{
					// A finished swipe that failed the checks is discarded and must be redone. A
					// timed-out swipe that never finished falls through to the touch check below.
					if(m_flick.IsFlicked())
					{
						// 小手先シュートそのほか不正を裁く
						m_flick.Init(true);
						m_flick_time = 0.0f;
						m_flick_locus.Reset();
						// キック失敗
						return false;
					}
				}
			}
			else
			{
				// Time accumulates only while a swipe is in progress.
				if(m_flick.IsFlicking())
				{
					m_flick_time += m_delta_time;
					return false;
				}

				if(!m_flick.IsTouching())
				{
					m_flick.Init(true);
				}
			}
		}
		// When IsTouched reports true, the flick, its timer and its trail all start over.
		if(m_flick.IsTouched())
		{
			m_flick.Init(true);
			m_flick_time = 0.0f;
			m_flick_locus.Reset();
		}

		return false;
	}

	/// <summary>
	/// Bends the ball in flight using later swipes. The swipe's screen delta becomes a force (0, y,
	/// -x), so sideways swipes push along z, and any upward part is cut to 0 so the curve never
	/// lifts the ball. Fixed mode waits for a finished flick and applies e_CurvePower; otherwise
	/// each delta is scaled by its distance over e_BallCurveFactor. The flick is reset after each
	/// use, and nothing is applied once m_curve is off.
	/// </summary>
	void swipe_curve()
	{
		if(m_flick != null)
		{
			if(e_CurvePowerFixed)
			{
				if(m_flick.IsFlicked())
				{
					if(m_curve)
					{
						Vector3 curve = Vector3.Normalize(m_flick.GetDeltaPosition());
						curve = new Vector3(0.0f, curve.y, -curve.x);
						curve *= e_CurvePower;

						if(curve.y > 0.0f) curve.y = 0.0f;

						Rigidbody ball_rigidbody = m_ball.GetComponent<Rigidbody>();
						ForceMode force_mode = ForceMode.Force;
						ball_rigidbody.AddForce(curve, force_mode);
						Vector3 spin = new Vector3(curve.y, -curve.x, curve.z);
						ball_rigidbody.AddTorque(Vector3.Normalize(spin), force_mode);
					}
					m_flick.Init(false);
				}
			}
			else
			{
				if(m_flick.IsDelta())
				{
					if(m_curve)
					{
						Vector3 curve = Vector3.Normalize(m_flick.GetDeltaPosition());
						curve = new Vector3(0.0f, curve.y, -curve.x);
						float dist = m_flick.GetDeltaDistance();
						curve = curve * dist / e_BallCurveFactor;

						if(curve.y > 0.0f) curve.y = 0.0f;

						Rigidbody ball_rigidbody = m_ball.GetComponent<Rigidbody>();
						ForceMode force_mode = ForceMode.Force;
						ball_rigidbody.AddForce(curve, force_mode);
						Vector3 spin = new Vector3(curve.y, -curve.x, curve.z);
						ball_rigidbody.AddTorque(Vector3.Normalize(spin), force_mode);
					}
					m_flick.Init(false);
				}
			}
		}
	}
	/* 以下に判定用メソッド */
	public void Miss()
	{
        // Forces the grade to Miss, even over a hit, and stops the target.
        m_grade = TrainingCommon.TrainingDefine.Grade.Miss;
        if(e_Target != null)
        {
            e_Target.Stop();
        }
    }

	/// <summary>
	/// Marks the goal once. If nothing or only a miss was recorded, the shot becomes a Miss with
	/// m_goal set, which scores the goal-only entry. After a hit, the grade is kept and only m_goal
	/// is added.
	/// </summary>
	public void Goal()
	{
		// 未判定、またはMissでゴールしていないならゴール扱いにする
		if(m_grade < TrainingCommon.TrainingDefine.Grade.Miss || (m_grade == TrainingCommon.TrainingDefine.Grade.Miss && !m_goal))
		{
			m_goal = true;
            m_grade = TrainingCommon.TrainingDefine.Grade.Miss;
            if(e_Target != null)
            {
                e_Target.Stop();
            }
        }
		// Hit済みでゴールしていないならゴールのみ記録
		else if(m_grade > TrainingCommon.TrainingDefine.Grade.Miss && !m_goal)
		{
			m_goal = true;
            if(e_Target != null)
            {
                e_Target.Stop();
            }
        }
        
	}

	/// <summary>
	/// Grades only rise. Good, Great and Exellent each replace m_grade only when it is lower, so a
	/// later, weaker hit cannot lower the shot; each raise also stops the target.
	/// </summary>
	public void Good()
	{
		if(m_grade < TrainingCommon.TrainingDefine.Grade.Good)
		{
			m_grade = TrainingCommon.TrainingDefine.Grade.Good;
            if(e_Target != null)
            {
                e_Target.Stop();
            }
        }
	}

	public void Great()
	{
		if(m_grade < TrainingCommon.TrainingDefine.Grade.Great)
		{
			m_grade = TrainingCommon.TrainingDefine.Grade.Great;
            if(e_Target != null)
            {
                e_Target.Stop();
            }
        }
	}

	public void Exellent()
	{
		if(m_grade < TrainingCommon.TrainingDefine.Grade.Excellent)
		{
			m_grade = TrainingCommon.TrainingDefine.Grade.Excellent;
            if(e_Target != null)
            {
                e_Target.Stop();
            }
        }
	}

	/// <summary>
	/// Ends the ball's curve and effect and hides the swipe hint, but leaves the grade unchanged.
	/// Flight continues until a goal, miss or timeout.
	/// </summary>
	public void TouchObstacle()
	{
		if(m_ball_effect != null)
		{
			m_ball_effect.SetActive(false);
		}
		m_curve = false;
		m_minigame_manager.FlickHandOut();

		if(e_Target != null)
		{
			e_Target.Stop();
		}
	}

	/// <summary>
	/// Scores the shot and enters RESULT. Without m_goal the grade is forced to Miss, so a target
	/// hit counts only when the ball also goes in. Combo, life and score change only when the grade
	/// differs from m_grade_old. Each graded shot costs one life, and hits raise m_level.
	/// </summary>
	void goto_result()
	{
		// ノーマークは "ゴールかしてない" --> "Miss" として扱う
		if(m_goal == false)
		{
			m_grade = TrainingCommon.TrainingDefine.Grade.Miss;

			// シュートマーク
			if(e_HitMark != null)
			{
				e_HitMark.Failure(true);
				e_HitMark.SetPosition(e_Ball.GetPositions());
			}
		}

		// Point index: 0 for a plain miss, 1 for a goal without a hit, and the grade value plus
		// one for hits.
		int index = (m_grade == TrainingCommon.TrainingDefine.Grade.Miss) ? (m_goal ? 1 : 0) : ((int)m_grade + 1);

		int pts = FREE_KICK_POINT_TBL[index];

		// 判定の切り替わりが起きた時とスコアが変わってしまうタイミングが存在するのでチェック
		if(m_minigame_manager != null && m_grade != m_grade_old)
		{
			m_grade_old = m_grade;

			// 判定コンボ
			switch(m_grade)
			{
				case TrainingCommon.TrainingDefine.Grade.Miss:
					{
						// 失敗でゴール
						if(m_goal)
						{
							m_minigame_manager.CalcDailyTrainingMasterHash();

							// コンボのリセットと透過エフェクト
							m_minigame_manager.ResetCombo();
							m_minigame_manager.StartGoalEffect();

							// ライフの減少
							m_minigame_manager.AddLife(-1);
						}
						// 失敗した時
						else
						{
							// マスタ更新
							m_minigame_manager.CalcDailyTrainingMasterHash();

							// コンボのリセットと透過エフェクト
							m_minigame_manager.ResetCombo();
							m_minigame_manager.StartGradeEffect(m_grade);

							// ライフの減少
							m_minigame_manager.AddLife(-1);
						}
					}
					break;

				case TrainingCommon.TrainingDefine.Grade.Good:
					{
						// ひたすらシュートを続けるのを防ぐためにレベルアップ
						m_level++;

						// マスタ更新
						m_minigame_manager.CalcDailyTrainingMasterHash();

						// コンボの加算
						m_minigame_manager.AddComboCount(1);

						// シュートの透過エフェクト
						m_minigame_manager.StartGradeEffect(m_grade);

						// ライフの減少
						m_minigame_manager.AddLife(-1);

						// 命中の音
                        Sound.Play(SE_HIT_TARGET);
                    }
					break;

				case TrainingCommon.TrainingDefine.Grade.Great:
					{
						// ひたすらシュートを続けるのを防ぐためにレベルアップ
						m_level++;

						// マスタ更新
						m_minigame_manager.CalcDailyTrainingMasterHash();

						// コンボの加算
						m_minigame_manager.AddComboCount(1);

						// シュートの透過エフェクト
						m_minigame_manager.StartGradeEffect(m_grade);

						// ライフの減少
						m_minigame_manager.AddLife(-1);

						// 命中の音
                        Sound.Play(SE_HIT_TARGET);
                    }
					break;

				case TrainingCommon.TrainingDefine.Grade.Excellent:
					{
						// ひたすらシュートを続けるのを防ぐためにレベルアップ
						m_level++;

						// マスタ更新
						m_minigame_manager.CalcDailyTrainingMasterHash();

						// コンボの加算
						m_minigame_manager.AddComboCount(1);

						// シュートの透過エフェクト
						m_minigame_manager.StartGradeEffect(m_grade);

						// ライフの減少
						m_minigame_manager.AddLife(-1);

						// 「すばらしい命中」の音
                        Sound.Play(SE_MARVELLOUS);
                    }
					break;
			}

			// スコアの加算
			int combo = m_minigame_manager.GetComboCount();

			int pts_combo = 0;
			if(combo > 0)
			{
				// combo - 1 is the index, so a combo of 3 reads the third entry.
				pts_combo = FREE_KICK_COMBO_POINT_TBL[combo - 1];
			}
			// The manager combines the base points, combo points, combo count, grade, chance flag
			// and multiplier. The returned total is both shown and added to the score.
			pts = m_minigame_manager.CalcDailyTrainingScore(pts, pts_combo, combo, m_grade, m_chance_ball != 0, CHANCE_MAGNIFICATION_TBL[m_chance_ball], m_goal);
			m_minigame_manager.StartGradePoint(pts);
			m_minigame_manager.AddScorePoint(pts);
		}

		// Keeps m_level a valid row. A hit at the last level of a 5-row table raises it to 5,
		// which is then taken back to 4.
		if(m_level >= e_TargetBaseSpeed.Length || m_level >= BALL_POS_LOTTERY.Length || m_level >= TARGET_SIZE_LOTTERY.Length || m_level >= TARGET_SPEED_LOTTERY.Length || m_level >= TARGET_POS_LOTTERY.Length)
		{
			m_level--;
		}
		// シュートマーク
		if(e_HitMark != null)
		{
			e_HitMark.Enable();
		}

		// Follow mode ends so the camera stays put through the result.
		GameObject camera = m_main_camera.gameObject;
		if(camera != null)
		{
			camera.gameObject.GetComponent<FreeKick.FollowCamera>().Disable();
		}

		// 状態を遷移
		m_proc_time = 0.0f;
		m_state = STATE.RESULT;
	}

	/* 経過時間を取得 */
	public float GetElapsedTimeFlick()
	{
		// Flick duration so far; it is reset after each judged swipe.
		return m_flick_time;
	}
}
