/*
 * Resolves one scoring chance of a simulated match between the player team and the opposing team,
 * with m_IsPlayerTeamOffence deciding which side is on the ball. For each attack step the code
 * looks up player-selection rows, picks an offence player and a defence player, and scores each
 * from weighted abilities, energy and skill effects. Those scores decide a shot against the keeper
 * (vsKeeper) or whether a foul happens (isFouled). The outcome is written into shared per-step
 * arrays, the skill-emission slots and m_ChanceResultLog. Goal then records a score in the static
 * GameResult tallies, and player energy is drained and floored at 1 along the way.
 */
using UnityEngine;
using System.Collections.Generic;
using UtilityLibrary;

public partial class FinishPattern : MonoBehaviour
{
	private static int SELECTION_ATTACKER_INDEX;
	private static int SELECTION_DEFENDER_INDEX;
	private static int SKILL_RAND_MAX;

	/// <summary>
	/// Upper multiplier for the random spread of the final offence and defence totals in vsKeeper;
	/// each total T is redrawn from RandomEx.Range(T, T * m_randomAdjuster).
	/// </summary>
	private float m_randomAdjuster;
	/// <summary>
	/// Chooses which team OffenseTeam and DefenseTeam return, which keeper is set as the Keeper
	/// role, and which GameResult tally Goal increments.
	/// </summary>
	public bool  m_IsPlayerTeamOffence = true;

	// 何回目の攻撃チャンスか
	public int                   m_ChanceIndex;
	/// <summary>
	/// Finish pattern used when setNoneSelectPlayer looks up selection rows; vsKeeper and isFouled
	/// take their pattern ID as a parameter instead.
	/// </summary>
	public int                   m_FinishPatternID;
	// いつおきたか
	public int                   m_WhenItHappend;
	// 試合終了後の総括を行うログ情報
	public ChanceResultLog       m_ChanceResultLog = new ChanceResultLog();
	// シュートチャンスを決めるために参照するプレイヤー・チーム情報
	public Team                  m_PlayerTeam;
	/// <summary>
	/// Read through OffenseTeam and DefenseTeam, and directly in vsKeeper to look up the defending
	/// goalkeeper.
	/// </summary>
	public Team                  m_OpposingTeam;
	/// <summary>
	/// Only its mIsYaocho flag is read here; when it is set, vsKeeper returns m_IsPlayerTeamOffence
	/// instead of comparing totals.
	/// </summary>
	public TheGame               m_TheGame;

	private float                m_playerSelectRandomFactor;

	/// <summary>
	/// The team currently on the ball: the player team when m_IsPlayerTeamOffence is true,
	/// otherwise the opposing team.
	/// </summary>
	public Team OffenseTeam
	{
		get {
			if ( m_IsPlayerTeamOffence )
			{
				return this.m_PlayerTeam;
			}
			else
			{
				return this.m_OpposingTeam;
			}
		}
	}

	/// <summary>
	/// The mirror of OffenseTeam, so the two properties always return different team references.
	/// </summary>
	public Team DefenseTeam
	{
		get {
			if ( ! m_IsPlayerTeamOffence )
			{
				return this.m_PlayerTeam;
			}
			else
			{
				return this.m_OpposingTeam;
			}
		}
	}
	
	// スキル発動ステップテーブル
	
	public static readonly Dictionary<AttackStep, SkillEmitStep> m_OffenseSkillEmitStepsByAttackStep = new Dictionary<AttackStep, SkillEmitStep>()
	{
		{ AttackStep.AS_01, SkillEmitStep.EmitStep_Offense1 },
		{ AttackStep.AS_02, SkillEmitStep.EmitStep_Offense2 },
		{ AttackStep.AS_03, SkillEmitStep.EmitStep_Offense3 },
		{ AttackStep.AS_04, SkillEmitStep.EmitStep_Offense4 },
		{ AttackStep.AS_05, SkillEmitStep.EmitStep_Offense5 },
		{ AttackStep.AS_06, SkillEmitStep.EmitStep_Offense6 },
		{ AttackStep.AS_07, SkillEmitStep.EmitStep_Offense7 },
		{ AttackStep.AS_08, SkillEmitStep.None },
		{ AttackStep.AS_09, SkillEmitStep.None },
		{ AttackStep.AS_10, SkillEmitStep.None },
		{ AttackStep.AS_11, SkillEmitStep.EmitStep_Offense11 },
		{ AttackStep.AS_12, SkillEmitStep.EmitStep_Offense12 },
		{ AttackStep.AS_13, SkillEmitStep.EmitStep_Offense13 },
		{ AttackStep.AS_14, SkillEmitStep.None }
	};
	
	/// <summary>
	/// Same keys as the offence table, mapped to the defence emit steps; AS_08 to AS_10 and AS_14
	/// map to None in both tables, and vsKeeper skips the skill roll for a None step.
	/// </summary>
	public static readonly Dictionary<AttackStep, SkillEmitStep> m_DefenseSkillEmitStepsByAttackStep = new Dictionary<AttackStep, SkillEmitStep>()
	{
		{ AttackStep.AS_01, SkillEmitStep.EmitStep_Deffense1 },
		{ AttackStep.AS_02, SkillEmitStep.EmitStep_Deffense2 },
		{ AttackStep.AS_03, SkillEmitStep.EmitStep_Deffense3 },
		{ AttackStep.AS_04, SkillEmitStep.EmitStep_Deffense4 },
		{ AttackStep.AS_05, SkillEmitStep.EmitStep_Deffense5 },
		{ AttackStep.AS_06, SkillEmitStep.EmitStep_Deffense6 },
		{ AttackStep.AS_07, SkillEmitStep.EmitStep_Deffense7 },
		{ AttackStep.AS_08, SkillEmitStep.None },
		{ AttackStep.AS_09, SkillEmitStep.None },
		{ AttackStep.AS_10, SkillEmitStep.None },
		{ AttackStep.AS_11, SkillEmitStep.EmitStep_Deffense11 },
		{ AttackStep.AS_12, SkillEmitStep.EmitStep_Deffense12 },
		{ AttackStep.AS_13, SkillEmitStep.EmitStep_Deffense13 },
		{ AttackStep.AS_14, SkillEmitStep.None }
	};

