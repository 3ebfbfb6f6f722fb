/*
 * Records a master-data load failure and turns it into an error dialog on a later frame. The
 * dialog's OK button sends the game back to the title. Failed sets a static flag and builds the
 * message text. Update checks that flag every frame: in some scenes it simply drops the flag, and
 * in the others it shows the dialog.
 */
using UnityEngine;

public class DataBaseCheck : BellevoSingletonMonoBehaviour<DataBaseCheck>
{
    string m_failedString = string.Empty;
    /// <summary>
    /// This flag is static, so IsFailed can read it without an instance. It stays true from Failed
    /// until a scene check below or the dialog's OK handler clears it.
    /// </summary>
    static bool m_isFailed;

    /// <summary>
    /// Mobcreateの読み込みでKeyが進んでいないのを見つけたら呼び出し.
    /// 強制リセットに向かわせる.
    /// </summary>
    public void Failed()
    {
        m_isFailed = true;
        // The message text is formatted by A.CommonUtil.Format with 25000 as its argument.
        m_failedString = A.CommonUtil.Format(TextDataManager.Change("MSG_MASTERGET_D_ERROR_KEYNOTFOUND"), 25000);
    }

    void Update()
    {
        failedDialogAndResetGame();
    }

    /// <summary>
    /// 失敗シーケンスを開始
    /// </summary>
    private void failedDialogAndResetGame()
    {
        if( m_isFailed )
        {
            // In the scenes tested here, the failure is dropped without any dialog. These are
            // every scene at or before GAME_BOOTSTRAP, TITLE through SANDBOX by enum order, and
            // INITIAL_REGISTRATION.
            if (SceneChanger.Instance.GetNowScene() <= SceneChanger.SceneName.GAME_BOOTSTRAP)
            {
                m_isFailed = false;
                return;
            }

            if (SceneChanger.Instance.GetNowScene() >= SceneChanger.SceneName.TITLE && SceneChanger.Instance.GetNowScene() <= SceneChanger.SceneName.SANDBOX)
            {
                m_isFailed = false;
                return;
            }

            if (SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.INITIAL_REGISTRATION)
            {
                m_isFailed = false;
                return;
            }

            // インジケーターが出ていたら消す.
            if ( GameStateManager.GetInstance().IsActiveLoadingCircle() )
            {
                GameStateManager.GetInstance().SetLoadingCircle(false,true);
            }

            var dialogManager = DialogManager.mInstance;
            // The flag stays set while the dialog is open, so later frames reach this point again.
            // This check is what stops them from opening another error dialog while one already
            // exists.
            if (dialogManager.IsExistErrorDialog == false)
            {
                dialogManager.CallAppliDialogError(m_failedString,
                    BaseDialog.ButtonType.Ok,
                    (Dialog dialog, int result) =>
                    {
                        GameStateManager.GotoTitle();
                        m_isFailed = false;
                    });
            }
        }
    }

    public static bool IsFailed()
    {
        return m_isFailed;    
    }

}
