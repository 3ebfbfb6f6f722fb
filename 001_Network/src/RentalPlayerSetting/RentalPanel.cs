/*
 * A list entry that shows another user's club and one rented footballer, filled from either a cup
 * helper or a guild helper. Each Init writes the club texts, then clones the eRentalPlayerPanel
 * prefab under ePlayer and keeps its PlayerPanel and PlayerFacePanel. Clicks go through that
 * PlayerPanel to open a profile window, with the RentalPlayer's mExclusion flag as a lock. The
 * getters read back through the stored PlayerPanel, so they expect Init to have created it.
 * OnDestroy clears the texts, finalizes the panel and destroys the clone.
 */
namespace RentalPlayerSetting
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class RentalPanel : MonoBehaviour
	{
		public RentalPlayer			eRentalPlayer;
		public Text					eName;
		public RawImage				eNationality;
		public Text					eLevel;
		public GameObject			e_Division;
		public Text					eHome;
		public Text					eRank;
		public GameObject			ePlayer;
		public Image				eImageKo;
		public Text					eStanding;
		public Text					eScore;
		public Image				eDisable;

		public GameObject			eRentalPlayerPanel;

		private GameObject			m_panel;
		private PlayerFacePanel		m_face_panel;
		private PlayerPanel			m_player_panel;
		/// <summary>
		/// Passed to every profile window this entry opens; nothing in this class changes it from
		/// FRIEND.
		/// </summary>
		private ProfileWindow.Type	m_profileType = ProfileWindow.Type.FRIEND;

		private void OnApplicationQuit()
		{
			// Destroying the component here makes the OnDestroy cleanup run when the application
			// quits.
			Destroy( this );
		}

		private void OnDestroy()
		{
			if( this.eName != null )
			{
				this.eName.text		= string.Empty;
			}

			if( this.eNationality != null )
			{
				this.eNationality.texture	= null;
			}

			if( this.eLevel != null )
			{
				this.eLevel.text	= string.Empty;
			}

			if( this.eHome != null )
			{
				this.eHome.text		= string.Empty;
			}

			if( this.eRank != null )
			{
				this.eRank.text		= string.Empty;
			}

			if( this.eStanding != null )
			{
				this.eStanding.text	= string.Empty;
			}

			if( this.eScore != null )
			{
				this.eScore.text	= string.Empty;
			}

			if( this.m_player_panel != null )
			{
				// The panel is finalized before the reference is dropped, and before its
				// GameObject is destroyed further down.
				this.m_player_panel.finalize();
				this.m_player_panel	= null;
			}

			if( this.m_face_panel != null )
			{
				this.m_face_panel	= null;
			}

			if( this.m_panel != null )
			{
				// m_panel is the clone made in Init and belongs to this entry, so it is destroyed
				// with it.
				Destroy( this.m_panel );
				this.m_panel		= null;
			}
		}

		private void Update()
		{
		}

		public void ClickPlayerPanel()
		{
			// While mExclusion is set, a profile window is treated as open, and further clicks
			// return at once with no sound.
			if( this.eRentalPlayer.mExclusion )
			{
				return;
			}

			this.eRentalPlayer.mExclusion		= true;

			if( this.m_player_panel != null )
			{
				Player player = this.m_player_panel.GetPlayer();
				if( player != null )
				{
					// プロフィールウィンドウ.
					ProfileWindow profileWindow	= ProfileWindow.InstantiateProfileWindow();
					// The close callback clears mExclusion and deletes the window, which lets the
					// next click through.
					profileWindow.Init( player, ( Player _player )=>
												{
													this.eRentalPlayer.mExclusion	= false;
													ProfileWindow.DeleteProfileWindow( profileWindow );
												}, this.m_profileType, null, false, null, null );
				}
			}

			// [SE]確認音再生.
			Sound.PlayDecideSE();
		}

		/// <summary>
		/// Cup variant: every UI field and every created component is null-checked before use.
		/// </summary>
		public void Init( int _index, CupHelper _helper )
		{
			if( _helper != null )
			{
				if( _helper.other_user != null )
				{
					this.gameObject.name	= _helper.other_user.club_name;
					if( this.eName != null )
					{
						this.eName.text		= TextFormatter.Format( TextDataManager.Change( "MSG_HELPER_T_CLUBNAME" ), _helper.other_user.club_name );
					}

					if( this.eNationality != null )
					{
						GameCommonManager.SetNationalityImage( this.eNationality.gameObject, _helper.other_user.nationality_id, true );
					}

					if( this.eLevel != null )
					{
						this.eLevel.text	= TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_T_LEVELNUM" ), _helper.other_user.level.ToString() );
					}

					this.setDivision( _helper.other_user.division_id );
				}

				int cupType	= this.getCurrentCupType();
				// Cup name and rank appear only when the helper's result is for the cup that
				// getCurrentCupType picks. Otherwise the home text is blanked and the rank hidden.
				if( _helper.cup_result != null && cupType == _helper.cup_result.cup_type )
				{
					if( this.eHome != null )
					{
						this.eHome.text		= _helper.cup_result.GetCupName();
					}

					if( this.eRank != null )
					{
						int rank	= 0;
						rank		= _helper.cup_result.GetCurrentRanking();
						this.eRank.text	= rank.ToString() + GameCommonManager.GetRankEndString( rank );
						// A rank of 0 hides the rank label. Its text is still written first.
						this.eRank.gameObject.SetActive( rank != 0 );
					}
				}
				else
				{
					if( this.eHome != null )
					{
						this.eHome.text	= string.Empty;
					}

					if( this.eRank != null )
					{
						this.eRank.gameObject.SetActive( false );
					}
				}

				if( this.eImageKo != null )
				{
					// The KO image and the win/draw/lose and goal-difference/points texts depend
					// only on cup_result existing, not on its cup type matching.
					if( _helper.cup_result != null )
					{
						this.eImageKo.gameObject.SetActive( true );
						if( this.eStanding != null )
						{
							this.eStanding.text	= TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_T_RESULT02" ), _helper.cup_result.GetCurrentWin(), _helper.cup_result.GetCurrentDraw(), _helper.cup_result.GetCurrentLose() );
						}

						if( this.eScore != null )
						{
							this.eScore.text	= TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_T_RESULT05_GD_PTS" ), _helper.cup_result.GetCurrentGoalDiff(), _helper.cup_result.GetCurrentPoints() );
						}
					}
					else
					{
						this.eImageKo.gameObject.SetActive( false );
					}
				}

				this.m_panel	= GameObject.Instantiate( this.eRentalPlayerPanel );
				if( this.m_panel != null )
				{
					this.m_panel.name	= _helper.user_footballer.pcData.name;

					PlayerPanel panel	= this.m_panel.GetComponent<PlayerPanel>();
					if( panel != null )
					{
						// The second argument is false here and true in the guild variant.
						panel.SetRentalPlayer( this.eRentalPlayer, false );

						panel.m_Index	= _index;

						panel.m_Helper	= _helper;
						panel.UpdateParam();

						this.m_player_panel	= panel;
					}

					// Passing false keeps the clone's local values, so the localPosition set below
					// is relative to ePlayer.
					this.m_panel.transform.SetParent( this.ePlayer.transform, false );

					this.m_face_panel		= this.m_panel.GetComponent<PlayerFacePanel>();
					if( this.m_face_panel != null )
					{
						this.m_face_panel.SetPlayer( panel.mPlayer, PlayerPanelBase.Category.ScrollList, true );
					}

					this.m_panel.GetComponent<RectTransform>().localPosition	= new Vector3( 64.0f, 64.0f, 0.0f );
				}
			}
		}

		/// <summary>
		/// Guild variant: home, rank and KO image are hidden rather than filled. The clone and its
		/// PlayerPanel and PlayerFacePanel are used without checks, so the prefab must carry both
		/// components.
		/// </summary>
		public void Init( int _index, GuildHelper _helper )
		{
			if( _helper != null )
			{
				if( _helper.other_user != null )
				{
					this.gameObject.name	= _helper.other_user.club_name;
					if( this.eName != null )
					{
						this.eName.text		= TextFormatter.Format( TextDataManager.Change( "MSG_HELPER_T_CLUBNAME" ), _helper.other_user.club_name );
					}

					if( this.eNationality != null )
					{
						GameCommonManager.SetNationalityImage( this.eNationality.gameObject, _helper.other_user.nationality_id, true );
					}

					if( this.eLevel != null )
					{
						this.eLevel.text	= TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_T_LEVELNUM" ), _helper.other_user.level.ToString() );
					}

					this.setDivision( _helper.other_user.division_id );

					if( this.eHome != null )
					{
						this.eHome.gameObject.SetActive( false );
					}
				}

				if( this.eRank != null )
				{
					this.eRank.gameObject.SetActive( false );
				}

				if( this.eImageKo != null )
				{
					this.eImageKo.gameObject.SetActive( false );
				}

				this.m_panel	= GameObject.Instantiate( this.eRentalPlayerPanel );
				this.m_panel.name		= _helper.user_footballer.pcData.name;

				PlayerPanel panel	= this.m_panel.GetComponent<PlayerPanel>();
				panel.SetRentalPlayer( this.eRentalPlayer, true );

				panel.m_Index	= _index;

				// The guild helper is stored in its cup helper form, so GetHelper and
				// GetFootballer work the same for both variants.
				panel.m_Helper	= _helper.GetCupHelper();
				panel.UpdateParam();

				this.m_player_panel	= panel;

				this.m_panel.transform.SetParent( this.ePlayer.transform, false );

				this.m_face_panel		= this.m_panel.GetComponent<PlayerFacePanel>();
				this.m_face_panel.SetPlayer( panel.mPlayer, PlayerPanelBase.Category.ScrollList, true );

				this.m_panel.GetComponent<RectTransform>().localPosition	= new Vector3( 64.0f, 64.0f, 0.0f );
			}
		}

		public PlayerPanel GetPlayerPanel()
		{
			return this.m_player_panel;
		}

		public CupHelper GetHelper()
		{
			// m_player_panel is dereferenced directly, so it fails if Init has not created the
			// panel.
			return this.m_player_panel.m_Helper;
		}

		public OwnedFootballerData GetFootballer()
		{
			return this.m_player_panel.m_Helper.user_footballer;
		}

		private void setDivision( int division_id )
		{
			if( this.e_Division != null )
			{
				// When DisableDivision is set, the division object is hidden and its image is left
				// untouched.
				bool isPickUp	= !GameStateManager.DisableDivision;
				if( isPickUp )
				{
					GameCommonManager.SetDivisionImage( this.e_Division, division_id );
				}
				this.e_Division.SetActive( isPickUp );
			}
		}

		/// <summary>
		/// Returns the smallest nonzero cup_type among the entered cups, skipping null entries.
		/// Entries with types 3, 0 and 2 give 2; with no usable entry it returns CupType.None as an
		/// int.
		/// </summary>
		private int getCurrentCupType()
		{
			CupType currentCup		= CupType.None;

			List<CurrentCup> cupData			= GameStateManager.GetEntryCupData();
			if( cupData != null )
			{
				for( int i = 0; i < cupData.Count; i++ )
				{
					if( cupData[i]				== null )					{ continue; }

					if( cupData[i].cup_type		== 0 )						{ continue; }

					// The first usable entry is always taken, and after that only a smaller type
					// replaces it.
					if( currentCup == CupType.None || (int)currentCup > cupData[i].cup_type )
					{
						currentCup				= (CupType)cupData[i].cup_type;
					}
				}
			}

			return (int)currentCup;
		}

		public void ImageRefresh()
		{
			// Does nothing before Init has created the player panel.
			if( this.m_player_panel != null )
			{
				this.m_player_panel.ImageRefresh();
			}
		}
	}
}
