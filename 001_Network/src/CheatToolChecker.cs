/// <summary>
/// Holds one lazily created shared instance that checks whether any listed cheat app is installed,
/// and on a positive result shows an OK dialog that sends the player back to the title screen.
/// </summary>
public class CheatToolChecker
{
	private static CheatToolChecker m_instance = null;

    public CheatToolChecker() { }

	public static CheatToolChecker GetInstance()
	{
		if (m_instance == null) {
			m_instance = new CheatToolChecker();
		}
		
		return m_instance;
	}

	public bool IsFraudAct()
	{
        // With no cheat-app entries loaded, the install check is skipped and the result is false.
        if (DataBase.ManagerBase<CheatAppDataManager, CheatAppData>.Count == 0)
        {
            return false;
        }
        if (CheatAppDataManager.CheckInstalledCheatApp())
        {
            return true;
        }
        return false;
	}

	public bool FraudActIfBackToTitle()
	{
		bool isFraudAct = IsFraudAct();

		if (isFraudAct) {
            // The return to title happens only in the dialog's OK callback; this method returns
            // the check result right away.
            this.backToTitleDialog();
		}

		return isFraudAct;
	}

    private void backToTitleDialog()
    {
        DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_CHEAT_D_BACKTOTITLE"), BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
        {
            GameStateManager.GotoTitle(false, false);
        }, true, null, false);
    }
}
