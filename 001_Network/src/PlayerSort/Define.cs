namespace PlayerSort {
	/// <summary>
	/// Sort keys and unique filters of the player sort. SortType follows the rows of
	/// Sort.CompareList.
	/// </summary>
	public static class Define {
		public enum SortType {
			Position,
			Time,
			Rare,
			Lv,
			PlayerPower,
			Specialty,
			Weight,
			Finish,
			Heading,
			Control,
			Assist,
			Vision,
			Deffensive,
			Tackle,
			KickPower,
			KickAccuracy,
			Speed,
			Toughness,
			Stamina,
			Saving,
			Jump,
			Positioning,
			Reaction,
			Coarching,
			Mental,
		}

		public enum UniqueFilter {
			Invalid = -1,
			Rare,
			Skill,
			SpecialSkill,
			BoostSkill,
			Country,
			ArenaBoost,
			Regulation,
		}

		/// <summary>
		/// Comparison chain of each SortType: the last entry is the main key, the ones before it
		/// break ties from the end toward entry 0.
		/// </summary>
		public static readonly SortType[][] TypeSet = CreateTypeSet();

		public static UniqueFilter ToUniqueFilter( this Filter.FilterType _type ) {
			switch(_type) {
			case Filter.FilterType.Rarelity:	return UniqueFilter.Rare;
			case Filter.FilterType.Logic:		return UniqueFilter.Skill;
			case Filter.FilterType.Special:		return UniqueFilter.SpecialSkill;
			case Filter.FilterType.Boost:		return UniqueFilter.BoostSkill;
			case Filter.FilterType.Country:		return UniqueFilter.Country;
			case Filter.FilterType.ArenaBonus:	return UniqueFilter.ArenaBoost;
			case Filter.FilterType.Cup:			return UniqueFilter.Regulation;
			}
			return UniqueFilter.Invalid;
		}

		private static SortType[][] CreateTypeSet() {
			var count = System.Enum.GetValues( typeof( SortType ) ).Length;
			var set = new SortType[ count ][];
			for(var i = 0; i < count; i++) {
				set[ i ] = new SortType[] { SortType.Time, SortType.Position, SortType.Lv, (SortType)i };
			}
			return set;
		}
	}
}
