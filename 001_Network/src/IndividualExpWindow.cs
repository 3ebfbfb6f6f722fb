/*
 * Fills in the per-training detail rows of an experience window: cost, training count, level
 * coefficient, magnification and supporter gain. ResetParam and SetParam each call the inherited
 * SetExpWindowValue, store their values in private fields and then redraw every row through
 * individualParamDisp. Each row shows the shared MSG_COMMON_T_GAMEPOINT4 text while the inherited
 * e_PlayerId is 0, and otherwise formats its stored value. Cost and magnification each have a
 * normal and a highlighted ("anime") version, and their base objects are switched so only one of
 * the pair shows.
 */
using UnityEngine;
using UnityEngine.UI;


public class IndividualExpWindow : TrainingExpWindow
{
	public GameObject e_CostBaseNormal;
	public Text e_CostTextNormal;
	public GameObject e_CostBaseAnime;
	public Text e_CostTextAnime;

	public Text e_TrainingNumLabelText;
	public Text e_TrainingNumText;

	public Text e_FootballerLevelRateLabelText;
	public Text e_FootballerLevelRateText;

	public GameObject e_RateBaseNormal;
	public Text e_RateLabelTextNormal;
	public Text e_RateTextNormal;
	
	public GameObject e_RateBaseAnime;
	public Text e_RateLabelTextAnime;
	public Text e_RateTextAnime;

	public Text e_ClubExpLabelText;
	public Text e_ClubExpText;

	private int m_cost;
	private bool m_isSpecialCost;
	private int m_trainingNum;
	private int m_footballerLevelRate;
	private int m_rate;
	private bool m_isSpecialRate;
	private int m_clubExp;
	/// <summary>
	/// Starts true so the cost text is drawn white until SetParam reports otherwise.
	/// </summary>
	private bool m_isEnoughCost = true;

	public IndividualExpWindow()
	{
	}

	public override void Awake()
	{
		// The base Awake runs first, and then the fixed label texts are filled once from the text
		// table. Each reference is null-checked, so a prefab that lacks a label just leaves it
		// unset.
		base.Awake();

		if (e_TrainingNumLabelText != null)
		{
			e_TrainingNumLabelText.text = TextDataManager.Change("MSG_PERSONALTRAINING_T_TRAINING_TIMES");
		}
		if (e_FootballerLevelRateLabelText != null)
		{
			e_FootballerLevelRateLabelText.text = TextDataManager.Change("MSG_PERSONALTRAINING_T_LEVEL_COEFFICIENT");
		}
		if (e_RateLabelTextNormal != null)
		{
			e_RateLabelTextNormal.text = TextDataManager.Change("MSG_PERSONALTRAINING_T_MAGNIFICATION");
		}
		if (e_RateLabelTextAnime != null)
		{
			e_RateLabelTextAnime.text = TextDataManager.Change("MSG_PERSONALTRAINING_T_MAGNIFICATION");
		}
		if (e_ClubExpLabelText != null)
		{
			e_ClubExpLabelText.text = TextDataManager.Change("MSG_PERSONALTRAINING_T_GETSUPPORTER");
		}
	}

	public void ResetParam()
	{
		// Passing 0 as the player id sends every row to the MSG_COMMON_T_GAMEPOINT4 branch, so the
		// -1 stored in m_cost below is never formatted into text.
		SetExpWindowValue(0, 0);
		
		m_cost = -1;
		m_trainingNum = 0;
		m_footballerLevelRate = 0;
		m_rate = 0;
		m_clubExp = 0;
		m_isEnoughCost = true;
		m_isSpecialCost = false;
		m_isSpecialRate = false;
		individualParamDisp();
	}

	public void SetParam(long player_id, int cost, int training_num, int footballer_level_rate, int rate, int club_exp, bool is_enough_cost, bool is_special_cost, bool is_special_rate)
	{
		// The second argument is 0 here as well; the player id passed in decides whether the rows
		// show numbers.
		SetExpWindowValue(player_id, 0);
		
		m_cost = cost;
		m_trainingNum = training_num;
		m_footballerLevelRate = footballer_level_rate;
		m_rate = rate;
		m_clubExp = club_exp;
		m_isEnoughCost = is_enough_cost;
		m_isSpecialCost = is_special_cost;
		m_isSpecialRate = is_special_rate;
		individualParamDisp();
	}

