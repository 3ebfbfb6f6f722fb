//----------------------------------------------------------------------------
/*!
\file Assets/Scene/CutScene/Scripts/SkillEffect.cs
\brief SkillEffect.cs

\version 1.4.0
\date   2013/10/08
*/
//----------------------------------------------------------------------------

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// スキルエフェクト
public class SkillEffect : SkillTriggerBase {
	/// <summary>
	/// Resource folder prefix; each prefab name below is appended to it and loaded with
	/// Resources.Load.
	/// </summary>
	static readonly string m_EffectPrefabPath = "Scene/CutScene/Prefab/";
	
	/// <summary>
	/// Indexed by the bit position in a body-effect bitmask, so index 0 answers bit value 1 and
	/// index 3 bit value 8; the Opposing array must keep the same order.
	/// </summary>
	static readonly string[] PLAYER_BODY_EFFECT_PREFAB_NAMES = new string[]{
		"Skill Effect Emitter BodyA (Player)",
		"Skill Effect Emitter BodyB (Player)",
		"Skill Effect Emitter BodyC (Player)",
		"Skill Effect Emitter BodyD (Player)",
	};
	
	/// <summary>
	/// Indexed by the ball effect value minus 1, so a value of 1 selects the only entry.
	/// </summary>
	static readonly string[] PLAYER_BALL_EFFECT_PREFAB_NAMES = new string[]{
		"Skill Effect Emitter Ball (Player)",
	};
	
	static readonly string[] OPPONENT_BODY_EFFECT_NAMES = new string[]{
		"Skill Effect Emitter BodyA (Opposing)",
		"Skill Effect Emitter BodyB (Opposing)",
		"Skill Effect Emitter BodyC (Opposing)",
		"Skill Effect Emitter BodyD (Opposing)",
	};
	
	static readonly string[] OPPONENT_BALL_EFFECT_NAMES = new string[]{
		"Skill Effect Emitter Ball (Opposing)",
	};
	
	/// <summary>
	/// The order must match EFFECT_SE_LIST, which is indexed by (int)SeType; Max only marks the
	/// count.
	/// </summary>
	enum SeType{
		Afterimage,
		Particle,
		Aura,
		Max,
	}
	static readonly Sound.SE[] EFFECT_SE_LIST = new Sound.SE[]{
		Sound.SE.ID_029,
		Sound.SE.ID_030,
		Sound.SE.ID_031,
	};
	/// <summary>
	/// One row per body effect index, listing the sound types that effect queues when it is
	/// spawned.
	/// </summary>
	static readonly SeType[][] PLAY_SE_TYPE = new SeType[][]{
		new SeType[]{SeType.Aura, SeType.Particle},	// 残像
		new SeType[]{SeType.Aura},					// パーティクル
		new SeType[]{SeType.Afterimage},
		new SeType[]{SeType.Aura, SeType.Particle},
	};
	
	/// <summary>
	/// Body effect index that is parented straight to the player instead of having its parts moved
	/// to the chest by setEffectTransForm.
	/// </summary>
	private static int	SKILL_BODY_EFFECT_TYPE = 3;	// アバターの部位で色が違うのは胴体のみ、エフェクトの指定
	private static int	INTERCEPT_EFFECT_NUM = 4;	// インターセプトは4種類のエフェクトを同時に使用する

	// エフェクトの色
	public Color gizmoColor = new Color(1, 560f / 255f, 210f / 255f, 0.2f);
	
	// エフェクトはターゲットの子にするフラグ
	public bool isChildOfTarget = false;

	// スタートまでに待機する秒数
	public float waitTime = 0f;

	// エフェクトの持続時間
	public float duration = 0;

	/// <summary>
	/// Debug bitmask used by DebugSkillEmitter in place of emit data, with the same bit meaning as
	/// effect_player.
	/// </summary>
	public int	e_debugPlayerSkillID = -1;
	public int	e_debugBallSkillID = -1;
	public bool e_DebugSkillEmition = false;
	/// <summary>
	/// Read in Start from the position data for this cut scene and object name; it stays 0 when
	/// none is found and is mapped to an attack step before success rates are updated.
	/// </summary>
	private int m_skillEmitStep = 0;
	/// <summary>
	/// In DebugSkillEmitter, also clears the shooter's skill effects when the shot failed.
	/// </summary>
	public bool e_IsShooterSkillDestroy = false;

