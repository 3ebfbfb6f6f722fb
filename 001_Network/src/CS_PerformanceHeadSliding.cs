/*
 * Plays a goal celebration cutscene: roles are swapped for the scorer, actors on both sides are
 * picked, mob players placed, and faces set to smile (offense) and sad (defense) until destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_PerformanceHeadSliding : CutScene
{
    /// <summary>
    /// Each call turns the stadium 180 degrees, so two calls cancel out. As != binds before ^,
    /// second half with team equal to playerTeam returns true.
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

        yield return StartCoroutine(SelectDefenders());
        yield return StartCoroutine(SelectMembers());

        SelectMobPlayer(CutScene.CutSceneType.Goal);
        Positioning(false);
        makeFaceLookByOffenseOrDefense
        (
            PlayerAvatar.AvatarDefine.FaceLookType.SMILE,
            PlayerAvatar.AvatarDefine.FaceLookType.SAD
        );
    }

    /// <summary>
    /// Keeps two defenders: shooterOpponent moves to slot A, lastPasserOpponent to slot B, both
    /// added to existingDefenders; other defender roles are cleared.
    /// </summary>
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
            // lastPasser moves into otherAttackerA instead of keeping its own role.
            otherAttackerA = lastPasser;
            lastPasser = null;
            existingAttackers.Add(otherAttackerA);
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
