/*
 * Menu scene hosting the friend canvas. It registers with SceneChanger and starts inactive. On
 * init it switches the menu, starts background music, loads nickname data if empty and opens
 * FRIENDS mode. On exit it clears the shared emblem cache and uninitialises the canvas. Canvas
 * work is skipped while club information is showing.
 */
using UnityEngine;

public class FriendScene : SceneBaseInMenuCommon
{
    public FriendList.CanvasFriend      e_CanvasFriend;

    void Awake()
    {
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.FRIEND, this);
        ActivateScene( false, false );
    }

    void Update()
    {
        BackButtonManager.Instance.BackButtonProc(gameObject);
    }

    protected override void init()
    {
        base.init();

        // サブメニューに変更
        MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER_NOFOOTER );

        // BGM再生
        Sound.Play( Sound.BGM.ID_000, true );

        if (NickNameDataManager.Count == 0)
        {
            NickNameDataManager.Instance.Load();
        }

        // クラブ情報表示中でなければ
        if (GameStateManager.mIsClubInformation == false)
        {
            // 表示初期化
            e_CanvasFriend.Init(FriendList.CanvasFriend.Mode.FRIENDS);
        }
    }

    protected override void exit()
    {
        // クラブ情報表示中でなければ
        if (GameStateManager.mIsClubInformation == false)
        {
            FriendList.FriendImageWindow.ClearImageCache();
            // 後始末
            e_CanvasFriend.Uninit();
        }

        base.exit();
    }
}
