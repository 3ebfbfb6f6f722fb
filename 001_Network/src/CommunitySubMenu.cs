/*
 * A footer sub menu with six buttons. A button with a non-empty entry in e_UrlKeys opens a web
 * page after a yes/no dialog; any other button hands its index to MenuCommon. Only the first badge
 * is driven: it shows when the community is opened and friend_invited_count is nonzero, and it
 * animates in when it turns on while the menu is active. UpdateLockInfo enables every button and
 * hides every lock object except the sixth, which follows the union lock.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommunitySubMenu : FooterSubMenu
{
	[SerializeField]
	protected string[]     e_UrlKeys;
	[SerializeField]
	protected string       e_WebViewConfirmTextKey;

	[SerializeField]
	protected Sprite       e_BadgeIcon;

	[SerializeField]
	protected Button[]     e_ButtonCache = new Button[6];
	[SerializeField]
	protected ButtonFilter[] e_ButtonFilters = new ButtonFilter[6];

	[SerializeField]
	protected GameObject[] e_LockObjects = new GameObject[6];
	
	/// <summary>
	/// One flag per button slot. In this class only index 0 is set.
	/// </summary>
	private bool[]         m_badgeDisplayFlags = new bool[ 6 ];

	protected override void initBadge()
	{
		base.initBadge();

		m_badges[0].SetView( null, e_BadgeIcon, null, false );
	}

	public override void UpdateBadgeInfo()
	{
		updateFriendShipBadge();
	}

	private void updateFriendShipBadge()
	{
		int  index   = 0;
		bool is_show = false;
		if( GameStateManager.mIsCommunityOpened && GameStateManager.mUserData.mValue != null )
		{
			is_show = !( GameStateManager.mUserData.mValue.friend_invited_count == 0 );
		}
		
		// The previous flag is kept so the animation plays only on a change from false to true,
		// not on every update.
		bool prev_flag = m_badgeDisplayFlags[index];
		m_badgeDisplayFlags[index] = is_show;
		
		if( gameObject.activeSelf && 
		    !prev_flag && is_show )
		{
			showBadge();
		}
	}
	
	protected override void showBadge()
	{
		for( int i = 0; i < m_badges.Length; i++ )
		{
			FooterSubMenuBadge badge = m_badges[i];

			if( !m_badgeDisplayFlags[i] )
			{
				continue;
			}
			
			// A badge whose button is disabled is skipped here; showBadgeNoAnimation shows it
			// without animation instead.
			if( !isBadgeAnimation( i ) )
			{
				continue;
			}

			badge.Show( null );
		}
	}

	protected override void showBadgeNoAnimation()
	{
		for( int i = 0; i < m_badges.Length; i++ )
		{
			FooterSubMenuBadge badge = m_badges[i];
			
			if( !m_badgeDisplayFlags[i] ) continue;
			
			if( isBadgeAnimation( i ) ) continue;
			
			badge.gameObject.SetActive( true );
		}
	}
	
	private bool isBadgeAnimation( int index )
	{
		if( !m_badgeDisplayFlags[index] )
		{
			return false;
		}

		return e_ButtonCache[index].enabled;
	}

	public void OnClickSubMenu( int index )
	{
		if( m_is_animation_running ) return;
		
		// index must lie within e_UrlKeys. A null or empty key sends the click to MenuCommon
		// instead of a web view.
		string url_key = e_UrlKeys[index];
		
		if( !string.IsNullOrEmpty( url_key ) )
		{
			Sound.PlayDecideSE();
			BellevoFlurryManager.FlurryLogEventCommunitySubMenu( index );
			openWebView( url_key );
		}
		else
		{
            MenuCommon.Instance.OnButtonClickCommunity(index);

        }
	}
	
	private void openWebView( string web_view_game_constants_key )
	{
		string url = null;
		
		WebViewUrlData web_view_url_data = null;
		// The constant's intValue picks the URL type, combined with the user's division and region
		// group.
		GameConstantData constant_data = GameConstantDataManager.Get( web_view_game_constants_key );
		if( constant_data != null )
		{
			web_view_url_data = WebViewUrlDataManager.GetUrlFromUrlType(
				GameStateManager.mUserData.mValue.division_id,
				GameStateManager.mUserRegionGroup,
				constant_data.intValue,
				true
			);
		}
		
		url = null;
		if( web_view_url_data != null )
		{
			url = web_view_url_data.GetURL();
		}
		
		// If no URL is found, no dialog is shown.
		if( string.IsNullOrEmpty( url ) )
		{
			return;
		}
		
		DialogManager.GetInstance().CallAppliDialogBase(
			TextDataManager.Change( e_WebViewConfirmTextKey ),
			BaseDialog.ButtonType.YesNoClose,
			delegate( Dialog dialog, int result_int )
		{
			BaseDialog.Result result = (BaseDialog.Result)result_int;
			if( result != BaseDialog.Result.Yes )
			{
				return;
			}

			// The URL opens only on Yes; No and close do nothing.
			Application.OpenURL( url );
		},
		true
		);
	}

	public override void UpdateLockInfo()
	{
		base.UpdateLockInfo();

		foreach( Button button in e_ButtonCache )
		{
			button.enabled = true;
		}
		
		for( int i = 0; i < 6; i++ )
		{
			// Each filter mirrors its button's enabled state, which the loop above has just set to
			// true.
			e_ButtonFilters[i].enabled = e_ButtonCache[i].enabled;
		}
		for( int i = 0; i < e_LockObjects.Length; i++ )
		{
			e_LockObjects[i].SetActive( false );
		}

		// Index 5 is the only lock object that can end up shown.
		e_LockObjects[5].SetActive( BelleVoUtility.IsLockedUnion() );
	}
}