	void Start ()
	{
		base.Start();
		// For each emit entry that names a move trigger, the object with that name is found and
		// switched once at start; a missing object or component is ignored.
		if(null != m_skillEmitData) {
			foreach(SkillEmittersData it in m_skillEmitData) {
				if(null != it.prop_move_trigger) {
					GameObject taeget = GameObject.Find(it.prop_move_trigger);
					if(null != taeget) {
						MoveTriggerSwitcher comp = taeget.GetComponent<MoveTriggerSwitcher>();
						if(null != comp) {
							comp.SwitchMoveTrigger();
						}else{
						}
					}else{
					}
					
				}
			}
		}
		// Looked up by cut scene ID and this object's name, so the object name must match the
		// data.
		SkillEmitPositionsData SkillEmitPositionsData = SkillEmitPositionsDataManager.GetSkillEmitPositionsData(m_cutScene.GetCutSceneID(), this.gameObject.name);
		if(null != SkillEmitPositionsData){
			m_skillEmitStep = SkillEmitPositionsData.skill_emit_step;
		}
	}

	/*
	 * エフェクトの吐き出し管理
	 */
	IEnumerator OnTriggerEnter(Collider target){
		// While the scene is being skipped, a hit is ignored and no effect is spawned.
		if(SceneSkipButton.pushed) {
			yield break;
		}
		// Only stores the hit object and starts the wait; FixedUpdate spawns the effects once the
		// wait ends, and a later hit replaces the stored target.
		m_targetObj = target.gameObject;
		
		// start waiting
		m_waitStart = true;

		yield return true;
	}

	/*
	 * プレイヤーの特定箇所に残像、パーティクルのエフェクトを発生させる
	 * @param target 付けるターゲット
	 * @param type 残像、パーティクルのどちらか
	 */
	void InstantiatePlayerSkillEffect(GameObject target, int id)
	{
		string prefab_path = m_EffectPrefabPath;
		// The prefab side follows the target's team: the player's team gets the (Player) prefab,
		// any other team the (Opposing) one.
		if(target.GetComponent<Player>().mHisTeam == m_cutScene.playerTeam)
		{
			prefab_path += PLAYER_BODY_EFFECT_PREFAB_NAMES[id];
		}
		else
		{
			prefab_path += OPPONENT_BODY_EFFECT_NAMES[id];
		}
		
		// Spawned at the target's position with no rotation. When isChildOfTarget is false it
		// stays unparented and keeps the prefab's own duration.
		GameObject eft = Instantiate(Resources.Load(prefab_path), target.gameObject.transform.position, Quaternion.identity) as GameObject;
		if(eft != null && isChildOfTarget) 
		{
			if(id == SKILL_BODY_EFFECT_TYPE) //インターセプトスキル
			{
				eft.transform.parent = target.gameObject.transform; //目の辺りは特別なのでプレイヤーに直接させ
			}
			else
			{
				setEffectTransForm(target, eft);
			}
			eft.GetComponent<EffectEmitter>().duration = duration;
		}
	}
	
