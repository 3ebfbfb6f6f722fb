/*
 * Registers itself with SceneChanger when it wakes, then runs a three-phase state machine in
 * Update. It waits until any TeamManager has finished its setup with model, waits until no scene
 * change is in progress, requests the title scene and calls GameStateManager.ExitGameEtc, and then
 * idles. Fading through Fader is disallowed from init until exit.
 */
using UnityEngine;

public class ReturnToTitleScene : SceneBase
{
	protected enum PHASE
	{
		WAIT_PROCESS,
		RETURN_TITLE,
		RETURN_TITLE_WAIT
	}

	protected ReturnToTitleScene.PHASE m_updatePhase;

	private void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.RETURN_TO_TITLE, this);
		base.ActivateScene(false, false);
	}

	protected override void init()
	{
		base.init();
		Fader.Instance.m_AllowsFade = false;
		this.m_updatePhase = ReturnToTitleScene.PHASE.WAIT_PROCESS;
	}

	private void Update()
	{
		switch (this.m_updatePhase)
		{
		case ReturnToTitleScene.PHASE.WAIT_PROCESS:
			// This only blocks while a TeamManager exists; with none, the phase advances at once.
			if (TeamManager.IsExistInstance && !TeamManager.GetInstance().IsTeamManagerSettingFinishWithModel)
			{
				return;
			}
			this.m_updatePhase = ReturnToTitleScene.PHASE.RETURN_TITLE;
			break;
		case ReturnToTitleScene.PHASE.RETURN_TITLE:
			if (SceneChanger.Instance.IsSceneChanging)
			{
				return;
			}
			// The title change is requested once, because the move to RETURN_TITLE_WAIT stops
			// further requests.
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TITLE, true);
			GameStateManager.ExitGameEtc();
			this.m_updatePhase = ReturnToTitleScene.PHASE.RETURN_TITLE_WAIT;
			break;
		case ReturnToTitleScene.PHASE.RETURN_TITLE_WAIT:
			return;
		}
	}

	protected override void exit()
	{
		base.exit();
		Fader.Instance.m_AllowsFade = true;
	}
}
