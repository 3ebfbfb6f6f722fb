/*
 * Shows a player's rendered figure, rarity image, trade-restriction icon and deck icons on a
 * profile, extending PlayerFacePanel. SetPlayerParams sets the player through the base class and
 * then updates each icon for the display type. The figure arrives later from RenderPlayer, which
 * is given SetFaceImage as its callback.
 */
using PlayerAvatar;
using UnityEngine;
using UnityEngine.UI;

public class ProfileImageViewer : PlayerFacePanel
{
	private static float ROLE_TEXT_HEIGHT;

	private static float ROLE_TEXT_DEFAULT_Y;

	public GameObject eTradeIcon;

	public RawImage eSpeciality;

	public RawImage eFigureImage;

	public DeckIcon eIcon;

	public DeckIcon eArenaIcon;

	public RenderPlayer.RenderSetting mRenderSetting = new RenderPlayer.RenderSetting();

	public virtual void SetPlayerParams(Player _player, ProfileWindow.DispType _type)
	{
		this.SetPlayer(_player, PlayerPanelBase.Category.Invalid, true);
		this.SetTradeNgIcon(_type);
		this.SetDeckIcon(_type);
		if (this.eSpeciality != null)
		{
			// The rarity image is shown only when SetRarityFullImage returns true.
			bool active = GameCommonManager.SetRarityFullImage(this.eSpeciality.gameObject, _player.mRarityType);
			this.eSpeciality.gameObject.SetActive(active);
		}
	}

	public void SetDeckIcon(ProfileWindow.DispType _type)
	{
		if (this.eIcon == null || this.eArenaIcon == null || this.mPlayer == null)
		{
			return;
		}
		bool active = false;
		// Only SellScene and Default can show deck icons, and only for a footballer found in the
		// owned-footballer data; every other type hides both icon sets.
		switch (_type)
		{
		case ProfileWindow.DispType.SellScene:
		case ProfileWindow.DispType.Default:
			active = GameStateManager.mOwnedFootballerData.mValue.ContainsKey(this.mPlayer.m_OwnedFootballerID);
			break;
		}
		this.eIcon.gameObject.SetActive(active);
		if (active)
		{
			this.eIcon.SetupIcon(this.mPlayer.m_OwnedFootballerID);
		}
		this.eArenaIcon.gameObject.SetActive(active);
		if (active)
		{
			this.eArenaIcon.SetupIcon(this.mPlayer.m_OwnedFootballerID);
		}
	}

	/// <summary>
	/// Shows both icon sets with only entry 0 locked and the rest unlocked.
	/// </summary>
	public void SetDeckIconFirst()
	{
		if (this.eIcon == null || this.eArenaIcon == null)
		{
			return;
		}
		this.eIcon.gameObject.SetActive(true);
		this.eIcon.Disp(true);
		for (int i = 0; i < this.eIcon.GetIconListCount(); i++)
		{
			bool isLock = i == 0;
			this.eIcon.SetLock(isLock, i);
		}
		this.eArenaIcon.gameObject.SetActive(true);
		this.eArenaIcon.Disp(true);
		for (int j = 0; j < this.eArenaIcon.GetIconListCount(); j++)
		{
			bool isLock2 = j == 0;
			this.eArenaIcon.SetLock(isLock2, j);
		}
	}

	public void SetTradeNgIcon(ProfileWindow.DispType _type)
	{
		// The trade icon is shown when mCanTrade is 0, but never for ParameterMask, and not for a
		// helper on the Friend view.
		bool active = this.m_player.mCanTrade == 0;
		switch (_type)
		{
		case ProfileWindow.DispType.ParameterMask:
			active = false;
			break;
		case ProfileWindow.DispType.Friend:
			if (this.m_player.IsHelper)
			{
				active = false;
			}
			break;
		}
		if (this.eTradeIcon != null)
		{
			this.eTradeIcon.SetActive(active);
		}
	}

	protected override void RequestFaceImage()
	{
		// A set mExchangeFace skips one render request and is then cleared, so the next call
		// requests again.
		if (!this.mExchangeFace)
		{
			AvatarController component = this.m_player.gameObject.GetComponent<AvatarController>();
			this.m_requestHandle = RenderPlayer.mInstance.RenderRequest(component, this.mRenderSetting, new RenderPlayer.SetImageCallBack(this.SetFaceImage), false, RenderPlayer.Priority.LAST);
			this.m_faceRequest = true;
		}
		this.mExchangeFace = false;
	}

	public override void SetFaceImage(Texture2D _texture)
	{
		if (this.eFigureImage == null)
		{
			return;
		}
		this.m_faceImage = _texture;
		// Carries the previous texture's anisoLevel over to the new texture, or 0 when there was
		// none. Clearing m_faceRequest marks the request as done.
		int anisoLevel = 0;
		if (this.eFigureImage.texture != null)
		{
			anisoLevel = this.eFigureImage.texture.anisoLevel;
		}
		this.eFigureImage.texture = _texture;
		this.eFigureImage.texture.anisoLevel = anisoLevel;
		this.m_faceRequest = false;
	}
}
