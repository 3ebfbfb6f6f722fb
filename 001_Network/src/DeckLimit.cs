using System;
using System.Collections.Generic;

/// <summary>
/// 編成の出場制限：試合の種類と大会・リーグからレギュレーションを引き、チームが守っているか判定する
/// </summary>
public class DeckLimit
{
	public TheGame.MatchType matchType = TheGame.MatchType.FriendlyMatch;
	public int cupScheduleValue = -1;
	public int regulationCupScheduleValue = -1;
	public CupType cupType;

	private bool m_opponent;
	private List<string> m_violations = new List<string>();

	/// <summary>
	/// Checks the player's team (or the opponent's) against the regulation of matchType.
	/// </summary>
	public void Setup(bool _opponent)
	{
		m_opponent = _opponent;
		RegulationLogic logic = new RegulationLogic();
		Team team = _opponent ? TeamManager.mInstance.mOpposingTeam : TeamManager.mInstance.mPlayerTeam;
		m_violations = logic.Check(logic.GetRegulation(matchType, getScheduleValue()), team);
	}

	public bool IsSatisfied()
	{
		return m_violations.Count == 0;
	}

	/// <summary>
	/// Checks the player's team; a team that breaks the regulation is refused and, with _dialog,
	/// told why in a dialog whose close calls _callback.
	/// </summary>
	public bool CheckEntry(bool _dialog, bool _isEntry, bool _isArena, Action _callback, bool _isStart)
	{
		Setup(false);
		if (IsSatisfied())
		{
			return true;
		}
		if (_dialog)
		{
			string text = TextDataManager.Change("MSG_COMMON_D_REGULATION");
			foreach (string violation in m_violations)
			{
				text += "\n" + violation;
			}
			DialogManager.mInstance.CallAppliDialogBase(text, BaseDialog.ButtonType.Ok, (dialog, result) =>
			{
				if (_callback != null)
				{
					_callback();
				}
			});
		}
		return false;
	}

	/// <summary>
	/// The team changed; its check is done again.
	/// </summary>
	public void OnChange()
	{
		Setup(m_opponent);
	}

	/// <summary>
	/// The reason the server refused an entry: the rules of the cup's regulation.
	/// </summary>
	public static string GetViolationText(List<RegulationCheck> _checks, TheGame.MatchType _matchType, CupType _cupType, int _scheduleValue)
	{
		bool isTarget = false;
		return new RegulationLogic().GetRuleBookText(_matchType, _scheduleValue, _cupType, true, true, ref isTarget, false, true, false);
	}

	private int getScheduleValue()
	{
		return (matchType == TheGame.MatchType.RegulationRepresentationGame) ? regulationCupScheduleValue : cupScheduleValue;
	}
}
