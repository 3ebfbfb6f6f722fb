/*
 * Base for cut-scene triggers that act on one player. Subclasses call ShowCommentary to put the
 * selected commentary line into the cut scene's text. They call ShowParameter to clone the
 * parameter board template, link it to the player and register it with the cut scene.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// カットシーンの中で、入ってきた選手（m_targetObj）に働くトリガーの基底
/// 働いた後に解説文と、その選手の能力値ボードを出す
/// </summary>
public class PlayerTriggerBase : CutSceneTriggerBase
{
    /// <summary>
    /// 利き足で分岐する時の足（Player.mFoot と同じ値。両足の選手は右として扱う）
    /// </summary>
    public enum PreferredFootBranch
    {
        Unknown = -1,
        Left = 0,
        Right = 1,
    }

    /// <summary>解説文を出すか</summary>
    public bool useCommentary;
    /// <summary>出す解説文（CutScene.commentaryTextsの番号）</summary>
    public CutScene.Commentary commentaryType;

    /// <summary>能力値ボードのひな形（ボードと線を持つグループ。無ければ出さない）</summary>
    public GameObject eParamBoardGroup;

    /// <summary>
    /// 解説文を表示する
    /// </summary>
    protected IEnumerator ShowCommentary()
    {
        if (!useCommentary || cutScene == null || cutScene.commentary == null || cutScene.commentaryTexts == null)
        {
            yield break;
        }
        // commentaryType is cast to an index, so its value must lie within commentaryTexts.
        string text = cutScene.commentaryTexts[(int)commentaryType];
        // An empty text leaves the current commentary unchanged.
        if (!string.IsNullOrEmpty(text))
        {
            cutScene.commentary.text = TextFormatter.Format(TextDataManager.Change("MSG_MATCH_NOW_T_COMMENTARY"), text);
        }
    }

    /// <summary>
    /// 選手の能力値ボードを出し、選手と線でつなぐ
    /// </summary>
    protected IEnumerator ShowParameter(GameObject target)
    {
        if (eParamBoardGroup == null || target == null || cutScene == null)
        {
            yield break;
        }
        // The clone goes under the template's parent and is then activated, so the template itself
        // may stay inactive.
        GameObject group = Instantiate(eParamBoardGroup, eParamBoardGroup.transform.parent, false);
        group.SetActive(true);
        ShowingParameter board = group.GetComponentInChildren<ShowingParameter>(true);
        if (board == null)
        {
            // Without a ShowingParameter the clone is removed again, so no empty board remains.
            Destroy(group);
            yield break;
        }
        if (board.ePlayerName != null)
        {
            board.ePlayerName.text = target.name;
        }
        board.DrawLine(target);

        // カットシーンに登録する（同じボードが出ていればカットシーン側で新しい方を消す）
        bool is_player_team = cutScene.playerTeam != null && System.Array.IndexOf(cutScene.playerTeam.mFieldPlayers, target) >= 0;
        board.SetParamBoard(cutScene, is_player_team);
    }
}