	private void individualParamDisp()
	{
		updateCost();
		updateTrainingNum();
		updateFootballerLevelRate();
		updateRate();
		updateClubExp();
	}

	private void updateCost()
	{
		//演出フラグ
		bool is_anime = (m_isEnoughCost && m_isSpecialCost) ? true : false;
		
		//内容の取得・更新
		string str_cost = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
		if (e_PlayerId != 0)
		{
			str_cost = string.Format(TextDataManager.Change("MSG_PERSONALTRAINING_T_COSTNUMBER"), m_cost);
		}
		//通常時
		if (e_CostTextNormal != null)
		{
			e_CostTextNormal.text = str_cost;
			//元気が足りるか否かでフォントを切り分け
			if (m_isEnoughCost)
			{
				e_CostTextNormal.color = GameCommonManager.TRAINING_TEXT_COLOR_WHITE;
			}
			else
			{
				e_CostTextNormal.color = GameCommonManager.TRAINING_TEXT_COLOR_RED;
			}
		}
		if (e_CostBaseNormal != null)
		{
			// The normal and anime bases are set to opposite states so that, when both are
			// assigned, exactly one is visible.
			e_CostBaseNormal.SetActive((is_anime) ? false : true);
		}
		//演出時
		if (e_CostTextAnime != null)
		{
			e_CostTextAnime.text = str_cost;
			e_CostTextAnime.color = GameCommonManager.TRAINING_TEXT_COLOR_YELLOW;
		}
		if (e_CostBaseAnime != null)
		{
			e_CostBaseAnime.SetActive((is_anime) ? true : false);
		}
	}

	private void updateTrainingNum()
	{
		if (e_TrainingNumText != null)
		{
			string str_training_num = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
			if (e_PlayerId != 0)
			{
				str_training_num = string.Format(TextDataManager.Change("MSG_PERSONALTRAINING_T_TRAINING_TIMES_NUM"), m_trainingNum);
			}
			e_TrainingNumText.text = str_training_num;
		}
	}

	private void updateFootballerLevelRate()
	{
		if (e_FootballerLevelRateText != null)
		{
			string str_footballer_level_rate = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
			if (e_PlayerId != 0)
			{
				// The coefficient is held in ten-thousandths: for example, 12500 becomes 1.25f
				// before it is formatted.
				float footballer_level_rate = m_footballerLevelRate / 10000f;
				str_footballer_level_rate = string.Format(TextDataManager.Change("MSG_PERSONALTRAINING_T_LEVEL_COEFFICIENT_NUM"), footballer_level_rate);
			}
			e_FootballerLevelRateText.text = str_footballer_level_rate;
		}
	}

	private void updateRate()
	{
		string str_rate = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
		if (e_PlayerId != 0)
		{
			// Unlike the level coefficient, the magnification is formatted as the raw integer with
			// no scaling.
			str_rate = string.Format(TextDataManager.Change("MSG_COMMON_T_RATENUM"), m_rate);
		}
		//通常時
		if (e_RateTextNormal != null)
		{
			e_RateTextNormal.text = str_rate;
			e_RateTextNormal.color = GameCommonManager.TRAINING_TEXT_COLOR_WHITE;
		}
		if (e_RateBaseNormal != null)
		{
			// Unlike the cost, the highlighted magnification depends only on m_isSpecialRate and
			// does not check affordability.
			e_RateBaseNormal.SetActive((m_isSpecialRate) ? false : true);
		}
		//演出時
		if (e_RateTextAnime != null)
		{
			e_RateTextAnime.text = str_rate;
			e_RateTextAnime.color = GameCommonManager.TRAINING_TEXT_COLOR_YELLOW;
		}
		if (e_RateBaseAnime != null)
		{
			e_RateBaseAnime.SetActive((m_isSpecialRate) ? true : false);
		}
	}

	private void updateClubExp()
	{
		if (e_ClubExpText != null)
		{
			string str_club_exp = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
			if (e_PlayerId != 0)
			{
				str_club_exp = string.Format(TextDataManager.Change("MSG_PERSONALTRAINING_T_GETSUPPORTERNUMBER"), m_clubExp);
			}
			e_ClubExpText.text = str_club_exp;
		}
	}
}