	/// <summary>
	/// Skill slots indexed by (int)SkillEmitStep; vsKeeper reads and clears slots by the emit step,
	/// and Goal clears the Unbreakable slot. The four arrays here share that index and are cleared
	/// together.
	/// </summary>
	public SkillEmittersData[]                m_SkillEmitData = new SkillEmittersData[22];
    public SkillEmitPositionsData[]           m_SkillEmitPosData = new SkillEmitPositionsData[22];

	// このシュートでスキル発動したメンバーID（補正値出し様）
    public int[]                              m_SkillEmitMemberIDArray = new int[22];
	/// <summary>
	/// Replaced by fresh zeroed arrays, like the three above, when a foul happens in pattern 201 or
	/// 202.
	/// </summary>
	public int[]                              m_SkillEmitSkillIDArray = new int[22];

	/// <summary>
	/// Per attack step, offence total minus defence total with skill intensities included; vsKeeper
	/// writes it, and a winning offence skill adds the cancelled defence intensity back.
	/// </summary>
	public int[]                              m_degreesOfSuccess;
	/// <summary>
	/// Jagged array indexed by attack step; vsKeeper stores {offence selection, defence selection},
	/// and isFouled stores the full selection row list for that step.
	/// </summary>
	public FinishPatternPlayerSelection[][]   m_PlayerSelections;

	/// <summary>
	/// Energy of the offence player chosen at each attack step, recorded before the shot's stamina
	/// cost; index is the attack step, so steps must stay below 14.
	/// </summary>
	private float[]                           m_attackerEnergyLog = new float[14];
	private float[]                           m_defenderEnergyLog = new float[14];
	/// <summary>
	/// Per-step log of powers that exclude the last pass bonus and the offence skill intensity, so
	/// the log shows the base contest.
	/// </summary>
	public SuccessRateLog[]                   m_SuccessRateLog = new SuccessRateLog[14];
	// ファウルかどうか
	private bool            m_isFouled                     = false;
	/// <summary>
	/// Flat bonus added to the offence total in vsKeeper and to the foul degree in isFouled; reset
	/// to 0 when a foul is called so it is not counted again.
	/// </summary>
	public int              m_LastPassBonus                = 0;
	// シュート系？
	public ShotType         m_WhichTypeOfShot;
	// 成功度 
	public Result           m_LevelOfSuccess;
	// 成功度
	public Result           m_Result_PK;
	// 成功度
	public Result           m_Result_IndirectFK;
	/// <summary>
	/// Interception state; neither field is read or written by the methods shown here.
	/// </summary>
	public bool             m_IsIntercepted                = false;
	public int              m_EmitInterceptSkillID         = 0;

	// シーンが左右反転しているかどうか
	public bool             m_ReverseFlag                  = false;
	
    /// <summary>
    /// Member IDs of the participants in each role, with 0 meaning no player; Goal and
    /// breakTheKeeper take IDs in the same member-ID space.
    /// </summary>
    public int              m_InitiatorID                  = 0;
    public int              m_InitiatorInFoulSceneID       = 0;
    public int              m_InitiatorOpponentID          = 0;
    public int              m_InitiatorOpponentInFoulSceneID = 0;

    public int              m_LastPasserID                 = 0;
    public int              m_LastPasserInFoulSceneID      = 0;
    public int              m_LastPasserOpponentID         = 0;
    public int              m_LastPasserOpponentInFoulSceneID = 0;

    /// <summary>
    /// Saved into m_ChanceResultLog.m_ShooterBeforeFoul when isFouled calls a foul, before the
    /// log's shooter is cleared to 0.
    /// </summary>
    public int              m_ShooterID                    = 0;
    public int              m_Shooter_PKID                 = 0;
    public int              m_ShooterInFoulSceneID         = 0;

    public int              m_PreviousShooterID            = 0;

    public int              m_SecondFreeKickerID           = 0;
    public int              m_ShooterOpponentID            = 0;
    public int              m_ShooterOpponentInFoulSceneID = 0;

    /// <summary>
    /// Passed to GetGoalKeeperData by breakTheKeeper to find the keeper who takes shot damage.
    /// </summary>
    public int              m_TheGoalKeeperID              = 0;

    public int              m_OtherAttackerAID             = 0;
    public int              m_OtherAttackerBID             = 0;
    public int              m_OtherAttackerCID             = 0;
    public int              m_OtherAttackerDID             = 0;
    public int              m_OtherOpponentAID             = 0;
    public int              m_OtherOpponentBID             = 0;
    public int              m_OtherOpponentCID             = 0;
    public int              m_OtherOpponentDID             = 0;

    public int              m_OtherAttackerAInFoulSceneID  = 0;
    public int              m_OtherOpponentAInFoulSceneID  = 0;
	public int              m_InterceptorID                = 0;

	// 使われるパターンか否か
	public bool              m_IsPropLeadToShot             = false;

	/// <summary>
	/// When greater than 0 and no defence skill fires, vsKeeper returns success regardless of the
	/// totals.
	/// </summary>
	public int              m_VsKeeperPriority             = 0;

	private UnityEngine.GameObject[]    m_MobPlayerMemberArray     = null;
	private UnityEngine.GameObject[]    m_FKMobPlayerMemberArray   = null;
	private UnityEngine.GameObject[]    m_GoalMobPlayerMemberArray = null;

	private FinishPatternUtil.SKillSet      m_skillSet = new FinishPatternUtil.SKillSet(null);

	public SceneChanger.SceneName m_GoalPerformanceSceneName = SceneChanger.SceneName.INVALID;
	
	/// <summary>
	/// While true, vsKeeper skips the keeper's stamina loss and skill damage, breakTheKeeper
	/// returns at once, and Goal clears the Unbreakable skill slot.
	/// </summary>
	private bool m_isKeeperUnbreakable = false;
	
