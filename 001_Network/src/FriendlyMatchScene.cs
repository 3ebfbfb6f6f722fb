/*
 * Scene for picking a practice-match opponent. Awake registers it with SceneChanger and leaves it
 * inactive. init switches the menu, plays BGM, loads nickname data if needed and opens the friend
 * canvas in friendly-match mode. exit clears the image cache before uninitialising the canvas.
 */
using UnityEngine;

/// <summary>
/// 練習試合の対戦相手を選ぶシーン. フレンド画面と同じリストを練習試合モードで開く.
/// </summary>
public class FriendlyMatchScene : SceneBaseInMenuCommon
{
    public FriendList.CanvasFriend      e_CanvasFriend;

    void Awake()
    {
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.FRIENDLY_MATCH, this);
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

        // The nickname data loads only when none is held, so entering the scene again does not
        // reload it.
        if (NickNameDataManager.Count == 0)
        {
            NickNameDataManager.Instance.Load();
        }

        // 表示初期化
        e_CanvasFriend.Init(FriendList.CanvasFriend.Mode.FRIENDLY_MATCH);
    }

    protected override void exit()
    {
        FriendList.FriendImageWindow.ClearImageCache();
        e_CanvasFriend.Uninit();

        base.exit();
    }
}
