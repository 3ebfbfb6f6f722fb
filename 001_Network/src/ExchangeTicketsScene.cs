/*
 * Wires the exchange-tickets dialog into the menu scene lifecycle. It registers with SceneChanger
 * on Awake, starts hidden, switches the menu type and starts the dialog on init, and on terminate
 * exits the dialog before base cleanup.
 */
using System;
using UnityEngine;

public class ExchangeTicketsScene : SceneBaseInMenuCommon
{
	public ExchangeTicketsDialog eExchangeTicketsDialog;

	protected override void init()
	{
		base.init();
		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);
		if (this.eExchangeTicketsDialog != null)
		{
			this.eExchangeTicketsDialog.Init();
		}
	}

	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.EXCHANGE_TICKETS, this);
		// The scene registers itself before being deactivated, so SceneChanger can find and later
		// activate it.
		base.ActivateScene(false, false);
	}

	public void Start()
	{
	}

	private void OnApplicationQuit()
	{
		UnityEngine.Object.Destroy(this);
	}

	public void Update()
	{
		// Runs back-button handling every frame for this scene's GameObject.
		BackButtonManager.Instance.BackButtonProc(base.gameObject);
	}

	protected override void terminate()
	{
		if (this.eExchangeTicketsDialog != null)
		{
			// The dialog exits before base.terminate runs; the render-texture backup is reset
			// afterwards.
			this.eExchangeTicketsDialog.Exit();
		}
		base.terminate();
		RenderPlayer.mInstance.ResetTextureBackUp();
	}
}