	//人のシチュエーションを記録する用
	private int m_contactAttackStep = 0;
	
	/// <summary>
	/// Not read or written by the methods shown here.
	/// </summary>
	private int m_refTacticsSkillFinishPatternID = 0;	//スキルや戦術から参照されるフィニッシュパターンIDを記録する

	/// <summary>
	/// Set by vsKeeper when a set-piece kicker is taken from the team's role positions; it stops
	/// the selectGroup2 fallback from replacing that kicker.
	/// </summary>
	public bool m_IsSecondKickersShot = false;
	public bool m_IsOnlyOneFreeKicker = false;
	public bool m_IsUserSelectedKicker = false;
	
    /// <summary>
    /// Unity calls Awake once when the component is created, before any Start, so init runs before
    /// any chance is resolved.
    /// </summary>
    void Awake()
    {
    	init();
    }

	/// <summary>
	/// Runs selectGroup1 with false over every selection row for this pattern and step, using shot
	/// type 0 for the lookup.
	/// </summary>
	void setNoneSelectPlayer(int attack_step)
	{
		FinishPatternPlayerSelection[] player_selections = FinishPatternPlayerSelectionManager.GetFinishPatternPlayerSelection(m_FinishPatternID, attack_step, 0);
		
		foreach(FinishPatternPlayerSelection ps in player_selections)
		{
			selectGroup1(ps, false);
		}
	}

	private Dictionary<PlayerRole, PlayerRoleDesc> m_playerRolesAccessor = new Dictionary<PlayerRole, PlayerRoleDesc>();

