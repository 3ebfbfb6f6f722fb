/*
 * Fills the opponent panel before a match: team name, emblem and nationality, then one of several
 * record layouts chosen from the game mode and match type. setRecord shows win/draw/lose,
 * optionally with points and advantage points, at one of two positions. setUnionScore replaces
 * those with the opponent's weekly best score in Guild mode. Each text field is optional and
 * skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FormationMenu
{
    public class EnemyInfo : MonoBehaviour
    {
        [SerializeField]
        private Text eTeamName;
        [SerializeField]
        private Text eRecord;
        [SerializeField]
        private Text eVictory;
        [SerializeField]
        private Text ePenalty;
        [SerializeField]
        private Text eUnionScore;
		[SerializeField]
		private GameObject eRecordObj;
		[SerializeField]
		private RawImage eEmblem;
		[SerializeField]
		private RawImage eNationality;

		/// <summary>
		/// Two positions let the win/draw/lose line sit lower when the points and advantage lines
		/// are hidden.
		/// </summary>
		[Header("eRecord表示座標設定")]
		[Tooltip("勝敗表示の初期表示座標")]
		[SerializeField]
		private Vector3 eRecordDefaultPosition = new Vector3(-1, -98, 0);
		[Tooltip("勝敗表示のみ時の表示座標")]
		[SerializeField]
		private Vector3 eRecordNonDetailPosition = new Vector3(-1, -118, 0);

		public void Init( Type _type )
        {
            TeamManager manager = TeamManager.mInstance;
            Team opTeam = manager.mOpposingTeam;

			// With no opposing team, every field keeps whatever it showed before.
			if( opTeam == null )
			{
				return;
			}

            GetTeamInfo( opTeam );

			bool isFirendly = (GameStateManager.mGameMode == GameStateManager.GameMode.FriendlyMatch);
			bool isCareer	= (GameStateManager.mGameMode == GameStateManager.GameMode.Career);
			bool isFriend	= (GameStateManager.mIsCareerMatchType == GameStateManager.CareerMatchType.Friend);
			bool isRaid		= (GameStateManager.mIsCareerMatchType == GameStateManager.CareerMatchType.Raid);

			bool isArenaLeaguePractice		= (GameStateManager.mArenaMatchType == GameStateManager.ArenaMatchType.League || GameStateManager.mArenaMatchType == GameStateManager.ArenaMatchType.Practice);
			bool isArenaPromotion			= (GameStateManager.mArenaMatchType == GameStateManager.ArenaMatchType.Promotion);
			bool isArenaRanking				= (GameStateManager.mArenaMatchType == GameStateManager.ArenaMatchType.Ranking);

			// The order of cases matters. Career Friend or Raid matches of type Select or Score,
			// friendly matches and Arena promotion hide the record. Guild shows the union score.
			// Arena league, practice or ranking show only win/draw/lose. Everything else shows the
			// full record.
			if( ((_type == Type.Select || _type == Type.Score) && (isCareer && (isFriend || isRaid))) || (isFirendly || isArenaPromotion) )
			{
				setRecord(opTeam, false);
			}
            else if (GameStateManager.mGameMode == GameStateManager.GameMode.Guild)
            {
                setUnionScore();
            }
			else if (isArenaLeaguePractice || isArenaRanking)
			{
				setRecord( opTeam, true, false );
			}
            else
            {
                setRecord(opTeam);
            }
        }

        private void GetTeamInfo( Team _team )
        {
            string message = TextDataManager.Change("MSG_FORMATION_T_ENEMY_TEAM_01");
            eTeamName.text = string.Format(message, _team.mTeamName);
			GameCommonManager.SetEmblemItemImage(eEmblem.gameObject, _team.mEmblermID,true);
			GameCommonManager.SetNationalityImage(eNationality.gameObject, _team.mNationalityID,true);
		}

		/// <summary>
		/// ユニオン杯戦績表示
		/// </summary>
		private void setUnionScore()
		{
			if ( eRecordObj != null )
			{
				eRecordObj.SetActive( true );
			}

			if ( eRecord != null )
			{
				eRecord.text = TextDataManager.Change( "MSG_MATCH_BEFORE_T_UNION_SCORE_01" );
				eRecord.transform.localPosition = eRecordDefaultPosition;
			}		

			if ( eUnionScore != null )
			{
				eUnionScore.gameObject.SetActive( true );

				string strScore = string.Empty;

				int? score = UnionCupDataManager.GetInstance().mMessanger.mOpponentWeekMaxPoint;
				// A null score shows the hyphen text instead of a number.
				if ( score == null )
				{
					strScore = TextDataManager.Change( "MSG_COMMON_T_HYPHEN" );
				}
				else
				{
					strScore = score.Value.ToString();
				}

				eUnionScore.text = string.Format( TextDataManager.Change( "MSG_MATCH_BEFORE_T_UNION_SCORE_02" ), strScore );
			}
			
			// The victory and penalty lines are hidden so that only the union score line remains.
			if ( eVictory != null )
			{
				eVictory.gameObject.SetActive( false );
			}
			
			if ( ePenalty != null )
			{
				ePenalty.gameObject.SetActive( false );
			}
			
		}

		private void setRecord(Team _team, bool enable = true, bool detail = true )
        {
			if( eRecordObj != null )
			{
				eRecordObj.SetActive(enable);
			}

			// With enable false, only the record container is hidden; the text fields keep what
			// they held.
			if( enable == false )
			{
				return;
			}

            var result = _team.mResult;

			if ( eRecord != null )
			{
	            string message = TextDataManager.Change("MSG_COMMON_T_RESULT02");
	            eRecord.text = string.Format(message, result.win, result.draw, result.lose);	
				// The detail flag picks the position and also shows or hides the two lines below.
				eRecord.transform.localPosition = (detail == true)? eRecordDefaultPosition : eRecordNonDetailPosition;
			}

			// ビクトリーポイントはそのまま表示
			if ( eVictory != null )
			{
				string message = TextDataManager.Change("MSG_COMMON_T_RESULT04_PTS");
				eVictory.text = string.Format(message, result.point);	
				eVictory.gameObject.SetActive( detail );
			}

			if ( ePenalty != null )
			{
				string message = TextDataManager.Change("MSG_COMMON_T_RESULT03_GD");
				ePenalty.text = string.Format(message, result.advantage_point);	
				ePenalty.gameObject.SetActive( detail );
			}

            // The union score line is hidden in every record layout.
            if ( eUnionScore != null )
            {
                eUnionScore.gameObject.SetActive(false);
            }
        }
    }
}
