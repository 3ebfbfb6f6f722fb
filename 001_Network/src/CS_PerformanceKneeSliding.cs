/*
 * Plays a goal celebration cutscene: swaps roles for the scorer, picks two defenders and three
 * attackers, assigns a goalkeeper, then places mob players and sets faces to smile for offense and
 * sad for defense until OnDestroy restores them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_PerformanceKneeSliding : CutScene
{
    /// <summary>
    /// Each call turns the stadium 180 degrees, so two calls cancel out. Because != binds before ^,
    /// the flag is is2ndHalf XOR (team != playerTeam).
    /// </summary>
    protected override bool GetReverseFlag()
    {
        if (StadiumManager.GetStadiumObj() != null)
        {
            StadiumManager.GetStadiumObj().transform.Rotate(0f, 180f, 0f);
        }

        return is2ndHalf ^ team != playerTeam;
    }

    private IEnumerator Start()
    {
        if (!isDebug)
        {
            SetScoredShooterAndSwapRole();
        }

        // Each nested coroutine yields once, so the selections finish on later frames before the
        // keeper is set.
        yield return StartCoroutine(SelectDefenders());
        yield return StartCoroutine(SelectMembers());

        // Set goalkeeper.
        if (!isDebug)
        {
            // The keeper comes from opposingTeam only when team is opposingTeam; any other team
            // value falls back to playerTeam's keeper.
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
            initiatorOpponent = null;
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

        yield return true;
    }

    private void OnDestroy()
    {
        makeFaceLookToNormal();
    }
}
