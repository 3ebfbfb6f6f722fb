/*
 * Defines which stat views the field-player and goalkeeper screens show and in what order, and
 * maps each View to the label type that PlayerInformationText uses. The two readonly arrays give
 * the display order, and the compare properties build copies of them with MENTAL and CAPTAINCY
 * appended. GetLabelType looks up a label by the View's integer value in a private array laid out
 * in enum order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerParameterDefine
{
	/// <summary>
	/// The enum values index the private label list, so inserting or reordering members shifts
	/// every mapping after the change.
	/// </summary>
	public enum View
	{
		FP_KICK,
		FP_KICK_ACCURACY,
		FP_HEAD,
		FP_SPEED,
		FP_TOUGH,
		FP_STAMINA,
		FP_SHOOT,
		FP_ASSIST,
		FP_CONTROL,
		FP_DEFENSE,
		FP_VISION,
		FP_TACKLE,
		GK_DEFENSE,
		GK_JUMP,
		GK_SAVING,
		GK_TOUGHNESS,
		GK_POSITIONING,
		GK_REACTION,
		GK_COARCHING,
		MENTAL,
		CAPTAINCY,
		SKILL_1,
		SKILL_2,
		SKILL_3,
		SKILL_SETPLAY,
		PASSIVE_SKILL,
		ALL
	}

	/// <summary>
	/// Field-player display order differs from enum order: FP_SHOOT comes first and FP_KICK is
	/// eighth.
	/// </summary>
	public static readonly PlayerParameterDefine.View[] FIELD_PLAYER_VIEW_SETTING = new PlayerParameterDefine.View[]
	{
		PlayerParameterDefine.View.FP_SHOOT,
		PlayerParameterDefine.View.FP_HEAD,
		PlayerParameterDefine.View.FP_CONTROL,
		PlayerParameterDefine.View.FP_ASSIST,
		PlayerParameterDefine.View.FP_VISION,
		PlayerParameterDefine.View.FP_DEFENSE,
		PlayerParameterDefine.View.FP_TACKLE,
		PlayerParameterDefine.View.FP_KICK,
		PlayerParameterDefine.View.FP_KICK_ACCURACY,
		PlayerParameterDefine.View.FP_SPEED,
		PlayerParameterDefine.View.FP_TOUGH,
		PlayerParameterDefine.View.FP_STAMINA
	};

	/// <summary>
	/// Goalkeeper display order; GK_DEFENSE is not included.
	/// </summary>
	public static readonly PlayerParameterDefine.View[] GOALKEEPER_VIEW_SETTING = new PlayerParameterDefine.View[]
	{
		PlayerParameterDefine.View.GK_TOUGHNESS,
		PlayerParameterDefine.View.GK_SAVING,
		PlayerParameterDefine.View.GK_JUMP,
		PlayerParameterDefine.View.GK_POSITIONING,
		PlayerParameterDefine.View.GK_REACTION,
		PlayerParameterDefine.View.GK_COARCHING
	};

	/// <summary>
	/// Entry i is the label for View i, giving 26 entries from FP_KICK through PASSIVE_SKILL.
	/// Several views share a label: FP_DEFENSE (9) and GK_DEFENSE (12) both map to DEFENSE, and
	/// FP_SHOOT (6) maps to FP_AGILTY.
	/// </summary>
	private static PlayerInformationText.StatusLabel[] list = new PlayerInformationText.StatusLabel[]
	{
		PlayerInformationText.StatusLabel.FP_KICK_POWER,
		PlayerInformationText.StatusLabel.FP_KICK_ACCURACY,
		PlayerInformationText.StatusLabel.FP_HEADER,
		PlayerInformationText.StatusLabel.FP_SPEED,
		PlayerInformationText.StatusLabel.TOUGHNESS,
		PlayerInformationText.StatusLabel.STAMINA,
		PlayerInformationText.StatusLabel.FP_AGILTY,
		PlayerInformationText.StatusLabel.FP_ASSIST,
		PlayerInformationText.StatusLabel.FP_CONTROL,
		PlayerInformationText.StatusLabel.DEFENSE,
		PlayerInformationText.StatusLabel.FP_VISION,
		PlayerInformationText.StatusLabel.FP_TACKLE,
		PlayerInformationText.StatusLabel.DEFENSE,
		PlayerInformationText.StatusLabel.GK_JUMP,
		PlayerInformationText.StatusLabel.GK_SAVING,
		PlayerInformationText.StatusLabel.TOUGHNESS,
		PlayerInformationText.StatusLabel.GK_POSITIONING,
		PlayerInformationText.StatusLabel.GK_REACTION,
		PlayerInformationText.StatusLabel.GK_COARCHING,
		PlayerInformationText.StatusLabel.MENTAL,
		PlayerInformationText.StatusLabel.CAPTAINCY,
		PlayerInformationText.StatusLabel.SKILL1,
		PlayerInformationText.StatusLabel.SKILL2,
		PlayerInformationText.StatusLabel.SKILL3,
		PlayerInformationText.StatusLabel.SETPLAY_SKILL,
		PlayerInformationText.StatusLabel.PASSIVE_SKILL
	};

	/// <summary>
	/// Builds a new 14-element array on each read: the 12 field views followed by MENTAL and
	/// CAPTAINCY. Changing the result does not touch the static array.
	/// </summary>
	public static PlayerParameterDefine.View[] FIELD_PLAYER_COMPARE_VIEW_SETTING
	{
		get
		{
			List<PlayerParameterDefine.View> list = new List<PlayerParameterDefine.View>();
			list.AddRange(new List<PlayerParameterDefine.View>(PlayerParameterDefine.FIELD_PLAYER_VIEW_SETTING));
			list.Add(PlayerParameterDefine.View.MENTAL);
			list.Add(PlayerParameterDefine.View.CAPTAINCY);
			return list.ToArray();
		}
	}

	/// <summary>
	/// Works the same way as the field version, giving 8 elements: the 6 goalkeeper views, then
	/// MENTAL and CAPTAINCY.
	/// </summary>
	public static PlayerParameterDefine.View[] GOALKEEPER_COMPARE_VIEW_SETTING
	{
		get
		{
			List<PlayerParameterDefine.View> list = new List<PlayerParameterDefine.View>();
			list.AddRange(new List<PlayerParameterDefine.View>(PlayerParameterDefine.GOALKEEPER_VIEW_SETTING));
			list.Add(PlayerParameterDefine.View.MENTAL);
			list.Add(PlayerParameterDefine.View.CAPTAINCY);
			return list.ToArray();
		}
	}

	/// <summary>
	/// Indexes the label list by the enum's integer value. ALL (26) has no entry, so passing it
	/// throws IndexOutOfRangeException.
	/// </summary>
	public static PlayerInformationText.StatusLabel GetLabelType(PlayerParameterDefine.View _view)
	{
		return PlayerParameterDefine.list[(int)_view];
	}
}
