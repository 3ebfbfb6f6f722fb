/*
 * Drives a five-slot deck selector in the formation menu: markers with animators and labels,
 * left/right switching with wraparound, and dialogs for saving, discarding, creating and
 * re-initialising decks. Slots 0 to 4 map to deck numbers 1 to 5, or to 101 to 105 in Arena mode.
 * Switching while the edit team is being edited goes through CheckDeckChange, whose dialogs save
 * or reset and then run the click handler again. Switching onto a slot with no saved team moves
 * the marker there and offers creation. If that is declined, DeckSet returns to the starting slot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FormationMenu
{
    public class DeckSwitchBtn : MonoBehaviour
    {
		public Button eLeftBtn;
		public Button eRightBtn;
		/// <summary>
		/// Five markers are expected, because MarkerInit indexes 0 to 4 whatever this array's
		/// length is.
		/// </summary>
		public GameObject[] eMarker = new GameObject[5];
		public FormartionBtn e_FormationBtn;
		public FormationEditMenu eEditor;
		public StartButton eStart;

	    /// <summary>
	    /// Filled by MarkerInit from eMarker. A label entry stays null when its marker has no child
	    /// Text.
	    /// </summary>
	    private Animator[] m_animator = new Animator[5];
	    private Text[] m_deckLabel = new Text[5];

		/// <summary>
		/// When false, switching away from unsaved edits offers only to discard them, and
		/// Guild-mode deck changes skip the automatic save.
		/// </summary>
		private bool m_isCheckSave = true;
		private int m_currentID;

		/// <summary>
		/// Replays every marker state and reloads all five labels each time the object is enabled.
		/// </summary>
		void OnEnable ()
		{
			MarkerInit ();
		}

	    public int mCurrentID
	    {
		    get
		    {
			    return m_currentID;
		    }
		    set
		    {
			    m_currentID = value;
		    }
	    }

	    public void Init( int deck_num, bool is_check_save )
	    {
		    m_isCheckSave = is_check_save;

		    // Converts a 1-based deck number to a slot. For example, 103 in Arena gives 103 - 1 -
		    // 100 = 2. Anything outside 0 to eMarker.Length - 1 falls back to slot 0.
		    int id = deck_num - 1;

		    if (isArenaGameMode ()) {
			    id -= 100;
		    }

	        if ( id < 0 || id >= eMarker.Length ) {
		        mCurrentID = 0;
	        } else {
		       mCurrentID = id;
	        }

            MarkerInit();

		    setDeckLabel();
	    }

	    private void MarkerInit()
	    {
		    for( int i = 0; i < 5; i++ )
		    {
			    m_animator[i] = eMarker[i].GetComponent<Animator>();

			    // Only the marker at the current slot plays On; all the others play Off.
			    if( i == mCurrentID )
			    {
				    m_animator[i].Play( "Fm_Deck_Switch_On" );
			    }
			    else
			    {
				    m_animator[i].Play( "Fm_Deck_Switch_Off" );
			    }

			    m_deckLabel[i] = eMarker[i].GetComponentInChildren<Text>();
			    if( m_deckLabel[i] != null )
			    {
				    // A slot with saved team data shows its deck name; an empty slot shows the
				    // default name for that deck number.
				    string name = string.Empty;
				    int deckNum = i + 1;
				    if (isArenaGameMode()) {
					    deckNum += 100;
				    }

				    TeamData data = GameStateManager.GetTeamData( deckNum );
				    if( data != null )
				    {
					    name = data.deck_name;
				    }
				    else
				    {
					    name = EditTeamData.GetDefaultDeckName( deckNum );
				    }

                    m_deckLabel[i].text = name;
			    }
		    }
	    }

        /// <summary>
        /// Changes only the current slot's label text and does not touch saved team data.
        /// DeckNameBtn calls it after a rename.
        /// </summary>
        public void SetDeckLabel( string _name )
        {
            if( m_deckLabel[mCurrentID] != null )
            {
                m_deckLabel[mCurrentID].text = _name;
            }
        }

	    private void setDeckLabel()
	    {
		    // Unlike SetDeckLabel, this reloads the current slot's name from saved data or the
		    // default name.
		    if( m_deckLabel[mCurrentID] != null )
		    {
			    string name = string.Empty;
			    int deckNum = mCurrentID + 1;
			    if (isArenaGameMode ()) {
				    deckNum += 100;
			    }

			    TeamData data = GameStateManager.GetTeamData( deckNum ); 
			    if( data != null )
			    {
				    name = data.deck_name;
			    }
			    else
			    {
				    name = EditTeamData.GetDefaultDeckName( deckNum );
			    }

                m_deckLabel[ mCurrentID ].text = name;
		    }
	    }

	    public void OnClickDeckLeft()
	    {
            Sound.PlayDecideSE();

            EditTeamData editData = TeamManager.mInstance.mEditTeam;
            // Unsaved edits block the switch. CheckDeckChange asks first and re-enters this
            // handler once the edits are saved or discarded.
            if (editData.m_IsEditing == true)
            {
                CheckDeckChange(true);
                return;
            }

		    int after_deck_index = mCurrentID - 1;
		    // Wraps from slot 0 round to slot 4.
		    if( after_deck_index < 0 )
		    {
		        after_deck_index = 4;
		    }

		    int deck_num = after_deck_index + 1;
			
		    if (isArenaGameMode ()) {
			    deck_num += 100;
		    }

		    // The target slot has no saved team, so the marker and label move there without
		    // loading a deck. The create dialog then either builds the deck or returns to
		    // beginDeckID.
		    if( GameStateManager.GetTeamData( deck_num ) == null )
		    {
			    // Each Play is followed by a tiny Update so the new animation state takes effect
			    // at once.
			    m_animator[mCurrentID].Play( "Fm_Deck_Switch_Off" );
			    m_animator[mCurrentID].Update( 0.0001f );

			    int beginDeckID = mCurrentID;
			    mCurrentID = after_deck_index;
			    setDeckLabel();

			    showCreateDeckDialog( beginDeckID );

			    m_animator[mCurrentID].Play( "Fm_Deck_Switch_On" );
			    m_animator[mCurrentID].Update( 0.0001f );
			    return;
		    }

		    RenderPlayer.mInstance.RemoveRequest( RenderPlayer.RequestTag.Formation );
		    deckChange( after_deck_index, deck_num );
	    }

	    public void OnClickDeckRight()
	    {
            Sound.PlayDecideSE();

            EditTeamData editData = TeamManager.mInstance.mEditTeam;
            if (editData.m_IsEditing == true)
            {
                CheckDeckChange(false);
                return;
            }

		    int after_deck_index = mCurrentID + 1;
		    // Wraps past the last marker back to slot 0; for example, slot 4 + 1 = 5 > 4 becomes
		    // 0.
		    if( after_deck_index > (eMarker.Length - 1) )
		    {
		        after_deck_index = 0;
		    }

		    int deck_num = after_deck_index + 1;

		    if (isArenaGameMode ()) {
			    deck_num += 100;
		    }

		    if( GameStateManager.GetTeamData( deck_num ) == null )
		    {
			    m_animator[mCurrentID].Play( "Fm_Deck_Switch_Off" );
			    m_animator[mCurrentID].Update( 0.0001f );

			    int beginDeckID = mCurrentID;
			    mCurrentID = after_deck_index;
			    setDeckLabel();

			    showCreateDeckDialog( beginDeckID );

			    m_animator[mCurrentID].Play( "Fm_Deck_Switch_On" );
			    m_animator[mCurrentID].Update( 0.0001f );
			    return;
		    }

		    RenderPlayer.mInstance.RemoveRequest( RenderPlayer.RequestTag.Formation );
		    deckChange( after_deck_index, deck_num );
	    }

	    private void deckChange( int after_deck_index, int after_deck_num )
	    {
		    // mCurrentID must change before setDeckLabel and the On animation, since both read it.
		    // The editor loads the new deck before the formation list is refreshed from the player
		    // team.
		    m_animator[mCurrentID].Play( "Fm_Deck_Switch_Off" );
		    m_animator[mCurrentID].Update( 0.0001f );

		    mCurrentID = after_deck_index;
		    setDeckLabel();

		    eEditor.DeckChange (after_deck_num);

		    m_animator[mCurrentID].Play( "Fm_Deck_Switch_On" );
		    m_animator[mCurrentID].Update( 0.0001f );

            FormartionList formationList = (e_FormationBtn != null) ? e_FormationBtn.eList : null;
			if ( formationList != null )
			{
				formationList.UpdateFormartionList( TeamManager.mInstance.mPlayerTeam );
			}

		    if( GameStateManager.mGameMode == GameStateManager.GameMode.Guild )
		    {
				if( m_isCheckSave )
				{
			        // In Guild mode the newly selected deck is saved at once with an empty
			        // callback, unless m_isCheckSave is false.
			        eStart.SaveTeam( false, -1, (Result) =>
			        {
			        } , false );
				}
		    }
	    }

	    private void CheckDeckChange( bool _left )
	    {
            if( m_isCheckSave == false )
            {
                comfirmDeleteDeck( _left );
                return;
            }

	        string message = "MSG_FORMATION_D_DECKCHECK_01";
	        DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( message ), BaseDialog.ButtonType.YesNoClose, (dialog, Result) =>
	        {
		        // Result 1 saves and retries the switch only if the save succeeds. Result 2 goes
		        // to the discard confirmation. Any other result keeps the current deck.
		        if( Result == 1 )
		        {
			        int team_type = -1;
			        bool is_team_set = false;
			        // A failed regulation check ends here, with no save and no switch.
			        if ( eStart.CheckRegulationBeforeSaveTeam( out is_team_set, out team_type ) == false ){
				        return;
			        }
			        eStart.SaveTeam( is_team_set , team_type , ( bool _result )
				        =>
				        {
					        if( _result )
					        {
						        if( _left )
						        {
							        OnClickDeckLeft();
						        }
						        else
						        {
							        OnClickDeckRight();
						        }
					        }
				        }, true );
		        }
		        else if( Result == 2 )
		        {
			        comfirmDeleteDeck( _left );
		        }
	        }, true );
	    }

        private void comfirmDeleteDeck(bool _left)
        {
	        string message = "MSG_FORMATION_D_DECKCHECK_06";
	        DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( message ), BaseDialog.ButtonType.YesNoClose, (dialog, Result) =>
	        {
                // Result 1 resets the edit team and re-runs the same direction's click handler,
                // which checks m_IsEditing again.
                if (Result == 1)
                {
	                TeamManager.mInstance.mEditTeam.Reset();
                    if (_left)
				    {
					    OnClickDeckLeft();
				    }
				    else
				    {
					    OnClickDeckRight();
				    }
                }
             }, true );
        }

        private void checkDeckCreate( int deck_num, bool is_left )
        {
	        string message = string.Empty;
	        if( isArenaGameMode() )
	        {
		        int tmpDeck_num = deck_num - 100;
		        message = string.Format( TextDataManager.Change( "MSG_ARENA_D_FORMATION_DECKCHECK_COPY" ), tmpDeck_num);
            }
	        else
	        {
		        message = string.Format( TextDataManager.Change( "MSG_FORMATION_D_DECKCHECK_COPY" ), deck_num );
	        }

            DialogManager.mInstance.CallAppliDialogBase( message, BaseDialog.ButtonType.YesNoClose, (dialog, Result) =>
            {
                if ( Result == 1 )
                {
                    eStart.CreateTeam( deck_num, ( bool is_success ) =>
                        {
                            if( is_success )
                            {
                                if( is_left )
                                {
                                    OnClickDeckLeft();
                                }
                                else
                                {
                                    OnClickDeckRight();
                                }
                            }
                        }, null, false );
                }
            }, true );
        }

	    private bool isArenaGameMode()
	    {
		    if( GameStateManager.mGameMode == GameStateManager.GameMode.Arena )
		    {
			    return true;
		    }
		    return false;
	    }

	    private void DeckSet( int deck_num )
	    {
		    // Maps a deck number back to a slot: 3 gives 3 - 1 = 2, and 103 gives 103 - 101 = 2.
		    // Unlike the click handlers, nothing here checks for saved data or unsaved edits.
		    int ID_offset = (deck_num < 100) ? 1 : 101;

		    m_animator[mCurrentID].Play( "Fm_Deck_Switch_Off" );
		    m_animator[mCurrentID].Update( 0.0001f );

		    mCurrentID = deck_num - ID_offset;
		    setDeckLabel();

		    eEditor.DeckChange (deck_num);

		    m_animator[mCurrentID].Play( "Fm_Deck_Switch_On" );
		    m_animator[mCurrentID].Update( 0.0001f );
	    }

        public void OnClickInitDeck()
        {
            // Nothing happens when the current slot has no saved team.
            int deck_num = mCurrentID + 1;
            if( isArenaGameMode() )
            {
                deck_num += 100;
            }

            TeamData team = GameStateManager.GetTeamData(deck_num);
            if (team != null)
            {
                Sound.PlayDecideSE();
                checkDeckInit(mCurrentID + 1, team);
            }
        }

        private void checkDeckInit(int deck_num, TeamData team)
        {
            string message = string.Empty;
            // The message shows the 1-based slot number. The Arena offset is added only after
            // confirmation, just before the team is recreated with its existing deck name.
            message = string.Format(TextDataManager.Change("MSG_FORMATION_D_DECKCHECK_INIT"), deck_num);

            DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.YesNoClose, (dialog, Result) =>
            {
                if (Result == 1)
                {
                    if ( isArenaGameMode() )
                    {
                        deck_num += 100;
                    }

                    eStart.CreateTeam(deck_num, (bool is_success) =>
                    {
                        if (is_success)
                        {
                            DeckSet(deck_num);
                        }
                    }, team.deck_name, isArenaGameMode()==false);
                }
            }, true);
        }

        private void showCreateDeckDialog(int beginDeckID)
        {
            string deckName = EditTeamData.GetDefaultDeckName(mCurrentID + 1);
            string message = string.Format(TextDataManager.Change("MSG_FORMATION_D_DECKCHECK_11"), deckName);

            // Result 0 moves on to the creation confirmation. Any other result returns to the slot
            // the player started from.
            DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.OkClose, (dialog, Result) =>
            {
                if (Result == 0)
                {
                    OnClickDeckCreate(beginDeckID);                    
                }
                else
                {
					if (isArenaGameMode ()) {
					    // beginDeckID is a slot index, so adding 1, and 100 in Arena, rebuilds its
					    // deck number; slot 1 in Arena gives 102.
					    DeckSet (beginDeckID + 100 + 1);
					}
				    else {
					    DeckSet (beginDeckID + 1);
			    	}
			    }
            }, true, TextDataManager.Change("MSG_FORMATION_DECKCREATE_THUMBNAIL_01"));
        }

        public void OnClickDeckCreate(int beginDeckID)
        {
		    // For example, slot 2 gives deck 3, or 103 in Arena. The Arena message still shows the
		    // number without the 100 offset.
		    int deck_num = mCurrentID + 1;

		    string message = string.Empty;
		    if( isArenaGameMode() )
		    {
			    deck_num  = deck_num + 100;
			    int tmpDeck_num = deck_num - 100;
			    message = string.Format( TextDataManager.Change( "MSG_ARENA_D_FORMATION_DECKCHECK_COPY" ), tmpDeck_num);
		    }
		    else
		    {
			    message = string.Format( TextDataManager.Change( "MSG_FORMATION_D_DECKCHECK_COPY" ), deck_num );
		    }
					
		    DialogManager.mInstance.CallAppliDialogBase( message, BaseDialog.ButtonType.YesNoClose, (dialog, Result) =>
			    {
				    if ( Result == 1 )
				    {
					    // On success DeckSet loads the new deck into the editor. If creation
					    // fails, nothing more happens here.
					    eStart.CreateTeam( deck_num, ( bool is_success ) =>
					    {
						    if( is_success )
						    {
							    DeckSet( deck_num );
						    }
					    }, null, false );
                    }
                    else
                    {
					    // Declining rolls the selector back to the starting slot's deck.
					    if (isArenaGameMode ()) {
						    DeckSet (beginDeckID + 100 + 1);
					    }
					    else {
						    DeckSet (beginDeckID + 1);
                        }
                    }
			    }, true );
		    }
    }
}
