/*
 * Plays the penalty kick cut scene. It takes the PK shooter and PK result, fills two commentary
 * slots, precaches fonts and positions players without mob selection. Its ID and reverse flag both
 * come from finish pattern 103.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_PenaltyKick : CutScene
{
    IEnumerator Start()
    {
        // Shooter and success level are set before any other step, so Positioning sees the PK
        // values.
        shooter = shooter_PK;
        levelOfSuccess = theResult.m_Result_PK;

        yield return StartCoroutine(SetDialogues());
        yield return StartCoroutine(PrecacheFont());

        Positioning(false);
        yield return true;
    }

    IEnumerator SetDialogues()
    {
        commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_PK_1");
        commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_PK_2");

        yield return true;
    }

    public override int	GetCutSceneID()
    {
        return	FinishPatternUtil.FinishPatternIDtoCutSceneID(103);
    }

    protected override bool	GetReverseFlag()
    {
        bool	reverseFlag = false;
        FinishPatternsData	finishPatternData = FinishPatternsDataManager.Get(103);
        // Missing pattern data or a reverser_flag of zero leaves the scene not reversed.
        if( finishPatternData != null && finishPatternData.reverser_flag != 0 )
        {
            reverseFlag = true;
        }
        return	reverseFlag;
    }

}

/// <summary>
/// ムービーシーンプラス(PK)
/// </summary>
public class PenaltyKickScene : SceneBaseForCut
{
    public void Awake()
    {
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.PENALTYKICK, this);

        // 最初はオフ
        ActivateScene(false);

    }

}
