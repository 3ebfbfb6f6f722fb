/*
 * Extends the training experience window to also show the club money a coaching session costs.
 * CoachExpSet passes the player and experience to the base SetExpWindowValue, keeps the money
 * cost, then shows it in red when it exceeds the user's game points.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coaching経験値を獲得するウインドウです.
/// </summary>
public class CoachingExpWindow : TrainingExpWindow {
	/// <summary>
	/// 消費クラブマネーテキスト.
	/// </summary>
	public Text e_ClubMoneyText;
    /// <summary>
    /// Cost stored by CoachExpSet and formatted by CoachExpDisp.
    /// </summary>
    private int m_UseCoach_Money;
    //獲得経験値表示表記初期化
    public Text e_ExpLabelText;


    public override void Awake()
    {
        base.Awake();
        string labelstr = string.Empty;
        if (e_ExpLabelText != null)
        {
            labelstr = "MSG_COMMON_T_GETEXP";
            labelstr = TextDataManager.Change(labelstr);
            e_ExpLabelText.text = labelstr;
        }
    }

	/// <summary>
	/// 経験値ウインドウに経験値情報をセットする.
	/// </summary>
	/// <param name="playerid">経験値を消費する選手のID</param>
	/// <param name="expval">消費する経験値</param>
	public void CoachExpSet( long playerid ,int money,int expval  ) {
		SetExpWindowValue(playerid,expval);
		this.m_UseCoach_Money = money;

		// 消費クラブマネーを表示する.
		CoachExpDisp();
	}

	/// <summary>
	/// 消費クラブマネーを表示する.
	/// </summary>
	private void CoachExpDisp() {

		if( this.e_ClubMoneyText != null ){
			//選択している選手のIDがなければ表示しない
			if( this.e_PlayerId == 0 ){
				e_ClubMoneyText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
				return;
			}
			
			long game_Point = GameStateManager.mUserData.mValue.game_point;
			string coachclubpoint_Str = "MSG_COACHING_T_USECLUBMONEY";
			coachclubpoint_Str = TextDataManager.Change( coachclubpoint_Str );
			// The colour tags wrap the unformatted message, so the placeholder filled by Format
			// ends up inside them.
			if( this.m_UseCoach_Money > game_Point ){
				coachclubpoint_Str = "<color=red>" + coachclubpoint_Str + "</color>";
			}
			coachclubpoint_Str = string.Format( coachclubpoint_Str, this.m_UseCoach_Money );

			e_ClubMoneyText.text = coachclubpoint_Str;
		}
	}
}
