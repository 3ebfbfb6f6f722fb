using System.Collections.Generic;

namespace PlayerSort {
	/// <summary>
	/// One list of unique filters (rarities, skills or nationalities) built from the master data;
	/// a filter is picked by its index in the list.
	/// </summary>
	public abstract class Filter {
		public enum FilterType {
			Rarelity,
			Logic,
			Special,
			Boost,
			Country,
			ArenaBonus,
			Cup,
		}

		public struct FilterElement {
			public FilterType Type;
			public int ID;
		}

		protected List<FilterElement> m_elements = new List<FilterElement>();

		/// <summary>
		/// Builds the list again from the master data.
		/// </summary>
		public void UpdateFilter() {
			m_elements = CreateElements();
		}

		public FilterType GetFilterType( int index ) {
			return m_elements[ index ].Type;
		}

		public int GetFilterID( int index ) {
			return m_elements[ index ].ID;
		}

		public FilterElement GetFilter( int index ) {
			return m_elements[ index ];
		}

		/// <summary>
		/// -1 when the list holds no filter of that type and ID.
		/// </summary>
		public int GetFilterIndex( FilterType type, int id ) {
			return m_elements.FindIndex( element => element.Type == type && element.ID == id );
		}

		public List<Player> Filtering( List<Player> _list, int index ) {
			var element = m_elements[ index ];
			return _list.FindAll( player => IsMatch( player, element ) );
		}

		protected abstract List<FilterElement> CreateElements();

		protected abstract bool IsMatch( Player player, FilterElement element );

		protected static FilterElement Element( FilterType type, int id ) {
			var element = new FilterElement();
			element.Type = type;
			element.ID = id;
			return element;
		}
	}
}
