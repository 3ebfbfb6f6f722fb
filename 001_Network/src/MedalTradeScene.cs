/*
 * Hosts the medal exchange dialog as a menu scene. Awake registers the scene with SceneChanger and
 * deactivates it, init switches the common menu type and starts the dialog, and terminate exits
 * the dialog before the base teardown and resets the render backup.
 */
using UnityEngine;

/// <summary>
/// 交換所シーン.
/// </summary>
public class MedalTradeScene : SceneBaseInMenuCommon
{
    public MedalTradeDialog eMedalTradeDialog;      //!< メダル交換ダイアログ.

    protected override void init()
    {
        base.init();

        MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);

        if (eMedalTradeDialog != null)
        {
            eMedalTradeDialog.Init();
        }
    }

    public void Awake()
    {
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.MEDAL_TRADE, this);
        // The scene stays inactive until SceneChanger activates it.
        ActivateScene(false, false);
    }

    // Use this for initialization
    public void Start ()
	{
	
	}

    private void OnApplicationQuit()
    {
        Destroy(this);
    }
	
	// Update is called once per frame
	public void Update ()
	{
        // Back-button handling is forwarded every frame with this object.
        BackButtonManager.Instance.BackButtonProc(gameObject);
    }

    /// <summary>
    /// シーン遷移先破棄処理.
    /// NOTE : ここでシーン内のオブジェクトを消す.
    /// </summary>
    protected override void terminate()
    {
        if (eMedalTradeDialog != null)
        {
            // The dialog is exited before base.terminate tears the scene down.
            eMedalTradeDialog.Exit();
        }
        base.terminate();

        RenderPlayer.mInstance.ResetTextureBackUp();
	}
}
