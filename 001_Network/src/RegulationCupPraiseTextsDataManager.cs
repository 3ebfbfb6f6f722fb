/*
 * Chooses the praise text for a phase and rank by scanning rows in AllData order. The matched key
 * is then resolved to a message through GameStateManager.
 */
using DataBase;


public class RegulationCupPraiseTextsDataManager : ManagerBase<RegulationCupPraiseTextsDataManager, RegulationCupPraiseTextsData>
{
	public RegulationCupPraiseTextsDataManager() : base("regulation_cup_praise_texts", 1, false, false, false){}

	/// <summary>
	/// Bound value that GetPraiseText replaces with the caller's _upper_line. When _upper_line is
	/// itself -2, the bound stays -2.
	/// </summary>
	private	static	int	UPPER_VALUE = -2;
	
	//指定のフェイズ/順位/参加人数の賞賛テキストKeyを返す
    public	static	string	GetPraiseText( int _phase_number, int _rank, int _upper_line)
	{
		string												text_key;

		text_key	= null;

		foreach( RegulationCupPraiseTextsData	data in AllData )
		{
			int		tmp_rank_min =	data.rank_min;
			// Example: a row with rank_min 1 and rank_max -2, called with _upper_line 8, covers
			// ranks 1 to 8.
			if	( tmp_rank_min == UPPER_VALUE &&
				  _upper_line != UPPER_VALUE )
			{
				tmp_rank_min =	_upper_line;
			}
			int		tmp_rank_max =	data.rank_max;
			if	( tmp_rank_max == UPPER_VALUE &&
				  _upper_line != UPPER_VALUE )
			{
				tmp_rank_max =	_upper_line;
			}
			if
			(
				data.phase_number == _phase_number	&&
				_rank >= tmp_rank_min				&&
				_rank <= tmp_rank_max
			)
			{
				text_key	= data.text_key;
				break;
			}
		}
		// Null when no row matches, and only a found key is passed to GetAssistantMessage.
		if( text_key != null )
		{
			text_key	=	GameStateManager.GetAssistantMessage( text_key);
		}
		return	text_key;
	}
}
