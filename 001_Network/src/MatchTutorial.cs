/*
 * Runs a step-by-step tutorial overlay on the match screen before a match or on the result screen,
 * and it is driven by calling Update once per frame. Initialize picks that screen's step list only
 * while the user's tutorial status is below the ID of the match-end tutorial. Update moves a small
 * state machine from Setup to Begin, then Wait, then End, and back to Begin for each later step
 * until it reaches Cleanup. Each step either shows assistant messages, limits input to chosen
 * buttons, or waits a fixed time, and every one of these paths calls setEnd to leave Wait. Setup
 * disables the enabled buttons and cleanup turns those same buttons back on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TutorialData;

[Serializable]
public class MatchTutorial
{
	[Serializable]
	public class TutorialData
	{
		public string[] Messages;
		public GameObject[] EnableObjects;
		public GameObject[] DisableObjects;
		public Button[] HandlingButtons;
		public bool HeaderCost; //ヴィーナスかマジカルワイン
		public float WaitTime;
	}

	[SerializeField]
	TutorialData[] m_MatchTutorialDatas;
	[SerializeField]
	TutorialData[] m_ResultTutorialDatas;

	enum Sequence
	{
		Setup,
		Begin,
		Wait,
		End,
		Cleanup,
	}

	const int HEADER_INDEX_VENUS = 0;

	Sequence m_Sequence = Sequence.Setup;
	/// <summary>
	/// This stays null when no tutorial is needed or when the menu type is neither Before nor
	/// Result, which makes StepCount 0 and IsRunning false.
	/// </summary>
	TutorialData[] m_TutorialDatas = null;
	List<Button> m_SetupDisabledButtons = new List<Button>();
	/// <summary>
	/// No int is below int.MinValue, so nothing can run before Initialize sets the real ID.
	/// </summary>
	int m_TutorialID = int.MinValue;

	public bool IsRunning
	{
		get { return isRunning(); }
	}
	public int Step { get; private set; }
	public int StepCount { get { return m_TutorialDatas != null ? m_TutorialDatas.Length : 0; } }
	/// <summary>
	/// This depends on IsRunning, which already guarantees Step &lt; StepCount before the array is
	/// indexed.
	/// </summary>
	TutorialData currentStepData			{ get { return !IsRunning ? null : m_TutorialDatas[Step]; } }

	public void Initialize(MatchScene.Type type, MatchScene.MenuType menuType)
	{
		m_TutorialID = TutorialsDataManager.GetIdFromName(Define.V260_TUTORIAL_STATUS_MATCH_END);

		if (GameStateManager.mUserData.mValue.v260_tutorial_status < m_TutorialID)
		{
			switch (menuType)
			{
			case MatchScene.MenuType.Before: m_TutorialDatas = m_MatchTutorialDatas; break;
			case MatchScene.MenuType.Result: m_TutorialDatas = m_ResultTutorialDatas; break;
			}
		}
		Step = 0;
		m_Sequence = Sequence.Setup;
	}

	public bool Update(GameObject gameObject)
	{
		if (IsRunning)
		{
			// Setup runs only once after each Initialize, because the sequence then moves on to
			// Begin.
			if (m_Sequence == Sequence.Setup)
			{
				this.setup(gameObject);
				m_Sequence = Sequence.Begin;
			}

			// Wait does nothing here, and the sequence only leaves it when setEnd is called by the
			// dialog callback, a button click, or the timer coroutine.
			switch (m_Sequence)
			{
			case Sequence.Begin: this.beginStep(gameObject); break;
			case Sequence.End: this.endStep(gameObject); break;
			case Sequence.Wait: this.waitStep(gameObject); break;
			}
			if (m_Sequence == Sequence.Cleanup)
			{
				this.cleanup(gameObject);
				// Setting Step to StepCount makes IsRunning false, so this same call returns
				// false.
				Step = StepCount;
			}
		}
		return IsRunning;
	}

	private bool isRunning()
	{
		if (Step >= StepCount) return false;
		// This check runs on every call, so a tutorial status changed elsewhere stops the tutorial
		// partway through.
		return GameStateManager.mUserData.mValue.v260_tutorial_status < m_TutorialID;
	}

	private TutorialData getNowParam()
	{
		return m_TutorialDatas != null ? m_TutorialDatas[Step] : null;
	}

	private void setup(GameObject rootObject)
	{
		m_SetupDisabledButtons.Clear();
		// Only buttons that are enabled right now are recorded, so cleanup never turns on a button
		// that was off before the tutorial started.
		foreach (var button in rootObject.GetComponentsInChildren<UnityEngine.UI.Button>())
		{
			if (button != null && button.enabled)
			{
				m_SetupDisabledButtons.Add(button);
				button.enabled = false;
			}
		}
		MenuCommon.Instance.DisableFooterMenu();
		MenuCommon.Instance.SetBackButtonEnable(false, false);
	}

	private void cleanup(GameObject rootObject)
	{
		foreach (var button in m_SetupDisabledButtons)
		{
			if (button != null)
			{
				button.enabled = true;
			}
		}
		m_SetupDisabledButtons.Clear();
	}

	private void beginStep(GameObject rootObject)
	{
		if (Step < StepCount)
		{
			TutorialData tutorialData = this.currentStepData;
			if (tutorialData != null)
			{
				//メッセージ表示
				if (tutorialData.Messages != null && tutorialData.Messages.Length > 0)
				{
					string allMessage = string.Empty;
					foreach (string messageName in tutorialData.Messages)
					{
						string message = GameStateManager.GetAssistantMessage(messageName);
						// The first message starts the text and each later one is added after a
						// page-break code, so A, B, C becomes A, code, B, code, C. While the text
						// built so far is empty, the next message replaces it without a separator.
						if (string.IsNullOrEmpty(allMessage))
						{
							allMessage = message;
						}
						else
						{
							allMessage = string.Format("{0}{1}{2}", allMessage, SecretaryManager.CODE_NEW_PAGE, message);
						}
					}

					DialogManager.mInstance.CallSecretaryDialog(
						AssistantDataManager.GetFromItemId(GameStateManager.mUserData.mValue.assistant_item_id).name,
						allMessage,
						(Dialog dialog, int result) =>
						{
							this.setEnd();
							return;
						},
						false,
						false);
				}
				//指定ボタンを押す来るまで押下不能に
				else if (tutorialData.HandlingButtons != null && tutorialData.HandlingButtons.Length > 0)
				{
					// Every button under the root is disabled except the handled ones, which get
					// setEnd as a click listener until endStep removes it.
					foreach (var button in rootObject.GetComponentsInChildren<UnityEngine.UI.Button>())
					{
						bool find = false;
						foreach (var handled in tutorialData.HandlingButtons)
						{
							if (button == handled) { find = true; break; }
						}
						if (!find)
						{
							button.enabled = false;
						}
						else
						{
							button.enabled = true;
							button.onClick.AddListener(this.setEnd);
						}
					}
				}
				else
				{
					// This needs a MonoBehaviour on the root to host the coroutine, which calls
					// setEnd after WaitTime seconds.
					rootObject.GetComponent<MonoBehaviour>().StartCoroutine(this.waitTime(tutorialData.WaitTime, this.setEnd));
				}

				activate(tutorialData.EnableObjects, true);
				activate(tutorialData.DisableObjects, false);
				// The header icon at index 0 and its parent are shown or hidden together by
				// HeaderCost.
				GameObject headerCostIcon = MenuCommon.Instance.e_HeaderTutorial[HEADER_INDEX_VENUS];
				headerCostIcon.SetActive(tutorialData.HeaderCost);
				headerCostIcon.transform.parent.gameObject.SetActive(tutorialData.HeaderCost);
			}
			//メッセージ待ちシーケンスへ
			m_Sequence = Sequence.Wait;
		}
	}

	private void waitStep(GameObject rootObject)
	{

	}

	/// <summary>
	/// Removing the listener stops a later click from forcing End again during a following step.
	/// </summary>
	private void endStep(GameObject rootObject)
	{
		//有効化
		if (this.currentStepData != null && this.currentStepData.HandlingButtons != null)
		{
			foreach (var handled in this.currentStepData.HandlingButtons)
			{
				handled.enabled = true;
				handled.onClick.RemoveListener(this.setEnd);
			}
		}

		//現在のシーケンスを終了する。
		if (Step < StepCount) Step++;
		// After the last step the sequence turns to Cleanup, which Update handles in the same
		// call.
		if (Step < StepCount)
		{
			m_Sequence = Sequence.Begin;
		}
		else
		{
			m_Sequence = Sequence.Cleanup;
		}
	}

	private void setEnd()
	{
		m_Sequence = Sequence.End;
	}

	private System.Collections.IEnumerator waitTime(float time, System.Action action)
	{
		// WaitForSeconds counts scaled game time.
		yield return new WaitForSeconds(time);
		if (action != null) action.Invoke();
	}

	/// <summary>
	/// Null arrays and null entries are skipped.
	/// </summary>
	private void activate(GameObject[] objects, bool active)
	{
		if (objects != null && objects.Length > 0)
		{
			foreach (var go in objects)
			{
				if (go != null)
				{
					go.SetActive(active);
				}
			}
		}
	}
}
