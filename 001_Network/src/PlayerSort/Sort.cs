/*
 * Sorts and filters a player list for display. Get takes the Player components, can narrow them by
 * foot, by position and by one unique filter, and then orders the result with a chain of
 * comparisons. The unique filter is handed to the rarity, skill or nationality singleton. The
 * chain runs on static state. Role picks the Up or Down column of CompareList, MainType picks a
 * key sequence from Define.TypeSet, and Index and Type track the key being compared. Each key
 * comparer passes a tie on to SubComparePlayer, which steps to the previous key until the sequence
 * runs out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlayerSort {
	public class Sort {
		/// <summary>
		/// Shared signature of every CompareList entry; it returns a negative, zero or positive
		/// result in the usual comparison sense.
		/// </summary>
		public delegate int CompareMethod( Player _a, Player _b );

		/// <summary>
		/// The row is the integer value of a Define.SortType and the column is the direction (0 for
		/// Up, 1 for Down), so the row order must follow the enum's numeric order. Many sort types
		/// share one field, keeper or common comparer, which then branches on the static Type.
		/// </summary>
		private static CompareMethod[ , ] CompareList = new CompareMethod[ , ] {
			{ ComparePositionUp, ComparePositionDown },
			{ CompareTimeUp, CompareTimeDown },
			{ CompareRareUp, CompareRareDown },
			{ CompareLevelUp, CompareLevelDown },
			{ CompareCommonUp, CompareCommonDown },
			{ CompareSpecialtyUp, CompareSpecialtyDown },
			{ CompareWeightUp, CompareWeightDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareCommonUp, CompareCommonDown },
			{ CompareFieldUp, CompareFieldDown },
			{ CompareKeeperUp, CompareKeeperDown },
			{ CompareKeeperUp, CompareKeeperDown },
			{ CompareKeeperUp, CompareKeeperDown },
			{ CompareKeeperUp, CompareKeeperDown },
			{ CompareKeeperUp, CompareKeeperDown },
			{ CompareCommonUp, CompareCommonDown }
		};

		/// <summary>
		/// Column used for the primary key: 0 for a NORMAL classification, otherwise 1.
		/// </summary>
		private static int Role;
		/// <summary>
		/// MainType, Type and Index are shared by ComparePlayer and SubComparePlayer during one
		/// comparison. Index is the position in the MainType sequence and Type the key at that
		/// position, read by CompareField, CompareKeeper and CompareCommon.
		/// </summary>
		private static Define.SortType MainType;
		private static Define.SortType Type;
		private static int Index;

		static Sort() {
			Role = 0;
			Index = 0;
		}

		/// <summary>
		/// Returns null only when an argument is null. Objects without a Player component are
		/// dropped, the out-of-filter list is discarded, and the survivors are mapped back to their
		/// game objects in sorted order.
		/// </summary>
		public static List<GameObject> Get( List<GameObject> _list, SettingData _data ) {
			if(_list == null || _data == null) {
				return null;
			}
			var list = new List<Player>();
			foreach(var go in _list) {
				var player = go.GetComponent<Player>();
				if(player) {
					list.Add( player );
				}
			}
			var out_list = new List<Player>();
			var result_list = Get( list, _data, out out_list );
			var return_list = new List<GameObject>();
			if(result_list != null) {
				foreach(var player in result_list) {
					return_list.Add( player.gameObject );
				}
			}
			return return_list;
		}

		/// <summary>
		/// Returns the players that pass the filters, sorted, and gives the excluded players, also
		/// sorted, through _out_list. With no filter active, _out_list is null and the caller's own
		/// list is sorted in place and returned. Role and MainType are set here, so the chain
		/// comparers only work after this call.
		/// </summary>
		public static List<Player> Get( List<Player> _list, SettingData _data, out List<Player> _out_list ) {
			if(_list == null || _data == null) {
				_out_list = null;
				return null;
			}
			Role = (_data.mRole == Network.CustomTeamData.CLASSIFICATION.NORMAL) ? 0 : 1;
			MainType = _data.mType;

			List<Player> result = null;
			if(!_data.IsFiltering()) {
				// Runs two passes: first by footballer ID, then by the configured key chain.
				_list.Sort( CompareIDUp );
				_list.Sort( ComparePlayer );
				_out_list = null;
				result = _list;
			} else {
				// Works on a copy so that _list still holds every player and the excluded ones can
				// be found.
				var inList = new List<Player>( _list );
				inList = GetFiltering( inList, _data );
				_out_list = GetOutOfFilter( _list, inList );
				inList.Sort( CompareIDUp );
				_out_list.Sort( CompareIDUp );
				inList.Sort( ComparePlayer );
				_out_list.Sort( ComparePlayer );
				result = inList;
			}
			return result;
		}

		/// <summary>
		/// A negative index returns the filter unchanged. For the rarity, skill and nationality
		/// families, the matching singleton gives the element's type at that index, converted back
		/// to a UniqueFilter. Any other kind yields Invalid.
		/// </summary>
		public static Define.UniqueFilter GetFilterType( Define.UniqueFilter filter, int index ) {
			if(index < 0) {
				return filter;
			}
			Define.UniqueFilter type = Define.UniqueFilter.Invalid;
			switch(filter) {
			case Define.UniqueFilter.Rare: {
					type = SortRarelity.mInstance.GetFilterType( index ).ToUniqueFilter();
					break;
				}
			case Define.UniqueFilter.Skill:
			case Define.UniqueFilter.SpecialSkill:
			case Define.UniqueFilter.BoostSkill: {
					type = SortSkills.mInstance.GetFilterType( index ).ToUniqueFilter();
					break;
				}
			case Define.UniqueFilter.Country:
			case Define.UniqueFilter.ArenaBoost:
			case Define.UniqueFilter.Regulation: {
					type = SortNationalities.mInstance.GetFilterType( index ).ToUniqueFilter();
					break;
				}
			}
			return type;
		}

		/// <summary>
		/// Returns the ID of the element at index in the catalogue for the filter's family, or -1
		/// for a kind outside the three families.
		/// </summary>
		public static int GetFilterID( Define.UniqueFilter filter, int index ) {
			int id = -1;
			switch(filter) {
			case Define.UniqueFilter.Rare: {
					id = SortRarelity.mInstance.GetFilterID( index );
					break;
				}
			case Define.UniqueFilter.Skill:
			case Define.UniqueFilter.SpecialSkill:
			case Define.UniqueFilter.BoostSkill: {
					id = SortSkills.mInstance.GetFilterID( index );
					break;
				}
			case Define.UniqueFilter.Country:
			case Define.UniqueFilter.ArenaBoost:
			case Define.UniqueFilter.Regulation: {
					id = SortNationalities.mInstance.GetFilterID( index );
					break;
				}
			}
			return id;
		}

		/// <summary>
		/// Looks up by ID using the specific Filter.FilterType, so Skill, SpecialSkill and
		/// BoostSkill search different types within SortSkills. A kind not listed gives -1.
		/// </summary>
		public static int GetFilterIndex( Define.UniqueFilter filter, int id ) {
			int index = -1;
			switch(filter) {
			case Define.UniqueFilter.Rare: {
					index = SortRarelity.mInstance.GetFilterIndex( Filter.FilterType.Rarelity, id );
					break;
				}
			case Define.UniqueFilter.Skill: {
					index = SortSkills.mInstance.GetFilterIndex( Filter.FilterType.Logic, id );
					break;
				}
			case Define.UniqueFilter.SpecialSkill: {
					index = SortSkills.mInstance.GetFilterIndex( Filter.FilterType.Special, id );
					break;
				}
			case Define.UniqueFilter.BoostSkill: {
					index = SortSkills.mInstance.GetFilterIndex( Filter.FilterType.Boost, id );
					break;
				}
			case Define.UniqueFilter.Country: {
					index = SortNationalities.mInstance.GetFilterIndex( Filter.FilterType.Country, id );
					break;
				}
			case Define.UniqueFilter.Regulation: {
					index = SortNationalities.mInstance.GetFilterIndex( Filter.FilterType.Cup, id );
					break;
				}
			case Define.UniqueFilter.ArenaBoost: {
					index = SortNationalities.mInstance.GetFilterIndex( Filter.FilterType.ArenaBonus, id );
					break;
				}
			}
			return index;
		}

		/// <summary>
		/// Applies the foot, position and unique filters in that order to a copy. The argument list
		/// is not changed, but _data may be rewritten.
		/// </summary>
		private static List<Player> GetFiltering( List<Player> _list, SettingData _data ) {
			var list = new List<Player>( _list );
			if(_data.mFootType != -1) {
				list = FilterFoot( list, _data.mFootType );
			}
			if(_data.IsPositionFilter()) {
				list = FilterPosition( list, _data );
			}
			// mFilterType holds an element ID here and is turned into a catalogue index before
			// filtering.
			var index = GetFilterIndex( _data.mUniqueFilter, _data.mFilterType );
			if(index < 0) {
				// An ID that does not resolve clears the unique filter in the settings, so later
				// reads of _data see it as unset.
				_data.ResetUniqueFilter();
			} else {
				Filter.FilterElement? element = null;
				switch(_data.mUniqueFilter) {
				case Define.UniqueFilter.Rare: {
						list = SortRarelity.mInstance.Filtering( list, index );
						element = SortRarelity.mInstance.GetFilter( index );
						break;
					}
				case Define.UniqueFilter.Skill:
				case Define.UniqueFilter.SpecialSkill:
				case Define.UniqueFilter.BoostSkill: {
						list = SortSkills.mInstance.Filtering( list, index );
						element = SortSkills.mInstance.GetFilter( index );
						break;
					}
				case Define.UniqueFilter.Country:
				case Define.UniqueFilter.ArenaBoost:
				case Define.UniqueFilter.Regulation: {
						list = SortNationalities.mInstance.Filtering( list, index );
						element = SortNationalities.mInstance.GetFilter( index );
						break;
					}
				}
				// Writes the applied element's own type and ID back into the settings, so the
				// stored kind and ID follow the element found at that index.
				if(element != null) {
					switch(element.Value.Type) {
					case Filter.FilterType.Rarelity: {
							_data.mUniqueFilter = Define.UniqueFilter.Rare;
							break;
						}
					case Filter.FilterType.Logic: {
							_data.mUniqueFilter = Define.UniqueFilter.Skill;
							break;
						}
					case Filter.FilterType.Special: {
							_data.mUniqueFilter = Define.UniqueFilter.SpecialSkill;
							break;
						}
					case Filter.FilterType.Boost: {
							_data.mUniqueFilter = Define.UniqueFilter.BoostSkill;
							break;
						}
					case Filter.FilterType.Country: {
							_data.mUniqueFilter = Define.UniqueFilter.Country;
							break;
						}
					case Filter.FilterType.ArenaBonus: {
							_data.mUniqueFilter = Define.UniqueFilter.ArenaBoost;
							break;
						}
					case Filter.FilterType.Cup: {
							_data.mUniqueFilter = Define.UniqueFilter.Regulation;
							break;
						}
					}
					_data.mFilterType = element.Value.ID;
				}
			}
			return list;
		}

		/// <summary>
		/// Collects the players of _list that are not == to any player in _filter, keeping _list's
		/// order. The cost grows with the product of both sizes.
		/// </summary>
		private static List<Player> GetOutOfFilter( List<Player> _list, List<Player> _filter ) {
			var result = new List<Player>();
			foreach(var val in _list) {
				var ok = false;
				foreach(var filter in _filter) {
					if(val == filter) {
						ok = true;
						break;
					}
				}
				if(!ok) {
					result.Add( val );
				}
			}
			return result;
		}

		/// <summary>
		/// Removes in place each player whose mFoot differs from _foot. Walking from the end keeps
		/// the unvisited indexes valid after a removal. The caller skips this when mFootType is -1.
		/// </summary>
		private static List<Player> FilterFoot( List<Player> _list, int _foot ) {
			for(var i = _list.Count - 1; i >= 0; i--) {
				var player = _list[ i ];
				if(player.mFoot != _foot) {
					_list.Remove( player );
				}
			}
			return _list;
		}

		/// <summary>
		/// Keeps a goalkeeper-tagged player only when mKeeper is set. Any other player is cast to
		/// FieldPlayer and kept when some position flagged in mPosition has aptitude above zero at
		/// the same index in mAptitude.
		/// </summary>
		private static List<Player> FilterPosition( List<Player> _list, SettingData _data ) {
			for(var i = _list.Count - 1; i >= 0; i--) {
				var remove = true;
				var player = _list[ i ];
				if(player.gameObject.tag == "Goal Keeper") {
					if(_data.mKeeper) {
						remove = false;
					}
				} else {
					var field = (FieldPlayer)player;
					for(var j = 0; j < _data.mPosition.Length; j++) {
						if(_data.mPosition[ j ] && field.mAptitude[ j ] > 0) {
							remove = false;
						}
					}
				}
				if(remove) {
					_list.Remove( player );
				}
			}
			return _list;
		}

		/// <summary>
		/// The last entry of the MainType sequence is the primary key and earlier entries are
		/// tie-breakers, so that sequence needs at least one entry. Resetting Index here starts
		/// every comparison fresh. With three entries, Index starts at 2, ties move it to 1 and
		/// then 0, and a tie at 0 drives it to -1, so the pair compares equal.
		/// </summary>
		private static int ComparePlayer( Player _a, Player _b ) {
			Index = Define.TypeSet[ (int)MainType ].Length - 1;
			Type = Define.TypeSet[ (int)MainType ][ Index ];
			return CompareList[ (int)Type, Role ].Invoke( _a, _b );
		}

		/// <summary>
		/// The direction of a tie-breaker does not always follow Role. Position always uses the Up
		/// comparer, and Time, Rare, Lv, PlayerPower, Specialty and Weight always use Down. For
		/// example, with Role 0 a tie broken on Lv still puts higher levels first. Other keys keep
		/// Role.
		/// </summary>
		private static int SubComparePlayer( Player _a, Player _b ) {
			Index--;
			if(Index < 0) {
				return 0;
			}
			Type = Define.TypeSet[ (int)MainType ][ Index ];
			var role = Role;
			switch(Type) {
			case Define.SortType.Position: {
					role = 0;
					break;
				}
			case Define.SortType.Time:
			case Define.SortType.Rare:
			case Define.SortType.Lv:
			case Define.SortType.PlayerPower:
			case Define.SortType.Specialty:
			case Define.SortType.Weight: {
					role = 1;
					break;
				}
			}
			return CompareList[ (int)Type, role ].Invoke( _a, _b );
		}

		/// <summary>
		/// Plain ID order for the first pass; it does not touch the chain state.
		/// </summary>
		private static int CompareIDUp( Player _a, Player _b ) {
			return _a.m_PcFootballerID.CompareTo( _b.m_PcFootballerID );
		}

		private static int CompareIDDown( Player _a, Player _b ) {
			return _b.m_PcFootballerID.CompareTo( _a.m_PcFootballerID );
		}

		private static int CompareTimeUp( Player _a, Player _b ) {
			// A helper counts as owned ID 0; other players are compared by their owned ID cast to
			// int.
			int sort = ((_a.IsHelper) ? 0 : (int)_a.m_OwnedFootballerID).CompareTo( (_b.IsHelper) ? 0 : (int)_b.m_OwnedFootballerID );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		/// <summary>
		/// A Down comparer swaps operands only for its own key and still passes (_a, _b) on,
		/// because SubComparePlayer chooses the tie-breaker's direction itself.
		/// </summary>
		private static int CompareTimeDown( Player _a, Player _b ) {
			int sort = ((_b.IsHelper) ? 0 : (int)_b.m_OwnedFootballerID).CompareTo( (_a.IsHelper) ? 0 : (int)_a.m_OwnedFootballerID );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		/// <summary>
		/// Compares the rarity count first, then the rarity type priority from
		/// PcFootballerSpecialtiesDataManager.ComparePriority, then the rest of the chain.
		/// </summary>
		private static int CompareRareUp( Player _a, Player _b ) {
			int sort = _a.mRarityCount.CompareTo( _b.mRarityCount );
			if(sort != 0) {
				return sort;
			}
			sort = PcFootballerSpecialtiesDataManager.ComparePriority( _a.mRarityType, _b.mRarityType );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		private static int CompareRareDown( Player _a, Player _b ) {
			int sort = _b.mRarityCount.CompareTo( _a.mRarityCount );
			if(sort != 0) {
				return sort;
			}
			sort = PcFootballerSpecialtiesDataManager.ComparePriority( _b.mRarityType, _a.mRarityType );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		private static int CompareLevelUp( Player _a, Player _b ) {
			int sort = _a.mCurrentLevel.CompareTo( _b.mCurrentLevel );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		private static int CompareLevelDown( Player _a, Player _b ) {
			int sort = _b.mCurrentLevel.CompareTo( _a.mCurrentLevel );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		/// <summary>
		/// Uses the same priority check on mRarityType as the second step of the rarity key,
		/// without the count.
		/// </summary>
		private static int CompareSpecialtyUp( Player _a, Player _b ) {
			int sort = PcFootballerSpecialtiesDataManager.ComparePriority( _a.mRarityType, _b.mRarityType );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		private static int CompareSpecialtyDown( Player _a, Player _b ) {
			int sort = PcFootballerSpecialtiesDataManager.ComparePriority( _b.mRarityType, _a.mRarityType );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		private static int CompareWeightUp( Player _a, Player _b ) {
			int sort = _a.mWeight.CompareTo( _b.mWeight );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		private static int CompareWeightDown( Player _a, Player _b ) {
			int sort = _b.mWeight.CompareTo( _a.mWeight );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		private static int ComparePositionUp( Player _a, Player _b ) {
			int sort = _a.mPositionCategory.CompareTo( _b.mPositionCategory );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		private static int ComparePositionDown( Player _a, Player _b ) {
			int sort = _b.mPositionCategory.CompareTo( _a.mPositionCategory );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		/// <summary>
		/// Returns true only when both players are tagged "Field Player". With different tags,
		/// _result is 1 when the first argument is a field player and -1 otherwise. Two goalkeepers
		/// give 0 and skip the tie-breakers. CompareFieldUp therefore puts field players after
		/// keepers. CompareFieldDown passes the pair reversed, so it puts them first.
		/// </summary>
		private static bool EqualFieldTag( ref int _result, Player _a, Player _b ) {
			if(_a.gameObject.tag != _b.gameObject.tag) {
				if(_a.gameObject.tag == "Field Player") {
					_result = 1;
				} else {
					_result = -1;
				}
				return false;
			}
			if(_a.gameObject.tag == "Goal Keeper") {
				_result = 0;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Mirror for goalkeeper keys. A tag difference gives 1 when the first argument is a
		/// goalkeeper, and two field players give 0 with no tie-break. The Up form puts keepers
		/// last and the Down form puts them first.
		/// </summary>
		private static bool EqualKeeperTag( ref int _result, Player _a, Player _b ) {
			if(_a.gameObject.tag != _b.gameObject.tag) {
				if(_a.gameObject.tag == "Goal Keeper") {
					_result = 1;
				} else {
					_result = -1;
				}
				return false;
			}
			if(_a.gameObject.tag == "Field Player") {
				_result = 0;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reached only after both players were found to be field players. Each player's stat for
		/// the current Type comes from its FieldPlayer component, with operands swapped for the
		/// descending form; the Finish key compares Agility. A Type not listed returns 0 without
		/// consulting tie-breakers.
		/// </summary>
		private static int CompareField( Player _a, Player _b, bool _up ) {
			var a = (_up) ? _a : _b;
			var b = (_up) ? _b : _a;
			var fa = a.gameObject.GetComponent<FieldPlayer>();
			var fb = b.gameObject.GetComponent<FieldPlayer>();
			int sort = 0;
			switch(Type) {
			case Define.SortType.Finish: {
					sort = fa.Agility.CompareTo( fb.Agility );
					break;
				}
			case Define.SortType.Heading: {
					sort = fa.Header.CompareTo( fb.Header );
					break;
				}
			case Define.SortType.Control: {
					sort = fa.Control.CompareTo( fb.Control );
					break;
				}
			case Define.SortType.Assist: {
					sort = fa.Assist.CompareTo( fb.Assist );
					break;
				}
			case Define.SortType.Vision: {
					sort = fa.Vision.CompareTo( fb.Vision );
					break;
				}
			case Define.SortType.Deffensive: {
					sort = fa.Defense.CompareTo( fb.Defense );
					break;
				}
			case Define.SortType.Tackle: {
					sort = fa.Tackle.CompareTo( fb.Tackle );
					break;
				}
			case Define.SortType.KickPower: {
					sort = fa.ShotPower.CompareTo( fb.ShotPower );
					break;
				}
			case Define.SortType.KickAccuracy: {
					sort = fa.ShotAccuracy.CompareTo( fb.ShotAccuracy );
					break;
				}
			case Define.SortType.Speed: {
					sort = fa.Speed.CompareTo( fb.Speed );
					break;
				}
			case Define.SortType.Stamina: {
					sort = fa.Stamina.CompareTo( fb.Stamina );
					break;
				}
			default: {
					return 0;
				}
			}
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		private static int CompareFieldUp( Player _a, Player _b ) {
			int result = 0;
			if(!EqualFieldTag( ref result, _a, _b )) {
				return result;
			}
			return CompareField( _a, _b, true );
		}

		private static int CompareFieldDown( Player _a, Player _b ) {
			int result = 0;
			if(!EqualFieldTag( ref result, _b, _a )) {
				return result;
			}
			return CompareField( _a, _b, false );
		}

		/// <summary>
		/// Same scheme for goalkeeper stats from the GoalKeeper component. An unlisted Type returns
		/// 0 straight away.
		/// </summary>
		private static int CompareKeeper( Player _a, Player _b, bool _up ) {
			var a = (_up) ? _a : _b;
			var b = (_up) ? _b : _a;
			var gka = a.gameObject.GetComponent<GoalKeeper>();
			var gkb = b.gameObject.GetComponent<GoalKeeper>();
			int sort = 0;
			switch(Type) {
			case Define.SortType.Saving: {
					sort = gka.Saving.CompareTo( gkb.Saving );
					break;
				}
			case Define.SortType.Jump: {
					sort = gka.Jump.CompareTo( gkb.Jump );
					break;
				}
			case Define.SortType.Positioning: {
					sort = gka.Positioning.CompareTo( gkb.Positioning );
					break;
				}
			case Define.SortType.Reaction: {
					sort = gka.Reaction.CompareTo( gkb.Reaction );
					break;
				}
			case Define.SortType.Coarching: {
					sort = gka.Coarching.CompareTo( gkb.Coarching );
					break;
				}
			default: {
					return 0;
				}
			}
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		private static int CompareKeeperUp( Player _a, Player _b ) {
			int result = 0;
			if(!EqualKeeperTag( ref result, _a, _b )) {
				return result;
			}
			return CompareKeeper( _a, _b, true );
		}

		private static int CompareKeeperDown( Player _a, Player _b ) {
			int result = 0;
			if(!EqualKeeperTag( ref result, _b, _a )) {
				return result;
			}
			return CompareKeeper( _a, _b, false );
		}

		/// <summary>
		/// Puts both kinds of player on one scale. A field player gives PlayerPower, Toughness or
		/// mMental, and a goalkeeper gives Total, Toughness or mMental, so a field player and a
		/// keeper can be ordered against each other on PlayerPower. An unrecognised tag or Type on
		/// either side returns 0 at once.
		/// </summary>
		private static int CompareCommon( Player _a, Player _b, bool _up ) {
			var a = (_up) ? _a : _b;
			var b = (_up) ? _b : _a;
			int first = 0;
			int second = 0;
			switch(a.gameObject.tag) {
			case "Field Player": {
					var fp_a = a.gameObject.GetComponent<FieldPlayer>();
					switch(Type) {
					case Define.SortType.PlayerPower: {
							first = fp_a.PlayerPower;
							break;
						}
					case Define.SortType.Toughness: {
							first = fp_a.Toughness;
							break;
						}
					case Define.SortType.Mental: {
							first = fp_a.mMental;
							break;
						}
					default: {
							return 0;
						}
					}
					break;
				}
			case "Goal Keeper": {
					var gp_a = a.gameObject.GetComponent<GoalKeeper>();
					switch(Type) {
					case Define.SortType.PlayerPower: {
							first = gp_a.Total;
							break;
						}
					case Define.SortType.Toughness: {
							first = gp_a.Toughness;
							break;
						}
					case Define.SortType.Mental: {
							first = gp_a.mMental;
							break;
						}
					default: {
							return 0;
						}
					}
					break;
				}
			default: {
					return 0;
				}

			}
			switch(b.gameObject.tag) {
			case "Field Player": {
					var fp_a = b.gameObject.GetComponent<FieldPlayer>();
					switch(Type) {
					case Define.SortType.PlayerPower: {
							second = fp_a.PlayerPower;
							break;
						}
					case Define.SortType.Toughness: {
							second = fp_a.Toughness;
							break;
						}
					case Define.SortType.Mental: {
							second = fp_a.mMental;
							break;
						}
					default: {
							return 0;
						}
					}
					break;
				}
			case "Goal Keeper": {
					var gp_a = b.gameObject.GetComponent<GoalKeeper>();
					switch(Type) {
					case Define.SortType.PlayerPower: {
							second = gp_a.Total;
							break;
						}
					case Define.SortType.Toughness: {
							second = gp_a.Toughness;
							break;
						}
					case Define.SortType.Mental: {
							second = gp_a.mMental;
							break;
						}
					default: {
							return 0;
						}
					}
					break;
				}
			default: {
					return 0;
				}
			}
			int sort = 0;
			sort = first.CompareTo( second );
			if(sort != 0) {
				return sort;
			}
			return SubComparePlayer( _a, _b );
		}

		/// <summary>
		/// CompareCommonUp and CompareCommonDown differ only in the _up flag, which sets the
		/// operand order.
		/// </summary>
		private static int CompareCommonUp( Player _a, Player _b ) {
			return CompareCommon( _a, _b, true );
		}

		private static int CompareCommonDown( Player _a, Player _b ) {
			return CompareCommon( _a, _b, false );
		}
	}
}
