/*
 * A choice dialog for running a scout once or several times: Init sets the prompt text and a
 * play-count hint. Each button, and the back key, finishes the dialog with a Result value cast to
 * int.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaScoutMultiplePlayDialog : Dialog
{
    public Text eMultiText; // マルチプレイの文言
    [SerializeField]
    private Text e_multiHintText;   //OneTimeとMultTimeの使い分けにつかう

    public enum Result
    {
        /// <summary>
        /// Because NONE is -1, the values that follow are OneTime 0, MultTime 1, Close 2 and Kind
        /// 3.
        /// </summary>
        NONE = -1,
        OneTime,
        MultTime,
        Close,
        Kind,
    }

    private Result m_result = Result.NONE;

    private void Update()
    {
        // Checked every frame; the back key is handled the same as the close button.
        BackButtonManager.Instance.BackButtonProc(gameObject, OnClickButtonClose);
    }

    //-------------------------------------------
    // ダイアログ　初期化
    //-------------------------------------------
    public void Init(string content, int multiCount)
    {
        // Clears any stored result before the dialog is shown.
        m_result = Result.NONE;
        eMultiText.text = content;
        e_multiHintText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_SCOUT_PLAY_COUNT"), multiCount);
    }

    #region ボタン
    //--------------------------------------
    // ダイアログ　閉じるボタン
    //--------------------------------------
    public void OnClickButtonClose()
    {
        Sound.PlayCancelSE();
        setResult(Result.Close);
    }

    public void OnClickChoiceButton(bool multi)
    {
        Sound.PlayDecideSE();
        if (multi)
        {
            setResult(Result.MultTime);
        }
        else
        {
            setResult(Result.OneTime);
        }
    }
    
    #endregion

    private void setResult(Result result)
    {
        m_result = result;
        // Finish gets the stored value as an int, for example 1 for MultTime and 2 for Close.
        Finish((int)m_result);
    }
}
