/*
 * Marks one trade list entry as selected and forwards its clicks to the owning trade dialog.
 * SetSelectActive refreshes the selection icon's sprite, shows or hides it, and turns the button
 * off while the entry is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using A;

public class TradeButtonItem : ButtonItem
{
	private static int SELECTED_TEXTURE_DEFAULT_ANISO_LEVEL;
	private static float SELECTED_TEXTURE_DEFAULT_PIXELS_PER_UNIT;

	public Image eSelectedIcon;
	public Texture2D eSelectedTextureDefault;
	public RectTransform eSelectedIconRect;

	private Button mButtonObj = null;

	public void SetSelectActive( bool flg )
	{
		if( eSelectedIcon != null && eSelectedIconRect != null )
		{
			// The texture from TradeUtil wins, with the inspector default as fallback. The new
			// sprite keeps the old sprite's pixelsPerUnit and anisoLevel (100 and 1 when there was
			// no sprite) and takes the icon rect's pivot.
			Texture2D tex = TradeUtil.GetItemSelectedTexture();

			if( tex == null ){
				tex = eSelectedTextureDefault;
			}

			if( tex != null ){
				float pixels_per_unit	= 100;
				int aniso_level			= 1;

				if( eSelectedIcon.sprite != null ){
					pixels_per_unit = eSelectedIcon.sprite.pixelsPerUnit;
					if( eSelectedIcon.sprite.texture != null ){
						aniso_level = eSelectedIcon.sprite.texture.anisoLevel;
					}
				}

				tex.anisoLevel = aniso_level;

				eSelectedIcon.sprite =  Sprite.Create(
					tex ,
					new Rect( 0, 0, tex.width, tex.height ),
					eSelectedIconRect.pivot ,
					pixels_per_unit
				);
			}

			eSelectedIcon.gameObject.SetActive( flg );
		}

		if( mButtonObj == null ){
			// The Button is looked up once by child name and cached for later calls.
			mButtonObj = transform.Find( "TradeButtonItem" ).GetComponent<Button>();
		}

		if( mButtonObj != null )
		{
			// A selected entry cannot be pressed again.
			mButtonObj.interactable = !flg;
		}
	}

//f クリック時処理
	public override void OnButtonClick()
	{
		Sound.PlayDecideSE();
		if( mItemScene != null ){
			// mItemScene must be a TradeWindowDialog, or the explicit cast throws
			// InvalidCastException.
			TradeWindowDialog tradeScene = (TradeWindowDialog)mItemScene;
			tradeScene.OnButtonClick(mItemStack);
		}
	}
}
