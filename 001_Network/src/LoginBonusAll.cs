/// <summary>
/// ログイン時に受け取る全てのログインボーナス（ログイン・サインアップのレスポンスから作る）
/// </summary>
public class LoginBonusAll
{
    /// <summary>
    /// 今日の初回プレイか
    /// </summary>
    public bool mTodayFirstPlay;

    /// <summary>
    /// 通常ログインボーナス
    /// </summary>
    public LoginBonuses mNormal;

    /// <summary>
    /// 特別ログインボーナス
    /// </summary>
    public LoginSpecials mSpecial;

    /// <summary>
    /// カムバックログインボーナス
    /// </summary>
    public LoginComebacks mComeback;

    /// <summary>
    /// ログイン継続ボーナス
    /// </summary>
    public LoginContinues mContinue;

    public bool IsTodayFirstPlay()
    {
        return mTodayFirstPlay;
    }
}
