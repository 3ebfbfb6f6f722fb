/*
 * Registers this object with SceneChanger as the career scene when it wakes, then calls
 * ActivateScene with both flags false. When the scene opens, init runs the base setup, sets the
 * shared menu to the OTHER type with the default return handler, and initialises the area
 * selector. On exit the area selector is shut down before the base teardown runs.
 */
using UnityEngine;
using DataBase;
using Newtonsoft.Json;
using PlayerAvatar;

/// <summary>
/// キャリアモードのシーン
/// </summary>
public class CareerModeScene : SceneBaseInMenuCommon
{
    public CareerAreaSelect eAreaSelect;

    /// <summary>
    /// 起動時
    /// </summary>
    private void Awake()
    {
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CAREER, this);

        this.ActivateScene(false, false);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void init()
    {
        base.init();

        MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);
        MenuCommon.Instance.SetOnButtonClickReturnCallback(MenuCommon.Instance.DefaultOnButtonClickReturn);

        this.eAreaSelect.Init();
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    protected override void exit()
    {
        // The area selector is shut down first, the reverse of the order used in init.
        this.eAreaSelect.Exit();

        base.exit();
    }
}
