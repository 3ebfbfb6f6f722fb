/*
 * Shows a box gacha as one row per rarity tier, each giving amount minus num out of amount, and
 * lets the player reset the box once the summed total reaches zero. generate fills the rows from
 * the current schedule's per-rarity amounts and the user's per-rarity counts. It also picks either
 * the reset button or the Ok button from that total. A reset is run by Update as a small state
 * machine: callBackDialogCommon stores the confirm dialog's result, and a result of 1 sends the
 * reset through the Messanger. Once the Messanger reports success, the view is rebuilt and a
 * notice dialog is shown.
 */
namespace Scout
{
	using UnityEngine;

	public class ScoutResultBox : ScoutBase
	{
		/// <summary>
		/// Text and image fields for one rarity row. The struct holds references, so a copy of it
		/// still edits the same UI components.
		/// </summary>
		[System.Serializable]
		public struct BoxText
		{
			public UnityEngine.UI.Text title;
			public UnityEngine.UI.RawImage speciality;
			public UnityEngine.UI.Text colon;
			public UnityEngine.UI.Text value;
		}

		private enum State
		{
			IDLE,
			CONFIRM,
			RESET,
			NOTICE,
			NUM,
		}

		/// <summary>
		/// Row order shared by eBoxTexts and TEXT_BOX_RARERITY_NUM; MAX is the row count, 8.
		/// </summary>
		private enum TextBoxRarerityType
		{
			RARE7S,
			RARE7,
			RARE6,
			RARE5,
			RARE4,
			RARE3,
			RARE2,
			RARE1,
			MAX,
		}

		public ScoutScene		eScoutScene;

		public GameObject		eGameObject;
		public UnityEngine.UI.Text		eTextTitle;
		/// <summary>
		/// One entry per TextBoxRarerityType value; setBoxInfo skips any row index past the array
		/// length.
		/// </summary>
		public BoxText[]		eBoxTexts	= new BoxText[(int)TextBoxRarerityType.MAX];
		public UnityEngine.UI.Text		eText;
		public UnityEngine.UI.Text		eTextSubTitle;

		public UnityEngine.UI.Button	eBtnReset;
		public UnityEngine.UI.Button	eBtnOk;
		public UnityEngine.UI.Text		eTextBtnReset;
		public UnityEngine.UI.Text		eTextBtnOk;

		/// <summary>
		/// IDLE does nothing, CONFIRM waits for the dialog result, RESET lasts one frame, and
		/// NOTICE waits for the Messanger to report success.
		/// </summary>
		private State					m_state;
		/// <summary>
		/// Last dialog result, set to -1 while the confirm dialog is still unanswered.
		/// </summary>
		private int						m_dialogResult;
		/// <summary>
		/// Set after a successful reset so that generate picks the post-reset text; the Ok and
		/// Close buttons clear it.
		/// </summary>
		private bool					m_newFlag;

		/// <summary>
		/// Rarity number per row, compared with the drawn footballer's rarity_id. RARE7S and RARE7
		/// both use 7, so one rarity-7 player can match both rows.
		/// </summary>
		private readonly int[]	TEXT_BOX_RARERITY_NUM = 
				{ 7												// RARE7S
				, 7												// RARE7
				, 6												// RARE6
				, 5												// RARE5
				, 4												// RARE4
				, 3												// RARE3
				, 2												// RARE2
				, 1 };											// RARE1

		private void OnEnable()
		{
			generate();
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
			if (!active)
			{
				clear();
			}
		}

		private void Update()
		{
			Messanger	messanger	= eScoutScene.GetMessanger();

			switch(m_state)
			{
			case State.IDLE:
				break;
			case State.CONFIRM:
				if (eGameObject != null)
				{
					// The box view is hidden on every frame spent in CONFIRM, including frames
					// before any answer arrives.
					eGameObject.SetActive(false);
				}
				// Result 1 starts the reset for the current schedule, and if the Messanger or
				// mGachaId check fails the state stays CONFIRM. Results 2 and 3 hide the whole
				// object, and any other value, such as the initial -1, keeps waiting.
				if (1 == m_dialogResult)
				{
					if (messanger != null && messanger.mUserGachas != null && messanger.mUserGachas.Count > eScoutScene.mGachaId)
					{
						messanger.ResetBoxGacha(messanger.mUserGachas[eScoutScene.mGachaId].gacha_schedule_id);
						m_state = State.RESET;
					}
				}
				else if (2 == m_dialogResult || 3 == m_dialogResult)
				{
					gameObject.SetActive(false);
					m_state = State.IDLE;
				}
				break;
			case State.RESET:
				// NOTICE is entered on the frame after the reset request, and success is only
				// polled from then on.
				m_state = State.NOTICE;
				break;
			case State.NOTICE:
				// mSuccess is polled each frame, and the state stays NOTICE until it is true.
				if (messanger != null && messanger.mSuccess == true)
				{
					m_newFlag	= true;
					gameObject.SetActive(false);
					m_state = State.IDLE;
					// generate runs with m_newFlag set, so the rows are refreshed and the
					// post-reset text is chosen. The notice dialog reuses callBackDialogCommon,
					// whose result is ignored while in IDLE.
					generate();

					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK12").Fmt(), BaseDialog.ButtonType.Ok, callBackDialogCommon);
				}
				break;
			default:
				break;
			}

			messanger = null;
		}

