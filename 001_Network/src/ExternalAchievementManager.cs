using System ;
using UnityEngine ;
using UnityEngine.SocialPlatforms;

/// <summary>
/// 外部実績サービス管理クラス.
/// </summary>
public class ExternalAchievementManager : MonoBehaviour
{

    // 外部実績 ログイン状態フラグ
    private static bool s_isLogin = false ;

    /// <summary>
    /// ログインの実行.
    /// </summary>
    /// <param name="callback">SNSコールバック.</param>
    public static void SignIn( Action< bool > callback )
    {
        GpgPlugin.GetInstance().SignIn( callback ) ;
    }

    /// <summary>
    /// 実績画面表示の実行.
    /// </summary>
    public static void ShowAchievementUI()
    {
        // The achievements screen is opened only when the plugin reports a signed-in player;
        // otherwise the call does nothing.
        if( !GetIsLogin() )
        {
            return ;
        }

        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// 実績状態報告の実行.
    /// </summary>
    /// <param name="achievementId">実績アチーブメントID.</param>
    /// <param name="isClear">True:解除済み, False:未解除.</param>
    /// <param name="callback">SNSコールバック.</param>
    public static void ReportProgress( string achievementId, bool isClear, Action<bool> callback )
    {
        string achievementID = achievementId ;
        // A cleared achievement reports full progress and an uncleared one reports zero; no
        // partial values are ever sent.
        double progress = ( isClear )? 100.0 : 0.0 ;
        Social.ReportProgress( achievementID, progress, callback );
    }

    /// <summary>
    /// 実績解除状況の取得.
    /// </summary>
    /// <param name="callback">SNSコールバック.</param>
    public static void LoadAchievements( Action<IAchievement[]> callback )
    {
        Social.LoadAchievements( callback ) ;
    }

    /// <summary>
    /// ログイン状態.
    /// </summary>
    /// <returns>True:ログイン済み, False:未ログイン.</returns>
    public static bool GetIsLogin()
    {
        // The cached flag is refreshed from the plugin on every call, so a sign-out elsewhere is
        // seen the next time this is called.
        s_isLogin = GpgPlugin.GetInstance().GetIsLogin() ;
        return s_isLogin ;
    }

    /// <summary>
    /// ログイン結果を処理する。
    /// </summary>
    /// <param name="success">認証結果</param>
    public static void ProcessAuthenticate(bool success)
    {
        s_isLogin = success;

        // The login result is also written to save data and saved at once, so it persists across
        // launches.
        SaveDataManager.Data.m_IsExternalAchievementLogin = success;
        SaveDataManager.Save();
    }
}
