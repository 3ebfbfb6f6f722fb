/*
 * Displays one notice in the news dialog and forwards taps to that dialog. SetParam fills in the
 * date, the type-specific message and the unread mark. OnClickPanel works only after both
 * SetDialog and SetParam have been called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ニュースダイアログの 1 件分のパネル。NewsDialog がプールして使い回す
/// </summary>
public class WindowNewsPanel : MonoBehaviour
{
    public Text eDateText = null;       // 日付
    public Text eMessageText = null;    // 本文
    public GameObject eNewObject = null; // 未読マーク

    /// <summary>NewsDialog が使用中かどうか</summary>
    [HideInInspector]
    public bool mIsUse = false;

    private NewsDialog m_dialog = null;
    private UserNotice m_param = null;

    public void SetDialog(NewsDialog dialog)
    {
        m_dialog = dialog;
    }

    /// <summary>
    /// お知らせを表示する。本文はお知らせの種類ごとのテキスト (MSG_NEWS_T_NOTICE_TYPE番号) に
    /// 相手のクラブ名・団名・選手名を埋め込む
    /// </summary>
    public void SetParam(UserNotice data)
    {
        m_param = data;
        eDateText.text = data.display_date;
        // The key ends with the notice type number, so type 3 reads MSG_NEWS_T_NOTICE_TYPE3, and
        // the club, guild and footballer names fill its placeholders in that order.
        eMessageText.text = TextFormatter.Format(TextDataManager.Change("MSG_NEWS_T_NOTICE_TYPE" + data.notice_type),
            data.target_club_name, data.target_guild_name, data.target_user_footballer_name);
        // Only read_flag 0 shows the unread mark.
        eNewObject.SetActive(data.read_flag == 0);
    }

    public UserNotice GetParam()
    {
        return m_param;
    }

    /// <summary>
    /// パネルを押したら既読にして、お知らせの画面へ
    /// </summary>
    public void OnClickPanel()
    {
        if (m_dialog == null || m_param == null)
        {
            return;
        }
        Sound.PlayDecideSE();
        m_dialog.SendSaveUserNotices(m_param);
    }
}
