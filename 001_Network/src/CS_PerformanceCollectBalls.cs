/*
 * Builds a goal cut scene. Outside debug mode the scoring shooter is set and roles are swapped.
 * The two remaining opponents move into extra-defender slots, three attackers are registered and
 * every other role slot is cleared. Mob players are then chosen for a goal scene and faces are set
 * to NORMAL and SAD. Destroying the component restores normal faces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_PerformanceCollectBalls : CutScene
{
	protected override bool	GetReverseFlag()
	{
		return	false;
	}

	IEnumerator Start()
	{
        if (!isDebug)
        {
            // This must run before SelectDefenders, which reads shooterOpponent and
            // lastPasserOpponent after the swap.
            SetScoredShooterAndSwapRole();
        }

		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectMembers());

		SelectMobPlayer(CutScene.CutSceneType.Goal);
		Positioning(false);
		makeFaceLookByOffenseOrDefense(PlayerAvatar.AvatarDefine.FaceLookType.NORMAL, PlayerAvatar.AvatarDefine.FaceLookType.SAD);
	}
	
	IEnumerator SelectDefenders()
	{

        if (!isDebug)
        {
            initiatorOpponent = null;
            // Each opponent is copied into its new slot before the old slot is nulled; swapping
            // the two lines would lose the reference.
            otherDefenderA = shooterOpponent;
            shooterOpponent = null;
            existingDefenders.Add(otherDefenderA);
            otherDefenderB = lastPasserOpponent;
            lastPasserOpponent = null;
            existingDefenders.Add(otherDefenderB);
            otherDefenderC = null;
            otherDefenderD = null;
        }

		yield return true;
	}
	
	IEnumerator SelectMembers()
	{
        if (!isDebug)
        {
            existingAttackers.Add(shooter);
            existingAttackers.Add(initiator);
            existingAttackers.Add(lastPasser);
            otherAttackerA = null;
            otherAttackerB = null;
            otherAttackerC = null;
            otherAttackerD = null;

        }

		yield return true;
	}

	void OnDestroy() {
		makeFaceLookToNormal();
	}

}

/// <summary>
/// スーパープレイカットインシーン
/// 独活の大木のカットイン版
/// </summary>
public class PerformanceCollectBallsScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.PERFORMANCE_COLLECTBALL, this);
		
		// 最初はオフ
		ActivateScene(false);
		
	}
	
}