	/// <summary>
	/// Mirrors InstatiateSkillEffect, but takes body and ball effects from the debug fields instead
	/// of m_skillEmitData.
	/// </summary>
	void DebugSkillEmitter()
	{
		if(SceneSkipButton.pushed) {
			return;
		}
		
		Player targetPlayer = m_targetObj.gameObject.GetComponent<Player>(); //当たったプレイヤー
		bool is_attack = targetPlayer.mHisTeam == m_cutScene.team; // 敵の攻撃かどうか
		int att_step = 0;
		if(this.gameObject.layer == 9 && m_cutScene.theResult.m_LevelOfSuccess == FinishPattern.Result.ShotSaved) {
			destroyShooterSkill();
		}
		if(e_IsShooterSkillDestroy && m_cutScene.theResult.m_LevelOfSuccess == FinishPattern.Result.ShotFailed) {
			destroyShooterSkill();
		}
		//残像
		List<SeType> effect_se = new List<SeType>();
		// Each set bit below SKILL_EFFEMIT_MAX spawns that body effect and queues its sound row. A
		// defender with no debug body effect still gets the defence success rate update, once per
		// attack step.
		if(e_debugPlayerSkillID > 0) {
			for(int i=0; i<(int)SKILL_EFFECT_TYPE.SKILL_EFFEMIT_MAX; ++i) {
				if( ((1 << i) & e_debugPlayerSkillID) > 0 ) {
					InstantiatePlayerSkillEffect(m_targetObj.gameObject, i);
					effect_se.AddRange(PLAY_SE_TYPE[i]);
				}
			}
		} else if(!is_attack) {
			att_step = FinishPattern.GetAttackStepFromDefenseSkillEmitStep(m_skillEmitStep);
			if(!m_cutScene.theResult.m_SuccessRateLog[att_step].m_IsEmitDefenseSkill) {
				m_cutScene.UpdateSuccessRate(FinishPattern.SuccessRateType.DEFENSE_PARAM, att_step);
			}
		}
		//ボールスキルエフェクト
		if(e_debugBallSkillID > 0) {
			bool isPlayer = false;
			bool eftIsPlayer = false;
			string prefab_path = m_EffectPrefabPath;
			if(m_targetObj.GetComponent<Player>().mHisTeam == m_cutScene.playerTeam)
			{
				prefab_path += PLAYER_BALL_EFFECT_PREFAB_NAMES[e_debugBallSkillID-1];
				isPlayer = true;
			}
			else
			{
				prefab_path += OPPONENT_BALL_EFFECT_NAMES[e_debugBallSkillID-1];
			}
			GameObject ballEft = m_cutScene.GetBallEffect();
			if(null != ballEft && ballEft.name.IndexOf("Player") != -1) {
				eftIsPlayer = true;
			}
			if(ballEft == null || isPlayer != eftIsPlayer) {
				m_cutScene.DestroyBallEffect();
				GameObject eft = Instantiate(Resources.Load(prefab_path), m_cutScene.theBall.transform.position,
					                         Quaternion.identity) as GameObject;
				if(eft != null)
				{
					eft.GetComponent<EffectEmitter>().duration = duration;
					
					BallEffectController bEftCntl = eft.GetComponent<BallEffectController>();
					bEftCntl.m_Ball = m_cutScene.theBall.transform;
					bEftCntl.m_IsOffenceSkill = m_cutScene.team == targetPlayer.mHisTeam;
					m_cutScene.SetBallEffectObj(eft);
				}
			}else{
				GameObject eft = m_cutScene.GetBallEffect();
				if(null != eft) {
					eft.GetComponent<EffectEmitter>().Extend(duration);
				}
			}
		}
		// The attack side uses the offence step mapping and the defence side the defence one.
		if(e_DebugSkillEmition) {
			if(is_attack) {
				att_step = FinishPattern.GetAttackStepFromOffenseSkillEmitStep(m_skillEmitStep);
				m_cutScene.UpdateSuccessRate(FinishPattern.SuccessRateType.ATTACK_SKILL, att_step);
			} else {
				att_step = FinishPattern.GetAttackStepFromDefenseSkillEmitStep(m_skillEmitStep);
				m_cutScene.UpdateSuccessRate(FinishPattern.SuccessRateType.DEFENSE_PARAM, att_step);
			}
				
		}

		// SE
		effect_se = effect_se.Distinct().ToList();
		foreach(SeType se in effect_se) {
			Sound sound = Sound.GetInstance();
			Sound.Play(EFFECT_SE_LIST[(int)se]);
		}
	}
	
	void OnDrawGizmos()
	{
		// Needs a BoxCollider on this object; the cube is drawn at the collider's size,
		// axis-aligned in world space.
		Vector3 size = this.gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(this.transform.position, size);
	}
	
