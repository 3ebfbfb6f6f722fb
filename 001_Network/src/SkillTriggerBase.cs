/*
 * Base for skill triggers. On Start it finds the scene's cut scene and collects the skill emit
 * data whose emit-position trigger name equals this object's name. It then checks a chosen
 * player's preferred foot to decide whether the foot-branch wait applies.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTriggerBase : MonoBehaviour {

	protected CutScene  m_cutScene;
	
	//右足・左足に依存するスキルか
	public bool e_UseBranchFootTypeWait = false;
	public FinishPattern.PlayerRole e_RefFootTypeTarget = FinishPattern.PlayerRole.Dummy;	//基準にするオプションの相手を指定
	public PlayerTriggerBase.PreferredFootBranch e_BranchFootType = PlayerTriggerBase.PreferredFootBranch.Unknown;
	public float e_BranchWaitTime = 0f;	//左足or右足判定の場合に通る待ち時間

	protected bool	m_useBranchWait = false;	//判定時に参照するプライベート	
	protected bool	m_waitStart = false;	//ウエイト監視フラグ
	protected float	m_nowWaitTime = 0f;
	protected GameObject m_targetObj = null;

	protected List<SkillEmittersData> m_skillEmitData = new List<SkillEmittersData>();

	// Use this for initialization
	protected void Start () {

		// Rebuilt here so each Start begins with an empty list.
		m_skillEmitData = new List<SkillEmittersData>();

		// A CutScene must exist in the scene, since its result is used without a null check.
		m_cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
		FinishPattern result = m_cutScene.theResult;

		//このコライダーに依存しているスキルをリストアップ
		for (int i = 0; i < 22; i++)
		{
			// Walks the 22 slots of position data and skips empty ones. A matching slot adds the
			// emit data at the same index.
			if (result.m_SkillEmitPosData[i] != null)
			{
				if (result.m_SkillEmitPosData[i].emit_position_trigger == this.gameObject.name)
				{
					m_skillEmitData.Add(result.m_SkillEmitData[i]);
				}

			}
		}

		CheckFootType();

	}

	//オプションで足の種類の判定が必要な場合
	protected void CheckFootType(){
		// Only ever sets the flag to true; any failed check leaves it unchanged.
		if(e_UseBranchFootTypeWait){
			if(e_RefFootTypeTarget != FinishPattern.PlayerRole.Dummy){
				GameObject target = m_cutScene.theResult.GetPlayerRole(e_RefFootTypeTarget);
				if(target != null){
					Player targetPlayer = target.GetComponent<Player>();
					if(targetPlayer != null){
						// Matches when the foot values are equal, or when the player uses both
						// feet and the branch is Right, so two-footed players take the right-foot
						// branch.
						if( 
							(int)e_BranchFootType == targetPlayer.mFoot ||
							( targetPlayer.mFoot == (int)FreeKick.Kicker.PreferredFoot.Both && e_BranchFootType == PlayerTriggerBase.PreferredFootBranch.Right)			
							){
							m_useBranchWait = true;
						}
					}
				}
			}
		}
	}
}
