/*
 * Runs one football match on the client, half by half, as a component that outlives scene loads.
 * StartingGame takes both teams from TeamManager, and StartCoroutines waits for the team models,
 * fixes the line-ups and then branches on IsClientResultMode. In client mode each half is played
 * as CHANCE_TIMES scoring chances, and their outcomes feed m_GameResult, ratings, experience,
 * scorer lists and the m_Save snapshot, which a mode-specific message then sends. In server mode
 * the same kind of message is sent first and the returned GameResultData is applied instead. Every
 * reply ends in a callback that either reports failure through the saved StartGameCallback,
 * clearing m_IsStarting so the half can be retried, or plays the loaded cut scene. Giving up
 * builds a forfeit score and reports through the GiveUpAfterCallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UtilityLibrary;
using System;
using System.Linq;
using Network;
using PlayerAvatar;

/// <summary>
///  試合のゲームを進行させるクラス(クライアントサイド).
/// </summary>
public class TheGame : MonoBehaviour
{
	/// <summary>
	/// 試合の種類.
	/// </summary>
	public enum MatchType
	{
		/// <summary>
		/// フレンドマッチ.
		/// </summary>
		FriendlyMatch,

		/// <summary>
		/// 代表戦.
		/// </summary>
		RepresentationGame,

		/// <summary>
		/// レギュレーション代表戦.
		/// </summary>
		RegulationRepresentationGame,

		/// <summary>
		/// キャリアマッチ.
		/// </summary>
		CareerMatch,

		/// <summary>
		/// キャリアレイドマッチ.
		/// </summary>
		CareerRaidMatch,

		/// <summary>
		/// ギルドマッチ.
		/// </summary>
		GuildMatch,

		/// <summary>
		/// アリーナマッチ.
		/// </summary>
		ArenaMatch,
	}

    /// <summary>
    /// 得点シーン用Prefab
    /// </summary>
    public FinishPattern finishPatternPreafab;

    /// <summary>
    /// 試合形式
    /// </summary>
    public MatchType m_MatchType;

    /// <summary>
    /// スタジアムID
    /// </summary>
    public int m_StadiumID;

    /// <summary>
    /// 試合結果.
    /// </summary>
    public A.GameResultRecord m_GameResult;

    /// <summary>
    /// プレイヤーのチーム.
    /// </summary>
    public Team m_PlayerTeam;

    /// <summary>
    /// 対戦相手のチーム.
    /// </summary>
    public Team m_OpposingTeam;

	/// <summary>
	/// 前半に試合に出場した自陣のOwnedFootballerID.
	/// </summary>
	public OwnedFootballerID[] PreviousHalfPlayerOwnedFootballerIDs { get; private set; }

	/// <summary>
	/// 前半に試合に出場した敵陣のOwnedFootballerID.
	/// </summary>
	public OwnedFootballerID[] PreviousHalfOpponentOwnedFootballerIDs { get; private set; }

	/// <summary>
	/// 得点シーンのインデックス.
	/// </summary>
	public int m_CutSceneIndex;

	/// <summary>
	/// リーグ名.
	/// </summary>
	public string m_LeagueName = string.Empty;

    /// <summary>
    /// 1ハーフのチャンス回数
    /// </summary>
	public static readonly int CHANCE_TIMES = 5;

    /// <summary>
    /// ハーフの時間の分数
    /// </summary>
	public static readonly int HALF_MINUTES = 45;

	/// <summary>
	/// チャンスのオブジェクト名.
	/// </summary>
	private readonly string[] m_ChancePosTag = new string[] { "1st Half Chance ", "2nd Half Chance " };

    /// <summary>
    /// チャンスごとの情報
    /// </summary>
    public FinishPattern[] m_Chances = new FinishPattern[CHANCE_TIMES];

	/// <summary>
	/// チャンスごとの得点シーンのIndex.
	/// </summary>
	public int[] m_CutScenes = new int[CHANCE_TIMES];

	/// <summary>
	/// 得点シーン用プレハブを生成済みかどうか.
	/// </summary>
	private bool m_IsFinishPatternCreated;

	/// <summary>
	/// 後半の試合中かどうか.
	/// </summary>
	public bool m_Is2ndHalf;

    /// <summary>
    /// リプレイかどうか（リプレイ中か）
    /// </summary>
    public bool m_IsReplay;

	/// <summary>
	/// エンドロールのEXP
	/// </summary>
	public int m_AwardWinExp;
	/// <summary>
	/// Experience bases for a loss and a draw; together with m_AwardWinExp, UpdateResultEvaluations
	/// picks one by the match result and hands it to grading. Within this class only the raid
	/// first-half replies, client and server, assign the three values; in other modes they keep
	/// whatever they held before.
	/// </summary>
	public int m_AwardLoseExp;
	public int m_AwardDrawExp;

    /// <summary>
    /// 通信用のトランザクションキー
    /// </summary>
    public string m_TransactionKey;

	/// <summary>
	/// 通信用のmasterdata_version.
	/// </summary>
	private Dictionary<string, int> m_MasterDataVersion;

    /// <summary>
    /// 採点用.
    /// </summary>
    public PlayerEvaluationGrading m_PlayerEvaluationGrading = new PlayerEvaluationGrading();

    /// <summary>
    /// リザルトシーンのメンバーオブジェクト.
    /// </summary>
    public GameObject[] m_ResultSceneMemberArray = new GameObject[17];


    /// <summary>
    /// プレイヤーチーム総合力.
    /// </summary>
    public int playerTeamPower;

    /// <summary>
    /// プレイヤーチーム守備力.
    /// </summary>
    public int playerTeamDefense;

    /// <summary>
    /// プレイヤーチーム操作力.
    /// </summary>
    public int playerTeamControl;

    /// <summary>
    /// 相手チーム総合力.
    /// </summary>
    public int opposingTeamPower;

    /// <summary>
    /// 相手チーム守備力.
    /// </summary>
    public int opposingTeamDefense;

    /// <summary>
    /// 相手チーム操作力.
    /// </summary>
    public int opposingTeamControl;

	/// <summary>
	/// 年間情報.
	/// </summary>
	private AnualTeamTacticalExperience m_AnualInfo;

    /// <summary>
    /// 前半終了時のスコア.
    /// </summary>
    private int m_HalfMyScore;
    /// <summary>
    /// Away score at the end of the first half, paired with m_HalfMyScore. StartingGame records
    /// both when entering the second half, and SetGiveUpData overwrites both with the live score
    /// before computing the forfeit margin.
    /// </summary>
    private int m_HalfOpponentScore;

    /// <summary>
    /// チャンス情報ログ用.
    /// </summary>
    private int m_SaveMyScore;
    /// <summary>
    /// Snapshot of the figures sent to the server, taken by UpdateAnualInfo after each simulated
    /// half and after a give-up. The send messages and GetMatchStatsPropertys read these fields
    /// rather than m_GameResult, so they hold whatever the most recent snapshot captured.
    /// </summary>
    private int m_SaveOpponentScore;
    private int m_SaveMyFormation;
    private int m_SaveOpponentFormation;
    /// <summary>
    /// Possession here is a count of attacks, not a percentage: each simulated half adds one per
    /// chance to the attacking side before the snapshot is taken, and a guild give-up zeroes both
    /// values.
    /// </summary>
    private int m_SaveMyPossession;
    private int m_SaveOpponentPossession;
    private int m_SaveMySkill;
    private int m_SaveOpponentSkill;
    private int m_SaveMyShootCount;
    private int m_SaveOpponentShootCount;
    private int m_SaveMySetPlayCount;
    private int m_SaveOpponentSetPlayCount;

    /// <summary>
    /// EXP配布用.
    /// </summary>
    private List<Experience> m_ExpList;

    /// <summary>
    /// レンタル助っ人用.
    /// </summary>
    private List<RentedHelper> m_RentedHelperList;

    /// <summary>
    /// スコア獲得選手用.
    /// </summary>
    private List<ScorerFootballer> m_ScoreFootballer;
    /// <summary>
    /// Away scorer list, sent in the opponent scorer slot of every result message.
    /// UpdateScorerFootballersOpponent builds it, and it is null when the away side has not scored
    /// or when it was cleared for a give-up.
    /// </summary>
    private List<ScorerFootballer> m_ScoreFootballerRemoveCutin;

    /// <summary>
    /// 試合開始判定用フラグ
    /// </summary>
    public bool m_IsStarting = false;

	/// <summary>
	/// 結果送信に失敗し、再送信するかどうか.
	/// </summary>
	private bool m_IsResending;

    public bool mIsYaocho;

    /// <summary>
    /// レギュレーション設定用：ハーフ試合かどうか
    /// </summary>
    public bool mIsHalfGame;

    /// <summary>
    /// レギュレーション設定用：シュートが発生したらゴール（コーナーキック・セットプレー）
    /// </summary>
    public bool mIsNoneSkill;

    /// <summary>
    /// レギュレーション設定用：シュートは必ず発生し、必ずゴールする
    /// </summary>
    public bool mIsEmitShotAndGoal;

    /// <summary>
    /// リザルト更新用助っ人リスト
    /// </summary>
    public List<CupHelper> m_CupHelpers;

	/// <summary>
	/// 試合開始時のコールバック.
	/// </summary>
	private StartGameCallback m_StartGameCallback;

	/// <summary>
	/// 試合を放棄した時のコールバック.
	/// </summary>
	private GiveUpAfterCallback m_GiveUpAfterCallback;

	/// <summary>
	/// 試合開始時のコールバック.
	/// </summary>
	/// <param name="_result">試合開始出来たか(UI用に使用しない場合あり).</param>
	/// <param name="_mes">Message server recieve reply json.</param>
	public delegate bool StartGameCallback(bool _result, ResponseMessage _mes = null);

	/// <summary>
	/// 試合を放棄した時のコールバック.
	/// </summary>
	/// <param name="message">Message server recieve reply json.(ローカルだとnull)</param>
	public delegate bool GiveUpAfterCallback(ResponseMessage message);

    /// <summary>
    /// 試合を開始する
    /// </summary>
    public void StartingGame(StartGameCallback _cbb)
	{
		// Both teams must already be registered in TeamManager; if either lookup returns null the
		// call returns at once, the callback is not stored and the caller gets no result through
		// it.
		if (TeamManager.FindPlayerTeam != null)
        {
			m_PlayerTeam = TeamManager.FindPlayerTeam;
        }
        else
        {
            return;
        }

		if (TeamManager.FindOpposingTeam != null)
        {
			m_OpposingTeam = TeamManager.FindOpposingTeam;

			// Roles come from the TeamManager opponent's own source: a user team uses its
			// user_team data, an NPC team uses its NPC source when present, otherwise its team
			// source, otherwise six -1 arguments. This runs before the re-entry guard below, so it
			// is repeated even when the call is then rejected.
			Team opponentTeam = TeamManager.mInstance.mOpposingTeam;
			if ( opponentTeam.mUserOrNPC == UserNPC_Flag.User )
			{
				m_OpposingTeam.SetupRole( opponentTeam.mTeamSource.user_team );
			}
			else if (opponentTeam.mUserOrNPC == UserNPC_Flag.NPC)
			{
				if ( opponentTeam.mNpcTeamSource != null )
				{
					m_OpposingTeam.SetupRole(opponentTeam.mNpcTeamSource );
				}
				else if ( opponentTeam.mTeamSource != null )
				{
					m_OpposingTeam.SetupRole(opponentTeam.mTeamSource.user_team );
				}
				else
				{
					m_OpposingTeam.SetupRole(-1, -1, -1, -1, -1, -1);
				}
			}
        }
        else
        {
            return;
        }

		// Re-entry guard. In this class m_IsStarting is cleared only by failed server replies, so
		// once a half has started a second call does nothing until a failure resets it.
		if (m_IsStarting == true)
        {
            return;
        }
        m_IsStarting = true;

		// 保存.
		m_StartGameCallback = _cbb;

        // First half: reset the result record, destroy every FinishPattern object still in the
        // scene and start a fresh grading object, to which RegenerateChances adds the player's
        // chance count.
        if (!m_Is2ndHalf)
        {
            m_GameResult.InitializeResult();

            DestroyFinishPatternObjects();
			
			m_PlayerEvaluationGrading = new PlayerEvaluationGrading();
        }
        else
        {
            // 前半終了時のスコアを保存.
            m_HalfMyScore = m_GameResult.m_HomeScore;
            m_HalfOpponentScore = m_GameResult.m_AwayScore;
            m_GameResult.m_HomeScoreInTheGame = m_GameResult.m_HomeScore;
            m_GameResult.m_AwayScoreInTheGame = m_GameResult.m_AwayScore;
        }

        // Only the slot references are cleared here; the array itself is kept for reuse.
        CleanBackupResultSceneMemberArray();

		// After a failed final send m_IsResending is true, so the chance prefabs of the failed
		// attempt are kept instead of being rebuilt, and MatchSequenceCoroutine resends the result
		// built from them.
		if (!m_IsResending)
		{
			CreateFinishPatternPrefabs();
		}
        StartCoroutine(StartCoroutines());

    }

	/// <summary>
	/// FinishPatternPrefabs(得点シーン用プレハブ)を生成.
	/// </summary>
	void CreateFinishPatternPrefabs()
	{
		// Guarded by m_IsFinishPatternCreated, which StartCoroutines clears once the half's
		// sequence has returned, so a second call within the same half does not instantiate a
		// second set.
		if(m_IsFinishPatternCreated)
			return;
		m_IsFinishPatternCreated = true;

		string str;
		// Objects are named by half and index, e.g. "1st Half Chance 0" to "1st Half Chance 4".
		if (!m_Is2ndHalf)
		{
			str = m_ChancePosTag[0];
		}
		else
		{
			str = m_ChancePosTag[1];
		}

		// A new instance is made for every slot each half. The previous half's objects are not
		// destroyed here; after the first half they stay referenced from
		// m_GameResult.m_FirstHalfChances.
		for (int i = 0; i < m_Chances.Length; i++)
		{
			m_Chances[i] = Instantiate(finishPatternPreafab, Vector3.zero, Quaternion.identity);
			m_Chances[i].gameObject.name = str + i;
			m_Chances[i].m_ChanceIndex = i;
			m_Chances[i].m_PlayerTeam = m_PlayerTeam;
			m_Chances[i].m_OpposingTeam = m_OpposingTeam;
		}
	}

    /// <summary>
    /// Per-half driver: keeps the screen awake, shows the loading indicator, polls every frame
    /// until TeamManager reports its models ready, fixes the line-ups, records who is on the pitch,
    /// then runs either the client simulation or the server request to completion.
    /// </summary>
    IEnumerator StartCoroutines()
    {
        // 絶対スリープのみ解除
        Screen.sleepTimeout = ( int )SleepTimeout.NeverSleep;
        GameStateManager.GetInstance().SetProgressActive(false);
        // くるくる表示
        GameStateManager.GetInstance().SetLoadingCircle(true, true);

        // 完了しているかのサインを拾うようにする
        while (TeamManager.mInstance.IsTeamManagerSettingFinishWithModel == false)
            yield return false;

		// Pending RenderPlayer requests are dropped before the line-ups are set up.
		RenderPlayer.mInstance.ClearRequest();

		// Half-game regulation: the match is played as a second half only, with the player
		// starting 0-2 down. The score is set before SetupMemberID so the line-up call below
		// already sees m_Is2ndHalf as true.
		if (mIsHalfGame)
		{
			m_Is2ndHalf = true;
			m_GameResult.m_HomeScore = 0;
			m_GameResult.m_AwayScore = 2;
			m_GameResult.m_AwayScoreInTheGame = 2;
		}
		// The second argument is true only in the first half; the first argument is false for the
		// player team and true for the opposing team.
		m_PlayerTeam.SetupMemberID(false, !m_Is2ndHalf);
        m_OpposingTeam.SetupMemberID(true, !m_Is2ndHalf);

		// 試合に出場した選手のIDを記録
		PreviousHalfPlayerOwnedFootballerIDs
			= m_PlayerTeam.PlayersOnThePitch ()
			.Select (_p => _p.OwnedFootballerID).ToArray ();
		PreviousHalfOpponentOwnedFootballerIDs
			= m_OpposingTeam.PlayersOnThePitch ()
			.Select (_p => _p.OwnedFootballerID).ToArray ();

		// The branch decides who computes the half: MatchSequenceCoroutine simulates and then
		// sends, RequestServerMatchCoroutine sends and lets the reply apply the server's result.
		if (IsClientResultMode())
		{
			yield return StartCoroutine(MatchSequenceCoroutine());
		}
		else
		{
			yield return StartCoroutine(RequestServerMatchCoroutine());
		}

		// Cleared so the next half's StartingGame can instantiate a new set of chance prefabs.
		m_IsFinishPatternCreated = false;
		// The indicator is hidden one frame after the half's coroutine returns; server replies
		// arrive later through the callbacks.
		yield return true;

		// くるくる表示終わり
		GameStateManager.GetInstance().SetLoadingCircle(false, true);
    }

	/// <summary>
	/// 両チームの戦力からチャンスを割り振る.
	/// </summary>
	private void RegenerateChances(Team playerTeam, Team opposingTeam)
	{
		// The player's chance count starts at 1 and is replaced by the tier lookup below.
		int playerNewChance = 1;
		float playerChancePercent = 0;
		int playerTeamStat = 0;
		int opponentTeamStat = 0;

		// The passed teams become the match teams; MatchSequenceCoroutine passes the current
		// fields, so nothing changes there.
		m_PlayerTeam = playerTeam;
		m_OpposingTeam = opposingTeam;

		// 相手チームの戦力.
		int opponentPlayerTeamTotal = 0;
		int opponentPlayerTeamDefence = 0;
		int opponentPlayerTeamControl = 0;
		// Team strength = defence + control. Defence is the goalkeeper's coaching plus bonus
		// scaled by energy, plus each of the ten field players' Defense plus bonus scaled by
		// energy (status 9); control is each field player's Control plus bonus scaled by energy
		// (status 8). The goalkeeper data is dereferenced here, so a goalkeeper must exist.
		var opponentGoalKeeperData = m_OpposingTeam.GetGoalKeeperData();
		opponentPlayerTeamDefence += ApplyGoalKeeperEnergy(opponentGoalKeeperData, opponentGoalKeeperData.Coarching + opponentGoalKeeperData.mCoarchingBonus);
		for (int i = 0; i < 10; i++)
		{
			FieldPlayer fp = m_OpposingTeam.GetFieldPlayerData(i);
			opponentPlayerTeamDefence += ApplyFieldPlayerEnergy(fp, 9);
			opponentPlayerTeamControl += ApplyFieldPlayerEnergy(fp, 8);
		}
		opponentPlayerTeamTotal = opponentPlayerTeamControl + opponentPlayerTeamDefence;
		// When the number of entries in mRoleIndex[13] equals a configured count, the total is
		// multiplied by a configured percentage divided by 100; e.g. a total of 1200 with a
		// percentage of 90 gives (int)(1200 * 0.9) = 1080.
		int opponentRoleCount = m_OpposingTeam.mRoleIndex[13].Length;
		if(opponentRoleCount == MatchConstantDataManager.Get(EncodedStrings.Get(21980)).intValue)
		{
			opponentPlayerTeamTotal = (int)(opponentPlayerTeamTotal*(MatchConstantDataManager.Get(EncodedStrings.Get(22027)).floatValue/100f));
		}
		opponentTeamStat = opponentPlayerTeamTotal;

		// プレイヤーチームの戦力.
		int playerPlayerTeamTotal = 0;
		int playerPlayerTeamDefence = 0;
		int playerPlayerTeamControl = 0;
		var goalKeeperData = m_PlayerTeam.GetGoalKeeperData();
		playerPlayerTeamDefence += ApplyGoalKeeperEnergy(goalKeeperData, goalKeeperData.Coarching + goalKeeperData.mCoarchingBonus);
		for (int i = 0; i < 10; i++)
		{
			FieldPlayer fp = m_PlayerTeam.GetFieldPlayerData(i);
			playerPlayerTeamDefence += ApplyFieldPlayerEnergy(fp, 9);
			playerPlayerTeamControl += ApplyFieldPlayerEnergy(fp, 8);
		}
		playerPlayerTeamTotal = playerPlayerTeamControl + playerPlayerTeamDefence;
		int playerRoleCount = m_PlayerTeam.mRoleIndex[13].Length;
		if(playerRoleCount == MatchConstantDataManager.Get(EncodedStrings.Get(21980)).intValue)
		{
			playerPlayerTeamTotal = (int)(playerPlayerTeamTotal*(MatchConstantDataManager.Get(EncodedStrings.Get(22027)).floatValue/100f));
		}
		playerTeamStat = playerPlayerTeamTotal;

		// Player share of the combined strength, e.g. 600 against 400 gives 0.6. If both totals
		// are 0 the float division yields NaN, every greater-than test below is false, and the
		// last configured count is used.
		playerChancePercent = (float)playerTeamStat/(float)(playerTeamStat+opponentTeamStat);
		// Thresholds are tested from the first down; the first one the share exceeds picks the
		// configured chance count paired with it, and a share above none of them falls through to
		// the final count.
		if(playerChancePercent > MatchConstantDataManager.Get(EncodedStrings.Get(22076)).floatValue)
		{
			playerNewChance = MatchConstantDataManager.Get(EncodedStrings.Get(22113)).intValue;
		}
		else if(playerChancePercent > MatchConstantDataManager.Get(EncodedStrings.Get(22162)).floatValue)
		{
			playerNewChance = MatchConstantDataManager.Get(EncodedStrings.Get(22199)).intValue;
		}
		else if(playerChancePercent > MatchConstantDataManager.Get(EncodedStrings.Get(22248)).floatValue)
		{
			playerNewChance = MatchConstantDataManager.Get(EncodedStrings.Get(22285)).intValue;
		}
		else if(playerChancePercent > MatchConstantDataManager.Get(EncodedStrings.Get(22334)).floatValue)
		{
			playerNewChance = MatchConstantDataManager.Get(EncodedStrings.Get(22371)).intValue;
		}
		else if(playerChancePercent > MatchConstantDataManager.Get(EncodedStrings.Get(22420)).floatValue)
		{
			playerNewChance = MatchConstantDataManager.Get(EncodedStrings.Get(22457)).intValue;
		}
		else if(playerChancePercent > MatchConstantDataManager.Get(EncodedStrings.Get(22506)).floatValue)
		{
			playerNewChance = MatchConstantDataManager.Get(EncodedStrings.Get(22543)).intValue;
		}
		else
		{
			playerNewChance = MatchConstantDataManager.Get(EncodedStrings.Get(22592)).intValue;
		}
		
		// A configured count of 0 is raised to 1, so a weak team still gets one attack.
		if(playerNewChance == 0)
		{
			playerNewChance = 1;
		}
		// Half games ignore team strength and give the player three of the five chances.
		if(mIsHalfGame)
		{
			playerNewChance = 3;
		}
		// The count accumulates across halves in the grading object; CoachEvaluationGrading later
		// receives the two-half total.
		m_PlayerEvaluationGrading.m_Chance += playerNewChance;
        // userChance counts player attacks still to place and userRemainder opponent attacks still
        // to place. Each loop pass decrements exactly one of them, so their sum always equals the
        // slots left.
        int userChance = playerNewChance; 
		int userRemainder = CHANCE_TIMES - userChance;

        for (int i = 0; i < CHANCE_TIMES; i++)
        {
			// A draw of 0.5 or more gives the slot to the opponent while opponent slots remain;
			// otherwise the player attacks if they have attacks left, else the opponent does. With
			// a player count of 3 this yields exactly three player attacks and two opponent
			// attacks, in random order.
			float charcePer = RandomEx.Value();
			if(charcePer >= 0.5f && userRemainder != 0)
			{
				// The goalkeeper facing the chance belongs to the defending side: the player's
				// keeper when the opponent attacks, the opponent's keeper when the player attacks.
				m_Chances[i].m_IsPlayerTeamOffence = false;
            	m_Chances[i].m_TheGoalKeeperID = m_PlayerTeam.GetGoalKeeperMemberID();
            	userRemainder--;
			}
			else
			{
				if(userChance != 0)
				{
					m_Chances[i].m_IsPlayerTeamOffence = true;
    				m_Chances[i].m_TheGoalKeeperID = m_OpposingTeam.GetGoalKeeperMemberID();
            		userChance--;
				}
				else
				{
					m_Chances[i].m_IsPlayerTeamOffence = false;
            		m_Chances[i].m_TheGoalKeeperID = m_PlayerTeam.GetGoalKeeperMemberID();
            		userRemainder--;
				}
			}

        }
    }

	/// <summary>
	/// 呼んだGoalKeeperクラスのEnergyに応じて値を変更します.
	/// </summary>
	/// <returns>変更後の値.</returns>
	/// <param name="keeper">値を変更したいGoalKeeperクラスインスタンス.</param>
	/// <param name="value">値を変更したい値.</param>
	private int ApplyGoalKeeperEnergy(GoalKeeper keeper, int value)
	{
		// Scales a value by current over maximum energy: a value of 50 at 80 of 100 energy gives
		// (int)(50 * 0.8) = 40. A null keeper leaves the value unchanged.
		int retVal = value;
		if (keeper == null)
			return retVal;

		retVal = (int)((float)value * (keeper.mEnergy / keeper.mMaxEnergy));

		return retVal;
	}

	/// <summary>
	/// 呼んだFieldPlayerクラスのEnergyに応じて値を変更します.
	/// </summary>
	/// <returns>変更後の値.</returns>
	/// <param name="player">値を変更したいFieldPlayerクラスインスタンス.</param>
	/// <param name="statusIndex">値を変更したいステータスの番号.</param>
	private int ApplyFieldPlayerEnergy(FieldPlayer player, int statusIndex)
	{
		// Empty slots contribute 0, so a missing field player simply lowers the team total.
		if (player == null)
			return 0;

		int retVal = 0;
		// Status indexes map to a stat plus its bonus: 2 shot power, 3 header, 4 speed, 5
		// toughness, 6 agility, 7 assist, 8 control, 9 defense; 10 is aptitude without a bonus.
		// Any other index throws.
		switch (statusIndex)
		{
			// ハードコーディングだが致し方ない.
			case 6:
				retVal = player.Agility + player.mAgilityBonus;
				break;
			case 7:
				retVal = player.Assist + player.mAssistBonus;
				break;
			case 8:
				retVal = player.Control + player.mControlBonus;
				break;
			case 9:
				retVal = player.Defense + player.mDefenseBonus;
				break;
			case 3:
				retVal = player.Header + player.mHeaderBonus;
				break;
			case 2:
				retVal = player.ShotPower + player.mShotBonus;
				break;
			case 4:
				retVal = player.Speed + player.mSpeedBonus;
				break;
			case 5:
				retVal = player.Toughness + player.mToughnessBonus;
				break;
			case 10:
				retVal = player.Aptitude;
				break;
			default:
				throw new Exception("FieldPlayer.STATUS_IDX Wight index number is wrong. Get states number is " + statusIndex);
		}

		// Same energy ratio as for goalkeepers: Defense 60 plus bonus 10 at 50 of 100 energy gives
		// (int)(70 * 0.5) = 35.
		retVal = (int)((float)retVal * (float)(player.mEnergy / player.mMaxEnergy));

		return retVal;
	}

	/// <summary>
	/// 1回のチャンスを処理する.
	/// </summary>
	/// <param name="index">チャンスのインデックス.</param>
	IEnumerator PlayChanceCoroutine(int index)
	{
		int totalWeight = 0;
		int currentWeight = 0;
		Team offenseTeam = m_Chances[index].OffenseTeam;
		Team defenseTeam = m_Chances[index].DefenseTeam;

		// チャンスの発生時間.
		int span = HALF_MINUTES / CHANCE_TIMES;
		m_Chances[index].m_WhenItHappend = RandomEx.Range(span * index, span * (index + 1));
		// Minute 0 can only come from chance 0's window and is moved to minute 1.
		if (m_Chances[index].m_WhenItHappend == 0)
		{
			m_Chances[index].m_WhenItHappend = 1;
		}
		// Second-half chances are shifted by 45, so chance 2 lands between minute 63 and 72. In
		// the first half both teams instead save their parameters and tactical points before each
		// chance is resolved.
		if (m_Is2ndHalf)
		{
			m_Chances[index].m_WhenItHappend += HALF_MINUTES;
		}
		else
		{
			m_PlayerTeam.SaveParametersAndTacticalPointsInFirstHalf();
			m_OpposingTeam.SaveParametersAndTacticalPointsInFirstHalf();
		}

		// 得点シーンの抽選.
		int[] offensePriority = FormationDataManager.Get(offenseTeam.mFormationID).offense_priority;
		int[] defenseAdjustment = FormationDataManager.Get(defenseTeam.mFormationID).defense_adjustment;
		int length = offensePriority.Length;
		int[] weights = new int[length];
		for (int i = 0; i < length; i++)
		{
			if (offensePriority[i] != 0)
			{
				weights[i] = offensePriority[i] + defenseAdjustment[i];
				if (weights[i] < MatchConstantDataManager.Get("SCENE_SELECT_PROB_MIN").intValue)
				{
					weights[i] = MatchConstantDataManager.Get("SCENE_SELECT_PROB_MIN").intValue;
				}
			}
			else
			{
				weights[i] = 0;
			}
		}
		// Roulette pick: with weights [3, 0, 5] the total is 8; a roll of 4 passes the running
		// sums 3 and 3 and stops at 8, selecting pattern 2, while a roll from 1 to 3 selects
		// pattern 0.
		for (int i = 0; i < length; i++)
		{
			totalWeight += weights[i];
		}
		totalWeight = RandomEx.Range(1, totalWeight + 1);
		for (int i = 0; i < length; i++)
		{
			currentWeight += weights[i];
			if (currentWeight >= totalWeight)
			{
				m_Chances[index].m_FinishPatternID = i;
				break;
			}
		}

		// Regulation that forces a shot and a goal: while the home score is still 0, the player's
		// attacks are set to pattern 0 whatever the roll gave.
		if (mIsEmitShotAndGoal && offenseTeam == m_PlayerTeam && m_GameResult.m_HomeScore == 0)
		{
			m_Chances[index].m_FinishPatternID = 0;
		}

		// The chance computes its own outcome as a coroutine; logging below waits for it.
		yield return StartCoroutine(m_Chances[index].CalculateCutSceneResult());

		// チャンス結果ログ.
		m_Chances[index].m_ChanceResultLog.m_Result = m_Chances[index].m_LevelOfSuccess;
		m_Chances[index].m_ChanceResultLog.m_PKResult = m_Chances[index].m_Result_PK;
		m_Chances[index].m_ChanceResultLog.m_IndirectResult = m_Chances[index].m_Result_IndirectFK;
		m_Chances[index].CreateEmitSkillLog();
		m_Chances[index].AddEmitSkillLogUnbreakable();
		ChanceResultLog log = m_Chances[index].m_ChanceResultLog;
		// Both team stats take skill counts from the same log, each told which team it belongs to.
		m_GameResult.m_HomeTeamStatus.AddSkillCount(log.m_UseSkill, log.m_UseSkillIntercept, m_PlayerTeam);
		m_GameResult.m_AwayTeamStatus.AddSkillCount(log.m_UseSkill, log.m_UseSkillIntercept, m_OpposingTeam);
		m_Chances[index].m_ChanceResultLog.LogUpdate(m_Chances[index]);
		m_Chances[index].m_ChanceResultLog.AddGroup1Players(m_Chances[index]);
	}

    /// <summary>
    /// 選手のエナジーを回復させる
    /// </summary>
    void UpdateTeamMemberEnergy(bool _is_rt)
    {
        // Runs only between halves: MatchSequenceCoroutine passes m_Is2ndHalf, so energies after
        // the second half are left as played.
        if (_is_rt)
            return;

        // Recovery range, and the penalty range applied to anyone whose recovered energy reaches
        // the maximum.
        float décrease_max = MatchConstantDataManager.GetFloatValue("EXCHANGE_MINUS_CST_MD");
        float décrease_ave = MatchConstantDataManager.GetFloatValue("EXCHANGE_MINUS_CST_AV");
        float increase_max = MatchConstantDataManager.GetFloatValue("EXCHANGE_PLUS_MAX");
        float increase_min = MatchConstantDataManager.GetFloatValue("EXCHANGE_PLUS_MIN");

        if (m_PlayerTeam != null)
        {
            Player member = null;

            // キーパーの回復
            member = m_PlayerTeam.GetGoalKeeperData();
            if (member != null)
            {
				// Recovery is capped at mMaxEnergy, and landing on the cap then costs a random
				// amount: 90 of 100 plus 15 caps at 100, then drops by a draw between the two
				// penalty constants. Only the goalkeeper and the ten field players recover;
				// substitutes keep their energy.
				float increase_energy = RandomEx.Range(increase_min,increase_max);
                member.mEnergy = (member.mEnergy + increase_energy < member.mMaxEnergy) ?
                                        member.mEnergy + increase_energy : member.mMaxEnergy;
                if(member.mEnergy == member.mMaxEnergy)
                {
					member.mEnergy -= RandomEx.Range(décrease_ave,décrease_max);
                }

            }

            // FPの回復
            for (int i = 0; i < 10; ++i)
            {
                member = m_PlayerTeam.GetFieldPlayerData(i);
                if (member != null)
                {
					float increase_energy = RandomEx.Range(increase_min,increase_max);
                    member.mEnergy = (member.mEnergy + increase_energy < member.mMaxEnergy) ?
                                        member.mEnergy + increase_energy : member.mMaxEnergy;
					if(member.mEnergy == member.mMaxEnergy)
                	{
						member.mEnergy -= RandomEx.Range(décrease_ave,décrease_max);
                	}
                }
            }
        }

        // The opposing team gets the same recovery and penalty rules as the player team.
        if (m_OpposingTeam != null)
        {
            Player member = null;

            // キーパーの回復
            member = m_OpposingTeam.GetGoalKeeperData();
            if (member != null)
            {
				float increase_energy = RandomEx.Range(increase_min,increase_max);
                member.mEnergy = (member.mEnergy + increase_energy < member.mMaxEnergy) ?
                                        member.mEnergy + increase_energy : member.mMaxEnergy;
                if(member.mEnergy == member.mMaxEnergy)
                {
					member.mEnergy -= RandomEx.Range(décrease_ave,décrease_max);
                }
            }

            // FPの回復
            for (int i = 0; i < 10; ++i)
            {
                member = m_OpposingTeam.GetFieldPlayerData(i);
                if (member != null)
                {
					float increase_energy = RandomEx.Range(increase_min,increase_max);
                    member.mEnergy = (member.mEnergy + increase_energy < member.mMaxEnergy) ?
                                        member.mEnergy + increase_energy : member.mMaxEnergy;
                    if(member.mEnergy == member.mMaxEnergy)
                	{
						member.mEnergy -= RandomEx.Range(décrease_ave,décrease_max);
                	}
                }
            }
        }
    }

	/// <summary>
	/// プレイヤーチームの成績をゲーム結果に書き込む.
	/// </summary>
	/// <param name="_is_rt">空の評価で更新するかどうか.</param>
	private void UpdateResultEvaluations(bool _is_rt = false)
	{
		// With _is_rt the home evaluations become an empty list and nothing else changes;
		// SetGiveUpData uses this.
		List<Rating> _target = new List<Rating>();
		if (_is_rt)
		{
			m_GameResult.m_PlayerEvaluations = new List<Rating>(_target);
			return;
		}

		// Experience base by result; any result other than win, lose or draw leaves it at 0.
		int expbase = 0;
		if (m_GameResult.m_Result == A.GameResultRecord.ResultType.Win)
		{
			expbase = m_AwardWinExp;
		}
		else if (m_GameResult.m_Result == A.GameResultRecord.ResultType.Lose)
		{
			expbase = m_AwardLoseExp;
		}
		else if (m_GameResult.m_Result == A.GameResultRecord.ResultType.Draw)
		{
			expbase = m_AwardDrawExp;
		}

		// Grading receives the result, both teams, the experience base and the half flag before
		// any member rating is copied out below.
		m_PlayerEvaluationGrading.Grading(m_GameResult, m_PlayerTeam, m_OpposingTeam, expbase, m_Is2ndHalf);
		// A goalkeeper is required here; field and substitute slots may be empty.
		Player member = m_PlayerTeam.GetGoalKeeperData();
		string memberName = null;
		memberName = member.mName;
		// A user-chosen footballer name, when set, replaces the stock name.
		if (member.mUserFootballerName != null)
			memberName = member.mUserFootballerName;
		float memberRatingsOnThePlay = member.mRatingOnThePlay;
		// Slot layout shared by the name, rank and energy arrays: 0 goalkeeper, 1 to 10 field
		// players, 11 to 17 substitutes; e.g. substitute 2 goes to index 2 + 10 + 1 = 13.
		m_GameResult.m_HomeTeamMemberNames[0] = memberName;
		m_GameResult.m_HomeTeamMemberRanks[0] = memberRatingsOnThePlay;
		// 選手名とレーティングをリザルトデータに格納
		Rating rating = new Rating()
		{
			footballer_id = member.m_PcFootballerID,
			footballer_name = memberName,
			rate = memberRatingsOnThePlay,
			is_starting = member.IsStartingMember ? 1 : 0
		};
		_target.Add(rating);
		for (int i = 0; i < 10; i++)
		{
			member = m_PlayerTeam.GetFieldPlayerData(i);
			if (member != null)
			{
				memberName = null;
				memberName = member.mName;
				if (member.mUserFootballerName != null)
					memberName = member.mUserFootballerName;
				memberRatingsOnThePlay = member.mRatingOnThePlay;
				m_GameResult.m_HomeTeamMemberNames[i + 1] = memberName;
				m_GameResult.m_HomeTeamMemberRanks[i + 1] = memberRatingsOnThePlay;
				// 選手名とレーティングをリザルトデータに格納
				rating = new Rating()
				{
					footballer_id = member.m_PcFootballerID,
					footballer_name = memberName,
					rate = memberRatingsOnThePlay,
					is_starting = member.IsStartingMember ? 1 : 0
				};
				_target.Add(rating);
			}
		}
		// Seven substitute slots follow the ten field slots, filling indexes 11 to 17.
		for (int i = 0; i < 7; i++)
		{
			member = m_PlayerTeam.GetSubPlayerData(i);
			if (member != null)
			{
				memberName = null;
				memberName = member.mName;
				if (member.mUserFootballerName != null)
					memberName = member.mUserFootballerName;
				memberRatingsOnThePlay = member.mRatingOnThePlay;
				m_GameResult.m_HomeTeamMemberNames[i + 10 + 1] = memberName;
				m_GameResult.m_HomeTeamMemberRanks[i + 10 + 1] = memberRatingsOnThePlay;
				// 選手名とレーティングをリザルトデータに格納.
				rating = new Rating()
				{
					footballer_id = member.m_PcFootballerID,
					footballer_name = memberName,
					rate = memberRatingsOnThePlay,
					is_starting = member.IsStartingMember ? 1 : 0
				};
				_target.Add(rating);
			}
		}
		// チーム評価を最後に追加する
		rating = new Rating()
		{
			footballer_id = 0,
			footballer_name = null,
			rate = m_GameResult.m_PlayerEvaluation,
			is_starting = 0
		};
		// The last entry, with footballer_id 0 and no name, carries the team evaluation, so the
		// list holds one entry per present member plus one.
		_target.Add(rating);

		// データ格納
		m_GameResult.m_PlayerEvaluations = new List<Rating>(_target);
	}

	/// <summary>
	/// 対戦相手の成績をゲーム結果に書き込む.
	/// </summary>
	/// <param name="_is_rt">空の評価で更新するかどうか.</param>
	private void UpdateResultEvaluationsOpponent(bool _is_rt = false)
	{
		List<Rating> _target = new List<Rating>();
		if (_is_rt)
		{
			m_GameResult.m_OpponentEvaluations = new List<Rating>(_target);
			return;
		}

		// Opponent list: goalkeeper and field players only, with no substitutes and no team entry.
		Rating rating = new Rating();
		Player member = null;
		member = m_OpposingTeam.GetGoalKeeperData();
		string memberName = null;
		memberName = member.mName;
		// A custom name is used only when the opponent is a user team whose user's language_id
		// matches the local user's; otherwise the stock mName is kept.
		if (member.mUserFootballerName != null && m_OpposingTeam.mUserOrNPC == UserNPC_Flag.User
			&& m_OpposingTeam.mTeamSource.user.language_id == GameStateManager.mUserData.mValue.language_id)
		{
			memberName = member.mUserFootballerName;
		}
		float memberRatingsOnThePlay = member.mRatingOnThePlay;
		m_GameResult.m_AwayTeamMemberNames[0] = memberName;
		m_GameResult.m_AwayTeamMemberRanks[0] = memberRatingsOnThePlay;
		// 選手名とレーティングをリザルトデータに格納
		rating.footballer_id = member.m_PcFootballerID;
		rating.footballer_name = memberName;
		rating.rate = memberRatingsOnThePlay;
		rating.is_starting = member.IsStartingMember ? 1 : 0;
		_target.Add(rating);
		for (int i = 0; i < 10; i++)
		{
			member = m_OpposingTeam.GetFieldPlayerData(i);
			if (member != null)
			{
				memberName = null;
				memberName = member.mName;
				if (member.mUserFootballerName != null && m_OpposingTeam.mUserOrNPC == UserNPC_Flag.User
					&& m_OpposingTeam.mTeamSource.user.language_id == GameStateManager.mUserData.mValue.language_id)
				{
					memberName = member.mUserFootballerName;
				}
				memberRatingsOnThePlay = member.mRatingOnThePlay;
				m_GameResult.m_AwayTeamMemberNames[i + 1] = memberName;
				m_GameResult.m_AwayTeamMemberRanks[i + 1] = memberRatingsOnThePlay;
				// 選手名とレーティングをリザルトデータに格納
				rating = new Rating();
				rating.footballer_id = member.m_PcFootballerID;
				rating.footballer_name = memberName;
				rating.rate = memberRatingsOnThePlay;
				rating.is_starting = member.IsStartingMember ? 1 : 0;
				_target.Add(rating);
			}
		}
		/// データ格納.
		m_GameResult.m_OpponentEvaluations = new List<Rating>(_target);
	}

	/// <summary>
	/// Marks pitch players as starters in the first half and as non-starters in the second, but
	/// only members that have no evaluation log yet; a player who already has one keeps the flag
	/// set earlier. Substitute slots are not touched.
	/// </summary>
	void UpdateIsStartingMembers()
	{
		Player member = null;

		// プレイヤーチームの出場選手テーブル更新
		member = m_PlayerTeam.GetGoalKeeperData();
		if (member != null)
		{
			if(!member.IsCreatedEvaluationLog)
				member.IsStartingMember = !m_Is2ndHalf;
		}
		for (int i = 0; i < 10; i++)
		{
			member = m_PlayerTeam.GetFieldPlayerData(i);
			if (member != null)
			{
				if(!member.IsCreatedEvaluationLog)
					member.IsStartingMember = !m_Is2ndHalf;
			}
		}

		// 相手チームの出場選手テーブル更新
		member = m_OpposingTeam.GetGoalKeeperData();
		if (member != null)
		{
			if(!member.IsCreatedEvaluationLog)
				member.IsStartingMember = !m_Is2ndHalf;
		}
		for (int i = 0; i < 10; i++)
		{
			member = m_OpposingTeam.GetFieldPlayerData(i);
			if (member != null)
			{
				if(!member.IsCreatedEvaluationLog)
					member.IsStartingMember = !m_Is2ndHalf;
			}
		}
	}

	/// <summary>
	/// 経験値情報更新.
	/// </summary>
	/// <param name="_is_rt">空の情報で更新するかどうか.</param>
	void UpdateExpList(bool _is_rt = false)
	{
		// With _is_rt the list becomes empty and the give-up messages then pass that empty list.
		List<Experience> tmp = new List<Experience>();
		if (_is_rt)
		{
			m_ExpList = new List<Experience>(tmp);
			return;
		}
		Experience ex;

		// 選手の試合で獲得した経験値を格納.
		Player member = m_PlayerTeam.GetGoalKeeperData();
		// Helpers earn nothing: only owned footballers are listed, each with its owned footballer
		// ID and the experience earned in this match. The goalkeeper must exist.
		if (member.IsHelper)
		{
		}
		else
		{
			ex = new Experience();
			ex.user_footballer_id = (int)member.m_OwnedFootballerID;
			ex.experience = member.mEXPinTheGame;

			tmp.Add(ex);
		}
		for (int i = 0; i < 10; i++)
		{
			member = m_PlayerTeam.GetFieldPlayerData(i);
			if (member != null)
			{
				if (member.IsHelper)
				{
					continue;
				}

				ex = new Experience();
				ex.user_footballer_id = (int)member.m_OwnedFootballerID;
				ex.experience = member.mEXPinTheGame;

				tmp.Add(ex);
			}
		}
		for (int i = 0; i < 7; i++)
		{
			member = m_PlayerTeam.GetSubPlayerData(i);
			if (member != null)
			{
				if (member.IsHelper)
				{
					continue;
				}

				ex = new Experience();
				ex.user_footballer_id = (int)member.m_OwnedFootballerID;
				ex.experience = member.mEXPinTheGame;

				tmp.Add(ex);
			}
		}

		// An empty list is replaced by null, so the messages carry null instead of an empty array.
		m_ExpList = new List<Experience>(tmp);

		if (m_ExpList.Count == 0)
		{
			m_ExpList = null;
		}
	}

	/// <summary>
	/// 助っ人を貸し出したユーザーに報酬を渡すための情報げっと.
	/// </summary>
	void UpdateRentedHelperList()
	{
		// Collects qualifying helpers from the goalkeeper, field and substitute slots; the list is
		// null when none qualify. There is no _is_rt flag, so a give-up still builds it.
		List<RentedHelper> tmp = new List<RentedHelper>();

		// 選手の試合をベースに判定する.
		Player member = m_PlayerTeam.GetGoalKeeperData();
		// Only the goalkeeper is passed without a null check; the later slots are checked first.
		CheckRentedHelperState(ref tmp, member);
		for (int i = 0; i < 10; i++)
		{
			member = m_PlayerTeam.GetFieldPlayerData(i);
			if (member != null)
			{
				CheckRentedHelperState(ref tmp, member);
			}
		}
		for (int i = 0; i < 7; i++)
		{
			member = m_PlayerTeam.GetSubPlayerData(i);
			if (member != null)
			{
				CheckRentedHelperState(ref tmp, member);
			}
		}

		m_RentedHelperList = new List<RentedHelper>(tmp);

		if (m_RentedHelperList.Count == 0)
		{
			m_RentedHelperList = null;
		}
	}

	/// <summary>
	/// 助っ人フラグチェック.
	/// </summary>
	/// <param name="_target">Target.</param>
	/// <param name="_player">入れる値.</param>
	private void CheckRentedHelperState(ref List<RentedHelper> _target, Player _player)
	{
		// Non-helpers are skipped.
		if (!_player.IsHelper)
		{
			return;
		}

		// Helpers rated below 1.0 are skipped, so their lending user gets no reward entry.
		if (_player.mRatingOnThePlay < 1.0f)
		{
			return;
		}
		// The record names the lending user, the footballer type and ID, and the helper's score.
		CupHelper help = _player.mHelperData;
		RentedHelper rent = new RentedHelper();
		rent.from_user_id = help.other_user.user_id;
		rent.footballer_type = (int)help.user_footballer.footballer_type;
		rent.footballer_id = help.user_footballer.footballer_id;
		rent.score = _player.mScore;

		_target.Add(rent);
	}

    /// <summary>
    /// 選手得点結果情報
    /// </summary>
    void UpdateScorerFootballers(bool _is_rt = false)
    {
        // One entry per home goal, in the order of m_HomeScoreFootballers.
        List<ScorerFootballer> tmp = new List<ScorerFootballer>();
        ScorerFootballer member;
        int len = m_GameResult.m_HomeScoreFootballers.Count;
        int i;
        for (i = 0; i < len; ++i)
        {
            member = new ScorerFootballer();
            member.scorer_footballer_id = (int)m_GameResult.m_HomeScoreFootballers[i];
            // The time is copied only for indexes below the finish pattern count; later entries
            // keep the default time.
            if (i < m_GameResult.m_HomeTeamFinishPatterns.Length)
            {
                member.scorer_footballer_time = m_GameResult.m_HomeScoredTime[i];
            }

            tmp.Add(member);
        }
        m_ScoreFootballer = new List<ScorerFootballer>(tmp);

        // Null when nobody scored, and null in every case when _is_rt is set, even though the list
        // is built first.
        if (m_ScoreFootballer.Count == 0)
        {
            m_ScoreFootballer = null;
        }
        if (_is_rt)
        {
            m_ScoreFootballer = null;
        }
    }

    /// <summary>
    /// 相手選手得点結果情報
    /// </summary>
    void UpdateScorerFootballersOpponent(bool _is_rt = false)
    {
        // Same as UpdateScorerFootballers, but for away goals, stored in
        // m_ScoreFootballerRemoveCutin.
        List<ScorerFootballer> tmp = new List<ScorerFootballer>();
        ScorerFootballer member;
        int len = m_GameResult.m_AwayScoreFootballers.Count;
        int i;
        for (i = 0; i < len; ++i)
        {
            member = new ScorerFootballer();
            member.scorer_footballer_id = (int)m_GameResult.m_AwayScoreFootballers[i];
            if (i < m_GameResult.m_AwayTeamFinishPatterns.Length)
			{
                member.scorer_footballer_time = m_GameResult.m_AwayScoredTime[i];
            }

            tmp.Add(member);
        }

        // This field becomes the opponent scorer list in the send messages.
        m_ScoreFootballerRemoveCutin = new List<ScorerFootballer>(tmp);

        if (m_ScoreFootballerRemoveCutin.Count == 0)
        {
            m_ScoreFootballerRemoveCutin = null;
        }
        if (_is_rt)
        {
            m_ScoreFootballerRemoveCutin = null;
        }
    }

	/// <summary>
	/// チャンスログ格納.
	/// </summary>
	/// <param name="_is2ndHalf">後半かどうか.</param>
	/// <param name="_isGiveUp">試合放棄かどうか.</param>
	void UpdateAnualInfo(bool _is2ndHalf, bool _isGiveUp = false)
	{
		// 通常のログ更新.
		switch (GameStateManager.mGameMode)
		{
			// In career, cup, guild and arena modes the result log is first pre-registered with
			// both teams, the cup helpers and the user IDs of helpers on the player's team.
			case GameStateManager.GameMode.Career:
			case GameStateManager.GameMode.Cup:
			case GameStateManager.GameMode.Guild:
			case GameStateManager.GameMode.Arena:
                List<int> oppHelperUserList = GetHelperUserIDList(m_PlayerTeam);
				CareerTeamLogManager.GetInstance().PreRegisterResultLog(m_PlayerTeam, m_OpposingTeam, m_CupHelpers, oppHelperUserList);
                break;
			default:
				break;
		}

		//--SendPram--.
		m_SaveMyScore = m_GameResult.m_HomeScore;
		m_SaveOpponentScore = m_GameResult.m_AwayScore;
		m_SaveMyFormation = m_PlayerTeam.mFormationID;
		m_SaveOpponentFormation = m_OpposingTeam.mFormationID;
		m_SaveMyPossession = m_GameResult.m_HomeTeamStatus.mPossession;
        m_SaveOpponentPossession = m_GameResult.m_AwayTeamStatus.mPossession;
        m_SaveMySkill = m_GameResult.m_HomeTeamStatus.mSkillCount;
        m_SaveOpponentSkill = m_GameResult.m_AwayTeamStatus.mSkillCount;
        m_SaveMyShootCount = m_GameResult.m_HomeTeamStatus.mShootCount;
        m_SaveOpponentShootCount = m_GameResult.m_AwayTeamStatus.mShootCount;
        m_SaveMySetPlayCount = m_GameResult.m_HomeTeamStatus.mSetPlayCount;
        m_SaveOpponentSetPlayCount = m_GameResult.m_AwayTeamStatus.mSetPlayCount;

        int? backSaveMyPosession = null;
        int? backSaveOppPosession = null;
        // Only guild matches pass possession to the log. A guild give-up sends 0 for both sides,
        // and those zeros also reach the m_Save fields that the give-up message sends.
        if(GameStateManager.mGameMode == GameStateManager.GameMode.Guild)
		{
            if(_isGiveUp)
            {
                m_SaveMyPossession = 0;
                m_SaveOpponentPossession = 0;
            }
            backSaveMyPosession = m_SaveMyPossession;
            backSaveOppPosession = m_SaveOpponentPossession;
        }

		// Half games write no result log. A give-up logs evaluations and experience with the
		// give-up flag; a first half logs scores and possession only; a second half logs
		// everything.
		if(mIsHalfGame)
		{
			
		}
		else if( _isGiveUp )
		{
			CareerTeamLogManager.GetInstance().RegisterCurrentResultLog(m_SaveMyScore, m_SaveOpponentScore, backSaveMyPosession, backSaveOppPosession, m_GameResult.m_PlayerEvaluations, m_ExpList, true);
		}
		else if (_is2ndHalf == false)
		{
			CareerTeamLogManager.GetInstance().RegisterCurrentResultLog(m_SaveMyScore, m_SaveOpponentScore, backSaveMyPosession, backSaveOppPosession, null, null, false);
		}
		else
		{
			CareerTeamLogManager.GetInstance().RegisterCurrentResultLog(m_SaveMyScore, m_SaveOpponentScore, backSaveMyPosession, backSaveOppPosession, m_GameResult.m_PlayerEvaluations, m_ExpList, false);
		}

		// バージョン取得.
		m_MasterDataVersion = new Dictionary<string, int>();
		m_MasterDataVersion.Add(PcFootballerDataManager.GetDatabaseName(), PcFootballerDataManager.GetMasterVersion());
	}

	/// <summary>
	/// 選手の体力情報を試合結果に保存.
	/// </summary>
	/// <param name="_is2ndHalf">後半かどうか.</param>
	void SaveTeamEnergies(bool _is2ndHalf)
	{
		// Energies go into the first-half arrays after the first half and into the in-game arrays
		// after the second, using the 0 / 1-10 / 11-17 slot layout; empty slots keep the value the
		// array already held.
		if (m_PlayerTeam != null)
		{
			float[] tmp;
			if (_is2ndHalf == false)
			{
				tmp = m_GameResult.m_HomeTeamEnergiesInFirstHalf;
			}
			else
			{
				tmp = m_GameResult.m_HomeTeamEnergiesInTheGame;
			}

			Player member = null;
			member = m_PlayerTeam.GetGoalKeeperData();
			if (member != null)
			{
				tmp[0] = member.mEnergy;
			}
			for (int i = 0; i < 10; i++)
			{
				member = m_PlayerTeam.GetFieldPlayerData(i);
				if (member != null)
				{
					tmp[1 + i] = member.mEnergy;
				}
			}
			for (int i = 0; i < 7; i++)
			{
				member = m_PlayerTeam.GetSubPlayerData(i);
				if (member != null)
				{
					tmp[1 + 10 + i] = member.mEnergy;
				}
			}
		}

		if (m_OpposingTeam != null)
		{
			float[] tmp;
			if (_is2ndHalf == false)
			{
				tmp = m_GameResult.m_AwayTeamEnergiesInFirstHalf;
			}
			else
			{
				tmp = m_GameResult.m_AwayTeamEnergiesInTheGame;
			}

			Player member = null;
			member = m_OpposingTeam.GetGoalKeeperData();
			if (member != null)
			{
				tmp[0] = member.mEnergy;
			}
			for (int i = 0; i < 10; i++)
			{
				member = m_OpposingTeam.GetFieldPlayerData(i);
				if (member != null)
				{
					tmp[1 + i] = member.mEnergy;
				}
			}
			for (int i = 0; i < 7; i++)
			{
				member = m_OpposingTeam.GetSubPlayerData(i);
				if (member != null)
				{
					tmp[1 + 10 + i] = member.mEnergy;
				}
			}
		}
	}

	/// <summary>
	/// 試合結果から選手の体力とレーティングを戻す.
	/// </summary>
	/// <param name="_is2ndHalf">後半かどうか.</param>
	void LoadTeamEnergies(bool _is2ndHalf)
	{
		// Reverse of SaveTeamEnergies, used after a server-computed half: each present member gets
		// its energy and mRatingOnThePlay back from the result record's arrays, using the same
		// slot layout.
		if (m_PlayerTeam != null)
		{
			float[] tmp;
			if (_is2ndHalf == false)
			{
				tmp = m_GameResult.m_HomeTeamEnergiesInFirstHalf;
			}
			else
			{
				tmp = m_GameResult.m_HomeTeamEnergiesInTheGame;
			}

			Player member = null;

			member = m_PlayerTeam.GetGoalKeeperData();
			if (member != null)
			{
				member.mEnergy = tmp[0];
				member.mRatingOnThePlay = m_GameResult.m_HomeTeamMemberRanks[0];
			}
			for (int i = 0; i < 10; i++)
			{
				member = m_PlayerTeam.GetFieldPlayerData(i);
				if (member != null)
				{
					member.mEnergy = tmp[1 + i];
					member.mRatingOnThePlay = m_GameResult.m_HomeTeamMemberRanks[1 + i];
				}
			}
			for (int i = 0; i < 7; i++)
			{
				member = m_PlayerTeam.GetSubPlayerData(i);
				if (member != null)
				{
					member.mEnergy = tmp[1 + 10 + i];
					member.mRatingOnThePlay = m_GameResult.m_HomeTeamMemberRanks[1 + 10 + i];
				}
			}
		}

		if (m_OpposingTeam != null)
		{
			float[] tmp;
			if (_is2ndHalf == false)
			{
				tmp = m_GameResult.m_AwayTeamEnergiesInFirstHalf;
			}
			else
			{
				tmp = m_GameResult.m_AwayTeamEnergiesInTheGame;
			}

			Player member = null;

			member = m_OpposingTeam.GetGoalKeeperData();
			if (member != null)
			{
				member.mEnergy = tmp[0];
				member.mRatingOnThePlay = m_GameResult.m_AwayTeamMemberRanks[0];
			}
			for (int i = 0; i < 10; i++)
			{
				member = m_OpposingTeam.GetFieldPlayerData(i);
				if (member != null)
				{
					member.mEnergy = tmp[1 + i];
					member.mRatingOnThePlay = m_GameResult.m_AwayTeamMemberRanks[1 + i];
				}
			}
			for (int i = 0; i < 7; i++)
			{
				member = m_OpposingTeam.GetSubPlayerData(i);
				if (member != null)
				{
					member.mEnergy = tmp[1 + 10 + i];
					member.mRatingOnThePlay = m_GameResult.m_AwayTeamMemberRanks[1 + 10 + i];
				}
			}
		}
	}

	/// <summary>
	/// スタッツ更新.
	/// </summary>
	void UpdateStats()
	{
		// Assigns the result's current lists and arrays by reference. If UpdateResultEvaluations
		// later builds a new evaluation list, these stats still point at the old one.
		A.GameResultRecord.TeamStats home = m_GameResult.m_HomeTeamStatus;
		A.GameResultRecord.TeamStats away = m_GameResult.m_AwayTeamStatus;

		home.mScore = m_GameResult.m_HomeScore;
		home.mFormation = m_PlayerTeam.mFormationID;
		home.mRatings = m_GameResult.m_PlayerEvaluations;
		home.mScoreres = m_GameResult.m_HomeTeamFinishPatterns;
		home.mScoredTime = m_GameResult.m_HomeScoredTime;

		away.mScore = m_GameResult.m_AwayScore;
		away.mFormation = m_OpposingTeam.mFormationID;
		away.mRatings = m_GameResult.m_OpponentEvaluations;
		away.mScoreres = m_GameResult.m_AwayTeamFinishPatterns;
		away.mScoredTime = m_GameResult.m_AwayScoredTime;
	}

	#region GiveUp

	/// <summary>
	/// 試合放棄時のリザルトデータを準備する.
	/// </summary>
	public void SetGiveUpData()
	{
		// The live score is taken as the half score and then turned into a forfeit.
		m_HalfMyScore = m_GameResult.m_HomeScore;
		m_HalfOpponentScore = m_GameResult.m_AwayScore;
        // The opponent is put one goal ahead: at 2-1 the away score becomes 1 + (2 - 1) + 1 = 3,
        // giving 2-3; at 0-0 it becomes 0-1; when already behind, e.g. 1-3, one goal is added,
        // giving 1-4.
        if(m_HalfMyScore >= m_HalfOpponentScore)
        {
            m_GameResult.m_AwayScore += (m_HalfMyScore - m_HalfOpponentScore) + 1;
        }
        else
        {
            m_GameResult.m_AwayScore += 1;
        }

        m_GameResult.m_Result = m_GameResult.GetReult();
        m_Is2ndHalf = false;
        // Evaluations, experience and scorer lists are emptied for the give-up, while rented
        // helpers are still collected.
        bool is_leave = true;

        UpdateResultEvaluations(is_leave);
        UpdateResultEvaluationsOpponent(is_leave);
		UpdateExpList(is_leave);
        UpdateScorerFootballers(is_leave);
        UpdateScorerFootballersOpponent(is_leave);
        UpdateRentedHelperList();

        // Ends with m_Is2ndHalf true and logs as a give-up, so the m_Save fields that the give-up
        // messages read hold the forfeit score.
        m_Is2ndHalf = true;
        UpdateAnualInfo(m_Is2ndHalf, true);
    }

	#endregion

	/// <summary>
	/// 試合中のプレイヤーチームに所属する選手のデータ達をバックアップ用クラスに入れ取得する
	/// </summary>
	public List<PlayerGameBackUpData> GetPlayerTeamBackupDataList()
	{
		// Null when no player team has been picked up yet.
		if (m_PlayerTeam != null)
		{
			return m_PlayerTeam.GetPlayerGameBackUpDataList();
		}
		return null;
	}

	/// <summary>
	/// 試合中敵チーム選手のデータ達をバックアップ用クラスに入れ取得する
	/// </summary>
	public List<PlayerGameBackUpData> GetOpponentTeamBackupDataList()
	{
		if (m_OpposingTeam != null)
		{
			return m_OpposingTeam.GetPlayerGameBackUpDataList();
		}
		return null;
	}

	/// <summary>
	/// EXPリスト情報パラメータデータ作成.
	/// </summary>
	/// <returns>The exp data.</returns>
	public List<Experience> SendParamExpData()
	{
		// Returns the field itself, which may be null when no owned footballer was listed or after
		// a give-up.
		return m_ExpList;
	}

    /// <summary>
    /// 選手の試合結果情報を取得する
    /// </summary>
    /// <returns></returns>
	public Dictionary<string, object> GetMatchStatsPropertys()
    {
        // Scores, formations, possession, skill, shot and set-play counts come from the last
        // UpdateAnualInfo snapshot; scorer lists may be null, and the ratings are the result's
        // current lists.
        var json = new Dictionary<string, object>(){
            {"user_score", m_SaveMyScore},
            {"opponent_score", m_SaveOpponentScore},
            {"user_scorer_footballers", m_ScoreFootballer},
            {"opponent_scorer_footballers", m_ScoreFootballerRemoveCutin},
            {"user_formation", m_SaveMyFormation},
            {"opponent_formation", m_SaveOpponentFormation},
            {"user_possession", m_SaveMyPossession},
            {"opponent_possession", m_SaveOpponentPossession},
            {"user_skill", m_SaveMySkill},
            {"opponent_skill", m_SaveOpponentSkill},
            {"user_shoot", m_SaveMyShootCount},
            {"opponent_shoot", m_SaveOpponentShootCount},
            {"user_set_play", m_SaveMySetPlayCount},
            {"opponent_set_play", m_SaveOpponentSetPlayCount},
            {"user_rating_footballers", m_GameResult.m_PlayerEvaluations},
            {"opponent_rating_footballers", m_GameResult.m_OpponentEvaluations}
        };
        
        return json;
    }

    /// <summary>
    /// Destorys the FinishPattern objects.
    /// </summary>
	public static bool DestroyFinishPatternObjects()
	{
		// Finds every active FinishPattern in the loaded scenes, not only this match's chances.
		FinishPattern[] chances = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];

		// Unity's Destroy takes effect at the end of the frame, so the objects still exist when
		// this returns true.
		foreach (FinishPattern f in chances)
			Destroy(f.gameObject);

		return true;
	}

    /// <summary>
    /// シーンのモーションを破壊する
    /// </summary>
    public static void DestroyMotion()
    {
		AvatarController.DestroyMotion();
    }

    /// <summary>
    /// 読み込み済みシーンの再生開始時.
    /// </summary>
    private void OnStartLoadedScene()
    {
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Keeps this component's GameObject alive across scene loads, so match state survives
        // while cut scenes and other scenes load.
        DontDestroyOnLoad(this);
    }

    void OnDestroy()
    {
        // Releases the result scene member array and deletes the player team's evaluation logs.
        BackUpResultSceneMemberArray();
		DestroyAllEvaluationLog();
    }

	/// <summary>
	/// Cleans the backup result scene member array.
	/// </summary>
	private void CleanBackupResultSceneMemberArray()
	{
		// Clears every slot but keeps the 17-element array for reuse.
		if (m_ResultSceneMemberArray != null)
		{
			for (int i = 0; i < m_ResultSceneMemberArray.Length; ++i)
				m_ResultSceneMemberArray[i] = null;
		}
	}
    /// <summary>
	/// Backups the result scene member array.
    /// </summary>
    private void BackUpResultSceneMemberArray()
    {
        // Clears every slot and then releases the array itself, leaving m_ResultSceneMemberArray
        // null.
        if (m_ResultSceneMemberArray != null)
        {
            for (int i = 0; i < m_ResultSceneMemberArray.Length; ++i)
                m_ResultSceneMemberArray[i] = null;
            m_ResultSceneMemberArray = null;
        }
    }

    /// <summary>
    /// 試合クラスが保持している選手クラスのログを消します.
    /// </summary>
    void DestroyAllEvaluationLog()
    {
        // Only the player team's goalkeeper, field and substitute members are cleared; the
        // opposing team keeps its logs.
        if (m_PlayerTeam == null)
        {
            return;
        }

        Player member = null;
        member = m_PlayerTeam.GetGoalKeeperData();
        if (member != null)
        {
            member.DeleteEvaluationLog();
        }
        for (int i = 0; i < 10; ++i)
        {
            member = m_PlayerTeam.GetFieldPlayerData(i);
            if (member != null)
            {
                member.DeleteEvaluationLog();
            }
        }
        for (int i = 0; i < 7; ++i)
        {
            member = m_PlayerTeam.GetSubPlayerData(i);
            if (member != null)
            {
                member.DeleteEvaluationLog();
            }
        }
    }

	/// <summary>
	/// 年間情報用フォーメーションデータ作成.
	/// </summary>
	/// <returns>The formation data for annual info.</returns>
	/// <param name="team">.</param>
    private AnualFormationData CreateFormationDataForAnualInfo(Team team)
    {
        AnualFormationData tmp = new AnualFormationData();

        // A null team gives a record with no fields set.
        if (team != null)
        {
            tmp.mFormationID = team.mFormationID;
            // Slots m1 to m10 hold the owned footballer IDs of field players 0 to 9, null for
            // empty slots and for helpers; the block is skipped when the field array holds more
            // than 10 entries.
            if (team.mFieldPlayers != null && team.mFieldPlayers.Length <= 10)
            {
                tmp.m1 = SetAnualInfoPlayerNum(team.GetFieldPlayerData(0));
                tmp.m2 = SetAnualInfoPlayerNum(team.GetFieldPlayerData(1));
                tmp.m3 = SetAnualInfoPlayerNum(team.GetFieldPlayerData(2));
                tmp.m4 = SetAnualInfoPlayerNum(team.GetFieldPlayerData(3));
                tmp.m5 = SetAnualInfoPlayerNum(team.GetFieldPlayerData(4));
                tmp.m6 = SetAnualInfoPlayerNum(team.GetFieldPlayerData(5));
                tmp.m7 = SetAnualInfoPlayerNum(team.GetFieldPlayerData(6));
                tmp.m8 = SetAnualInfoPlayerNum(team.GetFieldPlayerData(7));
                tmp.m9 = SetAnualInfoPlayerNum(team.GetFieldPlayerData(8));
                tmp.m10 = SetAnualInfoPlayerNum(team.GetFieldPlayerData(9));
            }
            if (team.mGoalKeeper != null)
            {
                tmp.m0 = SetAnualInfoPlayerNum(team.GetGoalKeeperData());
            }
            if (team.mSubPlayers != null && team.mSubPlayers.Length <= 7)
            {
                tmp.sub1 = SetAnualInfoPlayerNum(team.GetSubPlayerData(0));
                tmp.sub2 = SetAnualInfoPlayerNum(team.GetSubPlayerData(1));
                tmp.sub3 = SetAnualInfoPlayerNum(team.GetSubPlayerData(2));
                tmp.sub4 = SetAnualInfoPlayerNum(team.GetSubPlayerData(3));
                tmp.sub5 = SetAnualInfoPlayerNum(team.GetSubPlayerData(4));
                tmp.sub6 = SetAnualInfoPlayerNum(team.GetSubPlayerData(5));
                tmp.sub7 = SetAnualInfoPlayerNum(team.GetSubPlayerData(6));
            }
            // Role positions are stored in reverse: mRolePosition1 takes index 5 and
            // mRolePosition6 takes index 0.
            if (team.mRolePositions != null)
            {
                tmp.mRolePosition1 = team.mRolePositions[5];
                tmp.mRolePosition2 = team.mRolePositions[4];
                tmp.mRolePosition3 = team.mRolePositions[3];
                tmp.mRolePosition4 = team.mRolePositions[2];
                tmp.mRolePosition5 = team.mRolePositions[1];
                tmp.mRolePosition6 = team.mRolePositions[0];
            }
        }

        return tmp;
    }

	/// <summary>
	/// 年間情報用フォーメーションデータ作成（助っ人を含む）.
	/// </summary>
	/// <returns>The formation data for annual info.</returns>
	/// <param name="team">.</param>
    private AnualFormationData CreateFormationDataForAnualInfoInt(Team team)
    {
        AnualFormationData tmp = new AnualFormationData();

        if (team != null)
        {
            tmp.mFormationID = team.mFormationID;
            // Same layout as CreateFormationDataForAnualInfo, but helpers keep their owned
            // footballer ID; the cup server messages send both records.
            if (team.mFieldPlayers != null && team.mFieldPlayers.Length <= 10)
            {
                tmp.m1 = GetFormationDataFieldPlayerNum(team.GetFieldPlayerData(0));
                tmp.m2 = GetFormationDataFieldPlayerNum(team.GetFieldPlayerData(1));
                tmp.m3 = GetFormationDataFieldPlayerNum(team.GetFieldPlayerData(2));
                tmp.m4 = GetFormationDataFieldPlayerNum(team.GetFieldPlayerData(3));
                tmp.m5 = GetFormationDataFieldPlayerNum(team.GetFieldPlayerData(4));
                tmp.m6 = GetFormationDataFieldPlayerNum(team.GetFieldPlayerData(5));
                tmp.m7 = GetFormationDataFieldPlayerNum(team.GetFieldPlayerData(6));
                tmp.m8 = GetFormationDataFieldPlayerNum(team.GetFieldPlayerData(7));
                tmp.m9 = GetFormationDataFieldPlayerNum(team.GetFieldPlayerData(8));
                tmp.m10 = GetFormationDataFieldPlayerNum(team.GetFieldPlayerData(9));
            }
            if (team.mGoalKeeper != null)
            {
                tmp.m0 = GetFormationDataFieldPlayerNum(team.GetGoalKeeperData());
            }
            if (team.mSubPlayers != null && team.mSubPlayers.Length <= 7)
            {
                tmp.sub1 = GetFormationDataFieldPlayerNum(team.GetSubPlayerData(0));
                tmp.sub2 = GetFormationDataFieldPlayerNum(team.GetSubPlayerData(1));
                tmp.sub3 = GetFormationDataFieldPlayerNum(team.GetSubPlayerData(2));
                tmp.sub4 = GetFormationDataFieldPlayerNum(team.GetSubPlayerData(3));
                tmp.sub5 = GetFormationDataFieldPlayerNum(team.GetSubPlayerData(4));
                tmp.sub6 = GetFormationDataFieldPlayerNum(team.GetSubPlayerData(5));
                tmp.sub7 = GetFormationDataFieldPlayerNum(team.GetSubPlayerData(6));
            }
            if (team.mRolePositions != null)
            {
                tmp.mRolePosition1 = team.mRolePositions[5];
                tmp.mRolePosition2 = team.mRolePositions[4];
                tmp.mRolePosition3 = team.mRolePositions[3];
                tmp.mRolePosition4 = team.mRolePositions[2];
                tmp.mRolePosition5 = team.mRolePositions[1];
                tmp.mRolePosition6 = team.mRolePositions[0];
            }
        }

        return tmp;
    }


	/// <summary>
	/// 年間情報用選手IDを作成.
	/// </summary>
	/// <returns>The anual info player number.</returns>
	/// <param name="player">.</param>
    private Nullable<int> SetAnualInfoPlayerNum(Player player)
    {
        // Null for an empty slot or a helper, otherwise the owned footballer ID cast to int.
        if (player != null)
        {
            if (!player.IsHelper)
            {
                return (int)player.m_OwnedFootballerID;
            }
        }

        return null;
    }

	/// <summary>
	/// 年間情報用選手IDを作成.
	/// </summary>
	/// <returns>The formation data field player number.</returns>
	/// <param name="player">.</param>
    private Nullable<int> GetFormationDataFieldPlayerNum(Player player)
    {
        // Unlike SetAnualInfoPlayerNum, helpers are included.
        if (player != null)
        {
            return (int)player.m_OwnedFootballerID;
        }

        return null;
    }

    // チャンスログ追加用にユーザーの助っ人のIDを取得する
    private List<int> GetHelperUserIDList(Team team)
    {
        // One entry per member with helper data and a lending user, across goalkeeper, field and
        // substitute slots, so the same user can appear more than once.
        Player member = null;
        List<int> helperList = new List<int>();

        if (team != null)
        {
            member = team.GetGoalKeeperData();
            if (member != null)
            {
                if ((member.mHelperData != null) && (member.mHelperData.other_user != null))
                {
                    helperList.Add(member.mHelperData.other_user.user_id);
                }
            }
            for (int i = 0; i < 10; i++)
            {
                member = team.GetFieldPlayerData(i);
                if (member != null)
                {
                    if ((member.mHelperData != null) && (member.mHelperData.other_user != null)) 
                    {
                        helperList.Add(member.mHelperData.other_user.user_id);
                    }
                }
            }
            for (int i = 0; i < 7; i++)
            {
                member = team.GetSubPlayerData(i);
                if (member != null)
                {
                    if ((member.mHelperData != null) && (member.mHelperData.other_user != null))
                    {
                        helperList.Add(member.mHelperData.other_user.user_id);
                    }
                }
            }
        }

        // Null, not an empty list, when there are no helpers.
        if (helperList.Count > 0)
        {
            return helperList;
        }
        else
        {
            return null;
        }
    }

	/// <summary>
	/// キャリアのステータス、リーグ結果取得後の処理.
	/// </summary>
	/// <param name="message">Message.</param>
	private bool IsCancelStopError(ResponseMessage message)
	{
		// Chain after a raid give-up. Replies that report failure return false without calling the
		// give-up callback.
		bool backBack = false;

		switch (message.mMessageKind)
		{
			// A successful status with a non-zero league ID requests that league's result, with
			// this method as its callback; a missing or zero ID finishes through
			// m_GiveUpAfterCallback at once.
			case MessageKind.CareerStatus:
				{
					MessageCareerStatus startData = (MessageCareerStatus)message;
					if (startData.is_success == true)
					{
						if (startData.mLeagueId.HasValue)
						{
							int leagueId = startData.mLeagueId.Value;
							if (leagueId != 0)
							{
								new MessageCareerLeagueResult(IsCancelStopError, leagueId).Start();
							}
							else
							{
								m_GiveUpAfterCallback(message);
							}
						}
						else
						{
							m_GiveUpAfterCallback(message);
						}
						backBack = true;
					}
					break;
				}
			// A successful league result stores the league result, ranking and next opponent
			// before finishing through the give-up callback.
			case MessageKind.CareerLeagueResult:
				{
					MessageCareerLeagueResult startData = (MessageCareerLeagueResult)message;
					if (startData.is_success == true)
					{
						CareerDataManager.Instance.mUserCareerLeagueResult = startData.carrer_league_result;
						CareerDataManager.Instance.mLeagueRanking = startData.league_ranking;
						CareerDataManager.Instance.mNextMatchUser = startData.mNextMatchUser;
						m_GiveUpAfterCallback(message);
						backBack = true;
					}
					break;
				}
		}
		return backBack;
	}

    /// <summary>
    /// 前半の得点シーンの読み込みを待ってから再生する
    /// </summary>
    /// <returns>The game scene.</returns>
    IEnumerator PlayMotionSceneTheStarting()
    {
        // Waits for the motion scene first.
        yield return StartCoroutine(LoadMotionScene.PlayTheScene());

        // Then polls every frame until the cut scene of chance 0's finish pattern is loaded,
        // before forcing avatars, enabling the stadium and playing it.
        while (!SceneChanger.Instance.IsLoaded(CutScene.GetSceneName(m_GameResult.m_FirstHalfChances[0].m_FinishPatternID)))
        {
            yield return 0;
        }

		PlayerAvatar.AvatarGenerator.Instance.ForceGenerateAll();
        StadiumManager.SetActive(true);
        CutScene.PlayLoadedScene(m_GameResult.m_FirstHalfChances[0].m_FinishPatternID);
		OnStartLoadedScene();
    }

	/// <summary>
	/// 次の試合を開始する.
	/// </summary>
	private void RebeginGame()
	{
		// Used by modes without a server send: resets the result, re-reads both teams and runs
		// StartCoroutines directly, without StartingGame's m_IsStarting guard and half
		// bookkeeping.
		m_GameResult.InitializeResult();

		m_PlayerTeam = TeamManager.FindPlayerTeam;
		m_OpposingTeam = TeamManager.FindOpposingTeam;

		// Until StartCoroutines clears the flag, this call returns without creating new objects.
		CreateFinishPatternPrefabs();
		StartCoroutine(StartCoroutines());
	}

    /// <summary>
    /// 後半の得点シーンの読み込みを待ってから再生する.
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayMotionSceneTheFinish()
    {
        // Unlike the first half, whose match-end steps run before the send, the second half does
        // them here: animation reset, cut-scene readiness, the end BGM and clearing the
        // match-started flag.
        TeamManager.mInstance.ResetAnimationState();
        TeamManager.mInstance.ReadyForCutScene();

        CutScene.isGoalScene = false;//ゴールシーンでない.

        Sound.Play(Sound.BGM.ID_003, true);//マッチエンドのBGM再生開始

        GameStateManager.mIsMatchStarted = false;

        yield return StartCoroutine(LoadMotionScene.PlayTheScene());

        while (!SceneChanger.Instance.IsLoaded(CutScene.GetSceneName(m_GameResult.m_SecondHalfChances[0].m_FinishPatternID)))
        {
            yield return 0;
        }

		PlayerAvatar.AvatarGenerator.Instance.ForceGenerateAll();
        StadiumManager.SetActive(true);
        CutScene.PlayLoadedScene(m_GameResult.m_SecondHalfChances[0].m_FinishPatternID);
		OnStartLoadedScene();
    }

    /// <summary>
    /// 試合を放棄する
    /// </summary>
	public bool GiveUp(GiveUpAfterCallback _callback)
	{
		// Uses the same client or server decision as the match, so the give-up follows the path
		// that produced the result.
		if (IsClientResultMode())
		{
			return GiveUpClient(_callback);
		}

		return GiveUpServer(_callback);
	}

	/// <summary>
	/// クライアントで試合を進行する.
	/// </summary>
	IEnumerator MatchSequenceCoroutine()
	{
		// When resending after a failed final send, registration, chance generation and chance
		// play are skipped, and the steps below run again on the existing chances and results.
		if (!m_IsResending)
		{
			// Half games skip team registration.
			if (!mIsHalfGame)
			{
				switch (GameStateManager.mGameMode)
				{
					case GameStateManager.GameMode.Career:
					case GameStateManager.GameMode.Cup:
					case GameStateManager.GameMode.Guild:
					case GameStateManager.GameMode.Arena:
						CareerTeamLogManager.GetInstance().RegisterPlayerTeam(m_PlayerTeam);
						CareerTeamLogManager.GetInstance().RegisterOpposingTeam(m_OpposingTeam);
						// Arena registers both teams but no helpers.
						if (GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
						{
							break;
						}
						CareerTeamLogManager.GetInstance().RegisterHelpers(m_CupHelpers);
						break;
					default:
						break;
				}
				// One frame passes after registration before the chances are generated.
				yield return true;
			}

			// The starter flags are set after the chances are dealt and before any chance is
			// played.
			RegenerateChances(m_PlayerTeam, m_OpposingTeam);
			UpdateIsStartingMembers();

			// Chances are resolved strictly one after another; each waits for its own cut-scene
			// calculation.
			for (int i = 0; i < CHANCE_TIMES; i++)
			{
				yield return StartCoroutine(PlayChanceCoroutine(i));
			}
		}

		// Energy recovery applies only between halves; energies are then saved into the array for
		// this half.
		UpdateTeamMemberEnergy(m_Is2ndHalf);
		SaveTeamEnergies(m_Is2ndHalf);

		if (!m_Is2ndHalf)
		{
			// The result record keeps references to these same FinishPattern objects; the next
			// half instantiates new ones instead of reusing them.
			for (int i = 0; i < CHANCE_TIMES; i++)
			{
				m_GameResult.m_FirstHalfChances[i] = m_Chances[i];
			}
			TeamManager.mInstance.ResetAnimationState();
			TeamManager.mInstance.ReadyForCutScene();
			// The cut scene of chance 0's pattern starts loading now; PlayMotionSceneTheStarting
			// plays it once the server accepts the half.
			CutScene.LoadScene(m_GameResult.m_FirstHalfChances[0].m_FinishPatternID);
			CutScene.isGoalScene = false;
			Sound.Play(Sound.BGM.ID_003, true);
			GameStateManager.mIsMatchStarted = false;

			// Interim result, evaluations and scorer lists after the first half; experience is not
			// built until the second.
			m_GameResult.m_Result = m_GameResult.GetReult();
			UpdateResultEvaluations(false);
			UpdateResultEvaluationsOpponent(false);
			UpdateScorerFootballers(false);
			UpdateScorerFootballersOpponent(false);

			// ポゼッション.
			foreach (FinishPattern chance in m_GameResult.m_FirstHalfChances)
			{
				// Possession counts attacks: with three player attacks the home side gets +3 and
				// the away side +2 for this half.
				if (chance.m_IsPlayerTeamOffence)
				{
					m_GameResult.m_HomeTeamStatus.mPossession += 1;
				}
				else
				{
					m_GameResult.m_AwayTeamStatus.mPossession += 1;
				}
			}
			// The snapshot taken here is what the first-half send below reads.
			UpdateAnualInfo(m_Is2ndHalf, false);

			// サーバへ前半の結果を送る.
			switch (GameStateManager.mGameMode)
			{
				// Opening and unlisted modes send nothing after the first half, so no callback
				// runs and no cut scene is played from here.
				case GameStateManager.GameMode.Career:
					SaveCareerFirstHalf(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.Cup:
					SaveCupFirstHalf(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.Guild:
					SaveGuildFirstHalf(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.FriendlyMatch:
					StartFriendlyMatch();
					break;
				case GameStateManager.GameMode.Arena:
					StartArenaMatch(m_PlayerTeam);
					break;
				default:
					break;
			}
		}
		else
		{
			// Second-half chances go into their own array; the first-half array keeps its objects.
			for (int i = 0; i < CHANCE_TIMES; i++)
			{
				m_GameResult.m_SecondHalfChances[i] = m_Chances[i];
			}
			CutScene.LoadScene(m_GameResult.m_SecondHalfChances[0].m_FinishPatternID);
			m_GameResult.m_OpponentTeamName = m_OpposingTeam.mTeamName;
			m_GameResult.m_Result = m_GameResult.GetReult();

			// Coach grading receives the chance count summed over both halves, and the evaluations
			// are rebuilt after it; half games skip both.
			if (!mIsHalfGame)
			{
				CoachEvaluationGrading coachGrading = new CoachEvaluationGrading(m_PlayerEvaluationGrading.m_Chance);
				coachGrading.Grading(m_GameResult, m_PlayerTeam);
				UpdateResultEvaluations(false);
				UpdateResultEvaluationsOpponent(false);
			}
			// Experience, rented helpers, scorers and stats are built before possession is added
			// and the snapshot is taken.
			UpdateExpList(false);
			UpdateRentedHelperList();
			UpdateScorerFootballers(false);
			UpdateScorerFootballersOpponent(false);
			UpdateStats();

			// ポゼッション.
			foreach (FinishPattern chance in m_GameResult.m_SecondHalfChances)
			{
				if (chance.m_IsPlayerTeamOffence)
				{
					m_GameResult.m_HomeTeamStatus.mPossession += 1;
				}
				else
				{
					m_GameResult.m_AwayTeamStatus.mPossession += 1;
				}
			}
			// FinalizeResult and clearing the evaluation logs come after the snapshot and before
			// the result is sent.
			UpdateAnualInfo(m_Is2ndHalf, false);
			m_GameResult.FinalizeResult();
			DestroyAllEvaluationLog();

			// サーバへ試合結果を送る.
			switch (GameStateManager.mGameMode)
			{
				// Each mode sends its final message; OnMatchFinished then plays the end scene.
				case GameStateManager.GameMode.Career:
					FinishCareerMatch(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.Cup:
					FinishCupMatch(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.Guild:
					FinishGuildMatch(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.FriendlyMatch:
					FinishFriendlyMatch();
					break;
				// Opening plays the end scene without sending anything.
				case GameStateManager.GameMode.Opening:
					StartCoroutine(PlayMotionSceneTheFinish());
					break;
				case GameStateManager.GameMode.Arena:
					SaveArenaMatch(m_PlayerTeam);
					break;
				// Any unlisted mode, such as a regulation representative match, starts the next
				// match through RebeginGame.
				default:
					RebeginGame();
					break;
			}
		}

		yield return true;
	}

	/// <summary>
	/// キャリア前半の結果を送る.
	/// </summary>
	private void SaveCareerFirstHalf(Team team)
	{
		// The key from CareerDataManager is used unless this is a rematch that is not a
		// continuation; in that case the key already held is reused.
		if (GameStateManager.mIsContinueMatch || !GameStateManager.mIsReMatch)
		{
			m_TransactionKey = CareerDataManager.Instance.mTransactionKey;
		}

		// Official and friend career matches use the league ID; raids use the raid league ID and a
		// separate message.
		switch (GameStateManager.mIsCareerMatchType)
		{
			case GameStateManager.CareerMatchType.Official:
			case GameStateManager.CareerMatchType.Friend:
				{
					m_AnualInfo = new AnualTeamTacticalExperience();
					AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
					new MessageSaveCareerFirstHalf(OnFirstHalfSaved, m_TransactionKey, CareerDataManager.Instance.GetLeagueId(), TeamManager.mInstance.GetNewMainDeckNum(), m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_AnualInfo, m_MasterDataVersion, formationData).Start();
					break;
				}
			case GameStateManager.CareerMatchType.Raid:
				{
					m_AnualInfo = new AnualTeamTacticalExperience();
					AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
					new MessageSaveCareerRaidFirstHalf(OnFirstHalfSaved, m_TransactionKey, CareerDataManager.Instance.GetLeagueRaidId(), TeamManager.mInstance.GetNewMainDeckNum(), m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_AnualInfo, m_MasterDataVersion, formationData).Start();
					break;
				}
		}
	}

	/// <summary>
	/// カップ前半の結果を送る.
	/// </summary>
	private void SaveCupFirstHalf(Team team)
	{
		// Only level, ranking and event cups are sent; for any other cup type no message goes out,
		// so no callback fires and the half does not advance.
		CurrentCup cup = GameStateManager.mCurrentCupData.mCupInfoList.GetEntryCup((int)GameStateManager.mCurrentCupData.mTargetEntryCupType);
		switch ((CupType)cup.cup_type)
		{
			case CupType.LevelCup:
			case CupType.RankingCup:
			case CupType.EventCup:
				m_TransactionKey = GameStateManager.mCurrentCupData.mTransactionKey;
				m_AnualInfo = new AnualTeamTacticalExperience();
				AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
				List<int> helperUserList = GetHelperUserIDList(team);
				new MessageSaveCupFirstHalf(OnFirstHalfSaved, cup.cup_type, cup.target_schedule_value, cup.target_phase_id, m_TransactionKey, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_AnualInfo, m_MasterDataVersion, formationData, helperUserList).Start();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// ギルド前半の結果を送る.
	/// </summary>
	private void SaveGuildFirstHalf(Team team)
	{
		// The guild send also carries the deck number of the team being edited.
		m_TransactionKey = UnionCupDataManager.mTransactionKey;
		m_AnualInfo = new AnualTeamTacticalExperience();
		AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
		List<int> helperUserList = GetHelperUserIDList(team);
		new MessageSaveGuildFirstHalf(OnFirstHalfSaved, UnionCupDataManager.mGuildCupDay, m_TransactionKey, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_AnualInfo, m_MasterDataVersion, formationData, helperUserList, TeamManager.mInstance.mEditTeam.m_CurrentTeamData.deck_num).Start();
	}

	/// <summary>
	/// フレンドマッチ開始.
	/// </summary>
	private void StartFriendlyMatch()
	{
		// The friendly first half sends only the opponent's user ID; the reply supplies the
		// transaction key that the finish message uses later.
		int p_battle_id = MatchSceneData.GetInstance().m_FriendlyMatchOpponentData.user.user_id;
		new MessageStartFriendlyMatch(OnFirstHalfSaved, p_battle_id, null).Start();
	}

	/// <summary>
	/// アリーナマッチ開始.
	/// </summary>
	private void StartArenaMatch(Team team)
	{
		// Match type 3 needs the cached ranking ID; other types send 0.
		int _match_type = (int)GameStateManager.mArenaMatchType;

		m_AnualInfo = new AnualTeamTacticalExperience();
		AnualFormationData formationData = CreateFormationDataForAnualInfo(team);

		int _ranking_id = 0;
		if (_match_type == 3)
		{
			_ranking_id = Arena.ArenaDataManager.GetCachedArenaRankingID();
		}

		var teamData = TeamManager.mInstance.mEditTeam.m_CurrentTeamData;

		// Captain and kicker numbers from the edited deck default to -1 when they are unset.
		long startingPenalty = -1L,
			 startingCaptain = -1L,
			 startingKickerFkShort = -1L,
			 startingKickerFkLong = -1L,
			 startingKickerCkLeft = -1L,
			 startingKickerCkRight = -1L;

		if (teamData.role_captain_num != null)
			startingCaptain = teamData.role_captain_num.Value;

		if (teamData.role_kicker_fk_short_num != null)
			startingKickerFkShort = teamData.role_kicker_fk_short_num.Value;

		if (teamData.role_kicker_fk_long_num != null)
			startingKickerFkLong = teamData.role_kicker_fk_long_num.Value;

		if (teamData.role_kicker_ck_left_num != null)
			startingKickerCkLeft = teamData.role_kicker_ck_left_num.Value;

		if (teamData.role_kicker_ck_right_num != null)
			startingKickerCkRight = teamData.role_kicker_ck_right_num.Value;

		if (teamData.role_kicker_pk_num != null)
			startingPenalty = teamData.role_kicker_pk_num.Value;

		// Unlike the other sends, this one registers a failure callback, used to leave an expired
		// ranking match.
		new MessageStartArenaMatch(
			OnFirstHalfSaved,
			new ResponseMessage.FailureCallback(OnStartArenaMatchFailure),
			_match_type,
			_ranking_id,
			Arena.ArenaDataManager.Instance.mResponseArenaInfo.m_Class,
			TeamManager.mInstance.mEditTeam.GetCurrentEditDeckNum(),
			m_SaveMyScore,
			m_SaveOpponentScore,
			m_ScoreFootballer,
			m_ScoreFootballerRemoveCutin,
			m_SaveMyFormation,
			m_SaveOpponentFormation,
			m_SaveMyPossession,
			m_SaveOpponentPossession,
			m_SaveMySkill,
			m_SaveOpponentSkill,
			m_SaveMyShootCount,
			m_SaveOpponentShootCount,
			m_SaveMySetPlayCount,
			m_SaveOpponentSetPlayCount,
			m_GameResult.m_PlayerEvaluations,
			m_GameResult.m_OpponentEvaluations,
			m_AnualInfo,
			m_MasterDataVersion,
			formationData,
			startingCaptain,
			startingKickerFkShort,
			startingKickerFkLong,
			startingKickerCkLeft,
			startingKickerCkRight,
			startingPenalty
		).Start();
	}

	/// <summary>
	/// 前半の結果送信後.
	/// </summary>
	private bool OnFirstHalfSaved(ResponseMessage message)
	{
		// Any failure, either reported or as a non-zero API status, clears m_IsStarting and the
		// match flag so StartingGame can retry, discards the loaded cut scene and returns the
		// caller's callback result.
		if (!message.is_success || message.mApiStatusCode != 0)
		{
			m_IsStarting = false;
			GameStateManager.mIsMatchStarted = false;

			CutScene.DeleteLoadScene();

			return m_StartGameCallback(false, message);
		}

		// Raid replies set the award experience used for second-half grading; friendly and arena
		// replies supply the transaction key for the final send.
		switch (message.mMessageKind)
		{
			case MessageKind.SaveCareerRaidFirstHalf:
				MessageSaveCareerRaidFirstHalf payAwardResult = message as MessageSaveCareerRaidFirstHalf;
				m_AwardWinExp = payAwardResult.mAwardWinExp;
				m_AwardLoseExp = payAwardResult.mAwardLoseExp;
				m_AwardDrawExp = payAwardResult.mAwardDrawExp;
				break;
			case MessageKind.StartFriendlyMatch:
				MessageStartFriendlyMatch friendlyResult = message as MessageStartFriendlyMatch;
				m_TransactionKey = friendlyResult.mTransactionKey;
				break;
			case MessageKind.StartArenaMatch:
				MessageStartArenaMatch arenaResult = message as MessageStartArenaMatch;
				m_TransactionKey = arenaResult.m_TransactionKey;
				break;
		}

		// The caller is told the half started before the cut scene plays.
		m_StartGameCallback(true, null);

        // The rematch flag is cleared so the next career save takes its key from CareerDataManager
        // again.
        GameStateManager.mIsReMatch = false;
		StartCoroutine(PlayMotionSceneTheStarting());

        return true;
	}

	/// <summary>
	/// アリーナマッチ開始失敗時.
	/// </summary>
	private bool OnStartArenaMatchFailure(ResponseMessage message, Network.StatusCode statusCode)
	{
		// An expired ranking match leaves for the arena league scene, removes the opponent team,
		// resets the result and destroys this object; every path returns false.
		if (message.mMessageKind == MessageKind.StartArenaMatch)
		{
			MessageStartArenaMatch response = message as MessageStartArenaMatch;

			int _match_type = response.m_LeagueType;
			if (_match_type == 3 && statusCode == StatusCode.ARENA_RANKING_MATCH_EXPIRED)
			{
				Arena.ArenaUtility.SceneChangeArenaLeague();

				if (m_OpposingTeam != null)
				{
					TeamManager.mInstance.DestroyOpposingTeam();
				}

				m_GameResult.InitializeResult();

				Destroy(this.gameObject);

				return false;
			}
		}

		return false;
	}

	/// <summary>
	/// キャリア試合結果を送る.
	/// </summary>
	private void FinishCareerMatch(Team team)
	{
		int leagueId = CareerDataManager.Instance.GetLeagueId();
		int raidLeagueId = CareerDataManager.Instance.GetLeagueRaidId();
		int opponentType = (int)CareerDataManager.Instance.mOpponentType;
		int opponentId = 0;
		// The opponent ID is the NPC source's id for NPC teams that have one, otherwise the user
		// ID from the team source.
		if (m_OpposingTeam.mUserOrNPC == UserNPC_Flag.NPC && m_OpposingTeam.mNpcTeamSource != null)
		{
			opponentId = m_OpposingTeam.mNpcTeamSource.id;
		}
		else
		{
			opponentId = m_OpposingTeam.mTeamSource.user.user_id;
		}

		// Built once before the switch and shared by both career message types.
		AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
		switch (GameStateManager.mIsCareerMatchType)
		{
			case GameStateManager.CareerMatchType.Official:
			case GameStateManager.CareerMatchType.Friend:
				m_AnualInfo = new AnualTeamTacticalExperience();
				new MessageFinishCareerMatch(OnMatchFinished, m_TransactionKey, leagueId, opponentType, opponentId, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData).Start();
				break;
			case GameStateManager.CareerMatchType.Raid:
				m_AnualInfo = new AnualTeamTacticalExperience();
				new MessageFinishCareerRaidMatch(OnMatchFinished, m_TransactionKey, raidLeagueId, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData).Start();
				break;
		}
	}

	/// <summary>
	/// カップ試合結果を送る.
	/// </summary>
	private void FinishCupMatch(Team team)
	{
		// As with the first-half cup send, only three cup types are sent; the final message also
		// carries rented helpers and experience.
		CurrentCup cup = GameStateManager.mCurrentCupData.mCupInfoList.GetEntryCup((int)GameStateManager.mCurrentCupData.mTargetEntryCupType);
		switch ((CupType)cup.cup_type)
		{
			case CupType.LevelCup:
			case CupType.RankingCup:
			case CupType.EventCup:
				m_AnualInfo = new AnualTeamTacticalExperience();
				AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
				new MessageFinishCupMatch(OnMatchFinished, m_TransactionKey, cup.cup_type, cup.target_schedule_value, cup.target_phase_id, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_RentedHelperList, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData).Start();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// ギルド試合結果を送る.
	/// </summary>
	private void FinishGuildMatch(Team team)
	{
		// The guild final send carries rented helpers and experience as well.
		m_AnualInfo = new AnualTeamTacticalExperience();
		AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
		new MessageFinishGuildMatch(OnMatchFinished, m_TransactionKey, UnionCupDataManager.mGuildCupDay, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_RentedHelperList, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData).Start();
	}

	/// <summary>
	/// フレンドマッチ結果を送る.
	/// </summary>
	private void FinishFriendlyMatch()
	{
		// Uses the transaction key that the friendly first-half reply stored.
		int p_battle_id = MatchSceneData.GetInstance().m_FriendlyMatchOpponentData.user.user_id;
		new MessageFinishFriendlyMatch(OnMatchFinished, m_TransactionKey, p_battle_id, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_ExpList, null).Start();
	}

	/// <summary>
	/// アリーナ試合結果を送る.
	/// </summary>
	private void SaveArenaMatch(Team team)
	{
		// Match type 3 sends the cached ranking ID, like StartArenaMatch.
		int _match_type = (int)GameStateManager.mArenaMatchType;
		m_AnualInfo = new AnualTeamTacticalExperience();
		AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
		int _ranking_id = 0;
		if (_match_type == 3)
		{
			_ranking_id = Arena.ArenaDataManager.GetCachedArenaRankingID();
		}
		new MessageSaveArenaMatch(OnMatchFinished, _match_type, _ranking_id, Arena.ArenaDataManager.Instance.mResponseArenaInfo.m_Class, m_TransactionKey, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_AnualInfo, m_MasterDataVersion, formationData).Start();
	}

	/// <summary>
	/// 試合結果送信後.
	/// </summary>
	private bool OnMatchFinished(ResponseMessage message)
	{
		// A reply counts as accepted only when it succeeds with API status 0.
		bool isSucceeded = message.is_success && message.mApiStatusCode == 0;
		// An expired arena ranking is let through as if accepted. Other failures set
		// m_IsResending, so the next StartingGame keeps the existing chances and resends the same
		// result.
		if (!isSucceeded && message.mApiStatusCode != StatusCode.ARENA_RANKING_MATCH_EXPIRED)
		{
			m_IsStarting = false;
			m_IsResending = true;
			GameStateManager.mIsMatchStarted = false;
			CutScene.DeleteLoadScene();
			return m_StartGameCallback(false, message);
		}

		var sceneData = MatchSceneData.GetInstance();
		// A finished match is marked as not a surrender; the give-up callbacks set it true
		// instead.
		sceneData.mSurrender = false;

		switch (message.mMessageKind)
		{
			case MessageKind.FinishCupMatch:
				{
					var payReceivedData = message as MessageFinishCupMatch;
					sceneData.mNewUserData = payReceivedData.mUserData;
					sceneData.mGetCampaignItems = payReceivedData.mGetCampaignItems;
					// Updated footballers are keyed by id; a null or empty list leaves the
					// previous dictionary in place.
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					GameStateManager.mCurrentCupData.mCurrentCupResult = payReceivedData.mCurrentCupResult;
					break;
				}
			case MessageKind.FinishGuildMatch:
				{
					var payReceivedData = message as MessageFinishGuildMatch;
					sceneData.mNewUserData = payReceivedData.mUserData;
					sceneData.mGuildCupGetItems = payReceivedData.mGuildCupGetItems;
					sceneData.mGuildCupWeekTotalPointAwards = payReceivedData.mGuildCupWeekTotalPointAwards;
					sceneData.mGuildCupResultGetPoint = payReceivedData.mGuildCupResultGetPoint;
					UnionCupDataManager.GetInstance().mMessanger.SetUnionCupResult(payReceivedData);
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					break;
				}
			case MessageKind.FinishCareerMatch:
				{
					var payReceivedData = message as MessageFinishCareerMatch;
					sceneData.mNewUserData = payReceivedData.mUserData;
					sceneData.mUserItemStack = payReceivedData.mUserItemStack;
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					CareerDataManager.Instance.SetSaveCareerMatchResponse(payReceivedData.mUserCareerLeagueResult, payReceivedData.mLeagueRankings, payReceivedData.mNextMatchUser, payReceivedData.mResultLeagueAwards, payReceivedData.mResultAreaAwards, payReceivedData.mAppearRaid);
					break;
				}
			case MessageKind.FinishCareerRaidMatch:
				{
					var payReceivedData = message as MessageFinishCareerRaidMatch;
					sceneData.mNewUserData = payReceivedData.mUserData;
					sceneData.mUserItemStack = payReceivedData.mUserItemStack;
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					break;
				}
			case MessageKind.FinishFriendlyMatch:
				{
					var payReceivedData = message as MessageFinishFriendlyMatch;
					if (!payReceivedData.is_success)
					{
						switch (payReceivedData.mApiStatusCode)
						{
							case StatusCode.TRANSACTION_NOT_FOUND:
							case StatusCode.TRANSACTION_ALREADY_COMMITTED:
							case StatusCode.INVALID_TRANSACTION_STATE:
								return false;
						}
					}
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					break;
				}
			case MessageKind.SaveArenaMatch:
				{
					var payReceivedData = message as MessageSaveArenaMatch;
					sceneData.mNewUserData = payReceivedData.mUserData;
					sceneData.mArenaResultPlayAward = payReceivedData.mResultAwards;
					// Arena starts from an empty dictionary, so footballers from an earlier reply
					// do not survive when this reply has none.
					sceneData.mUser_footballers = new Dictionary<long, OwnedFootballerData>();
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					sceneData.mGetArenaLeaguePoint = payReceivedData.mGetPoint;
					sceneData.mArenaStreakCount = payReceivedData.mStreakCount;
					break;
				}
		}

		// The end cut scene starts only after the reply has been applied and the caller told.
		m_StartGameCallback(true, null);
		StartCoroutine(PlayMotionSceneTheFinish());
		return true;
	}

	/// <summary>
	/// 試合を放棄する(クライアントで結果を作る場合).
	/// </summary>
	/// <param name="_callback">放棄後のコールバック.</param>
	public bool GiveUpClient(GiveUpAfterCallback _callback)
	{
		// The callback is stored before the null check, so a null argument also clears any earlier
		// callback.
		m_GiveUpAfterCallback = _callback;

		// With a null callback nothing else happens and false is returned. Otherwise the forfeit
		// data is prepared before any message is built, because the messages read the resulting
		// m_Save fields and lists.
		if (m_GiveUpAfterCallback != null)
		{
			// パラメータ初期化.
			SetGiveUpData();

			// サーバ側の処理へ投げる.
			switch (GameStateManager.mGameMode)
			{
				case GameStateManager.GameMode.Career:
					switch (GameStateManager.mIsCareerMatchType)
					{
						case GameStateManager.CareerMatchType.Official:
						case GameStateManager.CareerMatchType.Friend:
							GiveUpCareerMatch();
							break;
						case GameStateManager.CareerMatchType.Raid:
							GiveUpCareerRaid();
							break;
					}
					break;
				case GameStateManager.GameMode.Cup:
					GiveUpCupMatch();
					break;
				case GameStateManager.GameMode.Guild:
					GiveUpGuildMatch();
					break;
				case GameStateManager.GameMode.Arena:
					GiveUpArenaMatch();
					break;
				// Friendly and other modes have no give-up request and finish at once with a null
				// message.
				default:
					m_GiveUpAfterCallback(null);
					break;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// キャリアマッチを放棄する.
	/// </summary>
	private void GiveUpCareerMatch()
	{
		// Sends the live m_GameResult scores, which SetGiveUpData has already turned into the
		// forfeit score.
		MessageGiveUpCareerMatch message = new MessageGiveUpCareerMatch(OnGiveUpCareerMatch, m_TransactionKey, CareerDataManager.Instance.GetLeagueId(), 1, m_GameResult.m_HomeScore, m_GameResult.m_AwayScore);
		message.Start();
	}

	/// <summary>
	/// カップマッチを放棄する.
	/// </summary>
	private void GiveUpCupMatch()
	{
		// The cup scene is deleted before the give-up is sent as a normal finish with no rented
		// helpers.
		bool ChangeScene = SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.CUP);

		CurrentCup cup = GameStateManager.mCurrentCupData.mCupInfoList.GetEntryCup((int)GameStateManager.mCurrentCupData.mTargetEntryCupType);
		m_AnualInfo = new AnualTeamTacticalExperience();
		Team playerTeam = TeamManager.FindPlayerTeam;
		AnualFormationData formationData = CreateFormationDataForAnualInfo(playerTeam);
		new MessageFinishCupMatch(OnGiveUpCupMatch, m_TransactionKey, cup.cup_type, cup.target_schedule_value, cup.target_phase_id, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, null, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData).Start();
	}

	/// <summary>
	/// ギルドマッチを放棄する.
	/// </summary>
	private void GiveUpGuildMatch()
	{
		// The guild give-up is also sent as a normal finish, with no rented helpers.
		m_AnualInfo = new AnualTeamTacticalExperience();
		Team playerTeam = TeamManager.FindPlayerTeam;
		AnualFormationData formationData = CreateFormationDataForAnualInfo(playerTeam);

		var message = new MessageFinishGuildMatch(GiveUpGuildMatchCallback, m_TransactionKey, UnionCupDataManager.mGuildCupDay, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, null, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData);

		message.Start();
	}

	/// <summary>
	/// ギルドマッチ放棄後.
	/// </summary>
	private bool GiveUpGuildMatchCallback(ResponseMessage message)
	{
		// On success the reply fills the scene data as a surrender; in every case the give-up
		// callback decides what follows.
		if (message.is_success == true)
		{
			var sceneData = MatchSceneData.GetInstance();

			var payReceivedData = message as MessageFinishGuildMatch;

			sceneData.mSurrender = true;

			sceneData.mNewUserData = payReceivedData.mUserData;
			sceneData.mGuildCupGetItems = payReceivedData.mGuildCupGetItems;
			sceneData.mGuildCupWeekTotalPointAwards = payReceivedData.mGuildCupWeekTotalPointAwards;
			sceneData.mGuildCupResultGetPoint = payReceivedData.mGuildCupResultGetPoint;
			UnionCupDataManager.GetInstance().mMessanger.SetUnionCupResult(payReceivedData);

			if (payReceivedData.mUserFootballers != null)
			{
				if (payReceivedData.mUserFootballers.Count > 0)
				{
					sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
				}
			}
			return m_GiveUpAfterCallback(message);
		}

		return m_GiveUpAfterCallback(message);
	}

	/// <summary>
	/// キャリアレイドを放棄する.
	/// </summary>
	private void GiveUpCareerRaid()
	{
		// Same forfeit scores as the career give-up, sent with the raid league ID.
		var message = new MessageGiveUpCareerRaidMatch(OnGiveUpCareerRaidMatch, m_TransactionKey, CareerDataManager.Instance.GetLeagueRaidId(), 1, m_GameResult.m_HomeScore, m_GameResult.m_AwayScore);
		message.Start();
	}

	/// <summary>
	/// アリーナマッチを放棄する.
	/// </summary>
	private void GiveUpArenaMatch()
	{
		GameStateManager.ArenaMatchType matchType = GameStateManager.mArenaMatchType;
		int _ranking_id = 0;
		m_AnualInfo = new AnualTeamTacticalExperience();
		Team playerTeam = TeamManager.FindPlayerTeam;
		AnualFormationData formationData = CreateFormationDataForAnualInfo(playerTeam);
		// Ranking give-ups take the ranking ID from the current arena info rather than the cached
		// ID used by the normal sends.
		if (matchType == GameStateManager.ArenaMatchType.Ranking)
		{
			_ranking_id = Arena.ArenaDataManager.Instance.mResponseArenaInfo.m_CurrentRankingId;
		}
		new MessageSaveArenaMatch(OnGiveUpArenaMatch, (int)matchType, _ranking_id, Arena.ArenaDataManager.Instance.mResponseArenaInfo.m_Class, m_TransactionKey, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_AnualInfo, m_MasterDataVersion, formationData).Start();
	}

	/// <summary>
	/// アリーナマッチ放棄後.
	/// </summary>
	private bool OnGiveUpArenaMatch(ResponseMessage message)
	{
		// After a successful ranking give-up the current ranking match is marked as not finished.
		if (message.is_success)
		{
			if (GameStateManager.mArenaMatchType == GameStateManager.ArenaMatchType.Ranking)
			{
				Arena.ArenaDataManager.Instance.mIsFinishedCurrentRankingMatch = false;
			}
		}
		return m_GiveUpAfterCallback(message);
	}

	/// <summary>
	/// クライアントで試合結果を作るかどうか.
	/// </summary>
	private bool IsClientResultMode()
	{
		// Half games and arena always use the client path.
		bool isClient = false;
		if (mIsHalfGame)
		{
			isClient = true;
		}
		else
		{
			switch (GameStateManager.mGameMode)
			{
				case GameStateManager.GameMode.Career:
					switch (GameStateManager.mIsCareerMatchType)
					{
						case GameStateManager.CareerMatchType.Official:
						case GameStateManager.CareerMatchType.Friend:
							// Career, cup, guild and friendly matches use the client path when
							// their configured game constant is 0; Opening and any other mode fall
							// through to the server path.
							isClient = GameConstantDataManager.Get(EncodedStrings.Get(22866)).intValue == 0;
							break;
						case GameStateManager.CareerMatchType.Raid:
							isClient = GameConstantDataManager.Get(EncodedStrings.Get(22921)).intValue == 0;
							break;
					}
					break;
				case GameStateManager.GameMode.Cup:
					isClient = GameConstantDataManager.Get(EncodedStrings.Get(22986)).intValue == 0;
					break;
				case GameStateManager.GameMode.Guild:
					isClient = GameConstantDataManager.Get(EncodedStrings.Get(23035)).intValue == 0;
					break;
				case GameStateManager.GameMode.FriendlyMatch:
					isClient = GameConstantDataManager.Get(EncodedStrings.Get(23088)).intValue == 0;
					break;
				case GameStateManager.GameMode.Arena:
					isClient = true;
					break;
				default:
					break;
			}
		}
		return isClient;
	}

	/// <summary>
	/// サーバで試合結果を作る.
	/// </summary>
	IEnumerator RequestServerMatchCoroutine()
	{
		// No chances are simulated on this path; the fresh chance objects are stored in the result
		// before the request.
		if (!m_Is2ndHalf)
		{
			for (int i = 0; i < CHANCE_TIMES; i++)
			{
				m_GameResult.m_FirstHalfChances[i] = m_Chances[i];
			}
			// Both teams save their first-half parameters and tactical points once, where the
			// client path does it before every chance.
			m_PlayerTeam.SaveParametersAndTacticalPointsInFirstHalf();
			m_OpposingTeam.SaveParametersAndTacticalPointsInFirstHalf();

			// The coroutine only sends; the reply callback drives everything that follows.
			switch (GameStateManager.mGameMode)
			{
				case GameStateManager.GameMode.Career:
					SaveCareerFirstHalfServer(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.Cup:
					SaveCupFirstHalfServer(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.Guild:
					SaveGuildFirstHalfServer(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.FriendlyMatch:
					StartFriendlyMatchServer();
					break;
				case GameStateManager.GameMode.Arena:
					RequestArenaMatchServer(m_PlayerTeam);
					break;
				default:
					break;
			}
		}
		else
		{
			// Second half: the new chance objects are stored before the final request.
			for (int i = 0; i < CHANCE_TIMES; i++)
			{
				m_GameResult.m_SecondHalfChances[i] = m_Chances[i];
			}

			switch (GameStateManager.mGameMode)
			{
				case GameStateManager.GameMode.Career:
					FinishCareerMatchServer(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.Cup:
					FinishCupMatchServer(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.Guild:
					FinishGuildMatchServer(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.FriendlyMatch:
					FinishFriendlyMatchServer();
					break;
				case GameStateManager.GameMode.Arena:
					RequestArenaMatchServer(m_PlayerTeam);
					break;
				case GameStateManager.GameMode.Opening:
					break;
				default:
					break;
			}
		}

		yield return true;
	}

	/// <summary>
	/// キャリア前半をサーバで処理する.
	/// </summary>
	private void SaveCareerFirstHalfServer(Team team)
	{
		// Same transaction key rule as SaveCareerFirstHalf.
		if (GameStateManager.mIsContinueMatch || !GameStateManager.mIsReMatch)
		{
			m_TransactionKey = CareerDataManager.Instance.mTransactionKey;
		}

		switch (GameStateManager.mIsCareerMatchType)
		{
			case GameStateManager.CareerMatchType.Official:
			case GameStateManager.CareerMatchType.Friend:
				{
					m_AnualInfo = new AnualTeamTacticalExperience();
					AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
					new MessageSaveCareerFirstHalfServer(OnServerFirstHalfSaved, m_TransactionKey, CareerDataManager.Instance.GetLeagueId(), TeamManager.mInstance.GetNewMainDeckNum(), m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_AnualInfo, m_MasterDataVersion, formationData).Start();
					break;
				}
			case GameStateManager.CareerMatchType.Raid:
				{
					m_AnualInfo = new AnualTeamTacticalExperience();
					AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
					new MessageSaveCareerRaidFirstHalfServer(OnServerFirstHalfSaved, m_TransactionKey, CareerDataManager.Instance.GetLeagueRaidId(), TeamManager.mInstance.GetNewMainDeckNum(), m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_AnualInfo, m_MasterDataVersion, formationData).Start();
					break;
				}
		}
	}

	/// <summary>
	/// カップ前半をサーバで処理する.
	/// </summary>
	private void SaveCupFirstHalfServer(Team team)
	{
		CurrentCup cup = GameStateManager.mCurrentCupData.mCupInfoList.GetEntryCup((int)GameStateManager.mCurrentCupData.mTargetEntryCupType);
		// Only level, ranking and event cups are sent.
		switch ((CupType)cup.cup_type)
		{
			case CupType.LevelCup:
			case CupType.RankingCup:
			case CupType.EventCup:
				m_TransactionKey = GameStateManager.mCurrentCupData.mTransactionKey;
				m_AnualInfo = new AnualTeamTacticalExperience();
				AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
				// The server variant sends both formation records: one with helpers left out and
				// one with helpers included.
				AnualFormationData formationDataInt = CreateFormationDataForAnualInfoInt(team);
				List<int> helperUserList = GetHelperUserIDList(team);
				new MessageSaveCupFirstHalfServer(OnServerFirstHalfSaved, cup.cup_type, cup.target_schedule_value, cup.target_phase_id, m_TransactionKey, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_AnualInfo, m_MasterDataVersion, formationData, formationDataInt, helperUserList).Start();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// ギルド前半をサーバで処理する.
	/// </summary>
	private void SaveGuildFirstHalfServer(Team team)
	{
		m_TransactionKey = UnionCupDataManager.mTransactionKey;
		m_AnualInfo = new AnualTeamTacticalExperience();
		AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
		List<int> helperUserList = GetHelperUserIDList(team);
		new MessageSaveGuildFirstHalfServer(OnServerFirstHalfSaved, UnionCupDataManager.mGuildCupDay, m_TransactionKey, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_AnualInfo, m_MasterDataVersion, formationData, helperUserList).Start();
	}

	/// <summary>
	/// フレンドマッチ前半をサーバで処理する.
	/// </summary>
	private void StartFriendlyMatchServer()
	{
		// The friendly server start also sends the player's formation record.
		int p_battle_id = MatchSceneData.GetInstance().m_FriendlyMatchOpponentData.user.user_id;
		AnualFormationData formationData = CreateFormationDataForAnualInfo(m_PlayerTeam);
		new MessageStartFriendlyMatchServer(OnServerFirstHalfSaved, p_battle_id, formationData).Start();
	}

	/// <summary>
	/// アリーナマッチをサーバで処理する.
	/// </summary>
	private void RequestArenaMatchServer(Team team)
	{
	}

	/// <summary>
	/// サーバで前半を処理した後.
	/// </summary>
	private bool OnServerFirstHalfSaved(ResponseMessage message)
	{
		// Failure handling is the same as in OnFirstHalfSaved.
		if (!message.is_success || message.mApiStatusCode != 0)
		{
			m_IsStarting = false;
			GameStateManager.mIsMatchStarted = false;
			CutScene.DeleteLoadScene();
			return m_StartGameCallback(false, message);
		}

		// Each server reply kind yields its GameResultData; raids also set the award experience
		// and friendly matches the transaction key.
		GameResultData serverResult = null;
		switch (message.mMessageKind)
		{
			case MessageKind.SaveCareerFirstHalfServer:
				MessageSaveCareerFirstHalfServer careerResult = message as MessageSaveCareerFirstHalfServer;
				serverResult = careerResult.mGameResultData;
				break;
			case MessageKind.SaveCareerRaidFirstHalfServer:
				MessageSaveCareerRaidFirstHalfServer raidResult = message as MessageSaveCareerRaidFirstHalfServer;
				m_AwardWinExp = raidResult.mAwardWinExp;
				m_AwardLoseExp = raidResult.mAwardLoseExp;
				m_AwardDrawExp = raidResult.mAwardDrawExp;
				serverResult = raidResult.mGameResultData;
				break;
			case MessageKind.SaveCupFirstHalfServer:
				MessageSaveCupFirstHalfServer cupResult = message as MessageSaveCupFirstHalfServer;
				serverResult = cupResult.mGameResultData;
				break;
			case MessageKind.SaveGuildFirstHalfServer:
				MessageSaveGuildFirstHalfServer guildResult = message as MessageSaveGuildFirstHalfServer;
				serverResult = guildResult.mGameResultData;
				break;
			case MessageKind.StartFriendlyMatchServer:
				MessageStartFriendlyMatchServer friendlyResult = message as MessageStartFriendlyMatchServer;
				m_TransactionKey = friendlyResult.mTransactionKey;
				serverResult = friendlyResult.mGameResultData;
				break;
		}

		// A reply without game result data is treated as a failure.
		if (serverResult != null)
		{
			// The server's half is applied to the result and the teams, then energies and ratings
			// are restored from it.
			m_GameResult.ApplyServerResult(m_Is2ndHalf, serverResult);
			m_GameResult.ApplyTeams(m_PlayerTeam, m_OpposingTeam);
			LoadTeamEnergies(m_Is2ndHalf);
			// The chance count is set, not added, from the result's count for this half.
			m_PlayerEvaluationGrading.m_Chance = m_GameResult.GetChanceCount(m_Is2ndHalf, true);
			TeamManager.mInstance.ResetAnimationState();
			TeamManager.mInstance.ReadyForCutScene();
			// Then follow the same cut-scene, BGM and match-flag steps that MatchSequenceCoroutine
			// does locally.
			CutScene.LoadScene(m_GameResult.m_FirstHalfChances[0].m_FinishPatternID);
			CutScene.isGoalScene = false;
			Sound.Play(Sound.BGM.ID_003, true);
			GameStateManager.mIsMatchStarted = false;
			// The caller is told the half started, and the rematch flag is cleared, before the
			// starting scene plays.
			m_StartGameCallback(true, null);
			GameStateManager.mIsReMatch = false;
			StartCoroutine(PlayMotionSceneTheStarting());
		}
		else
		{
			// Missing server data clears the start guard and discards the loaded scene, as a
			// failed reply does.
			m_IsStarting = false;
			GameStateManager.mIsMatchStarted = false;
			CutScene.DeleteLoadScene();
			return m_StartGameCallback(false, message);
		}
		return true;
	}

	/// <summary>
	/// キャリア後半をサーバで処理する.
	/// </summary>
	private void FinishCareerMatchServer(Team team)
	{
		// Same opponent ID rule as FinishCareerMatch.
		int leagueId = CareerDataManager.Instance.GetLeagueId();
		int raidLeagueId = CareerDataManager.Instance.GetLeagueRaidId();
		int opponentType = (int)CareerDataManager.Instance.mOpponentType;
		int opponentId = 0;
		if (m_OpposingTeam.mUserOrNPC == UserNPC_Flag.NPC && m_OpposingTeam.mNpcTeamSource != null)
		{
			opponentId = m_OpposingTeam.mNpcTeamSource.id;
		}
		else
		{
			opponentId = m_OpposingTeam.mTeamSource.user.user_id;
		}

		AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
		switch (GameStateManager.mIsCareerMatchType)
		{
			case GameStateManager.CareerMatchType.Official:
			case GameStateManager.CareerMatchType.Friend:
				m_AnualInfo = new AnualTeamTacticalExperience();
				new MessageFinishCareerMatchServer(OnServerMatchFinished, m_TransactionKey, leagueId, opponentType, opponentId, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData).Start();
				break;
			case GameStateManager.CareerMatchType.Raid:
				m_AnualInfo = new AnualTeamTacticalExperience();
				new MessageFinishCareerRaidMatchServer(OnServerMatchFinished, m_TransactionKey, raidLeagueId, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData).Start();
				break;
		}
	}

	/// <summary>
	/// カップ後半をサーバで処理する.
	/// </summary>
	private void FinishCupMatchServer(Team team)
	{
		// Only level, ranking and event cups are sent; both formation records go with the final
		// message.
		CurrentCup cup = GameStateManager.mCurrentCupData.mCupInfoList.GetEntryCup((int)GameStateManager.mCurrentCupData.mTargetEntryCupType);
		switch ((CupType)cup.cup_type)
		{
			case CupType.LevelCup:
			case CupType.RankingCup:
			case CupType.EventCup:
				m_AnualInfo = new AnualTeamTacticalExperience();
				AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
				AnualFormationData formationDataInt = CreateFormationDataForAnualInfoInt(team);
				new MessageFinishCupMatchServer(OnServerMatchFinished, m_TransactionKey, cup.cup_type, cup.target_schedule_value, cup.target_phase_id, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_RentedHelperList, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData, formationDataInt).Start();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// ギルド後半をサーバで処理する.
	/// </summary>
	private void FinishGuildMatchServer(Team team)
	{
		// The guild server finish carries rented helpers and experience.
		m_AnualInfo = new AnualTeamTacticalExperience();
		AnualFormationData formationData = CreateFormationDataForAnualInfo(team);
		new MessageFinishGuildMatchServer(OnServerMatchFinished, m_TransactionKey, UnionCupDataManager.mGuildCupDay, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_RentedHelperList, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData).Start();
	}

	/// <summary>
	/// フレンドマッチ後半をサーバで処理する.
	/// </summary>
	private void FinishFriendlyMatchServer()
	{
		// Sends the player's formation record with the final friendly result.
		int p_battle_id = MatchSceneData.GetInstance().m_FriendlyMatchOpponentData.user.user_id;
		AnualFormationData formationData = CreateFormationDataForAnualInfo(m_PlayerTeam);
		new MessageFinishFriendlyMatchServer(OnServerMatchFinished, m_TransactionKey, p_battle_id, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, m_ExpList, formationData).Start();
	}

	/// <summary>
	/// サーバで後半を処理した後.
	/// </summary>
	private bool OnServerMatchFinished(ResponseMessage message)
	{
		// Failures set m_IsResending, so a retry keeps the existing chance objects.
		if (!message.is_success || message.mApiStatusCode != 0)
		{
			m_IsStarting = false;
			m_IsResending = true;
			GameStateManager.mIsMatchStarted = false;
			CutScene.DeleteLoadScene();
			return m_StartGameCallback(false, message);
		}

		// The surrender flag is cleared before the reply is read.
		GameResultData serverResult = null;
		var sceneData = MatchSceneData.GetInstance();
		sceneData.mSurrender = false;

		switch (message.mMessageKind)
		{
			case MessageKind.FinishCupMatchServer:
				{
					var payReceivedData = message as MessageFinishCupMatchServer;
					sceneData.mNewUserData = payReceivedData.mUserData;
					sceneData.mGetCampaignItems = payReceivedData.mGetCampaignItems;
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					GameStateManager.mCurrentCupData.mCurrentCupResult = payReceivedData.mCurrentCupResult;
					serverResult = payReceivedData.mGameResultData;
					break;
				}
			case MessageKind.FinishGuildMatchServer:
				{
					var payReceivedData = message as MessageFinishGuildMatchServer;
					sceneData.mNewUserData = payReceivedData.mUserData;
					sceneData.mGuildCupGetItems = payReceivedData.mGuildCupGetItems;
					sceneData.mGuildCupWeekTotalPointAwards = payReceivedData.mGuildCupWeekTotalPointAwards;
					sceneData.mGuildCupResultGetPoint = payReceivedData.mGuildCupResultGetPoint;
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					serverResult = payReceivedData.mGameResultData;
					break;
				}
			case MessageKind.FinishCareerMatchServer:
				{
					var payReceivedData = message as MessageFinishCareerMatchServer;
					sceneData.mNewUserData = payReceivedData.mUserData;
					sceneData.mUserItemStack = payReceivedData.mUserItemStack;
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					serverResult = payReceivedData.mGameResultData;
					break;
				}
			case MessageKind.FinishCareerRaidMatchServer:
				{
					var payReceivedData = message as MessageFinishCareerRaidMatchServer;
					sceneData.mNewUserData = payReceivedData.mUserData;
					sceneData.mUserItemStack = payReceivedData.mUserItemStack;
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					serverResult = payReceivedData.mGameResultData;
					break;
				}
			case MessageKind.FinishFriendlyMatchServer:
				{
					var payReceivedData = message as MessageFinishFriendlyMatchServer;
					if (!payReceivedData.is_success)
					{
						switch (payReceivedData.mApiStatusCode)
						{
							case StatusCode.TRANSACTION_NOT_FOUND:
							case StatusCode.TRANSACTION_ALREADY_COMMITTED:
							case StatusCode.INVALID_TRANSACTION_STATE:
								return false;
						}
					}
					if (payReceivedData.mUserFootballers != null && payReceivedData.mUserFootballers.Count > 0)
					{
						sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
					}
					serverResult = payReceivedData.mGameResultData;
					break;
				}
		}

		if (serverResult != null)
		{
			m_GameResult.ApplyServerResult(m_Is2ndHalf, serverResult);
			m_GameResult.ApplyTeams(m_PlayerTeam, m_OpposingTeam);
			LoadTeamEnergies(m_Is2ndHalf);
			// The second half adds its chance count to the count set after the first half.
			m_PlayerEvaluationGrading.m_Chance += m_GameResult.GetChanceCount(m_Is2ndHalf, true);
			// After loading the end scene, the result is finalized and the evaluation logs are
			// cleared, as on the client path.
			CutScene.LoadScene(m_GameResult.m_SecondHalfChances[0].m_FinishPatternID);
			m_GameResult.FinalizeResult();
			DestroyAllEvaluationLog();
			m_StartGameCallback(true, null);
			StartCoroutine(PlayMotionSceneTheFinish());
		}
		else
		{
			// Missing server data is handled as a failed final send, including setting
			// m_IsResending.
			m_IsStarting = false;
			m_IsResending = true;
			GameStateManager.mIsMatchStarted = false;
			CutScene.DeleteLoadScene();
			return m_StartGameCallback(false, message);
		}
		return true;
	}

	#region GiveUp Client Server Switch

	/// <summary>
	/// 試合を放棄する(サーバで結果を作る場合).
	/// </summary>
	public bool GiveUpServer(GiveUpAfterCallback _callback)
	{
		// Server-mode give-up; the callback is stored before the null check, as in GiveUpClient.
		m_GiveUpAfterCallback = _callback;

		if (m_GiveUpAfterCallback != null)
		{
			// パラメータ初期化.
			SetGiveUpData();

			// サーバ側の処理へ投げる.
			switch (GameStateManager.mGameMode)
			{
				case GameStateManager.GameMode.Career:
					switch (GameStateManager.mIsCareerMatchType)
					{
						case GameStateManager.CareerMatchType.Official:
						case GameStateManager.CareerMatchType.Friend:
							GiveUpCareer();
							break;
						case GameStateManager.CareerMatchType.Raid:
							GiveUpCareerRaidServer();
							break;
					}
					break;
				case GameStateManager.GameMode.Cup:
					GiveUpCup();
					break;
				case GameStateManager.GameMode.Guild:
					GiveUpGuild();
					break;
				// There is no arena branch here, so arena and other modes finish at once with a
				// null message.
				default:
					m_GiveUpAfterCallback(null);
					break;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// キャリアマッチを放棄する.
	/// </summary>
	private void GiveUpCareer()
	{
		// Same request as GiveUpCareerMatch, answered by GiveUpCareerStatusCallback.
		var message = new MessageGiveUpCareerMatch(GiveUpCareerStatusCallback, m_TransactionKey, CareerDataManager.Instance.GetLeagueId(), 1, m_GameResult.m_HomeScore, m_GameResult.m_AwayScore);
		message.Start();
	}

	/// <summary>
	/// カップマッチを放棄する.
	/// </summary>
	private void GiveUpCup()
	{
		// The cup scene is deleted, and the server give-up sends only the transaction key.
		bool ChangeScene = SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.CUP);

		var message = new Network.MessageGiveUpCupMatch(OnGiveUpCupMatchServer, m_TransactionKey);

		message.Start();
	}

	/// <summary>
	/// ギルドマッチを放棄する.
	/// </summary>
	private void GiveUpGuild()
	{
		// The server guild give-up is sent as a normal finish with no rented helpers, like the
		// client one.
		m_AnualInfo = new AnualTeamTacticalExperience();
		Team playerTeam = TeamManager.FindPlayerTeam;
		AnualFormationData formationData = CreateFormationDataForAnualInfo(playerTeam);

		var message = new MessageFinishGuildMatch(OnGiveUpGuildMatchServer, m_TransactionKey, UnionCupDataManager.mGuildCupDay, m_SaveMyScore, m_SaveOpponentScore, m_ScoreFootballer, m_ScoreFootballerRemoveCutin, m_SaveMyFormation, m_SaveOpponentFormation, m_SaveMyPossession, m_SaveOpponentPossession, m_SaveMySkill, m_SaveOpponentSkill, m_SaveMyShootCount, m_SaveOpponentShootCount, m_SaveMySetPlayCount, m_SaveOpponentSetPlayCount, m_GameResult.m_PlayerEvaluations, m_GameResult.m_OpponentEvaluations, null, m_ExpList, m_AnualInfo, m_MasterDataVersion, formationData);

		message.Start();
	}

	/// <summary>
	/// ギルドマッチ放棄後.
	/// </summary>
	private bool OnGiveUpGuildMatchServer(ResponseMessage message)
	{
		// Same handling as GiveUpGuildMatchCallback.
		if (message.is_success == true)
		{
			var sceneData = MatchSceneData.GetInstance();

			var payReceivedData = message as MessageFinishGuildMatch;

			sceneData.mSurrender = true;

			sceneData.mNewUserData = payReceivedData.mUserData;
			sceneData.mGuildCupGetItems = payReceivedData.mGuildCupGetItems;
			sceneData.mGuildCupWeekTotalPointAwards = payReceivedData.mGuildCupWeekTotalPointAwards;
			sceneData.mGuildCupResultGetPoint = payReceivedData.mGuildCupResultGetPoint;
			UnionCupDataManager.GetInstance().mMessanger.SetUnionCupResult(payReceivedData);

			if (payReceivedData.mUserFootballers != null)
			{
				if (payReceivedData.mUserFootballers.Count > 0)
				{
					sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
				}
			}
			return m_GiveUpAfterCallback(message);
		}

		return m_GiveUpAfterCallback(message);
	}

	/// <summary>
	/// キャリアレイドを放棄する.
	/// </summary>
	private void GiveUpCareerRaidServer()
	{
		// Same request as GiveUpCareerRaid; the reply goes through the shared raid handler.
		var message = new MessageGiveUpCareerRaidMatch(OnGiveUpCareerRaidMatchServer, m_TransactionKey, CareerDataManager.Instance.GetLeagueRaidId(), 1, m_GameResult.m_HomeScore, m_GameResult.m_AwayScore);
		message.Start();
	}

	#endregion

	/// <summary>
	/// キャリアマッチ放棄後.
	/// </summary>
	private bool OnGiveUpCareerMatch(ResponseMessage message)
	{
		// On success the opponent's owned footballer IDs and the updated user data are stored.
		if(message.is_success)
		{
			MessageGiveUpCareerMatch recieveData = message as MessageGiveUpCareerMatch;
			if(recieveData != null)
			{
				m_GameResult.m_AwayOwnedFootballerIDs = recieveData.mOpponentOwnedFootballerIDs;
				var sceneData = MatchSceneData.GetInstance();
				sceneData.mNewUserData = recieveData.mUserData;
				// The footballer dictionary comes from the locally held owned footballer data, not
				// from the reply.
				sceneData.mUser_footballers = GameStateManager.mOwnedFootballerData.mValue;
				CareerDataManager.Instance.SetSaveCareerMatchResponse(recieveData.mUserCareerLeagueResult,recieveData.mLeagueRankings,recieveData.mNextMatchUser,recieveData.mResultLeagueAwards,recieveData.mResultAreaAwards,recieveData.mAppearRaid);
				return m_GiveUpAfterCallback(message);
			}
		}
		return m_GiveUpAfterCallback(message);
	}

	/// <summary>
	/// カップマッチ放棄後.
	/// </summary>
	private bool OnGiveUpCupMatch(ResponseMessage message)
	{
		// On success the reply fills the scene data as a surrender, including the current cup
		// result.
		if (message.is_success)
		{
			var sceneData = MatchSceneData.GetInstance();
			var payReceivedData = message as MessageFinishCupMatch;
			sceneData.mSurrender = true;
			sceneData.mNewUserData = payReceivedData.mUserData;
			sceneData.mGetCampaignItems = payReceivedData.mGetCampaignItems;
			if (payReceivedData.mUserFootballers != null)
			{
				if (payReceivedData.mUserFootballers.Count > 0)
				{
					sceneData.mUser_footballers = payReceivedData.mUserFootballers.ToDictionary(footballer => footballer.id);
				}
			}
			GameStateManager.mCurrentCupData.mCurrentCupResult = payReceivedData.mCurrentCupResult;
			return m_GiveUpAfterCallback(message);
		}
		return m_GiveUpAfterCallback(message);
	}

	/// <summary>
	/// キャリアレイド放棄後.
	/// </summary>
	private bool OnGiveUpCareerRaidMatch(ResponseMessage message)
	{
		// Client and server raid give-ups share one handler.
		return OnGiveUpCareerRaidMatchCommon(message);
	}

	/// <summary>
	/// キャリアマッチ放棄後(サーバ).
	/// </summary>
	private bool GiveUpCareerStatusCallback(ResponseMessage message)
	{
		// Same handling as OnGiveUpCareerMatch for the server path.
		if(message.is_success)
		{
			MessageGiveUpCareerMatch recieveData = message as MessageGiveUpCareerMatch;
			if(recieveData != null)
			{
				m_GameResult.m_AwayOwnedFootballerIDs = recieveData.mOpponentOwnedFootballerIDs;
				var sceneData = MatchSceneData.GetInstance();
				sceneData.mNewUserData = recieveData.mUserData;
				sceneData.mUser_footballers = GameStateManager.mOwnedFootballerData.mValue;
				CareerDataManager.Instance.SetSaveCareerMatchResponse(recieveData.mUserCareerLeagueResult,recieveData.mLeagueRankings,recieveData.mNextMatchUser,recieveData.mResultLeagueAwards,recieveData.mResultAreaAwards,recieveData.mAppearRaid);
				return m_GiveUpAfterCallback(message);
			}
		}
		return m_GiveUpAfterCallback(message);
	}

	/// <summary>
	/// カップマッチ放棄後(サーバ).
	/// </summary>
	private bool OnGiveUpCupMatchServer(ResponseMessage message)
	{
		// On success the scene data is filled as a surrender; the footballer dictionary is left
		// unchanged.
		if (message.is_success)
		{
			var sceneData = MatchSceneData.GetInstance();
			var payReceivedData = message as Network.MessageGiveUpCupMatch;
			sceneData.mSurrender = true;
			sceneData.mNewUserData = payReceivedData.mUserData;
			sceneData.mGetCampaignItems = payReceivedData.mGetCampaignItems;
			// The current cup result from the reply replaces the stored one.
			GameStateManager.mCurrentCupData.mCurrentCupResult = payReceivedData.mCurrentCupResult;
			return m_GiveUpAfterCallback(message);
		}
		return m_GiveUpAfterCallback(message);
	}

	/// <summary>
	/// キャリアレイド放棄後(サーバ).
	/// </summary>
	private bool OnGiveUpCareerRaidMatchServer(ResponseMessage message)
	{
		// Same shared raid handler as the client path.
		return OnGiveUpCareerRaidMatchCommon(message);
	}

	/// <summary>
	/// キャリアレイド放棄後の共通処理.
	/// </summary>
	private bool OnGiveUpCareerRaidMatchCommon(ResponseMessage message)
	{
		// On success the opponent IDs, user data and career status are stored first.
		if (message.is_success)
		{
			MessageGiveUpCareerRaidMatch recieveData = message as MessageGiveUpCareerRaidMatch;
			if (recieveData != null)
			{
				m_GameResult.m_AwayOwnedFootballerIDs = recieveData.mOpponentOwnedFootballerIDs;
				var sceneData = MatchSceneData.GetInstance();
				sceneData.mNewUserData = recieveData.mUserData;
				sceneData.mUser_footballers = GameStateManager.mOwnedFootballerData.mValue;
				CareerDataManager.Instance.SetCareerStatusResonse(recieveData.mNextLeagueId, recieveData.mNextRaidLeagueId, recieveData.mCareerStatus, recieveData.mRaidStatus, null);

				// A next league ID takes priority over a next raid league ID.
				if (recieveData.mNextLeagueId.HasValue || recieveData.mNextRaidLeagueId.HasValue)
				{
					int nextId = 0;
					if (recieveData.mNextLeagueId.HasValue)
					{
						nextId = recieveData.mNextLeagueId.Value;
					}
					else if (recieveData.mNextRaidLeagueId.HasValue)
					{
						nextId = recieveData.mNextRaidLeagueId.Value;
					}

					// A non-zero ID starts the CareerStatus chain handled by IsCancelStopError,
					// which ends in the give-up callback; with 0 the callback runs at once.
					if (nextId != 0)
					{
						new MessageCareerStatus(IsCancelStopError, nextId).Start();
						return true;
					}
				}
				return m_GiveUpAfterCallback(message);
			}
		}
		else
		{
			// Failure codes: expired raids and the three transaction errors fall through to the
			// give-up callback; a stay-time overrun calls it directly; an expired event area also
			// shows a dialog first; any other code returns false without calling the callback.
			switch (message.mApiStatusCode)
			{
				case StatusCode.CAREER_RAID_EXPIRED:
					break;
				case StatusCode.CAREER_RAID_STAY_TIME_OVER:
					return m_GiveUpAfterCallback(message);
				case StatusCode.CAREER_EVENT_AREA_EXPIRED:
					// The league-clear flag is set and a dialog with localized text is shown;
					// closing the dialog does nothing.
					CareerDataManager.Instance.mIsLeagueClear = true;
					string text = TextDataManager.Change(EncodedStrings.Get(3109));
					DialogManager.mInstance.CallAppliDialogBase(text, BaseDialog.ButtonType.OK, OnCloseLeagueClearDialog, true, null, false, TextAnchor.UpperCenter);
					return m_GiveUpAfterCallback(message);
				case StatusCode.TRANSACTION_NOT_FOUND:
				case StatusCode.TRANSACTION_ALREADY_COMMITTED:
				case StatusCode.INVALID_TRANSACTION_STATE:
					break;
				default:
					return false;
			}
		}
		return m_GiveUpAfterCallback(message);
	}

	/// <summary>
	/// リーグクリアダイアログを閉じた時.
	/// </summary>
	private static void OnCloseLeagueClearDialog(Dialog dialog, int index)
	{
	}
}
