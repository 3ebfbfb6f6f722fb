/*
 * Rarity filter list kept as one lazily built instance. Each element takes an ID from
 * PcFootballerSpecialtiesDataManager.AllData, and a player matches when mRarityType equals that
 * ID. DestroyManager forces a rebuild on the next access.
 */
using System.Collections.Generic;

namespace PlayerSort {
	/// <summary>
	/// Rarity filters: one for each rarity type of the master data.
	/// </summary>
	public class SortRarelity : Filter {
		private static SortRarelity s_instance;

		public static SortRarelity mInstance {
			get {
				if(s_instance == null) {
					s_instance = new SortRarelity();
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
			foreach(var data in PcFootballerSpecialtiesDataManager.AllData) {
				list.Add( Element( FilterType.Rarelity, data.id ) );
			}
			return list;
		}

		protected override bool IsMatch( Player player, FilterElement element ) {
			return player.mRarityType == element.ID;
		}
	}
}
