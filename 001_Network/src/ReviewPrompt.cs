using UnityEngine;

/// <summary>
/// 【レビュー促し管理クラス】
/// </summary>
public abstract class ReviewPrompt<T> : MonoBehaviour where T : ReviewPrompt<T>
{
    //ゲームオブジェクト名
    private static string OBJECT_NAME = "ReviewPrompt";

    //インスタンス
    private static T s_instance;

    /// <summary>
    /// レビュー済みかどうか
    /// </summary>
    /// <returns><c>true</c>,レビュー済み、<c>false</c>,まだレビューしていない</returns>
    protected abstract bool isReviewed();

    /// <summary>
    /// 実行可能状態か
    /// </summary>
    protected abstract bool isExecutable(int kind, int val);

    /// <summary>
    /// アラートダイアログ表示
    /// </summary>
    protected abstract void showDialog(string title, string msg, string btn1, string btn2, string btn3, bool tapWait);

    /// <summary>
    /// バージョンチェック処理
    /// </summary>
    protected abstract void checkVersion();

    /// <summary>
    /// 実行履歴データ更新処理
    /// </summary>
    protected abstract void updateExecLogData();

    /// <summary>
    /// レビュー用ストアページを開く
    /// </summary>
    protected abstract void openStorePage();

    /// <summary>
    /// サポートページを表示
    /// ※実際の運用ではお問い合わせ画面を開くとかマニュアルページに誘導するなどしてください
    /// </summary>
    protected abstract void openSupportPage();

    /// <summary>
    /// 追加処理
    /// </summary>
    protected abstract void onExecExtra();

    /// <summary>
    /// ボタンによって処理を分岐する
    /// </summary>
    protected abstract void close(int index);

    /// <summary>
    /// レビュー用インスタンス
    /// </summary>
    /// <value>The instance.</value>
    public static T s_Instance {
        get {
            // Created on first access; the Awake check below destroys any other copy placed in a
            // scene.
            if (s_instance == null) {
                // AddComponent runs Awake before s_instance is assigned, so the new object is not
                // mistaken for a duplicate.
                s_instance = new GameObject (OBJECT_NAME).AddComponent<T> ();
                //シーンを跨いでも破棄しない。
                DontDestroyOnLoad (s_instance.gameObject);
            }
            return s_instance;
        }
    }

    void Awake ()
    {		
        // インスタンスだった場合
        if (s_instance != null && s_instance != this) {
            // Keeps one live prompt across scene loads; a copy that is not the static instance
            // removes its whole GameObject.
            Destroy (gameObject);
        }
    }

    /// <summary>
    /// ジャンル別ダイアログ表示
    /// </summary>
    protected void showDialog(int kind, int val, string title, string msg, string btn1, string btn2, string btn3, bool tapWait)
    {
        // バージョンチェック
        checkVersion();

        // レビュー済みならなにもしない
        if (isReviewed())
        {
            return;
        }

        // 実行条件を満たしているかチェック
        if (!isExecutable(kind, val))
        {
            return;
        }

        // The order matters: checkVersion may reset the stored flags before isReviewed reads them,
        // and the dialog opens only when both checks pass.
        showDialog(title, msg, btn1, btn2, btn3, tapWait);
    }
}
