/*
 * Prepares the side-change attack cut scene in the same way as the far-side volley, but with six
 * defenders and four attackers. Outside debug mode the participants are added to the
 * existing-player lists, nine commentary slots get localized text and fonts are precached. After
 * that, mob players are chosen and positioned. The scene class registers under
 * LTOR_SIDE_CHANGE_ATTACK and starts inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_LtoR_SideChangeAttack : CutScene
{
    IEnumerator Start()
    {
        // The steps are awaited in order. SelectMobPlayer and Positioning then run directly once
        // all four have finished, and the coroutine ends without a final yield.
        yield return StartCoroutine(SelectDefenders());
        yield return StartCoroutine(SelectAttackers());
        yield return StartCoroutine(SetDialogues());
        yield return StartCoroutine(PrecacheFont());

        SelectMobPlayer(CutScene.CutSceneType.Normal);
        Positioning(false);
    }

    IEnumerator SelectDefenders()
    {
        // Defenders outnumber attackers here: otherDefenderB and otherDefenderC are registered
        // too, but no second extra attacker is.
        if (isDebug == false) {
            // リードブロック判定に使用するためこの時点でも登録
            existingDefenders.Add(initiatorOpponent);
            existingDefenders.Add(lastPasserOpponent);
            existingDefenders.Add(shooterOpponent);
            existingDefenders.Add(otherDefenderA);
            existingDefenders.Add(otherDefenderB);
            existingDefenders.Add(otherDefenderC);
        }

        yield return true;
    }

    IEnumerator SelectAttackers()
    {
        if (isDebug == false) {
            // リードブロック判定に使用するためこの時点でも登録
            existingAttackers.Add(initiator);
            existingAttackers.Add(lastPasser);
            existingAttackers.Add(shooter);
            existingAttackers.Add(otherAttackerA);
        }

        yield return true;
    }

    IEnumerator SetDialogues()
    {
        // Keys 1 to 9 map to slots 0, 11, 2, 3, 5, 6, 10, 8 and 9. Slots 1, 4 and 7 are not
        // written, and commentaryTexts must have at least twelve entries or the index 11 write
        // throws.
        commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_CHANGE_ATTACK_1");
        commentaryTexts[11] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_CHANGE_ATTACK_2");
        commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_CHANGE_ATTACK_3");
        commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_CHANGE_ATTACK_4");
        commentaryTexts[5] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_CHANGE_ATTACK_5");
        commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_CHANGE_ATTACK_6");
        commentaryTexts[10] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_CHANGE_ATTACK_7");
        commentaryTexts[8] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_CHANGE_ATTACK_8");
        commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_CHANGE_ATTACK_9");

        yield return true;
    }
}

/// <summary>
/// ムービーシーンプラス(LtoRのキックパス成功時サイドチェンジアタック)
/// </summary>
public class LtoR_SideChangeAttackScene : SceneBaseForCut
{
    public void Awake()
    {
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LTOR_SIDE_CHANGE_ATTACK, this);

        // 最初はオフ
        ActivateScene(false);

    }
}
