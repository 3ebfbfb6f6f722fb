/*
 * Fills one award row from a MISSION_PARAM: a panel and star image for the evaluation tier and
 * clear flag, a participation text, a condition text and the reward name. SetParam returns early
 * if any of its five UI references is unset. It then builds the condition text from localized text
 * keys. GetAwardItemName turns the AwardItem into a display name by looking up player, item or
 * formation data according to its target type.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionAwardPanel : MonoBehaviour
{
	// -------------------------------------
	// Public types
	// -------------------------------------
	// ミッション条件
	public enum EVALUATION_TYPE
	{
		NONE    = 0,
		ONE     = 1,
		TWO     = 2,
		THREE   = 3,
		MAX,
	}

	/// <summary>
	/// condition_type indexes the condition key table in SetParam. condition_value is both the
	/// number formatted into the condition text and, for the first condition, the rank unit index.
	/// </summary>
	public struct MISSION_PARAM
	{
		public EVALUATION_TYPE	evaluation_type;
		public bool				is_clear;
		public int				condition_type;
		public int				condition_value;
		public bool				is_area;
		public bool				is_last;
		public AwardItem		award_item;
	}


	// -------------------------------------
	// Public variables
	// -------------------------------------
	// 星の画像
	public UnityEngine.UI.Image ePanelImage;	// パネル
	public UnityEngine.UI.Image	eStarImage;		// 星

	// テキスト
	public Text         eText0;		// 参加賞時のテキスト
	public Text         eText1;		// "部門の部門1位" とか
	public Text         eText2;		// "報酬 ****" とか

	// -------------------------------------
	// Public functions
	// -------------------------------------
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Returns an empty string for a null item or an unhandled target type. For players, it joins
	/// the specialty name (only when the specialty id is above the none constant), the name and the
	/// playing year with no separators. For items, it formats the name and count. For formations,
	/// it prefixes a headline text.
	/// </summary>
	public string GetAwardItemName( AwardItem param )
	{
		string os	= string.Empty;
		if (param == null)
		{
			return os;
		}

		switch (param.target_type)
		{
		case(int)AwardItem.TargetType.PC:
		case(int)AwardItem.TargetType.OTP:
			// 選手の名前
			CommonFootballerData pcData = PcFootballerDataManager.Get(param.target_value);
			if (pcData.other_pc_footballers_specialty_id > GameConstantDataManager.Get(GameCommonManager.SPECIALTIEY_ID_NONE).intValue)
			{
				PcFootballerSpecialtiesData specialty = PcFootballerSpecialtiesDataManager.Get(pcData.other_pc_footballers_specialty_id);
				if (specialty != null && specialty.name != null)
				{
					os += specialty.name;
				}
			}
			os += pcData.name;
			
			if (pcData.playing_year != null)
			{
				os += pcData.playing_year;
			}
			break;

		case (int)AwardItem.TargetType.ITEM :
			// アイテム名
			ItemData item = ItemDataManager.Get(param.target_value);

			os = string.Format(TextDataManager.Change("MSG_AREA_T_AWARDITEM1"), item.name, param.cnt);
			break;

		case (int)AwardItem.TargetType.FORM :
			// 形態名
			FormationData formData = FormationDataManager.Get(param.target_value);
			if (formData != null)
			{
				os = TextDataManager.Change("MSG_FORMATION_T_FORMATION_HEADLINE_04") + formData.name;
			}
			break;
		}
		return os;
	}

	// 星アクティブ設定
	void SetStarActive( int num, bool active )
	{
		// A count of zero or less hides both the panel and the star. Otherwise the panel shows and
		// the star follows active, so the tier number only matters for that zero test.
		if ( num <= 0 )
		{
			ePanelImage.gameObject.SetActive( false );
			eStarImage.gameObject.SetActive( false );
		}
		else
		{
			ePanelImage.gameObject.SetActive( true );
			eStarImage.gameObject.SetActive( active );
		}
	}

	// Set Param
	public void SetParam( MISSION_PARAM param )
	{
		if( eStarImage == null )
		{
			return ;
		}

		if( ePanelImage == null )
		{
			return ;
		}

		if( eText0 == null )
		{
			return ;
		}

		if( eText1 == null )
		{
			return ;
		}

		if( eText2 == null )
		{
			return ;
		}
		
		string[]	condition_list	= new string[]{
			string.Empty,			// なし
			"MSG_LEAGUE_T_AWARDCONDITIONS1",
			"MSG_LEAGUE_T_AWARDCONDITIONS2",
			"MSG_LEAGUE_T_AWARDCONDITIONS3",
			"MSG_LEAGUE_T_AWARDCONDITIONS4",
			"MSG_LEAGUE_T_AWARDCONDITIONS5",
			"MSG_LEAGUE_T_AWARDCONDITIONS6",
		};

		string		kind_text	= string.Empty;
		string[]	kind_list	= new string[]
		{
			string.Empty,			// なし
			"MSG_COMMON_T_RANK01_UNIT",
			"MSG_COMMON_T_RANK02_UNIT",
			"MSG_COMMON_T_RANK03_UNIT",
			"MSG_COMMON_T_RANK04_UNIT",
		};
		
		
		// Only the first condition gets a rank unit. condition_value picks the unit key, clamped
		// to the last entry (for example, 7 becomes 4), and index 0 yields no unit.
		if( condition_list[param.condition_type] == "MSG_LEAGUE_T_AWARDCONDITIONS1" )
		{
			int index	= param.condition_value;
			if( param.condition_value >= kind_list.Length )
			{
				index	= kind_list.Length-1;	
			}

			if( kind_list[index].Length > 0 )
			{
				kind_text	= string.Format( TextDataManager.Change(kind_list[index]) );
			}
		}

		// Tier NONE shows the participation layout. ONE to THREE turn eText0 off and show the star
		// by clear state. Area missions use a per-tier area text with the raw value, and others
		// use the condition text with the value plus the rank unit.
		switch( param.evaluation_type )
		{
		case EVALUATION_TYPE.NONE:	
			SetStarActive( 0, false );

			eText0.gameObject.SetActive( true );

			eText0.text			= TextDataManager.Change("MSG_LEAGUE_T_AWARDPARTICIPATION");
			eText1.text			= TextDataManager.Change("MSG_LEAGUE_T_AWARDCONDITIONS7");

			string add_none_text = GetAwardItemName( param.award_item );
			eText2.text			= add_none_text;

			break;

		case EVALUATION_TYPE.ONE:	
			SetStarActive( 1, param.is_clear );

			eText0.gameObject.SetActive( false );

			if( param.is_area )
			{
				// The area key number runs opposite to the tier: ONE uses CONDITIONS3 and THREE
				// uses CONDITIONS1.
				eText1.text			= string.Format( TextDataManager.Change("MSG_AREA_T_AWARDCONDITIONS3"), param.condition_value );

				string add_text		= GetAwardItemName( param.award_item );
				eText2.text			= add_text;
			}
			else
			{
				// condition_value + kind_text concatenates as strings, so a value of 2 becomes "2"
				// followed by the unit text as a single format argument.
				eText1.text			= string.Format( TextDataManager.Change(condition_list[param.condition_type]), param.condition_value + kind_text );

				string add_text		= GetAwardItemName( param.award_item );
				eText2.text			= add_text;
			}

			break;

		case EVALUATION_TYPE.TWO:	
			SetStarActive( 2, param.is_clear );

			eText0.gameObject.SetActive( false );

			if( param.is_area )
			{
				eText1.text			= string.Format( TextDataManager.Change("MSG_AREA_T_AWARDCONDITIONS2"), param.condition_value );

				string add_text		= GetAwardItemName( param.award_item );
				eText2.text			= add_text;
			}
			else
			{
				eText1.text			= string.Format( TextDataManager.Change(condition_list[param.condition_type]), param.condition_value + kind_text );

				string add_text		= GetAwardItemName( param.award_item );
				eText2.text			= add_text;
			}

			break;

		case EVALUATION_TYPE.THREE:	
			SetStarActive( 3, param.is_clear );

			eText0.gameObject.SetActive( false );
			if( param.is_area )
			{
				eText1.text			= string.Format( TextDataManager.Change("MSG_AREA_T_AWARDCONDITIONS1"), param.condition_value );

				string add_text		= GetAwardItemName( param.award_item );
				eText2.text			= add_text;
			}
			else
			{
				eText1.text			= string.Format( TextDataManager.Change(condition_list[param.condition_type]), param.condition_value + kind_text );

				string add_text		= GetAwardItemName( param.award_item );
				eText2.text			= add_text;
			}

			break;
		}
	}
}
