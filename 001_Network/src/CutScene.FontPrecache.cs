/*
 * Fills the hidden cache Text boards with every string the parameter and commentary boards can
 * later show: player names, parameter labels, the digits 0 to 9 and commentary lines. The work is
 * spread over three frames so the font already holds those characters when the visible boards need
 * them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class CutScene : MonoBehaviour
{
    #region IEnumerator

    /// <summary>
    /// Runs the player team, then the opposing team, then the commentary, yielding one frame after
    /// each step. It needs playerTeam, opposingTeam and paramTypeLabels set first, which Awake
    /// does.
    /// </summary>
    protected IEnumerator PrecacheFont()
    {
        precacheParameterBoardFont(ref e_PlayerNamesCache, ref e_PlayerParameterTypesCache, ref e_PlayerParametersCache, playerTeam);
        yield return null;

        precacheParameterBoardFont(ref e_OpposingPlayerNamesCache, ref e_OpposingParameterTypesCache, ref e_OpposingParametersCache, opposingTeam);
        yield return null;

        if (commentaryCache != null && commentaryTexts != null)
        {
            foreach (string text in commentaryTexts)
            {
                // Text is appended rather than replaced, so a second run doubles the cached
                // content.
                commentaryCache.text += TextDataManager.Change("MSG_MATCH_NOW_T_COMMENTARY").WFormat(new object[] { text }) + "\n";
            }
        }
        yield return null;
    }

    #endregion
    #region Method

    /// <summary>
    /// Each board is skipped separately when null. team_ must be non-null whenever names_ is set.
    /// </summary>
    private void precacheParameterBoardFont(ref Text names_, ref Text types_, ref Text parameters_, Team team_)
    {
        // precache by putting all contents in text board
        if (names_ != null)
        {
            foreach (GameObject player in team_.mFieldPlayers)
            {
                names_.text += (player.name + "\n");
            }
        }

        if (types_ != null)
        {
            foreach (string type in paramTypeLabels)
            {
                types_.text += (TextDataManager.Change("MSG_MATCH_NOW_T_PARAMETER_02").WFormat(new object[] { type }) + "\n");
            }
        }

        if (parameters_ != null)
        {
            // The ten digits cover every glyph any number on the parameter board can use.
            for (int i = 0; i < 10; ++i)
            {
                parameters_.text += (i + "\n");
            }
        }
    }

    #endregion

    #region Get/Set

    /// <summary> ゲームの結果 </summary>
	public A.GameResultRecord GameResult { get { return gameMaster.m_GameResult; } }

	#endregion
}
