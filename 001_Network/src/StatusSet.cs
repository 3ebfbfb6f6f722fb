/*
 * Chooses which parameter rows a status screen shows for field players and for goalkeepers, and
 * provides a fixed list of five skill labels. When mUseMental is set, OnValidate picks the
 * comparison layouts, and otherwise it picks the plain layouts.
 */
using UnityEngine;

public class StatusSet : MonoBehaviour
{
	public bool mUseCustom = false;
	public bool mUseMental = false;
	
	static readonly PlayerInformationText.StatusLabel[] m_skillList =
		new[]{
			PlayerInformationText.StatusLabel.SKILL1,
			PlayerInformationText.StatusLabel.SKILL2,
			PlayerInformationText.StatusLabel.SKILL3,
			PlayerInformationText.StatusLabel.SETPLAY_SKILL,
			PlayerInformationText.StatusLabel.PASSIVE_SKILL,
		};
	
	/// <summary>
	/// These lists are not serialized, so when mUseCustom is set they keep these initial comparison
	/// layouts.
	/// </summary>
	PlayerParameterDefine.View[] m_fieldList = PlayerParameterDefine.FIELD_PLAYER_COMPARE_VIEW_SETTING;
	PlayerParameterDefine.View[] m_keeperList = PlayerParameterDefine.GOALKEEPER_COMPARE_VIEW_SETTING;

	void Awake()
	{
		OnValidate();
	}

	/// <summary>
	/// Runs in the editor, and from Awake at runtime so that mUseMental also applies in a build.
	/// </summary>
	void OnValidate()
	{
		if (mUseCustom == true) {
			return;
		}
		if( mUseMental )
		{
			m_fieldList = PlayerParameterDefine.FIELD_PLAYER_COMPARE_VIEW_SETTING;
			m_keeperList = PlayerParameterDefine.GOALKEEPER_COMPARE_VIEW_SETTING;
		}
		else
		{
			m_fieldList = PlayerParameterDefine.FIELD_PLAYER_VIEW_SETTING;
			m_keeperList = PlayerParameterDefine.GOALKEEPER_VIEW_SETTING;
		}
	}
	
	public PlayerParameterDefine.View[] mFiledList {
		get { return m_fieldList; }
	}

	public PlayerParameterDefine.View[] mKeeperList {
		get { return m_keeperList; }
	}
	
	public PlayerInformationText.StatusLabel[] mSkillList {
		get { return m_skillList; }
	}
}
