/*
 * Ties scene activation to the shared menu and the Android back-button list. It registers in init,
 * finishes menu setup in afterInit, and undoes both in exit.
 */
using UnityEngine;

/// <summary>
/// メニューを持つシーンベース
/// </summary>
public class SceneBaseInMenuCommon : SceneBase
{
    protected override void init()
    {
        base.init();

        // Androidバックボタン
        BackButtonManager bbm = BackButtonManager.Instance;
        // When the flag is clear, this scene is not added to the list; the flag is only set, so
        // later scenes will be added.
        if (bbm.mIsAddBackButton)
        {
            bbm.AddList(gameObject, false);
        }
        else
        {
            bbm.mIsAddBackButton = true;
        }

        // メニューの開始手続
        MenuCommon.Instance.StartMenu();
    }

    protected override void afterInit()
    {
        base.afterInit();
        
        // コネクション等の操作
        MenuCommon.Instance.StartMenuAfterInit();
    }

    protected override void exit()
    {
        base.exit();

        BackButtonManager.Instance.DeleteList(gameObject);
        MenuCommon.Instance.ExitMenu();
    }
}
