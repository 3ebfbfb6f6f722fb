/*
 * Holds one screen's sort and filter choice and turns it into the integer values a request sends.
 * Copy and CopyFrom produce an independent copy, and IsFiltering reports whether any filter is on.
 * The GetXForMessage methods cast or convert each setting for the request.
 */
namespace PlayerSort {
	/// <summary>
	/// One screen's sort and filter choice: the sort key and order, the foot, position and keeper
	/// filters and one unique filter (rarity, skill or nationality).
	/// </summary>
	[System.Serializable]
	public class SettingData {
		public Define.SortType mType = Define.SortType.Time;
		public Network.CustomTeamData.CLASSIFICATION mRole = Network.CustomTeamData.CLASSIFICATION.REVERSE;
		/// <summary>
		/// -1 means no foot filter, and IsFiltering treats any other value as an active filter.
		/// </summary>
		public int mFootType = -1;
		/// <summary>
		/// One flag per Formation.PositionBonus value below All, indexed by that enum.
		/// </summary>
		public bool[] mPosition = new bool[ (int)Formation.PositionBonus.All ];
		public bool mKeeper;
		public Define.UniqueFilter mUniqueFilter = Define.UniqueFilter.Invalid;
		public int mFilterType;

		public void Copy( out SettingData _data ) {
			_data = new SettingData();
			_data.CopyFrom( this );
		}

		public void CopyFrom( SettingData _data ) {
			mType = _data.mType;
			mRole = _data.mRole;
			mFootType = _data.mFootType;
			// Cloned so the two settings do not share one position array.
			mPosition = (bool[])_data.mPosition.Clone();
			mKeeper = _data.mKeeper;
			mUniqueFilter = _data.mUniqueFilter;
			mFilterType = _data.mFilterType;
		}

		public bool IsPositionFilter() {
			if(mKeeper) {
				return true;
			}
			foreach(var position in mPosition) {
				if(position) {
					return true;
				}
			}
			return false;
		}

		public bool IsFiltering() {
			// Sort type and order never count as filtering, and neither does mFilterType without a
			// unique filter.
			return mFootType != -1 || IsPositionFilter() || mUniqueFilter != Define.UniqueFilter.Invalid;
		}

		public void ResetUniqueFilter() {
			mUniqueFilter = Define.UniqueFilter.Invalid;
			mFilterType = 0;
		}

		public int GetPositionFilterForMessage( Formation.PositionBonus _position ) {
			return mPosition[ (int)_position ] ? 1 : 0;
		}

		public int GetKeeperFilterForMessage() {
			return mKeeper ? 1 : 0;
		}

		public int GetFilterTypeForMessage() {
			return (int)mUniqueFilter;
		}

		public int GetFilterValueForMessage() {
			return mFilterType;
		}

		public int GetSortRoleForMessage() {
			return (int)mRole;
		}

		public int GetSortTypeForMessage() {
			return (int)mType;
		}
	}
}
