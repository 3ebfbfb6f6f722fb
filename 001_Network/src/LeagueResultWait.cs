/*
 * Drives the result panel shown after a league or an area. StartAnimationLeague or
 * StartAnimationArea fills three condition texts and reads the clear bitmask saved earlier for the
 * current league or area. It also builds a new bitmask from the awards just earned, then sets a
 * state for Update to advance frame by frame. Update waits for the base panel animation, then the
 * star panel animation, then plays a complete animation when all three bits are set, and finally
 * shows the button. The public per-star methods take a star index and react only to bits in the
 * new mask, some only to bits newly gained. OnButtonClick hands control to the result scene; in
 * the area flow this happens only after the review prompt closes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LeagueResultWait : MonoBehaviour
{
	public LeagueResultScene eLeagueResultScene;
	public GameObject eLeagueResult;
	public Text eTextTitle;
	public GameObject eButton;
	public GameObject eLeagueBaseObject;
	public Animator eLeagueBaseAnim;
	public AnimationControler eLeagueBaseAnimCtrl;
	/// <summary>
	/// Every per-star array is sized by STAR_NUM, and index i matches bit i of m_oldClear and
	/// m_newClear.
	/// </summary>
	public Text[] eCheckText = new Text[STAR_NUM];
	public Animator[] eLeagueBaseCheckObject = new Animator[STAR_NUM];
	public GameObject[] eLeagueBaseCheckStarObject = new GameObject[STAR_NUM];
	public GameObject eLeagueStarObject;
	public Animator eLeagueStarAnim;
	public AnimationControler eLeagueStarAnimCtrl;
	public GameObject[] eLeagueStarCheckObject = new GameObject[STAR_NUM];
	public ParticleSystem[] eParticleL = new ParticleSystem[STAR_NUM];
	public ParticleSystem[] eParticleS = new ParticleSystem[STAR_NUM];

	/// <summary>
	/// Bounds every per-star loop. With one bit per star, a mask with all stars set is 7 (bits 0, 1
	/// and 2).
	/// </summary>
	static readonly int STAR_NUM = 3;

	private readonly Color TEXT_WHITE = new Color(1f, 1f, 1f, 1f);
	private readonly Color TEXT_GRAY = new Color(0.6666667f, 0.6666667f, 0.6666667f, 1f);

	private readonly string RESUL_BASE_IN = "Result_BaseIn";
	private readonly string RESUL_STAR_IN = "Result_StarIn";
	private readonly string RESUL_COMPLETE = "Complete";

	/// <summary>
	/// Localization keys for the area conditions, indexed by star, so entry 0 fills the first check
	/// text.
	/// </summary>
	private readonly string[] AREA_AWARD_CONDITION = new string[] {
		"MSG_AREA_T_AWARDCONDITIONS3",
		"MSG_AREA_T_AWARDCONDITIONS2",
		"MSG_AREA_T_AWARDCONDITIONS1"
	};

	/// <summary>
	/// The league chain and the area chain run through the same steps. Their end states, OK_WAIT
	/// and AREA_OK_WAIT, decide what the button does.
	/// </summary>
	enum State
	{
		NONE,
		LEAGUE_IN_INIT,
		LEAGUE_IN_WAIT,
		LEAGUE_STAR_WAIT,
		LEAGUE_COMPLETE_WAIT,
		OK_WAIT,
		AREA_IN_INIT,
		AREA_IN_WAIT,
		AREA_STAR_WAIT,
		AREA_COMPLETE_WAIT,
		AREA_OK_WAIT
	};
	State m_state;

	/// <summary>
	/// Bit i set means star i is cleared. m_oldClear holds the stored state from before this
	/// result, and m_newClear holds the awards from this result.
	/// </summary>
	int m_oldClear;
	int m_newClear;

	// Use this for initialization
	public void Init ()
	{
		// While in NONE, Update does nothing until one of the StartAnimation methods runs.
		m_state = State.NONE;
	}

	public void StartAnimationLeague()
	{
		m_state = State.LEAGUE_IN_INIT;
		eButton.SetActive(false);
		eLeagueResult.SetActive(true);
		eLeagueBaseObject.SetActive(true);
		eLeagueBaseAnim.enabled = true;
		eLeagueBaseAnim.Play(RESUL_BASE_IN, -1, float.NegativeInfinity);
		// Clearing the finish flag keeps Update's wait case from reading a leftover true from an
		// earlier run.
		eLeagueBaseAnimCtrl.m_IsFinish = false;
		eLeagueStarObject.SetActive(false);
		eLeagueStarAnim.enabled = false;
		eLeagueStarAnimCtrl.m_IsFinish = false;

		eTextTitle.text = TextDataManager.Change("MSG_RESULT_T_LEAGUERESULT");

		//テキスト
		for (int i = 0; i < STAR_NUM; i++)
		{
			// A text whose index is past the end of the award list keeps whatever it showed
			// before.
			if(CareerDataManager.Instance.mLeagueAwardList.Count > i)
			{
				CareerDataManager.LeagueAwards award =  CareerDataManager.Instance.mLeagueAwardList[i];
				eCheckText[i].text = award.condition_string;
			}
		}

		//状態
		foreach(CareerDataManager.PanelData data in CareerDataManager.Instance.mAreaStatusResponse.leagues)
		{
			if(CareerDataManager.Instance.GetLeagueId() == data.id)
			{
				m_oldClear = data.clear;
				break;
			}
		}

		//クリアフラグ作成
		m_newClear = 0;
		foreach(ResultCareerAward award in CareerDataManager.Instance.mResultLeagueAwards)
		{
			// evaluation_type is 1-based, so type 1 sets bit 0 and type 3 sets bit 2 (value 4). A
			// repeated type sets the same bit again, and types 1, 2 and 3 together give 7.
			m_newClear |= (1 << (award.evaluation_type - 1));
		}

		//チェックをONOFF
		for (int i = 0; i < STAR_NUM; i++)
		{
			// The base panel checks and whitens only the stars that were already cleared. Newly
			// gained stars stay gray until SetTextColorOn or OnStarAnimeStart runs for them.
			if(eLeagueBaseCheckStarObject[i] != null && eCheckText[i] != null)
			{
				if( (m_oldClear & (1 << i)) != 0 )
				{
					eLeagueBaseCheckStarObject[i].SetActive(true);
					eCheckText[i].color = TEXT_WHITE;
				}
				else
				{
					eLeagueBaseCheckStarObject[i].SetActive(false);
					eCheckText[i].color = TEXT_GRAY;
				}
			}
		}

		// The star panel's checks start hidden and are set from m_newClear once the base animation
		// finishes.
		for (int i = 0; i < STAR_NUM; i++)
		{
			if (eLeagueStarCheckObject[i] != null)
			{
				eLeagueStarCheckObject[i].SetActive(false);
			}
		}
	}

	public void StartAnimationArea()
	{

		m_state = State.AREA_IN_INIT;
		eButton.SetActive(false);
		eLeagueResult.SetActive(true);
		eLeagueBaseObject.SetActive(true);
		eLeagueBaseAnim.enabled = true;
		eLeagueBaseAnim.Play(RESUL_BASE_IN, -1, float.NegativeInfinity);
		eLeagueBaseAnimCtrl.m_IsFinish = false;
		eLeagueStarObject.SetActive(false);
		eLeagueStarAnim.enabled = false;
		eLeagueStarAnimCtrl.m_IsFinish = false;

		eTextTitle.text = TextDataManager.Change("MSG_RESULT_T_AREARESULT");

		//テキスト
		for (int i = 0; i < STAR_NUM; i++)
		{
			// Area conditions use fixed keys instead of the award list, so all three texts are
			// always overwritten.
			eCheckText[i].text = TextDataManager.Change(AREA_AWARD_CONDITION[i]);
		}

		//状態
		m_oldClear = 0;
		foreach (CareerDataManager.PanelData data in CareerDataManager.Instance.mCareerStatusResponse.mOpenNormalAreas)
		{
			if (CareerDataManager.Instance.GetAreaId() == data.id)
			{
				m_oldClear = data.clear;
				break;
			}
		}
		foreach (CareerDataManager.PanelData data in CareerDataManager.Instance.mCareerStatusResponse.mOpenEventAreas)
		{
			if (CareerDataManager.Instance.GetAreaId() == data.id)
			{
				m_oldClear = data.clear;
				break;
			}
		}

		//クリアフラグ作成
		m_newClear = 0;
		foreach (ResultCareerAward award in CareerDataManager.Instance.mResultAreaAwards)
		{
			m_newClear |= (1 << (award.evaluation_type - 1));
		}


		//チェックをONOFF
		for (int i = 0; i < STAR_NUM; i++)
		{
			if (eLeagueBaseCheckStarObject[i] != null && eCheckText[i] != null)
			{
				if ((m_oldClear & (1 << i)) != 0)
				{
					eLeagueBaseCheckStarObject[i].SetActive(true);
					eCheckText[i].color = TEXT_WHITE;
				}
				else
				{
					eLeagueBaseCheckStarObject[i].SetActive(false);
					eCheckText[i].color = TEXT_GRAY;
				}
			}
		}

		for (int i = 0; i < STAR_NUM; i++)
		{
			if (eLeagueStarCheckObject[i] != null)
			{
				eLeagueStarCheckObject[i].SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Each wait state polls its controller's m_IsFinish every frame and moves on only once it
		// is true.
		switch(m_state)
		{
		   case State.NONE:
		   {
			   break;
		   }
		   case State.LEAGUE_IN_INIT:
		   {
			   m_state = State.LEAGUE_IN_WAIT;
			   eLeagueBaseAnim.enabled = true;
			   eLeagueBaseAnim.Play(RESUL_BASE_IN, -1, float.NegativeInfinity);
			   eLeagueBaseAnimCtrl.m_IsFinish = false;
			   break;
		   }
		   case State.LEAGUE_IN_WAIT:
		   {
			   bool finish = true;
			   if(eLeagueBaseAnimCtrl.m_IsFinish == false)
			   {
				   finish = false;
			   }

			   if(finish == true)
			   {
				   m_state = State.LEAGUE_STAR_WAIT;

				   for(int i=0;i<STAR_NUM;i++)
				   {
					   if(eLeagueStarCheckObject[i] != null)
					   {
						   // The star panel shows every star earned in this result, whether or not
						   // it was cleared before.
						   if( (m_newClear & (1 << i)) != 0 )
						   {
							   eLeagueStarCheckObject[i].SetActive(true);
						   }
						   else
						   {
							   eLeagueStarCheckObject[i].SetActive(false);
						   }
					   }
				   }
				   eLeagueStarObject.SetActive(true);
				   eLeagueStarAnim.enabled = true;
				   eLeagueStarAnim.Play(RESUL_STAR_IN, -1, float.NegativeInfinity);
				   eLeagueStarAnimCtrl.m_IsFinish = false;
			   }
			   break;
		   }
		   case State.LEAGUE_STAR_WAIT:
		   {
			   bool finish = true;
			   if(eLeagueStarAnimCtrl.m_IsFinish == false)
			   {
				   finish = false;
			   }

			   if(finish == true)
			   {
				   //コンプリート画面の判定(ビットが３つたっていたらコンプリート)
				   if(m_newClear == 7)
				   {
					   m_state = State.LEAGUE_COMPLETE_WAIT;
					   eLeagueStarAnim.enabled = true;
					   eLeagueStarAnim.Play(RESUL_COMPLETE, -1, float.NegativeInfinity);
					   // The same controller is reused for the complete animation, so its finish
					   // flag must be cleared again.
					   eLeagueStarAnimCtrl.m_IsFinish = false;
					   Sound.Play(Sound.SE.ID_003);
				   }
				   else
				   {
					   m_state = State.OK_WAIT;
					   eButton.SetActive(true);
				   }
			   }
			   break;
		   }
			case State.LEAGUE_COMPLETE_WAIT:
		   {
			   bool finish = true;
			   if(eLeagueStarAnimCtrl.m_IsFinish == false)
			   {
				   finish = false;
			   }

			   if(finish == true)
			   {
				   m_state = State.OK_WAIT;
				   eButton.SetActive(true);
			   }
			   break;
		   }
		   case State.AREA_IN_INIT:
		   {
			   m_state = State.AREA_IN_WAIT;
			   eLeagueBaseAnim.enabled = true;
			   eLeagueBaseAnim.Play(RESUL_BASE_IN, -1, float.NegativeInfinity);
			   eLeagueBaseAnimCtrl.m_IsFinish = false;
			   break;
		   }
		   case State.AREA_IN_WAIT:
		   {
			   bool finish = true;
			   if(eLeagueBaseAnimCtrl.m_IsFinish == false)
			   {
				   finish = false;
			   }

			   if(finish == true)
			   {
				   m_state = State.AREA_STAR_WAIT;

				   for(int i=0;i<STAR_NUM;i++)
				   {
					   if(eLeagueStarCheckObject[i] != null)
					   {
						   if( (m_newClear & (1 << i)) != 0)
						   {
							   eLeagueStarCheckObject[i].SetActive(true);
						   }
						   else
						   {
							   eLeagueStarCheckObject[i].SetActive(false);
						   }
					   }
				   }
				   eLeagueStarObject.SetActive(true);
				   eLeagueStarAnim.enabled = true;
				   eLeagueStarAnim.Play(RESUL_STAR_IN, -1, float.NegativeInfinity);
				   eLeagueStarAnimCtrl.m_IsFinish = false;
			   }
			   break;
		   }
		   case State.AREA_STAR_WAIT:
		   {
			   bool finish = true;
			   if(eLeagueStarAnimCtrl.m_IsFinish == false)
			   {
				   finish = false;
			   }

			   if(finish == true)
			   {
				   //コンプリート画面の判定(ビットが３つたっていたらコンプリート)
				   if(m_newClear == 7)
				   {
					   m_state = State.AREA_COMPLETE_WAIT;
					   eLeagueStarAnim.enabled = true;
					   eLeagueStarAnim.Play(RESUL_COMPLETE, -1, float.NegativeInfinity);
					   eLeagueStarAnimCtrl.m_IsFinish = false;
					   Sound.Play(Sound.SE.ID_003);
				   }
				   else
				   {
					   m_state = State.AREA_OK_WAIT;
					   eButton.SetActive(true);
				   }
			   }
			   break;
		   }
		   case State.AREA_COMPLETE_WAIT:
		   {
			   bool finish = true;
			   if(eLeagueStarAnimCtrl.m_IsFinish == false)
			   {
				   finish = false;
			   }

			   if(finish == true)
			   {
				   m_state = State.AREA_OK_WAIT;
				   eButton.SetActive(true);
			   }
			   break;
		   }
		   // Both end states wait for OnButtonClick, which reads them to choose the league or the
		   // area path.
		   case State.OK_WAIT:
		   {
			   break;
		   }
		   case State.AREA_OK_WAIT:
		   {
			   break;
		   }
		}
	}

	/// <summary>
	/// no is a star index. The sound plays for any star earned in this result.
	/// </summary>
	public void OnStarSoundPlay(int no)
	{
		//クリアフラグを参照する
		if ((m_newClear & (1 << no)) != 0)
		{
			Sound.Play(Sound.SE.ID_003);
		}
	}

	/// <summary>
	/// The large particle plays for every earned star. Clear is called before Play so a rerun
	/// starts fresh.
	/// </summary>
	public void OnStarParticleLPlay(int no)
	{
		//クリアフラグを参照する
		if ((m_newClear & (1 << no)) != 0)
		{
			if (eParticleL[no] != null)
			{
				eParticleL[no].Clear();
				eParticleL[no].Play();
			}
		}
	}

	/// <summary>
	/// The small particle plays only for a newly gained star, meaning its bit is set in the new
	/// mask and clear in the old one. For example, with old 1 and new 3, only star 1 plays.
	/// </summary>
	public void OnStarParticleSPlay(int no)
	{
		//クリアフラグを参照する
		if ((m_newClear & (1 << no)) != 0 && (m_oldClear & (1 << no)) == 0)
		{
			if (eParticleS[no] != null)
			{
				eParticleS[no].Clear();
				eParticleS[no].Play();
			}
		}
	}

	/// <summary>
	/// Turns the text white only for a newly gained star, as in OnStarParticleSPlay; `STAR_NUM &gt;
	/// no` keeps the index below the array size.
	/// </summary>
	public void SetTextColorOn(int no)
	{
		//クリアフラグを参照する
		if (STAR_NUM > no && (m_newClear & (1 << no)) != 0 && (m_oldClear & (1 << no)) == 0 && eCheckText[no] != null)
		{
			eCheckText[no].color = TEXT_WHITE;
		}
	}

	public void OnStarAnimeStart(int no)
	{
		// Only the iteration where i equals no acts. It shows the star and plays "CheckIn" on that
		// star's base check animator when the star is newly gained.
		for (int i = 0; i < STAR_NUM; i++)
		{
			if (no == i && (m_newClear & (1 << no)) != 0 && (m_oldClear & (1 << no)) == 0)
			{
				if (eLeagueBaseCheckStarObject[i] != null)
				{
					eLeagueBaseCheckStarObject[i].SetActive(true);
				}
				if (eLeagueBaseCheckObject[i] != null)
				{
					eLeagueBaseCheckObject[i].gameObject.SetActive(true);

					eLeagueBaseCheckObject[i].Play("CheckIn");
				}
			}
		}
	}

	public void OnButtonClick()
	{
		// Without a scene reference the click does nothing.
		if (eLeagueResultScene != null)
		{
			StartCoroutine(showReviewPrompt());
		}
	}

	IEnumerator showReviewPrompt()
	{
		// The league flow notifies the scene right away. In any state other than the two end
		// states, the coroutine does nothing.
		if (this.m_state == State.OK_WAIT)
		{
			eLeagueResultScene.OnButtonClickLeagueResult();
		}
		else if (this.m_state == State.AREA_OK_WAIT)
		{
			// Requests the area-end review prompt for this area. The loop then yields one frame at
			// a time while the dialog exists, so the scene is notified only after the dialog
			// closes.
			ReviewPrompt<BelleVoReviewPrompt>.s_Instance.ShowReviewPrompt(
					BelleVoReviewPrompt.ReviewEventKind.AREA_END,
					CareerDataManager.Instance.GetAreaId(),
					-1);

			while (true)
			{
				if (ReviewPrompt<BelleVoReviewPrompt>.s_Instance.IsExistDialog)
				{
					yield return null;
					continue;
				}

				eLeagueResultScene.OnButtonClickAreaResult();
				break;
			}
		}
	}
}
