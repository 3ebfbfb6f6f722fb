/*
 * Player panel that shows a rendered face of its player. SetPlayer asks RenderPlayer for a
 * portrait using one shared, lazily built render setting. SetFaceImage receives the texture, wraps
 * it in a sprite and sizes the image to 103, while ResetImage cancels any pending request and
 * restores the original sprite at 128. ExchangeViewPlayer swaps sprites and textures between two
 * face panels and sets mExchangeFace on those holding a finished image, so the next
 * RequestFaceImage keeps the swapped face instead of rendering again. OnEnable repeats the request
 * only when m_faceRequest is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerFacePanel : PlayerPanelBase
{

	private static RenderPlayer.RenderSetting mRenderSetting = null;
	/// <summary>
	/// Built on first use and shared by all face panels: the "StandB" motion at time 0, no
	/// body-size scaling, the formation-panel camera and 128 resolution.
	/// </summary>
	public static RenderPlayer.RenderSetting GetRenderSetting() {
		if( mRenderSetting == null ) {
			mRenderSetting = new RenderPlayer.RenderSetting();
			mRenderSetting.mMotion = "StandB";
			mRenderSetting.mMotionNormalizedTime = 0f;
			mRenderSetting.mUseBodySize = false;
			mRenderSetting.mCameraType = RenderPlayer.CameraType.FORMATION_PANEL;
			mRenderSetting.mSize = RenderPlayer.ResolutionSize.SIZE_128;
		}
		return mRenderSetting;
	}

	protected static float NON_MASK_FACE_SIZE;
	protected static float DUMMY_SIZE;
	public Image eFrameImage;
	public Image eFaceImage;
	protected Sprite m_sprite = null;
	protected Texture2D m_faceImage = null;
	protected uint m_requestHandle = 0;
	
	private bool m_exchange = false;
	public bool mExchangeFace{get{ return m_exchange; } set{ m_exchange = value; } }
	protected bool m_faceRequest = false;

	protected override void OnDestroy()
	{
		// Clears the shared static setting as well, so the next GetRenderSetting call builds a new
		// one.
		mRenderSetting = null;
		eFrameImage = null;
		eFaceImage = null;
		m_sprite = null;
		m_faceImage = null;
		base.OnDestroy();
	}
	//初期化
	protected override void awake()
	{
		base.awake();
		
		if(eFaceImage != null){
			// The sprite from the scene setup is kept so ResetImage can restore it.
			m_sprite = eFaceImage.sprite;
		}
	}

	//表示リセット
	public void ResetImage()
	{
		if(eFaceImage != null){
			eFaceImage.sprite = m_sprite;

			RectTransform trans = eFaceImage.gameObject.GetComponent<RectTransform>();
			trans.sizeDelta = new Vector2(128f, 128f);
		}

		// Cancels the pending render; a handle of 0 means no request is outstanding.
		RenderPlayer.mInstance.RemoveRequest(m_requestHandle);
		m_requestHandle = 0;
		m_faceRequest = false;
		mExchangeFace = false;
		m_faceImage = null;
	}

	public override PlayerPanelBase Clone()
	{
		PlayerPanelBase panel = base.Clone();
		PlayerFacePanel ipp = panel as PlayerFacePanel;
		// The copy gets its own instantiated texture and a new sprite over it, so it does not
		// share the texture object with this panel.
		if( ipp != null && ipp.eFaceImage != null && m_faceImage != null ) {
			ipp.m_faceImage = (Texture2D)Object.Instantiate( m_faceImage );
			RectTransform rectFace = ipp.eFaceImage.gameObject.GetComponent<RectTransform>();
			ipp.eFaceImage.sprite = Sprite.Create( ipp.m_faceImage, ipp.eFaceImage.sprite.rect, rectFace.pivot, ipp.eFaceImage.sprite.pixelsPerUnit );
		}
		return panel;
	}

	void OnEnable()
	{
		if(m_faceRequest) {
			RequestFaceImage();
		}
	}
	public override void ExchangeViewPlayer(PlayerPanelBase _panel)
	{
		if(_panel == null)
		{
			return;
		}
		if(ePanelCategory == _panel.ePanelCategory)
		{			
			// Panels of the same category are treated as face panels and trade both the displayed
			// sprite and the stored texture.
			PlayerFacePanel panel = (PlayerFacePanel)_panel;
			
			Sprite faceImg = panel.eFaceImage.sprite;
			Texture2D faceImage = panel.m_faceImage;
			panel.eFaceImage.sprite = eFaceImage.sprite;			
			eFaceImage.sprite = faceImg;
			panel.m_faceImage = m_faceImage;
			m_faceImage = faceImage;
			// True only with no render pending and a texture held. For example, handle 0 with a
			// texture gives true, so the next RequestFaceImage on this panel keeps the swapped
			// face once.
			bool isSpriteExist = (m_requestHandle == 0 && m_faceImage != null);
			bool isSpriteExistOther = (panel.m_requestHandle == 0 && panel.m_faceImage != null);
			mExchangeFace = isSpriteExist;
			panel.mExchangeFace = isSpriteExistOther;
		}
		base.ExchangeViewPlayer(_panel);
	}

	public override void SetPlayer(Player _player, Category _category = Category.Invalid, bool isDisp = true)
	{
		base.SetPlayer(_player, _category, isDisp);
		// Drag-category panels get no rendered face.
		if( 
			_category != PlayerPanelBase.Category.Drag &&
			m_player != null )
		{
			RequestFaceImage();
		}
	}
	protected virtual void RequestFaceImage() {
		// With the exchange flag set, one request is skipped; the flag is then cleared, so the
		// following call renders again.
		if( mExchangeFace == false ) {
			ResetImage();
			PlayerAvatar.AvatarController avatar = m_player.gameObject.GetComponent<PlayerAvatar.AvatarController>();
			
			// The result arrives later through SetFaceImage, and the returned handle lets
			// ResetImage cancel it.
			m_requestHandle = RenderPlayer.mInstance.RenderRequest( avatar, PlayerFacePanel.GetRenderSetting(),
			                                                       SetFaceImage, false, RenderPlayer.Priority.LAST );
			m_faceRequest = false;
		}
		mExchangeFace = false;
	}
	
	public virtual void SetFaceImage(Texture2D _texture)
	{
		if(this.mPlayer == null){ return; }
		if(eFaceImage == null){ return; }
		
		if(m_faceImage != null)
		{
			m_faceImage = null;
		}
		m_faceImage = _texture;
		
		RectTransform trans = eFaceImage.gameObject.GetComponent<RectTransform>();
		eFaceImage.sprite = Sprite.Create(_texture,eFaceImage.sprite.rect, trans.pivot, eFaceImage.sprite.pixelsPerUnit);
		// A rendered face is shown at 103 × 103, while the placeholder restored by ResetImage is
		// 128 × 128.
		trans.sizeDelta = new Vector2(103f, 103f);

		m_faceRequest = false;
		m_requestHandle = 0;
	}

	//表示のみ貼り付け(コピー用)
	public void CopyFaceImage(PlayerPanelBase _panel)
	{
		PlayerFacePanel fpp = _panel as PlayerFacePanel;
		if(fpp != null && fpp.eFaceImage != null){
			// Only the sprite and its size are copied; the texture and request state of this panel
			// are left as they are.
			eFaceImage.sprite = fpp.eFaceImage.sprite;
			
			RectTransform rectParent = fpp.eFaceImage.gameObject.GetComponent<RectTransform>();
			RectTransform rect = eFaceImage.gameObject.GetComponent<RectTransform>();
			rect.sizeDelta = rectParent.sizeDelta;
		}
	}
	public virtual void Reset()
	{
		ResetImage();
	}
}