	/**
	 * target(壁にぶつかったプレイヤー)に向いてエフェクトを出すようにする
	 * effectには残像が入る(元のスクリプトから持ってきたため)
	 */
	void setEffectTransForm(GameObject target, GameObject effect){
		// Glow and twinkle parts are looked up at the top of the effect first, then under "Hit/".
		// They are moved to the chest only when both the chest and the first glow are found. The
		// effect is parented to the target either way, and Unity keeps the world positions set
		// before parenting.
		Transform chest = target.gameObject.transform.Find("PlayerAvatar/root/Upperbody/chest");	//体の前の位置
		if(chest != null) {
			Transform glow = effect.gameObject.transform.Find("Hit Glow 01");	//体に沿って現れるエフェクト
			Transform glow2 =  effect.gameObject.transform.Find("Hit Glow 02");	//体に沿って現れるエフェクト
			Transform glow3 =  effect.gameObject.transform.Find("Hit Glow 03");	//体に沿って現れるエフェクト
			Transform glow4 =  effect.gameObject.transform.Find("Hit Glow 04");	//体に沿って現れるエフェクト
			Transform twinkle =  effect.gameObject.transform.Find("Hit Twinkle");	//体に沿って現れるチカチカエフェクト
			if(glow == null) {
				glow = effect.gameObject.transform.Find("Hit/Hit Glow 01");
			}
			if(glow2 == null) {
				glow2 = effect.gameObject.transform.Find("Hit/Hit Glow 02");
			}
			if(glow3 == null) {
				glow3 = effect.gameObject.transform.Find("Hit/Hit Glow 03");
			}
			if(glow4 == null) {
				glow4 = effect.gameObject.transform.Find("Hit/Hit Glow 04");
			}
			if(twinkle == null) {
				twinkle = effect.gameObject.transform.Find("Hit/Hit Twinkle");
			}
			if(glow != null) {
				if(glow != null) {
					glow.transform.position = chest.position;
				}
				if(glow2 != null) {
					glow2.transform.position = chest.position;
				}
				if(glow3 != null) {
					glow3.transform.position = chest.position;
				}
				if(glow4 != null) {
					glow4.transform.position = chest.position;
				}
				if(twinkle != null) {
					twinkle.transform.position = chest.position;
				}
			}
		}
		effect.transform.parent = target.gameObject.transform;
	}
	
	private void destroyShooterSkill()
	{ // シュート止られたら、オフェンスのスキルエフェクトを止める
			// Removes every EffectEmitter under the shooter, whichever side spawned it, while the
			// ball effect goes only when it is marked as an offence skill.
			EffectEmitter[] shooterEft = m_cutScene.shooter.GetComponentsInChildren<EffectEmitter>();
			if(shooterEft != null)
			{
				for(int i = 0; i < shooterEft.Length; i++)
					Destroy(shooterEft[i].gameObject);
			}
			
			GameObject ballEft = m_cutScene.GetBallEffect();
			if(ballEft != null)
			{
				if(ballEft.GetComponent<BallEffectController>().m_IsOffenceSkill)
				{
					m_cutScene.DestroyBallEffect();
				}
			}
	}
	
	void FixedUpdate()
	{
		// Time advances in fixed steps. With waitTime 0 the effects spawn on the first FixedUpdate
		// after the hit; m_useBranchWait swaps in e_BranchWaitTime as the threshold.
		if(m_waitStart)
		{
			m_nowWaitTime += Time.fixedDeltaTime;
			
			bool isWaitEnd = false;
			
			if(!m_useBranchWait)
			{
				if(m_nowWaitTime >= waitTime )
				{
					isWaitEnd = true;
				}
			}
			else
			{
				if(m_nowWaitTime >= e_BranchWaitTime )
				{
					isWaitEnd = true;
				}
			}
			
			if(isWaitEnd)
			{
				// Cleared before spawning so that one hit spawns its effects once.
				m_waitStart = false;
				InstatiateSkillEffect();
			}
		}
	}
	
