/*
 * Sets up a cut scene in which, outside debug mode, four defenders and four attackers are added to
 * the existing-player lists, eight commentary slots get localized text and fonts are precached,
 * after which mob players are chosen and everyone is positioned. The companion scene class
 * registers itself with the scene changer and starts switched off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_LtoR_FarSideVolley : CutScene
{
    /// <summary>
    /// Each setup step is awaited through yield return StartCoroutine, so SelectMobPlayer and
    /// Positioning run only once the lists and texts are complete.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine(SelectDefenders());
        yield return StartCoroutine(SelectAttackers());
        yield return StartCoroutine(SetDialogues());
        yield return StartCoroutine(PrecacheFont());

        SelectMobPlayer(CutScene.CutSceneType.Normal);
        Positioning(false);
        yield return true;
    }

    IEnumerator SelectDefenders()
    {
        // In debug mode nothing is added here, and the lists keep whatever they already hold.
        if (isDebug == false) {
            // リードブロック判定に使用するためこの時点でも登録
            existingDefenders.Add(initiatorOpponent);
            existingDefenders.Add(lastPasserOpponent);
            existingDefenders.Add(shooterOpponent);
            existingDefenders.Add(otherDefenderA);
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
        // Slots are filled sparsely and out of order: keys 1 to 8 go to slots 0, 2, 3, 4, 8, 6, 7
        // and 9, so slots 1 and 5 keep whatever they held before.
        commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_FARSIDE_VOLLEY_1");
        commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_FARSIDE_VOLLEY_2");
        commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_FARSIDE_VOLLEY_3");
        commentaryTexts[4] = TextDataManager.Change("MSG_GAME_DIALOGUE_FARSIDE_VOLLEY_4");
        commentaryTexts[8] = TextDataManager.Change("MSG_GAME_DIALOGUE_FARSIDE_VOLLEY_5");
        commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_FARSIDE_VOLLEY_6");
        commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_FARSIDE_VOLLEY_7");
        commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_FARSIDE_VOLLEY_8");

        yield return true;
    }
}

/// <summary>
/// ムービーシーンプラス(LtoRのキックパス成功時遠い内側へのボレー)
/// </summary>
public class LtoR_FarSideVolleyScene : SceneBaseForCut
{
    public void Awake()
    {
        // Registration comes before ActivateScene(false), so the scene changer already knows this
        // object while it starts inactive.
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LTOR_FARSIDE_VOLLEY, this);

        // 最初はオフ
        ActivateScene(false);

    }

}
