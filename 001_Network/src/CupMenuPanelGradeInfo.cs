/*
 * Writes grade and phase guidance lines into three info texts for normal, regulation or beginner,
 * and challenge cups, and shows or hides the two text bases. For normal cups it derives the next,
 * lower and higher grades from the current rank and the phase's rank thresholds, clamped to the
 * grade range.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// グレード情報パネル
/// </summary>
public class CupMenuPanelGradeInfo : MonoBehaviour
{
	public GameObject	e_TextBase1;

	public GameObject	e_TextBase2;
	public Text			e_InfoText1;

	public Text			e_InfoText2;

	public Text			e_InfoText3;


	/// <summary>
	/// A phase counts as last when phase_num equals phase_panel_num; the cup type picks which lines
	/// are written, and any type other than NORMAL, BEGINNER or REGULATION writes none.
	/// </summary>
	public void SetNormalCupInfo( CupScheduleData now_schedule_data, int phase_num, int phase_panel_num, CupPhaseData phase_data, int current_rank, int current_grade )
	{
		string current_grade_str = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_GRADE"), CupScene.GRADE_WORD[current_grade]);

		bool is_last_phase = (phase_num == phase_panel_num);

		CupScheduleData next_cup = CupScheduleDataManager.GetNextCup(now_schedule_data);
		
		WorldCupType cup_type = (WorldCupType)now_schedule_data.world_cup_type;
		string cup_name = now_schedule_data.name;

		string phase_name = phase_data.GetPhaseName();
		int upper_rank = phase_data.upper_user_count;
		int lower_rank = phase_data.lower_user_count;
		string next_cup_name = string.Empty;
		
		if(next_cup != null)
		{
			next_cup_name = next_cup.name;
		}

		//最大グレード
		int max_grade = 0;
		// The upper grade limit is two below GRADE_WORD's length for REGULATION and NORMAL, one
		// below it for BEGINNER, and 0 for other types.
		if(cup_type == WorldCupType.REGULATION || cup_type == WorldCupType.NORMAL){
			max_grade = CupScene.GRADE_WORD.Length - 2;
		}else if(cup_type == WorldCupType.BEGINNER){
			max_grade = CupScene.GRADE_WORD.Length -1;
		}

		//仮で昇格予定のグレード格納
		int next_grade = current_grade;

		// In the last phase of a NORMAL cup the projection starts from grade 2, not from the
		// current grade.
		if(cup_type == WorldCupType.NORMAL && is_last_phase)
		{
			next_grade = 2;
		}

		// 上位
		if( current_rank != 0 && current_rank <= upper_rank )
		{
			next_grade -= 1;
			if(next_grade < 1){
				next_grade = 1;
			}
		}
		// 下位
		else if( current_rank == 0 || current_rank >= lower_rank )
		{
			next_grade += 1;
			if(next_grade > max_grade){
				next_grade = max_grade;
			}
		}

		//降格予定のグレード
		int shit_grade = current_grade - 1;
		if(shit_grade < 1){
			shit_grade = 1;
		}
		//昇格予定のグレード
		int up_grade = current_grade + 1;
		if(up_grade > max_grade){
			up_grade = max_grade;
		}
		switch (cup_type)
		{
		case WorldCupType.NORMAL:
			if (is_last_phase)
			{
				e_InfoText1.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_13"), next_cup_name);
				e_InfoText2.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_ENTRYGRADE"), CupScene.GRADE_WORD[next_grade]);  
				e_InfoText3.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_15"), CupScene.GetRankStr(upper_rank), CupScene.GRADE_WORD[shit_grade]);
			}
			else
			{
				e_InfoText1.text = phase_name;
				e_InfoText2.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_12"), CupScene.GetRankStr(upper_rank), (phase_num + 1));
			}
			break;

		case WorldCupType.BEGINNER:
		case WorldCupType.REGULATION:
			if (is_last_phase)
			{
				e_InfoText1.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_FINAL"), cup_name);
				e_InfoText2.text = TextDataManager.Change("MSG_CUPTOP_T_18");
			}
			else
			{
				//現在を表示
				e_InfoText1.text = current_grade_str;
				// At grade 1 the threshold shown is lower_rank minus 1, not upper_rank.
				if(current_grade == 1)
				{
					e_InfoText2.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_15"), CupScene.GetRankStr(lower_rank - 1), CupScene.GRADE_WORD[shit_grade]);
				}else{
					e_InfoText2.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_15"), CupScene.GetRankStr(upper_rank), CupScene.GRADE_WORD[shit_grade]);
				}
				// At or above max_grade the threshold shown is upper_rank plus 1, not lower_rank.
				if(current_grade >= max_grade)
				{
					e_InfoText3.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_16"), CupScene.GetRankStr(upper_rank + 1), CupScene.GRADE_WORD[up_grade]);
				}else{
					e_InfoText3.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_16"), CupScene.GetRankStr(lower_rank), CupScene.GRADE_WORD[up_grade]);
				}
			}
			break;
		default:
			break;
		}

		setBaseActive(true);
	}

	/// <summary>
	/// On a phase that is not the last, e_InfoText1 is left unchanged and only the advance line for
	/// the next phase is written.
	/// </summary>
	public void SetRegulationAndBeginnerCupInfo( int phase_num, int phase_panel_num, string cup_name, int upper_rank )
	{
		bool is_last_phase = (phase_num == phase_panel_num);
		if( is_last_phase )
		{
			e_InfoText1.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_FINAL"), cup_name);
			e_InfoText2.text = TextDataManager.Change("MSG_CUPTOP_T_18");
		}
		else
		{
			e_InfoText2.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_12"), CupScene.GetRankStr(upper_rank), (phase_num +1));
		}
		setBaseActive(true);
	}
	/// <summary>
	/// Challenge cups show a single message and hide both text bases.
	/// </summary>
	public void SetChallengeCupInfo()
	{
		e_InfoText1.text = TextDataManager.Change("MSG_CUPTOP_T_18");
		setBaseActive(false);

	}


	private void setBaseActive(bool active)
	{
		e_TextBase1.SetActive(active);
		e_TextBase2.SetActive(active);
	}
}
