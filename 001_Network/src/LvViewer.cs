/*
 * Shows a player's level, the experience still needed and an experience gauge. SetPlayerParams
 * stores the player before the three setters read it. In ParameterMask mode each part is replaced
 * by question text, with the max level still shown, and the gauge is left empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvViewer : MonoBehaviour {
	public Text eLvText;
	public Text eNeedEXPText;
	public ExGauge eGauge;

	protected Player m_player;

	public virtual void SetPlayerParams(Player _player, ProfileWindow.DispType _type){
		m_player = _player;
		
		SetLvText(_type);
		SetNeedEXPText(_type);
		SetExGauge(_type);
	}

	private void SetLvText(ProfileWindow.DispType _type){
		string str = PlayerParameter.textData [(int)PlayerParameter.StatusParameter.Level];
		if (_type == ProfileWindow.DispType.ParameterMask) {
			str = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_02");
			string format = TextDataManager.Change("MSG_PLAYERSTATUS_T_LEVEL_NUM");
			// The masked level text pairs the question text with the player's max level.
			str = string.Format(format, str, m_player.mMaxLevel);
		}
		eLvText.text = TextDataManager.Change("MSG_PLAYERSTATUS_T_LEVEL") + str;
	}

	private void SetNeedEXPText(ProfileWindow.DispType _type){
		string str = PlayerParameter.textData [(int)PlayerParameter.StatusParameter.Exp];
		if (_type == ProfileWindow.DispType.ParameterMask) {
			str = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_02");
		}
		eNeedEXPText.text = str;
	}

	private void SetExGauge(ProfileWindow.DispType _type){
		if (_type == ProfileWindow.DispType.ParameterMask) {
			// 0 of 1 gives an empty gauge without reading the player's experience.
			eGauge.SetPoint(0, 1);
		}else{
			eGauge.SetPoint(m_player.mCurrentEXP, m_player.mNeededEXP);
		}
	}
}
