/*
 * Shows a raid result log. OpenWindow activates the window, clears the log and sends a
 * MessageGetUserCareerRaidResults request with LOG_LIMIT. callbackMessage then writes one
 * formatted line per result, with the club name, raid level and win, draw and loss counts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リーグレイドの戦績ウィンドウ。開くとサーバからレイド戦績(get_user_career_raid_results)を取り、
/// 相手クラブ・レベル・勝敗を一覧にする。閉じると非アクティブになる
/// </summary>
public class RaidBattleLogWindow : MonoBehaviour
{
    private const int LOG_LIMIT = 20;

    public Text eTextTitle;
    public Text eTextSubTitle;
    public Text eTextLog;

    public void SetTextTitle(string text)
    {
        eTextTitle.text = text;
    }

    public void SetTextSubTitle(string text)
    {
        eTextSubTitle.text = text;
    }

    /// <summary>
    /// ウィンドウを開く。user_id が null なら自分、career_league_id が null なら全リーグの戦績
    /// </summary>
    public void OpenWindow(int? user_id, int? career_league_id)
    {
        gameObject.SetActive(true);
        // Cleared first so the previous log is not visible while the reply is pending.
        eTextLog.text = string.Empty;
        new Network.MessageGetUserCareerRaidResults(callbackMessage, user_id, null, career_league_id, LOG_LIMIT, 0).Send();
    }

    public void OnClickClose()
    {
        Sound.PlayCancelSE();
        gameObject.SetActive(false);
    }

    private bool callbackMessage(Network.MessageBase message)
    {
        Network.MessageGetUserCareerRaidResults result = message as Network.MessageGetUserCareerRaidResults;
        // On a wrong message type or a missing list, the log stays empty.
        if (result == null || result.mUserCareerRaidResults == null)
        {
            return false;
        }
        List<string> lines = new List<string>();
        foreach (UserCareerRaidResult raid_result in result.mUserCareerRaidResults)
        {
            CareerRaidsData raid = CareerRaidsDataManager.Get(raid_result.career_raid_id);
            // A raid missing from CareerRaidsDataManager still produces a line, with an empty club
            // name.
            lines.Add(TextFormatter.Format(TextDataManager.Change("MSG_RAIDINFO_T_RESULT"),
                (raid != null) ? raid.club_name : string.Empty, raid_result.raid_level, raid_result.win, raid_result.draw, raid_result.lose));
        }
        eTextLog.text = string.Join("\n", lines.ToArray());
        return true;
    }
}
