/*
 * Relays three calls to an assigned LeagueResultWait, and each does nothing while none is
 * assigned. OnCheckAnimePlay passes the number stored in eCheckStarNo, while OnStarLightProc and
 * OnStarAnimeStart pass their own argument through.
 */
using UnityEngine;

/// -------------------------------------------------- 
/// 決着歴成功演出フラグ連動用クラス
/// -------------------------------------------------- 
public class ResultStarManager : MonoBehaviour
{

    public LeagueResultWait eLeagueResultWait = null;//!< 決着歴演出用クラス

    /// <summary>
    /// Set per instance, because OnCheckAnimePlay takes no argument and hands this value to both of
    /// its calls.
    /// </summary>
    public int eCheckStarNo = 0;//!< 決着歴成功演出チェック用

    /// -------------------------------------------------- 
    /// 演出開始
    /// -------------------------------------------------- 
    public void OnCheckAnimePlay()
    {
        if (eLeagueResultWait != null)
        {
            //決着歴結果表示
            eLeagueResultWait.SetTextColorOn(eCheckStarNo);

            //決着歴ゲットパーティクル発生
            eLeagueResultWait.OnStarParticleSPlay(eCheckStarNo);
        }
    }

    /// -------------------------------------------------- 
    /// 星演出確認用
    /// -------------------------------------------------- 
    public void OnStarLightProc(int no)
    {
        if (eLeagueResultWait != null)
        {
            //決着歴獲得
            eLeagueResultWait.OnStarSoundPlay(no);
            eLeagueResultWait.OnStarParticleLPlay(no);
        }
    }

    /// -------------------------------------------------- 
    /// 星演出確認用：成功失敗のアニメーション開始
    /// -------------------------------------------------- 
    public void OnStarAnimeStart(int no)
    {
        if (eLeagueResultWait != null)
        {
            //成功失敗のアニメーション開始
            eLeagueResultWait.OnStarAnimeStart(no);
        }
    }
}
