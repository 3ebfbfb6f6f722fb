/*
 * Shows a guild point count. OnEnable writes the fixed label, and SetGuildPoint formats the number
 * through the game's counter formatter before placing it in the value message.
 */
using A;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 勢力情報パネル.
/// </summary>
public class ClubGuildInfoPanel : MonoBehaviour
{
    #region Fields

    public Text e_TextGuildTicket;         // 「勢力章獲得数」という文字. 
    public Text e_TextGuildTicketValue;    // 勢力章獲得数(値).

    #endregion

    #region private methods
    /// <summary>
    /// 有効化したときに呼ばれます.
    /// </summary>
    void OnEnable()
    {
        e_TextGuildTicket.text = TextDataManager.Change( "MSG_CLUBINFO_T_UNIONPENNANT_OPPONENT" ); 
    }
    #endregion

    #region public method
    /// <summary>
    /// 勢力章獲得数(値)をセット.
    /// </summary>
    public void SetGuildPoint( int guild_point )
    {
        // The number is first turned into display text by GetCounterString with the GUILD_POINT
        // type, and that string fills the message.
        var result = GameCommonManager.GetCounterString(GameCommonManager.CounterType.GUILD_POINT, guild_point);
        e_TextGuildTicketValue.text = string.Format( TextDataManager.Change( "MSG_CLUBINFO_T_UNIONPENNANTNUM_OPPONENT" ), result);
    }
    #endregion
}