	private void InstatiateSkillEffect()
	{
		// Same cleanup as destroyShooterSkill, for triggers on layer 9 when the shot is saved.
		if(this.gameObject.layer == 9 && m_cutScene.theResult.m_LevelOfSuccess == FinishPattern.Result.ShotSaved) {
			EffectEmitter[] shooterEft = m_cutScene.shooter.GetComponentsInChildren<EffectEmitter>();
			if(shooterEft != null)
			{
				for(int i = 0; i < shooterEft.Length; i++)
					Destroy(shooterEft[i].gameObject);
			}
			
			GameObject ballEft = m_cutScene.GetBallEffect();
			if(ballEft != null)
			{
				if(ballEft.GetComponent<BallEffectController>().m_IsOffenceSkill)
				{
					m_cutScene.DestroyBallEffect();
				}
			}
		}
		Player targetPlayer = m_targetObj.GetComponent<Player>(); //当たったプレイヤー
		// is_attack is true when the hit player belongs to m_cutScene.team.
		bool is_attack = targetPlayer.mHisTeam == m_cutScene.team; // 敵の攻撃かどうか
		int att_step = 0;
		// With no emit data, a defender hit still updates the defence success rate once per attack
		// step, guarded by m_IsEmitDefenseSkill. This runs even while the scene is being skipped,
		// because the skip check comes after it.
		if(m_skillEmitData.Count == 0)
		{
			if(!is_attack)
			{
				att_step = FinishPattern.GetAttackStepFromDefenseSkillEmitStep(m_skillEmitStep);
				if(!m_cutScene.theResult.m_SuccessRateLog[att_step].m_IsEmitDefenseSkill)
				{
					m_cutScene.UpdateSuccessRate(FinishPattern.SuccessRateType.DEFENSE_PARAM, att_step);
				}
			}
			return;
		}
			
		if(SceneSkipButton.pushed) {
			return;
		}

		// Every hit with emit data updates the success rate once before any effect is spawned.
		if(is_attack) {
			att_step = FinishPattern.GetAttackStepFromOffenseSkillEmitStep(m_skillEmitStep);
			m_cutScene.UpdateSuccessRate(FinishPattern.SuccessRateType.ATTACK_SKILL, att_step);
		} else {
			att_step = FinishPattern.GetAttackStepFromDefenseSkillEmitStep(m_skillEmitStep);
			m_cutScene.UpdateSuccessRate(FinishPattern.SuccessRateType.DEFENSE_PARAM, att_step);
		}

		List<SeType> effect_se = new List<SeType>();
		foreach(SkillEmittersData skillEmitData in m_skillEmitData)
		{
			//残像
			if(skillEmitData.effect_player > 0)
			{
				for(int i=0; i<(int)SKILL_EFFECT_TYPE.SKILL_EFFEMIT_MAX; ++i)
				{
					// Each set bit spawns one body effect. For example, 3 has bits 0 and 1 set, so
					// when SKILL_EFFEMIT_MAX exceeds 1 it spawns effects 0 and 1 and queues Aura,
					// Particle and Aura.
					if( ((1 << i) & skillEmitData.effect_player) > 0 )
					{
						InstantiatePlayerSkillEffect(m_targetObj, i);
						effect_se.AddRange(PLAY_SE_TYPE[i]);
					}
				}
			}

			//ボールスキルエフェクト
			if(skillEmitData.effect_ball > 0)
			{
				bool isPlayer = false;
				bool eftIsPlayer = false;
				string prefab_path = m_EffectPrefabPath;
				if(m_targetObj.GetComponent<Player>().mHisTeam == m_cutScene.playerTeam)
				{
					prefab_path += PLAYER_BALL_EFFECT_PREFAB_NAMES[skillEmitData.effect_ball-1];
					isPlayer = true;
				}
				else
				{
					prefab_path += OPPONENT_BALL_EFFECT_NAMES[skillEmitData.effect_ball-1];
				}
				GameObject ballEft = m_cutScene.GetBallEffect();
				// An existing ball effect counts as the player's when its name contains "Player".
				// If it is on the same side, it is extended by duration. Otherwise it is replaced
				// by a new one that follows the ball and records whether the attacking team used
				// the skill.
				if(null != ballEft && ballEft.name.IndexOf("Player") != -1) {
					eftIsPlayer = true;
				}
				if(ballEft == null || isPlayer != eftIsPlayer) {
					m_cutScene.DestroyBallEffect();
					GameObject eft = Instantiate(Resources.Load(prefab_path), m_cutScene.theBall.transform.position,
						                         Quaternion.identity) as GameObject;
					if(eft != null)
					{
						eft.GetComponent<EffectEmitter>().duration = duration;

						BallEffectController bEftCntl = eft.GetComponent<BallEffectController>();
						bEftCntl.m_Ball = m_cutScene.theBall.transform;
						bEftCntl.m_IsOffenceSkill = m_cutScene.team == targetPlayer.mHisTeam;
						m_cutScene.SetBallEffectObj(eft);
					}
				}else{
					GameObject eft = m_cutScene.GetBallEffect();
					if(null != eft) {
						eft.GetComponent<EffectEmitter>().Extend(duration);
					}
				}
			}
		}
		// SE
		effect_se = effect_se.Distinct().ToList();
		// Duplicates were dropped first, so each sound type plays at most once per hit; in the
		// example above, Aura and Particle each play once.
		foreach(SeType se in effect_se) {
			Sound.Play(EFFECT_SE_LIST[(int)se]);
		}
	}
}
