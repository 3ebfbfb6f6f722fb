/*
 * Drives one match highlight cut scene as a Unity component. Awake finds TheGame, picks the
 * FinishPattern result for the current cut scene index, fills the role fields (or falls back to
 * debug dummies when no TheGame exists), orients the stadium and mirrors paths for reversed
 * scenes. The coroutines then tear the scene down with HideAllPlayers and switch scenes through
 * SceneChanger, advancing gameMaster.m_CutSceneIndex through the first half, the second half and
 * the result scene. The static mScene records the scene to delete before each switch, and the
 * static flags isGoalScene and isBigStadium carry state to the next loaded scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class CutScene : MonoBehaviour
{
	public static int DISP_TEAM_NAME_LENGTH = 3;
	
	//シーン遷移用Enum
	public enum Progress {
		Level1,
		Level2,
		Level3,
		Level4,
		Level5,
		Level6,
		Level7,
		Level8,
		Level9,
		Level10 }
	//解説文Enum
	public enum Commentary
	{
		Initiate,
		Intercept,
		Receive1stPass,
		LastPass,
		LastPassCut,
		ReceiveLastPass,
		Shot,
		ShotFailed,
		Fauled,
		ShotSaved,
		ShotCleared,
		Get2ndBall,
		Goaled
	}



    //逆方向フラグ
    [HideInInspector]
    public bool reverseFlag = false;

    //カメラ
    public GameObject SceneCamera;
    public GameObject GUICamera;

    //黒スクリーン
    public ScreenFadeInOut blackScreen;

    #region Parameters

    //カットシーン用の選手レイヤー
    private readonly string GOAL_KEEPER_LAYER = "Goal Keeper";
    /// <summary>
    /// Positioning gives each cast role its own layer, and HideAllPlayers puts every player back on
    /// DEFAULT_FIELD_PLAYER_LAYER.
    /// </summary>
    private readonly string INITIATOR_PLAYER_LAYER = "(Cut Scene) Initiator";
    private readonly string INITIATOR_OPPONENT_PLAYER_LAYER = "(Cut Scene) Initiator Opponent";
    private readonly string LAST_PASSER_PLAYER_LAYER = "(Cut Scene) Last Passer";
    private readonly string LAST_PASSER_OPPONENT_PLAYER_LAYER = "(Cut Scene) Last Passer Opponent";
    private readonly string SHOOTER_PLAYER_LAYER = "(Cut Scene) Shooter";
    private readonly string SHOOTER_OPPONENT_PLAYER_LAYER = "(Cut Scene) Shooter Opponent";
    private readonly string ATTACKER_A_PLAYER_LAYER = "(Cut Scene) Attacker A";
    private readonly string DEFENDER_A_PLAYER_LAYER = "(Cut Scene) Defender A";
    private readonly string ATTACKER_B_PLAYER_LAYER = "(Cut Scene) Attacker B";
    private readonly string DEFENDER_B_PLAYER_LAYER = "(Cut Scene) Defender B";
    private readonly string ATTACKER_C_PLAYER_LAYER = "(Cut Scene) Attacker C";
    private readonly string DEFENDER_C_PLAYER_LAYER = "(Cut Scene) Defender C";
    private readonly string ATTACKER_D_PLAYER_LAYER = "(Cut Scene) Attacker D";
    private readonly string DEFENDER_D_PLAYER_LAYER = "(Cut Scene) Defender D";
    /// <summary>
    /// This is static because the static HideAllPlayers uses it.
    /// </summary>
    private static readonly string DEFAULT_FIELD_PLAYER_LAYER = "Field Player";

    //見つかる可能性のある全選手のオブジェクト
    public GameObject theBall;
	/// <summary>
	/// Each role object is paired with a start transform, and Positioning moves a role only when
	/// both are assigned.
	/// </summary>
	public Transform startPosBall;
    public GameObject initiator;
	public Transform startPosInitiator;
    public GameObject initiatorOpponent;
	public Transform startPosInitiatorOpponent;
    public GameObject lastPasser;
	public Transform startPosLastPasser;
    public GameObject lastPasserOpponent;
	public Transform startPosLastPasserOpponent;
    public GameObject shooter;
	public GameObject shooter_PK;
	public GameObject secondFreeKicker;
	public Transform startPosSecondFreeKicker;
	
	/// <summary>
	/// GetTheResult sets this for pattern 102, and RunningAfterGoal uses it to make
	/// secondFreeKicker the shooter.
	/// </summary>
	public bool secondFreeKickersShot; //2本目のフリーキックで2本目への切り替えであるか？

	public Transform startPosShooter;
	public GameObject shooterOpponent;
	public Transform startPosShooterOpponent;
    public GameObject theKeeper;
	public Transform startPosKeeper;
    public GameObject otherAttackerA;
	public Transform startPosAttackerA;
    public GameObject otherAttackerB;
	public Transform startPosAttackerB;
    public GameObject otherAttackerC;
	public Transform startPosAttackerC;
    public GameObject otherAttackerD;
	public Transform startPosAttackerD;
    public GameObject otherDefenderA;
	public Transform startPosDefenderA;
    public GameObject otherDefenderB;
	public Transform startPosDefenderB;
    public GameObject otherDefenderC;
	public Transform startPosDefenderC;
    public GameObject otherDefenderD;
	public Transform startPosDefenderD;
    //見つかる可能性のある全選手のオブジェクト

    //選出済みの選手
    [HideInInspector] public List<GameObject> existingAttackers = new List<GameObject>();
    [HideInInspector] public List<GameObject> existingDefenders = new List<GameObject>();

    //FinishPatternから持ってくる情報
    public FinishPattern.Result levelOfSuccess;   //今から起こることの結果
    public FinishPattern.ShotType shotType;         //今から起こることによって起こるシュートのタイプ
    //FinishPatternから持ってくる情報

    //デバグ用
    public Progress progress = Progress.Level1;
    public FinishPattern theResult;                 //シーン演出の素体オブジェクト
    /// <summary>
    /// This is the attacking side. Comparing it with playerTeam decides which score AddScore
    /// raises, which success rate board is updated and which side SelectDefender draws from.
    /// </summary>
    public Team team;                               //今から起こることの攻撃の主体はどちらかを決定（true:player, false:opposing）
    [HideInInspector] public Player player;         //プレイヤーオブジェクト
    public int Minute;                              //何分に起こった出来事かを想定するもの（test用、本ゲームではFormationSceneItemから持ってくる）
    public bool isDebug;                            //debugかどうか切り替えるブール
    [HideInInspector] public Team playerTeam;       //Userチーム
    [HideInInspector] public Team opposingTeam;     //対戦チーム
    //デバグ用

    //解説文
    public Text commentary;
    /// <summary>
    /// Sized to the 13 Commentary values. PrecacheFont formats each entry into commentaryCache.
    /// </summary>
    [HideInInspector] public string[] commentaryTexts = new string[13];
    public Text commentaryCache;

    public Text whenItHappend;                      //試合何分かを表示

    public Text playerTeamName;                     //自チーム名表示テキストオブジェクト
    public Text opposingTeamName;                   //相手チーム名表示テキストオブジェクト

    public Text score;                              //現在のスコア

    //取得選手の能力値およびACT技表示テキストオブジェクト
    public Text e_OpposingPlayerNamesCache;
    public Text e_OpposingParameterTypesCache;
    public Text e_OpposingParametersCache;

    public Text e_PlayerNamesCache;
    public Text e_PlayerParameterTypesCache;
    public Text e_PlayerParametersCache;
    /// <summary>
    /// GetParameterName, called from Awake, replaces this with an 18-entry array, so the size of 10
    /// only applies before Awake.
    /// </summary>
    [HideInInspector] public string[] paramTypeLabels = new string[10];
    
    //成功率
    public SuccessRateController e_PlayerSuccessRate;       //自チーム用成功率
    public SuccessRateController e_OpponentSuccessRate;     //対戦チーム用成功率
    
    //リーグ表記
    public GameObject officialMatchLabel;
    public GameObject representationMatchLabel;
    public Text leagueNameLabel;
    
    public TheGame gameMaster;
	public RawImage playerTeamEmblem;
	public RawImage opposingTeamEmblem;

	/// <summary>
	/// GetTheResult copies this from gameMaster. In debug mode the inspector value is used when
	/// UseDummy rotates the stadium.
	/// </summary>
	public bool is2ndHalf;

    //ゴールシーンか判断
    public static bool isGoalScene = false;

    //多選手表示シーンか判断
    public static bool isBigStadium = false;

    //ホームゲームかどうか
    public bool isHomeGame = false;

    private static int MATCH_TIME;

    /// <summary>
    /// This is the running sum of the success rate deltas that UpdateSuccessRate adds. It starts at
    /// 0.
    /// </summary>
    private int m_nowSuccessRate;

    //スキップしてはいけないシーンか判断
    public bool canNotSkip = true;

	//結果シーンかチェック
	public bool isResultScene = false;
	public Image eTimeGageImage;

	//選手の途中選択
	public List<OutherPlayerSelection> eOutherPlayerSelection = new List<OutherPlayerSelection>();
	[Serializable]
	public struct OutherPlayerSelection{
		public FinishPattern.PlayerRole playerRole;
		public Team.Roles positionRole;
		public Team.Roles revPositionRole;
		public int order;
		public int revOrder;
		public bool isOffenceTeam;
	}
	/// <summary>
	/// Passed to FinishPattern when casts are stored, so each scene type keeps its own saved cast.
	/// </summary>
	public enum CutSceneType{
		Normal = 0,
		FK = 1,
		Goal = 2,
		Result = 3,
	}

    /// <summary>
    /// Every transition deletes the current mScene before assigning the next scene name.
    /// </summary>
    public static SceneChanger.SceneName mScene { get; private set; }
    public static bool mChangeOutOfGame { get; private set; }
    public int m_CutSceneID;

    /// <summary>
    /// SetBallEffectObj sets this, and DestroyBallEffect removes it after a goal or before the next
    /// scene.
    /// </summary>
    private GameObject m_ballEffect; // ボールに付属するエフェクトのオブジェクト

	/// <summary>
	/// Returns true only for finish pattern IDs 11, 12, 43 and 44. theResult must be non-null.
	/// </summary>
	public bool CanTransitToPenaltyKickScene()
	{
		switch (theResult.m_FinishPatternID)
		{
		case 11: case 12: case 43: case 44:
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true only for finish pattern IDs 27 and 28.
	/// </summary>
	public bool CanTransitToIndirectFreeKickScene()
	{
		switch (theResult.m_FinishPatternID)
		{
		case 27: case 28:
			return true;
		}
		return false;
	}
	#endregion Parameters

	#region MonoBehavior

	//make invisible once characters are visible. otherwise, performance could be reduced.
	void Awake() {
		// Every Player is cleaned first so tweens, animators and effects left by an earlier scene
		// do not carry into this one.
		Player[] test = FindObjectsOfType(typeof(Player)) as Player[];
		foreach (Player temp in test) {
			CleanAvatarComponent (temp);
		}
        canNotSkip = true;

        progress = Progress.Level1;
		// With no TheGame in the scene the debug path runs, which reads the scene's DebugResult
		// objects instead of the match record.
		gameMaster = FindObjectOfType(typeof(TheGame)) as TheGame;

		//if gameMaster is null, this is treated as debug mode.
		if (!gameMaster) {
			isDebug = true;
			UseDummy();
			if (e_PlayerSuccessRate != null && e_OpponentSuccessRate != null) {
				// Only one success rate board is activated: the player board when the attacking
				// team is the user's team, otherwise the opponent board.
				if (team == playerTeam){
					e_PlayerSuccessRate.Activate();
				}else{
					e_OpponentSuccessRate.Activate();
				}
			}
		} else {
			isDebug = false;
			// This branch sets only team and playerTeam. If theResult is still null, Awake stops
			// after GetParameterName.
			if (GameResult.dys) {
				team = gameMaster.m_PlayerTeam;
				playerTeam = gameMaster.m_PlayerTeam;
			} else if (gameMaster.m_CutSceneIndex == 6) {
				// Cut scene index 6, and index 5 in the second half, both reuse
				// SecondHalfChances[4] instead of indexing by the cut scene index.
				theResult = GameResult.SecondHalfChances [4];
				team = theResult.m_PlayerTeam;
				playerTeam = theResult.m_PlayerTeam;
				opposingTeam = theResult.m_OpposingTeam;
			} else if (gameMaster.m_Is2ndHalf && gameMaster.m_CutSceneIndex == 5) {
				theResult = GameResult.SecondHalfChances [4];
				team = theResult.m_PlayerTeam;
				playerTeam = theResult.m_PlayerTeam;
				opposingTeam = theResult.m_OpposingTeam;
			} else {
				// In all other cases GetTheResult fills the result, the labels and every cast role
				// from the match record.
				GetTheResult (gameMaster.m_CutSceneIndex);
			}
			if (!isDebug) {
				DestroyDummies ();
			}
			if (e_PlayerSuccessRate != null && e_OpponentSuccessRate != null) {
				if (team == playerTeam) {
					e_PlayerSuccessRate.Activate ();
				} else {
					e_OpponentSuccessRate.Activate ();
				}
			}
			// SetStadium reads theResult to orient the stadium, so it must run after the result is
			// chosen.
			SetStadium ();
			PlaneShadow.changeLight();
			PlaneShadow.setReceiver("Field 1");
			PlaneShadow.setBallCaster("Ball");

        }
		// This runs in both modes and before the null check, so the parameter labels exist even
		// when there is no result.
		GetParameterName ();
		if (theResult == null)
			return;
		
		//チームロゴ画像表示
		if(gameMaster != null){
			if(playerTeamEmblem != null) GameCommonManager.SetEmblemItemImage(playerTeamEmblem.gameObject,gameMaster.m_PlayerTeam.mEmblermID,true);
			if(opposingTeamEmblem != null) GameCommonManager.SetEmblemItemImage(opposingTeamEmblem.gameObject,gameMaster.m_OpposingTeam.mEmblermID,true);
		}

		//カットシーン逆コース判定
		if (!isDebug) {
			
			// In live play the result's flag is reset before GetReverseFlag reads it. Subclasses
			// may override GetReverseFlag.
			theResult.ResetReverseFlag ();
		}
		// The following block does no mirroring for second-half index 5, even when the flag is
		// set.
		reverseFlag = GetReverseFlag ();

        //--------ハーフタイム後の得点シーン-------------
        if ((gameMaster != null) && gameMaster.m_Is2ndHalf && gameMaster.m_CutSceneIndex == 5)
        {

        }
		//逆向き演出ではパスと配置を反転する
		else if (reverseFlag) {
			// Negates z on every node of every iTweenPath, so a node at (3, 0, 12) becomes (3, 0,
			// -12).
			iTweenPath[] paths = (iTweenPath[])FindObjectsOfType (typeof(iTweenPath));
			foreach (iTweenPath path in paths) {
				int loopNum = 0;
				int loopLimit = path.nodeCount;
				Vector3 temp = Vector3.zero;
				for (; loopNum < loopLimit; loopNum++) {
					temp = path.nodes [loopNum];
					temp.z = 0 - temp.z;
					path.nodes [loopNum] = temp;
				}
			}
			GameObject triggers = GameObject.Find("Triggers");
			if(triggers != null){
				// A y scale of -1 followed by Euler (0, 180, 180) also only negates z. Traced: (2,
				// 1, 5) becomes (2, -1, 5) after scaling, (-2, 1, 5) after the 180 degree z turn
				// and (2, 1, -5) after the 180 degree y turn. This matches the path mirroring.
				triggers.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 180f));
				triggers.transform.localScale = new Vector3(1f, -1f, 1f);
			}
			GameObject startingPositions = GameObject.Find("Starting Positions");
			if(startingPositions != null){
				startingPositions.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 180f));
				startingPositions.transform.localScale = new Vector3(1f, -1f, 1f);
			}

		}

		// The menu is hidden only in live play.
		if(!isDebug && MenuCommon.IsInstance) {
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);
		}

		// Clears all 14 steps of each flag array, so each step's success rate contribution can be
		// added once per scene.
		for (int i = 0; i < 14; i++) {
			m_isUpdateAttackParam[i] = false;
			m_isUpdateAttackSkill[i] = false;
			m_isUpdateDifenseParam[i] = false;
		}

    }

    /// <summary>
    /// The face is chosen per side from who attacks. When the user's team attacks, it gets
    /// offense_face_look_type and the opponent gets defense_face_look_type, and the reverse when it
    /// defends.
    /// </summary>
    protected void makeFaceLookByOffenseOrDefense(PlayerAvatar.AvatarDefine.FaceLookType offense_face_look_type, PlayerAvatar.AvatarDefine.FaceLookType defense_face_look_type)
    {
        PlayerAvatar.AvatarDefine.FaceLookType player_face = theResult.m_IsPlayerTeamOffence ? offense_face_look_type : defense_face_look_type;
        PlayerAvatar.AvatarDefine.FaceLookType opponent_face = !theResult.m_IsPlayerTeamOffence ? offense_face_look_type : defense_face_look_type;

        makeFaceLookTeamPlayers(playerTeam, player_face);
        makeFaceLookTeamPlayers(opposingTeam, opponent_face);
    }

    protected void makeFaceLookByWinOrLose(A.GameResultRecord.WinOrLose game_result)
    {
        PlayerAvatar.AvatarDefine.FaceLookType player_face;
        PlayerAvatar.AvatarDefine.FaceLookType opponent_face;
        // WIN makes the user's team smile and the opponent sad, and LOSE does the reverse. Any
        // other value, draw included, makes both sides sad.
        if (A.GameResultRecord.WinOrLose.WIN == game_result)
        {
            player_face = PlayerAvatar.AvatarDefine.FaceLookType.SMILE;
            opponent_face = PlayerAvatar.AvatarDefine.FaceLookType.SAD;
        }
        else if (A.GameResultRecord.WinOrLose.LOSE == game_result)
        {
            player_face = PlayerAvatar.AvatarDefine.FaceLookType.SAD;
            opponent_face = PlayerAvatar.AvatarDefine.FaceLookType.SMILE;
        }
        else
        {
            player_face = PlayerAvatar.AvatarDefine.FaceLookType.SAD;
            opponent_face = PlayerAvatar.AvatarDefine.FaceLookType.SAD;
        }

        makeFaceLookTeamPlayers(playerTeam, player_face);
        makeFaceLookTeamPlayers(opposingTeam, opponent_face);
    }

    protected void makeFaceLookToNormal()
    {
        makeFaceLookTeamPlayers(playerTeam, PlayerAvatar.AvatarDefine.FaceLookType.NORMAL);
        makeFaceLookTeamPlayers(opposingTeam, PlayerAvatar.AvatarDefine.FaceLookType.NORMAL);
    }

    private void makeFaceLookTeamPlayers(Team team, PlayerAvatar.AvatarDefine.FaceLookType face_look_type)
    {
        // A null team is ignored. Otherwise every field player and the goal keeper get the face
        // with both timing arguments at 0.
        if (team == null)
        {
            return;
        }

        Player playerBehavior;

        foreach (GameObject member in team.mFieldPlayers)
        {
            playerBehavior = member.GetComponent<Player>();
            if (playerBehavior != null)
            {
                playerBehavior.MakeFaceLook(face_look_type, 0f, 0f);
            }
        }

        // mGoalKeeper must be non-null, since GetComponent is called on it directly.
        playerBehavior = team.mGoalKeeper.GetComponent <Player>();
        if (playerBehavior != null)
        {
            playerBehavior.MakeFaceLook(face_look_type, 0f, 0f);
        }
    }

    protected static void sceneChange(SceneChanger.SceneName name)
    {
        // Scene indexes 35 to 73 inclusive clear mChangeOutOfGame and any other index sets it. For
        // example 35 gives false and 74 gives true.
        int name_index = (int) name;
        if (name_index >= 35 && name_index <= 73)
        {
            mChangeOutOfGame = false;
        }
        else
        {
            mChangeOutOfGame = true;
        }

        SceneChanger.Instance.SceneChange(name, true);
    }
    #endregion MonoBehavior

    #region Method

    //---coroutineで使われるゴールシーン→ゲーム再開---------
	public IEnumerator RunningAfterGoal() {
		// Players are hidden first. AddScore must run before getGoalPerformanceSceneName, because
		// that method compares the updated scores.
		yield return StartCoroutine (HideAllPlayers());
		DestroyBallEffect ();

		theResult.m_ReverseFlag = false;
        isGoalScene = true;
		AddScore();

		//PK用　シュート選手を取り換える
		if (shooter_PK != null) {
			// When both kinds of shooter exist, the second free kicker wins because it is assigned
			// last.
			shooter = shooter_PK;
		}
		//FK用　シュート選手を取り換える

		if (secondFreeKickersShot) {
			shooter = secondFreeKicker;
		}


        // ゴールパフォーマンスのシーン決定
        SceneChanger.SceneName goal_performance = this.getGoalPerformanceSceneName();

        // The current scene is deleted and deactivated before mScene is replaced, otherwise it
        // would no longer be referenced.
        SceneChanger.Instance.DeleteScene(mScene);
        SceneChanger.Instance.SceneSetActive(mScene, false);
        mScene = goal_performance;
        sceneChange(mScene);
		yield return true;

	}

    /// <summary>
    /// Scores are read from the attacking team's side: the home score counts as the user's team's.
    /// A replay reuses the stored choice unless it is INVALID. Otherwise the checks run in order:
    /// overlap, trailing, set pieces, then a random slide. The choice is stored on theResult for
    /// later replays.
    /// </summary>
    private SceneChanger.SceneName getGoalPerformanceSceneName()
    {
        SceneChanger.SceneName goal_performance = SceneChanger.SceneName.PERFORMANCE_HEAD_SLIDING;
        int yours = 0, theirs = 0;

        if (team == playerTeam)
        {
            yours = GameResult.HomeScoreInTheGame;
            theirs = GameResult.AwayScoreInTheGame;
        }
        else
        {
            theirs = GameResult.HomeScoreInTheGame;
            yours = GameResult.AwayScoreInTheGame;
        }


        // リプレイ時は、前回の決定ゴールパフォを使用
        if (gameMaster.m_IsReplay && theResult != null)
        {
            // This runs only on replay. If the stored name is INVALID, the next block chooses a
            // new one.
            goal_performance = theResult.m_GoalPerformanceSceneName;
        }

        //ゴールパフォが未決定なら新しく決定
        if (!gameMaster.m_IsReplay || goal_performance == SceneChanger.SceneName.INVALID)
        {

            // Example: second half, index 4, attacking team 3 and opponent 2, which gives 3 - 1 ==
            // 2 and so PERFORMANCE_OVERLAP.
            if (gameMaster.m_Is2ndHalf && gameMaster.m_CutSceneIndex == 4 && yours - 1 == theirs)
            {
                goal_performance = SceneChanger.SceneName.PERFORMANCE_OVERLAP;
            }
            else if (yours < theirs)
            {
                goal_performance = SceneChanger.SceneName.PERFORMANCE_COLLECTBALL;
            }
            else if (theResult.m_FinishPatternID == 24 || theResult.m_FinishPatternID == 23 ||       //コーナーキック
                theResult.m_FinishPatternID == 26 || theResult.m_FinishPatternID == 25 ||           //ショートコーナーキック
                (CanTransitToPenaltyKickScene() &&                                                  //ペナルティキック
                        theResult.m_Result_PK == FinishPattern.Result.Goaled) ||
                (CanTransitToIndirectFreeKickScene() &&                                             //ショートフリーキック
                        theResult.m_Result_PK == FinishPattern.Result.Goaled) ||
                theResult.m_FinishPatternID == 101 || theResult.m_FinishPatternID == 102)           //直接FK、間接FK
            {
                // The PK and indirect free kick patterns lead here only when the follow-up kick
                // result is Goaled.
                goal_performance = SceneChanger.SceneName.PERFORMANCE_VICTORY_POSE;
            }
            else if (UnityEngine.Random.Range(0, 100) % 2 == 1)
            {
                // Random.Range(0, 100) with integers yields 0 to 99, of which half are odd, so
                // knee and head sliding are equally likely.
                goal_performance = SceneChanger.SceneName.PERFORMANCE_KNEE_SLIDING;
            }
            else
            {
                goal_performance = SceneChanger.SceneName.PERFORMANCE_HEAD_SLIDING;
            }
            //保存
            if (theResult != null)
            {
                theResult.m_GoalPerformanceSceneName = goal_performance;
            }
        }

        return goal_performance;
    }

    //---coroutineで使われるPK演出→ゲーム再開---------
    public IEnumerator StartPK(){
		// Same teardown as the other transitions: hide players, clear the reverse flag, delete the
		// current scene, then switch. isGoalScene is set false so the next scene does not treat
		// this as a goal.
		yield return StartCoroutine (HideAllPlayers());

		theResult.m_ReverseFlag = false;
        isGoalScene = false;
        SceneChanger.Instance.DeleteScene(mScene);
        SceneChanger.Instance.SceneSetActive(mScene, false);
        mScene = SceneChanger.SceneName.PENALTYKICK;
        sceneChange(mScene);
		yield return true;

	}
    /// <summary>
    /// Same sequence as StartPK, targeting the indirect free kick scene.
    /// </summary>
    public IEnumerator StartIndirectFreeKick()
    {
        yield return StartCoroutine(HideAllPlayers());

        theResult.m_ReverseFlag = false;
        isGoalScene = false;
        SceneChanger.Instance.DeleteScene(mScene);
        SceneChanger.Instance.SceneSetActive(mScene, false);
        mScene = SceneChanger.SceneName.L_INDIRECT_FREEKICK;
        sceneChange(mScene);
        yield return true;
    }

    //---coroutineで使われるフリーキック演出→ゲーム再開---------
    public IEnumerator ShortRangeFK(){
		// This and LongRangeFK repeat StartPK's sequence with their own target scenes. Unlike
		// RunningAfterGoal, they leave the ball effect in place.
		yield return StartCoroutine (HideAllPlayers());
		theResult.m_ReverseFlag = false;
        isGoalScene = false;
        SceneChanger.Instance.DeleteScene(mScene);
        SceneChanger.Instance.SceneSetActive(mScene, false);
        mScene = SceneChanger.SceneName.SHORTRANGE_FREEKICK;
        sceneChange(mScene);
        yield return true;
	}

	public IEnumerator LongRangeFK(){
		yield return StartCoroutine (HideAllPlayers());
		theResult.m_ReverseFlag = false;
        isGoalScene = false;
        SceneChanger.Instance.DeleteScene(mScene);
        SceneChanger.Instance.SceneSetActive(mScene, false);
        mScene = SceneChanger.SceneName.L_FREEKICK;
        sceneChange(mScene);
		yield return true;
	}

    public IEnumerator GoToNextScene()
    {
        // Advancing order: while the index is below 4, the index is raised and the next chance of
        // the same half plays, so index 3 becomes 4 and plays chance [4]. Index 5 ends the game.
        // After the first half's last chance, play moves to the second half. After the second
        // half's last chance, the result scene starts.
        yield return StartCoroutine(HideAllPlayers());
        isGoalScene = false;

        DestroyBallEffect();

        // When dys is set, EndGame runs immediately, ahead of any index logic.
        if (GameResult.dys)
        {
            yield return StartCoroutine(EndGame());
        }
        //両チームのキックオフシーンを挟んで、シーンが進行する
        else if (gameMaster.m_CutSceneIndex < 4)
        {
            gameMaster.m_CutSceneIndex++;
            if (!gameMaster.m_Is2ndHalf)
            {
                yield return StartCoroutine(PlayTheScene(GameResult.FirstHalfChances[gameMaster.m_CutSceneIndex].m_FinishPatternID));
            }
            else
            {
                yield return StartCoroutine(PlayTheScene(GameResult.SecondHalfChances[gameMaster.m_CutSceneIndex].m_FinishPatternID));
            }
        }
        else if (gameMaster.m_CutSceneIndex == 5)
        {
            yield return StartCoroutine(EndGame());
        }
        else if (!gameMaster.m_Is2ndHalf)
        {
            // Outside a replay the game returns to FORMATION with second-half index 0. A replay
            // plays SecondHalfChances[0] directly.
            gameMaster.m_Is2ndHalf = true;
            gameMaster.m_CutSceneIndex = 0;
            if (!gameMaster.m_IsReplay)
            {
                yield return StartCoroutine(EndCutScene());
            }
            else
            {
                yield return StartCoroutine(PlayTheScene(GameResult.SecondHalfChances[gameMaster.m_CutSceneIndex].m_FinishPatternID));
            }
        }
        else
        {
            //5から、リプレイはするといけないので、値をいじって、リプレイしない
            gameMaster.m_CutSceneIndex = 5;
            // The index is set to 5 so that a later pass through this method calls EndGame instead
            // of replaying.
            yield return StartCoroutine(DestroyEffect());
            yield return StartCoroutine(StartResultScene());
        }
        yield return true;
    }
    //飛ばした時の挙動
    public IEnumerator SkipAllScenes()
    {
        // Skipping jumps to the end of the current half. In the first half, outside a replay, it
        // goes to FORMATION for the second half. In a replay, or in the second half, it sets index
        // 5 and opens the result scene. Index 5 itself ends the game.
        yield return StartCoroutine(HideAllPlayers());
        isGoalScene = false;
        if (GameResult.dys)
        {
            yield return StartCoroutine(EndGame());
        }
        else
        {
            switch (gameMaster.m_CutSceneIndex)
            {
                case 5:
                    yield return StartCoroutine(EndGame());
                    break;
                default:
                    if (!gameMaster.m_Is2ndHalf)
                    {
                        gameMaster.m_Is2ndHalf = true;
                        if (!gameMaster.m_IsReplay)
                        {
                            gameMaster.m_CutSceneIndex = 0;
                            yield return StartCoroutine(EndCutScene());
                        }
                        else
                        {
                            gameMaster.m_CutSceneIndex = 5;
                            yield return StartCoroutine(StartResultScene());
                        }
                    }
                    else
                    {
                        gameMaster.m_CutSceneIndex = 5;
                        yield return StartCoroutine(StartResultScene());
                    }
                    break;
            }
        }
        yield return true;
    }

    #endregion Method

    #region static methods
    public static SceneChanger.SceneName GetSceneName(int scene_id)
    {
        // Maps a finish pattern ID to its scene, and most scenes are shared by a pair of IDs. Any
        // ID not listed, such as 99 or 103, falls back to CTOC_COUNTER.
        SceneChanger.SceneName name = SceneChanger.SceneName.CTOC_COUNTER;
        switch (scene_id)
        {
            case 0:
                name = SceneChanger.SceneName.CTOC_COUNTER;
                break;
            case 1:
                name = SceneChanger.SceneName.CTOC_THROUGH;
                break;
            case 2:
                name = SceneChanger.SceneName.CTOC_DRIBBLE;
                break;
            case 13:
                name = SceneChanger.SceneName.CTOL_ONETWO;
                break;
            case 4:
                name = SceneChanger.SceneName.CTOC_POSTPLAY;
                break;
            case 14:
                name = SceneChanger.SceneName.CTOL_ONETWO;
                break;
            case 5:
                name = SceneChanger.SceneName.LTOC_CROSS;
                break;
            case 6:
                name = SceneChanger.SceneName.LTOC_CROSS;
                break;
            case 9:
                name = SceneChanger.SceneName.LTOC_EARLYCROSS;
                break;
            case 10:
                name = SceneChanger.SceneName.LTOC_EARLYCROSS;
                break;
            case 11:
                name = SceneChanger.SceneName.LTOL_SHORTPASS;
                break;
            case 12:
                name = SceneChanger.SceneName.LTOL_SHORTPASS;
                break;
            case 23:
                name = SceneChanger.SceneName.R_CORNERKICK;
                break;
            case 24:
                name = SceneChanger.SceneName.R_CORNERKICK;
                break;
            case 3:
                name = SceneChanger.SceneName.CTOC_MIDDLE;
                break;
            case 15:
                name = SceneChanger.SceneName.CTOL_POSTPLAY;
                break;
            case 16:
                name = SceneChanger.SceneName.CTOL_POSTPLAY;
                break;
            case 101:
                name = SceneChanger.SceneName.FOUL;
                break;
            case 7:
                name = SceneChanger.SceneName.LTOC_CROSS_BACKPASS;
                break;
            case 8:
                name = SceneChanger.SceneName.LTOC_CROSS_BACKPASS;
                break;
            case 17:
                name = SceneChanger.SceneName.LTOC_CUTINDRIBBLE;
                break;
            case 18:
                name = SceneChanger.SceneName.LTOC_CUTINDRIBBLE;
                break;
            case 102:
                name = SceneChanger.SceneName.FOULNEARPENALTYAREA;
                break;
            case 19:
                name = SceneChanger.SceneName.LTOC_CUTINSHOT;
                break;
            case 20:
                name = SceneChanger.SceneName.LTOC_CUTINSHOT;
                break;
            case 21:
                name = SceneChanger.SceneName.LTOL_SIDEBACKATTACK;
                break;
            case 22:
                name = SceneChanger.SceneName.LTOL_SIDEBACKATTACK;
                break;
            case 25:
                name = SceneChanger.SceneName.R_SHORTCORNER;
                break;
            case 26:
                name = SceneChanger.SceneName.R_SHORTCORNER;
                break;
            case 27:
                name = SceneChanger.SceneName.LTOR_FARSIDE_VOLLEY;
                break;
            case 28:
                name = SceneChanger.SceneName.LTOR_FARSIDE_VOLLEY;
                break;
            case 29:
                name = SceneChanger.SceneName.LTOC_GROUNDER_CROSS;
                break;
            case 30:
                name = SceneChanger.SceneName.LTOC_GROUNDER_CROSS;
                break;
            case 31:
                name = SceneChanger.SceneName.LTOC_VOLLEY;
                break;
            case 32:
                name = SceneChanger.SceneName.LTOC_VOLLEY;
                break;
            case 33:
                name = SceneChanger.SceneName.LTOL_ONETWOTHREE;
                break;
            case 34:
                name = SceneChanger.SceneName.LTOL_ONETWOTHREE;
                break;
            case 35:
                name = SceneChanger.SceneName.CTOL_TWOTOP_COUNTER;
                break;
            case 36:
                name = SceneChanger.SceneName.CTOL_TWOTOP_COUNTER;
                break;
            case 37:
                name = SceneChanger.SceneName.LTOC_TIKITAKA;
                break;
            case 38:
                name = SceneChanger.SceneName.LTOC_TIKITAKA;
                break;
            case 39:
                name = SceneChanger.SceneName.LTOC_DECOY;
                break;
            case 40:
                name = SceneChanger.SceneName.LTOC_DECOY;
                break;
            case 41:
                name = SceneChanger.SceneName.RTOC_FOUR_PLAYERS_COUNTER;
                break;
            case 42:
                name = SceneChanger.SceneName.RTOC_FOUR_PLAYERS_COUNTER;
                break;
            case 43:
                name = SceneChanger.SceneName.LTOR_SIDE_CHANGE_ATTACK;
                break;
            case 44:
                name = SceneChanger.SceneName.LTOR_SIDE_CHANGE_ATTACK;
                break;
            case 104:
                name = SceneChanger.SceneName.L_INDIRECT_FREEKICK;
                break;
            case 105:
                name = SceneChanger.SceneName.L_INDIRECT_FREEKICK;
                break;
        }

        return name;
    }

    /// <summary>
    /// The current scene is deleted before the switch. Being static, it can be started from any
    /// object's coroutine.
    /// </summary>
    public static IEnumerator PlayTheScene(int sceneID)
    {
        SceneChanger.Instance.DeleteScene(mScene);
        mScene = GetSceneName(sceneID);
        sceneChange(mScene);
        yield return true;
    }

    /// <summary>
    /// Unlike PlayTheScene, this does not delete the current mScene before switching.
    /// </summary>
    public static void PlayLoadedScene(int sceneID)
    {
        mScene = GetSceneName(sceneID);
        sceneChange(mScene);
    }

    /// <summary>
    /// Loads the scene without switching to it. The previous mScene is deleted first.
    /// </summary>
    public static void LoadScene(int sceneID)
    {
        SceneChanger.Instance.DeleteScene(mScene);
        mChangeOutOfGame = false;   //読み込み中にリセットしてしまうと、ゲーム例外発生しうる
        mScene = GetSceneName(sceneID);
        SceneChanger.Instance.SceneLoad(mScene);
    }

    public static void DeleteLoadScene()
    {
        // When DeleteScene returns false and mScene is still loading, the load is cancelled
        // instead.
        if (!SceneChanger.Instance.DeleteScene(mScene))
        {
            if (SceneChanger.Instance.IsLoading(mScene))
            {
                SceneChanger.Instance.LoadingCancel(mScene);
            }
        }
    }


    #endregion

    #region private methods

    /// <summary>
    /// Debug setup: it takes roles from the DebugResult FinishPattern, then overrides them with the
    /// scene's named Debug objects. It also loads the data tables and turns the stadium. A
    /// DebugResult object must exist, or GetComponent fails on a null reference.
    /// </summary>
    public void UseDummy(){
		//Resultデバグ用オブジェクトの取得
		theResult = GameObject.Find ("DebugResult").GetComponent<FinishPattern> ();

		initiator = theResult.Initiator;
		initiatorOpponent = theResult.InitiatorOpponent;
		lastPasser = theResult.LastPasser;
		lastPasserOpponent = theResult.LastPasserOpponent;
		shooter = theResult.Shooter;
		shooter_PK = theResult.Shooter_PK;
		shooterOpponent = theResult.ShooterOpponent;
		theKeeper = theResult.TheGoalKeeper;

		levelOfSuccess = theResult.m_LevelOfSuccess;
		shotType = theResult.m_WhichTypeOfShot;
		secondFreeKickersShot = theResult.m_IsSecondKickersShot;


		//デバグ用として
		shooter = GameObject.Find("DebugShooter");
		shooter_PK = GameObject.Find("DebugShooter");
        theKeeper = GameObject.Find("DebugKeeper");
        shooterOpponent = GameObject.Find("Debug Shooter Opponent");
        lastPasserOpponent = GameObject.Find("Debug Last Passer Opponent");
        lastPasser = GameObject.Find("Debug Last Passer");
        initiatorOpponent = GameObject.Find("Debug Initiator Opponent");
        initiator = GameObject.Find("Debug Initiator");

		team = theResult.OffenseTeam;
		playerTeam = theResult.m_PlayerTeam;
		opposingTeam = theResult.m_OpposingTeam;

		otherAttackerA = GameObject.Find("Debug Attacker A");
		otherAttackerB = GameObject.Find("Debug Attacker B");
		otherAttackerC = GameObject.Find("Debug Attacker C");
		otherAttackerD = GameObject.Find("Debug Attacker D");
		otherDefenderA = GameObject.Find ("Debug Defender A");
		otherDefenderB = GameObject.Find ("Debug Defender B");
		otherDefenderC = GameObject.Find ("Debug Defender C");
		otherDefenderD = GameObject.Find ("Debug Defender D");

		secondFreeKicker=GameObject.Find("DebugSecondFreeKicker");
		team = theResult.OffenseTeam;

		// The debug second kicker is hidden when the result has no second free kicker.
		if (theResult.SecondFreeKicker == null && secondFreeKicker != null) {
			secondFreeKicker.SetActive (false);
		}



		// ChangeUniform recolours the attacking side, so team must be set before this call.
		ChangeUniform ();

		ShowWhenItHappend();
        PlaneShadow.changeLight();
        PlaneShadow.setReceiver("Field 1");
		PlaneShadow.setBallCaster("Ball");
        
        DataBase.ManagerBase<FinishPatternsDataManager, FinishPatternsData>.GetInstance().Load(-1);
        DataBase.ManagerBase<SkillEmitPositionsDataManager, SkillEmitPositionsData>.GetInstance().Load(-1);

        // シーンごとにスタジアムの向きを調整する
        GameObject stadium = GameObject.Find ("stadium8");
		// Rotated 180 degrees when the user's team defends in the first half or attacks in the
		// second half, and 0 otherwise. This matches SetStadium.
		if (stadium != null) {
			float y = 0.0f;
			if (!is2ndHalf) {
				if (!theResult.m_IsPlayerTeamOffence) {
					y = 180.0f;
				}
			} else {
				if (theResult.m_IsPlayerTeamOffence) {
					y = 180.0f;
				}
			}
			stadium.transform.localRotation = Quaternion.Euler (0.0f, y, 0.0f);
		}
    }

    public void SetStadium ()
	{
        // The stadium ID is passed by ref, so the fog and ambient light calls use whatever value
        // InstantiateStadium leaves in it.
        StadiumManager.InstantiateStadium(ref gameMaster.m_StadiumID);
        FogManager.mInstance.SetFogFromStadiumID(gameMaster.m_StadiumID);
        AmbientLightManager.mInstance.SetAmbientLightFromStadiumID(gameMaster.m_StadiumID);

        // Stadium IDs 1 and 12 clear isBigStadium, and every other ID sets it.
        if( gameMaster.m_StadiumID == 1 || gameMaster.m_StadiumID == 12 )
        {
            isBigStadium = false;
        }
        else
        {
            isBigStadium = true;
        }

        // シーンごとにスタジアムの向きを調整する
        if(theResult != null) {
			// Same orientation rule as UseDummy, using gameMaster's half instead of is2ndHalf.
			if (!gameMaster.m_Is2ndHalf) {
				if (theResult.m_IsPlayerTeamOffence == false) {
					StadiumManager.GetStadiumObj().transform.localRotation = Quaternion.Euler (0.0f, 180.0f, 0.0f);
				} else {
					StadiumManager.GetStadiumObj().transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
				}
			} else {
				if (theResult.m_IsPlayerTeamOffence == true) {
					StadiumManager.GetStadiumObj().transform.localRotation = Quaternion.Euler (0.0f, 180.0f, 0.0f);
				} else {
					StadiumManager.GetStadiumObj().transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
				}
			}
		}
	}

	/// <summary>
	/// Removes the debug result and debug players when they exist. Destroy takes effect at the end
	/// of the frame.
	/// </summary>
	public void DestroyDummies(){
		GameObject temp = GameObject.Find ("DebugResult");
		if(temp){
			Destroy (temp);
		}
		temp = GameObject.Find ("Debug Players");
		if(temp){
			Destroy (temp);
		}
	}

	/// <summary>
	/// Shared teardown that every transition yields on first. Each Player is cleaned, moved to (0,
	/// 180, 0), put back on the field player layer and hidden, then the plane shadows are ended.
	/// </summary>
	public static IEnumerator HideAllPlayers(){
		Player[] players = FindObjectsOfType(typeof(Player)) as Player[];
		foreach (Player temp in players) {
			CleanAvatarComponent (temp);
			temp.gameObject.transform.position = new Vector3 (0.0f, 180.0f, 0.0f);
			//フィールドプレイヤーレイヤーに戻す
			temp.ChangeLayerTo(temp.transform, DEFAULT_FIELD_PLAYER_LAYER);
			temp.ShowOrHide (false);
		}
        PlaneShadow.terminate();
        // The 0.25 second wait runs before the caller continues with the scene switch.
        yield return new WaitForSeconds (0.25f);
		yield return true;
	}

	public static void CleanAvatarComponent(Player player_){
		// iTween is stopped before its components are destroyed below.
		iTween.Stop (player_.gameObject);
		if (player_.gameObject.transform.childCount > 0) {
			//パス演出でキャラクタオブジェクトの位置がずれることがあるので、それを初期化する
			player_.gameObject.transform.GetChild(0).position = player_.gameObject.transform.position;
			// The controller is cleared on the first Animator found under the player. This line
			// runs only when the player has a child.
			player_.gameObject.GetComponentInChildren<Animator> ().runtimeAnimatorController = null;
		}

		// iTween実行用のコンポーネントがついていたら破棄
		iTween[] itw = player_.GetComponentsInChildren<iTween>();
		// Destroy is deferred to the end of the frame, so these components still exist until then.
		if (itw.Length > 0)
		{
			for (int i = 0; i < itw.Length; ++i)
			{
				Destroy(itw[i]);
			}
		}

		// iTweenEvent実行用のコンポーネントがついていたら破棄
		iTweenEvent[] itwEvent = player_.GetComponentsInChildren<iTweenEvent>();
		if (itwEvent.Length > 0)
		{
			for (int i = 0; i < itwEvent.Length; ++i)
			{
				Destroy(itwEvent[i]);
			}
		}

		// エフェクト実行用のコンポーネントがついていたら破棄
		EffectEmitter[] effect = player_.GetComponentsInChildren<EffectEmitter>();
		if (effect.Length > 0)
		{
			for (int i = 0; i < effect.Length; ++i)
			{
				// The whole GameObject holding each EffectEmitter is destroyed, not only the
				// component.
				Destroy(effect[i].gameObject);
			}
		}
	}

	/// <summary>
	/// Restores the system sleep timeout, removes debug objects and returns to FORMATION.
	/// </summary>
	public IEnumerator EndCutScene(){
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
		DestroyDummies();
		sceneChange (SceneChanger.SceneName.FORMATION);
        yield return true;
    }

	#endregion private methods
	#region coroutines

	//---coroutineで使われるリザルトシーン→フォーメーションシーン---

    public IEnumerator StartResultScene()
    {
        A.GameResultRecord.WinOrLose result = GameResult.WinOrLoseResult;
        // The final home and away scores are copied into the in-game scores before the result
        // scene shows them.
        GameResult.HomeScoreInTheGame = GameResult.HomeScore;
        GameResult.AwayScoreInTheGame = GameResult.AwayScore;
        SceneChanger.Instance.DeleteScene(mScene);
        SceneChanger.Instance.SceneSetActive(mScene, false);

		// WIN, LOSE and DRAW each pick a result scene. INVALID runs EndGame and exits without a
		// scene switch or sound.
		switch (result) {
		//リザルトシーンに結果を加える
		case A.GameResultRecord.WinOrLose.WIN:
			mScene = SceneChanger.SceneName.RESULT_WIN;
			break;
		case A.GameResultRecord.WinOrLose.LOSE:
			mScene = SceneChanger.SceneName.RESULT_LOSE;
			break;
		case A.GameResultRecord.WinOrLose.DRAW:
			mScene = SceneChanger.SceneName.RESULT_DRAW;
			break;
		//結果が無効の場合はリザルトシーンをとばす
		case A.GameResultRecord.WinOrLose.INVALID:
			yield return StartCoroutine (EndGame ());
			yield return true;
			yield break;
		}
        sceneChange(mScene);
		
        Sound.Play(Sound.SE.ID_013);

        yield return true;
    }
	//---coroutineで使われるリザルトシーン→フォーメーションシーン---

    public enum SE
    {
        BALL_KICK_HIGH,
        BALL_KICK_MIDDLE,
        BALL_KICK_LOW,
        PUNCHING,
        SAVE,
        WHISTLE,
        BOOING_OR_CHEERING_FOR_GOAL,
        BOOING_OR_CHEERING_FOR_SAVING,
        CHEERING_FOR_PROMOTION
    }
    
	public IEnumerator EndGame(){
		UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;
		// The bench is cleaned only for a replay.
		if(gameMaster.m_IsReplay) {
			TeamManager.mInstance.mPlayerTeam.CleanBenchPlayer();
		}
		StadiumManager.SetActive(false);
		// The switch back to MATCH, the fog and light reset and the avatar cleanup happen only
		// when DestroyFinishPatternObjects returns true.
		if (TheGame.DestroyFinishPatternObjects())
		{
			TheGame.DestroyMotion();
			sceneChange(SceneChanger.SceneName.MATCH);
			FogManager.mInstance.SetDefault();
			AmbientLightManager.mInstance.SetDefault();
			Player[] players = FindObjectsOfType(typeof(Player)) as Player[];
			foreach (Player temp in players)
			{
				CleanAvatarComponent(temp);
			}
		}
		yield return true;
	}
	#endregion coroutines

	#region dummy methods

	//試合結果から、指定されたシーン番号の結果を取得する
	public void GetTheResult(int index)
	{
		// index must be valid for the chance list of the current half.
		is2ndHalf = gameMaster.m_Is2ndHalf;
		if (!is2ndHalf) {
			theResult = GameResult.FirstHalfChances [index];
		} else {
			theResult = GameResult.SecondHalfChances [index];
		}

		// The score label shows the in-game running scores, not the final ones.
		if (score) {
			score.text =
				TextDataManager.Change ("MSG_MATCH_NOW_T_SCORE_01").WFormat (
					new object[]{ GameResult.HomeScoreInTheGame, GameResult.AwayScoreInTheGame });
		}

		team = theResult.OffenseTeam;
		playerTeam = theResult.m_PlayerTeam;
		if (playerTeamName != null) {
			playerTeamName.text = TextDataManager.Change ("MSG_MATCH_NOW_T_PARAMETER_09").WFormat (
				new object[]{ playerTeam.m_ShortTeamName });
		}
		opposingTeam = theResult.m_OpposingTeam;
		if (opposingTeamName != null) {
			opposingTeamName.text = TextDataManager.Change ("MSG_MATCH_NOW_T_PARAMETER_10").WFormat (
				new object[]{ opposingTeam.m_ShortTeamName });
		}
		levelOfSuccess = theResult.m_LevelOfSuccess;
		if (leagueNameLabel != null) {
			leagueNameLabel.text = gameMaster.m_LeagueName;
		}
		shotType = theResult.m_WhichTypeOfShot;

		// The shadow debug option needs a Light under this object's parent.
		if (DebugMenu.IsDebugEnable (DebugMenu.ParamName.UseShadowParam)) {
			Light _light = transform.parent.gameObject.GetComponentInChildren<Light> ();
			_light.shadows = LightShadows.Hard;
			_light.shadowStrength = DebugMenu.shadow_strength;
			_light.shadowNormalBias = DebugMenu.shadow_normal_bias;
			_light.shadowBias = DebugMenu.shadow_bias;
			QualitySettings.shadowDistance = DebugMenu.shadow_distance;
		}

        // Foul scenes take the foul-scene cast. The far-side volley takes it only when Fouled, and
        // also sets attacker A. Every other scene takes the normal cast, attackers and opponents A
        // to C, leaving D unchanged.
        if (gameObject.GetComponent<FoulNearPenaltyArea>() != null || gameObject.GetComponent<Foul>() != null)
        {
            initiator = theResult.InitiatorInFoulScene;
            initiatorOpponent = theResult.InitiatorOpponentInFoulScene;
            lastPasser = theResult.LastPasserInFoulScene;
            lastPasserOpponent = theResult.LastPasserOpponentInFoulScene;
            shooter = theResult.ShooterInFoulScene;
            shooterOpponent = theResult.ShooterOpponentInFoulScene;
			otherDefenderA = theResult.OtherOpponentA;
        }
        //長い斜め→反対サイドのダイビングヘッドでもし、ファウルになった時は、相手役選手が戦闘に居なくなってしまうので、専用の対応
        //それ以外の場合は通常通り
        else if (gameObject.GetComponent<CS_LtoR_FarSideVolley>() != null && levelOfSuccess == FinishPattern.Result.Fouled)
        {
            initiator = theResult.InitiatorInFoulScene;
            initiatorOpponent = theResult.InitiatorOpponentInFoulScene;
            lastPasser = theResult.LastPasserInFoulScene;
            lastPasserOpponent = theResult.LastPasserOpponentInFoulScene;
            shooter = theResult.ShooterInFoulScene;
            shooterOpponent = theResult.ShooterOpponentInFoulScene;
			otherAttackerA = theResult.OtherAttackerAInFoulScene;
			otherDefenderA = theResult.OtherOpponentAInFoulScene;
		}
		else
        {
            initiator = theResult.Initiator;
            initiatorOpponent = theResult.InitiatorOpponent;
            lastPasser = theResult.LastPasser;
            lastPasserOpponent = theResult.LastPasserOpponent;
            shooter = theResult.Shooter;
            shooterOpponent = theResult.ShooterOpponent;
            otherAttackerA = theResult.OtherAttackerA; otherDefenderA = theResult.OtherOpponentA;
            otherAttackerB = theResult.OtherAttackerB; otherDefenderB = theResult.OtherOpponentB;
            otherAttackerC = theResult.OtherAttackerC; otherDefenderC = theResult.OtherOpponentC;
        }

        //PK
        if (theResult.Shooter_PK != null)
        {
            // Shooter_PK replaces shooter whenever it exists. The next block can then set shooter
            // back.
            shooter = theResult.Shooter_PK;
        }

        //PKに変化するシーン
        if (CanTransitToPenaltyKickScene() && theResult.m_LevelOfSuccess == FinishPattern.Result.Fouled)
        {
            // Example: pattern 11 ending Fouled shows PreviousShooter in this scene and keeps the
            // kicker in shooter_PK for RunningAfterGoal.
            shooter = theResult.PreviousShooter;
            shooter_PK = theResult.Shooter_PK;
        }

		// The second free kick data is read only for pattern 102.
		if (theResult.m_FinishPatternID == 102) {
			
			secondFreeKickersShot = theResult.m_IsSecondKickersShot;
			if (secondFreeKickersShot) {
				secondFreeKicker = theResult.SecondFreeKicker;
			}
		}
			// The keeper is always taken from the result, whatever branch ran above.
			theKeeper = theResult.TheGoalKeeper;

		ShowWhenItHappend ();
		
	}

	public void ShowWhenItHappend(){
		if (whenItHappend) {
			whenItHappend.text =
                TextDataManager.Change ("MSG_MATCH_NOW_T_TIME_03").WFormat (
					new object[]{ theResult.m_WhenItHappend.ToString () });
		}
		// The fill is the minute divided by 90, so minute 45 fills half the gauge.
		if(eTimeGageImage != null)
			eTimeGageImage.fillAmount = theResult.m_WhenItHappend / 90f;
	}
	/*Teamが保持するラベルから、列順に選出してくる。
     * int型の値は「何番目に列挙させたポジション区分」を受け取る
     * */

    public GameObject SelectAttacker(int role_ID, int order)
    {
        // Converts the role index list and order into candidate indexes into mFieldPlayers.
        var test = FinishPatternUtil.ConvertRoleIndexesFromOrder(team.mRoleIndex[role_ID], order);

        //オーダー番号が0なら、ランダムな順番で検索をかける
        if (order == 0)
        {
            // Sorting by fresh random Guid keys gives a random permutation of the candidates.
            test = test.ToList().OrderBy(i => Guid.NewGuid()).ToArray();
        }

        // The first candidate not yet cast is recorded and returned.
        foreach (int i in test)
        {
            if (!existingAttackers.Contains(team.mFieldPlayers[i]))
            {
                existingAttackers.Add(team.mFieldPlayers[i]);
                return team.mFieldPlayers[i];
            }
        }
        // When every candidate is taken, the search repeats with role index 99 in random order.
        return SelectAttacker(99, 0);
    }

    public GameObject SelectDefender(int role_ID, int order)
    {
        // Defenders come from whichever side is not the attacking team.
        Team defenderTeam;
        if (team == playerTeam)
            defenderTeam = opposingTeam;
        else
            defenderTeam = playerTeam;

        var test = FinishPatternUtil.ConvertRoleIndexesFromOrder(defenderTeam.mRoleIndex[role_ID], order);

        //オーダー番号が0なら、ランダムな順番で検索をかける
        if (order == 0)
        {
            test = test.ToList().OrderBy(i => Guid.NewGuid()).ToArray();
        }

        foreach (int i in test)
        {
            if (!existingDefenders.Contains(defenderTeam.mFieldPlayers[i]))
            {
                existingDefenders.Add(defenderTeam.mFieldPlayers[i]);
                return defenderTeam.mFieldPlayers[i];
            }
        }
        return SelectDefender(99, 0);
    }

    /// <summary>
    /// Returns -1 when there is no result.
    /// </summary>
    public virtual int GetCutSceneID() {
		if (theResult != null) {
			return FinishPatternUtil.FinishPatternIDtoCutSceneID( theResult.m_FinishPatternID );
		}
		return -1;
	}

    /// <summary>
    /// Virtual, so subclasses can decide the flag that Awake uses for mirroring.
    /// </summary>
    protected virtual bool GetReverseFlag() {
        return theResult.m_ReverseFlag;
    }

    #endregion

    public IEnumerator DestroyEffect()
    {
        // Only the SkillEffect components are destroyed. Their GameObjects remain.
        SkillEffect[] test = FindObjectsOfType(typeof(SkillEffect)) as SkillEffect[];
        foreach (SkillEffect temp in test)
        {
            Destroy(temp);
        }
        yield return true;
    }

	//リプレイ用　最初からシーンを再生する
	public IEnumerator Replay(){
		// Resets the index, scores, half and music, then starts first-half chance 0 without
		// waiting for it.
		yield return StartCoroutine (HideAllPlayers());
		isGoalScene = false;
        gameMaster.m_IsReplay = true;
        gameMaster.m_CutSceneIndex = 0;
		GameResult.HomeScoreInTheGame = 0;
		GameResult.AwayScoreInTheGame = 0;
		Sound.Play(Sound.BGM.ID_003, true);
		gameMaster.m_Is2ndHalf = false;

        StartCoroutine(PlayTheScene(GameResult.FirstHalfChances[0].m_FinishPatternID));
		yield return true;
	}

    #region later on
    /* 得点シーンでボールについて回るエフェクトのオブジェクトへの参照のゲッタとセッタとデストラクタ。
     * 得点後に、そのエフェクトを消す用の処理。
     */
    public GameObject GetBallEffect()
    {
        return m_ballEffect;
    }

    public GameObject GetScoredPlayer()
    {
        // Scorers are found from the goal records: a score of N reads record N - 1. Home score 2
        // reads HomeTeamFinishPatterns[1]. A score of 0, or one beyond the record length, returns
        // null.
        GameObject shooter = null;
        // いくつかのカットシーンではfinish patternに得点した選手が記録されてないので得点記録から直接検索している。
        if (team == playerTeam)
        {
            // This relies on AddScore having already counted the goal.
            int temp_score = GameResult.HomeScoreInTheGame - 1;
            if (temp_score >= 0 && temp_score < GameResult.HomeTeamFinishPatterns.Length) {
                shooter = team.SearchPlayerObject(GameResult.HomeTeamFinishPatterns[GameResult.HomeScoreInTheGame - 1]);
            }
        }
        else
        {
            int temp_score = GameResult.AwayScoreInTheGame - 1;
            if (temp_score >= 0 && temp_score < GameResult.AwayTeamFinishPatterns.Length) {
                shooter = team.SearchPlayerObject(GameResult.AwayTeamFinishPatterns[GameResult.AwayScoreInTheGame - 1]);
            }
        }
        return shooter;
    }

    /*　シュートシーンにて、シーンデータ内のシュート係（得点者では無い）
    　　を得点者で上書き、入れ替える処理。
      */
    public void SetScoredShooterAndSwapRole()
    {
        // If the scorer already holds another role, that role gets the previous shooter so no
        // player appears twice. Roles are scanned from value 0 up to Max through GetMobPlayer.
        GameObject preShooter = shooter;
        GameObject currentScorer = GetScoredPlayer();
        if (preShooter != null && currentScorer != null && preShooter != currentScorer)
        {
            for (int i = 0; i < (int)FinishPattern.PlayerRole.Max; ++i)
            {
                GameObject role = GetMobPlayer((FinishPattern.PlayerRole)i);
                if (role != null && role == currentScorer) {
                    SetMobPlayer((FinishPattern.PlayerRole)i, preShooter);
                    break;
                }
            }
        }
        // shooter becomes the scorer even when GetScoredPlayer returns null.
        shooter = currentScorer;
    }

    #endregion later on
}
