/*
 * Pause button and dialog for mini games. Pausing freezes Time.timeScale and opens a dialog;
 * choosing retire leaves, any other choice resumes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame
{
	public class Pause : MonoBehaviour
	{

		public Button e_Button;

		public Text e_ButtonText;

		bool m_is_pause = false;

		void OnEnable()
		{
			if (e_ButtonText != null)
			{
				string text = "MSG_COMMON_B_PAUSE";
				text = TextDataManager.Change(text);
				e_ButtonText.text = text;
			}
		}

		// 戻るボタン
		public void OnClickPause(bool sound = true)
		{
			if (Fader.Instance.GetState() != FaderBase.State.FADE_NONE)
			{
				return;
			}

			m_is_pause = true;

			Time.timeScale = 0.0f;

			if (sound == true) {
				Sound.PlayDecideSE();
			}

			string text = "MSG_MINIGAME_D_PAUSE";
			
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(text), 
			                                            BaseDialog.ButtonType.YesNoClose,
		                (Dialog dialog, int result) =>
			{
				if (result == 1)
				{
					OnClickRetire();
				}
				else
				{
					OnClickResume();
				}
			});
		}
		public void OnClickResume()
		{
			m_is_pause = false;

			Time.timeScale = 1.0f;
		}
		/// <summary>
		/// Changes scene only in daily training.
		/// </summary>
		public void OnClickRetire()
		{
            if (GameStateManager.mDailyTrainingGameId != 0) {
                SceneChanger.Instance.SceneChange(SceneChanger.SceneName.DAILY_TRAINING);
			}

			Time.timeScale = 1.0f;
		}

		public bool IsPause()
		{
			return this.m_is_pause;
		}

	}
}
