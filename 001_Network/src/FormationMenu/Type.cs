/*
 * Names eight formation-menu cases, Edit = 0 through All = 7.
 */
using System;

namespace FormationMenu
{
	public enum Type
	{
		Edit,
		Select,
		Rematch,
		Briefing,
		Entry,
		Score,
		Survey,
		All,
	}
}