		public void ClickResetButton()
		{
			// The result is reset before the dialog opens so that Update does not act on an
			// earlier answer.
			m_dialogResult = -1;
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK11").Fmt(), BaseDialog.ButtonType.YesNoClose, callBackDialogCommon);

			m_state = State.CONFIRM;
			Sound.PlayDecideSE();
		}

		public void ClickOkButton()
		{
			m_newFlag = false;
			gameObject.SetActive(false);
			m_state = State.IDLE;
			Sound.PlayDecideSE();
		}

		public void ClickCloseButton()
		{
			m_newFlag = false;
			gameObject.SetActive(false);
			m_state = State.IDLE;
			Sound.PlayDecideSE();
		}

		private void generate()
		{
			// clear runs first, so rows that get no data below show nothing.
			clear();
			int			unget_num	= 0;

			if (eScoutScene == null)
			{
				return;
			}
			Messanger	messanger	= eScoutScene.GetMessanger();
			// mElevenNo must index a non-null entry of mGachaResults; that result supplies the
			// footballer used for the red highlight.
			if (messanger != null && messanger.mUserGachas != null && messanger.mUserGachas.Count > eScoutScene.mGachaId
					&& messanger.mGachaResults != null && messanger.mGachaResults.Count > eScoutScene.mElevenNo && messanger.mGachaResults[eScoutScene.mElevenNo] != null)
			{
				OwnedFootballerData			player_data	= ScoutScene.GetOwnedFootballerData(messanger.mGachaResults[eScoutScene.mElevenNo], eScoutScene.m_UsedMyTicket, messanger.mIsDayFree);
				GachaSchedulesData			gachascheduledata = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(messanger.mUserGachas[eScoutScene.mGachaId].gacha_schedule_id);
				if (player_data != null && gachascheduledata != null)
				{
					// Each call returns amount minus num for a row with a positive amount, and the
					// eight results are summed into unget_num.
					unget_num	+= setBoxInfo((int)TextBoxRarerityType.RARE7S, gachascheduledata.rare7s_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare7s_num, ref player_data);
					unget_num	+= setBoxInfo((int)TextBoxRarerityType.RARE7, gachascheduledata.rare7_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare7_num, ref player_data);
					unget_num	+= setBoxInfo((int)TextBoxRarerityType.RARE6, gachascheduledata.rare6_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare6_num, ref player_data);
					unget_num	+= setBoxInfo((int)TextBoxRarerityType.RARE5, gachascheduledata.rare5_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare5_num, ref player_data);
					unget_num	+= setBoxInfo((int)TextBoxRarerityType.RARE4, gachascheduledata.rare4_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare4_num, ref player_data);
					unget_num	+= setBoxInfo((int)TextBoxRarerityType.RARE3, gachascheduledata.rare3_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare3_num, ref player_data);
					unget_num	+= setBoxInfo((int)TextBoxRarerityType.RARE2, gachascheduledata.rare2_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare2_num, ref player_data);
					unget_num	+= setBoxInfo((int)TextBoxRarerityType.RARE1, gachascheduledata.rare1_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare1_num, ref player_data);
				}
				gachascheduledata = null;
				if (player_data != null)
				{
					player_data.pcData			= null;
					player_data.commonData		= null;
					player_data.dynamicData		= null;
					player_data.levelData		= null;
					player_data					= null;
				}
			}

			if (eGameObject != null)
			{
				eGameObject.SetActive(true);
			}
			if (eTextTitle != null)
			{
				eTextTitle.text = TextDataManager.Change("MSG_GACHA_T_BOX_01");
			}
			if(eBtnReset != null)
			{
				// Reset shows only when the total is 0, and Ok only when it is not. If the gacha
				// data is missing, the total stays 0 and reset shows.
				eBtnReset.gameObject.SetActive( unget_num == 0 );
			}
			if (eTextBtnReset != null)
			{
				eTextBtnReset.text = TextDataManager.Change("MSG_GACHA_B_BOX_19");
			}
			if(eBtnOk != null)
			{
				eBtnOk.gameObject.SetActive( unget_num != 0 );
			}
			if (eTextBtnOk != null)
			{
				eTextBtnOk.text = TextDataManager.Change("MSG_COMMON_B_OK");
			}
			if (eText != null)
			{
				if(m_newFlag)
				{
					eText.text = TextDataManager.Change("MSG_GACHA_D_CHECK12");
				}else{
					eText.text = TextDataManager.Change("MSG_GACHA_T_BOX_04");
				}
				eText.gameObject.SetActive(true);
			}
			if (eTextSubTitle != null)
			{
				eTextSubTitle.text = TextDataManager.Change("MSG_GACHA_T_BOX_02");
			}
			messanger = null;
		}

