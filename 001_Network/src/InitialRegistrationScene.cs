/*
 * Runs the first-registration flow as a state machine in Update. After the fade-in starts, Start
 * picks the introduction or customization from tutorial progress. The introduction shows a
 * secretary dialog whose callback moves to signing, and the registration form stays shown until it
 * reports sign-up. Customization activates the ClubCustomization window; once that window is no
 * longer active, the club-customized tutorial flag is saved and sent, and only a successful reply
 * leads to FINISHED and the switch to the title scene.
 */
using System.Collections;
using UnityEngine;

public class InitialRegistrationScene : SceneBase
{
	public enum STATE
	{
		INITIALIZING,
		START_INTRODUCTION,
		INTRODUCING,
		SIGNING,
		START_CUSTOMIZATION,
		CUSTOMIZING,
		CUSTOMIZED_WAITING,
		FINISHED
	}
	/// <summary>
	/// Stays INITIALIZING until Start finishes; INTRODUCING and CUSTOMIZED_WAITING only wait for
	/// callbacks to move the state.
	/// </summary>
	private STATE m_state;
	public RegistrationForm e_RegistrationForm;
	public ClubCustomization e_ClubCustomizationWindow;

	private void Awake()
	{
		m_state = STATE.INITIALIZING;
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.INITIAL_REGISTRATION, this);
		ActivateScene(false, false);
	}

	private IEnumerator Start()
	{
		Sound.Play(Sound.BGM.ID_004); //タイトルのBGM
		Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);

		// Yields a single frame when a fade is running, then continues without checking the fade
		// again.
		if (Fader.Instance.IsFade())
		{
			yield return null;
		}

		int signingNum = EventFlagExtensions.ToID(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_SIGN_UP);
		// If the tutorial status has reached the sign-up event id, sign-up is skipped and
		// customization starts directly.
		bool isSigningCompleted = signingNum <= GameStateManager.TutorialStatus;
		m_state = isSigningCompleted
			? STATE.START_CUSTOMIZATION
			: STATE.START_INTRODUCTION;
	}

	private void Update()
	{
		switch (m_state)
		{
			case STATE.INITIALIZING:
				{
				}
				break;

			case STATE.START_INTRODUCTION:
				{
					// The state is changed before the dialog opens so the dialog is requested only
					// once; the dialog callback moves on to SIGNING.
					m_state = STATE.INTRODUCING;
					var assistantName = AssistantDataManager.GetFromItemId(GameStateManager.mUserData.mValue.assistant_item_id).name;
					var message = GameStateManager.GetAssistantMessage("MSG_USER_REGISTRATION_GUIDE");
					DialogManager.mInstance.CallSecretaryDialogClear(assistantName, message, (Dialog dialog, int result) =>
					{
						m_state = STATE.SIGNING;
					}, false); // 愛称と閉じるボタンのメッセージが出るように
				}
				break;

			case STATE.INTRODUCING:
				{
				}
				break;

			case STATE.SIGNING:
				{
					if (! e_RegistrationForm.gameObject.activeSelf)
					{
						e_RegistrationForm.gameObject.SetActive(true);
					}

					if (e_RegistrationForm.IsSignedUp)
					{
						m_state = STATE.START_CUSTOMIZATION;
					}
				}
				break;

			case STATE.START_CUSTOMIZATION:
				{
					e_ClubCustomizationWindow.gameObject.SetActive(true);
					m_state = STATE.CUSTOMIZING;
				}
				break;

			case STATE.CUSTOMIZING:
				{
					// Becomes true after ClubCustomization.Close deactivates the window.
					var isCustomizeWindowDeactivated = ! e_ClubCustomizationWindow.isActiveAndEnabled;
					if (isCustomizeWindowDeactivated)
					{
						var eventData = SaveDataManager.Data.m_TutorialEventData;
						eventData.SetEventFlag(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_CLUB_CUSTOMIZED);

						var result = eventData.SendUserSaveData(msg =>
						{
							if (msg.receiveSuccess) // 通信成功
							{
								m_state = STATE.FINISHED;
								TitleScene titleScene = GameStateManager.Instance.mTitleScene.GetComponent<TitleScene>();
								titleScene.UpdateStartGameData((Network.MessageSaveUser)msg);
							}
							else
							{
								// クリアを保存できなかった場合は、リセットせずに続ける
								m_state = STATE.CUSTOMIZING;
							}
						});
						// If sending did not start, the state stays CUSTOMIZING and the send is
						// retried on the next frame; a failed reply also returns to CUSTOMIZING.
						if (result)
						{
							m_state = STATE.CUSTOMIZED_WAITING;
						}
					}
				}
				break;

			case STATE.CUSTOMIZED_WAITING:
				{
				}
				break;

			case STATE.FINISHED:
				{
					finish();
				}
				break;
		}
	}

	private void finish()
	{
		// The opening-end flag is set before the scene change to the title.
		TitleScene.IsOpeningEnd = true;
		SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TITLE);
	}
}
