using System.Collections.Generic;

/// <summary>
/// 大会・リーグのレギュレーション（編成ルール）の取得、ルールブックの文言、チームの判定
/// </summary>
public class RegulationLogic
{
	/// <summary>
	/// The regulation of a cup schedule, a regulation cup schedule or a career league; null when
	/// the match type has none or the id is unknown.
	/// </summary>
	public RegulationData GetRegulation(TheGame.MatchType _type, int _id)
	{
		int regulationId = 0;
		switch (_type)
		{
		case TheGame.MatchType.RepresentationGame:
			CupScheduleData cup = CupScheduleDataManager.Get(_id);
			if (cup != null) { regulationId = cup.regulation_id; }
			break;
		case TheGame.MatchType.RegulationRepresentationGame:
			RegulationCupScheduleData regulationCup = RegulationCupScheduleDataManager.Get(_id);
			if (regulationCup != null) { regulationId = regulationCup.regulation_id; }
			break;
		case TheGame.MatchType.CareerMatch:
		case TheGame.MatchType.CareerRaidMatch:
			CareerLeaguesData league = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(_id);
			if (league != null) { regulationId = league.regulation_id; }
			break;
		}
		if (regulationId == 0)
		{
			return null;
		}
		return RegulationDataManager.Get(regulationId);
	}

	/// <summary>
	/// The rules of the regulation, one a line after its name; with no regulation the "no rules"
	/// text. _isTarget tells whether a regulation applies.
	/// </summary>
	public string GetRuleBookText(TheGame.MatchType _type, int _id, CupType _cupType, bool _withName, bool _isEntry, ref bool _isTarget, bool _isArena, bool _withRules, bool _isOpponent)
	{
		RegulationData regulation = GetRegulation(_type, _id);
		_isTarget = (regulation != null);
		if (regulation == null)
		{
			return TextDataManager.Change("MSG_FORMATION_D_REGULATION_25");
		}
		string text = _withName ? regulation.name + "\n" : string.Empty;
		if (_withRules)
		{
			foreach (string rule in getRuleTexts(regulation))
			{
				text += rule + "\n";
			}
		}
		return text;
	}

	/// <summary>
	/// The rules the team on the pitch (keeper and ten field players) breaks; empty when it keeps
	/// them all.
	/// </summary>
	public List<string> Check(RegulationData _regulation, Team _team)
	{
		List<string> violations = new List<string>();
		if (_regulation == null || _team == null)
		{
			return violations;
		}
		List<Player> players = new List<Player>();
		players.Add(_team.GetGoalKeeperData());
		for (int i = 0; i < 10; ++i)
		{
			players.Add(_team.GetFieldPlayerData(i));
		}
		int total = 0;
		bool overRarity = false;
		foreach (Player player in players)
		{
			if (player == null)
			{
				continue;
			}
			total += player.mRarityCount;
			if (_regulation.pitch_limit_rarity_max > 0 && player.mRarityCount > _regulation.pitch_limit_rarity_max)
			{
				overRarity = true;
			}
		}
		if (overRarity)
		{
			violations.Add(rarityMaxText(_regulation));
		}
		if (_regulation.pitch_limit_total_rarity_max > 0 && total > _regulation.pitch_limit_total_rarity_max)
		{
			violations.Add(totalRarityMaxText(_regulation));
		}
		return violations;
	}

	private List<string> getRuleTexts(RegulationData _regulation)
	{
		List<string> rules = new List<string>();
		if (_regulation.pitch_limit_rarity_max > 0)
		{
			rules.Add(rarityMaxText(_regulation));
		}
		if (_regulation.pitch_limit_total_rarity_max > 0)
		{
			rules.Add(totalRarityMaxText(_regulation));
		}
		return rules;
	}

	private string rarityMaxText(RegulationData _regulation)
	{
		return TextFormatter.Format(TextDataManager.Change("MSG_ARENA_T_REGULATION_LIMIT_RARITY_MAX"), _regulation.pitch_limit_rarity_max);
	}

	private string totalRarityMaxText(RegulationData _regulation)
	{
		return TextFormatter.Format(TextDataManager.Change("MSG_ARENA_T_REGULATION_LIMIT_TOTAL_RARITY_MAX"), _regulation.pitch_limit_total_rarity_max);
	}
}
