/*
 * Tutorial handling of the result screen: setupResultTutorial disables every button of the
 * multi-result panel except OK, and that OK runs its normal action and then onElevenOkTutorial.
 * onElevenOkTutorial locks the remaining interface, refreshes the team, shows the assistant's
 * closing dialog and loads the TOP scene when that dialog is dismissed.
 */
using UnityEngine;

using Scout;
using Network;

public partial class ScoutScene : SceneBaseInMenuCommon
{
	/// <summary>
	/// Signature of the normal state handlers, so monitorStateProc can wrap them.
	/// </summary>
	private delegate void StateProcedure();

	private bool setupResultTutorial()
	{
		Scout.ScoutResult _result = GetScoutResult();
		if( _result != null )
		{
			Scout.ScoutResultEleven _eleven = _result.eScoutResultEleven;
			if( _eleven != null )
			{
				foreach( var b in _eleven.eLayout.GetComponentsInChildren<UnityEngine.UI.Button>() )
				{
					if( b != null ) {
						b.enabled = false;
					}
				}

				// 今回はOKボタンOnly
				var okButton = _eleven.eButtonOK.GetComponent<UnityEngine.UI.Button>();
				// Existing listeners are removed so OK runs only the tutorial sequence.
				okButton.onClick.RemoveAllListeners();
				okButton.onClick.AddListener( () => {
					_eleven.ClickOkButton();
					onElevenOkTutorial();
				});
			}
		}

		return _result != null;
	}

	private void onElevenOkTutorial()
	{
		Scout.ScoutResult _result = GetScoutResult();
		if( _result != null ) {
			MenuCommon.Instance.DisableFooterMenu();
			MenuCommon.Instance.SetHeaderButtonDisable(false);
			MenuCommon.Instance.SetFooterBtnDisable(false);
			MenuCommon.Instance.SetBackButtonEnable(false, false);
			foreach( var b in _result.GetComponentsInChildren<UnityEngine.UI.Button>() ) {
				if( b != null ) {
					b.enabled = false;
				}
			}
		}

		// データの反映をしておきたいので、まとめて反映
		TeamManager.mInstance.mPlayerTeam.Refresh();

		DialogManager.GetInstance().CallSecretaryDialogClear( AssistantDataManager.GetFromItemId( GameStateManager.mUserData.mValue.assistant_item_id ).name,
		                                                     GameStateManager.GetAssistantMessage("MSG_TUTORIAL_S_SECRETARY00040")
		                                                            + SecretaryManager.CODE_NEW_PAGE
		                                                            + GameStateManager.GetAssistantMessage("MSG_TUTORIAL_S_SECRETARY00043"),
		                                                     ( Dialog _dialog, int _res ) =>
		{
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TOP, true);
		}, false);
		// Set before the dialog closes; the scene change happens in its callback.
		m_TutorialState = TutorialState.WaitTopScene;
	}
}