	/// <summary>
	/// Resolves a shot against the goalkeeper at the given attack step and returns true when the
	/// offence side wins. Players are chosen, scored, randomised and boosted by skills, and then an
	/// ordered chain decides the result: the mIsYaocho override, then m_VsKeeperPriority, then the
	/// four skill-presence cases, and finally the raw totals. Stamina loss and skill damage are
	/// applied along the way.
	/// </summary>
	private bool vsKeeper(int finish_pattern_id, int attack_step, ShotType shot_type, SkillEmitStep attack_skill, SkillEmitStep defence_skill)
	{
		countUpShot();
		
		// ここでキーパーのIDが用意された
		if ( m_IsPlayerTeamOffence )
		{
			// The keeper always comes from the team that is not on the ball, so the Keeper role
			// always names the defending goalkeeper.
			setPlayerRole(PlayerRole.Keeper, m_OpposingTeam.GetGoalKeeperMemberID());
		}
		else
		{
			setPlayerRole(PlayerRole.Keeper, m_PlayerTeam.GetGoalKeeperMemberID());
		}
		
		// 変数は攻撃と守備で共用
		int  offence_total  = 0;
		int  deffence_total = 0;

		Player defence_player  = null;

        Player opponent_player = null;

		// For PK and both free-kick shot types, a team role position other than -1 fixes the
		// kicker. That kicker is placed in opponent_player before getRolePlayer runs, so
		// getRolePlayer keeps it and does not overwrite it.
		Team athlats_team_owner = OffenseTeam;

		switch (m_WhichTypeOfShot)
		{
			case ShotType.PK: //ピーケー
				if ( athlats_team_owner.mRolePositions[(int)Team.TeamRole.PK] != -1)
				{
					opponent_player = athlats_team_owner.GetRolePlayerData((int)Team.TeamRole.PK);
					m_IsUserSelectedKicker = true;
				}
				break;
				
			case ShotType.FreeKick: // フリーキック
				if ( athlats_team_owner.mRolePositions[(int)Team.TeamRole.LongFreeKick] != -1)
				{
					opponent_player = athlats_team_owner.GetRolePlayerData((int)Team.TeamRole.LongFreeKick);
					m_IsUserSelectedKicker = true;
				}
				break;
				
			case ShotType.ShortRangeFK: // エリア付近FK
				if ( athlats_team_owner.mRolePositions[(int)Team.TeamRole.ShortFreeKick] != -1)
				{
					opponent_player = athlats_team_owner.GetRolePlayerData((int)Team.TeamRole.ShortFreeKick);
					m_IsUserSelectedKicker = true;
				}
				break;
		}
		
		// シュート系パターンのときに必要
		FinishPatternPlayerSelection[] player_selections = FinishPatternPlayerSelectionManager.GetFinishPatternPlayerSelection(finish_pattern_id, attack_step, (int)shot_type);
		FinishPatternPlayerSelection   offence_player_selection = null;
		FinishPatternPlayerSelection   deffence_player_selection = null;

		// Fills in only the players still null, so a designated set-piece kicker survives and the
		// defence player is chosen from the selection rows.
		getRolePlayer(player_selections, ref opponent_player, ref defence_player);
		
		// シュート発動者に対する選出処理
		setPlayerSelection(opponent_player, player_selections, ref offence_player_selection, ref deffence_player_selection);

		// Stored as a two-element pair: index 0 is the offence selection, index 1 the defence
		// selection.
		m_PlayerSelections[attack_step] = new FinishPatternPlayerSelection[] { offence_player_selection, deffence_player_selection };

		if (null != opponent_player)
		{
			m_attackerEnergyLog[attack_step] = opponent_player.mEnergy;
		}
		if (null != defence_player)
		{
			m_defenderEnergyLog[attack_step] = defence_player.mEnergy;
		}

		// Falls back to slot 0 of the pair just stored; that slot holds the same offence
		// selection.
		if (null == offence_player_selection)
		{
			offence_player_selection = m_PlayerSelections[attack_step][0];
		}

		m_ChanceResultLog.m_GroupDefencePlayer.Add(defence_player.mMemberID);
		m_ChanceResultLog.m_GK = defence_player.mMemberID;

		int attack_skill_intensity = 0;
		int defence_skill_intensity = 0;

		// Cut scene ID derived from the pattern, passed to every skill-emission decision in this
		// method.
		int human_force                = FinishPatternUtil.FinishPatternIDtoCutSceneID(finish_pattern_id);

		SkillEmittersData attack_skill_data = null;
		SkillEmittersData defence_skill_data = null;
		
		// 攻撃側発動スキル
		if (SkillEmitStep.None != attack_skill)
        {
			if (null != offence_player_selection)
			{
				// A skill is only rolled when the step has an emit step and a selection exists;
				// its intensity is added to the total later, after the random spread.
				attack_skill_data = decisionSkillEmit(human_force, (int)attack_skill, opponent_player, shot_type, offence_player_selection.energy_flag);
			}
			if (null != attack_skill_data)
            {
				attack_skill_intensity       = attack_skill_data.intensity;
			}
		}

		// 守備側発動スキル
		if (SkillEmitStep.None != defence_skill)
		{
			if (null != deffence_player_selection)
			{
				defence_skill_data = decisionSkillEmit(human_force, (int)defence_skill, defence_player, shot_type, deffence_player_selection.energy_flag);
			}
			if (null != defence_skill_data)
            {
				defence_skill_intensity      = defence_skill_data.intensity;
			}
		}

		// Without a designated kicker and with no offence skill yet, selectGroup2 may return
		// another member. A non-zero ID replaces the shooter, and the skill data is then read from
		// the attack emit-step slot.
		if ( ( false == m_IsUserSelectedKicker )
		  && ( null != opponent_player )
		  && ( null == attack_skill_data ) )
		{
			int id = selectGroup2(offence_player_selection, human_force, (int)attack_skill, opponent_player.mHisTeam, shot_type);
			if (0 != id)
			{
				opponent_player             = GetPlayerData(id);
				attack_skill_data           = m_SkillEmitData[(int)attack_skill];
				attack_skill_intensity      = attack_skill_data.intensity;
			}
		}

		// The shooter pays the shot's stamina cost before scoring, so an energy_flag selection
		// scores with the reduced energy.
		reducePlayerEnergy(opponent_player);
		
		// 対GKkのシュートパターンなので必ずここは null ではない
		if ( null != m_PlayerSelections[attack_step] )
		{
			// Base total from weighted abilities, scaled by the two offence booster factors and
			// truncated to int. The last pass bonus is added afterwards, so the boosters do not
			// multiply it.
			offence_total  = calculatePlayerParam(opponent_player, offence_player_selection);
			offence_total  = (int)( offence_total * fiveBackCounterAttackBooster(opponent_player) * _1_1_CounterAttackBooster(opponent_player) );

			deffence_total = calculatePlayerParam(defence_player, deffence_player_selection);
			deffence_total = (int)( deffence_total * fiveBackTikiTakaDefenseBooster(defence_player) );
			
			// 最後のパス選手の数値を攻撃側のみ加算
			offence_total = offence_total + m_LastPassBonus;
		}
		
		// Example: a total of 200 with m_randomAdjuster 1.2 becomes a value between 200 and 240;
		// both sides get an independent draw.
		offence_total    = (int)RandomEx.Range((float)offence_total, offence_total * m_randomAdjuster);
		deffence_total   = (int)RandomEx.Range((float)deffence_total, deffence_total * m_randomAdjuster);
		
		// ログ
		m_SuccessRateLog[attack_step].m_AttackPower          = offence_total - m_LastPassBonus;
		m_SuccessRateLog[attack_step].m_DefensePower         = deffence_total + defence_skill_intensity;

		// スキルで加算された値は除く
		m_SuccessRateLog[attack_step].m_AttackSkillIntensity = attack_skill_intensity;
		m_SuccessRateLog[attack_step].m_IsEmitDefenseSkill   = ( null != defence_skill_data );
		
		// 加算
		offence_total    = offence_total + attack_skill_intensity;
		deffence_total   = deffence_total + defence_skill_intensity;

		// Example: offence 230 plus skill 50 against defence 210 plus skill 0 gives a degree of
		// 70.
		m_degreesOfSuccess[attack_step] = offence_total - deffence_total;

		// スキル発動によるスタミナ減少
		float last_energy = opponent_player.mEnergy;

		// スキル効果によりダメージを与える場合の処理
		if (null != attack_skill_data && attack_skill_data.prop_give_damage == 1)
		{
			// An offence damage skill hits the defender unless the defence skill avoids damage,
			// and it is skipped entirely while the keeper is unbreakable.
			if ( null == defence_skill_data || defence_skill_data.prop_avoid_damage != 1 )
			{
				// unbreakableフラグを確認して、falseなら相手選手に継続ダメージ
				if ( false == m_isKeeperUnbreakable )
				{
					damageBySkill(defence_player);
				}
			}
		}
		
		if (null != defence_skill_data && defence_skill_data.prop_give_damage == 1)
		{
			if ( null == attack_skill_data || attack_skill_data.prop_avoid_damage != 1 )
			{
				damageBySkill(opponent_player);
			}
		}

		// When mIsYaocho is set, the result depends only on which side is on the ball; skill
		// damage above has already been applied.
		if(m_TheGame != null && m_TheGame.mIsYaocho)
		{
			if(m_IsPlayerTeamOffence == true)
				return true;
			else
				return false;
		}

        if ( m_VsKeeperPriority > 0 && defence_skill_data == null ) {
            return true;
        }
		
		// ゴール成功度による分岐
		if (null == attack_skill_data && null != defence_skill_data)
        {
			// unbreakableフラグを確認して、falseならならない場合はシュートに対して防御側のスタミナ減少
			if ( false == m_isKeeperUnbreakable )
			{
				reducePlayerEnergy(defence_player);
			}
            return false;
        }
		else if (null != attack_skill_data && null != defence_skill_data)
        {
			// スキル発動の優先度を比較して小さい方のスキル発動を消す
			if( attack_skill_data.vs_keeper_priority > defence_skill_data.vs_keeper_priority )
			{
				// 守備側のスキル発動を取り消し、攻撃が成功で攻撃が成功した時の処理行って終了
				m_SkillEmitData[(int)defence_skill]          = null;
				m_SkillEmitPosData[(int)defence_skill]       = null;
				m_SkillEmitMemberIDArray[(int)defence_skill] = 0;
				m_SkillEmitSkillIDArray[(int)defence_skill]  = 0;
				m_degreesOfSuccess[attack_step]              = m_degreesOfSuccess[attack_step] + defence_skill_intensity;
				
				// 攻撃スキルの効果がダメージ与得る場合はdefenceのダメージをキャンセルし、攻撃スキルでダメージを与える
				if (attack_skill_data.prop_give_damage == 1 && true == m_isKeeperUnbreakable)
				{
					damageBySkill(defence_player);
				}
				// 相手の防御スキルのダメージが1かつ、自分のスキルのダメージ回避が0の場合は、攻撃スキルの減少分をキャンセルする
				if (defence_skill_data.prop_give_damage == 1 && attack_skill_data.prop_avoid_damage == 0)
				{
					// Undoes the damage from the defence skill so the shooter keeps the energy
					// they had before the skills resolved.
					opponent_player.mEnergy = last_energy;
				}
				return true;
			}
			else
			{
				// unbreakableフラグを確認して、falseならならない場合はシュートに対して防御側のスタミナ減少
				if ( false == m_isKeeperUnbreakable )
				{
					reducePlayerEnergy(defence_player);
				}
				return false;
			}
		}
		else if (null != attack_skill_data)
        {
			return true;
		}
		else if (offence_total > deffence_total)
		{
			// 攻撃スタミナ減少 
			reducePlayerEnergy(opponent_player);
			return true;
		}
		else
		{
			// unbreakableフラグを確認して、falseならならない場合はシュートに対して防御側のスタミナ減少
			if ( false == m_isKeeperUnbreakable )
			{
				reducePlayerEnergy(defence_player);
			}
			return false;
		}
	}
	
