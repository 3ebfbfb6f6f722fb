/*
 * Plays the overlap goal cutscene without turning the stadium: after the scorer role swap,
 * initiator and shooter opponents defend, shooter, initiator and last passer attack, a goalkeeper
 * is set, and faces show smile or sad until OnDestroy resets them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_PerformanceOverlap : CutScene
{
    /// <summary>
    /// != binds before ^, so first half with team equal to playerTeam gives false and either change
    /// flips it.
    /// </summary>
    protected override bool GetReverseFlag()
    {
        return is2ndHalf ^ team != playerTeam;
    }

    private IEnumerator Start()
    {
        // Overlap.

        if (!isDebug)
        {
            SetScoredShooterAndSwapRole();
        }

        yield return StartCoroutine(SelectDefenders());
        yield return StartCoroutine(SelectMembers());

        // Set goalkeeper.
        if (!isDebug)
        {
            if (team == opposingTeam)
            {
                theKeeper = opposingTeam.mGoalKeeper;
            }
            else
            {
                theKeeper = playerTeam.mGoalKeeper;
            }
        }

        SelectMobPlayer(CutScene.CutSceneType.Goal);
        Positioning(false);
        makeFaceLookByOffenseOrDefense
        (
            PlayerAvatar.AvatarDefine.FaceLookType.SMILE,
            PlayerAvatar.AvatarDefine.FaceLookType.SAD
        );
    }

    private IEnumerator SelectDefenders()
    {
        if (!isDebug)
        {
            // Unlike the sliding cutscenes, the initiator and shooter opponents stay in their
            // roles; only lastPasserOpponent and the spare slots are cleared.
            existingDefenders.Add(initiatorOpponent);
            existingDefenders.Add(shooterOpponent);
            lastPasserOpponent = null;
            otherDefenderA = null;
            otherDefenderB = null;
            otherDefenderC = null;
            otherDefenderD = null;
        }

        yield return true;
    }

    private IEnumerator SelectMembers()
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

        // Yielding a plain value makes the coroutine end one frame later.
        yield return true;
    }

    private void OnDestroy()
    {
        makeFaceLookToNormal();
    }
}
