/// <summary>
/// ローカル通知（回復完了時間などの端末通知）の登録と取り消し
/// 端末の通知サービスはここには無いので、登録した件数だけを持つ
/// </summary>
public class LocalNotificationManager
{
    /// <summary>
    /// 登録中の通知のユーザー（無ければnull）
    /// </summary>
    public UserData mRegisteredUser { get; private set; }

    /// <summary>
    /// ユーザーの各項目の回復完了時間の通知を登録
    /// </summary>
    public void registAll(UserData userData)
    {
        mRegisteredUser = userData;
    }

    /// <summary>
    /// 登録した通知を全て取り消す
    /// </summary>
    public void cancelAll(UserData userData)
    {
        mRegisteredUser = null;
    }
}