	/// <returns>ファウルならTrue</returns>
	private bool isFouled(int finish_pattern_id, int attack_step, ShotType shot_type)
	{
		Player opponent_player  = null;
		Player defence_player   = null;
		FinishPatternPlayerSelection[] player_selections = FinishPatternPlayerSelectionManager.GetFinishPatternPlayerSelection(finish_pattern_id, attack_step, (int)shot_type);

        // 1人でもサーチに失敗していたらダメ
        if (null == player_selections[0] || null == player_selections[1])
        {
            return false;
        }

        getRolePlayer(player_selections, ref opponent_player, ref defence_player);

		int degrees_of_fouled  = 0;
		int offence_param      = 0;
		int deffence_param     = 0;
		// One row is scored on the offence side and the others on the defence side; if several
		// rows match a side, the last one overwrites the earlier scores.
		foreach (FinishPatternPlayerSelection ps in player_selections)
		{
			if ( isOffencePlayerSelection(ps) )
			{
				offence_param = calculatePlayerParam(opponent_player, ps);
			}
			else
			{
				deffence_param = calculatePlayerParam(defence_player, ps);
			}
		}
		
		// Example: offence 120, defence 100 and a bonus of 10 give 30. With MAX_FAUL_RATE 25 this
		// is capped to 25, and then the MIN_FAUL_RATE floor is applied. Because the floor is
		// applied last, it wins if it is above the cap.
		degrees_of_fouled = offence_param - deffence_param + m_LastPassBonus;
		
		int fouled_rand_max = MatchConstantDataManager.Get("MAX_FAUL_RATE").intValue;
		if (degrees_of_fouled > fouled_rand_max)
		{
			degrees_of_fouled = fouled_rand_max;
		}
		fouled_rand_max = MatchConstantDataManager.Get("MIN_FAUL_RATE").intValue;
		if (degrees_of_fouled < fouled_rand_max)
		{
			degrees_of_fouled = fouled_rand_max;
		}
		
		// The clamped degree acts as a threshold against a roll from RandomEx.Range(0, 100); a
		// higher degree means a foul is more likely.
		int rand_value = RandomEx.Range(0, 100);

		// ファウル
		if (rand_value < degrees_of_fouled)
		{
			// キーパーとの勝負ではないパターンは、ファウル時に詰め込んだスキル情報(hoge_keeper以降のスキル情報)をクリアとく
			// これをしないと、FK登録したのにシーン演出でスキルが回収されないケースが起きてしまう
			if (finish_pattern_id == 201 || finish_pattern_id == 202)
            {
				m_SkillEmitData          = new SkillEmittersData[22];
				m_SkillEmitPosData       = new SkillEmitPositionsData[22];
				m_SkillEmitMemberIDArray = new int[22];
				m_SkillEmitSkillIDArray  = new int[22];
			}
			else
			{
				createRootSceneEmitSkillLog();
			}
			m_isFouled = true;
			
			m_PlayerSelections[attack_step] = player_selections;
			
			// The current shooter and last passer are preserved in the before-foul fields, and
			// then the live fields are zeroed so the set piece can record new ones.
			m_ChanceResultLog.m_ShooterBeforeFoul = m_ShooterID;
			m_ChanceResultLog.m_Shooter = 0;
			m_ChanceResultLog.m_LastPassBeforeFoul = m_LastPasserID;
			m_ChanceResultLog.m_LastPasser = 0;
			
			// Each list is moved by reference into its foul field and replaced with a new empty
			// list, so entries added later do not leak into the foul record.
			m_ChanceResultLog.m_OffencePlayerInFoul = m_ChanceResultLog.m_OffencePlayer;
			m_ChanceResultLog.m_OffencePlayer = new System.Collections.Generic.List<int>();
			
			m_ChanceResultLog.m_DefencePlayerInFoul = m_ChanceResultLog.m_DefencePlayer;
			m_ChanceResultLog.m_DefencePlayer = new System.Collections.Generic.List<int>();
			
			m_ChanceResultLog.m_GroupOffencePlayerInFoul = m_ChanceResultLog.m_GroupOffencePlayer;
			m_ChanceResultLog.m_GroupOffencePlayer = new System.Collections.Generic.List<int>();
			
			m_ChanceResultLog.m_GroupDefencePlayerInFoul = m_ChanceResultLog.m_GroupDefencePlayer;
			m_ChanceResultLog.m_GroupDefencePlayer = new System.Collections.Generic.List<int>();
			
			// The defence player selected for this step is recorded as the one who fouled, in the
			// PK field or the FK field depending on the shot type.
			if(shot_type == ShotType.PK)
                m_ChanceResultLog.m_PKFoul = defence_player.mMemberID;
			else
                m_ChanceResultLog.m_FKFoul = defence_player.mMemberID;
			
			m_ChanceResultLog.m_ShooterOpponent = 0;
			
			m_PlayerSelections[attack_step] = player_selections;
			
			// ラストパスはOFF
			m_LastPassBonus = 0;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Chooses players for the selection rows and fills attacker and defender only when they are
	/// still null, so the first non-zero pick on each side wins. A field-player row in an IncludeGK
	/// scene is paired with that scene's goalkeeper row when one exists.
	/// </summary>
	private void getRolePlayer(FinishPatternPlayerSelection[] player_selections, ref Player attacker, ref Player defender)
	{
		foreach(FinishPatternPlayerSelection ps in player_selections)
		{
			if ( ps == null )
				continue;
		
			int id = 0;
			if (ps.scene_type == (int)FinishPatternPlayerSelection.SceneType.IncludeGK && ps.player_type == (int)FinishPatternPlayerSelection.PlayerType.FieldPlayer)
			{
				FinishPatternPlayerSelection gk_ps = null;
				
				// If several goalkeeper rows match, the last one is used.
				for(int i = 0; i < player_selections.Length; i++)
				{
					if (player_selections[i] != null && player_selections[i].scene_type == (int)FinishPatternPlayerSelection.SceneType.IncludeGK && player_selections[i].player_type == (int)FinishPatternPlayerSelection.PlayerType.GoalKeeper)
					{
						gk_ps = player_selections[i];
					}
				}
				
				if (gk_ps == null)
				{
					// GK選手を考慮しない
					id = selectGroup1(ps, true);
				}
				else
				{
					id = selectFieldAndGK(ps, gk_ps, true);
				}
			}
			else
			{
				// GK選手を考慮しない
				id = selectGroup1(ps, true);
			}
			
			// A selection that returns ID 0 leaves the side unchanged, so the caller may still get
			// null for that side.
			if ( id != 0 )
			{
				if (isOffencePlayerSelection(ps) == true)
				{
					if (attacker == null)
					{
						attacker = GetPlayerData(id);
					}
				}
				else
				{
					if (defender == null)
					{
						defender = GetPlayerData(id);
					}
				}
			}
		}

	}
	
	/// <summary>
	/// Records a goal for the side on the ball, or does nothing when the ID is 0. The shooter pays
	/// a stamina cost and their personal score increases, and the new team score minus one indexes
	/// the goal-time and scorer arrays. For example, the first goal writes index 0.
	/// </summary>
	public void Goal(int final_shooter_member_id)
	{
		if ( final_shooter_member_id != 0 )
		{
			// While the keeper is unbreakable, the Unbreakable skill slot is cleared once a goal
			// is scored.
			if (true == m_isKeeperUnbreakable)
			{
				m_SkillEmitData[(int)SkillEmitStep.Unbreakable] = null;
				m_SkillEmitPosData[(int)SkillEmitStep.Unbreakable] = null;
				m_SkillEmitMemberIDArray[(int)SkillEmitStep.Unbreakable] = 0;
				m_SkillEmitSkillIDArray[(int)SkillEmitStep.Unbreakable] = 0;
			}
			
			Player shooter = GetPlayerData(final_shooter_member_id);

			reducePlayerEnergy(shooter);

			shooter.mScore ++;
			if(m_IsPlayerTeamOffence)
			{
				GameResult.mPlayerTeamScore ++;
                GameResult.mPlayerTeamGoalTimes[GameResult.mPlayerTeamScore - 1] = m_WhenItHappend;
                GameResult.mPlayerTeamScorerIDs[GameResult.mPlayerTeamScore - 1] = shooter.mMemberID;
                GameResult.mPlayerTeamScorerFootballerIDs.Add(shooter.m_OwnedFootballerID);
			}
			else
			{
				GameResult.mOpposingTeamScore ++;
                GameResult.mOpposingTeamGoalTimes[GameResult.mOpposingTeamScore - 1] = m_WhenItHappend;
                GameResult.mOpposingTeamScorerIDs[GameResult.mOpposingTeamScore - 1] = shooter.mMemberID;
                GameResult.mOpposingTeamScorerFootballerIDs.Add(shooter.m_OwnedFootballerID);
			}
		}

	}

	/// <summary>
	/// Null is ignored; any Player that is not a FieldPlayer is cast to GoalKeeper.
	/// </summary>
	private void reducePlayerEnergy(Player player)
	{
		if ( player != null )
		{
			if (player is FieldPlayer)
			{
				reduceFieldPlayerEnergy((FieldPlayer)player);
			}
			else
			{
				reduceGoalKeeperEnergy((GoalKeeper)player);
			}
		}
	}
	
	// 平常時
	private void reduceFieldPlayerEnergy(FieldPlayer player)
    {
		if ( player != null )
		{
			int subtract = 0;

			// Example: mTotal 300 with stamina 50 subtracts (300-50)/50 = 5 by integer division. A
			// stamina of 0 or less subtracts nothing.
			int stamina = player.Stamina + player.mStaminaBonus;
			
			if (stamina > 0)
			{
				subtract = (player.mTotal - stamina) / stamina;
				
			}
			
			player.mEnergy -= subtract;
			
			// Energy never drops below 1, so the energy ratio used in scoring stays positive.
			if (player.mEnergy < 1.0f)
			{
				player.mEnergy = 1.0f;
			}
		}
    }
    
    // GKのスタミナは総合パラメータを仮想スタミナで割ったもの
    private void reduceGoalKeeperEnergy(GoalKeeper keeper)
    {
	    if ( keeper != null )
	    {
			// Example: Total 400 with GK_VIRTUAL_STAMINA 100 subtracts 400*2/100 = 8; the division
			// is an integer division.
			int subtract = keeper.Total * 2 / MatchConstantDataManager.Get("GK_VIRTUAL_STAMINA").intValue;
			
			keeper.mEnergy -= subtract;
			
			if (keeper.mEnergy < 1.0f)
			{
				keeper.mEnergy = 1.0f;
			}
		}
	}
	
	// スキル効果によりダメージを与えられたら、スキルに記載されたダメージを与える
	private void damageBySkill(Player player)
	{
		if (player is FieldPlayer)
		{
			damageBySkill((FieldPlayer)player);
		}
		else
		{
			keeperDamageBySkill((GoalKeeper)player);
		}
	}
	
	// 現在は計算式が不明なため、一律で数値に基づいたダメージを与えている
	private void damageBySkill(FieldPlayer player)
	{
		// A flat DAMAGE_BY_SKILLS amount is taken, and energy is floored at 1 as in the stamina
		// paths.
		player.mEnergy -= MatchConstantDataManager.Get("DAMAGE_BY_SKILLS").intValue;
		
		if (player.mEnergy < 1.0f)
		{
			player.mEnergy = 1.0f;
		}
	}
	
	// 現在は計算式が不明なため、一律で数値に基づいたダメージを与えている
	private void keeperDamageBySkill(GoalKeeper keeper)
	{
		keeper.mEnergy -= MatchConstantDataManager.Get("DAMAGE_BY_SKILLS").intValue;
		
		if (keeper.mEnergy < 1.0f)
		{
			keeper.mEnergy = 1.0f;
		}
	}
	
	// シュートに成功した選手の能力と、シュートを受けたキーパーの耐久力を勝負させて、その結果を基にキーパーのスタミナを減少させる
	private void breakTheKeeper(int shooter_member_id)
	{
		if(true == m_isKeeperUnbreakable)
		{
			// キーパーにダメージを与える予定がないなら、何もしないで終了
			return;
		}
		
		GoalKeeper the_keeper = GetGoalKeeperData(m_TheGoalKeeperID);
		Player     the_shooter = GetPlayerData(shooter_member_id);

		int shooter_param = 0;
		// A field-player shooter uses shot power plus bonus; a goalkeeper shooter uses toughness
		// plus bonus.
		if (the_shooter is FieldPlayer)
		{
			FieldPlayer fp_shooter = GetFieldPlayerData(shooter_member_id);
			shooter_param = fp_shooter.ShotPower + fp_shooter.mShotBonus;
		}
		else
		{
			GoalKeeper gk_shooter = GetGoalKeeperData(shooter_member_id);
			shooter_param = gk_shooter.Toughness + gk_shooter.mToughnessBonus;
		}

		// Example: keeper Toughness 70 against shooter power 80 gives -10, and the band containing
		// -10 sets the damage_min to damage_max range.
		int result_param = the_keeper.Toughness - shooter_param;

		KeeperShotDamageLevelsData keeper_damage_data = KeeperShotDamageLevelsDataManager.GetDataFromRange(result_param);

		the_keeper.mEnergy -= RandomEx.Range(keeper_damage_data.damage_min, keeper_damage_data.damage_max);
		
		if (the_keeper.mEnergy < 1.0f)
		{
			the_keeper.mEnergy = 1.0f;
		}
	}

	/// <summary>
	/// Dispatches to the field or keeper formula; any non-FieldPlayer is cast to GoalKeeper.
	/// </summary>
	private int calculatePlayerParam(Player player, FinishPatternPlayerSelection player_selection)
	{
		if (player is FieldPlayer)
		{
			return calculateFiledPlayerParam((FieldPlayer)player, player_selection);
		}
		return calculateGoalKeeperParam((GoalKeeper)player, player_selection);

	}

	[System.Diagnostics.ConditionalAttribute("BUILD_TARGET_DEBUG")]
	[System.Diagnostics.ConditionalAttribute("BUILD_TARGET_DEBUG_OPT")]
	private void calculateFieldPlayerParamDebugOutput(FieldPlayer player, FinishPatternPlayerSelection player_selection)
	{
		string debug_str = "CalculateFiledPlayerParam  ### ";
		
		if (player_selection.ability_finish != 0.0f)
			debug_str += " ability_finish  " + player.Agility.ToString() + " * " + player_selection.ability_finish.ToString();
		
		if (player_selection.ability_heading != 0.0f)
			debug_str += " ability_heading  " + player.Header.ToString() + " * " + player_selection.ability_heading.ToString();
		
		if (player_selection.ability_control != 0.0f)
			debug_str += " ability_control  " + player.Control.ToString() + " * " + player_selection.ability_control.ToString();
		
		if (player_selection.ability_assist != 0.0f)
			debug_str += "ability_assist  " + player.Assist.ToString() + " * " + player_selection.ability_assist.ToString();
		
		if (player_selection.ability_vision != 0.0f)
			debug_str += " ability_vision  " + player.Vision.ToString() + " * " + player_selection.ability_vision.ToString();
		
		if (player_selection.ability_defense != 0.0f)
			debug_str += " ability_deffense  " + player.Defense.ToString() + " * " + player_selection.ability_defense.ToString();
		
		if (player_selection.ability_tackle != 0.0f)
			debug_str += " ability_tackle  " + player.Tackle.ToString() + " * " + player_selection.ability_tackle.ToString();
		
		if (player_selection.ability_kick_power != 0.0f)
			debug_str += " ability_kick_power  " + player.ShotPower.ToString() + " * " + player_selection.ability_kick_power.ToString();
		
		if (player_selection.ability_kick_accuracy != 0.0f)
			debug_str += " ability_kick_accuracy  " + player.ShotAccuracy.ToString() + " * " + player_selection.ability_kick_accuracy.ToString();
		
		if (player_selection.ability_speed != 0.0f)
			debug_str += " ability_speed  " + player.Speed.ToString() + " * " + player_selection.ability_speed.ToString();
		
		if (player_selection.ability_toughness != 0.0f)
			debug_str += " ability_toughness  " + player.Toughness.ToString() + " * " + player_selection.ability_toughness.ToString();
		
		if (player_selection.ability_stamina != 0.0f)
			debug_str += " ability_stamina  " + player.Stamina.ToString() + " * " + player_selection.ability_stamina.ToString();
		
		if (player_selection.talent_mental_toughness != 0.0f)
			debug_str += " talent_mental_toughness  " + player.mMental.ToString() + " * " + player_selection.talent_mental_toughness.ToString();
	}

	/// <summary>
	/// Sums each ability times its selection weight, skipping weights of 0. Each term is truncated
	/// to int separately, and a mental term and the calculateMentalToughness bonus are added. The
	/// whole sum is scaled by remaining energy when energy_flag is set.
	/// </summary>
	private int calculateFiledPlayerParam(FieldPlayer player, FinishPatternPlayerSelection player_selection)
	{
		int result = 0;
		
		// finish_pattern_sel_dataベースのfinish_pattern計算式追加
		if (player_selection.ability_finish != 0.0f)
		{
			// Example: Agility 60 plus bonus 5 with weight 1.5 adds (int)97.5 = 97.
			result += (int)((player.Agility + player.mAgilityBonus) * player_selection.ability_finish);
		}
		
		if (player_selection.ability_heading != 0.0f)
		{
			result += (int)((player.Header + player.mHeaderBonus) * player_selection.ability_heading);
		}
		
		if (player_selection.ability_control != 0.0f)
		{
			result += (int)((player.Control + player.mControlBonus) * player_selection.ability_control);
		}
		
		if (player_selection.ability_assist != 0.0f)
		{
			result += (int)((player.Assist + player.mAssistBonus) * player_selection.ability_assist);
		}
		
		if (player_selection.ability_vision != 0.0f)
		{
			result += (int)((player.Vision + player.mVisionBonus) * player_selection.ability_vision);
		}
		
		if (player_selection.ability_defense != 0.0f)
		{
			result += (int)((player.Defense + player.mDefenseBonus) * player_selection.ability_defense);
		}
		
		if (player_selection.ability_tackle != 0.0f)
		{
			result += (int)((player.Tackle + player.mTackleBonus) * player_selection.ability_tackle);
		}
		
		if (player_selection.ability_kick_power != 0.0f)
		{
			result += (int)((player.ShotPower + player.mShotBonus) * player_selection.ability_kick_power);
		}
		
		if (player_selection.ability_kick_accuracy != 0.0f)
		{
			result += (int)((player.ShotAccuracy + player.mShotAccuracyBonus) * player_selection.ability_kick_accuracy);
		}
		
		if (player_selection.ability_speed != 0.0f)
		{
			result += (int)((player.Speed + player.mSpeedBonus) * player_selection.ability_speed);
		}
		
		if (player_selection.ability_toughness != 0.0f)
		{
			result += (int)((player.Toughness + player.mToughnessBonus) * player_selection.ability_toughness);
		}
		
		if (player_selection.ability_stamina != 0.0f)
		{
			result += (int)((player.Stamina + player.mStaminaBonus) * player_selection.ability_stamina);
		}
		
		if (player_selection.talent_mental_toughness != 0.0f)
		{
			result += (int)(player.mMental * MatchConstantDataManager.GetConstantData("MENTAL_TOUGHNESS_RATIO").floatValue * player_selection.talent_mental_toughness);
		}
		
		// 「仲良し」を計算する
		result += this.calculateMentalToughness(player.mMental, player.mHisTeam);
		
		// エネルギーフラグON
		if (player_selection.energy_flag != 0)
		{
			// Example: a sum of 200 at energy 50 out of a maximum of 100 becomes 100, so tired
			// players score lower.
			result = (int)(result * (player.mEnergy / player.mMaxEnergy));
		}
		
		return result;
	}
	
	/// <summary>
	/// Same scheme as the field formula, using keeper abilities: saving, jump, positioning,
	/// reaction and toughness, plus the mental terms and the optional energy scaling.
	/// </summary>
	private int calculateGoalKeeperParam(GoalKeeper keeper, FinishPatternPlayerSelection player_selection)
	{
		int total = 0;
		
		// finish_pattern_sel_dataベースのfinish_pattern計算式追加
		if (player_selection.ability_saving != 0.0f)
		{
			total += (int)((keeper.Saving + keeper.mSavingBonus) * player_selection.ability_saving);
		}
		
		if (player_selection.ability_jump != 0.0f)
		{
			total += (int)((keeper.Jump + keeper.mJumpBonus) * player_selection.ability_jump);
		}
		
		if (player_selection.ability_positioning != 0.0f)
		{
			total += (int)((keeper.Positioning + keeper.mPositioningBonus) * player_selection.ability_positioning);
		}
		
		if (player_selection.ability_reaction != 0.0f)
		{
			total += (int)((keeper.Reaction + keeper.mReactionBonus) * player_selection.ability_reaction);
		}
		
		if (player_selection.ability_toughness != 0.0f)
		{
			total += (int)((keeper.Toughness + keeper.mToughnessBonus) * player_selection.ability_toughness);
		}
		
		if (player_selection.talent_mental_toughness != 0.0f)
		{
			total += (int)(keeper.mMental * MatchConstantDataManager.GetConstantData("MENTAL_TOUGHNESS_RATIO").floatValue * player_selection.talent_mental_toughness);
		}
		
		// 「仲良し」を計算する
		total += this.calculateMentalToughness(keeper.mMental, keeper.mHisTeam);
		
		// エネルギーフラグON
		if (player_selection.energy_flag != 0)
		{
			// Keeper energy falls through reduceGoalKeeperEnergy and skill damage, so a worn
			// keeper scores lower when the row sets energy_flag.
			total = (int)(total * (keeper.mEnergy / keeper.mMaxEnergy));
		}
		
		return total;
	}
}