		private int setBoxInfo(int type, int amount, int num, ref OwnedFootballerData player_data)
		{
			int unget_num = 0;
			// type must lie within eBoxTexts, and the title additionally needs it to lie within
			// TEXT_BOX_RARERITY_NUM.
			if (type < eBoxTexts.Length)
			{
				if (eBoxTexts[type].title != null && type < TEXT_BOX_RARERITY_NUM.Length)
				{
					eBoxTexts[type].title.text = TextDataManager.Change("MSG_GACHA_T_BOX_03").Fmt(TEXT_BOX_RARERITY_NUM[type].ToString());

				}
				if (eBoxTexts[type].speciality != null)
				{
					// 常時スペシャル
					GameCommonManager.SetRarityShortImage(eBoxTexts[type].speciality.gameObject, ScoutScene.SpecialtyIdSpecial);
				}
				if (eBoxTexts[type].colon != null)
				{
					eBoxTexts[type].colon.text = TextDataManager.Change("MSG_GACHA_T_BOX_06");
				}
				// A row without a value Text adds nothing to the total and keeps its current
				// colours.
				if (eBoxTexts[type].value != null)
				{
					if (amount > 0)
					{
						// 枚数0はtextに数を表示しない
						int add_amount	= amount - num;
						unget_num		+= add_amount;

						eBoxTexts[type].value.text = TextDataManager.Change("MSG_GACHA_T_BOX_18").Fmt(add_amount.ToString(), amount.ToString()); // {0}/{1}
					}
					else
					{
						eBoxTexts[type].value.text = TextDataManager.Change("MSG_GACHA_T_BOX_05");
					}

					// 自チーム以外のカードを引いている事に対する赤文字表記
					if (type < TEXT_BOX_RARERITY_NUM.Length
						   && player_data != null && player_data.commonData != null && player_data.commonData.rarity_id == TEXT_BOX_RARERITY_NUM[type]
						   && (eBoxTexts[type].speciality == null || player_data.commonData.other_pc_footballers_specialty_id != ScoutScene.SpecialtyIdNone)
						)
					{
						// Red requires the drawn player's rarity_id to equal the row number, and
						// either no speciality image or a specialty id other than SpecialtyIdNone.
						// Every other row is set to white, so colours are reset on each generate.
						eBoxTexts[type].title.color = Color.red;
						eBoxTexts[type].value.color = Color.red;
					}
					else
					{
						eBoxTexts[type].title.color = Color.white;
						eBoxTexts[type].value.color = Color.white;
					}
				}
			}
			return unget_num;
		}

		private void clear()
		{
			if (eTextTitle != null)
			{
				eTextTitle.text = string.Empty;
			}
			if (eBoxTexts != null)
			{
				for (int i = 0; i < eBoxTexts.Length; ++i)
				{
					// box is a copy of the struct, but its fields refer to the same components, so
					// the changes below reach the UI.
					BoxText	box	= eBoxTexts[i];
					if (box.title != null)
					{
						box.title.text = string.Empty;
					}
					if (box.speciality != null)
					{
						box.speciality.texture = null;
					}
					if (box.colon != null)
					{
						box.colon.text = string.Empty;
					}
					if( box.value != null )
					{
						box.value.text = string.Empty;
					}
				}
			}
			if (eText != null)
			{
				eText.text = string.Empty;
			}
			if (eTextSubTitle != null)
			{
				eTextSubTitle.text = string.Empty;
			}
			if (eTextBtnReset != null)
			{
				eTextBtnReset.text = string.Empty;
			}
			if( eTextBtnOk != null )
			{
				eTextBtnOk.text = string.Empty;
			}
		}

		private void callBackDialogCommon(Dialog dialog, int result)
		{
			// Only stores the result; Update acts on it on a later frame. Both dialogs share this
			// callback.
			m_dialogResult = result;
		}
	}
}
