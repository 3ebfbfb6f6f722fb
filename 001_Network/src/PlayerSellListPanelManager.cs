/*
 * Builds the scrolling list of sell panels, each wired to the shared SellListManager. Panels are
 * instantiated only up to the scroll's limit, and further players go to the scroll as data.
 * SetListData creates panels hidden with only player data set, restores the scroll position, then
 * reveals and fills one panel per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSellListPanelManager : PlayerPanelManager
{
	public SellListManager eSellManager;
	public GameObject e_SortFilteringObj;

	protected override void OnDestroy()
	{
		eSellManager = null;

		base.OnDestroy();
	}

	override public void SetPlayer(Player _player)
	{
		GameObject listPanelObj = null;

		// Past the panel limit the player is stored as data only; otherwise a full panel is built
		// with the sell-check dialog enabled.
		if( eScroll.IsPanelLimitOver() )
		{
			eScroll.AddPlayer(_player);
			return;
		}

		listPanelObj = GameObject.Instantiate<GameObject>(ePlayerPanel);
		PlayerSellPanel playerPanel = listPanelObj.GetComponent<PlayerSellPanel>();
		playerPanel.SetAddInfo(eSellManager);
		playerPanel.SetPlayer(_player);
		playerPanel.SetIsSellCheckDialog(true);

		eScroll.AddPanel(playerPanel);
	}

	public System.Collections.IEnumerator SetListData( List<Player> _list )
	{
		RectTransform contentRect = this.eScroll.eContentPanel.GetComponent<RectTransform>();
		// Captured before ResetList and restored after the panels are added, so rebuilding after a
		// sort or sale keeps the view in place.
		Vector2 oldPos = contentRect.anchoredPosition;

		ResetList();

		if( _list != null && _list.Count > 0 )
		{
			List<GameObject> windows = new List<GameObject>();
			List<PlayerSellPanel> panels = new List<PlayerSellPanel>();

			// count is how many real panels are built. E.g. 30 players with eLimitCount 20 give 20
			// panels, and the other 10 players go through AddPlayer.
			int count = ( _list.Count > this.eScroll.eLimitCount ) ? this.eScroll.eLimitCount : _list.Count;
			GameObject go = null;
			for( int i = 0; i < _list.Count; i++ )
			{
				if( i < count )
				{
					go = GameObject.Instantiate<GameObject>( this.ePlayerPanel );
					windows.Add( go );

					PlayerSellPanel panel = go.GetComponent<PlayerSellPanel>();
					panels.Add( panel );
					panel.SetAddInfo( this.eSellManager );

					// Kept hidden until the reveal loop below.
					go.SetActive( false );

					panel.SetPlayerOnly( _list[ i ] );

					this.eScroll.AddPanel( panel );
				}
				else
				{
					this.eScroll.AddPlayer( _list[ i ] );
				}
			}
			contentRect.anchoredPosition = oldPos;

			// One yield per panel spreads activation and parameter setup across frames.
			for( int i = 0; i < count; )
			{
				windows[ i ].SetActive( true );
				panels[ i ].SetDispPlayerParams();
				yield return null;

				++i;
			}

			var scrollRect = this.eScroll
				.GetComponent<UnityEngine.UI.ScrollRect>();
			// Keeps the position within 0 to 1 after the content has changed size.
			scrollRect.verticalNormalizedPosition
				= Mathf.Clamp01(scrollRect.verticalNormalizedPosition);

			windows.Clear();
			windows = null;

			panels.Clear();
			panels = null;
		}
	}

	public void UpdateSortFiltering(bool is_filtering)
	{
		e_SortFilteringObj.SetActive(is_filtering);
	}
}
