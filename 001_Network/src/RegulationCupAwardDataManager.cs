/*
 * Looks up rank reward rows by group. GetMainAward picks one representative reward per group, and
 * GetAwards filters a group by rank. IsShowAwards builds on GetAwards to ask whether any reward
 * for that rank carries a show_top setting other than NONE.
 */
using DataBase;


//リーグ戦順位報酬データマネージャー
public class RegulationCupAwardDataManager : DataBase.ManagerBase<RegulationCupAwardDataManager, RegulationCupAwardData>
{
	public RegulationCupAwardDataManager() : base("regulation_cup_awards", 2, false, false, false)
	{
	}

	//指定の報酬グループの主報酬を返す
	public	static	RegulationCupAwardData	GetMainAward( int _award_group_id )
	{
		bool					b_found_first	= false;
		RegulationCupAwardData	first_data		= null;

		foreach( RegulationCupAwardData	data in AllData )
		{
			if( data.group == _award_group_id )					//指定グループの中で
			{
				// The group's first record is kept as a fallback and is never itself tested for
				// LEFT, and any later LEFT record wins. With A(NONE) then B(LEFT), B is returned.
				// With A(LEFT) then B(NONE), A is returned through the fallback.
				if	( !b_found_first )
				{
					first_data		= data;
					b_found_first	= true;
					continue;
				}
				else
				if	( data.show_top == ( int ) RegulationCupAwardData.SHOW_TOP.LEFT )
				{
					return	data;									//上位報酬設定の報酬が見つかったので返す
				}
			}
		}

		// Null when no record has this group.
		return	first_data;
	}

	//指定の報酬グループから該当する報酬を指定の順位から抽出する
	public	static	RegulationCupAwardData[]	GetAwards
		(
			int	_award_group_id,
			int	_rank
		)
	{
		//指定対象のデータを抽出する
		System.Collections.Generic.List<RegulationCupAwardData>	_select_list_all =	new System.Collections.Generic.List<RegulationCupAwardData>( );

		foreach( RegulationCupAwardData	data in AllData )
		{
			// Both bounds are inclusive, so rank 5 matches a row with rank_min 1 and rank_max 5.
			// No match gives an empty array.
			if
			(
				data.group == _award_group_id	&&
				_rank >= data.rank_min			&&
				_rank <= data.rank_max
			)
			{
				_select_list_all.Add( data );
			}
		}

		return	_select_list_all.ToArray( );
	}

	//指定の報酬グループから該当する報酬が表示するものかを指定の順位から調べる
	public	static	bool	IsShowAwards
		(
			int	_award_group_id,
			int	_rank
		)
	{
		//指定対象のデータを抽出する
		RegulationCupAwardData[]	_awards =	GetAwards( _award_group_id, _rank );

		for( int	i = 0; i < _awards.Length; ++i )
		{
			if	( _awards[ i ].show_top != ( int ) RegulationCupAwardData.SHOW_TOP.NONE )
			{
				return	true;
			}
		}

		return	false;
	}
}
