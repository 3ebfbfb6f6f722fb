/*
 * Nationality filter list kept as one lazily built instance. The first read of mInstance creates
 * it and calls UpdateFilter. DestroyManager drops it, so the next read builds a fresh one from the
 * current choice data.
 */
using System.Collections.Generic;

namespace PlayerSort {
	/// <summary>
	/// Nationality filters: one for each nationality a player can choose.
	/// </summary>
	public class SortNationalities : Filter {
		private static SortNationalities s_instance;

		public static SortNationalities mInstance {
			get {
				if(s_instance == null) {
					s_instance = new SortNationalities();
					s_instance.UpdateFilter();
				}
				return s_instance;
			}
		}

		public static void DestroyManager() {
			s_instance = null;
		}

		protected override List<FilterElement> CreateElements() {
			var list = new List<FilterElement>();
			foreach(var data in NationalityDataManager.MakeChoiceList()) {
				list.Add( Element( FilterType.Country, data.id ) );
			}
			return list;
		}

		protected override bool IsMatch( Player player, FilterElement element ) {
			return player.mNationalityID == element.ID;
		}
	}
}
